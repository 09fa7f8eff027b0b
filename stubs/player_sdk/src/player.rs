//! The player: probes a source, then plays it on a clock thread that moves the position at the set
//! speed and reports it to the listener. Nothing is decoded to a screen or a speaker.

use crate::http;
use crate::media::{self, Media};
use crate::*;
use std::sync::{Condvar, Mutex, MutexGuard};
use std::thread::JoinHandle;
use std::time::{Duration, Instant};

// Enum indices as the bindings number them (wire value = index + 1).
const IDLE: usize = 0;
const LOADING: usize = 1;
const PLAYING: usize = 3;
const PAUSED: usize = 5;
const ENDED: usize = 6;
const ERROR: usize = 7;
pub const VIDEO: usize = 0;
pub const AUDIO: usize = 1;
pub const SUBTITLE: usize = 2;
pub const EXTERNAL_FILE: usize = 1;
pub const UPSCALER_OFF: usize = 0;
const DEBAND_LOW: usize = 2;

/// How often the clock thread runs, and how long the first frame takes to present after a load.
const TICK: Duration = Duration::from_millis(50);

pub struct Track {
    pub id: i64,
    pub kind: usize,
    pub source: usize,
    pub label: String,
    pub language: Option<String>,
    pub codec: String,
    pub selected: bool,
    pub is_default: bool,
    pub cues: Vec<Cue>,
    pub display_mode: usize,
}

#[derive(Clone)]
pub struct Cue {
    pub id: u64,
    pub start_ms: i64,
    pub end_ms: i64,
    pub text: String,
    pub translated: Option<String>,
    pub is_final: bool,
}

pub struct Loaded {
    pub uri: String,
    pub media: Media,
    pub tracks: Vec<Track>,
}

#[derive(Default)]
pub struct VideoParams {
    hardware_decode: bool,
    quality: usize,
    tone_mapping: usize,
    color_management: usize,
    deinterlace: bool,
    picture: [f32; 5],
    aspect: usize,
    rotation: i32,
    mirror: (bool, bool),
    upscaler: usize,
    sharpen: f32,
    clarity: f32,
    deband: usize,
    chroma: bool,
    compare_split: Option<f32>,
    shaders: Vec<(u64, String, bool, bool)>,
}

#[derive(Default)]
struct Surface {
    handle: u64,
    width: u32,
    height: u32,
    scale: f64,
    composition: bool,
    refreshes: u32,
    attached: bool,
}

pub struct State {
    pub loaded: Option<Loaded>,
    state: usize,
    pub position: f64,
    speed: f64,
    ab_loop: (Option<i64>, Option<i64>),
    opening: Option<(u64, Instant)>,
    pub secondary: Option<i64>,
    volume: f32,
    muted: bool,
    audio_delay_ms: i64,
    drc: bool,
    subtitle: (i64, f32, f32, bool, f32, i64, f32, f32),
    video: VideoParams,
    failed_hooks: u32,
    equalizer: (bool, Vec<f32>, bool),
    display: (f64, f64, f64, bool, Option<bool>),
    surface: Surface,
    pub refresh: Option<Arc<RefreshProvider>>,
    next_track_id: i64,
    config: (u32, Option<String>, u64),
    last_tick: Instant,
    shutdown: bool,
}

pub struct Shared {
    pub state: Mutex<State>,
    wake: Condvar,
    listener: Listener,
}

pub struct Player {
    pub shared: Arc<Shared>,
    clock: Option<JoinHandle<()>>,
}

/// Events are built under the lock and sent after it is released, so a listener may call back in.
pub type Events = Vec<Vec<u8>>;

fn event(tag: i32, fields: impl FnOnce(&mut Writer)) -> Vec<u8> {
    let mut w = Writer::new();
    w.i32(tag);
    fields(&mut w);
    w.0
}

fn state_changed(state: usize, reason: Option<&str>) -> Vec<u8> {
    event(1, |w| {
        w.variant(state);
        w.option(reason, |w, r| w.string(r));
    })
}

pub fn tracks_changed(loaded: &Loaded) -> Vec<u8> {
    event(3, |w| {
        w.seq(loaded.tracks.iter(), |w, t| {
            w.i64(t.id);
            w.variant(t.kind);
            w.variant(t.source);
            w.string(&t.label);
            w.option(t.language.as_deref(), |w, l| w.string(l));
            w.string(&t.codec);
            w.bool(t.selected);
            w.bool(t.is_default);
        })
    })
}

