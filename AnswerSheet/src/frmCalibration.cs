/*
 * A dialog for tuning recognition: the four barrel-distortion limits, one offset per card row and
 * per card column, and the fill percentage. The constructor copies the caller's map and offsets,
 * fills the controls with bleLoading raised, and runs ShowCalibration once. After that, each
 * spinner, selector or check-box change stores its value and runs ShowCalibration again.
 * ShowCalibration feeds a fresh clone of the map through the ImageCard steps and redraws picResult
 * from byShowMap. bleLoading must be raised whenever controls are set from code, or each
 * assignment would start a full run. cmdOK reads every spinner once more before the dialog closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ImageRecognition;

namespace AnswerSheet
{
	/// <summary>
	/// frmCalibration 的摘要说明。
	/// 校正镜头：调整桶形失真的最大偏移量、各行各列选项框的偏移量以及填涂识别的百分比，
	/// 每次修改后在原始图像的副本上重新识别，并显示识别后的图像。
	/// </summary>
	public class frmCalibration : System.Windows.Forms.Form
	{
		/// <summary>
		/// The four barrel-distortion offsets, the row and column offsets and the percent are read
		/// back by the caller only after ShowDialog returns DialogResult.Yes. The arrays are this
		/// dialog's own copies, so Cancel leaves the caller's arrays as they were.
		/// </summary>
		public int intMaxOffsetTop;
		public int intMaxOffsetBottom;
		public int intMaxOffsetLeft;
		public int intMaxOffsetRight;
		public int[] aryRowOffset;
		public int[] aryColOffset;
		public int intBeplasterPercent;

		//正在校正的答题卡图像
		private ImageCard myImageCard;
		//三值化并清除黑边之后的原始图像，每次校正都从它的副本开始
		private byte[,] byOriginalMap;
		//图像的宽度和高度
		private int intOriginalWidth;
		private int intOriginalHeight;
		//当前校正的行和列
		private int intCurrentRow;
		/// <summary>
		/// Zero-based indexes into the offset arrays and byResult. They change only through the two
		/// selectors.
		/// </summary>
		private int intCurrentCol;
		//正在给控件赋值时，不重新校正
		private bool bleLoading;

		private System.Windows.Forms.PictureBox picResult;
		private System.Windows.Forms.GroupBox grpTransmute;
		private System.Windows.Forms.Label lblMaxOffsetTop;
		private System.Windows.Forms.Label lblMaxOffsetBottom;
		private System.Windows.Forms.Label lblMaxOffsetLeft;
		private System.Windows.Forms.Label lblMaxOffsetRight;
		private System.Windows.Forms.NumericUpDown nudMaxOffsetTop;
		private System.Windows.Forms.NumericUpDown nudMaxOffsetBottom;
		private System.Windows.Forms.NumericUpDown nudMaxOffsetLeft;
		private System.Windows.Forms.NumericUpDown nudMaxOffsetRight;
		private System.Windows.Forms.GroupBox grpOffset;
		private System.Windows.Forms.Label lblRow;
		private System.Windows.Forms.Label lblCol;
		private System.Windows.Forms.ComboBox cboRow;
		private System.Windows.Forms.ComboBox cboCol;
		private System.Windows.Forms.NumericUpDown nudRowOffset;
		private System.Windows.Forms.NumericUpDown nudColOffset;
		private System.Windows.Forms.CheckBox ckbShowAll;
		private System.Windows.Forms.GroupBox grpBeplaster;
		private System.Windows.Forms.Label lblBeplasterPercent;
		private System.Windows.Forms.NumericUpDown nudBeplasterPercent;
		private System.Windows.Forms.Button cmdZoom;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.ToolTip tipMain;

		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Builds only the controls; the working constructor below chains to it before loading any
		/// values.
		/// </summary>
		public frmCalibration()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary>
		/// p_Card has been read, turned gray, thresholded and cleared of its left margin, and
		/// p_Map is its byMap at that point. The dialog keeps a clone of p_Map and every run starts
		/// from a fresh copy of that clone, so the caller's array is never changed. The offset
		/// arrays are copied too; they are expected to hold one value per card row and column.
		/// </summary>
		public frmCalibration(ImageCard p_Card, ref byte[,] p_Map, int p_MaxOffsetTop, int p_MaxOffsetBottom, int p_MaxOffsetLeft, int p_MaxOffsetRight, int[] p_RowOffset, int[] p_ColOffset, int p_BeplasterPercent): this()
		{
			myImageCard = p_Card;
			byOriginalMap = (byte[,])p_Map.Clone();
			// The map is indexed [y, x], so dimension 0 is the height and dimension 1 is the
			// width.
			intOriginalHeight = byOriginalMap.GetLength(0);
			intOriginalWidth = byOriginalMap.GetLength(1);

			intMaxOffsetTop = p_MaxOffsetTop;
			intMaxOffsetBottom = p_MaxOffsetBottom;
			intMaxOffsetLeft = p_MaxOffsetLeft;
			intMaxOffsetRight = p_MaxOffsetRight;
			// A null array becomes an empty one, which disables that selector and its spinner
			// below.
			aryRowOffset = (p_RowOffset == null) ? new int[0] : (int[])p_RowOffset.Clone();
			aryColOffset = (p_ColOffset == null) ? new int[0] : (int[])p_ColOffset.Clone();
			intBeplasterPercent = p_BeplasterPercent;

			// Setting Value and SelectedIndex below fires the change handlers, which return early
			// while this is true.
			bleLoading = true;

			SetNumericValue(nudMaxOffsetTop, intMaxOffsetTop);
			SetNumericValue(nudMaxOffsetBottom, intMaxOffsetBottom);
			SetNumericValue(nudMaxOffsetLeft, intMaxOffsetLeft);
			SetNumericValue(nudMaxOffsetRight, intMaxOffsetRight);
			SetNumericValue(nudBeplasterPercent, intBeplasterPercent);

			// The selectors list the rows and columns from 1, while the arrays and ImageCard
			// count from 0.
			for (int i = 0; i < aryRowOffset.Length; i++)
			{
				cboRow.Items.Add("第" + (i + 1).ToString() + "行");
			}
			for (int j = 0; j < aryColOffset.Length; j++)
			{
				cboCol.Items.Add("第" + (j + 1).ToString() + "列");
			}
			intCurrentRow = 0;
			intCurrentCol = 0;
			// The spinner starts at the first row's offset, since intCurrentRow is 0.
			if (aryRowOffset.Length > 0)
			{
				cboRow.SelectedIndex = 0;
				SetNumericValue(nudRowOffset, aryRowOffset[0]);
			}
			else
			{
				cboRow.Enabled = false;
				nudRowOffset.Enabled = false;
			}
			if (aryColOffset.Length > 0)
			{
				cboCol.SelectedIndex = 0;
				SetNumericValue(nudColOffset, aryColOffset[0]);
			}
			else
			{
				cboCol.Enabled = false;
				nudColOffset.Enabled = false;
			}

			bleLoading = false;

			// Nothing runs until all controls hold the loaded values.
			ShowCalibration();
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
				// The image was created by ShowCalibration, so the dialog disposes of it.
				if (picResult.Image != null)
				{
					picResult.Image.Dispose();
					picResult.Image = null;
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
			this.picResult = new System.Windows.Forms.PictureBox();
			this.grpTransmute = new System.Windows.Forms.GroupBox();
			this.lblMaxOffsetTop = new System.Windows.Forms.Label();
			this.lblMaxOffsetBottom = new System.Windows.Forms.Label();
			this.lblMaxOffsetLeft = new System.Windows.Forms.Label();
			this.lblMaxOffsetRight = new System.Windows.Forms.Label();
			this.nudMaxOffsetTop = new System.Windows.Forms.NumericUpDown();
			this.nudMaxOffsetBottom = new System.Windows.Forms.NumericUpDown();
			this.nudMaxOffsetLeft = new System.Windows.Forms.NumericUpDown();
			this.nudMaxOffsetRight = new System.Windows.Forms.NumericUpDown();
			this.grpOffset = new System.Windows.Forms.GroupBox();
			this.lblRow = new System.Windows.Forms.Label();
			this.lblCol = new System.Windows.Forms.Label();
			this.cboRow = new System.Windows.Forms.ComboBox();
			this.cboCol = new System.Windows.Forms.ComboBox();
			this.nudRowOffset = new System.Windows.Forms.NumericUpDown();
			this.nudColOffset = new System.Windows.Forms.NumericUpDown();
			this.ckbShowAll = new System.Windows.Forms.CheckBox();
			this.grpBeplaster = new System.Windows.Forms.GroupBox();
			this.lblBeplasterPercent = new System.Windows.Forms.Label();
			this.nudBeplasterPercent = new System.Windows.Forms.NumericUpDown();
			this.cmdZoom = new System.Windows.Forms.Button();
			this.lblMessage = new System.Windows.Forms.Label();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.tipMain = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.picResult)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxOffsetTop)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxOffsetBottom)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxOffsetLeft)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxOffsetRight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudRowOffset)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudColOffset)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudBeplasterPercent)).BeginInit();
			this.grpTransmute.SuspendLayout();
			this.grpOffset.SuspendLayout();
			this.grpBeplaster.SuspendLayout();
			this.SuspendLayout();
			// 
			// picResult
			// 
			this.picResult.BackColor = System.Drawing.Color.White;
			this.picResult.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.picResult.Location = new System.Drawing.Point(8, 8);
			this.picResult.Name = "picResult";
			this.picResult.Size = new System.Drawing.Size(642, 482);
			this.picResult.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.picResult.TabIndex = 0;
			this.picResult.TabStop = false;
			// 
			// grpTransmute
			// 
			this.grpTransmute.Controls.Add(this.lblMaxOffsetTop);
			this.grpTransmute.Controls.Add(this.nudMaxOffsetTop);
			this.grpTransmute.Controls.Add(this.lblMaxOffsetBottom);
			this.grpTransmute.Controls.Add(this.nudMaxOffsetBottom);
			this.grpTransmute.Controls.Add(this.lblMaxOffsetLeft);
			this.grpTransmute.Controls.Add(this.nudMaxOffsetLeft);
			this.grpTransmute.Controls.Add(this.lblMaxOffsetRight);
			this.grpTransmute.Controls.Add(this.nudMaxOffsetRight);
			this.grpTransmute.Location = new System.Drawing.Point(660, 8);
			this.grpTransmute.Name = "grpTransmute";
			this.grpTransmute.Size = new System.Drawing.Size(216, 84);
			this.grpTransmute.TabIndex = 1;
			this.grpTransmute.TabStop = false;
			this.grpTransmute.Text = "桶形失真最大偏移量(像素)";
			// 
			// lblMaxOffsetTop
			// 
			this.lblMaxOffsetTop.Location = new System.Drawing.Point(8, 24);
			this.lblMaxOffsetTop.Name = "lblMaxOffsetTop";
			this.lblMaxOffsetTop.Size = new System.Drawing.Size(36, 20);
			this.lblMaxOffsetTop.TabIndex = 0;
			this.lblMaxOffsetTop.Text = "上边";
			this.lblMaxOffsetTop.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudMaxOffsetTop
			// 
			this.nudMaxOffsetTop.Location = new System.Drawing.Point(46, 24);
			this.nudMaxOffsetTop.Maximum = new System.Decimal(new int[] {60, 0, 0, 0});
			this.nudMaxOffsetTop.Minimum = new System.Decimal(new int[] {0, 0, 0, 0});
			this.nudMaxOffsetTop.Name = "nudMaxOffsetTop";
			this.nudMaxOffsetTop.Size = new System.Drawing.Size(56, 21);
			this.nudMaxOffsetTop.TabIndex = 1;
			this.nudMaxOffsetTop.ValueChanged += new System.EventHandler(this.nudMaxOffset_ValueChanged);
			// 
			// lblMaxOffsetBottom
			// 
			this.lblMaxOffsetBottom.Location = new System.Drawing.Point(112, 24);
			this.lblMaxOffsetBottom.Name = "lblMaxOffsetBottom";
			this.lblMaxOffsetBottom.Size = new System.Drawing.Size(36, 20);
			this.lblMaxOffsetBottom.TabIndex = 2;
			this.lblMaxOffsetBottom.Text = "下边";
			this.lblMaxOffsetBottom.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudMaxOffsetBottom
			// 
			this.nudMaxOffsetBottom.Location = new System.Drawing.Point(150, 24);
			this.nudMaxOffsetBottom.Maximum = new System.Decimal(new int[] {60, 0, 0, 0});
			this.nudMaxOffsetBottom.Minimum = new System.Decimal(new int[] {0, 0, 0, 0});
			this.nudMaxOffsetBottom.Name = "nudMaxOffsetBottom";
			this.nudMaxOffsetBottom.Size = new System.Drawing.Size(56, 21);
			this.nudMaxOffsetBottom.TabIndex = 3;
			this.nudMaxOffsetBottom.ValueChanged += new System.EventHandler(this.nudMaxOffset_ValueChanged);
			// 
			// lblMaxOffsetLeft
			// 
			this.lblMaxOffsetLeft.Location = new System.Drawing.Point(8, 52);
			this.lblMaxOffsetLeft.Name = "lblMaxOffsetLeft";
			this.lblMaxOffsetLeft.Size = new System.Drawing.Size(36, 20);
			this.lblMaxOffsetLeft.TabIndex = 4;
			this.lblMaxOffsetLeft.Text = "左边";
			this.lblMaxOffsetLeft.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudMaxOffsetLeft
			// 
			this.nudMaxOffsetLeft.Location = new System.Drawing.Point(46, 52);
			this.nudMaxOffsetLeft.Maximum = new System.Decimal(new int[] {60, 0, 0, 0});
			this.nudMaxOffsetLeft.Minimum = new System.Decimal(new int[] {0, 0, 0, 0});
			this.nudMaxOffsetLeft.Name = "nudMaxOffsetLeft";
			this.nudMaxOffsetLeft.Size = new System.Drawing.Size(56, 21);
			this.nudMaxOffsetLeft.TabIndex = 5;
			this.nudMaxOffsetLeft.ValueChanged += new System.EventHandler(this.nudMaxOffset_ValueChanged);
			// 
			// lblMaxOffsetRight
			// 
			this.lblMaxOffsetRight.Location = new System.Drawing.Point(112, 52);
			this.lblMaxOffsetRight.Name = "lblMaxOffsetRight";
			this.lblMaxOffsetRight.Size = new System.Drawing.Size(36, 20);
			this.lblMaxOffsetRight.TabIndex = 6;
			this.lblMaxOffsetRight.Text = "右边";
			this.lblMaxOffsetRight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudMaxOffsetRight
			// 
			this.nudMaxOffsetRight.Location = new System.Drawing.Point(150, 52);
			this.nudMaxOffsetRight.Maximum = new System.Decimal(new int[] {60, 0, 0, 0});
			this.nudMaxOffsetRight.Minimum = new System.Decimal(new int[] {0, 0, 0, 0});
			this.nudMaxOffsetRight.Name = "nudMaxOffsetRight";
			this.nudMaxOffsetRight.Size = new System.Drawing.Size(56, 21);
			this.nudMaxOffsetRight.TabIndex = 7;
			this.nudMaxOffsetRight.ValueChanged += new System.EventHandler(this.nudMaxOffset_ValueChanged);
			// 
			// grpOffset
			// 
			this.grpOffset.Controls.Add(this.lblRow);
			this.grpOffset.Controls.Add(this.cboRow);
			this.grpOffset.Controls.Add(this.nudRowOffset);
			this.grpOffset.Controls.Add(this.lblCol);
			this.grpOffset.Controls.Add(this.cboCol);
			this.grpOffset.Controls.Add(this.nudColOffset);
			this.grpOffset.Controls.Add(this.ckbShowAll);
			this.grpOffset.Location = new System.Drawing.Point(660, 100);
			this.grpOffset.Name = "grpOffset";
			this.grpOffset.Size = new System.Drawing.Size(216, 112);
			this.grpOffset.TabIndex = 2;
			this.grpOffset.TabStop = false;
			this.grpOffset.Text = "选项框偏移量(像素)";
			// 
			// lblRow
			// 
			this.lblRow.Location = new System.Drawing.Point(8, 24);
			this.lblRow.Name = "lblRow";
			this.lblRow.Size = new System.Drawing.Size(36, 20);
			this.lblRow.TabIndex = 0;
			this.lblRow.Text = "行";
			this.lblRow.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cboRow
			// 
			this.cboRow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboRow.Location = new System.Drawing.Point(46, 24);
			this.cboRow.MaxDropDownItems = 12;
			this.cboRow.Name = "cboRow";
			this.cboRow.Size = new System.Drawing.Size(90, 20);
			this.cboRow.TabIndex = 1;
			this.cboRow.SelectedIndexChanged += new System.EventHandler(this.cboRow_SelectedIndexChanged);
			// 
			// nudRowOffset
			// 
			this.nudRowOffset.Location = new System.Drawing.Point(146, 24);
			this.nudRowOffset.Maximum = new System.Decimal(new int[] {50, 0, 0, 0});
			this.nudRowOffset.Minimum = new System.Decimal(new int[] {50, 0, 0, -2147483648});
			this.nudRowOffset.Name = "nudRowOffset";
			this.nudRowOffset.Size = new System.Drawing.Size(60, 21);
			this.nudRowOffset.TabIndex = 2;
			this.nudRowOffset.ValueChanged += new System.EventHandler(this.nudRowOffset_ValueChanged);
			// 
			// lblCol
			// 
			this.lblCol.Location = new System.Drawing.Point(8, 52);
			this.lblCol.Name = "lblCol";
			this.lblCol.Size = new System.Drawing.Size(36, 20);
			this.lblCol.TabIndex = 3;
			this.lblCol.Text = "列";
			this.lblCol.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cboCol
			// 
			this.cboCol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboCol.Location = new System.Drawing.Point(46, 52);
			this.cboCol.MaxDropDownItems = 12;
			this.cboCol.Name = "cboCol";
			this.cboCol.Size = new System.Drawing.Size(90, 20);
			this.cboCol.TabIndex = 4;
			this.cboCol.SelectedIndexChanged += new System.EventHandler(this.cboCol_SelectedIndexChanged);
			// 
			// nudColOffset
			// 
			this.nudColOffset.Location = new System.Drawing.Point(146, 52);
			this.nudColOffset.Maximum = new System.Decimal(new int[] {50, 0, 0, 0});
			this.nudColOffset.Minimum = new System.Decimal(new int[] {50, 0, 0, -2147483648});
			this.nudColOffset.Name = "nudColOffset";
			this.nudColOffset.Size = new System.Drawing.Size(60, 21);
			this.nudColOffset.TabIndex = 5;
			this.nudColOffset.ValueChanged += new System.EventHandler(this.nudColOffset_ValueChanged);
			// 
			// ckbShowAll
			// 
			this.ckbShowAll.Location = new System.Drawing.Point(10, 80);
			this.ckbShowAll.Name = "ckbShowAll";
			this.ckbShowAll.Size = new System.Drawing.Size(196, 24);
			this.ckbShowAll.TabIndex = 6;
			this.ckbShowAll.Text = "显示全部行列";
			this.ckbShowAll.CheckedChanged += new System.EventHandler(this.ckbShowAll_CheckedChanged);
			// 
			// grpBeplaster
			// 
			this.grpBeplaster.Controls.Add(this.lblBeplasterPercent);
			this.grpBeplaster.Controls.Add(this.nudBeplasterPercent);
			this.grpBeplaster.Location = new System.Drawing.Point(660, 220);
			this.grpBeplaster.Name = "grpBeplaster";
			this.grpBeplaster.Size = new System.Drawing.Size(216, 56);
			this.grpBeplaster.TabIndex = 3;
			this.grpBeplaster.TabStop = false;
			this.grpBeplaster.Text = "填涂识别";
			// 
			// lblBeplasterPercent
			// 
			this.lblBeplasterPercent.Location = new System.Drawing.Point(8, 24);
			this.lblBeplasterPercent.Name = "lblBeplasterPercent";
			this.lblBeplasterPercent.Size = new System.Drawing.Size(130, 20);
			this.lblBeplasterPercent.TabIndex = 0;
			this.lblBeplasterPercent.Text = "填涂面积百分比(%)";
			this.lblBeplasterPercent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudBeplasterPercent
			// 
			this.nudBeplasterPercent.Location = new System.Drawing.Point(146, 24);
			this.nudBeplasterPercent.Maximum = new System.Decimal(new int[] {100, 0, 0, 0});
			this.nudBeplasterPercent.Minimum = new System.Decimal(new int[] {1, 0, 0, 0});
			this.nudBeplasterPercent.Name = "nudBeplasterPercent";
			this.nudBeplasterPercent.Size = new System.Drawing.Size(60, 21);
			this.nudBeplasterPercent.TabIndex = 1;
			this.nudBeplasterPercent.Value = new System.Decimal(new int[] {20, 0, 0, 0});
			this.nudBeplasterPercent.ValueChanged += new System.EventHandler(this.nudBeplasterPercent_ValueChanged);
			// 
			// cmdZoom
			// 
			this.cmdZoom.Location = new System.Drawing.Point(660, 286);
			this.cmdZoom.Name = "cmdZoom";
			this.cmdZoom.Size = new System.Drawing.Size(216, 26);
			this.cmdZoom.TabIndex = 4;
			this.cmdZoom.Text = "放大查看(&Z)";
			this.cmdZoom.Click += new System.EventHandler(this.cmdZoom_Click);
			// 
			// lblMessage
			// 
			this.lblMessage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblMessage.Location = new System.Drawing.Point(660, 320);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(216, 132);
			this.lblMessage.TabIndex = 5;
			// 
			// cmdOK
			// 
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.cmdOK.Location = new System.Drawing.Point(660, 462);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(100, 28);
			this.cmdOK.TabIndex = 6;
			this.cmdOK.Text = "确定(&O)";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(776, 462);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(100, 28);
			this.cmdCancel.TabIndex = 7;
			this.cmdCancel.Text = "取消(&C)";
			// 
			// tipMain
			// 
			this.tipMain.SetToolTip(this.grpTransmute, "数值越大，图像边缘向中间收得越多，用于校正镜头的桶形失真。");
			this.tipMain.SetToolTip(this.nudRowOffset, "所选行的选项框向下(正数)或向上(负数)移动的像素数。");
			this.tipMain.SetToolTip(this.nudColOffset, "所选列的选项框向右(正数)或向左(负数)移动的像素数。");
			this.tipMain.SetToolTip(this.ckbShowAll, "不选中时只识别并显示所选的行和列。");
			this.tipMain.SetToolTip(this.nudBeplasterPercent, "选项框内黑色点达到这个百分比，才认为该选项已填涂。");
			this.tipMain.SetToolTip(this.cmdZoom, "逐点放大显示识别后的图像，标题栏显示鼠标所在点的坐标。");
			// 
			// frmCalibration
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(884, 498);
			this.Controls.Add(this.picResult);
			this.Controls.Add(this.grpTransmute);
			this.Controls.Add(this.grpOffset);
			this.Controls.Add(this.grpBeplaster);
			this.Controls.Add(this.cmdZoom);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.cmdCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmCalibration";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "校正镜头";
			((System.ComponentModel.ISupportInitialize)(this.picResult)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxOffsetTop)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxOffsetBottom)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxOffsetLeft)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxOffsetRight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudRowOffset)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudColOffset)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudBeplasterPercent)).EndInit();
			this.grpTransmute.ResumeLayout(false);
			this.grpOffset.ResumeLayout(false);
			this.grpBeplaster.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// A value outside the spinner's range would throw, so the range is widened to take a
		/// value read from the INI file as it is.
		/// </summary>
		private void SetNumericValue(NumericUpDown p_Control, int p_Value)
		{
			decimal decValue = p_Value;
			// The bounds are widened before Value is set. Example: 75 with Maximum 60 raises
			// Maximum to 75, and then 75 is accepted.
			if (decValue < p_Control.Minimum)
			{
				p_Control.Minimum = decValue;
			}
			if (decValue > p_Control.Maximum)
			{
				p_Control.Maximum = decValue;
			}
			p_Control.Value = decValue;
		}

		/// <summary>
		/// Runs the same steps as frmMain.ShowResultImage after ClearBlackMargin, on a fresh copy
		/// of the original map and with this dialog's values, then ImageCard.Calibration in place
		/// of GetResult. The first step that fails stops the run and its reason is shown; the
		/// picture shows byShowMap as far as it got.
		/// </summary>
		private void ShowCalibration()
		{
			string strInfo = "";
			bool bleOK = false;

			// The default cursor is restored in finally, even when a step throws.
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				// The working size never changes, but byShowMap is rebuilt here so that a run
				// that stopped half way leaves nothing behind.
				myImageCard.intHeight = intOriginalHeight;
				myImageCard.intWidth = intOriginalWidth;
				myImageCard.byShowMap = new byte[intOriginalHeight, intOriginalWidth];
				// The steps change byMap in place through ref, so they get a clone and
				// byOriginalMap stays untouched for the next run.
				myImageCard.ResetByMap((byte[,])byOriginalMap.Clone());
				myImageCard.ResetOffsetValue(intMaxOffsetTop, intMaxOffsetBottom, intMaxOffsetLeft, intMaxOffsetRight, aryRowOffset, aryColOffset, intBeplasterPercent);

				// Each step runs only if the one before succeeded, and the first failure sets the
				// message that is shown.
				if (!myImageCard.Transmute(ref myImageCard.byMap))
				{
					strInfo = "不能校正！\r\n原因：矫正桶形失真时发生异常。";
				}
				else if (!myImageCard.FindMaxRegion())
				{
					strInfo = "不能校正！\r\n原因：不能找到答题卡的边框。";
				}
				else if (!myImageCard.GetFourVertexes())
				{
					strInfo = "不能校正！\r\n原因：不能找到边框上的四个顶点。";
				}
				else if (!myImageCard.Rotation(ref myImageCard.byMap, myImageCard.Inclination, true))
				{
					strInfo = "不能校正！\r\n原因：矫正图像倾斜角度时发生异常。";
				}
				else if (!myImageCard.Rotation(ref myImageCard.byShowMap, myImageCard.Inclination, false))
				{
					strInfo = "不能校正！\r\n原因：矫正图像倾斜角度时发生异常。";
				}
				else if (!myImageCard.AdjustDirection())
				{
					strInfo = "不能校正！\r\n原因：找到两个及以上方向标志，无法判断答题卡放置方向是否正确。";
				}
				else if (!myImageCard.GetOutskirt())
				{
					strInfo = "不能校正！\r\n原因：寻找边框上外沿上的点时发生异常。";
				}
				else
				{
					// Without show-all, only the chosen row and column are recognised and drawn.
					myImageCard.Calibration(ckbShowAll.Checked, intCurrentRow, intCurrentCol);
					bleOK = true;
					// Radians become degrees. For example, 0.0175 × 180 / π is about 1.0027 and
					// shows as "1.00".
					strInfo = "倾斜角度：" + (myImageCard.Inclination * 180 / Math.PI).ToString("0.00") + "度";
					if (!ckbShowAll.Checked)
					{
						strInfo += "\r\n" + GetResultText();
					}
					else
					{
						strInfo += "\r\n已识别全部行列，红色为已填涂的选项。";
					}
				}
			}
			catch (ImageCardException ex)
			{
				strInfo = "不能校正！\r\n原因：" + ex.Message;
			}
			catch (Exception ex)
			{
				// Offsets that push the grid or the warp past the picture end up here as an index
				// out of range.
				strInfo = "不能校正！\r\n原因：偏移量过大，选项框超出了图像范围。\r\n详细信息：" + ex.Message;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			// The message turns red whenever the run did not reach Calibration.
			lblMessage.ForeColor = bleOK ? SystemColors.ControlText : Color.Red;
			lblMessage.Text = strInfo;

			// The old image is disposed only after the replacement is set, so the PictureBox never
			// holds a disposed image.
			Image imgOld = picResult.Image;
			if (myImageCard.byShowMap != null)
			{
				// The map is drawn even after a failed step, showing how far the run got.
				picResult.Image = ImageCard.ArrayTo256ColorBitmap(ref myImageCard.byShowMap);
			}
			else
			{
				picResult.Image = null;
			}
			if (imgOld != null)
			{
				imgOld.Dispose();
			}
		}

		/// <summary>
		/// The marks read in the chosen row and column, one character per cell: 1 is marked and 0
		/// is not. Example: "第1行：010000000000".
		/// </summary>
		private string GetResultText()
		{
			System.Text.StringBuilder sbText = new System.Text.StringBuilder();
			byte[,] byResult = myImageCard.byResult;
			// Returns an empty string when ImageCard holds no result array.
			if (byResult == null)
			{
				return "";
			}
			// Both indexes are checked against byResult, because the selectors were sized from the
			// offset arrays and not from the result.
			if (intCurrentRow >= 0 && intCurrentRow < byResult.GetLength(0))
			{
				sbText.Append("第" + (intCurrentRow + 1).ToString() + "行：");
				for (int j = 0; j < byResult.GetLength(1); j++)
				{
					sbText.Append(byResult[intCurrentRow, j].ToString());
				}
				sbText.Append("\r\n");
			}
			if (intCurrentCol >= 0 && intCurrentCol < byResult.GetLength(1))
			{
				sbText.Append("第" + (intCurrentCol + 1).ToString() + "列：");
				for (int i = 0; i < byResult.GetLength(0); i++)
				{
					sbText.Append(byResult[i, intCurrentCol].ToString());
				}
			}
			return sbText.ToString();
		}

		private void nudMaxOffset_ValueChanged(object sender, System.EventArgs e)
		{
			if (bleLoading)
			{
				return;
			}
			// All four values are read together, whichever spinner fired.
			intMaxOffsetTop = (int)nudMaxOffsetTop.Value;
			intMaxOffsetBottom = (int)nudMaxOffsetBottom.Value;
			intMaxOffsetLeft = (int)nudMaxOffsetLeft.Value;
			intMaxOffsetRight = (int)nudMaxOffsetRight.Value;
			ShowCalibration();
		}

		private void nudBeplasterPercent_ValueChanged(object sender, System.EventArgs e)
		{
			if (bleLoading)
			{
				return;
			}
			intBeplasterPercent = (int)nudBeplasterPercent.Value;
			ShowCalibration();
		}

		/// <summary>
		/// Choosing another row shows that row's offset and runs the calibration for it.
		/// </summary>
		private void cboRow_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// A cleared selection (-1) is ignored.
			if (bleLoading || cboRow.SelectedIndex < 0)
			{
				return;
			}
			intCurrentRow = cboRow.SelectedIndex;
			// Raising bleLoading stops the spinner's handler from storing the value and starting a
			// second run; the single ShowCalibration below covers the change.
			bleLoading = true;
			SetNumericValue(nudRowOffset, aryRowOffset[intCurrentRow]);
			bleLoading = false;
			ShowCalibration();
		}

		private void cboCol_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (bleLoading || cboCol.SelectedIndex < 0)
			{
				return;
			}
			intCurrentCol = cboCol.SelectedIndex;
			bleLoading = true;
			SetNumericValue(nudColOffset, aryColOffset[intCurrentCol]);
			bleLoading = false;
			ShowCalibration();
		}

		private void nudRowOffset_ValueChanged(object sender, System.EventArgs e)
		{
			// With an empty array, index 0 is not below Length 0, so nothing is stored.
			if (bleLoading || intCurrentRow >= aryRowOffset.Length)
			{
				return;
			}
			aryRowOffset[intCurrentRow] = (int)nudRowOffset.Value;
			ShowCalibration();
		}

		private void nudColOffset_ValueChanged(object sender, System.EventArgs e)
		{
			if (bleLoading || intCurrentCol >= aryColOffset.Length)
			{
				return;
			}
			aryColOffset[intCurrentCol] = (int)nudColOffset.Value;
			ShowCalibration();
		}

		private void ckbShowAll_CheckedChanged(object sender, System.EventArgs e)
		{
			if (bleLoading)
			{
				return;
			}
			// Show-all changes only what Calibration processes and draws; no stored value changes.
			ShowCalibration();
		}

		/// <summary>
		/// frmDrawArray keeps the array it is given, so it is shown modally: the next run may
		/// replace byShowMap with a new array.
		/// </summary>
		private void cmdZoom_Click(object sender, System.EventArgs e)
		{
			if (myImageCard.byShowMap == null)
			{
				return;
			}
			// frmDrawArray gets a ref to the current byShowMap; closing it returns control here.
			frmDrawArray myFrmDrawArray = new frmDrawArray(ref myImageCard.byShowMap);
			myFrmDrawArray.ShowDialog(this);
			myFrmDrawArray.Dispose();
		}

		/// <summary>
		/// A value typed into a spinner is taken only when the spinner loses focus, so the values
		/// are read once more here before the dialog closes with DialogResult.Yes.
		/// </summary>
		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			intMaxOffsetTop = (int)nudMaxOffsetTop.Value;
			intMaxOffsetBottom = (int)nudMaxOffsetBottom.Value;
			intMaxOffsetLeft = (int)nudMaxOffsetLeft.Value;
			intMaxOffsetRight = (int)nudMaxOffsetRight.Value;
			intBeplasterPercent = (int)nudBeplasterPercent.Value;
			// Guards against an empty offset array, where index 0 would be out of range.
			if (intCurrentRow < aryRowOffset.Length)
			{
				aryRowOffset[intCurrentRow] = (int)nudRowOffset.Value;
			}
			if (intCurrentCol < aryColOffset.Length)
			{
				aryColOffset[intCurrentCol] = (int)nudColOffset.Value;
			}
		}
	}
}
