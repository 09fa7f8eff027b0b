//! One HTTP/1.1 GET, with the source's headers, for `http://host:port/path` sources.

use crate::PlayerError;
use std::io::{ErrorKind, Read, Write};
use std::net::{TcpStream, ToSocketAddrs};
use std::sync::atomic::{AtomicBool, Ordering};
use std::time::{Duration, Instant};

pub enum HttpError {
    /// 403 or 410: the URL has expired and may be refreshed.
    Expired(u16),
    Failed(PlayerError),
}

fn source(text: String) -> HttpError {
    HttpError::Failed(PlayerError::Source(text))
}

pub fn is_http(uri: &str) -> bool {
    uri.starts_with("http://")
}

/// Reads the whole body. A set `cancel` flag ends the read early with an error.
pub fn get(uri: &str, headers: &[(String, String)], cancel: Option<&AtomicBool>) -> Result<Vec<u8>, HttpError> {
    let rest = uri.strip_prefix("http://").ok_or_else(|| source("not an http URI".into()))?;
    let (authority, path) = rest.split_at(rest.find('/').unwrap_or(rest.len()));
    let path = if path.is_empty() { "/" } else { path };
    let address = authority.to_socket_addrs().ok().and_then(|mut a| a.next()).ok_or_else(|| source("unresolved host".into()))?;
    let mut stream = TcpStream::connect_timeout(&address, Duration::from_secs(5)).map_err(|e| source(e.to_string()))?;
    let mut request = format!("GET {path} HTTP/1.1\r\nHost: {authority}\r\nConnection: close\r\n");
    for (name, value) in headers {
        request += &format!("{name}: {value}\r\n");
    }
    stream.write_all((request + "\r\n").as_bytes()).map_err(|e| source(e.to_string()))?;
    stream.set_read_timeout(Some(Duration::from_millis(50))).map_err(|e| source(e.to_string()))?;
    let deadline = Instant::now() + Duration::from_secs(30);
    let mut response = Vec::new();
    let mut buffer = [0u8; 65536];
    loop {
        if cancel.is_some_and(|c| c.load(Ordering::SeqCst)) {
            return Err(HttpError::Failed(PlayerError::Internal("cancelled".into())));
        }
        match stream.read(&mut buffer) {
            Ok(0) => break,
            Ok(n) => response.extend_from_slice(&buffer[..n]),
            Err(e) if matches!(e.kind(), ErrorKind::WouldBlock | ErrorKind::TimedOut) && Instant::now() < deadline => {}
            Err(e) => return Err(source(e.to_string())),
        }
    }
    let head_end = response.windows(4).position(|w| w == b"\r\n\r\n").ok_or_else(|| source("no HTTP response".into()))?;
    let head = String::from_utf8_lossy(&response[..head_end]).to_ascii_lowercase();
    let status: u16 = head.split_whitespace().nth(1).and_then(|s| s.parse().ok()).ok_or_else(|| source("bad HTTP status line".into()))?;
    match status {
        200 => {}
        403 | 410 => return Err(HttpError::Expired(status)),
        _ => return Err(source(format!("HTTP {status}"))),
    }
    let body = &response[head_end + 4..];
    if head.contains("transfer-encoding: chunked") {
        dechunk(body).ok_or_else(|| source("bad chunked body".into()))
    } else {
        Ok(body.to_vec())
    }
}

fn dechunk(mut body: &[u8]) -> Option<Vec<u8>> {
    let mut out = Vec::new();
    loop {
        let line_end = body.windows(2).position(|w| w == b"\r\n")?;
        let size_text = String::from_utf8_lossy(&body[..line_end]);
        let size = usize::from_str_radix(size_text.split(';').next()?.trim(), 16).ok()?;
        body = &body[line_end + 2..];
        if size == 0 {
            return Some(out);
        }
        out.extend_from_slice(body.get(..size)?);
        body = body.get(size + 2..)?;
    }
}