impl State {
    fn set_state(&mut self, state: usize, events: &mut Events) {
        if self.state != state {
            self.state = state;
            events.push(state_changed(state, None));
        }
    }

    /// A failed load: no first frame is pending, the Error state carries the message, then the
    /// error itself is sent.
    fn fail(&mut self, error: &PlayerError, events: &mut Events) {
        self.opening = None;
        self.state = ERROR;
        let mut w = Writer::new();
        let reason = error.write(&mut w).to_string();
        events.push(state_changed(ERROR, Some(&reason)));
        events.push(event(8, |e| e.0.extend(w.0)));
    }

    fn duration(&self) -> f64 {
        self.loaded.as_ref().map_or(0.0, |l| l.media.duration_ms as f64)
    }

    /// One video frame, or one 1024-sample audio packet for sound alone.
    fn frame_ms(&self) -> f64 {
        match self.loaded.as_ref().map(|l| (&l.media.video, &l.media.audio)) {
            Some((Some(v), _)) => 1000.0 * v.fps_den as f64 / v.fps_num as f64,
            Some((None, Some(a))) => 1024.0 * 1000.0 / a.sample_rate as f64,
            _ => 0.0,
        }
    }

    pub fn next_track_id(&mut self) -> i64 {
        self.next_track_id += 1;
        self.next_track_id
    }

    fn seek(&mut self, target: f64, events: &mut Events) {
        if self.loaded.is_none() {
            return;
        }
        self.position = target.clamp(0.0, self.duration());
        if self.state == ENDED && self.position < self.duration() {
            self.set_state(PAUSED, events);
        }
        let position = self.position as i64;
        events.push(event(5, |w| w.i64(position)));
    }

    /// One clock step: presents a pending first frame, then moves a playing position.
    fn tick(&mut self, events: &mut Events, positions: &mut Vec<i64>) {
        let now = Instant::now();
        if let Some((tag, at)) = self.opening {
            if now >= at {
                self.opening = None;
                self.last_tick = now;
                events.push(event(12, |w| w.u64(tag)));
                self.set_state(PLAYING, events);
            }
        } else if self.state == PLAYING {
            self.position += now.duration_since(self.last_tick).as_secs_f64() * 1000.0 * self.speed;
            if let (Some(a), Some(b)) = self.ab_loop {
                if b > a && self.position >= b as f64 {
                    self.position = a as f64;
                }
            }
            if self.position >= self.duration() {
                self.position = self.duration();
                events.push(event(7, |_| {}));
                self.set_state(ENDED, events);
            }
            positions.push(self.position as i64);
        }
        self.last_tick = now;
    }

    fn stats(&self) -> Vec<u8> {
        let media = self.loaded.as_ref().map(|l| &l.media);
        let video = media.and_then(|m| m.video.as_ref());
        let audio = media.and_then(|m| m.audio.as_ref());
        let fps = video.map_or(0.0, |v| v.fps_num as f64 / v.fps_den as f64);
        let mut w = Writer::new();
        w.string(video.map_or("", |_| "rawvideo"));
        w.string(audio.map_or("", |a| if a.float { "pcm_f32le" } else { "pcm_s16le" }));
        w.u32(video.map_or(0, |v| v.width));
        w.u32(video.map_or(0, |v| v.height));
        w.f64(fps);
        w.u64((self.position * fps / 1000.0) as u64);
        w.u64(0);
        w.u64(0);
        w.u64(0);
        w.f64(self.audio_delay_ms as f64);
        w.string(if self.video.hardware_decode { "hardware-requested-software" } else { "software" });
        w.option(None::<&str>, |w, t| w.string(t));
        w.f32(0.0);
        w.u8(if video.is_some() { 8 } else { 0 });
        w.f64(self.display.0);
        w.variant(self.video.quality);
        w.u64(0);
        w.f64(1.0);
        w.i64((self.duration() - self.position).max(0.0) as i64);
        for _ in 0..5 {
            w.option(None::<&str>, |w, t| w.string(t));
        }
        w.u64(0);
        w.option(video, |w, v| {
            let v_params = &self.video;
            let upscales = self.surface.attached && (self.surface.width > v.width || self.surface.height > v.height);
            let effective = if upscales { v_params.upscaler } else { UPSCALER_OFF };
            w.variant(v_params.upscaler);
            w.variant(effective);
            w.bool(v_params.upscaler != UPSCALER_OFF && !upscales);
            w.bool(false);
            w.bool(false);
            w.bool(effective >= 3);
            w.bool(false);
            w.f32(v_params.sharpen);
            w.f32(v_params.clarity);
            w.bool(v_params.deband >= DEBAND_LOW);
            w.variant(v_params.deband);
            w.bool(v_params.chroma);
            w.bool(false);
            w.u32(self.failed_hooks);
        });
        w.0
    }

