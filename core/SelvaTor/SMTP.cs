/*
 * Sends a plain-text "Job Status" email whose body is the message followed by a "Thanks" line,
 * taking server, port, credentials, SSL flag and addresses from an SMTP object.
 */
using System.Net;
using System.Net.Mail;
using System.Text;

namespace SelvaTor
{
    public class SMTP
    {
        public string SMTPServer { get; set; }
        public string SMTPPort { get; set; }
        public bool? UserSSL { get; set; }
        public string SMTPUser { get; set; }
        public string SMTPPassword { get; set; }
        public string SMTPFrom { get; set; }
        public string SMTPTo { get; set; }

        /// <summary>
        /// All settings are read from smtpObject, not from this instance.
        /// </summary>
        public void SendEmail(SMTP smtpObject, string message)
        {
            MailMessage mailMessage = new MailMessage();
            SmtpClient smtpClient = new SmtpClient(smtpObject.SMTPServer);

            mailMessage.From = new MailAddress(smtpObject.SMTPFrom);  //From Address

            mailMessage.To.Add(smtpObject.SMTPTo);  //To address


            mailMessage.Subject = "Job Status"; //Subject of Email  

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(message);
            sb.AppendLine("Thanks");
            mailMessage.Body = sb.ToString();   //body for message  

            smtpClient.Credentials = new NetworkCredential(smtpObject.SMTPUser, smtpObject.SMTPPassword);
            // int.Parse throws when SMTPPort is null or not a whole number, before anything is
            // sent.
            smtpClient.Port = int.Parse(smtpObject.SMTPPort);  //587 or 25  
            // A null UserSSL counts as false.
            smtpClient.EnableSsl = smtpObject.UserSSL.GetValueOrDefault() ? true : false;
            smtpClient.Send(mailMessage); //sending Email  
        }
    }
}
