//! The media store: a SQLite database at the given path, created and migrated on open. Where the
//! C# side names a rule but not its numbers, the numbers are picked here and said in a comment.

use crate::media::movie_hash;
use crate::sqlite::{Db, Value};
use crate::*;
use std::sync::Mutex;
use std::time::{SystemTime, UNIX_EPOCH};

/// Each step moves the schema one version up; PRAGMA user_version holds the version reached.
const MIGRATIONS: &[&str] = &[
    "CREATE TABLE progress(identity TEXT PRIMARY KEY, path TEXT NOT NULL, position_ms INTEGER NOT NULL, duration_ms INTEGER,
        finished INTEGER NOT NULL, audio_track BLOB, subtitle_track BLOB, sub_delay_ms INTEGER NOT NULL,
        audio_delay_ms INTEGER NOT NULL, updated_ms INTEGER NOT NULL);
     CREATE TABLE settings(key TEXT PRIMARY KEY, value TEXT NOT NULL);
     CREATE TABLE library_folders(id INTEGER PRIMARY KEY, path TEXT NOT NULL UNIQUE, bookmark BLOB);
     CREATE TABLE library_items(path TEXT PRIMARY KEY, identity TEXT NOT NULL, folder_id INTEGER NOT NULL);
     CREATE TABLE sync_servers(local_identity TEXT NOT NULL, kind TEXT NOT NULL, server_id TEXT NOT NULL, item_id TEXT NOT NULL,
        series_id TEXT, glossary_scope TEXT NOT NULL, PRIMARY KEY(local_identity, kind, server_id));
     CREATE TABLE glossary(id INTEGER PRIMARY KEY, scope TEXT NOT NULL, source TEXT NOT NULL, target TEXT NOT NULL,
        enabled INTEGER NOT NULL, updated_ms INTEGER NOT NULL, UNIQUE(scope, source))",
    "CREATE TABLE subtitle_blobs(hash TEXT PRIMARY KEY, body BLOB NOT NULL);
     CREATE TABLE subtitle_downloads(key TEXT NOT NULL, format TEXT NOT NULL, hash TEXT NOT NULL, used INTEGER NOT NULL,
        PRIMARY KEY(key, format));
     CREATE TABLE cached_cues(key TEXT NOT NULL, variant TEXT NOT NULL, cue_id INTEGER NOT NULL, start_ms INTEGER NOT NULL,
        end_ms INTEGER NOT NULL, text TEXT NOT NULL, translated TEXT, is_final INTEGER NOT NULL, PRIMARY KEY(key, variant, cue_id));
     CREATE TABLE meta(key TEXT PRIMARY KEY, value INTEGER NOT NULL)",
];

/// A progress past this share of the duration is finished; a resume point before the start margin
/// starts from the beginning.
const FINISHED_SHARE: f64 = 0.95;
const START_MARGIN_MS: i64 = 5_000;
/// The default subtitle cache quota: 32 MiB.
const DEFAULT_QUOTA: i64 = 32 << 20;
const MEDIA_EXTENSIONS: &[&str] = &["wav", "y4m", "mkv", "mp4", "m4v", "mov", "avi", "webm", "ts", "flac", "mp3", "m4a", "ogg"];

pub struct MediaStore {
    db: Mutex<Db>,
}

type Store<T> = Result<T, String>;

fn storage(text: String) -> CallError {
    let mut w = Writer::new();
    w.i32(1);
    w.string(&text);
    CallError::Declared(w.0)
}

fn now_ms() -> i64 {
    SystemTime::now().duration_since(UNIX_EPOCH).map_or(0, |d| d.as_millis() as i64)
}

struct Progress {
    identity: String,
    path: String,
    position: i64,
    duration: Option<i64>,
    finished: bool,
    audio: Option<Vec<u8>>,
    subtitle: Option<Vec<u8>>,
    sub_delay: i64,
    audio_delay: i64,
}

/// An optional TrackPreference is kept as its serialized bytes.
fn read_preference(r: &mut Reader) -> Wire<Option<Vec<u8>>> {
    let start = r.position();
    let present = r.option(|r| {
        r.option(|r| r.string())?;
        r.string()?;
        r.option(|r| r.string())?;
        r.option(|r| r.i64())
    })?;
    Ok(present.map(|_| r.consumed_since(start)[1..].to_vec()))
}

fn read_progress(r: &mut Reader) -> Wire<Progress> {
    Ok(Progress {
        identity: r.string()?,
        path: r.string()?,
        position: r.i64()?,
        duration: r.option(|r| r.i64())?,
        finished: r.bool()?,
        audio: read_preference(r)?,
        subtitle: read_preference(r)?,
        sub_delay: r.i64()?,
        audio_delay: r.i64()?,
    })
}

fn write_progress(w: &mut Writer, row: &[Value]) {
    w.string(&row[0].text());
    w.string(&row[1].text());
    w.i64(row[2].int());
    w.option(row[3].opt_int(), |w, d| w.i64(d));
    w.bool(row[4].int() != 0);
    for track in [&row[5], &row[6]] {
        w.option(track.blob(), |w, b| w.0.extend(b));
    }
    w.i64(row[7].int());
    w.i64(row[8].int());
}

