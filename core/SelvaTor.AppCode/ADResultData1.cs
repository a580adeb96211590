/*
 * Holds one directory user's identity and organizational attributes as plain settable strings,
 * with no behavior or validation of its own.
 */
using System.Web;
using System.Web.Services;
namespace SelvaTor.AppCode
{
    public class ADResultData1
    {
        #region Properties		
        public string ADUserPrincipalName { get; set ; }
        public string ADSamAccountName { get; set; }
        public string ADDisplayName { get; set; }
        public string ADFirstName { get; set; }
        public string ADLastName { get; set; }
        public string ADTitle { get; set; }
        public string ADDepartment { get; set; }
        #endregion
    }

}
