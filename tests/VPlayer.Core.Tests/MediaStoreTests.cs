/*
 * Checks MediaStore against a database file in each test's own TestMedia folder: persistence
 * across reopening, path-hiding media identities, watch progress and history, adjacent-episode
 * lookup, typed settings, library scans, syncing two stores through one folder, the
 * downloaded-subtitle cache and glossary handling. Store failures are checked through the
 * MediaStoreException message, which is Storage in every case here.
 */
using System.Text;

namespace VPlayer.Core.Tests;

public sealed class MediaStoreTests : IDisposable
{
    private readonly TestMedia media = new();
    private readonly MediaStore store;

    public MediaStoreTests() => store = new MediaStore(DatabasePath);

    private string DatabasePath => Path.Combine(media.Folder, "store.db");

    public void Dispose()
    {
        store.Dispose();
        media.Dispose();
    }

    /// <summary>
    /// The duration defaults to 100 s, and the fixed audio preference and subtitle delay make the
    /// whole record part of every round-trip comparison.
    /// </summary>
    private static WatchProgress Progress(string key, long position, long? duration = 100_000) =>
        new(key, $"/media/{key}.mkv", position, duration, AudioTrack: new TrackPreference("nl", "Dutch", "aac"), SubtitleDelayMs: -250);

    [Fact]
    public void Open_KeepsWhatWasSavedAndRefusesAPathThatCannotBeOpened()
    {
        store.RecordProgress(Progress("a", 40_000));
        store.SaveSetting("volume", 0.5);
        // Disposing before reopening the same path shows that the data lives in the file and not
        // in the instance.
        store.Dispose();

        using var reopened = new MediaStore(DatabasePath);

        Assert.Equal(Progress("a", 40_000), reopened.GetProgress("a"));
        Assert.Equal(0.5, reopened.LoadSetting<double>("volume"));
        // A database in a folder that does not exist fails at construction.
        Assert.Equal("Storage", Assert.Throws<MediaStoreException>(() => new MediaStore(Path.Combine(media.Folder, "missing", "x.db"))).Message);
    }

    [Fact]
    public void MediaIdentity_IsStableHidesThePathAndFollowsTheStableKey()
    {
        var identity = store.MediaIdentity("/home/me/Show S01E01.mkv");

        Assert.Equal(identity, store.MediaIdentity("/home/me/Show S01E01.mkv"));
        // The identity for a path does not contain the file name.
        Assert.DoesNotContain("Show", identity);
        // With a stable key the identity follows the key: it differs from the path-only identity
        // and matches across different paths.
        Assert.NotEqual(identity, store.MediaIdentity("/home/me/Show S01E01.mkv", "tvdb:1"));
        Assert.Equal(store.MediaIdentity("/a.mkv", "tvdb:1"), store.MediaIdentity("/b.mkv", "tvdb:1"));
    }

    [Fact]
    public void Progress_IsNormalizedResumedAndKeptAsNewestFirstHistory()
    {
        store.RecordProgress(Progress("old", 10_000));
        store.RecordProgress(Progress("near-end", 96_000));
        // 150 s against a 100 s duration is clamped to the duration and marked finished; 96 s is
        // marked finished as well.
        store.RecordProgress(Progress("past-end", 150_000));
        // The pause gives "new" a later update time than the three entries before it.
        Thread.Sleep(5);
        store.RecordProgress(Progress("new", 20_000));

        Assert.Equal((100_000L, true), (store.GetProgress("past-end")!.PositionMs, store.GetProgress("past-end")!.Finished));
        Assert.True(store.GetProgress("near-end")!.Finished);
        Assert.Null(store.GetProgress("none"));
        // Resume returns 40 s unchanged, but returns 0 both for 3 s near the start and for 97 s
        // near the end.
        Assert.Equal(
            (40_000L, 0L, 0L),
            (store.ResumePosition(Progress("x", 40_000)), store.ResumePosition(Progress("x", 3_000)), store.ResumePosition(Progress("x", 97_000))));

        // Newest first: "new" leads, followed by "past-end", the last of the earlier entries to be
        // recorded.
        var history = store.RecentHistory(2);
        Assert.Equal(["new", "past-end"], history.Select(h => h.Progress.IdentityKey));
        Assert.True(history[0].UpdatedMs >= history[1].UpdatedMs);
        // Forgetting one key leaves the other three, and calling without a key clears the whole
        // history.
        store.ForgetHistory("new");
        Assert.Equal(3, store.RecentHistory().Count);
        store.ForgetHistory();
        Assert.Empty(store.RecentHistory());
    }

