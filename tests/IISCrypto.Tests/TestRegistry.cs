using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

// Every test here shares the test command's temporary registry, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IISCrypto.Tests
{
    /// <summary>
    /// Runs the built IISCrypto.exe under Mono, as a user would, and reaches the registry that it
    /// shares with this process.
    /// </summary>
    public abstract class TestRegistry
    {
        protected const string Schannel = @"SYSTEM\CurrentControlSet\Control\SecurityProviders\SCHANNEL";
        protected const string CipherSuitesKey = @"SOFTWARE\Policies\Microsoft\Cryptography\Configuration\SSL\00010002";

        /// <summary>
        /// The built program in the test's output folder; Location would name xunit's shadow copy,
        /// which lacks the program's libraries.
        /// </summary>
        protected static readonly string CliPath = new Uri(typeof(Cli.Application).Assembly.CodeBase).LocalPath;

        protected TestRegistry()
        {
            Registry.LocalMachine.DeleteSubKeyTree("SYSTEM", false);
            Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE", false);
        }

        protected static void SetValue(string keyName, string valueName, object value, RegistryValueKind kind = RegistryValueKind.DWord)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(keyName))
            {
                key.SetValue(valueName, value, kind);
            }
        }

        protected static object GetValue(string keyName, string valueName)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyName))
            {
                return key?.GetValue(valueName);
            }
        }

        /// <summary>
        /// Returns the exit code and what the program and its children wrote to standard output.
        /// WINDOWS_VERSION sets the Windows version that the program sees.
        /// </summary>
        protected static (int ExitCode, string Output) RunCli(string arguments, string windowsVersion = "10.0.20348")
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", $"\"{CliPath}\" {arguments}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            start.EnvironmentVariables["WINDOWS_VERSION"] = windowsVersion;
            // The shutdown stand-in comes first even when the tests run without stubs/windows.
            start.EnvironmentVariables["PATH"] = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(CliPath), "../../../../../stubs")) + ":" + start.EnvironmentVariables["PATH"];
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return (process.ExitCode, output);
            }
        }
    }
}
