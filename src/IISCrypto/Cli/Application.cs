/*
 * Runs the command-line tool by printing a banner, stopping early when the detected server version
 * is at or below Windows2012, and parsing switches with Mono.Options into local flags. It then
 * builds a Serilog logger whose console branch drops events tagged FileOnly and whose optional
 * file branch drops events tagged ConsoleOnly. The Manager loads the operating system's current
 * settings before any action, and the actions then run in a fixed order: view settings, view a
 * built-in template, registry backup, template apply, reboot. Viewing and applying share the
 * Manager's current template, and each load replaces it. Errors from any step are logged and set
 * exit code 1, and the logger is always flushed before Run returns.
 */
using IISCrypto.Common;
using IISCrypto.Common.Models;
using IISCrypto.Common.Properties;
using Mono.Options;
using Serilog;
using Serilog.Core;
using Serilog.Filters;
using Serilog.Sinks.SystemConsole.Themes;
using System;
using System.IO;
using System.Linq;

namespace IISCrypto.Cli
{
    public class Application
    {
        /// <summary>
        /// Marker property names: an event carrying one of them is filtered out of the other sink,
        /// so FileOnly lines reach only the log file and ConsoleOnly lines reach only the console.
        /// </summary>
        private const string ConsoleOnlyProperty = "ConsoleOnly";
        private const string FileOnlyProperty = "FileOnly";

        /// <summary>
        /// Holds the current template that the view, apply and backup steps read and replace in
        /// turn.
        /// </summary>
        private Manager _manager;
        /// <summary>
        /// Shared by the logger configuration and the catch block in Run; --verbose lowers it to
        /// Debug during parsing, before the logger exists.
        /// </summary>
        private LoggingLevelSwitch _levelSwitch;
        private const string FileOutputTemplate = "[{Timestamp:yyyy-MM-dd HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}";
        private const string ConsoleOutputTemplate = "{Message:lj}{NewLine}{Exception}";
        private LoggerConfiguration _loggerConfiguration;

        public Application()
        {
            _manager = new Manager();

            _levelSwitch = new LoggingLevelSwitch();
            _levelSwitch.MinimumLevel = Serilog.Events.LogEventLevel.Information;

            // The console sink is restricted only at Verbose, so the level switch alone decides
            // what it prints; the file sink is added later in Run, because sinks must be
            // configured before CreateLogger is called.
            _loggerConfiguration = new LoggerConfiguration()
                .MinimumLevel.ControlledBy(_levelSwitch)
                .WriteTo.Logger(c => c
                    .Filter.ByExcluding(Matching.WithProperty(FileOnlyProperty))
                    .WriteTo.Console(Serilog.Events.LogEventLevel.Verbose, ConsoleOutputTemplate)
                );
        }

