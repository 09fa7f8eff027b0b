//! The few calls of the system SQLite (libsqlite3) that the store uses. Values always go in as
//! bound parameters.

use std::ffi::{c_char, c_int, c_void, CStr, CString};

#[link(name = "sqlite3")]
extern "C" {
    fn sqlite3_open_v2(path: *const c_char, db: *mut *mut c_void, flags: c_int, vfs: *const c_char) -> c_int;
    fn sqlite3_close(db: *mut c_void) -> c_int;
    fn sqlite3_errmsg(db: *mut c_void) -> *const c_char;
    fn sqlite3_prepare_v2(db: *mut c_void, sql: *const c_char, len: c_int, stmt: *mut *mut c_void, tail: *mut *const c_char) -> c_int;
    fn sqlite3_bind_null(stmt: *mut c_void, index: c_int) -> c_int;
    fn sqlite3_bind_int64(stmt: *mut c_void, index: c_int, value: i64) -> c_int;
    fn sqlite3_bind_text(stmt: *mut c_void, index: c_int, text: *const c_char, len: c_int, destructor: isize) -> c_int;
    fn sqlite3_bind_blob(stmt: *mut c_void, index: c_int, blob: *const c_void, len: c_int, destructor: isize) -> c_int;
    fn sqlite3_step(stmt: *mut c_void) -> c_int;
    fn sqlite3_column_count(stmt: *mut c_void) -> c_int;
    fn sqlite3_column_type(stmt: *mut c_void, column: c_int) -> c_int;
    fn sqlite3_column_int64(stmt: *mut c_void, column: c_int) -> i64;
    fn sqlite3_column_blob(stmt: *mut c_void, column: c_int) -> *const c_void;
    fn sqlite3_column_bytes(stmt: *mut c_void, column: c_int) -> c_int;
    fn sqlite3_finalize(stmt: *mut c_void) -> c_int;
}

const OPEN_READWRITE_CREATE: c_int = 0x2 | 0x4;
const ROW: c_int = 100;
const DONE: c_int = 101;
const INTEGER: c_int = 1;
const NULL: c_int = 5;
/// SQLITE_TRANSIENT: SQLite copies the bound bytes.
const TRANSIENT: isize = -1;

#[derive(Clone, Debug, PartialEq)]
pub enum Value {
    Null,
    Int(i64),
    Text(String),
    Blob(Vec<u8>),
}

impl Value {
    pub fn int(&self) -> i64 {
        match self {
            Value::Int(v) => *v,
            _ => 0,
        }
    }
    pub fn opt_int(&self) -> Option<i64> {
        match self {
            Value::Int(v) => Some(*v),
            _ => None,
        }
    }
    pub fn text(&self) -> String {
        match self {
            Value::Text(t) => t.clone(),
            Value::Blob(b) => String::from_utf8_lossy(b).into_owned(),
            _ => String::new(),
        }
    }
    pub fn blob(&self) -> Option<Vec<u8>> {
        match self {
            Value::Blob(b) => Some(b.clone()),
            Value::Text(t) => Some(t.clone().into_bytes()),
            _ => None,
        }
    }
}

impl From<i64> for Value {
    fn from(v: i64) -> Self {
        Value::Int(v)
    }
}
impl From<&str> for Value {
    fn from(v: &str) -> Self {
        Value::Text(v.into())
    }
}
impl From<Option<i64>> for Value {
    fn from(v: Option<i64>) -> Self {
        v.map_or(Value::Null, Value::Int)
    }
}
impl From<Option<&str>> for Value {
    fn from(v: Option<&str>) -> Self {
        v.map_or(Value::Null, |t| Value::Text(t.into()))
    }
}
impl From<Option<Vec<u8>>> for Value {
    fn from(v: Option<Vec<u8>>) -> Self {
        v.map_or(Value::Null, Value::Blob)
    }
}

pub struct Db(*mut c_void);

unsafe impl Send for Db {}

impl Db {
    pub fn open(path: &str) -> Result<Db, String> {
        let c_path = CString::new(path).map_err(|e| e.to_string())?;
        let mut db = std::ptr::null_mut();
        let rc = unsafe { sqlite3_open_v2(c_path.as_ptr(), &mut db, OPEN_READWRITE_CREATE, std::ptr::null()) };
        let db = Db(db);
        if rc != 0 {
            return Err(db.error());
        }
        Ok(db)
    }

    fn error(&self) -> String {
        if self.0.is_null() {
            return "out of memory".into();
        }
        unsafe { CStr::from_ptr(sqlite3_errmsg(self.0)) }.to_string_lossy().into_owned()
    }

    /// Runs one statement with its parameters and returns every row.
    pub fn query(&self, sql: &str, params: &[Value]) -> Result<Vec<Vec<Value>>, String> {
        let c_sql = CString::new(sql).map_err(|e| e.to_string())?;
        let mut stmt = std::ptr::null_mut();
        if unsafe { sqlite3_prepare_v2(self.0, c_sql.as_ptr(), -1, &mut stmt, std::ptr::null_mut()) } != 0 {
            return Err(self.error());
        }
        let result = self.run(stmt, params);
        unsafe { sqlite3_finalize(stmt) };
        result
    }

    fn run(&self, stmt: *mut c_void, params: &[Value]) -> Result<Vec<Vec<Value>>, String> {
        for (i, value) in params.iter().enumerate() {
            let index = i as c_int + 1;
            let rc = unsafe {
                match value {
                    Value::Null => sqlite3_bind_null(stmt, index),
                    Value::Int(v) => sqlite3_bind_int64(stmt, index, *v),
                    Value::Text(t) => sqlite3_bind_text(stmt, index, t.as_ptr() as *const c_char, t.len() as c_int, TRANSIENT),
                    Value::Blob(b) => sqlite3_bind_blob(stmt, index, b.as_ptr() as *const c_void, b.len() as c_int, TRANSIENT),
                }
            };
            if rc != 0 {
                return Err(self.error());
            }
        }
        let mut rows = Vec::new();
        loop {
            match unsafe { sqlite3_step(stmt) } {
                ROW => rows.push(
                    (0..unsafe { sqlite3_column_count(stmt) })
                        .map(|c| unsafe {
                            match sqlite3_column_type(stmt, c) {
                                NULL => Value::Null,
                                INTEGER => Value::Int(sqlite3_column_int64(stmt, c)),
                                _ => {
                                    let data = sqlite3_column_blob(stmt, c) as *const u8;
                                    let len = sqlite3_column_bytes(stmt, c) as usize;
                                    Value::Blob(if data.is_null() { Vec::new() } else { std::slice::from_raw_parts(data, len).to_vec() })
                                }
                            }
                        })
                        .collect(),
                ),
                DONE => return Ok(rows),
                _ => return Err(self.error()),
            }
        }
    }

    pub fn exec(&self, sql: &str, params: &[Value]) -> Result<(), String> {
        self.query(sql, params).map(drop)
    }

    /// Runs `body` in one transaction: all of it is kept, or none of it.
    pub fn transaction<T>(&self, body: impl FnOnce() -> Result<T, String>) -> Result<T, String> {
        self.exec("BEGIN IMMEDIATE", &[])?;
        match body() {
            Ok(value) => {
                self.exec("COMMIT", &[])?;
                Ok(value)
            }
            Err(error) => {
                let _ = self.exec("ROLLBACK", &[]);
                Err(error)
            }
        }
    }
}

impl Drop for Db {
    fn drop(&mut self) {
        unsafe { sqlite3_close(self.0) };
    }
}
