/*
 * Loads Uninstall.exe, invokes its private static Main with no arguments, and checks that no
 * msiexec process is running afterwards. The first assert requires that the machine not report an
 * NT 5 version.
 */
using System;
using System.Reflection;
using Xunit;

namespace AnswerSheet.Tests
{
    public class UninstallTests
    {
        [Fact]
        public void OutsideNT5NothingIsStarted()
        {
            Assert.DoesNotContain("NT 5", Environment.OSVersion.ToString());
            Assembly uninstall = Assembly.LoadFrom(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Uninstall.exe"));
            MethodInfo main = uninstall.GetType("AnswerSheet.Uninstall").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            main.Invoke(null, new object[] { new string[0] });
            Assert.Empty(System.Diagnostics.Process.GetProcessesByName("msiexec"));
        }
    }
}
