// Stand-in for the Mailjet API client (namespaces Mailjet.Client, .Resources, .TransactionalEmails and
// .TransactionalEmails.Response), with only the members the suite's MailJetUtil uses. Mailjet is a server
// these machines lack, and the stand-in does not pretend it was reached: each request or transactional email
// it is asked to send is kept, as the JSON body it would post, in MailjetClient.Kept (thread-safe, for the
// run), and nothing is delivered. PostAsync answers with a failed status (503 Service Unavailable) and an
// error saying so, which MailJetUtil logs as an error; SendTransactionalEmailAsync answers with no message
// results (Messages is empty), which MailJetUtil logs as a message count of 0.
using System.Collections.Generic;
using System.Threading.Tasks;
using Mailjet.Client.TransactionalEmails;
using Mailjet.Client.TransactionalEmails.Response;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Mailjet.Client
{
    public class MailjetClient
    {
        internal const string NotDelivered = "No Mailjet server is reachable from here: the message was kept, not delivered.";

        private static readonly List<string> kept = new List<string>();

        public MailjetClient(string apiKey, string apiSecret)
        {
        }

        /// <summary>The JSON bodies of every request and email this run asked Mailjet to send, oldest first.</summary>
        public static string[] Kept
        {
            get { lock (kept) return kept.ToArray(); }
        }

        public Task<MailjetResponse> PostAsync(MailjetRequest request)
        {
            JObject body = new JObject(request.Body);
            body.AddFirst(new JProperty("Resource", request.Resource == null ? null : request.Resource.Name));
            Keep(body);
            return Task.FromResult(new MailjetResponse(503, NotDelivered));
        }

        public Task<TransactionalEmailResponse> SendTransactionalEmailAsync(TransactionalEmail transactionalEmail)
        {
            Keep(JObject.FromObject(transactionalEmail, JsonSerializer.Create(new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore })));
            return Task.FromResult(new TransactionalEmailResponse());
        }

        private static void Keep(JObject body)
        {
            lock (kept) kept.Add(body.ToString(Formatting.None));
        }
    }

    public class ResourceInfo
    {
        internal ResourceInfo(string name)
        {
            Name = name;
        }

        internal string Name { get; private set; }
    }

    public class MailjetRequest
    {
        internal readonly JObject Body = new JObject();

        public ResourceInfo Resource { get; set; }

        public MailjetRequest Property(string key, object value)
        {
            Body[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
            return this;
        }
    }

    public class MailjetResponse
    {
        private readonly string errorMessage;

        internal MailjetResponse(int statusCode, string errorMessage)
        {
            StatusCode = statusCode;
            this.errorMessage = errorMessage;
        }

        public int StatusCode { get; private set; }

        public bool IsSuccessStatusCode
        {
            get { return StatusCode >= 200 && StatusCode < 300; }
        }

        // Nothing was stored at Mailjet, so there is nothing to count.
        public int GetTotal()
        {
            return 0;
        }

        public int GetCount()
        {
            return 0;
        }

        public string GetErrorInfo()
        {
            return errorMessage;
        }

        public string GetErrorMessage()
        {
            return errorMessage;
        }
    }
}

namespace Mailjet.Client.Resources
{
    public static class Send
    {
        public static readonly ResourceInfo Resource = new ResourceInfo("send");
        public const string FromEmail = "FromEmail";
        public const string FromName = "FromName";
        public const string Subject = "Subject";
        public const string HtmlPart = "Html-part";
        public const string Recipients = "Recipients";
    }
}

namespace Mailjet.Client.TransactionalEmails
{
    public class SendContact
    {
        public SendContact(string email)
        {
            Email = email;
        }

        [JsonProperty]
        internal string Email { get; private set; }
    }

    public class Attachment
    {
        public Attachment(string filename, string contentType, string base64Content)
        {
            Filename = filename;
            ContentType = contentType;
            Base64Content = base64Content;
        }

        [JsonProperty]
        internal string Filename { get; private set; }

        [JsonProperty]
        internal string ContentType { get; private set; }

        [JsonProperty]
        internal string Base64Content { get; private set; }
    }

    public class TransactionalEmail
    {
        internal TransactionalEmail() { }

        [JsonProperty]
        internal SendContact From { get; set; }

        [JsonProperty]
        internal List<SendContact> To { get; set; }

        [JsonProperty]
        internal string Subject { get; set; }

        [JsonProperty("HTMLPart")]
        internal string HtmlPart { get; set; }

        [JsonProperty]
        internal List<Attachment> Attachments { get; set; }
    }

    public class TransactionalEmailBuilder
    {
        private readonly TransactionalEmail email = new TransactionalEmail { To = new List<SendContact>() };

        public TransactionalEmailBuilder WithFrom(SendContact from)
        {
            email.From = from;
            return this;
        }

        public TransactionalEmailBuilder WithSubject(string subject)
        {
            email.Subject = subject;
            return this;
        }

        public TransactionalEmailBuilder WithHtmlPart(string htmlPart)
        {
            email.HtmlPart = htmlPart;
            return this;
        }

        public TransactionalEmailBuilder WithTo(IEnumerable<SendContact> to)
        {
            email.To.AddRange(to);
            return this;
        }

        public TransactionalEmailBuilder WithAttachment(Attachment attachment)
        {
            if (email.Attachments == null)
                email.Attachments = new List<Attachment>();
            email.Attachments.Add(attachment);
            return this;
        }

        public TransactionalEmail Build()
        {
            return email;
        }
    }
}

namespace Mailjet.Client.TransactionalEmails.Response
{
    public class MessageResult
    {
    }

    public class TransactionalEmailResponse
    {
        internal TransactionalEmailResponse()
        {
            Messages = new MessageResult[0];
        }

        public MessageResult[] Messages { get; private set; }
    }
}
