namespace SelvaTor
{
    /// <summary>
    /// Returns a BralafenUser for the given username and password.
    /// </summary>
    public interface IAuthenticator
    {
        BralafenUser authenticate(string username, string password);
    }
}
