using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace SelvaTor
{
    /// <summary>
    /// Runs the code between Enter and Leave as the configured run-as account (Windows only).
    /// The account is logged on interactively, so it is the current identity while it runs: Active
    /// Directory, remote PowerShell, file shares and local access all see the run-as user.
    /// </summary>
    public class WrapperImpersonationContext
    {
        private const int LOGON32_LOGON_INTERACTIVE = 2;
        private const int LOGON32_PROVIDER_DEFAULT = 0;

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LogonUser(string userName, string domain, string password, int logonType, int logonProvider, out IntPtr token);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        private readonly string domain;
        private readonly string userName;
        private readonly string password;
        private IntPtr token = IntPtr.Zero;
        private WindowsImpersonationContext context;

        public WrapperImpersonationContext(string domain, string userName, string password)
        {
            this.domain = domain;
            this.userName = userName;
            this.password = password;
        }

        /// <summary>
        /// Logs the account on and starts impersonating it. Throws Win32Exception when the logon
        /// fails (for example a wrong password).
        /// </summary>
        public void Enter()
        {
            if (context != null)
                return;
            if (!LogonUser(userName, domain, password, LOGON32_LOGON_INTERACTIVE, LOGON32_PROVIDER_DEFAULT, out token))
            {
                int error = Marshal.GetLastWin32Error();
                token = IntPtr.Zero;
                throw new Win32Exception(error, "Failed to log on as " + domain + "\\" + userName);
            }
            context = WindowsIdentity.Impersonate(token);
        }

        /// <summary>
        /// Returns to the original user. Does nothing when Enter did not succeed.
        /// </summary>
        public void Leave()
        {
            if (context != null)
            {
                context.Undo();
                context.Dispose();
                context = null;
            }
            if (token != IntPtr.Zero)
            {
                CloseHandle(token);
                token = IntPtr.Zero;
            }
        }
    }
}
