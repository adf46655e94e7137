/*
 * Reads hardware identifiers through WMI queries: the processor ID and the physical media serial
 * number. For each one it returns the first non-blank value found across the matching instances.
 */
using System;
using System.Management;

namespace ralbelio.Utils
{
    public class SystemUtils
    {
        public static String GetCPUID()
        {
            return GetWmiValue("Win32_Processor", "ProcessorId");
        }

        public static String GetMediaSerialNo()
        {
            return GetWmiValue("Win32_PhysicalMedia", "SerialNumber");
        }

        // String.Empty where WMI is missing (Mono) or gives no value
        private static String GetWmiValue(String wmiClass, String property)
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT " + property + " FROM " + wmiClass))
                {
                    foreach (ManagementBaseObject obj in searcher.Get())
                    {
                        object value = obj[property];
                        // Null or blank values are skipped, so a later instance with real text
                        // wins, such as the second disk's serial when the first has none.
                        if (value != null && value.ToString().Trim().Length > 0)
                        {
                            // The value is trimmed, so any padding around the identifier is never
                            // returned.
                            return value.ToString().Trim();
                        }
                    }
                }
            }
            catch
            {
            }
            return String.Empty;
        }
    }
}
