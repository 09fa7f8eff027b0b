//! Subtitle tracks of the player, and the one-shot jobs: pictures, sound, text, online subtitle
//! media and headless media.

use crate::media::{self, Media};
use crate::player::{player_method, read_source, read_source_bytes, tracks_changed, Cue, Player, State, Track, EXTERNAL_FILE, SUBTITLE};
use crate::*;
use std::sync::atomic::AtomicBool;

const DYNAMIC_STREAM: usize = 2;

fn read_cue(r: &mut Reader) -> Wire<Cue> {
    Ok(Cue { id: r.u64()?, start_ms: r.i64()?, end_ms: r.i64()?, text: r.string()?, translated: r.option(|r| r.string())?, is_final: r.bool()? })
}

fn write_cues<'a>(cues: impl ExactSizeIterator<Item = &'a Cue>) -> RustBuffer {
    let mut w = Writer::new();
    w.seq(cues, |w, c| {
        w.u64(c.id);
        w.i64(c.start_ms);
        w.i64(c.end_ms);
        w.string(&c.text);
        w.option(c.translated.as_deref(), |w, t| w.string(t));
        w.bool(c.is_final);
    });
    w.finish()
}

fn srt_cues(bytes: &[u8]) -> Result<Vec<Cue>, PlayerError> {
    Ok(media::srt(bytes)?
        .into_iter()
        .enumerate()
        .map(|(i, c)| Cue { id: i as u64 + 1, start_ms: c.start_ms, end_ms: c.end_ms, text: c.text, translated: None, is_final: true })
        .collect())
}

fn no_media() -> PlayerError {
    PlayerError::Source("no media loaded".into())
}

fn image(result: Result<(u32, u32, Vec<u8>), PlayerError>) -> Result<RustBuffer, CallError> {
    let (width, height, png) = result?;
    let mut w = Writer::new();
    w.u32(width);
    w.u32(height);
    w.bytes(&png);
    Ok(w.finish())
}

fn chunk(result: Result<(i64, i64, u32, u16, Vec<f32>), PlayerError>) -> Result<RustBuffer, CallError> {
    let (start, end, rate, channels, samples) = result?;
    let mut w = Writer::new();
    w.i64(start);
    w.i64(end);
    w.u32(rate);
    w.u16(channels);
    w.seq(samples.into_iter(), |w, s| w.f32(s));
    Ok(w.finish())
}

impl State {
    /// Adds a subtitle track to the open media and reports the new track list.
    fn add_subtitle(&mut self, source: usize, label: String, language: Option<String>, codec: &str, cues: Vec<Cue>, events: &mut Vec<Vec<u8>>) -> Result<i64, PlayerError> {
        let id = self.next_track_id();
        let loaded = self.loaded.as_mut().ok_or_else(no_media)?;
        loaded.tracks.push(Track { id, kind: SUBTITLE, source, label, language, codec: codec.into(), selected: false, is_default: false, cues, display_mode: 0 });
        events.push(tracks_changed(loaded));
        Ok(id)
    }

    fn subtitle_track(&mut self, id: i64) -> Option<&mut Track> {
        self.loaded.as_mut()?.tracks.iter_mut().find(|t| t.id == id && t.kind == SUBTITLE)
    }

    /// The open media and the current position, for the picture jobs.
    fn frame_source(&self) -> Result<(&Media, i64), PlayerError> {
        Ok((&self.loaded.as_ref().ok_or_else(no_media)?.media, self.position as i64))
    }
}

// ---------------------------------------------------------------------------------------------
// Subtitle tracks of the player

player_method!(uniffi_player_fn_method_player_add_external_subtitle(source: RustBuffer) -> i64, |player| {
    let (uri, headers, _) = lift(source, read_source)?;
    let (path, bytes) = crate::player::fetch(&player.shared, &uri, &headers, None)?;
    let cues = srt_cues(&bytes)?;
    let label = path.rsplit(['/', '\\']).next().unwrap_or(&path).to_string();
    Ok(player.shared.with(|state, events| state.add_subtitle(EXTERNAL_FILE, label, None, "subrip", cues, events))?)
});

