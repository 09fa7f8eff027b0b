using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace uniffi.player {
    internal class FfiConverterDictionaryStringString: FfiConverterRustBuffer<Dictionary<string, string>> {
        public static FfiConverterDictionaryStringString INSTANCE = new FfiConverterDictionaryStringString();

        public override Dictionary<string, string> Read(BigEndianStream stream) {
            var len = stream.ReadInt();
            var result = new Dictionary<string, string>(len);
            var keyReader = (BigEndianStream stream) => (string) FfiConverterString.INSTANCE.Read(stream);
            var valueReader = (BigEndianStream stream) => (string) FfiConverterString.INSTANCE.Read(stream);
            for (int i = 0; i < len; i++) {
                var key = keyReader(stream);
                var value = valueReader(stream);
                // A repeated key keeps the last value read, so the result can hold fewer entries
                // than len.
                result[key] = value;
            }
            return result;
        }

        /// <summary>
        /// The total is a 4-byte count plus the size of every key and value. For example, one entry
        /// whose key and value each take 7 bytes needs 4 + 7 + 7 = 18. A null dictionary takes 4
        /// bytes, matching the lone zero count that Write emits.
        /// </summary>
        public override int AllocationSize(Dictionary<string, string> value) {
            if (value == null) {
                return 4;
            }
            var keyAllocationSizeFn = (string item) => FfiConverterString.INSTANCE.AllocationSize(item);
            var kValueAllocationSizeFn = (string item) => FfiConverterString.INSTANCE.AllocationSize(item);
            var spaceForMap = value.Sum(item => keyAllocationSizeFn(item.Key) + kValueAllocationSizeFn(item.Value));
            return 4 + spaceForMap;
        }

        public override void Write(Dictionary<string, string> value, BigEndianStream stream) {
            // A null dictionary is written as an empty one, so it reads back as an empty
            // dictionary, not as null.
            if (value == null) {
                stream.WriteInt(0);
                return;
            }
            stream.WriteInt(value.Count);
            var keyWriter = (string item, BigEndianStream stream) => FfiConverterString.INSTANCE.Write((string) item, stream);
            var valueWriter = (string item, BigEndianStream stream) => FfiConverterString.INSTANCE.Write((string) item, stream);
            // Each key is written directly before its value, matching the alternating order that
            // Read expects.
            foreach (var (key, value_) in value) {
                keyWriter(key, stream);
                valueWriter(value_, stream);
            }
        }


    }

    static class PlayerMethods {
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
        /// This is the only call here that converts a native error into a PlayerException.
        /// </summary>
        public static EncodedImage ExtractMediaCover(string path, uint maxWidth) =>
            FfiConverterTypeEncodedImage.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, PlayerException>(FfiConverterTypePlayerError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_player_fn_func_extract_media_cover(
                FfiConverterString.INSTANCE.Lower(path), 
                FfiConverterUInt32.INSTANCE.Lower(maxWidth), ref _status)
            ));
        public static void SetNativeUrlRefresh(Player player, NativeUrlRefresh refresh) =>
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_player_fn_func_set_native_url_refresh(
                FfiConverterTypePlayer.INSTANCE.Lower(player), 
                FfiConverterTypeNativeUrlRefresh.INSTANCE.Lower(refresh), ref _status)
            );
    }
}
namespace VPlayer.Core {
    public sealed record HeadlessTrack(long Id, string Label, string Language, bool IsDefault, string SidecarPath, string Codec);

    public sealed record HeadlessInfo(long? DurationMs, IReadOnlyList<HeadlessTrack> Audio, IReadOnlyList<HeadlessTrack> Text);

    public sealed class HeadlessMedia: IDisposable {
        readonly uniffi.player.HeadlessMedia media;
        HeadlessMedia(uniffi.player.HeadlessMedia media) => this.media = media;

        /// <summary>
        /// Cancelling the token calls Cancel on the open operation. A PlayerException raised after
        /// cancellation surfaces as OperationCanceledException, and any other PlayerException
        /// becomes a PlaybackException carrying only the error type name. The registration is
        /// disposed before the operation, so Cancel cannot run on a disposed operation.
        /// </summary>
        public static Task<HeadlessMedia> OpenAsync(string path, CancellationToken token = default(CancellationToken)) => Task.Run(() => { using (var op = new uniffi.player.HeadlessMediaOpen()) using (var registration = token.Register(op.Cancel)) try { return new HeadlessMedia(op.Open(path)); } catch (uniffi.player.PlayerException error) { token.ThrowIfCancellationRequested(); throw new PlaybackException(error.GetType().Name); } }, token);
        public HeadlessInfo Info() {
            var info = media.Info();
            return new HeadlessInfo(info.durationMs,
                Array.ConvertAll(info.audio, Track),
                Array.ConvertAll(info.text, Track));
        }

        static HeadlessTrack Track(uniffi.player.HeadlessMediaTrack track) =>
            new HeadlessTrack(track.id, track.label, track.language, track.isDefault, track.sidecarPath, track.codec);

        public Task<IReadOnlyList<SubtitleCue>> ReadTextAsync(long trackId, CancellationToken token = default(CancellationToken)) =>
            ReadAsync<IReadOnlyList<SubtitleCue>>(() => Array.ConvertAll(media.ReadText(trackId),
                cue => new SubtitleCue(cue.id, cue.startMs, cue.endMs, cue.text, cue.translatedText, cue.isFinal)), token);
        /// <summary>
        /// A null trackId is passed through to ExtractAudio as is.
        /// </summary>
        public Task<AudioWindow> ReadAudioAsync(int? trackId, long startMs, long durationMs, CancellationToken token = default(CancellationToken)) =>
            ReadAsync(() => { var chunk = media.ExtractAudio(trackId, startMs, durationMs); return new AudioWindow(chunk.startMs, chunk.endMs, chunk.sampleRate, chunk.channels, chunk.samples); }, token);
        /// <summary>
        /// The token is checked again after a successful read, so a cancellation that arrives while
        /// the native call finishes yields a cancelled task rather than a result. Failures map the
        /// same way as in OpenAsync.
        /// </summary>
        Task<T> ReadAsync<T>(Func<T> action, CancellationToken token) => Task.Run(() => { using (var registration = token.Register(media.Cancel)) try { var value = action(); token.ThrowIfCancellationRequested(); return value; } catch (uniffi.player.PlayerException error) { token.ThrowIfCancellationRequested(); throw new PlaybackException(error.GetType().Name); } }, token);
        public void Dispose() => media.Dispose();
    }

    public sealed record WatchProgress(string IdentityKey, string Path, long PositionMs,
        long? DurationMs, bool Finished = false, TrackPreference? AudioTrack = null,
        TrackPreference? SubtitleTrack = null, long SubtitleDelayMs = 0,
        long AudioDelayMs = 0) {
        /// <summary>
        /// SubtitleDelayMs maps to the native subDelayMs field. FromNative maps it back the same
        /// way.
        /// </summary>
        internal uniffi.player.WatchProgressRecord ToNative() =>
            new uniffi.player.WatchProgressRecord(IdentityKey, Path, PositionMs, DurationMs, Finished,
                AudioTrack?.ToNative(), SubtitleTrack?.ToNative(), SubtitleDelayMs, AudioDelayMs);

        internal static WatchProgress FromNative(uniffi.player.WatchProgressRecord value) =>
            new WatchProgress(value.identityKey, value.path, value.positionMs, value.durationMs,
                value.finished, TrackPreference.FromNative(value.audioTrack),
                TrackPreference.FromNative(value.subtitleTrack), value.subDelayMs,
                value.audioDelayMs);
    }
}
