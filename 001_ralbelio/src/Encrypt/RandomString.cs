/*
 * Builds random strings by concatenating entries picked from Strings with a cryptographic random
 * source. Strings must be set and non-empty before Get asks for one or more entries.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace ralbelio.Encrypt
{
    public class RandomString
    {
        private RandomNumberGenerator random = new RNGCryptoServiceProvider();
        public String[] Strings {  get; set; }

        public RandomString() { }
        public String Get(int lenth = 1)
        {
            String ret = String.Empty;
            for(int i=0;i<lenth;i++)
            {
                ret += Strings[NextIndex(Strings.Length)];
            }
            return ret;
        }

        private int NextIndex(int max)
        {
            byte[] buffer = new byte[4];
            random.GetBytes(buffer);
            // Reads four random bytes as an unsigned 32-bit value and reduces it by remainder into
            // 0..max-1. For example, with 3 entries, 10 gives index 1.
            return (int)(BitConverter.ToUInt32(buffer, 0) % (uint)max);
        }
    }
}