    [Fact]
    public void FindAdjacentEpisode_UsesNaturalNameOrder()
    {
        // Natural order gives Show 1, Show 2, Show 10, where ordinal order would put 10 before 2.
        foreach (var name in new[] { "Show 10.wav", "Show 2.wav", "Show 1.wav", "notes.txt" }) media.File(name, [0]);
        var two = Path.Combine(media.Folder, "Show 2.wav");

        Assert.Equal(Path.Combine(media.Folder, "Show 10.wav"), store.FindAdjacentEpisode(two, forward: true));
        Assert.Equal(Path.Combine(media.Folder, "Show 1.wav"), store.FindAdjacentEpisode(two, forward: false));
        // The last file has no next and the first has no previous; notes.txt is never returned.
        Assert.Null(store.FindAdjacentEpisode(Path.Combine(media.Folder, "Show 10.wav"), forward: true));
        Assert.Null(store.FindAdjacentEpisode(Path.Combine(media.Folder, "Show 1.wav"), forward: false));
    }

    private sealed record Layout(string Skin, int[] Panels);

    [Fact]
    public void Settings_RoundTripTypedValues()
    {
        // A record that holds an array round-trips through the typed setting calls, and an unknown
        // key gives null.
        store.SaveSetting("layout", new Layout("cinema", [1, 2]));

        var layout = store.LoadSetting<Layout>("layout")!;
        Assert.Equal("cinema", layout.Skin);
        Assert.Equal([1, 2], layout.Panels);
        Assert.Null(store.LoadSetting<Layout>("missing"));
    }

    [Fact]
    public void Library_ScansFoldersAndDropsVanishedFiles()
    {
        var shows = Directory.CreateDirectory(Path.Combine(media.Folder, "shows")).FullName;
        var films = Directory.CreateDirectory(Path.Combine(media.Folder, "films")).FullName;
        File.WriteAllBytes(Path.Combine(shows, "b.wav"), [0]);
        Directory.CreateDirectory(Path.Combine(shows, "s1"));
        File.WriteAllBytes(Path.Combine(shows, "s1", "a.y4m"), [0]);
        // The scan skips cover.jpg but picks up files in subfolders.
        File.WriteAllBytes(Path.Combine(shows, "cover.jpg"), [0]);
        File.WriteAllBytes(Path.Combine(films, "f.wav"), [0]);
        // The bytes given when the folder is added are kept as its bookmark.
        var showsId = store.AddLibraryFolder(shows, [7]);
        var filmsId = store.AddLibraryFolder(films);

        store.ScanLibrary();
        // Items from all folders come back in path order, so films comes before shows.
        Assert.Equal([Path.Combine(films, "f.wav"), Path.Combine(shows, "b.wav"), Path.Combine(shows, "s1", "a.y4m")], store.ListLibraryItems().Select(i => i.Path));
        // Library items carry the same identity that MediaIdentity gives for their path.
        Assert.Equal(store.MediaIdentity(Path.Combine(shows, "b.wav")), store.ListLibraryItems(showsId)[0].IdentityKey);

        File.Delete(Path.Combine(shows, "b.wav"));
        // A rescan drops the deleted file.
        store.ScanLibrary();
        Assert.Equal([Path.Combine(shows, "s1", "a.y4m")], store.ListLibraryItems(showsId).Select(i => i.Path));

        // Removing a folder removes its items as well.
        store.RemoveLibraryFolder(filmsId);
        var folder = Assert.Single(store.LibraryFolders());
        Assert.Equal((showsId, shows), (folder.Id, folder.Path));
        Assert.Equal([7], folder.Bookmark!);
        Assert.Empty(store.ListLibraryItems(filmsId));
    }

