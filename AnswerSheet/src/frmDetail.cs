/*
 * Shows one score book entry, with its answer rows in a grid beside the scanned card image, and
 * lets the user enter or correct it. The constructor takes the score row and the shared tables,
 * binds the boxes and grid, and then picks a mode: "Add" unlocks the boxes and builds blank answer
 * rows once the sheet type is accepted; any other mode shows the saved card image with
 * click-to-zoom, and the modify button unlocks editing. Editing an answer in the grid re-marks
 * that row against the key table and recomputes score and total on the score row. Handlers placed
 * on the caller's tables are removed on Closing, and the image is released on FormClosing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.Configuration;

namespace AnswerSheet
{
	/// <summary>
	/// frmDetail 的摘要说明。
	/// </summary>
	public class frmDetail : System.Windows.Forms.Form
	{
		private System.Windows.Forms.DataGrid dgdAnswerSheet;
		private System.Windows.Forms.PictureBox picImage;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtStudent_No;
		private System.Windows.Forms.TextBox txtStudent_Name;
		private System.Windows.Forms.TextBox txtAnswerSheet_Type;
		private System.Windows.Forms.TextBox txtScore;
        private AnswerSheetDataSet.ScoreBookRow drScoreBook;
        private AnswerSheetDataSet.AnswerSheetDataTable dtAnswerSheet;
        private AnswerSheetDataSet.StudentDataTable dtStudent;
        private AnswerSheetDataSet.KeyDataTable dtKey;
		/// <summary>
		/// View over the score book table, filtered to this form's row; every text box binds
		/// through it.
		/// </summary>
		private System.Data.DataView dvScoreBook;
		private string strSavePath;
		/// <summary>
		/// "Add" selects manual entry; any other value opens the view mode.
		/// </summary>
		private string strMode;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Button cmdModify;
		private System.Windows.Forms.ToolTip tipMain;
		private System.Windows.Forms.HelpProvider hlpMain;
		private System.Windows.Forms.TextBox txtAppend_Score;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label lblTotalScore;
		private System.Windows.Forms.TextBox txtTotal_Score;
		private System.ComponentModel.IContainer components;

		public frmDetail(ref AnswerSheetDataSet.ScoreBookRow p_drScoreBook, ref AnswerSheetDataSet.AnswerSheetDataTable p_dtAnswerSheet, 
															  ref AnswerSheetDataSet.StudentDataTable p_dtStudent, ref AnswerSheetDataSet.KeyDataTable p_dtKey, string p_SavePath, string p_Mode)
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
				
			// The rows and tables belong to the caller, so every change made by this form is
			// visible there too.
			this.drScoreBook = p_drScoreBook;
			this.dtAnswerSheet = p_dtAnswerSheet;
			this.dtStudent = p_dtStudent;
			this.dtKey = p_dtKey;
			this.strSavePath = p_SavePath;
			this.strMode = p_Mode;

			//每个窗体应该有自己数据视图对象，这样才便于编辑、报错
			dvScoreBook = new DataView();
			//AddNew时，这里会出现错误
			dvScoreBook.Table = drScoreBook.Table;
			// For an answersheet_id of 12 the filter reads "answersheet_id = 12", so the bindings
			// see only this one row.
			dvScoreBook.RowFilter = "answersheet_id = " + drScoreBook.answersheet_id;

			BindingToAnswerSheet();
			BindingToScoreBookRow();
			
			if (p_Mode == "Add")
			{
				AllowEdit();
				// Validated runs only after Validating has accepted the text, so blank answer rows
				// are built only for type A or B.
				txtAnswerSheet_Type.Validated += new EventHandler(txtAnswerSheet_Type_Validated);
				cmdModify.Visible = false;
				cmdOK.Text = "确定(&O)";
				cmdOK.Visible = true;
				cmdOK.DialogResult = DialogResult.OK;
				cmdCancel.Text = "取消(&C)";
				cmdCancel.Visible = true;
				cmdCancel.DialogResult = DialogResult.Cancel;
				// Cancelling leaves without validating the boxes, even an empty student number.
				cmdCancel.CausesValidation = false;
				this.Text = "手工录入考卷";
				picImage.Image = Image.FromFile(Application.StartupPath + "/AnswerCard/无答题卡.JPG");
			}
			else 
			{
				// The card image is named after the student number, e.g. student_no 2001 gives
				// "<save path>/2001.BMP"; a missing file falls back to the placeholder card.
				string strImageFileName = strSavePath + "/" + drScoreBook["student_no"].ToString() +".BMP";
				if (System.IO.File.Exists(strImageFileName) == false) 
				{
					strImageFileName = Application.StartupPath + "/AnswerCard/无答题卡.JPG";
				}
				picImage.Image = Image.FromFile(strImageFileName);
				cmdModify.Visible = true;
				cmdOK.Visible = false;
				//“确定”功能移到后面请注释掉这一行。否则就是两个“确定”功能
				cmdOK.DialogResult = DialogResult.OK;
				cmdCancel.Text = "关闭(&C)";
				cmdCancel.Visible = true;
				cmdCancel.DialogResult = DialogResult.Cancel;
				this.Text = "查看试卷详细情况";
				// The zoom cursor and handlers are set only in this branch, so the placeholder
				// shown in Add mode never zooms.
				picImage.Cursor = new Cursor(Application.StartupPath + "/ZoomIn.cur");
				tipMain.SetToolTip(picImage, "单击鼠标，放大图像。");
				picImage.Click += new EventHandler(picImage_Click);
				picImage.MouseLeave += new EventHandler(picImage_MouseLeave);
			}
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDetail));
			this.dgdAnswerSheet = new System.Windows.Forms.DataGrid();
			this.picImage = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtStudent_No = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.txtStudent_Name = new System.Windows.Forms.TextBox();
			this.txtAnswerSheet_Type = new System.Windows.Forms.TextBox();
			this.txtScore = new System.Windows.Forms.TextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.lblTotalScore = new System.Windows.Forms.Label();
			this.txtTotal_Score = new System.Windows.Forms.TextBox();
			this.txtAppend_Score = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdModify = new System.Windows.Forms.Button();
			this.tipMain = new System.Windows.Forms.ToolTip(this.components);
			this.hlpMain = new System.Windows.Forms.HelpProvider();
			((System.ComponentModel.ISupportInitialize)(this.dgdAnswerSheet)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picImage)).BeginInit();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// dgdAnswerSheet
			// 
			this.dgdAnswerSheet.BackgroundColor = System.Drawing.Color.LightGray;
			this.dgdAnswerSheet.CaptionVisible = false;
			this.dgdAnswerSheet.DataMember = "";
			this.dgdAnswerSheet.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgdAnswerSheet.Location = new System.Drawing.Point(320, 0);
			this.dgdAnswerSheet.Name = "dgdAnswerSheet";
			this.dgdAnswerSheet.ReadOnly = true;
			this.dgdAnswerSheet.RowHeadersVisible = false;
			this.dgdAnswerSheet.Size = new System.Drawing.Size(296, 456);
			this.dgdAnswerSheet.TabIndex = 8;
			// 
			// picImage
			// 
			this.picImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.picImage.Location = new System.Drawing.Point(0, 216);
			this.picImage.Name = "picImage";
			this.picImage.Size = new System.Drawing.Size(320, 240);
			this.picImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picImage.TabIndex = 19;
			this.picImage.TabStop = false;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.label1.Location = new System.Drawing.Point(26, 23);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(57, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "准考证号";
			// 
			// txtStudent_No
			// 
			this.txtStudent_No.Location = new System.Drawing.Point(87, 20);
			this.txtStudent_No.Name = "txtStudent_No";
			this.txtStudent_No.ReadOnly = true;
			this.txtStudent_No.Size = new System.Drawing.Size(197, 21);
			this.txtStudent_No.TabIndex = 1;
			this.tipMain.SetToolTip(this.txtStudent_No, "准考证号");
			this.txtStudent_No.Validating += new System.ComponentModel.CancelEventHandler(this.txtStudent_No_Validating);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.label2.Location = new System.Drawing.Point(26, 54);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(59, 12);
			this.label2.TabIndex = 2;
			this.label2.Text = "姓    名";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.label3.Location = new System.Drawing.Point(26, 85);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(57, 12);
			this.label3.TabIndex = 4;
			this.label3.Text = "考卷类型";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.label4.Location = new System.Drawing.Point(26, 116);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(59, 12);
			this.label4.TabIndex = 6;
			this.label4.Text = "分    数";
			// 
			// txtStudent_Name
			// 
			this.txtStudent_Name.Location = new System.Drawing.Point(87, 51);
			this.txtStudent_Name.Name = "txtStudent_Name";
			this.txtStudent_Name.ReadOnly = true;
			this.txtStudent_Name.Size = new System.Drawing.Size(197, 21);
			this.txtStudent_Name.TabIndex = 3;
			this.tipMain.SetToolTip(this.txtStudent_Name, "考生姓名");
			this.txtStudent_Name.Validating += new System.ComponentModel.CancelEventHandler(this.txtStudent_Name_Validating);
			// 
			// txtAnswerSheet_Type
			// 
			this.txtAnswerSheet_Type.Location = new System.Drawing.Point(87, 82);
			this.txtAnswerSheet_Type.Name = "txtAnswerSheet_Type";
			this.txtAnswerSheet_Type.ReadOnly = true;
			this.txtAnswerSheet_Type.Size = new System.Drawing.Size(197, 21);
			this.txtAnswerSheet_Type.TabIndex = 5;
			this.tipMain.SetToolTip(this.txtAnswerSheet_Type, "考卷类型只能为“A”或“B”，不分AB卷时，全部为“A”。");
			this.txtAnswerSheet_Type.Validating += new System.ComponentModel.CancelEventHandler(this.txtAnswerSheet_Type_Validating);
			// 
			// txtScore
			// 
			this.txtScore.Location = new System.Drawing.Point(87, 113);
			this.txtScore.Name = "txtScore";
			this.txtScore.ReadOnly = true;
			this.txtScore.Size = new System.Drawing.Size(197, 21);
			this.txtScore.TabIndex = 7;
			this.tipMain.SetToolTip(this.txtScore, "答题卡的得分");
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.picImage);
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Controls.Add(this.dgdAnswerSheet);
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(616, 456);
			this.panel1.TabIndex = 28;
			// 
			// panel2
			// 
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel2.Controls.Add(this.lblTotalScore);
			this.panel2.Controls.Add(this.txtTotal_Score);
			this.panel2.Controls.Add(this.txtAppend_Score);
			this.panel2.Controls.Add(this.label6);
			this.panel2.Controls.Add(this.txtScore);
			this.panel2.Controls.Add(this.label1);
			this.panel2.Controls.Add(this.txtStudent_No);
			this.panel2.Controls.Add(this.label2);
			this.panel2.Controls.Add(this.label3);
			this.panel2.Controls.Add(this.label4);
			this.panel2.Controls.Add(this.txtStudent_Name);
			this.panel2.Controls.Add(this.txtAnswerSheet_Type);
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(320, 216);
			this.panel2.TabIndex = 28;
			// 
			// lblTotalScore
			// 
			this.lblTotalScore.AutoSize = true;
			this.lblTotalScore.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.lblTotalScore.Location = new System.Drawing.Point(26, 178);
			this.lblTotalScore.Name = "lblTotalScore";
			this.lblTotalScore.Size = new System.Drawing.Size(59, 12);
			this.lblTotalScore.TabIndex = 11;
			this.lblTotalScore.Text = "总    分";
			// 
			// txtTotal_Score
			// 
			this.txtTotal_Score.Location = new System.Drawing.Point(87, 175);
			this.txtTotal_Score.Name = "txtTotal_Score";
			this.txtTotal_Score.ReadOnly = true;
			this.txtTotal_Score.Size = new System.Drawing.Size(197, 21);
			this.txtTotal_Score.TabIndex = 12;
			this.tipMain.SetToolTip(this.txtTotal_Score, "答题卡得分与附加分之和");
			// 
			// txtAppend_Score
			// 
			this.txtAppend_Score.Location = new System.Drawing.Point(87, 144);
			this.txtAppend_Score.Name = "txtAppend_Score";
			this.txtAppend_Score.ReadOnly = true;
			this.txtAppend_Score.Size = new System.Drawing.Size(197, 21);
			this.txtAppend_Score.TabIndex = 10;
			this.tipMain.SetToolTip(this.txtAppend_Score, "附加分，一般指主观题的得分。");
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.label6.Location = new System.Drawing.Point(26, 147);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(58, 12);
			this.label6.TabIndex = 9;
			this.label6.Text = "附 加 分";
			// 
			// cmdOK
			// 
			this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOK.Location = new System.Drawing.Point(344, 480);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(104, 30);
			this.cmdOK.TabIndex = 10;
			this.cmdOK.Text = "确定(&O)";
			this.cmdOK.UseVisualStyleBackColor = false;
			// 
			// cmdCancel
			// 
			this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCancel.Location = new System.Drawing.Point(488, 480);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(104, 30);
			this.cmdCancel.TabIndex = 11;
			this.cmdCancel.Text = "取消(&C)";
			this.cmdCancel.UseVisualStyleBackColor = false;
			// 
			// cmdModify
			// 
			this.cmdModify.BackColor = System.Drawing.SystemColors.Control;
			this.cmdModify.Location = new System.Drawing.Point(88, 480);
			this.cmdModify.Name = "cmdModify";
			this.cmdModify.Size = new System.Drawing.Size(104, 30);
			this.cmdModify.TabIndex = 9;
			this.cmdModify.Text = "修改";
			this.tipMain.SetToolTip(this.cmdModify, "修改试卷");
			this.cmdModify.UseVisualStyleBackColor = false;
			this.cmdModify.Click += new System.EventHandler(this.cmdModify_Click);
			// 
			// frmDetail
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(216)), ((System.Byte)(228)), ((System.Byte)(248)));
			this.ClientSize = new System.Drawing.Size(616, 526);
			this.Controls.Add(this.cmdModify);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.HelpButton = true;
			this.hlpMain.SetHelpKeyword(this, "详细情况");
			this.hlpMain.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.KeywordIndex);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDetail";
			this.hlpMain.SetShowHelp(this, true);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "frmDetail";
			this.TopMost = true;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmDetail_Closing);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmDetail_FormClosing);
			this.Load += new System.EventHandler(this.frmDetail_Load);
			((System.ComponentModel.ISupportInitialize)(this.dgdAnswerSheet)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picImage)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// A grid bound to a DataTable goes through its DefaultView, so turning off add and delete
		/// there limits the user to editing existing rows.
		/// </summary>
		private void BindingToAnswerSheet()
		{
			SetAnswerSheetTableStyle();
		
			DataView dvAnswerSheets = dtAnswerSheet.DefaultView;
			dvAnswerSheets.AllowDelete = false;
			dvAnswerSheets.AllowNew = false;

			dgdAnswerSheet.DataSource = dtAnswerSheet;
		}

		private void SetAnswerSheetTableStyle()
		{
			// The style is added only once; its mapping name must equal the table name for the
			// columns to apply, and only the key column is left editable.
			if (dgdAnswerSheet.TableStyles.Count == 0)
			{
				DataGridTableStyle tabAnswerSheet = new DataGridTableStyle();
				tabAnswerSheet.MappingName = "AnswerSheet";
				tabAnswerSheet.AllowSorting = false;
		
				DataGridColumnStyle colquestion_no = new DataGridTextBoxColumn();
				colquestion_no.MappingName = "question_no"; 
				colquestion_no.HeaderText = "题号"; 
				colquestion_no.Width = 60; 
				colquestion_no.ReadOnly = true;
				tabAnswerSheet.GridColumnStyles.Add(colquestion_no);

				DataGridColumnStyle colkey = new DataGridTextBoxColumn();
				colkey.MappingName = "key"; 
				colkey.HeaderText = "答案"; 
				colkey.Width = 60; 
				tabAnswerSheet.GridColumnStyles.Add(colkey);
				
				DataGridColumnStyle colIsRight = new DataGridBoolColumn();
				colIsRight.MappingName = "isright"; 
				colIsRight.HeaderText = "是否正确"; 
				colIsRight.Width = 60; 
				colIsRight.ReadOnly = true;
				tabAnswerSheet.GridColumnStyles.Add(colIsRight);

				DataGridColumnStyle colscore = new DataGridTextBoxColumn();
				colscore.MappingName = "score"; 
				colscore.HeaderText = "得分"; 
				colscore.Width = 60; 
				colscore.ReadOnly = true;
				tabAnswerSheet.GridColumnStyles.Add(colscore);

				dgdAnswerSheet.TableStyles.Add(tabAnswerSheet);
			}
		}

		private void frmDetail_Load(object sender, System.EventArgs e)
		{
			// The help file path is set at load time; the form's help keyword looks up this file.
			hlpMain.HelpNamespace = Application.StartupPath +"/AnswerSheet.chm";
			txtStudent_No.Focus();
		}

		private void BindingToScoreBookRow()
		{
			// All six boxes share the one filtered view, so they stay on the same score row.
			txtStudent_No.DataBindings.Add("Text", dvScoreBook, "student_no");
			txtStudent_Name.DataBindings.Add("Text", dvScoreBook, "student_name");
			txtAnswerSheet_Type.DataBindings.Add("Text", dvScoreBook, "answersheet_type");
			txtAppend_Score.DataBindings.Add("Text", dvScoreBook, "append_score");
			txtScore.DataBindings.Add("Text", dvScoreBook, "score");
			txtTotal_Score.DataBindings.Add("Text", dvScoreBook, "total_score");
		}

		/// <summary>
		/// Clears every row of the answer table, then adds one blank row per key question of the
		/// chosen type, tied to this score row's id, unanswered, wrong and scoring zero. A type
		/// with 40 key questions gives 40 blank rows.
		/// </summary>
		private void txtAnswerSheet_Type_Validated(object sender, System.EventArgs e)
		{
			dtAnswerSheet.Clear();
			DataRow[] arrKey = dtKey.Select("answersheet_type = '" + txtAnswerSheet_Type.Text +"'");
			for (int i = 0; i < arrKey.Length; i++)
			{
				AnswerSheetDataSet.AnswerSheetRow drNewAnswerSheet = dtAnswerSheet.NewAnswerSheetRow();
				drNewAnswerSheet.answersheet_id = drScoreBook.answersheet_id;
				drNewAnswerSheet.question_no = (short) arrKey[i]["question_no"];
				drNewAnswerSheet.key = "";
				drNewAnswerSheet.isright = false;
				drNewAnswerSheet.score = 0;

				dtAnswerSheet.Rows.Add(drNewAnswerSheet);
				
			}
		}

		/// <summary>
		/// Only an exact upper-case "A" or "B" passes; empty or lower-case text cancels, which
		/// keeps focus in the box.
		/// </summary>
		private void txtAnswerSheet_Type_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (!(txtAnswerSheet_Type.Text == "A" || txtAnswerSheet_Type.Text == "B"))
			{
				MessageBox.Show("考卷类型只能是“A”或“B”！", "注意：", 
					MessageBoxButtons.OK, MessageBoxIcon.Information);
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Removing the handler before adding it keeps exactly one copy attached however often this
		/// runs.
		/// </summary>
		private void AllowEdit()
		{
			txtStudent_No.ReadOnly = false;
			txtStudent_No.MaxLength = 10;
			txtStudent_Name.ReadOnly = false;
			txtAnswerSheet_Type.ReadOnly = false;
			dgdAnswerSheet.ReadOnly = false;
			// Detached first, so a second click on modify does not attach the handler twice.
			dtAnswerSheet.ColumnChanged -= new DataColumnChangeEventHandler(dtAnswerSheet_ColumnChanged);
			dtAnswerSheet.ColumnChanged += new DataColumnChangeEventHandler(dtAnswerSheet_ColumnChanged);
		}

		/// <summary>
		/// Unlocks the same fields as Add mode but keeps the sheet type fixed, since the answer
		/// rows already match it. Save stays disabled until a row changes in either table.
		/// </summary>
		private void cmdModify_Click(object sender, System.EventArgs e)
		{
			AllowEdit();
			txtAnswerSheet_Type.ReadOnly = true;
			cmdOK.Text = "保存退出(&S)";
			cmdOK.Visible = true;
			cmdOK.Enabled = false;
			drScoreBook.Table.RowChanged -= new DataRowChangeEventHandler(Data_Changed);
			dtAnswerSheet.RowChanged -= new DataRowChangeEventHandler(Data_Changed);
			drScoreBook.Table.RowChanged += new DataRowChangeEventHandler(Data_Changed);
			dtAnswerSheet.RowChanged += new DataRowChangeEventHandler(Data_Changed);
			cmdCancel.Text = "不保存退出(&C)";
		}

		/// <summary>
		/// Any row change in the score book or answer table enables saving.
		/// </summary>
		private void Data_Changed(object sender, DataRowChangeEventArgs e)
		{
			cmdOK.Enabled = true;
		}

		/// <summary>
		/// Runs for each edited cell, but acts only on the key column.
		/// </summary>
		private void dtAnswerSheet_ColumnChanged(object sender, DataColumnChangeEventArgs e)
		{
			if (e.Column.ColumnName == "key") 
			{
				// Finds the key row by sheet type and question number; exactly one match is
				// needed, otherwise a message is shown and the row is not re-marked.
				DataRow[] arrRow = dtKey.Select("answersheet_type = '" + txtAnswerSheet_Type.Text + "' AND question_no = " + e.Row["question_no"]);
				if (arrRow.Length == 1)
				{
					// Detached while isright and score are written so those writes do not call
					// this handler again.
					dtAnswerSheet.ColumnChanged -= new DataColumnChangeEventHandler(dtAnswerSheet_ColumnChanged);
					if (((string)e.ProposedValue) == ((string)arrRow[0]["question_key"]))
					{
						e.Row["isright"] = true;
						e.Row["score"] = arrRow[0]["question_score"];
					}
					else
					{
						e.Row["isright"] = false;
						e.Row["score"] = 0;
					}
					dtAnswerSheet.ColumnChanged += new DataColumnChangeEventHandler(dtAnswerSheet_ColumnChanged);

					// Sums the score of every answer row; e.g. scores 2, 0 and 3 give 5, and with
					// an append score of 10 the total becomes 15.
					float fScore = 0;
					for (int i = 0; i < dtAnswerSheet.Count; i++)
					{
						fScore += (float)dtAnswerSheet[i]["score"];
					}
					drScoreBook["score"] = fScore.ToString();
					// The boxes are also set directly so the new values show at once.
					txtScore.Text = fScore.ToString();
					drScoreBook.total_score = drScoreBook.score + drScoreBook.append_score;
					txtTotal_Score.Text = drScoreBook.total_score.ToString();

				}
				else
				{
					MessageBox.Show("找不到对应的标准答案！请检查考卷类型和试题编号是否正确。", "注意：", 
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
		}

		/// <summary>
		/// Looks the number up by primary key; an unknown number cancels and keeps focus, a known
		/// one copies name and append score into the row and boxes.
		/// </summary>
		private void txtStudent_No_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			AnswerSheetDataSet.StudentRow drStudent = dtStudent.FindBystudent_no(txtStudent_No.Text);
			if (drStudent == null)
			{
				MessageBox.Show("考生名册中找不到此准考证号！", "注意", MessageBoxButtons.OK, MessageBoxIcon.Information);
				e.Cancel = true;
			}
			else
			{
				drScoreBook.student_name = drStudent.student_name;
				txtStudent_Name.Text = drStudent.student_name;
				drScoreBook.append_score = drStudent.append_score;
				txtAppend_Score.Text = drStudent.append_score.ToString();
			}
		}

		private void txtStudent_Name_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// A single quote in the name is doubled so the filter text stays one string literal.
			DataRow[] arrRow = dtStudent.Select("student_name = '" + txtStudent_Name.Text.Replace("'", "''") + "'");
			if (arrRow.Length == 0)
			{
				MessageBox.Show("考生名册中找不到此考生！", "注意", MessageBoxButtons.OK, MessageBoxIcon.Information);
				e.Cancel = true;
			}
			else
			{
				// The first matching student is taken; when several share the name, all their
				// numbers are listed so the user can check.
				drScoreBook.student_no = arrRow[0]["student_no"].ToString();
				txtStudent_No.Text = arrRow[0]["student_no"].ToString();
				drScoreBook.append_score = Convert.ToSingle(arrRow[0]["append_score"]);
				txtAppend_Score.Text = arrRow[0]["append_score"].ToString();
				if (arrRow.Length > 1)
				{
					string strInfo = "在考生名册中找到" + arrRow.Length.ToString() + "个姓名相同的考生。\r\n准考证号分别是：\r\n";
					for (int i = 0; i < arrRow.Length; i++)
					{
						strInfo = strInfo + arrRow[i]["student_no"] + "\r\n";
					}
					strInfo = strInfo + "请注意核对。";
					MessageBox.Show(strInfo, "注意", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}

		}

		/// <summary>
		/// A width of 320 marks the small state: a click enlarges the image over the whole panel,
		/// and the next click restores it to (0, 216) at 320 by 240. The old cursor is disposed
		/// before each replacement.
		/// </summary>
		private void picImage_Click(object sender, System.EventArgs e)
		{
			if (picImage.Width == 320)
			{
				picImage.Location = new Point(0, 0);
				picImage.Size = new Size(626, 456);
				picImage.Cursor.Dispose();
				picImage.Cursor =new Cursor(Application.StartupPath + "/ZoomOut.cur");
				tipMain.SetToolTip(picImage, "单击鼠标，缩小图像。");
			}
			else
			{
				picImage.Location = new Point(0, 216);
				picImage.Size = new Size(320, 240);
				picImage.Cursor.Dispose();
				picImage.Cursor = new Cursor(Application.StartupPath + "/ZoomIn.cur");
				tipMain.SetToolTip(picImage, "单击鼠标，放大图像。");
			}
		}

		/// <summary>
		/// Leaving the enlarged image shrinks it back, so it never stays covering the fields.
		/// </summary>
		private void picImage_MouseLeave(object sender, System.EventArgs e)
		{
			if (picImage.Width != 320)
			{
				picImage.Location = new Point(0, 216);
				picImage.Size = new Size(320, 240);
				picImage.Cursor.Dispose();
				picImage.Cursor = new Cursor(Application.StartupPath + "/ZoomIn.cur");
				tipMain.SetToolTip(picImage, "单击鼠标，放大图像。");
			}
		}

		private void frmDetail_Closing(object sender, CancelEventArgs e)
		{
			// A grid that isn't read-only means AllowEdit attached the ColumnChanged handler, and
			// modify the RowChanged ones. The tables come from the caller, so detach them here to
			// stop the tables calling into this closed form.
			if (!dgdAnswerSheet.ReadOnly)
			{
				dtAnswerSheet.ColumnChanged -= new DataColumnChangeEventHandler(dtAnswerSheet_ColumnChanged);
				drScoreBook.Table.RowChanged -= new DataRowChangeEventHandler(Data_Changed);
				dtAnswerSheet.RowChanged -= new DataRowChangeEventHandler(Data_Changed);
			}
		}

		private void frmDetail_FormClosing(object sender, FormClosingEventArgs e)
		{
			// The image was loaded from its file here; disposing it releases the file.
			Image imgCard = picImage.Image;
			// The picture box lets go of the image before it is disposed.
			picImage.Image = null;
			if (imgCard != null) imgCard.Dispose();
		}
	}
}
