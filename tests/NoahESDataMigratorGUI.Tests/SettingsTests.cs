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
            File.Delete(filename);
        }

        [Fact]
        public void AMissingFileGivesDefaultsThatAreSavedThere()
        {
            var filename = NewFilename();

            var settings = Settings.FromXmlFile(filename);

            Assert.Equal(filename, settings.SettingsFilename);
            Assert.Null(settings.LatestNhaxGeneration);
            Assert.Null(settings.SimpleEnabled);
            settings.ToXmlFile();
            Assert.True(File.Exists(filename));
            File.Delete(filename);
        }

        [Fact]
        public void AMalformedFileThrows()
        {
            var filename = NewFilename();
            File.WriteAllText(filename, "<AutoSaveFile><SimpleEnabled>");

            Assert.Throws<InvalidOperationException>(() => Settings.FromXmlFile(filename));
            File.Delete(filename);
        }
    }
}
