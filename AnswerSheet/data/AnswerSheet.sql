-- AnswerSheet database (stands in for data/AnswerSheet.mdb): the OleDb replacement in
-- stubs/OleDb/OleDb.cs runs this script to create data/AnswerSheet.mdb when that file is missing.
CREATE TABLE T_AnswerCard (answercard_id INTEGER PRIMARY KEY, answercard_name TEXT NOT NULL);
CREATE TABLE T_Exam (exam_id INTEGER PRIMARY KEY AUTOINCREMENT, exam_name TEXT NOT NULL DEFAULT '',
  answercard_id INTEGER NOT NULL, isAB BOOLEAN NOT NULL DEFAULT 0, save_path TEXT NOT NULL DEFAULT '');
CREATE TABLE T_Student (student_no VARCHAR(10) COLLATE NOCASE NOT NULL PRIMARY KEY,
  student_name VARCHAR(20), append_score REAL DEFAULT 0) WITHOUT ROWID;
CREATE TABLE T_Key (exam_id INTEGER NOT NULL, answersheet_type VARCHAR(1) COLLATE NOCASE NOT NULL,
  question_no SMALLINT NOT NULL, question_type SMALLINT NOT NULL DEFAULT 0, question_key VARCHAR(10),
  question_score REAL DEFAULT 0, PRIMARY KEY (exam_id, answersheet_type, question_no)) WITHOUT ROWID;
CREATE TABLE T_ScoreBook (answersheet_id INTEGER PRIMARY KEY AUTOINCREMENT, exam_id INTEGER NOT NULL,
  answersheet_type VARCHAR(1) COLLATE NOCASE, student_no VARCHAR(10) COLLATE NOCASE,
  score REAL, append_score REAL, total_score REAL);
CREATE TABLE T_AnswerSheet (answersheet_id INTEGER NOT NULL, question_no SMALLINT NOT NULL, "key" VARCHAR(10),
  isright BOOLEAN, score REAL, PRIMARY KEY (answersheet_id, question_no)) WITHOUT ROWID;
INSERT INTO T_AnswerCard VALUES (1, 'Standard');
