-- Schema of the events database (events.db beside the audit log) that the Usage Recorder
-- trigger writes: one row per recorded event, the audit log files imported, the import status
-- and the schema version that upgrade_<from>_to_<to>.sql scripts move on.
CREATE TABLE AuditFile (
    AuditFileID INTEGER PRIMARY KEY AUTOINCREMENT,
    FilePath TEXT NOT NULL,
    EventCount INTEGER,
    FromTime DATETIME,
    ToTime DATETIME,
    CreatedTime DATETIME NOT NULL,
    ModifiedTime DATETIME NOT NULL
);

CREATE TABLE EventDatum (
    EventDatumID INTEGER PRIMARY KEY AUTOINCREMENT,
    CreatedTime DATETIME NOT NULL,
    SiteName TEXT,
    RemoteAddress TEXT,
    UserID TEXT,
    UserName TEXT,
    EventType TEXT NOT NULL,
    Success INTEGER NOT NULL,
    Path TEXT,
    OldPath TEXT,
    BytesTransferred INTEGER,
    Protocol TEXT,
    AuditFileID INTEGER REFERENCES AuditFile (AuditFileID)
);

CREATE INDEX IX_EventDatum_CreatedTime ON EventDatum (CreatedTime);

CREATE TABLE Status (
    Variable TEXT NOT NULL,
    Value TEXT
);

CREATE TABLE Version (
    Major INTEGER NOT NULL,
    Middle INTEGER NOT NULL,
    Minor INTEGER NOT NULL
);

INSERT INTO Version (Major, Middle, Minor) VALUES (1, 0, 0);
