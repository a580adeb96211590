/*
 * Sends HTML email through the Mailjet client, logging the subject, each recipient and the
 * outcome. Each method builds a new MailjetClient from the two class constants and turns every
 * address in tos into a recipient. The two builder-based methods assemble a transactional email
 * with TransactionalEmailBuilder and send it with SendTransactionalEmailAsync. The seven-argument
 * senEMailAsync overload instead posts a property-based Send request with PostAsync. No method
 * catches exceptions from the client, so they surface through the returned task.
 */
using Mailjet.Client;
using Mailjet.Client.Resources;
using Mailjet.Client.TransactionalEmails;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SelvaTor
{
    public class MailJetUtil
    {
        /// <summary>
        /// Credentials passed to every client created in this class.
        /// </summary>
        const string clientId = "YOUR_MAILJET_API_KEY";
        const string clientSecret = "YOUR_MAILJET_API_SECRET";

        /// <summary>
        /// Awaits the send on the caller's context; the response is not checked for success, and
        /// only the number of returned message results is logged.
        /// </summary>
        public async static Task senEMailAsync(string from, string[] tos, string subject, string body)
        {
            LoggerSimple.LogInfo("Sending email. Subject: " + subject);
            MailjetClient client = new MailjetClient(clientId, clientSecret);
            MailjetRequest request = new MailjetRequest()
            {
                Resource = Send.Resource
            };
            List<SendContact> recips = new List<SendContact>();
            
            // A null tos throws before anything is sent; an empty array yields an email with no To
            // contacts.
            foreach (var to in tos)
            {
                recips.Add(new SendContact(to));
                LoggerSimple.LogInfo("Sending email to: " + to);
            }

            var email = new TransactionalEmailBuilder()
                .WithFrom(new SendContact(from))
                .WithSubject(subject)
                .WithHtmlPart(body)
                .WithTo(recips)                
                .Build();

            var response = await client.SendTransactionalEmailAsync(email);
            LoggerSimple.LogInfo("Sent email. Message length: " + response.Messages.Length);
        }

        /// <summary>
        /// Follows the same builder flow as the four-argument senEMailAsync, but runs on the thread
        /// pool via Task.Run and can carry one attachment.
        /// </summary>
        public static Task senEMailWithAttachmentAsync(string from, string[] tos, string subject, string body, string fname, byte[] data, string mediaType)
        {
            return Task.Run(async () =>
            {
                LoggerSimple.LogInfo("Sending email. Subject: " + subject);
                MailjetClient client = new MailjetClient(clientId, clientSecret);
                MailjetRequest request = new MailjetRequest()
                {
                    Resource = Send.Resource
                };
                List<SendContact> recips = new List<SendContact>();

                foreach (var to in tos)
                {
                    recips.Add(new SendContact(to));
                    LoggerSimple.LogInfo("Sending email to: " + to);
                }

                var builder = new TransactionalEmailBuilder()
                    .WithFrom(new SendContact(from))
                    .WithSubject(subject)
                    .WithHtmlPart(body)
                    .WithTo(recips);

                // The attachment is added only for a non-blank fname. Its bytes are
                // Base64-encoded, so data must be non-null in that case or Convert.ToBase64String
                // throws.
                if (!String.IsNullOrWhiteSpace(fname))
                {
                    var attachment = new Attachment(fname, mediaType, Convert.ToBase64String(data));

                    builder.WithAttachment(attachment);
                }

                // Build runs after the optional attachment so the attachment is part of the built
                // message.
                var email = builder.Build();

                var response = await client.SendTransactionalEmailAsync(email);

                LoggerSimple.LogInfo("Sent email. Message length: " + response.Messages.Length);
            });
        }

        /// <summary>
        /// Uses the property-based Send request rather than the builder, and the sender name is
        /// always "Bralafen". A non-success status is logged and the task still completes normally.
        /// </summary>
        public static Task senEMailAsync(string from, string[] tos, string subject, string body, string fname, byte[] data, string mediaType)
        {
            return Task.Run(async () =>
            {
                

                LoggerSimple.LogInfo("Sending email with attachment. Subject: " + subject);

                MailjetClient client = new MailjetClient(clientId, clientSecret);

                JArray recipients = new JArray();

                foreach (var to in tos)
                {
                    // Each recipient becomes a JSON object with a single Email key, the shape
                    // placed under Send.Recipients below.
                    recipients.Add(new JObject {
                        {
                            "Email",
                            to
                        }
                    });
                }

                MailjetRequest request = new MailjetRequest()
                                            {
                                                Resource = Send.Resource
                                            }
                                            .Property(Send.FromEmail, from)
                                            .Property(Send.FromName, "Bralafen")
                                            .Property(Send.Subject, subject)
                                            .Property(Send.HtmlPart, body)
                                            .Property(Send.Recipients, recipients); ;

                // For a non-blank fname, the file goes in as a one-element array under the
                // Attachments property, keyed by content type, file name and content.
                if (!String.IsNullOrWhiteSpace(fname))
                {
                    
                    request.Property(
                        "Attachments",
                        new JArray() { new JObject() {
                            { "Content-type",mediaType },
                            { "Filename",fname},
                            { "content",data}
                        }
                    });
                                        
                }

                var response = await client.PostAsync(request);
                // On success the response's total and count are logged; on failure the status
                // code, error info and error message are each logged separately.
                if (response.IsSuccessStatusCode)
                {
                    LoggerSimple.LogInfo(string.Format("Total: {0}, Count: {1}\n", response.GetTotal(), response.GetCount()));
                }
                else
                {
                    LoggerSimple.LogError(string.Format("StatusCode: {0}\n", response.StatusCode));
                    LoggerSimple.LogError(string.Format("ErrorInfo: {0}\n", response.GetErrorInfo()));
                    LoggerSimple.LogError(string.Format("ErrorMessage: {0}\n", response.GetErrorMessage()));
                }
            });
        }
    }
}
