/*
 * Keeps the autosaved user state, the last NHAX generation time and three nullable flags, together
 * with the path it is saved to. It reads that state from XML at startup and writes it back when
 * asked. Only these four values are copied through the AutoSaveFile type. The two XmlIgnore flags
 * are never loaded from or stored to the file, so each new instance starts with their field
 * initializers. ToXmlFile writes to SettingsFilename, which FromXmlFile always fills in.
 */
using System;
using System.IO;
using System.Security;
using System.Xml;
using System.Xml.Serialization;
using log4net;
using NoahESDataMigratorGUI.ViewModels;

namespace NoahESDataMigratorGUI
{
    /// <summary>
    /// Settings for automatic saving.
    /// </summary>
    public class Settings
    {
        private string _settingsFilename;
        private DateTime? _latestNhaxGeneration;
        /// <summary>
        /// For these nullable flags, null means nothing has been saved yet, which is distinct from
        /// false.
        /// </summary>
        private bool? _simpleEnabled;
        private bool? _advancedEnabled;
        private bool? _isNhaxGenerated;
        // This is for development and set it false when you commit it
        private bool _allowAllEnvironments = false;
        // Show the himsa-related feactures if its value is true
        private bool _himsaVisible = true;

        public string SettingsFilename { get => _settingsFilename; set => _settingsFilename = value; }
        public DateTime? LatestNhaxGeneration { get => _latestNhaxGeneration; set => _latestNhaxGeneration = value; }
        public bool? SimpleEnabled { get => _simpleEnabled; set => _simpleEnabled = value; }
        public bool? AdvancedEnabled { get => _advancedEnabled; set => _advancedEnabled = value; }
        public bool? IsNhaxGenerated { get => _isNhaxGenerated; set => _isNhaxGenerated = value; }
        [XmlIgnore]
        public bool AllowAllEnvironments { get => _allowAllEnvironments; set => _allowAllEnvironments = value; }
        [XmlIgnore]
        public bool HimsaVisible { get => _himsaVisible; set => _himsaVisible = value; }

        /// <summary>
        /// Copies the four persisted values into a new AutoSaveFile and serializes it as indented
        /// XML, replacing any existing file at SettingsFilename.
        /// </summary>
        public void ToXmlFile()
        {
            AutoSaveFile file = new AutoSaveFile()
            {
                LatestNhaxGeneration = LatestNhaxGeneration,
                SimpleEnabled = SimpleEnabled,
                AdvancedEnabled = AdvancedEnabled,
                IsNhaxGenerated = IsNhaxGenerated,
            };

            XmlWriterSettings settings = new XmlWriterSettings
            {
                Indent = true
            };

            XmlSerializer serializer = new XmlSerializer(typeof(AutoSaveFile));

            using (XmlWriter writer = XmlWriter.Create(SettingsFilename, settings))
            {
                serializer.Serialize(writer, file);
            }
        }

        public static Settings FromXmlFile(String filename)
        {
            // A missing file is not an error: the caller gets default values that remember the
            // path, so the first ToXmlFile call creates the file.
            if (!File.Exists(filename))
            {
                return new Settings { SettingsFilename = filename };
            }

            AutoSaveFile file;

            XmlSerializer serializer = new XmlSerializer(typeof(AutoSaveFile));
            using (XmlReader reader = XmlReader.Create(filename))
            {
                // Malformed XML makes Deserialize throw, and nothing here catches it.
                file = (AutoSaveFile)serializer.Deserialize(reader);
            }

            if (file == null)
            {
                return new Settings { SettingsFilename = filename };
            } else
            {
                return new Settings
                {
                    SettingsFilename = filename,
                    LatestNhaxGeneration = file.LatestNhaxGeneration,
                    SimpleEnabled = file.SimpleEnabled,
                    AdvancedEnabled = file.AdvancedEnabled,
                    IsNhaxGenerated = file.IsNhaxGenerated
                };
            }

        }
    }

}