const PROGRESS_COLUMNS: &str = "identity, path, position_ms, duration_ms, finished, audio_track, subtitle_track, sub_delay_ms, audio_delay_ms, updated_ms";

impl Progress {
    /// The position is kept within the duration, and a position near the end marks it finished.
    fn normalized(mut self) -> Progress {
        self.position = self.position.max(0);
        if let Some(duration) = self.duration.filter(|d| *d > 0) {
            self.position = self.position.min(duration);
            self.finished |= self.position as f64 >= duration as f64 * FINISHED_SHARE;
        }
        self
    }

    fn resume_position(self) -> i64 {
        let p = self.normalized();
        if p.finished || p.position < START_MARGIN_MS {
            0
        } else {
            p.position
        }
    }

    fn save(&self, db: &Db, updated: i64) -> Store<()> {
        db.exec(
            &format!("INSERT OR REPLACE INTO progress({PROGRESS_COLUMNS}) VALUES(?,?,?,?,?,?,?,?,?,?)"),
            &[
                self.identity.as_str().into(),
                self.path.as_str().into(),
                self.position.into(),
                self.duration.into(),
                (self.finished as i64).into(),
                self.audio.clone().into(),
                self.subtitle.clone().into(),
                self.sub_delay.into(),
                self.audio_delay.into(),
                updated.into(),
            ],
        )
    }
}

fn is_media(path: &std::path::Path) -> bool {
    path.extension().and_then(|e| e.to_str()).is_some_and(|e| MEDIA_EXTENSIONS.contains(&e.to_ascii_lowercase().as_str()))
}

/// Natural order: runs of digits compare as numbers, so "Episode 2" comes before "Episode 10".
fn natural_key(name: &str) -> Vec<(u8, u64, String)> {
    let mut key = Vec::new();
    let mut chars = name.chars().peekable();
    while let Some(c) = chars.next() {
        if c.is_ascii_digit() {
            let mut digits = c.to_string();
            while let Some(d) = chars.next_if(|d| d.is_ascii_digit()) {
                digits.push(d);
            }
            key.push((0, digits.parse().unwrap_or(u64::MAX), String::new()));
        } else {
            key.push((1, 0, c.to_lowercase().collect()));
        }
    }
    key
}

fn adjacent_episode(current: &str, forward: bool) -> Option<String> {
    let current = std::path::Path::new(current);
    let mut files: Vec<_> = std::fs::read_dir(current.parent()?).ok()?.filter_map(|e| e.ok().map(|e| e.path())).filter(|p| p.is_file() && is_media(p)).collect();
    files.sort_by_cached_key(|p| natural_key(&p.file_name().unwrap_or_default().to_string_lossy()));
    let at = files.iter().position(|p| p.file_name() == current.file_name())?;
    let next = if forward { at.checked_add(1)? } else { at.checked_sub(1)? };
    files.get(next).map(|p| p.to_string_lossy().into_owned())
}

fn walk(folder: &std::path::Path, found: &mut Vec<String>) {
    for entry in std::fs::read_dir(folder).into_iter().flatten().flatten() {
        let path = entry.path();
        if path.is_dir() {
            walk(&path, found);
        } else if is_media(&path) {
            found.push(path.to_string_lossy().into_owned());
        }
    }
}

/// The identity is a hash of the stable key when there is one, else of the path; it never holds
/// the path itself. (FNV-1a, as the stand-in has no cryptographic hash.)
fn identity(path: &str, stable_key: Option<&str>) -> String {
    match stable_key {
        Some(key) => format!("mi-{}", movie_hash(format!("key\0{key}").as_bytes())),
        None => format!("mi-{}", movie_hash(format!("path\0{path}").as_bytes())),
    }
}

// ---------------------------------------------------------------------------------------------
// Sync documents: "VPSYNC1", the device id, then progress and glossary rows with their update
// times. Paths stay on the device. Merging keeps the newer row (last writer wins).

const SYNC_MAGIC: &[u8] = b"VPSYNC1";

fn export_sync(db: &Db, device: &str) -> Store<(Vec<u8>, u64, u64)> {
    let progress = db.query(&format!("SELECT {PROGRESS_COLUMNS} FROM progress ORDER BY identity"), &[])?;
    let glossary = db.query("SELECT scope, source, target, enabled, updated_ms FROM glossary ORDER BY scope, source", &[])?;
    let mut w = Writer::new();
    w.0.extend(SYNC_MAGIC);
    w.string(device);
    w.seq(progress.iter(), |w, row| {
        write_progress(w, &[&row[..1], &[Value::Text(String::new())], &row[2..9]].concat());
        w.i64(row[9].int());
    });
    w.seq(glossary.iter(), |w, row| {
        w.string(&row[0].text());
        w.string(&row[1].text());
        w.string(&row[2].text());
        w.bool(row[3].int() != 0);
        w.i64(row[4].int());
    });
    Ok((w.0, progress.len() as u64, glossary.len() as u64))
}

