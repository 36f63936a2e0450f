/*
 * Exercises the cryptography helpers with a fixed 32-byte key holding the values 1 to 32. It
 * covers framed encryption, tamper checks on MAC frames, HKDF against a known vector, password
 * hashing and random strings.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Welrizo.Common.Cryptography;
using Welrizo.Common.Extensions;
using Welrizo.Common.Utils;
using Xunit;

namespace Welrizo.Common.Tests
{
    public class CryptoHelperTests
    {
        private static readonly byte[] Key = Enumerable.Range(1, 32).Select(i => (byte)i).ToArray();

        [Fact]
        public void FramedEncryptionRoundTripsWithAFreshIV()
        {
            byte[] data = Encoding.ASCII.GetBytes("twenty bytes of data");
            byte[] frame = CryptoHelper.EncryptToByteArray(data, Key);

            // The 52 bytes are written as 4 + 16 + 32, where 32 is the 20 data bytes rounded up to
            // the next multiple of 16. A second encryption of the same data must give a different
            // frame.
            Assert.Equal(4 + 16 + 32, frame.Length);
            Assert.Equal(data, CryptoHelper.DecryptFromByteArray(frame, Key));
            Assert.NotEqual(frame, CryptoHelper.EncryptToByteArray(data, Key));
            Assert.Equal("grüße", CryptoHelper.DecryptFromByteArrayAsUTF8(CryptoHelper.EncryptToByteArrayAsUTF8("grüße", Key), Key));
            // An empty string encrypts to null, and an empty frame decrypts to null rather than to
            // an empty array.
            Assert.Null(CryptoHelper.EncryptToByteArrayAsUTF8("", Key));
            Assert.Null(CryptoHelper.DecryptFromByteArray(new byte[0], Key));
        }

        [Fact]
        public void EncryptThenMacRejectsAnyChangedByte()
        {
            byte[] frame = CryptoHelper.EncryptToByteArrayThenMACAsUTF8("secret message", Key);
            Assert.Equal("secret message", CryptoHelper.DecryptFromByteArrayValidateMACAsUTF8(frame, Key));

            // Flipping the low bit at the first byte, at two inner offsets or at the last byte
            // must each fail with the message Invalid HMAC. A key that differs in one bit must
            // fail too.
            foreach (int index in new[] { 0, 10, 40, frame.Length - 1 })
            {
                byte[] changed = frame.CopyToNew();
                changed[index] ^= 1;
                Assert.Equal("Invalid HMAC", Assert.Throws<CryptographicException>(() => CryptoHelper.DecryptFromByteArrayValidateMAC(changed, Key)).Message);
            }
            byte[] otherKey = Key.CopyToNew();
            otherKey[0] ^= 1;
            Assert.Throws<CryptographicException>(() => CryptoHelper.DecryptFromByteArrayValidateMAC(frame, otherKey));
        }

        [Fact]
        public void HkdfMatchesRfc5869TestCase1()
        {
            // The arguments follow RFC 5869's first test case: the 13-byte salt, 22 bytes of 0x0b
            // as input key material, the 10-byte info, and an output length of 42 bytes.
            byte[] derived = HKDF.GetDerivedBytes(ByteArrayUtils.Base16ToByteArray("000102030405060708090a0b0c"),
                Enumerable.Repeat((byte)0x0b, 22).ToArray(), ByteArrayUtils.Base16ToByteArray("f0f1f2f3f4f5f6f7f8f9"), 42);

            Assert.Equal("3CB25F25FAACD57A90434F64D0362F2A2D2D0A90CF1A5A4C5DB02D56ECC4C5BF34007208D5B887185865", derived.ToBase16());
        }

        [Fact]
        public void PasswordHashValidatesOnlyTheSamePasswordAndRounds()
        {
            byte[] field = CryptoHelper.EncodePasswordToByteArray("correct horse", 1000);

            Assert.Equal(128, field.Length);
            Assert.True(CryptoHelper.ValidatePasswordFromByteArray(field, "correct horse", 1000));
            Assert.False(CryptoHelper.ValidatePasswordFromByteArray(field, "correct horsE", 1000));
            // The right password with 999 rounds instead of 1000 fails, as does a field cut to 127
            // bytes. Two encodings of the same password also differ.
            Assert.False(CryptoHelper.ValidatePasswordFromByteArray(field, "correct horse", 999));
            Assert.False(CryptoHelper.ValidatePasswordFromByteArray(field.Take(127).ToArray(), "correct horse", 1000));
            Assert.NotEqual(field, CryptoHelper.EncodePasswordToByteArray("correct horse", 1000));
        }

        [Fact]
        public void RandomStringsHaveTheAskedLengthAndAlphabet()
        {
            Assert.Matches("^[0-9]{300}$", CryptoHelper.GetRandomNumber(300));
            Assert.Matches("^[a-zA-Z0-9]{300}$", CryptoHelper.GetRandomPassword(300));
            string token = CryptoHelper.GetRandomToken(2000);
            Assert.Matches("^[a-zA-Z0-9]{2000}$", token);
            // All 62 letters and digits must appear. A given one is missing from 2000 uniform
            // draws with chance (61/62)^2000, about e^-32.5.
            Assert.Equal(62, token.Distinct().Count());
            Assert.Equal(24, CryptoHelper.GetRandomBytes(24).Length);
        }
    }
}