    fn diagnostics(&self) -> String {
        let v = &self.video;
        let s = &self.subtitle;
        let quote = |t: &str| format!("\"{}\"", t.replace('\\', "\\\\").replace('"', "\\\""));
        let opt = |x: Option<String>| x.unwrap_or_else(|| "null".into());
        format!(
            concat!(
                "{{\"media\":{},\"state\":{},\"positionMs\":{},\"durationMs\":{},\"speed\":{},\"abLoop\":[{},{}],",
                "\"volume\":{},\"muted\":{},\"audioDelayMs\":{},\"drc\":{},",
                "\"subtitle\":{{\"delayMs\":{},\"scale\":{},\"verticalPosition\":{},\"overrideAssStyle\":{},\"hdrReferenceWhiteNits\":{},",
                "\"secondaryDelayMs\":{},\"secondaryScale\":{},\"secondaryVerticalPosition\":{},\"secondaryId\":{},\"displayModes\":{{{}}}}},",
                "\"video\":{{\"hardwareDecode\":{},\"quality\":{},\"toneMapping\":{},\"colorManagement\":{},\"deinterlace\":{},",
                "\"picture\":[{},{},{},{},{}],\"aspect\":{},\"rotation\":{},\"mirror\":[{},{}],\"upscaler\":{},\"sharpen\":{},",
                "\"clarity\":{},\"deband\":{},\"chroma\":{},\"compareSplit\":{},\"customShaders\":{},\"failedHooks\":{}}},",
                "\"equalizer\":{{\"enabled\":{},\"bandsDb\":[{}],\"dialogueBoost\":{}}},",
                "\"display\":{{\"edrHeadroom\":{},\"maxEdrHeadroom\":{},\"refreshRateHz\":{},\"iccProfile\":{},\"displayP3\":{}}},",
                "\"surface\":{{\"handle\":{},\"width\":{},\"height\":{},\"scale\":{},\"composition\":{},\"refreshes\":{},\"attached\":{}}},",
                "\"config\":{{\"commandQueueCapacity\":{},\"cacheDirectory\":{},\"maxDiskBytes\":{}}}}}"
            ),
            opt(self.loaded.as_ref().map(|l| quote(&l.uri))),
            self.state,
            self.position as i64,
            opt(self.loaded.as_ref().map(|l| l.media.duration_ms.to_string())),
            self.speed,
            opt(self.ab_loop.0.map(|a| a.to_string())),
            opt(self.ab_loop.1.map(|b| b.to_string())),
            self.volume,
            self.muted,
            self.audio_delay_ms,
            self.drc,
            s.0, s.1, s.2, s.3, s.4, s.5, s.6, s.7,
            opt(self.secondary.map(|i| i.to_string())),
            self.loaded.iter().flat_map(|l| &l.tracks).filter(|t| t.kind == SUBTITLE).map(|t| format!("\"{}\":{}", t.id, t.display_mode)).collect::<Vec<_>>().join(","),
            v.hardware_decode,
            v.quality,
            v.tone_mapping,
            v.color_management,
            v.deinterlace,
            v.picture[0], v.picture[1], v.picture[2], v.picture[3], v.picture[4],
            v.aspect,
            v.rotation,
            v.mirror.0,
            v.mirror.1,
            v.upscaler,
            v.sharpen,
            v.clarity,
            v.deband,
            v.chroma,
            opt(v.compare_split.map(|c| c.to_string())),
            v.shaders.iter().filter(|s| s.3).count(),
            self.failed_hooks,
            self.equalizer.0,
            self.equalizer.1.iter().map(|b| b.to_string()).collect::<Vec<_>>().join(","),
            self.equalizer.2,
            self.display.0,
            self.display.1,
            self.display.2,
            self.display.3,
            opt(self.display.4.map(|p| p.to_string())),
            self.surface.handle,
            self.surface.width,
            self.surface.height,
            self.surface.scale,
            self.surface.composition,
            self.surface.refreshes,
            self.surface.attached,
            self.config.0,
            opt(self.config.1.as_deref().map(quote)),
            self.config.2,
        )
    }
}

