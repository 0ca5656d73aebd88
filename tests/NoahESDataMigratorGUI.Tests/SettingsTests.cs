using System;
using System.IO;
using Xunit;

namespace NoahESDataMigratorGUI.Tests
{
    public class SettingsTests
    {
        private static string NewFilename()
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
        }

        [Fact]
        public void ToXmlFileAndFromXmlFileKeepTheFourValues()
        {
            var filename = NewFilename();
            var generated = new DateTime(2026, 12, 1, 8, 30, 0);
            new Settings { SettingsFilename = filename, LatestNhaxGeneration = generated, SimpleEnabled = true, AdvancedEnabled = false, IsNhaxGenerated = null }.ToXmlFile();

            var settings = Settings.FromXmlFile(filename);

            Assert.Equal(generated, settings.LatestNhaxGeneration);
            Assert.True(settings.SimpleEnabled);
            Assert.False(settings.AdvancedEnabled);
            Assert.Null(settings.IsNhaxGenerated);
            Assert.Equal(filename, settings.SettingsFilename);
        }
    }
}
