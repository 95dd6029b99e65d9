using System;
using System.Data;

namespace AnswerSheet
{
    /// <summary>
    /// The in-memory copy of the database: one typed table for each table T_Xxx, named Xxx as
    /// clsDataAccess.FillDataSet expects. Code elsewhere adds rows by position (Rows.Add) and casts
    /// cell values, so the column order and the column types here must not change. Every column
    /// outside a primary key allows DBNull. A typed getter on a DBNull value throws
    /// InvalidCastException.
    /// </summary>
    /// <remarks>
    /// Inside this class the property AnswerSheet hides the namespace AnswerSheet; write
    /// global::AnswerSheet to name the namespace here.
    /// </remarks>
    public class AnswerSheetDataSet : DataSet
    {
        private readonly AnswerCardDataTable tableAnswerCard = new AnswerCardDataTable();
        private readonly ExamDataTable tableExam = new ExamDataTable();
        private readonly StudentDataTable tableStudent = new StudentDataTable();
        private readonly KeyDataTable tableKey = new KeyDataTable();
        private readonly ScoreBookDataTable tableScoreBook = new ScoreBookDataTable();
        private readonly AnswerSheetDataTable tableAnswerSheet = new AnswerSheetDataTable();

        /// <summary>
        /// Creates the data set with its six empty tables.
        /// </summary>
        public AnswerSheetDataSet()
        {
            DataSetName = "AnswerSheetDataSet";
            Tables.Add(tableAnswerCard);
            Tables.Add(tableExam);
            Tables.Add(tableStudent);
            Tables.Add(tableKey);
            Tables.Add(tableScoreBook);
            Tables.Add(tableAnswerSheet);
        }

        /// <summary>The answer cards (T_AnswerCard).</summary>
        public AnswerCardDataTable AnswerCard { get { return tableAnswerCard; } }

        /// <summary>The exams (T_Exam).</summary>
        public ExamDataTable Exam { get { return tableExam; } }

        /// <summary>The roster (T_Student).</summary>
        public StudentDataTable Student { get { return tableStudent; } }

        /// <summary>The answer keys of the current exam (T_Key).</summary>
        public KeyDataTable Key { get { return tableKey; } }

        /// <summary>The scores of the current exam (T_ScoreBook joined with the names).</summary>
        public ScoreBookDataTable ScoreBook { get { return tableScoreBook; } }

        /// <summary>The answers of one or more sheets (T_AnswerSheet).</summary>
        public AnswerSheetDataTable AnswerSheet { get { return tableAnswerSheet; } }

        /// <summary>
        /// T_AnswerCard: answercard_id (Int32), answercard_name (String). The id has the type of
        /// Exam.answercard_id, since the card combo box compares them with Equals.
        /// </summary>
        public class AnswerCardDataTable : DataTable
        {
            /// <summary>
            /// Creates the empty table with its columns.
            /// </summary>
            public AnswerCardDataTable() : base("AnswerCard")
            {
                Columns.Add("answercard_id", typeof(int));
                Columns.Add("answercard_name", typeof(string));
            }

            protected override Type GetRowType()
            {
                return typeof(AnswerCardRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new AnswerCardRow(builder);
            }
        }

        /// <summary>
        /// A row of AnswerCard.
        /// </summary>
        public class AnswerCardRow : DataRow
        {
            internal AnswerCardRow(DataRowBuilder builder) : base(builder)
            {
            }
        }

        /// <summary>
        /// T_Exam: exam_id (Int32, key), exam_name (String), answercard_id (Int32), isAB
        /// (Boolean), save_path (String).
        /// </summary>
        public class ExamDataTable : DataTable
        {
            /// <summary>
            /// Creates the empty table with its columns and key.
            /// </summary>
            public ExamDataTable() : base("Exam")
            {
                Columns.Add("exam_id", typeof(int));
                Columns.Add("exam_name", typeof(string));
                Columns.Add("answercard_id", typeof(int));
                Columns.Add("isAB", typeof(bool));
                Columns.Add("save_path", typeof(string));
                PrimaryKey = new DataColumn[] { Columns["exam_id"] };
            }

            /// <summary>
            /// Returns the exam with this id, or null.
            /// </summary>
            public ExamRow FindByexam_id(int exam_id)
            {
                return (ExamRow)Rows.Find(exam_id);
            }

            protected override Type GetRowType()
            {
                return typeof(ExamRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ExamRow(builder);
            }
        }

        /// <summary>
        /// A row of Exam.
        /// </summary>
        public class ExamRow : DataRow
        {
            internal ExamRow(DataRowBuilder builder) : base(builder)
            {
            }
        }

