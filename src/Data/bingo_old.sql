-- The older version's save (ORMAccessOld), created in a new data folder.
CREATE TABLE tbl_data_int (id INTEGER PRIMARY KEY, data INTEGER NOT NULL DEFAULT 0);
CREATE TABLE tbl_data_str (id INTEGER PRIMARY KEY, data TEXT);
CREATE TABLE tbl_stage (mode INTEGER NOT NULL, stage_no INTEGER NOT NULL, star INTEGER NOT NULL DEFAULT 0, PRIMARY KEY (mode, stage_no));
CREATE TABLE tbl_score (id INTEGER PRIMARY KEY AUTOINCREMENT, score INTEGER NOT NULL);