impl Shared {
    pub fn lock(&self) -> MutexGuard<'_, State> {
        self.state.lock().unwrap_or_else(|e| e.into_inner())
    }

    pub fn send(&self, events: Events) {
        for e in events {
            self.listener.event(e);
        }
    }

    /// Runs a change under the lock, then sends the events it made.
    pub fn with<T>(&self, change: impl FnOnce(&mut State, &mut Events) -> T) -> T {
        let mut events = Vec::new();
        let result = change(&mut self.lock(), &mut events);
        self.send(events);
        result
    }
}

fn clock(shared: Arc<Shared>) {
    loop {
        let mut events = Vec::new();
        let mut positions = Vec::new();
        {
            let state = shared.lock();
            let (mut state, _) = shared.wake.wait_timeout(state, TICK).unwrap_or_else(|e| e.into_inner());
            if state.shutdown {
                return;
            }
            state.tick(&mut events, &mut positions);
        }
        shared.send(events);
        for p in positions {
            shared.listener.position(p);
        }
    }
}

impl Drop for Player {
    fn drop(&mut self) {
        self.shared.lock().shutdown = true;
        self.shared.wake.notify_all();
        if let Some(clock) = self.clock.take() {
            if clock.thread().id() != std::thread::current().id() {
                let _ = clock.join();
            }
        }
    }
}

// ---------------------------------------------------------------------------------------------
// Sources

/// A local path, a file:// URI or an http:// URL. An expired URL (HTTP 403 or 410) asks the refresh
/// provider once for a new source; no provider, no answer or a failing provider fail the load.
pub fn fetch(shared: &Shared, uri: &str, headers: &[(String, String)], cache_key: Option<&str>) -> Result<(String, Vec<u8>), PlayerError> {
    let expired = match read_source_bytes(uri, headers, None) {
        Ok(result) => return result,
        Err(status) => status,
    };
    let provider = shared.lock().refresh.clone();
    let answer = provider.map(|p| p.refresh(cache_key.unwrap_or(uri), uri, &format!("HTTP {expired}")));
    let bytes = answer.and_then(Result::ok).flatten().ok_or_else(|| PlayerError::Source(format!("HTTP {expired}, not refreshed")))?;
    let (uri, headers, _) = read_source(&mut Reader::new(&bytes)).map_err(|_| PlayerError::Internal("bad refreshed source".into()))?;
    read_source_bytes(&uri, &headers, None).unwrap_or_else(|status| Err(PlayerError::Source(format!("HTTP {status}"))))
}

/// The bytes of a source; Err(status) only for an expired HTTP URL.
pub fn read_source_bytes(uri: &str, headers: &[(String, String)], cancel: Option<&std::sync::atomic::AtomicBool>) -> Result<Result<(String, Vec<u8>), PlayerError>, u16> {
    if http::is_http(uri) {
        return match http::get(uri, headers, cancel) {
            Ok(data) => Ok(Ok((uri.to_string(), data))),
            Err(http::HttpError::Expired(status)) => Err(status),
            Err(http::HttpError::Failed(error)) => Ok(Err(error)),
        };
    }
    let path = local_path(uri);
    Ok(std::fs::read(&path).map(|data| (path, data)).map_err(|e| PlayerError::Source(e.kind().to_string())))
}

pub fn local_path(uri: &str) -> String {
    match uri.strip_prefix("file://") {
        Some(rest) => percent_decode(rest.strip_prefix("localhost").unwrap_or(rest)),
        None => uri.to_string(),
    }
}

fn percent_decode(text: &str) -> String {
    let bytes = text.as_bytes();
    let mut out = Vec::with_capacity(bytes.len());
    let mut i = 0;
    while i < bytes.len() {
        if bytes[i] == b'%' && i + 2 < bytes.len() {
            if let Ok(v) = u8::from_str_radix(&text[i + 1..i + 3], 16) {
                out.push(v);
                i += 3;
                continue;
            }
        }
        out.push(bytes[i]);
        i += 1;
    }
    String::from_utf8_lossy(&out).into_owned()
}

