/*
 * Turns a recognised answer card into one ScoreBook record with a scored AnswerSheet detail row
 * per question, and runs the grids for scored records and for images set aside as bad.
 * UpdateDataSetFromAnalyzer reads the student number from the analyzer and handles a duplicate by
 * skipping it, prompting or overwriting it. It then scores each question against the Key table,
 * writes the record through myDataAccess and copies the card image to the save path as
 * {student_no}.BMP; the overwrite and delete paths rebuild that same file name. Overwritten images
 * are kept as Temp{n}.BMP and listed in dtBadImage, where they can be opened, deleted or sent back
 * through recognition. ShowResultImage runs the ImageCard stages in a fixed order, stops at the
 * first one that fails and reports the result through the round pass lamp. The ds tables, the
 * save-path text box and the auto-loop flag are shared by all these handlers.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.OleDb;
using System.IO;
using System.Data;
using ImageRecognition;
using System.Diagnostics;

namespace AnswerSheet
{
	#region 主界面类

	public partial class frmMain : System.Windows.Forms.Form
    {
        #region 有助于代码理解的函数

        /// <summary>
        /// 如果是重号则提示用户，具体如何处理出现的重号由调用者决定
        /// </summary>
        /// <param name="p_Analyzer">答题卡分析器实例</param>
        /// <param name="p_IgnoreIterantStudentNo">如果遇到重号，是否忽略详细提示？</param>
        /// <param name="p_IgnoreNullStudentNo">如果遇到空号，是否忽略详细提示？</param>
        /// <param name="p_IgnoreBadImage">是否把该操作更新为有问题图像</param>
        /// <param name="p_AutoAppendIterantStudentNo">如果遇到重号，是否自动添加？</param>
        /// <param name="p_NoTipNullStudentNo">如果遇到空号，是否不用提示？</param>
        /// <returns>是否成功更新外部缓冲数据集：成功返回True，失败返回False</returns>
        private bool UpdateDataSetFromAnalyzer(ref clsAnswerCardAnalyzer p_Analyzer, bool p_IgnoreIterantStudentNo, bool p_IgnoreNullStudentNo, bool p_IgnoreBadImage, bool p_AutoAppendIterantStudentNo,bool p_NoTipNullStudentNo)
        {
            // Stays false on every early return, so callers get true only after the record has
            // been written and the image copied.
            bool bleResult = false;
            clsAnswerCardAnalyzer myAnalyzer = p_Analyzer;
            string strStudent_No = "";
            // If several combination items are named Student_No, the last one wins; if there is
            // none, the number stays empty and an empty student_no is looked up and stored.
            IEnumerator myEnumerator = myAnalyzer.CombinationItems.GetEnumerator();
            while (myEnumerator.MoveNext())
            {
                CombinationAnserCardItem myCombinationAnserCardItem = (CombinationAnserCardItem)myEnumerator.Current;
                if (myCombinationAnserCardItem.Name == "Student_No")
                {
                    strStudent_No = myCombinationAnserCardItem.GetValue();

                }
            }            

            //重号检查
            DataRow[] drRepeatStudent = ds.ScoreBook.Select("student_no = '"+strStudent_No+"'");

            // Duplicates are looked for only among the rows already loaded into ds.ScoreBook, by
            // matching the student_no text.
            if (drRepeatStudent.Length>0)//找到重复记录
            {
                // Silent skip: nothing is changed, prompted or logged, and the method returns
                // false.
                if (p_IgnoreIterantStudentNo)
                {
                    return bleResult;
                }
                else
                {
                    // With auto-append on, the prompt and the removal are both skipped, so a
                    // second row with the same student_no is added beside the existing ones.
                    if (!p_AutoAppendIterantStudentNo)
                    {
                        if (ckbVoice.Checked)
                        {
                            myVoice.Speak("重号");
                        }
                        // Only the first matching row is shown in the prompt, but on Yes every
                        // matching row is removed.
                        DialogResult result = MessageBox.Show("数据库中已有同一准考证号的记录(详细信息如下)，是否覆盖？\r\n\r\n准考证号：" + strStudent_No + "\r\n姓　　名：" + drRepeatStudent[0]["student_name"].ToString() + "\r\n考卷类型：" + drRepeatStudent[0]["answersheet_type"].ToString() + "\r\n得　　分：" + drRepeatStudent[0]["score"].ToString(), "注意：",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (result == DialogResult.Yes)
                        {
                            //删除以前的记录以及结果图片文件...原始图像文件保留，放到错误记录下
                            for (int i = 0; i < drRepeatStudent.Length; i++)
                            {
                                // Database rows are removed first; a reported failure returns
                                // before the in-memory rows, AnswerSheet or the saved image are
                                // touched.
                                if (!myDataAccess.DeleteScoreBookAndAnswerSheet((int)drRepeatStudent[i]["answersheet_id"]))
                                {
                                    MessageBox.Show("删除原有记录时发生错误！原记录未被覆盖。");
                                    return bleResult;
                                }
                            }//for重复记录的外重复循环
                            for (int i = drRepeatStudent.Length - 1; i >= 0; i--)
                            {
                                if ((ds.AnswerSheet.Count > 0))
                                {
                                    if ((ds.AnswerSheet.Rows[0]["answersheet_id"] == drRepeatStudent[i]["answersheet_id"]))
                                    {
                                        ds.AnswerSheet.Clear();
                                        ds.AnswerSheet.AcceptChanges();
                                    }//if
                                }//if
                                // Saved images are named {student_no}.BMP in the save path, the
                                // same name this method writes at its end.
                                string strOldRecordFile = txtSavePath.Text+@"/"+drRepeatStudent[i]["student_no"]+".BMP";
                                // Each pass advances the bad-image counter, even when no old file
                                // exists and the name goes unused; a counter at 3 gives Temp4.BMP.
                                string strNewRecordFile = txtSavePath.Text+@"/Temp"+GetBadImageNumber()+".BMP";
                                if (System.IO.File.Exists(strOldRecordFile))
                                {
                                    // Unless suppressed, the old image is kept as a Temp copy and
                                    // listed with a reason naming the replaced file; the old file
                                    // is deleted either way.
                                    if (!p_IgnoreBadImage)
                                    {
                                        System.IO.File.Copy(strOldRecordFile, strNewRecordFile, true);
                                        string strReason = "阅卷结果被" + drRepeatStudent[i]["student_no"] + ".BMP覆盖";
                                        // Only the bare file name is stored; the handlers below
                                        // rebuild the full path from txtSavePath.
                                        strNewRecordFile = new FileInfo(strNewRecordFile).Name;
                                        dtBadImage.Rows.Add(new object[]{
                                    strNewRecordFile,strReason});
                                        ChangeBadImageButtonState();
                                    }// if (p_IgnoreBadImage)
                                    System.IO.File.Delete(strOldRecordFile);
                                }  // if (System.IO.File.Exists(strOldRecordFile))

                                //删除内存中的老记录
                                drRepeatStudent[i].Delete();

                            } // for重复记录的外重复循环

                            //接受删除操作
                            ds.ScoreBook.AcceptChanges();
                        }
                        else
                        {
                            // Declining the overwrite logs the current image as a bad image,
                            // unless suppressed, and adds no record.
                            if (!p_IgnoreBadImage)
                            {
                                AddBadImage("与" + strStudent_No + ".BMP的准考证号重复");
                            }
                            return bleResult;
                        }
                    }//如果重复则提示                   
                }//如果忽略重复
                
            }//如果有重号则替换之


            //清空临时数据存储表
            ds.AnswerSheet.Clear();
            // Emptied here so the table holds only the detail rows built below for the new record.
            ds.AnswerSheet.AcceptChanges();


            //将答题卡分析器中的数据导入到外部数据集中
            float fltTotalScore = 0;
            // Starts as an A sheet; the IsAB item met in the loop below may change the type.
            AnswerSheetDataSet.ScoreBookRow ScoreBookRecord = ds.ScoreBook.NewScoreBookRow();
            ScoreBookRecord.exam_id = intCurrentExamID;
            ScoreBookRecord.student_no = strStudent_No;
            ScoreBookRecord.answersheet_type = "A";//默认为A卷

            // Name and bonus score come from the Student table when the number is known there.
            AnswerSheetDataSet.StudentRow MyStudentRow = ds.Student.FindBystudent_no(strStudent_No);
            if (MyStudentRow != null)
            {
                ScoreBookRecord.student_name = MyStudentRow.student_name;
                ScoreBookRecord.append_score = MyStudentRow.append_score;
            }
            else
            {
                // An unknown number with this flag set returns before any row is added, though
                // AnswerSheet has already been emptied.
                if (p_IgnoreNullStudentNo)//临时加空号不处理
                {
                    return bleResult;
                }
                // Otherwise the record is kept with a blank name and zero bonus, so total_score
                // ends up equal to score.
                ScoreBookRecord.student_name = "";
                ScoreBookRecord.append_score = 0;

                if (!p_NoTipNullStudentNo && ckbVoice.Checked)
                {
                    myVoice.Speak("空号");
                }
            }
                
            ds.ScoreBook.AddScoreBookRow(ScoreBookRecord);
            // The new record was appended last, so the grid cursor moves to the last row index.
            dgdScoreBook.CurrentRowIndex = ds.ScoreBook.Rows.Count-1;
            //将分析器中的单选部分导入到数据集中
            myEnumerator = myAnalyzer.SingleItems.GetEnumerator();
            AnswerSheetDataSet.AnswerSheetRow NewAnswerSheetRow;
            while (myEnumerator.MoveNext())
            {
                SingleAnserCardItem  mySingleAnserCardItem = (SingleAnserCardItem) myEnumerator.Current;
                // Only top-level items are read; items that have a Parent are skipped.
                if (mySingleAnserCardItem.Parent == null)
                {
                    if (mySingleAnserCardItem.Name == "IsAB")
                    {
                        // When bleIsAB is off, the type is forced to A whatever was marked on the
                        // card.
                        if (bleIsAB)
                        {
                            // Keys are matched with the type set so far, so questions met before
                            // IsAB in SingleItems are scored as A.
                            ScoreBookRecord.answersheet_type = mySingleAnserCardItem.Value;
                        }
                        else
                        {
                            ScoreBookRecord.answersheet_type = "A";
                        }
                    }
                    else if (mySingleAnserCardItem.Name.StartsWith("Question"))
                    {

                        NewAnswerSheetRow = ds.AnswerSheet.NewAnswerSheetRow();
                        // This is read after the record was added to ScoreBook, so the detail rows
                        // carry the id the table holds for it at that point.
                        NewAnswerSheetRow.answersheet_id = ScoreBookRecord.answersheet_id;
                        // Strips the eight-character Question prefix: Question12 gives 12.
                        NewAnswerSheetRow.question_no = Convert.ToInt16(mySingleAnserCardItem.Name.Remove(0,8));
                        NewAnswerSheetRow.key = mySingleAnserCardItem.Value;
                        // For example, type B and question 12 select key rows where
                        // answersheet_type is 'B' and question_no is 12.
                        DataRow[] drAnswer = ds.Key.Select("answersheet_type = '"+ScoreBookRecord.answersheet_type+"' AND question_no ="+NewAnswerSheetRow.question_no);
                        // Only a single matching key is scored; no key or several keys give
                        // isright false and zero points.
                        if (drAnswer.Length == 1)
                        {
                            AnswerSheetDataSet.KeyRow ReferRow = (AnswerSheetDataSet.KeyRow)drAnswer[0];
                            // Both question types give the full question_score only when the
                            // marked answer string equals question_key exactly; there is no
                            // partial credit.
                            if (ReferRow.question_type == 0)//如果是单选题
                            {
                                if (NewAnswerSheetRow.key == ReferRow.question_key)
                                {
                                    NewAnswerSheetRow.isright = true;
                                    NewAnswerSheetRow.score = ReferRow.question_score;
                                }
                                else
                                {
                                    NewAnswerSheetRow.isright = false;
                                    NewAnswerSheetRow.score = 0;
                                }
                            }
                            else//多选题
                            {
                                if (NewAnswerSheetRow.key == ReferRow.question_key)
                                {
                                    NewAnswerSheetRow.isright = true;
                                    NewAnswerSheetRow.score = ReferRow.question_score;
                                }
                                else
                                {
                                    NewAnswerSheetRow.isright = false;
                                    NewAnswerSheetRow.score = 0;
                                }
                            } //if (ReferRow.question_type == 0)

                        }
                        else
                        {
                            NewAnswerSheetRow.isright = false;
                            NewAnswerSheetRow.score = 0;
                        }
                        ds.AnswerSheet.AddAnswerSheetRow(NewAnswerSheetRow);
                        // Adds up the raw points; questions worth 2, 0 and 2 give 4.
                        fltTotalScore = fltTotalScore+NewAnswerSheetRow.score;
                    }//if Question..
                }//if (mySingleAnserCardItem.Parent == null) 

            }//myAnalyzer.SingleItems被完全导入到ds中

            ScoreBookRecord.score = fltTotalScore;
            // The bonus is added on top: score 4 with append_score 1.5 gives total_score 5.5.
            ScoreBookRecord.total_score = fltTotalScore + ScoreBookRecord.append_score;
            //记分表中的记录以及它所属的每一条详细记录都被完全导入到内存中数据集中后，将该记录插入到数据库中相应的表中
            myDataAccess.InsertToScoreBookAndAnswerSheet();
           

            //判卷完成，开始高速播报
            if (ckbVoice.Checked)
            {
                myVoice.Speak(fltTotalScore);
            }

            // Enables the lookup, detail and delete buttons now that ScoreBook has at least one
            // row.
            ChangeScoreBookButtonState();
            //复制当前图像到设置的保存目录下，并以该题卡判读出的Student_No为名
            if (Path.GetExtension(strFullCurrentFileName).ToUpper()==".BMP")
            {
                // Overwrites any image saved earlier under the same student number.
                File.Copy(strFullCurrentFileName, txtSavePath.Text + @"/" + strStudent_No + ".BMP", true);
            }
            else
            {
                // Non-BMP sources are not copied themselves; the Temp.BMP in the source file's
                // folder is copied instead, so scans/card.jpg uses scans/Temp.BMP.
                File.Copy(Path.GetDirectoryName(strFullCurrentFileName) + @"/Temp.BMP", txtSavePath.Text + @"/" + strStudent_No + ".BMP", true);
            }
            
            bleResult = true;
            return bleResult;
		
        }

        private void BindingToScoreBook()
        {
            // The styles are set up before the view is attached, so the grid binds with the
            // ScoreBook and AnswerSheet column layouts in place.
            SetScoreBookTableStyle();
            DataView dvView = ds.ScoreBook.DefaultView;
            // Rebinding makes Mono's DataGrid rebuild its rows after SecondStepBegin refills the table.
            dgdScoreBook.DataSource = null;
            dgdScoreBook.DataSource = dvView;
            ChangeScoreBookButtonState();
 
        }

        /// <summary>
        /// 设置记分表的的DataTableStyle，并把它加到dgdScoreBook.TableStyles.Add中
        /// </summary>
        private void SetScoreBookTableStyle()
        {
            // Styles are built only once; later calls leave the existing styles as they are.
            if (dgdScoreBook.TableStyles.Count==0)
            {

                DataGridTableStyle myDataGridTableStyle = new DataGridTableStyle();
                // The MappingName must equal the DataTable name for the grid to apply this style.
                myDataGridTableStyle.MappingName = "ScoreBook";
                myDataGridTableStyle.AllowSorting = false;
                dgdScoreBook.BackgroundColor = Color.LightGray;


                DataGridColumnStyle dgcsStudent_No = new DataGridTextBoxColumn();
                dgcsStudent_No.MappingName = "student_no";
                dgcsStudent_No.HeaderText = "准考证号";
                dgcsStudent_No.Width = 65;
                myDataGridTableStyle.GridColumnStyles.Add(dgcsStudent_No);

                DataGridColumnStyle dgcsStudent_Name = new DataGridTextBoxColumn();
                dgcsStudent_Name.MappingName = "student_name";
                dgcsStudent_Name.HeaderText = "姓名";
                dgcsStudent_Name.Width = 55;
                myDataGridTableStyle.GridColumnStyles.Add(dgcsStudent_Name);

                DataGridColumnStyle dgcsType = new DataGridTextBoxColumn();
                dgcsType.MappingName = "answersheet_type";
                dgcsType.HeaderText = "考卷";
                dgcsType.Width = 30;
                dgcsType.Alignment = HorizontalAlignment.Center;
                myDataGridTableStyle.GridColumnStyles.Add(dgcsType);

                DataGridColumnStyle dgcsScore = new DataGridTextBoxColumn();
                dgcsScore.MappingName = "score";
                dgcsScore.HeaderText = "得分";
                dgcsScore.Width = 40;
                dgcsScore.Alignment = HorizontalAlignment.Right;
                myDataGridTableStyle.GridColumnStyles.Add(dgcsScore);

                DataGridColumnStyle dgcsAppendScore = new DataGridTextBoxColumn();
                dgcsAppendScore.MappingName = "append_score";
                dgcsAppendScore.HeaderText = "附加分";
                dgcsAppendScore.Width = 48;
                dgcsAppendScore.Alignment = HorizontalAlignment.Right;
                myDataGridTableStyle.GridColumnStyles.Add(dgcsAppendScore);

                DataGridColumnStyle dgcsTotalScore = new DataGridTextBoxColumn();
                dgcsTotalScore.MappingName = "total_score";
                dgcsTotalScore.HeaderText = "总分";
                dgcsTotalScore.Width = 50;
                dgcsTotalScore.Alignment = HorizontalAlignment.Right;
                myDataGridTableStyle.GridColumnStyles.Add(dgcsTotalScore);

                dgdScoreBook.TableStyles.Add(myDataGridTableStyle);


                // A second style covers the AnswerSheet table, with every column read-only.
                DataGridTableStyle myDetailStyle = new DataGridTableStyle();
                myDetailStyle.MappingName = "AnswerSheet";
                myDetailStyle.AllowSorting = false;
                myDetailStyle.RowHeaderWidth = 30;

                DataGridColumnStyle dgcsQuestion_No = new DataGridTextBoxColumn();
                dgcsQuestion_No.MappingName = "question_no";
                dgcsQuestion_No.HeaderText = "题号";
                dgcsQuestion_No.Width = 60;
                dgcsQuestion_No.Alignment = HorizontalAlignment.Right;
                dgcsQuestion_No.ReadOnly = true;
                myDetailStyle.GridColumnStyles.Add(dgcsQuestion_No);

                DataGridColumnStyle dgcsKey = new DataGridTextBoxColumn();
                dgcsKey.MappingName = "key";
                dgcsKey.HeaderText = "答案";
                dgcsKey.Width = 60;
                dgcsKey.Alignment = HorizontalAlignment.Center;
                dgcsKey.ReadOnly = true;
                myDetailStyle.GridColumnStyles.Add(dgcsKey);

                DataGridColumnStyle dgcsIsRight = new DataGridBoolColumn();
                dgcsIsRight.MappingName = "isright";
                dgcsIsRight.HeaderText = "是否正确";
                dgcsIsRight.Width = 60;
                dgcsIsRight.Alignment = HorizontalAlignment.Center;
                dgcsIsRight.ReadOnly = true;
                myDetailStyle.GridColumnStyles.Add(dgcsIsRight);


                // The ScoreBook score style has already been added, so the variable is reused for
                // a new column object.
                dgcsScore = new DataGridTextBoxColumn();
                dgcsScore.MappingName = "score";
                dgcsScore.HeaderText = "得分";
                dgcsScore.Width = 90;
                dgcsScore.Alignment = HorizontalAlignment.Right;
                dgcsScore.ReadOnly = true;
                myDetailStyle.GridColumnStyles.Add(dgcsScore);

                //添加这4个风格
                dgdScoreBook.TableStyles.Add(myDetailStyle);
            }
        }

        /// <summary>
        /// 创建坏图像的DataTable对象
        /// </summary>
        private static DataTable CreateBadImageTable()
        {
            // The table name BadImage is the name SetBadImageTableStyle maps its style to.
            DataTable dtReturn = new DataTable("BadImage");
            dtReturn.Columns.Add("filename",System.Type.GetType("System.String"));
            dtReturn.Columns.Add("reason",System.Type.GetType("System.String"));
            return dtReturn;
        }

        private void BindingToBadImage()
        {
            SetBadImageTableStyle();
            // Users cannot edit the list in the grid; rows are added and removed in code.
            dgdBadImage.ReadOnly = true;
            dgdBadImage.DataSource = dtBadImage;

            ChangeBadImageButtonState();
        }
        
        /// <summary>
        /// 设置坏图像表格样式对象的属性，并把它添加到dgdBadImage.TableStyles中
        /// </summary>
        private void SetBadImageTableStyle()
        {
            if (dgdBadImage.TableStyles.Count==0)
            {
                DataGridTableStyle myDataGridTableStyle = new DataGridTableStyle();
                myDataGridTableStyle.MappingName = "BadImage";
                myDataGridTableStyle.AllowSorting = false;
                myDataGridTableStyle.RowHeaderWidth = 10;
                dgdBadImage.BackgroundColor = Color.LightGray;


                DataGridColumnStyle dgcsFileName = new DataGridTextBoxColumn();
                dgcsFileName.MappingName = "filename";
                dgcsFileName.HeaderText = "文件名";
                dgcsFileName.Width = 80;
                dgcsFileName.Alignment = HorizontalAlignment.Left;
                myDataGridTableStyle.GridColumnStyles.Add(dgcsFileName);

                DataGridColumnStyle dgcsReason = new DataGridTextBoxColumn();
                dgcsReason.MappingName = "reason";
                dgcsReason.HeaderText = "原因";
                dgcsReason.Width = 190;
                dgcsReason.Alignment = HorizontalAlignment.Left;
                myDataGridTableStyle.GridColumnStyles.Add(dgcsReason);
            
                dgdBadImage.TableStyles.Add(myDataGridTableStyle);
            }
        }

        private void cmdDeleteImage_Click(object sender, System.EventArgs e)
        {
            ArrayList arlTemp = new ArrayList();
            int intI = 0;
            // Indexes are gathered from last to first, so removing each one later does not shift
            // the indexes still waiting.
            for (intI = this.BindingContext[dtBadImage].Count - 1; intI >= 0; intI--)
            {
                if (dgdBadImage.IsSelected(intI))
                {
                    arlTemp.Add(intI);
                }
            }//把选中行的行号保存到临时变量中

            if (arlTemp.Count == 0)
            {
                MessageBox.Show("请先选定需要删除的行。", "注意：", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            IEnumerator myEnumerator = arlTemp.GetEnumerator();
            while (myEnumerator.MoveNext())
            {
                // The grid index is used directly on dtBadImage.Rows, which lines up while the
                // grid shows the table in its own row order.
                string strTempFileName = this.txtSavePath.Text + @"/" + dtBadImage.Rows[(int)myEnumerator.Current]["filename"].ToString();
                File.Delete(strTempFileName);
                // Removing through the binding manager takes the row out of the list the grid
                // shows.
                this.BindingContext[dtBadImage].RemoveAt((int)myEnumerator.Current);

            }
            // Rebinds the grid and disables the image buttons once the list is empty.
            ChangeBadImageButtonState();
        }
		
		/// <summary>
		/// 根据dtBadImage中的记录数目更改按钮状态
		/// </summary>
		private void ChangeBadImageButtonState()
		{
			// Rebinding shows the rows: Mono's DataGrid misses the first row added to an empty list.
			dgdBadImage.DataSource = null;
			dgdBadImage.DataSource = dtBadImage;
			if (dtBadImage.Rows.Count>0)
			{
				cmdDeleteImage.Enabled = true;
				cmdModifyImage.Enabled = true;
				cmdReRecognition.Enabled = true;
			}
			else
			{
				cmdDeleteImage.Enabled = false;
				cmdModifyImage.Enabled = false;
				cmdReRecognition.Enabled = false;
			}//判断记录条数
		}

        private void cmdModifyImage_Click(object sender, System.EventArgs e)
        {
            int intSelectID=-1;//—1表示该行未被选定  
            int intI = 0;
            
            // Only the selected row with the highest index is opened.
            for (intI = this.BindingContext[dtBadImage].Count-1; intI >= 0; intI--)
            {
                if (dgdBadImage.IsSelected(intI))
                {
                    intSelectID=intI;
                    string strTempFileName = this.txtSavePath.Text + @"/" + dtBadImage.Rows[intI]["filename"].ToString();
                    // Process.Start with a file path opens the file in the program the system
                    // associates with its type, so the image can be edited outside this form.
                    System.Diagnostics.Process.Start(strTempFileName);
                    break;
                }
			}//判断是否选中某行
            if (intSelectID==-1)
            {
                MessageBox.Show("请先选定要修改的答题卡。", "注意：", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

        }
		
		private void cmdReRecognition_Click(object sender, System.EventArgs e)
		{
			//把所有选中项番号压入一个集合
			ArrayList arlTemp = new ArrayList();
			// Again collected from last to first, so removals do not shift the pending indexes.
			for (int intI=this.BindingContext[dtBadImage].Count-1;intI>=0;intI--)
			{
                if (dgdBadImage.IsSelected(intI))
                {
                    arlTemp.Add(intI);
                }
			}//把选中行的行号保存到临时变量中

			//判断是否有记录被选定
			if (arlTemp.Count==0)
			{
				MessageBox.Show("请先选定需要重新阅卷的答题卡图像文件。","注意：",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return;
			}

			//循环判读每一个被选定的答题卡，如果成功，则从坏图像清单中把它删除
			IEnumerator myEnumerator = arlTemp.GetEnumerator();
			while (myEnumerator.MoveNext())
			{
				string strTempFileName = this.txtSavePath.Text + @"/" + dtBadImage.Rows[(int)myEnumerator.Current]["filename"].ToString();
				// Every flag is passed as false; the result only feeds the success count.
				bool result = RecognitionAnswerSheet(strTempFileName,false,false,false,false,false,false);
				if (result)
				{
					intSuccessCount++;
				}
				// The file and its list entry are removed whether or not recognition succeeded.
				File.Delete(strTempFileName);
				this.BindingContext[dtBadImage].RemoveAt((int)myEnumerator.Current);
			}

			ChangeBadImageButtonState();
		}

		private int GetBadImageNumber()
		{
			// Pre-increment: from 0, the first call returns 1 and gives Temp1.BMP.
			intBadImageNumber++;
			return intBadImageNumber;
		}

		/// <summary>
		/// 根据ds.ScoreBook中的记录数目更改按钮状态
		/// </summary>
		private void ChangeScoreBookButtonState()
		{
			if (ds.ScoreBook.Rows.Count>0)
			{
				cmdFindByStudent_No.Enabled = true;
				cmdDetail.Enabled = true;
				cmdDelete.Enabled = true;
			}
			else
			{
				cmdFindByStudent_No.Enabled = false;
				cmdDetail.Enabled = false;
				cmdDelete.Enabled = false;
			}//判断记录条数
		}
		
		private void dgdScoreBook_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			DataGrid.HitTestInfo de;
			de = dgdScoreBook.HitTest(e.X,e.Y);
			// Double-clicks on column headers or empty space are ignored.
			if (de.Type == DataGrid.HitTestType.Cell || de.Type == DataGrid.HitTestType.RowHeader)
			{
				if (dgdScoreBook.CurrentRowIndex >= 0)
				{
					// Selecting the current row lets cmdDetail_Click find it, because that handler
					// looks for a selected row.
					dgdScoreBook.Select(dgdScoreBook.CurrentRowIndex);
					cmdDetail_Click(this,new System.EventArgs());
				}
			}
		}
		
		private void cmdDetail_Click(object sender, System.EventArgs e)
		{
			//把要查看的记录从数据表载入数据集，并传递到frmDetail窗体
			int intSelectID=-1;//—1表示该行未被选定
			int intI = 0;
			// The highest selected index wins, and the break stops after that one record.
			for (intI = this.BindingContext[ds.ScoreBook].Count-1;intI >= 0;intI--)
			{
				if (dgdScoreBook.IsSelected(intI))
				{
					intSelectID=intI;
					// The index goes through DefaultView, the list the grid is bound to, to reach
					// the underlying row.
					AnswerSheetDataSet.ScoreBookRow MyScoreBookRow = (AnswerSheetDataSet.ScoreBookRow)ds.ScoreBook.DefaultView[intI].Row;
					AnswerSheetDataSet.AnswerSheetDataTable MyAnswerSheetDT = ds.AnswerSheet;
					AnswerSheetDataSet.StudentDataTable MyStudentDT = ds.Student;
					AnswerSheetDataSet.KeyDataTable MyKeyDT = ds.Key;


					//清空临时数据用的记录集
					MyAnswerSheetDT.Clear();
					// AnswerSheet is emptied and refilled with only this record's detail rows
					// before the detail form receives the table.
					MyAnswerSheetDT.AcceptChanges();
					//把要查看的记录所需数据从该条记录所指向的数据表中读出
					myDataAccess.FillDataSet("AnswerSheet"," WHERE answersheet_id = "+MyScoreBookRow.answersheet_id);

					// The form gets the live ds row and tables, so edits made there land directly
					// in the dataset.
					frmDetail myfrmDetail = new frmDetail(ref MyScoreBookRow, ref MyAnswerSheetDT, ref MyStudentDT,ref MyKeyDT,txtSavePath.Text,"View");
					if (DialogResult.OK == myfrmDetail.ShowDialog())
					{
						// A bound text box leaves the row in edit; the update sends only modified rows.
						MyScoreBookRow.EndEdit();
						myDataAccess.UpdateToScoreBookAndAnswerSheet();
					}
					else
					{
						// On any result other than OK, the in-memory edits to the detail rows and
						// the record are rolled back.
						MyAnswerSheetDT.RejectChanges();
						MyScoreBookRow.RejectChanges();
					}
					
					myfrmDetail.Dispose();
					GC.Collect();

					break;
				}
			}
			//判断是否选中某行
			if (intSelectID==-1)
			{
				MessageBox.Show("请先选定要查看的行。","注意：",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return;
			}
			
		}
		
		private void cmdDelete_Click(object sender, System.EventArgs e)
		{
			//把所有选中项番号压入一个集合
			ArrayList arlTemp = new ArrayList();
			for (int intI=this.BindingContext[ds.ScoreBook].Count-1;intI>=0;intI--)
			{
				if (dgdScoreBook.IsSelected(intI))
				{
					arlTemp.Add(intI);
				}
			}//把选中行的行号保存到临时变量中

			//判断是否有记录被选定
			if (arlTemp.Count==0)
			{
				MessageBox.Show("请先选定需要删除的行。","注意：",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return;
			}

			//根据，循环删除每一条记录
			IEnumerator myEnumerator = arlTemp.GetEnumerator();
			while (myEnumerator.MoveNext())
			{
                // The image name is rebuilt from the record's student_no, as it was written when
                // the card was scored.
                string strImageFile = this.txtSavePath.Text + @"/" + ds.ScoreBook.DefaultView[(int)myEnumerator.Current].Row["student_no"].ToString() + ".BMP";
                try
                {
                    // File.Delete does nothing for a missing file, so only a file in use reaches
                    // the catch, and the record deletion still goes ahead.
                    File.Delete(strImageFile);
                }
                catch (System.IO.IOException)
                {
                    MessageBox.Show(strImageFile + "正在被使用，不能删除。请退出程序后手工删除！");
                }
				
				// A record the database could not delete stays in the list.
				if (myDataAccess.DeleteScoreBookAndAnswerSheet((int)ds.ScoreBook.DefaultView[(int)myEnumerator.Current].Row["answersheet_id"]))
					ds.ScoreBook.Rows.Remove(ds.ScoreBook.DefaultView[(int)myEnumerator.Current].Row);
			}

			//接受删除操作
			ds.ScoreBook.AcceptChanges();
			ds.AnswerSheet.AcceptChanges();


			ChangeScoreBookButtonState();


		}

		private void cmdAdd_Click(object sender, System.EventArgs e)
		{
			//把人工录入的一条数据存入数据集
			AnswerSheetDataSet.ScoreBookRow NewScoreBookRow = ds.ScoreBook.NewScoreBookRow();
			// A blank record with zero scores, which the user fills in through frmDetail in Add
			// mode.
			NewScoreBookRow.exam_id = intCurrentExamID;
			NewScoreBookRow.student_no = "";
			NewScoreBookRow.student_name = "";
			NewScoreBookRow.answersheet_type = "";
			NewScoreBookRow.score = 0;
			NewScoreBookRow.append_score=0;
			NewScoreBookRow.total_score=0;
			// The row is added before the dialog opens, so the form edits a row that already
			// belongs to ScoreBook.
			ds.ScoreBook.Rows.Add(NewScoreBookRow);

			//清空临时数据用的记录集
			ds.AnswerSheet.Clear();
			ds.AnswerSheet.AcceptChanges();


			AnswerSheetDataSet.AnswerSheetDataTable MyAnswerSheetDT = ds.AnswerSheet;
			AnswerSheetDataSet.StudentDataTable MyStudentDT = ds.Student;
			AnswerSheetDataSet.KeyDataTable MyKeyDT = ds.Key;

			//把要添加的记录传递到frmDetail窗体
			frmDetail myfrmDetail = new frmDetail(ref NewScoreBookRow, ref MyAnswerSheetDT, ref MyStudentDT, ref MyKeyDT, txtSavePath.Text,"Add");
			// Only Cancel discards the row; any other dialog result saves it.
			if (DialogResult.Cancel == myfrmDetail.ShowDialog())
			{
				// Deleting a row that was never accepted removes it from the table outright.
				NewScoreBookRow.Delete();
				ds.ScoreBook.AcceptChanges();
			}
			else
			{
				// The bound text boxes leave the row in edit; the insert sends its current values.
				NewScoreBookRow.EndEdit();
				myDataAccess.InsertToScoreBookAndAnswerSheet();
			}

			ChangeScoreBookButtonState();

		}

		private void cmdFindByStudent_No_Click(object sender, System.EventArgs e)
		{
			int n = 0;
			for (int i = this.BindingContext[ds.ScoreBook].Count-1;i >= 0; i--)
			{
				// Columns 0 and 1 are student number and name in the ScoreBook style, so the text
				// box can match either one.
				if (dgdScoreBook[i,0].ToString()==this.txtStudent_No.Text || dgdScoreBook[i,1].ToString()==this.txtStudent_No.Text)
				{
					// Scanning backwards selects every match, and the current cell ends on the
					// topmost one.
					dgdScoreBook.CurrentCell = new DataGridCell(i,0);
					dgdScoreBook.Select(i);
					n++;
				}
			}//查找从后往前
			if (n==0)
			{
				MessageBox.Show("查无此人！","注意：",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
			}
		}
        #endregion    

		#region 识别子程序

		#region ★图像显示函数（4）
		#region ★★显示结果图像，捕获指定文件，显示观察窗口画面
		private bool ShowResultImage()
		{

			// Uses the file currently being processed.
			return ShowResultImage(strFullCurrentFileName);
		}

		private bool ShowResultImage(string imageFileName)
		{
			bool bleReturn = false;
			// Cleared first so it holds only this run's failure reason.
			strImageErrorInfo = "";
			try
			{
				// The card is built from the analyzer's grid size and blank-point map plus the
				// form's offset, margin and fill settings.
				myImageCard = new ImageCard(imageFileName, myAnalyzer.RowCount, myAnalyzer.ColCount, intMaxOffsetTop, intMaxOffsetBottom, intMaxOffsetLeft, intMaxOffsetRight, aryRowOffset, aryColOffset, intBlackMarginWidth, intBeplasterPercent, myAnalyzer.BlankPointMap, alRadioAnswerCardItems);
				myImageCard.AnalyseBmpStream();
				myImageCard.ColorToGray();
			}
			catch (ImageCardException ex)
			{
				// A failure to load or grayscale the image shows the picture box's error image and
				// returns before the later finally block can render anything.
				picResult.Image = picResult.ErrorImage;
				strImageErrorInfo = "不能识别答题卡！\r\n原因："+ex.Message;
				ShowPassFlag(false, strImageErrorInfo);
				return false;
			}
			catch (Exception ex)
			{
				picResult.Image = picResult.ErrorImage;
				strImageErrorInfo = "不能识别答题卡！\r\n原因：识别过程中发生未知异常。\r\n详细信息："+ex.Message;
				ShowPassFlag(false, strImageErrorInfo);
				return false;
			}
			try
			{
				// Starts at the gray average, but both branches below replace it.
				int intThreshold = myImageCard.GrayAverage;
				if (ckbSetThreshold.Checked)
				{
					byte bytCurrentIterantThreshold = myImageCard.GetIterativeThreshold(ref myImageCard.intGrayDistribution, myImageCard.GrayAverage);

					//intThreshold <== 从右侧实时调得的经验值
					intThreshold = byCurrentThreshold + (myImageCard.GrayAverage - bytCurrentIterantThreshold) * myImageCard.GrayAverage / 255;
					// Upper threshold = user threshold + (average - iterative) * average / 255 in
					// integer math, clamped to 0-255; user 120, average 150 and iterative 130 give
					// 120 + 3000/255 = 131.
					if (intThreshold > 255)
					{
						intThreshold = 255;
					}
					if (intThreshold < 0)
					{
						intThreshold = 0;
					}

					myImageCard.GrayToBlackWhite_ThreeValue(byCurrentThreshold, Convert.ToByte(intThreshold));
				}
				else
				{
					byte bytCurrentIterantThreshold = myImageCard.GetIterativeThreshold(ref myImageCard.intGrayDistribution, myImageCard.GrayAverage);
					// Shows the iterative threshold in the numeric control, scaled from 0-255 into
					// its range; 128 with a range of 0-255 stays 128.
					nudThreshold.Value = Convert.ToByte((decimal)bytCurrentIterantThreshold * (nudThreshold.Maximum - nudThreshold.Minimum) / 255 + nudThreshold.Minimum);

					// Same formula as the manual branch, with the iterative threshold as the base
					// instead of the user's value.
					intThreshold = bytCurrentIterantThreshold + (myImageCard.GrayAverage - bytCurrentIterantThreshold) * myImageCard.GrayAverage / 255;

					myImageCard.GrayToBlackWhite_ThreeValue(bytCurrentIterantThreshold, Convert.ToByte(intThreshold));
				}
				// Each stage runs only if the one before returned true; the first false leaves a
				// message naming that stage.
				if (myImageCard.ClearBlackMargin())
				{
					if (myImageCard.Transmute(ref myImageCard.byMap))
					{
						if (myImageCard.FindMaxRegion())
						{
							if (myImageCard.GetFourVertexes())
							{
								// The working map and the display map are both rotated by the same
								// inclination, so the shown image lines up with what is
								// recognised.
								if (myImageCard.Rotation(ref myImageCard.byMap, myImageCard.Inclination, true))
								{                                  //2.修正图像倾斜
									if (myImageCard.Rotation(ref myImageCard.byShowMap, myImageCard.Inclination, false))
									{
										if (myImageCard.AdjustDirection())//2.3.如果偏转方向不正确则矫正 
										{
											if (myImageCard.GetOutskirt())
											{
												// Only a successful GetResult makes the method
												// return true and turns the lamp green.
												if (myImageCard.GetResult())
												{
													bleReturn = true;
													ShowPassFlag(true,"");
												}
												else
												{
													strImageErrorInfo = "不能识别答题卡！\r\n原因：识别答题卡时发生异常。";
													ShowPassFlag(false, strImageErrorInfo);
												}
											}
											else
											{
												strImageErrorInfo = "不能识别答题卡！\r\n原因：寻找边框上外沿上的点时发生异常。";
												ShowPassFlag(false, strImageErrorInfo);
											}
										}
										else
										{
											strImageErrorInfo = "不能识别答题卡！\r\n原因：找到两个及以上方向标志，无法判断答题卡放置方向是否正确。";
											ShowPassFlag(false, strImageErrorInfo);
										}
									}
									else
									{
										strImageErrorInfo = "不能识别答题卡！\r\n原因：矫正图像倾斜角度时发生异常。";
										ShowPassFlag(false, strImageErrorInfo);
									}
								}
								else
								{
									strImageErrorInfo = "不能识别答题卡！\r\n原因：矫正图像倾斜角度时发生异常。";
									ShowPassFlag(false, strImageErrorInfo);
								}
							}
							else
							{
								strImageErrorInfo = "不能识别答题卡！\r\n原因：不能找到边框上的四个顶点。";
								ShowPassFlag(false, strImageErrorInfo);
							}
						}
						else
						{
							strImageErrorInfo = "不能识别答题卡！\r\n原因：不能找到答题卡的边框。";
							ShowPassFlag(false, strImageErrorInfo);
						}
					}
					else
					{
						strImageErrorInfo = "不能识别答题卡！\r\n原因：矫正桶形失真时发生异常。";
						ShowPassFlag(false, strImageErrorInfo);
					}
				}
				else
				{
					strImageErrorInfo = "不能识别答题卡！\r\n原因：不能清除左侧黑边！请设置合适阀值。";
					ShowPassFlag(false, strImageErrorInfo);
				}
                return bleReturn;
			}
			catch (ImageCardException ex)
			{
				strImageErrorInfo = "不能识别答题卡！\r\n原因："+ex.Message;
				ShowPassFlag(false, strImageErrorInfo);
				return false;
			}
			catch (Exception ex)
			{
				strImageErrorInfo = "不能识别答题卡！\r\n原因：识别过程中发生未知异常。\r\n详细信息："+ex.Message;
				ShowPassFlag(false, strImageErrorInfo);
				return false;
			}
			finally
			{
				// Runs on every exit from this block, success or failure, so the picture shows the
				// display map as far as processing got.
				picResult.Image = ImageCard.ArrayTo256ColorBitmap(ref myImageCard.byShowMap);
			}
		}

		private void ShowPassFlag(bool IsPass, string strInfo)
		{
			// The lamp is shown for both outcomes; green clears the tooltip and red carries the
			// reason.
			picPass.Visible = true;
			if (IsPass)
			{
				picPass.BackColor = Color.Lime;
				tipMain.SetToolTip(picPass, "");
			}
			else
			{
				picPass.BackColor = Color.Red;
				tipMain.SetToolTip(picPass, strInfo);
			}
		}

		private void picPass_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
			gp.AddEllipse(0, 0, picPass.Width, picPass.Height);
			// Clipping to an ellipse makes the pass flag a round lamp. It is set once: setting
			// Region repaints the lamp.
			if (picPass.Region == null) picPass.Region = new Region(gp);
			gp.Dispose();
		}


		#endregion

		#region ★★只循环显示当前给定的文件名
		private void AutoLoopShowResultImage()
		{
			// Keeps going until the auto-loop flag is cleared or real-time test is unchecked; both
			// are checked again on each pass.
			while (bleEnableAutoLoop && ckbRealTimeTest.Checked)
			{
				if (this.IsWebCameraReady)
				{
					// Pumps the message queue between steps so the form stays responsive and
					// clicks that clear the flags are handled during the loop.
					for (int i = 0; i < 1000; i++)
					{
						Application.DoEvents();
					}
					this.CatchImageFromCamera();
					for (int i = 0; i < 1000; i++)
					{
						Application.DoEvents();
					}
					// Recognises Current.BMP in the save path after each capture.
					this.ShowResultImage(txtSavePath.Text + @"/Current.BMP");
					for (int i = 0; i < 1000; i++)
					{
						Application.DoEvents();
					}
				}
				else
				{
					// While the camera is not ready, one event pump per pass keeps the loop from
					// freezing the form.
					Application.DoEvents();
				}
			}
			// When the loop ended because the check box was cleared, the template image for the
			// selected card replaces the result and the lamp is hidden; stopping through the flag
			// leaves the last result on screen.
			if (!ckbRealTimeTest.Checked)
			{
				picResult.ImageLocation = Application.StartupPath + @"/AnswerCard/" + cboAnswerCard.Text + ".JPG";
				picPass.Visible = false;
			}
		}

		#endregion


		#endregion
		
		/// <summary>
		/// 标准实时调整数据
		/// </summary>
		private bool SecondStepEnd()
		{
			//如果自动循环开启，则关闭自动循环
			bleEnableAutoLoop = false;
			
			// Always reports success, so the next-step button always moves on.
			return true;
		}
		
		#region 按钮控制
		private void cmdPreviousSecond_Click(object sender, System.EventArgs e)
		{
			//自动循环关闭
			bleEnableAutoLoop = false;
			// myFrmBecloud is hidden only when it has been created.
			if (myFrmBecloud != null) myFrmBecloud.Visible = false;
			bleIsClickButton = true;
			// Tab 0 is the previous step; the next-step handler goes to tab 2.
			tcMain.SelectedIndex = 0;
		}
		
		

		private void cmdNextSecond_Click(object sender, System.EventArgs e)
		{
			if (this.SecondStepEnd())
			{
				if (myFrmBecloud != null) myFrmBecloud.Visible = false;
				bleIsClickButton = true;
				tcMain.SelectedIndex = 2;
			}
		}
		#endregion

		#endregion
    }
	#endregion
}
