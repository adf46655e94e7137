/*
 * Converts between text, ASCII bytes and uppercase two-digit hex, and HexToString undoes
 * StringToAsciiHex for ASCII input.
 */
using System;
using System.Text;

namespace ralbelio.Utils
{
    public class ConvertUtils
    {
        public static byte[] HexToByte(String hex)
        {
            // Integer division halves the length, so an odd-length string drops its last digit:
            // for example, "ABC" gives one byte, 0xAB.
            byte[] ret = new byte[hex.Length / 2];
            for (int i = 0; i < ret.Length; i++)
            {
                ret[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return ret;
        }

        public static String StringToAsciiHex(String text)
        {
            StringBuilder ret = new StringBuilder();
            foreach (byte b in Encoding.ASCII.GetBytes(text))
            {
                ret.Append(b.ToString("X2"));
            }
            return ret.ToString();
        }

        public static String HexToString(String hex)
        {
            return Encoding.ASCII.GetString(HexToByte(hex));
        }
    }
}
