using System;

namespace NoahESDataMigratorGUI
{
    /// <summary>
    /// The values of Settings that are written to the autosave file.
    /// </summary>
    public class AutoSaveFile
    {
        public DateTime? LatestNhaxGeneration { get; set; }
        public bool? SimpleEnabled { get; set; }
        public bool? AdvancedEnabled { get; set; }
        public bool? IsNhaxGenerated { get; set; }
    }
}