/// MediaSource: uri, headers map, optional cache key.
pub fn read_source(r: &mut Reader) -> Wire<(String, Vec<(String, String)>, Option<String>)> {
    let uri = r.string()?;
    let headers = r.seq(|r| Ok((r.string()?, r.string()?)))?;
    Ok((uri, headers, r.option(|r| r.string())?))
}

/// TrackPreference: language, title, codec, stream index.
fn read_preference(r: &mut Reader) -> Wire<(Option<String>, String, Option<String>, Option<i64>)> {
    Ok((r.option(|r| r.string())?, r.string()?, r.option(|r| r.string())?, r.option(|r| r.i64())?))
}

fn matches(track: &Track, pref: &(Option<String>, String, Option<String>, Option<i64>)) -> bool {
    pref.3 == Some(track.id)
        || (pref.0.as_deref().is_some_and(|l| !l.is_empty() && track.language.as_deref() == Some(l)))
        || (!pref.1.is_empty() && pref.1.eq_ignore_ascii_case(&track.label))
}

fn media_tracks(state: &mut State, media: &Media, sidecar: Option<(String, Vec<media::Cue>)>) -> Vec<Track> {
    let mut tracks = Vec::new();
    let track = |state: &mut State, kind, source, label: String, codec: &str, cues| Track {
        id: state.next_track_id(),
        kind,
        source,
        label,
        language: None,
        codec: codec.into(),
        selected: kind != SUBTITLE,
        is_default: kind != SUBTITLE,
        cues,
        display_mode: 0,
    };
    if let Some(v) = &media.video {
        tracks.push(track(state, VIDEO, 0, format!("{}x{}", v.width, v.height), "rawvideo", Vec::new()));
    }
    if let Some(a) = &media.audio {
        let codec = if a.float { "pcm_f32le" } else { "pcm_s16le" };
        tracks.push(track(state, AUDIO, 0, format!("{} ch {} Hz", a.channels, a.sample_rate), codec, Vec::new()));
    }
    if let Some((label, cues)) = sidecar {
        let cues = cues.into_iter().enumerate().map(|(i, c)| Cue { id: i as u64 + 1, start_ms: c.start_ms, end_ms: c.end_ms, text: c.text, translated: None, is_final: true }).collect();
        tracks.push(track(state, SUBTITLE, EXTERNAL_FILE, label, "subrip", cues));
    }
    tracks
}

/// A .srt with the same base name beside a local media file.
fn sidecar(path: &str) -> Option<(String, Vec<media::Cue>)> {
    let srt = std::path::Path::new(path).with_extension("srt");
    let cues = media::srt(&std::fs::read(&srt).ok()?).ok()?;
    Some((srt.file_name()?.to_string_lossy().into_owned(), cues))
}

// ---------------------------------------------------------------------------------------------
// Exports

object_lifetime!(Player, uniffi_player_fn_clone_player, uniffi_player_fn_free_player);

#[no_mangle]
pub extern "C" fn uniffi_player_fn_constructor_player_new(config: RustBuffer, listener: *const c_void, status: &mut RustCallStatus) -> *const c_void {
    let listener = Listener(listener as u64);
    call(status, || {
        let config = lift(config, |r| Ok((r.u32()?, r.option(|r| r.string())?, r.u64()?)))?;
        let state = State {
            loaded: None,
            state: IDLE,
            position: 0.0,
            speed: 1.0,
            ab_loop: (None, None),
            opening: None,
            secondary: None,
            volume: 1.0,
            muted: false,
            audio_delay_ms: 0,
            drc: false,
            subtitle: (0, 1.0, 0.92, false, 203.0, 0, 0.85, 0.10),
            video: VideoParams { hardware_decode: true, quality: 1, deinterlace: true, ..Default::default() },
            failed_hooks: 0,
            equalizer: (false, Vec::new(), false),
            display: (1.0, 1.0, 60.0, false, None),
            surface: Surface::default(),
            refresh: None,
            next_track_id: 0,
            config,
            last_tick: Instant::now(),
            shutdown: false,
        };
        let shared = Arc::new(Shared { state: Mutex::new(state), wake: Condvar::new(), listener });
        let ticking = shared.clone();
        let clock = std::thread::Builder::new().name("player-clock".into()).spawn(move || clock(ticking)).map_err(|e| CallError::from(PlayerError::Internal(e.to_string())))?;
        Ok(new_object(Player { shared, clock: Some(clock) }))
    })
}

