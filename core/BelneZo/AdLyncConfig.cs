/*
 * Settings holder: a server name plus an admin user name and password.
 */
using System;


namespace BelneZo
{
    public class AdLyncConfig
    {
        public String ServerName { get; set; }
        public String AdminUserName { get; set; }
        public String AdminUserPassword { get; set; }
    }
}
