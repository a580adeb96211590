/*
 * Holds one set of outgoing-mail settings and sends HTML mail either through Mailjet, when
 * UseCloud is set, or through an SMTP server. On the cloud path, every sendMail overload adds the
 * DefaultEMail addresses and hands all recipients to one MailJetUtil call. On the SMTP path, the
 * array overloads send one message to DefaultEMail and then one per address. Each of those goes
 * through the single-address overload with attachment arguments, which does the actual SMTP work.
 * Settings round-trip through ToXml and fromXml, and one shared instance is kept in a static field
 * through setSmtpSetting and getSmtpSetting.
 */
using System;
using System.Net.Mail;
using System.Xml.Linq;
using System.Net;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SelvaTor
{
    public class SmtpBralafen
    {
        /// <summary>
        /// Sender used whenever the cloud path is on, or when the full constructor gets no from
        /// address.
        /// </summary>
        private const string CLOUD_EMAIL_SENDER = "alerts@mail-sender.example";
        /// <summary>
        /// Shared current settings. The field stays null until setSmtpSetting is called, and
        /// getSmtpSetting and sendMailToManger both read it.
        /// </summary>
        private static SmtpBralafen smtpSetting = null;
        public string FromAddress { get; set; }
        public string FromName { get; set; }
        public string SmtpUser { get; set; }
        public string SmtpPassword { get; set; }
        public string SmtpServer { get; set; }
        public int SmtpPort { get; set; }
        public bool UseSSL { get; set; }
        public bool UseCloud { get; set; }
        public bool IncludeManager { get; set; }
        public string DefaultEMail { get; set; }

        /// <summary>
        /// Defaults to the cloud path. All other properties stay null, zero or false until set.
        /// </summary>
        public SmtpBralafen()
        {
            UseCloud = true;
        }

        /// <summary>
        /// FromAddress keeps from only in SMTP mode with a non-blank from; otherwise it becomes
        /// CLOUD_EMAIL_SENDER. For example, useCloud = false with a blank from still gives the
        /// cloud sender. FromName is not set here.
        /// </summary>
        public SmtpBralafen(
            string server,
            int port,
            bool ssl,
            string user,
            string pwd,
            string from,
            string defaultEMail,
            bool includeManager = false,
            bool useCloud = true)
        {
            SmtpServer = server;
            SmtpPort = port;
            this.UseSSL = ssl;
            this.IncludeManager = includeManager;
            SmtpUser = user;
            SmtpPassword = pwd;
            DefaultEMail = defaultEMail;
            UseCloud = useCloud;
            if (!useCloud && !string.IsNullOrWhiteSpace(from))
            {
                FromAddress = from;
                return;
            }
            FromAddress = CLOUD_EMAIL_SENDER;
        }

        /// <summary>
        /// On the SMTP path, DefaultEMail is not added: the forwarded call sends only to toEMail,
        /// which may itself hold several separated addresses.
        /// </summary>
        public async Task sendMail(string toEMail, string subject, string body)
        {
            if (this.UseCloud)
            {
                List<string> tos = new List<string>();
                tos.Add(toEMail);
                if (!string.IsNullOrWhiteSpace(this.DefaultEMail))
                {
                    // DefaultEMail may hold several addresses separated by space, comma or
                    // semicolon. Empty entries from adjacent separators are kept here, unlike the
                    // SMTP split, which removes them.
                    string[] dEMails = this.DefaultEMail.Split(' ', ',', ';');
                    foreach (string email in dEMails)
                    {
                        tos.Add(email);
                    }
                }
                await MailJetUtil.senEMailWithAttachmentAsync(this.FromAddress, tos.ToArray(), subject, body, null, null, null);
            }
            else
            {
                await sendMail(toEMail, subject, body, null, null, null);
            }
        }

        /// <summary>
        /// emails may be null. On the cloud path the list can then hold only the DefaultEMail
        /// entries, and if both are empty Mailjet is called with an empty recipient array.
        /// </summary>
        public async Task sendMail(string[] emails, string subject, string body)
        {
            if (this.UseCloud)
            {
                List<string> tos = new List<string>();

                if (emails != null)
                {
                    foreach (string email in emails)
                    {
                        tos.Add(email);
                    }
                }

                if (!string.IsNullOrWhiteSpace(this.DefaultEMail))
                {
                    string[] dEMails = this.DefaultEMail.Split(' ', ',', ';');
                    foreach (string email in dEMails)
                    {
                        tos.Add(email);
                    }
                }
                await MailJetUtil.senEMailWithAttachmentAsync(this.FromAddress, tos.ToArray(), subject, body, null, null, null);
            }
            else
            {
                // On the SMTP path, each send is a separate message awaited in turn. An exception
                // from one send propagates and stops the later ones.
                if (!string.IsNullOrWhiteSpace(this.DefaultEMail))
                {
                    // The whole DefaultEMail string is passed on. The SMTP path splits it on
                    // ' ', ',' and ';'.
                    await sendMail(this.DefaultEMail, subject, body, null, null, null);
                }
                if (emails != null)
                {
                    foreach (string email in emails)
                    {
                        await sendMail(email, subject, body, null, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Same recipient handling as the three-argument array overload, with the attachment
        /// arguments passed unchanged to every send.
        /// </summary>
        public async Task sendMail(string[] emails, string subject, string body, string atfile, byte[] adata, string mediaType)
        {
            if (this.UseCloud)
            {
                List<string> tos = new List<string>();

                if (emails != null)
                {
                    foreach (string email in emails)
                    {
                        tos.Add(email);
                    }
                }

                if (!string.IsNullOrWhiteSpace(this.DefaultEMail))
                {
                    string[] dEMails = this.DefaultEMail.Split(' ', ',', ';');
                    foreach (string email in dEMails)
                    {
                        tos.Add(email);
                    }
                }
                await MailJetUtil.senEMailWithAttachmentAsync(this.FromAddress, tos.ToArray(), subject, body, atfile, adata, mediaType);
            }
            else
            {
                // Each per-address call wraps adata in its own MemoryStream, so every SMTP message
                // gets a separate attachment object.
                if (!string.IsNullOrWhiteSpace(this.DefaultEMail))
                {
                    await sendMail(this.DefaultEMail, subject, body, atfile, adata, mediaType);
                }
                if (emails != null)
                {
                    foreach (string email in emails)
                    {
                        await sendMail(email, subject, body, atfile, adata, mediaType);
                    }
                }
            }
        }

        /// <summary>
        /// Every SMTP send from the other overloads ends in this method. On the cloud path it adds
        /// DefaultEMail like the other overloads do.
        /// </summary>
        public async Task sendMail(string toEMail, string subject, string body, string atfile, byte[] adata, string mediaType)
        {
            if (this.UseCloud)
            {
                List<string> tos = new List<string>();
                tos.Add(toEMail);
                if (!string.IsNullOrWhiteSpace(this.DefaultEMail))
                {
                    string[] dEMails = this.DefaultEMail.Split(' ', ',', ';');
                    foreach (string email in dEMails)
                    {
                        tos.Add(email);
                    }
                }
                await MailJetUtil.senEMailWithAttachmentAsync(this.FromAddress, tos.ToArray(), subject, body, atfile, adata, mediaType);
            }
            else
            {
                try
                {
                    // FromName is set by neither constructor nor by fromXml, so it is null unless
                    // assigned.
                    MailAddress from = new MailAddress(FromAddress, FromName);
                    MailMessage mail = null;
                    // A toEMail containing ' ', ',' or ';' becomes several To addresses on one message.
                    // Otherwise it must be a single valid address. toEMail must not be null.
                    if (toEMail.Contains(',') || toEMail.Contains(';') || toEMail.Trim().Contains(' '))
                    {
                        // Example: "a, b;c" yields three entries, because RemoveEmptyEntries drops
                        // the empty string between ',' and ' '.
                        string[] emails = toEMail.Split(new char[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
                        mail = new MailMessage();
                        mail.From = from;
                        foreach (string email in emails)
                        {
                            mail.To.Add(email);
                        }
                    }
                    else
                    {
                        MailAddress to = new MailAddress(toEMail);
                        mail = new MailMessage(from, to);
                    }
                    mail.IsBodyHtml = true;
                    // The first Replace turns CRLF into </br>. The second handles
                    // Environment.NewLine, which matters where that is "\n" alone.
                    mail.Body = "<html><body>" + body.Replace("\r\n", "</br>").Replace(Environment.NewLine, "</br>") + "</html></body>";

                    // An attachment is added only when both the file name and the bytes are given.
                    if (atfile != null && adata != null)
                    {
                        System.IO.MemoryStream stream = new System.IO.MemoryStream(adata);
                        Attachment attach = new Attachment(stream, atfile, mediaType);
                        mail.Attachments.Add(attach);
                    }
                    mail.Subject = subject;
                    // SmtpPassword is held in the form Crypto.decrypt expects and is decrypted
                    // only here, at send time.
                    NetworkCredential NetworkCred = new NetworkCredential(SmtpUser, Crypto.decrypt(SmtpPassword), "");

                    using (SmtpClient smtp = new SmtpClient(SmtpServer, SmtpPort))
                    {
                        smtp.Credentials = NetworkCred;
                        smtp.EnableSsl = UseSSL;

                        try
                        {

                            // Send blocks until the server answers, so this branch runs
                            // synchronously inside the async method.
                            smtp.Send(mail);
                            LoggerSimple.LogDebug("SMTP", "Sent mail to:" + toEMail + " Subject: " + subject);
                        }
                        catch (Exception ex)
                        {
                            // Send failures are logged here and again by the outer catch. throw;
                            // keeps the original stack trace for the caller.
                            LoggerSimple.LogError("SMTP", "Trying to send mail to:" + toEMail + " Failed to send email", ex);
                            throw;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Also catches failures before the send, such as an address rejected by
                    // MailAddress or MailMessage.To.Add, and then rethrows.
                    LoggerSimple.LogError("SMTP", "Sending mail to:" + toEMail + " Failed.", ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Writes every setting except FromName. The password is written in its stored form, not
        /// decrypted.
        /// </summary>
        public XElement ToXml()
        {
            XElement xele = new XElement(IdentConstants.SMTP);
            xele.Add(new XElement(IdentConstants.SMTP_SERVER, SmtpServer));
            xele.Add(new XElement(IdentConstants.SMTP_PORT, SmtpPort));
            xele.Add(new XElement(IdentConstants.SMTP_USE_SSL, UseSSL));
            xele.Add(new XElement(IdentConstants.SMTP_USE_CLOUD, UseCloud));
            xele.Add(new XElement(IdentConstants.INCLUDE_MANAGER, IncludeManager));

            xele.Add(new XElement(IdentConstants.SMTP_USER, SmtpUser));
            xele.Add(new XElement(IdentConstants.SMTP_PASSWORD, SmtpPassword));
            xele.Add(new XElement(IdentConstants.SMTP_FROM, FromAddress));
            xele.Add(new XElement(IdentConstants.SMTP_DEFAULT_EMAIL, DefaultEMail));
            return xele;
        }

        /// <summary>
        /// An explicit cast of a missing element gives null for string but throws for int and bool.
        /// So the port, SSL and include-manager elements are required, while the string elements
        /// are optional. FromAddress is taken as written, without the constructor's swap to the
        /// cloud sender.
        /// </summary>
        public static SmtpBralafen fromXml(XElement smtpele)
        {
            SmtpBralafen ret = new SmtpBralafen();
            ret.SmtpServer = (string)smtpele.Element(IdentConstants.SMTP_SERVER);
            ret.SmtpPort = (int)smtpele.Element(IdentConstants.SMTP_PORT);
            ret.UseSSL = (bool)smtpele.Element(IdentConstants.SMTP_USE_SSL);
            // When the use-cloud element is missing, the constructor default of true stays.
            if (smtpele.Element(IdentConstants.SMTP_USE_CLOUD) != null)
            {
                ret.UseCloud = (bool)smtpele.Element(IdentConstants.SMTP_USE_CLOUD);
            }
            ret.IncludeManager = (bool)smtpele.Element(IdentConstants.INCLUDE_MANAGER);
            ret.SmtpUser = (string)smtpele.Element(IdentConstants.SMTP_USER);
            ret.SmtpPassword = (string)smtpele.Element(IdentConstants.SMTP_PASSWORD);
            ret.FromAddress = (string)smtpele.Element(IdentConstants.SMTP_FROM);
            ret.DefaultEMail = (string)smtpele.Element(IdentConstants.SMTP_DEFAULT_EMAIL);
            return ret;
        }

        public static SmtpBralafen getSmtpSetting()
        {
            return smtpSetting;
        }

        /// <summary>
        /// Returns false when no settings are stored, otherwise the stored IncludeManager flag.
        /// </summary>
        public static bool sendMailToManger()
        {
            if (smtpSetting == null)
            {
                return false;
            }
            return smtpSetting.IncludeManager;
        }

        /// <summary>
        /// Replaces the shared instance. Passing null makes getSmtpSetting return null and
        /// sendMailToManger return false.
        /// </summary>
        public static void setSmtpSetting(SmtpBralafen smtpBralafen)
        {
            smtpSetting = smtpBralafen;
        }
    }
}
