/*
 * Accepts notification messages one at a time and returns a message string.
 */
namespace SelvaTor
{
    public interface NotificationMessageGenerator
    {
        void addNotificationMessage(string message);

        string getMessage();
    }
}