player_method!(uniffi_player_fn_method_player_create_dynamic_subtitle_track(label: RustBuffer, language: RustBuffer) -> i64, |player| {
    let label = lift_string(label)?;
    let language = lift(language, |r| r.option(|r| r.string()))?;
    Ok(player.shared.with(|state, events| state.add_subtitle(DYNAMIC_STREAM, label, language, "dynamic", Vec::new(), events))?)
});

/// Cues are replaced by id and kept in presentation order.
fn upsert(player: &Player, track_id: i64, cues: Vec<Cue>) {
    let mut state = player.shared.lock();
    if let Some(track) = state.subtitle_track(track_id) {
        for cue in cues {
            track.cues.retain(|c| c.id != cue.id);
            track.cues.push(cue);
        }
        track.cues.sort_by_key(|c| (c.start_ms, c.id));
    }
}

player_method!(uniffi_player_fn_method_player_upsert_subtitle_cue(track_id: i64, cue: RustBuffer) -> (), |player| {
    Ok(upsert(&player, track_id, vec![lift(cue, read_cue)?]))
});

player_method!(uniffi_player_fn_method_player_upsert_subtitle_cues(track_id: i64, cues: RustBuffer) -> (), |player| {
    Ok(upsert(&player, track_id, lift(cues, |r| r.seq(read_cue))?))
});

player_method!(uniffi_player_fn_method_player_set_subtitle_display_mode(track_id: i64, mode: RustBuffer) -> (), |player| {
    let mode = lift(mode, |r| r.variant())?;
    Ok(if let Some(track) = player.shared.lock().subtitle_track(track_id) {
        track.display_mode = mode;
    })
});

player_method!(uniffi_player_fn_method_player_clear_dynamic_subtitle_track(track_id: i64) -> (), |player| {
    Ok(if let Some(track) = player.shared.lock().subtitle_track(track_id).filter(|t| t.source == DYNAMIC_STREAM) {
        track.cues.clear();
    })
});

player_method!(uniffi_player_fn_method_player_screenshot(opts: RustBuffer) -> RustBuffer, |player| {
    // Subtitles are never drawn, so includeSubtitles changes nothing.
    let _include_subtitles = lift(opts, |r| r.bool())?;
    let state = player.shared.lock();
    image(state.frame_source().and_then(|(media, at)| media.png_frame(at, 0)))
});

// ---------------------------------------------------------------------------------------------
// Jobs: each can be cancelled from another thread while it runs.

#[derive(Default)]
pub struct Job {
    cancelled: AtomicBool,
}

impl Job {
    fn check(&self) -> Result<(), PlayerError> {
        if self.cancelled.load(Ordering::SeqCst) {
            return Err(PlayerError::Internal("cancelled".into()));
        }
        Ok(())
    }
}

macro_rules! job {
    ($new:ident, $clone:ident, $free:ident, $cancel:ident) => {
        object_lifetime!(Job, $clone, $free);

        #[no_mangle]
        pub extern "C" fn $new(status: &mut RustCallStatus) -> *const c_void {
            call(status, || Ok(new_object(Job::default())))
        }

        #[no_mangle]
        pub extern "C" fn $cancel(ptr: *const c_void, status: &mut RustCallStatus) {
            let job = object::<Job>(ptr);
            call(status, || Ok(job.cancelled.store(true, Ordering::SeqCst)))
        }
    };
}