    [Fact]
    public void Sync_TwoDevicesConvergeInOneFolderWithTheLastWriterWinning()
    {
        // Both stores sync through the same folder under different device names.
        var folder = Directory.CreateDirectory(Path.Combine(media.Folder, "sync")).FullName;
        using var other = new MediaStore(Path.Combine(media.Folder, "other.db"));
        store.AssociateSyncServer(new SyncServerIdentity("a", "jellyfin", "server-1", "item-9", null!, "show"));
        store.RecordProgress(Progress("a", 10_000));
        // Both devices write the same glossary source, the laptop with update time 100 and the
        // desktop with 200.
        store.SaveGlossaryEntry(new GlossaryEntry(0, "show", "Hikari", "Light", UpdatedMs: 100));
        other.SaveGlossaryEntry(new GlossaryEntry(0, "show", "Hikari", "Shine", UpdatedMs: 200));
        // The pause makes the desktop's 30 s progress for "a" newer than the laptop's 10 s.
        Thread.Sleep(5);
        other.RecordProgress(Progress("a", 30_000));
        other.RecordProgress(Progress("b", 5_000));

        // The first two counts stay 0 until a store meets newer rows from the other device. The
        // desktop's rows are newer than the laptop's, so on the laptop's second sync they show up
        // as 2 progress rows and 1 glossary entry.
        Assert.Equal(new SyncChanges(0, 0, 1, 1), store.SyncFolder(folder, "laptop"));
        Assert.Equal(new SyncChanges(0, 0, 2, 1), other.SyncFolder(folder, "desktop"));
        Assert.Equal(new SyncChanges(2, 1, 2, 1), store.SyncFolder(folder, "laptop"));

        // The last writer wins: the laptop now holds the desktop's 30 s and "Shine".
        Assert.Equal(30_000, store.GetProgress("a")!.PositionMs);
        Assert.Equal("/media/a.mkv", store.GetProgress("a")!.Path);
        Assert.Equal("Shine", store.GlossaryEntries("show").Single().Target);
        // Merging the exported bytes directly, once the stores already agree, takes nothing in.
        Assert.Equal(new SyncChanges(0, 0, 2, 1), store.CompleteSync(other.ExportSync("desktop"), store.ExportSync("laptop")));
        // Bytes that are not a sync export fail with Storage.
        Assert.Equal("Storage", Assert.Throws<MediaStoreException>(() => store.CompleteSync([1, 2, 3], store.ExportSync("laptop"))).Message);
    }

    [Fact]
    public void SubtitleCache_DeduplicatesAndEvictsToTheQuota()
    {
        // ep1 and ep1-copy store the same 1000-byte body, which is counted once, so 1000 + 600
        // gives 1600 bytes over 3 entries.
        var body = Encoding.UTF8.GetBytes(new string('x', 1000));
        store.SaveDownloadedSubtitle("ep1", "srt", body);
        store.SaveDownloadedSubtitle("ep1-copy", "srt", body);
        store.SaveDownloadedSubtitle("ep2", "ass", new byte[600]);

        Assert.Equal(body, store.LoadDownloadedSubtitle("ep1-copy", "srt"));
        // Entries are looked up by key and format, so ep1 in ass format is absent.
        Assert.Null(store.LoadDownloadedSubtitle("ep1", "ass"));
        Assert.Equal((1600UL, 3UL), (store.SubtitleCacheUsage().SizeBytes, store.SubtitleCacheUsage().Entries));

        // With ep1 read just before the 1200-byte quota is set, the 600-byte ep2 is evicted,
        // leaving 1000 bytes in 2 entries that share one body.
        store.LoadDownloadedSubtitle("ep1", "srt");
        Assert.Equal(new SubtitleCacheStats(1000, 2, 1200), store.SetSubtitleCacheQuota(1200));
        Assert.Equal(body, store.LoadDownloadedSubtitle("ep1", "srt"));
        Assert.Null(store.LoadDownloadedSubtitle("ep2", "ass"));

        // Clearing empties the cache but keeps the quota.
        store.ClearSubtitleCache();
        Assert.Equal(new SubtitleCacheStats(0, 0, 1200), store.SubtitleCacheUsage());
    }

