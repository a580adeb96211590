/*
 * Holds SMTP settings and sends HTML mail either through MailJetUtil when UseCloud is set, or
 * directly through System.Net.Mail's SmtpClient. Every sendMail overload returns a Task.Run task.
 * On the cloud branch, all recipients plus the DefaultEMail entries go into one call. On the
 * direct branch, every send funnels into the six-argument single-address overload, which builds
 * and sends the MailMessage. ToXml and fromXml turn the settings into an XML element and back. A
 * static slot holds one process-wide instance that callers store with setSmtpSetting and read with
 * getSmtpSetting.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;

namespace SelvaTor
{
    public class SmtpBralafen
    {
        public string SmtpServer { get; set; }

        public int SmtpPort { get; set; }

        public bool UseSSL { get; set; }

        public bool UseCloud { get; set; }

        /// <summary>
        /// Stored and serialized here; it is read back only through the static sendMailToManger
        /// check.
        /// </summary>
        public bool IncludeManager { get; set; } 

        public string FromAddress { get; set; }
        
        public string FromName { get; set; }

        public string SmtpUser { get; set; }

        /// <summary>
        /// Kept in the form Crypto.decrypt takes: it is decrypted only at send time and written to
        /// XML unchanged.
        /// </summary>
        public string SmtpPassword { get; set; }

        /// <summary>
        /// One or more addresses separated by spaces, commas or semicolons; whether they are added
        /// depends on the send path, as noted at each one.
        /// </summary>
        public string DefaultEMail { get; set; }

        private const string CLOUD_EMAIL_SENDER = "alerts@notify.example";
        /// <summary>
        /// Process-wide setting shared by the static accessors; null until setSmtpSetting is
        /// called.
        /// </summary>
        private static SmtpBralafen smtpSetting = null;


        /// <summary>
        /// Leaves FromAddress null; fromXml relies on this constructor and then fills the fields
        /// from the element.
        /// </summary>
        public SmtpBralafen()
        {
            UseCloud = true;
        }

        public SmtpBralafen(string server, int port, bool ssl, string user, string pwd, string from, string defaultEMail, bool includeManager = false, bool useCloud = true)
        {
            SmtpServer = server;
            SmtpPort = port;
            UseSSL = ssl;
            IncludeManager = includeManager;

            SmtpUser = user;
            SmtpPassword = pwd;
            DefaultEMail = defaultEMail;
            UseCloud = useCloud;

            // A custom sender is used only for direct SMTP with a non-blank from; otherwise the
            // fixed cloud sender is taken, e.g. useCloud=false with from "" still gives
            // CLOUD_EMAIL_SENDER.
            if (!useCloud && !string.IsNullOrWhiteSpace(from))
            {
                FromAddress = from;
            }
            else
            {
                FromAddress = CLOUD_EMAIL_SENDER;
            }

        }

        public Task sendMail(string toEMail, string subject, string body)
        {
            // Awaiting inside Task.Run means a failure of the inner send faults the returned task
            // instead of being lost.
            return System.Threading.Tasks.Task.Run(async () =>
           {
               if (UseCloud)
               {
                   var tos = new List<string>();
                   tos.Add(toEMail);
                   if (!string.IsNullOrWhiteSpace(DefaultEMail))
                   {
                       // Split keeps empty entries, so "a@x, b@y" adds three entries after
                       // toEMail, the middle one empty.
                       foreach (var te in DefaultEMail.Split(new char[] { ' ', ',', ';' }))
                       {
                           tos.Add(te);
                       }
                   }

                   await MailJetUtil.senEMailWithAttachmentAsync(FromAddress, tos.ToArray(), subject, body, null, null, null);
               }
               else
               {
                   // On the direct SMTP path DefaultEMail is not added here; only toEMail gets the
                   // message.
                   await sendMail(toEMail, subject, body, null, null, null);
               }
           });
        }

        public Task sendMail(string[] emails, string subject, string body)
        {
            return System.Threading.Tasks.Task.Run(async () =>
            {
                if (UseCloud)
                {
                    List<string> tos = new List<string>();
                    // A null array is treated as no recipients; the DefaultEMail entries may still
                    // be sent.
                    if (emails != null)
                    {
                        foreach (var te in emails)
                        {
                            tos.Add(te);
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(DefaultEMail))
                    {
                        foreach (var te in DefaultEMail.Split(new char[] { ' ', ',', ';' }))
                        {
                            tos.Add(te);
                        }
                    }

                    await MailJetUtil.senEMailWithAttachmentAsync(FromAddress, tos.ToArray(), subject, body, null, null, null);
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(DefaultEMail))
                    {
                        // DefaultEMail is rejoined with commas, so the single-recipient overload
                        // also handles addresses separated by spaces.
                        await sendMail(string.Join(",", DefaultEMail.Split(new char[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries)), subject, body, null, null, null);
                    }
                    // Each address gets its own message, sent one after another; if one throws,
                    // the later addresses are not tried and the task faults.
                    if (emails != null)
                    {
                        foreach(var e in emails)
                        {
                            await sendMail(e, subject, body, null, null, null);
                        }
                    }
                }
            });
        }

        public Task sendMail(string[] emails, string subject, string body, string atfile, byte[] adata, string mediaType)
        {
            return System.Threading.Tasks.Task.Run(async () =>
            {
                if (UseCloud)
                {
                    List<string> tos = new List<string>();
                    if (emails != null)
                    {
                        foreach (var te in emails)
                        {
                            tos.Add(te);
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(DefaultEMail))
                    {
                        foreach (var te in DefaultEMail.Split(new char[] { ' ', ',', ';' }))
                        {
                            tos.Add(te);
                        }
                    }

                    await MailJetUtil.senEMailWithAttachmentAsync(FromAddress, tos.ToArray(), subject, body, atfile, adata, mediaType);
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(DefaultEMail))
                    {
                        // Same order as the overload without attachment: one message to the
                        // DefaultEMail addresses, then one per entry in emails, each carrying the
                        // same attachment bytes.
                        await sendMail(string.Join(",", DefaultEMail.Split(new char[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries)), subject, body, atfile, adata, mediaType);
                    }
                    if (emails != null)
                    {
                        foreach (var e in emails)
                        {
                            await sendMail(e, subject, body, atfile, adata, mediaType);
                        }
                    }
                }
            });
        }

        public Task sendMail(string toEMail, string subject, string body, string atfile, byte[] adata, string mediaType)
        {
            return System.Threading.Tasks.Task.Run(async () =>
            {
                if (UseCloud)
                {
                    var tos = new List<string>();
                    tos.Add(toEMail);
                    if (!string.IsNullOrWhiteSpace(DefaultEMail))
                    {
                        foreach (var te in DefaultEMail.Split(new char[] { ' ', ',', ';' }))
                        {
                            tos.Add(te);
                        }
                    }

                    await MailJetUtil.senEMailWithAttachmentAsync(FromAddress, tos.ToArray(), subject, body, atfile, adata, mediaType);
                }
                else
                {
                    // The outer catch covers building the message and decrypting the password,
                    // such as a FormatException for a malformed address or a null toEMail; a send
                    // failure is logged by both catches before it reaches the task.
                    try
                    {
                        var from = new MailAddress(FromAddress, FromName);
                        MailMessage emailMsg = null;
                        // A list like "a@x;b@y" goes into the To collection one part at a time; a
                        // single address becomes the message's only recipient.
                        if (toEMail.Contains(',') || toEMail.Contains(';'))
                        {
                            var toAddrs = toEMail.Split(new char[] { ',', ';' });
                            emailMsg = new MailMessage();
                            emailMsg.From = from;
                            foreach (var addr in toAddrs)
                            {
                                emailMsg.To.Add(addr);
                            }
                        }
                        else
                        {
                            var to = new MailAddress(toEMail);
                            emailMsg = new MailMessage(from, to);
                        }
                        emailMsg.IsBodyHtml = true;
                        // The body is sent as HTML, with each CRLF turned into a break tag so
                        // plain-text line breaks still show.
                        emailMsg.Body = @"<html><body>" + body.Replace("\r\n", "</br>").Replace(System.Environment.NewLine, "</br>") + "</html></body>";
                        // An attachment is added only when both its name and its bytes are given;
                        // mediaType is passed as its content type.
                        if (atfile != null && adata != null)
                        {
                            var ms = new MemoryStream(adata);
                            Attachment at = new Attachment(ms, atfile, mediaType);
                            emailMsg.Attachments.Add(at);
                        }
                        emailMsg.Subject = subject;

                        var auth = new NetworkCredential(SmtpUser, Crypto.decrypt(SmtpPassword), "");

                        // Send is synchronous, so it blocks the thread-pool thread that Task.Run
                        // supplied; the client is disposed once the block ends.
                        using (var smtp = new SmtpClient(SmtpServer, SmtpPort))
                        {
                            smtp.Credentials = auth;
                            smtp.EnableSsl = UseSSL;
                            try
                            {
                                smtp.Send(emailMsg);
                                LoggerSimple.LogDebug("SMTP", "Sent mail to:" + toEMail + " Subject: " + subject);
                            }
                            catch (Exception e)
                            {
                                LoggerSimple.LogError("SMTP", "Trying to send mail to:" + toEMail + " Failed to send email", e);
                                throw;
                            }
                        };
                    }
                    catch (Exception e)
                    {
                        LoggerSimple.LogError("SMTP", "Sending mail to:" + toEMail + " Failed.", e);
                        throw;
                    }
                }
            });
        }

        /// <summary>
        /// FromName is not written, so it does not survive a round trip through fromXml.
        /// </summary>
        public XElement ToXml()
        {
            var smtpele = new XElement(IdentConstants.SMTP);
            smtpele.Add(new XElement(IdentConstants.SMTP_SERVER, SmtpServer));
            smtpele.Add(new XElement(IdentConstants.SMTP_PORT, SmtpPort));
            smtpele.Add(new XElement(IdentConstants.SMTP_USE_SSL, UseSSL));
            smtpele.Add(new XElement(IdentConstants.SMTP_USE_CLOUD, UseCloud));
            smtpele.Add(new XElement(IdentConstants.INCLUDE_MANAGER, IncludeManager));
            smtpele.Add(new XElement(IdentConstants.SMTP_USER, SmtpUser));
            smtpele.Add(new XElement(IdentConstants.SMTP_PASSWORD, SmtpPassword));
            smtpele.Add(new XElement(IdentConstants.SMTP_FROM, FromAddress));
            smtpele.Add(new XElement(IdentConstants.SMTP_DEFAULT_EMAIL, DefaultEMail));
            return smtpele;
        }

        /// <summary>
        /// Server, port and SSL must be present, because the explicit int and bool casts throw on a
        /// missing element, while the string casts give null. A missing cloud flag means true and a
        /// missing manager flag means false, so elements without them still load.
        /// </summary>
        public static SmtpBralafen fromXml(XElement smtpele)
        {
            SmtpBralafen smtp = new SmtpBralafen();
            smtp.SmtpServer = (string)smtpele.Element(IdentConstants.SMTP_SERVER);
            smtp.SmtpPort = (int)smtpele.Element(IdentConstants.SMTP_PORT);
            smtp.UseSSL = (bool)smtpele.Element(IdentConstants.SMTP_USE_SSL);
            smtp.UseCloud = (smtpele.Element(IdentConstants.SMTP_USE_CLOUD) != null) ? (bool)smtpele.Element(IdentConstants.SMTP_USE_CLOUD) : true;
            var eleIn = smtpele.Element(IdentConstants.INCLUDE_MANAGER);
            smtp.IncludeManager = eleIn != null && (bool)eleIn;
            smtp.SmtpUser = (string)smtpele.Element(IdentConstants.SMTP_USER);
            smtp.SmtpPassword = (string)smtpele.Element(IdentConstants.SMTP_PASSWORD);
            smtp.FromAddress = (string)smtpele.Element(IdentConstants.SMTP_FROM);
            smtp.DefaultEMail = (string)smtpele.Element(IdentConstants.SMTP_DEFAULT_EMAIL);
            return smtp;
        }

        public static SmtpBralafen getSmtpSetting()
        {
            return smtpSetting;
        }

        /// <summary>
        /// False when no setting has been stored.
        /// </summary>
        public static bool sendMailToManger()
        {
            return smtpSetting != null && smtpSetting.IncludeManager;
        }

        public static void setSmtpSetting(SmtpBralafen smtpBralafen)
        {
            smtpSetting = smtpBralafen;
        }
    }
}
