/*
 * Starts a local SMTP server that files each message in a Maildir, sends two messages through
 * SendMailHelper, and reads the stored files. The first send checks that {name} and {code} are
 * replaced in both subject and body, and that both addresses of a semicolon-separated list are in
 * the stored message. The second send uses null credentials and no variables.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Welrizo.Common.Net;
using Xunit;

namespace Welrizo.Common.Tests
{
    public class SendMailTests
    {
        [Fact]
        public void MessageWithReplacedVariablesReachesTheSmtpServer()
        {
            string mailbox = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // Binding to port 0 lets the system choose a free port, which is then released so the
            // server can take it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            // Debian's aiosmtpd, storing each message it receives in a Maildir.
            using (Process server = Process.Start(new ProcessStartInfo("/usr/bin/python3", $"-m aiosmtpd -n -l 127.0.0.1:{port} -c aiosmtpd.handlers.Mailbox {mailbox}") { UseShellExecute = false }))
            {
                try
                {
                    WaitForPort(port);
                    // The server offers no AUTH, so the credentials go unused.
                    SendMailHelper.Send($"127.0.0.1:{port}", "user", "secret", "from@example.com", "Sender", "first@example.com; second@example.com",
                        "Hello {name}", "Dear {name}, your code is {code}.", false, new Dictionary<string, string> { { "{name}", "Ada" }, { "{code}", "42" } });

                    // Single also asserts that exactly one message has arrived so far.
                    string message = File.ReadAllText(Directory.GetFiles(Path.Combine(mailbox, "new")).Single());
                    Assert.Contains("Subject: Hello Ada", message);
                    Assert.Contains("first@example.com", message);
                    Assert.Contains("second@example.com", message);
                    // The UTF-8 body is sent base64 encoded.
                    string body = message.Substring(message.IndexOf("\n\n") + 2).Trim();
                    Assert.Equal("Dear Ada, your code is 42.", Encoding.UTF8.GetString(Convert.FromBase64String(body)));

                    // The port is used without credentials too.
                    SendMailHelper.Send($"127.0.0.1:{port}", null, null, "from@example.com", "Sender", "third@example.com", "Relayed", "No login.", false, null);
                    Assert.Equal(2, Directory.GetFiles(Path.Combine(mailbox, "new")).Length);
                }
                finally
                {
                    server.Kill();
                    Directory.Delete(mailbox, true);
                }
            }
        }

        /// <summary>
        /// Connects until the server accepts. Failed attempts 0 to 99 each sleep 100 ms, so after
        /// about 10 seconds the filter stops matching and the 101st failure's SocketException ends
        /// the test.
        /// </summary>
        private static void WaitForPort(int port)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port)) return;
                }
                catch (SocketException) when (attempt < 100)
                {
                    Thread.Sleep(100);
                }
            }
        }
    }
}
