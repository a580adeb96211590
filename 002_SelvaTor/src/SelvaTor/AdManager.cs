using ZNLogManager;
using System.Net.NetworkInformation;
using System.DirectoryServices;
using System.Security.Principal;
using log4net.Config;
using System.DirectoryServices.ActiveDirectory;
using Microsoft.PowerShell;
using ZNLicensing;


namespace SelvaTor
{
    /// <summary>
    /// Plain holder of account fields; the class has no behaviour despite its name.
    /// </summary>
    public class AdManager
    {
        /// <summary>
        /// AD AD Account name
        /// </summary>
        public string ADSamAccountName { get; set; }
        
        /// <summary>
        /// AD Account Display name
        /// </summary>
        public string ADDisplayName { get; set; }
        /// <summary>
        /// AD Account FirstName
        /// </summary>
        public string ADFirstName { get; set; }
        /// <summary>
        /// AD Account LastName
        /// </summary>
        public string ADLastName { get; set; }
        /// <summary>
        /// Ad account title
        /// </summary>
        public string ADTitle { get; set; }
        /// <summary>
        /// AD Account department
        /// </summary>
        public string ADDepartment { get; set; }
    }
}