/// Merges the peer documents found one after another in `bytes`; returns the rows taken.
fn merge_sync(db: &Db, bytes: &[u8]) -> Store<(u64, u64)> {
    let mut r = Reader::new(bytes);
    let (mut progress, mut glossary) = (0, 0);
    let bad = |_| "malformed sync document".to_string();
    while r.remaining() > 0 {
        if r.take_bytes(SYNC_MAGIC.len()).map_err(bad)? != SYNC_MAGIC {
            return Err("not a sync document".into());
        }
        r.string().map_err(bad)?;
        for (row, updated) in r.seq(|r| Ok((read_progress(r)?, r.i64()?))).map_err(bad)? {
            let local = db.query("SELECT path, updated_ms FROM progress WHERE identity = ?", &[row.identity.as_str().into()])?;
            if local.first().is_none_or(|l| l[1].int() < updated) {
                let path = local.first().map(|l| l[0].text()).unwrap_or_default();
                Progress { path, ..row }.save(db, updated)?;
                progress += 1;
            }
        }
        for (scope, source, target, enabled, updated) in r.seq(|r| Ok((r.string()?, r.string()?, r.string()?, r.bool()?, r.i64()?))).map_err(bad)? {
            let local = db.query("SELECT updated_ms FROM glossary WHERE scope = ? AND source = ?", &[scope.as_str().into(), source.as_str().into()])?;
            if local.first().is_none_or(|l| l[0].int() < updated) {
                upsert_glossary(db, &scope, &source, &target, enabled, updated)?;
                glossary += 1;
            }
        }
    }
    Ok((progress, glossary))
}

fn sync_changes(progress: u64, glossary: u64, published_progress: u64, published_glossary: u64) -> RustBuffer {
    let mut w = Writer::new();
    for v in [progress, glossary, published_progress, published_glossary] {
        w.u64(v);
    }
    w.finish()
}

// ---------------------------------------------------------------------------------------------
// Glossary: TSV lines "source<TAB>target<TAB>enabled", or the VPGLOSS1 JSON document
// {"format":"VPGLOSS1","scope":...,"entries":[{"source":...,"target":...,"enabled":...}]}.

fn valid_term(text: &str) -> bool {
    !text.trim().is_empty() && !text.contains(['\t', '\n', '\r'])
}

fn upsert_glossary(db: &Db, scope: &str, source: &str, target: &str, enabled: bool, updated: i64) -> Store<()> {
    db.exec(
        "INSERT INTO glossary(scope, source, target, enabled, updated_ms) VALUES(?,?,?,?,?)
         ON CONFLICT(scope, source) DO UPDATE SET target = excluded.target, enabled = excluded.enabled, updated_ms = excluded.updated_ms",
        &[scope.into(), source.into(), target.into(), (enabled as i64).into(), updated.into()],
    )
}

fn json_string(text: &str) -> String {
    let mut out = String::from("\"");
    for c in text.chars() {
        match c {
            '"' => out += "\\\"",
            '\\' => out += "\\\\",
            '\n' => out += "\\n",
            '\t' => out += "\\t",
            '\r' => out += "\\r",
            c if (c as u32) < 0x20 => out += &format!("\\u{:04x}", c as u32),
            c => out.push(c),
        }
    }
    out + "\""
}

enum Json {
    Null,
    Bool(bool),
    Number,
    Text(String),
    List(Vec<Json>),
    Object(Vec<(String, Json)>),
}

impl Json {
    fn get(&self, key: &str) -> Option<&Json> {
        match self {
            Json::Object(fields) => fields.iter().find(|f| f.0 == key).map(|f| &f.1),
            _ => None,
        }
    }
    fn text(&self) -> Option<&str> {
        match self {
            Json::Text(t) => Some(t),
            _ => None,
        }
    }
}

/// A small JSON reader, enough for the glossary document.
struct JsonReader<'a>(std::iter::Peekable<std::str::Chars<'a>>);

