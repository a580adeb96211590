namespace SelvaTor
{
    /// <summary>
    /// The identity that MainWindow.TemplateLoad.cs's IndividualUserIdentityDeleteHandler hands over; no
    /// caller reads a member of it.
    /// </summary>
    public class UserIdentity
    {
    }
}
