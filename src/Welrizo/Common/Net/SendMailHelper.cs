/*
 * Static helpers that create a short-lived SendMail for each call, send one message and dispose
 * it. Overloads narrow their inputs step by step: one recipient or a delimited recipient string
 * becomes a MailAddress list, and a host string may carry a port after a colon. The overload that
 * takes a separate port opens the client with the credentials and does the sending.
 */
using Welrizo.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;

namespace Welrizo.Common.Net
{
    public static class SendMailHelper
    {
        public static void Send(string host, int? port, string username, string password, MailAddress fromAddress, IList<MailAddress> toAddresses, string subject, string body, bool isBodyHtml, IList<Attachment> attachments, IDictionary<string, string> replaceVariables)
        {
            using (SendMail client = new SendMail(host, port, username, password))
            {
                client.Send(fromAddress, toAddresses, subject, body, isBodyHtml, attachments, replaceVariables);
            }
        }

        public static void Send(string host, string username, string password, MailAddress fromAddress, IList<MailAddress> toAddresses, string subject, string body, bool isBodyHtml, IList<Attachment> attachments, IDictionary<string, string> replaceVariables)
        {
            // When portStr is "587", port becomes 587; a blank or null portStr leaves port null,
            // so SmtpClient keeps its default port. A non-numeric port makes Convert.ToInt32 throw
            // FormatException.
            host.TrySplit(new char[] { ':' }, out string hostOnly, out string portStr);
            int? port = null;
            if (!string.IsNullOrWhiteSpace(portStr)) port = Convert.ToInt32(portStr);
            Send(hostOnly, port, username, password, fromAddress, toAddresses, subject, body, isBodyHtml, attachments, replaceVariables);
        }

        public static void Send(string host, string username, string password, string fromEmail, string fromName, string toEmail, string toName, string subject, string body, bool isBodyHtml, IDictionary<string, string> replaceVariables)
        {
            // Single recipient with a display name and no attachments.
            Send(host, username, password, new MailAddress(fromEmail, fromName), new List<MailAddress> { new MailAddress(toEmail, toName) }, subject, body, isBodyHtml, null, replaceVariables);
        }

        public static void Send(string host, string username, string password, string fromEmail, string fromName, string toEmails, string subject, string body, bool isBodyHtml, IList<Attachment> attachments, IDictionary<string, string> replaceVariables)
        {
            // Each split address must be valid for the MailAddress constructor, which throws
            // FormatException otherwise.
            var toAddresses = toEmails.SplitEmailAddresses().Select(ea => new MailAddress(ea)).ToList();
            Send(host, username, password, new MailAddress(fromEmail, fromName), toAddresses, subject, body, isBodyHtml, attachments, replaceVariables);
        }

        public static void Send(string host, string username, string password, string fromEmail, string fromName, string toEmails, string subject, string body, bool isBodyHtml, IDictionary<string, string> replaceVariables)
        {
            Send(host, username, password, fromEmail, fromName, toEmails, subject, body, isBodyHtml, null, replaceVariables);
        }
    }
}
