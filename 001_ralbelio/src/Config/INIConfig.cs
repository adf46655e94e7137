/*
 * Reads and writes values in Windows INI files through the kernel32 private-profile functions.
 * Each instance is bound to one file path. A shared static instance pointing at Config.ini in the
 * application directory backs the static GetConfigValue and SetConfigValue helpers. Reading a
 * missing or blank value writes the supplied default back to the file, so the file fills in on
 * first use.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ralbelio.Config
{
    public class INIConfig
    {
        [DllImport("kernel32.dll")]
        private static extern int GetPrivateProfileString(String section, String key, String def, StringBuilder retVal, int size, String filePath);
        [DllImport("kernel32.dll")]
        private static extern long WritePrivateProfileString(String section, String key, String val, String filePath);

        public String FilePath { get; private set; }

        /// <summary>
        /// Built when INIConfig is first used. Reading AppConfig.APP_PATH here runs AppConfig's
        /// static initializers, device ID included.
        /// </summary>
        protected static INIConfig Instance = new INIConfig(AppConfig.APP_PATH + "Config.ini");

        public INIConfig(String filepath)
        {
            // IsNullOrEmpty alone lets whitespace-only paths through; the Trim check rejects those
            // too.
            if(String.IsNullOrEmpty(filepath) || filepath.Trim().Length==0)
            {
                throw new ArgumentNullException("ini filename is Null.");
            }
            FilePath = filepath;
        }

        public String GetIniValue(String section, String key, object defaultValue = null)
        {
            StringBuilder temp = new StringBuilder(256);
            // Section and key are uppercased for the lookup. The 256-character buffer includes the
            // terminator, so longer values come back truncated.
            GetPrivateProfileString(section.ToUpper(), key.ToUpper(), "", temp, 256, FilePath);
            String ret = temp.ToString();

            // 설정파일에 설정되지 않은경우
            if (String.IsNullOrEmpty(ret) || ret.Trim().Length == 0)
            {
                // A null default, or one whose text is empty, leaves the blank read as the result.
                // Otherwise the default is written under the caller's original-case section and
                // key and then returned.
                if(defaultValue != null &&  !String.IsNullOrEmpty(defaultValue.ToString()))
                {
                    SetIniValue(section, key, defaultValue);

                    ret = defaultValue.ToString();
                }
            }
            return ret;
        }

        public void SetIniValue(String section, String key, object value)
        {
            if(value == null)
            {
                throw new ArgumentNullException("value is Null");
            }
            WritePrivateProfileString(section, key, value.ToString(), FilePath);
        }

        public static String GetConfigValue(String section, String key, object defaultValue = null)
        {
            if(key == null)
            {
                throw new ArgumentNullException("key is Null");
            }

            return Instance.GetIniValue(section, key, defaultValue);
        }

        public static void SetConfigValue(String Section, String Key, object value)
        {
            if(value == null)
            {
                throw new ArgumentNullException("value is Null");

            }
            Instance.SetIniValue(Section, Key, value);
        }

    }
}
