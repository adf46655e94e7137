/*
 * Holds process-wide settings. The application base directory and a device identifier are computed
 * once, when the class is first touched, and app.config values are read with a fallback default.
 */
using ralbelio.Encrypt;
using ralbelio.Utils;
using System;
using System.Configuration;
using System.Text;

namespace ralbelio.Config
{
    public static class AppConfig
    {
        public const String COMMON_VERSION = "20151010.001";
        private static String GetAppPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }
        private static String GetDeviceID()
        {
            String cpuID = SystemUtils.GetCPUID();
            String mediaID = SystemUtils.GetMediaSerialNo();

            // Joins the CPU ID and media serial with a pipe, hashes the result through
            // MD5Encrypt.Convert into 32 lowercase hex characters, then uppercases them.
            return MD5Encrypt.Convert(cpuID + "|" + mediaID).ToUpper();
        }
        /// <summary>
        /// These initializers run in textual order on first access to AppConfig. INIConfig appends
        /// a file name directly to APP_PATH.
        /// </summary>
        public static readonly String APP_PATH = GetAppPath();
        public static readonly String DEVICE_ID = GetDeviceID();

        /// <summary>
        /// Returns defaultValue when the key is absent and also when reading the configuration
        /// throws.
        /// </summary>
        public static String GetValueAtConfigFile(string key, string defaultValue = "")
        {
            try
            {
                if (ConfigurationManager.AppSettings[key] == null)
                {
                    return defaultValue;
                }
                else
                {

                    return ConfigurationManager.AppSettings[key];
                }
            }
            catch(Exception)
            {
                return defaultValue;
            }
        }
    }
}