        /// <summary>
        /// T_Student, exactly these three columns in this order: student_no (String, key),
        /// student_name (String), append_score (Single, 0 by default so that a row added with
        /// two values has an extra score of 0).
        /// </summary>
        public class StudentDataTable : DataTable
        {
            /// <summary>
            /// Creates the empty table with its columns and key.
            /// </summary>
            public StudentDataTable() : base("Student")
            {
                Columns.Add("student_no", typeof(string));
                Columns.Add("student_name", typeof(string));
                Columns.Add("append_score", typeof(float)).DefaultValue = 0f;
                PrimaryKey = new DataColumn[] { Columns["student_no"] };
            }

            /// <summary>
            /// The number of rows, deleted ones included.
            /// </summary>
            public int Count
            {
                get { return Rows.Count; }
            }

            /// <summary>
            /// Returns the student with this number, or null.
            /// </summary>
            public StudentRow FindBystudent_no(string student_no)
            {
                return (StudentRow)Rows.Find(student_no);
            }

            protected override Type GetRowType()
            {
                return typeof(StudentRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new StudentRow(builder);
            }
        }

        /// <summary>
        /// A row of Student.
        /// </summary>
        public class StudentRow : DataRow
        {
            internal StudentRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>The student's name.</summary>
            public string student_name
            {
                get { return (string)this["student_name"]; }
            }

            /// <summary>The extra score added to the student's total.</summary>
            public float append_score
            {
                get { return (float)this["append_score"]; }
            }
        }

        /// <summary>
        /// T_Key, in this order: exam_id (Int32), answersheet_type (String), question_no (Int16),
        /// question_type (Int32, 0 = single choice), question_key (String), question_score
        /// (Single); then the columns A to O (Boolean), not stored, that show the key as ticks.
        /// The key is (exam_id, answersheet_type, question_no), so a duplicate question throws.
        /// </summary>
        public class KeyDataTable : DataTable
        {
            /// <summary>
            /// Creates the empty table with its columns and key.
            /// </summary>
            public KeyDataTable() : base("Key")
            {
                Columns.Add("exam_id", typeof(int));
                Columns.Add("answersheet_type", typeof(string));
                Columns.Add("question_no", typeof(short));
                Columns.Add("question_type", typeof(int));
                Columns.Add("question_key", typeof(string));
                Columns.Add("question_score", typeof(float));
                for (char chrOption = 'A'; chrOption <= 'O'; chrOption++)
                {
                    Columns.Add(chrOption.ToString(), typeof(bool));
                }
                PrimaryKey = new DataColumn[] { Columns["exam_id"], Columns["answersheet_type"], Columns["question_no"] };
            }

            /// <summary>
            /// The number of rows, deleted ones included.
            /// </summary>
            public int Count
            {
                get { return Rows.Count; }
            }

            /// <summary>
            /// The row at this index of Rows.
            /// </summary>
            public KeyRow this[int index]
            {
                get { return (KeyRow)Rows[index]; }
            }

            /// <summary>
            /// Creates a row with this table's columns, not yet added.
            /// </summary>
            public KeyRow NewKeyRow()
            {
                return (KeyRow)NewRow();
            }

            protected override Type GetRowType()
            {
                return typeof(KeyRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new KeyRow(builder);
            }
        }

        /// <summary>
        /// A row of Key.
        /// </summary>
        public class KeyRow : DataRow
        {
            internal KeyRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>0 for a single-choice question, otherwise multiple choice.</summary>
            public int question_type
            {
                get { return (int)this["question_type"]; }
            }

            /// <summary>The right answer, e.g. "B" or "ACD".</summary>
            public string question_key
            {
                get { return (string)this["question_key"]; }
            }

            /// <summary>The points for a right answer.</summary>
            public float question_score
            {
                get { return (float)this["question_score"]; }
            }
        }

        /// <summary>
        /// T_ScoreBook, in this order: answersheet_id (Int32, key), exam_id (Int32),
        /// answersheet_type (String), student_no (String), score (Single), student_name (String,
        /// from the join with T_Student), order (Int32, the rank, not stored), append_score
        /// (Single), total_score (Single). The ranking adds class_no at the end at run time.
        /// </summary>
        public class ScoreBookDataTable : DataTable
        {
            /// <summary>
            /// Creates the empty table with its columns and key.
            /// </summary>
            public ScoreBookDataTable() : base("ScoreBook")
            {
                // New rows count down from -1 until the database gives them their id, which
                // clsDataAccess writes back, so the column is not read-only.
                DataColumn dcId = Columns.Add("answersheet_id", typeof(int));
                dcId.AutoIncrement = true;
                dcId.AutoIncrementSeed = -1;
                dcId.AutoIncrementStep = -1;
                Columns.Add("exam_id", typeof(int));
                Columns.Add("answersheet_type", typeof(string));
                Columns.Add("student_no", typeof(string));
                Columns.Add("score", typeof(float));
                Columns.Add("student_name", typeof(string));
                Columns.Add("order", typeof(int));
                Columns.Add("append_score", typeof(float));
                Columns.Add("total_score", typeof(float));
                PrimaryKey = new DataColumn[] { dcId };
            }

            /// <summary>
            /// The column answersheet_id.
            /// </summary>
            public DataColumn answersheet_idColumn
            {
                get { return Columns["answersheet_id"]; }
            }

