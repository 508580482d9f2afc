// Stand-in for the Gmail API client (package Google.Apis.Gmail.v1, not served here). It holds only
// the members MSATools calls. Sending does the server's delivery for real: the raw message is
// decoded and written as an .eml file into the "gmail-outbox" folder under the system temp folder.
using Google.Apis.Gmail.v1.Data;
using Google.Apis.Services;

namespace Google.Apis.Gmail.v1
{
    public class GmailService
    {
        public static class Scope
        {
            public const string GmailSend = "https://www.googleapis.com/auth/gmail.send";
        }

        public GmailService(BaseClientService.Initializer initializer)
        {
            ApplicationName = initializer.ApplicationName;
            Users = new UsersResource();
        }

        public string? ApplicationName { get; }

        public UsersResource Users { get; }

        /// <summary>The folder that receives each sent message.</summary>
        public static string OutboxFolder => Path.Combine(Path.GetTempPath(), "gmail-outbox");
    }

    public class UsersResource
    {
        public MessagesResource Messages { get; } = new();

        public class MessagesResource
        {
            public SendRequest Send(Message body, string userId) => new(body, userId);

            public class SendRequest
            {
                private readonly Message _body;
                private readonly string _userId;

                public SendRequest(Message body, string userId)
                {
                    _body = body;
                    _userId = userId;
                }

                /// <summary>
                /// Decodes Raw (base64 or base64url) and delivers it to the outbox; returns the
                /// message with the id it was stored under.
                /// </summary>
                public Message Execute()
                {
                    if (string.IsNullOrEmpty(_userId))
                        throw new ArgumentException("A user id is required.", "userId");
                    if (string.IsNullOrEmpty(_body.Raw))
                        throw new ArgumentException("The message has no raw content.", "body");

                    var raw = _body.Raw.Replace('-', '+').Replace('_', '/');
                    raw = raw.PadRight(raw.Length + (4 - raw.Length % 4) % 4, '=');
                    var bytes = Convert.FromBase64String(raw);

                    var id = Guid.NewGuid().ToString("N");
                    Directory.CreateDirectory(GmailService.OutboxFolder);
                    File.WriteAllBytes(Path.Combine(GmailService.OutboxFolder, id + ".eml"), bytes);

                    return new Message { Id = id, Raw = _body.Raw };
                }
            }
        }
    }
}

namespace Google.Apis.Gmail.v1.Data
{
    public class Message
    {
        public string? Id { get; set; }

        public string? Raw { get; set; }
    }
}
