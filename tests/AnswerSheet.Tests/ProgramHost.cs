using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace AnswerSheet.Tests
{
    /// <summary>
    /// Starts the program as clsMain does, inside the test process. Application.StartupPath is
    /// pointed at the test output folder, where the program's data files are copied. What the
    /// program writes there, and its registry key, are put back on Dispose.
    /// </summary>
    sealed class ProgramHost : IDisposable
    {
        [DllImport("__Internal")]
        static extern int mono_runtime_set_main_args(int argc, string[] argv);

        public static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
        /// <summary>This run's folder for the files the tests make, apart from other runs on the machine.</summary>
        public static readonly string Temp = Directory.CreateDirectory(Folder + "/tmp").FullName;
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public readonly frmMain Form;
        public readonly Dialogs Dialogs = new Dialogs();
        readonly string iniText, registryKey = (string)typeof(ModifyRegistry).GetField("strSubKey", Any).GetValue(new ModifyRegistry());
        readonly Dictionary<string, object> registry;

        static ProgramHost()
        {
            mono_runtime_set_main_args(1, new[] { Folder + "/AnswerSheet.exe" });
            // Mono's registry for this run alone, so that other runs on the machine do not meet it.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Folder + "/registry");
        }

        /// <summary>p_Registry: values put in the program's registry key before it starts (null: none).</summary>
        public ProgramHost(Dictionary<string, object> p_Registry = null, bool p_FreshDatabase = true)
        {
            iniText = File.Exists(Ini) ? File.ReadAllText(Ini) : null;
            registry = ReadRegistry();
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(registryKey))
            {
                foreach (string name in key.GetValueNames()) key.DeleteValue(name);
                foreach (var pair in p_Registry ?? registry) key.SetValue(pair.Key, pair.Value);
            }
            if (p_FreshDatabase) File.Delete(Folder + "/data/AnswerSheet.mdb");
            // The program's singletons live as long as its process: each start gets new ones.
            typeof(clsDataAccess).GetField("_Instance", Any).SetValue(null, null);
            typeof(frmBecloud).GetField("self", Any).SetValue(null, null);
            Form = new frmMain();
            Form.Show();
            Set("timSplash", "Enabled", false);
            Application.DoEvents();
        }

        public static string Ini { get { return Folder + "/AnswerSheet.ini"; } }

        Dictionary<string, object> ReadRegistry()
        {
            var values = new Dictionary<string, object>();
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(registryKey))
                if (key != null)
                    foreach (string name in key.GetValueNames()) values[name] = key.GetValue(name);
            return values;
        }

        /// <summary>A field of one of the program's objects (a form's control, a value).</summary>
        public static FieldInfo FieldOf(object p_Object, string p_Field) { return p_Object.GetType().GetField(p_Field, Any); }

        public static T Field<T>(object p_Object, string p_Field) { return (T)FieldOf(p_Object, p_Field).GetValue(p_Object); }

        /// <summary>A field of frmMain (a control, a value).</summary>
        public T Get<T>(string p_Field) { return Field<T>(Form, p_Field); }

        public void Set(string p_Control, string p_Property, object p_Value)
        {
            object control = Get<object>(p_Control);
            control.GetType().GetProperty(p_Property).SetValue(control, p_Value, null);
        }

        /// <summary>
        /// Step 1 as a user fills it, then 下一步: exam p_Name, save folder p_Save (emptied first),
        /// card Standard, A/B papers or not, the roster lines imported from a file, keys A: ABCDABCDAB
        /// and B: BCDABCDABC at 10 points each typed into the key rows, input mode p_Mode (a radio button).
        /// </summary>
        public void EnterExam(string p_Name, string p_Save, string p_Mode, bool p_AB, params string[] p_Roster)
        {
            if (Directory.Exists(p_Save)) Directory.Delete(p_Save, true);
            Directory.CreateDirectory(p_Save);
            Set("cboExamName", "Text", p_Name);
            Set("txtSavePath", "Text", p_Save);
            Set("cboAnswerCard", "SelectedIndex", 0);
            Set("rdbIsAB", "Checked", p_AB);
            if (p_Roster.Length > 0)
            {
                string roster = Path.Combine(Temp, "exam-roster.txt");
                File.WriteAllLines(roster, p_Roster);
                Call("ImportStudentFromFile", roster);
            }
            foreach (System.Data.DataRow key in Data.Key.Rows)
            {
                key["question_key"] = "ABCD"[((short)key["question_no"] + ((string)key["answersheet_type"] == "B" ? 0 : -1)) % 4].ToString();
                key["question_score"] = 10f;
            }
            Set(p_Mode, "Checked", true);
            Click("cmdNextFirst_Click");
        }

        /// <summary>Calls a method of frmMain, e.g. a button's Click handler.</summary>
        public object Call(string p_Method, params object[] p_Args)
        {
            foreach (MethodInfo m in typeof(frmMain).GetMethods(Any))
                if (m.Name == p_Method && m.GetParameters().Length == p_Args.Length)
                    return m.Invoke(Form, p_Args);
            throw new MissingMethodException(p_Method);
        }

        public void Click(string p_Handler) { Call(p_Handler, Form, EventArgs.Empty); }

        public AnswerSheetDataSet Data { get { return Form.ds; } }

        public void Dispose()
        {
            Form.Dispose();
            Dialogs.Dispose();
            if (iniText == null) File.Delete(Ini); else File.WriteAllText(Ini, iniText);
            File.Delete(Folder + "/AnswerSheet.flg");
            File.Delete(Folder + "/data/AnswerSheet.mdb");
            typeof(clsDataAccess).GetField("_Instance", Any).SetValue(null, null);
            Registry.LocalMachine.DeleteSubKeyTree(registryKey, false);
            if (registry.Count > 0)
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(registryKey))
                    foreach (var pair in registry) key.SetValue(pair.Key, pair.Value);
        }
    }

    /// <summary>
    /// Answers the program's modal dialogs while a test runs: records each message box's text and
    /// answers it (Yes/OK by default); any other dialog is handed to OnDialog, or cancelled.
    /// </summary>
    sealed class Dialogs : IDisposable
    {
        public readonly List<string> Texts = new List<string>();
        public DialogResult Answer = DialogResult.Yes;
        public Action<Form> OnDialog;
        readonly Timer timer = new Timer { Interval = 100 };

        public Dialogs()
        {
            timer.Tick += delegate
            {
                foreach (Form form in ToArray())
                {
                    if (!form.Modal || !form.Visible) continue;
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                    {
                        Texts.Add((string)text.GetValue(form));
                        var buttons = (MessageBoxButtons)form.GetType().GetField("msgbox_buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                        form.DialogResult = buttons == MessageBoxButtons.YesNo || buttons == MessageBoxButtons.YesNoCancel ? Answer : DialogResult.OK;
                    }
                    else if (OnDialog != null) OnDialog(form);
                    else form.DialogResult = DialogResult.Cancel;
                }
            };
            timer.Start();
        }

        static Form[] ToArray()
        {
            Form[] forms = new Form[Application.OpenForms.Count];
            ((System.Collections.ICollection)Application.OpenForms).CopyTo(forms, 0);
            return forms;
        }

        public string Last { get { return Texts.Count == 0 ? "" : Texts[Texts.Count - 1]; } }

        public void Dispose() { timer.Dispose(); }
    }
}