impl JsonReader<'_> {
    fn skip(&mut self) {
        while self.0.next_if(|c| c.is_whitespace()).is_some() {}
    }

    fn expect(&mut self, c: char) -> Option<()> {
        self.skip();
        (self.0.next()? == c).then_some(())
    }

    fn string(&mut self) -> Option<String> {
        self.expect('"')?;
        let mut out = String::new();
        loop {
            match self.0.next()? {
                '"' => return Some(out),
                '\\' => out.push(match self.0.next()? {
                    'n' => '\n',
                    't' => '\t',
                    'r' => '\r',
                    'b' => '\u{8}',
                    'f' => '\u{c}',
                    'u' => char::from_u32(u32::from_str_radix(&(0..4).map(|_| self.0.next()).collect::<Option<String>>()?, 16).ok()?)?,
                    c => c,
                }),
                c => out.push(c),
            }
        }
    }

    fn value(&mut self) -> Option<Json> {
        self.skip();
        match *self.0.peek()? {
            '"' => self.string().map(Json::Text),
            '{' => {
                self.0.next();
                let mut fields = Vec::new();
                self.skip();
                if self.0.next_if_eq(&'}').is_some() {
                    return Some(Json::Object(fields));
                }
                loop {
                    let key = self.string()?;
                    self.expect(':')?;
                    fields.push((key, self.value()?));
                    self.skip();
                    match self.0.next()? {
                        ',' => continue,
                        '}' => return Some(Json::Object(fields)),
                        _ => return None,
                    }
                }
            }
            '[' => {
                self.0.next();
                let mut items = Vec::new();
                self.skip();
                if self.0.next_if_eq(&']').is_some() {
                    return Some(Json::List(items));
                }
                loop {
                    items.push(self.value()?);
                    self.skip();
                    match self.0.next()? {
                        ',' => continue,
                        ']' => return Some(Json::List(items)),
                        _ => return None,
                    }
                }
            }
            _ => {
                let word: String = std::iter::from_fn(|| self.0.next_if(|c| c.is_alphanumeric() || "+-.".contains(*c))).collect();
                match word.as_str() {
                    "true" => Some(Json::Bool(true)),
                    "false" => Some(Json::Bool(false)),
                    "null" => Some(Json::Null),
                    w if w.parse::<f64>().is_ok() => Some(Json::Number),
                    _ => None,
                }
            }
        }
    }
}

/// The entries of a glossary document, or None when any part of it is invalid.
fn parse_glossary(document: &str, json: bool) -> Option<Vec<(String, String, bool)>> {
    let entries: Vec<(String, String, bool)> = if json {
        let mut reader = JsonReader(document.chars().peekable());
        let root = reader.value()?;
        reader.skip();
        if reader.0.next().is_some() || root.get("format")?.text()? != "VPGLOSS1" {
            return None;
        }
        let Json::List(items) = root.get("entries")? else { return None };
        items
            .iter()
            .map(|e| {
                let enabled = match e.get("enabled") {
                    None => true,
                    Some(Json::Bool(b)) => *b,
                    _ => return None,
                };
                Some((e.get("source")?.text()?.to_string(), e.get("target")?.text()?.to_string(), enabled))
            })
            .collect::<Option<_>>()?
    } else {
        document
            .lines()
            .filter(|l| !l.trim().is_empty())
            .map(|line| {
                let fields: Vec<&str> = line.split('\t').collect();
                let enabled = match fields.get(2).map(|f| f.trim()) {
                    None | Some("1") => true,
                    Some("0") => false,
                    _ => return None,
                };
                (fields.len() <= 3).then(|| (fields[0].to_string(), fields.get(1).copied().unwrap_or("").to_string(), enabled))
            })
            .collect::<Option<_>>()?
    };
    entries.iter().all(|(s, t, _)| valid_term(s) && valid_term(t)).then_some(entries)
}

fn write_entry(w: &mut Writer, row: &[Value]) {
    w.i64(row[0].int());
    w.string(&row[1].text());
    w.string(&row[2].text());
    w.string(&row[3].text());
    w.bool(row[4].int() != 0);
    w.i64(row[5].int());
}

const ENTRY_COLUMNS: &str = "id, scope, source, target, enabled, updated_ms";

// ---------------------------------------------------------------------------------------------
// Subtitle cache: each (key, format) refers to a blob by content hash, so equal bodies are stored
// once. Over the quota, the least recently used references go first.

fn cache_stats(db: &Db) -> Store<(u64, u64, u64)> {
    let size = db.query("SELECT COALESCE(SUM(LENGTH(body)), 0) FROM subtitle_blobs", &[])?[0][0].int();
    let entries = db.query("SELECT COUNT(*) FROM subtitle_downloads", &[])?[0][0].int();
    let quota = db.query("SELECT value FROM meta WHERE key = 'subtitle_quota'", &[])?.first().map_or(DEFAULT_QUOTA, |r| r[0].int());
    Ok((size as u64, entries as u64, quota as u64))
}

fn evict(db: &Db) -> Store<()> {
    loop {
        db.exec("DELETE FROM subtitle_blobs WHERE hash NOT IN (SELECT hash FROM subtitle_downloads)", &[])?;
        let (size, entries, quota) = cache_stats(db)?;
        if size <= quota || entries == 0 {
            return Ok(());
        }
        db.exec("DELETE FROM subtitle_downloads WHERE rowid = (SELECT rowid FROM subtitle_downloads ORDER BY used LIMIT 1)", &[])?;
    }
}

fn stats_buffer(stats: (u64, u64, u64)) -> RustBuffer {
    let mut w = Writer::new();
    w.u64(stats.0);
    w.u64(stats.1);
    w.u64(stats.2);
    w.finish()
}

// ---------------------------------------------------------------------------------------------
// Exports

object_lifetime!(MediaStore, uniffi_player_fn_clone_mediastore, uniffi_player_fn_free_mediastore);

