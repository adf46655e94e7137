/*
 * Tests that AppConfig falls back to a default for a missing app setting. Also tests that
 * INIConfig writes, reads, defaults and overwrites keys in an INI file inside a random temp
 * folder, which is removed afterwards.
 */
using System;
using System.IO;
using ralbelio.Config;
using Xunit;

namespace ralbelio.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void GetValueAtConfigFileReadsAppSettingsOrDefault()
        {
            // Passes only when the test project's config sets SERVER to localhost and has no
            // MISSING key, so the default "x" comes back.
            Assert.Equal("localhost", AppConfig.GetValueAtConfigFile("SERVER", "x"));
            Assert.Equal("x", AppConfig.GetValueAtConfigFile("MISSING", "x"));
        }

        [Fact]
        public void INIConfigSetsReadsDefaultsAndReplaces()
        {
            String folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            try
            {
                String path = Path.Combine(folder, "Config.ini");
                INIConfig ini = new INIConfig(path);

                ini.SetIniValue("Server", "Port", 9981);
                Assert.Equal("9981", ini.GetIniValue("Server", "Port"));

                Assert.Equal("localhost", ini.GetIniValue("Server", "Address", "localhost"));
                // The read without a default still returns localhost, so the earlier read with a
                // default is expected to have stored it.
                Assert.Equal("localhost", ini.GetIniValue("Server", "Address"));

                ini.SetIniValue("Server", "Port", 9982);
                Assert.Equal("9982", ini.GetIniValue("Server", "Port"));
                // Rewriting Port must replace its line rather than append a second one.
                Assert.Single(File.ReadAllLines(path), l => l.StartsWith("Port="));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
