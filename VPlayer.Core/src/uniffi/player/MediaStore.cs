/*
 * Wraps a native media-store handle so C# code can call its library, playlist, history, glossary,
 * subtitle-cache, settings and sync operations. Open creates the handle from a database path. Each
 * public method then runs through CallWithPointer, which holds the object open with a call counter
 * and passes a cloned handle to one native function, with arguments lowered and results lifted by
 * FfiConverter instances. The counter starts at 1 for the owner. Destroy, Dispose or the finalizer
 * drop that share once, and the handle is freed only after the owner and every in-flight call have
 * released it; later calls throw ObjectDisposedException.
 */
using System;
using System.Threading;
using System.Runtime.CompilerServices;

namespace uniffi.player;

	/// <summary>
	/// Contract implemented by MediaStore, whose implementation of each member forwards to exactly
	/// one native method, so callers can depend on the interface rather than on the handle wrapper.
	/// </summary>
	internal interface IMediaStore {
		public long AddLibraryFolder(string path, byte[] bookmark);
		public void AssociateSyncServer(SyncServerIdentity server);
		public void ClearSubtitleCache();
		public SyncChanges CompleteSync(byte[] peers, byte[] published);
		public long CreatePlaylist(string title, string[] paths);
		public EffectiveGlossary EffectiveGlossary(string scope);
		public string ExportGlossary(string scope, bool json);
		public byte[] ExportSync(string deviceId);
		public string? FindNextEpisode(string currentPath);
		public string? FindPreviousEpisode(string currentPath);
		public void ForgetHistory(string? identityKey);
		public WatchProgressRecord? GetProgress(string identityKey);
		public GlossaryEntry[] GlossaryEntries(string scope);
		public HistoryItem? HistoryItem(string identityKey);
		public void ImportGlossary(string scope, string document, bool json);
		public LibraryFolder[] LibraryFolders();
		public LibraryItem[] ListLibraryItems(long? folderId);
		public Playlist[] ListPlaylists();
		public SubtitleCue[] LoadCachedSubtitles(string cacheKey, string language);
		public byte[]? LoadDownloadedSubtitle(string key, string format);
		public string? LoadSetting(string key);
		public string MediaIdentity(string path, string? cacheKey);
		public SyncChanges MergeSync(byte[] payload);
		public string[] PlaylistItems(long id);
		public HistoryItem[] RecentHistory(uint limit);
		public void RecordProgress(WatchProgressRecord entry);
		public void RemoveGlossaryEntry(string scope, long id);
		public void RemoveLibraryFolder(long id);
		public long ReplacePlaylist(string title, string[] paths);
		public long ResumePosition(WatchProgressRecord entry);
		public void SaveCachedSubtitles(string cacheKey, string language, SubtitleCue[] cues);
		public void SaveDownloadedSubtitle(string key, string format, byte[] body);
		public void SaveGlossaryEntry(GlossaryEntry entry);
		public void SaveSetting(string key, string valueJson);
		public void ScanLibrary();
		public SubtitleCacheStats SetSubtitleCacheQuota(ulong bytes);
		public SubtitleCacheStats SubtitleCacheStats();
		public SyncChanges SyncFolder(string directory, string deviceId);
	}

	/// <summary>
	/// Owns one native handle; IDisposable lets callers release it at a known point instead of
	/// waiting for the finalizer.
	/// </summary>
	internal class MediaStore: IMediaStore, IDisposable {
		/// <summary>
		/// Native handle taken by the constructor; this class never reassigns it, and methods hand
		/// native code a clone of it rather than this value.
		/// </summary>
		protected nint pointer;
		/// <summary>
		/// Moves from 0 to 1 once, inside Destroy, so the owner's share of _callCounter is released
		/// a single time even if Destroy, Dispose and the finalizer all run.
		/// </summary>
		private int _wasDestroyed = 0;
		/// <summary>
		/// Count of users of pointer: 1 for the owner plus one for each call in progress. A value
		/// of 0 means the handle has been freed and no new call may start.
		/// </summary>
		private long _callCounter = 1;

		/// <summary>
		/// Takes over an existing handle without cloning it, so Destroy will later free that same
		/// handle.
		/// </summary>
		public MediaStore(nint pointer) {
			this.pointer = pointer;
		}

		/// <summary>
		/// Lowers the path to the native string form and builds the store; a native failure is
		/// raised through FfiConverterTypeStoreError before the constructor runs, so no MediaStore
		/// is created.
		/// </summary>
		public static MediaStore Open(string dbPath) {
			return new MediaStore(_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
			_UniFFILib.uniffi_player_fn_constructor_mediastore_open(
				FfiConverterString.INSTANCE.Lower(dbPath),
				ref _status)
			));
		}

		/// <summary>
		/// Covers instances that were never disposed; because of the _wasDestroyed guard, running
		/// after an explicit Destroy would change nothing.
		/// </summary>
		~MediaStore() {
			Destroy();
		}

		/// <summary>
		/// Releases this object's hold on the native handle; it is reached only when _callCounter
		/// drops to 0, from Destroy or from DecrementCallCounter.
		/// </summary>
		protected void FreeRustArcPtr() {
			_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_free_mediastore(pointer, ref _status)
			);
		}
		/// <summary>
		/// Gets a new native reference to the same object, so each call hands native code its own
		/// clone instead of pointer.
		/// </summary>
		protected nint CloneRustArcPtr() {
			return _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_clone_mediastore(pointer, ref _status)
			);
		}

		/// <summary>
		/// Drops the owner's share of the count. Example: with no call running, the counter goes
		/// from 1 to 0 and the handle is freed here. With one call running, it goes from 2 to 1,
		/// and that call frees the handle when it finishes.
		/// </summary>
		public void Destroy() {
			// Only allow a single call to this method.
			if (Interlocked.CompareExchange(ref _wasDestroyed, 1, 0) == 0) {
				// This decrement always matches the initial count of 1 given at creation time
				if (Interlocked.Decrement(ref _callCounter) == 0) {
					// Reaching zero here means no call was in flight at the moment of release.
					FreeRustArcPtr();
				}
			}
		}

		/// <summary>
		/// Deterministic release path, for example through a using block; the handle is freed as
		/// soon as any in-flight calls end.
		/// </summary>
		public void Dispose() {
			Destroy();
			// After Destroy, the finalizer would only repeat a guarded no-op, so it is taken off
			// the finalization queue.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Registers a call before the handle is used, so a concurrent Destroy cannot free it
		/// mid-call. The compare-and-swap loop makes the zero check and the increment one atomic
		/// step.
		/// </summary>
		private void IncrementCallCounter() {
			// Interlocked.Read gives an untorn 64-bit read even in 32-bit processes.
			var count = Interlocked.Read(ref _callCounter);
			do {
				// A count of 0 means the owner has released the handle and all calls have
				// finished, so it is already freed and must not be revived.
				if (count == 0) {
					throw new ObjectDisposedException($"'{GetType().Name}' object has already been destroyed");
				}
				// Stops count + 1 from wrapping to a negative value, which would break the zero
				// check.
				if (count == long.MaxValue) {
					throw new OverflowException($"'{GetType().Name}' call counter would overflow");
				}
				var oldCount = count;
				// CompareExchange returns what the field held, and it writes count + 1 only if
				// that value still equals count.
				count = Interlocked.CompareExchange(ref _callCounter, count + 1, count);
				// Equal means this increment landed. Otherwise another thread changed the counter,
				// and the loop retries with the value it saw. Example: this thread reads 2 and
				// another call raises it to 3. The exchange then fails and returns 3, and the next
				// pass writes 4.
				if (count == oldCount) {
					break;
				}
			} while (true);
		}

		/// <summary>
		/// Ends a call; if Destroy ran meanwhile, this is the last user and it frees the handle.
		/// </summary>
		private void DecrementCallCounter() {
			if (Interlocked.Decrement(ref _callCounter) == 0) {
				FreeRustArcPtr();
			}
		}

		/// <summary>
		/// Runs action with a cloned handle while the counter keeps the object alive; the finally
		/// block ends the call even when action throws, so a failing native call does not leave a
		/// count behind that would stop the handle from being freed.
		/// </summary>
		internal void CallWithPointer(Action<nint> action) {
			this.IncrementCallCounter();
			try {
				// The increment sits outside try, so if it throws ObjectDisposedException, no
				// matching decrement runs and CloneRustArcPtr never touches a freed pointer.
				action(this.CloneRustArcPtr());
			} finally {
				this.DecrementCallCounter();
			}
		}

		/// <summary>
		/// Same protocol as the Action overload, returning whatever func lifts from the native
		/// result.
		/// </summary>
		internal T CallWithPointer<T>(Func<nint, T> func) {
			this.IncrementCallCounter();
			try {
				return func(this.CloneRustArcPtr());
			} finally {
				this.DecrementCallCounter();
			}
		}


		/// <summary>
		/// bookmark is lowered with the optional byte-array converter, so it crosses as an optional
		/// value, and the Int64 result is lifted from the native return.
		/// </summary>
		public long AddLibraryFolder(string path, byte[] bookmark) {
			return CallWithPointer(thisPtr =>
				FfiConverterInt64.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_add_library_folder(
					thisPtr,
					FfiConverterString.INSTANCE.Lower(path),FfiConverterOptionalByteArray.INSTANCE.Lower(bookmark),
					ref _status)
				)));
		}

		/// <summary>
		/// Void methods like this one still go through CallWithPointer and RustCallWithError, so
		/// native errors surface as StoreError-mapped exceptions and the call count is still
		/// restored.
		/// </summary>
		public void AssociateSyncServer(SyncServerIdentity server) {
			CallWithPointer(thisPtr =>
				_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_associate_sync_server(
					thisPtr,
					FfiConverterTypeSyncServerIdentity.INSTANCE.Lower(server),
					ref _status)
			));
		}


		public void ClearSubtitleCache() {
			CallWithPointer(thisPtr =>
				_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_clear_subtitle_cache(
					thisPtr,
					ref _status)
			));
		}


		/// <summary>
		/// Both byte arrays are lowered as opaque buffers; the SyncChanges result comes from the
		/// same lifter used by MergeSync and SyncFolder.
		/// </summary>
		public SyncChanges CompleteSync(byte[] peers, byte[] published) {
			return CallWithPointer(thisPtr =>
				FfiConverterTypeSyncChanges.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_complete_sync(
					thisPtr,
					FfiConverterByteArray.INSTANCE.Lower(peers),FfiConverterByteArray.INSTANCE.Lower(published),
					ref _status)
				)));
		}


		/// <summary>
		/// title and paths are lowered in that order, with paths as a string sequence;
		/// ReplacePlaylist sends the same argument shape to a different native function.
		/// </summary>
		public long CreatePlaylist(string title, string[] paths) {
			return CallWithPointer(thisPtr =>
				FfiConverterInt64.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_create_playlist(
					thisPtr,
					FfiConverterString.INSTANCE.Lower(title),FfiConverterSequenceString.INSTANCE.Lower(paths),
					ref _status)
				)));
		}


		public EffectiveGlossary EffectiveGlossary(string scope) {
			return CallWithPointer(thisPtr =>
				FfiConverterTypeEffectiveGlossary.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_effective_glossary(
					thisPtr,
					FfiConverterString.INSTANCE.Lower(scope),
					ref _status)
				)));
		}


		/// <summary>
		/// json crosses as a native boolean, and the result is lifted as a non-null string.
		/// </summary>
		public string ExportGlossary(string scope, bool json) {
			return CallWithPointer(thisPtr =>
				FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_export_glossary(
					thisPtr,
					FfiConverterString.INSTANCE.Lower(scope),FfiConverterBoolean.INSTANCE.Lower(json),
					ref _status)
				)));
		}


		/// <summary>
		/// The native byte buffer is lifted into a C# array without interpreting the bytes here.
		/// </summary>
		public byte[] ExportSync(string deviceId) {
			return CallWithPointer(thisPtr =>
				FfiConverterByteArray.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_export_sync(
					thisPtr,
					FfiConverterString.INSTANCE.Lower(deviceId),
					ref _status)
				)));
		}


		/// <summary>
		/// The result is lifted as an optional string, so null is a normal return rather than an
		/// error, while native errors still throw; FindPreviousEpisode behaves the same way.
		/// </summary>
		public string? FindNextEpisode(string currentPath) {
			return CallWithPointer(thisPtr =>
				FfiConverterOptionalString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_find_next_episode(
					thisPtr,
					FfiConverterString.INSTANCE.Lower(currentPath),
					ref _status)
				)));
		}


		public string? FindPreviousEpisode(string currentPath) {
			return CallWithPointer(thisPtr =>
				FfiConverterOptionalString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_find_previous_episode(
					thisPtr,
					FfiConverterString.INSTANCE.Lower(currentPath),
					ref _status)
				)));
		}


		/// <summary>
		/// identityKey may be null and is lowered as an optional string, unlike GetProgress and
		/// HistoryItem, which require a key.
		/// </summary>
		public void ForgetHistory(string? identityKey) {
			CallWithPointer(thisPtr =>
				_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_forget_history(
					thisPtr,
					FfiConverterOptionalString.INSTANCE.Lower(identityKey),
					ref _status)
			));
		}


		/// <summary>
		/// The result is lifted as an optional record, so an absent value yields null instead of an
		/// exception.
		/// </summary>
		public WatchProgressRecord? GetProgress(string identityKey) {
			return CallWithPointer(thisPtr =>
				FfiConverterOptionalTypeWatchProgressRecord.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_get_progress(
					thisPtr,
					FfiConverterString.INSTANCE.Lower(identityKey),
					ref _status)
				)));
		}


		public GlossaryEntry[] GlossaryEntries(string scope) {
			return CallWithPointer(thisPtr =>
				FfiConverterSequenceTypeGlossaryEntry.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_glossary_entries(
					thisPtr,
					FfiConverterString.INSTANCE.Lower(scope),
					ref _status)
				)));
		}


		/// <summary>
		/// Like GetProgress, this returns null when the native result is absent.
		/// </summary>
		public HistoryItem? HistoryItem(string identityKey) {
			return CallWithPointer(thisPtr =>
				FfiConverterOptionalTypeHistoryItem.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_history_item(
					thisPtr,
					FfiConverterString.INSTANCE.Lower(identityKey),
					ref _status)
				)));
		}


		public void ImportGlossary(string scope, string document, bool json) {
			CallWithPointer(thisPtr =>
				_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_import_glossary(
					thisPtr,
					FfiConverterString.INSTANCE.Lower(scope),FfiConverterString.INSTANCE.Lower(document),FfiConverterBoolean.INSTANCE.Lower(json),
					ref _status)
			));
		}


		public LibraryFolder[] LibraryFolders() {
			return CallWithPointer(thisPtr =>
				FfiConverterSequenceTypeLibraryFolder.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_library_folders(
					thisPtr,
					ref _status)
				)));
		}


		/// <summary>
		/// A null folderId is lowered as an absent optional Int64, which stays distinct from any id
		/// value such as 0.
		/// </summary>
		public LibraryItem[] ListLibraryItems(long? folderId) {
			return CallWithPointer(thisPtr =>
				FfiConverterSequenceTypeLibraryItem.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_list_library_items(
					thisPtr,
					FfiConverterOptionalInt64.INSTANCE.Lower(folderId),
					ref _status)
				)));
		}


		public Playlist[] ListPlaylists() {
			return CallWithPointer(thisPtr =>
				FfiConverterSequenceTypePlaylist.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_list_playlists(
					thisPtr,
					ref _status)
				)));
		}


		public SubtitleCue[] LoadCachedSubtitles(string cacheKey, string language) {
			return CallWithPointer(thisPtr =>
				FfiConverterSequenceTypeSubtitleCue.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_load_cached_subtitles(
					thisPtr,
					FfiConverterString.INSTANCE.Lower(cacheKey),FfiConverterString.INSTANCE.Lower(language),
					ref _status)
				)));
		}


		/// <summary>
		/// The result is an optional byte array, so null and an empty array are separate outcomes.
		/// </summary>
		public byte[]? LoadDownloadedSubtitle(string key, string format) {
			return CallWithPointer(thisPtr =>
				FfiConverterOptionalByteArray.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_load_downloaded_subtitle(
					thisPtr,
					FfiConverterString.INSTANCE.Lower(key),FfiConverterString.INSTANCE.Lower(format),
					ref _status)
				)));
		}


		public string? LoadSetting(string key) {
			return CallWithPointer(thisPtr =>
				FfiConverterOptionalString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_load_setting(
					thisPtr,
					FfiConverterString.INSTANCE.Lower(key),
					ref _status)
				)));
		}


		/// <summary>
		/// path is required, while cacheKey is lowered as an optional string and may be null.
		/// </summary>
		public string MediaIdentity(string path, string? cacheKey) {
			return CallWithPointer(thisPtr =>
				FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_media_identity(
					thisPtr,
					FfiConverterString.INSTANCE.Lower(path),FfiConverterOptionalString.INSTANCE.Lower(cacheKey),
					ref _status)
				)));
		}


		/// <summary>
		/// payload is passed as raw bytes; the result uses the same SyncChanges lifter as
		/// CompleteSync.
		/// </summary>
		public SyncChanges MergeSync(byte[] payload) {
			return CallWithPointer(thisPtr =>
				FfiConverterTypeSyncChanges.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_merge_sync(
					thisPtr,
					FfiConverterByteArray.INSTANCE.Lower(payload),
					ref _status)
				)));
		}


		public string[] PlaylistItems(long id) {
			return CallWithPointer(thisPtr =>
				FfiConverterSequenceString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_playlist_items(
					thisPtr,
					FfiConverterInt64.INSTANCE.Lower(id),
					ref _status)
				)));
		}


		/// <summary>
		/// limit is an unsigned 32-bit value, so a negative count cannot be expressed at this
		/// boundary.
		/// </summary>
		public HistoryItem[] RecentHistory(uint limit) {
			return CallWithPointer(thisPtr =>
				FfiConverterSequenceTypeHistoryItem.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_recent_history(
					thisPtr,
					FfiConverterUInt32.INSTANCE.Lower(limit),
					ref _status)
				)));
		}


		public void RecordProgress(WatchProgressRecord entry) {
			CallWithPointer(thisPtr =>
				_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_record_progress(
					thisPtr,
					FfiConverterTypeWatchProgressRecord.INSTANCE.Lower(entry),
					ref _status)
			));
		}


		public void RemoveGlossaryEntry(string scope, long id) {
			CallWithPointer(thisPtr =>
				_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_remove_glossary_entry(
					thisPtr,
					FfiConverterString.INSTANCE.Lower(scope),FfiConverterInt64.INSTANCE.Lower(id),
					ref _status)
			));
		}


		public void RemoveLibraryFolder(long id) {
			CallWithPointer(thisPtr =>
				_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_remove_library_folder(
					thisPtr,
					FfiConverterInt64.INSTANCE.Lower(id),
					ref _status)
			));
		}


		public long ReplacePlaylist(string title, string[] paths) {
			return CallWithPointer(thisPtr =>
				FfiConverterInt64.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_replace_playlist(
					thisPtr,
					FfiConverterString.INSTANCE.Lower(title),FfiConverterSequenceString.INSTANCE.Lower(paths),
					ref _status)
				)));
		}


		/// <summary>
		/// This is the only interface method that uses RustCall instead of RustCallWithError, so no
		/// StoreError converter is applied to its call status.
		/// </summary>
		public long ResumePosition(WatchProgressRecord entry) {
			return CallWithPointer(thisPtr =>
				FfiConverterInt64.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_resume_position(
					thisPtr,
					FfiConverterTypeWatchProgressRecord.INSTANCE.Lower(entry),
					ref _status)
				)));
		}


		/// <summary>
		/// cues are lowered with the same sequence converter that LoadCachedSubtitles uses to lift
		/// them, and they are stored under cacheKey and language.
		/// </summary>
		public void SaveCachedSubtitles(string cacheKey, string language, SubtitleCue[] cues) {
			CallWithPointer(thisPtr =>
				_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_save_cached_subtitles(
					thisPtr,
					FfiConverterString.INSTANCE.Lower(cacheKey),FfiConverterString.INSTANCE.Lower(language),FfiConverterSequenceTypeSubtitleCue.INSTANCE.Lower(cues),
					ref _status)
			));
		}


		public void SaveDownloadedSubtitle(string key, string format, byte[] body) {
			CallWithPointer(thisPtr =>
				_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_save_downloaded_subtitle(
					thisPtr,
					FfiConverterString.INSTANCE.Lower(key),FfiConverterString.INSTANCE.Lower(format),FfiConverterByteArray.INSTANCE.Lower(body),
					ref _status)
			));
		}


		public void SaveGlossaryEntry(GlossaryEntry entry) {
			CallWithPointer(thisPtr =>
				_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_save_glossary_entry(
					thisPtr,
					FfiConverterTypeGlossaryEntry.INSTANCE.Lower(entry),
					ref _status)
			));
		}


		public void SaveSetting(string key, string valueJson) {
			CallWithPointer(thisPtr =>
				_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_save_setting(
					thisPtr,
					FfiConverterString.INSTANCE.Lower(key),FfiConverterString.INSTANCE.Lower(valueJson),
					ref _status)
			));
		}


		public void ScanLibrary() {
			CallWithPointer(thisPtr =>
				_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_scan_library(
					thisPtr,
					ref _status)
			));
		}


		/// <summary>
		/// bytes is lowered as an unsigned 64-bit value; the returned stats use the same converter
		/// as SubtitleCacheStats.
		/// </summary>
		public SubtitleCacheStats SetSubtitleCacheQuota(ulong bytes) {
			return CallWithPointer(thisPtr =>
				FfiConverterTypeSubtitleCacheStats.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_set_subtitle_cache_quota(
					thisPtr,
					FfiConverterUInt64.INSTANCE.Lower(bytes),
					ref _status)
				)));
		}


		/// <summary>
		/// Takes no argument other than the handle and lifts a non-null stats value.
		/// </summary>
		public SubtitleCacheStats SubtitleCacheStats() {
			return CallWithPointer(thisPtr =>
				FfiConverterTypeSubtitleCacheStats.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_subtitle_cache_stats(
					thisPtr,
					ref _status)
				)));
		}


		/// <summary>
		/// directory and deviceId are both required strings, and the result is lifted the same way
		/// as in MergeSync.
		/// </summary>
		public SyncChanges SyncFolder(string directory, string deviceId) {
			return CallWithPointer(thisPtr =>
				FfiConverterTypeSyncChanges.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeStoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
				_UniFFILib.uniffi_player_fn_method_mediastore_sync_folder(
					thisPtr,
					FfiConverterString.INSTANCE.Lower(directory),FfiConverterString.INSTANCE.Lower(deviceId),
					ref _status)
				)));
		}
	}