#[no_mangle]
pub extern "C" fn uniffi_player_fn_constructor_mediastore_open(db_path: RustBuffer, status: &mut RustCallStatus) -> *const c_void {
    call(status, || {
        let path = lift_string(db_path)?;
        let db = Db::open(&path).map_err(storage)?;
        let version = db.query("PRAGMA user_version", &[]).map_err(storage)?[0][0].int() as usize;
        for (i, step) in MIGRATIONS.iter().enumerate().skip(version) {
            db.transaction(|| {
                for sql in step.split(';') {
                    db.exec(sql, &[])?;
                }
                db.exec(&format!("PRAGMA user_version = {}", i + 1), &[])
            })
            .map_err(storage)?;
        }
        Ok(new_object(MediaStore { db: Mutex::new(db) }))
    })
}

macro_rules! store_method {
    ($name:ident($($arg:ident: $t:ty),*) -> $ret:ty, |$db:ident| $body:expr) => {
        #[no_mangle]
        pub extern "C" fn $name(ptr: *const c_void, $($arg: $t,)* status: &mut RustCallStatus) -> $ret {
            let store = object::<MediaStore>(ptr);
            call(status, || {
                let $db = store.db.lock().unwrap_or_else(|e| e.into_inner());
                let result: Result<$ret, CallError> = $body;
                result
            })
        }
    };
}

fn s<T>(result: Store<T>) -> Result<T, CallError> {
    result.map_err(storage)
}

store_method!(uniffi_player_fn_method_mediastore_media_identity(path: RustBuffer, cache_key: RustBuffer) -> RustBuffer, |_db| {
    let path = lift_string(path)?;
    let key = lift(cache_key, |r| r.option(|r| r.string()))?;
    Ok(lower_string(&identity(&path, key.as_deref())))
});

store_method!(uniffi_player_fn_method_mediastore_record_progress(entry: RustBuffer) -> (), |db| {
    let progress = lift(entry, read_progress)?.normalized();
    s(progress.save(&db, now_ms()))
});

store_method!(uniffi_player_fn_method_mediastore_get_progress(identity_key: RustBuffer) -> RustBuffer, |db| {
    let key = lift_string(identity_key)?;
    let rows = s(db.query(&format!("SELECT {PROGRESS_COLUMNS} FROM progress WHERE identity = ?"), &[key.as_str().into()]))?;
    let mut w = Writer::new();
    w.option(rows.first(), |w, row| write_progress(w, row));
    Ok(w.finish())
});

#[no_mangle]
pub extern "C" fn uniffi_player_fn_method_mediastore_resume_position(ptr: *const c_void, entry: RustBuffer, status: &mut RustCallStatus) -> i64 {
    drop(object::<MediaStore>(ptr));
    call(status, || Ok(lift(entry, read_progress)?.resume_position()))
}

store_method!(uniffi_player_fn_method_mediastore_recent_history(limit: u32) -> RustBuffer, |db| {
    let rows = s(db.query(&format!("SELECT {PROGRESS_COLUMNS} FROM progress ORDER BY updated_ms DESC, rowid DESC LIMIT ?"), &[(limit as i64).into()]))?;
    let mut w = Writer::new();
    w.seq(rows.iter(), |w, row| {
        write_progress(w, row);
        w.i64(row[9].int());
    });
    Ok(w.finish())
});

store_method!(uniffi_player_fn_method_mediastore_forget_history(identity_key: RustBuffer) -> (), |db| {
    match lift(identity_key, |r| r.option(|r| r.string()))? {
        Some(key) => s(db.exec("DELETE FROM progress WHERE identity = ?", &[key.as_str().into()])),
        None => s(db.exec("DELETE FROM progress", &[])),
    }
});

fn optional_path(path: Option<String>) -> RustBuffer {
    let mut w = Writer::new();
    w.option(path, |w, p| w.string(&p));
    w.finish()
}

store_method!(uniffi_player_fn_method_mediastore_find_next_episode(current_path: RustBuffer) -> RustBuffer, |_db| {
    Ok(optional_path(adjacent_episode(&lift_string(current_path)?, true)))
});

store_method!(uniffi_player_fn_method_mediastore_find_previous_episode(current_path: RustBuffer) -> RustBuffer, |_db| {
    Ok(optional_path(adjacent_episode(&lift_string(current_path)?, false)))
});

store_method!(uniffi_player_fn_method_mediastore_save_setting(key: RustBuffer, value_json: RustBuffer) -> (), |db| {
    let (key, value) = (lift_string(key)?, lift_string(value_json)?);
    s(db.exec("INSERT OR REPLACE INTO settings(key, value) VALUES(?, ?)", &[key.as_str().into(), value.as_str().into()]))
});

store_method!(uniffi_player_fn_method_mediastore_load_setting(key: RustBuffer) -> RustBuffer, |db| {
    let key = lift_string(key)?;
    let rows = s(db.query("SELECT value FROM settings WHERE key = ?", &[key.as_str().into()]))?;
    Ok(optional_path(rows.first().map(|r| r[0].text())))
});

