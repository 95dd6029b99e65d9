/*
 * Checks the main form's state right after startup. ProgramHost starts from the registry values it
 * is given: an empty dictionary for a first run, or machine, code and start-date entries for an
 * expired trial. The tests read the controls and the INI file the form wrote.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace AnswerSheet.Tests
{
    public class StartupTests
    {
        [Fact]
        public void StartsOnStepOneWithTheShippedCard()
        {
            using (var program = new ProgramHost(new Dictionary<string, object>()))
            {
                Assert.Equal(0, program.Get<TabControl>("tcMain").SelectedIndex);
                ComboBox cards = program.Get<ComboBox>("cboAnswerCard");
                Assert.Equal(1, cards.Items.Count);
                Assert.Equal("Standard", cards.GetItemText(cards.Items[0]));
                Assert.Equal("新的考试......", program.Get<ComboBox>("cboExamName").Items[0]);
            }
        }

        [Fact]
        public void FreshTrialEnablesEveryInputMode()
        {
            using (var program = new ProgramHost(new Dictionary<string, object>()))
            {
                foreach (string mode in new[] { "rdbWebCamera", "rdbDigitalCamera", "rdbScanner", "rdbManualInput" })
                    Assert.True(program.Get<RadioButton>(mode).Enabled, mode);
                // A fresh trial has 30 days left. Today's date and the machine code are written to
                // the INI file's Register section.
                Assert.Equal(30, program.Form.intLastDays);
                Assert.Equal(DateTime.Today.ToString("yyyyMMdd"), new IniFile(ProgramHost.Ini).ReadValue("Register", "RegisterDate"));
                Assert.Equal(program.Form.GetSN(), new IniFile(ProgramHost.Ini).ReadValue("Register", "SN"));
            }
        }

        [Fact]
        public void ExpiredTrialLeavesOnlyManualInputAndWritesTheFlag()
        {
            // The start date is 31 days back, one day beyond the 30-day trial, and the code is
            // empty.
            var registry = new Dictionary<string, object> { { "MACHINE", "10QC13SERIAL" }, { "CODE", "" }, { "START", DateTime.Today.AddDays(-31).ToString("yyyyMMdd") } };
            using (var program = new ProgramHost(registry))
            {
                foreach (string mode in new[] { "rdbWebCamera", "rdbDigitalCamera", "rdbScanner" })
                    Assert.False(program.Get<RadioButton>(mode).Enabled, mode);
                Assert.True(program.Get<RadioButton>("rdbManualInput").Checked);
                // The flag file exists while the program runs and is gone once the host is
                // disposed.
                Assert.True(File.Exists(ProgramHost.Folder + "/AnswerSheet.flg"));
                Assert.Contains("已超过试用期", program.Dialogs.Last);
            }
            Assert.False(File.Exists(ProgramHost.Folder + "/AnswerSheet.flg"));
        }
    }
}
