//! Stand-in for the native core `player_sdk` (uniffi contract 29), which is not in the repository.
//! It is not the real decoder and renderer: it reads WAV, YUV4MPEG2 and SRT files itself, plays them
//! on a clock thread and draws nothing, so that VPlayer.Core can run and be tested against real
//! files. It exports only what the bindings in VPlayer.Core/src/uniffi/player reach.

use std::ffi::c_void;
use std::panic::{catch_unwind, AssertUnwindSafe};
use std::sync::atomic::{AtomicPtr, Ordering};
use std::sync::Arc;

mod http;
mod jobs;
mod media;
mod player;
mod sqlite;
mod store;

// ---------------------------------------------------------------------------------------------
// Buffers and call status

#[repr(C)]
#[derive(Clone, Copy)]
pub struct RustBuffer {
    capacity: u64,
    len: u64,
    data: *mut u8,
}

impl RustBuffer {
    pub fn from_vec(bytes: Vec<u8>) -> RustBuffer {
        let mut bytes = std::mem::ManuallyDrop::new(bytes);
        RustBuffer { capacity: bytes.capacity() as u64, len: bytes.len() as u64, data: bytes.as_mut_ptr() }
    }

    /// Takes the buffer over; the caller must not use it again.
    pub fn into_vec(self) -> Vec<u8> {
        if self.data.is_null() {
            return Vec::new();
        }
        unsafe { Vec::from_raw_parts(self.data, self.len as usize, self.capacity as usize) }
    }
}

#[repr(C)]
pub struct RustCallStatus {
    code: i8,
    error_buf: RustBuffer,
}

impl Default for RustCallStatus {
    fn default() -> Self {
        RustCallStatus { code: 0, error_buf: RustBuffer::from_vec(Vec::new()) }
    }
}

#[repr(C)]
pub struct ForeignBytes {
    len: i32,
    data: *const u8,
}

#[no_mangle]
pub extern "C" fn ffi_player_uniffi_contract_version() -> u32 {
    29
}

#[no_mangle]
pub extern "C" fn ffi_player_rustbuffer_alloc(size: u64, status: &mut RustCallStatus) -> RustBuffer {
    call(status, || Ok(RustBuffer::from_vec(vec![0; size as usize])))
}

#[no_mangle]
pub extern "C" fn ffi_player_rustbuffer_from_bytes(bytes: ForeignBytes, status: &mut RustCallStatus) -> RustBuffer {
    call(status, || {
        let slice = if bytes.data.is_null() { &[][..] } else { unsafe { std::slice::from_raw_parts(bytes.data, bytes.len as usize) } };
        Ok(RustBuffer::from_vec(slice.to_vec()))
    })
}

#[no_mangle]
pub extern "C" fn ffi_player_rustbuffer_free(buf: RustBuffer, status: &mut RustCallStatus) {
    call(status, || Ok(drop(buf.into_vec())))
}

#[no_mangle]
pub extern "C" fn ffi_player_rustbuffer_reserve(buf: RustBuffer, additional: u64, status: &mut RustCallStatus) -> RustBuffer {
    call(status, || {
        let mut bytes = buf.into_vec();
        bytes.reserve(additional as usize);
        Ok(RustBuffer::from_vec(bytes))
    })
}

