/*
 * Wraps a native headless media object so that its duration, audio and text tracks, subtitle cues
 * and decoded audio windows can be read as VPlayer.Core records. Each open or read runs on the
 * thread pool. A cancellation token is linked to the native cancel call for that operation. A
 * native PlayerException becomes an OperationCanceledException once the token is cancelled, and
 * otherwise a PlaybackException carrying only the native error type's name.
 */
namespace VPlayer.Core {
    public sealed record HeadlessTrack(long Id, string Label, string Language, bool IsDefault, string SidecarPath, string Codec);

    public sealed record HeadlessInfo(long? DurationMs, IReadOnlyList<HeadlessTrack> Audio, IReadOnlyList<HeadlessTrack> Text);

    public sealed class HeadlessMedia: IDisposable {
        readonly uniffi.player.HeadlessMedia media;
        HeadlessMedia(uniffi.player.HeadlessMedia media) => this.media = media;

        /// <summary>
        /// Each open gets its own native open operation, so the token cancels only this open. The
        /// operation and the token registration are disposed when Open returns or throws. An
        /// already-cancelled token keeps Task.Run from starting the work at all.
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
        public Task<AudioWindow> ReadAudioAsync(int? trackId, long startMs, long durationMs, CancellationToken token = default(CancellationToken)) =>
            ReadAsync(() => { var chunk = media.ExtractAudio(trackId, startMs, durationMs); return new AudioWindow(chunk.startMs, chunk.endMs, chunk.sampleRate, chunk.channels, chunk.samples); }, token);
        /// <summary>
        /// Cancelling the token calls Cancel on the whole media object. The token check after the
        /// action drops a value that finished after cancellation was asked for, so the caller sees
        /// a cancellation rather than a partial result.
        /// </summary>
        Task<T> ReadAsync<T>(Func<T> action, CancellationToken token) => Task.Run(() => { using (var registration = token.Register(media.Cancel)) try { var value = action(); token.ThrowIfCancellationRequested(); return value; } catch (uniffi.player.PlayerException error) { token.ThrowIfCancellationRequested(); throw new PlaybackException(error.GetType().Name); } }, token);
        public void Dispose() => media.Dispose();
    }
}
