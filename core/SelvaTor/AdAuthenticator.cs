/*
 * Finds the domain configured for the user name and tries a domain login with the password.
 * Returns a new BralafenUser on success, or null when no domain matches or the login fails.
 */
using SelvaTor;

namespace SelvaTor
{
    public class AdAuthenticator : IAuthenticator
    {
        public BralafenUser authenticate(string username, string password)
        {
            AdDomainConfig dConfig = AdDomainManager.getInstance().getDomainForUserr(username);
            if (dConfig != null)
            {
                AdDomainDataRetriever retriever = new AdDomainDataRetriever(dConfig);
                if (retriever.canLoginToDomain(username, password))
                {
                    return new BralafenUser(username, password, null);
                }
            }
            return null;
        }
    }
}
