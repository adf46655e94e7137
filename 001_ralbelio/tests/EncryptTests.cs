/*
 * Tests AesEncrypt against fixed ciphertexts for a default key and for an explicit AES-256 key and
 * IV, and checks that it rejects bad input. Also tests MD5 hashing of strings and of file ranges,
 * and RandomString output.
 */
using System;
using System.IO;
using System.Linq;
using ralbelio.Encrypt;
using Xunit;

namespace ralbelio.Tests
{
    public class EncryptTests
    {
        // Expected values: openssl enc -aes-*-cbc -K key -iv iv, then base64, then xxd -p -u.
        [Fact]
        public void GetEncryptedWithDefaultKeyMatchesOpenSslAndDecrypts()
        {
            // Korean text checks that non-ASCII characters survive the round trip unchanged.
            String encrypted = AesEncrypt.GetEncrypted("안녕하세요 TVHeadend");

            Assert.Equal("7962703038524D6D4A77646B48612B352F48656C38542F616E5047514E4941665A31734344516857714F493D", encrypted);
            Assert.Equal("안녕하세요 TVHeadend", AesEncrypt.GetDecrypted(encrypted));
        }

        [Fact]
        public void GetEncryptedWithAes256KeyAndIVMatchesOpenSslAndDecrypts()
        {
            // A 32-byte key written as 64 hex digits selects AES-256, and the 16-byte IV is
            // written as 32 hex digits.
            String key = "000102030405060708090A0B0C0D0E0F101112131415161718191A1B1C1D1E1F";
            String iv = "F0E0D0C0B0A090807060504030201000";

            String encrypted = AesEncrypt.GetEncrypted("channel list", key, iv);

            Assert.Equal("4A66734A713663616B637067686F736F553670456B513D3D", encrypted);
            Assert.Equal("channel list", AesEncrypt.GetDecrypted(encrypted, key, iv));
        }

        [Fact]
        public void DecryptRejectsEmptyTextAndOtherKey()
        {
            String encrypted = AesEncrypt.GetEncrypted("channel list");
            // Decrypting with this different 16-byte key is expected to throw ArgumentException,
            // just as decrypting empty text is.
            String otherKey = "000102030405060708090A0B0C0D0E0F";

            Assert.Throws<ArgumentException>(() => AesEncrypt.Create().Decrypt(""));
            Assert.Throws<ArgumentException>(() => AesEncrypt.GetDecrypted(encrypted, otherKey));
        }

        [Fact]
        public void MD5ConvertAndCheckSum()
        {
            // The temp file gives the checksum known content and is deleted in finally even when
            // an assertion fails.
            String path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, "0123456789");

                Assert.Equal("af249727c49caf6e2f8d0838406b87a7", MD5Encrypt.Convert("TVHeadend"));
                // startPosition 3 skips two bytes: the sum is of "2345".
                Assert.Equal(MD5Encrypt.Convert("2345"), MD5Encrypt.CheckSum(path, 3, 4));
                // Pins the same checksum as a fixed lowercase hex digest, so the test also catches
                // a change in Convert itself.
                Assert.Equal("81b073de9370ea873f548e31b8adc081", MD5Encrypt.CheckSum(path, 3, 4));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void RandomStringTakesEachItemFromStrings()
        {
            // With single-character items, fifty picks must give a fifty-character string drawn
            // only from a, b and c.
            RandomString random = new RandomString { Strings = new String[] { "a", "b", "c" } };

            String result = random.Get(50);

            Assert.Equal(50, result.Length);
            Assert.True(result.All(c => "abc".IndexOf(c) >= 0));
        }
    }
}
