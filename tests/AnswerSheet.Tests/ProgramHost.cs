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
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public readonly frmMain Form;
        public readonly Dialogs Dialogs = new Dialogs();
        readonly string iniText, registryKey = (string)typeof(ModifyRegistry).GetField("strSubKey", Any).GetValue(new ModifyRegistry());
        readonly Dictionary<string, object> registry;

        static ProgramHost()
        {
            mono_runtime_set_main_args(1, new[] { Folder + "/AnswerSheet.exe" });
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

        /// <summary>A field of frmMain (a control, a value).</summary>
        public T Get<T>(string p_Field) { return (T)typeof(frmMain).GetField(p_Field, Any).GetValue(Form); }

        public void Set(string p_Control, string p_Property, object p_Value)
        {
            object control = typeof(frmMain).GetField(p_Control, Any).GetValue(Form);
            control.GetType().GetProperty(p_Property).SetValue(control, p_Value, null);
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
