using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Buffers;
using System.Diagnostics.CodeAnalysis;

#pragma warning disable 0219
#pragma warning disable 1591

namespace uniffi.player {
    /// <summary>
    /// Holds only static members, so its explicit static constructor runs once, before the first
    /// use of any member, and every native call waits behind the version and checksum checks. Every
    /// P/Invoke here names player_sdk, which the runtime resolves with its usual platform prefixes
    /// and extensions. If the library cannot be loaded, the first native call fails, and that call
    /// is the contract-version query inside the static constructor. Callers therefore see the
    /// failure wrapped in TypeInitializationException, and every later access to the class rethrows
    /// it.
    /// </summary>
    internal static class _UniFFILib {
        // -----------------------------------------------------------------------------------------
        // Function Pointers resolving to the Rust C scaffolding.
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr uniffi_player_fn_clone_audioextraction(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// This free_ entry is the counterpart of the clone_ entry just above it. clone_ returns
        /// another pointer to the same native object, and free_ drops one reference. Each pointer
        /// obtained from a constructor, a clone_ or an IntPtr-returning method must reach free_
        /// exactly once and must not be used afterwards. Freeing twice, or calling through a
        /// pointer after its free, releases or touches a reference that belongs to another holder.
        /// The same clone/free pair is declared for each object type in this list.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_free_audioextraction(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// A constructor takes no object pointer and returns a new owning pointer. The only other
        /// parameter is the status, which the caller must check before using the result. When the
        /// status reports an error, the returned IntPtr carries no object and must be neither used
        /// nor passed to free_.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr uniffi_player_fn_constructor_audioextraction_new(ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// The extraction types each pair a cancel entry with their work entry on the same object
        /// pointer. cancel takes nothing but that pointer, and it reports only through the status.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_audioextraction_cancel(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// extract receives the extraction object in ptr and a second object pointer in player,
        /// with startMs and durationMs as signed 64-bit millisecond values. The returned RustBuffer
        /// belongs to the caller. The caller decodes the serialized result from it and then
        /// releases it once through ffi_player_rustbuffer_free, including when decoding throws.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_audioextraction_extract(IntPtr ptr, IntPtr player, long startMs, long durationMs, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr uniffi_player_fn_clone_coverextraction(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_free_coverextraction(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Same argument-free constructor shape as audioextraction_new. The result is valid only
        /// when the status reports success.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr uniffi_player_fn_constructor_coverextraction_new(ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_coverextraction_cancel(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// maxWidth crosses as uint, the unsigned 32-bit type of the native signature. A managed
        /// int converted to it changes meaning when negative: for example, -1 becomes 4294967295.
        /// Any range check on the width therefore has to happen before the conversion, not after.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_coverextraction_capture(IntPtr ptr, IntPtr player, uint maxWidth, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// path and cacheDirectory travel as RustBuffers. A string is lowered as its UTF-8 bytes,
        /// and optional or compound values are serialized into the buffer. A RustBuffer passed as
        /// an argument is handed over to the callee. The caller must not free or reuse it after the
        /// call, whether or not the status reports success.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_coverextraction_extract(IntPtr ptr, RustBuffer path, uint maxWidth, RustBuffer cacheDirectory, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// customdatasource, playerlistener and urlrefreshprovider are the three types that also
        /// have an init_callback_vtable entry. They still get clone_, free_ and method entries, so
        /// a pointer to one of them is handled the same way as a pointer to a purely native type.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr uniffi_player_fn_clone_customdatasource(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_free_customdatasource(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Hands the native library the table of function pointers it invokes when a
        /// CustomDataSource is implemented in C#. Every field of the struct must be filled before
        /// this call. The delegates behind those pointers must stay referenced from managed code
        /// for as long as native code can call them. A delegate collected by the garbage collector
        /// leaves a dangling function pointer, and the next callback through it fails
        /// unpredictably.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_init_callback_vtable_customdatasource(ref UniffiVTableCallbackInterfaceCustomDataSource vtable);
        /// <summary>
        /// offset is an unsigned 64-bit position and maxLen an unsigned 32-bit length, so offsets
        /// beyond 4 GiB are expressible but a single request length cannot exceed 4294967295. The
        /// bytes come back in a RustBuffer, which the caller frees after copying them out.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_customdatasource_read_at(IntPtr ptr, ulong offset, uint maxLen, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// size answers in a RustBuffer rather than a ulong, so the value is serialized. It must be
        /// decoded by the matching reader before the buffer is freed; treating the buffer's fields
        /// as the number itself gives a wrong result.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_customdatasource_size(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Booleans cross the boundary as sbyte, with 1 for true and 0 for false. The managed side
        /// converts them by comparing against zero, and it sends true as 1 when passing one in.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern sbyte uniffi_player_fn_method_customdatasource_is_seekable(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Unlike the methods above, which hand back a RustBuffer or an sbyte, this entry has no
        /// result at all: the status alone tells whether the call succeeded.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_customdatasource_cancel(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr uniffi_player_fn_clone_headlessmedia(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Releases a headlessmedia pointer. Note that no constructor entry exists for this type in
        /// the list, so its pointers arrive as IntPtr results of other calls or from its clone_
        /// entry.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_free_headlessmedia(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_headlessmedia_cancel(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// trackId is a RustBuffer here but a long in read_text just below, so the two entries
        /// encode their track identifiers differently. A buffer built with the wrong serialization
        /// still compiles but is misread on the native side.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_headlessmedia_extract_audio(IntPtr ptr, RustBuffer trackId, long startMs, long durationMs, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// info takes only the object pointer and returns a serialized result in a RustBuffer,
        /// which the caller must free once after decoding.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_headlessmedia_info(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// read_text takes the track as a plain signed 64-bit value, so no buffer needs to be built
        /// or handed over for that argument.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_headlessmedia_read_text(IntPtr ptr, long trackId, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr uniffi_player_fn_clone_headlessmediaopen(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_free_headlessmediaopen(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Argument-free constructor for headlessmediaopen. The returned pointer is used with open
        /// and cancel below.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr uniffi_player_fn_constructor_headlessmediaopen_new(ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_headlessmediaopen_cancel(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// open returns an object pointer rather than a serialized buffer. The caller owns that
        /// pointer and must release it through the free_ entry of the type it belongs to, while the
        /// path buffer passes to the callee. On an error status the IntPtr is not an object and
        /// must not be freed.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr uniffi_player_fn_method_headlessmediaopen_open(IntPtr ptr, RustBuffer path, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr uniffi_player_fn_clone_mediastore(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_free_mediastore(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// MediaStore's constructor is named open and takes dbPath as a serialized string. It is
        /// one of only three constructors here that take arguments, the others being
        /// onlinesubtitlemedia_capture and player_new.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr uniffi_player_fn_constructor_mediastore_open(RustBuffer dbPath, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// add_library_folder returns a signed 64-bit value directly, so no buffer needs freeing on
        /// the way back. Both path and bookmark are handed over as buffers. If the status reports
        /// an error, the returned number is not meaningful.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern long uniffi_player_fn_method_mediastore_add_library_folder(IntPtr ptr, RustBuffer path, RustBuffer bookmark, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// A void method taking one serialized argument; success or failure is visible only in the
        /// status.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_mediastore_associate_sync_server(IntPtr ptr, RustBuffer server, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_mediastore_clear_subtitle_cache(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// complete_sync takes two serialized inputs, peers and published, and returns a serialized
        /// result. Three buffers are involved in one call: two are handed over and one comes back
        /// to be freed.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_mediastore_complete_sync(IntPtr ptr, RustBuffer peers, RustBuffer published, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// title and paths are separate buffers. paths holds a whole sequence serialized into a
        /// single RustBuffer rather than an array of native strings. The new entry's number comes
        /// back as a long.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern long uniffi_player_fn_method_mediastore_create_playlist(IntPtr ptr, RustBuffer title, RustBuffer paths, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// effective_glossary and glossary_entries further down take the same single scope argument
        /// and both return RustBuffers. The extern signatures alone cannot tell them apart, so it
        /// is the name and its checksum that keep a caller on the right one.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_mediastore_effective_glossary(IntPtr ptr, RustBuffer scope, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// json is a boolean passed as sbyte, 1 or 0. The result comes back serialized in a
        /// RustBuffer like any other compound value.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_mediastore_export_glossary(IntPtr ptr, RustBuffer scope, sbyte json, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_mediastore_export_sync(IntPtr ptr, RustBuffer deviceId, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// find_next_episode and find_previous_episode share the same shape: currentPath in,
        /// serialized result out.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_mediastore_find_next_episode(IntPtr ptr, RustBuffer currentPath, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_mediastore_find_previous_episode(IntPtr ptr, RustBuffer currentPath, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// forget_history has no result; an identityKey buffer goes in and only the status reports
        /// the outcome.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_mediastore_forget_history(IntPtr ptr, RustBuffer identityKey, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_mediastore_get_progress(IntPtr ptr, RustBuffer identityKey, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_mediastore_glossary_entries(IntPtr ptr, RustBuffer scope, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_mediastore_history_item(IntPtr ptr, RustBuffer identityKey, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// import_glossary takes the same sbyte json flag as export_glossary, here after the scope
        /// and document buffers. Both buffers pass to the callee.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_mediastore_import_glossary(IntPtr ptr, RustBuffer scope, RustBuffer document, sbyte json, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_mediastore_library_folders(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// folderId is serialized here, while remove_library_folder below takes its id as a plain
        /// long. Building the argument the same way for both entries would be wrong.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_mediastore_list_library_items(IntPtr ptr, RustBuffer folderId, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_mediastore_list_playlists(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// load_cached_subtitles and save_cached_subtitles further down both take cacheKey and
        /// language first. The save entry adds the cues buffer, and the load entry returns a buffer
        /// to free.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_mediastore_load_cached_subtitles(IntPtr ptr, RustBuffer cacheKey, RustBuffer language, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// load_downloaded_subtitle is keyed by key and format, the same two arguments
        /// save_downloaded_subtitle receives ahead of its body buffer.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_mediastore_load_downloaded_subtitle(IntPtr ptr, RustBuffer key, RustBuffer format, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// load_setting and save_setting further down share the key argument. The save side passes
        /// its value as a second buffer named valueJson.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_mediastore_load_setting(IntPtr ptr, RustBuffer key, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_mediastore_media_identity(IntPtr ptr, RustBuffer path, RustBuffer cacheKey, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// merge_sync takes one payload buffer and returns a serialized result that the caller
        /// frees.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_mediastore_merge_sync(IntPtr ptr, RustBuffer payload, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// playlist_items identifies the playlist with a plain long, the same type create_playlist
        /// and replace_playlist return.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_mediastore_playlist_items(IntPtr ptr, long id, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// limit is an unsigned 32-bit count, so a negative managed int must not be converted into
        /// it. For example, -1 would become 4294967295.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_mediastore_recent_history(IntPtr ptr, uint limit, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_mediastore_record_progress(IntPtr ptr, RustBuffer entry, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// remove_glossary_entry mixes encodings: the scope is serialized while the entry id is a
        /// plain long.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_mediastore_remove_glossary_entry(IntPtr ptr, RustBuffer scope, long id, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_mediastore_remove_library_folder(IntPtr ptr, long id, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// replace_playlist has exactly the same native signature as create_playlist: a title and a
        /// paths buffer in, a long out. The compiler cannot catch a call routed to the wrong one,
        /// and the checksum comparison at start-up only guards each entry against its own native
        /// definition.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern long uniffi_player_fn_method_mediastore_replace_playlist(IntPtr ptr, RustBuffer title, RustBuffer paths, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// resume_position returns a plain long computed from a serialized entry record.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern long uniffi_player_fn_method_mediastore_resume_position(IntPtr ptr, RustBuffer entry, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Three buffers are handed over in one call: cacheKey, language and cues. None of them may
        /// be freed or reused by the caller afterwards.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_mediastore_save_cached_subtitles(IntPtr ptr, RustBuffer cacheKey, RustBuffer language, RustBuffer cues, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_mediastore_save_downloaded_subtitle(IntPtr ptr, RustBuffer key, RustBuffer format, RustBuffer body, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// save_glossary_entry takes a whole serialized record and returns nothing but the status.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_mediastore_save_glossary_entry(IntPtr ptr, RustBuffer entry, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_mediastore_save_setting(IntPtr ptr, RustBuffer key, RustBuffer valueJson, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// scan_library takes nothing but the store pointer and the status.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_mediastore_scan_library(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// bytes is an unsigned 64-bit quota value. Unlike most setters here, this entry returns a
        /// serialized result, which must be freed even when the caller has no use for it.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_mediastore_set_subtitle_cache_quota(IntPtr ptr, ulong bytes, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_mediastore_subtitle_cache_stats(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// sync_folder takes a directory and a deviceId buffer and returns a serialized result.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_mediastore_sync_folder(IntPtr ptr, RustBuffer directory, RustBuffer deviceId, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// nativeurlrefresh has only clone_ and free_ entries here. The one other place an object
        /// pointer named refresh is accepted is uniffi_player_fn_func_set_native_url_refresh near
        /// the end of this list.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr uniffi_player_fn_clone_nativeurlrefresh(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_free_nativeurlrefresh(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr uniffi_player_fn_clone_onlinesubtitlemedia(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_free_onlinesubtitlemedia(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// onlinesubtitlemedia is built by a constructor named capture that takes an object pointer
        /// named player instead of serialized arguments. The caller still owns and frees the
        /// returned pointer separately.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr uniffi_player_fn_constructor_onlinesubtitlemedia_capture(IntPtr player, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// attach hands over four buffers (label, format, language, bytes) plus a boolean flag as
        /// sbyte, and returns a long. The raw bytes travel as a serialized byte sequence, not as a
        /// native pointer and length.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern long uniffi_player_fn_method_onlinesubtitlemedia_attach(IntPtr ptr, RustBuffer label, RustBuffer format, RustBuffer language, RustBuffer bytes, sbyte secondary, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_onlinesubtitlemedia_cancel(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// movie_hash returns a serialized value in a RustBuffer that the caller must free after
        /// decoding.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_onlinesubtitlemedia_movie_hash(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr uniffi_player_fn_clone_playbackteardown(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_free_playbackteardown(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// wait is the only method on playbackteardown and returns nothing but the status.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_playbackteardown_wait(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr uniffi_player_fn_clone_player(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_free_player(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// player_new takes the configuration serialized in a RustBuffer and an object pointer
        /// named listener. On success the returned pointer is the Player that the many player_
        /// methods below take as ptr.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr uniffi_player_fn_constructor_player_new(RustBuffer config, IntPtr listener, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// add_external_subtitle hands over a serialized source and returns a long. The result is
        /// meaningful only when the status reports success.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern long uniffi_player_fn_method_player_add_external_subtitle(IntPtr ptr, RustBuffer source, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// layerPtr is passed as a 64-bit integer rather than an IntPtr, so the managed address
        /// must be widened explicitly. width and height are unsigned 32-bit values, and scale is a
        /// double.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_attach_layer(IntPtr ptr, ulong layerPtr, uint width, uint height, double scale, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// hwnd is also a 64-bit integer, and composition is a boolean as sbyte. Unlike
        /// attach_layer, this entry returns an unsigned 64-bit value.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong uniffi_player_fn_method_player_attach_windows_surface(IntPtr ptr, ulong hwnd, uint width, uint height, double scale, sbyte composition, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// begin_detach_layer and begin_stop return object pointers rather than void. Whatever they
        /// return is owned by the caller and must eventually reach the free_ entry of its type.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr uniffi_player_fn_method_player_begin_detach_layer(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr uniffi_player_fn_method_player_begin_stop(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// tag is an unsigned 64-bit value of the same type that load_with_presentation_tag
        /// receives below.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_cancel_windows_load(IntPtr ptr, ulong tag, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Tracks created through create_dynamic_subtitle_track come back as long, and this clear
        /// entry, set_subtitle_display_mode and the upsert entries all take a long trackId.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_clear_dynamic_subtitle_track(IntPtr ptr, long trackId, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_clear_thumbnail_cache(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern long uniffi_player_fn_method_player_create_dynamic_subtitle_track(IntPtr ptr, RustBuffer label, RustBuffer language, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_detach_layer(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// export_diagnostics and export_diagnostics_json differ only in name. Both return a
        /// RustBuffer that the caller decodes and frees.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_player_export_diagnostics(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_player_export_diagnostics_json(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// extract_audio_window takes startMs and durationMs as longs, like the audio extraction
        /// entries above, but on the Player pointer itself.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_player_extract_audio_window(IntPtr ptr, long startMs, long durationMs, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// forward is a boolean passed as sbyte, 1 or 0.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_frame_step(IntPtr ptr, sbyte forward, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// load, load_with_options and load_with_presentation_tag are three entries for loading a
        /// serialized source. Each successive entry adds one argument: first options, then tag.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_load(IntPtr ptr, RustBuffer source, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// load_custom takes the source as an object pointer instead of a serialized value, with
        /// hint and cacheKey as buffers.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_load_custom(IntPtr ptr, IntPtr source, RustBuffer hint, RustBuffer cacheKey, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_load_with_options(IntPtr ptr, RustBuffer source, RustBuffer options, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_load_with_presentation_tag(IntPtr ptr, RustBuffer source, RustBuffer options, ulong tag, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// pause and play take only the Player pointer and report only through the status.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_pause(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_play(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// readIcc is a boolean as sbyte, and hwnd is passed as an unsigned 64-bit integer, as in
        /// attach_windows_surface.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_refresh_windows_display(IntPtr ptr, ulong hwnd, sbyte readIcc, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// report_thermal_hint takes the hint as a serialized value and lowPowerMode as an sbyte
        /// boolean.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_report_thermal_hint(IntPtr ptr, RustBuffer hint, sbyte lowPowerMode, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// resize uses the same width, height and scale types as attach_layer: two unsigned 32-bit
        /// values and a double.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_resize(IntPtr ptr, uint width, uint height, double scale, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// screenshot takes serialized options and returns a RustBuffer that the caller frees after
        /// decoding.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_player_screenshot(IntPtr ptr, RustBuffer opts, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// targetMs is a plain signed 64-bit value, while mode is serialized into a buffer.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_seek(IntPtr ptr, long targetMs, RustBuffer mode, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_seek_chapter(IntPtr ptr, long chapterId, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// select_secondary_subtitle passes its id serialized, and select_track passes both kind
        /// and id serialized. In both entries the buffers pass to the callee.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_select_secondary_subtitle(IntPtr ptr, RustBuffer id, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_select_track(IntPtr ptr, RustBuffer kind, RustBuffer id, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// aMs and bMs travel as RustBuffers, not longs, even though they are millisecond values.
        /// Each end is serialized on its own, so the two ends need not be encoded the same way.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_set_ab_loop(IntPtr ptr, RustBuffer aMs, RustBuffer bMs, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_set_audio_equalizer(IntPtr ptr, RustBuffer settings, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_set_audio_params(IntPtr ptr, RustBuffer @params, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_set_compare_split(IntPtr ptr, RustBuffer split, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// muted is a boolean as sbyte, 1 for true and 0 for false.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_set_muted(IntPtr ptr, sbyte muted, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// speed is a double, and volume below is a float, so the two setters use different
        /// floating-point widths.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_set_speed(IntPtr ptr, double speed, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// set_subtitle_display_mode addresses a track by long and passes the mode serialized.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_set_subtitle_display_mode(IntPtr ptr, long trackId, RustBuffer mode, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_set_subtitle_params(IntPtr ptr, RustBuffer @params, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// set_url_refresh_provider takes its provider as a serialized value, while
        /// set_native_url_refresh at the end of the list takes an object pointer.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_set_url_refresh_provider(IntPtr ptr, RustBuffer provider, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_set_video_params(IntPtr ptr, RustBuffer @params, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_set_volume(IntPtr ptr, float volume, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// snapshot and stats each return a RustBuffer that the caller must free once after
        /// decoding.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_player_snapshot(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_player_stats(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// stop takes only the Player pointer, unlike begin_stop above, which returns an object
        /// pointer.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_stop(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// positionMs is a signed 64-bit position, and maxWidth is an unsigned 32-bit width with
        /// the same conversion caveat as the cover entries.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_player_thumbnail(IntPtr ptr, long positionMs, uint maxWidth, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_update_display_environment(IntPtr ptr, RustBuffer environment, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// upsert_subtitle_cue sends one serialized cue, and upsert_subtitle_cues sends a
        /// serialized sequence. Both apply to the track named by trackId.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_upsert_subtitle_cue(IntPtr ptr, long trackId, RustBuffer cue, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_player_upsert_subtitle_cues(IntPtr ptr, long trackId, RustBuffer cues, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr uniffi_player_fn_clone_playerlistener(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_free_playerlistener(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Registers the PlayerListener function table. The same completeness and delegate-lifetime
        /// rules as the CustomDataSource table apply.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_init_callback_vtable_playerlistener(ref UniffiVTableCallbackInterfacePlayerListener vtable);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_playerlistener_on_event(IntPtr ptr, RustBuffer @event, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// on_position carries the position as a plain long, so no buffer is built for it.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_playerlistener_on_position(IntPtr ptr, long positionMs, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr uniffi_player_fn_clone_segmentplayback(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_free_segmentplayback(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// segmentplayback's constructor takes no arguments. The returned pointer is the ptr for
        /// consume, observe and replace.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr uniffi_player_fn_constructor_segmentplayback_new(ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// consume returns a boolean as sbyte, 1 for true and 0 for false.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern sbyte uniffi_player_fn_method_segmentplayback_consume(IntPtr ptr, RustBuffer segment, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// observe takes a long position and four booleans, each as its own sbyte. A serialized
        /// result comes back in a RustBuffer.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_segmentplayback_observe(IntPtr ptr, long positionMs, sbyte seeking, sbyte playing, sbyte autoIntro, sbyte autoCredits, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// replace hands over chapters, provider and durationMs, all serialized; durationMs is a
        /// buffer rather than a long. The result is a boolean as sbyte.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern sbyte uniffi_player_fn_method_segmentplayback_replace(IntPtr ptr, RustBuffer chapters, RustBuffer provider, RustBuffer durationMs, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr uniffi_player_fn_clone_textsubtitleextraction(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_free_textsubtitleextraction(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr uniffi_player_fn_constructor_textsubtitleextraction_new(ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_textsubtitleextraction_cancel(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// read takes the extraction object and a player pointer, a long trackId, and startMs and
        /// endMs as buffers, so each end of the range is serialized separately.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_textsubtitleextraction_read(IntPtr ptr, IntPtr player, long trackId, RustBuffer startMs, RustBuffer endMs, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr uniffi_player_fn_clone_thumbnailextraction(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_free_thumbnailextraction(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr uniffi_player_fn_constructor_thumbnailextraction_new(ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_method_thumbnailextraction_cancel(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// extract takes the extraction object, a player pointer, a long position and an unsigned
        /// 32-bit width, and returns a buffer to free.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_thumbnailextraction_extract(IntPtr ptr, IntPtr player, long positionMs, uint maxWidth, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr uniffi_player_fn_clone_urlrefreshprovider(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_free_urlrefreshprovider(IntPtr ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Registers the UrlRefreshProvider function table, with the same rules as the other two
        /// vtable registrations.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_init_callback_vtable_urlrefreshprovider(ref UniffiVTableCallbackInterfaceUrlRefreshProvider vtable);
        /// <summary>
        /// refresh_url hands over three buffers (cacheKey, expiredUri, reason) and returns a
        /// serialized result.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_method_urlrefreshprovider_refresh_url(IntPtr ptr, RustBuffer cacheKey, RustBuffer expiredUri, RustBuffer reason, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// The func_ entries are free functions: they take no object pointer. Apart from
        /// set_native_url_refresh, each returns a serialized result.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_func_audio_eq_preset(RustBuffer preset, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// core_versions takes no arguments besides the status and returns a RustBuffer.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_func_core_versions(ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_func_external_media_identity(RustBuffer cacheKey, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer uniffi_player_fn_func_extract_media_cover(RustBuffer path, uint maxWidth, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// set_native_url_refresh takes two object pointers and returns nothing. The caller keeps
        /// its own references to both, and the status reports whether the call succeeded.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void uniffi_player_fn_func_set_native_url_refresh(IntPtr player, IntPtr refresh, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// alloc returns a new Rust-owned buffer of the requested capacity for the managed side to
        /// fill. Like any RustBuffer it must end in exactly one free, or be handed over as an
        /// argument.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer ffi_player_rustbuffer_alloc(ulong size, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// from_bytes builds a RustBuffer from a ForeignBytes view of managed memory. That memory
        /// must stay valid and unmoved for the duration of the call.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer ffi_player_rustbuffer_from_bytes(ForeignBytes bytes, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Releases a buffer returned by the library. It must be called exactly once per returned
        /// buffer, and never on a buffer already handed over as an argument, because ownership of
        /// that buffer has already passed to the callee.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rustbuffer_free(RustBuffer buf, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// reserve takes the buffer by value and returns a buffer with room for additional more
        /// bytes. The returned value replaces the old one, and only the returned buffer may be used
        /// or freed afterwards.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer ffi_player_rustbuffer_reserve(RustBuffer buf, ulong additional, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// The rust_future entries drive async native calls in groups of four per result type:
        /// poll, cancel, free and complete. poll registers callback, a native-callable
        /// UniffiRustFutureContinuationCallback, together with callbackData. The callback then
        /// reports whether to poll again. Once the future is ready, complete reads the result and
        /// status; free releases the handle exactly once after that, or after cancel.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_poll_u8(IntPtr handle, IntPtr callback, IntPtr callbackData);
        /// <summary>
        /// cancel stops an unfinished future without reading its result. The handle still has to go
        /// through free afterwards.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_cancel_u8(IntPtr handle);
        /// <summary>
        /// free is the last call on a handle. Polling, completing or cancelling the handle after it
        /// is freed touches released native state.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_free_u8(IntPtr handle);
        /// <summary>
        /// complete is called after the continuation reports readiness. It returns the value and
        /// fills the status, just as a synchronous call would.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ffi_player_rust_future_complete_u8(IntPtr handle, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_poll_i8(IntPtr handle, IntPtr callback, IntPtr callbackData);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_cancel_i8(IntPtr handle);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_free_i8(IntPtr handle);
        /// <summary>
        /// The i8 variant returns sbyte, the same width booleans use elsewhere in this list.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern sbyte ffi_player_rust_future_complete_i8(IntPtr handle, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_poll_u16(IntPtr handle, IntPtr callback, IntPtr callbackData);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_cancel_u16(IntPtr handle);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_free_u16(IntPtr handle);
        /// <summary>
        /// Each complete_ entry returns the managed counterpart of its suffix: u16 maps to ushort,
        /// i16 to short, u32 to uint, and so on.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort ffi_player_rust_future_complete_u16(IntPtr handle, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_poll_i16(IntPtr handle, IntPtr callback, IntPtr callbackData);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_cancel_i16(IntPtr handle);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_free_i16(IntPtr handle);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern short ffi_player_rust_future_complete_i16(IntPtr handle, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_poll_u32(IntPtr handle, IntPtr callback, IntPtr callbackData);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_cancel_u32(IntPtr handle);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_free_u32(IntPtr handle);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ffi_player_rust_future_complete_u32(IntPtr handle, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_poll_i32(IntPtr handle, IntPtr callback, IntPtr callbackData);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_cancel_i32(IntPtr handle);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_free_i32(IntPtr handle);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ffi_player_rust_future_complete_i32(IntPtr handle, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_poll_u64(IntPtr handle, IntPtr callback, IntPtr callbackData);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_cancel_u64(IntPtr handle);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_free_u64(IntPtr handle);
        /// <summary>
        /// The u64 and i64 variants return ulong and long, matching the 64-bit ids and millisecond
        /// values used by the synchronous entries.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong ffi_player_rust_future_complete_u64(IntPtr handle, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_poll_i64(IntPtr handle, IntPtr callback, IntPtr callbackData);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_cancel_i64(IntPtr handle);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_free_i64(IntPtr handle);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern long ffi_player_rust_future_complete_i64(IntPtr handle, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_poll_f32(IntPtr handle, IntPtr callback, IntPtr callbackData);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_cancel_f32(IntPtr handle);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_free_f32(IntPtr handle);
        /// <summary>
        /// f32 and f64 map to float and double, matching set_volume and set_speed above.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern float ffi_player_rust_future_complete_f32(IntPtr handle, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_poll_f64(IntPtr handle, IntPtr callback, IntPtr callbackData);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_cancel_f64(IntPtr handle);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_free_f64(IntPtr handle);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern double ffi_player_rust_future_complete_f64(IntPtr handle, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_poll_pointer(IntPtr handle, IntPtr callback, IntPtr callbackData);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_cancel_pointer(IntPtr handle);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_free_pointer(IntPtr handle);
        /// <summary>
        /// The pointer variant returns an owning object pointer with the same free_ duty as a
        /// synchronous IntPtr result.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr ffi_player_rust_future_complete_pointer(IntPtr handle, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_poll_rust_buffer(IntPtr handle, IntPtr callback, IntPtr callbackData);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_cancel_rust_buffer(IntPtr handle);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_free_rust_buffer(IntPtr handle);
        /// <summary>
        /// The rust_buffer variant hands back a buffer that the caller must free once, exactly like
        /// a synchronous RustBuffer return.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern RustBuffer ffi_player_rust_future_complete_rust_buffer(IntPtr handle, ref UniffiRustCallStatus _uniffi_out_err);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_poll_void(IntPtr handle, IntPtr callback, IntPtr callbackData);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_cancel_void(IntPtr handle);
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_free_void(IntPtr handle);
        /// <summary>
        /// The void variant has no result; the status alone reports success, error or panic.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ffi_player_rust_future_complete_void(IntPtr handle, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// The checksum getters take neither arguments nor a status and return a 16-bit value for
        /// one exported entry each. uniffiCheckApiChecksums compares these values with the ones the
        /// declarations above expect.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_func_audio_eq_preset();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_func_core_versions();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_func_external_media_identity();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_func_extract_media_cover();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_func_set_native_url_refresh();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_audioextraction_cancel();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_audioextraction_extract();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_coverextraction_cancel();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_coverextraction_capture();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_coverextraction_extract();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_customdatasource_read_at();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_customdatasource_size();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_customdatasource_is_seekable();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_customdatasource_cancel();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_headlessmedia_cancel();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_headlessmedia_extract_audio();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_headlessmedia_info();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_headlessmedia_read_text();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_headlessmediaopen_cancel();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_headlessmediaopen_open();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_add_library_folder();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_associate_sync_server();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_clear_subtitle_cache();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_complete_sync();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_create_playlist();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_effective_glossary();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_export_glossary();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_export_sync();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_find_next_episode();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_find_previous_episode();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_forget_history();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_get_progress();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_glossary_entries();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_history_item();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_import_glossary();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_library_folders();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_list_library_items();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_list_playlists();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_load_cached_subtitles();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_load_downloaded_subtitle();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_load_setting();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_media_identity();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_merge_sync();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_playlist_items();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_recent_history();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_record_progress();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_remove_glossary_entry();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_remove_library_folder();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_replace_playlist();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_resume_position();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_save_cached_subtitles();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_save_downloaded_subtitle();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_save_glossary_entry();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_save_setting();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_scan_library();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_set_subtitle_cache_quota();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_subtitle_cache_stats();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_mediastore_sync_folder();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_onlinesubtitlemedia_attach();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_onlinesubtitlemedia_cancel();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_onlinesubtitlemedia_movie_hash();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_playbackteardown_wait();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_add_external_subtitle();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_attach_layer();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_attach_windows_surface();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_begin_detach_layer();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_begin_stop();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_cancel_windows_load();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_clear_dynamic_subtitle_track();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_clear_thumbnail_cache();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_create_dynamic_subtitle_track();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_detach_layer();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_export_diagnostics();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_export_diagnostics_json();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_extract_audio_window();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_frame_step();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_load();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_load_custom();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_load_with_options();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_load_with_presentation_tag();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_pause();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_play();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_refresh_windows_display();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_report_thermal_hint();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_resize();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_screenshot();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_seek();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_seek_chapter();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_select_secondary_subtitle();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_select_track();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_set_ab_loop();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_set_audio_equalizer();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_set_audio_params();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_set_compare_split();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_set_muted();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_set_speed();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_set_subtitle_display_mode();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_set_subtitle_params();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_set_url_refresh_provider();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_set_video_params();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_set_volume();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_snapshot();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_stats();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_stop();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_thumbnail();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_update_display_environment();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_upsert_subtitle_cue();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_player_upsert_subtitle_cues();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_playerlistener_on_event();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_playerlistener_on_position();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_segmentplayback_consume();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_segmentplayback_observe();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_segmentplayback_replace();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_textsubtitleextraction_cancel();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_textsubtitleextraction_read();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_thumbnailextraction_cancel();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_thumbnailextraction_extract();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_method_urlrefreshprovider_refresh_url();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_constructor_audioextraction_new();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_constructor_coverextraction_new();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_constructor_headlessmediaopen_new();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_constructor_mediastore_open();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_constructor_onlinesubtitlemedia_capture();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_constructor_player_new();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_constructor_segmentplayback_new();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_constructor_textsubtitleextraction_new();
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern ushort uniffi_player_checksum_constructor_thumbnailextraction_new();
        /// <summary>
        /// Returns the contract version of the native scaffolding. It is read before anything else
        /// so that an incompatible library is rejected before any other entry is called.
        /// </summary>
        [DllImport("player_sdk", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ffi_player_uniffi_contract_version();
        // End of function pointers.
        // -----------------------------------------------------------------------------------------

        static _UniFFILib() {
            // Runs first because the checksum getters and every other declaration are meaningful
            // only under the agreed contract. A version mismatch throws here, before any checksum
            // is queried.
            uniffiCheckContractApiVersion();
            // Runs second. The first checksum that differs throws, so the exception names one
            // entry even when several differ.
            uniffiCheckApiChecksums();
            // Register the callback handlers
            UniffiCallbackInterfaceCustomDataSource.Register();
            // Registration comes last, only after both checks have passed, so native code never
            // receives callbacks for a library the checks rejected.
            UniffiCallbackInterfacePlayerListener.Register();
            // After these three Register calls, the callback interfaces are ready before the first
            // native method is reached from outside this class.
            UniffiCallbackInterfaceUrlRefreshProvider.Register();
        }
        /// <summary>
        /// Throws UniffiContractVersionException unless the library reports exactly the version
        /// these declarations expect. There is no range or fallback: both older and newer values
        /// fail.
        /// </summary>
        private static void uniffiCheckContractApiVersion()
        {
            // The returned value is an unsigned 32-bit integer, and it is compared as-is with no
            // conversion.
            var scaffoldingContractVersion = ffi_player_uniffi_contract_version();

            // A single equality test: any other value, larger or smaller, goes to the throw.
            if (29 != scaffoldingContractVersion)
            {
                // The message embeds both the expected and the returned version, so a mismatch can
                // be diagnosed from the exception text alone.
                throw new UniffiContractVersionException("uniffi.player: uniffi bindings expected version `29`, library returned `" + scaffoldingContractVersion + "`");
            }
        }
        /// <summary>
        /// Compares the value of each checksum getter with a fixed expected value, in sequence:
        /// free functions first, then methods grouped by type in alphabetical order, then
        /// constructors. A new or changed export needs a getter declaration above and a matching
        /// check here; otherwise its signature goes unverified.
        /// </summary>
        private static void uniffiCheckApiChecksums()
        {
            // A single local that each check overwrites in turn. It holds the value that the next
            // throw reports.
            ushort checksum;
            // Calling a getter that the loaded library lacks raises EntryPointNotFoundException,
            // which, like the other failures here, reaches callers wrapped in
            // TypeInitializationException.
            checksum = uniffi_player_checksum_func_audio_eq_preset();
            // The ushort is promoted to int for the comparison with the literal. Every expected
            // value must lie between 0 and 65535, because a literal outside that range could never
            // match.
            if (checksum != 42118){
                // Each message names the getter, the expected value and the returned value. That
                // text is the main clue when the bindings and the library disagree.
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_func_audio_eq_preset` checksum `42118`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_func_core_versions();
            if (checksum != 10550){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_func_core_versions` checksum `10550`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_func_external_media_identity();
            if (checksum != 5786){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_func_external_media_identity` checksum `5786`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_func_extract_media_cover();
            if (checksum != 60485){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_func_extract_media_cover` checksum `60485`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_func_set_native_url_refresh();
            if (checksum != 32468){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_func_set_native_url_refresh` checksum `32468`, library returned `" + checksum + "`");
            }
            // Method checksums start here, after the free functions. They are grouped by owning
            // type in the same alphabetical order as the method declarations.
            checksum = uniffi_player_checksum_method_audioextraction_cancel();
            if (checksum != 32069){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_audioextraction_cancel` checksum `32069`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_audioextraction_extract();
            if (checksum != 53589){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_audioextraction_extract` checksum `53589`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_coverextraction_cancel();
            if (checksum != 21039){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_coverextraction_cancel` checksum `21039`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_coverextraction_capture();
            if (checksum != 50230){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_coverextraction_capture` checksum `50230`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_coverextraction_extract();
            if (checksum != 46481){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_coverextraction_extract` checksum `46481`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_customdatasource_read_at();
            if (checksum != 52151){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_customdatasource_read_at` checksum `52151`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_customdatasource_size();
            if (checksum != 49409){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_customdatasource_size` checksum `49409`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_customdatasource_is_seekable();
            if (checksum != 8635){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_customdatasource_is_seekable` checksum `8635`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_customdatasource_cancel();
            if (checksum != 675){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_customdatasource_cancel` checksum `675`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_headlessmedia_cancel();
            if (checksum != 25585){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_headlessmedia_cancel` checksum `25585`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_headlessmedia_extract_audio();
            if (checksum != 46986){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_headlessmedia_extract_audio` checksum `46986`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_headlessmedia_info();
            if (checksum != 45799){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_headlessmedia_info` checksum `45799`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_headlessmedia_read_text();
            if (checksum != 3408){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_headlessmedia_read_text` checksum `3408`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_headlessmediaopen_cancel();
            if (checksum != 23163){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_headlessmediaopen_cancel` checksum `23163`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_headlessmediaopen_open();
            if (checksum != 42584){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_headlessmediaopen_open` checksum `42584`, library returned `" + checksum + "`");
            }
            // The MediaStore checks follow the method names alphabetically, from
            // add_library_folder through sync_folder.
            checksum = uniffi_player_checksum_method_mediastore_add_library_folder();
            if (checksum != 13412){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_add_library_folder` checksum `13412`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_associate_sync_server();
            if (checksum != 18341){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_associate_sync_server` checksum `18341`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_clear_subtitle_cache();
            if (checksum != 32189){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_clear_subtitle_cache` checksum `32189`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_complete_sync();
            if (checksum != 8189){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_complete_sync` checksum `8189`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_create_playlist();
            if (checksum != 41044){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_create_playlist` checksum `41044`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_effective_glossary();
            if (checksum != 49359){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_effective_glossary` checksum `49359`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_export_glossary();
            if (checksum != 10831){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_export_glossary` checksum `10831`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_export_sync();
            if (checksum != 8824){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_export_sync` checksum `8824`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_find_next_episode();
            if (checksum != 44136){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_find_next_episode` checksum `44136`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_find_previous_episode();
            if (checksum != 17525){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_find_previous_episode` checksum `17525`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_forget_history();
            if (checksum != 60788){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_forget_history` checksum `60788`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_get_progress();
            if (checksum != 26260){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_get_progress` checksum `26260`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_glossary_entries();
            if (checksum != 23473){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_glossary_entries` checksum `23473`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_history_item();
            if (checksum != 15884){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_history_item` checksum `15884`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_import_glossary();
            if (checksum != 64394){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_import_glossary` checksum `64394`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_library_folders();
            if (checksum != 58468){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_library_folders` checksum `58468`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_list_library_items();
            if (checksum != 18818){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_list_library_items` checksum `18818`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_list_playlists();
            if (checksum != 37791){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_list_playlists` checksum `37791`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_load_cached_subtitles();
            if (checksum != 40217){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_load_cached_subtitles` checksum `40217`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_load_downloaded_subtitle();
            if (checksum != 53526){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_load_downloaded_subtitle` checksum `53526`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_load_setting();
            if (checksum != 44839){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_load_setting` checksum `44839`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_media_identity();
            if (checksum != 5307){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_media_identity` checksum `5307`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_merge_sync();
            if (checksum != 27917){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_merge_sync` checksum `27917`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_playlist_items();
            if (checksum != 2294){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_playlist_items` checksum `2294`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_recent_history();
            if (checksum != 1057){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_recent_history` checksum `1057`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_record_progress();
            if (checksum != 6804){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_record_progress` checksum `6804`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_remove_glossary_entry();
            if (checksum != 28844){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_remove_glossary_entry` checksum `28844`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_remove_library_folder();
            if (checksum != 62379){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_remove_library_folder` checksum `62379`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_replace_playlist();
            if (checksum != 16231){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_replace_playlist` checksum `16231`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_resume_position();
            if (checksum != 60297){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_resume_position` checksum `60297`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_save_cached_subtitles();
            if (checksum != 17423){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_save_cached_subtitles` checksum `17423`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_save_downloaded_subtitle();
            if (checksum != 62989){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_save_downloaded_subtitle` checksum `62989`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_save_glossary_entry();
            if (checksum != 55148){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_save_glossary_entry` checksum `55148`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_save_setting();
            if (checksum != 45044){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_save_setting` checksum `45044`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_scan_library();
            if (checksum != 1497){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_scan_library` checksum `1497`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_set_subtitle_cache_quota();
            if (checksum != 5019){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_set_subtitle_cache_quota` checksum `5019`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_subtitle_cache_stats();
            if (checksum != 61589){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_subtitle_cache_stats` checksum `61589`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_mediastore_sync_folder();
            if (checksum != 27790){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_mediastore_sync_folder` checksum `27790`, library returned `" + checksum + "`");
            }
            // The onlinesubtitlemedia methods are followed by playbackteardown and then the many
            // Player methods, still in alphabetical order within each type.
            checksum = uniffi_player_checksum_method_onlinesubtitlemedia_attach();
            if (checksum != 55097){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_onlinesubtitlemedia_attach` checksum `55097`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_onlinesubtitlemedia_cancel();
            if (checksum != 43516){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_onlinesubtitlemedia_cancel` checksum `43516`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_onlinesubtitlemedia_movie_hash();
            if (checksum != 8232){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_onlinesubtitlemedia_movie_hash` checksum `8232`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_playbackteardown_wait();
            if (checksum != 9834){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_playbackteardown_wait` checksum `9834`, library returned `" + checksum + "`");
            }
            // Player methods run from add_external_subtitle to upsert_subtitle_cues. Each one is
            // checked separately, so a mismatch in one of them stops start-up even though the
            // others may match.
            checksum = uniffi_player_checksum_method_player_add_external_subtitle();
            if (checksum != 54157){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_add_external_subtitle` checksum `54157`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_attach_layer();
            if (checksum != 53025){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_attach_layer` checksum `53025`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_attach_windows_surface();
            if (checksum != 5280){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_attach_windows_surface` checksum `5280`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_begin_detach_layer();
            if (checksum != 29486){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_begin_detach_layer` checksum `29486`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_begin_stop();
            if (checksum != 59467){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_begin_stop` checksum `59467`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_cancel_windows_load();
            if (checksum != 23135){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_cancel_windows_load` checksum `23135`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_clear_dynamic_subtitle_track();
            if (checksum != 56918){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_clear_dynamic_subtitle_track` checksum `56918`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_clear_thumbnail_cache();
            if (checksum != 38370){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_clear_thumbnail_cache` checksum `38370`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_create_dynamic_subtitle_track();
            if (checksum != 4435){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_create_dynamic_subtitle_track` checksum `4435`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_detach_layer();
            if (checksum != 5746){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_detach_layer` checksum `5746`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_export_diagnostics();
            if (checksum != 56827){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_export_diagnostics` checksum `56827`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_export_diagnostics_json();
            if (checksum != 64541){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_export_diagnostics_json` checksum `64541`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_extract_audio_window();
            if (checksum != 33309){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_extract_audio_window` checksum `33309`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_frame_step();
            if (checksum != 54012){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_frame_step` checksum `54012`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_load();
            if (checksum != 37380){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_load` checksum `37380`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_load_custom();
            if (checksum != 17566){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_load_custom` checksum `17566`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_load_with_options();
            if (checksum != 54165){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_load_with_options` checksum `54165`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_load_with_presentation_tag();
            if (checksum != 64263){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_load_with_presentation_tag` checksum `64263`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_pause();
            if (checksum != 30066){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_pause` checksum `30066`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_play();
            if (checksum != 19192){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_play` checksum `19192`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_refresh_windows_display();
            if (checksum != 7947){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_refresh_windows_display` checksum `7947`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_report_thermal_hint();
            if (checksum != 35120){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_report_thermal_hint` checksum `35120`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_resize();
            if (checksum != 60893){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_resize` checksum `60893`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_screenshot();
            if (checksum != 20173){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_screenshot` checksum `20173`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_seek();
            if (checksum != 8882){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_seek` checksum `8882`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_seek_chapter();
            if (checksum != 42367){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_seek_chapter` checksum `42367`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_select_secondary_subtitle();
            if (checksum != 34353){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_select_secondary_subtitle` checksum `34353`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_select_track();
            if (checksum != 63914){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_select_track` checksum `63914`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_set_ab_loop();
            if (checksum != 55707){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_set_ab_loop` checksum `55707`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_set_audio_equalizer();
            if (checksum != 47987){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_set_audio_equalizer` checksum `47987`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_set_audio_params();
            if (checksum != 18807){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_set_audio_params` checksum `18807`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_set_compare_split();
            if (checksum != 16221){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_set_compare_split` checksum `16221`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_set_muted();
            if (checksum != 36126){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_set_muted` checksum `36126`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_set_speed();
            if (checksum != 59529){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_set_speed` checksum `59529`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_set_subtitle_display_mode();
            if (checksum != 13523){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_set_subtitle_display_mode` checksum `13523`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_set_subtitle_params();
            if (checksum != 18904){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_set_subtitle_params` checksum `18904`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_set_url_refresh_provider();
            if (checksum != 20369){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_set_url_refresh_provider` checksum `20369`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_set_video_params();
            if (checksum != 61886){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_set_video_params` checksum `61886`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_set_volume();
            if (checksum != 46819){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_set_volume` checksum `46819`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_snapshot();
            if (checksum != 31920){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_snapshot` checksum `31920`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_stats();
            if (checksum != 12415){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_stats` checksum `12415`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_stop();
            if (checksum != 46690){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_stop` checksum `46690`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_thumbnail();
            if (checksum != 18455){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_thumbnail` checksum `18455`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_update_display_environment();
            if (checksum != 62311){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_update_display_environment` checksum `62311`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_upsert_subtitle_cue();
            if (checksum != 6551){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_upsert_subtitle_cue` checksum `6551`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_player_upsert_subtitle_cues();
            if (checksum != 58274){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_player_upsert_subtitle_cues` checksum `58274`, library returned `" + checksum + "`");
            }
            // The checksums for the callback method entries are verified here too, so a changed
            // callback signature fails start-up rather than corrupting arguments at call time.
            checksum = uniffi_player_checksum_method_playerlistener_on_event();
            if (checksum != 54329){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_playerlistener_on_event` checksum `54329`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_playerlistener_on_position();
            if (checksum != 23415){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_playerlistener_on_position` checksum `23415`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_segmentplayback_consume();
            if (checksum != 64408){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_segmentplayback_consume` checksum `64408`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_segmentplayback_observe();
            if (checksum != 25866){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_segmentplayback_observe` checksum `25866`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_segmentplayback_replace();
            if (checksum != 25218){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_segmentplayback_replace` checksum `25218`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_textsubtitleextraction_cancel();
            if (checksum != 16095){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_textsubtitleextraction_cancel` checksum `16095`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_textsubtitleextraction_read();
            if (checksum != 59481){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_textsubtitleextraction_read` checksum `59481`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_thumbnailextraction_cancel();
            if (checksum != 8819){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_thumbnailextraction_cancel` checksum `8819`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_thumbnailextraction_extract();
            if (checksum != 7507){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_thumbnailextraction_extract` checksum `7507`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_method_urlrefreshprovider_refresh_url();
            if (checksum != 27633){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_method_urlrefreshprovider_refresh_url` checksum `27633`, library returned `" + checksum + "`");
            }
            // Constructor checksums come last. Constructors are checked like methods, even though
            // they take no object pointer.
            checksum = uniffi_player_checksum_constructor_audioextraction_new();
            if (checksum != 3480){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_constructor_audioextraction_new` checksum `3480`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_constructor_coverextraction_new();
            if (checksum != 20201){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_constructor_coverextraction_new` checksum `20201`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_constructor_headlessmediaopen_new();
            if (checksum != 21410){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_constructor_headlessmediaopen_new` checksum `21410`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_constructor_mediastore_open();
            if (checksum != 12955){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_constructor_mediastore_open` checksum `12955`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_constructor_onlinesubtitlemedia_capture();
            if (checksum != 47727){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_constructor_onlinesubtitlemedia_capture` checksum `47727`, library returned `" + checksum + "`");
            }
            // A mismatch for player_new stops start-up here, before any Player can be created with
            // a differently shaped configuration or listener.
            checksum = uniffi_player_checksum_constructor_player_new();
            if (checksum != 6014){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_constructor_player_new` checksum `6014`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_constructor_segmentplayback_new();
            if (checksum != 30048){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_constructor_segmentplayback_new` checksum `30048`, library returned `" + checksum + "`");
            }
            checksum = uniffi_player_checksum_constructor_textsubtitleextraction_new();
            if (checksum != 4441){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_constructor_textsubtitleextraction_new` checksum `4441`, library returned `" + checksum + "`");
            }
            // The last check. If it passes, control returns to the static constructor, which then
            // registers the callback interfaces.
            checksum = uniffi_player_checksum_constructor_thumbnailextraction_new();
            if (checksum != 38078){
                throw new UniffiContractChecksumException("uniffi.player: uniffi bindings expected function `uniffi_player_checksum_constructor_thumbnailextraction_new` checksum `38078`, library returned `" + checksum + "`");
            }
        }

        // Callbacks for UniffiCallbackInterfaces

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfaceCustomDataSourceMethod0(ulong uniffiHandle, ulong offset, uint maxLen, ref RustBuffer uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// The CustomDataSource delegates mirror its methods in vtable order. Method0 mirrors
        /// read_at with its offset and maxLen, and Method1 mirrors size. Each delegate gets the
        /// object's ulong handle first and writes its result through uniffiOutReturn. Errors have
        /// to be reported through _uniffi_out_err, because an exception escaping into native code
        /// terminates the process.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfaceCustomDataSourceMethod1(ulong uniffiHandle, ref RustBuffer uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Method2 mirrors is_seekable and writes its boolean as an sbyte, 1 or 0, into
        /// uniffiOutReturn.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfaceCustomDataSourceMethod2(ulong uniffiHandle, ref sbyte uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Method3 mirrors cancel. Because cancel has no result, the return slot is an IntPtr that
        /// is not written, rather than a ref parameter.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfaceCustomDataSourceMethod3(ulong uniffiHandle, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Sequential layout keeps the fields in declaration order, and the native side reads them
        /// by position. Reordering, inserting or removing a field makes native code call the wrong
        /// function.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct UniffiVTableCallbackInterfaceCustomDataSource
        {
            /// <summary>
            /// Each field holds a native-callable pointer to a delegate of the matching Method
            /// type. The delegate itself must stay referenced from managed code while the table is
            /// in use.
            /// </summary>
            public IntPtr readAt;
            public IntPtr size;
            public IntPtr isSeekable;
            public IntPtr cancel;
            /// <summary>
            /// uniffiFree receives a handle when the native side drops its last reference to a
            /// C#-implemented object. This lets the managed side release whatever it keeps for that
            /// handle; a handle used after this call no longer refers to a live object.
            /// </summary>
            public IntPtr uniffiFree;
        }
        /// <summary>
        /// onEvent receives the event serialized in a RustBuffer. Because the method has no result,
        /// its return slot is an unused IntPtr.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfacePlayerListenerMethod0(ulong uniffiHandle, RustBuffer @event, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// onPosition receives a plain long position, so no buffer decoding is needed on this path.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfacePlayerListenerMethod1(ulong uniffiHandle, long positionMs, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Field order here must match the native PlayerListener table: onEvent, then onPosition,
        /// then uniffiFree.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct UniffiVTableCallbackInterfacePlayerListener
        {
            public IntPtr onEvent;
            public IntPtr onPosition;
            public IntPtr uniffiFree;
        }
        /// <summary>
        /// refreshUrl receives three serialized arguments and writes its serialized answer into the
        /// ref RustBuffer. The buffer it writes is then owned by the native caller.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfaceUrlRefreshProviderMethod0(ulong uniffiHandle, RustBuffer cacheKey, RustBuffer expiredUri, RustBuffer reason, ref RustBuffer uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// The UrlRefreshProvider table has one method slot followed by the free slot, again in a
        /// fixed order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct UniffiVTableCallbackInterfaceUrlRefreshProvider
        {
            public IntPtr refreshUrl;
            public IntPtr uniffiFree;
        }

        /// <summary>
        /// Shared by all three tables: native code calls it with the handle of the object it is
        /// done with.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfaceFree(ulong handle);

        // Callback return structs
        [StructLayout(LayoutKind.Sequential)]
        public struct UniffiForeignFuture
        {
            /// <summary>
            /// handle identifies a pending C#-side async operation from the native side's point of
            /// view.
            /// </summary>
            public ulong handle;
            /// <summary>
            /// free is the function native code calls with handle when it no longer needs the
            /// pending operation.
            /// </summary>
            public IntPtr free;
        }

        /// <summary>
        /// The completion structs put the return value first and the status second. This order is
        /// part of the layout the native side reads, so it must not change.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct UniffiForeignFutureStructU8
        {
            public byte returnValue;
            public UniffiRustCallStatus callStatus;
        }

        /// <summary>
        /// A completion delegate receives the callbackData the native side supplied and the result
        /// struct by value. It is called once per async callback invocation.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiForeignFutureCompleteU8(ulong callbackData, UniffiForeignFutureStructU8 result);

        /// <summary>
        /// Same layout rule with an sbyte value, which is also the shape a boolean result takes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct UniffiForeignFutureStructI8
        {
            public sbyte returnValue;
            public UniffiRustCallStatus callStatus;
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiForeignFutureCompleteI8(ulong callbackData, UniffiForeignFutureStructI8 result);

        /// <summary>
        /// The 16-bit variants follow the same value-then-status layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct UniffiForeignFutureStructU16
        {
            public ushort returnValue;
            public UniffiRustCallStatus callStatus;
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiForeignFutureCompleteU16(ulong callbackData, UniffiForeignFutureStructU16 result);

        [StructLayout(LayoutKind.Sequential)]
        public struct UniffiForeignFutureStructI16
        {
            public short returnValue;
            public UniffiRustCallStatus callStatus;
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiForeignFutureCompleteI16(ulong callbackData, UniffiForeignFutureStructI16 result);

        /// <summary>
        /// The 32-bit variants carry uint and int values in the same layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct UniffiForeignFutureStructU32
        {
            public uint returnValue;
            public UniffiRustCallStatus callStatus;
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiForeignFutureCompleteU32(ulong callbackData, UniffiForeignFutureStructU32 result);

        [StructLayout(LayoutKind.Sequential)]
        public struct UniffiForeignFutureStructI32
        {
            public int returnValue;
            public UniffiRustCallStatus callStatus;
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiForeignFutureCompleteI32(ulong callbackData, UniffiForeignFutureStructI32 result);

        /// <summary>
        /// The 64-bit variants carry ulong and long values, matching ids and millisecond positions.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct UniffiForeignFutureStructU64
        {
            public ulong returnValue;
            public UniffiRustCallStatus callStatus;
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiForeignFutureCompleteU64(ulong callbackData, UniffiForeignFutureStructU64 result);

        [StructLayout(LayoutKind.Sequential)]
        public struct UniffiForeignFutureStructI64
        {
            public long returnValue;
            public UniffiRustCallStatus callStatus;
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiForeignFutureCompleteI64(ulong callbackData, UniffiForeignFutureStructI64 result);

        /// <summary>
        /// The floating-point variants carry float and double values in the same layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct UniffiForeignFutureStructF32
        {
            public float returnValue;
            public UniffiRustCallStatus callStatus;
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiForeignFutureCompleteF32(ulong callbackData, UniffiForeignFutureStructF32 result);

        [StructLayout(LayoutKind.Sequential)]
        public struct UniffiForeignFutureStructF64
        {
            public double returnValue;
            public UniffiRustCallStatus callStatus;
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiForeignFutureCompleteF64(ulong callbackData, UniffiForeignFutureStructF64 result);

        /// <summary>
        /// The pointer variant passes an object pointer whose ownership moves to the receiver along
        /// with the result.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct UniffiForeignFutureStructPointer
        {
            public IntPtr returnValue;
            public UniffiRustCallStatus callStatus;
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiForeignFutureCompletePointer(ulong callbackData, UniffiForeignFutureStructPointer result);

        /// <summary>
        /// The RustBuffer variant passes a buffer whose ownership moves to the receiver, which must
        /// free it once.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct UniffiForeignFutureStructRustBuffer
        {
            public RustBuffer returnValue;
            public UniffiRustCallStatus callStatus;
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiForeignFutureCompleteRustBuffer(ulong callbackData, UniffiForeignFutureStructRustBuffer result);

        /// <summary>
        /// The void variant carries only the status, because there is no value to report.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct UniffiForeignFutureStructVoid
        {
            public UniffiRustCallStatus callStatus;
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiForeignFutureCompleteVoid(ulong callbackData, UniffiForeignFutureStructVoid result);

        /// <summary>
        /// Called with a foreign future's handle when the native side drops that pending operation,
        /// paired with UniffiForeignFuture.free.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiForeignFutureFree(ulong handle);

        /// <summary>
        /// Native code calls this continuation with the callbackData given to poll and a pollResult
        /// that says whether the future is ready or must be polled again. On ready, the caller
        /// proceeds to the matching complete entry.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiRustFutureContinuationCallback(ulong data, sbyte pollResult);
    }
}