macro_rules! player_method {
    ($name:ident($($arg:ident: $t:ty),*) -> $ret:ty, |$player:ident| $body:expr) => {
        #[no_mangle]
        pub extern "C" fn $name(ptr: *const c_void, $($arg: $t,)* status: &mut RustCallStatus) -> $ret {
            let $player = object::<Player>(ptr);
            call(status, || $body)
        }
    };
}

pub(crate) use player_method;

player_method!(uniffi_player_fn_method_player_load_with_presentation_tag(source: RustBuffer, options: RustBuffer, tag: u64) -> (), |player| {
    let (uri, headers, cache_key) = lift(source, read_source)?;
    let (position, audio, subtitle) = lift(options, |r| Ok((r.i64()?, r.option(read_preference)?, r.option(read_preference)?)))?;
    let shared = &player.shared;
    let opened = fetch(shared, &uri, &headers, cache_key.as_deref()).and_then(|(path, data)| Ok((path, media::probe(data)?)));
    let (path, media) = opened.inspect_err(|error| shared.with(|state, events| state.fail(error, events)))?;
    let side = if uri.starts_with("http") { None } else { sidecar(&path) };
    shared.with(|state, events| {
        let mut tracks = media_tracks(state, &media, side);
        for (kind, pref) in [(AUDIO, audio), (SUBTITLE, subtitle)] {
            if let Some(pref) = pref {
                if let Some(id) = tracks.iter().find(|t| t.kind == kind && matches(t, &pref)).map(|t| t.id) {
                    tracks.iter_mut().filter(|t| t.kind == kind).for_each(|t| t.selected = t.id == id);
                }
            }
        }
        state.loaded = Some(Loaded { uri, media, tracks });
        state.position = (position as f64).clamp(0.0, state.duration());
        state.ab_loop = (None, None);
        state.secondary = None;
        state.opening = Some((tag, Instant::now() + TICK));
        state.state = IDLE;
        state.set_state(LOADING, events);
        let loaded = state.loaded.as_ref().unwrap();
        events.push(event(2, |w| {
            w.string(&loaded.uri);
            w.option(Some(loaded.media.duration_ms), |w, d| w.i64(d));
            w.seq(loaded.media.chapters.iter(), |w, c| {
                w.i64(c.id);
                w.string(&c.title);
                w.i64(c.start_ms);
                w.i64(c.end_ms);
            });
        }));
        events.push(tracks_changed(loaded));
    });
    Ok(())
});

player_method!(uniffi_player_fn_method_player_cancel_windows_load(tag: u64) -> (), |player| {
    Ok(player.shared.with(|state, events| {
        if state.opening.is_some_and(|o| o.0 == tag) {
            state.opening = None;
            state.loaded = None;
            state.position = 0.0;
            state.state = IDLE;
            events.push(state_changed(IDLE, Some("cancelled")));
        }
    }))
});

player_method!(uniffi_player_fn_method_player_play() -> (), |player| {
    Ok(player.shared.with(|state, events| {
        if state.loaded.is_some() && state.opening.is_none() && state.state != PLAYING {
            if state.position >= state.duration() {
                state.position = 0.0;
            }
            state.last_tick = Instant::now();
            state.set_state(PLAYING, events);
        }
    }))
});

player_method!(uniffi_player_fn_method_player_pause() -> (), |player| {
    Ok(player.shared.with(|state, events| {
        if state.state == PLAYING {
            state.set_state(PAUSED, events);
        }
    }))
});

player_method!(uniffi_player_fn_method_player_stop() -> (), |player| {
    Ok(player.shared.with(|state, events| {
        state.opening = None;
        state.position = 0.0;
        state.set_state(IDLE, events);
    }))
});

player_method!(uniffi_player_fn_method_player_seek(target_ms: i64, mode: RustBuffer) -> (), |player| {
    let fast = lift(mode, |r| r.variant())? == 0;
    Ok(player.shared.with(|state, events| {
        let frame = state.frame_ms();
        let target = if fast && frame > 0.0 { (target_ms as f64 / frame).floor() * frame } else { target_ms as f64 };
        state.seek(target, events)
    }))
});

