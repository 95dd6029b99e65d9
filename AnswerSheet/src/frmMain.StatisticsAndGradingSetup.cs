/*
 * Builds and shows an exam's result statistics, exports the result grids, and prepares the grading
 * step. cmdStatistic_Click first builds a summary table, with one row per answer-sheet group and
 * counts per grade band filtered from ScoreBook against the limit text boxes. It then builds a
 * per-question table, from AnswerSheet, of correct answers and of how often each option letter was
 * chosen. Each table reaches its grid through a DataView chosen by the A, B or all radio buttons,
 * and each grid style is created once and matched to its table by table name. The CSV export reads
 * those same bound views and styles, so its output follows what the grids show. SecondStepBegin
 * resets the grading state, reloads the score book, reads the INI offsets for the selected card
 * and device, and then sets up the controls for the capture mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace AnswerSheet
{
    public partial class frmMain
    {
        /// <summary>
        /// Returns a new table named "Statistics", one row per filter entry. Full mark, average,
        /// maximum, minimum and count come from the database through GetStatisticsResult. The
        /// grade-band counts are taken from the ScoreBook rows already loaded in ds.
        /// </summary>
        private DataTable CreateStatisticsTable()
        {
            DataTable dtStatisticsLocal = new DataTable();
            dtStatisticsLocal.TableName = "Statistics";
            dtStatisticsLocal.Columns.Add("answersheet_type", System.Type.GetType("System.String"));
            dtStatisticsLocal.Columns.Add("full_mark", System.Type.GetType("System.Single"));
            dtStatisticsLocal.Columns.Add("average_score", System.Type.GetType("System.Single"));
            dtStatisticsLocal.Columns.Add("max_score", System.Type.GetType("System.Single"));
            dtStatisticsLocal.Columns.Add("min_score", System.Type.GetType("System.Single"));
            dtStatisticsLocal.Columns.Add("student_count", System.Type.GetType("System.Int32"));
            dtStatisticsLocal.Columns.Add("excellence", System.Type.GetType("System.Int32"));
            dtStatisticsLocal.Columns.Add("well", System.Type.GetType("System.Int32"));
            dtStatisticsLocal.Columns.Add("middling", System.Type.GetType("System.Int32"));
            dtStatisticsLocal.Columns.Add("pass", System.Type.GetType("System.Int32"));
            dtStatisticsLocal.Columns.Add("fail", System.Type.GetType("System.Int32"));
            // Each entry is an IN list that serves both the database call and the DataView
            // RowFilter. The last entry always covers both sheets, so the last row is always the
            // overall total.
            string[] filter;
            if (bleIsAB)
            {
                filter = new string[] { "('A')", "('B')", "('A','B')" };
            }
            else
            {
                filter = new string[] { "('A','B')" };
            }
            // Row i of the result matches filter[i]. Columns 0 to 4 hold full mark, average, max,
            // min and student count, so the call must return at least filter.Length rows of five
            // values.
            float[,] result = myDataAccess.GetStatisticsResult(intCurrentExamID, filter);
            // A single view is reused for every band; each RowFilter assignment re-filters it, and
            // Count is read straight after.
            DataView view = new DataView(ds.ScoreBook);
            for (int i = 0; i < filter.Length; i++)
            {
                DataRow row = dtStatisticsLocal.NewRow();
                // In AB mode row 0 becomes "A", row 1 "B", and row 2 gets the total label. In
                // single-sheet mode there is only one filter, so row 0 first gets "A" and is then
                // relabelled, because 0 is also filter.Length-1. Such exams therefore show only a
                // total row.
                if (i==0)
                {
                    row["answersheet_type"] = "A";
                }
                else if (i == 1)
                {
                    row["answersheet_type"] = "B";
                }
                if (i==filter.Length-1)
                {
                    row["answersheet_type"] = "全部";
                }
                row["full_mark"] = result[i, 0];
                row["average_score"] = result[i, 1];
                row["max_score"] = result[i, 2];
                row["min_score"] = result[i, 3];
                // The count arrives in the float array and is truncated to int for the Int32
                // column.
                row["student_count"] = (int)result[i, 4];
                // Bounds are pasted from the text boxes into the expression. Excellence includes
                // its upper limit (<=), while every other band excludes it (<). Each band is
                // counted on its own: with well 80 to 90 and excellence 90 to 100, a score of 90
                // counts only as excellence. Overlapping ranges count a score twice, and a score
                // outside every range counts nowhere. Empty or non-numeric text makes the
                // expression invalid, and the exception leaves this method before any row is
                // returned.
                view.RowFilter = "answersheet_type IN " + filter[i] + " AND score >= " + this.txtExcellenceLowerLimit.Text
                    + " AND score <= " + this.txtExcellenceUpperLimit.Text;
                row["excellence"] = view.Count;
                view.RowFilter = "answersheet_type IN " + filter[i] + " AND score >= " + this.txtWellLowerLimit.Text
                    + " AND score < " + this.txtWellUpperLimit.Text;
                row["well"] = view.Count;
                view.RowFilter = "answersheet_type IN " + filter[i] + " AND score >= " + this.txtMiddlingLowerLimit.Text
                    + " AND score < " + this.txtMiddlingUpperLimit.Text;
                row["middling"] = view.Count;
                view.RowFilter = "answersheet_type IN " + filter[i] + " AND score >= " + this.txtPassLowerLimit.Text
                    + " AND score < " + this.txtPassUpperLimit.Text;
                row["pass"] = view.Count;
                view.RowFilter = "answersheet_type IN " + filter[i] + " AND score >= " + this.txtFailLowerLimit.Text
                    + " AND score < " + this.txtFailUpperLimit.Text;
                row["fail"] = view.Count;
                // The row is added only after all five band counts are set, so a failing filter
                // leaves no partial row.
                dtStatisticsLocal.Rows.Add(row);
            }
            return dtStatisticsLocal;
        }

        /// <summary>
        /// Requires dtStatistics to be built already. It picks the view and sizes the grid for the
        /// number of rows it will show.
        /// </summary>
        private void BindingToStatistics()
        {
            //绑定dgdStatistics
            SetStatisticsTableStyle();
            DataView dvStatisticsLocal;

            if (bleIsAB)
            {
                // The all view shows the three rows A, B and total, so the grid is made four row
                // heights plus 10 tall. Single-sheet views show one row and get two row heights
                // plus 9. A height change is what dgdStatistics_Resize reacts to when it resizes
                // the question grid.
                if (rdbAll.Checked)
                {
                    dvStatisticsLocal = dtStatistics.DefaultView;
                    dgdStatistics.Height = dgdStatistics.PreferredRowHeight * 4 + 10;
                }
                else if (rdbSheetA.Checked)
                {
                    // Filtered views still come from dtStatistics, so their table name stays
                    // "Statistics" and the grid style still applies.
                    dvStatisticsLocal =  new DataView(dtStatistics, "answersheet_type = 'A'", "answersheet_type", DataViewRowState.CurrentRows);
                    dgdStatistics.Height = dgdStatistics.PreferredRowHeight * 2+9;
                }
                else
                {
                    dvStatisticsLocal = new DataView(dtStatistics, "answersheet_type = 'B'", "answersheet_type", DataViewRowState.CurrentRows);
                    dgdStatistics.Height = dgdStatistics.PreferredRowHeight * 2+9;
                }
            }
            else
            {
                    // A single-sheet table holds only the total row, so the default view and the
                    // small height are enough.
                    dvStatisticsLocal = dtStatistics.DefaultView;
                    dgdStatistics.Height = dgdStatistics.PreferredRowHeight * 2 + 9;
            }
            dgdStatistics.DataSource = dvStatisticsLocal;
        }

        /// <summary>
        /// The style is built only while the grid has none; later calls change nothing. MappingName
        /// must equal the table name "Statistics" for the grid to use it, and DataGrid2CsvFile
        /// looks the style up by that same name.
        /// </summary>
        private void SetStatisticsTableStyle()
        {
            if(dgdStatistics.TableStyles.Count==0)
            {
                System.Windows.Forms.DataGridTableStyle dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
                dataGridTableStyle1.MappingName = "Statistics";
                // With sorting off, header clicks cannot reorder the A, B and total rows away from
                // the order they were added.
                dataGridTableStyle1.AllowSorting = false;
                this.dgdStatistics.BackgroundColor = System.Drawing.Color.LightGray;
                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn1 = new System.Windows.Forms.DataGridTextBoxColumn();
                dataGridTextBoxColumn1.MappingName = "answersheet_type";
                dataGridTextBoxColumn1.HeaderText = "考卷";
                dataGridTextBoxColumn1.Width = 35;
                dataGridTableStyle1.GridColumnStyles.Add(dataGridTextBoxColumn1);
                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn2 = new System.Windows.Forms.DataGridTextBoxColumn();
                dataGridTextBoxColumn2.MappingName = "full_mark";
                dataGridTextBoxColumn2.HeaderText = "满分";
                dataGridTextBoxColumn2.Width = 40;
                dataGridTextBoxColumn2.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
                dataGridTableStyle1.GridColumnStyles.Add(dataGridTextBoxColumn2);
                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn3 = new System.Windows.Forms.DataGridTextBoxColumn();
                dataGridTextBoxColumn3.MappingName = "average_score";
                dataGridTextBoxColumn3.HeaderText = "平均分";
                dataGridTextBoxColumn3.Width = 46;
                dataGridTextBoxColumn3.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
                dataGridTableStyle1.GridColumnStyles.Add(dataGridTextBoxColumn3);
                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn4 = new System.Windows.Forms.DataGridTextBoxColumn();
                dataGridTextBoxColumn4.MappingName = "max_score";
                dataGridTextBoxColumn4.HeaderText = "最高分";
                dataGridTextBoxColumn4.Width = 46;
                dataGridTextBoxColumn4.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
                dataGridTableStyle1.GridColumnStyles.Add(dataGridTextBoxColumn4);
                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn5 = new System.Windows.Forms.DataGridTextBoxColumn();
                dataGridTextBoxColumn5.MappingName = "min_score";
                dataGridTextBoxColumn5.HeaderText = "最低分";
                dataGridTextBoxColumn5.Width = 46;
                dataGridTextBoxColumn5.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
                dataGridTableStyle1.GridColumnStyles.Add(dataGridTextBoxColumn5);

                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn6 = new System.Windows.Forms.DataGridTextBoxColumn();
                dataGridTextBoxColumn6.MappingName = "student_count";
                dataGridTextBoxColumn6.HeaderText = "总人数";
                dataGridTextBoxColumn6.Width = 45;
                dataGridTextBoxColumn6.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
                dataGridTableStyle1.GridColumnStyles.Add(dataGridTextBoxColumn6);

                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn7 = new System.Windows.Forms.DataGridTextBoxColumn();
                dataGridTextBoxColumn7.MappingName = "excellence";
                dataGridTextBoxColumn7.HeaderText = "优秀";
                dataGridTextBoxColumn7.Width = 36;
                dataGridTextBoxColumn7.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
                dataGridTableStyle1.GridColumnStyles.Add(dataGridTextBoxColumn7);

                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn8 = new System.Windows.Forms.DataGridTextBoxColumn();
                dataGridTextBoxColumn8.MappingName = "well";
                dataGridTextBoxColumn8.HeaderText = "良好";
                dataGridTextBoxColumn8.Width = 36;
                dataGridTextBoxColumn8.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
                dataGridTableStyle1.GridColumnStyles.Add(dataGridTextBoxColumn8);

                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn9 = new System.Windows.Forms.DataGridTextBoxColumn();
                dataGridTextBoxColumn9.MappingName = "middling";
                dataGridTextBoxColumn9.HeaderText = "中等";
                dataGridTextBoxColumn9.Width = 36;
                dataGridTextBoxColumn9.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
                dataGridTableStyle1.GridColumnStyles.Add(dataGridTextBoxColumn9);

                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn10 = new System.Windows.Forms.DataGridTextBoxColumn();
                dataGridTextBoxColumn10.MappingName = "pass";
                dataGridTextBoxColumn10.HeaderText = "及格";
                dataGridTextBoxColumn10.Width = 36;
                dataGridTextBoxColumn10.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
                dataGridTableStyle1.GridColumnStyles.Add(dataGridTextBoxColumn10);

                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn11 = new System.Windows.Forms.DataGridTextBoxColumn();
                dataGridTextBoxColumn11.MappingName = "fail";
                dataGridTextBoxColumn11.HeaderText = "不及格";
                dataGridTextBoxColumn11.Width = 56;
                dataGridTextBoxColumn11.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
                dataGridTableStyle1.GridColumnStyles.Add(dataGridTextBoxColumn11);

                this.dgdStatistics.TableStyles.Add(dataGridTableStyle1);
            }            
        }

        /// <summary>
        /// Starts from a copy of ds.Key so each question row keeps its own fields, such as
        /// answersheet_type, question_no, question_type and question_key. It then adds a "correct"
        /// count and one Int32 count column per option letter A to O, filled from the AnswerSheet
        /// rows.
        /// </summary>
        private DataTable CreateQuestionTable()
        {
            //复制试题信息
            DataTable dtQuestionLocal = ds.Key.Copy();
            dtQuestionLocal.TableName = "Question";
            dtQuestionLocal.Columns.Add("correct", System.Type.GetType("System.Int32"));
            //添加可能所需要的列（15个），并命名为 A、B、、、O
            int i;
            string strColumnName;
            // i + 65 runs from 'A' at 0 to 'O' at 14. Columns.Remove throws ArgumentException for
            // a missing name, so ds.Key must already have columns A to O. Removing and re-adding
            // drops the copied values, makes the columns Int32, and puts them at the end in letter
            // order.
            for (i = 0; i < 15; i++)
            {                
                strColumnName = System.Convert.ToChar(i + 65).ToString();
                dtQuestionLocal.Columns.Remove(strColumnName);
                dtQuestionLocal.Columns.Add(strColumnName, System.Type.GetType("System.Int32"));
            }

            //给每道小题（空）统计各个选项被选中的次数
            DataView dvLocal = new DataView(ds.AnswerSheet);
            string strFilter;
            int j;
            int k;
            string strChar;
            for (j = 0; j < dtQuestionLocal.Rows.Count; j++)
            {
                //统计正确的人数
                strFilter = "answersheet_type = '" + dtQuestionLocal.Rows[j]["answersheet_type"].ToString()
                    + "' AND question_no = " + dtQuestionLocal.Rows[j]["question_no"].ToString() + " AND ";                
                dvLocal.RowFilter = strFilter + "key = '" + dtQuestionLocal.Rows[j]["question_key"].ToString() + "'";
                // Correct means an exact string match with question_key. For a key of "AC", an
                // answer of "CA" or "A" does not count.
                dtQuestionLocal.Rows[j]["correct"] = dvLocal.Count;
                // A question_type of "0" is treated as single choice, where each letter counts
                // answers equal to that letter. Only the first QuestionValueCountMax letters are
                // filled; the others stay DBNull and are hidden by SetQuestionTableStyle.
                if (dtQuestionLocal.Rows[j]["question_type"].ToString() == "0")//单选
                {
                    for (k = 0; k < myAnalyzer.QuestionValueCountMax; k++)
                    {
                        strChar = System.Convert.ToChar(k + 65).ToString();
                        dvLocal.RowFilter = strFilter + "key = '" + strChar + "'";
                        dtQuestionLocal.Rows[j][strChar] = dvLocal.Count;
                    }
                }
                else//多选
                {
                    for (k = 0; k < myAnalyzer.QuestionValueCountMax; k++)
                    {
                        strChar = System.Convert.ToChar(k + 65).ToString();
                        // Multi-choice counts use LIKE '*X*', so an answer "ACD" adds one to A, C
                        // and D. One question's letter counts can therefore add up to more than
                        // the number of sheets.
                        dvLocal.RowFilter = strFilter + "key LIKE '*" + strChar + "*'";
                        dtQuestionLocal.Rows[j][strChar] = dvLocal.Count;
                    }
                }
            }
            return dtQuestionLocal;
        }

        /// <summary>
        /// The style is set before the data source so the grid picks up the "Question" style when
        /// it binds. Like the statistics binding, it relies on dtQuestion already being built.
        /// </summary>
        private void BindingToQuestion()
        {
            //计算并绑定dgdQuestion
            SetQuestionTableStyle();
            DataView dvQuestionLocal;

            if (bleIsAB)
            {
                if (rdbAll.Checked)
                {
                    // The all view orders by sheet and then by question number. Single-sheet views
                    // only need the question number.
                    dvQuestionLocal = new DataView(dtQuestion, "", "answersheet_type, question_no", DataViewRowState.CurrentRows);
                }
                else if (rdbSheetA.Checked)
                {
                    dvQuestionLocal = new DataView(dtQuestion, "answersheet_type = 'A'", "question_no", DataViewRowState.CurrentRows);
                }
                else
                {
                    dvQuestionLocal = new DataView(dtQuestion, "answersheet_type = 'B'", "question_no", DataViewRowState.CurrentRows);
                }
            }
            else
            {
                dvQuestionLocal = new DataView(dtQuestion, "", "answersheet_type, question_no", DataViewRowState.CurrentRows);
            }
            dgdQuestion.DataSource = dvQuestionLocal;
        }
        
        /// <summary>
        /// The style is built once, with six fixed columns followed by 15 option columns. The
        /// option columns sit at indices 6 to 20, so the i + 6 indexing below depends on exactly
        /// six columns being added first. Widths are fixed at the first call, with the
        /// QuestionValueCountMax current then.
        /// </summary>
        private void SetQuestionTableStyle()
        {
            if (dgdQuestion.TableStyles.Count == 0)
            {
                System.Windows.Forms.DataGridTableStyle dataGridTableStyle2 = new System.Windows.Forms.DataGridTableStyle();
                dataGridTableStyle2.MappingName = "Question";
                dataGridTableStyle2.AllowSorting = false;
                this.dgdQuestion.BackgroundColor = System.Drawing.Color.LightGray;
                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn12 = new System.Windows.Forms.DataGridTextBoxColumn();
                dataGridTextBoxColumn12.MappingName = "answersheet_type";
                dataGridTextBoxColumn12.HeaderText = "考卷";
                dataGridTextBoxColumn12.Width = 35;
                dataGridTableStyle2.GridColumnStyles.Add(dataGridTextBoxColumn12);
                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn13 = new System.Windows.Forms.DataGridTextBoxColumn();
                dataGridTextBoxColumn13.MappingName = "question_no";
                dataGridTextBoxColumn13.HeaderText = "题号";
                dataGridTextBoxColumn13.Width = 40;
                dataGridTableStyle2.GridColumnStyles.Add(dataGridTextBoxColumn13);
                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn14 = new System.Windows.Forms.DataGridTextBoxColumn();
                dataGridTextBoxColumn14.MappingName = "question_type";
                dataGridTextBoxColumn14.HeaderText = "题型";
                dataGridTextBoxColumn14.Width = 40;
                dataGridTableStyle2.GridColumnStyles.Add(dataGridTextBoxColumn14);
                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn15 = new System.Windows.Forms.DataGridTextBoxColumn();
                dataGridTextBoxColumn15.MappingName = "question_key";
                dataGridTextBoxColumn15.HeaderText = "标准答案";
                dataGridTextBoxColumn15.Width = 60;
                dataGridTableStyle2.GridColumnStyles.Add(dataGridTextBoxColumn15);
                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn16 = new System.Windows.Forms.DataGridTextBoxColumn();
                dataGridTextBoxColumn16.MappingName = "question_score";
                dataGridTextBoxColumn16.HeaderText = "分数";
                dataGridTextBoxColumn16.Width = 40;
                dataGridTextBoxColumn16.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
                dataGridTableStyle2.GridColumnStyles.Add(dataGridTextBoxColumn16);
                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn17 = new System.Windows.Forms.DataGridTextBoxColumn();
                dataGridTextBoxColumn17.MappingName = "correct";
                dataGridTextBoxColumn17.HeaderText = "正确人数";
                dataGridTextBoxColumn17.Width = 60;
                dataGridTextBoxColumn17.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
                dataGridTableStyle2.GridColumnStyles.Add(dataGridTextBoxColumn17);

                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn18 = new System.Windows.Forms.DataGridTextBoxColumn();
                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn19 = new System.Windows.Forms.DataGridTextBoxColumn();
                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn20 = new System.Windows.Forms.DataGridTextBoxColumn();
                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn21 = new System.Windows.Forms.DataGridTextBoxColumn();
                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn22 = new System.Windows.Forms.DataGridTextBoxColumn();
                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn23 = new System.Windows.Forms.DataGridTextBoxColumn();
                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn24 = new System.Windows.Forms.DataGridTextBoxColumn();
                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn25 = new System.Windows.Forms.DataGridTextBoxColumn();
                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn26 = new System.Windows.Forms.DataGridTextBoxColumn();
                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn27 = new System.Windows.Forms.DataGridTextBoxColumn();
                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn28 = new System.Windows.Forms.DataGridTextBoxColumn();
                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn29 = new System.Windows.Forms.DataGridTextBoxColumn();
                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn30 = new System.Windows.Forms.DataGridTextBoxColumn();
                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn31 = new System.Windows.Forms.DataGridTextBoxColumn();
                System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn32 = new System.Windows.Forms.DataGridTextBoxColumn();
                dataGridTableStyle2.GridColumnStyles.Add(dataGridTextBoxColumn18);
                dataGridTableStyle2.GridColumnStyles.Add(dataGridTextBoxColumn19);
                dataGridTableStyle2.GridColumnStyles.Add(dataGridTextBoxColumn20);
                dataGridTableStyle2.GridColumnStyles.Add(dataGridTextBoxColumn21);
                dataGridTableStyle2.GridColumnStyles.Add(dataGridTextBoxColumn22);
                dataGridTableStyle2.GridColumnStyles.Add(dataGridTextBoxColumn23);
                dataGridTableStyle2.GridColumnStyles.Add(dataGridTextBoxColumn24);
                dataGridTableStyle2.GridColumnStyles.Add(dataGridTextBoxColumn25);
                dataGridTableStyle2.GridColumnStyles.Add(dataGridTextBoxColumn26);
                dataGridTableStyle2.GridColumnStyles.Add(dataGridTextBoxColumn27);
                dataGridTableStyle2.GridColumnStyles.Add(dataGridTextBoxColumn28);
                dataGridTableStyle2.GridColumnStyles.Add(dataGridTextBoxColumn29);
                dataGridTableStyle2.GridColumnStyles.Add(dataGridTextBoxColumn30);
                dataGridTableStyle2.GridColumnStyles.Add(dataGridTextBoxColumn31);
                dataGridTableStyle2.GridColumnStyles.Add(dataGridTextBoxColumn32);

                //根据最大每题选项数调整显示宽度
                int intValueWidth=46;
                // Up to four options, each column is 46 wide. Above four, 184 is shared evenly
                // with a floor of 35. For example, 5 options give 36, while 6 options give 30,
                // which is raised to 35.
                if (myAnalyzer.QuestionValueCountMax > 4)
                {
                    intValueWidth = 184 / myAnalyzer.QuestionValueCountMax;
                    if (intValueWidth < 35)
                    {
                        intValueWidth = 35;
                    }
                }

                // All 15 columns are mapped to A to O whatever the option count. Columns past
                // QuestionValueCountMax get width 0 and an empty header, which hides them in the
                // grid and leaves them out of the CSV export, since it keeps only columns wider
                // than 0.
                for (int i = 0; i < 15; i++)
                {
                    string strChar=System.Convert.ToChar(i + 65).ToString();
                    // i + 65313 yields the full-width form of the same letter; it is used only in
                    // the header text, while MappingName uses the plain letter.
                    string strChar2 = System.Convert.ToChar(i + 65313).ToString();
                    dataGridTableStyle2.GridColumnStyles[i + 6].MappingName = strChar;
                    dataGridTableStyle2.GridColumnStyles[i + 6].Alignment = System.Windows.Forms.HorizontalAlignment.Right;
                    if (i < myAnalyzer.QuestionValueCountMax)
                    {
                        dataGridTableStyle2.GridColumnStyles[i + 6].HeaderText = "选" + strChar2;
                        dataGridTableStyle2.GridColumnStyles[i + 6].Width = intValueWidth;
                    }
                    else
                    {
                        dataGridTableStyle2.GridColumnStyles[i + 6].Width = 0;
                        dataGridTableStyle2.GridColumnStyles[i + 6].HeaderText = "";
                    }
                }

                this.dgdQuestion.TableStyles.Add(dataGridTableStyle2);
            }
        }

        /// <summary>
        /// Recomputes both tables and rebinds them. The question table is rebuilt only after the
        /// statistics succeed, so a bad limit leaves both grids as they were.
        /// </summary>
        private void cmdStatistic_Click(object sender, EventArgs e)
        {
            // A grade limit that is not a number makes the filter invalid; the last statistics stay.
            try
            {
                dtStatistics = CreateStatisticsTable();
            }
            catch (InvalidExpressionException)
            {
                MessageBox.Show("分数段的上下限只能是数字！", "注意", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            //绑定dgdStatistics
            BindingToStatistics();
            // The question counts do not depend on the limit text boxes; they are recomputed on
            // every click from the current AnswerSheet rows.
            dtQuestion = CreateQuestionTable();
                        //绑定dgdQuestion
            BindingToQuestion();

        }

        /// <summary>
        /// The radio handlers only rebind existing tables and recompute nothing, so they rely on
        /// dtStatistics and dtQuestion from an earlier cmdStatistic_Click.
        /// </summary>
        private void rdbAll_CheckedChanged(object sender, EventArgs e)
        {
            BindingToStatistics();
            BindingToQuestion();
        }

        private void rdbSheetA_CheckedChanged(object sender, EventArgs e)
        {
            BindingToStatistics();
            BindingToQuestion();
        }

        private void rdbSheetB_CheckedChanged(object sender, EventArgs e)
        {
            BindingToStatistics();
            BindingToQuestion();
        }

        /// <summary>
        /// Gives the question grid the panel height left below the bottom edge of the statistics
        /// grid. For example, a panel height of 400 with the statistics grid at top 10 and height
        /// 90 leaves 300.
        /// </summary>
        private void dgdStatistics_Resize(object sender, EventArgs e)
        {
            //调整统计结果与试题统计表格间的距离
            dgdQuestion.Height = panStatistics.Height - (dgdStatistics.Top + dgdStatistics.Height);
        }

        /// <summary>
        /// The array order fixes the order of the sections in the output. The file name is fixed
        /// under txtSavePath, so each export replaces the previous file.
        /// </summary>
        private void cmdOutputExcel_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.DataGrid[] aryDataGrid ={dgdSort, dgdStatistics, dgdQuestion,dgdAnswerSheetList};
            string strFileName = txtSavePath.Text + @"/统计分析结果.XLS";
            frmDataGrid2Excel frmDg2Xls = new frmDataGrid2Excel(aryDataGrid, strFileName);
            frmDg2Xls.Convert();
        }

        private void cmdOutputCsvFile_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.DataGrid[] aryDataGrid ={dgdSort, dgdStatistics, dgdQuestion,dgdAnswerSheetList};
            string strFileName = txtSavePath.Text + @"/统计分析结果.CSV";
            DataGrid2CsvFile(aryDataGrid, strFileName);
        }

        /// <summary>
        /// Writes every grid as a titled CSV section with a header row and its rows. The whole text
        /// is built in memory first and written in a single call at the end.
        /// </summary>
        private void DataGrid2CsvFile(System.Windows.Forms.DataGrid[] aryDataGrid, string strCsvFileName)
        {
            try
            {
                System.Windows.Forms.DataGrid dgLocalGrid;
                DataTable dtLocalTable;
                DataView dvLocalView;
                System.Windows.Forms.DataGridTableStyle dgLocalTableStyle;
                System.Windows.Forms.DataGridColumnStyle dgLocalColumnStlye;

                // Passing false overwrites any existing file. Encoding.Default writes in the
                // system's default code page rather than UTF-8.
                using (StreamWriter swCsvFile = new StreamWriter(strCsvFileName, false, System.Text.Encoding.Default))
                {
                    StringBuilder sbText = new StringBuilder("");
                    for (int iGrid = 0; iGrid < aryDataGrid.Length; iGrid++)
                    {
                        dgLocalGrid = aryDataGrid[iGrid];
                        // Each DataSource must be a DataView, and a style named after its table
                        // must exist. Otherwise the exception goes to the catch below. Because
                        // nothing is written before the end, the file the writer created is left
                        // empty.
                        dvLocalView = (DataView)dgLocalGrid.DataSource;
                        int intRows = dvLocalView.Count;
                        dtLocalTable = dvLocalView.Table;
                        dgLocalTableStyle = dgLocalGrid.TableStyles[dtLocalTable.TableName];
                        // The section title is the exam name followed directly by the grid's Tag,
                        // or by its Name when the Tag is empty, with no separator.
                        sbText.Append(strCurrentExamName);
                        if (dgLocalGrid.Tag == null || dgLocalGrid.Tag.ToString().Length == 0)
                        {
                            sbText.AppendLine(dgLocalGrid.Name);
                        }
                        else
                        {
                            sbText.AppendLine(dgLocalGrid.Tag.ToString());
                        }
                        ArrayList aryIndex = new ArrayList();
                        //输出表头
                        for (int i = 0; i < dgLocalTableStyle.GridColumnStyles.Count; i++)
                        {
                            dgLocalColumnStlye = dgLocalTableStyle.GridColumnStyles[i];
                            // Only visible columns are exported, in style order. Their MappingName
                            // values are stored so the data rows below use the same columns in the
                            // same order.
                            if (dgLocalColumnStlye.Width > 0)
                            {
                                aryIndex.Add(dgLocalColumnStlye.MappingName);
                                sbText.Append(dgLocalColumnStlye.HeaderText);
                                sbText.Append(",");
                            }
                        }
                        // Drops the comma left after the last header.
                        sbText.Remove(sbText.Length - 1, 1);
                        sbText.AppendLine("");
                        //输出数据
                        int intColumns = aryIndex.Count;
                        for (int i = 0; i < intRows; i++)
                        {
                            for (int j = 0; j < intColumns; j++)
                            {
                                // Rows follow the view's current filter and sort, so the export
                                // matches the radio-button selection. DBNull values become empty
                                // fields.
                                sbText.Append(dvLocalView[i][aryIndex[j].ToString()].ToString());
                                sbText.Append(",");
                            }
                            sbText.Remove(sbText.Length - 1, 1);
                            sbText.AppendLine();
                        }
                        // Two blank lines separate one grid's section from the next.
                        sbText.AppendLine("");
                        sbText.AppendLine("");
                    }
                    swCsvFile.WriteLine(sbText.ToString());
                    swCsvFile.Close();
                }
                MessageBox.Show("考试结果已保存到" + strCsvFileName + "！", strAppName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
            catch (Exception)
            {
                MessageBox.Show("将考试结果已保存到" + strCsvFileName + "时出错！", "警告：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// The flag is raised before switching back to tab index 1; SecondStepBegin clears it
        /// again.
        /// </summary>
        private void cmdPreviousThird_Click(object sender, EventArgs e)
        {
            bleIsClickButton = true;
            tcMain.SelectedIndex = 1;
        }

        private void cmdExit_Click(object sender, EventArgs e)
        {
            Exit();
        }

        /// <summary>
        /// The auto-loop flag is cleared before closing, and the overlay form is closed only if it
        /// was created, before the application exits.
        /// </summary>
        private void Exit()
        {
            bleEnableAutoLoop = false;
            if (myFrmBecloud != null)
            {
                myFrmBecloud.Close();
            }
            Application.Exit();
        }

        #region 第二步 考试阅卷

        /// <summary>
        /// Starts grading, in this order: clear the answers, set up the ScoreBook id column, load
        /// and bind the score book, read the offsets, reset the bad-image list, then set up the
        /// capture mode. The auto loop is switched off here, and only WebCameraModeInit turns it
        /// back on.
        /// </summary>
        private void SecondStepBegin()
        {
            intCurrentTabPageIndex = 1;
            bleIsClickButton = false;
            picMain.Location = picWindow.Location;
            panWindow.Enabled = true;
            panBadImage.Enabled = true;
            cmdSelectImage.Top = cmdAdjustFormat.Top;
            picPass.Visible = false;
            //阅卷初始化
            ds.AnswerSheet.Clear();
            //不知道为什么要这一步，顺序颠倒了会出现错误，所以强制将它自动增量设置为“从0开始自动减1计数”
            ds.ScoreBook.answersheet_idColumn.AutoIncrement = true;
            ds.ScoreBook.answersheet_idColumn.AutoIncrementSeed = 0;
            ds.ScoreBook.answersheet_idColumn.AutoIncrementStep = -1;
            // The LEFT JOIN keeps score rows that have no matching student, with a null
            // student_name. The exam id is inserted as an integer.
            myDataAccess.FillDataSet("ScoreBook","SELECT T_ScoreBook.*, T_Student.student_name" +
                "\tFROM T_ScoreBook LEFT JOIN T_Student ON T_ScoreBook.student_no = T_Student.student_no" +
                " WHERE T_ScoreBook.exam_id = " + intCurrentExamID.ToString());
            BindingToScoreBook();

            GetOffsetValue();
            // The bad-image counter and table are reset and rebound on each start, so nothing
            // carries over from an earlier run.
            intBadImageNumber = 0;
            dtBadImage = CreateBadImageTable();
            BindingToBadImage();
            // The result picture path comes from the selected card name. The error image is loaded
            // right away from a fixed file, and Image.FromFile throws if that file is missing.
            picResult.ImageLocation = Application.StartupPath + @"/AnswerCard/" + cboAnswerCard.Text + ".JPG";
            picResult.ErrorImage = Image.FromFile(Application.StartupPath + @"/AnswerCard/无答题卡.JPG");
            bleEnableAutoLoop = false;
            if (this.opmCurrentOperateMode == OperateMode.WebCamera)
            {
                WebCameraModeInit();
            }
            else if (this.opmCurrentOperateMode == OperateMode.DigitalCamera)
            {
                DigitalCameraModeInit();
            }
            else if (this.opmCurrentOperateMode == OperateMode.Scanner)
            {
                ScannerModeInit();
            }
            else if (this.opmCurrentOperateMode == OperateMode.ManualInput)
            {
                //本程序已放弃了手工录入的方案，改为手工录入学生考号和答案（数字形式）
                ManualInputModeInit();
            }
        }
        
        #region 定位偏移值相关变量初始化

        /// <summary>
        /// 初始化定位偏移值相关变量
        /// </summary>
        private void GetOffsetValue()
        {
            // Zero and default values are set first, so any key that is missing or fails to parse
            // below keeps them. The offset arrays are sized from the analyzer's row and column
            // counts.
            intMaxOffsetTop = 0;
            intMaxOffsetBottom = 0;
            intMaxOffsetLeft = 0;
            intMaxOffsetRight = 0;
            aryRowOffset = new int[myAnalyzer.RowCount];
            aryColOffset = new int[myAnalyzer.ColCount];
            intBlackMarginWidth = 5;
            
            //默认数码相机的定位比较准确，可以将肤色的百分比定得低一些。
            string strOperateModuleName;
            // Camera modes default to 15 and the scanner to 20. Any other mode, such as manual
            // input, returns after the reset, so the INI file is not read and intBeplasterPercent
            // keeps its earlier value.
            if (this.opmCurrentOperateMode == OperateMode.WebCamera)
            {
                intBeplasterPercent = 15;
                strOperateModuleName = "摄像头";
            }
            else if (this.opmCurrentOperateMode == OperateMode.DigitalCamera)
            {
                intBeplasterPercent = 15;
                strOperateModuleName = "数码相机";
            }
            else if (this.opmCurrentOperateMode == OperateMode.Scanner)
            {
                intBeplasterPercent = 20;
                strOperateModuleName = "扫描仪";
            }
            else
            {
                return;
            }
            // Each key has its own try, so one bad value does not stop the others. The section
            // name is the card name, a colon and the device name; for example, card "Card1" in
            // scanner mode gives "Card1:扫描仪".
            try
            {
                intMaxOffsetTop = System.Convert.ToInt32(myIniFile.ReadValue(cboAnswerCard.Text
                    + ":" + strOperateModuleName, "MaxOffsetTop"));
            }
            catch
            {
            }
            try
            {

                intMaxOffsetBottom = System.Convert.ToInt32(myIniFile.ReadValue(cboAnswerCard.Text
                    + ":" + strOperateModuleName, "MaxOffsetBottom"));
            }
            catch
            {
            }
            try
            {

                intMaxOffsetLeft = System.Convert.ToInt32(myIniFile.ReadValue(cboAnswerCard.Text
                    + ":" + strOperateModuleName, "MaxOffsetLeft"));
            }
            catch
            {
            }
            try
            {
                intMaxOffsetRight = System.Convert.ToInt32(myIniFile.ReadValue(cboAnswerCard.Text
                    + ":" + strOperateModuleName, "MaxOffsetRight"));
            }
            catch
            {
            }
            // Expects a comma-separated list of integers. Any bad entry, or more entries than
            // RowCount, clears the whole array. For example, "2,3,x" leaves all zeros rather than
            // 2 and 3. Fewer entries than rows leave the remaining rows at zero.
            try
            {
                string strRowOffset = myIniFile.ReadValue(cboAnswerCard.Text
                    + ":" + strOperateModuleName, "RowOffset");
                string[] aryRowOffsetText = strRowOffset.Split(',');
                for (int i = 0; i < aryRowOffsetText.Length; i++)
                {
                    aryRowOffset[i] = System.Convert.ToInt32(aryRowOffsetText[i]);
                }
            }
            catch
            {
                Array.Clear(aryRowOffset, 0, aryRowOffset.Length);
            }
            // Column offsets follow the same rules, sized by ColCount.
            try
            {
                string strColOffset = myIniFile.ReadValue(cboAnswerCard.Text
                    + ":" + strOperateModuleName, "ColOffset");
                string[] aryColOffsetText = strColOffset.Split(',');
                for (int j = 0; j < aryColOffsetText.Length; j++)
                {
                    aryColOffset[j] = System.Convert.ToInt32(aryColOffsetText[j]);
                }
            }
            catch
            {
                Array.Clear(aryColOffset, 0, aryColOffset.Length);
            }
            try
            {
                intBlackMarginWidth = System.Convert.ToInt32(myIniFile.ReadValue(cboAnswerCard.Text
                    + ":" + strOperateModuleName, "BlackMarginWidth"));
            }
            catch
            {
            }
            // A BeplasterPercent value in the INI file overrides the mode default set above.
            try
            {
                intBeplasterPercent = System.Convert.ToInt32(myIniFile.ReadValue(cboAnswerCard.Text
                    + ":" + strOperateModuleName, "BeplasterPercent"));
            }
            catch
            {
            }
        }
        #endregion

        #region 摄像头相关函数

        /// <summary>
        /// Shows the camera timing controls and hides image selection. Camera setup and BecloudInit
        /// then decide which controls are usable.
        /// </summary>
        private void WebCameraModeInit()
        {
                picMain.SendToBack();
                rbtClick.Visible = true;
                rbtTime.Visible = true;
                rbtAuto.Visible = true;
                nudInterval.Visible = true;
                label5.Visible = true;
                
                cmdSelectImage.Visible = false;

                cmdBeginAndPause.Location = new System.Drawing.Point(18, 107);

                // The camera object is created once and reused when grading starts again.
                // Initialize is attempted only while the camera is not ready, so a failed start is
                // retried on the next call and a successful one is not repeated.
                if (myWebCamera==null)
                {
                    myWebCamera = new WebCamera();
                }

                if (!IsWebCameraReady)
                {
                    IsWebCameraReady = myWebCamera.Initialize(this.picWindow, 320, 240);
                    myWebCamera.Set640x480RGB();
                    myWebCamera.ShowDisplayDialog();
                }

                // All grading controls are enabled or disabled together, depending on whether the
                // camera is ready.
                if (IsWebCameraReady)
                {
                    cmdAdjustFormat.Enabled = true;
                    ckbSetThreshold.Enabled = true;
                    ckbCutWindow.Enabled = true;
                    cmdCalibration.Enabled = true;
                    ckbRealTimeTest.Enabled = true;
                    ckbVoice.Enabled = true;
                rbtClick.Enabled = true;
                rbtTime.Enabled = true;
                rbtAuto.Enabled = true;
                    cmdBeginAndPause.Enabled = true;
                    txtInfo.Text = "\r\n请调整视频质量，使图像清晰，以确保阅卷质量。";
                }
                else
                {
                    cmdAdjustFormat.Enabled = false;
                    ckbSetThreshold.Enabled = false;
                    ckbCutWindow.Enabled = false;
                    cmdCalibration.Enabled = false;
                    ckbRealTimeTest.Enabled = false;
                    ckbVoice.Enabled = false;
                    rbtClick.Enabled = false;
                    rbtTime.Enabled = false;
                    rbtAuto.Enabled = false;
                    cmdBeginAndPause.Enabled = false;
                    txtInfo.Text = "\r\n请先将摄像头连接到计算机，并检查是否工作正常。";
                }

                // The overlay is set up whether or not the camera is ready. The auto loop and its
                // start timer are enabled only when it is.
                BecloudInit();
                if (IsWebCameraReady)
                {
                    bleEnableAutoLoop = true;
                    timStartAutoLoop.Enabled = true;
                }
        }


        /// <summary>
        /// Places the overlay form from GetBecloud over picWindow in screen coordinates, taking the
        /// position from tab page 3. It shows the overlay only while ckbCutWindow is checked.
        /// </summary>
        private void BecloudInit()
        {
            //根据picWindow和ckbCutWindow初始化定位窗口及其显示
            //这个函数比较特殊，因为可能在第二遍使用软件前不需要调整clewWindow的大小和位置，
            //更不需要重新指定比对区域,所以ReadAndWriteSettings()函数未能改变clewWindow的大小和位置

            myFrmBecloud = frmBecloud.GetBecloud();
            myFrmBecloud.Show();
            myFrmBecloud.Size = picWindow.Size;
            myFrmBecloud.Location = tcMain.TabPages[3].PointToScreen(picWindow.Location);
            myFrmBecloud.Visible = ckbCutWindow.Checked;
            // An empty cut rectangle becomes the full 640x480 frame, the size set by
            // Set640x480RGB. A rectangle already set is kept across calls.
            if (this.cutWindowRectangle.Equals(new Rectangle(0, 0, 0, 0)))
            {
                this.cutWindowRectangle = new Rectangle(0, 0, 640, 480);
            }
            // Removing the handler before adding it means repeated calls leave exactly one handler
            // attached. Removing a handler that is not attached does nothing.
            this.Move -= new System.EventHandler(frmMain_Move);
            this.Move += new System.EventHandler(frmMain_Move);
            myFrmBecloud.TopMost = true;
        }

        /// <summary>
        /// Recomputes the overlay's screen position from picWindow whenever the main form moves. It
        /// relies on myFrmBecloud, which BecloudInit sets before attaching this handler.
        /// </summary>
        private void frmMain_Move(object sender, EventArgs e)
        {
            myFrmBecloud.Location = tcMain.TabPages[3].PointToScreen(picWindow.Location);
        }
        #endregion

        private void DigitalCameraModeInit()
        {
            DigitalCameraAndScannerModeInit();
        }

        private void ScannerModeInit()
        {
            DigitalCameraAndScannerModeInit();
        }

        /// <summary>
        /// Shared setup for file-based modes. The camera-only controls are disabled, and the cut
        /// window is unchecked so the overlay is not used. The selected-file list starts empty,
        /// which drops any earlier selection. A placeholder image is shown, and Begin stays
        /// disabled here while the prompt asks for image files.
        /// </summary>
        private void DigitalCameraAndScannerModeInit()
        {
            cmdAdjustFormat.Enabled = false;
            ckbSetThreshold.Enabled = true;
            ckbCutWindow.Checked = false;
            ckbCutWindow.Enabled = false;
            cmdCalibration.Enabled = false;
            ckbRealTimeTest.Enabled = false;
            ckbVoice.Enabled = true;
            cmdSelectImage.Visible = true;
            picMain.BringToFront();
            arySelectImageFiles = new ArrayList();

            picMain.Image = Image.FromFile(Application.StartupPath + @"/AnswerCard/无答题卡.JPG");
            cmdBeginAndPause.Enabled = false;
            txtInfo.Text = "\r\n请选择答题卡图像文件！\r\n";

            rbtClick.Visible = false;
            rbtTime.Visible = false;
            rbtAuto.Visible = false;
            nudInterval.Visible = false;
            label5.Visible = false;

            cmdSelectImage.Visible = true;
            cmdSelectImage.Location = new Point(18, 37);

            cmdBeginAndPause.Location = new Point(18, 90);
        }

        

        #endregion

    }
}