job!(uniffi_player_fn_constructor_thumbnailextraction_new, uniffi_player_fn_clone_thumbnailextraction, uniffi_player_fn_free_thumbnailextraction, uniffi_player_fn_method_thumbnailextraction_cancel);
job!(uniffi_player_fn_constructor_coverextraction_new, uniffi_player_fn_clone_coverextraction, uniffi_player_fn_free_coverextraction, uniffi_player_fn_method_coverextraction_cancel);
job!(uniffi_player_fn_constructor_textsubtitleextraction_new, uniffi_player_fn_clone_textsubtitleextraction, uniffi_player_fn_free_textsubtitleextraction, uniffi_player_fn_method_textsubtitleextraction_cancel);
job!(uniffi_player_fn_constructor_audioextraction_new, uniffi_player_fn_clone_audioextraction, uniffi_player_fn_free_audioextraction, uniffi_player_fn_method_audioextraction_cancel);
job!(uniffi_player_fn_constructor_headlessmediaopen_new, uniffi_player_fn_clone_headlessmediaopen, uniffi_player_fn_free_headlessmediaopen, uniffi_player_fn_method_headlessmediaopen_cancel);

/// Runs a job against the player it was handed (a clone it consumes).
fn with_player<T>(ptr: *const c_void, player: *const c_void, body: impl FnOnce(&State) -> Result<T, PlayerError>) -> Result<T, CallError> {
    let job = object::<Job>(ptr);
    let player = object::<Player>(player);
    job.check()?;
    let result = body(&player.shared.lock())?;
    job.check()?;
    Ok(result)
}

#[no_mangle]
pub extern "C" fn uniffi_player_fn_method_thumbnailextraction_extract(ptr: *const c_void, player: *const c_void, position_ms: i64, max_width: u32, status: &mut RustCallStatus) -> RustBuffer {
    call(status, || image(Ok(with_player(ptr, player, |state| state.frame_source()?.0.png_frame(position_ms, max_width))?)))
}

#[no_mangle]
pub extern "C" fn uniffi_player_fn_method_coverextraction_capture(ptr: *const c_void, player: *const c_void, max_width: u32, status: &mut RustCallStatus) -> RustBuffer {
    call(status, || image(Ok(with_player(ptr, player, |state| state.frame_source().and_then(|(media, at)| media.png_frame(at, max_width)))?)))
}

/// The cover of a file is its first frame. The cache directory is not used: nothing is cached.
#[no_mangle]
pub extern "C" fn uniffi_player_fn_method_coverextraction_extract(ptr: *const c_void, path: RustBuffer, max_width: u32, cache_directory: RustBuffer, status: &mut RustCallStatus) -> RustBuffer {
    let job = object::<Job>(ptr);
    call(status, || {
        let path = lift_string(path)?;
        let _cache_directory = lift(cache_directory, |r| r.option(|r| r.string()))?;
        let (_, bytes) = read_source_bytes(&path, &[], Some(&job.cancelled)).unwrap_or_else(|status| Err(PlayerError::Source(format!("HTTP {status}"))))?;
        job.check()?;
        image(media::probe(bytes)?.png_frame(0, max_width))
    })
}

#[no_mangle]
pub extern "C" fn uniffi_player_fn_method_textsubtitleextraction_read(ptr: *const c_void, player: *const c_void, track_id: i64, start_ms: RustBuffer, end_ms: RustBuffer, status: &mut RustCallStatus) -> RustBuffer {
    call(status, || {
        let start = lift(start_ms, |r| r.option(|r| r.i64()))?.unwrap_or(i64::MIN);
        let end = lift(end_ms, |r| r.option(|r| r.i64()))?.unwrap_or(i64::MAX);
        let cues = with_player(ptr, player, |state| {
            let track = state.loaded.as_ref().and_then(|l| l.tracks.iter().find(|t| t.id == track_id && t.kind == SUBTITLE));
            let track = track.ok_or_else(|| PlayerError::Source(format!("no text track {track_id}")))?;
            Ok(track.cues.iter().filter(|c| c.end_ms > start && c.start_ms < end).cloned().collect::<Vec<_>>())
        })?;
        Ok(write_cues(cues.iter()))
    })
}

