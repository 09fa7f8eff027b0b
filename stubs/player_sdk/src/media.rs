//! The two plain formats the stand-in reads itself: WAV (PCM 16-bit or float 32-bit, with cue
//! points as chapters) and YUV4MPEG2 4:2:0; and SRT subtitles.

use crate::PlayerError;

pub struct Audio {
    pub sample_rate: u32,
    pub channels: u16,
    pub float: bool,
    /// Byte range of the sample data in the file.
    pub start: usize,
    pub end: usize,
}

pub struct Video {
    pub width: u32,
    pub height: u32,
    pub fps_num: u32,
    pub fps_den: u32,
    /// Start of each frame's Y plane in the file.
    pub frames: Vec<usize>,
}

pub struct Chapter {
    pub id: i64,
    pub title: String,
    pub start_ms: i64,
    pub end_ms: i64,
}

pub struct Media {
    pub data: Vec<u8>,
    pub duration_ms: i64,
    pub audio: Option<Audio>,
    pub video: Option<Video>,
    pub chapters: Vec<Chapter>,
}

pub struct Cue {
    pub start_ms: i64,
    pub end_ms: i64,
    pub text: String,
}

fn format(text: &str) -> PlayerError {
    PlayerError::Format(text.into())
}

fn le16(d: &[u8], at: usize) -> u16 {
    u16::from_le_bytes([d[at], d[at + 1]])
}

fn le32(d: &[u8], at: usize) -> u32 {
    u32::from_le_bytes([d[at], d[at + 1], d[at + 2], d[at + 3]])
}

pub fn probe(data: Vec<u8>) -> Result<Media, PlayerError> {
    if data.len() >= 12 && &data[0..4] == b"RIFF" && &data[8..12] == b"WAVE" {
        wav(data)
    } else if data.starts_with(b"YUV4MPEG2 ") {
        y4m(data)
    } else {
        Err(format("not a WAV or YUV4MPEG2 file"))
    }
}

fn wav(data: Vec<u8>) -> Result<Media, PlayerError> {
    let mut fmt = None;
    let mut samples = None;
    let mut cues: Vec<(u32, u32)> = Vec::new();
    let mut labels: Vec<(u32, String)> = Vec::new();
    let mut at = 12;
    while at + 8 <= data.len() {
        let id = &data[at..at + 4];
        let size = le32(&data, at + 4) as usize;
        let body = at + 8;
        let end = (body + size).min(data.len());
        match id {
            b"fmt " if size >= 16 => fmt = Some((le16(&data, body), le16(&data, body + 2), le32(&data, body + 4), le16(&data, body + 12), le16(&data, body + 14))),
            b"data" => samples = Some((body, end)),
            b"cue " if size >= 4 => {
                let count = le32(&data, body) as usize;
                for i in 0..count {
                    let cue = body + 4 + i * 24;
                    if cue + 24 <= end {
                        cues.push((le32(&data, cue), le32(&data, cue + 20)));
                    }
                }
            }
            b"LIST" if size >= 4 && &data[body..body + 4] == b"adtl" => {
                let mut sub = body + 4;
                while sub + 12 <= end {
                    let sub_size = le32(&data, sub + 4) as usize;
                    if &data[sub..sub + 4] == b"labl" {
                        let text = &data[sub + 12..(sub + 8 + sub_size).min(end)];
                        let text = text.split(|b| *b == 0).next().unwrap_or(&[]);
                        labels.push((le32(&data, sub + 8), String::from_utf8_lossy(text).into_owned()));
                    }
                    sub += 8 + sub_size + sub_size % 2;
                }
            }
            _ => {}
        }
        at = body + size + size % 2;
    }
    let (tag, channels, sample_rate, block_align, bits) = fmt.ok_or_else(|| format("WAV without fmt chunk"))?;
    let float = match (tag, bits) {
        (1, 16) => false,
        (3, 32) => true,
        _ => return Err(format("only 16-bit PCM or 32-bit float WAV")),
    };
    let (start, end) = samples.ok_or_else(|| format("WAV without data chunk"))?;
    if channels == 0 || sample_rate == 0 || block_align != channels * bits / 8 {
        return Err(format("inconsistent WAV format"));
    }
    let frames = (end - start) as i64 / block_align as i64;
    let duration_ms = frames * 1000 / sample_rate as i64;
    cues.sort_by_key(|c| c.1);
    let mut chapters: Vec<Chapter> = cues
        .iter()
        .enumerate()
        .map(|(i, (id, offset))| Chapter {
            id: *id as i64,
            title: labels.iter().find(|l| l.0 == *id).map(|l| l.1.clone()).unwrap_or_else(|| format!("Chapter {}", i + 1)),
            start_ms: *offset as i64 * 1000 / sample_rate as i64,
            end_ms: duration_ms,
        })
        .collect();
    for i in 1..chapters.len() {
        chapters[i - 1].end_ms = chapters[i].start_ms;
    }
    Ok(Media { data, duration_ms, audio: Some(Audio { sample_rate, channels, float, start, end }), video: None, chapters })
}

