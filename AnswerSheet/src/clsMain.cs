/*
 * Starts the program: it registers a handler for exceptions thrown on the UI thread, then runs the
 * main form until it closes. The handler passes each exception to an Enterprise Library policy and
 * then shows its message.
 */
using System;
using System.Windows.Forms;
using AnswerSheet;
using System.Diagnostics;
using System.Threading;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace AnswerSheet
{
	/// <summary>
	/// Summary description for clsMain.
	/// </summary>
	public class clsMain
	{
		public clsMain()
		{
		}

        [STAThread]
        private static void Main()
        {
            // Registered before Application.Run so that exceptions from the message loop reach
            // this handler.
            Application.ThreadException += new ThreadExceptionEventHandler(MainUIThreadExceptionHandler);

            frmMain mainForm = new frmMain();
            Application.Run(mainForm);
        }

        private bool PrevInstance()
        {
            string process_name = Process.GetCurrentProcess().ProcessName;
            Process [] self = Process.GetProcessesByName(process_name);
            // More than one process with this name is running, this one included.
            if(self.GetUpperBound(0) > 0)
            { 
                return true;
            }
            return false;
        }

        public static void MainUIThreadExceptionHandler(System.Exception e)
        {
            MainUIThreadExceptionHandler(null, new ThreadExceptionEventArgs(e) );
            return;
        }   
 
        public static void MainUIThreadExceptionHandler(object sender, ThreadExceptionEventArgs t)
        {
            // The policy named here is looked up in the application's configuration.
            ExceptionPolicy.HandleException(t.Exception, "Global Policy");

            MessageBox.Show(t.Exception.Message + '\r' + '\r' + (sender == null ? "" : sender.ToString()),
                "AnswerSheet Encountered a Problem",  
                MessageBoxButtons.OK, MessageBoxIcon.Error, 
                MessageBoxDefaultButton.Button1, 
                MessageBoxOptions.ServiceNotification);

            return;
        }  
	}
}