store_method!(uniffi_player_fn_method_mediastore_add_library_folder(path: RustBuffer, bookmark: RustBuffer) -> i64, |db| {
    let path = lift_string(path)?;
    let bookmark = lift(bookmark, |r| r.option(|r| r.bytes()))?;
    s(db.exec("INSERT INTO library_folders(path, bookmark) VALUES(?, ?) ON CONFLICT(path) DO UPDATE SET bookmark = excluded.bookmark", &[path.as_str().into(), bookmark.into()]))?;
    Ok(s(db.query("SELECT id FROM library_folders WHERE path = ?", &[path.as_str().into()]))?[0][0].int())
});

store_method!(uniffi_player_fn_method_mediastore_remove_library_folder(id: i64) -> (), |db| {
    s(db.transaction(|| {
        db.exec("DELETE FROM library_items WHERE folder_id = ?", &[id.into()])?;
        db.exec("DELETE FROM library_folders WHERE id = ?", &[id.into()])
    }))
});

store_method!(uniffi_player_fn_method_mediastore_library_folders() -> RustBuffer, |db| {
    let rows = s(db.query("SELECT id, path, bookmark FROM library_folders ORDER BY path", &[]))?;
    let mut w = Writer::new();
    w.seq(rows.iter(), |w, row| {
        w.i64(row[0].int());
        w.string(&row[1].text());
        w.option(row[2].blob(), |w, b| w.bytes(&b));
    });
    Ok(w.finish())
});

store_method!(uniffi_player_fn_method_mediastore_scan_library() -> (), |db| {
    let folders = s(db.query("SELECT id, path FROM library_folders", &[]))?;
    s(db.transaction(|| {
        for folder in &folders {
            let mut found = Vec::new();
            walk(std::path::Path::new(&folder[1].text()), &mut found);
            db.exec("DELETE FROM library_items WHERE folder_id = ?", &[folder[0].clone()])?;
            for path in &found {
                db.exec("INSERT OR REPLACE INTO library_items(path, identity, folder_id) VALUES(?, ?, ?)", &[path.as_str().into(), identity(path, None).as_str().into(), folder[0].clone()])?;
            }
        }
        Ok(())
    }))
});

store_method!(uniffi_player_fn_method_mediastore_list_library_items(folder_id: RustBuffer) -> RustBuffer, |db| {
    let folder = lift(folder_id, |r| r.option(|r| r.i64()))?;
    let rows = s(db.query("SELECT identity, path, folder_id FROM library_items WHERE ? IS NULL OR folder_id = ? ORDER BY path", &[folder.into(), folder.into()]))?;
    let mut w = Writer::new();
    w.seq(rows.iter(), |w, row| {
        w.string(&row[0].text());
        w.string(&row[1].text());
        w.i64(row[2].int());
    });
    Ok(w.finish())
});

store_method!(uniffi_player_fn_method_mediastore_associate_sync_server(server: RustBuffer) -> (), |db| {
    let (local, kind, server_id, item, series, scope) = lift(server, |r| Ok((r.string()?, r.string()?, r.string()?, r.string()?, r.option(|r| r.string())?, r.string()?)))?;
    s(db.exec(
        "INSERT OR REPLACE INTO sync_servers(local_identity, kind, server_id, item_id, series_id, glossary_scope) VALUES(?,?,?,?,?,?)",
        &[local.as_str().into(), kind.as_str().into(), server_id.as_str().into(), item.as_str().into(), series.as_deref().into(), scope.as_str().into()],
    ))
});

store_method!(uniffi_player_fn_method_mediastore_export_sync(device_id: RustBuffer) -> RustBuffer, |db| {
    let (document, _, _) = s(export_sync(&db, &lift_string(device_id)?))?;
    let mut w = Writer::new();
    w.bytes(&document);
    Ok(w.finish())
});

// Reads every other device's "<device>.vpsync" in the folder, merges it, then writes this
// device's complete snapshot there.
store_method!(uniffi_player_fn_method_mediastore_sync_folder(directory: RustBuffer, device_id: RustBuffer) -> RustBuffer, |db| {
    let (directory, device) = (lift_string(directory)?, lift_string(device_id)?);
    let own = format!("{device}.vpsync");
    let mut peers = Vec::new();
    for entry in s(std::fs::read_dir(&directory).map_err(|e| e.to_string()))?.flatten() {
        let name = entry.file_name().to_string_lossy().into_owned();
        if name.ends_with(".vpsync") && name != own {
            peers.extend(s(std::fs::read(entry.path()).map_err(|e| e.to_string()))?);
        }
    }
    let (progress, glossary) = s(db.transaction(|| merge_sync(&db, &peers)))?;
    let (document, published_progress, published_glossary) = s(export_sync(&db, &device))?;
    s(std::fs::write(std::path::Path::new(&directory).join(own), document).map_err(|e| e.to_string()))?;
    Ok(sync_changes(progress, glossary, published_progress, published_glossary))
});