    [Fact]
    public void CachedSubtitles_ReplacePerKeyAndVariantInPresentationOrder()
    {
        store.SaveCachedSubtitles("ep1", "en", [new SubtitleCue(1, 500, 900, "b"), new SubtitleCue(2, 100, 400, "a")]);
        store.SaveCachedSubtitles("ep1", "nl", [new SubtitleCue(1, 0, 100, "nl", "vertaald", false)]);
        // Saving en again replaces the whole earlier list for that key and variant; loading sorts
        // by start time, so d at 0 ms comes before c at 200 ms.
        store.SaveCachedSubtitles("ep1", "en", [new SubtitleCue(3, 200, 300, "c"), new SubtitleCue(4, 0, 50, "d")]);

        Assert.Equal(["d", "c"], store.LoadCachedSubtitles("ep1", "en").Select(c => c.Text));
        // The nl variant is left alone and keeps its translation and flag.
        Assert.Equal([new SubtitleCue(1, 0, 100, "nl", "vertaald", false)], store.LoadCachedSubtitles("ep1", "nl"));
        Assert.Empty(store.LoadCachedSubtitles("ep2", "en"));
    }

    [Fact]
    public void Glossary_ValidatesEntriesAndFingerprintsTheEnabledOnes()
    {
        store.SaveGlossaryEntry(new GlossaryEntry(0, "show", "Sensei", "Teacher"));
        store.SaveGlossaryEntry(new GlossaryEntry(0, "show", "Baka", "Idiot", Enabled: false));
        store.SaveGlossaryEntry(new GlossaryEntry(0, "other", "Sensei", "Master"));
        var before = store.EffectiveGlossary("show");

        // Listing sorts by source and includes disabled entries, while the effective glossary
        // holds only the enabled ones.
        Assert.Equal(["Baka", "Sensei"], store.GlossaryEntries("show").Select(e => e.Source));
        Assert.Equal(["Sensei"], before.Entries.Select(e => e.Source));
        // A blank source is refused.
        Assert.Equal("Storage", Assert.Throws<MediaStoreException>(() => store.SaveGlossaryEntry(new GlossaryEntry(0, "show", " ", "x"))).Message);

        var sensei = store.GlossaryEntries("show").Single(e => e.Source == "Sensei");
        // Changing the target of an enabled entry changes the fingerprint of the effective
        // glossary.
        store.SaveGlossaryEntry(sensei with { Target = "Master", UpdatedMs = 0 });
        Assert.NotEqual(before.Fingerprint, store.EffectiveGlossary("show").Fingerprint);
        // Removal by id affects only its own scope; the other scope's Sensei stays.
        store.RemoveGlossaryEntry("show", sensei.Id);
        Assert.Empty(store.EffectiveGlossary("show").Entries);
        Assert.Single(store.GlossaryEntries("other"));
    }

    [Fact]
    public void Glossary_ImportAndExportRoundTripAndABadDocumentChangesNothing()
    {
        // The optional third TSV column is the enabled flag: Baka is imported disabled with 0, and
        // Nakama, which has no flag, exports with 1.
        store.ImportGlossary("show", "Nakama\tFriends\nBaka\tIdiot\t0\n", json: false);
        var tsv = store.ExportGlossary("show", json: false);
        var json = store.ExportGlossary("show", json: true);

        // Export sorts the lines by source.
        Assert.Equal("Baka\tIdiot\t0\nNakama\tFriends\t1\n", tsv);
        store.ImportGlossary("copy", json, json: true);
        Assert.Equal(tsv, store.ExportGlossary("copy", json: false));
        // The JSON form carries the scope name, so after importing it under "copy" the export
        // differs only in that name.
        Assert.Equal(json.Replace("\"show\"", "\"copy\""), store.ExportGlossary("copy", json: true));

        // A line without a tab fails the whole import, so the valid Ok line before it is not saved
        // either.
        Assert.Equal("Storage", Assert.Throws<MediaStoreException>(() => store.ImportGlossary("show", "Ok\tFine\nBroken line without tab\n", json: false)).Message);
        Assert.Equal(tsv, store.ExportGlossary("show", json: false));
    }
}