player_method!(uniffi_player_fn_method_player_seek_chapter(chapter_id: i64) -> (), |player| {
    Ok(player.shared.with(|state, events| {
        let start = state.loaded.as_ref().and_then(|l| l.media.chapters.iter().find(|c| c.id == chapter_id)).map(|c| c.start_ms);
        if let Some(start) = start {
            state.seek(start as f64, events)
        }
    }))
});

player_method!(uniffi_player_fn_method_player_set_speed(speed: f64) -> (), |player| {
    Ok(if speed.is_finite() && speed > 0.0 {
        player.shared.lock().speed = speed;
    })
});

player_method!(uniffi_player_fn_method_player_frame_step(forward: i8) -> (), |player| {
    Ok(player.shared.with(|state, events| {
        if state.loaded.is_some() {
            state.set_state(PAUSED, events);
            let step = if forward != 0 { state.frame_ms() } else { -state.frame_ms() };
            state.seek(state.position + step, events)
        }
    }))
});

player_method!(uniffi_player_fn_method_player_set_ab_loop(a_ms: RustBuffer, b_ms: RustBuffer) -> (), |player| {
    let a = lift(a_ms, |r| r.option(|r| r.i64()))?;
    let b = lift(b_ms, |r| r.option(|r| r.i64()))?;
    Ok(player.shared.lock().ab_loop = (a, b))
});

player_method!(uniffi_player_fn_method_player_select_track(kind: RustBuffer, id: RustBuffer) -> (), |player| {
    let kind = lift(kind, |r| r.variant())?;
    let id = lift(id, |r| r.option(|r| r.i64()))?;
    Ok(player.shared.with(|state, events| {
        if let Some(loaded) = state.loaded.as_mut() {
            if id.is_none() || loaded.tracks.iter().any(|t| t.kind == kind && Some(t.id) == id) {
                loaded.tracks.iter_mut().filter(|t| t.kind == kind).for_each(|t| t.selected = Some(t.id) == id);
                events.push(tracks_changed(loaded));
            }
        }
    }))
});

player_method!(uniffi_player_fn_method_player_select_secondary_subtitle(id: RustBuffer) -> (), |player| {
    let id = lift(id, |r| r.option(|r| r.i64()))?;
    let mut state = player.shared.lock();
    let known = state.loaded.as_ref().is_some_and(|l| l.tracks.iter().any(|t| t.kind == SUBTITLE && Some(t.id) == id));
    Ok(if id.is_none() || known {
        state.secondary = id;
    })
});

player_method!(uniffi_player_fn_method_player_set_volume(volume: f32) -> (), |player| {
    Ok(if volume.is_finite() {
        player.shared.lock().volume = volume.max(0.0);
    })
});

player_method!(uniffi_player_fn_method_player_set_muted(muted: i8) -> (), |player| {
    Ok(player.shared.lock().muted = muted != 0)
});

player_method!(uniffi_player_fn_method_player_set_audio_params(params: RustBuffer) -> (), |player| {
    let (volume, muted, delay, drc) = lift(params, |r| Ok((r.f32()?, r.bool()?, r.i64()?, r.bool()?)))?;
    let mut state = player.shared.lock();
    state.volume = if volume.is_finite() { volume.max(0.0) } else { state.volume };
    state.muted = muted;
    state.audio_delay_ms = delay;
    Ok(state.drc = drc)
});

player_method!(uniffi_player_fn_method_player_set_subtitle_params(params: RustBuffer) -> (), |player| {
    let params = lift(params, |r| Ok((r.i64()?, r.f32()?, r.f32()?, r.bool()?, r.f32()?, r.i64()?, r.f32()?, r.f32()?)))?;
    Ok(player.shared.lock().subtitle = params)
});

player_method!(uniffi_player_fn_method_player_set_video_params(params: RustBuffer) -> (), |player| {
    let v = lift(params, |r| {
        Ok(VideoParams {
            hardware_decode: r.bool()?,
            quality: r.variant()?,
            tone_mapping: r.variant()?,
            color_management: r.variant()?,
            deinterlace: r.bool()?,
            picture: [r.f32()?, r.f32()?, r.f32()?, r.f32()?, r.f32()?],
            aspect: r.variant()?,
            rotation: r.i32()?,
            mirror: (r.bool()?, r.bool()?),
            upscaler: r.variant()?,
            sharpen: r.f32()?,
            clarity: r.f32()?,
            deband: r.variant()?,
            chroma: r.bool()?,
            compare_split: r.option(|r| r.f32())?,
            // A user shader that names no hook point ("//!HOOK") fails to parse.
            shaders: r.seq(|r| Ok((r.u64()?, r.string()?, r.string()?.contains("//!HOOK"), r.bool()?)))?,
        })
    })?;
    Ok(player.shared.with(|state, events| {
        let failed: Vec<_> = v.shaders.iter().filter(|s| s.3 && !s.2).collect();
        for (id, name, _, _) in &failed {
            events.push(event(14, |w| {
                w.u64(*id);
                w.string(name);
                w.variant(0);
                w.option(None::<u64>, |w, s| w.u64(s));
            }));
        }
        state.failed_hooks = failed.len() as u32;
        state.video = v;
    }))
});

