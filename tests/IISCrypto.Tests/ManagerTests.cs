/*
 * Saves the registry's current settings as a template file, changes the registry, then loads the
 * file and writes it back, checking that the earlier state returns. A second test checks that user
 * templates are keyed by file name without regard to case.
 */
using IISCrypto.Common;
using IISCrypto.Common.Models;
using System;
using System.IO;
using Xunit;

namespace IISCrypto.Tests
{
    public class ManagerTests : TestRegistry
    {
        [Fact]
        public void SavedTemplateLoadsBackAndRestoresTheSettings()
        {
            string fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ictpl");
            SetValue(Schannel + @"\Protocols\TLS 1.0\Server", "Enabled", 0);
            SetValue(Schannel + @"\Ciphers\AES 128/128", "Enabled", -1);
            try
            {
                Manager manager = new Manager();
                manager.LoadCurrentTemplateFromOS();
                manager.SaveTemplateToFile(fileName);
                Assert.Contains("<iisCryptoTemplate version=\"3\">", File.ReadAllText(fileName));

                // These changes come after the save. Restoring must undo the TLS 1.0 change and
                // remove the MD5 value, which was absent when the template was taken.
                SetValue(Schannel + @"\Protocols\TLS 1.0\Server", "Enabled", 1);
                SetValue(Schannel + @"\Hashes\MD5", "Enabled", 0);
                Manager loaded = new Manager();
                loaded.LoadTemplateFromFile(fileName);
                Assert.Equal(Path.GetFileNameWithoutExtension(fileName), loaded.CurrentTemplate.Header.Name);
                Assert.False(loaded.CurrentTemplate.Header.BuiltIn);
                loaded.SaveCurrentTemplateToOS();

                Assert.Equal(0, GetValue(Schannel + @"\Protocols\TLS 1.0\Server", "Enabled"));
                // Restoring a disabled protocol writes DisabledByDefault 1 beside Enabled 0,
                // though only Enabled was set before the save.
                Assert.Equal(1, GetValue(Schannel + @"\Protocols\TLS 1.0\Server", "DisabledByDefault"));
                Assert.Equal(-1, GetValue(Schannel + @"\Ciphers\AES 128/128", "Enabled"));
                Assert.Null(GetValue(Schannel + @"\Hashes\MD5", "Enabled"));
            }
            finally
            {
                File.Delete(fileName);
            }
        }

        [Fact]
        public void UserTemplateIsAddedOnceWhateverItsCase()
        {
            Manager manager = new Manager();

            TemplateFileItemModel first = manager.AddUserTemplateFromFileName("/srv/Web.ictpl");
            TemplateFileItemModel second = manager.AddUserTemplateFromFileName("/srv/WEB.ICTPL");
            manager.AddUserTemplateFromFileName("/srv/other.ictpl");

            // The upper-case name returns the very item added first. The list keeps its first
            // spelling and the order in which items were added.
            Assert.Same(first, second);
            Assert.Equal(new[] { "/srv/Web.ictpl", "/srv/other.ictpl" }, manager.UserTemplates.ConvertAll(t => t.FileName));
            Assert.False(first.BuiltIn);
        }
    }
}
