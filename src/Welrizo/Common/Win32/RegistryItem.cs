/*
 * Describes one registry value by root key, subkey path, value name and kind, and caches its data
 * in Value. Load reads the value into that cache; Save writes the cache back, creating the subkey
 * if needed, or deletes the value when the cache is null. Callers change Value between Load and
 * Save to alter the stored data.
 */
using Microsoft.Win32;
namespace Welrizo.Common.Win32
{
    public class RegistryItem
    {
        private string name;
        private RegistryKey key;
        private string keyName;
        private string valueName;
        private RegistryValueKind valueKind;
        private object value;

        public string Name
        {
            get { return name; }
        }
        public RegistryKey Key
        {
            get { return key; }
        }
        public string KeyName
        {
            get { return keyName; }
        }
        public string ValueName
        {
            get { return valueName; }
        }
        public RegistryValueKind ValueKind
        {
            get { return valueKind; }
        }
        public object Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public RegistryItem(string name, RegistryKey key, string keyName, string valueName, RegistryValueKind valueKind)
        {
            this.name = name;
            this.key = key;
            this.keyName = keyName;
            this.valueName = valueName;
            this.valueKind = valueKind;
        }

        public void Load()
        {
            // If the subkey is missing, Value keeps what it held.
            using (RegistryKey rk = key.OpenSubKey(keyName))
            {
                // GetValue returns null when the value name is absent, so Value becomes null and a
                // later Save deletes it.
                if (rk != null) value = rk.GetValue(valueName);
            }
        }

        public void Save()
        {
            if (value == null)
            {
                using (RegistryKey rk = key.OpenSubKey(keyName, true))
                {
                    // Passing false makes a missing value a no-op instead of an exception.
                    if (rk != null) rk.DeleteValue(valueName, false);
                }
            }
            else
            {
                // CreateSubKey opens an existing subkey or creates the whole path, with write
                // access in both cases.
                using (RegistryKey rk = key.CreateSubKey(keyName))
                {
                    rk.SetValue(valueName, value, valueKind);
                }
            }
        }
    }
}
