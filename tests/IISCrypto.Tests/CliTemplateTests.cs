/*
 * Drives the command-line entry point through RunCli and checks its exit code, its console output
 * and the registry values it leaves. Tests seed values with SetValue and read them back with
 * GetValue from TestRegistry. xUnit creates a new instance for each test and calls Dispose after
 * it, so every test gets a fresh temporary folder for template files, backups and logs. The
 * scenarios cover built-in and file templates, upgrading version 1 files, error reporting, .reg
 * backups, reboot, logging and read-only template viewing.
 */
using Microsoft.Win32;
using System;
using System.IO;
using Xunit;

namespace IISCrypto.Tests
{
    public class CliTemplateTests : TestRegistry, IDisposable
    {
        /// <summary>
        /// The path is relative to TestRegistry's Schannel root; the Server subkey holds the
        /// server-side Enabled and DisabledByDefault values.
        /// </summary>
        private const string Tls10Server = Schannel + @"\Protocols\TLS 1.0\Server";
        private const string Tls12Server = Schannel + @"\Protocols\TLS 1.2\Server";
        /// <summary>
        /// A GUID in "N" format (32 hex digits, no hyphens) gives each test instance its own
        /// folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public CliTemplateTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // The recursive delete also removes every template, backup and log the test wrote
            // there.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Writes the XML text to the test folder and returns the full path, ready to pass as
        /// --template=path.
        /// </summary>
        private string WriteTemplate(string name, string xml)
        {
            string fileName = Path.Combine(folder, name);
            File.WriteAllText(fileName, xml);
            return fileName;
        }

        [Fact]
        public void BuiltInTemplatesAreWrittenAndDefaultDeletesThem()
        {
            // Best Practices writes DWORDs that read back as -1 when enabled, because 0xFFFFFFFF
            // is -1 as a signed int, and as 0 when disabled; the FIPS policy value stays absent.
            var (exitCode, output) = RunCli("--template=best");

            Assert.Equal(0, exitCode);
            Assert.Contains("Template applied: Best Practices", output);
            Assert.Equal(0, GetValue(Tls10Server, "Enabled"));
            Assert.Equal(1, GetValue(Tls10Server, "DisabledByDefault"));
            Assert.Equal(-1, GetValue(Tls12Server, "Enabled"));
            Assert.Equal(0, GetValue(Tls12Server, "DisabledByDefault"));
            Assert.Equal(-1, GetValue(Schannel + @"\Protocols\TLS 1.3\Client", "Enabled"));
            Assert.Equal(0, GetValue(Schannel + @"\Ciphers\RC4 128/128", "Enabled"));
            Assert.Equal(-1, GetValue(Schannel + @"\Ciphers\AES 256/256", "Enabled"));
            Assert.Equal(0, GetValue(Schannel + @"\Hashes\MD5", "Enabled"));
            Assert.Equal(-1, GetValue(Schannel + @"\Hashes\SHA384", "Enabled"));
            Assert.Equal(2048, GetValue(Schannel + @"\KeyExchangeAlgorithms\Diffie-Hellman", "ServerMinKeyBitLength"));
            Assert.Null(GetValue(@"SYSTEM\CurrentControlSet\Control\Lsa\FipsAlgorithmPolicy", "Enabled"));
            // Functions is one comma-separated string, and its order matters, so the check pins
            // the first three suites.
            Assert.StartsWith("TLS_AES_256_GCM_SHA384,TLS_AES_128_GCM_SHA256,TLS_ECDHE_ECDSA_WITH_AES_256_GCM_SHA384,", (string)GetValue(CipherSuitesKey, "Functions"));

            // Default removes the values rather than writing other numbers, so every value set
            // above reads back as null.
            Assert.Contains("Template applied: Default", RunCli("--template=default").Output);
            Assert.Null(GetValue(Tls10Server, "Enabled"));
            Assert.Null(GetValue(Tls12Server, "DisabledByDefault"));
            Assert.Null(GetValue(Schannel + @"\Ciphers\AES 256/256", "Enabled"));
            Assert.Null(GetValue(Schannel + @"\KeyExchangeAlgorithms\Diffie-Hellman", "ServerMinKeyBitLength"));
            Assert.Null(GetValue(CipherSuitesKey, "Functions"));
        }

