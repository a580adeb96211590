namespace SelvaTor
{
    /// <summary>
    /// Settings of the dynamic groups job (-dynamicGroup), kept in the settings file. The OS part
    /// makes one group per manager (direct or all reports), the AD part one group per distinct
    /// office, department, title, country, employee type or company; each part has its own OU,
    /// name prefix and group kind (global or not, security or distribution). The Run* values
    /// schedule the daily task.
    /// </summary>
    public class DynamicGroupConfiguration
    {
        public bool IsJobScheduled { get; set; }
        public int RunHour { get; set; }
        public int RunMinute { get; set; }
        public int RunAMPM { get; set; }
        public string RunUserName { get; set; }
        public string RunPassword { get; set; }

        public bool IsDirectChecked { get; set; }
        public bool IsAllReportsChecked { get; set; }
        public string OULocationOS { get; set; }
        public string NamePrefixOS { get; set; }
        public bool IsGlobalCheckedOS { get; set; }
        public bool IsSecurityCheckedOS { get; set; }

        public bool IsOfficeChecked { get; set; }
        public bool IsDepartmentChecked { get; set; }
        public bool IsTitleChecked { get; set; }
        public bool IsCountryChecked { get; set; }
        public bool IsEmployeeTypeChecked { get; set; }
        public bool IsCompanyChecked { get; set; }
        public string OULocationAD { get; set; }
        public string NamePrefixAD { get; set; }
        public bool IsGlobalCheckedAD { get; set; }
        public bool IsSecurityCheckedAD { get; set; }
    }
}
