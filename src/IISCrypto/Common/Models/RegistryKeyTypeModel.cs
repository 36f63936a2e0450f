using System.ComponentModel;

namespace IISCrypto.Common.Models
{
    /// <summary>
    /// The registry hive of a setting, described by the hive's name.
    /// </summary>
    public enum RegistryKeyTypeModel
    {
        [Description("HKEY_CLASSES_ROOT")]
        ClassesRoot,
        [Description("HKEY_CURRENT_USER")]
        CurrentUser,
        [Description("HKEY_LOCAL_MACHINE")]
        LocalMachine
    }
}
