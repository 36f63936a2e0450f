/*
 * Wraps one SmtpClient, created with a 10-second timeout plus optional port and credentials, and
 * sends mail through it until disposed. The Send overloads chain downward: the variable-replacing
 * overload substitutes placeholders in subject and body, the address-list overload builds a UTF-8
 * MailMessage, and the MailMessage overload hands it to the client. The instance owns the client
 * and releases it in Dispose, so every send must happen before Dispose.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using System.Text;

namespace Welrizo.Common.Net
{
    public class SendMail : IDisposable
    {
        private const int Timeout = 10000;   // given in milliseconds = 10 seconds

        private SmtpClient client;

        public SendMail(string host)
        {
            client = new SmtpClient(host);
            client.Timeout = Timeout;
        }

        public SendMail(string host, int? port, string username, string password) : this(host)
        {
            // Credentials apply only when both username and password are non-blank.
            if (port.HasValue) client.Port = port.Value;
            if (string.IsNullOrWhiteSpace(username) || string.IsNullOrWhiteSpace(password)) return;
            client.UseDefaultCredentials = false;
            client.Credentials = new NetworkCredential(username, password);
        }

        public void Dispose()
        {
            client.Dispose();
        }


        /// <summary>
        /// Each key is replaced in turn, so a replacement value containing another key may be
        /// replaced again; for example {"{name}":"Ann"} turns "Hi {name}" into "Hi Ann". A null
        /// dictionary returns message unchanged.
        /// </summary>
        public static string ReplaceMessageVariables(string message, IDictionary<string, string> replaceVariables)
        {
            if (replaceVariables != null)
            {
                foreach (string key in replaceVariables.Keys)
                {
                    message = message.Replace(key, replaceVariables[key]);
                }
            }
            return message;
        }


        public void Send(MailMessage message)
        {
            client.Send(message);
        }


        public void Send(MailAddress fromAddress, IList<MailAddress> toAddresses, string subject, string body, bool isBodyHtml, IList<Attachment> attachments)
        {
            if (fromAddress == null) throw new ArgumentNullException("fromAddress");
            if (toAddresses == null) throw new ArgumentNullException("toAddresses");

            // Disposing the message after sending also disposes the attachments added to it, so
            // callers cannot reuse those Attachment objects.
            using (MailMessage message = new MailMessage())
            {
                message.From = fromAddress;
                message.Subject = subject;
                message.BodyEncoding = Encoding.UTF8;
                message.Body = body;
                message.IsBodyHtml = isBodyHtml;

                foreach (var toAddress in toAddresses) message.To.Add(toAddress);

                if (attachments != null)
                {
                    foreach (var attachment in attachments)
                    {
                        message.Attachments.Add(attachment);
                    }
                }

                // send the message
                Send(message);
            }
        }


        public void Send(MailAddress fromAddress, IList<MailAddress> toAddresses, string subject, string body, bool isBodyHtml, IList<Attachment> attachments, IDictionary<string, string> replaceVariables)
        {
            // Subject and body share the same variables, so the same placeholders work in both.
            string content = ReplaceMessageVariables(body, replaceVariables);
            string subjectReplace = ReplaceMessageVariables(subject, replaceVariables);

            Send(fromAddress, toAddresses, subjectReplace, content, isBodyHtml, attachments);
        }
    }
}