            /// <summary>
            /// Creates a row with the next temporary id, not yet added.
            /// </summary>
            public ScoreBookRow NewScoreBookRow()
            {
                return (ScoreBookRow)NewRow();
            }

            /// <summary>
            /// Adds a row made by NewScoreBookRow.
            /// </summary>
            public void AddScoreBookRow(ScoreBookRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// Returns the score row of this answer sheet, or null.
            /// </summary>
            public ScoreBookRow FindByanswersheet_id(int answersheet_id)
            {
                return (ScoreBookRow)Rows.Find(answersheet_id);
            }

            protected override Type GetRowType()
            {
                return typeof(ScoreBookRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ScoreBookRow(builder);
            }
        }

        /// <summary>
        /// A row of ScoreBook.
        /// </summary>
        public class ScoreBookRow : DataRow
        {
            internal ScoreBookRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>The answer sheet's id (negative until saved).</summary>
            public int answersheet_id
            {
                get { return (int)this["answersheet_id"]; }
            }

            /// <summary>The exam.</summary>
            public int exam_id
            {
                get { return (int)this["exam_id"]; }
                set { this["exam_id"] = value; }
            }

            /// <summary>The paper type, "A" or "B".</summary>
            public string answersheet_type
            {
                get { return (string)this["answersheet_type"]; }
                set { this["answersheet_type"] = value; }
            }

            /// <summary>The student number read from the sheet.</summary>
            public string student_no
            {
                get { return (string)this["student_no"]; }
                set { this["student_no"] = value; }
            }

            /// <summary>The student's name.</summary>
            public string student_name
            {
                get { return (string)this["student_name"]; }
                set { this["student_name"] = value; }
            }

            /// <summary>The points for the answers.</summary>
            public float score
            {
                get { return (float)this["score"]; }
                set { this["score"] = value; }
            }

            /// <summary>The student's extra score.</summary>
            public float append_score
            {
                get { return (float)this["append_score"]; }
                set { this["append_score"] = value; }
            }

            /// <summary>score plus append_score.</summary>
            public float total_score
            {
                get { return (float)this["total_score"]; }
                set { this["total_score"] = value; }
            }
        }

        /// <summary>
        /// T_AnswerSheet, one row per answered question: answersheet_id (Int32), question_no
        /// (Int16), key (String, the marked answer), isright (Boolean), score (Single); then
        /// answersheet_type (String), which only the join with T_ScoreBook fills.
        /// </summary>
        public class AnswerSheetDataTable : DataTable
        {
            /// <summary>
            /// Creates the empty table with its columns.
            /// </summary>
            public AnswerSheetDataTable() : base("AnswerSheet")
            {
                Columns.Add("answersheet_id", typeof(int));
                Columns.Add("question_no", typeof(short));
                Columns.Add("key", typeof(string));
                Columns.Add("isright", typeof(bool));
                Columns.Add("score", typeof(float));
                Columns.Add("answersheet_type", typeof(string));
            }

            /// <summary>
            /// The number of rows, deleted ones included.
            /// </summary>
            public int Count
            {
                get { return Rows.Count; }
            }

            /// <summary>
            /// The row at this index of Rows.
            /// </summary>
            public AnswerSheetRow this[int index]
            {
                get { return (AnswerSheetRow)Rows[index]; }
            }

            /// <summary>
            /// Creates a row with this table's columns, not yet added.
            /// </summary>
            public AnswerSheetRow NewAnswerSheetRow()
            {
                return (AnswerSheetRow)NewRow();
            }

            /// <summary>
            /// Adds a row made by NewAnswerSheetRow.
            /// </summary>
            public void AddAnswerSheetRow(AnswerSheetRow row)
            {
                Rows.Add(row);
            }

            protected override Type GetRowType()
            {
                return typeof(AnswerSheetRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new AnswerSheetRow(builder);
            }
        }

        /// <summary>
        /// A row of AnswerSheet.
        /// </summary>
        public class AnswerSheetRow : DataRow
        {
            internal AnswerSheetRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>The answer sheet, as in ScoreBook.</summary>
            public int answersheet_id
            {
                get { return (int)this["answersheet_id"]; }
                set { this["answersheet_id"] = value; }
            }

            /// <summary>The question number.</summary>
            public short question_no
            {
                get { return (short)this["question_no"]; }
                set { this["question_no"] = value; }
            }

            /// <summary>The marked answer, e.g. "B" or "ACD".</summary>
            public string key
            {
                get { return (string)this["key"]; }
                set { this["key"] = value; }
            }

            /// <summary>Whether key equals the answer key.</summary>
            public bool isright
            {
                get { return (bool)this["isright"]; }
                set { this["isright"] = value; }
            }

            /// <summary>The points given for this answer.</summary>
            public float score
            {
                get { return (float)this["score"]; }
                set { this["score"] = value; }
            }
        }
    }
}
