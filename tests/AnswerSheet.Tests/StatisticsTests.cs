/*
 * Drives a whole exam through the form's steps. GradedExam enters the exam, paints one sheet per
 * string into the save folder, grades them as a batch and moves on to step 3. The tests then read
 * the ranking, statistics and question grids through Rows, and check the exported files. Each
 * paper has ten questions worth 10 points each. Ink draws a control to a bitmap to see whether its
 * text is visible.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace AnswerSheet.Tests
{
    public class StatisticsTests
    {
        /// <summary>
        /// Every exam saves here, and the export tests read their files from this folder.
        /// </summary>
        static readonly string Save = Path.Combine(ProgramHost.Temp, "statistics-exam");

        /// <summary>
        /// Step 1: exam 期中考试, card Standard, roster 20401-20404, 20511, 20512, key
        /// A: ABCDABCDAB, B: BCDABCDABC (10 points each), scanner. Step 2: the sheets
        /// ("20401AABCDABCDAB": number, paper, answers) are drawn and graded in a batch. Then step 3.
        /// </summary>
        static ProgramHost GradedExam(bool p_AB, params string[] p_Sheets)
        {
            var p = new ProgramHost();
            p.EnterExam("期中考试", Save, "rdbScanner", p_AB, "20401 张三", "20402 李四", "20403 王五", "20404 赵六", "20511 钱七", "20512 孙八");
            var files = p.Get<ArrayList>("arySelectImageFiles");
            foreach (string sheet in p_Sheets)
            {
                // Named after the first five characters, the student number, so each sheet gets
                // its own file in the list the batch grades.
                files.Add(Path.Combine(Save, "in" + sheet.Substring(0, 5) + ".BMP"));
                // Painted with the analyzer the form loaded, so the layout matches the selected
                // card.
                SheetPainter.Paint(p.Get<clsAnswerCardAnalyzer>("myAnalyzer"), sheet, (string)files[files.Count - 1]);
            }
            p.Click("cmdBeginAndPause_Click");
            // One score row per sheet, so a sheet that failed to grade stops the test here.
            Assert.Equal(p_Sheets.Length, p.Data.ScoreBook.Rows.Count);
            p.Click("cmdNextSecond_Click");
            Assert.Equal(2, p.Get<TabControl>("tcMain").SelectedIndex);
            return p;
        }

        /// <summary>100, 60, 90, 90: 20404 and 20512 are absent.</summary>
        static ProgramHost SinglePaperExam()
        {
            // Against the key ABCDABCDAB, 20402 gets the first six right and 7 to 10 (DCBA instead
            // of CDAB) wrong, scoring 60. 20403 and 20511 miss only question 10, scoring 90.
            return GradedExam(false, "20401AABCDABCDAB", "20402AABCDABDCBA", "20403AABCDABCDAA", "20511AABCDABCDAA");
        }

        /// <summary>The grid's rows as "column,column,..." in the shown order.</summary>
        static string[] Rows(ProgramHost p, string p_Grid, params string[] p_Columns)
        {
            var view = (DataView)p.Get<DataGrid>(p_Grid).DataSource;
            // Values are compared as text, so absentee marks and numbers share one format. The row
            // order is the DataView's current order.
            return view.Cast<DataRowView>().Select(r => string.Join(",", p_Columns.Select(c => r[c].ToString()))).ToArray();
        }

        /// <summary>Whether the control, drawn as the window draws it, shows its text (dark pixels inside its border).</summary>
        static bool Ink(Control p_Control)
        {
            using (var bmp = new Bitmap(p_Control.Width, p_Control.Height))
            {
                p_Control.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                // Skips a 4-pixel border so the control's frame doesn't count as text. Anything
                // darker than brightness 0.4 counts as ink.
                for (int x = 4; x < bmp.Width - 4; x++)
                    for (int y = 4; y < bmp.Height - 4; y++)
                        if (bmp.GetPixel(x, y).GetBrightness() < .4) return true;
                return false;
            }
        }

        [Fact]
        public void RankingByTotalWithAbsenteesAndClasses()
        {
            using (var p = SinglePaperExam())
            {
                // Equal totals still get distinct ranks: 20403 and 20511 both have 90 and are
                // ranked 2 and 3.
                Assert.Equal(new[] { "20401,100,1", "20403,90,2", "20511,90,3", "20402,60,4" }, Rows(p, "dgdSort", "student_no", "total_score", "order"));
                Label count = p.Get<Label>("lblAbsenteeCount");
                Assert.Equal("2", count.Text);
                Assert.True(Ink(count));

                p.Set("chkContainAbsentee", "Checked", true);
                // Absentees are listed after the sheets that were sat, marked 缺考, and ranked 5 and
                // 6.
                Assert.Equal(new[] { "20401,100,1", "20403,90,2", "20511,90,3", "20402,60,4", "20404,缺考,5", "20512,缺考,6" }, Rows(p, "dgdSort", "student_no", "score", "order"));

                p.Set("nudClassNoLength", "Value", 3m);
                p.Set("chkApartByClass", "Checked", true);
                // A class number length of 3 splits the roster into classes 204 and 205, and ranks
                // restart at 1 in each class.
                Assert.Equal(new[] { "20401,1", "20403,2", "20402,3", "20404,4", "20511,1", "20512,2" }, Rows(p, "dgdSort", "student_no", "order"));

                // Entered again so ranked, the answer sheet list shows the same ranks.
                p.Click("cmdPreviousThird_Click");
                p.Click("cmdNextSecond_Click");
                // Sorted here because only the ranks, not the list order, are checked. They match
                // the class ranks above.
                Assert.Equal(new[] { "20401,1", "20402,3", "20403,2", "20511,1" }, Rows(p, "dgdAnswerSheetList", "student_no", "order").OrderBy(r => r).ToArray());
            }
        }

        [Fact]
        public void StatisticsPerPaperWithBandsAndQuestions()
        {
            // A: 100, 90, 60; B: 80.
            using (var p = GradedExam(true, "20401AABCDABCDAB", "20402BBCDABCDAAA", "20403AABCDABCDAA", "20511AABCDAAAAAA"))
            {
                string[] columns = { "answersheet_type", "full_mark", "average_score", "max_score", "min_score", "student_count", "excellence", "well", "middling", "pass", "fail" };
                // A holds 100, 90 and 60, averaging 83.33334 as a float. B's sheet has the first 8
                // of BCDABCDABC right, scoring 80. The whole exam averages (250 + 80) / 4 = 82.5.
                Assert.Equal(new[] { "A,100,83.33334,100,60,3,2,0,0,1,0", "B,100,80,80,80,1,0,1,0,0,0", "全部,100,82.5,100,60,4,2,1,0,1,0" }, Rows(p, "dgdStatistics", columns));
                string[] question = { "answersheet_type", "question_no", "question_key", "correct", "A", "B", "C", "D" };
                // Row 9 is A's question 10, whose key is B. 20401 answered B while 20403 and 20511
                // answered A, giving 1 correct, 2 A and 1 B.
                Assert.Equal("A,10,B,1,2,1,0,0", Rows(p, "dgdQuestion", question)[9]);

                p.Set("rdbSheetB", "Checked", true);
                Assert.Equal(new[] { "B,100,80,80,80,1,0,1,0,0,0" }, Rows(p, "dgdStatistics", columns));
                Assert.Equal(10, Rows(p, "dgdQuestion", question).Count(r => r.StartsWith("B,")));
                // B's question 9 has key B; the only B sheet answered A there.
                Assert.Equal("B,9,B,0,1,0,0,0", Rows(p, "dgdQuestion", question)[8]);

                p.Set("rdbSheetA", "Checked", true);
                p.Set("txtExcellenceLowerLimit", "Text", "95");
                p.Click("cmdStatistic_Click");
                // With the limit at 95, only the 100 still counts as excellent.
                Assert.Equal(new[] { "A,100,83.33334,100,60,3,1,0,0,1,0" }, Rows(p, "dgdStatistics", columns));
                // A limit that is cleared or not a number is refused; the statistics stay.
                foreach (string limit in new[] { "", "九十" })
                {
                    p.Set("txtExcellenceLowerLimit", "Text", limit);
                    p.Click("cmdStatistic_Click");
                    // The refusal message appears, and the grid keeps the statistics from the
                    // limit of 95.
                    Assert.Equal("分数段的上下限只能是数字！", p.Dialogs.Last);
                    Assert.Equal(new[] { "A,100,83.33334,100,60,3,1,0,0,1,0" }, Rows(p, "dgdStatistics", columns));
                }
            }
        }

        /// <summary>Each exported table: its name, its header and its first row (tab-separated).</summary>
        static readonly string[][] Tables =
        {
            new[] { "成绩表", "准考证号\t姓名\t得分\t附加分\t总分\t名次", "20401\t张三\t100\t0\t100\t1" },
            new[] { "总体分析表", "考卷\t满分\t平均分\t最高分\t最低分\t总人数\t优秀\t良好\t中等\t及格\t不及格", "全部\t100\t85\t100\t60\t4\t3\t0\t0\t1\t0" },
            new[] { "试题分析表", "考卷\t题号\t题型\t标准答案\t分数\t正确人数\t选Ａ\t选Ｂ\t选Ｃ\t选Ｄ", "A\t1\t0\tA\t10\t4\t4\t0\t0\t0" },
            new[] { "试题得分明细表", "准考证号\t姓名\t得分\t附加分\t总分\t名次\t试卷\t1\t2\t3\t4\t5\t6\t7\t8\t9\t10", "20401\t张三\t100\t0\t100\t1\tA\t10\t10\t10\t10\t10\t10\t10\t10\t10\t10" },
        };

        [Fact]
        public void ExcelExportSavesTheFourSheets()
        {
            using (var p = SinglePaperExam())
            {
                p.Click("cmdOutputExcel_Click");
                // The .XLS is read as plain text lines, each table starting with a bracketed name
                // line.
                string[] lines = File.ReadAllLines(Save + "/统计分析结果.XLS");
                Assert.Equal(4, lines.Count(l => l.StartsWith("[")));
                foreach (string[] table in Tables)
                {
                    int i = Array.IndexOf(lines, "[" + table[0] + "]");
                    // Every table has its name, its header and its first row on the three lines
                    // after the bracket line.
                    Assert.Equal(new[] { table[0], table[1], table[2] }, new[] { lines[i + 1].Trim(), lines[i + 2], lines[i + 3] });
                }
                Assert.Equal("20402\t李四\t60\t0\t60\t4", lines[6]);
            }
        }

        [Fact]
        public void CsvExportWritesTheFourTablesOrSaysItFailed()
        {
            using (var p = SinglePaperExam())
            {
                p.Click("cmdOutputCsvFile_Click");
                Assert.Equal("考试结果已保存到" + Save + "/统计分析结果.CSV！", p.Dialogs.Last);
                // Read with the system's default code page, so the Chinese headers compare as
                // written.
                string[] lines = File.ReadAllLines(Save + "/统计分析结果.CSV", System.Text.Encoding.Default);
                foreach (string[] table in Tables)
                {
                    // In the CSV each table follows a line made of the exam name and the table
                    // name, with commas in place of tabs. The whole-exam average is (100 + 60 + 90
                    // + 90) / 4 = 85.
                    int i = Array.IndexOf(lines, "期中考试" + table[0]);
                    Assert.Equal(new[] { table[1], table[2] }.Select(l => l.Replace('\t', ',')), new[] { lines[i + 1], lines[i + 2] });
                }

                // A folder that doesn't exist makes the export fail with its error message.
                p.Set("txtSavePath", "Text", Save + "/missing");
                p.Click("cmdOutputCsvFile_Click");
                Assert.Equal("将考试结果已保存到" + Save + "/missing/统计分析结果.CSV时出错！", p.Dialogs.Last);
            }
        }

        [Fact]
        public void PrintBlankOpensTheCardsWorkbook()
        {
            using (var p = new ProgramHost())
            {
                p.Get<ComboBox>("cboAnswerCard").SelectedIndex = 0;
                Button print = p.Get<Button>("cmdPrintBlank");
                Assert.True(print.Enabled);
                Assert.True(Ink(print));
                int messages = p.Dialogs.Texts.Count;
                p.Click("cmdPrintBlank_Click");
                // Success is judged by no new message appearing.
                Assert.Equal(messages, p.Dialogs.Texts.Count);
            }
        }

        [Fact]
        public void BackReentersAndTheExitTabEndsTheProgram()
        {
            using (var p = SinglePaperExam())
            {
                p.Click("cmdPreviousThird_Click");
                Assert.Equal(1, p.Get<TabControl>("tcMain").SelectedIndex);
                p.Click("cmdNextSecond_Click");
                // Re-entering step 3 rebuilds the ranking with the same 4 rows and 2 absentees,
                // not duplicates.
                Assert.Equal(4, Rows(p, "dgdSort", "order").Length);
                Assert.Equal("2", p.Get<Label>("lblAbsenteeCount").Text);

                // Selecting the fourth tab disposes the form.
                p.Get<TabControl>("tcMain").SelectedIndex = 3;
                Assert.True(p.Form.IsDisposed);
                // Processes messages still pending after the form was disposed.
                Application.DoEvents();
            }
        }

        [Fact]
        public void ClosingTheWindowEndsTheProgram()
        {
            using (var p = new ProgramHost())
            {
                p.Form.Close();
                Assert.True(p.Form.IsDisposed);
                Application.DoEvents();
            }
        }
    }
}