macro_rules! checksums {
    ($($name:ident = $value:expr,)*) => {
        $(#[no_mangle] pub extern "C" fn $name() -> u16 { $value })*
    };
}
include!("checksums.rs");

// ---------------------------------------------------------------------------------------------
// Errors

/// PlayerError on the wire: a 1-based variant tag and one string.
#[derive(Debug, Clone)]
pub enum PlayerError {
    Source(String),
    Format(String),
    Decoder(String),
    Render(String),
    Audio(String),
    Internal(String),
}

/// An error lowered into a status: the declared error's bytes, or a message for a panic.
pub enum CallError {
    Declared(Vec<u8>),
    Unexpected(String),
}

impl PlayerError {
    /// The message, and the error as the bindings read it.
    pub fn write(&self, w: &mut Writer) -> &str {
        let (tag, text) = match self {
            PlayerError::Source(t) => (1, t),
            PlayerError::Format(t) => (2, t),
            PlayerError::Decoder(t) => (3, t),
            PlayerError::Render(t) => (4, t),
            PlayerError::Audio(t) => (5, t),
            PlayerError::Internal(t) => (6, t),
        };
        w.i32(tag);
        w.string(text);
        text
    }
}

impl From<PlayerError> for CallError {
    fn from(error: PlayerError) -> Self {
        let mut w = Writer::new();
        error.write(&mut w);
        CallError::Declared(w.0)
    }
}

/// Runs one exported call: code 0 and the value, code 1 and the declared error, or code 2 and the
/// message of a panic.
pub fn call<T: Default>(status: &mut RustCallStatus, body: impl FnOnce() -> Result<T, CallError>) -> T {
    match catch_unwind(AssertUnwindSafe(body)) {
        Ok(Ok(value)) => value,
        Ok(Err(CallError::Declared(bytes))) => {
            status.code = 1;
            status.error_buf = RustBuffer::from_vec(bytes);
            T::default()
        }
        Ok(Err(CallError::Unexpected(text))) => {
            status.code = 2;
            status.error_buf = RustBuffer::from_vec(text.into_bytes());
            T::default()
        }
        Err(panic) => {
            let text = panic.downcast_ref::<&str>().map(|s| s.to_string()).or_else(|| panic.downcast_ref::<String>().cloned());
            status.code = 2;
            status.error_buf = RustBuffer::from_vec(text.unwrap_or_else(|| "panic".into()).into_bytes());
            T::default()
        }
    }
}

impl Default for RustBuffer {
    fn default() -> Self {
        RustBuffer::from_vec(Vec::new())
    }
}

// ---------------------------------------------------------------------------------------------
// Serialized form: big-endian, no padding; strings and bytes with an i32 length, options with a
// presence byte, sequences with an i32 count, enums as index + 1.

pub struct Reader<'a> {
    data: &'a [u8],
    pos: usize,
}

pub type Wire<T> = Result<T, CallError>;

impl<'a> Reader<'a> {
    pub fn new(data: &'a [u8]) -> Self {
        Reader { data, pos: 0 }
    }

    fn take(&mut self, n: usize) -> Wire<&'a [u8]> {
        if self.pos + n > self.data.len() {
            return Err(CallError::Unexpected("buffer too short".into()));
        }
        self.pos += n;
        Ok(&self.data[self.pos - n..self.pos])
    }

    fn array<const N: usize>(&mut self) -> Wire<[u8; N]> {
        Ok(self.take(N)?.try_into().unwrap())
    }

    pub fn position(&self) -> usize {
        self.pos
    }
    pub fn consumed_since(&self, start: usize) -> &'a [u8] {
        &self.data[start..self.pos]
    }
    pub fn remaining(&self) -> usize {
        self.data.len() - self.pos
    }
    pub fn take_bytes(&mut self, n: usize) -> Wire<&'a [u8]> {
        self.take(n)
    }
    pub fn u8(&mut self) -> Wire<u8> {
        Ok(self.take(1)?[0])
    }
    pub fn bool(&mut self) -> Wire<bool> {
        Ok(self.u8()? != 0)
    }
    pub fn i32(&mut self) -> Wire<i32> {
        Ok(i32::from_be_bytes(self.array()?))
    }
    pub fn u32(&mut self) -> Wire<u32> {
        Ok(u32::from_be_bytes(self.array()?))
    }
    pub fn i64(&mut self) -> Wire<i64> {
        Ok(i64::from_be_bytes(self.array()?))
    }
    pub fn u64(&mut self) -> Wire<u64> {
        Ok(u64::from_be_bytes(self.array()?))
    }
    pub fn f32(&mut self) -> Wire<f32> {
        Ok(f32::from_be_bytes(self.array()?))
    }
    pub fn f64(&mut self) -> Wire<f64> {
        Ok(f64::from_be_bytes(self.array()?))
    }
    pub fn bytes(&mut self) -> Wire<Vec<u8>> {
        let n = self.i32()? as usize;
        Ok(self.take(n)?.to_vec())
    }
    pub fn string(&mut self) -> Wire<String> {
        String::from_utf8(self.bytes()?).map_err(|_| CallError::Unexpected("invalid UTF-8".into()))
    }
    /// Enums go as index + 1; this gives the index.
    pub fn variant(&mut self) -> Wire<usize> {
        Ok((self.i32()? - 1).max(0) as usize)
    }
    pub fn option<T>(&mut self, read: impl FnOnce(&mut Self) -> Wire<T>) -> Wire<Option<T>> {
        Ok(if self.u8()? == 0 { None } else { Some(read(self)?) })
    }
    pub fn seq<T>(&mut self, mut read: impl FnMut(&mut Self) -> Wire<T>) -> Wire<Vec<T>> {
        let n = self.i32()?.max(0);
        (0..n).map(|_| read(self)).collect()
    }
}

