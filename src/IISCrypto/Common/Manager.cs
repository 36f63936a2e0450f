/*
 * Bridges the TLS-related registry values listed in the embedded configuration and an in-memory
 * TemplateModel kept in currentTemplate. LoadCurrentTemplateFromOS reads every OS-valid configured
 * value into a fresh template. LoadTemplateFromString upgrades and parses template XML, reloads
 * the OS values, overlays the template's values by item name and then derives the
 * disabled-by-default protocol entries from the enabled ones. SaveCurrentTemplateToOS writes the
 * template back and deletes values whose template value is null. currentTemplate stays null until
 * a load runs, so saving to the OS or to a file must follow a load; registry export and user
 * template discovery do not depend on it.
 */
using Welrizo.Common.Extensions;
using Welrizo.Common.Reflection;
using Welrizo.Common.Serialization;
using Welrizo.Common.Utils;
using IISCrypto.Common.Models;
using IISCrypto.Common.Properties;
using IISCrypto.Common.Upgrade;
using Microsoft.Win32;
using Serilog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace IISCrypto.Common
{
    /// <summary>
    /// Each instance parses the configuration once in its constructor and keeps all later state in
    /// the three fields below.
    /// </summary>
    public class Manager
    {
        #region Constants

        /// <summary>
        /// A missing key is exported as a whole-key deletion only when its key path is longer than
        /// this many characters; a shorter missing path produces no line at all.
        /// </summary>
        private const int MinimumRegistryKeyLength = 50;
        /// <summary>
        /// Directory.GetFiles with this pattern searches only the top folder, not subfolders.
        /// </summary>
        private const string TemplateFileSearchPattern = "*.ictpl";

        #endregion

        #region Fields

        /// <summary>
        /// Assigned only in the constructor; it supplies every registry item list and the built-in
        /// template list.
        /// </summary>
        private ConfigurationModel configuration;

        /// <summary>
        /// Cleared and refilled by LoadUserTemplatesFromCurrentFolder and appended to by
        /// AddUserTemplateFromFileName; the UserTemplates property hands out this same list, so
        /// callers can change it directly.
        /// </summary>
        private List<TemplateFileItemModel> userTemplates;
        /// <summary>
        /// Null until LoadCurrentTemplateFromOS or a template load runs; each of those replaces it
        /// with a new object rather than editing the previous one.
        /// </summary>
        private TemplateModel currentTemplate;

        #endregion

        #region Properties

        /// <summary>
        /// Taken straight from the configuration, so it lists the embedded templates, not any files
        /// on disk.
        /// </summary>
        public TemplateFileItemModel[] BuiltInTemplates => configuration.Templates;
        public List<TemplateFileItemModel> UserTemplates => userTemplates;
        public TemplateModel CurrentTemplate => currentTemplate;

        #endregion

        #region Constructors

        public Manager()
        {
            userTemplates = new List<TemplateFileItemModel>();

            // Load configuration from the embedded configuration xml string
            configuration = Serializer.XmlStringToObject<ConfigurationModel>(Resources.Configuration);
        }

        #endregion

        /// <summary>
        /// Maps the model's hive enum to a root key; any other value, including an undefined
        /// number, falls back to LocalMachine.
        /// </summary>
        private RegistryKey GetRegistryKey(RegistryKeyTypeModel keyType)
        {
            switch (keyType)
            {
                case RegistryKeyTypeModel.ClassesRoot:
                    return Registry.ClassesRoot;
                case RegistryKeyTypeModel.CurrentUser:
                    return Registry.CurrentUser;
                case RegistryKeyTypeModel.LocalMachine:
                    return Registry.LocalMachine;
                default:
                    return Registry.LocalMachine;
            }
        }

        /// <summary>
        /// Joins the hive's description text and the subkey with a backslash; the result is used
        /// only in log messages, never to open a key.
        /// </summary>
        private string GetRegistryPath(RegistryKeyTypeModel keyType, string keyName)
        {
            return $"{keyType.GetDescriptionAttribute(true)}\\{keyName}";
        }

        /// <summary>
        /// Returns default(T) on every failure, so callers cannot tell a missing key, a missing
        /// value and an unconvertible value apart. For example, a DWORD of 1 read as string comes
        /// back as an int and Convert.ChangeType turns it into "1"; a DWORD of 0xFFFFFFFF reads as
        /// int -1 and becomes "-1". A multi-string value is already a string[], so it matches the
        /// pattern directly.
        /// </summary>
        private T GetRegistryValue<T>(RegistryItemModel registryItem)
        {
            // Local helper so that every exit path logs the value it actually returns.
            T LogAndReturn(T returnValue)
            {
                Log.Debug("Reading registry key: {RegistryPath}, Key: {RegistryKey}, Value: {RegistryValue}", GetRegistryPath(registryItem.KeyType, registryItem.KeyName), registryItem.ValueName, returnValue);
                return returnValue;
            }

            // Use OpenSubKey, because if there are subsequent calls to CreateSubKey the permissions
            // might not be editable if the key doesn't exist.
            using (RegistryKey key = GetRegistryKey(registryItem.KeyType).OpenSubKey(registryItem.KeyName, false))
            {
                if (key == null)
                {
                    return LogAndReturn(default(T));
                }

                object value = key.GetValue(registryItem.ValueName, null);
                if (value == null)
                {
                    return LogAndReturn(default(T));
                }

                // If value can be readily converted to type T do so, otherwise default(T)
                if (value is T typedValue)
                {
                    return LogAndReturn(typedValue);
                }
                else
                {
                    // Any conversion exception is swallowed, and the item reads as default(T).
                    try
                    {
                        return LogAndReturn((T) Convert.ChangeType(value, typeof(T)));
                    }
                    catch
                    {
                        return LogAndReturn(default(T));
                    }
                }
            }
        }

        /// <summary>
        /// A null value means remove: the value is deleted if its key exists, and a missing key or
        /// value is ignored because DeleteValue is called with throwOnMissing false. Any other
        /// value creates the key path if needed and is written with the configured ValueKind, so a
        /// string such as "1" is passed to SetValue for a DWord item.
        /// </summary>
        private void SetRegistryValue(RegistryItemModel registryItem, object value)
        {
            if (value == null)
            {
                // Delete existing key

                // Use OpenSubKey, because if there are subsequent calls to CreateSubKey the permissions
                // might not be editable if the key doesn't exist.
                using (RegistryKey key = GetRegistryKey(registryItem.KeyType).OpenSubKey(registryItem.KeyName, true))
                {
                    if (key != null)
                    {
                        key.DeleteValue(registryItem.ValueName, false);
                        Log.Information("Deleting registry key: {RegistryPath}, Key: {RegistryKey}", GetRegistryPath(registryItem.KeyType, registryItem.KeyName), registryItem.ValueName);
                    }
                }
            }
            else
            {
                // Create new key
                using (RegistryKey key = GetRegistryKey(registryItem.KeyType).CreateSubKey(registryItem.KeyName))
                {
                    // An exception here is not caught, so it stops the remaining writes in the
                    // calling save loop.
                    key.SetValue(registryItem.ValueName, value, registryItem.ValueKind);
                    Log.Information("Writing registry key: {RegistryPath}, Key: {RegistryKey}, Value: {RegistryValue}", GetRegistryPath(registryItem.KeyType, registryItem.KeyName), registryItem.ValueName, value);
                }
            }
        }

        /// <summary>
        /// Casts each element to T, so an element of another type throws InvalidCastException.
        /// Entries outside the running OS range are left out of the template entirely; later name
        /// lookups in OverrideTemplateItems and ConvertTemplateItems therefore find nothing for
        /// them, and they are never written back.
        /// </summary>
        private void LoadTemplateItemsFromConfiguration<T>(ConfigurationItemModel[] configurationItems, List<TemplateItemModel> templateItems, Func<T, string> getItemValue) where T : ConfigurationItemModel
        {
            foreach (ConfigurationItemModel item in configurationItems)
            {
                T typedItem = (T) item;
                if (EnvironmentUtils.OSVersionValid(typedItem.MinimumOSVersion, typedItem.MaximumOSVersion))
                {
                    templateItems.Add(TemplateUtils.CreateTemplateItem(typedItem.Name, typedItem.MinimumOSVersion, typedItem.MaximumOSVersion, getItemValue.Invoke(typedItem)));
                }
            }
        }

        private void LoadTemplateItemsFromRegistry(RegistryItemModel[] registryItems, List<TemplateItemModel> templateItems)
        {
            // Every value is read as a string, so DWORDs arrive as decimal text such as "1" or
            // "-1".
            LoadTemplateItemsFromConfiguration<RegistryItemModel>(registryItems, templateItems, (item) => GetRegistryValue<string>(item));
        }

        /// <summary>
        /// Walks the template items, not the configuration. Configuration entries without a
        /// matching template item are left untouched in the registry, template items whose name is
        /// not in the configuration are skipped, and a name repeated in the configuration makes
        /// FindRegistryItemByName throw.
        /// </summary>
        private void SaveTemplateItemsToRegistry(List<TemplateItemModel> templateItems, RegistryItemModel[] registryItems)
        {
            foreach (var templateItem in templateItems)
            {
                RegistryItemModel registryItem = TemplateUtils.FindRegistryItemByName(registryItems, templateItem.Name);
                if (registryItem != null)
                {
                    // Only save value is within the valid range
                    if (EnvironmentUtils.OSVersionValid(registryItem.MinimumOSVersion, registryItem.MaximumOSVersion))
                    {
                        SetRegistryValue(registryItem, templateItem.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Only overwrites items already in currentItems, so an override item whose name was
        /// filtered out at load or is unknown to the configuration is dropped. The copy replaces
        /// the name, the OS range and the value.
        /// </summary>
        private void OverrideTemplateItems(List<TemplateItemModel> currentItems, List<TemplateItemModel> overrideItems)
        {
            foreach (TemplateItemModel templateItem in overrideItems)
            {
                // Only include items that are valid for the target OS
                if (EnvironmentUtils.OSVersionValid(templateItem.MinimumOSVersion, templateItem.MaximumOSVersion))
                {
                    TemplateItemModel localItem = TemplateUtils.FindTemplateItemByName(currentItems, templateItem.Name);
                    if (localItem != null)
                    {
                        TemplateUtils.CopyTemplateItem(templateItem, localItem);
                    }
                }
            }
        }

        /// <summary>
        /// Turns each source value into a check state through the source vocabularies, then writes
        /// that state in the destination vocabulary onto the destination item of the same name.
        /// Unmatched names are ignored, and an unrecognised source value becomes null.
        /// </summary>
        private void ConvertTemplateItems(List<TemplateItemModel> sourceTemplateItems, List<TemplateItemModel> destTemplateItems, string[] sourceCheckedValues, string[] sourceUncheckedValues, string destCheckedValue, string destUncheckedValue)
        {
            foreach (TemplateItemModel templateItem in sourceTemplateItems)
            {
                TemplateCheckState newState = TemplateUtils.StringToCheckState(templateItem.Value, sourceCheckedValues, sourceUncheckedValues);
                TemplateUtils.SetTemplateItemValue(destTemplateItems, templateItem.Name, TemplateUtils.CheckStateToString(newState, destCheckedValue, destUncheckedValue));
            }
        }

        #region Load/Save

        /// <summary>
        /// Searches only the folder that holds CurrentAssembly.Location; each entry's Name is the
        /// full file path, the same as its FileName.
        /// </summary>
        public void LoadUserTemplatesFromCurrentFolder()
        {
            // Clear any used templates and load them again
            userTemplates.Clear();
            userTemplates.AddRange(Directory.GetFiles(Path.GetDirectoryName(CurrentAssembly.Location), TemplateFileSearchPattern).Select(f => new TemplateFileItemModel()
            {
                Name = f,
                FileName = f,
                BuiltIn = false
            }));

            foreach (TemplateFileItemModel item in userTemplates)
            {
                Log.Debug("Adding template in current folder: {TemplateFileName}", item.FileName);
            }
        }

        /// <summary>
        /// Builds a brand-new template and discards any earlier one, header included.
        /// OsCipherSuites is read as a multi-string through a separate lookup, and
        /// SaveCurrentTemplateToOS writes nothing back for it.
        /// </summary>
        public void LoadCurrentTemplateFromOS()
        {
            // Load the current values from the OS
            currentTemplate = new TemplateModel();

            // Load values from the registry based on the configuration model
            LoadTemplateItemsFromRegistry(configuration.SchannelRegistry.ClientProtocolsEnabled.ToArray(), currentTemplate.Schannel.ClientProtocolsEnabled);
            LoadTemplateItemsFromRegistry(configuration.SchannelRegistry.ClientProtocolsDisabledByDeafault, currentTemplate.Schannel.ClientProtocolsDisabledByDefault);
            LoadTemplateItemsFromRegistry(configuration.SchannelRegistry.ServerProtocolsEnabled.ToArray(), currentTemplate.Schannel.ServerProtocolsEnabled);
            LoadTemplateItemsFromRegistry(configuration.SchannelRegistry.ServerProtocolsDisabledByDefault, currentTemplate.Schannel.ServerProtocolsDisabledByDefault);
            LoadTemplateItemsFromRegistry(configuration.SchannelRegistry.Ciphers, currentTemplate.Schannel.Ciphers);
            LoadTemplateItemsFromRegistry(configuration.SchannelRegistry.Hashes, currentTemplate.Schannel.Hashes);
            LoadTemplateItemsFromRegistry(configuration.SchannelRegistry.KeyExchanges, currentTemplate.Schannel.KeyExchanges);

            LoadTemplateItemsFromRegistry(configuration.AdvancedRegistry, currentTemplate.Advanced);
            LoadTemplateItemsFromRegistry(configuration.CipherSuitesRegistry, currentTemplate.CipherSuites);

            // Handle the few exceptions
            currentTemplate.OsCipherSuites = GetRegistryValue<string[]>(TemplateUtils.FindRegistryItemByName(configuration.OsCipherSuitesRegistry, TemplateUtils.OsCipherSuites));
        }

        /// <summary>
        /// Requires a loaded currentTemplate. Lists are written one value at a time in the order
        /// shown, so an exception partway leaves the earlier values already written. A null item
        /// value deletes the registry value, which is how Indeterminate states reach the OS.
        /// </summary>
        public void SaveCurrentTemplateToOS()
        {
            SaveTemplateItemsToRegistry(currentTemplate.Schannel.ClientProtocolsEnabled, configuration.SchannelRegistry.ClientProtocolsEnabled.ToArray());
            SaveTemplateItemsToRegistry(currentTemplate.Schannel.ClientProtocolsDisabledByDefault, configuration.SchannelRegistry.ClientProtocolsDisabledByDeafault);
            SaveTemplateItemsToRegistry(currentTemplate.Schannel.ServerProtocolsEnabled, configuration.SchannelRegistry.ServerProtocolsEnabled.ToArray());
            SaveTemplateItemsToRegistry(currentTemplate.Schannel.ServerProtocolsDisabledByDefault, configuration.SchannelRegistry.ServerProtocolsDisabledByDefault);
            SaveTemplateItemsToRegistry(currentTemplate.Schannel.Ciphers, configuration.SchannelRegistry.Ciphers);
            SaveTemplateItemsToRegistry(currentTemplate.Schannel.Hashes, configuration.SchannelRegistry.Hashes);
            SaveTemplateItemsToRegistry(currentTemplate.Schannel.KeyExchanges, configuration.SchannelRegistry.KeyExchanges);
            SaveTemplateItemsToRegistry(currentTemplate.Advanced, configuration.AdvancedRegistry);
            SaveTemplateItemsToRegistry(currentTemplate.CipherSuites, configuration.CipherSuitesRegistry);
        }

        /// <summary>
        /// Compares file names case-insensitively, so the same path in different case returns the
        /// existing entry instead of adding a second one; the entry returned is the instance held
        /// in the list.
        /// </summary>
        public TemplateFileItemModel AddUserTemplateFromFileName(string fileName)
        {
            // Check if the file already exists in the current template list
            TemplateFileItemModel item = userTemplates.SingleOrDefault(ut => string.Equals(ut.FileName, fileName, StringComparison.OrdinalIgnoreCase));
            if (item == null)
            {
                // Add a non built-in template
                item = new TemplateFileItemModel()
                {
                    Name = fileName,
                    FileName = fileName,
                    BuiltIn = false
                };
                userTemplates.Add(item);
            }
            return item;
        }

        /// <summary>
        /// CheckTemplate converts older template XML to version 3 before parsing, and its
        /// TemplateVersionException propagates. The OS load must come before the header copy and
        /// the overlays because it replaces currentTemplate. Items the template does not mention
        /// keep their current OS values.
        /// </summary>
        public void LoadTemplateFromString(string template)
        {
            TemplateModel overrideTemplate = Serializer.XmlStringToObject<TemplateModel>(UpgradeTemplate.CheckTemplate(template));

            // Load current OS values
            LoadCurrentTemplateFromOS();

            // Only override information in the Header related to the template not the OS
            currentTemplate.Version = overrideTemplate.Version;
            currentTemplate.Header.Author = overrideTemplate.Header.Author;
            currentTemplate.Header.BuiltIn = overrideTemplate.Header.BuiltIn;
            currentTemplate.Header.Description = overrideTemplate.Header.Description;
            currentTemplate.Header.LastUpdated = overrideTemplate.Header.LastUpdated;
            currentTemplate.Header.Name = overrideTemplate.Header.Name;

            // Override existing registry items based on the template
            OverrideTemplateItems(currentTemplate.Schannel.ClientProtocolsEnabled, overrideTemplate.Schannel.ClientProtocolsEnabled);
            OverrideTemplateItems(currentTemplate.Schannel.ServerProtocolsEnabled, overrideTemplate.Schannel.ServerProtocolsEnabled);
            OverrideTemplateItems(currentTemplate.Schannel.Ciphers, overrideTemplate.Schannel.Ciphers);
            OverrideTemplateItems(currentTemplate.Schannel.Hashes, overrideTemplate.Schannel.Hashes);
            OverrideTemplateItems(currentTemplate.Schannel.KeyExchanges, overrideTemplate.Schannel.KeyExchanges);
            OverrideTemplateItems(currentTemplate.Advanced, overrideTemplate.Advanced);
            // The disabled-by-default lists are not taken from the template; the next step
            // rebuilds them from the enabled lists.
            OverrideTemplateItems(currentTemplate.CipherSuites, overrideTemplate.CipherSuites);

            // Update the protocol items with the correct values (-1, 0, 1)
            ConvertTemplateItems(currentTemplate.Schannel.ClientProtocolsEnabled, currentTemplate.Schannel.ClientProtocolsDisabledByDefault, TemplateUtils.SchannelCheckedEnabledValues, TemplateUtils.SchannelUncheckedEnabledValues, TemplateUtils.SchannelCheckedDisabledByDefaultValues[0], TemplateUtils.SchannelUncheckedDisabledByDefaultValues[0]);
            ConvertTemplateItems(currentTemplate.Schannel.ServerProtocolsEnabled, currentTemplate.Schannel.ServerProtocolsDisabledByDefault, TemplateUtils.SchannelCheckedEnabledValues, TemplateUtils.SchannelUncheckedEnabledValues, TemplateUtils.SchannelCheckedDisabledByDefaultValues[0], TemplateUtils.SchannelUncheckedDisabledByDefaultValues[0]);
        }

        /// <summary>
        /// Exceptions from File.ReadAllText propagate unchanged.
        /// </summary>
        public void LoadTemplateFromFile(string fileName)
        {
            LoadTemplateFromString(File.ReadAllText(fileName));
        }

        /// <summary>
        /// Stamps the in-memory template before serializing, so these header changes remain on
        /// currentTemplate after the call. Writing version 3 means the file passes CheckTemplate
        /// without an upgrade the next time it is loaded.
        /// </summary>
        public void SaveTemplateToFile(string fileName)
        {
            // Builtin templates will never get saved by this method
            CurrentTemplate.Version = 3;
            currentTemplate.Header.BuiltIn = false;
            currentTemplate.Header.LastUpdated = DateTime.UtcNow;
            // Path.GetFileNameWithoutExtension drops the folder and the extension, so a blank name
            // saved to "C:\t\strict.ictpl" becomes "strict".
            currentTemplate.Header.Name = string.IsNullOrWhiteSpace(currentTemplate.Header.Name) ? Path.GetFileNameWithoutExtension(fileName) : currentTemplate.Header.Name;

            // Save the current template
            string template = Serializer.ObjectToXmlString(currentTemplate);
            File.WriteAllText(fileName, template);
        }

        /// <summary>
        /// Emits .reg file text for each OS-valid item: a bracketed key header followed by one
        /// value line, or a deletion. Each item writes its own header, so a key that holds several
        /// values appears once per value, which the .reg format accepts.
        /// </summary>
        private void ExportItemsFromRegistry(RegistryItemModel[] registryItems, StringBuilder exportBuilder)
        {
            foreach (RegistryItemModel registryItem in registryItems)
            {
                // We don't add certain values that don't apply to the OS

                if (EnvironmentUtils.OSVersionValid(registryItem.MinimumOSVersion, registryItem.MaximumOSVersion))
                {
                    // If KeyName is empty no need to continue
                    if (string.IsNullOrWhiteSpace(registryItem.KeyName))
                    {
                        // Thrown only for items valid on this OS; a blank key on an out-of-range
                        // item is skipped like the rest of that item.
                        throw new ArgumentException(Resources.InvalidKeyName);
                    }

                    // Keys are opened read-only, so the export does not change the registry.
                    RegistryKey rootKey = GetRegistryKey(registryItem.KeyType);
                    using (RegistryKey key = rootKey.OpenSubKey(registryItem.KeyName))
                    {
                        if (key == null)
                        {
                            // Check if the key exists and that key length is long enough to attempt to delete
                            // That is only required when the Key is missing
                            if (!string.IsNullOrWhiteSpace(rootKey.Name) && !string.IsNullOrWhiteSpace(registryItem.KeyName) && registryItem.KeyName.Length > MinimumRegistryKeyLength)
                            {
                                // A minus sign inside the brackets is the .reg syntax that deletes
                                // the whole key when the file is imported.
                                exportBuilder.AppendLine("[-" + rootKey.Name + "\\" + registryItem.KeyName + "]" + Environment.NewLine);
                            }
                        }
                        else
                        {
                            // key.Name is the full path including the hive name, which .reg key
                            // headers require.
                            exportBuilder.AppendLine("[" + key.Name + "]");

                            object value = key.GetValue(registryItem.ValueName);
                            if (value == null)
                            {
                                // The ="- form deletes just this value on import, so importing the
                                // file recreates its absence.
                                exportBuilder.AppendLine("\"" + registryItem.ValueName + "\"=-" + Environment.NewLine);
                            }
                            else
                            {
                                // Only string and DWORD values get a value line; any other kind,
                                // such as a multi-string, leaves the key header with nothing under
                                // it.
                                switch (key.GetValueKind(registryItem.ValueName))
                                {
                                    case RegistryValueKind.String:
                                        exportBuilder.AppendLine($"\"{registryItem.ValueName}\"=\"{value}\"{Environment.NewLine}");
                                        break;
                                    case RegistryValueKind.DWord:
                                        // The x8 format prints eight lowercase hex digits of the
                                        // int: 1 gives dword:00000001 and -1 gives dword:ffffffff.
                                        exportBuilder.AppendLine($"\"{registryItem.ValueName}\"=dword:{value:x8}{Environment.NewLine}");
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the live registry rather than currentTemplate, so it needs no prior load; the
        /// header resource comes first, followed by the item groups in the order listed.
        /// </summary>
        public void ExportRegistryToFile(string fileName)
        {
            StringBuilder exportBuilder = new StringBuilder();

            // Add the header
            exportBuilder.AppendLine(Resources.ExportRegistryHeader + Environment.NewLine);

            // Export based on the configuration model
            ExportItemsFromRegistry(configuration.SchannelRegistry.Ciphers, exportBuilder);
            ExportItemsFromRegistry(configuration.SchannelRegistry.Hashes, exportBuilder);
            ExportItemsFromRegistry(configuration.SchannelRegistry.KeyExchanges, exportBuilder);
            ExportItemsFromRegistry(configuration.SchannelRegistry.ClientProtocolsEnabled.ToArray(), exportBuilder);
            ExportItemsFromRegistry(configuration.SchannelRegistry.ClientProtocolsDisabledByDeafault, exportBuilder);
            ExportItemsFromRegistry(configuration.SchannelRegistry.ServerProtocolsEnabled.ToArray(), exportBuilder);
            ExportItemsFromRegistry(configuration.SchannelRegistry.ServerProtocolsDisabledByDefault, exportBuilder);
            ExportItemsFromRegistry(configuration.AdvancedRegistry, exportBuilder);
            ExportItemsFromRegistry(configuration.CipherSuitesRegistry, exportBuilder);

            // Export the current registry to a file
            File.WriteAllText(fileName, exportBuilder.ToString());
        }

        /// <summary>
        /// Starts an immediate restart through the shutdown command and returns without waiting for
        /// it.
        /// </summary>
        public void Reboot()
        {
            Log.Information("Rebooting");
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("shutdown", "/r /t 0") { CreateNoWindow = true, UseShellExecute = false });
        }

        #endregion
    }
}
