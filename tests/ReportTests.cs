// What the hire and term runs report, through the first commit's code. Mail goes to an SMTP
// listener on 127.0.0.1 that the test starts itself.
extern alias term;

using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;
using TermProcessor = term::SelvaTor.TermProcessor;

namespace SelvaTor.Tests
{
    public class ReportTests
    {
        [Fact]
        public void Each_leavers_report_mail_holds_only_that_leavers_lines()
        {
            TcpListener smtp = new TcpListener(IPAddress.Loopback, 0);
            smtp.Start();
            try
            {
                SmtpBralafen.setSmtpSetting(new SmtpBralafen("127.0.0.1", ((IPEndPoint)smtp.LocalEndpoint).Port, false, "mailer", Crypto.encrypt("secret"), "term@corp.example", "it@corp.example", false, false));
                List<NewTermData> leavers = new List<NewTermData>();
                foreach (string name in new[] { "leaverone", "leavertwo" })
                {
                    leavers.Add(new NewTermData { UserAdData = new AdUser { SAMAccountName = name, PrincipalName = name + "@corp.example" } });
                }

                new TermProcessor().processTermOprations(leavers, new NewTermDataExchange2007(), new NewTermDataExchange2010());

                // Quoted-printable soft line breaks are joined so the body reads as sent.
                List<string> mails = new[] { CoreJobTests.ReceiveSmtpMessage(smtp), CoreJobTests.ReceiveSmtpMessage(smtp) }.Select(m => m.Replace("=\r\n", "")).ToList();
                string second = mails.Single(m => m.Contains("Subject: ZTerm task execution report: leavertwo"));
                Assert.Contains("account: leavertwo", second);
                Assert.DoesNotContain("leaverone", second);
            }
            finally
            {
                SmtpBralafen.setSmtpSetting(null);
                smtp.Stop();
            }
        }
    }
}