        private void ShowHelp()
        {
            // The ForContext property marks the line so the console filter drops it, leaving the
            // note for the log file only.
            Log.ForContext(FileOnlyProperty, null).Information("Invalid parameters. Showing help screen");
            // The help text goes straight to the console rather than through the logger, so the
            // log level does not hide it.
            Console.WriteLine(Properties.Resources.ConsoleHelp);
            Environment.ExitCode = 1;
        }
        private void BackupRegistry(string fileName)
        {
            // A name with no extension gets .reg, so "backup" becomes "backup.reg", while
            // "backup.txt" is kept as given.
            if (String.IsNullOrWhiteSpace(Path.GetExtension(fileName)))
            {
                fileName = Path.ChangeExtension(fileName, RegistryFileExtension);
            }
            _manager.ExportRegistryToFile(fileName);
            Log.Information("Registry exported to file: {RegistryFileName}", fileName);
        }
        private void ApplyTemplate(string templateName)
        {
            // Built-in CLI names are checked first with an exact, case-sensitive match, and any
            // other value is treated as a template file path; SingleOrDefault throws if two
            // built-ins share a CLI name.
            TemplateFileItemModel builtInTemplate = _manager.BuiltInTemplates.SingleOrDefault(bit => bit.CliName == templateName);
            if (builtInTemplate != null)
            {
                Log.Information("Applying built in template: {TemplateName}", builtInTemplate.Name);
                _manager.LoadTemplateFromString(Resources.ResourceManager.GetString(builtInTemplate.ResourceName));
            }
            else
            {
                Log.Information("Applying template: {TemplateFileName}", templateName);
                _manager.LoadTemplateFromFile(templateName);
            }
            // Loading only fills the Manager's current template, and this call is the step that
            // writes it to the operating system.
            _manager.SaveCurrentTemplateToOS();
            // The logged name comes from the loaded template's header, not from the argument.
            Log.Information("Template applied: {TemplateName}", _manager.CurrentTemplate.Header.Name);
        }
        private void Reboot()
        {
            _manager.Reboot();
        }
        private void ViewAllSettings()
        {
            Log.Information("Viewing current settings");
            // Shows whatever the Manager holds, which is the state read from the operating system
            // at the start of Run, because this runs before any template load.
            ViewTemplateSettings();
        }
        private void ViewBuiltInTemplate(string templateName)
        {
            // "view" lists the built-in templates. A built-in CLI name shows the settings that
            // applying it would leave, without writing them.
            if (templateName == ViewTemplateList)
            {
                foreach (TemplateFileItemModel template in _manager.BuiltInTemplates)
                {
                    Log.Information("{CliName}: {TemplateName}", template.CliName, template.Name);
                }
                return;
            }
            TemplateFileItemModel builtInTemplate = _manager.BuiltInTemplates.SingleOrDefault(bit => bit.CliName == templateName);
            if (builtInTemplate == null)
            {
                Log.Error("Built in template not found: {TemplateName}", templateName);
                Environment.ExitCode = 1;
                return;
            }
            Log.Information("Viewing built in template: {TemplateName}", builtInTemplate.Name);
            // Replaces the Manager's current template, which is why Run views the operating system
            // settings before this step.
            _manager.LoadTemplateFromString(Resources.ResourceManager.GetString(builtInTemplate.ResourceName));
            ViewTemplateSettings();
        }
        private void ViewTemplateSettings()
        {
            ViewTemplateItems("Server protocol ", this._manager.CurrentTemplate.Schannel.ServerProtocolsEnabled);
            ViewTemplateItems("Client protocol ", this._manager.CurrentTemplate.Schannel.ClientProtocolsEnabled);
            ViewTemplateItems("Cipher ", this._manager.CurrentTemplate.Schannel.Ciphers);
            ViewTemplateItems("Hash ", this._manager.CurrentTemplate.Schannel.Hashes);
            ViewTemplateItems("Key Exchange ", this._manager.CurrentTemplate.Schannel.KeyExchanges);
            ViewTemplateItems(null, this._manager.CurrentTemplate.Advanced);
            ViewTemplateItems(null, this._manager.CurrentTemplate.CipherSuites);

            // Checked-enabled values print as "Enabled" and unchecked ones as "Disabled"; any
            // other value prints unchanged, and null prints as "<null>".
            string ValueToString(string value)
            {
                if (TemplateUtils.SchannelCheckedEnabledValues.Contains(value))
                    return EnabledValue;
                if (TemplateUtils.SchannelUncheckedEnabledValues.Contains(value))
                    return DisabledValue;
                return value ?? NullValue;
            }

            void ViewTemplateItems(string settingPrefix, System.Collections.Generic.List<Common.Models.TemplateItemModel> templateItems)
            {
                foreach (Common.Models.TemplateItemModel templateItem in templateItems)
                {
                    // The prefix and item name become part of the message template text, so a
                    // cipher named "AES 128/128" logs as "Cipher AES 128/128: Enabled"; a null
                    // prefix adds nothing.
                    Log.Information(settingPrefix + templateItem.Name + ": {SettingValue}", ValueToString(templateItem.Value));
                }
            }
        }
        private const string RegistryFileExtension = ".reg";
        private const string EnabledValue = "Enabled";
        private const string DisabledValue = "Disabled";
        private const string NullValue = "<null>";
        private const string ViewTemplateList = "view";
        public void Run(string[] args)
        {
            // Printed with Console before the logger is built, so the banner appears at every log
            // level.
            Console.WriteLine(string.Format(Properties.Resources.ConsoleHeader, Welrizo.Common.Reflection.CurrentAssembly.Product, Welrizo.Common.Reflection.CurrentAssembly.Version.Major, Welrizo.Common.Reflection.CurrentAssembly.Version.Minor, Welrizo.Common.Reflection.CurrentAssembly.InformationalVersion, Welrizo.Common.Reflection.CurrentAssembly.Company, Welrizo.Common.Reflection.CurrentAssembly.Copyright));
            if (Welrizo.Common.Utils.EnvironmentUtils.GetWindowsServerVersion() <= Welrizo.Common.Utils.WindowsServerVersion.Windows2012)
            {
                Console.WriteLine(string.Format(Common.Properties.Resources.UnsupportedOSText, Welrizo.Common.Reflection.CurrentAssembly.Product, Welrizo.Common.Reflection.CurrentAssembly.Version.Major, Welrizo.Common.Reflection.CurrentAssembly.Version.Minor));
                // Returns before parsing, so no logger is created and no action runs.
                return;
            }

            string templateName = null;
            string viewTemplateName = null;
            string backupFileName = null;
            string logFileName = null;
            bool showHelp = false;
            bool reboot = false;
            bool viewSettings = false;


            // A trailing "=" makes the switch take a value, and a missing value makes Parse throw
            // into the catch below; "help|?" makes two aliases for one switch. The verbose action
            // changes the level switch right away.
            OptionSet options = new OptionSet()
            {
                { "log=", v => { logFileName = v; } },
                { "verbose", v => { _levelSwitch.MinimumLevel = Serilog.Events.LogEventLevel.Debug; } },
                { "template=", v => {templateName = v;} },
                { "backup=", v => {backupFileName = v;} },
                { "reboot", v => {reboot = true;} },
                { "view", v => {viewSettings = true;} },
                { "viewtemplate=", v => {viewTemplateName = v;} },
                { "help|?", v => showHelp = true }
            };
            // Any exception from parsing or any action is logged and sets exit code 1, so the
            // finished line and flush below always run.
            try
            {
                // Arguments that match no option are returned by Parse, and that return value is
                // not used.
                options.Parse(args);
                // Help takes the place of every action, so none runs and the help screen below is
                // shown.
                if (showHelp)
                {
                    templateName = viewTemplateName = backupFileName = null;
                    reboot = viewSettings = false;
                }

                // The file branch is added only when a path is given, at Debug level, so Debug
                // lines reach it only once --verbose has lowered the level switch.
                if (!String.IsNullOrWhiteSpace(logFileName))
                {
                    this._loggerConfiguration.WriteTo.Logger(c => c
                        .Filter.ByExcluding(Matching.WithProperty(ConsoleOnlyProperty))
                        .WriteTo.File(logFileName, Serilog.Events.LogEventLevel.Debug, FileOutputTemplate)
                        );
                }
                Log.Logger = this._loggerConfiguration.CreateLogger();

                // Both the starting and finished lines are tagged FileOnly, so they show up only
                // in a log file.
                Log.ForContext(FileOnlyProperty, null).Information(Welrizo.Common.Reflection.CurrentAssembly.ProductAndShortVersion + " starting");
                Log.Debug("Command line: {CommandLine}", Environment.CommandLine);

                // Loaded before every action, so viewing shows the live settings and the backup
                // reflects the state before any template is applied.
                this._manager.LoadCurrentTemplateFromOS();

                if (viewSettings)
                {
                    ViewAllSettings();
                }
                if (!String.IsNullOrWhiteSpace(viewTemplateName))
                {
                    ViewBuiltInTemplate(viewTemplateName);
                }
                if (!String.IsNullOrWhiteSpace(backupFileName))
                {
                    // Runs before ApplyTemplate, so the exported file holds the settings from
                    // before the change.
                    BackupRegistry(backupFileName);
                }
                if (!String.IsNullOrWhiteSpace(templateName))
                {
                    ApplyTemplate(templateName);
                }
                if (reboot)
                {
                    Reboot();
                }

                // When none of these four actions was requested, including after help cleared
                // them, the help screen is shown and the exit code is set to 1.
                if (String.IsNullOrWhiteSpace(backupFileName) && String.IsNullOrWhiteSpace(templateName) && !viewSettings && String.IsNullOrWhiteSpace(viewTemplateName))
                {
                    ShowHelp();
                }
            }
            catch (Exception ex)
            {
                // A parsing failure comes before the logger is created, so the logger is created
                // here to show it.
                if (Log.Logger == Logger.None)
                    Log.Logger = this._loggerConfiguration.CreateLogger();
                string errorMessage = ex.Message;
                // A template made by a newer version gets a resource message in place of the
                // exception text; other errors keep their own message.
                if (ex is TemplateVersionException templateVersionException && templateVersionException.Issue == TemplateVersionException.VersionIssue.CreatedWithNewerVersion)
                {
                    errorMessage = Properties.Resources.TemplateNewerVersion;
                }

                // At Debug level the whole exception, with its stack trace, is logged; otherwise
                // only the message is.
                if (this._levelSwitch.MinimumLevel == Serilog.Events.LogEventLevel.Debug)
                    Log.Error(ex, "");
                else
                    Log.Error("Error: {ErrorMessage}", errorMessage);
                Environment.ExitCode = 1;
            }
            Log.ForContext(FileOnlyProperty, null).Information(Welrizo.Common.Reflection.CurrentAssembly.ProductAndShortVersion + " finished");
            // Flushes the sinks so buffered lines are written to the log file before the process
            // exits.
            Log.CloseAndFlush();
        }
    }
}
