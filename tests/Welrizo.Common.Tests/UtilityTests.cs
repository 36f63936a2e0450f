/*
 * Checks small helpers: hex conversion, splitting of byte arrays and strings, email address
 * parsing and recognition, enum attribute lookups and XML serialization. Colour and Sample serve
 * as inputs for the enum and serializer checks.
 */
using System.ComponentModel;
using Welrizo.Common.Attributes;
using Welrizo.Common.Extensions;
using Welrizo.Common.Serialization;
using Welrizo.Common.Utils;
using Xunit;

namespace Welrizo.Common.Tests
{
    public class UtilityTests
    {
        /// <summary>
        /// Red has a description and an index while Green has neither. With values 1 and 2,
        /// default(Colour) is 0, which names no member.
        /// </summary>
        public enum Colour
        {
            [Description("Light red"), Index(3)]
            Red = 1,
            Green = 2
        }

        public class Sample
        {
            public string Name { get; set; }
            public int[] Numbers { get; set; }
        }

        [Fact]
        public void HexConversionRoundTrips()
        {
            byte[] bytes = ByteArrayUtils.Base16ToByteArray("0aFF10");
            Assert.Equal(new byte[] { 0x0A, 0xFF, 0x10 }, bytes);
            // The input may mix upper and lower case, and the output is upper case.
            Assert.Equal("0AFF10", bytes.ToBase16());
        }

        [Fact]
        public void BytesAndStringsSplitAtTheirEdges()
        {
            byte[] input = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
            ByteArrayUtils.TrySplitBytes(input, 4, out byte[] first, out byte[] last);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, first);
            Assert.Equal(new byte[] { 5, 6, 7, 8, 9, 10 }, last);
            // A split point equal to or beyond the length, 10 or 12 here, returns the whole input
            // as first and null as last.
            ByteArrayUtils.TrySplitBytes(input, 10, out first, out last);
            Assert.Equal(input, first);
            Assert.Null(last);
            ByteArrayUtils.TrySplitBytes(input, 12, out first, out last);
            Assert.Equal(input, first);
            Assert.Null(last);

            "a:b:c".TrySplit(new[] { ':' }, out string head, out string tail);
            // With two separators, the middle piece b ends up in neither output.
            Assert.Equal(new[] { "a", "c" }, new[] { head, tail });
            "host".TrySplit(new[] { ':' }, out head, out tail);
            Assert.Null(tail);
            // Spaces are trimmed, both ; and , separate addresses, and empty entries are dropped.
            Assert.Equal(new[] { "a@x.com", "b@x.com" }, " a@x.com ;, b@x.com;".SplitEmailAddresses());
        }

        [Fact]
        public void EmailAddressesWithLongLabelsAreRecognised()
        {
            Assert.True("ada@example.com".IsEmailAddress());
            Assert.True("ada.lovelace@mail.example.info".IsEmailAddress());
            // A domain needs a dot and a final label longer than one letter.
            Assert.False("ada@example".IsEmailAddress());
            Assert.False("ada@example.c".IsEmailAddress());
        }

        [Fact]
        public void EnumDescriptionAndIndexAreLookedUp()
        {
            Assert.Equal("Light red", Colour.Red.GetDescriptionAttribute(true));
            Assert.Equal("Green", Colour.Green.GetDescriptionAttribute(true));
            Assert.Null(Colour.Green.GetDescriptionAttribute(false));
            Assert.Equal(3, Colour.Red.GetIndexAttribute());
            Assert.Equal(-1, Colour.Green.GetIndexAttribute());
            Assert.Equal(Colour.Red, EnumUtils.GetValueFromDescription<Colour>("Light red"));
            Assert.Equal(Colour.Green, EnumUtils.GetValueFromDescription<Colour>("Green"));
            // Lookup matches descriptions and, for members without one, their names. Red's own
            // name matches nothing and yields default(Colour), which is 0.
            Assert.Equal(default(Colour), EnumUtils.GetValueFromDescription<Colour>("Red"));
        }

        [Fact]
        public void SerializerRoundTripsAsUtf8WithoutNamespaces()
        {
            string xml = Serializer.ObjectToXmlString(new Sample { Name = "één", Numbers = new[] { 1, 2 } });

            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>", xml);
            // The output starts with a UTF-8 declaration and has no namespace attributes. The
            // accented name survives the round trip.
            Assert.DoesNotContain("xmlns", xml);
            Sample sample = Serializer.XmlStringToObject<Sample>(xml);
            Assert.Equal("één", sample.Name);
            Assert.Equal(new[] { 1, 2 }, sample.Numbers);
        }
    }
}