#[no_mangle]
pub extern "C" fn uniffi_player_fn_method_audioextraction_extract(ptr: *const c_void, player: *const c_void, start_ms: i64, duration_ms: i64, status: &mut RustCallStatus) -> RustBuffer {
    call(status, || chunk(Ok(with_player(ptr, player, |state| state.frame_source()?.0.audio_window(start_ms, duration_ms))?)))
}

// ---------------------------------------------------------------------------------------------
// Online subtitle media: the open file's bytes, hashed, and subtitles attached to the player.

pub struct OnlineSubtitleMedia {
    player: Arc<Player>,
    hash: String,
    job: Job,
}

object_lifetime!(OnlineSubtitleMedia, uniffi_player_fn_clone_onlinesubtitlemedia, uniffi_player_fn_free_onlinesubtitlemedia);

#[no_mangle]
pub extern "C" fn uniffi_player_fn_constructor_onlinesubtitlemedia_capture(player: *const c_void, status: &mut RustCallStatus) -> *const c_void {
    let player = object::<Player>(player);
    call(status, || {
        let hash = media::movie_hash(&player.shared.lock().loaded.as_ref().ok_or_else(no_media)?.media.data);
        Ok(new_object(OnlineSubtitleMedia { player, hash, job: Job::default() }))
    })
}

#[no_mangle]
pub extern "C" fn uniffi_player_fn_method_onlinesubtitlemedia_cancel(ptr: *const c_void, status: &mut RustCallStatus) {
    let media = object::<OnlineSubtitleMedia>(ptr);
    call(status, || Ok(media.job.cancelled.store(true, Ordering::SeqCst)))
}

#[no_mangle]
pub extern "C" fn uniffi_player_fn_method_onlinesubtitlemedia_movie_hash(ptr: *const c_void, status: &mut RustCallStatus) -> RustBuffer {
    let media = object::<OnlineSubtitleMedia>(ptr);
    call(status, || {
        let mut w = Writer::new();
        w.option(Some(&media.hash), |w, h| w.string(h));
        Ok(w.finish())
    })
}

/// Only SubRip is read. A secondary attachment becomes the secondary subtitle; any other is
/// selected as the primary one.
#[no_mangle]
pub extern "C" fn uniffi_player_fn_method_onlinesubtitlemedia_attach(ptr: *const c_void, label: RustBuffer, format: RustBuffer, language: RustBuffer, bytes: RustBuffer, secondary: i8, status: &mut RustCallStatus) -> i64 {
    let media = object::<OnlineSubtitleMedia>(ptr);
    call(status, || {
        let (label, format) = (lift_string(label)?, lift_string(format)?);
        let language = lift(language, |r| r.option(|r| r.string()))?;
        let bytes = lift(bytes, |r| r.bytes())?;
        media.job.check()?;
        if !format.eq_ignore_ascii_case("srt") {
            return Err(PlayerError::Format(format!("unsupported subtitle format {format}")).into());
        }
        let cues = srt_cues(&bytes)?;
        Ok(media.player.shared.with(|state, events| -> Result<i64, PlayerError> {
            let id = state.add_subtitle(EXTERNAL_FILE, label, language, "subrip", cues, events)?;
            if secondary != 0 {
                state.secondary = Some(id);
            } else if let Some(loaded) = state.loaded.as_mut() {
                loaded.tracks.iter_mut().filter(|t| t.kind == SUBTITLE).for_each(|t| t.selected = t.id == id);
                events.push(tracks_changed(loaded));
            }
            Ok(id)
        })?)
    })
}

// ---------------------------------------------------------------------------------------------
// Headless media: the same probe, text and sound, without a player.

pub struct HeadlessMedia {
    media: Media,
    sidecar: Option<(String, Vec<Cue>)>,
    job: Job,
}

object_lifetime!(HeadlessMedia, uniffi_player_fn_clone_headlessmedia, uniffi_player_fn_free_headlessmedia);

