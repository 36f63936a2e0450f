/*
 * Template exception that records whether a template needs an upgrade or came from a newer
 * version.
 */
namespace IISCrypto.Common
{
    public class TemplateVersionException : TemplateException
    {
        public enum VersionIssue
        {
            NeedsUpgrade,
            CreatedWithNewerVersion
        }

        public VersionIssue issue = VersionIssue.NeedsUpgrade;
        public VersionIssue Issue { get { return this.issue; } }

        /// <summary>
        /// No message is passed to the base, so Message holds the default exception text.
        /// </summary>
        public TemplateVersionException(VersionIssue issue)
        {
            this.issue = issue;
        }
    }
}
