namespace IISCrypto.Common.Models
{
    /// <summary>
    /// One binding of an IIS site.
    /// </summary>
    public class IISBindingModel
    {
        public string Host { get; set; }

        public string Protocol { get; set; }
    }
}
