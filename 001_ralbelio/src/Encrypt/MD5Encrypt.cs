/*
 * Computes MD5 digests as lowercase hex strings. The input can be a string encoded with the system
 * default code page, a byte array, or a byte range read from a file. Both the string and file
 * paths end in the byte-array overload, which does the hashing and formatting.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace ralbelio.Encrypt
{
    public class MD5Encrypt
    {
        public static String Convert(String password)
        {
            return Convert(Encoding.Default.GetBytes(password));
        }
        public static String Convert(byte[] password)
        {
            try
            {
                MD5CryptoServiceProvider my_MD5 = new MD5CryptoServiceProvider();
                byte[] md5_hash = my_MD5.ComputeHash(password);
                String ret = String.Empty;
                foreach (byte b in md5_hash)
                {
                    // Pads single-digit bytes so every byte gives exactly two characters. For
                    // example, 0x0A becomes "0a", and the 16-byte digest yields 32 characters.
                    if (b < 16)
                    {
                        ret = ret + "0" + b.ToString("x");
                    }
                    else
                    {
                        ret += b.ToString("x");
                    }
                }
                return ret;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Opens the file read-only and, when startPosition is positive, skips startPosition-1
        /// bytes. For example, 10 skips 9, so hashing starts at the tenth byte. Near the end of the
        /// file, ReadBytes returns fewer than lenght bytes, and only those are hashed.
        /// </summary>
        public static String CheckSum(String filename, int startPosition, int lenght)
        {
            FileStream fs = null;
            BinaryReader br = null;
            try
            {
                fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                br = new BinaryReader(fs);
                if (startPosition > 0)
                    br.ReadBytes(startPosition -  1);
                return Convert(br.ReadBytes(lenght));
            }
            catch
            {
                throw;
            }
            finally
            {
                if(fs != null) fs.Close();
                if(br != null) br.Close();
            }
        }
    }
}
