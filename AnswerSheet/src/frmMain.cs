/*
 * Main window of the answer-sheet application. The code here joins the form to the Windows
 * clipboard viewer chain when it is built and leaves the chain when it is disposed. While it is in
 * the chain, each clipboard change enables or disables the two paste buttons, depending on whether
 * the clipboard holds text. Chain messages are passed on to the next viewer so that other windows
 * keep getting notified. The constructor must run InitializeComponent before it joins the chain,
 * because the message handler reads controls that InitializeComponent creates.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Collections;

using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Data;
using System.Data.SqlClient;

using ImageRecognition;
using System.Runtime.InteropServices;

using DWORD = System.UInt32;

using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace AnswerSheet
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Public, so code outside the form can reach the main tab control directly; the rest of
        /// the designer controls are private.
        /// </summary>
        public TabControl tcMain;
        private TabPage tpFirst;
        private TabPage tpSecond;
        private TabPage tpThird;
        private Label label1;
        private Label label2;
        private Label label3;
        private GroupBox groupBox1;
        private Button cmdChangeSavePath;
        private PictureBox picAnswerCard;
        private ComboBox cboAnswerCard;
        private TextBox txtSavePath;
        private ComboBox cboExamName;
        private FolderBrowserDialog fbdSavePath;

        private IContainer components;
        /// <summary>
        /// Data-access helper kept for the life of the form; this part never creates or uses it.
        /// </summary>
        private clsDataAccess myDataAccess;
        private GroupBox groupBox2;
        private RadioButton rdbIsAB;
        private RadioButton rdbUnity;
        private Button cmdNextFirst;

        private int[] aryExamID;
        private int intCurrentExamNameSelectIndex;
        private int intCurrentExamID;
        private bool bleIsAB;

        private OpenFileDialog ofdImportFile;

        /// <summary>
        /// Public typed data set, so other classes can read or fill the form's tables through this
        /// reference.
        /// </summary>
        public AnswerSheetDataSet ds;

        private DataGridTableStyle dtsKey;
        private DataGridTableStyle dtsStudent;
        private RadioButton rdbManualInput;
        private RadioButton rdbScanner;
        private RadioButton rdbDigitalCamera;
        private RadioButton rdbWebCamera;
        private PictureBox picWindow;
        private OperateMode opmCurrentOperateMode;
        private Button cmdPreviousSecond;
        private Button cmdNextSecond;
        private WebCamera myWebCamera;
        private clsAnswerCardAnalyzer myAnalyzer;
        private ImageCard myImageCard;
        /// <summary>
        /// Two-dimensional byte grid; only its declaration appears here.
        /// </summary>
        private byte[,] byResult;
        private Timer timMain;
        private ProgressBar pgbWait;
        private Timer timWait;
        private StringBuilder strInfo;
        private TextBox txtInfo;
        private DataGrid dgdBadImage;
        private Panel panBadImage;
        private Panel panWindow;
        private Panel panScoreBook;
        private Button cmdDeleteImage;
        private Button cmdModifyImage;
        private DataGrid dgdScoreBook;
        private TextBox txtStudent_No;
        private Button cmdFindByStudent_No;
        private int intSuccessCount;
        private int intUnSuccessCount;
        private DataTable dtBadImage;
        private string strFullCurrentFileName;
        private Button cmdDelete;
        private Button cmdAdd;
        private Button cmdDetail;
        private Button cmdExit;
        private Button cmdPreviousThird;
        private StatusBar stbMain;
        private ToolTip tipMain;
        private DataGrid dgdSort;
        private DataGrid dgdStatistics;
        private Button cmdOutputExcel;
        private Panel panSort;
        private Panel panStatistics;
        private int intBadImageNumber;
        private GroupBox groupBox3;
        private Label label16;
        private Label label14;
        private Label label15;
        private Label label13;
        private Label label12;
        private Label label11;
        private Label label10;
        private Label label9;
        private Label label8;
        private Label label7;
        private RadioButton rdbSheetB;
        private RadioButton rdbSheetA;
        private RadioButton rdbAll;
        private TextBox txtMiddlingLowerLimit;
        private TextBox txtWellUpperLimit;
        private TextBox txtWellLowerLimit;
        private TextBox txtExcellenceUpperLimit;
        private TextBox txtExcellenceLowerLimit;
        private TextBox txtPassUpperLimit;
        private TextBox txtPassLowerLimit;
        private TextBox txtMiddlingUpperLimit;
        private TextBox txtFailUpperLimit;
        private TextBox txtFailLowerLimit;
        private DataTable dtQuestion;
        private Button cmdStatistic;
        private GroupBox grpSelectAnswerSheetType;
        private DataGrid dgdQuestion;
        private Label label6;
        private Button cmdReRecognition;
        private TabPage tpExit;
        private Button cmdPrintBlank;
        private HelpProvider hlpMain;
        private DataTable dtStatistics;
        private DataTable dtAbsentee;
        private DataTable dtScoreBookAndAbsentee;
        private DataTable dtAnswerSheetList;
        private int intCurrentTabPageIndex;
        private StatusBarPanel sbpInfo;
        private bool bleIsClickButton;
        private ArrayList arySelectImageFiles;
        private int intCurrentSelectImageIndex;
        private bool IsWebCameraReady;
        private byte byCurrentThreshold;
        private int intMaxOffsetTop;
        private int intMaxOffsetBottom;
        private int intMaxOffsetLeft;
        private int intMaxOffsetRight;
        private int[] aryRowOffset;
        private int[] aryColOffset;
        private int intBlackMarginWidth;
        private int intBeplasterPercent;
        private Timer timBatch;
        private Timer timScroll;
        private string strCopyRightInfo;
        private int intX_DisplayStart;
        private int intY_DisplayStart;
        private int intDisplayRange_Left;
        private ImageList imlMain;
        private int intDisplayRange_Right;
        /// <summary>
        /// Splash form reference; the public fields that follow (application name, ini file,
        /// registry helper, remaining-days count) are open to other classes.
        /// </summary>
        private frmSplash mySplash;
        public string strAppName;
        public IniFile myIniFile;
        public ModifyRegistry  myRegistry;
        private string strSN;
        private string strRegisterCode;
        private bool IsRegistered;
        public int intLastDays;
        private Timer timSplash;
        private Button cmdDeleteExam;
        private TabControl tabControl1;
        private TabPage tpStudent;
        private TabPage tpKey;
        private Button cmdDeleteStudent;
        private Button cmdAddStudent;
        private Button cmdImportStudent;
        private DataGrid dgdStudent;
        private Button cmdImportKey;
        private DataGrid dgdKey;
        private PictureBox picResult;
        private GroupBox groupBox4;
        private GroupBox groupBox5;
        private GroupBox groupBox6;
        private Button cmdCalibration;
        private Label lblWindowSize;
        /// <summary>
        /// Public, like nudInterval below, so other forms or classes can read or set these spin-box
        /// values directly.
        /// </summary>
        public NumericUpDown nudThreshold;
        private CheckBox ckbSetThreshold;
        private CheckBox ckbCutWindow;
        private Button cmdAdjustFormat;
        private RadioButton rdbWomenVoice;
        private RadioButton rdbManVoice;

        private CheckBox ckbVoice;
        private Button cmdSelectImage;
        private Button cmdBeginAndPause;
        private Label label5;
        public NumericUpDown nudInterval;
        private RadioButton rbtAuto;
        private RadioButton rbtTime;
        private RadioButton rbtClick;
        private GroupBox groupBox7;
        private Button cmdBatchModifyKey;
        private Label label21;
        private Label label20;
        private Label label17;
        private Label label4;
        private ComboBox cboScore;
        private ComboBox cboQuestionType;
        private ComboBox cboEndNo;
        private ComboBox cboStartNo;
        private TextBox txtFirstStudentNO;
        private Label label22;
        private Button cmdPlasterStudent;
        private ErrorProvider errProvider;
        private Button cmdSaveStudent;
        private Button cmdExportStudent;
        private Button cmdSaveKey;
        private Button cmdExportKey;
        private Button cmdPlasterKey;
        private ComboBox cboAnswerSheetType;
        private frmBecloud myFrmBecloud;
        private Rectangle cutWindowRectangle;
        private CheckBox ckbRealTimeTest;
        private string strImageErrorInfo;
        private int intSplashCount;
        private clsVoice myVoice;
        private bool bleEnableAutoLoop;
        private bool bleEnableAutoCreateKeies;
        private bool bleNewExamHaveSaved;
        /// <summary>
        /// Has no access modifier, so in C# it is private by default, like the fields around it.
        /// </summary>
        ArrayList alRadioAnswerCardItems;
        /// <summary>
        /// Static, so one table is shared by every frmMain instance instead of each form having its
        /// own.
        /// </summary>
        private static Hashtable htQuestionOptionCount;
        /// <summary>
        /// Handle of the window that follows this form in the clipboard viewer chain. The
        /// constructor sets it, WM_CHANGECBCHAIN updates it, and every forwarded message and the
        /// final ChangeClipboardChain call use it. Before the constructor assigns it, it is
        /// IntPtr.Zero.
        /// </summary>
        private IntPtr nextClipboardViewer;
        private PictureBox picPass;
        private PictureBox picMain;
        private Timer timStartAutoLoop;
        private NumericUpDown nudClassNoLength;
        private CheckBox chkApartByClass;
        private Label label19;
        private GroupBox groupBox8;
        private Label lblKeySum;
        private Button cmdShowDemo;
        private Button cmdHelp;
        private Button cmdOutputCsvFile;
        private CheckBox chkContainAbsentee;
        private BindingSource answerSheetDataTableBindingSource;
        private DataGridView dataGridView1;
        private Label lblAbsenteeCount;
        private Label label18;
        private DataGrid dgdAnswerSheetList;


        /// <summary>
        /// Win32 imports for the clipboard viewer chain. SetClipboardViewer adds a window and
        /// returns the previous head of the chain. ChangeClipboardChain removes a window.
        /// SendMessage passes a message on synchronously.
        /// </summary>
        [DllImport( "User32.dll", EntryPoint = "SetClipboardViewer")]
        protected static extern int SetClipboardViewer(int hWndNewViewer);
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern bool ChangeClipboardChain(IntPtr hWndRemove, IntPtr hWndNewNext);
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

        //过滤剪贴板消息
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // The two clipboard cases handle their messages fully and never call base.WndProc.
            // Only the default branch hands a message to normal Form processing.
            switch (m.Msg)
            {
                //收到WM_DRAWCLIPBOARD消息
                case WM_DRAWCLIPBOARD:
                    // The buttons are only updated while tabControl1 is enabled; otherwise they
                    // keep whatever state they already had.
                    if (this.tabControl1.Enabled)
                    {
                        // For example, if text was copied elsewhere, both buttons become enabled;
                        // if an image was copied, both become disabled.
                        if (Clipboard.ContainsText(TextDataFormat.Text))
                        {
                            this.cmdPlasterStudent.Enabled = true;
                            this.cmdPlasterKey.Enabled = true;
                        }
                        else
                        {
                            this.cmdPlasterStudent.Enabled = false;
                            this.cmdPlasterKey.Enabled = false;
                        }
                    }
                    

                    //将此消息传给下一个观察链中的窗口
                    SendMessage(nextClipboardViewer, m.Msg, m.WParam, m.LParam);
                    // Each viewer must forward WM_DRAWCLIPBOARD itself; if it did not, windows
                    // later in the chain would never learn that the clipboard changed.
                    break;
                //收到WM_CHANGECBCHAIN消息
                case WM_CHANGECBCHAIN:
                    // wParam is the window leaving the chain and lParam is the window after it. If
                    // our next viewer B leaves and C came after it, lParam is C, so we now point
                    // at C. If some other window leaves, the message is passed down the chain for
                    // the window before it to handle.
                    if (m.WParam == nextClipboardViewer)
                    nextClipboardViewer = m.LParam;
                    else
                        SendMessage(nextClipboardViewer, m.Msg, m.WParam, m.LParam);
                    break;
                // Every message other than the two clipboard notifications goes through the normal
                // Form handling.
                default:
                    //将窗口消息传给基类的WndProc
                    base.WndProc(ref m);
                    break;
            }
        }

        #region 表示剪贴板消息的常量
        //Clipboard's messages
        public const int WM_DRAWCLIPBOARD = 0x308;
        /// <summary>
        /// Standard Win32 message ids: 0x308 is sent when the clipboard contents change, and 0x30D
        /// when a window joins or leaves the viewer chain.
        /// </summary>
        public const int WM_CHANGECBCHAIN = 0x030D;
        #endregion

        /// <summary>
        /// Reading this.Handle here creates the window handle if it does not exist yet. Windows
        /// sends WM_DRAWCLIPBOARD to a window as soon as it joins the chain, so tabControl1 and the
        /// paste buttons must already exist. That is why InitializeComponent comes first. The int
        /// casts match the imported signature.
        /// </summary>
        public frmMain()
        {
            //
            // Required for Windows Form Designer support
            //

            InitializeComponent();
            //准备观察剪贴板
            nextClipboardViewer = (IntPtr)SetClipboardViewer((int)this.Handle);

        }

        

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The form leaves the viewer chain before the handle is torn down. Without this, the
            // chain would keep pointing at a dead window and clipboard notifications to later
            // viewers would be broken. Mono's Application.Exit disposes a closed form a second
            // time, when the handle is gone and reading Handle would throw.
            if (this.IsHandleCreated)
            {
                // Passing our saved successor lets Windows link the window before us to
                // nextClipboardViewer, which closes the gap this form leaves in the chain.
                ChangeClipboardChain(this.Handle, nextClipboardViewer);
            }
            // components holds designer-created components such as the timers; it is only disposed
            // on an explicit Dispose, not during finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Called in every case, so the base Form releases its own resources after the
            // clipboard cleanup above.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Starts as an empty string rather than null, so code can read the current exam name
        /// before any exam has been chosen.
        /// </summary>
        private string strCurrentExamName = "";

    }

}
