/*
 * Drives the program's step 2 through a ProgramHost, clicking the same handlers a user would and
 * reading back frmMain's fields, its score-book DataTable, the saved picture files and the
 * database. Each test first runs Start, which fills in step 1 and moves on. Grade then draws
 * sheets with Draw and puts them in the file list that cmdBeginAndPause_Click works through. Rows
 * and Db turn the results into single strings for comparison. The key ABCDABCDAB scores each right
 * answer 10, so a full sheet is worth 100 before the roster's added score.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Windows.Forms;
using Xunit;
using static AnswerSheet.Tests.ProgramHost;

namespace AnswerSheet.Tests
{
    /// <summary>Step 2 (阅卷评分): image input, grading, bad images, calibration, score book.</summary>
    public class GradingTests
    {
        /// <summary>
        /// Save is emptied by EnterExam on every Start. Key is the same paper A key that EnterExam
        /// types in, where question q gets "ABCD"[(q - 1) % 4].
        /// </summary>
        static readonly string Save = Path.Combine(ProgramHost.Temp, "grading-save"), Key = "ABCDABCDAB";

        /// <summary>Step 1 as a user does it (exam, card, roster 20417 +0 / 20418 +5, key ABCDABCDAB at 10 each, mode), then 下一步.</summary>
        static ProgramHost Start(string p_Mode)
        {
            // An empty registry dictionary clears the program's registry key before it starts, so
            // earlier runs leave no settings behind.
            var program = new ProgramHost(new Dictionary<string, object>());
            program.EnterExam("Midterm", Save, p_Mode, false, "20417 Li 0", "20418 Han 5");
            // Tab 1 is step 2, so this checks that 下一步 accepted step 1.
            Assert.Equal(1, program.Get<TabControl>("tcMain").SelectedIndex);
            return program;
        }

        /// <summary>
        /// Draws a sheet in Save: "20417AABCDABCDAB" (see SheetPainter) as a BMP, with ".JPG" as a JPG,
        /// "" as a page with a blot and no frame; p_Gray lightens the black to gray 100.
        /// </summary>
        static string Draw(ProgramHost p_Program, string p_Sheet, string p_File, bool p_Gray = false)
        {
            // The sheet is painted as a BMP first. When p_File ends in .BMP, bmp and file are the
            // same path, which is why the result goes through a .tmp file.
            string bmp = Save + "/" + Path.GetFileNameWithoutExtension(p_File) + ".BMP", file = Save + "/" + p_File;
            if (p_Sheet == "") SheetPainter.PaintWithoutFrame(bmp);
            else SheetPainter.Paint(p_Program.Get<clsAnswerCardAnalyzer>("myAnalyzer"), p_Sheet.Replace(".JPG", ""), bmp);
            using (var image = new System.Drawing.Bitmap(bmp))
            {
                // A white fill at alpha 100 over the whole 640×480 page lightens the black marks
                // without moving them.
                using (var g = System.Drawing.Graphics.FromImage(image))
                    if (p_Gray)
                        g.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(100, 255, 255, 255)), 0, 0, 640, 480);
                // The format follows the ".JPG" suffix of p_Sheet, not of p_File. Saving to .tmp
                // avoids writing into the file the Bitmap still has open.
                image.Save(file + ".tmp", p_Sheet.EndsWith(".JPG") ? System.Drawing.Imaging.ImageFormat.Jpeg : System.Drawing.Imaging.ImageFormat.Bmp);
            }
            // Deleting before the move matters when bmp equals file, because File.Move fails if
            // its target already exists.
            File.Delete(bmp);
            File.Move(file + ".tmp", file);
            return file;
        }

        /// <summary>Grades the sheets as cmdSelectImage (after its dialog) and cmdBeginAndPause do.</summary>
        static void Grade(ProgramHost p_Program, params string[] p_Sheets)
        {
            // The list is the program's own field, so clearing it drops any sheets from an earlier
            // Grade call. Only the sheets passed here are graded.
            var files = p_Program.Get<ArrayList>("arySelectImageFiles");
            files.Clear();
            for (int i = 0; i < p_Sheets.Length; i++)
                files.Add(Draw(p_Program, p_Sheets[i], "sheet" + i + (p_Sheets[i].EndsWith(".JPG") ? ".JPG" : ".BMP")));
            p_Program.Click("cmdBeginAndPause_Click");
        }

        /// <summary>
        /// Runs one scalar query on the program's database. A NULL or missing result comes back as
        /// "", through Convert.ToString.
        /// </summary>
        static string Db(string p_Sql)
        {
            // The program's own OleDb stand-in (the name is also in System.Data).
            Type type = typeof(frmMain).Assembly.GetType("System.Data.OleDb.OleDbConnection");
            // The connection type is taken from the program's assembly, not from System.Data, and
            // is opened on the same file under data/.
            using (var conn = (DbConnection)Activator.CreateInstance(type, "Data Source=" + ProgramHost.Folder + "/data/AnswerSheet.mdb"))
            {
                conn.Open();
                DbCommand command = conn.CreateCommand();
                command.CommandText = p_Sql;
                return Convert.ToString(command.ExecuteScalar());
            }
        }

        static string Rows(ProgramHost p_Program)
        {
            var text = new System.Text.StringBuilder();
            // Each row becomes "no name type score+append=total;". An empty book gives "", and a
            // name not on the roster leaves two spaces, as with 99999.
            foreach (DataRow row in p_Program.Data.ScoreBook.Rows)
                text.Append(row["student_no"] + " " + row["student_name"] + " " + row["answersheet_type"] + " " + row["score"] + "+" + row["append_score"] + "=" + row["total_score"] + ";");
            return text.ToString();
        }

        [Fact]
        public void BackAndNextKeepTheScoreBook()
        {
            // Graded one day; the next day the program starts on the same database and opens the exam.
            string db = ProgramHost.Folder + "/data/AnswerSheet.mdb";
            using (var program = Start("rdbScanner"))
            {
                Grade(program, "20417AABCDABCDAB");
                // Dispose deletes the database, so a copy is kept and moved back to stand for the
                // data of the earlier day.
                File.Copy(db, db + ".keep", true);
            }
            File.Move(db + ".keep", db);
            // p_FreshDatabase false keeps the restored database, and the exam is chosen from the
            // combo box rather than typed.
            using (var program = new ProgramHost(new Dictionary<string, object>(), false))
            {
                program.Set("cboExamName", "SelectedIndex", 1);
                program.Set("rdbScanner", "Checked", true);
                program.Click("cmdNextFirst_Click");
                program.Get<DataGrid>("dgdScoreBook").GetCellBounds(0, 0);
                program.Click("cmdPreviousSecond_Click");
                // Tab 0 is step 1.
                Assert.Equal(0, program.Get<TabControl>("tcMain").SelectedIndex);
                program.Click("cmdNextFirst_Click");
                // Going back and forward again reloads the book without adding a row or losing
                // one.
                Assert.Equal("20417 Li A 100+0=100;", Rows(program));
                program.Get<DataGrid>("dgdScoreBook").GetCellBounds(0, 0); // the grid shows the row
                program.Click("cmdNextSecond_Click");
                // Tab 2 is the step after grading.
                Assert.Equal(2, program.Get<TabControl>("tcMain").SelectedIndex);
            }
        }

        [Fact]
        public void ScoreBookFindEditAndDelete()
        {
            using (var program = Start("rdbScanner"))
            {
                // Li's sheet has D for every answer, so only questions 4 and 8 are right: 2 × 10 =
                // 20. Han's matches the key: 100.
                Grade(program, "20417ADDDDDDDDDD", "20418AABCDABCDAB");
                DataGrid grid = program.Get<DataGrid>("dgdScoreBook");
                // The number box also finds by name: "Han" selects Han's row, row 1, and no other.
                program.Set("txtStudent_No", "Text", "Han");
                program.Click("cmdFindByStudent_No_Click");
                Assert.True(grid.IsSelected(1) && !grid.IsSelected(0));
                program.Set("txtStudent_No", "Text", "77777");
                program.Click("cmdFindByStudent_No_Click");
                Assert.Equal("查无此人！", program.Dialogs.Last);

                // 详细情况 of the selected sheet: 修改 clicked p_Clicks times, question 1 set to p_Key, then
                // 保存退出 recomputes and saves the sheet.
                Action<int, string> modify = (p_Clicks, p_Key) =>
                {
                    // The handler clears itself first. The timer ticks every 100 ms, and the
                    // detail form stays open while it runs, so it would otherwise be handled
                    // again.
                    program.Dialogs.OnDialog = form =>
                    {
                        program.Dialogs.OnDialog = null;
                        for (int i = 0; i < p_Clicks; i++) Field<Button>(form, "cmdModify").PerformClick();
                        // Validation commits pending edits in the form before the table is changed
                        // directly.
                        form.ValidateChildren();
                        Field<DataTable>(form, "dtAnswerSheet").Select("question_no = 1")[0]["key"] = p_Key;
                        Field<Button>(form, "cmdOK").PerformClick();
                    };
                    program.Click("cmdDetail_Click");
                };
                // 修改 clicked twice: question 1 D -> A (the key).
                grid.UnSelect(1);
                grid.Select(0);
                modify(2, "A");
                // Question 1 now right: 20 + 10 = 30 for Li, and Han is unchanged at 100 + 5.
                Assert.Equal("20417 Li A 30+0=30;20418 Han A 100+5=105;", Rows(program));
                Assert.Equal("30", Db("SELECT total_score FROM T_ScoreBook WHERE student_no = '20417'"));
                // The answer row itself is saved as right, not only the total.
                Assert.Equal("True", Db("SELECT isright FROM T_AnswerSheet a JOIN T_ScoreBook s ON a.answersheet_id = s.answersheet_id WHERE student_no = '20417' AND question_no = 1"));

                // A later edit of another sheet changes that sheet alone: the closed form rescores nothing.
                grid.Select(1);
                modify(1, "D");
                // Han's question 1 set to D against key A loses 10 points: 90 + 5 = 95.
                Assert.Equal("20417 Li A 30+0=30;20418 Han A 90+5=95;", Rows(program));

                grid.UnSelect(1);
                grid.Select(0);
                program.Click("cmdDelete_Click");
                Assert.Equal("20418 Han A 90+5=95;", Rows(program));
                // Deleting a row also removes its saved picture.
                Assert.False(File.Exists(Save + "/20417.BMP"));
                // Only Han's ten answer rows are left.
                Assert.Equal("10", Db("SELECT COUNT(*) FROM T_AnswerSheet"));
            }
        }

        [Fact]
        public void ManualInputModeAddsASheetByHand()
        {
            using (var program = Start("rdbManualInput"))
            {
                // In manual input there is no image, so image grading and calibration stay off.
                foreach (string control in new[] { "cmdBeginAndPause", "ckbSetThreshold", "cmdCalibration", "panWindow", "panBadImage" })
                    Assert.False(program.Get<Control>(control).Enabled, control);
                Assert.False(program.Get<Button>("cmdSelectImage").Visible);
                // 取消 leaves at once, even from the empty student number box.
                program.Dialogs.OnDialog = form =>
                {
                    program.Dialogs.OnDialog = null;
                    // BeginInvoke runs the focus changes once the dialog's own message loop is
                    // going.
                    form.BeginInvoke((Action)delegate
                    {
                        Field<TextBox>(form, "txtStudent_No").Focus();
                        Button cancel = Field<Button>(form, "cmdCancel");
                        cancel.Focus();
                        // Cancel is clicked only if focus could leave the empty number box.
                        // Otherwise the next tick cancels the form, and the check below shows
                        // whether a message appeared.
                        if (cancel.Focused) cancel.PerformClick();
                    });
                };
                program.Click("cmdAdd_Click");
                // No message box was shown, so leaving the empty box raised no complaint.
                Assert.Empty(program.Dialogs.Texts);
                Assert.Equal("", Rows(program));
                program.Dialogs.OnDialog = form =>
                {
                    program.Dialogs.OnDialog = null;
                    Field<TextBox>(form, "txtStudent_No").Text = "20418";
                    Field<TextBox>(form, "txtAnswerSheet_Type").Text = "A";
                    form.ValidateChildren();
                    foreach (DataRow row in Field<DataTable>(form, "dtAnswerSheet").Rows)
                        row["key"] = Key[(short)row["question_no"] - 1].ToString();
                    Field<Button>(form, "cmdOK").PerformClick();
                };
                program.Click("cmdAdd_Click");
                Assert.Equal("20418 Han A 100+5=105;", Rows(program));
                // One book row with total 100 + 5 = 105, and ten answer rows.
                Assert.Equal("20418 105.0 10", Db("SELECT student_no || ' ' || total_score || ' ' || (SELECT COUNT(*) FROM T_AnswerSheet) FROM T_ScoreBook"));
            }
        }

        [Fact]
        public void ScannerGradesBmpAndJpgSheetsIntoTheScoreBook()
        {
            using (var program = Start("rdbScanner"))
            {
                // Yes answers the duplicate-number question by replacing the earlier sheet.
                program.Dialogs.Answer = DialogResult.Yes;
                // The sheets are 20418 in JPG (ABCDAAAAAA: ABCDA plus question 9 right = 60),
                // 99999 (four answers = 40), a second 20417 (20), and a blank page.
                Grade(program, "20417AABCDABCDAB", "20418AABCDAAAAAA.JPG", "99999AABCD------", "20417ADDDDDDDDDD", "");
                // The repeated 20417 replaced the first one, whose picture is kept as a bad image.
                Assert.Equal("20418 Han A 60+5=65;99999  A 40+0=40;20417 Li A 20+0=20;", Rows(program));
                Assert.Contains("数据库中已有同一准考证号的记录", program.Dialogs.Texts[0]);
                // 3 rows, 3 × 10 answer rows, and 65 + 40 + 20 = 125.
                Assert.Equal("3 30 125.0", Db("SELECT COUNT(*) || ' ' || (SELECT COUNT(*) FROM T_AnswerSheet) || ' ' || SUM(total_score) FROM T_ScoreBook"));
                // The saved 20417 picture is the later sheet, the fourth one, sheet3.
                Assert.Equal(File.ReadAllBytes(Save + "/sheet3.BMP"), File.ReadAllBytes(Save + "/20417.BMP"));
                Assert.True(File.Exists(Save + "/20418.BMP") && File.Exists(Save + "/99999.BMP"));
                DataTable bad = program.Get<DataTable>("dtBadImage");
                Assert.Equal("Temp1.BMP 阅卷结果被20417.BMP覆盖;Temp2.BMP 不能找到答题卡的边框。;",
                    string.Concat(Array.ConvertAll(bad.Select(), row => row[0] + " " + row[1] + ";")));
                // The blank page, sheet4, is kept byte for byte as Temp2.BMP.
                Assert.Equal(File.ReadAllBytes(Save + "/sheet4.BMP"), File.ReadAllBytes(Save + "/Temp2.BMP"));
                // The button is back to its start text once every file is done.
                Assert.Equal("开始阅卷", program.Get<Button>("cmdBeginAndPause").Text);
            }
        }

        [Fact]
        public void BadImagesAreDeletedOpenedAndGradedAgain()
        {
            using (var program = Start("rdbDigitalCamera"))
            {
                // No keeps the first 20417 sheet, and the second goes to the bad image list.
                program.Dialogs.Answer = DialogResult.No;
                Grade(program, "20417AABCDABCDAB", "20417ADDDDDDDDDD");
                Assert.Equal("20417 Li A 100+0=100;", Rows(program));
                DataTable bad = program.Get<DataTable>("dtBadImage");
                Assert.Equal("与20417.BMP的准考证号重复", bad.Rows[0][1]);
                DataGrid grid = program.Get<DataGrid>("dgdBadImage");
                grid.GetCellBounds(0, 0); // the list shows the row
                // Grade clears the file list, so only the blank page is graded, and it becomes
                // Temp2.BMP.
                Grade(program, "");

                grid.Select(0);
                // Deleting the selected bad image removes its file and its row, so Temp2 moves to
                // the first row.
                program.Click("cmdDeleteImage_Click");
                Assert.False(File.Exists(Save + "/Temp1.BMP"));
                Assert.Equal("Temp2.BMP", bad.Rows[0][0]);

                // 修改 hands the file to the system; an executable file is run, and tells its own name.
                File.WriteAllText(Save + "/Temp2.BMP", "#!/bin/sh\necho \"$0\" > " + Save + "/opened\n");
                System.Diagnostics.Process.Start("chmod", "+x " + Save + "/Temp2.BMP").WaitForExit();
                grid.Select(0);
                program.Click("cmdModifyImage_Click");
                // The program does not wait for the opened file, so the test polls for up to 5
                // seconds (50 × 100 ms).
                for (int i = 0; i < 50 && !File.Exists(Save + "/opened"); i++) System.Threading.Thread.Sleep(100);
                Assert.Equal(Save + "/Temp2.BMP\n", File.ReadAllText(Save + "/opened"));

                // The user mends the picture, then 重阅 grades it and takes it off the list.
                Draw(program, "20418AABCDABCDAB", "Temp2.BMP");
                grid.Select(0);
                program.Click("cmdReRecognition_Click");
                // The mended sheet is graded as Han: 100 + 5.
                Assert.Equal("20417 Li A 100+0=100;20418 Han A 100+5=105;", Rows(program));
                Assert.Equal(0, bad.Rows.Count);
                // Grading again moves the picture from its Temp name to the student number name.
                Assert.False(File.Exists(Save + "/Temp2.BMP"));
                Assert.True(File.Exists(Save + "/20418.BMP"));
            }
        }

        [Fact]
        public void ThresholdLampAndZoomFollowTheResult()
        {
            using (var program = Start("rdbScanner"))
            {
                // The lightened sheet is still read with the threshold the program picks itself.
                string file = Draw(program, "20417AABCDABCDAB", "gray.BMP", true);
                program.Get<ArrayList>("arySelectImageFiles").Add(file);
                // The current file name is set as the program does before showing a result.
                FieldOf(program.Form, "strFullCurrentFileName").SetValue(program.Form, file);
                // ShowResultImage returns whether the sheet was recognised.
                Assert.True((bool)program.Call("ShowResultImage", file));
                PictureBox lamp = program.Get<PictureBox>("picPass"), result = program.Get<PictureBox>("picResult");
                Assert.Equal(System.Drawing.Color.Lime, lamp.BackColor);
                // The automatic threshold is kept so it can be restored afterwards.
                decimal automatic = program.Get<NumericUpDown>("nudThreshold").Value;

                // Checking the box hands the threshold to the user.
                program.Set("ckbSetThreshold", "Checked", true);
                Assert.True(program.Get<NumericUpDown>("nudThreshold").Enabled);
                System.Drawing.Image before = result.Image;
                program.Set("nudThreshold", "Value", 20m);
                // Each threshold change draws a new result image.
                Assert.NotSame(before, result.Image);
                // At threshold 20 the gray sheet's frame is no longer found, and the lamp turns
                // red with the reason as its tooltip.
                Assert.Equal(System.Drawing.Color.Red, lamp.BackColor);
                Assert.Equal("不能识别答题卡！\r\n原因：不能找到答题卡的边框。", program.Get<ToolTip>("tipMain").GetToolTip(lamp));
                // Going back to the automatic value makes the sheet readable again.
                program.Set("nudThreshold", "Value", automatic);
                Assert.Equal(System.Drawing.Color.Lime, lamp.BackColor);

                program.Click("picResult_Click");
                // A click shows the result at the full 640×480 size of the sheet.
                Assert.Equal(new System.Drawing.Size(640, 480), result.Size);
                program.Click("picResult_MouseLeave");
                // Leaving the picture shrinks it back to 480×360.
                Assert.Equal(new System.Drawing.Size(480, 360), result.Size);
            }
        }

        [Fact]
        public void CalibrationIsSavedAndReadBackOnTheNextEntry()
        {
            using (var program = Start("rdbScanner"))
            {
                // Calibration works on a sheet, so one is placed in the file list first.
                program.Get<ArrayList>("arySelectImageFiles").Add(Draw(program, "20417AABCDABCDAB", "sheet.BMP"));
                program.Dialogs.OnDialog = form =>
                {
                    program.Dialogs.OnDialog = null;
                    Field<NumericUpDown>(form, "nudMaxOffsetTop").Value = 2;
                    Field<NumericUpDown>(form, "nudRowOffset").Value = 1;
                    Field<NumericUpDown>(form, "nudBeplasterPercent").Value = 25;
                    Field<Button>(form, "cmdOK").PerformClick();
                };
                program.Click("cmdCalibration_Click");
                var ini = new IniFile(ProgramHost.Ini);
                // The values go to the card's section of AnswerSheet.ini. RowOffset is stored as
                // ten comma-separated numbers, and only the first was set.
                Assert.Equal("2 1,0,0,0,0,0,0,0,0,0 25", ini.ReadValue("Standard:扫描仪", "MaxOffsetTop") + " "
                    + ini.ReadValue("Standard:扫描仪", "RowOffset") + " " + ini.ReadValue("Standard:扫描仪", "BeplasterPercent"));

                program.Click("cmdPreviousSecond_Click");
                // Zeroing the field shows that the value read back comes from the ini file on
                // entry, not from memory.
                FieldOf(program.Form, "intMaxOffsetTop").SetValue(program.Form, 0);
                program.Click("cmdNextFirst_Click");
                Assert.Equal(2, program.Get<int>("intMaxOffsetTop"));
                Assert.Equal(1, program.Get<int[]>("aryRowOffset")[0]);
                Assert.Equal(25, program.Get<int>("intBeplasterPercent"));
            }
        }
    }
}