/// Track ids: the audio track is 1 and a sidecar text track 2.
const HEADLESS_AUDIO: i64 = 1;
const HEADLESS_TEXT: i64 = 2;

#[no_mangle]
pub extern "C" fn uniffi_player_fn_method_headlessmediaopen_open(ptr: *const c_void, path: RustBuffer, status: &mut RustCallStatus) -> *const c_void {
    let job = object::<Job>(ptr);
    call(status, || {
        let path = crate::player::local_path(&lift_string(path)?);
        let data = std::fs::read(&path).map_err(|e| PlayerError::Source(e.kind().to_string()))?;
        job.check()?;
        let media = media::probe(data)?;
        let srt = std::path::Path::new(&path).with_extension("srt");
        let sidecar = std::fs::read(&srt).ok().map(|b| srt_cues(&b)).transpose()?.map(|cues| (srt.to_string_lossy().into_owned(), cues));
        Ok(new_object(HeadlessMedia { media, sidecar, job: Job::default() }))
    })
}

#[no_mangle]
pub extern "C" fn uniffi_player_fn_method_headlessmedia_cancel(ptr: *const c_void, status: &mut RustCallStatus) {
    let media = object::<HeadlessMedia>(ptr);
    call(status, || Ok(media.job.cancelled.store(true, Ordering::SeqCst)))
}

#[no_mangle]
pub extern "C" fn uniffi_player_fn_method_headlessmedia_info(ptr: *const c_void, status: &mut RustCallStatus) -> RustBuffer {
    let media = object::<HeadlessMedia>(ptr);
    call(status, || {
        let mut w = Writer::new();
        w.option(Some(media.media.duration_ms), |w, d| w.i64(d));
        let track = |w: &mut Writer, (id, label, sidecar, codec): (i64, String, Option<&str>, &str)| {
            w.i64(id);
            w.string(&label);
            w.option(None::<&str>, |w, l| w.string(l));
            w.bool(true);
            w.option(sidecar, |w, s| w.string(s));
            w.string(codec);
        };
        let audio = media.media.audio.as_ref().map(|a| (HEADLESS_AUDIO, format!("{} ch {} Hz", a.channels, a.sample_rate), None, if a.float { "pcm_f32le" } else { "pcm_s16le" }));
        w.seq(audio.into_iter(), track);
        let text = media.sidecar.as_ref().map(|(path, _)| (HEADLESS_TEXT, path.rsplit('/').next().unwrap_or(path).to_string(), Some(path.as_str()), "subrip"));
        w.seq(text.into_iter(), track);
        Ok(w.finish())
    })
}

#[no_mangle]
pub extern "C" fn uniffi_player_fn_method_headlessmedia_read_text(ptr: *const c_void, track_id: i64, status: &mut RustCallStatus) -> RustBuffer {
    let media = object::<HeadlessMedia>(ptr);
    call(status, || {
        let cues = media.sidecar.as_ref().filter(|_| track_id == HEADLESS_TEXT).map(|s| &s.1);
        Ok(write_cues(cues.ok_or_else(|| PlayerError::Source(format!("no text track {track_id}")))?.iter()))
    })
}

#[no_mangle]
pub extern "C" fn uniffi_player_fn_method_headlessmedia_extract_audio(ptr: *const c_void, track_id: RustBuffer, start_ms: i64, duration_ms: i64, status: &mut RustCallStatus) -> RustBuffer {
    let media = object::<HeadlessMedia>(ptr);
    call(status, || {
        let track = lift(track_id, |r| r.option(|r| r.i32()))?;
        if track.is_some_and(|t| t as i64 != HEADLESS_AUDIO) {
            return Err(PlayerError::Audio(format!("no audio track {}", track.unwrap_or_default())).into());
        }
        media.job.check()?;
        chunk(media.media.audio_window(start_ms, duration_ms))
    })
}
