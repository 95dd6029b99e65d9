/*
 * Tests step 1 of frmMain (exam, answer card, roster and keys) by setting controls and calling the
 * form's own handlers through ProgramHost. Dialogs that the handlers raise are recorded, and the
 * tests compare them with the expected messages. Saved builds a second data access over a fresh
 * dataset, so the tests can check what reached the database and not only what sits in memory. The
 * roster and key tests share one temporary text file for export, import and hand-written input,
 * and the clipboard for paste. Their asserts follow the data through each step: add or import,
 * edit, paste, export, then save and read back.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace AnswerSheet.Tests
{
    /// <summary>Step 1 (考试资料): exam, answer card, roster and keys, through frmMain's own handlers.</summary>
    public class FirstStepTests
    {
        /// <summary>
        /// Each roster or key test overwrites this file before reading it, so the tests do not
        /// depend on its earlier content.
        /// </summary>
        static readonly string TempFile = Path.Combine(ProgramHost.Temp, "first-step.txt");

        /// <summary>A new exam with its name typed and the shipped card chosen.</summary>
        static ProgramHost NewExam(string p_Name)
        {
            var program = new ProgramHost();
            program.Get<ComboBox>("cboExamName").Text = p_Name;
            // Index 0 is the first shipped card. Choosing it fills ten key rows.
            program.Get<ComboBox>("cboAnswerCard").SelectedIndex = 0;
            return program;
        }

        /// <summary>The tables as they stand in the database, read through a second data access.</summary>
        static AnswerSheetDataSet Saved(params string[] p_Tables)
        {
            object[] args = { new AnswerSheetDataSet() };
            // The first non-public instance constructor is invoked with the dataset as its only
            // argument.
            var access = (clsDataAccess)typeof(clsDataAccess).GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance)[0].Invoke(args);
            foreach (string table in p_Tables) access.FillDataSet(table, "");
            // Returns the same dataset given to the constructor, which FillDataSet is expected to
            // have filled with each named table.
            return (AnswerSheetDataSet)args[0];
        }

        static string[] Numbers(DataTable p_Roster)
        {
            // Sorting by student_no makes the order independent of how rows were added or deleted.
            return p_Roster.Select("", "student_no").Select(row => (string)row["student_no"]).ToArray();
        }

        /// <summary>The grid still moves to the cell the user clicks (Mono's DataGrid can get stuck).</summary>
        static void AssertGridFollows(DataGrid p_Grid, int p_Row)
        {
            // Column 1 is used only so that the move is to a real cell. The check is on the row
            // number alone.
            p_Grid.CurrentCell = new DataGridCell(p_Row, 1);
            Assert.Equal(p_Row, p_Grid.CurrentCell.RowNumber);
        }

        [Fact]
        public void NewExamIsSavedAndStepTwoOpens()
        {
            string folder = Path.Combine(ProgramHost.Temp, "first-step-exam");
            // The folder is removed first, so the Directory.Exists check below proves that
            // validating the path created it.
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            using (var program = new ProgramHost())
            {
                // With no exam name typed, Next must only show the prompt and stay on the first
                // tab.
                program.Click("cmdNextFirst_Click");
                Assert.Equal("请输入新的考试名称或选择其它的考试。", program.Dialogs.Last);
                Assert.Equal(0, program.Get<TabControl>("tcMain").SelectedIndex);

                program.Get<ComboBox>("cboExamName").Text = "期中考试";
                // The path goes up one level and back down into the same folder. Validating must
                // turn it into the plain full path, which equals folder.
                program.Set("txtSavePath", "Text", folder + "/../first-step-exam");
                program.Call("txtSavePath_Validating", program.Form, new CancelEventArgs());
                Assert.Equal(folder, program.Get<TextBox>("txtSavePath").Text);
                Assert.True(Directory.Exists(folder));
                program.Get<ComboBox>("cboAnswerCard").SelectedIndex = 0;
                Assert.NotNull(program.Get<PictureBox>("picAnswerCard").Image);
                Assert.True(program.Get<TabControl>("tabControl1").Enabled);
                Assert.Equal(10, program.Data.Key.Rows.Count);
                // A/B mode doubles the key: 10 questions for type A and 10 for type B make the 20
                // rows saved below.
                program.Get<RadioButton>("rdbIsAB").Checked = true;
                program.Get<RadioButton>("rdbScanner").Checked = true;
                program.Set("txtFirstStudentNO", "Text", "20401");
                // Adds one student, numbered from txtFirstStudentNO, so the saved roster holds
                // 20401 alone.
                program.Click("cmdAddStudent_Click");

                // Moving on to step 2 saves the exam, keys and roster. It also sets the operating
                // mode from the radio button and builds the card's item list.
                program.Click("cmdNextFirst_Click");
                Assert.Equal(1, program.Get<TabControl>("tcMain").SelectedIndex);
                Assert.Equal(OperateMode.Scanner, program.Get<OperateMode>("opmCurrentOperateMode"));
                Assert.NotEmpty(program.Get<ArrayList>("alRadioAnswerCardItems"));
                AnswerSheetDataSet saved = Saved("Exam", "Key", "Student");
                DataRow exam = Assert.Single(saved.Exam.Select());
                Assert.Equal(new object[] { "期中考试", true, folder }, new[] { exam["exam_name"], exam["isAB"], exam["save_path"] });
                Assert.Equal(20, saved.Key.Select("answersheet_type IN ('A','B') AND exam_id = " + exam["exam_id"]).Length);
                Assert.Equal(new[] { "20401" }, Numbers(saved.Student));
            }
        }

        [Fact]
        public void EarlierExamComesBackFromTheDatabase()
        {
            using (var program = NewExam("单元测验"))
            {
                program.Get<RadioButton>("rdbIsAB").Checked = true;
                // Question 3's key is set to C before the exam is saved. The test reads it back
                // below after the exam is reloaded.
                program.Data.Key.DefaultView[2].Row["question_key"] = "C";
                string folder = program.Get<TextBox>("txtSavePath").Text;
                // Going to step 2 and back stores the exam, so it appears in the exam list.
                program.Click("cmdNextFirst_Click");
                program.Click("cmdPreviousSecond_Click");
                program.Get<TabControl>("tabControl1").SelectedIndex = 1;

                ComboBox exams = program.Get<ComboBox>("cboExamName");
                // Entry 0 brings back no card, unity mode and no keys. Entry 1 is the exam saved
                // above, and it must restore its folder, card, A/B mode and 20 key rows.
                exams.SelectedIndex = 0;
                Assert.Equal(-1, program.Get<ComboBox>("cboAnswerCard").SelectedIndex);
                Assert.True(program.Get<RadioButton>("rdbUnity").Checked);
                Assert.Equal(0, program.Data.Key.Rows.Count);
                exams.SelectedIndex = 1;
                Assert.Equal(folder, program.Get<TextBox>("txtSavePath").Text);
                Assert.Equal(0, program.Get<ComboBox>("cboAnswerCard").SelectedIndex);
                Assert.True(program.Get<RadioButton>("rdbIsAB").Checked);
                Assert.Equal(20, program.Data.Key.Rows.Count);
                DataRowView third = program.Data.Key.DefaultView[2];
                // The key letter C is also shown as a true value in the C column, next to type A
                // and question number 3.
                Assert.Equal(new object[] { "A", (short)3, "C", true }, new[] { third["answersheet_type"], third["question_no"], third["question_key"], third["C"] });
                AssertGridFollows(program.Get<DataGrid>("dgdKey"), 5);
            }
        }

        [Fact]
        public void DeletingAnExamRemovesItsKeysScoreBookAndAnswers()
        {
            using (var program = NewExam("作废考试"))
            {
                program.Click("cmdNextFirst_Click");
                DataRow sheet = program.Data.ScoreBook.NewRow();
                // The score-book row is tied to the exam that Next just saved.
                sheet["exam_id"] = program.Get<int>("intCurrentExamID");
                sheet["answersheet_type"] = "A";
                sheet["student_no"] = "20401";
                program.Data.ScoreBook.Rows.Add(sheet);
                program.Data.AnswerSheet.Rows.Add(0, (short)1, "A", true, 2f, "A");
                // Writes the hand-made score-book and answer rows to the database, so the delete
                // must remove them too.
                Assert.True(program.Get<clsDataAccess>("myDataAccess").InsertToScoreBookAndAnswerSheet());
                program.Click("cmdPreviousSecond_Click");

                program.Click("cmdDeleteExam_Click");
                // Deleting the exam must empty all four tables and leave one item in the exam
                // list.
                Assert.Equal("“作废考试”的资料已被删除！", program.Dialogs.Last);
                Assert.Single(program.Get<ComboBox>("cboExamName").Items);
                AnswerSheetDataSet saved = Saved("Exam", "Key", "ScoreBook", "AnswerSheet");
                Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { saved.Exam.Rows.Count, saved.Key.Rows.Count, saved.ScoreBook.Rows.Count, saved.AnswerSheet.Rows.Count });
            }
        }

        [Fact]
        public void CardPreviewZoomsOnClickAndShrinksWhenTheMouseLeaves()
        {
            using (var program = new ProgramHost())
            {
                PictureBox picture = program.Get<PictureBox>("picAnswerCard");
                // A click zooms from 320×240 to 576×432, which is the same 4:3 shape at 1.8 times
                // the size. A second click shrinks it back.
                program.Click("picAnswerCard_Click");
                Assert.Equal(new Size(576, 432), picture.Size);
                program.Click("picAnswerCard_Click");
                Assert.Equal(new Size(320, 240), picture.Size);
                program.Click("picAnswerCard_Click");
                // After a zoom, moving the mouse off the picture also shrinks it.
                program.Click("picAnswerCard_MouseLeave");
                Assert.Equal(new Size(320, 240), picture.Size);
            }
        }

        [Fact]
        public void RosterIsAddedEditedImportedPastedExportedAndSaved()
        {
            using (var program = NewExam("名册"))
            {
                DataTable roster = program.Data.Student;
                program.Set("txtFirstStudentNO", "Text", "20401");
                // Each add takes the next number after the last one, giving 20401, 20402, 20403.
                for (int i = 0; i < 3; i++) program.Click("cmdAddStudent_Click");
                Assert.Equal(new[] { "20401", "20402", "20403" }, Numbers(roster));
                DataGrid grid = program.Get<DataGrid>("dgdStudent");
                AssertGridFollows(grid, 1);

                DataRow third = roster.DefaultView[2].Row;
                // A duplicate number and then an empty one are both refused. Each raises its own
                // dialog, and the cell keeps 20403.
                third["student_no"] = "20401";
                Assert.StartsWith("准考证号不能重复", program.Dialogs.Last);
                third["student_no"] = "";
                Assert.StartsWith("准考证号不能为空", program.Dialogs.Last);
                Assert.Equal("20403", third["student_no"]);
                grid.Select(0);
                // Grid row 0 is selected, so 20401 is deleted.
                program.Click("cmdDeleteStudent_Click");
                Assert.Equal(new[] { "20402", "20403" }, Numbers(roster));
                Assert.True((bool)program.Call("ExportStudentToFile", TempFile));
                // Export writes the number, a name and a 0 for each student, separated by tabs.
                Assert.Equal(new[] { "20402\t姓名\t0", "20403\t姓名\t0" }, File.ReadAllLines(TempFile));

                // The second line uses a space and has no third field. It must still be imported,
                // as 30102.
                File.WriteAllText(TempFile, "30101\t张三\t2\n30102 李四\n");
                program.Call("DeleteAllStudents");
                program.Call("ImportStudentFromFile", TempFile);
                // Paste takes tab-separated rows split by CRLF, the second format the roster
                // accepts.
                Clipboard.SetText("30103\t王五\t1.5\r\n30104\t赵六\t0");
                program.Click("cmdPlasterStudent_Click");
                AssertGridFollows(grid, 3);
                program.Click("cmdSaveStudent_Click");
                Assert.Equal("存盘成功！", program.Dialogs.Last);
                DataTable saved = Saved("Student").Student;
                Assert.Equal(new[] { "30101", "30102", "30103", "30104" }, Numbers(saved));
                // Row 2 of the saved table holds a fractional extra score, 1.5, which must survive
                // the save as a float.
                Assert.Equal(new object[] { "王五", 1.5f }, new[] { saved.Rows[2]["student_name"], saved.Rows[2]["append_score"] });
            }
        }

        /// <summary>While the program runs, the paste buttons follow the clipboard (the viewer chain of the user32 stand-in).</summary>
        [Fact]
        public void PasteButtonsFollowTheClipboard()
        {
            using (var program = NewExam("剪贴板"))
            {
                Button[] paste = { program.Get<Button>("cmdPlasterStudent"), program.Get<Button>("cmdPlasterKey") };
                Func<bool, bool> follows = p_Enabled =>
                {
                    // The program learns of clipboard changes through window messages, so the loop
                    // pumps them and polls for up to 10 s.
                    for (DateTime end = DateTime.Now.AddSeconds(10); DateTime.Now < end; Application.DoEvents())
                        if (paste.All(button => button.Enabled == p_Enabled)) return true;
                    return false;
                };
                Clipboard.SetText("20401\t张三");
                Assert.True(follows(true));
                // An image on the clipboard is not roster or key text, so both paste buttons must
                // turn off.
                Clipboard.SetImage(new Bitmap(8, 8));
                Assert.True(follows(false));
            }
        }

        [Fact]
        public void KeysAreEditedBatchSetImportedPastedExportedAndSaved()
        {
            using (var program = NewExam("标准答案"))
            {
                program.Get<TabControl>("tabControl1").SelectedIndex = 1;
                DataView keys = program.Data.Key.DefaultView;
                DataGrid grid = program.Get<DataGrid>("dgdKey");
                // A lower-case key is stored as upper case and ticks only the A box.
                keys[0].Row["question_key"] = "a";
                Assert.Equal(new object[] { "A", true, false }, new[] { keys[0]["question_key"], keys[0]["A"], keys[0]["B"] });
                // The grid must draw the tick. Column 6 (the A box) shows more dark pixels than
                // column 7 next to it.
                Assert.True(Ink(grid, 0, 6) > Ink(grid, 0, 7), "row 1 shows its A box ticked");
                // Question type 1 allows several letters. Ticking C and then A gives "AC", in
                // letter order and not in the order of the ticks.
                keys[1].Row["question_type"] = 1;
                keys[1].Row["C"] = true;
                keys[1].Row["A"] = true;
                Assert.Equal("AC", keys[1]["question_key"]);
                // E is not an allowed key letter. The edit is refused and the key is left empty.
                keys[2].Row["question_key"] = "E";
                Assert.StartsWith("标准答案只能是", program.Dialogs.Last);
                Assert.Equal("", keys[2]["question_key"]);

                // Index 9 of cboEndNo is question 10. With all ten questions at the chosen score
                // the total is 20, which is 2 points each, as the exported line for question 2
                // shows below.
                program.Set("cboEndNo", "SelectedIndex", 9);
                program.Set("cboScore", "SelectedIndex", 4);
                program.Click("cmdBatchModifyKey_Click");
                Assert.Equal("10道题被修改！", program.Dialogs.Last);
                Assert.Equal("满分：20", program.Get<Label>("lblKeySum").Text);
                // A question number the user clears or types as a decimal is refused, not parsed.
                foreach (var number in new[] { Tuple.Create("cboStartNo", ""), Tuple.Create("cboEndNo", "2.5") })
                {
                    ComboBox box = program.Get<ComboBox>(number.Item1);
                    // The selection is cleared first, so the typed text is what gets validated.
                    box.SelectedIndex = -1;
                    box.Text = number.Item2;
                    var check = new CancelEventArgs();
                    program.Call(number.Item1 + "_Validating", box, check);
                    Assert.True(check.Cancel);
                    Assert.Equal("题号不是一个数字！", program.Get<ErrorProvider>("errProvider").GetError(box));
                }
                Assert.True((bool)program.Call("ExportKeyToFile", TempFile));
                Assert.Equal("2\t1\tAC\t2", File.ReadAllLines(TempFile)[1]);

                // Space-separated lines give question 1 the key D at 3 points and question 2 the
                // key BD at 4 points. The other eight questions keep their rows and add nothing,
                // hence 3 + 4 = 7 points.
                File.WriteAllText(TempFile, "1 0 D 3\n2 1 BD 4\n");
                program.Call("DeleteAllKeies");
                program.Call("ImportKeyFromFile", TempFile);
                Assert.Equal(new object[] { 10, "D", "BD", "满分：7" }, new object[] { keys.Count, keys[0]["question_key"], keys[1]["question_key"], program.Get<Label>("lblKeySum").Text });
                AssertGridFollows(grid, 2);
                Clipboard.SetText("3\t0\tC\t1");
                // After the paste and save, only question 3 keeps a key. So pasting replaced the
                // keys imported just before.
                program.Click("cmdPlasterKey_Click");
                program.Click("cmdSaveKey_Click");
                Assert.Equal("存盘成功！", program.Dialogs.Last);
                DataRow[] saved = Saved("Key").Key.Select("question_key <> ''");
                Assert.Equal(new object[] { (short)3, "C", 1f }, new[] { Assert.Single(saved)["question_no"], saved[0]["question_key"], saved[0]["question_score"] });

                // Turning on A/B mode adds a B row for each of the 10 questions. Going back to
                // unity mode leaves 10 rows.
                program.Get<RadioButton>("rdbIsAB").Checked = true;
                Assert.Equal(10, program.Data.Key.Select("answersheet_type = 'B'").Length);
                program.Get<RadioButton>("rdbUnity").Checked = true;
                Assert.Equal(10, keys.Count);
            }
        }

        /// <summary>Dark pixels the key grid paints in a cell.</summary>
        static int Ink(DataGrid p_Grid, int p_Row, int p_Column)
        {
            // The cell bounds are in grid coordinates, which match the bitmap because the whole
            // grid is drawn at the origin.
            Rectangle cell = p_Grid.GetCellBounds(p_Row, p_Column);
            using (var bitmap = new Bitmap(p_Grid.Width, p_Grid.Height))
            {
                p_Grid.DrawToBitmap(bitmap, new Rectangle(Point.Empty, p_Grid.Size));
                int dark = 0;
                // A 2-pixel margin on each side keeps the cell's grid lines out of the count.
                for (int x = cell.Left + 2; x < cell.Right - 2; x++)
                    for (int y = cell.Top + 2; y < cell.Bottom - 2; y++)
                        if (bitmap.GetPixel(x, y).GetBrightness() < 0.3f) dark++;
                return dark;
            }
        }
    }
}