        [Fact]
        public void TemplateFilesAreAppliedAndVersion1IsUpgraded()
        {
            // A version 3 file needs only the items it sets; the header name is what the success
            // message reports.
            string version3 = WriteTemplate("mine.ictpl", @"<iisCryptoTemplate version=""3""><header><name>Mine</name></header>
                <schannel><serverProtocolsEnabled><item name=""TLS 1.0"" value=""1"" /></serverProtocolsEnabled>
                <ciphers><item name=""NULL"" value=""0"" /></ciphers></schannel>
                <advanced><item name=""FIPS Algorithm Policy"" value=""1"" /></advanced></iisCryptoTemplate>");
            Assert.Contains("Template applied: Mine", RunCli($"--template={version3}").Output);
            Assert.Equal(1, GetValue(Tls10Server, "Enabled"));
            // The file sets only Enabled for TLS 1.0, yet the test expects DisabledByDefault 0 as
            // well.
            Assert.Equal(0, GetValue(Tls10Server, "DisabledByDefault"));
            Assert.Equal(0, GetValue(Schannel + @"\Ciphers\NULL", "Enabled"));
            Assert.Equal(1, GetValue(@"SYSTEM\CurrentControlSet\Control\Lsa\FipsAlgorithmPolicy", "Enabled"));

            // Version 1 items carry a state of Enabled or Disabled instead of a value; the
            // assertions below show the upgraded results, for example TLS 1.0 Disabled giving
            // Enabled 0 and DisabledByDefault 1.
            string version1 = WriteTemplate("old.ictpl", @"<iisCryptoTemplate version=""1""><header><name>Old</name></header>
                <schannel><serverProtocols><item name=""TLS 1.0"" state=""Disabled"" /><item name=""TLS 1.2"" state=""Enabled"" /></serverProtocols>
                <clientProtocols><item name=""TLS 1.1"" state=""Enabled"" /></clientProtocols>
                <ciphers><item name=""AES 128/128"" state=""Enabled"" /></ciphers><hashes><item name=""MD5"" state=""Disabled"" /></hashes>
                <keyExchanges><item name=""ECDH"" state=""Enabled"" /></keyExchanges></schannel>
                <cipherSuites><item name=""SUITE_A"" state=""Enabled"" /><item name=""SUITE_B"" state=""Disabled"" />
                <item name=""SUITE_C"" state=""Enabled"" /><item name=""SUITE_D"" state=""Enabled"" maximumOSVersion=""Windows2019"" /></cipherSuites></iisCryptoTemplate>");
            Assert.Contains("Template applied: Old", RunCli($"--template={version1}").Output);
            Assert.Equal(0, GetValue(Tls10Server, "Enabled"));
            Assert.Equal(1, GetValue(Tls10Server, "DisabledByDefault"));
            Assert.Equal(-1, GetValue(Tls12Server, "Enabled"));
            Assert.Equal(-1, GetValue(Schannel + @"\Protocols\TLS 1.1\Client", "Enabled"));
            Assert.Equal(-1, GetValue(Schannel + @"\Ciphers\AES 128/128", "Enabled"));
            Assert.Equal(0, GetValue(Schannel + @"\Hashes\MD5", "Enabled"));
            Assert.Equal(-1, GetValue(Schannel + @"\KeyExchangeAlgorithms\ECDH", "Enabled"));
            // Settings that a template lacks keep their value.
            Assert.Equal(0, GetValue(Schannel + @"\Ciphers\NULL", "Enabled"));
            // Only enabled suites are kept, in file order: SUITE_B is disabled, and SUITE_D,
            // limited by maximumOSVersion Windows2019, is expected to be left out.
            Assert.Equal("SUITE_A,SUITE_C", GetValue(CipherSuitesKey, "Functions"));
        }

        [Fact]
        public void BadTemplatesAreReportedAndNothingIsWritten()
        {
            // This seed lets the last assertion show that none of the failing runs wrote to the
            // registry.
            SetValue(Tls10Server, "Enabled", 1);
            // Version 4 is above the supported 3, so the template is refused with exit code 1.
            string newer = WriteTemplate("newer.ictpl", @"<iisCryptoTemplate version=""4""><header><name>Newer</name></header></iisCryptoTemplate>");

            var (exitCode, output) = RunCli($"--template={newer}");
            Assert.Equal(1, exitCode);
            Assert.Contains("Error: This template was created with a newer version of IISCrypto.", output);

            // Without --verbose only the exception message is printed, never its type name.
            output = RunCli($"--template={Path.Combine(folder, "missing.ictpl")}").Output;
            Assert.Contains("Error: Could not find file", output);
            Assert.DoesNotContain("FileNotFoundException", output);

            // Verbose logs the whole exception.
            output = RunCli($"--verbose --template={Path.Combine(folder, "missing.ictpl")}").Output;
            // The type name and the " at " stack frames show that the full exception was logged.
            Assert.Contains("System.IO.FileNotFoundException", output);
            Assert.Contains(" at ", output);

            (exitCode, output) = RunCli("--template");
            Assert.Equal(1, exitCode);
            Assert.Contains("Error: Missing required value for option '--template'.", output);

            // An empty value fails too, and the TLS 1.0 value seeded as 1 is still 1.
            Assert.Equal(1, RunCli("--template=").ExitCode);
            Assert.Equal(1, GetValue(Tls10Server, "Enabled"));
        }

        [Fact]
        public void BackupHoldsTheSettingsFromBeforeTheTemplate()
        {
            // These seeded values give the backup a known prior state to check: one enabled value
            // and one DisabledByDefault value.
            SetValue(Tls12Server, "Enabled", -1);
            SetValue(Tls10Server, "DisabledByDefault", 1);

            // The backup name has no extension, so .reg is added; reading before.reg shows the
            // backup holds the state from before the template was applied.
            Assert.Equal(0, RunCli($"--backup={Path.Combine(folder, "before")} --template=best").ExitCode);

            string backup = File.ReadAllText(Path.Combine(folder, "before.reg"));
            Assert.StartsWith("Windows Registry Editor Version 5.00" + Environment.NewLine, backup);
            // Existing DWORDs are written in .reg form, so -1 becomes dword:ffffffff; case is
            // ignored because key path casing in the file can differ.
            Assert.Contains(@"\protocols\tls 1.2\server]" + Environment.NewLine + "\"Enabled\"=dword:ffffffff", backup, StringComparison.OrdinalIgnoreCase);
            // Enabled was absent before, so it is written as "Enabled"=-, which deletes the value
            // on import and restores its absence.
            Assert.Contains(@"\protocols\tls 1.0\server]" + Environment.NewLine + "\"Enabled\"=-", backup, StringComparison.OrdinalIgnoreCase);
            Assert.Contains(@"\protocols\tls 1.0\server]" + Environment.NewLine + "\"DisabledByDefault\"=dword:00000001", backup, StringComparison.OrdinalIgnoreCase);
            // Keys that did not exist get a [-key] line, which deletes the whole key on import.
            Assert.Contains(@"[-HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\SecurityProviders\SCHANNEL\Ciphers\NULL]", backup);
            Assert.Contains(@"[-HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Microsoft\Cryptography\Configuration\SSL\00010002]", backup);
            // The HTTP key's path is too short for a delete line.
            Assert.DoesNotContain(@"HTTP\Parameters", backup);

            // A name that already has an extension keeps it, and without --template the backup
            // shows the current state, here the suites Best Practices wrote.
            Assert.Equal(0, RunCli($"--backup={Path.Combine(folder, "after.txt")}").ExitCode);
            Assert.Contains("\"Functions\"=\"TLS_AES_256_GCM_SHA384,", File.ReadAllText(Path.Combine(folder, "after.txt")));
            Assert.False(File.Exists(Path.Combine(folder, "after.reg")));
        }

        [Fact]
        public void RebootStartsShutdownAndAloneAlsoShowsHelp()
        {
            // With a valid action such as --view the run exits 0 and then issues shutdown /r /t 0,
            // a restart with no delay.
            var (exitCode, output) = RunCli("--view --reboot");
            Assert.Equal(0, exitCode);
            Assert.Contains("shutdown stand-in: shutdown /r /t 0", output);

            (exitCode, output) = RunCli("--reboot");
            Assert.Equal(1, exitCode);
            Assert.Contains("shutdown stand-in: shutdown /r /t 0", output);
            Assert.Contains("Usage: IISCrypto.exe <options>", output);
        }

        [Fact]
        public void LogFileGetsTimestampedAndFileOnlyLines()
        {
            string logFile = Path.Combine(folder, "run.log");

            // --view prints the current values; --verbose adds debug lines such as the command
            // line.
            string output = RunCli($"--log={logFile} --verbose --view").Output;

            string log = File.ReadAllText(logFile);
            // File lines carry a [yyyy-MM-dd HH:mm:ss LEVEL] prefix; the starting and finished
            // lines go only to the file, while the command line also reaches the console.
            Assert.Matches(@"(?m)^\[\d{4}-\d\d-\d\d \d\d:\d\d:\d\d INF\] IISCrypto 3\.0-cli starting$", log);
            Assert.Matches(@"(?m)^\[[-\d :]+ DBG\] Command line: .*--view", log);
            // An unset registry value is logged as <null>.
            Assert.Matches(@"(?m)^\[[-\d :]+ INF\] Server protocol TLS 1\.2: <null>$", log);
            Assert.Matches(@"(?m)^\[[-\d :]+ INF\] IISCrypto 3\.0-cli finished$", log);
            Assert.Contains("Command line:", output);
            Assert.DoesNotContain("starting", output);
            Assert.DoesNotContain("finished", output);

            // Without --verbose no debug lines are logged; the file is appended to.
            RunCli($"--log={logFile}");
            log = File.ReadAllText(logFile);
            Assert.Matches(@"(?m)INF\] Invalid parameters. Showing help screen$", log);
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(log, "DBG\\] Command line"));
        }

        [Fact]
        public void ViewTemplateListsAndShowsBuiltInTemplatesWithoutWriting()
        {
            // Passing view as the name lists the built-in templates as cliName: name, one per
            // line, separated by \n.
            var (exitCode, output) = RunCli("--viewtemplate=view");
            Assert.Equal(0, exitCode);
            Assert.Contains("default: Default\nbest: Best Practices\n", output);

            (exitCode, output) = RunCli("--viewtemplate=best");
            Assert.Equal(0, exitCode);
            Assert.Contains("Viewing built in template: Best Practices\n", output);
            Assert.Contains("Server protocol TLS 1.0: Disabled\n", output);
            Assert.Contains("Client protocol TLS 1.3: Enabled\n", output);
            Assert.Contains("DHE Minimum Key Length: 2048\n", output);
            Assert.Contains("Configured Cipher Suites: TLS_AES_256_GCM_SHA384,", output);
            // Viewing only reads the template, so the TLS 1.0 value stays unset.
            Assert.Null(GetValue(Tls10Server, "Enabled"));

            (exitCode, output) = RunCli("--viewtemplate=nope");
            // An unknown name is an error with exit code 1, but it prints no usage text.
            Assert.Equal(1, exitCode);
            Assert.Contains("Built in template not found: nope", output);
            Assert.DoesNotContain("Usage:", output);
        }
    }
}
