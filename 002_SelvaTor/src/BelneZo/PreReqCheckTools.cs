/*
 * Helpers for directory prerequisite checks: one looks up a user by sAMAccountName under the
 * domain root with an escaped LDAP filter, and one reports which domain controller a domain
 * context connects to.
 */
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Text;
using SelvaTor;

namespace BelneZo
{
    public static class PreReqCheckTools
    {
        /// <summary>
        /// Returns true when a user object with this SamAccountName can be found under the domain
        /// root entry, and false when FindOne finds none.
        /// </summary>
        public static bool CheckifZhireCanSeeADuser(string SamAccountName)
        {
            var root = AdUtil.getDomainDirectoryEntry();
            var mySearcher = new DirectorySearcher(root);

            mySearcher.SearchRoot = root;
            mySearcher.Filter = "(&(objectClass=user)(SamAccountName=" + EscapeLdapFilterValue(SamAccountName) + "))";
            mySearcher.PageSize = 9999;

            SearchResult rs = null;
            var result = false;

            rs = mySearcher.FindOne();
            if (rs != null) { result = true; }
            if (rs == null) { result = false; }

            return result;
        }


        public static string GetCurrentConnectedDC()
        {
            // The context targets the current domain, and ConnectedServer names the controller it
            // bound to.
            var domainContext = new PrincipalContext(ContextType.Domain);
            var connectedServer = domainContext.ConnectedServer;

            return connectedServer;
        }

        /// <summary>
        /// Escapes the LDAP filter special characters backslash, asterisk, parentheses and NUL as
        /// hex codes, so "a*b" becomes "a\2ab". Null input returns null.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            if (value == null)
            {
                return null;
            }
            var escaped = new StringBuilder();
            foreach (var c in value)
            {
                switch (c)
                {
                    case '\\': escaped.Append("\\5c"); break;
                    case '*': escaped.Append("\\2a"); break;
                    case '(': escaped.Append("\\28"); break;
                    case ')': escaped.Append("\\29"); break;
                    case '\0': escaped.Append("\\00"); break;
                    default: escaped.Append(c); break;
                }
            }
            return escaped.ToString();
        }

    }
}
