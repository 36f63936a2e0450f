/*
 * Defines the string vocabularies that map stored registry text to check states and back, plus
 * name-based lookups over registry and template item lists. Any value in an array is accepted when
 * reading, and writers use the first element of an array.
 */
using IISCrypto.Common.Models;
using Welrizo.Common.Utils;
using System.Collections.Generic;
using System.Linq;

namespace IISCrypto.Common
{
    public static class TemplateUtils
    {
        // Bool Check/Uncheck
        public static readonly string[] BoolCheckedValues = { "1" };
        public static readonly string[] BoolUncheckedValues = { "0" };
        public static readonly string[] BoolNullValues = new string[] { null };

        // Schannel Check/Uncheck
        public static readonly string[] SchannelCheckedEnabledValues = { "-1", "1" };
        public static readonly string[] SchannelUncheckedEnabledValues = { "0" };
        /// <summary>
        /// The meaning is inverted compared with the enabled arrays: here "0" is checked and "1" is
        /// unchecked.
        /// </summary>
        public static readonly string[] SchannelCheckedDisabledByDefaultValues = { "0" };
        public static readonly string[] SchannelUncheckedDisabledByDefaultValues = { "1" };

        // Registry Item Names
        public const string DheMinimumKeyLengthName = "DHE Minimum Key Length";
        public const string FipAlgorithmPolicy = "FIPS Algorithm Policy";
        public const string EnableHTTP3 = "Enable HTTP3";
        public const string EnableAltSvc = "Enable AltSvc";
        public const string OsCipherSuites = "OS Cipher Suites";
        public const string ConfiguredCipherSuites = "Configured Cipher Suites";

        #region Template Item Handling

        public static void CopyTemplateItem(TemplateItemModel sourceTemplateItem, TemplateItemModel destinationTemplateItem)
        {
            destinationTemplateItem.Name = sourceTemplateItem.Name;
            destinationTemplateItem.MinimumOSVersion = sourceTemplateItem.MinimumOSVersion;
            destinationTemplateItem.MaximumOSVersion = sourceTemplateItem.MaximumOSVersion;
            destinationTemplateItem.Value = sourceTemplateItem.Value;
        }

        /// <summary>
        /// Checked is tested first, so a value found in both arrays counts as checked. Null or any
        /// unlisted text gives Indeterminate unless one of the arrays contains null; for example,
        /// "1" against the Schannel enabled arrays gives Checked.
        /// </summary>
        public static TemplateCheckState StringToCheckState(string value, string[] checkedValues, string[] uncheckedValues)
        {
            if (checkedValues.Contains(value))
            {
                return TemplateCheckState.Checked;
            }
            else if (uncheckedValues.Contains(value))
            {
                return TemplateCheckState.Unchecked;
            }
            else
            {
                return TemplateCheckState.Indeterminate;
            }
        }

        public static TemplateCheckState StringToCheckState(string value)
        {
            return StringToCheckState(value, BoolCheckedValues, BoolUncheckedValues);
        }

        /// <summary>
        /// Indeterminate and any undefined state map to null, which Manager treats as delete when
        /// saving.
        /// </summary>
        public static string CheckStateToString(TemplateCheckState state, string checkedValue, string uncheckedValue)
        {
            switch (state)
            {
                case TemplateCheckState.Unchecked:
                    return uncheckedValue;
                case TemplateCheckState.Checked:
                    return checkedValue;
                case TemplateCheckState.Indeterminate:
                default:
                    return null;
            }
        }

        public static string CheckStateToString(TemplateCheckState state)
        {
            return CheckStateToString(state, BoolCheckedValues[0], BoolUncheckedValues[0]);
        }

        /// <summary>
        /// SingleOrDefault returns null when no name matches and throws InvalidOperationException
        /// when two items share a name, so names must be unique within a list.
        /// </summary>
        public static RegistryItemModel FindRegistryItemByName(List<RegistryItemModel> registryItems, string name)
        {
            return registryItems.SingleOrDefault(ri => ri.Name == name);
        }

        public static RegistryItemModel FindRegistryItemByName(RegistryItemModel[] registryItems, string name)
        {
            return FindRegistryItemByName(registryItems.ToList(), name);
        }

        public static TemplateItemModel FindTemplateItemByName(List<TemplateItemModel> templateItems, string name)
        {
            return templateItems.SingleOrDefault(ri => ri.Name == name);
        }

        /// <summary>
        /// The array overloads copy to a list and call the list versions, so the same null and
        /// duplicate rules apply.
        /// </summary>
        public static TemplateItemModel FindTemplateItemByName(TemplateItemModel[] templateItems, string name)
        {
            return FindTemplateItemByName(templateItems.ToList(), name);
        }

        public static TemplateItemModel CreateTemplateItem(string name, WindowsServerVersion minimumOSVersion, WindowsServerVersion maximumOSVersion, string value)
        {
            return new TemplateItemModel()
            {
                Name = name,
                MinimumOSVersion = minimumOSVersion,
                MaximumOSVersion = maximumOSVersion,
                Value = value
            };
        }

        /// <summary>
        /// Does nothing when the name is absent, so callers get no signal that the value was
        /// dropped.
        /// </summary>
        public static void SetTemplateItemValue(List<TemplateItemModel> templateItems, string name, string value)
        {
            TemplateItemModel item = FindTemplateItemByName(templateItems, name);
            if (item != null)
            {
                item.Value = value;
            }
        }

        #endregion
    }
}
