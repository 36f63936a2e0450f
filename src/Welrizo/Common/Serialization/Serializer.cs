/*
 * Converts between objects and XML with XmlSerializer. String output goes through a writer that
 * reports UTF-8 and leaves out the default namespace declarations.
 */
using System.IO;
using System.Xml.Serialization;
namespace Welrizo.Common.Serialization
{
    public static class Serializer
    {
        public static T XmlStreamToObject<T>(Stream stream)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            return (T)serializer.Deserialize(stream);
        }

        public static T XmlStringToObject<T>(string xml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StringReader sr = new StringReader(xml)) return (T)serializer.Deserialize(sr);
        }
        public static string ObjectToXmlString<T>(T obj)
        {
            // Uses the runtime type, so a derived instance serializes with its own members; a null
            // obj throws NullReferenceException here.
            var serializer = new XmlSerializer(obj.GetType());
            var ns = new XmlSerializerNamespaces();
            // An empty prefix and namespace pair stops the xsi and xsd declarations on the root
            // element.
            ns.Add("", "");
            using (var writer = new Utf8StringWriter())
            {
                serializer.Serialize(writer, obj, ns);
                return writer.ToString();
            }
        }
    }
}
