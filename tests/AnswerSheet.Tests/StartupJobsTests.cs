/*
 * Tests the main form's timer-driven jobs through ProgramHost, which reaches private members by
 * name (Get, Set, Call) and records dialogs. Each Tick handler is called directly instead of
 * waiting, so every result depends only on how many ticks ran. The jobs covered are the splash
 * fade, refusal of bad registration codes, and the status-bar text scrolling and wrapping.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static AnswerSheet.Tests.ProgramHost;

namespace AnswerSheet.Tests
{
    public class StartupJobsTests
    {
        [Fact]
        public void SplashFadesThenClosesAndTheTrialIsOfferedRegistration()
        {
            using (var p = new ProgramHost(new Dictionary<string, object>()))
            {
                Form shown = null;
                // Records the dialog form and cancels it, so no user input is needed and the test
                // can check which form was shown.
                p.Dialogs.OnDialog = f => { shown = f; f.DialogResult = DialogResult.Cancel; };
                Form splash = p.Get<Form>("mySplash");
                // After ten ticks the splash is still alive but below 0.25 opacity, and no dialog
                // has appeared yet.
                for (int i = 0; i < 10; i++) p.Call("timSplash_Tick", p.Form, EventArgs.Empty);
                Assert.False(splash.IsDisposed);
                Assert.True(splash.Opacity < .25);
                Assert.Null(shown);

                // The eleventh tick disposes the splash, stops its timer and offers registration.
                p.Call("timSplash_Tick", p.Form, EventArgs.Empty);
                Assert.True(splash.IsDisposed);
                Assert.False(p.Get<Timer>("timSplash").Enabled);
                Assert.IsType<frmRegister>(shown);
            }
        }

        [Fact]
        public void RegisterShowsMachineCodeAndDaysAndRefusesWrongCodes()
        {
            using (var p = new ProgramHost(new Dictionary<string, object>()))
            using (var register = new frmRegister(p.Form))
            {
                // Showing the form fills in its machine code and remaining days, which the next
                // lines read.
                register.Show();
                Assert.Equal(p.Form.GetSN(), Field<TextBox>(register, "txtSN").Text);
                Assert.Contains("还剩 30 天", Field<Label>(register, "lblLastDays").Text);
                // Checked beforehand, so the end of the test can confirm that a refused code
                // leaves the input mode alone.
                p.Set("rdbScanner", "Checked", true);
                MethodInfo click = typeof(frmRegister).GetMethod("cmdRegister_Click", BindingFlags.NonPublic | BindingFlags.Instance);
                // An empty code and a wrong code each produce their own message, in that order.
                // Neither is stored in the registry or the INI file, and the form stays open.
                foreach (string code in new[] { "", "1234-5678" })
                {
                    Field<TextBox>(register, "txtRegisterCode").Text = code;
                    click.Invoke(register, new object[] { register, EventArgs.Empty });
                }
                Assert.Equal(new[] { "请输入注册码。", "注册码不正确，请检查后重新输入。" }, p.Dialogs.Texts);
                Assert.Equal("", new ModifyRegistry().Read("code"));
                Assert.Equal("", new IniFile(ProgramHost.Ini).ReadValue("Register", "RegisterCode"));
                Assert.True(p.Get<RadioButton>("rdbScanner").Checked);
                Assert.True(register.Visible);
            }
        }

        [Fact]
        public void StatusTextScrollsLeftAndWrapsAround()
        {
            using (var p = new ProgramHost(new Dictionary<string, object>()))
            {
                // With the timer off, only the explicit ticks below move the text.
                p.Get<Timer>("timScroll").Enabled = false;
                int left = p.Get<int>("intDisplayRange_Left"), right = p.Get<int>("intDisplayRange_Right");
                Assert.True(left < 0 && right > 0);
                FieldOf(p.Form, "intX_DisplayStart").SetValue(p.Form, 0);
                p.Call("timScroll_Tick", p.Form, EventArgs.Empty);
                // One tick moves the start one pixel left, from 0 to -1.
                Assert.Equal(-1, p.Get<int>("intX_DisplayStart"));

                StatusBar bar = p.Get<StatusBar>("stbMain");
                using (var bmp = new Bitmap(bar.Width, bar.Height))
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    p.Call("stbMain_DrawItem", bar, new StatusBarDrawItemEventArgs(g, bar.Font, new Rectangle(Point.Empty, bmp.Size), 0, DrawItemState.None, p.Get<StatusBarPanel>("sbpInfo")));
                    // Looks for any dark pixel in the first 200 columns as evidence that the panel
                    // text was drawn.
                    Assert.Contains(Enumerable.Range(0, 200 * bmp.Height).Select(i => bmp.GetPixel(i % 200, i / 200)), c => c.GetBrightness() < .5);
                }

                // One pixel past the left limit, so the next tick wraps the start back to the
                // right limit.
                FieldOf(p.Form, "intX_DisplayStart").SetValue(p.Form, left - 1);
                p.Call("timScroll_Tick", p.Form, EventArgs.Empty);
                Assert.Equal(right, p.Get<int>("intX_DisplayStart"));
            }
        }
    }
}
