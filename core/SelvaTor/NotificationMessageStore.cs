/*
 * Collects notification and summary text per user and mails it out. getUserStore hands out one
 * UserNotificationMessageStore per user name, creating it on first use. Callers add messages to it
 * and may flag it with NewUserCreated. The getAll methods join the stores in user-name order,
 * optionally only the flagged ones. sendNotification mails text through SmtpBralafen, attaching
 * either summary text or the current log file; it logs its failures instead of throwing.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace SelvaTor
{

    /// <summary>
    /// Two buffers per user. Each added message is followed by "\r\n", so joined output keeps one
    /// message per line.
    /// </summary>
    public class UserNotificationMessageStore
    {
        public bool NewUserCreated      { get; set; }

        StringBuilder notificationMessage = new StringBuilder();
        StringBuilder summaryMessage = new StringBuilder();

        public void addNotificationMessage(String message)
        {
            notificationMessage.Append(message);
            notificationMessage.Append("\r\n");
        }

        public String getNotificationMessage()
        {
            return notificationMessage.ToString();
        }

        /// <summary>
        /// A summary message also goes into the notification buffer, so notification text holds
        /// everything. For example, addNotificationMessage("a") then addSummaryMessage("b") gives
        /// notification "a\r\nb\r\n" and summary "b\r\n".
        /// </summary>
        public void addSummaryMessage(String message)
        {
            LoggerSimple.LogDebug("Notification message: " + message);
            summaryMessage.Append(message);
            summaryMessage.Append("\r\n");
            addNotificationMessage(message);
        }

        public String getSummaryMessage()
        {
            return summaryMessage.ToString();
        }

    }
    public class NotificationMessageStore
    {
        /// <summary>
        /// SortedList keeps keys ordered, so the getAll methods emit users by name rather than in
        /// insertion order. A null name throws from ContainsKey.
        /// </summary>
        IDictionary<String, UserNotificationMessageStore> userNotificationStores = new SortedList<String, UserNotificationMessageStore>();

        /// <summary>
        /// Get-or-create: repeated calls with the same name return the same store, so messages
        /// accumulate across calls.
        /// </summary>
        public UserNotificationMessageStore getUserStore(String userName)
        {
            UserNotificationMessageStore res = null;
            if (userNotificationStores.ContainsKey(userName))
            {
                res = userNotificationStores[userName];
            }
            else
            {
                res = new UserNotificationMessageStore();
                userNotificationStores[userName] = res;
            }
            return res;
        }

        public void sendNotification(string[] emails, String subject, String body)
        {
            sendNotification(emails, subject, body, null);
        }

        /// <summary>
        /// Sends a notification email. The given text is attached as summary.txt; without it the
        /// current log file is attached. If there is no log file, or reading it fails, the mail is
        /// sent without any attachment.
        /// </summary>
        public void sendNotification(string[] emails, String subject, String body, String attachFileText)
        {
            // The log is read even when attachFileText is given. summary.txt is attached only if
            // this read succeeded, because the first send branch tests logBytes.
            String logFile = LoggerSimple.getCurrentLogFilePath();
            byte[] logBytes = null;
            if (!String.IsNullOrWhiteSpace(logFile))
            {
                try
                {
                    logBytes = System.IO.File.ReadAllBytes(logFile);
                }
                catch (Exception e)
                {
                    // A read failure is noted in the body and sending continues without an
                    // attachment.
                    body = body + "\r\n----Failed to attch log file. " + e.Message;
                }
            }

            SmtpBralafen smtpConfig = SmtpBralafen.getSmtpSetting();
            if (smtpConfig != null && smtpConfig.SmtpServer != null)
            {
                try
                {
                    if (logBytes == null)
                    {
                        smtpConfig.sendMail(emails, subject, body);
                    }
                    else if (!String.IsNullOrWhiteSpace(attachFileText))
                    {
                        smtpConfig.sendMail(emails, subject, body, "summary.txt", System.Text.Encoding.UTF8.GetBytes(attachFileText), "text/plain");
                    }
                    else
                    {
                        smtpConfig.sendMail(emails, subject, body, Path.GetFileName(logFile), logBytes, "text/plain");
                    }
                }
                catch (Exception e)
                {
                    // Send errors are only logged, so callers cannot tell whether the mail went
                    // out.
                    LoggerSimple.LogError("EMail notification failed: " + e.Message);
                }
            }
            else
            {
                LoggerSimple.LogDebug("SMTP is not configured. No notification will be sent");
            }
        }

        /// <summary>
        /// With newUserOnly true, only stores whose NewUserCreated is set contribute. With false,
        /// every store contributes.
        /// </summary>
        public String getAllNotificationMessages(bool newUserOnly)
        {
            StringBuilder sb = new StringBuilder();
            foreach (UserNotificationMessageStore store in userNotificationStores.Values)
            {
                if (!newUserOnly || store.NewUserCreated)
                {
                    sb.Append(store.getNotificationMessage());
                }
            }
            return sb.ToString();
        }

         public String getAllSummaryMessage(bool newUserOnly)
        {
            StringBuilder sb = new StringBuilder();
            foreach (UserNotificationMessageStore store in userNotificationStores.Values)
            {
                if (!newUserOnly || store.NewUserCreated)
                {
                    sb.Append(store.getSummaryMessage());
                }
            }
            return sb.ToString();
        }





    }
}
