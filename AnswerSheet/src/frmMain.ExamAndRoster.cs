/*
 * Drives the first wizard step of an answer-sheet grading form. The user picks or creates an exam,
 * chooses an answer-card layout and a single or A/B paper type, and edits the answer key and
 * student roster; the step also covers the card preview and blank-card printing. FirstStepBegin
 * loads the exam list and builds the roster and key grid styles once. Choosing an exam fills
 * ds.Key and restores its settings, and choosing a card builds myAnalyzer, which the key column
 * widths and student numbering later read. aryExamID stays index-aligned with cboExamName.
 * FirstStepEnd repeats the Validating checks, writes exam, roster and key through myDataAccess,
 * and records the reading mode before the tab moves on.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;

namespace AnswerSheet
{
	/// <summary>
	/// 设等管理相关的窗口。
	/// </summary>

	public partial class frmMain : System.Windows.Forms.Form
	{
		#region 第一步：定义考试名称、科目类型、设定分值
		/// <summary>
		/// 进入第一步
		/// </summary>
		private void FirstStepBegin()
		{
			// Resets tab tracking and the button flag so step one starts clean; bleIsClickButton
			// is set true only by cmdNextFirst_Click, just before it switches tabs.
			this.intCurrentTabPageIndex = 0;
			this.bleIsClickButton = false;

			// 装载考试名称
			this.LoadEaxmList();
			
			// 选中开始的考试名称
			if (this.strCurrentExamName != null && this.strCurrentExamName.Length == 0)
			{
				// Index 0 is the new-exam entry added by LoadEaxmList; the prompt text then
				// replaces what the editable combo shows without adding an item.
				this.cboExamName.SelectedIndex = 0;
				this.cboExamName.Text = "输入新的考试名称，或选择以前的考试.....";
			}
			else
			{
				// FindStringExact returns -1 when the remembered name is not in the list, which
				// leaves no exam selected.
				this.cboExamName.SelectedIndex = this.cboExamName.FindStringExact(this.strCurrentExamName);
			}

			// 设置鼠标指针样式
			picAnswerCard.Cursor = new Cursor(Application.StartupPath + "/ZoomIn.cur");

			// Selecting the whole text lets the first keystroke replace the prompt or the old
			// name.
			cboExamName.SelectAll();

			// 填充学生名册
			if(dgdStudent.DataSource==null)
			{
				// The roster style is built only while the grid has no data source, so revisiting
				// step one adds neither a duplicate style nor a second ColumnChanging handler.
				dtsStudent = new DataGridTableStyle();
				dtsStudent.MappingName = "Student";
				dtsStudent.AllowSorting = false;
				DataGridColumnStyle myStudent_No = new DataGridTextBoxColumn();
				myStudent_No.MappingName = "student_no";
				myStudent_No.HeaderText = "准考证号";
				myStudent_No.Width = 145;
				myStudent_No.Alignment=System.Windows.Forms.HorizontalAlignment.Left;
				dtsStudent.GridColumnStyles.Add(myStudent_No);
				DataGridColumnStyle myStudent_Name = new DataGridTextBoxColumn();
				myStudent_Name.MappingName = "student_name";
				myStudent_Name.HeaderText = "姓名";
				myStudent_Name.Width = 160;
				myStudent_Name.Alignment=System.Windows.Forms.HorizontalAlignment.Left;
				dtsStudent.GridColumnStyles.Add(myStudent_Name);
				dgdStudent.TableStyles.Add(dtsStudent);


				// The append-score column is added after the style is registered with dgdStudent,
				// but it joins the same style object and so follows the name column.
				DataGridColumnStyle myAppendScore = new DataGridTextBoxColumn();
				myAppendScore.MappingName = "append_score";
				myAppendScore.HeaderText = "附加分";
				myAppendScore.Width = 160;
				myAppendScore.Alignment=System.Windows.Forms.HorizontalAlignment.Right;
				dtsStudent.GridColumnStyles.Add(myAppendScore);

				// An empty filter loads every student row; the view refuses grid-made new rows and
				// is sorted by student number, which GetNextStudent_No relies on to find the
				// highest number at the end.
				this.myDataAccess.FillDataSet("Student", "");
				ds.Student.DefaultView.AllowNew = false;
				ds.Student.DefaultView.Sort = "student_no";
				dgdStudent.DataSource = ds.Student.DefaultView;
				// Roster edits pass through OnStudentColumnChanging before the new value is
				// stored.
				ds.Student.ColumnChanging += new DataColumnChangeEventHandler(OnStudentColumnChanging);
			}

			// 填充标准答案
			if (dgdKey.TableStyles.Count == 0)
			{
				// Built once, guarded by the grid having no table style yet. Column positions
				// matter: exam_id is 0, answersheet_type 1, question_no 2, question_type 3,
				// question_key 4, question_score 5, and options A to O are 6 through 20, which
				// ResetDatagridKeyColumnWidth addresses by index.
				dtsKey = new DataGridTableStyle();
				dtsKey.MappingName = "Key";
				dtsKey.AllowSorting = false;
				DataGridColumnStyle myExamID = new DataGridTextBoxColumn();
				myExamID.MappingName = "exam_id";
				myExamID.HeaderText = "Exam_id";
				// Width 0 keeps exam_id bound to the row but hidden.
				myExamID.Width = 0;
				dtsKey.GridColumnStyles.Add(myExamID);
				DataGridColumnStyle myAnswerSheetType = new DataGridTextBoxColumn();
				myAnswerSheetType.MappingName = "answersheet_type";
				myAnswerSheetType.HeaderText = "答卷类型";
				// Starts hidden; ResetDatagridKeyColumnWidth widens it to 60 only for A/B exams.
				myAnswerSheetType.Width = 0;
				myAnswerSheetType.Alignment=System.Windows.Forms.HorizontalAlignment.Left;
				myAnswerSheetType.ReadOnly = true;
				dtsKey.GridColumnStyles.Add(myAnswerSheetType);

				DataGridColumnStyle myQuestionNo = new DataGridTextBoxColumn();
				myQuestionNo.MappingName = "question_no";
				myQuestionNo.HeaderText = "题号";
				myQuestionNo.Width = 60;
				myQuestionNo.Alignment=System.Windows.Forms.HorizontalAlignment.Left;
				myQuestionNo.ReadOnly = true;
				dtsKey.GridColumnStyles.Add(myQuestionNo);

				
				// Question type is chosen from a two-item combo of single and multiple choice
				// rather than typed.
				CustomDataGridColumnStyle.DataGridComboBoxColumn myQuestionType = new CustomDataGridColumnStyle.DataGridComboBoxColumn();
				myQuestionType.MappingName = "question_type";    
				myQuestionType.HeaderText = "题型";
				myQuestionType.Width = 60;
				myQuestionType.Alignment=System.Windows.Forms.HorizontalAlignment.Left;
				myQuestionType.ComboBox.Items.Add("单选");
				myQuestionType.ComboBox.Items.Add("多选");
				myQuestionType.ComboBox.Width = 59;
				dtsKey.GridColumnStyles.Add(myQuestionType);

				DataGridColumnStyle myKeyValue = new DataGridTextBoxColumn();
				myKeyValue.MappingName = "question_key";
				myKeyValue.HeaderText = "答案";
				myKeyValue.Width = 60;
				myKeyValue.Alignment=System.Windows.Forms.HorizontalAlignment.Left;
				dtsKey.GridColumnStyles.Add(myKeyValue);

				DataGridColumnStyle myScore = new DataGridTextBoxColumn();
				myScore.MappingName = "question_score";
				myScore.HeaderText = "分值";
				myScore.Width = 60;
				myScore.Alignment=System.Windows.Forms.HorizontalAlignment.Left;
				dtsKey.GridColumnStyles.Add(myScore);

				// 创建答案选择按钮
				CustomDataGridColumnStyle.DataGridBoolColumnInherit myOption_A = new CustomDataGridColumnStyle.DataGridBoolColumnInherit();
				// Fifteen check-box columns, one per answer letter A to O, each bound to the
				// ds.Key column of that letter; those beyond the card's largest option count are
				// later given zero width.
				myOption_A.MappingName = "A";
				myOption_A.HeaderText = "A";
				dtsKey.GridColumnStyles.Add(myOption_A);
				CustomDataGridColumnStyle.DataGridBoolColumnInherit myOption_B = new CustomDataGridColumnStyle.DataGridBoolColumnInherit();
				myOption_B.MappingName = "B";
				myOption_B.HeaderText = "B";
				dtsKey.GridColumnStyles.Add(myOption_B);
				CustomDataGridColumnStyle.DataGridBoolColumnInherit myOption_C = new CustomDataGridColumnStyle.DataGridBoolColumnInherit();
				myOption_C.MappingName = "C";
				myOption_C.HeaderText = "C";
				dtsKey.GridColumnStyles.Add(myOption_C);
				CustomDataGridColumnStyle.DataGridBoolColumnInherit myOption_D = new CustomDataGridColumnStyle.DataGridBoolColumnInherit();
				myOption_D.MappingName = "D";
				myOption_D.HeaderText = "D";
				dtsKey.GridColumnStyles.Add(myOption_D);
				CustomDataGridColumnStyle.DataGridBoolColumnInherit myOption_E = new CustomDataGridColumnStyle.DataGridBoolColumnInherit();
				myOption_E.MappingName = "E";
				myOption_E.HeaderText = "E";
				dtsKey.GridColumnStyles.Add(myOption_E);
				CustomDataGridColumnStyle.DataGridBoolColumnInherit myOption_F = new CustomDataGridColumnStyle.DataGridBoolColumnInherit();
				myOption_F.MappingName = "F";
				myOption_F.HeaderText = "F";
				dtsKey.GridColumnStyles.Add(myOption_F);
				CustomDataGridColumnStyle.DataGridBoolColumnInherit myOption_G = new CustomDataGridColumnStyle.DataGridBoolColumnInherit();
				myOption_G.MappingName = "G";
				myOption_G.HeaderText = "G";
				dtsKey.GridColumnStyles.Add(myOption_G);
				CustomDataGridColumnStyle.DataGridBoolColumnInherit myOption_H = new CustomDataGridColumnStyle.DataGridBoolColumnInherit();
				myOption_H.MappingName = "H";
				myOption_H.HeaderText = "H";
				dtsKey.GridColumnStyles.Add(myOption_H);
				CustomDataGridColumnStyle.DataGridBoolColumnInherit myOption_I = new CustomDataGridColumnStyle.DataGridBoolColumnInherit();
				myOption_I.MappingName = "I";
				myOption_I.HeaderText = "I";
				dtsKey.GridColumnStyles.Add(myOption_I);
				CustomDataGridColumnStyle.DataGridBoolColumnInherit myOption_J = new CustomDataGridColumnStyle.DataGridBoolColumnInherit();
				myOption_J.MappingName = "J";
				myOption_J.HeaderText = "J";
				dtsKey.GridColumnStyles.Add(myOption_J);
				CustomDataGridColumnStyle.DataGridBoolColumnInherit myOption_K = new CustomDataGridColumnStyle.DataGridBoolColumnInherit();
				myOption_K.MappingName = "K";
				myOption_K.HeaderText = "K";
				dtsKey.GridColumnStyles.Add(myOption_K);
				CustomDataGridColumnStyle.DataGridBoolColumnInherit myOption_L = new CustomDataGridColumnStyle.DataGridBoolColumnInherit();
				myOption_L.MappingName = "L";
				myOption_L.HeaderText = "L";
				dtsKey.GridColumnStyles.Add(myOption_L);
				CustomDataGridColumnStyle.DataGridBoolColumnInherit myOption_M = new CustomDataGridColumnStyle.DataGridBoolColumnInherit();
				myOption_M.MappingName = "M";
				myOption_M.HeaderText = "M";
				dtsKey.GridColumnStyles.Add(myOption_M);
				CustomDataGridColumnStyle.DataGridBoolColumnInherit myOption_N = new CustomDataGridColumnStyle.DataGridBoolColumnInherit();
				myOption_N.MappingName = "N";
				myOption_N.HeaderText = "N";
				dtsKey.GridColumnStyles.Add(myOption_N);
				CustomDataGridColumnStyle.DataGridBoolColumnInherit myOption_O = new CustomDataGridColumnStyle.DataGridBoolColumnInherit();
				myOption_O.MappingName = "O";
				myOption_O.HeaderText = "O";
				dtsKey.GridColumnStyles.Add(myOption_O);
				dgdKey.TableStyles.Add(dtsKey);

				// Both handlers are attached inside the once-only block, so each runs a single
				// time per edit; Key_ColumnChanged keeps the total and the warnings current.
				ds.Key.ColumnChanging += new DataColumnChangeEventHandler(OnKeyColumnChanging);
				ds.Key.ColumnChanged += new DataColumnChangeEventHandler(Key_ColumnChanged);
			}
		}



		/// <summary>
		/// 当分值被修改后，显示总分值
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Key_ColumnChanged(object sender, DataColumnChangeEventArgs e)
		{
			// Score, key and paper-type edits change the totals and the empty-key warnings, so
			// edits to other columns skip the recount.
			if (e.Column.ColumnName == "question_score" || e.Column.ColumnName == "question_key" || e.Column.ColumnName == "answersheet_type")
			{
				this.DisplayTotalScore();
			}
		}
        

        /// <summary>
        /// 计算总分值
        /// </summary>
        private void DisplayTotalScore()
        {
            // Per paper, counts questions with an empty key and with zero score and sums the
            // nonzero scores; rows typed "A" feed the A counters and any other type value feeds
            // the B counters.
            int intKeyNoA = 0;
            int intKeyNoB = 0;
            int intScoreNoA = 0;
            int intScoreNoB = 0;
            float fltScoreSumA = 0;
            float fltScoreSumB = 0;
            for (int i = 0; i < this.ds.Key.Count; i++)
            {
                DataRow myRow = this.ds.Key[i];
                // Deleted rows are skipped because reading their fields would throw; they no
                // longer count toward totals.
                if (myRow.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                string strType = myRow["answersheet_type"].ToString();
                string strKey = myRow["question_key"].ToString();
                float fltScore = Convert.ToSingle(myRow["question_score"]);
                if (strType == "A")
                {
                    // Example: A rows with scores 2, 0, 3 and keys "A", "", "C" give fltScoreSumA
                    // 5, intScoreNoA 1 and intKeyNoA 1.
                    if (fltScore == 0)
                    {
                        intScoreNoA++;
                    }
                    else
                    {
                        fltScoreSumA += fltScore;
                    }
                    if (strKey == "")
                    {
                        intKeyNoA++;
                    }
                }
                else
                {
                    if (fltScore == 0)
                    {
                        intScoreNoB++;
                    }
                    else
                    {
                        fltScoreSumB += fltScore;
                    }
                    if (strKey == "")
                    {
                        intKeyNoB++;
                    }
                }
            }
            System.Text.StringBuilder stbErrorText = new System.Text.StringBuilder("");
            // For a single-paper exam only the A figures are reported; B rows, if any, are left
            // out of the label and warnings.
            if (this.bleIsAB == false)
            {
                this.lblKeySum.Text = "满分：" + fltScoreSumA.ToString();
                if (intKeyNoA > 0)
                {
                    stbErrorText.Append("\r\n" + intKeyNoA.ToString() + "道题目的标准答案为空！");
                }
                if (intScoreNoA > 0)
                {
                    stbErrorText.Append("\r\n" + intScoreNoA.ToString() + "道题目的分值为0！");
                }
            }
            else
            {
                lblKeySum.Text = "A卷满分：" + fltScoreSumA.ToString() + "        B卷满分：" + fltScoreSumB.ToString();
                // Example: A/B sums of 50 and 48 put the mismatch warning first, followed by the
                // per-paper empty-key and zero-score lines.
                if (fltScoreSumA != fltScoreSumB)
                {
                    stbErrorText.Append("A卷与B卷总分值不一致！");
                }
                if (intKeyNoA > 0)
                {
                    stbErrorText.Append("\r\nA卷中有" + intKeyNoA.ToString() + "道题目的标准答案为空！");
                }
                if (intKeyNoB > 0)
                {
                    stbErrorText.Append("\r\nB卷中有" + intKeyNoB.ToString() + "道题目的标准答案为空！");
                }
                if (intScoreNoA > 0)
                {
                    stbErrorText.Append("\r\nA卷中有" + intScoreNoA.ToString() + "道题目的分值为0！");
                }
				if (intScoreNoB > 0)
				{
					stbErrorText.Append("\r\nB卷中有" + intScoreNoB.ToString() + "道题目的分值为0！");
				}
			}
            // The warnings hang on lblKeySum through the error provider; an empty string clears
            // the icon, so a complete key shows no error.
            errProvider.SetError(lblKeySum, stbErrorText.ToString());
        }

		/// <summary>
		/// 装载考试名称
		/// </summary>
		private void LoadEaxmList()
		{
			// An empty filter loads every exam.
			this.myDataAccess.FillDataSet("Exam", "");

			this.cboExamName.BeginUpdate();
			this.cboExamName.Items.Clear();
			// Slot 0 of both the combo and aryExamID stands for a new exam, so aryExamID[0] stays
			// 0 and combo item k maps to aryExamID[k]. Example: two stored exams give three combo
			// items and an array of length 3 with ids at 1 and 2.
			this.cboExamName.Items.Add("新的考试......");
			aryExamID = new int[ds.Exam.Rows.Count + 1];
			int i = 1;
			foreach (DataRow myRow in ds.Exam.Rows)
			{
				this.cboExamName.Items.Add(myRow["exam_name"]);
				aryExamID[i] = (int)myRow["exam_id"];
				i++;
			}
			this.cboExamName.EndUpdate();
		}


		/// <summary>
		/// 选择考试名称，则显示该考试的其它基本情况
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cboExamName_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// 设置考试名称下拉框索引
			this.intCurrentExamNameSelectIndex = this.cboExamName.SelectedIndex;
			
			// 设置当前考试编号
			if (this.cboExamName.SelectedIndex == 0)
			{
				// Index 0 means a new, unsaved exam: ID 0 and the saved flag cleared so
				// FirstStepEnd inserts it instead of updating.
				this.intCurrentExamID = 0;
				this.bleNewExamHaveSaved = false;
			}
			else
			{
				// Relies on LoadEaxmList keeping aryExamID aligned with the combo items.
				this.intCurrentExamID = this.aryExamID[this.intCurrentExamNameSelectIndex];
			}
			
			// For the "new exam" entry the ID is 0, so the key table is filled with whatever rows
			// carry exam_id 0.
			// Mono's DataGrid breaks on the reset a fill raises, so the grid is unbound meanwhile.
			this.dgdKey.DataSource = null;
			this.myDataAccess.FillDataSet("Key", " WHERE exam_id = " + this.intCurrentExamID.ToString());
			this.dgdKey.DataSource = this.ds.Key.DefaultView;

			// 使自动设置答案功能暂时失效
			this.bleEnableAutoCreateKeies = false;
			// New-exam defaults: an Exam folder under the program directory, no card chosen,
			// single paper, and print and delete disabled.
			if (this.cboExamName.SelectedIndex == 0)
			{
				this.txtSavePath.Text = Application.StartupPath + "/Exam";
				this.cboAnswerCard.SelectedIndex = -1;
				this.cboAnswerCard.SelectedIndex = -1;
				this.cboAnswerCard.Text = "请选择答题卡......";
				this.rdbUnity.Checked = true;
				this.cmdPrintBlank.Enabled = false;
				this.cmdDeleteExam.Enabled = false;
				this.bleEnableAutoCreateKeies = true;
			}
			else
			{
				// The exam row is found by id in ds.Exam, filled by LoadEaxmList; its stored
				// folder, card and paper type are copied into the controls, whose own change
				// handlers can run here while the auto-create flag is off.
				DataRow myRow = this.ds.Exam.FindByexam_id(this.aryExamID[this.intCurrentExamNameSelectIndex]);
				this.txtSavePath.Text = (string) myRow["save_path"];
				this.cboAnswerCard.SelectedValue = myRow["answercard_id"];
				this.rdbIsAB.Checked = (bool) myRow["isAB"];
				this.rdbUnity.Checked = ! this.rdbIsAB.Checked;
				this.cmdDeleteExam.Enabled = true;
				
				// 使数据准备完毕
				this.FromKeyToOptionBatch();
				// The flag goes back on just before the one explicit AutoCreateKeies call, after
				// the key rows and options are loaded.
				this.bleEnableAutoCreateKeies = true;
				this.AutoCreateKeies();
			}
			// The folder dialog opens on the exam's folder.
			this.fbdSavePath.SelectedPath = this.txtSavePath.Text;
			// Key rows are listed by paper type and then by question number; AllowNew off keeps
			// the grid from adding rows.
			this.ds.Key.DefaultView.Sort = "answersheet_type, question_no";
			this.ds.Key.DefaultView.AllowNew = false;
			this.dgdKey.DataSource = this.ds.Key.DefaultView;
		}

		/// <summary>
		/// 触发删除当前考试资料
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cmdDeleteExam_Click(object sender, System.EventArgs e)
		{
			// The delete button is enabled only after a stored exam is chosen, so the selected
			// index points at a real id in aryExamID.
			string strExamName = this.cboExamName.SelectedItem.ToString();
			// No is the default button, so pressing Enter keeps the data.
			if (DialogResult.Yes == MessageBox.Show("是否要删除“" + strExamName + "”的资料？", "注意：", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
			{
				// On success the list is reloaded and the combo returns to the new-exam entry with
				// the remembered name cleared; on failure nothing is reloaded.
				if (this.myDataAccess.DeleteExam(this.aryExamID[this.intCurrentExamNameSelectIndex]))
				{
					
					// 重新装载考试名称
					this.LoadEaxmList();
					this.strCurrentExamName = "";
					this.cboExamName.SelectedIndex = 0;
					MessageBox.Show("“" + strExamName + "”的资料已被删除！", "慧眼数码阅卷王 2010", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else
				{
					MessageBox.Show("删除“" + strExamName + "”的资料时出现错误，资料未被删除！", "警告：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
		}

		/// <summary>
		/// 改变保存路径
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cmdChangeSavePath_Click(object sender, System.EventArgs e)
		{
			// 选择保存路径
			if (fbdSavePath.ShowDialog() == DialogResult.OK)
			{
				// The path changes only when the dialog is confirmed.
				txtSavePath.Text = fbdSavePath.SelectedPath;
			}
		}
		
		/// <summary>
		/// 修改当前答题卡布局
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cboAnswerCard_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The preview picture and the layout file share the card's displayed name under the
			// AnswerCard folder, as .JPG and .xml.
			string strAnswerCardPath = Application.StartupPath + "/AnswerCard/" + this.cboAnswerCard.Text + ".JPG";
			if (File.Exists(strAnswerCardPath) == false)
			{
				// Without a picture a placeholder image is shown and blank-card printing is turned
				// off.
				strAnswerCardPath = Application.StartupPath + "/AnswerCard/无答题卡.JPG";
				this.cmdPrintBlank.Enabled = false;
			}
			else
			{
				this.cmdPrintBlank.Enabled = true;
			}
			// The previous card picture is released with its file.
			if (this.picAnswerCard.Image != null) this.picAnswerCard.Image.Dispose();
			this.picAnswerCard.Image = Image.FromFile(strAnswerCardPath);
			
			
			/// 当选定改答题卡后，装载答题卡分析器，并在内存中保存各题的选项信息，当点击“自动设置标准答案”按钮时，不用
			/// 再次读写硬盘
			if (this.cboAnswerCard.SelectedIndex >= 0)
			{
				strAnswerCardPath = Application.StartupPath + "/AnswerCard/" + this.cboAnswerCard.Text + ".xml";
				myAnalyzer = new clsAnswerCardAnalyzer(strAnswerCardPath);
				//用来记录每题的选项数
				htQuestionOptionCount = new Hashtable();
				htQuestionOptionCount.Clear();
				for (int i = 0; i < myAnalyzer.QuestionCount; i++)
				{
					htQuestionOptionCount.Add((i + 1), myAnalyzer.Questions[i].ValueCount);
				}

				// 启动或禁止设置答卷类型的面板
				if (myAnalyzer.HasAB)
				{
					this.groupBox2.Enabled = true;
				}
				else
				{
					this.rdbUnity.Checked = true;
					this.groupBox2.Enabled = false;
				}

				// 装载答案选项
				this.AutoCreateKeies();

				// 设置题号下拉框
				cboStartNo.Items.Clear();
				cboEndNo.Items.Clear();
				for (int i = 1; i <= myAnalyzer.QuestionCount; i++)
				{
					cboStartNo.Items.Add(i);
					cboEndNo.Items.Add(i);
				}
				// Each range selector starts at its first item, so the default range is question 1
				// to 1.
				cboAnswerSheetType.SelectedIndex = 0;
				cboStartNo.SelectedIndex = 0;
				cboEndNo.SelectedIndex = 0;
				cboQuestionType.SelectedIndex = 0;
				cboScore.SelectedIndex = 0;

				// 解除标签控件的禁止状态
				this.tabControl1.Enabled = true;
				// Reads myAnalyzer, so the widths are reset only after the analyzer for this card
				// exists.
				this.ResetDatagridKeyColumnWidth();
			}
			else
			{
				// With no card selected the tab pages stay disabled.
				this.tabControl1.Enabled = false;
			}
			
		}

		/// <summary>
		/// 移开考试名称
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cboExamName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Rejects empty text and both prompt strings, so a prompt can never be saved as an
			// exam name; an accepted name is shown in the window title.
			if (cboExamName.Text.Length == 0
				|| cboExamName.Text == "输入新的考试名称，或选择以前的考试....."
				|| cboExamName.Text == "新的考试......")
			{
				MessageBox.Show("请输入新的考试名称或选择其它的考试。", "注意：", MessageBoxButtons.OK, MessageBoxIcon.Information);
				// A rejected name resets the title and keeps focus on the combo.
				this.Text = strAppName;
				e.Cancel = true;
			}
			else
			{
				this.Text = strAppName + "——" + cboExamName.Text;
			}
		}
		
		/// <summary>
		/// 移开保存路径
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void txtSavePath_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// A missing folder is created at once; an empty or malformed path makes the
				// Directory calls throw, which lands in the catch and cancels the focus change.
				if (Directory.Exists(txtSavePath.Text) == false)
				{
					Directory.CreateDirectory(txtSavePath.Text);
				}
				// 自动改变成够格式的路径
				txtSavePath.Text = Path.GetFullPath(txtSavePath.Text);
			}
			catch
			{
				MessageBox.Show("保存路径不能为空，或含有无效字符，请重新选择路径。", "注意：", MessageBoxButtons.OK, MessageBoxIcon.Information);
				e.Cancel = true;
			}
		}
		
		/// <summary>
		/// 选择答题卡布局是否正确
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cboAnswerCard_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Index -1 means no card is selected, whatever text the combo shows.
			if (cboAnswerCard.SelectedIndex == -1)
			{
				MessageBox.Show("请选择一种答题卡，然后再进行下一步操作。", "注意：", MessageBoxButtons.OK, MessageBoxIcon.Information);
				e.Cancel = true;
			}
		}

		/// <summary>
		/// 结束第一步：检查并保存考试、考生名册和标准答案
		/// </summary>
		/// <returns>全部保存成功时为true</returns>
		private bool FirstStepEnd()
		{
			// 与各Validating事件相同的检查
			CancelEventArgs myCancel = new CancelEventArgs();
			// Each check runs only if the previous one passed, so at most one message appears and
			// the shared CancelEventArgs carries the result.
			this.cboExamName_Validating(this, myCancel);
			if (myCancel.Cancel == false) this.txtSavePath_Validating(this, myCancel);
			if (myCancel.Cancel == false) this.cboAnswerCard_Validating(this, myCancel);
			if (myCancel.Cancel)
			{
				return false;
			}

			// 保存考试
			bool bleReturnValue;
			this.strCurrentExamName = this.cboExamName.Text;
			// Only a new exam not yet saved is inserted; afterwards intCurrentExamID holds the new
			// id, so later calls take the update branch.
			if (this.intCurrentExamID == 0 && this.bleNewExamHaveSaved == false)
			{
				bleReturnValue = this.myDataAccess.InsertToExam(this.strCurrentExamName, (int)this.cboAnswerCard.SelectedValue, this.rdbIsAB.Checked, this.txtSavePath.Text);
				this.myDataAccess.FillDataSet("Exam", "");
				// The new exam's id is taken as the largest exam_id after the reload.
				this.intCurrentExamID = (int)this.ds.Exam.Compute("MAX(exam_id)", "");
				this.bleNewExamHaveSaved = true;
				// 新考试的标准答案使用新的考试编号
				foreach (DataRow myRow in this.ds.Key.Select(null, null, DataViewRowState.CurrentRows))
				{
					// Only current rows are touched; key rows loaded under ID 0 now point at the
					// new exam before UpdateToKey writes them.
					myRow["exam_id"] = this.intCurrentExamID;
				}
			}
			else
			{
				bleReturnValue = this.myDataAccess.UpdateToExam(this.intCurrentExamID, this.strCurrentExamName, (int)this.cboAnswerCard.SelectedValue, this.rdbIsAB.Checked, this.txtSavePath.Text);
			}

			// 保存考生名册和标准答案
			bleReturnValue = this.myDataAccess.UpdateToStudent() && bleReturnValue;
			bleReturnValue = this.myDataAccess.UpdateToKey() && bleReturnValue;

			// 阅卷方式
			if (this.rdbWebCamera.Checked)
			{
				// The reading mode follows the radio buttons, with manual input as the fallback
				// when none of the three device options is checked.
				this.opmCurrentOperateMode = OperateMode.WebCamera;
			}
			else if (this.rdbDigitalCamera.Checked)
			{
				this.opmCurrentOperateMode = OperateMode.DigitalCamera;
			}
			else if (this.rdbScanner.Checked)
			{
				this.opmCurrentOperateMode = OperateMode.Scanner;
			}
			else
			{
				this.opmCurrentOperateMode = OperateMode.ManualInput;
			}
			return bleReturnValue;
		}

		/// <summary>
		/// 保存对考试资料的修改，进行第二步
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cmdNextFirst_Click(object sender, System.EventArgs e)
		{
			if (this.FirstStepEnd())
			{
				// Stays on step one when any check or save fails; otherwise it runs
				// GetRadioAnswerCardItems and marks the tab change as button-driven before
				// selecting tab 1.
				this.GetRadioAnswerCardItems();
				bleIsClickButton = true;
				tcMain.SelectedIndex = 1;
			}
		}

		#endregion

		#region 第二步：设置答题卡布局
		/// <summary>
		/// 调整答卷类型面板
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void rdbIsAB_CheckedChanged(object sender, System.EventArgs e)
		{
			// bleIsAB is read by DisplayTotalScore and ResetDatagridKeyColumnWidth.
			this.bleIsAB = this.rdbIsAB.Checked;
			this.AutoCreateKeies();

			// dtsKey stays null until FirstStepBegin builds the key style, so an early radio
			// change skips the grid work.
			if (dtsKey != null)
			{
				if (bleIsAB)
				{
					cboAnswerSheetType.Enabled = true;
				}
				else
				{
					// A single paper forces the paper-type selector to its first entry and locks
					// it.
					cboAnswerSheetType.SelectedIndex = 0;
					cboAnswerSheetType.Enabled = false;
				}

				this.ResetDatagridKeyColumnWidth();
			}
		}
		/// <summary>
		/// 调整标准答案面板的宽度
		/// </summary>
		private void ResetDatagridKeyColumnWidth()
		{
			// Option columns share 220 pixels, less 60 when the paper-type column is shown, with a
			// floor of 20 each. Example: single paper with four options gives 220/4 = 55; A/B with
			// eight gives 160/8 = 20; fifteen options give 220/15 = 14, raised to 20.
			int totalWidth = 220;
			const int intButtonWidth = 20;
			if (this.bleIsAB)
			{
				dtsKey.GridColumnStyles[1].Width = 60;
				totalWidth -= 60;
			}
			else
			{
				dtsKey.GridColumnStyles[1].Width = 0;
			}
			int optionColumnSingleWidth = totalWidth / myAnalyzer.QuestionValueCountMax;
			if (optionColumnSingleWidth < intButtonWidth)
			{
				optionColumnSingleWidth = intButtonWidth;
			}
			// Columns from index 6 (A) up to the card's largest option count get the width; the
			// rest up to index 20 (O) are hidden. Example: a maximum of 4 shows indices 6 to 9 and
			// sets 10 to 20 to zero.
			for (int i = 6; i < myAnalyzer.QuestionValueCountMax + 6; i++)
			{
				dtsKey.GridColumnStyles[i].Width = optionColumnSingleWidth;
			}
			// 将剩余列的宽度设置为0
			for (int i = (myAnalyzer.QuestionValueCountMax + 6); i <= 20; i++)
			{
				dtsKey.GridColumnStyles[i].Width = 0;
			}

		}
		
		/// <summary>
		/// 鼠标单击 picAnswerCard 的事件响应
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void picAnswerCard_Click(object sender, System.EventArgs e)
		{
			// 判断图片是否是缩小了的 
			if (picAnswerCard.Width == 320)
			{
				// 放大操作
				picAnswerCard.Size = new Size(576, 432);
				// Width 320 marks the small 320×240 preview; enlarging keeps the top-left corner,
				// grows to 576×432, and switches cursor and tip to zoom out.
				picAnswerCard.Cursor = new Cursor(Application.StartupPath + "/ZoomOut.cur"); 
				tipMain.SetToolTip(picAnswerCard, "单击鼠标，缩小图像。");
			}
			else
			{
				// 缩小操作
				picAnswerCard.Location = new Point(104, 144);
				// Shrinking also moves the box back to 104,144 and restores the zoom-in cursor and
				// tip.
				picAnswerCard.Size = new Size(320, 240);
				picAnswerCard.Cursor = new Cursor(Application.StartupPath + "/ZoomIn.cur"); 
				tipMain.SetToolTip(picAnswerCard, "单击鼠标，放大图像。");
			}
		}

		/// <summary>
		/// 鼠标离开 picAnswerCard 时的事件响应（为了防止出现图像太大，充满屏幕的情况）
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void picAnswerCard_MouseLeave(object sender, System.EventArgs e)
		{
			// Any size other than the 320-wide preview is shrunk when the mouse leaves, the same
			// way as a second click.
			if (picAnswerCard.Width != 320)
			{
				// 缩小操作
				picAnswerCard.Location = new Point(104, 144);
				picAnswerCard.Size = new Size(320, 240);
				picAnswerCard.Cursor = new Cursor(Application.StartupPath + "/ZoomIn.cur");
				tipMain.SetToolTip(picAnswerCard, "单击鼠标，放大图像。");
			}
		}
		
		/// <summary>
		/// 单击打印空白答题卡
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cmdPrintBlank_Click(object sender, System.EventArgs e)
		{
			// Missing.Value fills each optional argument of Workbooks.Open.
			object missing = System.Reflection.Missing.Value;
			string strFilePath = Application.StartupPath + "/AnswerCard/答题卡.XLS";

            // Blank cards are sheets of one workbook; sheet combo index + 1 is activated because
            // Excel numbers sheets from 1, and Excel is then shown for the user to print.
            Microsoft.Office.Interop.Excel.Application app = new Microsoft.Office.Interop.Excel.ApplicationClass();
            Microsoft.Office.Interop.Excel.Workbook book = app.Workbooks.Open(strFilePath,
				missing, missing, missing, missing, 
				missing, missing, missing, missing, 
				missing, missing, missing, missing, 
				missing, missing);
            ((Microsoft.Office.Interop.Excel._Worksheet)book.Sheets[this.cboAnswerCard.SelectedIndex + 1]).Activate();
			app.Visible = true;
		}
		#endregion

		#region 名册录入
		/// <summary>
		/// 名册当前单元格改变后，同步名册的当前行位置
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dgdStudent_CurrentCellChanged(object sender, System.EventArgs e)
		{
			// Keeps the currency manager's position on the row of the grid's current cell.
			BindingContext[ds.Student].Position = dgdStudent.CurrentCell.RowNumber;
		}

		/// <summary>
		/// 增加一名学生到考试中
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cmdAddStudent_Click(object sender, System.EventArgs e)
		{
			// An empty string means the next number would be longer than the card's student-number
			// field.
			string strNextNo = this.GetNextStudent_No();
			if (strNextNo == "")
			{
				MessageBox.Show("准考证号已到最大编号，不能再继续增加！", "注意：", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			// Mono's DataGrid breaks when a row is added to its empty view, so the grid is unbound
			// for the first row.
			if (this.ds.Student.DefaultView.Count == 0) this.dgdStudent.DataSource = null;
			// Values fill student_no, student_name and append_score in column order, with a
			// placeholder name and zero extra score.
			this.ds.Student.Rows.Add(new object[] { strNextNo, "姓名", 0 });
			this.dgdStudent.DataSource = this.ds.Student.DefaultView;
			// Moves the cursor to the first cell of the row at the table's last index.
			DataGridCell myCell = new DataGridCell(this.ds.Student.Rows.Count - 1, 0);
			dgdStudent.CurrentCell = myCell;
		}

		/// <summary>
		/// 得到下一个考生的编号
		/// </summary>
		/// <returns></returns>
		private string GetNextStudent_No()
		{
			string strResult = "";
			DataView dvStudent = ds.Student.DefaultView;
			if (dvStudent.Count > 0)
			{			
				// The view is sorted by student_no, so with equal-length numbers the last row
				// holds the largest. Example: "00099" becomes 100, formatted with D5 as "00100".
				string strLastNo = (string) dvStudent[dvStudent.Count-1]["student_no"];
				Int64 intLastNo = Convert.ToInt64(strLastNo);
				intLastNo++;
				
				strResult = intLastNo.ToString("D" + strLastNo.Length.ToString());
				// A number longer than the card's field returns "", which the add button reports
				// as the limit.
				if (strResult.Length > myAnalyzer.Student_NoLength)
				{
					strResult = "";
				}
			}
			else
			{
				if (this.txtFirstStudentNO.Text.Length > 0)
				{
					// The first student takes the typed start number exactly as entered.
					strResult = this.txtFirstStudentNO.Text;
				}
				else
				{
					// Otherwise 1 is zero-padded to the card's number length. Example: length 6
					// takes Substring(14) and gives "000001".
					string strAllNo = "00000000000000000001";
					strResult = strAllNo.Substring(20 - myAnalyzer.Student_NoLength);
				}
			}
			return strResult;
		}

		/// <summary>
		/// 删除学生
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cmdDeleteStudent_Click(object sender, System.EventArgs e)
		{
			ArrayList aryDeletingRow = new ArrayList();
			// Selected rows are gathered from last to first, so deleting in that order leaves each
			// lower view index still pointing at its row as deleted rows drop out of the view.
			int i = BindingContext[ds.Student].Count - 1;
			for (; i >= 0; i--)
			{
				if (dgdStudent.IsSelected(i))
				{
					aryDeletingRow.Add(i);
				}
			}
			
			
			if (aryDeletingRow.Count == 0)
			{
				MessageBox.Show("请先选定需要删除的行。", "注意：", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			IEnumerator myEnumerator = aryDeletingRow.GetEnumerator();
			while (myEnumerator.MoveNext())
			{
				// Row.Delete marks loaded rows as deleted and drops newly added ones; the view
				// hides both.
				ds.Student.DefaultView[(int) myEnumerator.Current].Row.Delete();
			}
		}

		/// <summary>
		/// 按名册格式粘贴考生名册
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cmdPlasterStudent_Click(object sender, System.EventArgs e)
		{
			// The grid is unbound while rows are added and rebound afterwards, whether or not the
			// paste failed.
			this.dgdStudent.DataSource = null;
			try
			{
				IDataObject myData = Clipboard.GetDataObject();
				if (myData.GetDataPresent(DataFormats.Text))
				{
					// Unicode text keeps Chinese names; Mono hands the Text format over as Latin-1.
					string strText = (string) myData.GetData(DataFormats.UnicodeText);
					StringReader myStringReader = new StringReader(strText);
					string[] aryInput = new string[3];
					string strReadLine = "";
					while ((strReadLine = myStringReader.ReadLine()) != null)
					{
						strReadLine = strReadLine.Trim();
						System.Text.RegularExpressions.Regex reg = 
							new System.Text.RegularExpressions.Regex(@"\s");
						// Each trimmed line splits on whitespace into at most three parts: number,
						// name, and the remainder as the append score. Example: "0001 Name 5"
						// gives "0001", "Name", "5".
						aryInput = reg.Split(strReadLine, 3);
						aryInput[1] = aryInput[1].Trim();
						// Rows go in as strings for the table to convert; a line with no second
						// field throws on aryInput[1], stopping the paste with the lines before it
						// already added.
						ds.Student.Rows.Add(aryInput);
					}
				}
			}
			catch(Exception)
			{	
				// 检查复制的名册格式是否正确
				MessageBox.Show("粘贴考生名册时出错！\r\n请检查复制的考生名册格式是否正确？准考证号是否重复？", "警告：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			this.dgdStudent.DataSource = ds.Student.DefaultView;
		}

		/// <summary>
		/// 导入考生名册
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cmdImportStudent_Click(object sender, System.EventArgs e)
		{
			ofdImportFile.Title = "导入考生名册文件";
			ofdImportFile.Multiselect = false;
			ofdImportFile.DefaultExt = "txt";
			ofdImportFile.Filter = "文本文件|*.txt|所有文件|*.*";
			// The dialog opens in the exam's folder.
			ofdImportFile.InitialDirectory = txtSavePath.Text;

			DialogResult myDialogReult = ofdImportFile.ShowDialog();
			if (myDialogReult == DialogResult.OK)
			{
				// 删除当前考试中的所有考生名册（因为以前的名册不一定与现在的同类型班级一致）
				this.DeleteAllStudents();

				// 导入新的名册
				this.ImportStudentFromFile(ofdImportFile.FileName);
			}
		}

		/// <summary>
		/// 清空学生数据
		/// </summary>
		private void DeleteAllStudents()
		{
			// Clearing works through the grid: every row is selected, the delete handler removes
			// them, and FirstStepEnd then validates and saves so the deletions are written before
			// the import adds rows.
			int intCurrentStudentCount = this.BindingContext[ds.Student].Count;
			if (intCurrentStudentCount > 0)
			{
				// 选中所有的行
				for (int i = 0; i < intCurrentStudentCount; i++)
				{
					dgdStudent.Select(i);
				}
				// 删除所有行
				this.cmdDeleteStudent_Click(this, new System.EventArgs());
				// 重新生成选项数据
				this.FirstStepEnd();
			}
			return;
		}
		
		/// <summary>
		/// 从文件导入学生数据
		/// </summary>
		/// <param name="p_File"></param>
		/// <returns></returns>
		private bool ImportStudentFromFile(string p_File)
		{
			bool bleReturnValue = false;
			string strReadLine;
			string[] aryInput = new string[3];
			this.dgdStudent.DataSource = null;
			try
			{
				// Reads with the system default code page unless the file starts with a byte-order
				// mark, which then decides the encoding.
				using (StreamReader myReader = new StreamReader(p_File, System.Text.Encoding.Default,true))
				{
					while ((strReadLine = myReader.ReadLine()) != null)
					{
						strReadLine = strReadLine.Trim();
						System.Text.RegularExpressions.Regex reg = 
							new System.Text.RegularExpressions.Regex(@"\s");
						// Same three-part split as the clipboard paste: number, name, append
						// score.
						aryInput = reg.Split(strReadLine, 3);
						aryInput[1] = aryInput[1].Trim();
						ds.Student.Rows.Add(aryInput);
					}
				}
				// True only when every line was added; on an error the earlier lines stay in the
				// table.
				bleReturnValue = true;
			}
			catch
			{	
				// 检查复制的名册格式是否正确
				MessageBox.Show("从" + p_File + "导入考生名册数据时出错！\r\n\r\n请检查文件格式是否正确？准考证号是否重复?", "警告：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			// Rebinding happens on success and failure alike.
			this.dgdStudent.DataSource = ds.Student.DefaultView;
			return bleReturnValue;
		}

		/// <summary>
		/// 导出考生名册到文本文件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cmdExportStudent_Click(object sender, System.EventArgs e)
		{
			ofdImportFile.Title = "导出考生名册到文本文件";
			ofdImportFile.Multiselect = false;
			ofdImportFile.DefaultExt = "txt";
			ofdImportFile.Filter = "文本文件|*.txt|所有文件|*.*";
			ofdImportFile.InitialDirectory = txtSavePath.Text;
			// The open-file dialog is reused for saving, so the existence check is turned off to
			// allow a new file name.
			ofdImportFile.CheckFileExists = false;

			DialogResult myDialogReult = ofdImportFile.ShowDialog();
			if (myDialogReult == DialogResult.OK)
			{
				// 将名册导出到文本文件
				this.ExportStudentToFile(ofdImportFile.FileName);
			}
			// Restored because the import button shares this dialog and expects an existing file.
			ofdImportFile.CheckFileExists = true;
		}
		
		#endregion
	}
}
