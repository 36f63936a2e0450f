/*
 * Reads the version attribute of the template: version 3 passes through unchanged, a higher
 * version throws TemplateVersionException, and anything lower, including a missing attribute that
 * reads as 0, goes through the version 1 upgrader.
 */
using Welrizo.Common.Serialization;
using System;

namespace IISCrypto.Common.Upgrade
{
	public static class UpgradeTemplate
	{
		public static string CheckTemplate(string template)
		{
			TemplateVersionModel version = Serializer.XmlStringToObject<TemplateVersionModel>(template);
			if (version.Version == 3)
			{
				// No upgrade required
				return template;
			}

			if (version.Version > 3)
			{
				// Unknown higher version
				throw new TemplateVersionException(TemplateVersionException.VersionIssue.CreatedWithNewerVersion);
			}

			// Upgrade the template
			return new UpgradeV1Template().UpgradeToCurrent(template);
		}
	}
}
