/*
 * Wraps RijndaelManaged in CBC mode with PKCS7 padding, taking the key and IV as hex strings.
 * Encrypt turns UTF-8 text into Base64, and Decrypt reverses that. The internal AES256 helpers add
 * a further hex layer over the Base64 text. The static GetEncrypted and GetDecrypted overloads
 * each build a throwaway instance, run one conversion and dispose it. The cipher is created lazily
 * on first use, from whatever Key and IV hold at that moment.
 */
using ralbelio.Utils;
using System;
using System.Security.Cryptography;
using System.Text;

namespace ralbelio.Encrypt
{
    public class AesEncrypt : IDisposable
    {
        const string DEFAULT_KEY = "00000000000000000000000000000000";
        const string DEFAULT_IV = "00000000000000000000000000000000";
        RijndaelManaged _rijndael;
        /// <summary>
        /// The first read builds and caches the cipher from the hex-decoded Key and IV. The IV must
        /// decode to 16 bytes (32 hex characters) to match the 128-bit block size. Key and IV have
        /// private setters and are only assigned in constructors, so the cached cipher always
        /// matches them.
        /// </summary>
        RijndaelManaged rijndael
        {
            get
            {
                if (_rijndael == null)
                {
                    _rijndael = new RijndaelManaged();
                    _rijndael.Mode = CipherMode.CBC;
                    _rijndael.Padding = PaddingMode.PKCS7;
                    _rijndael.KeySize = 256;
                    _rijndael.BlockSize = 128;
                    _rijndael.Key = ConvertUtils.HexToByte(Key);
                    _rijndael.IV = ConvertUtils.HexToByte(IV);
                }
                return _rijndael;
            }
            set
            {
                // Assigning null clears the existing cipher before dropping it. Dispose relies on
                // this to release the cipher.
                if(value == null && _rijndael != null)
                {
                    _rijndael.Clear();
                }
                _rijndael = value;
            }
        }

        public string Key { get; private set; }
        public string IV { get; private set; }

        private UTF8Encoding utf8Encoding = new UTF8Encoding();
        public AesEncrypt()
        {
            Key = DEFAULT_KEY;
            IV = DEFAULT_IV;
        }
        /// <summary>
        /// Chains to the parameterless constructor first, then replaces both defaults. An empty key
        /// or IV throws before any cipher exists.
        /// </summary>
        public AesEncrypt(string key, string iv) : this()
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("The key is not null.", "key");
            }
            if (string.IsNullOrEmpty(iv))
            {
                throw new ArgumentNullException("The initial vector cis not null.", "initialVector");
            }
            Key = key;
            IV = iv;
        }
        public AesEncrypt(string key) : this()
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("The key is not null.", "key");
            }
            Key = key;
            IV = DEFAULT_IV;
        }
        public static AesEncrypt Create()
        {
            return new AesEncrypt();
        }
        public static AesEncrypt Create(string key, string iv)
        {
            return new AesEncrypt(key, iv);
        }
        public void Dispose()
        {
            utf8Encoding = null;
            rijndael = null;
        }

        public string Encrypt(string text)
        {
            byte[] encrypted = null;

            // Null, empty or whitespace-only input is encrypted as the empty string. It still
            // yields one 16-byte padding block, which becomes 24 Base64 characters, rather than an
            // error.
            if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
            {
                text = string.Empty;
            }
            try
            {
                encrypted = new byte[0];
                ICryptoTransform ict = rijndael.CreateEncryptor();
                byte[] ar = utf8Encoding.GetBytes(text);
                encrypted = ict.TransformFinalBlock(ar, 0, ar.Length);
            }
            catch
            {
                throw new ArgumentException("text is not a valid String!(Encrypt)", "text");
            }
            return Convert.ToBase64String(encrypted);
        }

        public string Decrypt(string value)
        {
            byte[] decrypted = null;

            // Unlike Encrypt, blank input throws here instead of being mapped to an empty result.
            if (string.IsNullOrEmpty(value) || value.Trim().Length == 0)
            {
                throw new ArgumentException("text is null.");
            }
            try
            {
                decrypted = new byte[0];
                ICryptoTransform ict = rijndael.CreateDecryptor();
                byte[] ar = Convert.FromBase64String(value);
                decrypted = ict.TransformFinalBlock(ar, 0, ar.Length);
            }
            catch
            {
                throw new ArgumentException("text is not a valid String!(Decrypt)", "text");
            }
            return utf8Encoding.GetString(decrypted);
        }
        /// <summary>
        /// Passes the Base64 ciphertext through ConvertUtils.StringToAsciiHex. getDecryptAES256
        /// applies ConvertUtils.HexToString before Decrypt, so these two conversions must stay
        /// inverse for a round trip to work.
        /// </summary>
        internal string getEncryptAES256(string input)
        {
            return ConvertUtils.StringToAsciiHex(Encrypt(input));
        }

        internal string getDecryptAES256(string input)
        {
            return Decrypt(ConvertUtils.HexToString(input));
        }

        public static string GetEncrypted(string input)
        {
            // The using block calls Dispose, which clears the cipher, even if encryption throws. A
            // fresh instance per call means no cipher is shared between callers.
            using (var encryptor = new AesEncrypt())
            {
                return encryptor.getEncryptAES256(input);
            }
        }

        public static string GetEncrypted(string input, string key, string iv)
        {
            using (var encryptor = new AesEncrypt(key, iv))
            {
                return encryptor.getEncryptAES256(input);
            }
        }

        public static string GetEncrypted(string input, string key)
        {
            using (var encryptor = new AesEncrypt(key))
            {
                return encryptor.getEncryptAES256(input);
            }
        }

        public static string GetDecrypted(string input)
        {
            using (var encryptor = new AesEncrypt())
            {
                return encryptor.getDecryptAES256(input);
            }
        }

        public static string GetDecrypted(string input, string key, string iv)
        {
            using (var encryptor = new AesEncrypt(key, iv))
            {
                return encryptor.getDecryptAES256(input);
            }
        }

        public static string GetDecrypted(string input, string key)
        {
            using (var encryptor = new AesEncrypt(key))
            {
                return encryptor.getDecryptAES256(input);
            }
        }
    }
}
