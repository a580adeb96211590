namespace SelvaTor
{
    /// <summary>
    /// The identity that MainWindow.4.xaml.cs's IndividualUserIdentityDeleteHandler hands over; no
    /// caller reads a member of it.
    /// </summary>
    public class UserIdentity
    {
    }
}
