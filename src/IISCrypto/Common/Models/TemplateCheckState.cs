namespace IISCrypto.Common.Models
{
    /// <summary>
    /// A setting's state: set on, set off, or not set.
    /// </summary>
    public enum TemplateCheckState
    {
        Checked,
        Unchecked,
        Indeterminate
    }
}
