/*
 * Grades answer-sheet images, either from files or from frames captured by the web camera: a card
 * image is thresholded, calibrated and then recognised once, on a timer, in a continuous loop, or
 * over a batch of files. Every grading path ends in RecognitionAnswerSheet, which calls
 * ShowResultImage, gives the card's result map to myAnalyzer and stores the outcome through
 * UpdateDataSetFromAnalyzer, copying unreadable images aside through AddBadImage. The caption of
 * cmdBeginAndPause doubles as the run state: loops and timers continue only while it shows the
 * stop caption, and a second click sets it back. bleEnableAutoLoop and timStartAutoLoop are turned
 * off around dialogs and grading runs and turned back on afterwards. Camera frames always pass
 * through the fixed file Current.BMP in the save folder.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.IO;

namespace AnswerSheet
{
	public partial class frmMain : System.Windows.Forms.Form
	{


		/// <summary>
		/// Puts the grading controls into a locked state: calibration, threshold, window cutting,
		/// camera format, live test and voice are disabled, and the capture-mode radios and
		/// interval box are shown but disabled. The file picker is hidden, and the start button is
		/// moved to a fixed spot and disabled.
		/// </summary>
		private void ManualInputModeInit() 
		{
			cmdAdjustFormat.Enabled = false;
			ckbSetThreshold.Enabled = false;
			ckbCutWindow.Enabled = false;
			cmdCalibration.Enabled = false;

			ckbRealTimeTest.Enabled = false;
			ckbVoice.Enabled = false; 

			rbtClick.Visible = true;
			rbtTime.Visible = true;
			rbtAuto.Visible = true;


			rbtClick.Enabled = false;
			rbtTime.Enabled = false;
			rbtAuto.Enabled = false;


			nudInterval.Visible = true;
			label5.Visible = true;


			cmdSelectImage.Visible = false;
			cmdBeginAndPause.Enabled = false;
			cmdBeginAndPause.Location = new Point(18, 107);
			picMain.SendToBack();

			panWindow.Enabled = false;

			panBadImage.Enabled = false;

			txtInfo.Text = "";
		}

		private void cmdAdjustFormat_Click(object sender, System.EventArgs e)
		{
			// The auto loop is held off while the modal format dialog is open. Re-enabling the
			// one-shot timer restarts it on the next tick.
			this.bleEnableAutoLoop =false;
			this.myWebCamera.ShowQualityDialog();
			this.bleEnableAutoLoop = true;
			this.timStartAutoLoop.Enabled = true;
		}

		private void cmdSelectImage_Click(object sender, System.EventArgs e)
		{
			ofdImportFile.Title = "选择答题卡图像文件";
			ofdImportFile.InitialDirectory = txtSavePath.Text;
			ofdImportFile.Multiselect = true;
			ofdImportFile.Filter = "图像文件 (*.BMP;*.JPG;*.TIF)|*.BMP;*.JPG;*.TIF";
            // The list is cleared before the dialog opens, so a cancelled dialog leaves it empty
            // and the else branch shows the placeholder card and disables calibration and start.
            arySelectImageFiles.Clear();
			
			DialogResult drResult = ofdImportFile.ShowDialog();
			
			if(drResult == DialogResult.OK)
			{
				for (int i = 0; i < ofdImportFile.FileNames.Length; i++)
				{
					arySelectImageFiles.Add(ofdImportFile.FileNames[i]);
				}
			}
			
			
			if (arySelectImageFiles.Count > 0)
			{
				// Only the first selected file is previewed, and cmdCalibration_Click also
				// calibrates against this first file in file modes.
				strFullCurrentFileName = arySelectImageFiles[0].ToString();
				picMain.Image = Image.FromFile(strFullCurrentFileName);

				ShowResultImage(strFullCurrentFileName);

				
				cmdCalibration.Enabled = true;


				cmdBeginAndPause.Enabled = true;

				strInfo = new System.Text.StringBuilder();
				strInfo.Append("已选择了" + arySelectImageFiles.Count.ToString() + "个文件:\r\n\r\n");
				for (int i = 0; i < arySelectImageFiles.Count; i++)
				{
					strInfo.Append(Path.GetFileName(arySelectImageFiles[i].ToString()) + "\r\n");
				}

				txtInfo.Text = strInfo.ToString();
			}
			else
			{
				picMain.Image = Image.FromFile(Application.StartupPath + "/AnswerCard/无答题卡.JPG");
				cmdCalibration.Enabled = false;

				cmdBeginAndPause.Enabled = false;

				txtInfo.Text = "\r\n请选择答题卡图像文件！\r\n";
			}

			
		}


		private void ckbSetThreshold_CheckedChanged(object sender, System.EventArgs e)
		{
			nudThreshold.Enabled = ckbSetThreshold.Checked;
			// Maps the spin box range onto 0 to 255. With Minimum 0, Maximum 100 and Value 40 this
			// gives 0.4 × 255 = 102. It runs on both check and uncheck, so byCurrentThreshold
			// stays in step with the box.
			byCurrentThreshold = Convert.ToByte((nudThreshold.Value - nudThreshold.Minimum) / (nudThreshold.Maximum - nudThreshold.Minimum) * 255);
		}

		private void cmdCalibration_Click(object sender, System.EventArgs e)
		{
			bleEnableAutoLoop = false;

			string imagePathAndName = "";
			// Camera mode calibrates on a fresh frame. Other modes need arySelectImageFiles to be
			// non-empty, and cmdSelectImage_Click enables this button only when at least one file
			// was chosen.
			if (opmCurrentOperateMode == OperateMode.Camera)
			{
				CatchImageFromCamera();
				imagePathAndName = txtSavePath.Text + "/Current.BMP";
				
			}
			else
			{
				imagePathAndName = arySelectImageFiles[0].ToString();
			}

			// A separate ImageCard is built from the current offsets so the calibration dialog can
			// work on its own black-and-white map. If ShowResultImage fails, the user is asked to
			// fix the image setup first.
			if (ShowResultImage(imagePathAndName))
			{
				myImageCard = new ImageRecognition.ImageCard(imagePathAndName, myAnalyzer.RowCount, myAnalyzer.ColCount, intMaxOffsetTop, intMaxOffsetBottom, intMaxOffsetLeft, intMaxOffsetRight, aryRowOffset, aryColOffset, intBlackMarginWidth, intBeplasterPercent, myAnalyzer.BlankPointMap, new ArrayList());

				myImageCard.AnalyseBmpStream();
				myImageCard.ColorToGray();


				// Starts as the gray average, but both branches below overwrite it.
				int tempHighThreshold = myImageCard.GrayAverage;

				// 若人工设定阀值
				if (ckbSetThreshold.Checked)
				{
					byte byLow = myImageCard.GetIterativeThreshold(ref myImageCard.intGrayDistribution, myImageCard.GrayAverage);
					// Raises the high threshold by a share of the gap between average and low.
					// With byCurrentThreshold 100, GrayAverage 180 and byLow 120: 100 + 60 × 180 /
					// 255 = 100 + 42 = 142 (integer division). It is clamped because the sum can
					// leave the byte range that Convert.ToByte accepts.
					tempHighThreshold = byCurrentThreshold + (myImageCard.GrayAverage - byLow) * myImageCard.GrayAverage / 255;
					if (tempHighThreshold > 255)
					{
						tempHighThreshold = 255;
					}
					if (tempHighThreshold < 0)
					{
						tempHighThreshold = 0;
					}
					myImageCard.GrayToBlackWhite_ThreeValue(byCurrentThreshold, Convert.ToByte(tempHighThreshold));
				}
				else
				{
					// 用迭代法重新计算阀值
					byte byLow = myImageCard.GetIterativeThreshold(ref myImageCard.intGrayDistribution, myImageCard.GrayAverage);
					// Inverse of the mapping in ckbSetThreshold_CheckedChanged: byLow 102 with
					// range 0 to 100 shows 40. The box is disabled in this branch, so
					// nudThreshold_ValueChanged skips its redisplay.
					nudThreshold.Value = Convert.ToByte(((decimal)byLow) * (nudThreshold.Maximum - nudThreshold.Minimum) / 255 + nudThreshold.Minimum);

					// Same formula, based on the iterative low value. With byLow 120 and
					// GrayAverage 180 this gives 120 + 42 = 162.
					tempHighThreshold = byLow + (myImageCard.GrayAverage - byLow) * myImageCard.GrayAverage / 255;
					myImageCard.GrayToBlackWhite_ThreeValue(byLow, Convert.ToByte(tempHighThreshold));
				}

				// Margins are cleared before the map is handed to the dialog, so calibration works
				// on the card body only.
				myImageCard.ClearBlackMargin();

				byte[,] byMap = myImageCard.byMap;
				
				frmCalibration myFrmCalibration = new frmCalibration(myImageCard, ref byMap, intMaxOffsetTop, intMaxOffsetBottom, intMaxOffsetLeft, intMaxOffsetRight, aryRowOffset, aryColOffset, intBeplasterPercent);
				// Only a Yes result is taken. The new offsets are copied back, written to the INI
				// file by SetOffsetValue, and the preview is redrawn with them. Any other result
				// discards the dialog's values.
				if (myFrmCalibration.ShowDialog() == DialogResult.Yes)
				{
					this.intMaxOffsetTop = myFrmCalibration.intMaxOffsetTop;
					this.intMaxOffsetBottom = myFrmCalibration.intMaxOffsetBottom;
					this.intMaxOffsetLeft = myFrmCalibration.intMaxOffsetLeft;
					this.intMaxOffsetRight = myFrmCalibration.intMaxOffsetRight;

					this.aryRowOffset = myFrmCalibration.aryRowOffset;
					this.aryColOffset = myFrmCalibration.aryColOffset;

					this.intBeplasterPercent = myFrmCalibration.intBeplasterPercent;

					SetOffsetValue();

					ShowResultImage(imagePathAndName);
				}
			}
			else
			{
				MessageBox.Show("请调整好镜头位置、角度，设置视频格式与合适的阀值，确认显示“绿灯”标志后，再设置校正参数。", "注意", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}

			bleEnableAutoLoop = true;
		}




		private void ckbRealTimeTest_CheckedChanged(object sender, System.EventArgs e)
		{
			// Unchecking does nothing here; checking only starts the one-shot loop timer.
			if (ckbRealTimeTest.Checked) 
			{		
				this.timStartAutoLoop.Enabled = true;	
			}
			
		}


		private void timStartAutoLoop_Tick(object sender, System.EventArgs e)
		{
			// The timer disables itself first, so each enable causes exactly one
			// AutoLoopShowResultImage pass.
			this.timStartAutoLoop.Enabled = false;
			AutoLoopShowResultImage();
		}

		private void ckbVoice_CheckedChanged(object sender, System.EventArgs e)
		{
			rdbManVoice.Enabled = ckbVoice.Checked;
			rdbWomenVoice.Enabled = ckbVoice.Checked;
			
			
			// The first check only creates the voice object. Later toggles set Sex from the radio
			// buttons.
			if(myVoice == null)
			{
				myVoice = new clsVoice();
			}
			else 
			{
				if(rdbManVoice.Checked)
				{
					myVoice.Sex = EnumSex.Man;
				}
				else
				{
					myVoice.Sex = EnumSex.Women;
				}
			}
		}


		private void rdbManVoice_CheckedChanged(object sender, System.EventArgs e)
		{		

			// Any state other than the man radio being checked selects the women voice.
			if(rdbManVoice.Checked)
			{
				myVoice.Sex = EnumSex.Man;
			}
			else
			{
				myVoice.Sex = EnumSex.Women;
			}
		}


		private void rbtTime_CheckedChanged(object sender, System.EventArgs e)
		{
			nudInterval.Enabled = rbtTime.Checked;
		}


		private void ckbCutWindow_CheckedChanged(object sender, System.EventArgs e)
		{
			// The rectangle is computed once at once, then the handler is subscribed so later
			// resizes of the transparent window keep it current. Removing a newly created delegate
			// works because delegates compare equal by target and method.
			if (ckbCutWindow.Checked)
			{
				myFrmBecloud.Visible = true;

				becloud_SizeChanged(new object(), new System.EventArgs());

				myFrmBecloud.picTransparentWindow.SizeChanged += new EventHandler(becloud_SizeChanged);
			}
			else
			{
				myFrmBecloud.Visible = false;
				myFrmBecloud.picTransparentWindow.SizeChanged -= new EventHandler(becloud_SizeChanged);

				// Unchecking resets the cut area to the full 640 × 480 frame.
				cutWindowRectangle = new Rectangle(0, 0, 640, 480);

				lblWindowSize.Text = "640 x 480";
			}
		}


		private void becloud_SizeChanged(object sender, System.EventArgs e)
		{
			// Overlay coordinates are doubled to frame coordinates: a window at (10, 20) of size
			// 160 × 120 becomes (20, 40) of size 320 × 240. CatchImageFromCamera crops with the
			// same scaling.
			cutWindowRectangle = new Rectangle(myFrmBecloud.TransparentRectangle.Left * 2, myFrmBecloud.TransparentRectangle.Top * 2, myFrmBecloud.TransparentRectangle.Width * 2, myFrmBecloud.TransparentRectangle.Height * 2);

			lblWindowSize.Text = cutWindowRectangle.Width.ToString() + " x " + cutWindowRectangle.Height.ToString();
		}


		private void nudThreshold_ValueChanged(object sender, System.EventArgs e)
		{
			// Reacts only to user edits. Calibration writes the value while the box is disabled,
			// and that write must not trigger a redisplay.
			if (nudThreshold.Enabled)
			{
				byCurrentThreshold = Convert.ToByte((nudThreshold.Value - nudThreshold.Minimum) / (nudThreshold.Maximum - nudThreshold.Minimum) * 255);

				ShowResultImage();
			}
		}

		private void picResult_Click(object sender, System.EventArgs e)
		{
			// The width works as the zoom state: 480 means the small 480 × 360 view at x 524, and
			// anything else means the enlarged 640 × 480 view at x 364, brought to the front.
			if (picResult.Width == 480)
			{
				picResult.Location = new Point(364, -2);
				picResult.Size = new Size(640, 480);
				picResult.BringToFront();
				picResult.Cursor = new Cursor(Application.StartupPath + "/ZoomOut.cur");
				tipMain.SetToolTip(picResult, "单击鼠标，缩小图像。");
			}
			else
			{
				picResult.Location = new Point(524, -2);
				picResult.Size = new Size(480, 360);
				picResult.SendToBack();
				picResult.Cursor = new Cursor(Application.StartupPath + "/ZoomIn.cur");
				tipMain.SetToolTip(picResult, "单击鼠标，放大图像。");
			}
		}

		private void picResult_MouseLeave(object sender, System.EventArgs e)
		{
			// Leaving the picture always returns it to the small view.
			if (picResult.Width != 480)
			{
				picResult.Location = new Point(524, -2);
				picResult.Size = new Size(480, 360);
				picResult.SendToBack();
				picResult.Cursor = new Cursor(Application.StartupPath + "/ZoomIn.cur");
				tipMain.SetToolTip(picResult, "单击鼠标，放大图像。");
			}
		}

		private void picResult_MouseEnter(object sender, System.EventArgs e)
		{
			picResult.Cursor = new Cursor(Application.StartupPath + "/ZoomIn.cur");
			tipMain.SetToolTip(picResult, "单击鼠标，放大图像。");
		}



		/// <summary>
		/// Saves the calibration into the INI section named "&lt;card name&gt;:&lt;mode label&gt;".
		/// Any mode other than camera, digital camera or scanner returns without writing. Each key
		/// has its own try, so one failed write shows a message and the remaining keys are still
		/// attempted.
		/// </summary>
		private void SetOffsetValue()
		{
			string strOpt;
			if (opmCurrentOperateMode == OperateMode.Camera)
			{
				strOpt = "摄像头";
			}
			else if (opmCurrentOperateMode == OperateMode.DigitalCamera)
			{
				strOpt = "数码相机";
			}
			else if (opmCurrentOperateMode == OperateMode.Scanner)
			{
				strOpt = "扫描仪";
			}
			else
			{
				return;
			}
		
			try
			{
				myIniFile.WriteValue(this.cboAnswerCard.Text + ":" + strOpt, "MaxOffsetTop", intMaxOffsetTop.ToString());
			}
			catch
			{
				MessageBox.Show("将MaxOffsetTop的值写入配置文件AnswerSheet.INI中时出错！", "注意", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}

			try
			{
				myIniFile.WriteValue(this.cboAnswerCard.Text + ":" + strOpt, "MaxOffsetBottom", intMaxOffsetBottom.ToString());
			}
			catch
			{
				MessageBox.Show("将MaxOffsetBottom的值写入配置文件AnswerSheet.INI中时出错！", "注意", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}

			try
			{
				myIniFile.WriteValue(this.cboAnswerCard.Text + ":" + strOpt, "MaxOffsetLeft", intMaxOffsetLeft.ToString());
			}
			catch
			{
				MessageBox.Show("将MaxOffsetLeft的值写入配置文件AnswerSheet.INI中时出错！", "注意", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}

			try
			{
				myIniFile.WriteValue(this.cboAnswerCard.Text + ":" + strOpt, "MaxOffsetRight", intMaxOffsetRight.ToString());
			}
			catch
			{
				MessageBox.Show("将MaxOffsetRight的值写入配置文件AnswerSheet.INI中时出错！", "注意", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}


			try
			{
				// Joins the array with commas, e.g. {3, -1, 0} gives "3,-1,0". An empty array
				// throws at index 0, which lands in the catch and its message.
				System.Text.StringBuilder strRowOffset = new System.Text.StringBuilder(aryRowOffset[0].ToString());
				for (int i = 1; i < aryRowOffset.Length; i++)
				{
					strRowOffset.Append("," + aryRowOffset[i].ToString());
				}

				myIniFile.WriteValue(this.cboAnswerCard.Text + ":" + strOpt, "RowOffset", strRowOffset.ToString());

			}
			catch
			{
				MessageBox.Show("将RowOffset的值写入配置文件AnswerSheet.INI中时出错！", "注意", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}

			try
			{							
				System.Text.StringBuilder strColOffset = new System.Text.StringBuilder(aryColOffset[0].ToString());
				for (int i = 1; i < aryColOffset.Length; i++)
				{
					strColOffset.Append("," + aryColOffset[i].ToString());
				}
				myIniFile.WriteValue(this.cboAnswerCard.Text + ":" + strOpt, "ColOffset", strColOffset.ToString());

			}
			catch
			{
				MessageBox.Show("将ColOffset的值写入配置文件AnswerSheet.INI中时出错！", "注意", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}

			try
			{
				myIniFile.WriteValue(this.cboAnswerCard.Text + ":" + strOpt, "BlackMarginWidth", intBlackMarginWidth.ToString());
			}
			catch
			{
				MessageBox.Show("将BlackMarginWidth的值写入配置文件AnswerSheet.INI中时出错！", "注意", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}


			try
			{
				myIniFile.WriteValue(this.cboAnswerCard.Text + ":" + strOpt, "BeplasterPercent", intBeplasterPercent.ToString());
			}
			catch
			{
				MessageBox.Show("将BeplasterPercent的值写入配置文件AnswerSheet.INI中时出错！", "注意", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}

		}



		private void cmdBeginAndPause_Click(object sender, System.EventArgs e)
		{
			// In camera mode the radios choose the run style: single capture, timer-driven
			// capture, or a blocking loop.
			if (opmCurrentOperateMode == OperateMode.Camera)
			{
				if (rbtClick.Checked)
				{
					ClickOnce();
				}
				else if (rbtTime.Checked)
				{
					if (cmdBeginAndPause.Text == "开始阅卷")
					{
						this.bleEnableAutoLoop = false;
						cmdBeginAndPause.Text = "停止阅卷";

						txtInfo.Text = "\r\n正在阅卷......";

						// The first tick comes after 100 ms. timMain_Tick then sets the interval
						// from nudInterval for later ticks.
						timMain.Enabled = true;
						timMain.Interval = 100;
						cmdAdjustFormat.Enabled = false;
						cmdCalibration.Enabled = false;
					}
					else
					{
						// Stopping also ends the countdown timer and hides its bar, since
						// timMain_Tick leaves both running between cards.
						cmdBeginAndPause.Text = "开始阅卷";

						timWait.Enabled = false;
						pgbWait.Visible = false;
						timMain.Enabled = false;

						picMain.SendToBack();

						cmdAdjustFormat.Enabled = true;
						cmdCalibration.Enabled = true;

						txtInfo.Text = "\r\n阅卷结束！";

						this.bleEnableAutoLoop = true;

						this.timStartAutoLoop.Enabled = true;
					}			
				}
				else 
				{
					if (cmdBeginAndPause.Text == "开始阅卷")
					{
						this.bleEnableAutoLoop = false;

						bool ignoreAllStudentNo = false;
						// Without a student roster, bad images are ignored silently, results must
						// pass ResultComparator, and repeated numbers are appended without
						// prompts. With a roster, repeated and empty student numbers are ignored
						// instead.
						if (ds.Student.Count == 0)
						{
							ignoreAllStudentNo = true;
							MessageBox.Show("您没有录入考生名册，请注意以下两个问题：\r\n1、请及时移走答题卡，否则可能重复阅卷，产生多条阅卷结果记录。\r\n2、对于重复的准考证号或未填涂的准考证号，只保留最后一次的答题卡图像。", "注意：", MessageBoxButtons.OK, MessageBoxIcon.Information);

						}
						

						cmdBeginAndPause.Text = "停止阅卷";

						txtInfo.Text = "\r\n正在阅卷......";

						cmdAdjustFormat.Enabled = false;
						cmdCalibration.Enabled = false;
						
						bool bleSuccess = false;
						// The loop runs on the UI thread. Application.DoEvents lets a second click
						// change the caption, and that ends the loop. Each pass overwrites
						// Current.BMP.
						while (cmdBeginAndPause.Text == "停止阅卷")
						{
							CatchImageFromCamera();

							if (ignoreAllStudentNo)
							{
								bleSuccess = RecognitionAnswerSheet(txtSavePath.Text + "/Current.BMP", false, false, true, true, true, true);
							}
							else
							{
								bleSuccess = RecognitionAnswerSheet(txtSavePath.Text + "/Current.BMP", true, true, true, false, false, false);
							}
							
							if (bleSuccess) 
							{
								intSuccessCount++;
							}

							txtInfo.Text = "总共阅卷" + intSuccessCount.ToString().PadLeft(4, ' ') + " 张。";

							Application.DoEvents();
						}
					}
					else
					{
						cmdBeginAndPause.Text = "开始阅卷";

						picMain.SendToBack();

						cmdAdjustFormat.Enabled = true;
						cmdCalibration.Enabled = true;

						txtInfo.Text = "\r\n阅卷结束！";

						this.bleEnableAutoLoop = true;

						this.timStartAutoLoop.Enabled = true;
					}
				}
			}
			else if (opmCurrentOperateMode == OperateMode.DigitalCamera || opmCurrentOperateMode == OperateMode.Scanner) 
			{
				// The bar gets one step per file. BatchRecognitionAnswerSheets runs synchronously,
				// and a click during its DoEvents sets the start caption again, which the batch
				// loop checks.
				if (cmdBeginAndPause.Text == "开始阅卷")
				{
					cmdBeginAndPause.Text = "停止阅卷";

					pgbWait.Value = 0;
					pgbWait.Step = 1;
					pgbWait.Maximum = this.arySelectImageFiles.Count;
					pgbWait.Visible = true;

					BatchRecognitionAnswerSheets();					
				}
				else
				{
					cmdBeginAndPause.Text = "开始阅卷";					
				}			
			}
		}


		/// <summary>
		/// Clears ds.AnswerSheet before each capture, so only the latest sheet is held. Unlike the
		/// other runs, it also counts failures.
		/// </summary>
		private void ClickOnce()
		{
			CatchImageFromCamera();
			ds.AnswerSheet.Clear();

			bool bleSuccess = true;
			bleSuccess = RecognitionAnswerSheet(txtSavePath.Text + "/Current.BMP", false, false, false, false, false, false);

			if (bleSuccess) 
			{
				intSuccessCount++;
			}


			else
			{
				intUnSuccessCount++;
			}
			int intTotal = intSuccessCount + intUnSuccessCount;
			// With 7 successes and 2 failures this shows a total of 9, each number right-aligned
			// to width 4.
			txtInfo.Text = "总共处理：" + intTotal.ToString().PadLeft(4, ' ') + " 张\r\n正确识别：" + intSuccessCount.ToString().PadLeft(4, ' ') + " 张\r\n未能识别：" + intUnSuccessCount.ToString().PadLeft(4, ' ') + " 张";
		}

		/// <summary>
		/// Any old Current.BMP is deleted first, so the file on disk is always the frame written by
		/// this call.
		/// </summary>
		private Image CatchImageFromCamera()
		{
			if (System.IO.File.Exists(txtSavePath.Text + "/Current.BMP"))
			{
				System.IO.File.Delete(txtSavePath.Text + "/Current.BMP");
			}

			myWebCamera.CopyToClipBorad();
			Image myImage = myWebCamera.getCaptureImage();
			
			if (ckbCutWindow.Checked)
			{
				Rectangle rec = new Rectangle(myFrmBecloud.TransparentRectangle.Left * 2, myFrmBecloud.TransparentRectangle.Top * 2, myFrmBecloud.TransparentRectangle.Width * 2, myFrmBecloud.TransparentRectangle.Height * 2);
				
				// Crops the frame to the cut window in 24-bit RGB and saves only the crop. The
				// full frame is disposed and the crop is returned in its place.
				Bitmap bmpTemp = ((Bitmap)myImage).Clone(rec, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

				bmpTemp.Save(txtSavePath.Text + "/Current.BMP", System.Drawing.Imaging.ImageFormat.Bmp);

				myImage.Dispose();
				myImage = bmpTemp;				
			}
			else
			{
				myWebCamera.SaveToDIB(txtSavePath.Text + "/Current.BMP");
			}

			// AddBadImage copies from strFullCurrentFileName, so it must point at the frame just
			// saved.
			strFullCurrentFileName = txtSavePath.Text + "/Current.BMP";

			return myImage;
		}

		private void timBatch_Tick(object sender, System.EventArgs e)
		{
			// Handles one file per tick, indexed by intCurrentSelectImageIndex. The timer re-arms
			// itself only while files remain and the caption still shows the stop state.
			timBatch.Enabled = false;

			if (intCurrentSelectImageIndex < this.arySelectImageFiles.Count)
			{
				strFullCurrentFileName = arySelectImageFiles[intCurrentSelectImageIndex].ToString();
				picMain.Image = Image.FromFile(strFullCurrentFileName);

				bool bleSuccess = RecognitionAnswerSheet(this.arySelectImageFiles[intCurrentSelectImageIndex].ToString(), false, false, false, false, false, false);

				if (bleSuccess)
				{
					this.intSuccessCount++;
				}

				pgbWait.PerformStep();

				if (cmdBeginAndPause.Text == "开始阅卷")
				{
					pgbWait.Visible = false;

					// The current file is already processed, so the count reported is the index
					// plus one.
					int page = this.intCurrentSelectImageIndex + 1;

					txtInfo.Text = "共选择了" + this.arySelectImageFiles.Count.ToString() + "个文件\r\n\r\n已处理了" + page.ToString() + "个文件\r\n阅卷被中止！";

					this.Cursor = Cursors.Default;
					return;
				}
				else
				{
					intCurrentSelectImageIndex++;

					int page = intCurrentSelectImageIndex + 1;

					if (intCurrentSelectImageIndex < this.arySelectImageFiles.Count)
					{
						txtInfo.Text = "共选择了" + this.arySelectImageFiles.Count.ToString() + "个文件\r\n\r\n正在处理第" + page.ToString() + "个文件：\r\n" + Path.GetFileName(arySelectImageFiles[intCurrentSelectImageIndex].ToString()) + "\r\n";
					}					

					timBatch.Enabled = true;
				}
			}
			else
			{
				pgbWait.Visible = false;
				txtInfo.Text = "共选择了" + this.arySelectImageFiles.Count.ToString() + "个文件\r\n\r\n已全部处理完毕，阅卷结束！";

				cmdBeginAndPause.Text = "开始阅卷";

				this.Cursor = Cursors.Default;
			}
		}

		// 阅卷方式为批阅
		private void BatchRecognitionAnswerSheets() 
		{
			// Stays 0 when the list is empty, which then matches the count and gives the finished
			// message.
			int intProcessedCount = 0;
			for (int i = 0; i < this.arySelectImageFiles.Count; i++)
			{
				// A click during DoEvents changes the button text, and this check stops the batch.
				// intProcessedCount then holds the number of files processed and decides which message is
				// shown below.
				if (cmdBeginAndPause.Text != "停止阅卷")
				{
					break;
				}
				else
				{
					// Shown as a 1-based position: i = 0 reports file 1.
					intProcessedCount = i + 1;
					txtInfo.Text = "共选择了" + this.arySelectImageFiles.Count.ToString() + "个文件\r\n\r\n正在处理第" + intProcessedCount.ToString() + "个文件：\r\n" + Path.GetFileName(this.arySelectImageFiles[i].ToString()) + "\r\n";
					strFullCurrentFileName = arySelectImageFiles[i].ToString();
					// The previous file's picture is released with its file.
					if (picMain.Image != null) picMain.Image.Dispose();
					picMain.Image = Image.FromFile(strFullCurrentFileName);

					bool bleSuccess = RecognitionAnswerSheet(this.arySelectImageFiles[i].ToString(), false, false, false, false, false, false);

					if (bleSuccess)
					{
						this.intSuccessCount++;
					}

					pgbWait.PerformStep();
					Application.DoEvents();
				}
			}

			// Equal only when the loop reached the last file without a stop click.
			if (intProcessedCount == this.arySelectImageFiles.Count)
			{
				txtInfo.Text = "共选择了" + this.arySelectImageFiles.Count.ToString() + "个文件\r\n\r\n已全部处理完毕，阅卷结束！";
			}
			else
			{
				txtInfo.Text = "共选择了" + this.arySelectImageFiles.Count.ToString() + "个文件\r\n\r\n已处理了" + intProcessedCount.ToString() + "个文件\r\n阅卷被中止！";
			}

			pgbWait.Visible = false;			
			cmdBeginAndPause.Text = "开始阅卷";		
		}

		private void timMain_Tick(object sender, System.EventArgs e)
		{
			// Every timer and the start button are held off during capture and recognition, so no
			// tick or click can start another pass in the middle of one.
			timWait.Enabled = false;
			pgbWait.Visible = false;
			timMain.Enabled = false;
			cmdBeginAndPause.Enabled = false;

			CatchImageFromCamera();
			ds.AnswerSheet.Clear();

			bool bleSuccess = RecognitionAnswerSheet(txtSavePath.Text + "/Current.BMP", false, false, false, false, false, false);

			if (bleSuccess)
			{
				intSuccessCount++;
			}

			txtInfo.Text = "\r\n正在阅卷......\r\n\r\n" + nudInterval.Value.ToString() + "秒钟后进行下一张，请换答题卡。";

			// The countdown bar runs from 0 to 100 in steps of 10 while the next card is being
			// placed.
			timWait.Enabled = true;
			pgbWait.Value = 0;
			pgbWait.Step = 10;
			pgbWait.Maximum = 100;
			pgbWait.Visible = true;
			cmdBeginAndPause.Enabled = true;
			timMain.Enabled = true;
			// A setting of 5 seconds gives 5000 ms until the next capture.
			timMain.Interval = Convert.ToInt32(nudInterval.Value) * 1000;
		}



		/// <summary>
		/// Returns true only when ShowResultImage succeeds and UpdateDataSetFromAnalyzer stores the
		/// result. When p_MustCompare is set, ResultComparator.CompareResult must also pass.
		/// p_IgnoreBadImage suppresses both the message and the bad-image record, for failed images
		/// and for exceptions alike.
		/// </summary>
		private bool RecognitionAnswerSheet(string p_File, bool p_IgnoreIterantStudentNo, bool p_IgnoreNullStudentNo, bool p_IgnoreBadImage, bool p_MustCompare, bool p_AutoAppendIterantStudentNo, bool p_NoTipNullStudentNo)
		{
			bool result = false;

			try
			{
				strFullCurrentFileName = p_File;

				if (ShowResultImage(p_File))
				{
					// The result map is read from myImageCard once ShowResultImage has returned
					// true.
					byResult = myImageCard.byResult;

					myAnalyzer.Analyze(myImageCard.byResult);

					if (p_MustCompare)
					{
						// && short-circuits, so a failed comparison stores nothing.
						if (ResultComparator.CompareResult(myAnalyzer.GetResultID())
						    &&
						    UpdateDataSetFromAnalyzer(ref myAnalyzer, p_IgnoreIterantStudentNo, p_IgnoreNullStudentNo, p_IgnoreBadImage, p_AutoAppendIterantStudentNo, p_NoTipNullStudentNo))
						{
							result = true;
						}
					}
					else
					{
						if (UpdateDataSetFromAnalyzer(ref myAnalyzer, p_IgnoreIterantStudentNo, p_IgnoreNullStudentNo, p_IgnoreBadImage, p_AutoAppendIterantStudentNo, p_NoTipNullStudentNo))
						{
							result = true;
						}
					}
				}
				else
				{
					if (!p_IgnoreBadImage)
					{
						MessageBox.Show(strImageErrorInfo, "注意", MessageBoxButtons.OK, MessageBoxIcon.Stop);
						AddBadImage(strImageErrorInfo);
					}
				}
			}
			catch (Exception ex)
			{
				if (!p_IgnoreBadImage)
				{
					MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Stop);
					AddBadImage(ex.Message);
				}
				return false;
			}

			return result;
		}




		private void AddBadImage(string p_Reason)
		{
			// Copies the failing image to Temp<n>.BMP in the save folder, overwriting any file
			// with that name. If GetBadImageNumber returns 3, the copy is "<save path>/Temp3.BMP"
			// and the row stores "Temp3.BMP".
			string strFileName;
			string strPath;
			int intFileNum;

			strPath = txtSavePath.Text;
			strFileName = "/Temp";
			intFileNum = GetBadImageNumber();

			strFileName = strPath + strFileName + intFileNum.ToString() + ".BMP";
			if (Path.GetExtension(strFullCurrentFileName).ToUpper() == ".BMP")
			{
				System.IO.File.Copy(strFullCurrentFileName, strFileName, true);
			}
			else
			{
				// Non-BMP sources are not copied directly. The Temp.BMP in the source file's
				// folder is copied instead.
				System.IO.File.Copy(Path.GetDirectoryName(strFullCurrentFileName) + "/Temp.BMP", strFileName, true);
			}

			FileInfo fileinfo = new FileInfo(strFileName);
			strFileName = fileinfo.Name;
			
			// A fixed prefix and the line breaks are removed so the reason fits on one table row.
			p_Reason = p_Reason.Replace("不能识别答题卡！\r\n原因：", "");
			p_Reason = p_Reason.Replace("\r\n", "");
			this.dtBadImage.Rows.Add(new string[] { strFileName, p_Reason });
			
			ChangeBadImageButtonState();
		}

		private void timWait_Tick (object sender, System.EventArgs e)
		{
			pgbWait.PerformStep();
			// Starting from 0 with step 10 and maximum 100, the ninth tick reaches 90 and the text
			// goes back to the plain progress message.
			if (pgbWait.Value >= pgbWait.Maximum - pgbWait.Step)
			{
				txtInfo.Text = "\r\n正在阅卷......";
			}
		}
	}
}
