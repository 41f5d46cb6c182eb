-- Tables of the program's database (SQLite), created by OleDbStore.Connect when missing.

-- One row per mail: written by the mailing window for each recipient, read by the archive window.
-- Error is empty for a mail that went out, else the reason it was refused.
CREATE TABLE IF NOT EXISTS MailLog (SentDate TEXT, Email TEXT, Subject TEXT, Sender TEXT, Server TEXT, Status TEXT, Error TEXT);

-- Addresses not to be mailed, shown by the archive window in black-list mode.
CREATE TABLE IF NOT EXISTS BlackList (Email TEXT, AddedDate TEXT, Subject TEXT, Reason TEXT);