// `peers` holds peer documents one after another; `published` is the document this device
// wrote for them.
store_method!(uniffi_player_fn_method_mediastore_complete_sync(peers: RustBuffer, published: RustBuffer) -> RustBuffer, |db| {
    let peers = lift(peers, |r| r.bytes())?;
    let published = lift(published, |r| r.bytes())?;
    let (progress, glossary) = s(db.transaction(|| merge_sync(&db, &peers)))?;
    let mut r = Reader::new(&published);
    let counts = (|| -> Wire<(u64, u64)> {
        r.take_bytes(SYNC_MAGIC.len())?;
        r.string()?;
        let p = r.seq(|r| Ok((read_progress(r)?, r.i64()?)))?.len();
        let g = r.seq(|r| Ok((r.string()?, r.string()?, r.string()?, r.bool()?, r.i64()?)))?.len();
        Ok((p as u64, g as u64))
    })();
    let (published_progress, published_glossary) = counts.map_err(|_| storage("malformed published document".into()))?;
    Ok(sync_changes(progress, glossary, published_progress, published_glossary))
});

store_method!(uniffi_player_fn_method_mediastore_save_downloaded_subtitle(key: RustBuffer, format: RustBuffer, body: RustBuffer) -> (), |db| {
    let (key, format) = (lift_string(key)?, lift_string(format)?);
    let body = lift(body, |r| r.bytes())?;
    let hash = movie_hash(&body);
    s(db.transaction(|| {
        db.exec("INSERT OR IGNORE INTO subtitle_blobs(hash, body) VALUES(?, ?)", &[hash.as_str().into(), Value::Blob(body)])?;
        db.exec("INSERT OR REPLACE INTO subtitle_downloads(key, format, hash, used) VALUES(?, ?, ?, (SELECT COALESCE(MAX(used), 0) + 1 FROM subtitle_downloads))", &[key.as_str().into(), format.as_str().into(), hash.as_str().into()])?;
        evict(&db)
    }))
});

store_method!(uniffi_player_fn_method_mediastore_load_downloaded_subtitle(key: RustBuffer, format: RustBuffer) -> RustBuffer, |db| {
    let (key, format) = (lift_string(key)?, lift_string(format)?);
    let params = [key.as_str().into(), format.as_str().into()];
    let rows = s(db.query("SELECT b.body FROM subtitle_downloads d JOIN subtitle_blobs b ON b.hash = d.hash WHERE d.key = ? AND d.format = ?", &params))?;
    s(db.exec("UPDATE subtitle_downloads SET used = (SELECT MAX(used) + 1 FROM subtitle_downloads) WHERE key = ? AND format = ?", &params))?;
    let mut w = Writer::new();
    w.option(rows.first().and_then(|r| r[0].blob()), |w, b| w.bytes(&b));
    Ok(w.finish())
});

store_method!(uniffi_player_fn_method_mediastore_subtitle_cache_stats() -> RustBuffer, |db| {
    Ok(stats_buffer(s(cache_stats(&db))?))
});

store_method!(uniffi_player_fn_method_mediastore_set_subtitle_cache_quota(bytes: u64) -> RustBuffer, |db| {
    s(db.transaction(|| {
        db.exec("INSERT OR REPLACE INTO meta(key, value) VALUES('subtitle_quota', ?)", &[(bytes.min(i64::MAX as u64) as i64).into()])?;
        evict(&db)
    }))?;
    Ok(stats_buffer(s(cache_stats(&db))?))
});

store_method!(uniffi_player_fn_method_mediastore_clear_subtitle_cache() -> (), |db| {
    s(db.transaction(|| {
        db.exec("DELETE FROM subtitle_downloads", &[])?;
        db.exec("DELETE FROM subtitle_blobs", &[])
    }))
});

store_method!(uniffi_player_fn_method_mediastore_load_cached_subtitles(cache_key: RustBuffer, language: RustBuffer) -> RustBuffer, |db| {
    let (key, variant) = (lift_string(cache_key)?, lift_string(language)?);
    let rows = s(db.query(
        "SELECT cue_id, start_ms, end_ms, text, translated, is_final FROM cached_cues WHERE key = ? AND variant = ? ORDER BY start_ms, cue_id",
        &[key.as_str().into(), variant.as_str().into()],
    ))?;
    let mut w = Writer::new();
    w.seq(rows.iter(), |w, row| {
        w.u64(row[0].int() as u64);
        w.i64(row[1].int());
        w.i64(row[2].int());
        w.string(&row[3].text());
        w.option(row[4].blob().map(|b| String::from_utf8_lossy(&b).into_owned()), |w, t| w.string(&t));
        w.bool(row[5].int() != 0);
    });
    Ok(w.finish())
});