#[derive(Default)]
pub struct Writer(pub Vec<u8>);

impl Writer {
    pub fn new() -> Self {
        Writer(Vec::new())
    }
    pub fn u8(&mut self, v: u8) {
        self.0.push(v)
    }
    pub fn bool(&mut self, v: bool) {
        self.0.push(v as u8)
    }
    pub fn u16(&mut self, v: u16) {
        self.0.extend(v.to_be_bytes())
    }
    pub fn i32(&mut self, v: i32) {
        self.0.extend(v.to_be_bytes())
    }
    pub fn u32(&mut self, v: u32) {
        self.0.extend(v.to_be_bytes())
    }
    pub fn i64(&mut self, v: i64) {
        self.0.extend(v.to_be_bytes())
    }
    pub fn u64(&mut self, v: u64) {
        self.0.extend(v.to_be_bytes())
    }
    pub fn f32(&mut self, v: f32) {
        self.0.extend(v.to_be_bytes())
    }
    pub fn f64(&mut self, v: f64) {
        self.0.extend(v.to_be_bytes())
    }
    pub fn bytes(&mut self, v: &[u8]) {
        self.i32(v.len() as i32);
        self.0.extend(v)
    }
    pub fn string(&mut self, v: &str) {
        self.bytes(v.as_bytes())
    }
    pub fn variant(&mut self, index: usize) {
        self.i32(index as i32 + 1)
    }
    pub fn option<T>(&mut self, v: Option<T>, write: impl FnOnce(&mut Self, T)) {
        match v {
            None => self.u8(0),
            Some(v) => {
                self.u8(1);
                write(self, v)
            }
        }
    }
    pub fn seq<T>(&mut self, items: impl ExactSizeIterator<Item = T>, mut write: impl FnMut(&mut Self, T)) {
        self.i32(items.len() as i32);
        for item in items {
            write(self, item)
        }
    }
    pub fn finish(self) -> RustBuffer {
        RustBuffer::from_vec(self.0)
    }
}

/// A top-level string argument: bare UTF-8, taken over and freed here.
pub fn lift_string(buf: RustBuffer) -> Wire<String> {
    String::from_utf8(buf.into_vec()).map_err(|_| CallError::Unexpected("invalid UTF-8".into()))
}

pub fn lower_string(text: &str) -> RustBuffer {
    RustBuffer::from_vec(text.as_bytes().to_vec())
}

/// Any other top-level buffer argument: its serialized form, taken over and freed here.
pub fn lift<T>(buf: RustBuffer, read: impl FnOnce(&mut Reader) -> Wire<T>) -> Wire<T> {
    let bytes = buf.into_vec();
    read(&mut Reader::new(&bytes))
}

// ---------------------------------------------------------------------------------------------
// Objects: an Arc pointer. Each method gets its own clone and consumes it.

pub fn object<T>(ptr: *const c_void) -> Arc<T> {
    unsafe { Arc::from_raw(ptr as *const T) }
}

pub fn new_object<T>(value: T) -> *const c_void {
    Arc::into_raw(Arc::new(value)) as *const c_void
}

macro_rules! object_lifetime {
    ($t:ty, $clone:ident, $free:ident) => {
        #[no_mangle]
        pub extern "C" fn $clone(ptr: *const std::ffi::c_void, _status: &mut crate::RustCallStatus) -> *const std::ffi::c_void {
            unsafe { std::sync::Arc::increment_strong_count(ptr as *const $t) };
            ptr
        }
        #[no_mangle]
        pub extern "C" fn $free(ptr: *const std::ffi::c_void, _status: &mut crate::RustCallStatus) {
            drop(crate::object::<$t>(ptr));
        }
    };
}
pub(crate) use object_lifetime;

// ---------------------------------------------------------------------------------------------
// Callback interfaces: the vtables the bindings register once, called with the handle they passed.

