// Support mail: SmtpMailModel's inspector values. The server and port come from the environment
// variable SUPPORT_SMTP ("host:port", default localhost:2525, the mail server .ci/run starts);
// the sender is a local test account that server accepts.
using System;
using static Host.Inspector;

namespace Host
{
    public static partial class EntryScene
    {
        public const string MailUser = "game@localhost", MailPassword = "game-test-password";

        static partial void BuildMailParts(App app)
        {
            var server = Environment.GetEnvironmentVariable("SUPPORT_SMTP") ?? "localhost:2525";
            var colon = server.LastIndexOf(':');
            var mail = app.model.Data.Mail;
            mail.SMTP_User_Mail = MailUser;
            mail.SMTP_Password = MailPassword;
            mail.Set("ProtocolUsed", SmtpMailModel.SecureProtocol.TLS)
                .Set("SMTP_Server", server.Substring(0, colon))
                .Set("SMTP_Port_TLS", int.Parse(server.Substring(colon + 1)))
                .Set("_messageSubject", "Dragons: support")
                .Set("_out", "Dragons game");
        }
    }
}
