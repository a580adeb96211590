/*
 * Holds mail server settings and sends a status email with a fixed subject.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Net.Mail;
using System.Net;

namespace SelvaTor
{
    public class SMTP
    {

        public String SMTPServer { get; set; }
        public String SMTPPort { get; set; }
        public Nullable<bool> UserSSL { get; set; }

        public String SMTPUser { get; set; }
        public String SMTPPassword { get; set; }

        public String SMTPFrom { get; set; }
        public String SMTPTo { get; set; }

        /// <summary>
        /// Reads every setting from the smtpObject argument, not from this instance's own
        /// properties.
        /// </summary>
        public void SendEmail(SMTP smtpObject, string message)
        {
            MailMessage msg = new MailMessage();
            SmtpClient smtpClient = new SmtpClient(smtpObject.SMTPServer);

            msg.From = new MailAddress(smtpObject.SMTPFrom);
            // To.Add accepts a comma-separated list of addresses.
            msg.To.Add(smtpObject.SMTPTo);
            msg.Subject = "Job Status";
            StringBuilder bodyText = new StringBuilder();
            bodyText.AppendLine(message);
            bodyText.AppendLine("Thanks");
            msg.Body = bodyText.ToString();

            // Credentials are always set, even when the user and password are null.
            smtpClient.Credentials = new NetworkCredential(smtpObject.SMTPUser, smtpObject.SMTPPassword);
            // A null or non-numeric port throws before sending, and a null UserSSL turns SSL off.
            smtpClient.Port = Int32.Parse(smtpObject.SMTPPort);
            smtpClient.EnableSsl = smtpObject.UserSSL.GetValueOrDefault() == true;
            smtpClient.Send(msg);
        }
    }
}