player_method!(uniffi_player_fn_method_player_set_compare_split(split: RustBuffer) -> (), |player| {
    let split = lift(split, |r| r.option(|r| r.f32()))?;
    Ok(player.shared.lock().video.compare_split = split)
});

player_method!(uniffi_player_fn_method_player_set_audio_equalizer(settings: RustBuffer) -> (), |player| {
    let eq = lift(settings, |r| Ok((r.bool()?, r.seq(|r| r.f32())?, r.bool()?)))?;
    Ok(player.shared.lock().equalizer = eq)
});

player_method!(uniffi_player_fn_method_player_update_display_environment(environment: RustBuffer) -> (), |player| {
    let display = lift(environment, |r| Ok((r.f64()?, r.f64()?, r.f64()?, r.option(|r| r.bytes())?.is_some(), r.option(|r| r.bool())?)))?;
    Ok(player.shared.lock().display = display)
});

player_method!(uniffi_player_fn_method_player_set_url_refresh_provider(provider: RustBuffer) -> (), |player| {
    let handle = lift(provider, |r| r.option(|r| r.u64()))?;
    let old = std::mem::replace(&mut player.shared.lock().refresh, handle.map(|h| Arc::new(RefreshProvider(h))));
    Ok(drop(old))
});

player_method!(uniffi_player_fn_method_player_snapshot() -> RustBuffer, |player| {
    let state = player.shared.lock();
    let mut w = Writer::new();
    w.variant(state.state);
    w.i64(state.position as i64);
    w.option(state.loaded.as_ref().map(|l| l.media.duration_ms), |w, d| w.i64(d));
    w.bool(false);
    w.bool(state.opening.is_some());
    let duration = state.loaded.as_ref().map(|l| l.media.duration_ms);
    w.seq(duration.iter(), |w, d| {
        w.i64(0);
        w.i64(*d);
    });
    w.i64((state.duration() - state.position).max(0.0) as i64);
    w.f32(state.volume);
    w.bool(state.muted);
    w.option(state.secondary, |w, s| w.i64(s));
    Ok(w.finish())
});

player_method!(uniffi_player_fn_method_player_stats() -> RustBuffer, |player| {
    Ok(RustBuffer::from_vec(player.shared.lock().stats()))
});

player_method!(uniffi_player_fn_method_player_export_diagnostics_json() -> RustBuffer, |player| {
    Ok(lower_string(&player.shared.lock().diagnostics()))
});

static SURFACES: std::sync::atomic::AtomicU64 = std::sync::atomic::AtomicU64::new(0);

player_method!(uniffi_player_fn_method_player_attach_windows_surface(hwnd: u64, width: u32, height: u32, scale: f64, composition: i8) -> u64, |player| {
    let _ = hwnd;
    let handle = SURFACES.fetch_add(1, Ordering::SeqCst) + 1;
    let mut state = player.shared.lock();
    state.surface = Surface { handle, width, height, scale, composition: composition != 0, refreshes: 0, attached: true };
    Ok(handle)
});

player_method!(uniffi_player_fn_method_player_resize(width: u32, height: u32, scale: f64) -> (), |player| {
    let surface = &mut player.shared.lock().surface;
    (surface.width, surface.height, surface.scale) = (width, height, scale);
    Ok(())
});

player_method!(uniffi_player_fn_method_player_refresh_windows_display(hwnd: u64, read_icc: i8) -> (), |player| {
    let _ = (hwnd, read_icc);
    Ok(player.shared.lock().surface.refreshes += 1)
});

player_method!(uniffi_player_fn_method_player_detach_layer() -> (), |player| {
    Ok(player.shared.lock().surface.attached = false)
});