store_method!(uniffi_player_fn_method_mediastore_save_cached_subtitles(cache_key: RustBuffer, language: RustBuffer, cues: RustBuffer) -> (), |db| {
    let (key, variant) = (lift_string(cache_key)?, lift_string(language)?);
    let cues = lift(cues, |r| r.seq(|r| Ok((r.u64()?, r.i64()?, r.i64()?, r.string()?, r.option(|r| r.string())?, r.bool()?))))?;
    s(db.transaction(|| {
        db.exec("DELETE FROM cached_cues WHERE key = ? AND variant = ?", &[key.as_str().into(), variant.as_str().into()])?;
        for (id, start, end, text, translated, is_final) in &cues {
            db.exec(
                "INSERT OR REPLACE INTO cached_cues(key, variant, cue_id, start_ms, end_ms, text, translated, is_final) VALUES(?,?,?,?,?,?,?,?)",
                &[key.as_str().into(), variant.as_str().into(), (*id as i64).into(), (*start).into(), (*end).into(), text.as_str().into(), translated.as_deref().into(), (*is_final as i64).into()],
            )?;
        }
        Ok(())
    }))
});

fn entries(db: &Db, scope: &str, enabled_only: bool) -> Store<Vec<Vec<Value>>> {
    db.query(
        &format!("SELECT {ENTRY_COLUMNS} FROM glossary WHERE scope = ? AND (? = 0 OR enabled = 1) ORDER BY source, id"),
        &[scope.into(), (enabled_only as i64).into()],
    )
}

store_method!(uniffi_player_fn_method_mediastore_glossary_entries(scope: RustBuffer) -> RustBuffer, |db| {
    let rows = s(entries(&db, &lift_string(scope)?, false))?;
    let mut w = Writer::new();
    w.seq(rows.iter(), |w, row| write_entry(w, row));
    Ok(w.finish())
});

// The fingerprint is a hash of the enabled entries' source and target, in order.
store_method!(uniffi_player_fn_method_mediastore_effective_glossary(scope: RustBuffer) -> RustBuffer, |db| {
    let rows = s(entries(&db, &lift_string(scope)?, true))?;
    let text: String = rows.iter().map(|r| format!("{}\t{}\n", r[2].text(), r[3].text())).collect();
    let mut w = Writer::new();
    w.seq(rows.iter(), |w, row| write_entry(w, row));
    w.string(&movie_hash(text.as_bytes()));
    Ok(w.finish())
});

// An entry needs a scope, and a source and target that are not blank and hold no tab or line
// break. Id 0 adds an entry (or updates the one with the same source); any other id updates it.
store_method!(uniffi_player_fn_method_mediastore_save_glossary_entry(entry: RustBuffer) -> (), |db| {
    let (id, scope, source, target, enabled, updated) = lift(entry, |r| Ok((r.i64()?, r.string()?, r.string()?, r.string()?, r.bool()?, r.i64()?)))?;
    if scope.trim().is_empty() || !valid_term(&source) || !valid_term(&target) {
        return Err(storage("invalid glossary entry".into()));
    }
    let updated = if updated > 0 { updated } else { now_ms() };
    if id == 0 {
        s(upsert_glossary(&db, &scope, &source, &target, enabled, updated))
    } else {
        s(db.exec(
            "UPDATE glossary SET source = ?, target = ?, enabled = ?, updated_ms = ? WHERE id = ? AND scope = ?",
            &[source.as_str().into(), target.as_str().into(), (enabled as i64).into(), updated.into(), id.into(), scope.as_str().into()],
        ))
    }
});

store_method!(uniffi_player_fn_method_mediastore_remove_glossary_entry(scope: RustBuffer, id: i64) -> (), |db| {
    let scope = lift_string(scope)?;
    s(db.exec("DELETE FROM glossary WHERE scope = ? AND id = ?", &[scope.as_str().into(), id.into()]))
});

store_method!(uniffi_player_fn_method_mediastore_import_glossary(scope: RustBuffer, document: RustBuffer, json: i8) -> (), |db| {
    let (scope, document) = (lift_string(scope)?, lift_string(document)?);
    let parsed = parse_glossary(&document, json != 0).ok_or_else(|| storage("invalid glossary document".into()))?;
    let updated = now_ms();
    s(db.transaction(|| {
        for (source, target, enabled) in &parsed {
            upsert_glossary(&db, &scope, source, target, *enabled, updated)?;
        }
        Ok(())
    }))
});

store_method!(uniffi_player_fn_method_mediastore_export_glossary(scope: RustBuffer, json: i8) -> RustBuffer, |db| {
    let scope = lift_string(scope)?;
    let rows = s(entries(&db, &scope, false))?;
    let document = if json != 0 {
        let items: Vec<String> = rows
            .iter()
            .map(|r| format!("{{\"source\":{},\"target\":{},\"enabled\":{}}}", json_string(&r[2].text()), json_string(&r[3].text()), r[4].int() != 0))
            .collect();
        format!("{{\"format\":\"VPGLOSS1\",\"scope\":{},\"entries\":[{}]}}", json_string(&scope), items.join(","))
    } else {
        rows.iter().map(|r| format!("{}\t{}\t{}\n", r[2].text(), r[3].text(), r[4].int())).collect()
    };
    Ok(lower_string(&document))
});
