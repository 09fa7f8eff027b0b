using System.Text.Json;

namespace VPlayer.Core;

/// <summary>Persistent media library, resume, history, and typed settings store.</summary>
public sealed class MediaStore : IDisposable
{
    /// <summary>
    /// This class owns the native handle and releases it only in Dispose.
    /// </summary>
    private readonly uniffi.player.MediaStore store;

    /// <summary>Opens or creates a SQLite database using versioned migrations.</summary>
    public MediaStore(string databasePath)
    {
        // Open runs inside Run, so a failed open surfaces as MediaStoreException rather than the
        // native exception type.
        store = Run(() => uniffi.player.MediaStore.Open(databasePath));
    }

    /// <summary>Derives a privacy preserving identity from a URI and optional stable key.</summary>
    public string MediaIdentity(string path, string? stableKey = null) =>
        Run(() => store.MediaIdentity(path, stableKey));

    /// <summary>Records playback progress after normalization and completion checks.</summary>
    public void RecordProgress(WatchProgress value) => Run(() => store.RecordProgress(value.ToNative()));

    /// <summary>Loads normalized progress for an identity when it exists.</summary>
    public WatchProgress? GetProgress(string identityKey) => Run(() =>
    {
        // Null means no progress is stored for this identity. It is returned as null rather than
        // as an empty record.
        var value = store.GetProgress(identityKey);
        return value is null ? null : WatchProgress.FromNative(value);
    });

    /// <summary>Calculates the resume point using completion margins and source duration.</summary>
    public long ResumePosition(WatchProgress value) => store.ResumePosition(value.ToNative());

    /// <summary>Returns the most recent history rows up to the supplied bound.</summary>
    public IReadOnlyList<HistoryItem> RecentHistory(uint limit = 30) =>
        Run(() => store.RecentHistory(limit).Select(item => new HistoryItem(WatchProgress.FromNative(item.progress), item.updatedMs)).ToArray());

    /// <summary>Removes local progress and history without changing remote services.</summary>
    public void ForgetHistory(string? identityKey = null) => Run(() => store.ForgetHistory(identityKey));

    /// <summary>Finds the adjacent local file while preserving the database invariants.</summary>
    public string? FindAdjacentEpisode(string currentPath, bool forward) => Run(() =>
        forward ? store.FindNextEpisode(currentPath) : store.FindPreviousEpisode(currentPath));

    /// <summary>Serializes a typed setting at the persistence boundary.</summary>
    public void SaveSetting<T>(string key, T value) => Run(() => store.SaveSetting(key, JsonSerializer.Serialize(value)));

    /// <summary>Deserializes a typed setting when present.</summary>
    public T? LoadSetting<T>(string key) => Run(() =>
    {
        // A missing key yields default(T), so for value types an absent setting looks the same as
        // a stored 0 or false.
        var value = store.LoadSetting(key);
        // Run catches only StoreException, so a JsonException from a stored value that does not
        // match T reaches the caller unchanged.
        return value is null ? default : JsonSerializer.Deserialize<T>(value);
    });

    /// <summary>Stores a configured library folder and optional platform bookmark.</summary>
    public long AddLibraryFolder(string path, byte[]? bookmark = null) => Run(() => store.AddLibraryFolder(path, bookmark));

    /// <summary>Removes a folder without deleting unrelated progress data.</summary>
    public void RemoveLibraryFolder(long id) => Run(() => store.RemoveLibraryFolder(id));

    /// <summary>Returns configured folders ordered for display.</summary>
    public IReadOnlyList<LibraryFolder> LibraryFolders() =>
        Run(() => store.LibraryFolders().Select(folder => new LibraryFolder(folder.id, folder.path, folder.bookmark)).ToArray());

    /// <summary>Scans configured folders and updates identity links transactionally.</summary>
    public void ScanLibrary() => Run(store.ScanLibrary);

    /// <summary>Lists current media in stable path order.</summary>
    public IReadOnlyList<LibraryItem> ListLibraryItems(long? folderId = null) =>
        Run(() => store.ListLibraryItems(folderId).Select(item => new LibraryItem(item.identityKey, item.path, item.folderId)).ToArray());

    /// <summary>Associates local media with an opaque remote item without uploading the path.</summary>
    public void AssociateSyncServer(SyncServerIdentity server) => Run(() => store.AssociateSyncServer(new uniffi.player.SyncServerIdentity(
        server.LocalIdentity,
        server.Kind,
        server.ServerId,
        server.ItemId,
        server.SeriesId,
        server.GlossaryScope)));

    /// <summary>Exports Last Writer Wins progress and glossary changes as a versioned document.</summary>
    public byte[] ExportSync(string deviceId) => Run(() => store.ExportSync(deviceId));

    /// <summary>Reads peer changes from one folder, merges store first, then publishes a complete local snapshot.</summary>
    public SyncChanges SyncFolder(string directory, string deviceId) => Run(() => FromNative(store.SyncFolder(directory, deviceId)));

    /// <summary>Merges already-read peer changes when a direct folder connector owns transport I/O.</summary>
    public SyncChanges CompleteSync(byte[] peers, byte[] published) => Run(() => FromNative(store.CompleteSync(peers, published)));

