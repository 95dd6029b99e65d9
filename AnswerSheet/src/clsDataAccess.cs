/*
 * Reads and writes the Access database behind AnswerSheetDataSet through one OleDb connection and
 * one data adapter. The adapter's four commands are created once and rewritten by each method.
 * GetInstance hands out the single instance, bound to the data set passed on the first call. Every
 * method opens the shared connection, sets the command text and parameters it needs, runs them,
 * and closes the connection in finally, so calls must not overlap or nest. UpdateToStudent,
 * UpdateToKey and the two ScoreBook methods catch any exception, reject the table's pending
 * changes and return false; the other methods let the exception through after closing.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace AnswerSheet 
{
    /// <summary>
    /// Data Access Class
    /// </summary>
    public class clsDataAccess
    {
        /// <summary>
        /// Single Instance
        /// </summary>
        private static clsDataAccess _Instance;

        /// <summary>
        /// DataSet
        /// </summary>
        private AnswerSheetDataSet ds;

        /// <summary>
        /// OleDbConnection
        /// </summary>
        private OleDbConnection conn;
        /// <summary>
        /// OleDbDataAdapter
        /// </summary>
        private OleDbDataAdapter da;
        /// <summary>
        /// OleDbCommand,For Select
        /// </summary>
        private OleDbCommand dcSelect;
        /// <summary>
        /// OleDbCommand,For Insert
        /// </summary>
        private OleDbCommand dcInsert;
        /// <summary>
        /// OleDbCommand,For Delete
        /// </summary>
        private OleDbCommand dcDelete;
        /// <summary>
        /// OleDbCommand,For Update
        /// </summary>
        private OleDbCommand dcUpdate;

        /// <summary>
        /// conn.ConnectionString
        /// </summary>
        private string strConnectionString;
         
        /// <summary>
        /// To Get ScoreBook.answersheet_id When Inserted
        /// </summary>
        private int intAnswerSheet_IdFromDB;


        /// <summary>
        /// Builds the connection to data/AnswerSheet.mdb under the program folder and wires the
        /// four shared commands to it and to the adapter. Fill and Update therefore run whatever
        /// text and parameters a method last put on those commands. Nothing is opened here.
        /// </summary>
        private clsDataAccess(ref AnswerSheetDataSet p_ds)
        {
            ds = p_ds;
            strConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + System.Windows.Forms.Application.StartupPath + "/data/AnswerSheet.mdb;Jet OLEDB:Database Password=DB_PASSWORD_PLACEHOLDER";


            conn = new OleDbConnection(strConnectionString);

            da = new OleDbDataAdapter();

            dcSelect = new OleDbCommand();
            dcInsert = new OleDbCommand();
            dcDelete = new OleDbCommand();
            dcUpdate = new OleDbCommand();

            dcSelect.Connection = conn;
            dcInsert.Connection = conn;
            dcDelete.Connection = conn;
            dcUpdate.Connection = conn;

            da.SelectCommand = dcSelect;
            da.InsertCommand = dcInsert;
            da.DeleteCommand = dcDelete;
            da.UpdateCommand = dcUpdate;
        
        }

        /// <summary>
        /// Get Single Instance
        /// </summary>
        /// <param name="p_ds"></param>
        /// <returns></returns>
        public static clsDataAccess GetInstance(AnswerSheetDataSet p_ds)
        {
            // Only the first call creates the instance; later calls return it and ignore p_ds, so
            // the whole program works on the data set passed first. The lock keeps two threads
            // from both seeing null and building two instances.
            lock(locker)
            {
                if(_Instance == null)
                {
                    _Instance = new clsDataAccess(ref p_ds);
                }
                return _Instance;
            }
        }

        public void FillDataSet()
        {
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="p_TableName"></param>
        /// <param name="p_Condition"></param>
        public void FillDataSet(string p_TableName, string p_Condition)
        {
            try
            {
                conn.Open();
                // Emptying the table first makes the call replace its rows rather than add to
                // them. A table name the data set lacks fails here, and a null condition fails on
                // the next step; in both cases finally still closes the connection.
                ds.Tables[p_TableName].Clear();
                // A condition whose trimmed text starts with SELECT, in any letter case, is run as
                // the whole query; anything else is appended to a select of all columns of the
                // table with the T_ prefix. For example, ("Exam", "WHERE exam_id = 3") runs SELECT
                // * FROM T_Exam WHERE exam_id = 3, and an empty condition loads the whole table.
                if(p_Condition.Trim().Length >= 6 && p_Condition.Trim().Substring(0, 6).ToUpper() == "SELECT")
                {
                    dcSelect.CommandText = p_Condition;
                }
                else//增加查询类型判断
                {
                    dcSelect.CommandText = "SELECT * FROM T_" + p_TableName + " " + p_Condition;
                }
                // Result columns are matched to the data set table's columns by name, so a full
                // SELECT should return the column names AnswerSheetDataSet declares.
                da.Fill(ds, p_TableName);
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Insert Data To Exam
        /// </summary>
        /// <param name="p_exam_name"></param>
        /// <param name="p_answercard_id"></param>
        /// <param name="p_isAB"></param>
        /// <param name="p_save_path"></param>
        public bool InsertToExam(string p_exam_name, int p_answercard_id, bool p_isAB, string p_save_path)
        {
            // True only when exactly one row was inserted; a database exception reaches the caller
            // after the connection is closed.
            bool result = false;
            try
            {
                conn.Open();
                // Only the name and the path are parameters, filled by position in the order they
                // are added below. The card id and the flag are written into the text, the flag as
                // bool.ToString gives it, True or False.
                dcInsert.CommandText = "INSERT INTO T_Exam (exam_name,answercard_id,isAB,save_path) VALUES(?," + p_answercard_id.ToString() + "," + p_isAB.ToString() + ",?)";
                dcInsert.Parameters.Clear();
                // A null name or path is stored as an empty string.
                dcInsert.Parameters.AddWithValue("@exam_name", p_exam_name == null ? "" : p_exam_name);
                dcInsert.Parameters.AddWithValue("@save_path", p_save_path == null ? "" : p_save_path);
                //Insert One Data To T_Exam
                if(dcInsert.ExecuteNonQuery() == 1)
                {
                    result = true;
                }
            }
            finally
            {
                conn.Close();
            }
            return result;
        }

        /// <summary>
        /// Update T_Exam
        /// </summary>
        /// <param name="p_exam_id"></param>
        /// <param name="p_exam_name"></param>
        /// <param name="p_answercard_id"></param>
        /// <param name="p_isAB"></param>
        /// <param name="p_save_path"></param>
        public bool UpdateToExam(int p_exam_id, string p_exam_name, int p_answercard_id, bool p_isAB, string p_save_path)
        {
            bool result = false;
            try
            {
                conn.Open();
                // Same scheme as InsertToExam: the two ? marks take the name and the path in the
                // order added, and the rest is written into the text. The result is false when no
                // row has this exam_id, since the row count is then 0.
                dcUpdate.CommandText = "UPDATE T_Exam SET " + 
                    "exam_name=?, " +  
                    "answercard_id= " + p_answercard_id.ToString() +", " + 
                    "isAB=" + p_isAB.ToString() + ", " + 
                    "save_path=? WHERE exam_id=" + p_exam_id.ToString();
                dcUpdate.Parameters.Clear();
                dcUpdate.Parameters.AddWithValue("@exam_name", p_exam_name == null ? "" : p_exam_name);
                dcUpdate.Parameters.AddWithValue("@save_path", p_save_path == null ? "" : p_save_path);
                if(dcUpdate.ExecuteNonQuery() == 1)
                {
                    result = true;
                }
            }
            finally
            {
                conn.Close();
            }
            return result;
        }

        /// <summary>
        /// Sends the pending changes of ds.Student to T_Student through the adapter's delete,
        /// update and insert commands.
        /// </summary>
        public bool UpdateToStudent()
        {
            bool result = false;
            try
            {
                conn.Open();

                // Defining the OLE DB query text
                dcInsert.CommandText = "INSERT INTO T_Student(student_no, student_name, append_score) VALUES (?, ?, ?)";
                // Each parameter names the data set column it reads from every row during
                // da.Update. OleDb fills the ? marks in the order parameters are added, so this
                // order must match the column list in the text.
                dcInsert.Parameters.Clear();
                dcInsert.Parameters.Add("@student_no", OleDbType.VarChar, 10, "student_no");
                dcInsert.Parameters.Add("@student_name", OleDbType.VarChar, 20, "student_name");
                dcInsert.Parameters.Add("@append_score", OleDbType.Single, 0, "append_score");


                // Defining the Update query text and its parameters
                dcUpdate.CommandText = "UPDATE T_Student SET student_no = ?, student_name = ?, append_score = ? WHERE student_no = ?";
                dcUpdate.Parameters.Clear();
                dcUpdate.Parameters.Add("@student_no", OleDbType.VarChar, 10, "student_no");
                dcUpdate.Parameters.Add("@student_name", OleDbType.VarChar, 20, "student_name");
                dcUpdate.Parameters.Add("@append_score", OleDbType.Single, 0, "append_score");
                // The WHERE value comes from the row's original version. A student whose number
                // was edited is thus found by the number still stored in the database, while the
                // SET clause writes the new one.
                OleDbParameter pram5 = dcUpdate.Parameters.Add("@Original_student_no", OleDbType.VarChar, 10, "student_no");
                pram5.Direction = ParameterDirection.Input;
                pram5.SourceVersion = DataRowVersion.Original;

                // Defining the Delete query text and its parameters
                dcDelete.CommandText = "DELETE FROM T_Student WHERE student_no = ?";
                dcDelete.Parameters.Clear();
                // A deleted row has no current version, so its key can only come from the original
                // one.
                OleDbParameter pram10 = dcDelete.Parameters.Add("@Original_student_no", OleDbType.VarChar, 10, "student_no");
                pram10.SourceVersion = DataRowVersion.Original;
                //
                // Reconciling changes: Deleted rows, Updated rows, Inserted rows
                //
                da.Update(ds.Student.Select(null, null, DataViewRowState.Deleted));
                da.Update(ds.Student.Select(null, null, DataViewRowState.ModifiedCurrent));
                da.Update(ds.Student.Select(null, null, DataViewRowState.Added));

                ds.Student.AcceptChanges();
                result = true;
            }
            catch
            {
                // Any exception ends up here: the table's unaccepted changes are rejected and the
                // method returns false instead of throwing.
                ds.Student.RejectChanges();   
            }
            finally
            {
                conn.Close();
            }
            return result;
        }

        /// <summary>
        /// Same scheme as UpdateToStudent, for ds.Key, whose rows are identified by exam, paper
        /// type and question number together.
        /// </summary>
        public bool UpdateToKey()
        {
            bool result = false;
            try
            {
                conn.Open();

                // Defining the OLE DB query text
                dcInsert.CommandText = "INSERT INTO T_Key(exam_id, answersheet_type, question_no, question_type, question_key, question_score) VALUES (?, ?, ?, ?, ?, ?)";
                dcInsert.Parameters.Clear();
                dcInsert.Parameters.Add("@exam_id", OleDbType.Integer, 0, "exam_id");
                dcInsert.Parameters.Add("@answersheet_type", OleDbType.VarChar, 1, "answersheet_type");
                dcInsert.Parameters.Add("@question_no", OleDbType.SmallInt, 0, "question_no");
                dcInsert.Parameters.Add("@question_type", OleDbType.SmallInt, 0, "question_type");
                dcInsert.Parameters.Add("@question_key", OleDbType.VarChar, 10, "question_key");
                dcInsert.Parameters.Add("@question_score", OleDbType.Single, 0, "question_score");


                // Defining the Update query text and its parameters
                dcUpdate.CommandText = "UPDATE T_Key SET answersheet_type = ?, question_no = ?, question_type = ?,question_key = ?, question_score = ? WHERE (exam_id = ? AND answersheet_type = ? AND question_no = ?)";
                // The SET list writes the paper type and question number from the current values,
                // while the three WHERE values take the original ones. A renumbered question thus
                // updates its own stored row; exam_id itself is never changed.
                dcUpdate.Parameters.Clear();
                dcUpdate.Parameters.Add("@answersheet_type", OleDbType.VarChar, 1, "answersheet_type");
                dcUpdate.Parameters.Add("@question_no", OleDbType.SmallInt, 0, "question_no");
                dcUpdate.Parameters.Add("@question_type", OleDbType.SmallInt, 0, "question_type");
                dcUpdate.Parameters.Add("@question_key", OleDbType.VarChar, 10, "question_key");
                dcUpdate.Parameters.Add("@question_score", OleDbType.Single, 0, "question_score");
                OleDbParameter pram7 = dcUpdate.Parameters.Add("@Original_exam_id", OleDbType.Integer, 0, "exam_id");
                pram7.SourceVersion = DataRowVersion.Original;
                OleDbParameter pram8 = dcUpdate.Parameters.Add("@Original_answersheet_type", OleDbType.VarChar, 1, "answersheet_type");
                pram8.SourceVersion = DataRowVersion.Original;
                OleDbParameter pram9 = dcUpdate.Parameters.Add("@Original_question_no", OleDbType.SmallInt, 0, "question_no");
                pram9.SourceVersion = DataRowVersion.Original;

                // Defining the Delete query text and its parameters
                dcDelete.CommandText = "DELETE FROM T_Key WHERE (exam_id = ? AND answersheet_type = ? AND question_no = ?)";
                dcDelete.Parameters.Clear();
                OleDbParameter pram10 = dcDelete.Parameters.Add("@Original_exam_id", OleDbType.Integer, 0, "exam_id");
                pram10.SourceVersion = DataRowVersion.Original;
                OleDbParameter pram11 = dcDelete.Parameters.Add("@Original_answersheet_type", OleDbType.VarChar, 1, "answersheet_type");
                pram11.SourceVersion = DataRowVersion.Original;
                OleDbParameter pram12 = dcDelete.Parameters.Add("@Original_question_no", OleDbType.SmallInt, 0, "question_no");
                pram12.SourceVersion = DataRowVersion.Original;
                //
                // Reconciling changes: Deleted rows, Updated rows, Inserted rows
                //
                da.Update(ds.Key.Select(null, null, DataViewRowState.Deleted));
                // Deletions were sent first, so a question deleted and entered again with the same
                // exam, type and number is gone from the database before edits and additions are
                // sent.
                da.Update(ds.Key.Select(null, null, DataViewRowState.ModifiedCurrent));
                da.Update(ds.Key.Select(null, null, DataViewRowState.Added));

                ds.Key.AcceptChanges();
                result = true;
            }
            catch(Exception)
            {
                ds.Key.RejectChanges();   
            }
            finally
            {
                conn.Close();
            }
            return result;
        }

        /// <summary>
        /// Inserts the new ScoreBook rows and learns the id the database gives each. Then every
        /// AnswerSheet row is stored under the id of the last ScoreBook row inserted, so
        /// ds.AnswerSheet is expected to hold the answers of that one sheet.
        /// </summary>
        public bool InsertToScoreBookAndAnswerSheet()
        {
            bool result = false;
            try
            {
                conn.Open();

                // Defining the OLE DB query text
                dcInsert.CommandText = "INSERT INTO T_ScoreBook(exam_id, answersheet_type, student_no, score, append_score, total_score) VALUES (?, ?, ?, ?, ?, ?)";
                // answersheet_id is left out of the column list, so the database assigns it.
                dcInsert.Parameters.Clear();
                dcInsert.Parameters.Add("@exam_id", OleDbType.Integer, 0, "exam_id");
                dcInsert.Parameters.Add("@answersheet_type", OleDbType.VarChar, 1, "answersheet_type");
                dcInsert.Parameters.Add("@student_no", OleDbType.VarChar, 10, "student_no");
                dcInsert.Parameters.Add("@score", OleDbType.Single, 0, "score");
                dcInsert.Parameters.Add("@append_score", OleDbType.Single, 0, "append_score");
                dcInsert.Parameters.Add("@total_score", OleDbType.Single, 0, "total_score");

                // Bind to the RowUpdated event.
                da.RowUpdated += new OleDbRowUpdatedEventHandler(ScoreBookRowUpdated);
                // Add only the ScoreBook insert data set.
                da.Update(ds.ScoreBook.Select(null, null, DataViewRowState.Added));
                // Release ScoreBook RowUpdated event.
                da.RowUpdated -= new OleDbRowUpdatedEventHandler(ScoreBookRowUpdated);
                // By now ScoreBookRowUpdated has copied each database id into its row and into
                // intAnswerSheet_IdFromDB. The handler was detached right after, so later adapter
                // calls do not run it.
                ds.ScoreBook.AcceptChanges();


                //use default column answersheet_id to identifier one answersheet
                foreach(DataRow dr in ds.AnswerSheet.Rows)
                {
                    // Every row of the table takes the last id read, not only added ones. For
                    // example, after one ScoreBook insert that got id 57, all question rows get
                    // answersheet_id 57 before they are sent.
                    dr["answersheet_id"] = intAnswerSheet_IdFromDB;
                }

                // The column key is written in brackets so the SQL parser reads it as a column
                // name.
                dcInsert.CommandText = "INSERT INTO T_AnswerSheet(answersheet_id, question_no, [key], isright, score) VALUES (?, ?, ?, ?, ?)";
                dcInsert.Parameters.Clear();
                dcInsert.Parameters.Add("@answersheet_id", OleDbType.Integer, 0, "answersheet_id");
                dcInsert.Parameters.Add("@question_no", OleDbType.SmallInt, 0, "question_no");
                dcInsert.Parameters.Add("@key", OleDbType.VarChar, 10, "key");
                dcInsert.Parameters.Add("@isright", OleDbType.Boolean, 2, "isright");
                dcInsert.Parameters.Add("@score", OleDbType.Single, 0, "score");
                da.Update(ds.AnswerSheet.Select(null, null, DataViewRowState.Added));

                result = true;
            }
            catch(Exception)
            {
                // A failed ScoreBook update leaves the handler on the shared adapter.
                da.RowUpdated -= new OleDbRowUpdatedEventHandler(ScoreBookRowUpdated);
                // If the failure came while sending the answers, the ScoreBook rows were already
                // accepted, so this reject then changes nothing for them.
                ds.ScoreBook.RejectChanges();
                ds.AnswerSheet.RejectChanges();
            }
            finally
            {
                conn.Close();
            }
            return result;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void ScoreBookRowUpdated(object sender, OleDbRowUpdatedEventArgs args)
        {
            // Runs after each row the adapter sends while the handler is attached. SELECT
            // @@IDENTITY on the same open connection returns the autonumber created by the last
            // insert on that connection. That number replaces the row's temporary negative id. For
            // other statement types the command is built but never run.
            OleDbCommand idCMD = new OleDbCommand("SELECT @@IDENTITY", conn);

            if (args.StatementType == StatementType.Insert)
            {
               intAnswerSheet_IdFromDB = (int)idCMD.ExecuteScalar();
               args.Row["answersheet_id"] = intAnswerSheet_IdFromDB;
            }
        }

        /// <summary>
        /// Sends the edited ScoreBook rows, then the edited AnswerSheet rows, each through dcUpdate
        /// with its own text. Added and deleted rows are not sent here.
        /// </summary>
        public bool UpdateToScoreBookAndAnswerSheet()
        {
            bool result = false;
            try
            {
                conn.Open();

                // Defining the OLE DB query text

                dcUpdate.CommandText = "UPDATE T_ScoreBook SET " + 
                    "answersheet_type = @answersheet_type, exam_id = @exam_id, score = @score, append_score = @append_score, total_score = @total_score," +
                    "student_no = @student_no " + 
                    "WHERE answersheet_id = @answersheet_id";
                // Although the text names its parameters, OleDb fills them by position. They are
                // therefore added in the order the names appear in the text, with answersheet_id
                // last for the WHERE clause.
                dcUpdate.Parameters.Clear();
                dcUpdate.Parameters.Add("@answersheet_type", OleDbType.VarWChar, 1, "answersheet_type");
                dcUpdate.Parameters.Add("@exam_id", OleDbType.Integer, 0, "exam_id");
                dcUpdate.Parameters.Add("@score", OleDbType.Single, 0, "score");
                dcUpdate.Parameters.Add("@append_score", OleDbType.Single, 0, "append_score");
                dcUpdate.Parameters.Add("@total_score", OleDbType.Single, 0, "total_score");
                dcUpdate.Parameters.Add("@student_no", OleDbType.VarWChar, 10, "student_no");
                dcUpdate.Parameters.Add("@answersheet_id", OleDbType.Integer, 0, "answersheet_id");
                ds.ScoreBook.Select(null, null, DataViewRowState.ModifiedCurrent);
                da.Update(ds.ScoreBook.Select(null, null, DataViewRowState.ModifiedCurrent));
                // From here on a failure leaves these ScoreBook edits accepted; the catch can then
                // only undo AnswerSheet edits.
                ds.ScoreBook.AcceptChanges();

                // Each answer row is found by sheet id and question number. These are bound last,
                // matching the order of the ? marks.
                dcUpdate.CommandText = "UPDATE T_AnswerSheet SET " + 
                    "isright = ?, [key] = ?, score = ? " + 
                    "WHERE answersheet_id = ?  AND question_no = ?";
                dcUpdate.Parameters.Clear();
                dcUpdate.Parameters.Add("@isright", OleDbType.Boolean, 2, "isright");
                dcUpdate.Parameters.Add("@key", OleDbType.VarWChar, 10, "key");
                dcUpdate.Parameters.Add("@score", OleDbType.Single, 0, "score");
                dcUpdate.Parameters.Add("@answersheet_id", OleDbType.Integer, 0, "answersheet_id");
                dcUpdate.Parameters.Add("@question_no", OleDbType.SmallInt, 0, "question_no");
                ds.AnswerSheet.Select(null, null, DataViewRowState.ModifiedCurrent);
                da.Update(ds.AnswerSheet.Select(null, null, DataViewRowState.ModifiedCurrent));

                result = true;
            }
            catch(Exception)
            {
                ds.ScoreBook.RejectChanges();
                ds.AnswerSheet.RejectChanges();
            }
            finally
            {
                conn.Close();
            }
            return result;
        }

        /// <summary>
        /// Delete Exam
        /// </summary>
        /// <param name="p_exam_id"></param>
        public bool DeleteExam(int p_exam_id)
        {
            // Works on the database only; the data set tables are left as they are. The four
            // statements run one after another without a transaction, so an exception stops the
            // sequence with the earlier deletions already done and passes to the caller.
            bool result = false;
            try
            {
                conn.Open();
                dcDelete.CommandText = "DELETE FROM T_Key WHERE exam_id = " + p_exam_id.ToString();
                dcDelete.ExecuteNonQuery();

                // The answers must go before the scores, because they are found through this
                // exam's rows in T_ScoreBook.
                dcDelete.CommandText = "DELETE FROM T_AnswerSheet WHERE answersheet_id  in (SELECT answersheet_id FROM T_ScoreBook WHERE exam_id = " + p_exam_id.ToString() + ")";
                dcDelete.ExecuteNonQuery();

                dcDelete.CommandText = "DELETE FROM T_ScoreBook WHERE exam_id = " + p_exam_id.ToString();
                dcDelete.ExecuteNonQuery();

                dcDelete.CommandText = "DELETE FROM T_Exam WHERE exam_id = " + p_exam_id.ToString();
                dcDelete.ExecuteNonQuery();

                result = true;
            }
            finally
            {
                conn.Close();
            }
            return result;
        }

        /// <summary>
        /// Delete ScoreBook and AnswerSheet 
        /// </summary>
        /// <param name="p_answersheet_id"></param>
        public bool DeleteScoreBookAndAnswerSheet(int p_answersheet_id)
        {
            // Deletes the sheet's answers first, then its score row. The result is true even when
            // no row had this id, and the data set is not touched.
            bool result = false;
            try
            {
                conn.Open();
                dcDelete.CommandText = "DELETE FROM T_AnswerSheet WHERE answersheet_id = " + p_answersheet_id.ToString();
                dcDelete.ExecuteNonQuery();

                dcDelete.CommandText = "DELETE FROM T_ScoreBook WHERE answersheet_id = " + p_answersheet_id.ToString();
                dcDelete.ExecuteNonQuery();

                result = true;
            }
            finally
            {
                conn.Close();
            }
            return result;
        }


        /// <summary>
        /// Returns:float[i, j]
        /// ith element: answersheet_type
        /// jth element: 0 => 总分;1 => 平均分;2 => 最高分;3 => 最低分; 4 => 出席人数
        /// </summary>
        /// <param name="p_exam_id"></param>
        /// <param name="p_aryAnswerSheetTypeScope"></param>
        /// <returns></returns>
        public float[,] GetStatisticsResult(int p_exam_id, string[] p_aryAnswerSheetTypeScope)
        {
            // There is one result row per entry of p_aryAnswerSheetTypeScope. Each entry is placed
            // straight after IN, so it must be a parenthesised list such as ('A') or ('A','B').
            float[,] results = new float[p_aryAnswerSheetTypeScope.Length, 5];
            try
            {
                // dt is reused: the first Fill gives it the four result columns, and each later
                // Fill, after Clear, puts its one row into them.
                DataTable dt = new DataTable();
                conn.Open();

                for(int i = 0; i < p_aryAnswerSheetTypeScope.Length; i ++)
                {
                    // For the third scope the full mark is not queried but taken as the larger of
                    // the first two. With key totals of 100 and 90, the third scope gets 100.
                    if(i == 2)
                    {
                        results[2, 0] = Math.Max(results[0, 0], results[1, 0]);
                    }
                    else
                    {
                        // The full mark is the sum of the question scores in T_Key for this exam
                        // and these paper types. SUM over no rows gives DBNull, which is stored as
                        // 0.
                        dcSelect.CommandText = "SELECT SUM(question_score) FROM T_Key WHERE exam_id = " 
                            + p_exam_id.ToString() + " AND answersheet_type IN " + p_aryAnswerSheetTypeScope[i];
                        object temp = dcSelect.ExecuteScalar();
                        if(temp == DBNull.Value)
                        {
                            results[i, 0] = 0;
                        }
                        else
                        {
                            results[i, 0] = Convert.ToSingle(temp);
                        }
                    }
                    
                    dcSelect.CommandText = "SELECT AVG(score), MAX(score), MIN(score), COUNT(*) FROM T_ScoreBook " 
                        + "WHERE exam_id = " + p_exam_id.ToString() 
                        + " AND answersheet_type IN " + p_aryAnswerSheetTypeScope[i];
                    dt.Clear();
                    da.Fill(dt);

                    //DBNull.Value保护
                    for(int j = 0; j < dt.Columns.Count; j ++)
                    {
                        // With no matching sheets, AVG, MAX and MIN come back as DBNull and become
                        // 0 here, so the conversions below cannot fail; COUNT is already 0.
                        if(dt.Rows[0][j] == DBNull.Value){
                            dt.Rows[0][j] = 0;
                        }
                    }

                    // Scores of 80, 90 and 70, for example, give 80, 90, 70 and 3 in columns 1 to
                    // 4.
                    results[i, 1] = Convert.ToSingle(dt.Rows[0][0]);
                    results[i, 2] = Convert.ToSingle(dt.Rows[0][1]);
                    results[i, 3] = Convert.ToSingle(dt.Rows[0][2]);
                    results[i, 4] = Convert.ToSingle(dt.Rows[0][3]);
                }
            }
            finally
            {
                conn.Close();
            }
            return results;
        }

        /// <summary>
        /// For thread safe
        /// </summary>
        private static readonly object locker = new object();

    }
}
