using System.Linq;


namespace SelvaTor
{
    /// <summary>
    /// User management info from Active Directory
    /// </summary>
    public class AdManager
    {
        //Value is SamAccountName
        public string ADSamAccountName
        { get; set; }

        //Value is DisplayName
        public string ADDisplayName
        { get; set; }

        //Value is given Name
        public string ADFirstName
        { get; set; }

        //Value is Last Name
        public string ADLastName
        { get; set; }

        //Value is Title
        public string ADTitle
        { get; set; }

        //Value is Department
        public string ADDepartment
        { get; set; }

        /// <summary>
        /// Holds only plain values; every field starts as null.
        /// </summary>
        public AdManager()
        {
        }
    }
}
