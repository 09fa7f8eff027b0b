/*
 * Converts a string-to-string dictionary to and from the length-prefixed big-endian buffer format
 * used across the native boundary, and exposes static wrappers for native player functions. Each
 * wrapper lowers its arguments through the matching converter, then runs the native function
 * through a RustCall helper that fills a call status. It then lifts the returned value back into a
 * managed type. The dictionary converter's Read, AllocationSize and Write must agree on one
 * layout: a four-byte count followed by alternating key and value strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace uniffi.player {
    internal class FfiConverterDictionaryStringString: FfiConverterRustBuffer<Dictionary<string, string>> {
        public static FfiConverterDictionaryStringString INSTANCE = new FfiConverterDictionaryStringString();

        /// <summary>
        /// Reads the count, then that many key/value pairs in stream order. A repeated key
        /// overwrites the earlier value rather than throwing, so the result can hold fewer entries
        /// than the count.
        /// </summary>
        public override Dictionary<string, string> Read(BigEndianStream stream) {
            var len = stream.ReadInt();
            var result = new Dictionary<string, string>(len);
            var keyReader = (BigEndianStream stream) => FfiConverterString.INSTANCE.Read(stream);
            var valueReader = (BigEndianStream stream) => FfiConverterString.INSTANCE.Read(stream);
            for (int i = 0; i < len; i++) {
                var key = keyReader(stream);
                var value = valueReader(stream);
                result[key] = value;
            }
            return result;
        }

        /// <summary>
        /// The size is 4 bytes for the count plus each key's and each value's size as reported by
        /// FfiConverterString. A null map needs only the count, which matches the zero count that
        /// Write emits for null.
        /// </summary>
        public override int AllocationSize(Dictionary<string, string> value) {
            if (value == null) {
                return 4;
            }
            var keyAllocationSizeFn = (string item) => FfiConverterString.INSTANCE.AllocationSize(item);
            var valueAllocationSizeFn = (string item) => FfiConverterString.INSTANCE.AllocationSize(item);
            var spaceForMap = value.Sum(item => keyAllocationSizeFn(item.Key) + valueAllocationSizeFn(item.Value));
            return 4 + spaceForMap;
        }

        /// <summary>
        /// Null is written as an empty map (count 0), so reading it back yields an empty
        /// dictionary, not null. Entries go out in the dictionary's enumeration order, key before
        /// value, which is the order Read expects.
        /// </summary>
        public override void Write(Dictionary<string, string> value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteInt(0);
                return;
            }
            stream.WriteInt(value.Count);
            var keyWriter = (string item, BigEndianStream stream) => FfiConverterString.INSTANCE.Write(item, stream);
            var valueWriter = (string item, BigEndianStream stream) => FfiConverterString.INSTANCE.Write(item, stream);
            foreach (var (key, value_) in value) {
                keyWriter(key, stream);
                valueWriter(value_, stream);
            }
        }


    }

    static class PlayerMethods {
        /// <summary>
        /// The native result is a buffer that FfiConverterSequenceFloat lifts into a float array.
        /// </summary>
        public static float[] AudioEqPreset(AudioEqPreset preset) =>
            FfiConverterSequenceFloat.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_player_fn_func_audio_eq_preset(
                FfiConverterTypeAudioEqPreset.INSTANCE.Lower(preset), ref _status)
            ));
        public static CoreVersions CoreVersions() =>
            FfiConverterTypeCoreVersions.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_player_fn_func_core_versions( ref _status)
            ));
        public static string ExternalMediaIdentity(string cacheKey) =>
            FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_player_fn_func_external_media_identity(
                FfiConverterString.INSTANCE.Lower(cacheKey), ref _status)
            ));
        /// <summary>
        /// Uses the error-aware call, so a native failure is converted through
        /// FfiConverterTypePlayerError and surfaces as a PlayerException instead of a lifted cover.
        /// </summary>
        public static EncodedImage ExtractMediaCover(string path, uint maxWidth) =>
            FfiConverterTypeEncodedImage.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, PlayerException>(FfiConverterTypePlayerError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_player_fn_func_extract_media_cover(
                FfiConverterString.INSTANCE.Lower(path), 
                FfiConverterUInt32.INSTANCE.Lower(maxWidth), ref _status)
            ));
        /// <summary>
        /// Passes both lowered objects in one native call and returns nothing. It has no error
        /// converter, so it goes through the plain RustCall helper.
        /// </summary>
        public static void SetNativeUrlRefresh(Player player, NativeUrlRefresh refresh) =>
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_player_fn_func_set_native_url_refresh(
                FfiConverterTypePlayer.INSTANCE.Lower(player), 
                FfiConverterTypeNativeUrlRefresh.INSTANCE.Lower(refresh), ref _status)
            );
    }
}
