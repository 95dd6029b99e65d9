// Stand-in for the Enterprise Library Exception Handling Application Block
// (Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.dll): only
// ExceptionPolicy.HandleException, which clsMain's UI exception handler calls.
using System;

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling
{
    /// <summary>
    /// Handles an exception by a named policy. Here every policy writes the exception to
    /// standard error.
    /// </summary>
    public static class ExceptionPolicy
    {
        /// <summary>
        /// Writes the policy name and the exception to standard error.
        /// </summary>
        /// <param name="exceptionToHandle">the exception to handle</param>
        /// <param name="policyName">the name of the policy</param>
        /// <returns>false: the caller need not throw the exception again</returns>
        public static bool HandleException(Exception exceptionToHandle, string policyName)
        {
            try
            {
                Console.Error.WriteLine("[" + policyName + "] " + (exceptionToHandle == null ? "(no exception)" : exceptionToHandle.ToString()));
                Console.Error.Flush();
            }
            catch
            {
                // The handler runs inside the UI exception handler: it must never throw.
            }
            return false;
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.Configuration
{
    // Named by a using directive in frmDetail.cs; nothing in it is used.
}