fn y4m(data: Vec<u8>) -> Result<Media, PlayerError> {
    let header_end = data.iter().position(|b| *b == b'\n').ok_or_else(|| format("Y4M header without end"))?;
    let header = String::from_utf8_lossy(&data[10..header_end]).into_owned();
    let (mut width, mut height, mut fps) = (0u32, 0u32, (25u32, 1u32));
    for token in header.split_whitespace() {
        let (key, value) = token.split_at(1);
        match key {
            "W" => width = value.parse().unwrap_or(0),
            "H" => height = value.parse().unwrap_or(0),
            "F" => {
                let mut parts = value.split(':').map(|p| p.parse::<u32>().unwrap_or(0));
                fps = (parts.next().unwrap_or(0), parts.next().unwrap_or(0));
            }
            "C" if !value.starts_with("420") => return Err(format("only 4:2:0 Y4M")),
            _ => {}
        }
    }
    if width == 0 || height == 0 || fps.0 == 0 || fps.1 == 0 {
        return Err(format("Y4M header without size or frame rate"));
    }
    let frame_size = (width * height + 2 * width.div_ceil(2) * height.div_ceil(2)) as usize;
    let mut frames = Vec::new();
    let mut at = header_end + 1;
    while at < data.len() {
        if !data[at..].starts_with(b"FRAME") {
            return Err(format("Y4M frame marker missing"));
        }
        let line_end = at + data[at..].iter().position(|b| *b == b'\n').ok_or_else(|| format("Y4M frame header without end"))?;
        if line_end + 1 + frame_size > data.len() {
            return Err(format("Y4M frame cut short"));
        }
        frames.push(line_end + 1);
        at = line_end + 1 + frame_size;
    }
    let duration_ms = frames.len() as i64 * 1000 * fps.1 as i64 / fps.0 as i64;
    Ok(Media { data, duration_ms, audio: None, video: Some(Video { width, height, fps_num: fps.0, fps_den: fps.1, frames }), chapters: Vec::new() })
}

fn srt_time(text: &str) -> Option<i64> {
    let (clock, millis) = text.trim().split_once([',', '.'])?;
    let mut parts = clock.split(':').map(|p| p.trim().parse::<i64>().ok());
    let (h, m, s) = (parts.next()??, parts.next()??, parts.next()??);
    Some(((h * 60 + m) * 60 + s) * 1000 + millis.trim().parse::<i64>().ok()?)
}

/// SRT blocks are separated by blank lines: an index, a "start --> end" line and the text.
pub fn srt(bytes: &[u8]) -> Result<Vec<Cue>, PlayerError> {
    let text = String::from_utf8_lossy(bytes).replace("\r\n", "\n");
    let text = text.trim_start_matches('\u{feff}');
    let mut cues = Vec::new();
    for block in text.split("\n\n").map(str::trim).filter(|b| !b.is_empty()) {
        let mut lines = block.lines();
        let mut timing = lines.next().unwrap_or("");
        if !timing.contains("-->") {
            timing = lines.next().unwrap_or("");
        }
        let (start, end) = timing.split_once("-->").ok_or_else(|| format("SRT block without timing"))?;
        let (start, end) = (srt_time(start).ok_or_else(|| format("bad SRT time"))?, srt_time(end).ok_or_else(|| format("bad SRT time"))?);
        cues.push(Cue { start_ms: start, end_ms: end, text: lines.collect::<Vec<_>>().join("\n") });
    }
    if cues.is_empty() {
        return Err(format("SRT without cues"));
    }
    Ok(cues)
}

