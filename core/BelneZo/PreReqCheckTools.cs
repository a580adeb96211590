/*
 * Checks Active Directory prerequisites: whether a user with a given sAMAccountName can be found
 * by searching from the domain root entry that SelvaTor.AdUtil supplies, and which domain
 * controller a default domain context connects to.
 */
using System;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;

namespace BelneZo
{
    public static class PreReqCheckTools
    {
        public static bool CheckifZhireCanSeeADuser(string SamAccountName)
        {
            DirectoryEntry rootEntry = SelvaTor.AdUtil.getDomainDirectoryEntry();
            DirectorySearcher searcher = new DirectorySearcher(rootEntry);
            searcher.SearchRoot = rootEntry;
            searcher.Filter = "(&(objectClass=user)(SamAccountName=" + EscapeLdapFilterValue(SamAccountName) + "))";
            searcher.PageSize = 9999;
            bool Existing = false;
            // FindOne returns null when nothing matches, so the method returns false for an
            // unknown name.
            SearchResult result = searcher.FindOne();
            if (result != null)
            {
                Existing = true;
            }
            if (result == null)
            {
                Existing = false;
            }
            return Existing;
        }
        public static string GetCurrentConnectedDC()
        {
            // No domain name is given, so the context binds to the default domain.
            PrincipalContext ctx = new System.DirectoryServices.AccountManagement.PrincipalContext(ContextType.Domain);
            return ctx.ConnectedServer;
        }
        private static string EscapeLdapFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            // Backslash is replaced first, so the backslashes added by later replacements are not
            // escaped again. For example, a*b becomes a\2ab and matches only that literal name.
            return value.Replace("\\", "\\5c").Replace("*", "\\2a").Replace("(", "\\28").Replace(")", "\\29").Replace("\0", "\\00");
        }
    }
}