#[repr(C)]
pub struct PlayerListenerVTable {
    on_event: extern "C" fn(u64, RustBuffer, *mut c_void, &mut RustCallStatus),
    on_position: extern "C" fn(u64, i64, *mut c_void, &mut RustCallStatus),
    free: extern "C" fn(u64),
}

#[repr(C)]
pub struct UrlRefreshProviderVTable {
    refresh_url: extern "C" fn(u64, RustBuffer, RustBuffer, RustBuffer, &mut RustBuffer, &mut RustCallStatus),
    free: extern "C" fn(u64),
}

#[repr(C)]
pub struct CustomDataSourceVTable {
    slots: [*const c_void; 5],
}

static LISTENER: AtomicPtr<PlayerListenerVTable> = AtomicPtr::new(std::ptr::null_mut());
static REFRESH: AtomicPtr<UrlRefreshProviderVTable> = AtomicPtr::new(std::ptr::null_mut());
static DATA_SOURCE: AtomicPtr<CustomDataSourceVTable> = AtomicPtr::new(std::ptr::null_mut());

#[no_mangle]
pub extern "C" fn uniffi_player_fn_init_callback_vtable_playerlistener(vtable: *const PlayerListenerVTable) {
    LISTENER.store(vtable as *mut _, Ordering::SeqCst);
}

#[no_mangle]
pub extern "C" fn uniffi_player_fn_init_callback_vtable_urlrefreshprovider(vtable: *const UrlRefreshProviderVTable) {
    REFRESH.store(vtable as *mut _, Ordering::SeqCst);
}

#[no_mangle]
pub extern "C" fn uniffi_player_fn_init_callback_vtable_customdatasource(vtable: *const CustomDataSourceVTable) {
    DATA_SOURCE.store(vtable as *mut _, Ordering::SeqCst);
}

/// A foreign listener, released through the vtable's free slot when dropped.
pub struct Listener(pub u64);

impl Listener {
    fn vtable() -> &'static PlayerListenerVTable {
        unsafe { &*LISTENER.load(Ordering::SeqCst) }
    }

    pub fn event(&self, event: Vec<u8>) {
        let mut status = RustCallStatus::default();
        (Self::vtable().on_event)(self.0, RustBuffer::from_vec(event), std::ptr::null_mut(), &mut status);
        drop(status.error_buf.into_vec());
    }

    pub fn position(&self, position_ms: i64) {
        let mut status = RustCallStatus::default();
        (Self::vtable().on_position)(self.0, position_ms, std::ptr::null_mut(), &mut status);
        drop(status.error_buf.into_vec());
    }
}

impl Drop for Listener {
    fn drop(&mut self) {
        (Self::vtable().free)(self.0)
    }
}

/// A foreign URL refresh provider, released through the vtable's free slot when dropped.
pub struct RefreshProvider(pub u64);

impl RefreshProvider {
    /// Ok(None) when the provider has no new source; Err when it failed.
    pub fn refresh(&self, cache_key: &str, expired_uri: &str, reason: &str) -> Result<Option<Vec<u8>>, String> {
        let vtable = unsafe { &*REFRESH.load(Ordering::SeqCst) };
        let mut status = RustCallStatus::default();
        let mut out = RustBuffer::default();
        (vtable.refresh_url)(self.0, lower_string(cache_key), lower_string(expired_uri), lower_string(reason), &mut out, &mut status);
        if status.code != 0 {
            let message = String::from_utf8_lossy(&status.error_buf.into_vec()).into_owned();
            return Err(message);
        }
        drop(status.error_buf.into_vec());
        let bytes = out.into_vec();
        Ok(if bytes.first().copied().unwrap_or(0) == 0 { None } else { Some(bytes[1..].to_vec()) })
    }
}

impl Drop for RefreshProvider {
    fn drop(&mut self) {
        let vtable = unsafe { &*REFRESH.load(Ordering::SeqCst) };
        (vtable.free)(self.0)
    }
}

// ---------------------------------------------------------------------------------------------
// Free functions

#[no_mangle]
pub extern "C" fn uniffi_player_fn_func_core_versions(status: &mut RustCallStatus) -> RustBuffer {
    call(status, || {
        let mut w = Writer::new();
        w.string("none");
        w.string("none");
        w.string(env!("CARGO_PKG_VERSION"));
        Ok(w.finish())
    })
}