impl Media {
    /// The frame shown at `at_ms`, as RGB scaled to at most `max_width` (0 keeps the width), as PNG.
    pub fn png_frame(&self, at_ms: i64, max_width: u32) -> Result<(u32, u32, Vec<u8>), PlayerError> {
        let v = self.video.as_ref().ok_or_else(|| PlayerError::Decoder("no video stream".into()))?;
        let index = (at_ms.max(0) * v.fps_num as i64 / (1000 * v.fps_den as i64)).min(v.frames.len() as i64 - 1).max(0) as usize;
        let y_plane = &self.data[v.frames[index]..];
        let (cw, ch) = (v.width.div_ceil(2) as usize, v.height.div_ceil(2) as usize);
        let (u_plane, v_plane) = (&y_plane[(v.width * v.height) as usize..], &y_plane[(v.width * v.height) as usize + cw * ch..]);
        let width = if max_width == 0 { v.width } else { max_width.min(v.width) };
        let height = ((v.height as u64 * width as u64 / v.width as u64) as u32).max(1);
        let mut rows = Vec::with_capacity(((width * 3 + 1) * height) as usize);
        for row in 0..height {
            rows.push(0);
            let sy = (row as u64 * v.height as u64 / height as u64) as usize;
            for col in 0..width {
                let sx = (col as u64 * v.width as u64 / width as u64) as usize;
                let y = y_plane[sy * v.width as usize + sx] as f32;
                let (u, w) = (u_plane[sy / 2 * cw + sx / 2] as f32 - 128.0, v_plane[sy / 2 * cw + sx / 2] as f32 - 128.0);
                // Full-range BT.601, as the 420jpeg colour space implies.
                for c in [y + 1.402 * w, y - 0.344136 * u - 0.714136 * w, y + 1.772 * u] {
                    rows.push(c.round().clamp(0.0, 255.0) as u8);
                }
            }
        }
        Ok((width, height, png(width, height, &rows)))
    }

    /// Interleaved float samples of [start, start + duration), clamped to the media.
    pub fn audio_window(&self, start_ms: i64, duration_ms: i64) -> Result<(i64, i64, u32, u16, Vec<f32>), PlayerError> {
        let a = self.audio.as_ref().ok_or_else(|| PlayerError::Audio("no audio stream".into()))?;
        let start = start_ms.clamp(0, self.duration_ms);
        let end = (start + duration_ms.max(0)).min(self.duration_ms);
        let frame_bytes = a.channels as usize * if a.float { 4 } else { 2 };
        let at = |ms: i64| a.start + (ms * a.sample_rate as i64 / 1000) as usize * frame_bytes;
        let bytes = &self.data[at(start)..at(end).min(a.end)];
        let samples = if a.float {
            bytes.chunks_exact(4).map(|b| f32::from_le_bytes([b[0], b[1], b[2], b[3]])).collect()
        } else {
            bytes.chunks_exact(2).map(|b| i16::from_le_bytes([b[0], b[1]]) as f32 / 32768.0).collect()
        };
        Ok((start, end, a.sample_rate, a.channels, samples))
    }
}

fn crc32(bytes: &[u8]) -> u32 {
    let mut crc = !0u32;
    for b in bytes {
        crc ^= *b as u32;
        for _ in 0..8 {
            crc = if crc & 1 != 0 { (crc >> 1) ^ 0xEDB8_8320 } else { crc >> 1 };
        }
    }
    !crc
}

/// An 8-bit RGB PNG whose zlib stream holds stored (uncompressed) deflate blocks.
fn png(width: u32, height: u32, rows: &[u8]) -> Vec<u8> {
    let mut out = b"\x89PNG\r\n\x1a\n".to_vec();
    let mut chunk = |kind: &[u8], body: &[u8]| {
        out.extend((body.len() as u32).to_be_bytes());
        let start = out.len();
        out.extend(kind);
        out.extend(body);
        let crc = crc32(&out[start..]);
        out.extend(crc.to_be_bytes());
    };
    chunk(b"IHDR", &[&width.to_be_bytes()[..], &height.to_be_bytes(), &[8, 2, 0, 0, 0]].concat());
    let mut zlib = vec![0x78, 0x01];
    let blocks: Vec<_> = rows.chunks(65535).collect();
    for (i, block) in blocks.iter().enumerate() {
        zlib.push((i + 1 == blocks.len()) as u8);
        zlib.extend((block.len() as u16).to_le_bytes());
        zlib.extend((!(block.len() as u16)).to_le_bytes());
        zlib.extend(*block);
    }
    let (mut a, mut b) = (1u32, 0u32);
    for byte in rows {
        a = (a + *byte as u32) % 65521;
        b = (b + a) % 65521;
    }
    zlib.extend(((b << 16) | a).to_be_bytes());
    chunk(b"IDAT", &zlib);
    chunk(b"IEND", &[]);
    out
}

/// FNV-1a over the whole file, as 16 hex digits.
pub fn movie_hash(bytes: &[u8]) -> String {
    let hash = bytes.iter().fold(0xcbf2_9ce4_8422_2325u64, |h, b| (h ^ *b as u64).wrapping_mul(0x100_0000_01b3));
    format!("{hash:016x}")
}
