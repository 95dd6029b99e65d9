namespace AnswerSheet
{
    partial class frmMain
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.tcMain = new System.Windows.Forms.TabControl();
            this.tpFirst = new System.Windows.Forms.TabPage();
            this.cmdHelp = new System.Windows.Forms.Button();
            this.cmdShowDemo = new System.Windows.Forms.Button();
            this.cmdDeleteExam = new System.Windows.Forms.Button();
            this.picAnswerCard = new System.Windows.Forms.PictureBox();
            this.cmdPrintBlank = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdbUnity = new System.Windows.Forms.RadioButton();
            this.rdbIsAB = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdbManualInput = new System.Windows.Forms.RadioButton();
            this.rdbScanner = new System.Windows.Forms.RadioButton();
            this.rdbDigitalCamera = new System.Windows.Forms.RadioButton();
            this.rdbWebCamera = new System.Windows.Forms.RadioButton();
            this.cmdChangeSavePath = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.cboAnswerCard = new System.Windows.Forms.ComboBox();
            this.txtSavePath = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cboExamName = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmdNextFirst = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpStudent = new System.Windows.Forms.TabPage();
            this.cmdSaveStudent = new System.Windows.Forms.Button();
            this.cmdExportStudent = new System.Windows.Forms.Button();
            this.txtFirstStudentNO = new System.Windows.Forms.TextBox();
            this.cmdPlasterStudent = new System.Windows.Forms.Button();
            this.label22 = new System.Windows.Forms.Label();
            this.cmdDeleteStudent = new System.Windows.Forms.Button();
            this.cmdAddStudent = new System.Windows.Forms.Button();
            this.cmdImportStudent = new System.Windows.Forms.Button();
            this.dgdStudent = new System.Windows.Forms.DataGrid();
            this.tpKey = new System.Windows.Forms.TabPage();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.lblKeySum = new System.Windows.Forms.Label();
            this.cmdSaveKey = new System.Windows.Forms.Button();
            this.cmdExportKey = new System.Windows.Forms.Button();
            this.cmdPlasterKey = new System.Windows.Forms.Button();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.cboAnswerSheetType = new System.Windows.Forms.ComboBox();
            this.cmdBatchModifyKey = new System.Windows.Forms.Button();
            this.label21 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.cboScore = new System.Windows.Forms.ComboBox();
            this.cboQuestionType = new System.Windows.Forms.ComboBox();
            this.cboEndNo = new System.Windows.Forms.ComboBox();
            this.cboStartNo = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.cmdImportKey = new System.Windows.Forms.Button();
            this.dgdKey = new System.Windows.Forms.DataGrid();
            this.tpSecond = new System.Windows.Forms.TabPage();
            this.picPass = new System.Windows.Forms.PictureBox();
            this.picResult = new System.Windows.Forms.PictureBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.cmdCalibration = new System.Windows.Forms.Button();
            this.lblWindowSize = new System.Windows.Forms.Label();
            this.nudThreshold = new System.Windows.Forms.NumericUpDown();
            this.ckbSetThreshold = new System.Windows.Forms.CheckBox();
            this.ckbCutWindow = new System.Windows.Forms.CheckBox();
            this.cmdAdjustFormat = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.ckbRealTimeTest = new System.Windows.Forms.CheckBox();
            this.rdbWomenVoice = new System.Windows.Forms.RadioButton();
            this.rdbManVoice = new System.Windows.Forms.RadioButton();
            this.ckbVoice = new System.Windows.Forms.CheckBox();
            this.panScoreBook = new System.Windows.Forms.Panel();
            this.cmdDetail = new System.Windows.Forms.Button();
            this.cmdDelete = new System.Windows.Forms.Button();
            this.cmdAdd = new System.Windows.Forms.Button();
            this.txtStudent_No = new System.Windows.Forms.TextBox();
            this.cmdFindByStudent_No = new System.Windows.Forms.Button();
            this.dgdScoreBook = new System.Windows.Forms.DataGrid();
            this.panBadImage = new System.Windows.Forms.Panel();
            this.cmdReRecognition = new System.Windows.Forms.Button();
            this.cmdModifyImage = new System.Windows.Forms.Button();
            this.cmdDeleteImage = new System.Windows.Forms.Button();
            this.dgdBadImage = new System.Windows.Forms.DataGrid();
            this.panWindow = new System.Windows.Forms.Panel();
            this.picMain = new System.Windows.Forms.PictureBox();
            this.picWindow = new System.Windows.Forms.PictureBox();
            this.pgbWait = new System.Windows.Forms.ProgressBar();
            this.txtInfo = new System.Windows.Forms.TextBox();
            this.cmdNextSecond = new System.Windows.Forms.Button();
            this.cmdPreviousSecond = new System.Windows.Forms.Button();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.cmdSelectImage = new System.Windows.Forms.Button();
            this.cmdBeginAndPause = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.nudInterval = new System.Windows.Forms.NumericUpDown();
            this.rbtAuto = new System.Windows.Forms.RadioButton();
            this.rbtTime = new System.Windows.Forms.RadioButton();
            this.rbtClick = new System.Windows.Forms.RadioButton();
            this.tpThird = new System.Windows.Forms.TabPage();
            this.cmdOutputCsvFile = new System.Windows.Forms.Button();
            this.panStatistics = new System.Windows.Forms.Panel();
            this.cmdStatistic = new System.Windows.Forms.Button();
            this.grpSelectAnswerSheetType = new System.Windows.Forms.GroupBox();
            this.rdbSheetB = new System.Windows.Forms.RadioButton();
            this.rdbSheetA = new System.Windows.Forms.RadioButton();
            this.rdbAll = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label16 = new System.Windows.Forms.Label();
            this.txtFailUpperLimit = new System.Windows.Forms.TextBox();
            this.txtFailLowerLimit = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtPassUpperLimit = new System.Windows.Forms.TextBox();
            this.txtPassLowerLimit = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.txtMiddlingUpperLimit = new System.Windows.Forms.TextBox();
            this.txtMiddlingLowerLimit = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.txtWellUpperLimit = new System.Windows.Forms.TextBox();
            this.txtWellLowerLimit = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.txtExcellenceUpperLimit = new System.Windows.Forms.TextBox();
            this.txtExcellenceLowerLimit = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.dgdStatistics = new System.Windows.Forms.DataGrid();
            this.dgdQuestion = new System.Windows.Forms.DataGrid();
            this.panSort = new System.Windows.Forms.Panel();
            this.dgdAnswerSheetList = new System.Windows.Forms.DataGrid();
            this.label18 = new System.Windows.Forms.Label();
            this.lblAbsenteeCount = new System.Windows.Forms.Label();
            this.chkContainAbsentee = new System.Windows.Forms.CheckBox();
            this.nudClassNoLength = new System.Windows.Forms.NumericUpDown();
            this.label19 = new System.Windows.Forms.Label();
            this.chkApartByClass = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.dgdSort = new System.Windows.Forms.DataGrid();
            this.cmdOutputExcel = new System.Windows.Forms.Button();
            this.cmdExit = new System.Windows.Forms.Button();
            this.cmdPreviousThird = new System.Windows.Forms.Button();
            this.tpExit = new System.Windows.Forms.TabPage();
            this.imlMain = new System.Windows.Forms.ImageList(this.components);
            this.ds = new AnswerSheet.AnswerSheetDataSet();
            this.dtsKey = new System.Windows.Forms.DataGridTableStyle();
            this.stbMain = new System.Windows.Forms.StatusBar();
            this.sbpInfo = new System.Windows.Forms.StatusBarPanel();
            this.fbdSavePath = new System.Windows.Forms.FolderBrowserDialog();
            this.ofdImportFile = new System.Windows.Forms.OpenFileDialog();
            this.timMain = new System.Windows.Forms.Timer(this.components);
            this.timWait = new System.Windows.Forms.Timer(this.components);
            this.tipMain = new System.Windows.Forms.ToolTip(this.components);
            this.hlpMain = new System.Windows.Forms.HelpProvider();
            this.timBatch = new System.Windows.Forms.Timer(this.components);
            this.timScroll = new System.Windows.Forms.Timer(this.components);
            this.timSplash = new System.Windows.Forms.Timer(this.components);
            this.errProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.timStartAutoLoop = new System.Windows.Forms.Timer(this.components);
            this.answerSheetDataTableBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.tcMain.SuspendLayout();
            this.tpFirst.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picAnswerCard)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tpStudent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgdStudent)).BeginInit();
            this.tpKey.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.groupBox7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgdKey)).BeginInit();
            this.tpSecond.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPass)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picResult)).BeginInit();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudThreshold)).BeginInit();
            this.groupBox5.SuspendLayout();
            this.panScoreBook.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgdScoreBook)).BeginInit();
            this.panBadImage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgdBadImage)).BeginInit();
            this.panWindow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picWindow)).BeginInit();
            this.groupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudInterval)).BeginInit();
            this.tpThird.SuspendLayout();
            this.panStatistics.SuspendLayout();
            this.grpSelectAnswerSheetType.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgdStatistics)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgdQuestion)).BeginInit();
            this.panSort.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgdAnswerSheetList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudClassNoLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgdSort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ds)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbpInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.answerSheetDataTableBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // tcMain
            // 
            this.tcMain.Controls.Add(this.tpFirst);
            this.tcMain.Controls.Add(this.tpSecond);
            this.tcMain.Controls.Add(this.tpThird);
            this.tcMain.Controls.Add(this.tpExit);
            this.tcMain.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tcMain.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.hlpMain.SetHelpKeyword(this.tcMain, "");
            this.hlpMain.SetHelpNavigator(this.tcMain, System.Windows.Forms.HelpNavigator.TableOfContents);
            this.tcMain.ImageList = this.imlMain;
            this.tcMain.ItemSize = new System.Drawing.Size(148, 30);
            this.tcMain.Location = new System.Drawing.Point(0, 0);
            this.tcMain.Name = "tcMain";
            this.tcMain.Padding = new System.Drawing.Point(15, 3);
            this.tcMain.SelectedIndex = 0;
            this.hlpMain.SetShowHelp(this.tcMain, true);
            this.tcMain.ShowToolTips = true;
            this.tcMain.Size = new System.Drawing.Size(1014, 678);
            this.tcMain.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
            this.tcMain.TabIndex = 1;
            this.tcMain.TabStop = false;
            this.tcMain.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tcMain_DrawItem);
            this.tcMain.SelectedIndexChanged += new System.EventHandler(this.tcMain_SelectedIndexChanged);
            // 
            // tpFirst
            // 
            this.tpFirst.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(228)))), ((int)(((byte)(248)))));
            this.tpFirst.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tpFirst.Controls.Add(this.cmdHelp);
            this.tpFirst.Controls.Add(this.cmdShowDemo);
            this.tpFirst.Controls.Add(this.cmdDeleteExam);
            this.tpFirst.Controls.Add(this.picAnswerCard);
            this.tpFirst.Controls.Add(this.cmdPrintBlank);
            this.tpFirst.Controls.Add(this.groupBox2);
            this.tpFirst.Controls.Add(this.groupBox1);
            this.tpFirst.Controls.Add(this.cmdChangeSavePath);
            this.tpFirst.Controls.Add(this.label3);
            this.tpFirst.Controls.Add(this.cboAnswerCard);
            this.tpFirst.Controls.Add(this.txtSavePath);
            this.tpFirst.Controls.Add(this.label2);
            this.tpFirst.Controls.Add(this.cboExamName);
            this.tpFirst.Controls.Add(this.label1);
            this.tpFirst.Controls.Add(this.cmdNextFirst);
            this.tpFirst.Controls.Add(this.tabControl1);
            this.tpFirst.ForeColor = System.Drawing.SystemColors.ControlText;
            this.hlpMain.SetHelpKeyword(this.tpFirst, "考试资料");
            this.hlpMain.SetHelpNavigator(this.tpFirst, System.Windows.Forms.HelpNavigator.KeywordIndex);
            this.tpFirst.Location = new System.Drawing.Point(4, 34);
            this.tpFirst.Name = "tpFirst";
            this.hlpMain.SetShowHelp(this.tpFirst, true);
            this.tpFirst.Size = new System.Drawing.Size(1006, 640);
            this.tpFirst.TabIndex = 0;
            this.tpFirst.Text = "１ 考试资料";
            this.tpFirst.ToolTipText = "第一步：录入考试资料";
            this.tpFirst.UseVisualStyleBackColor = true;
            // 
            // cmdHelp
            // 
            this.cmdHelp.BackColor = System.Drawing.SystemColors.Control;
            this.cmdHelp.Location = new System.Drawing.Point(319, 590);
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.Size = new System.Drawing.Size(75, 30);
            this.cmdHelp.TabIndex = 17;
            this.cmdHelp.Text = "帮助(&H)";
            this.cmdHelp.UseVisualStyleBackColor = false;
            this.cmdHelp.Click += new System.EventHandler(this.cmdHelp_Click);
            // 
            // cmdShowDemo
            // 
            this.cmdShowDemo.BackColor = System.Drawing.SystemColors.Control;
            this.cmdShowDemo.Location = new System.Drawing.Point(62, 590);
            this.cmdShowDemo.Name = "cmdShowDemo";
            this.cmdShowDemo.Size = new System.Drawing.Size(178, 30);
            this.cmdShowDemo.TabIndex = 16;
            this.cmdShowDemo.Text = "观看快速入门动画教程(&V)";
            this.cmdShowDemo.UseVisualStyleBackColor = false;
            this.cmdShowDemo.Click += new System.EventHandler(this.cmdShowDemo_Click);
            // 
            // cmdDeleteExam
            // 
            this.cmdDeleteExam.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDeleteExam.Font = new System.Drawing.Font("宋体", 9F);
            this.cmdDeleteExam.Location = new System.Drawing.Point(368, 22);
            this.cmdDeleteExam.Name = "cmdDeleteExam";
            this.cmdDeleteExam.Size = new System.Drawing.Size(56, 23);
            this.cmdDeleteExam.TabIndex = 12;
            this.cmdDeleteExam.Text = "删除(&D)";
            this.tipMain.SetToolTip(this.cmdDeleteExam, "删除选中的考试的资料");
            this.cmdDeleteExam.UseVisualStyleBackColor = false;
            this.cmdDeleteExam.Click += new System.EventHandler(this.cmdDeleteExam_Click);
            // 
            // picAnswerCard
            // 
            this.picAnswerCard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.picAnswerCard.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.picAnswerCard.Cursor = System.Windows.Forms.Cursors.Default;
            this.picAnswerCard.Location = new System.Drawing.Point(104, 144);
            this.picAnswerCard.Name = "picAnswerCard";
            this.picAnswerCard.Size = new System.Drawing.Size(320, 240);
            this.picAnswerCard.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picAnswerCard.TabIndex = 10;
            this.picAnswerCard.TabStop = false;
            this.tipMain.SetToolTip(this.picAnswerCard, "单击鼠标，放大图像。");
            this.picAnswerCard.MouseLeave += new System.EventHandler(this.picAnswerCard_MouseLeave);
            this.picAnswerCard.Click += new System.EventHandler(this.picAnswerCard_Click);
            // 
            // cmdPrintBlank
            // 
            this.cmdPrintBlank.BackColor = System.Drawing.SystemColors.Control;
            this.hlpMain.SetHelpKeyword(this.cmdPrintBlank, "打印答题卡");
            this.hlpMain.SetHelpNavigator(this.cmdPrintBlank, System.Windows.Forms.HelpNavigator.KeywordIndex);
            this.hlpMain.SetHelpString(this.cmdPrintBlank, "");
            this.cmdPrintBlank.Location = new System.Drawing.Point(369, 104);
            this.cmdPrintBlank.Name = "cmdPrintBlank";
            this.hlpMain.SetShowHelp(this.cmdPrintBlank, true);
            this.cmdPrintBlank.Size = new System.Drawing.Size(55, 23);
            this.cmdPrintBlank.TabIndex = 11;
            this.cmdPrintBlank.Text = "打印(&P)";
            this.tipMain.SetToolTip(this.cmdPrintBlank, "打印空白答题卡");
            this.cmdPrintBlank.UseVisualStyleBackColor = false;
            this.cmdPrintBlank.Click += new System.EventHandler(this.cmdPrintBlank_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rdbUnity);
            this.groupBox2.Controls.Add(this.rdbIsAB);
            this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox2.Location = new System.Drawing.Point(42, 406);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(382, 56);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "考卷类型";
            // 
            // rdbUnity
            // 
            this.rdbUnity.Checked = true;
            this.rdbUnity.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.rdbUnity.Location = new System.Drawing.Point(216, 20);
            this.rdbUnity.Name = "rdbUnity";
            this.rdbUnity.Size = new System.Drawing.Size(104, 24);
            this.rdbUnity.TabIndex = 1;
            this.rdbUnity.TabStop = true;
            this.rdbUnity.Text = "不分AB卷";
            // 
            // rdbIsAB
            // 
            this.rdbIsAB.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.rdbIsAB.Location = new System.Drawing.Point(62, 20);
            this.rdbIsAB.Name = "rdbIsAB";
            this.rdbIsAB.Size = new System.Drawing.Size(104, 24);
            this.rdbIsAB.TabIndex = 0;
            this.rdbIsAB.Text = "分AB卷";
            this.rdbIsAB.CheckedChanged += new System.EventHandler(this.rdbIsAB_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdbManualInput);
            this.groupBox1.Controls.Add(this.rdbScanner);
            this.groupBox1.Controls.Add(this.rdbDigitalCamera);
            this.groupBox1.Controls.Add(this.rdbWebCamera);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox1.Location = new System.Drawing.Point(42, 476);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(382, 97);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "阅卷方式";
            // 
            // rdbManualInput
            // 
            this.rdbManualInput.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.rdbManualInput.Location = new System.Drawing.Point(216, 62);
            this.rdbManualInput.Name = "rdbManualInput";
            this.rdbManualInput.Size = new System.Drawing.Size(136, 24);
            this.rdbManualInput.TabIndex = 3;
            this.rdbManualInput.Text = "手工输入答案";
            this.tipMain.SetToolTip(this.rdbManualInput, "手工输入答案");
            // 
            // rdbScanner
            // 
            this.rdbScanner.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.rdbScanner.Location = new System.Drawing.Point(216, 32);
            this.rdbScanner.Name = "rdbScanner";
            this.rdbScanner.Size = new System.Drawing.Size(136, 24);
            this.rdbScanner.TabIndex = 2;
            this.rdbScanner.Text = "高速扫描仪";
            this.tipMain.SetToolTip(this.rdbScanner, "用扫描仪扫描的答题卡图像已存入电脑");
            // 
            // rdbDigitalCamera
            // 
            this.rdbDigitalCamera.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.rdbDigitalCamera.Location = new System.Drawing.Point(62, 62);
            this.rdbDigitalCamera.Name = "rdbDigitalCamera";
            this.rdbDigitalCamera.Size = new System.Drawing.Size(136, 24);
            this.rdbDigitalCamera.TabIndex = 1;
            this.rdbDigitalCamera.Text = "数码相机";
            this.tipMain.SetToolTip(this.rdbDigitalCamera, "用数码相机拍摄的答题卡照片已存入电脑");
            // 
            // rdbWebCamera
            // 
            this.rdbWebCamera.Checked = true;
            this.rdbWebCamera.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.rdbWebCamera.Location = new System.Drawing.Point(62, 32);
            this.rdbWebCamera.Name = "rdbWebCamera";
            this.rdbWebCamera.Size = new System.Drawing.Size(136, 24);
            this.rdbWebCamera.TabIndex = 0;
            this.rdbWebCamera.TabStop = true;
            this.rdbWebCamera.Text = "摄像头";
            this.tipMain.SetToolTip(this.rdbWebCamera, "用摄像头实时阅卷");
            // 
            // cmdChangeSavePath
            // 
            this.cmdChangeSavePath.BackColor = System.Drawing.SystemColors.Control;
            this.cmdChangeSavePath.Location = new System.Drawing.Point(368, 62);
            this.cmdChangeSavePath.Name = "cmdChangeSavePath";
            this.cmdChangeSavePath.Size = new System.Drawing.Size(56, 23);
            this.cmdChangeSavePath.TabIndex = 3;
            this.cmdChangeSavePath.Text = "更改(&C)";
            this.tipMain.SetToolTip(this.cmdChangeSavePath, "更改考试资料的保存目录");
            this.cmdChangeSavePath.UseVisualStyleBackColor = false;
            this.cmdChangeSavePath.Click += new System.EventHandler(this.cmdChangeSavePath_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label3.Location = new System.Drawing.Point(40, 107);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "答 题 卡";
            // 
            // cboAnswerCard
            // 
            this.cboAnswerCard.BackColor = System.Drawing.SystemColors.Window;
            this.cboAnswerCard.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cboAnswerCard.Location = new System.Drawing.Point(104, 104);
            this.cboAnswerCard.Name = "cboAnswerCard";
            this.cboAnswerCard.Size = new System.Drawing.Size(258, 20);
            this.cboAnswerCard.TabIndex = 6;
            this.tipMain.SetToolTip(this.cboAnswerCard, "选择这次考试所使用的答题卡");
            this.cboAnswerCard.Validating += new System.ComponentModel.CancelEventHandler(this.cboAnswerCard_Validating);
            // 
            // txtSavePath
            // 
            this.txtSavePath.BackColor = System.Drawing.SystemColors.Window;
            this.txtSavePath.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtSavePath.Location = new System.Drawing.Point(104, 64);
            this.txtSavePath.Name = "txtSavePath";
            this.txtSavePath.Size = new System.Drawing.Size(258, 21);
            this.txtSavePath.TabIndex = 4;
            this.tipMain.SetToolTip(this.txtSavePath, "输入或选择考试资料的保存目录");
            this.txtSavePath.Validating += new System.ComponentModel.CancelEventHandler(this.txtSavePath_Validating);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label2.Location = new System.Drawing.Point(40, 67);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "保存目录";
            // 
            // cboExamName
            // 
            this.cboExamName.BackColor = System.Drawing.SystemColors.Window;
            this.cboExamName.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cboExamName.Location = new System.Drawing.Point(104, 24);
            this.cboExamName.Name = "cboExamName";
            this.cboExamName.Size = new System.Drawing.Size(258, 20);
            this.cboExamName.TabIndex = 4;
            this.tipMain.SetToolTip(this.cboExamName, "输入新的考试名称，或选择以前的考试。");
            this.cboExamName.Validating += new System.ComponentModel.CancelEventHandler(this.cboExamName_Validating);
            this.cboExamName.SelectedIndexChanged += new System.EventHandler(this.cboExamName_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label1.Location = new System.Drawing.Point(40, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "考试名称";
            // 
            // cmdNextFirst
            // 
            this.cmdNextFirst.BackColor = System.Drawing.SystemColors.Control;
            this.cmdNextFirst.Location = new System.Drawing.Point(889, 590);
            this.cmdNextFirst.Name = "cmdNextFirst";
            this.cmdNextFirst.Size = new System.Drawing.Size(96, 30);
            this.cmdNextFirst.TabIndex = 9;
            this.cmdNextFirst.Text = "下一步(&N)";
            this.tipMain.SetToolTip(this.cmdNextFirst, "保存对考试资料的修改，进行第二步。");
            this.cmdNextFirst.UseVisualStyleBackColor = false;
            this.cmdNextFirst.Click += new System.EventHandler(this.cmdNextFirst_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Appearance = System.Windows.Forms.TabAppearance.Buttons;
            this.tabControl1.Controls.Add(this.tpStudent);
            this.tabControl1.Controls.Add(this.tpKey);
            this.tabControl1.HotTrack = true;
            this.tabControl1.ItemSize = new System.Drawing.Size(259, 40);
            this.tabControl1.Location = new System.Drawing.Point(474, 22);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.Padding = new System.Drawing.Point(0, 0);
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(528, 551);
            this.tabControl1.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabControl1.TabIndex = 15;
            // 
            // tpStudent
            // 
            this.tpStudent.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(228)))), ((int)(((byte)(248)))));
            this.tpStudent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tpStudent.Controls.Add(this.cmdSaveStudent);
            this.tpStudent.Controls.Add(this.cmdExportStudent);
            this.tpStudent.Controls.Add(this.txtFirstStudentNO);
            this.tpStudent.Controls.Add(this.cmdPlasterStudent);
            this.tpStudent.Controls.Add(this.label22);
            this.tpStudent.Controls.Add(this.cmdDeleteStudent);
            this.tpStudent.Controls.Add(this.cmdAddStudent);
            this.tpStudent.Controls.Add(this.cmdImportStudent);
            this.tpStudent.Controls.Add(this.dgdStudent);
            this.tpStudent.Location = new System.Drawing.Point(4, 44);
            this.tpStudent.Margin = new System.Windows.Forms.Padding(0);
            this.tpStudent.Name = "tpStudent";
            this.tpStudent.Size = new System.Drawing.Size(520, 503);
            this.tpStudent.TabIndex = 0;
            this.tpStudent.Text = "考生名册";
            this.tpStudent.ToolTipText = "录入考生名册";
            this.tpStudent.UseVisualStyleBackColor = true;
            // 
            // cmdSaveStudent
            // 
            this.cmdSaveStudent.BackColor = System.Drawing.SystemColors.Control;
            this.cmdSaveStudent.Location = new System.Drawing.Point(449, 456);
            this.cmdSaveStudent.Name = "cmdSaveStudent";
            this.cmdSaveStudent.Size = new System.Drawing.Size(56, 23);
            this.cmdSaveStudent.TabIndex = 13;
            this.cmdSaveStudent.Text = "保存";
            this.tipMain.SetToolTip(this.cmdSaveStudent, "保存考生名册");
            this.cmdSaveStudent.UseVisualStyleBackColor = false;
            this.cmdSaveStudent.Click += new System.EventHandler(this.cmdSaveStudent_Click);
            // 
            // cmdExportStudent
            // 
            this.cmdExportStudent.BackColor = System.Drawing.SystemColors.Control;
            this.cmdExportStudent.Location = new System.Drawing.Point(387, 456);
            this.cmdExportStudent.Name = "cmdExportStudent";
            this.cmdExportStudent.Size = new System.Drawing.Size(56, 23);
            this.cmdExportStudent.TabIndex = 12;
            this.cmdExportStudent.Text = "导出";
            this.tipMain.SetToolTip(this.cmdExportStudent, "将考生名册导出到文本文件");
            this.cmdExportStudent.UseVisualStyleBackColor = false;
            this.cmdExportStudent.Click += new System.EventHandler(this.cmdExportStudent_Click);
            // 
            // txtFirstStudentNO
            // 
            this.txtFirstStudentNO.Location = new System.Drawing.Point(18, 458);
            this.txtFirstStudentNO.Name = "txtFirstStudentNO";
            this.txtFirstStudentNO.Size = new System.Drawing.Size(61, 21);
            this.txtFirstStudentNO.TabIndex = 9;
            this.txtFirstStudentNO.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtFirstStudentNO.Validated += new System.EventHandler(this.txtFirstStudentNO_Validated);
            this.txtFirstStudentNO.Validating += new System.ComponentModel.CancelEventHandler(this.txtFirstStudentNO_Validating);
            // 
            // cmdPlasterStudent
            // 
            this.cmdPlasterStudent.BackColor = System.Drawing.SystemColors.Control;
            this.cmdPlasterStudent.Enabled = false;
            this.cmdPlasterStudent.Location = new System.Drawing.Point(209, 456);
            this.cmdPlasterStudent.Name = "cmdPlasterStudent";
            this.cmdPlasterStudent.Size = new System.Drawing.Size(56, 23);
            this.cmdPlasterStudent.TabIndex = 11;
            this.cmdPlasterStudent.Text = "粘贴";
            this.tipMain.SetToolTip(this.cmdPlasterStudent, "粘贴从EXCEL文件中复制的考生名册");
            this.cmdPlasterStudent.UseVisualStyleBackColor = false;
            this.cmdPlasterStudent.Click += new System.EventHandler(this.cmdPlasterStudent_Click);
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(16, 443);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(65, 12);
            this.label22.TabIndex = 10;
            this.label22.Text = "起始编号：";
            // 
            // cmdDeleteStudent
            // 
            this.cmdDeleteStudent.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDeleteStudent.Location = new System.Drawing.Point(147, 456);
            this.cmdDeleteStudent.Name = "cmdDeleteStudent";
            this.cmdDeleteStudent.Size = new System.Drawing.Size(56, 23);
            this.cmdDeleteStudent.TabIndex = 8;
            this.cmdDeleteStudent.Text = "删除";
            this.tipMain.SetToolTip(this.cmdDeleteStudent, "添加选中的考生记录");
            this.cmdDeleteStudent.UseVisualStyleBackColor = false;
            this.cmdDeleteStudent.Click += new System.EventHandler(this.cmdDeleteStudent_Click);
            // 
            // cmdAddStudent
            // 
            this.cmdAddStudent.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAddStudent.Location = new System.Drawing.Point(85, 456);
            this.cmdAddStudent.Name = "cmdAddStudent";
            this.cmdAddStudent.Size = new System.Drawing.Size(56, 23);
            this.cmdAddStudent.TabIndex = 7;
            this.cmdAddStudent.Text = "增加";
            this.tipMain.SetToolTip(this.cmdAddStudent, "添加一条考生记录");
            this.cmdAddStudent.UseVisualStyleBackColor = false;
            this.cmdAddStudent.Click += new System.EventHandler(this.cmdAddStudent_Click);
            // 
            // cmdImportStudent
            // 
            this.cmdImportStudent.BackColor = System.Drawing.SystemColors.Control;
            this.cmdImportStudent.Location = new System.Drawing.Point(325, 456);
            this.cmdImportStudent.Name = "cmdImportStudent";
            this.cmdImportStudent.Size = new System.Drawing.Size(56, 23);
            this.cmdImportStudent.TabIndex = 6;
            this.cmdImportStudent.Text = "导入";
            this.tipMain.SetToolTip(this.cmdImportStudent, "从已有的考生名册文件中导入数据");
            this.cmdImportStudent.UseVisualStyleBackColor = false;
            this.cmdImportStudent.Click += new System.EventHandler(this.cmdImportStudent_Click);
            // 
            // dgdStudent
            // 
            this.dgdStudent.AllowSorting = false;
            this.dgdStudent.AlternatingBackColor = System.Drawing.Color.White;
            this.dgdStudent.BackColor = System.Drawing.Color.White;
            this.dgdStudent.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(228)))), ((int)(((byte)(248)))));
            this.dgdStudent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.dgdStudent.CaptionBackColor = System.Drawing.Color.Maroon;
            this.dgdStudent.CaptionFont = new System.Drawing.Font("Tahoma", 8F);
            this.dgdStudent.CaptionForeColor = System.Drawing.Color.White;
            this.dgdStudent.CaptionVisible = false;
            this.dgdStudent.DataMember = "";
            this.dgdStudent.Dock = System.Windows.Forms.DockStyle.Top;
            this.dgdStudent.Font = new System.Drawing.Font("Tahoma", 8F);
            this.dgdStudent.ForeColor = System.Drawing.Color.Black;
            this.dgdStudent.HeaderFont = new System.Drawing.Font("Tahoma", 8F);
            this.dgdStudent.HeaderForeColor = System.Drawing.Color.Black;
            this.dgdStudent.LinkColor = System.Drawing.Color.Maroon;
            this.dgdStudent.Location = new System.Drawing.Point(0, 0);
            this.dgdStudent.Margin = new System.Windows.Forms.Padding(0);
            this.dgdStudent.Name = "dgdStudent";
            this.dgdStudent.ParentRowsBackColor = System.Drawing.Color.Silver;
            this.dgdStudent.ParentRowsForeColor = System.Drawing.Color.Black;
            this.dgdStudent.RowHeaderWidth = 30;
            this.dgdStudent.SelectionBackColor = System.Drawing.Color.Maroon;
            this.dgdStudent.SelectionForeColor = System.Drawing.Color.White;
            this.dgdStudent.Size = new System.Drawing.Size(516, 415);
            this.dgdStudent.TabIndex = 4;
            this.dgdStudent.CurrentCellChanged += new System.EventHandler(this.dgdStudent_CurrentCellChanged);
            // 
            // tpKey
            // 
            this.tpKey.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(228)))), ((int)(((byte)(248)))));
            this.tpKey.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tpKey.Controls.Add(this.groupBox8);
            this.tpKey.Controls.Add(this.cmdSaveKey);
            this.tpKey.Controls.Add(this.cmdExportKey);
            this.tpKey.Controls.Add(this.cmdPlasterKey);
            this.tpKey.Controls.Add(this.groupBox7);
            this.tpKey.Controls.Add(this.cmdImportKey);
            this.tpKey.Controls.Add(this.dgdKey);
            this.tpKey.Location = new System.Drawing.Point(4, 44);
            this.tpKey.Margin = new System.Windows.Forms.Padding(0);
            this.tpKey.Name = "tpKey";
            this.tpKey.Size = new System.Drawing.Size(520, 503);
            this.tpKey.TabIndex = 1;
            this.tpKey.Text = "标准答案";
            this.tpKey.ToolTipText = "录入标准答案";
            this.tpKey.UseVisualStyleBackColor = true;
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.lblKeySum);
            this.groupBox8.Location = new System.Drawing.Point(275, 422);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(240, 38);
            this.groupBox8.TabIndex = 25;
            this.groupBox8.TabStop = false;
            // 
            // lblKeySum
            // 
            this.lblKeySum.AutoSize = true;
            this.lblKeySum.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblKeySum.Location = new System.Drawing.Point(3, 17);
            this.lblKeySum.Name = "lblKeySum";
            this.lblKeySum.Size = new System.Drawing.Size(0, 12);
            this.lblKeySum.TabIndex = 0;
            // 
            // cmdSaveKey
            // 
            this.cmdSaveKey.BackColor = System.Drawing.SystemColors.Control;
            this.cmdSaveKey.Location = new System.Drawing.Point(457, 466);
            this.cmdSaveKey.Name = "cmdSaveKey";
            this.cmdSaveKey.Size = new System.Drawing.Size(56, 23);
            this.cmdSaveKey.TabIndex = 24;
            this.cmdSaveKey.Text = "保存";
            this.tipMain.SetToolTip(this.cmdSaveKey, "保存标准答案");
            this.cmdSaveKey.UseVisualStyleBackColor = false;
            this.cmdSaveKey.Click += new System.EventHandler(this.cmdSaveKey_Click);
            // 
            // cmdExportKey
            // 
            this.cmdExportKey.BackColor = System.Drawing.SystemColors.Control;
            this.cmdExportKey.Location = new System.Drawing.Point(335, 466);
            this.cmdExportKey.Name = "cmdExportKey";
            this.cmdExportKey.Size = new System.Drawing.Size(56, 23);
            this.cmdExportKey.TabIndex = 23;
            this.cmdExportKey.Text = "导出";
            this.tipMain.SetToolTip(this.cmdExportKey, "将标准答案导出到文本文件");
            this.cmdExportKey.UseVisualStyleBackColor = false;
            this.cmdExportKey.Click += new System.EventHandler(this.cmdExportKey_Click);
            // 
            // cmdPlasterKey
            // 
            this.cmdPlasterKey.BackColor = System.Drawing.SystemColors.Control;
            this.cmdPlasterKey.Enabled = false;
            this.cmdPlasterKey.Location = new System.Drawing.Point(396, 466);
            this.cmdPlasterKey.Name = "cmdPlasterKey";
            this.cmdPlasterKey.Size = new System.Drawing.Size(56, 23);
            this.cmdPlasterKey.TabIndex = 22;
            this.cmdPlasterKey.Text = "粘贴";
            this.tipMain.SetToolTip(this.cmdPlasterKey, "粘贴从Excel中复制的标准答案");
            this.cmdPlasterKey.UseVisualStyleBackColor = false;
            this.cmdPlasterKey.Click += new System.EventHandler(this.cmdPlasterKey_Click);
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.cboAnswerSheetType);
            this.groupBox7.Controls.Add(this.cmdBatchModifyKey);
            this.groupBox7.Controls.Add(this.label21);
            this.groupBox7.Controls.Add(this.label17);
            this.groupBox7.Controls.Add(this.cboScore);
            this.groupBox7.Controls.Add(this.cboQuestionType);
            this.groupBox7.Controls.Add(this.cboEndNo);
            this.groupBox7.Controls.Add(this.cboStartNo);
            this.groupBox7.Controls.Add(this.label4);
            this.groupBox7.Controls.Add(this.label20);
            this.groupBox7.Location = new System.Drawing.Point(2, 421);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(266, 77);
            this.groupBox7.TabIndex = 21;
            this.groupBox7.TabStop = false;
            // 
            // cboAnswerSheetType
            // 
            this.cboAnswerSheetType.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cboAnswerSheetType.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboAnswerSheetType.Enabled = false;
            this.cboAnswerSheetType.FormattingEnabled = true;
            this.cboAnswerSheetType.Items.AddRange(new object[] {
            "A卷",
            "B卷"});
            this.cboAnswerSheetType.Location = new System.Drawing.Point(19, 22);
            this.cboAnswerSheetType.Name = "cboAnswerSheetType";
            this.cboAnswerSheetType.Size = new System.Drawing.Size(44, 20);
            this.cboAnswerSheetType.TabIndex = 32;
            this.tipMain.SetToolTip(this.cboAnswerSheetType, "确定是“A卷”还是“B卷”");
            this.cboAnswerSheetType.Validating += new System.ComponentModel.CancelEventHandler(this.cboAnswerSheetType_Validating);
            this.cboAnswerSheetType.Validated += new System.EventHandler(this.cboAnswerSheetType_Validated);
            // 
            // cmdBatchModifyKey
            // 
            this.cmdBatchModifyKey.BackColor = System.Drawing.SystemColors.Control;
            this.cmdBatchModifyKey.Location = new System.Drawing.Point(181, 21);
            this.cmdBatchModifyKey.Name = "cmdBatchModifyKey";
            this.cmdBatchModifyKey.Size = new System.Drawing.Size(69, 39);
            this.cmdBatchModifyKey.TabIndex = 31;
            this.cmdBatchModifyKey.Text = "批量修改";
            this.tipMain.SetToolTip(this.cmdBatchModifyKey, "批量修改多道试题");
            this.cmdBatchModifyKey.UseVisualStyleBackColor = false;
            this.cmdBatchModifyKey.Click += new System.EventHandler(this.cmdBatchModifyKey_Click);
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(95, 48);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(29, 12);
            this.label21.TabIndex = 30;
            this.label21.Text = "分值";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(154, 24);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(17, 12);
            this.label17.TabIndex = 26;
            this.label17.Text = "题";
            // 
            // cboScore
            // 
            this.cboScore.FormattingEnabled = true;
            this.cboScore.Items.AddRange(new object[] {
            "不变",
            "0.5",
            "1.0",
            "1.5",
            "2.0",
            "2.5",
            "3.0",
            "3.5",
            "4.0",
            "4.5",
            "5.0"});
            this.cboScore.Location = new System.Drawing.Point(124, 45);
            this.cboScore.Name = "cboScore";
            this.cboScore.Size = new System.Drawing.Size(48, 20);
            this.cboScore.TabIndex = 24;
            this.tipMain.SetToolTip(this.cboScore, "每题的分值");
            this.cboScore.Validating += new System.ComponentModel.CancelEventHandler(this.cboScore_Validating);
            this.cboScore.Validated += new System.EventHandler(this.cboScore_Validated);
            // 
            // cboQuestionType
            // 
            this.cboQuestionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboQuestionType.FormattingEnabled = true;
            this.cboQuestionType.Items.AddRange(new object[] {
            "不变",
            "单选",
            "多选"});
            this.cboQuestionType.Location = new System.Drawing.Point(45, 45);
            this.cboQuestionType.Name = "cboQuestionType";
            this.cboQuestionType.Size = new System.Drawing.Size(48, 20);
            this.cboQuestionType.TabIndex = 23;
            this.tipMain.SetToolTip(this.cboQuestionType, "确定是“单项选择”还是“多项选择”");
            // 
            // cboEndNo
            // 
            this.cboEndNo.FormattingEnabled = true;
            this.cboEndNo.Location = new System.Drawing.Point(117, 22);
            this.cboEndNo.Name = "cboEndNo";
            this.cboEndNo.Size = new System.Drawing.Size(36, 20);
            this.cboEndNo.TabIndex = 22;
            this.tipMain.SetToolTip(this.cboEndNo, "结束题号");
            this.cboEndNo.Validating += new System.ComponentModel.CancelEventHandler(this.cboEndNo_Validating);
            this.cboEndNo.Validated += new System.EventHandler(this.cboEndNo_Validated);
            // 
            // cboStartNo
            // 
            this.cboStartNo.FormattingEnabled = true;
            this.cboStartNo.Location = new System.Drawing.Point(65, 22);
            this.cboStartNo.Name = "cboStartNo";
            this.cboStartNo.Size = new System.Drawing.Size(36, 20);
            this.cboStartNo.TabIndex = 21;
            this.tipMain.SetToolTip(this.cboStartNo, "起始题号");
            this.cboStartNo.Validating += new System.ComponentModel.CancelEventHandler(this.cboStartNo_Validating);
            this.cboStartNo.Validated += new System.EventHandler(this.cboStartNo_Validated);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(102, 27);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(17, 12);
            this.label4.TabIndex = 25;
            this.label4.Text = "—";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(17, 48);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(29, 12);
            this.label20.TabIndex = 29;
            this.label20.Text = "题型";
            // 
            // cmdImportKey
            // 
            this.cmdImportKey.BackColor = System.Drawing.SystemColors.Control;
            this.cmdImportKey.Location = new System.Drawing.Point(274, 466);
            this.cmdImportKey.Name = "cmdImportKey";
            this.cmdImportKey.Size = new System.Drawing.Size(56, 23);
            this.cmdImportKey.TabIndex = 7;
            this.cmdImportKey.Text = "导入";
            this.tipMain.SetToolTip(this.cmdImportKey, "从已有的标准答案文件中导入数据");
            this.cmdImportKey.UseVisualStyleBackColor = false;
            this.cmdImportKey.Click += new System.EventHandler(this.cmdImportKey_Click);
            // 
            // dgdKey
            // 
            this.dgdKey.AllowSorting = false;
            this.dgdKey.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(228)))), ((int)(((byte)(248)))));
            this.dgdKey.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.dgdKey.CaptionVisible = false;
            this.dgdKey.DataMember = "";
            this.dgdKey.Dock = System.Windows.Forms.DockStyle.Top;
            this.dgdKey.Font = new System.Drawing.Font("Tahoma", 8F);
            this.dgdKey.HeaderFont = new System.Drawing.Font("Tahoma", 8F);
            this.dgdKey.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dgdKey.Location = new System.Drawing.Point(0, 0);
            this.dgdKey.Name = "dgdKey";
            this.dgdKey.RowHeaderWidth = 30;
            this.dgdKey.Size = new System.Drawing.Size(516, 415);
            this.dgdKey.TabIndex = 6;
            this.dgdKey.CurrentCellChanged += new System.EventHandler(this.dgdKey_CurrentCellChanged);
            // 
            // tpSecond
            // 
            this.tpSecond.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(228)))), ((int)(((byte)(248)))));
            this.tpSecond.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tpSecond.Controls.Add(this.picPass);
            this.tpSecond.Controls.Add(this.picResult);
            this.tpSecond.Controls.Add(this.groupBox4);
            this.tpSecond.Controls.Add(this.groupBox5);
            this.tpSecond.Controls.Add(this.panScoreBook);
            this.tpSecond.Controls.Add(this.panBadImage);
            this.tpSecond.Controls.Add(this.panWindow);
            this.tpSecond.Controls.Add(this.cmdNextSecond);
            this.tpSecond.Controls.Add(this.cmdPreviousSecond);
            this.tpSecond.Controls.Add(this.groupBox6);
            this.hlpMain.SetHelpKeyword(this.tpSecond, "阅卷评分");
            this.hlpMain.SetHelpNavigator(this.tpSecond, System.Windows.Forms.HelpNavigator.KeywordIndex);
            this.tpSecond.Location = new System.Drawing.Point(4, 34);
            this.tpSecond.Name = "tpSecond";
            this.hlpMain.SetShowHelp(this.tpSecond, true);
            this.tpSecond.Size = new System.Drawing.Size(1006, 640);
            this.tpSecond.TabIndex = 3;
            this.tpSecond.Text = "2 阅卷评分";
            this.tpSecond.ToolTipText = "第二步：进行阅卷评分";
            this.tpSecond.UseVisualStyleBackColor = true;
            // 
            // picPass
            // 
            this.picPass.BackColor = System.Drawing.Color.Red;
            this.picPass.Location = new System.Drawing.Point(746, 0);
            this.picPass.Name = "picPass";
            this.picPass.Size = new System.Drawing.Size(36, 36);
            this.picPass.TabIndex = 43;
            this.picPass.TabStop = false;
            this.tipMain.SetToolTip(this.picPass, "绿灯表示可以识别；红灯表示不能识别。");
            this.picPass.Visible = false;
            this.picPass.Paint += new System.Windows.Forms.PaintEventHandler(this.picPass_Paint);
            // 
            // picResult
            // 
            this.picResult.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picResult.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.picResult.Location = new System.Drawing.Point(524, -2);
            this.picResult.Name = "picResult";
            this.picResult.Size = new System.Drawing.Size(480, 360);
            this.picResult.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picResult.TabIndex = 26;
            this.picResult.TabStop = false;
            this.tipMain.SetToolTip(this.picResult, "单击鼠标，放大图像。");
            this.picResult.MouseLeave += new System.EventHandler(this.picResult_MouseLeave);
            this.picResult.Click += new System.EventHandler(this.picResult_Click);
            this.picResult.MouseEnter += new System.EventHandler(this.picResult_MouseEnter);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.cmdCalibration);
            this.groupBox4.Controls.Add(this.lblWindowSize);
            this.groupBox4.Controls.Add(this.nudThreshold);
            this.groupBox4.Controls.Add(this.ckbSetThreshold);
            this.groupBox4.Controls.Add(this.ckbCutWindow);
            this.groupBox4.Controls.Add(this.cmdAdjustFormat);
            this.groupBox4.Location = new System.Drawing.Point(336, -2);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(172, 152);
            this.groupBox4.TabIndex = 40;
            this.groupBox4.TabStop = false;
            // 
            // cmdCalibration
            // 
            this.cmdCalibration.BackColor = System.Drawing.SystemColors.Control;
            this.hlpMain.SetHelpKeyword(this.cmdCalibration, "校正镜头");
            this.hlpMain.SetHelpNavigator(this.cmdCalibration, System.Windows.Forms.HelpNavigator.KeywordIndex);
            this.cmdCalibration.Location = new System.Drawing.Point(18, 111);
            this.cmdCalibration.Name = "cmdCalibration";
            this.hlpMain.SetShowHelp(this.cmdCalibration, true);
            this.cmdCalibration.Size = new System.Drawing.Size(137, 25);
            this.cmdCalibration.TabIndex = 40;
            this.cmdCalibration.Text = "校正镜头(&O)";
            this.tipMain.SetToolTip(this.cmdCalibration, "针对图像变形较严重的摄像头或数码相机，使阅卷更准确！");
            this.cmdCalibration.UseVisualStyleBackColor = false;
            this.cmdCalibration.Click += new System.EventHandler(this.cmdCalibration_Click);
            // 
            // lblWindowSize
            // 
            this.lblWindowSize.AutoSize = true;
            this.lblWindowSize.Location = new System.Drawing.Point(96, 86);
            this.lblWindowSize.Name = "lblWindowSize";
            this.lblWindowSize.Size = new System.Drawing.Size(59, 12);
            this.lblWindowSize.TabIndex = 39;
            this.lblWindowSize.Text = "640 x 480";
            // 
            // nudThreshold
            // 
            this.nudThreshold.BackColor = System.Drawing.Color.White;
            this.nudThreshold.Enabled = false;
            this.nudThreshold.Location = new System.Drawing.Point(113, 55);
            this.nudThreshold.Name = "nudThreshold";
            this.nudThreshold.Size = new System.Drawing.Size(42, 21);
            this.nudThreshold.TabIndex = 38;
            this.tipMain.SetToolTip(this.nudThreshold, "阀值：区分填涂点与背景的数值，处于0到100之间。");
            this.nudThreshold.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.nudThreshold.ValueChanged += new System.EventHandler(this.nudThreshold_ValueChanged);
            // 
            // ckbSetThreshold
            // 
            this.ckbSetThreshold.AutoSize = true;
            this.ckbSetThreshold.Location = new System.Drawing.Point(19, 58);
            this.ckbSetThreshold.Name = "ckbSetThreshold";
            this.ckbSetThreshold.Size = new System.Drawing.Size(96, 16);
            this.ckbSetThreshold.TabIndex = 37;
            this.ckbSetThreshold.Text = "手动调节阀值";
            this.tipMain.SetToolTip(this.ckbSetThreshold, "手工调节阀值，以区分填涂点与背景。");
            this.ckbSetThreshold.UseVisualStyleBackColor = true;
            this.ckbSetThreshold.CheckedChanged += new System.EventHandler(this.ckbSetThreshold_CheckedChanged);
            // 
            // ckbCutWindow
            // 
            this.ckbCutWindow.AutoSize = true;
            this.ckbCutWindow.Location = new System.Drawing.Point(19, 85);
            this.ckbCutWindow.Name = "ckbCutWindow";
            this.ckbCutWindow.Size = new System.Drawing.Size(72, 16);
            this.ckbCutWindow.TabIndex = 36;
            this.ckbCutWindow.Text = "裁剪窗口";
            this.tipMain.SetToolTip(this.ckbCutWindow, "裁剪掉视频窗口四周部分，只识别中间答题卡部分。");
            this.ckbCutWindow.UseVisualStyleBackColor = true;
            this.ckbCutWindow.CheckedChanged += new System.EventHandler(this.ckbCutWindow_CheckedChanged);
            // 
            // cmdAdjustFormat
            // 
            this.cmdAdjustFormat.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAdjustFormat.Location = new System.Drawing.Point(18, 20);
            this.cmdAdjustFormat.Name = "cmdAdjustFormat";
            this.cmdAdjustFormat.Size = new System.Drawing.Size(137, 25);
            this.cmdAdjustFormat.TabIndex = 35;
            this.cmdAdjustFormat.Text = "设置视频格式";
            this.tipMain.SetToolTip(this.cmdAdjustFormat, "调整视频格式和视频质量");
            this.cmdAdjustFormat.UseVisualStyleBackColor = false;
            this.cmdAdjustFormat.Click += new System.EventHandler(this.cmdAdjustFormat_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.ckbRealTimeTest);
            this.groupBox5.Controls.Add(this.rdbWomenVoice);
            this.groupBox5.Controls.Add(this.rdbManVoice);
            this.groupBox5.Controls.Add(this.ckbVoice);
            this.groupBox5.Location = new System.Drawing.Point(336, 140);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(172, 82);
            this.groupBox5.TabIndex = 41;
            this.groupBox5.TabStop = false;
            this.tipMain.SetToolTip(this.groupBox5, "实时测试能否正确阅卷");
            // 
            // ckbRealTimeTest
            // 
            this.ckbRealTimeTest.AutoSize = true;
            this.ckbRealTimeTest.Location = new System.Drawing.Point(18, 23);
            this.ckbRealTimeTest.Name = "ckbRealTimeTest";
            this.ckbRealTimeTest.Size = new System.Drawing.Size(96, 16);
            this.ckbRealTimeTest.TabIndex = 35;
            this.ckbRealTimeTest.Text = "实时阅卷测试";
            this.ckbRealTimeTest.UseVisualStyleBackColor = true;
            this.ckbRealTimeTest.CheckedChanged += new System.EventHandler(this.ckbRealTimeTest_CheckedChanged);
            // 
            // rdbWomenVoice
            // 
            this.rdbWomenVoice.AutoSize = true;
            this.rdbWomenVoice.Enabled = false;
            this.rdbWomenVoice.Location = new System.Drawing.Point(120, 50);
            this.rdbWomenVoice.Name = "rdbWomenVoice";
            this.rdbWomenVoice.Size = new System.Drawing.Size(35, 16);
            this.rdbWomenVoice.TabIndex = 33;
            this.rdbWomenVoice.Text = "女";
            this.rdbWomenVoice.UseVisualStyleBackColor = true;
            // 
            // rdbManVoice
            // 
            this.rdbManVoice.AutoSize = true;
            this.rdbManVoice.Checked = true;
            this.rdbManVoice.Enabled = false;
            this.rdbManVoice.Location = new System.Drawing.Point(85, 50);
            this.rdbManVoice.Name = "rdbManVoice";
            this.rdbManVoice.Size = new System.Drawing.Size(35, 16);
            this.rdbManVoice.TabIndex = 32;
            this.rdbManVoice.TabStop = true;
            this.rdbManVoice.Text = "男";
            this.rdbManVoice.UseVisualStyleBackColor = true;
            this.rdbManVoice.CheckedChanged += new System.EventHandler(this.rdbManVoice_CheckedChanged);
            // 
            // ckbVoice
            // 
            this.ckbVoice.AutoSize = true;
            this.ckbVoice.Location = new System.Drawing.Point(18, 50);
            this.ckbVoice.Name = "ckbVoice";
            this.ckbVoice.Size = new System.Drawing.Size(72, 16);
            this.ckbVoice.TabIndex = 34;
            this.ckbVoice.Text = "语音报分";
            this.tipMain.SetToolTip(this.ckbVoice, "语音报分");
            this.ckbVoice.UseVisualStyleBackColor = true;
            this.ckbVoice.CheckedChanged += new System.EventHandler(this.ckbVoice_CheckedChanged);
            // 
            // panScoreBook
            // 
            this.panScoreBook.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panScoreBook.Controls.Add(this.cmdDetail);
            this.panScoreBook.Controls.Add(this.cmdDelete);
            this.panScoreBook.Controls.Add(this.cmdAdd);
            this.panScoreBook.Controls.Add(this.txtStudent_No);
            this.panScoreBook.Controls.Add(this.cmdFindByStudent_No);
            this.panScoreBook.Controls.Add(this.dgdScoreBook);
            this.hlpMain.SetHelpKeyword(this.panScoreBook, "阅卷评分");
            this.hlpMain.SetHelpNavigator(this.panScoreBook, System.Windows.Forms.HelpNavigator.KeywordIndex);
            this.panScoreBook.Location = new System.Drawing.Point(524, 367);
            this.panScoreBook.Name = "panScoreBook";
            this.hlpMain.SetShowHelp(this.panScoreBook, true);
            this.panScoreBook.Size = new System.Drawing.Size(480, 203);
            this.panScoreBook.TabIndex = 24;
            // 
            // cmdDetail
            // 
            this.cmdDetail.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDetail.Location = new System.Drawing.Point(356, 79);
            this.cmdDetail.Name = "cmdDetail";
            this.cmdDetail.Size = new System.Drawing.Size(104, 23);
            this.cmdDetail.TabIndex = 8;
            this.cmdDetail.Text = "详细情况";
            this.tipMain.SetToolTip(this.cmdDetail, "查看选中的试卷的详细情况");
            this.cmdDetail.UseVisualStyleBackColor = false;
            this.cmdDetail.Click += new System.EventHandler(this.cmdDetail_Click);
            // 
            // cmdDelete
            // 
            this.cmdDelete.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDelete.Location = new System.Drawing.Point(356, 119);
            this.cmdDelete.Name = "cmdDelete";
            this.cmdDelete.Size = new System.Drawing.Size(104, 23);
            this.cmdDelete.TabIndex = 9;
            this.cmdDelete.Text = "删除记录";
            this.tipMain.SetToolTip(this.cmdDelete, "删除选中的试卷记录");
            this.cmdDelete.UseVisualStyleBackColor = false;
            this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
            // 
            // cmdAdd
            // 
            this.cmdAdd.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAdd.Location = new System.Drawing.Point(356, 159);
            this.cmdAdd.Name = "cmdAdd";
            this.cmdAdd.Size = new System.Drawing.Size(104, 23);
            this.cmdAdd.TabIndex = 10;
            this.cmdAdd.Text = "手工添加";
            this.tipMain.SetToolTip(this.cmdAdd, "手工录入一张试卷");
            this.cmdAdd.UseVisualStyleBackColor = false;
            this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
            // 
            // txtStudent_No
            // 
            this.txtStudent_No.Location = new System.Drawing.Point(356, 41);
            this.txtStudent_No.Name = "txtStudent_No";
            this.txtStudent_No.Size = new System.Drawing.Size(104, 21);
            this.txtStudent_No.TabIndex = 6;
            this.tipMain.SetToolTip(this.txtStudent_No, "请输入要查找的准考证号或考生姓名");
            // 
            // cmdFindByStudent_No
            // 
            this.cmdFindByStudent_No.BackColor = System.Drawing.SystemColors.Control;
            this.cmdFindByStudent_No.Location = new System.Drawing.Point(356, 17);
            this.cmdFindByStudent_No.Name = "cmdFindByStudent_No";
            this.cmdFindByStudent_No.Size = new System.Drawing.Size(104, 23);
            this.cmdFindByStudent_No.TabIndex = 7;
            this.cmdFindByStudent_No.Text = "按准考证号查找";
            this.tipMain.SetToolTip(this.cmdFindByStudent_No, "按准考证号或姓名查找");
            this.cmdFindByStudent_No.UseVisualStyleBackColor = false;
            this.cmdFindByStudent_No.Click += new System.EventHandler(this.cmdFindByStudent_No_Click);
            // 
            // dgdScoreBook
            // 
            this.dgdScoreBook.AllowNavigation = false;
            this.dgdScoreBook.BackgroundColor = System.Drawing.Color.LightGray;
            this.dgdScoreBook.CaptionText = "已阅试卷";
            this.dgdScoreBook.DataMember = "";
            this.dgdScoreBook.Dock = System.Windows.Forms.DockStyle.Left;
            this.dgdScoreBook.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dgdScoreBook.Location = new System.Drawing.Point(0, 0);
            this.dgdScoreBook.Name = "dgdScoreBook";
            this.dgdScoreBook.ParentRowsVisible = false;
            this.dgdScoreBook.ReadOnly = true;
            this.dgdScoreBook.RowHeaderWidth = 30;
            this.dgdScoreBook.Size = new System.Drawing.Size(338, 201);
            this.dgdScoreBook.TabIndex = 5;
            this.tipMain.SetToolTip(this.dgdScoreBook, "已正确识别评分的试卷");
            this.dgdScoreBook.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.dgdScoreBook_MouseDoubleClick);
            // 
            // panBadImage
            // 
            this.panBadImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panBadImage.Controls.Add(this.cmdReRecognition);
            this.panBadImage.Controls.Add(this.cmdModifyImage);
            this.panBadImage.Controls.Add(this.cmdDeleteImage);
            this.panBadImage.Controls.Add(this.dgdBadImage);
            this.panBadImage.Location = new System.Drawing.Point(-6, 367);
            this.panBadImage.Name = "panBadImage";
            this.panBadImage.Size = new System.Drawing.Size(525, 255);
            this.panBadImage.TabIndex = 23;
            // 
            // cmdReRecognition
            // 
            this.cmdReRecognition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdReRecognition.BackColor = System.Drawing.SystemColors.Control;
            this.cmdReRecognition.Location = new System.Drawing.Point(360, 172);
            this.cmdReRecognition.Name = "cmdReRecognition";
            this.cmdReRecognition.Size = new System.Drawing.Size(137, 23);
            this.cmdReRecognition.TabIndex = 14;
            this.cmdReRecognition.Text = "重阅答题卡";
            this.tipMain.SetToolTip(this.cmdReRecognition, "对选中的答题卡图像重新识别");
            this.cmdReRecognition.UseVisualStyleBackColor = false;
            this.cmdReRecognition.Click += new System.EventHandler(this.cmdReRecognition_Click);
            // 
            // cmdModifyImage
            // 
            this.cmdModifyImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdModifyImage.BackColor = System.Drawing.SystemColors.Control;
            this.cmdModifyImage.Location = new System.Drawing.Point(360, 109);
            this.cmdModifyImage.Name = "cmdModifyImage";
            this.cmdModifyImage.Size = new System.Drawing.Size(137, 23);
            this.cmdModifyImage.TabIndex = 13;
            this.cmdModifyImage.Text = "修改答题卡";
            this.tipMain.SetToolTip(this.cmdModifyImage, "修改选中的答题卡图像");
            this.cmdModifyImage.UseVisualStyleBackColor = false;
            this.cmdModifyImage.Click += new System.EventHandler(this.cmdModifyImage_Click);
            // 
            // cmdDeleteImage
            // 
            this.cmdDeleteImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdDeleteImage.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDeleteImage.Location = new System.Drawing.Point(360, 46);
            this.cmdDeleteImage.Name = "cmdDeleteImage";
            this.cmdDeleteImage.Size = new System.Drawing.Size(137, 23);
            this.cmdDeleteImage.TabIndex = 12;
            this.cmdDeleteImage.Text = "删除答题卡";
            this.tipMain.SetToolTip(this.cmdDeleteImage, "删除选中的答题卡图像");
            this.cmdDeleteImage.UseVisualStyleBackColor = false;
            this.cmdDeleteImage.Click += new System.EventHandler(this.cmdDeleteImage_Click);
            // 
            // dgdBadImage
            // 
            this.dgdBadImage.BackgroundColor = System.Drawing.Color.LightGray;
            this.dgdBadImage.CaptionText = "不能识别的答题卡";
            this.dgdBadImage.DataMember = "";
            this.dgdBadImage.Dock = System.Windows.Forms.DockStyle.Left;
            this.dgdBadImage.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dgdBadImage.Location = new System.Drawing.Point(0, 0);
            this.dgdBadImage.Name = "dgdBadImage";
            this.dgdBadImage.RowHeaderWidth = 30;
            this.dgdBadImage.Size = new System.Drawing.Size(326, 253);
            this.dgdBadImage.TabIndex = 11;
            this.tipMain.SetToolTip(this.dgdBadImage, "不能识别的答题卡图像");
            // 
            // panWindow
            // 
            this.panWindow.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panWindow.Controls.Add(this.picMain);
            this.panWindow.Controls.Add(this.picWindow);
            this.panWindow.Controls.Add(this.pgbWait);
            this.panWindow.Controls.Add(this.txtInfo);
            this.panWindow.Location = new System.Drawing.Point(0, 0);
            this.panWindow.Name = "panWindow";
            this.panWindow.Size = new System.Drawing.Size(320, 361);
            this.panWindow.TabIndex = 18;
            // 
            // picMain
            // 
            this.picMain.Location = new System.Drawing.Point(2, 17);
            this.picMain.Name = "picMain";
            this.picMain.Size = new System.Drawing.Size(320, 240);
            this.picMain.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picMain.TabIndex = 22;
            this.picMain.TabStop = false;
            // 
            // picWindow
            // 
            this.picWindow.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picWindow.Location = new System.Drawing.Point(0, 0);
            this.picWindow.Name = "picWindow";
            this.picWindow.Size = new System.Drawing.Size(320, 240);
            this.picWindow.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picWindow.TabIndex = 9;
            this.picWindow.TabStop = false;
            // 
            // pgbWait
            // 
            this.pgbWait.Location = new System.Drawing.Point(-5, 328);
            this.pgbWait.Name = "pgbWait";
            this.pgbWait.Size = new System.Drawing.Size(320, 32);
            this.pgbWait.TabIndex = 21;
            this.pgbWait.Visible = false;
            // 
            // txtInfo
            // 
            this.txtInfo.BackColor = System.Drawing.Color.LightGray;
            this.txtInfo.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtInfo.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtInfo.Location = new System.Drawing.Point(0, 237);
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.ReadOnly = true;
            this.txtInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtInfo.Size = new System.Drawing.Size(320, 123);
            this.txtInfo.TabIndex = 21;
            // 
            // cmdNextSecond
            // 
            this.cmdNextSecond.BackColor = System.Drawing.SystemColors.Control;
            this.cmdNextSecond.Location = new System.Drawing.Point(865, 592);
            this.cmdNextSecond.Name = "cmdNextSecond";
            this.cmdNextSecond.Size = new System.Drawing.Size(96, 30);
            this.cmdNextSecond.TabIndex = 15;
            this.cmdNextSecond.Text = "下一步(&N)";
            this.tipMain.SetToolTip(this.cmdNextSecond, "进行第三步");
            this.cmdNextSecond.UseVisualStyleBackColor = false;
            this.cmdNextSecond.Click += new System.EventHandler(this.cmdNextSecond_Click);
            // 
            // cmdPreviousSecond
            // 
            this.cmdPreviousSecond.BackColor = System.Drawing.SystemColors.Control;
            this.cmdPreviousSecond.Location = new System.Drawing.Point(733, 592);
            this.cmdPreviousSecond.Name = "cmdPreviousSecond";
            this.cmdPreviousSecond.Size = new System.Drawing.Size(96, 30);
            this.cmdPreviousSecond.TabIndex = 14;
            this.cmdPreviousSecond.Text = "上一步(&P)";
            this.tipMain.SetToolTip(this.cmdPreviousSecond, "返回到第一步");
            this.cmdPreviousSecond.UseVisualStyleBackColor = false;
            this.cmdPreviousSecond.Click += new System.EventHandler(this.cmdPreviousSecond_Click);
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.cmdSelectImage);
            this.groupBox6.Controls.Add(this.cmdBeginAndPause);
            this.groupBox6.Controls.Add(this.label5);
            this.groupBox6.Controls.Add(this.nudInterval);
            this.groupBox6.Controls.Add(this.rbtAuto);
            this.groupBox6.Controls.Add(this.rbtTime);
            this.groupBox6.Controls.Add(this.rbtClick);
            this.groupBox6.Location = new System.Drawing.Point(336, 212);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(172, 149);
            this.groupBox6.TabIndex = 42;
            this.groupBox6.TabStop = false;
            // 
            // cmdSelectImage
            // 
            this.cmdSelectImage.BackColor = System.Drawing.SystemColors.Control;
            this.cmdSelectImage.Location = new System.Drawing.Point(85, 22);
            this.cmdSelectImage.Name = "cmdSelectImage";
            this.cmdSelectImage.Size = new System.Drawing.Size(137, 25);
            this.cmdSelectImage.TabIndex = 46;
            this.cmdSelectImage.Text = "选择图像";
            this.tipMain.SetToolTip(this.cmdSelectImage, "选择答题卡图像");
            this.cmdSelectImage.UseVisualStyleBackColor = false;
            this.cmdSelectImage.Click += new System.EventHandler(this.cmdSelectImage_Click);
            // 
            // cmdBeginAndPause
            // 
            this.cmdBeginAndPause.BackColor = System.Drawing.SystemColors.Control;
            this.cmdBeginAndPause.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdBeginAndPause.Location = new System.Drawing.Point(18, 107);
            this.cmdBeginAndPause.Name = "cmdBeginAndPause";
            this.cmdBeginAndPause.Size = new System.Drawing.Size(137, 25);
            this.cmdBeginAndPause.TabIndex = 45;
            this.cmdBeginAndPause.Text = "开始阅卷";
            this.tipMain.SetToolTip(this.cmdBeginAndPause, "开始阅卷");
            this.cmdBeginAndPause.UseVisualStyleBackColor = false;
            this.cmdBeginAndPause.Click += new System.EventHandler(this.cmdBeginAndPause_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(139, 53);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(17, 12);
            this.label5.TabIndex = 44;
            this.label5.Text = "秒";
            // 
            // nudInterval
            // 
            this.nudInterval.BackColor = System.Drawing.Color.White;
            this.nudInterval.Enabled = false;
            this.nudInterval.Location = new System.Drawing.Point(101, 49);
            this.nudInterval.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudInterval.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudInterval.Name = "nudInterval";
            this.nudInterval.Size = new System.Drawing.Size(37, 21);
            this.nudInterval.TabIndex = 43;
            this.nudInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudInterval.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // rbtAuto
            // 
            this.rbtAuto.AutoSize = true;
            this.rbtAuto.Location = new System.Drawing.Point(19, 77);
            this.rbtAuto.Name = "rbtAuto";
            this.rbtAuto.Size = new System.Drawing.Size(95, 16);
            this.rbtAuto.TabIndex = 42;
            this.rbtAuto.Text = "智能感知阅卷";
            this.tipMain.SetToolTip(this.rbtAuto, "逐张移走试卷，自动感知进行阅卷。");
            this.rbtAuto.UseVisualStyleBackColor = true;
            // 
            // rbtTime
            // 
            this.rbtTime.AutoSize = true;
            this.rbtTime.Location = new System.Drawing.Point(19, 50);
            this.rbtTime.Name = "rbtTime";
            this.rbtTime.Size = new System.Drawing.Size(71, 16);
            this.rbtTime.TabIndex = 41;
            this.rbtTime.Text = "定时阅卷";
            this.tipMain.SetToolTip(this.rbtTime, "每间隔固定时间后，自动阅一张卷。");
            this.rbtTime.UseVisualStyleBackColor = true;
            this.rbtTime.CheckedChanged += new System.EventHandler(this.rbtTime_CheckedChanged);
            // 
            // rbtClick
            // 
            this.rbtClick.AutoSize = true;
            this.rbtClick.Checked = true;
            this.rbtClick.Location = new System.Drawing.Point(19, 24);
            this.rbtClick.Name = "rbtClick";
            this.rbtClick.Size = new System.Drawing.Size(71, 16);
            this.rbtClick.TabIndex = 40;
            this.rbtClick.TabStop = true;
            this.rbtClick.Text = "单击阅卷";
            this.tipMain.SetToolTip(this.rbtClick, "每单击“开始阅卷”一次，阅一张试卷。");
            this.rbtClick.UseVisualStyleBackColor = true;
            // 
            // tpThird
            // 
            this.tpThird.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(228)))), ((int)(((byte)(248)))));
            this.tpThird.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tpThird.Controls.Add(this.cmdOutputCsvFile);
            this.tpThird.Controls.Add(this.panStatistics);
            this.tpThird.Controls.Add(this.panSort);
            this.tpThird.Controls.Add(this.cmdOutputExcel);
            this.tpThird.Controls.Add(this.cmdExit);
            this.tpThird.Controls.Add(this.cmdPreviousThird);
            this.hlpMain.SetHelpKeyword(this.tpThird, "统计分析");
            this.hlpMain.SetHelpNavigator(this.tpThird, System.Windows.Forms.HelpNavigator.KeywordIndex);
            this.tpThird.Location = new System.Drawing.Point(4, 34);
            this.tpThird.Name = "tpThird";
            this.hlpMain.SetShowHelp(this.tpThird, true);
            this.tpThird.Size = new System.Drawing.Size(1006, 640);
            this.tpThird.TabIndex = 4;
            this.tpThird.Text = "３ 统计分析";
            this.tpThird.ToolTipText = "第三步：对考试成绩进行统计分析";
            this.tpThird.UseVisualStyleBackColor = true;
            // 
            // cmdOutputCsvFile
            // 
            this.cmdOutputCsvFile.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOutputCsvFile.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cmdOutputCsvFile.Location = new System.Drawing.Point(546, 585);
            this.cmdOutputCsvFile.Name = "cmdOutputCsvFile";
            this.cmdOutputCsvFile.Size = new System.Drawing.Size(136, 30);
            this.cmdOutputCsvFile.TabIndex = 15;
            this.cmdOutputCsvFile.Text = "保存为CSV文件";
            this.tipMain.SetToolTip(this.cmdOutputCsvFile, "将当前统计分析结果保存为CSV格式文件");
            this.cmdOutputCsvFile.UseVisualStyleBackColor = false;
            this.cmdOutputCsvFile.Click += new System.EventHandler(this.cmdOutputCsvFile_Click);
            // 
            // panStatistics
            // 
            this.panStatistics.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panStatistics.Controls.Add(this.cmdStatistic);
            this.panStatistics.Controls.Add(this.grpSelectAnswerSheetType);
            this.panStatistics.Controls.Add(this.groupBox3);
            this.panStatistics.Controls.Add(this.dgdStatistics);
            this.panStatistics.Controls.Add(this.dgdQuestion);
            this.panStatistics.Location = new System.Drawing.Point(350, 0);
            this.panStatistics.Name = "panStatistics";
            this.panStatistics.Size = new System.Drawing.Size(654, 563);
            this.panStatistics.TabIndex = 14;
            // 
            // cmdStatistic
            // 
            this.cmdStatistic.BackColor = System.Drawing.SystemColors.Control;
            this.cmdStatistic.Font = new System.Drawing.Font("宋体", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cmdStatistic.Location = new System.Drawing.Point(375, 24);
            this.cmdStatistic.Name = "cmdStatistic";
            this.cmdStatistic.Size = new System.Drawing.Size(160, 80);
            this.cmdStatistic.TabIndex = 4;
            this.cmdStatistic.Text = "统计分析";
            this.tipMain.SetToolTip(this.cmdStatistic, "按指定的试卷类型和分数段设置，重新统计分析。");
            this.cmdStatistic.UseVisualStyleBackColor = false;
            this.cmdStatistic.Click += new System.EventHandler(this.cmdStatistic_Click);
            // 
            // grpSelectAnswerSheetType
            // 
            this.grpSelectAnswerSheetType.Controls.Add(this.rdbSheetB);
            this.grpSelectAnswerSheetType.Controls.Add(this.rdbSheetA);
            this.grpSelectAnswerSheetType.Controls.Add(this.rdbAll);
            this.grpSelectAnswerSheetType.Location = new System.Drawing.Point(24, 8);
            this.grpSelectAnswerSheetType.Name = "grpSelectAnswerSheetType";
            this.grpSelectAnswerSheetType.Size = new System.Drawing.Size(80, 112);
            this.grpSelectAnswerSheetType.TabIndex = 2;
            this.grpSelectAnswerSheetType.TabStop = false;
            this.grpSelectAnswerSheetType.Text = "试卷类型";
            // 
            // rdbSheetB
            // 
            this.rdbSheetB.Location = new System.Drawing.Point(16, 80);
            this.rdbSheetB.Name = "rdbSheetB";
            this.rdbSheetB.Size = new System.Drawing.Size(48, 24);
            this.rdbSheetB.TabIndex = 16;
            this.rdbSheetB.Text = "Ｂ卷";
            this.rdbSheetB.CheckedChanged += new System.EventHandler(this.rdbSheetB_CheckedChanged);
            // 
            // rdbSheetA
            // 
            this.rdbSheetA.Location = new System.Drawing.Point(16, 52);
            this.rdbSheetA.Name = "rdbSheetA";
            this.rdbSheetA.Size = new System.Drawing.Size(48, 24);
            this.rdbSheetA.TabIndex = 15;
            this.rdbSheetA.Text = "Ａ卷";
            this.rdbSheetA.CheckedChanged += new System.EventHandler(this.rdbSheetA_CheckedChanged);
            // 
            // rdbAll
            // 
            this.rdbAll.Checked = true;
            this.rdbAll.Location = new System.Drawing.Point(16, 24);
            this.rdbAll.Name = "rdbAll";
            this.rdbAll.Size = new System.Drawing.Size(48, 24);
            this.rdbAll.TabIndex = 14;
            this.rdbAll.TabStop = true;
            this.rdbAll.Text = "全部";
            this.rdbAll.CheckedChanged += new System.EventHandler(this.rdbAll_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label16);
            this.groupBox3.Controls.Add(this.txtFailUpperLimit);
            this.groupBox3.Controls.Add(this.txtFailLowerLimit);
            this.groupBox3.Controls.Add(this.label14);
            this.groupBox3.Controls.Add(this.txtPassUpperLimit);
            this.groupBox3.Controls.Add(this.txtPassLowerLimit);
            this.groupBox3.Controls.Add(this.label15);
            this.groupBox3.Controls.Add(this.txtMiddlingUpperLimit);
            this.groupBox3.Controls.Add(this.txtMiddlingLowerLimit);
            this.groupBox3.Controls.Add(this.label13);
            this.groupBox3.Controls.Add(this.txtWellUpperLimit);
            this.groupBox3.Controls.Add(this.txtWellLowerLimit);
            this.groupBox3.Controls.Add(this.label12);
            this.groupBox3.Controls.Add(this.txtExcellenceUpperLimit);
            this.groupBox3.Controls.Add(this.txtExcellenceLowerLimit);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Controls.Add(this.label10);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Location = new System.Drawing.Point(124, 8);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(132, 112);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "分数段设置";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(80, 87);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(17, 12);
            this.label16.TabIndex = 59;
            this.label16.Text = "～";
            // 
            // txtFailUpperLimit
            // 
            this.txtFailUpperLimit.Location = new System.Drawing.Point(96, 84);
            this.txtFailUpperLimit.Name = "txtFailUpperLimit";
            this.txtFailUpperLimit.Size = new System.Drawing.Size(24, 21);
            this.txtFailUpperLimit.TabIndex = 58;
            this.txtFailUpperLimit.Text = "60";
            this.txtFailUpperLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtFailLowerLimit
            // 
            this.txtFailLowerLimit.Location = new System.Drawing.Point(56, 84);
            this.txtFailLowerLimit.Name = "txtFailLowerLimit";
            this.txtFailLowerLimit.Size = new System.Drawing.Size(24, 21);
            this.txtFailLowerLimit.TabIndex = 57;
            this.txtFailLowerLimit.Text = "0";
            this.txtFailLowerLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(80, 71);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(17, 12);
            this.label14.TabIndex = 56;
            this.label14.Text = "～";
            // 
            // txtPassUpperLimit
            // 
            this.txtPassUpperLimit.Location = new System.Drawing.Point(96, 68);
            this.txtPassUpperLimit.Name = "txtPassUpperLimit";
            this.txtPassUpperLimit.Size = new System.Drawing.Size(24, 21);
            this.txtPassUpperLimit.TabIndex = 55;
            this.txtPassUpperLimit.Text = "70";
            this.txtPassUpperLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtPassLowerLimit
            // 
            this.txtPassLowerLimit.Location = new System.Drawing.Point(56, 68);
            this.txtPassLowerLimit.Name = "txtPassLowerLimit";
            this.txtPassLowerLimit.Size = new System.Drawing.Size(24, 21);
            this.txtPassLowerLimit.TabIndex = 54;
            this.txtPassLowerLimit.Text = "60";
            this.txtPassLowerLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(80, 55);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(17, 12);
            this.label15.TabIndex = 53;
            this.label15.Text = "～";
            // 
            // txtMiddlingUpperLimit
            // 
            this.txtMiddlingUpperLimit.Location = new System.Drawing.Point(96, 52);
            this.txtMiddlingUpperLimit.Name = "txtMiddlingUpperLimit";
            this.txtMiddlingUpperLimit.Size = new System.Drawing.Size(24, 21);
            this.txtMiddlingUpperLimit.TabIndex = 52;
            this.txtMiddlingUpperLimit.Text = "80";
            this.txtMiddlingUpperLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtMiddlingLowerLimit
            // 
            this.txtMiddlingLowerLimit.Location = new System.Drawing.Point(56, 52);
            this.txtMiddlingLowerLimit.Name = "txtMiddlingLowerLimit";
            this.txtMiddlingLowerLimit.Size = new System.Drawing.Size(24, 21);
            this.txtMiddlingLowerLimit.TabIndex = 51;
            this.txtMiddlingLowerLimit.Text = "70";
            this.txtMiddlingLowerLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(80, 39);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(17, 12);
            this.label13.TabIndex = 50;
            this.label13.Text = "～";
            // 
            // txtWellUpperLimit
            // 
            this.txtWellUpperLimit.Location = new System.Drawing.Point(96, 36);
            this.txtWellUpperLimit.Name = "txtWellUpperLimit";
            this.txtWellUpperLimit.Size = new System.Drawing.Size(24, 21);
            this.txtWellUpperLimit.TabIndex = 49;
            this.txtWellUpperLimit.Text = "90";
            this.txtWellUpperLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtWellLowerLimit
            // 
            this.txtWellLowerLimit.Location = new System.Drawing.Point(56, 36);
            this.txtWellLowerLimit.Name = "txtWellLowerLimit";
            this.txtWellLowerLimit.Size = new System.Drawing.Size(24, 21);
            this.txtWellLowerLimit.TabIndex = 48;
            this.txtWellLowerLimit.Text = "80";
            this.txtWellLowerLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(80, 23);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(17, 12);
            this.label12.TabIndex = 47;
            this.label12.Text = "～";
            // 
            // txtExcellenceUpperLimit
            // 
            this.txtExcellenceUpperLimit.Location = new System.Drawing.Point(96, 20);
            this.txtExcellenceUpperLimit.Name = "txtExcellenceUpperLimit";
            this.txtExcellenceUpperLimit.Size = new System.Drawing.Size(24, 21);
            this.txtExcellenceUpperLimit.TabIndex = 46;
            this.txtExcellenceUpperLimit.Text = "100";
            this.txtExcellenceUpperLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtExcellenceLowerLimit
            // 
            this.txtExcellenceLowerLimit.Location = new System.Drawing.Point(56, 20);
            this.txtExcellenceLowerLimit.Name = "txtExcellenceLowerLimit";
            this.txtExcellenceLowerLimit.Size = new System.Drawing.Size(24, 21);
            this.txtExcellenceLowerLimit.TabIndex = 45;
            this.txtExcellenceLowerLimit.Text = "90";
            this.txtExcellenceLowerLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(8, 87);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(47, 12);
            this.label11.TabIndex = 44;
            this.label11.Text = "不及格:";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(8, 71);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(47, 12);
            this.label10.TabIndex = 43;
            this.label10.Text = "及  格:";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(8, 55);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(47, 12);
            this.label9.TabIndex = 42;
            this.label9.Text = "中  等:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(8, 39);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(47, 12);
            this.label8.TabIndex = 41;
            this.label8.Text = "良  好:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 23);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(47, 12);
            this.label7.TabIndex = 40;
            this.label7.Text = "优  秀:";
            // 
            // dgdStatistics
            // 
            this.dgdStatistics.CaptionText = "总体分析表";
            this.dgdStatistics.CaptionVisible = false;
            this.dgdStatistics.DataMember = "";
            this.dgdStatistics.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dgdStatistics.Location = new System.Drawing.Point(0, 126);
            this.dgdStatistics.Name = "dgdStatistics";
            this.dgdStatistics.ReadOnly = true;
            this.dgdStatistics.RowHeaderWidth = 30;
            this.dgdStatistics.Size = new System.Drawing.Size(653, 74);
            this.dgdStatistics.TabIndex = 5;
            this.tipMain.SetToolTip(this.dgdStatistics, "总体情况统计表");
            this.dgdStatistics.Resize += new System.EventHandler(this.dgdStatistics_Resize);
            // 
            // dgdQuestion
            // 
            this.dgdQuestion.CaptionFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dgdQuestion.CaptionText = "试题分析表";
            this.dgdQuestion.DataMember = "";
            this.dgdQuestion.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dgdQuestion.HeaderFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dgdQuestion.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dgdQuestion.Location = new System.Drawing.Point(0, 201);
            this.dgdQuestion.Name = "dgdQuestion";
            this.dgdQuestion.ReadOnly = true;
            this.dgdQuestion.RowHeaderWidth = 30;
            this.dgdQuestion.Size = new System.Drawing.Size(652, 360);
            this.dgdQuestion.TabIndex = 6;
            this.tipMain.SetToolTip(this.dgdQuestion, "试题分析表");
            // 
            // panSort
            // 
            this.panSort.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panSort.Controls.Add(this.dgdAnswerSheetList);
            this.panSort.Controls.Add(this.label18);
            this.panSort.Controls.Add(this.lblAbsenteeCount);
            this.panSort.Controls.Add(this.chkContainAbsentee);
            this.panSort.Controls.Add(this.nudClassNoLength);
            this.panSort.Controls.Add(this.label19);
            this.panSort.Controls.Add(this.chkApartByClass);
            this.panSort.Controls.Add(this.label6);
            this.panSort.Controls.Add(this.dgdSort);
            this.panSort.Dock = System.Windows.Forms.DockStyle.Left;
            this.panSort.Location = new System.Drawing.Point(0, 0);
            this.panSort.Name = "panSort";
            this.panSort.Size = new System.Drawing.Size(348, 636);
            this.panSort.TabIndex = 13;
            // 
            // dgdAnswerSheetList
            // 
            this.dgdAnswerSheetList.AllowNavigation = false;
            this.dgdAnswerSheetList.CaptionFont = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dgdAnswerSheetList.CaptionText = "成绩表";
            this.dgdAnswerSheetList.CaptionVisible = false;
            this.dgdAnswerSheetList.DataMember = "";
            this.dgdAnswerSheetList.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dgdAnswerSheetList.Location = new System.Drawing.Point(-3, 174);
            this.dgdAnswerSheetList.Name = "dgdAnswerSheetList";
            this.dgdAnswerSheetList.ReadOnly = true;
            this.dgdAnswerSheetList.RowHeaderWidth = 1;
            this.dgdAnswerSheetList.Size = new System.Drawing.Size(346, 216);
            this.dgdAnswerSheetList.TabIndex = 18;
            this.tipMain.SetToolTip(this.dgdAnswerSheetList, "按名次排序的成绩表");
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(128, 66);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(17, 12);
            this.label18.TabIndex = 16;
            this.label18.Text = "人";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAbsenteeCount
            // 
            this.lblAbsenteeCount.Location = new System.Drawing.Point(103, 67);
            this.lblAbsenteeCount.Name = "lblAbsenteeCount";
            this.lblAbsenteeCount.Size = new System.Drawing.Size(23, 16);
            this.lblAbsenteeCount.TabIndex = 15;
            this.lblAbsenteeCount.Text = "999";
            this.lblAbsenteeCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkContainAbsentee
            // 
            this.chkContainAbsentee.AutoSize = true;
            this.chkContainAbsentee.Location = new System.Drawing.Point(5, 65);
            this.chkContainAbsentee.Name = "chkContainAbsentee";
            this.chkContainAbsentee.Size = new System.Drawing.Size(108, 16);
            this.chkContainAbsentee.TabIndex = 14;
            this.chkContainAbsentee.Text = "包括缺考考生：";
            this.chkContainAbsentee.UseVisualStyleBackColor = true;
            this.chkContainAbsentee.CheckedChanged += new System.EventHandler(this.chkContainAbsentee_CheckedChanged);
            // 
            // nudClassNoLength
            // 
            this.nudClassNoLength.Location = new System.Drawing.Point(195, 94);
            this.nudClassNoLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudClassNoLength.Name = "nudClassNoLength";
            this.nudClassNoLength.Size = new System.Drawing.Size(38, 21);
            this.nudClassNoLength.TabIndex = 11;
            this.nudClassNoLength.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudClassNoLength.ValueChanged += new System.EventHandler(this.nudClassNoLength_ValueChanged);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(237, 96);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(77, 12);
            this.label19.TabIndex = 13;
            this.label19.Text = "位代表班级）";
            // 
            // chkApartByClass
            // 
            this.chkApartByClass.AutoSize = true;
            this.chkApartByClass.Location = new System.Drawing.Point(5, 95);
            this.chkApartByClass.Name = "chkApartByClass";
            this.chkApartByClass.Size = new System.Drawing.Size(192, 16);
            this.chkApartByClass.TabIndex = 10;
            this.chkApartByClass.Text = "按班级分别排名次（准考证号前";
            this.tipMain.SetToolTip(this.chkApartByClass, "按班级分别排名次");
            this.chkApartByClass.UseVisualStyleBackColor = true;
            this.chkApartByClass.CheckedChanged += new System.EventHandler(this.chkApartByClass_CheckedChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("楷体_GB2312", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.Location = new System.Drawing.Point(119, 16);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(116, 20);
            this.label6.TabIndex = 0;
            this.label6.Text = "成  绩  表";
            // 
            // dgdSort
            // 
            this.dgdSort.AllowNavigation = false;
            this.dgdSort.CaptionFont = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dgdSort.CaptionText = "成绩表";
            this.dgdSort.CaptionVisible = false;
            this.dgdSort.DataMember = "";
            this.dgdSort.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dgdSort.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dgdSort.Location = new System.Drawing.Point(0, 126);
            this.dgdSort.Name = "dgdSort";
            this.dgdSort.ReadOnly = true;
            this.dgdSort.RowHeaderWidth = 1;
            this.dgdSort.Size = new System.Drawing.Size(346, 508);
            this.dgdSort.TabIndex = 9;
            this.tipMain.SetToolTip(this.dgdSort, "按名次排序的成绩表");
            // 
            // cmdOutputExcel
            // 
            this.cmdOutputExcel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOutputExcel.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cmdOutputExcel.Location = new System.Drawing.Point(380, 585);
            this.cmdOutputExcel.Name = "cmdOutputExcel";
            this.cmdOutputExcel.Size = new System.Drawing.Size(136, 30);
            this.cmdOutputExcel.TabIndex = 8;
            this.cmdOutputExcel.Text = "保存为EXCEL文档";
            this.tipMain.SetToolTip(this.cmdOutputExcel, "将当前统计分析结果保存为Excel文件");
            this.cmdOutputExcel.UseVisualStyleBackColor = false;
            this.cmdOutputExcel.Click += new System.EventHandler(this.cmdOutputExcel_Click);
            // 
            // cmdExit
            // 
            this.cmdExit.BackColor = System.Drawing.SystemColors.Control;
            this.cmdExit.Location = new System.Drawing.Point(874, 585);
            this.cmdExit.Name = "cmdExit";
            this.cmdExit.Size = new System.Drawing.Size(96, 30);
            this.cmdExit.TabIndex = 10;
            this.cmdExit.Text = "退出(&X)";
            this.tipMain.SetToolTip(this.cmdExit, "退出系统");
            this.cmdExit.UseVisualStyleBackColor = false;
            this.cmdExit.Click += new System.EventHandler(this.cmdExit_Click);
            // 
            // cmdPreviousThird
            // 
            this.cmdPreviousThird.BackColor = System.Drawing.SystemColors.Control;
            this.cmdPreviousThird.Location = new System.Drawing.Point(748, 585);
            this.cmdPreviousThird.Name = "cmdPreviousThird";
            this.cmdPreviousThird.Size = new System.Drawing.Size(96, 30);
            this.cmdPreviousThird.TabIndex = 9;
            this.cmdPreviousThird.Text = "上一步(&P)";
            this.tipMain.SetToolTip(this.cmdPreviousThird, "返回到第二步");
            this.cmdPreviousThird.UseVisualStyleBackColor = false;
            this.cmdPreviousThird.Click += new System.EventHandler(this.cmdPreviousThird_Click);
            // 
            // tpExit
            // 
            this.tpExit.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tpExit.Location = new System.Drawing.Point(4, 34);
            this.tpExit.Name = "tpExit";
            this.tpExit.Size = new System.Drawing.Size(1006, 640);
            this.tpExit.TabIndex = 5;
            this.tpExit.Text = "退出系统";
            this.tipMain.SetToolTip(this.tpExit, "退出系统");
            this.tpExit.ToolTipText = "退出系统";
            this.tpExit.UseVisualStyleBackColor = true;
            // 
            // imlMain
            // 
            this.imlMain.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlMain.ImageStream")));
            this.imlMain.TransparentColor = System.Drawing.Color.Transparent;
            this.imlMain.Images.SetKeyName(0, "");
            // 
            // ds
            // 
            this.ds.DataSetName = "AnswerSheetDataSet";
            this.ds.Locale = new System.Globalization.CultureInfo("zh-CHS");
            this.ds.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // dtsKey
            // 
            this.dtsKey.DataGrid = null;
            this.dtsKey.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // stbMain
            // 
            this.stbMain.Location = new System.Drawing.Point(0, 674);
            this.stbMain.Name = "stbMain";
            this.stbMain.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.sbpInfo});
            this.stbMain.ShowPanels = true;
            this.stbMain.Size = new System.Drawing.Size(1014, 35);
            this.stbMain.TabIndex = 1;
            this.stbMain.DrawItem += new System.Windows.Forms.StatusBarDrawItemEventHandler(this.stbMain_DrawItem);
            // 
            // sbpInfo
            // 
            this.sbpInfo.Name = "sbpInfo";
            this.sbpInfo.Style = System.Windows.Forms.StatusBarPanelStyle.OwnerDraw;
            this.sbpInfo.Width = 1014;
            // 
            // fbdSavePath
            // 
            this.fbdSavePath.Description = "请选择保存这次考试相关资料的文件夹";
            // 
            // ofdImportFile
            // 
            this.ofdImportFile.DefaultExt = "txt";
            this.ofdImportFile.Filter = "文本文件|*.txt|所有文件|*.*";
            // 
            // timMain
            // 
            this.timMain.Tick += new System.EventHandler(this.timMain_Tick);
            // 
            // timWait
            // 
            this.timWait.Interval = 300;
            this.timWait.Tick += new System.EventHandler(this.timWait_Tick);
            // 
            // tipMain
            // 
            this.tipMain.ShowAlways = true;
            // 
            // timBatch
            // 
            this.timBatch.Interval = 5;
            this.timBatch.Tick += new System.EventHandler(this.timBatch_Tick);
            // 
            // timScroll
            // 
            this.timScroll.Interval = 50;
            this.timScroll.Tick += new System.EventHandler(this.timScroll_Tick);
            // 
            // timSplash
            // 
            this.timSplash.Enabled = true;
            this.timSplash.Interval = 500;
            this.timSplash.Tick += new System.EventHandler(this.timSplash_Tick);
            // 
            // errProvider
            // 
            this.errProvider.ContainerControl = this;
            // 
            // timStartAutoLoop
            // 
            this.timStartAutoLoop.Interval = 1000;
            this.timStartAutoLoop.Tick += new System.EventHandler(this.timStartAutoLoop_Tick);
            // 
            // answerSheetDataTableBindingSource
            // 
            this.answerSheetDataTableBindingSource.DataSource = typeof(AnswerSheet.AnswerSheetDataSet.AnswerSheetDataTable);
            // 
            // frmMain
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(228)))), ((int)(((byte)(248)))));
            this.ClientSize = new System.Drawing.Size(1014, 709);
            this.Controls.Add(this.stbMain);
            this.Controls.Add(this.tcMain);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.HelpButton = true;
            this.hlpMain.SetHelpKeyword(this, "");
            this.hlpMain.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TableOfContents);
            this.hlpMain.SetHelpString(this, "");
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMain";
            this.hlpMain.SetShowHelp(this, true);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.tcMain.ResumeLayout(false);
            this.tpFirst.ResumeLayout(false);
            this.tpFirst.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picAnswerCard)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tpStudent.ResumeLayout(false);
            this.tpStudent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgdStudent)).EndInit();
            this.tpKey.ResumeLayout(false);
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgdKey)).EndInit();
            this.tpSecond.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picPass)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picResult)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudThreshold)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.panScoreBook.ResumeLayout(false);
            this.panScoreBook.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgdScoreBook)).EndInit();
            this.panBadImage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgdBadImage)).EndInit();
            this.panWindow.ResumeLayout(false);
            this.panWindow.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picWindow)).EndInit();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudInterval)).EndInit();
            this.tpThird.ResumeLayout(false);
            this.panStatistics.ResumeLayout(false);
            this.grpSelectAnswerSheetType.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgdStatistics)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgdQuestion)).EndInit();
            this.panSort.ResumeLayout(false);
            this.panSort.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgdAnswerSheetList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudClassNoLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgdSort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ds)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbpInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.answerSheetDataTableBindingSource)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