    /// <summary>
    /// The mapping is positional. The argument order must follow the SyncChanges constructor, or
    /// counts land in the wrong fields.
    /// </summary>
    private static SyncChanges FromNative(uniffi.player.SyncChanges value) =>
        new(value.progress, value.glossary, value.publishedProgress, value.publishedGlossary);

    /// <summary>Saves Jimaku source bytes under one logical cache key with source-specific version isolation.</summary>
    public void SaveDownloadedSubtitle(string key, string format, byte[] bytes) => Run(() => store.SaveDownloadedSubtitle(key, format, bytes));

    /// <summary>Loads the source asset selected by an explicit remote format token.</summary>
    public byte[] LoadDownloadedSubtitle(string key, string format) => Run(() => store.LoadDownloadedSubtitle(key, format));

    /// <summary>Reports physical size after deduplication and before cryptographic metadata.</summary>
    public SubtitleCacheStats SubtitleCacheUsage() => Run(() => FromNative(store.SubtitleCacheStats()));

    /// <summary>Changes quota and returns the resulting usage.</summary>
    public SubtitleCacheStats SetSubtitleCacheQuota(ulong bytes) => Run(() => FromNative(store.SetSubtitleCacheQuota(bytes)));

    /// <summary>Removes references and any now-unreferenced physical blobs.</summary>
    public void ClearSubtitleCache() => Run(store.ClearSubtitleCache);

    /// <summary>
    /// The mapping is positional: size, entry count, then quota.
    /// </summary>
    private static SubtitleCacheStats FromNative(uniffi.player.SubtitleCacheStats value) =>
        new(value.sizeBytes, value.entries, value.quotaBytes);

    /// <summary>Loads cues for a versioned source and variant in presentation order.</summary>
    public IReadOnlyList<SubtitleCue> LoadCachedSubtitles(string key, string variant) => Run(() =>
        store.LoadCachedSubtitles(key, variant)
            .Select(c => new SubtitleCue(c.id, c.startMs, c.endMs, c.text, c.translatedText, c.isFinal)).ToArray());

    /// <summary>Replaces variant cues transactionally for one source key.</summary>
    public void SaveCachedSubtitles(string key, string variant, IEnumerable<SubtitleCue> cues) => Run(() =>
        store.SaveCachedSubtitles(key, variant, cues
            .Select(c => new uniffi.player.SubtitleCue(c.Id, c.StartMs, c.EndMs, c.Text, c.TranslatedText, c.IsFinal)).ToArray()));

    /// <summary>Lists entries within one scope in deterministic source order.</summary>
    public IReadOnlyList<GlossaryEntry> GlossaryEntries(string scope) =>
        Run(() => store.GlossaryEntries(scope).Select(GlossaryEntry.FromNative).ToArray());

    /// <summary>Returns enabled entries and the same cache fingerprint used by native consumers.</summary>
    public EffectiveGlossary EffectiveGlossary(string scope) => Run(() =>
    {
        // Call the native side once so the entries and fingerprint come from the same read.
        var value = store.EffectiveGlossary(scope);
        // The fingerprint is passed through untouched so managed and native consumers compare the
        // same value.
        return new EffectiveGlossary(value.entries.Select(GlossaryEntry.FromNative).ToArray(), value.fingerprint);
    });

    /// <summary>Saves one validated rule within its persisted scope.</summary>
    public void SaveGlossaryEntry(GlossaryEntry entry) => Run(() => store.SaveGlossaryEntry(new uniffi.player.GlossaryEntry(
        entry.Id, entry.ScopeKey, entry.Source, entry.Target, entry.Enabled, entry.UpdatedMs)));

    /// <summary>Removes one rule from a specific scope.</summary>
    public void RemoveGlossaryEntry(string scope, long id) => Run(() => store.RemoveGlossaryEntry(scope, id));

    /// <summary>Imports TSV or VPGLOSS1 JSON transactionally after validation.</summary>
    public void ImportGlossary(string scope, string document, bool json) => Run(() => store.ImportGlossary(scope, document, json));

    /// <summary>Exports a deterministic versioned document.</summary>
    public string ExportGlossary(string scope, bool json) => Run(() => store.ExportGlossary(scope, json));

    /// <summary>
    /// Run turns native store failures into MediaStoreException carrying only the exception type
    /// name. Any other exception passes through as thrown.
    /// </summary>
    private static T Run<T>(Func<T> action)
    {
        try
        {
            return action();
        }
        catch (uniffi.player.StoreException error)
        {
            // Only the type name is kept. The native message and the inner exception are not
            // attached, so no paths or SQL text leave the store.
            throw new MediaStoreException(error.GetType().Name);
        }
    }

    /// <summary>
    /// This overload exists for void native calls, which cannot bind to Func&lt;T&gt;.
    /// </summary>
    private static void Run(Action action)
    {
        try
        {
            action();
        }
        catch (uniffi.player.StoreException error)
        {
            throw new MediaStoreException(error.GetType().Name);
        }
    }

    /// <summary>Releases the native database handle.</summary>
    public void Dispose() => store.Dispose();
}

/// <summary>Storage failure without paths, titles, or SQL text.</summary>
public sealed class MediaStoreException(string category) : Exception(category);
