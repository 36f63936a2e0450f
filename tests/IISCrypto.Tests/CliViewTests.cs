/*
 * Runs the built console program with chosen arguments and Windows versions, then checks its exit
 * code and text against registry values written through TestRegistry. Each test starts from the
 * registry its base constructor emptied, so any setting not written here shows as <null>. Which
 * lines appear depends on the version: the default 10.0.20348 includes TLS 1.3 and HTTP3,
 * 10.0.17763 drops them, 6.2.9200 stops at an unsupported-OS text, and 6.3.9600 goes on to the
 * view.
 */
using IISCrypto.Common.Properties;
using Microsoft.Win32;
using System;
using System.Reflection;
using Xunit;

namespace IISCrypto.Tests
{
    public class CliViewTests : TestRegistry
    {
        [Fact]
        public void ViewShowsEachSettingFromTheRegistry()
        {
            // A DWORD of -1 is reported as Enabled just like 1, and 0 is reported as Disabled.
            SetValue(Schannel + @"\Protocols\TLS 1.2\Server", "Enabled", -1);
            SetValue(Schannel + @"\Protocols\TLS 1.0\Server", "Enabled", 0);
            SetValue(Schannel + @"\Protocols\TLS 1.1\Client", "Enabled", 1);
            SetValue(Schannel + @"\Ciphers\RC4 128/128", "Enabled", 0);
            SetValue(Schannel + @"\KeyExchangeAlgorithms\Diffie-Hellman", "ServerMinKeyBitLength", 2048);
            SetValue(CipherSuitesKey, "Functions", "TLS_AES_256_GCM_SHA384,TLS_AES_128_GCM_SHA256", RegistryValueKind.String);

            var (exitCode, output) = RunCli("--view");

            Assert.Equal(0, exitCode);
            Assert.Contains("Server protocol TLS 1.2: Enabled\n", output);
            Assert.Contains("Server protocol TLS 1.0: Disabled\n", output);
            Assert.Contains("Client protocol TLS 1.1: Enabled\n", output);
            // Entries never written, such as client TLS 1.2 and hash SHA256, still get a line and
            // read as <null>.
            Assert.Contains("Client protocol TLS 1.2: <null>\n", output);
            Assert.Contains("Cipher RC4 128/128: Disabled\n", output);
            Assert.Contains("Hash SHA256: <null>\n", output);
            Assert.Contains("DHE Minimum Key Length: 2048\n", output);
            Assert.Contains("Configured Cipher Suites: TLS_AES_256_GCM_SHA384,TLS_AES_128_GCM_SHA256\n", output);
            Assert.Contains("Server protocol TLS 1.3: <null>\n", output);
            Assert.Contains("Enable HTTP3: <null>\n", output);
        }

        [Fact]
        public void SettingsOfANewerWindowsAreLeftOutOnAnOlderOne()
        {
            var (exitCode, output) = RunCli("--view", "10.0.17763");

            Assert.Equal(0, exitCode);
            Assert.Contains("Server protocol TLS 1.2: <null>\n", output);
            Assert.DoesNotContain("TLS 1.3", output);
            Assert.DoesNotContain("HTTP3", output);
            Assert.DoesNotContain("AltSvc", output);
        }

        [Fact]
        public void HelpIsShownWithExitCode1WithoutAnAction()
        {
            // The empty string, an unknown option and --verbose alone all lack an action, so each
            // gets the usage text and exit code 1, just like the help switches.
            foreach (string arguments in new[] { "-?", "--help", "", "--bogus", "--verbose" })
            {
                var (exitCode, output) = RunCli(arguments);

                Assert.Equal(1, exitCode);
                Assert.Contains("Usage: IISCrypto.exe <options>", output);
                Assert.Contains("IISCrypto - 3.0 (-cli)Welrizo.", output);
                Assert.DoesNotContain("Viewing current settings", output);
            }
        }

        [Fact]
        public void Windows2012StopsAtTheUnsupportedText()
        {
            // The unsupported text is formatted with the built program's own major and minor
            // version, read from its assembly.
            Version version = AssemblyName.GetAssemblyName(CliPath).Version;

            var (exitCode, output) = RunCli("--view", "6.2.9200");

            Assert.Equal(0, exitCode);
            Assert.Contains(string.Format(Resources.UnsupportedOSText, "IISCrypto", version.Major, version.Minor), output);
            Assert.DoesNotContain("Viewing current settings", output);
            Assert.Contains("Viewing current settings", RunCli("--view", "6.3.9600").Output);
        }
    }
}
