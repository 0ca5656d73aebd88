// Stand-in for the server profiles and login settings of the library
// BusinessSystemExternalControlsLibrary, read from BusinessSystemSettings.xml beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace BusinessSystemExternalControlsLibrary.Implementation
{
    public class ServerProfile
    {
        public string name { get; set; }

        /// <summary>
        /// The connection string of the profile's MariaDB database.
        /// </summary>
        public string ConnectionString { get; set; }
    }

    public class BusinessSystemSettings
    {
        public List<ServerProfile> ServerProfiles { get; set; } = new List<ServerProfile>();

        public string LastLoggedInUserName { get; set; }

        public static BusinessSystemSettings Load()
        {
            var filename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BusinessSystemSettings.xml");
            using (var stream = File.OpenRead(filename))
            {
                return (BusinessSystemSettings)new XmlSerializer(typeof(BusinessSystemSettings)).Deserialize(stream);
            }
        }
    }
}
