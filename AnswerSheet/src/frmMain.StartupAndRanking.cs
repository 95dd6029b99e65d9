/*
 * Runs the main form's startup: a trial and registration check first, then the scrolling
 * status-bar text, then the ranked score table and the per-question score table for an exam.
 * FistrRun records a machine SN, an empty code and a start date in both the registry and
 * AnswerSheet.ini. frmMain_Load reads them back, and Check compares them with values rebuilt from
 * the SN and the hard disk; on any mismatch or an expired trial, only manual input stays enabled.
 * ThirdStepBegin loads the exam's answer sheets and ranks the scores, and BindingToSort must
 * finish before BindingToAnswerSheetList, because the list copies each student's rank from
 * ScoreBook. The tab handlers allow moving between steps only through the step buttons.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Text;
using ImageRecognition; 
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;


namespace AnswerSheet
{
	public partial class frmMain : System.Windows.Forms.Form
    {
        #region 检验与注册相关方法

        /// <summary>
        /// Rebuilds the SN from the stored "start" date (yyyyMMdd) and the current hard disk
        /// serial, in the same layout FistrRun used when it wrote the SN. Check compares the result
        /// with the stored SN, so a changed start date or a different disk gives a different value.
        /// </summary>
        public string GetSN()
        {
            string strMotherboard;
            string strClassSection;
            string strMonth;
            string strHardDisk;
            string strSN;

            strMotherboard = myRegistry.Read("start");

            // Characters 2-3 are the two-digit year, which ConvertYearNo turns into one character:
            // "12" becomes "C".
            strClassSection = ConvertYearNo(strMotherboard.Substring(2, 2));

            strMonth = strMotherboard.Substring(4, 2);

            if (strMonth == "10")
            {
                strMonth = "A";
            }
            else if (strMonth == "11")
            {
                strMonth = "B";
            }
            else if (strMonth == "12")
            {
                strMonth = "C";
            }
            else
            {
                // Months 1-9 are stored as "01".."09", so dropping the first character keeps one
                // digit: "05" becomes "5". This matches the unpadded month FistrRun wrote.
                strMonth = strMonth.Remove(0, 1);
            }

            strHardDisk = "";

            try
            {
                // Throws if no disk serial can be read; the fixed string in the catch keeps the SN
                // buildable, so the result still compares equal on a machine whose disk never
                // reads.
                strHardDisk = HardDisk.Read(0).ToUpper();
            }
            catch
            {
                strHardDisk = "QUATELIN";
            }

            // Removing the first six characters of the start date leaves the two-digit day. For a
            // version like 3.3 and a start of 20121105, this gives "33" + "C" + "B" + "05" + the
            // disk serial.
            strSN = Application.ProductVersion.Substring(0, 1) + Application.ProductVersion.Substring(2, 1) + strClassSection + strMonth + strMotherboard.Remove(0, 6) + strHardDisk;

            return strSN;
        }

        /// <summary>
        /// Maps a two-digit year to one character: 0-9 keep their last digit ("05" gives "5"), and
        /// 10 or more become a letter by character code, 10 + 55 = 65 = 'A' and 12 + 55 = 67 = 'C'.
        /// Int32.Parse throws on non-digits.
        /// </summary>
        private string ConvertYearNo(string number_2digt)
        {
            string strYearNo_1char;

            int intYear;
            intYear = Int32.Parse(number_2digt);

            if (intYear > 9)
            {
                strYearNo_1char = Convert.ToChar(intYear + 55).ToString();
            }
            else
            {
                strYearNo_1char = number_2digt.Substring(1, 1);
            }

            return strYearNo_1char;
        }

        /// <summary>
        /// Inverse of ConvertYearNo: a digit gets a leading zero ('5' gives "05"), and a letter
        /// gives its code minus 55 ('C', 67, gives "12"). Char.Parse throws unless the string has
        /// exactly one character.
        /// </summary>
        private string UnConvertYearNo(string number_1char)
        {
            string strYear;
            char charYearCode;

            charYearCode = Char.Parse(number_1char);

            if (charYearCode <= '9')
            {
                strYear = "0" + charYearCode.ToString();
            }
            else
            {
                strYear = Convert.ToString(Convert.ToInt16(charYearCode)-55);
            }

            return strYear;
        }

        /// <summary>
        /// Derives the expected registration code from an SN. Each listed digit or letter is
        /// replaced by a fixed character, and then the first five characters move to the end. The
        /// replacements run one after another, so a later Replace can also change characters an
        /// earlier one produced. The SN needs at least five characters, or Substring throws.
        /// </summary>
        public string GetCode(string SN)
        {
            string strCode;
            string strTemp1, strTemp2;

            strCode = SN;
            strCode = strCode.Replace('0', 'O');
            strCode = strCode.Replace('1', '7');
            strCode = strCode.Replace('2', '5');
            strCode = strCode.Replace('3', '6');
            strCode = strCode.Replace('4', '8');
            strCode = strCode.Replace('A', 'N');
            strCode = strCode.Replace('B', 'Z');
            strCode = strCode.Replace('C', 'O');
            strCode = strCode.Replace('D', 'Y');
            strCode = strCode.Replace('E', 'P');
            strCode = strCode.Replace('F', 'X');
            strCode = strCode.Replace('G', 'Q');
            strCode = strCode.Replace('H', 'W');
            strCode = strCode.Replace('I', 'R');
            strCode = strCode.Replace('J', 'V');
            strCode = strCode.Replace('K', 'S');
            strCode = strCode.Replace('L', 'T');
            strCode = strCode.Replace('M', 'U');

            // Rotation example: a substituted "75N5XY" splits into "75N5X" and "Y" and becomes
            // "Y75N5X".
            strTemp1 = strCode.Substring(0, 5);
            strTemp2 = strCode.Remove(0, 5);
            strCode = strTemp2 + strTemp1;

            return strCode;
        }

        /// <summary>
        /// Runs on every start. When the registry holds no "machine" value, it creates the SN, an
        /// empty code and today's start date in both the registry and the ini file. Otherwise, it
        /// only restores the ini file from the registry when all three ini entries are empty.
        /// frmMain_Load reads the registry values right after this call, so it must run first.
        /// </summary>
        private void FistrRun()
        {
            string strYear, strMonth, strDay, strHardDisk;

            //判断是否是第一次运行
            //注意！以下代码使用了两种方式来判断，是因为有朋友反馈说在使用了冻结程序后，系统会出现如下错误：
            //节、键或特性分配在非预期的位置上。像“machine”（一个注册表机器码）这样的键应出现在“Register”（另一个注册表机器码项）键的前面。
            if (myRegistry.Read("machine") == null)
            {
                //机器码
                strYear = ConvertYearNo(DateTime.Today.Year.ToString().Substring(2, 2));
                // Month is not zero-padded: January gives "1", and the checks below turn 10-12
                // into "A"-"C", so the month always takes exactly one character.
                strMonth = DateTime.Today.Month.ToString();

                if (strMonth == "10")
                {
                    strMonth = "A";
                }
                if (strMonth == "11")
                {
                    strMonth = "B";
                }
                if (strMonth == "12")
                {
                    strMonth = "C";
                }

                // Day is padded to two digits so the SN keeps a fixed width; Check reads the month
                // and day back from SN positions 3-5.
                strDay = DateTime.Today.Day.ToString().PadLeft(2, '0');

                //硬盘的SN
                strHardDisk = "";

                try
                {
                    strHardDisk = HardDisk.Read(0).ToUpper();
                }
                catch
                {
                    strHardDisk = "QUATELIN";
                }

                // Same layout as GetSN: two version characters, year character, month character,
                // two-digit day, then the disk serial. Here the date is today's, and the same day
                // is stored as "start" below, so GetSN later rebuilds the same SN.
                strSN = Application.ProductVersion.Substring(0, 1) + Application.ProductVersion.Substring(2, 1) + strYear + strMonth + strDay + strHardDisk;

                myRegistry.Write("machine", strSN); //将包含软件编号的机器码写入注册表
                myRegistry.Write("code", ""); //第一次运行，只写入软件编号
                myRegistry.Write("start", DateTime.Today.ToString("yyyyMMdd")); //试用开始日期 

                //将SN写入配置文件
                myIniFile.WriteValue("Register", "SN", strSN);
                //Register键存储的是注册码，当用户没有注册时，该键是空的。
                myIniFile.WriteValue("Register", "RegisterCode", ""); //第一次运行，只写入软件编号
                myIniFile.WriteValue("Register", "RegisterDate", DateTime.Today.ToString("yyyyMMdd")); //试用开始日期 
            }
            else
            {
                //当注册表存在而注册文件AnswerSheet.ini不存在时，需要执行此代码
                if ((myIniFile.ReadValue("Register", "SN").Length == 0)
                    && (myIniFile.ReadValue("Register", "RegisterCode").Length == 0)
                    && (myIniFile.ReadValue("Register", "RegisterDate").Length == 0))
                {
                    //将注册表中的值写入配置文件
                    myIniFile.WriteValue("Register", "SN", myRegistry.Read("machine"));
                    // Copies the registry values as they are, including an empty code for an
                    // unregistered copy.
                    myIniFile.WriteValue("Register", "RegisterCode", myRegistry.Read("code"));
                    myIniFile.WriteValue("Register", "RegisterDate", myRegistry.Read("start"));
                }
            }
        }


        /// <summary>
        /// Sets IsRegistered and intLastDays and may restrict input to manual entry. It needs strSN
        /// and strRegisterCode read from the registry first. A code that matches GetCode(strSN)
        /// counts as registered only if the SN still matches the rebuilt SN and the ini copies.
        /// Otherwise the trial window is computed from the registry "start" date, and the start
        /// date encoded in the SN must agree with both stored dates.
        /// </summary>
        public void Check()
        {
            //如果执行了标志文件，那么自动退出答题卡识别系统(软件到期后，无论是否重装系统等等，都应该结束答题卡识别系统的运行和界面操作。这个可以让你手中有大量存储着考生数据的答题卡能得到最大程度的保护。)
            string strFlgName;
            DateTime dtmStart;
            // Once this file exists, the trial stays expired even if the stored dates are changed,
            // because the expiry test below also checks for the file.
            strFlgName = Application.StartupPath + @"/AnswerSheet.flg";

            //判断试用日期是否过期
            if (strRegisterCode == GetCode(strSN))
            {
                //判断是否修改了注册表中的机器码
                if (strSN != GetSN() || strSN != myIniFile.ReadValue("Register", "SN") || strRegisterCode != myIniFile.ReadValue("Register", "RegisterCode"))
                {
                    // Reached when the code matches but the machine SN or the ini copies differ,
                    // for example after moving to another disk or editing the ini file.
                    MessageBox.Show("注册信息被恶意修改，各种功能将被禁用。请通过正常渠道注册！", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    OnlyEnableManualInput();                    
                }
                else
                {
                    IsRegistered = true;
                }
            }
            else //试用
            {
                IsRegistered = false;

                string strStartDate;
                strStartDate = myRegistry.Read("start");

                // Expects "start" as exactly yyyyMMdd; a shorter or non-numeric value throws here.
                dtmStart = new DateTime(Convert.ToInt32(strStartDate.Substring(0, 4)), Convert.ToInt32(strStartDate.Substring(4, 2)), Convert.ToInt32(strStartDate.Substring(6, 2)));

                DateTime dtmEnd;
                dtmEnd = dtmStart.AddDays(40); //试用天数
                // Net effect is 30 days after the start: a start of 2012-11-05 ends on 2012-12-05.
                dtmEnd = dtmEnd.AddDays(-10);

                //判断达到试用截止日期，或，判断是否存在标志文件
                if (DateTime.Compare(System.DateTime.Now, dtmEnd) > 0 || File.Exists(strFlgName))
                {
                    // Zero days left is reported whether expiry came from the date or from the
                    // flag file.
                    intLastDays = 0; //防止用户修改注册表或配置文件来继续使用软件。

                    if (!File.Exists(strFlgName))
                    {
                        using (FileStream fs = File.Create(strFlgName))
                        {
                            Byte[] byteInfo = new UTF8Encoding(true).GetBytes("^$^rtw#&^(*(*(&*&^^");

                            fs.Write(byteInfo, 0, byteInfo.Length);
                        }
                    }
                    else
                    {
                        // The flag exists but the clock is back inside the window, so the system
                        // date was set back after expiry.
                        if (DateTime.Compare(System.DateTime.Now, dtmEnd) <= 0)
                        {
                            MessageBox.Show("请勿通过修改系统日期的方法来继续试用！", strAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }

                    MessageBox.Show("已超过试用期。请您注册后，再继续使用。", strAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    OnlyEnableManualInput();
                }
                //判断是否修改了注册表中的机器码
                else
                {
                    string strCalculateYear;
                    // Rebuilds yyyyMMdd from the SN: the year character at position 2, and the
                    // month character at 3 with the day at 4-5. "33CB05..." gives "20" + "12" +
                    // "11" + "05" = "20121105"; for month "5" and day "07", the digit branch gives
                    // "0" + "507".
                    strCalculateYear = "20" + UnConvertYearNo(strSN.Substring(2, 1));

                    if (strSN.Substring(3, 1) == "A")
                    {
                        strCalculateYear = strCalculateYear + "10" + strSN.Substring(4, 2);
                    }
                    else if (strSN.Substring(3, 1) == "B")
                    {
                        strCalculateYear = strCalculateYear + "11" + strSN.Substring(4, 2);
                    }
                    else if (strSN.Substring(3, 1) == "C")
                    {
                        strCalculateYear = strCalculateYear + "12" + strSN.Substring(4, 2);
                    }
                    else
                    {
                        strCalculateYear = strCalculateYear + "0" + strSN.Substring(3, 3);
                    }


                    // The SN fixes the first-run date, so an edited start date in either store is
                    // caught here.
                    if ((strCalculateYear != myRegistry.Read("start"))
                        || (strCalculateYear != myIniFile.ReadValue("Register", "RegisterDate")))
                    {
                        // Both stores are reset to the SN's date before input is restricted, so
                        // the next run computes the trial from the true start again.
                        myRegistry.Write("start", strCalculateYear);
                        myIniFile.WriteValue("Register", "RegisterDate", strCalculateYear);
                        MessageBox.Show("注册信息被恶意修改，各种功能将被禁用。请通过正常渠道注册！", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        OnlyEnableManualInput();
                    }
                    else
                    {
                        //使用试用时可使用的功能
                        intLastDays = (dtmEnd.Year - DateTime.Today.Year) * 365 + dtmEnd.DayOfYear - DateTime.Today.DayOfYear;

                        if (intLastDays < 0)
                        {
                            intLastDays = 0;
                            OnlyEnableManualInput();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Leaves manual input as the only enabled source and selects it, so no disabled option
        /// stays checked.
        /// </summary>
        public void OnlyEnableManualInput()
        {
            //过期和非法使用后，只能使用手工录入
            rdbWebCamera.Enabled = false;
            rdbDigitalCamera.Enabled = false;
            rdbScanner.Enabled = false;
            rdbManualInput.Enabled = true;
            rdbManualInput.Checked = true;
        }

        /// <summary>
        /// Re-enables every input source and selects the web camera as the default.
        /// </summary>
        public void EnableAllFunction()
        {
            rdbWebCamera.Enabled = true;
            rdbDigitalCamera.Enabled = true;
            rdbScanner.Enabled = true;
            rdbManualInput.Enabled = true;
            rdbWebCamera.Checked = true;
        }

        #endregion


        #region 窗体加载函数以及其他涉及到UI的方法
        /// <summary>
        /// The order matters: the ini file and the registry objects must exist before FistrRun, and
        /// FistrRun must write the first-run values before they are read into strSN and
        /// strRegisterCode for Check. The splash shown here is faded and closed later by
        /// timSplash_Tick.
        /// </summary>
        private void frmMain_Load(object sender, System.EventArgs e)
        {
            //读取程序名
            strAppName = System.Configuration.ConfigurationManager.AppSettings["Application Name"];

            mySplash = new frmSplash("PROFESSIONAL");
            mySplash.Opacity = 1.2;
            mySplash.Show();
            intSplashCount = 0;	

             myIniFile = new IniFile(Application.StartupPath + @"/AnswerSheet.ini");

            myRegistry = new ModifyRegistry();

            FistrRun();

            strSN = myRegistry.Read("machine");
            strRegisterCode = myRegistry.Read("code");

            Check();


            hlpMain.HelpNamespace = Application.StartupPath + @"/AnswerSheet.chm";

            this.Text = strAppName;


            Graphics mGraph;

            mGraph = this.CreateGraphics();

            strCopyRightInfo = "欢迎使用" + strAppName + " 专业版  Ver3.3 ！    " + "程序设计：bribelia    " + "网站：http://blog.example/author    官方淘宝店：http://shop.example/    " + "Email：author@mail.example" + "    2012年4月";

            // The text's measured width sets the scroll range. The left limit is minus that width,
            // so the text scrolls fully off the left edge before it starts again at the panel's
            // right edge.
            SizeF AreaSize = mGraph.MeasureString(strCopyRightInfo, new Font("宋体", 9), new PointF(0, 0), StringFormat.GenericDefault);
            intDisplayRange_Left = -System.Convert.ToInt32(AreaSize.Width); //显示区域的x下限
            intDisplayRange_Right = sbpInfo.Width; //显示区域的x上限
            intX_DisplayStart = 10;  //开始显示自动滚动字符串的X坐标
            // Centres the text vertically in the status bar, with a 4-pixel downward offset.
            intY_DisplayStart = Convert.ToInt32((stbMain.Height - AreaSize.Height) / 2) + 4; //开始显示自动滚动字符串的Y坐标

            timScroll.Enabled = true;

            sbpInfo.Text = strCopyRightInfo;

            IsWebCameraReady = false;

            // myDataAccess fills the shared typed DataSet ds, which the combo box and all later
            // tables bind to.
            myDataAccess = clsDataAccess.GetInstance(ds);

            //绑定试卷
            myDataAccess.FillDataSet("AnswerCard", "");
            cboAnswerCard.DataSource = ds.AnswerCard;

            cboAnswerCard.DisplayMember = "answercard_name";
            cboAnswerCard.ValueMember = "answercard_id";

            // The handler is attached after DataSource and the display and value members are set,
            // so binding the list does not raise it.
            cboAnswerCard.SelectedIndexChanged += new EventHandler(cboAnswerCard_SelectedIndexChanged);

            bleEnableAutoCreateKeies = true; //This represent you can create keies automatically when on editing answer or add answer card.

            tcMain.SelectedIndex = 0; //选择第一个页面
            FirstStepBegin(); //执行第一个页面的代码


        }
        #endregion

        #region 自动滚动的处理
        /// <summary>
        /// Moves the text one pixel left per tick. When its x falls below the negative text width,
        /// the text has left the panel, and it restarts at the right edge.
        /// </summary>
        private void timScroll_Tick(object sender, System.EventArgs e)
        {
            if(this.intX_DisplayStart < intDisplayRange_Left)
            {
                this.intX_DisplayStart = intDisplayRange_Right;
            }
            else
            {
                this.intX_DisplayStart-- ; //这个可以调整显示速度，可根据具体情况调整
            }
            
            stbMain.Refresh(); //调用状态条的Refresh()方法会引发DrawItem事件
        }

        //将字符串显示出来
        private void stbMain_DrawItem(object sender, System.Windows.Forms.StatusBarDrawItemEventArgs sbdevent)
        {
            // Only the info panel gets the custom text; other panels in the status bar are left to
            // their own drawing.
            if(sbdevent.Panel.Equals(this.sbpInfo))
            {
                sbdevent.Graphics.DrawString(sbpInfo.Text, sbdevent.Font, Brushes.Black, (float)intX_DisplayStart, (float)intY_DisplayStart, StringFormat.GenericDefault);
            }
        }
        #endregion

        #region 美化Tab控件
        //美化Tab控件
        private void tcMain_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            // The selected tab gets a light-blue fill and a bold 10-point font with slightly
            // shifted text; the other tabs use the control's font. Each brush and font created
            // here is disposed after drawing.
            if (tcMain.SelectedIndex == e.Index)
            {
                using (SolidBrush brsSelected = new SolidBrush(Color.FromArgb(216, 228, 248)))
                    e.Graphics.FillRectangle(brsSelected, e.Bounds);

                using (Font fntSelected = new Font("宋体", 10, FontStyle.Bold))
                    e.Graphics.DrawString(tcMain.TabPages[e.Index].Text, fntSelected, Brushes.Black, e.Bounds.Left + 4, e.Bounds.Top + 7, StringFormat.GenericDefault);
            }
            else
            {
                e.Graphics.DrawString(tcMain.TabPages[e.Index].Text, e.Font, Brushes.Black, e.Bounds.Left + 5, e.Bounds.Top + 8, StringFormat.GenericDefault);
            }
        }
        #endregion

        #region "步骤选项卡"的选项改变事件
        //"步骤选项卡"的选项改变事件
        private void tcMain_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Selecting the last tab closes the program at once, whatever the current step.
            if (tcMain.SelectedIndex == 3) //允许程序直接关闭
            {
                Exit();
            }
            else if (tcMain.SelectedIndex != intCurrentTabPageIndex)
            {
                // A tab change runs a step's Begin method only when bleIsClickButton is set;
                // otherwise the selection goes back to intCurrentTabPageIndex. That reverting
                // assignment raises this event again, but the index then equals the current one,
                // so nothing more happens.
                if (bleIsClickButton) //根据用户点击的按钮，但不是直接选择Tab页
                {
                    switch (tcMain.SelectedIndex)
                    {
                        case 0:
                            FirstStepBegin();
                            break;
                        case 1:
                            SecondStepBegin();
                            break;
                        case 2:
                            ThirdStepBegin();
                            break;
                        case 3: //结束
                            Exit();
                            break;
                    }
                }
                else
                {
                    tcMain.SelectedIndex = intCurrentTabPageIndex;

                    MessageBox.Show("请点“上一步”、“下一步”按钮，按步骤进行。\r\n\r\n你若想结束操作，可直接点击“退出系统”按钮。", "注意", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
        #endregion

        #region 窗体关闭时的相关处理
        /// <summary>
        /// Fades the splash for its first ten ticks and then closes it once. After that it stops
        /// the timer, shows the registration dialog when unregistered, and offers the demo while
        /// the ini entry ShowDemo is "true".
        /// </summary>
        private void timSplash_Tick(object sender, System.EventArgs e)
        {
            if (intSplashCount < 10)
            {
                mySplash.Opacity -= 0.1;
                ++intSplashCount;
                return;
            }

            if (mySplash != null)
            {
                mySplash.Close();
            }

            timSplash.Enabled = false;

            if (!IsRegistered)
            {
                frmRegister frmRegister = new frmRegister(this);
                frmRegister.ShowDialog();
            }

            if (myIniFile.ReadValue("Register", "ShowDemo") == "true")
            {
                try
                {
                    // Any exception from the prompt or from starting the demo is ignored, and
                    // ShowDemo is still set to "false" below, so the offer appears only once.
                    if (MessageBox.Show("您是第一次运行本软件，我们为您准备了演示教程，可以帮您快速掌握本软件的操作方法。\r\n\r\n现在，观看演示教程吗？", strAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        if (File.Exists(Application.StartupPath + @"/DEMO.exe"))
                        {
                            System.Diagnostics.Process.Start(Application.StartupPath + @"/DEMO.exe");
                        }
                    }
                }
                catch (System.Exception)
                {
                }

                myIniFile.WriteValue("Register", "ShowDemo", "false");
            }
        }

        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Application.Exit in Exit raises FormClosing again, and Mono does not stop that
            // re-entry: calling Exit once more would recurse until the stack overflows.
            if (e.CloseReason != CloseReason.ApplicationExitCall)
            {
                Exit();
            }
        }
        #endregion

        #region 测试函数
        /// <summary>
        /// Displays a 640x480 image of a single grey level, starting at 0 and going up one level
        /// each time No is chosen, up to 255. It exercises ImageCard.ArrayTo256ColorBitmap, and Yes
        /// stops the loop.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            byte[,] ImageArray;

            ImageArray = new byte[640, 480];

            for (int b = 0; b <= 255; b++)
            {
                for (int x = 0; x < 640; x++)
                {
                    for (int y = 0; y < 480; y++)
                    {
                        ImageArray[x, y] = (byte)b;
                    }
                }

                picResult.Image = ImageCard.ArrayTo256ColorBitmap(ref ImageArray);

                if (DialogResult.Yes == MessageBox.Show(b + "\r\n是否中止？", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
                {
                    return;
                }
            }
        }
        #endregion

        #region 显示用户界面如何操作的FLASH演示动画
        private void cmdShowDemo_Click(object sender, System.EventArgs e)
        {
            // Does nothing when DEMO.exe is not in the startup folder.
            if (File.Exists(Application.StartupPath + @"/DEMO.exe"))
            {
                System.Diagnostics.Process.Start(Application.StartupPath + @"/DEMO.exe");
            }
        }
        #endregion

        private void cmdHelp_Click(object sender, System.EventArgs e)
        {
            Help.ShowHelp(this, Application.StartupPath + @"/AnswerSheet.chm");            
        }

        #region 第三步的相关处理

        /// <summary>
        /// Sets up step three for the current exam: it loads the exam's answer sheet rows, ranks
        /// the scores, runs the statistics and builds the per-question table. Clearing
        /// bleIsClickButton means the user cannot switch tabs directly again until a step button
        /// sets it.
        /// </summary>
        private void ThirdStepBegin()
        {
            intCurrentTabPageIndex = 2; //当前Tab页索引

            bleIsClickButton = false; //必须点击“上一步”、“下一步”按钮

            //设置班级编码长度
            nudClassNoLength.Maximum = myAnalyzer.Student_NoLength - 1;

            //绑定成绩表和统计表
            dgdSort.CaptionText = strCurrentExamName + "成绩表";
            dgdStatistics.CaptionText = strCurrentExamName + "总体分析表";
            dgdQuestion.CaptionText = strCurrentExamName + "试题分析表";

            //预备导出Excel，用于保存表名
            dgdSort.Tag = "成绩表";
            dgdStatistics.Tag = "总体分析表";
            dgdQuestion.Tag = "试题分析表";

            if (bleIsAB)
            {
                grpSelectAnswerSheetType.Enabled = true;
            }
            else
            {
                grpSelectAnswerSheetType.Enabled = false;
            }

            ds.AnswerSheet.Clear();
            // AcceptChanges after Clear drops the deleted rows, so the fill starts from an empty
            // table with no pending changes.
            ds.AnswerSheet.AcceptChanges();
            // The join adds answersheet_type from T_ScoreBook to each answer-sheet row.
            // CreateAnswerSheetListTable copies that column into the list table.
            myDataAccess.FillDataSet("AnswerSheet", "SELECT T_AnswerSheet.*, T_ScoreBook.answersheet_type From T_AnswerSheet INNER JOIN T_ScoreBook ON T_AnswerSheet.answersheet_id = T_ScoreBook.answersheet_id WHERE T_AnswerSheet.answersheet_id IN (SELECT answersheet_id FROM T_ScoreBook WHERE exam_id = " + intCurrentExamID.ToString() + ")");

            // Must run before BindingToAnswerSheetList, because the list copies each student's
            // "order" from ScoreBook, and that column is set during ranking.
            BindingToSort();

            cmdStatistic_Click(this, new System.EventArgs());

            dgdAnswerSheetList.Tag = "试题得分明细表";
            dgdAnswerSheetList.Visible = false;

            BindingToAnswerSheetList();
        }

        #region 成绩表

        /// <summary>
        /// Order matters: SetSortTableStyle adds class_no to ScoreBook before GetAbsentee clones
        /// it, and the union built from the absentees must exist before ranking.
        /// </summary>
        private void BindingToSort()
        {
            SetSortTableStyle();
            GetAbsentee();
            CreateScoreBookAndAbsentee();
            SortScoreBookAndAbsentee();
        }

        private void SetSortTableStyle()
        {
            // Added at run time so class prefixes can be stored for sorting. It is checked first
            // because this method runs once per step-three visit.
            if (!ds.ScoreBook.Columns.Contains("class_no"))
            {
                ds.ScoreBook.Columns.Add("class_no", System.Type.GetType("System.String"));
            }

            if (dgdSort.TableStyles.Count == 0)
            {
                DataGridTableStyle ts = new DataGridTableStyle();
                // The mapping name must equal the bound table's name. Tables cloned or copied from
                // ScoreBook keep that name, so the style also applies when the union is shown.
                ts.MappingName = "ScoreBook";
                ts.AllowSorting = false;

                //再设置标题的背景颜色
                dgdSort.BackgroundColor = Color.LightGray;

                //首先设置行标题的宽度
                dgdSort.RowHeaderWidth = 30;

                //创建列样式，准考证号
                DataGridColumnStyle StudentNoColumn = new DataGridTextBoxColumn();
                StudentNoColumn.MappingName = "student_no";
                StudentNoColumn.HeaderText = "准考证号";
                StudentNoColumn.Width = 80;
                ts.GridColumnStyles.Add(StudentNoColumn);

                //姓名
                DataGridColumnStyle StudentNameColumn = new DataGridTextBoxColumn();
                StudentNameColumn.MappingName = "student_name";
                StudentNameColumn.HeaderText = "姓名";
                StudentNameColumn.Width = 50;
                ts.GridColumnStyles.Add(StudentNameColumn);

                //得分
                DataGridColumnStyle ScoreColumn = new DataGridTextBoxColumn();
                ScoreColumn.MappingName = "score";
                ScoreColumn.HeaderText = "得分";
                ScoreColumn.Width = 45;
                ScoreColumn.Alignment = HorizontalAlignment.Right;
                ts.GridColumnStyles.Add(ScoreColumn);

                //附加分
                DataGridColumnStyle AppendScoreColumn = new DataGridTextBoxColumn();
                AppendScoreColumn.MappingName = "append_score";
                AppendScoreColumn.HeaderText = "附加分";
                AppendScoreColumn.Width = 45;
                AppendScoreColumn.Alignment = HorizontalAlignment.Right;
                ts.GridColumnStyles.Add(AppendScoreColumn);

                //总分
                DataGridColumnStyle TotalScoreColumn = new DataGridTextBoxColumn();
                TotalScoreColumn.MappingName = "total_score";
                TotalScoreColumn.HeaderText = "总分";
                TotalScoreColumn.Width = 45;
                TotalScoreColumn.Alignment = HorizontalAlignment.Right;
                ts.GridColumnStyles.Add(TotalScoreColumn);

                //名次
                DataGridColumnStyle OrderColumn = new DataGridTextBoxColumn();
                OrderColumn.MappingName = "order";
                OrderColumn.HeaderText = "名次";
                OrderColumn.Width = 47;
                OrderColumn.Alignment = HorizontalAlignment.Center;
                ts.GridColumnStyles.Add(OrderColumn);

                dgdSort.TableStyles.Add(ts);
            }
        }

        /// <summary>
        /// Builds dtAbsentee with one row for each student who has no ScoreBook row. Both lists are
        /// sorted by student number and walked once as a merge: j only moves forward across
        /// students, so each ScoreBook row is compared a bounded number of times.
        /// </summary>
        private void GetAbsentee()
        {
            DataView dvScoreBook;
            DataView dvStudents;

            int j;
            int intScoreBookRows;

            bool bleFound;

            if (object.Equals(dtAbsentee, null))
            {
                dtAbsentee = ds.ScoreBook.Clone();

                // Keyed on student_no (column 3) so the sort step can find ranks by student
                // number; a second row with the same number would throw.
                dtAbsentee.PrimaryKey = new DataColumn[1] { dtAbsentee.Columns[3] };
                dtAbsentee.Columns[0].AllowDBNull = true;
                dtAbsentee.Columns[0].AutoIncrement = false;
                // Changing a column's type is only allowed on an empty table, which the fresh
                // clone is; column 4 becomes a string so it can hold the absence text written
                // below.
                dtAbsentee.Columns[4].DataType = System.Type.GetType("System.String");
            }
            else
            {
                dtAbsentee.Clear();
                dtAbsentee.AcceptChanges();
            }

            dvScoreBook = new DataView(ds.ScoreBook, "", "student_no ASC", DataViewRowState.CurrentRows);
            dvStudents = new DataView(ds.Student, "", "student_no ASC", DataViewRowState.CurrentRows);

            j = 0;
            intScoreBookRows = dvScoreBook.Count;

            foreach (DataRowView drvStudent in dvStudents)
            {
                bleFound = false;

                for (; j < intScoreBookRows; j++)
                {
                    // Example with students A, B, C and scores for A, C: A matches and j moves to
                    // 1. B is less than C, so B is added as absent and j stays at 1. C matches and
                    // j moves to 2.
                    if (string.Compare(drvStudent[0].ToString(), dvScoreBook[j][3].ToString()) == 0)
                    {
                        bleFound = true;
                        j++;
                        break;
                    }
                    else if (string.Compare(drvStudent[0].ToString(), dvScoreBook[j][3].ToString()) < 0)
                    {
                        dtAbsentee.Rows.Add(null, intCurrentExamID, null, drvStudent[0], "缺考", drvStudent[1], null, drvStudent[2], drvStudent[2], 0);

                        break;
                    }
                }

                if (!bleFound)
                {
                    // Every ScoreBook row has been passed, so this and all later students are
                    // absent.
                    if (j == intScoreBookRows)
                    {
                        dtAbsentee.Rows.Add(null, intCurrentExamID, null, drvStudent[0], "缺考", drvStudent[1], null, drvStudent[2], drvStudent[2], 0);
                    }
                }
            }

            dtAbsentee.AcceptChanges();
            lblAbsenteeCount.Text = dtAbsentee.Rows.Count.ToString();            
        }

        /// <summary>
        /// With absentees, the result is a new table holding the absentees plus the ScoreBook rows.
        /// Without them, it is ScoreBook itself, so the ranks written later go straight into
        /// ScoreBook.
        /// </summary>
        private void CreateScoreBookAndAbsentee()
        {
            if (dtAbsentee.Rows.Count > 0)
            {
                //将成绩表和缺考表的Union添加到dtAbsentee里面
                dtScoreBookAndAbsentee = dtAbsentee.Copy();

                //注意：主键必须相同，否则以下代码将出错：
                dtScoreBookAndAbsentee.Load(new DataTableReader(ds.ScoreBook), LoadOption.Upsert);
            }
            else
            {
                dtScoreBookAndAbsentee = ds.ScoreBook;
            }

        }

        /// <summary>
        /// Ranks the current rows by total score, either across all rows or within each class, and
        /// binds the grid to the sorted view. The source is the union with absentees only when that
        /// check box is enabled and checked. The ranks go into each row's "order" column.
        /// </summary>
        private void SortScoreBookAndAbsentee()
        {
            int intClassNoLength;

            DataView dataView;

            System.Data.DataTable dtSort;


            if (this.chkContainAbsentee.Enabled && chkContainAbsentee.Checked)
            {
                dtSort = dtScoreBookAndAbsentee;
            }
            else
            {
                dtSort = ds.ScoreBook;
            }

            //更改DataTable
            checked
            {
                if (chkApartByClass.Checked)
                {
                    // Class number is the first N characters of the student number; N = 2 turns
                    // "0312" into "03". A student number shorter than N throws.
                    intClassNoLength = Convert.ToInt32(nudClassNoLength.Value);

                    for (int intRowIndex = 0; intRowIndex < dtSort.Rows.Count; intRowIndex++)
                    {
                        dtSort.Rows[intRowIndex]["class_no"] = dtSort.Rows[intRowIndex]["student_no"].ToString().Substring(0, intClassNoLength);
                    }

                }
                else
                {
                    for (int intRowIndex = 0; intRowIndex < ds.ScoreBook.Rows.Count; intRowIndex++)
                    {
                        dtSort.Rows[intRowIndex]["class_no"] = "";
                    }
                }
            }

            //限定DataTable
            if (chkApartByClass.Checked)
            {
                dataView = new DataView(dtSort, "", "class_no, total_score DESC, student_no", DataViewRowState.CurrentRows);
            }
            else
            {
                dataView = new DataView(dtSort, "", "total_score DESC, student_no", DataViewRowState.CurrentRows);
            }

            dataView.AllowNew = false;
            dataView.AllowDelete = false;
            // Editing is opened only while ranks are written and closed again before the view is
            // shown, so the grid stays read-only.
            dataView.AllowEdit = true;

            //对于DataView，只使用CurrentRows，这样的话，当发生插入、删除、修改操作时，DataView将自动激活事件，完成自动刷新。

            if (chkApartByClass.Checked)
            {
                if (dataView.Count > 0)
                {
                    // Within classes, the rank restarts at 1 whenever class_no changes. Equal
                    // totals still get consecutive ranks in student-number order: 90, 90, 80 gives
                    // 1, 2, 3.
                    dataView[0]["order"] = 1;
                    for (int i = 1; i < dataView.Count; i++)
                    {
                        if (dataView[i]["class_no"].ToString() == dataView[i - 1]["class_no"].ToString())
                        {
                            dataView[i]["order"] = Convert.ToInt32(dataView[i - 1]["order"]) + 1;
                        }
                        else
                        {
                            dataView[i]["order"] = 1;
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < dataView.Count; i++)
                {
                    dataView[i]["order"] = i + 1;
                }
            }

            // Ranked with the absentees, the ranks stand in the union; the answer sheet list
            // reads them from ScoreBook, so they are copied back there.
            if (dtSort != ds.ScoreBook)
            {
                foreach (DataRow drScoreBook in ds.ScoreBook.Rows)
                {
                    // Find looks up by the union's student_no key, which it inherits from
                    // dtAbsentee.
                    drScoreBook["order"] = dtSort.Rows.Find(drScoreBook["student_no"])["order"];
                }
            }

            dataView.AllowEdit = false;

            dgdSort.DataSource = dataView;

            if (dataView.Count > 0)
            {
                dgdSort.CurrentRowIndex = 0;
            }
        }

        /// <summary>
        /// With no absentees, the union and ScoreBook hold the same rows, so re-ranking would give
        /// the same result.
        /// </summary>
        private void chkContainAbsentee_CheckedChanged(object sender, System.EventArgs e)
        {
            if (dtAbsentee.Rows.Count > 0)
            {
                SortScoreBookAndAbsentee();
            }
        }

        /// <summary>
        /// A class length of 0 would make every class number empty, so re-ranking is skipped.
        /// </summary>
        private void chkApartByClass_CheckedChanged(object sender, System.EventArgs e)
        {
            if (Convert.ToInt16(nudClassNoLength.Value) > 0)
            {
                SortScoreBookAndAbsentee();
            }
        }

        private void nudClassNoLength_ValueChanged(object sender, System.EventArgs e)
        {
            if (chkApartByClass.Checked)
            {
                SortScoreBookAndAbsentee();
            }
        }

        #endregion

        #region 试题得分明细表
        /// <summary>
        /// Pivots the AnswerSheet rows (one per sheet and question) into one row per sheet, with a
        /// column for each question from 1 to QuestionCount. The rows are visited sorted by sheet
        /// id, so the first row of each sheet creates the list row, and each row writes its
        /// question's score. Each question_no must name one of those columns, or the indexer
        /// throws.
        /// </summary>
        private DataTable CreateAnswerSheetListTable()
        {
            DataTable dtAnswerSheetList;

            dtAnswerSheetList = new DataTable("AnswerSheetList");

            //列定义
            dtAnswerSheetList.Columns.Add("answersheet_id", System.Type.GetType("System.Int32"));
            dtAnswerSheetList.Columns.Add("student_no", System.Type.GetType("System.String"));
            dtAnswerSheetList.Columns.Add("student_name", System.Type.GetType("System.String"));
            dtAnswerSheetList.Columns.Add("score", System.Type.GetType("System.Single"));
            dtAnswerSheetList.Columns.Add("append_score", System.Type.GetType("System.Single"));
            dtAnswerSheetList.Columns.Add("total_score", System.Type.GetType("System.Single"));
            dtAnswerSheetList.Columns.Add("order", System.Type.GetType("System.Int32"));
            dtAnswerSheetList.Columns.Add("answersheet_type", System.Type.GetType("System.String"));

            for (int q = 1; q <= myAnalyzer.QuestionCount; q++)
            {
                dtAnswerSheetList.Columns.Add(q.ToString(), System.Type.GetType("System.Single"));
            }

            dtAnswerSheetList.PrimaryKey = new DataColumn[1] { dtAnswerSheetList.Columns["answersheet_id"] };

            DataView dv;
            DataRow drowAnswerSheetList;

            int intAnswerSheetID;
            DataRow drowScoreBook;

            dv = new DataView(ds.AnswerSheet, "", "answersheet_id, question_no", DataViewRowState.CurrentRows);

            intAnswerSheetID = 0;

            for (int i = 0; i < dv.Count; i++)
            {
                intAnswerSheetID = (int)dv[i]["answersheet_id"];

                drowAnswerSheetList = dtAnswerSheetList.Rows.Find(intAnswerSheetID);

                if (object.Equals(null, drowAnswerSheetList))
                {
                    drowAnswerSheetList = dtAnswerSheetList.NewRow();
                    drowAnswerSheetList["answersheet_id"] = intAnswerSheetID;

                    // Student details and the rank come from ScoreBook by answer sheet id; a sheet
                    // with no ScoreBook row keeps those columns null.
                    drowScoreBook = ds.ScoreBook.FindByanswersheet_id(intAnswerSheetID);

                    if (!object.Equals(null, drowScoreBook))
                    {
                        drowAnswerSheetList["student_no"] = drowScoreBook["student_no"];
                        drowAnswerSheetList["student_name"] = drowScoreBook["student_name"];
                        drowAnswerSheetList["score"] = drowScoreBook["score"];
                        drowAnswerSheetList["append_score"] = drowScoreBook["append_score"];
                        drowAnswerSheetList["total_score"] = drowScoreBook["total_score"];
                        drowAnswerSheetList["order"] = drowScoreBook["order"];
                    }

                    drowAnswerSheetList["answersheet_type"] = dv[i]["answersheet_type"];

                    drowAnswerSheetList[dv[i]["question_no"].ToString()] = dv[i]["score"];

                    dtAnswerSheetList.Rows.Add(drowAnswerSheetList);
                }
                else
                {
                    drowAnswerSheetList[dv[i]["question_no"].ToString()] = dv[i]["score"];
                }
            }

            return dtAnswerSheetList;
        }

        private void SetAnswerSheetListTableStyle()
        {
            // The grid style, including one column per question, is built only the first time this
            // runs.
            if (dgdAnswerSheetList.TableStyles.Count == 0)
            {
                DataGridTableStyle ts = new DataGridTableStyle();
                ts.MappingName = "AnswerSheetList";

                //准考证号
                DataGridColumnStyle StudentNoColumn = new DataGridTextBoxColumn();
                StudentNoColumn.MappingName = "student_no";
                StudentNoColumn.HeaderText = "准考证号";
                StudentNoColumn.Width = 80;
                ts.GridColumnStyles.Add(StudentNoColumn);

                //姓名
                DataGridColumnStyle StudentNameColumn = new DataGridTextBoxColumn();
                StudentNameColumn.MappingName = "student_name";
                StudentNameColumn.HeaderText = "姓名";
                StudentNameColumn.Width = 50;
                ts.GridColumnStyles.Add(StudentNameColumn);

                //得分
                DataGridColumnStyle ScoreColumn = new DataGridTextBoxColumn();
                ScoreColumn.MappingName = "score";
                ScoreColumn.HeaderText = "得分";
                ScoreColumn.Width = 45;
                ScoreColumn.Alignment = HorizontalAlignment.Right;
                ts.GridColumnStyles.Add(ScoreColumn);

                //附加分
                DataGridColumnStyle AppendScoreColumn = new DataGridTextBoxColumn();
                AppendScoreColumn.MappingName = "append_score";
                AppendScoreColumn.HeaderText = "附加分";
                AppendScoreColumn.Width = 45;
                AppendScoreColumn.Alignment = HorizontalAlignment.Right;
                ts.GridColumnStyles.Add(AppendScoreColumn);

                //总分
                DataGridColumnStyle TotalScoreColumn = new DataGridTextBoxColumn();
                TotalScoreColumn.MappingName = "total_score";
                TotalScoreColumn.HeaderText = "总分";
                TotalScoreColumn.Width = 45;
                TotalScoreColumn.Alignment = HorizontalAlignment.Right;
                ts.GridColumnStyles.Add(TotalScoreColumn);

                //名次
                DataGridColumnStyle OrderColumn = new DataGridTextBoxColumn();
                OrderColumn.MappingName = "order";
                OrderColumn.HeaderText = "名次";
                OrderColumn.Width = 47;
                OrderColumn.Alignment = HorizontalAlignment.Center;
                ts.GridColumnStyles.Add(OrderColumn);

                //试卷类型
                DataGridColumnStyle AnswerSheetTypeColumn = new DataGridTextBoxColumn();
                AnswerSheetTypeColumn.MappingName = "answersheet_type";
                AnswerSheetTypeColumn.HeaderText = "试卷";
                AnswerSheetTypeColumn.Width = 45;
                AnswerSheetTypeColumn.Alignment = HorizontalAlignment.Center;
                ts.GridColumnStyles.Add(AnswerSheetTypeColumn);

                for (int q = 1; q <= myAnalyzer.QuestionCount; q++)
                {
                    DataGridColumnStyle QuestionColumn = new DataGridTextBoxColumn();
                    QuestionColumn.MappingName = q.ToString();
                    QuestionColumn.HeaderText = q.ToString();
                    QuestionColumn.Width = 20;
                    QuestionColumn.Alignment = HorizontalAlignment.Right;
                    ts.GridColumnStyles.Add(QuestionColumn);
                }

                dgdAnswerSheetList.TableStyles.Add(ts);
            }
        }

        /// <summary>
        /// The view orders rows by rank and then student number, following the ranks set by
        /// SortScoreBookAndAbsentee.
        /// </summary>
        private void BindingToAnswerSheetList()
        {
            dtAnswerSheetList = CreateAnswerSheetListTable();

            //限定DataTable
            DataView dataView = new DataView(dtAnswerSheetList, "", "order, student_no", DataViewRowState.CurrentRows);

            SetAnswerSheetListTableStyle();

            dgdAnswerSheetList.DataSource = dataView;
        }
        #endregion

        #endregion
    }
}
