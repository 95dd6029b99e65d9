namespace AnswerSheet
{
	using System;

	/// <summary>
	/// Runs an uninstall only on NT 5.x systems, otherwise exits without doing anything.
	/// </summary>
	class Uninstall
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // OSVersion text has a platform prefix, so the match index is above zero when "NT 5"
            // appears.
            if (Environment.OSVersion.ToString().IndexOf("NT 5") > 0)
            {
                // The call does not wait for msiexec, so Main returns immediately.
                System.Diagnostics.Process.Start(@"msiexec", "/X {F8C61D43-26DB-48E4-9621-76F8CD6BA23F}");
            }
        }
	}
}
