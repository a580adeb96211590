/*
 * Routes a login to one of two authenticators by the shape of the username, through one lazily
 * created shared manager. Names containing a backslash or an at sign go to AdAuthenticator, and
 * all others go to DefaultAuthenticator, which as shown returns null for every input, so those
 * logins yield no user.
 */
using System.Linq;

namespace SelvaTor
{
    public class BralafenAuthenticationManager
    {
        private static ZNLogManager.ILogger logger = ZNLogManager.LoggerManager.getLogger(typeof(BralafenAuthenticationManager));

        private static BralafenAuthenticationManager   s_instance = null;
        private BralafenAuthenticationManager()
        {
        }


        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static BralafenAuthenticationManager getInstance()
        {
            if (s_instance==null)
            {
                s_instance = new BralafenAuthenticationManager();
            }
            return s_instance;
        }

        /// <summary>
        /// Returns whatever the chosen authenticator returns, and null means no user; a new
        /// authenticator object is made for each call.
        /// </summary>
        public BralafenUser    authenticate(string username, string password)
        {
            BralafenUser   rs = null;
            if (isAdUser(username))
            {
                logger.DebugFormat("validating user: {0}, delagate to AD", username);
                rs = new AdAuthenticator().authenticate(username, password);
            }
            else
            {
                logger.DebugFormat("validating user: {0}, using default authenticator", username);
                rs = new DefaultAuthenticator().authenticate(username, password);
            }
            return rs;
        }

        private bool    isAdUser(string name)
        {
            if (name.Contains('\\') || name.Contains('@'))
                return true;
            return false;
        }
    } //class BralafenAuthenticationManager: authentication delegation
}

namespace SelvaTor
{
    public class DefaultAuthenticator: IAuthenticator
    {
        public BralafenUser authenticate(string username, string password)
        {
            // Rejects every login by returning null, whatever the credentials.
            return null;
        }
    }
}
