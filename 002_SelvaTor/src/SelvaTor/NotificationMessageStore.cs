/*
 * Collects notification and summary text per user name and emails it through the configured SMTP
 * settings, with the current log file or a summary text attached. getUserStore creates a user's
 * buffer on first use, and summary lines are also copied into that user's notification text. The
 * getAll methods join the buffers of every user, or only those flagged as newly created, in sorted
 * user-name order.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SelvaTor
{
    public class UserNotificationMessageStore
    {
        public bool NewUserCreated { get; set; }

        StringBuilder notificationMessage = new StringBuilder();
        StringBuilder summaryMessage = new StringBuilder();

        public void addNotificationMessage(string message)
        {
            // Each message ends with CRLF, so joined buffers keep one message per line.
            notificationMessage.Append(message);
            notificationMessage.Append("\r\n");
        }

        public string getNotificationMessage()
        {
            return notificationMessage.ToString();
        }

        /// <summary>
        /// Appends to both the summary and the notification text, so the notification text holds
        /// every message in call order.
        /// </summary>
        public void addSummaryMessage(string message)
        {
            LoggerSimple.LogDebug("Notification message: " + message);
            summaryMessage.Append(message);
            summaryMessage.Append("\r\n");

            addNotificationMessage(message);
        }

        public string getSummaryMessage()
        {
            return summaryMessage.ToString();
        }
    }

    public class NotificationMessageStore
    {
        /// <summary>
        /// Keyed and sorted by user name, so the combined messages come out in that order rather
        /// than the order users were added.
        /// </summary>
        private IDictionary<string, UserNotificationMessageStore> userNotificationStores =
            new SortedList<string, UserNotificationMessageStore>();

        public UserNotificationMessageStore getUserStore(string userName)
        {
            UserNotificationMessageStore store = null;

            if (userNotificationStores.ContainsKey(userName))
            {
                store = userNotificationStores[userName];
            }
            else
            {
                store = new UserNotificationMessageStore();
                userNotificationStores[userName] = store;
            }

            return store;
        }

        /// <summary>
        /// Sends with the log file attached when it can be read.
        /// </summary>
        public void sendNotification(string[] emails, string subject, string body)
        {
            sendNotification(emails, subject, body, null);
        }

        /// <summary>
        /// Declared async void, so callers cannot await it and send failures are only logged.
        /// Whether anything is attached depends on a readable log file. If attachFileText is set,
        /// that text goes out as summary.txt in UTF-8 instead of the log. If the log cannot be
        /// read, nothing is attached even when attachFileText is given.
        /// </summary>
        public async void sendNotification(string[] emails, string subject, string body, string attachFileText)
        {
            string logFilePath = LoggerSimple.getCurrentLogFilePath();
            byte[] attachmentContent = null;

            if (!String.IsNullOrWhiteSpace(logFilePath))
            {
                try
                {
                    attachmentContent = System.IO.File.ReadAllBytes(logFilePath);
                }
                catch (Exception ae)
                {
                    // The read failure is reported in the body and the mail still goes out without
                    // an attachment.
                    body += "\r\n----Failed to attch log file. " + ae.Message;
                }
            }

            SmtpBralafen smtp = SmtpBralafen.getSmtpSetting();

            // Without an SMTP server setting nothing is sent and only a debug line is written.
            if (smtp != null && smtp.SmtpServer != null)
            {
                try
                {
                    if (attachmentContent == null)
                    {
                        await smtp.sendMail(emails, subject, body);
                    }
                    else
                    {
                        if (!String.IsNullOrWhiteSpace(attachFileText))
                        {
                            await smtp.sendMail(emails, subject, body,
                                "summary.txt",
                                Encoding.UTF8.GetBytes(attachFileText),
                                "text/plain");
                        }
                        else
                        {
                            await smtp.sendMail(emails, subject, body,
                            System.IO.Path.GetFileName(logFilePath),
                            attachmentContent,
                            "text/plain");
                        }
                    }
                }
                catch (Exception e)
                {
                    LoggerSimple.LogError("EMail notification failed: " + e.Message);
                }
            }
            else
            {
                LoggerSimple.LogDebug("SMTP is not configured. No notification will be sent");
            }
        }

        /// <summary>
        /// With newUserOnly true, users whose NewUserCreated flag is false are skipped.
        /// </summary>
        public string getAllNotificationMessages(bool newUserOnly)
        {
            StringBuilder sb = new StringBuilder();

            foreach (var entry in userNotificationStores.Values)
            {
                if (newUserOnly)
                {
                    if (!entry.NewUserCreated)
                    {
                        continue;
                    }
                }
                sb.Append(entry.getNotificationMessage());
            }

            return sb.ToString();
        }

        public string getAllSummaryMessage(bool newUserOnly)
        {
            StringBuilder sb = new StringBuilder();

            foreach (var entry in userNotificationStores.Values)
            {
                if (newUserOnly)
                {
                    if (!entry.NewUserCreated)
                    {
                        continue;
                    }
                }
                sb.Append(entry.getSummaryMessage());
            }

            return sb.ToString();
        }
    }
}
