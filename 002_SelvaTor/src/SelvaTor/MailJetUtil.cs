/*
 * Sends HTML email through the Mailjet client library and logs each step through LoggerSimple.
 * Each method builds its own MailjetClient from the two class constants and collects every address
 * in tos into one recipient list, so a single message goes to all of them, then awaits the send.
 * The two transactional-builder methods differ only in the optional attachment. The seven-argument
 * senEMailAsync instead posts a JSON request to the Send resource, and on failure it logs the
 * status and error details instead of reading a message list.
 */
using System;
using Mailjet.Client;
using Mailjet.Client.Resources;
using System.Threading.Tasks;
using Mailjet.Client.TransactionalEmails;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Mailjet.Client.TransactionalEmails.Response;
using System.Collections.Generic;

namespace SelvaTor
{
    public class MailJetUtil
    {
        private const string clientId = "YOUR_MAILJET_API_KEY";
        private const string clientSecret = "YOUR_MAILJET_API_SECRET";

        /// <summary>
        /// Sends one HTML message to every address in tos. tos must not be null, because the loop
        /// enumerates it directly.
        /// </summary>
        public static async Task senEMailAsync(string from, string[] tos, string subject, string body)
        {
            LoggerSimple.LogInfo("Sending email. Subject: " + subject);

            MailjetClient client = new MailjetClient(clientId, clientSecret);

            List<SendContact> contacts = new List<SendContact>();
            foreach (string to in tos)
            {
                contacts.Add(new SendContact(to));
                LoggerSimple.LogInfo("Sending email to: " + to);
            }
            // The body is set only as the HTML part. No text part is added.
            var email = new TransactionalEmailBuilder()
                .WithFrom(new SendContact(from))
                .WithSubject(subject)
                .WithHtmlPart(body)
                .WithTo(contacts)
                .Build();

            TransactionalEmailResponse response = await client.SendTransactionalEmailAsync(email);
            // Logs how many entries came back in response.Messages, not the size of any message.
            LoggerSimple.LogInfo("Sent email. Message length: " + response.Messages.Length);
        }

        /// <summary>
        /// Same as senEMailAsync, plus an optional attachment. SmtpBralafen sends all its cloud
        /// mail through this method and passes null for the three attachment arguments when there
        /// is none.
        /// </summary>
        public static async Task senEMailWithAttachmentAsync(
            string from,
            string[] tos,
            string subject,
            string body,
            string fname,
            byte[] data,
            string mediaType)
        {
            LoggerSimple.LogInfo("Sending email. Subject: " + subject);
            MailjetClient client = new MailjetClient(clientId, clientSecret);
            List<SendContact> contacts = new List<SendContact>();
            foreach (string to in tos)
            {
                contacts.Add(new SendContact(to));
                LoggerSimple.LogInfo("Sending email to: " + to);
            }
            var email = new TransactionalEmailBuilder()
                .WithFrom(new SendContact(from))
                .WithSubject(subject)
                .WithHtmlPart(body)
                .WithTo(contacts);

            // A null or blank fname means no attachment, so data and mediaType are then ignored
            // and may be null.
            if (!string.IsNullOrWhiteSpace(fname))
            {
                // Mailjet takes attachment content as Base64 text. data must be non-null here,
                // because Convert.ToBase64String rejects null.
                var attchment = new Attachment(fname, mediaType, Convert.ToBase64String(data));
                email.WithAttachment(attchment);
            }
            var theEmail = email.Build();

            TransactionalEmailResponse response = await client.SendTransactionalEmailAsync(theEmail);
            LoggerSimple.LogInfo("Sent email. Message length: " + response.Messages.Length);
        }

        public static async Task senEMailAsync(
            string from,
            string[] tos,
            string subject,
            string body,
            string fname,
            byte[] data,
            string mediaType)
        {
            LoggerSimple.LogInfo("Sending email with attachment. Subject: " + subject);
            MailjetClient client = new MailjetClient(clientId, clientSecret);

            // Each recipient becomes a JSON object with a single Email property.
            JArray rec = new JArray();
            foreach (string to in tos)
            {
                rec.Add(
                    new JObject
                    {
                        { "Email", to }
                    });
            }

            // Builds a request against the Send resource with flat properties. The sender name
            // here is always "Bralafen".
            MailjetRequest request = new MailjetRequest
            {
                Resource = Send.Resource
            }
                .Property("FromEmail", from)
                .Property("FromName", "Bralafen")
                .Property("Subject", subject)
                .Property("Html-Part", body)
                .Property("Recipients", rec);

            if (!string.IsNullOrWhiteSpace(fname))
            {
                request.Property("Attachments", new JArray
            {
                new JObject
                {
                    {"Content-type", mediaType },
                    {"Filename", fname },
                    {"content", data }
                }
            });
            }

            // A non-success status is logged below and not thrown, so the task still completes
            // normally in that case.
            MailjetResponse response = await client.PostAsync(request);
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
        }
    }
}
