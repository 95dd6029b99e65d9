using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace AnswerSheet.Tests
{
    /// <summary>Step 2 in web-camera mode (the camera stand-in shows ANSWERSHEET_CAMERA_IMAGE) and the voice read-out.</summary>
    public class CameraTests : IDisposable
    {
        /// <summary>
        /// Clears the variable after each test, so no later test inherits a camera picture.
        /// </summary>
        public void Dispose() { Environment.SetEnvironmentVariable(WebCamera.ImageVariable, null); }

        static readonly string Picture = Path.Combine(ProgramHost.Temp, "camera-picture.bmp");
        /// <summary>
        /// Used as the exam's save folder. A graded sheet is expected there as &lt;student
        /// number&gt;.BMP.
        /// </summary>
        static readonly string Save = Path.Combine(ProgramHost.Temp, "camera-save");

        /// <summary>Step 1 as a user fills it (card Standard, key ABCDABCDAB at 10 each, input 摄像头), then 下一步.</summary>
        static void Enter(ProgramHost p_Program, string p_Picture)
        {
            // A null value removes the variable. Initialize then fails and the program reports no
            // camera, even if a picture file is left over from an earlier test.
            Environment.SetEnvironmentVariable(WebCamera.ImageVariable, p_Picture);
            p_Program.EnterExam("摄像头考试", Save, "rdbWebCamera", false);
            // Lets the messages posted by the step change run before the test touches the
            // controls.
            Application.DoEvents();
        }

        /// <summary>Draws the camera's picture: p_Values as SheetPainter takes it, or null for a page with no frame.</summary>
        static void Show(string p_Values)
        {
            if (p_Values != null) SheetPainter.Paint(new clsAnswerCardAnalyzer(ProgramHost.Folder + "/AnswerCard/Standard.xml"), p_Values, Picture);
            else SheetPainter.PaintWithoutFrame(Picture);
        }

        /// <summary>Runs p_Start, then pumps messages until p_Done holds (checked by a timer, so also inside the
        /// program's own DoEvents loops) or 20 s pass; p_Stop is then called from that timer.</summary>
        static void Drive(Action p_Start, Func<bool> p_Done, Action p_Stop)
        {
            // The deadline is only a guard. After 20 s p_Stop still runs, and the test's own
            // asserts decide whether the run worked.
            DateTime end = DateTime.Now.AddSeconds(20);
            bool over = false;
            using (Timer timer = new Timer { Interval = 50 })
            {
                // over is set before p_Stop runs. If p_Stop pumps messages and another tick
                // arrives, that tick does nothing, so p_Stop is called once.
                timer.Tick += delegate { if (!over && (p_Done() || DateTime.Now > end)) { over = true; timer.Stop(); p_Stop(); } };
                timer.Start();
                // p_Start may itself loop with DoEvents until the run stops. The timer's ticks
                // still arrive inside that loop, which is why the check lives in the timer and not
                // in the while loop below.
                p_Start();
                while (!over) Application.DoEvents();
            }
        }

        static AnswerSheetDataSet.ScoreBookRow[] Graded(ProgramHost p_Program)
        {
            // Reads the rows kept in memory, not the database.
            return p_Program.Data.ScoreBook.Rows.Cast<AnswerSheetDataSet.ScoreBookRow>().ToArray();
        }

        static ProgramHost Program(string p_Values)
        {
            var program = new ProgramHost();
            if (p_Values != null) Show(p_Values);
            // With no values, no picture is painted and the variable is cleared, so the camera
            // counts as absent.
            Enter(program, p_Values == null ? null : Picture);
            return program;
        }

        [Fact]
        public void NoCameraPictureSaysSoAndDisablesTheControls()
        {
            using (var program = Program(null))
            {
                // Initialize failed, so the program asks for a camera to be connected, and each
                // control that needs frames must stay disabled.
                Assert.Contains("请先将摄像头连接到计算机", program.Get<TextBox>("txtInfo").Text);
                foreach (string name in new[] { "cmdAdjustFormat", "ckbCutWindow", "ckbRealTimeTest", "ckbVoice", "rbtClick", "rbtTime", "rbtAuto", "cmdBeginAndPause" })
                    Assert.False(program.Get<Control>(name).Enabled, name);
            }
        }

        [Fact]
        public void ClickGradesTheCameraPictureIntoTheScoreBook()
        {
            // The ten answers ABCDABCDAA differ from the key ABCDABCDAB only in the last letter.
            // That is 9 of 10 questions at 10 each, hence the 90 below.
            using (var program = Program("20417AABCDABCDAA"))
            {
                // The preview image is set as soon as the camera initializes, before any grading.
                Assert.NotNull(program.Get<PictureBox>("picWindow").Image);
                program.Click("cmdAdjustFormat_Click");
                program.Click("cmdBeginAndPause_Click");
                AnswerSheetDataSet.ScoreBookRow row = Graded(program).Single();
                Assert.Equal("20417", row.student_no);
                Assert.Equal(90f, row.total_score);
                Assert.True(File.Exists(Save + "/20417.BMP"));
                Assert.Contains("正确识别：   1 张", program.Get<TextBox>("txtInfo").Text);
            }
        }

        [Fact]
        public void CropWindowCutsTheCaptureToItsRectangle()
        {
            using (var program = Program("20418AABCDABCDAB"))
            {
                program.Set("ckbCutWindow", "Checked", true);
                frmBecloud becloud = frmBecloud.GetBecloud();
                Assert.True(becloud.Visible);
                // Narrowing the window changes TransparentRectangle. The label and the saved
                // capture both show twice its width and height, so the window is taken at half the
                // capture's scale.
                becloud.picTransparentWindow.Width = 302;   // the right edge dragged in by a few pixels
                Rectangle r = becloud.TransparentRectangle;
                Assert.Equal(r.Width * 2 + " x " + r.Height * 2, program.Get<Label>("lblWindowSize").Text);
                program.Click("cmdBeginAndPause_Click");
                using (Bitmap current = new Bitmap(Save + "/20418.BMP"))
                    Assert.Equal(new Size(r.Width * 2, r.Height * 2), current.Size);
                // With the cropped capture this sheet still scores 100, so the crop kept the whole
                // answer area.
                Assert.Equal(100f, Graded(program).Single().score);
                program.Set("ckbCutWindow", "Checked", false);
                Assert.False(becloud.Visible);
                // With the crop off, the full 640×480 frame is used again.
                Assert.Equal("640 x 480", program.Get<Label>("lblWindowSize").Text);
            }
        }

        [Fact]
        public void RealTimeTestShowsGreenThenRedLampUntilUnchecked()
        {
            using (var program = Program("20417AABCDABCDAB"))
            {
                PictureBox lamp = program.Get<PictureBox>("picPass");
                bool swapped = false;
                Drive(() => program.Set("ckbRealTimeTest", "Checked", true),
                    () =>
                    {
                        // Once the lamp turns lime for the good sheet, the picture is swapped for
                        // a page with no frame. The lamp must then turn red.
                        if (!swapped && lamp.Visible && lamp.BackColor == Color.Lime) { Show(null); swapped = true; }
                        return swapped && lamp.BackColor == Color.Red;
                    },
                    () => program.Set("ckbRealTimeTest", "Checked", false));
                Assert.True(swapped);
                Assert.Equal(Color.Red, lamp.BackColor);
                // One more pass of the message loop lets unchecking hide the lamp. A real-time
                // test only checks the sheet and puts nothing in the score book.
                Application.DoEvents();
                Assert.False(lamp.Visible);
                Assert.Empty(Graded(program));
            }
        }

        [Fact]
        public void TimerGradesAtTheIntervalUntilStopped()
        {
            using (var program = Program("20417AABCDABCDAB"))
            {
                program.Set("rbtTime", "Checked", true);
                // An interval of 1 in the spinner must become 1000 in the timer's Interval.
                program.Set("nudInterval", "Value", 1m);
                // The first click starts timed grading. The run stops once one sheet is graded,
                // with the second click as the pause.
                Drive(() => program.Click("cmdBeginAndPause_Click"), () => Graded(program).Length == 1,
                    () => program.Click("cmdBeginAndPause_Click"));
                Assert.Equal("20417", Graded(program).Single().student_no);
                Assert.Equal(1000, program.Get<Timer>("timMain").Interval);
                Assert.False(program.Get<Timer>("timMain").Enabled);
                Assert.Equal("\r\n阅卷结束！", program.Get<TextBox>("txtInfo").Text);
            }
        }

        [Fact]
        public void AutoSenseWithoutRosterGradesTheStillSheetUntilStopped()
        {
            using (var program = Program("20419AABCDABCDAB"))
            {
                program.Set("rbtAuto", "Checked", true);
                // The same sheet stays in front of the camera, so auto-sense grades it again. The
                // run waits for at least two rows, and every row is expected to carry the same
                // number.
                Drive(() => program.Click("cmdBeginAndPause_Click"), () => Graded(program).Length >= 2,
                    () => program.Click("cmdBeginAndPause_Click"));
                // With no roster the program warns once, and then goes on grading anyway.
                Assert.Contains("您没有录入考生名册", program.Dialogs.Texts.Single());
                Assert.True(Graded(program).Length >= 2);
                Assert.All(Graded(program), row => Assert.Equal("20419", row.student_no));
                Assert.Equal("开始阅卷", program.Get<Button>("cmdBeginAndPause").Text);
            }
        }

        [Fact]
        public void WomanVoiceSpeaksTheScoreFromTheWFiles()
        {
            // Sets the ALSA configuration file for the rest of the process, reached by climbing
            // five folders up from the program folder.
            Environment.SetEnvironmentVariable("ALSA_CONFIG_PATH", Path.GetFullPath(ProgramHost.Folder + "/../../../../../stubs/alsa-null.conf"));
            using (var program = Program("20417AABCDABCDAA"))
            {
                program.Set("ckbVoice", "Checked", true);
                program.Set("rdbWomenVoice", "Checked", true);
                program.Click("cmdBeginAndPause_Click");
                // Reads the private voice object, and then its SoundPlayer, to see which wav file
                // was played last.
                object voice = typeof(frmMain).GetField("myVoice", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(program.Form);
                var player = (System.Media.SoundPlayer)voice.GetType().GetField("sp", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(voice);
                Assert.Equal(ProgramHost.Folder + "/wav/W十.wav", player.SoundLocation);   // 90 = 九十
            }
        }
    }
}
