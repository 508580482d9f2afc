using CsvHelper.Configuration.Attributes;

namespace MSATools.Importers.CLMExplorer
{
    /// <summary>
    /// Holds localized labels for role and part names; each property may be null when the source
    /// language gives no value.
    /// </summary>
    internal class CLMExplorerTranslations
    {
        /// <summary>
        /// Enlish - Brother; German - Bruder
        /// </summary>
        public string? Brother { get; set; }
        /// <summary>
        /// Enlish - Sister; German - Schwester
        /// </summary>
        public string? Sister { get; set; }
        /// <summary>
        /// English - Chairman; German - Vorsitzender
        /// </summary>
        public string? Chairman { get; set; }
        /// <summary>
        /// English - TreasuresTalk; German - Schätze aus Gottes Wort
        /// </summary>
        public string? TreasuresTalk { get; set; }
        /// <summary>
        /// English - SpiritualGems; German - Edelsteine suchen
        /// </summary>
        public string? SpiritualGems { get; set; }
        /// <summary>
        /// English - Bible Reading; German - Bibellesung
        /// </summary>
        public string? BibleReading { get; set; }
        /// <summary>
        /// English - Talk; German - Vortrag
        /// </summary>
        public string? Talk { get; set; }
        /// <summary>
        /// English - Demonstration; German - Vorführung
        /// </summary>
        public string? Demonstration { get; set; }
        /// <summary>
        /// English - Assistant; German - Assistent
        /// </summary>
        public string? Assistant { get; set; }
        /// <summary>
        /// English - Living; German - Im Leben 
        /// </summary>
        public string? Living { get; set; }
        /// <summary>
        /// CBS Conductor
        /// </summary>
        public string? ConductorCBS { get; set; }
        /// <summary>
        /// CBS Reader
        /// </summary>
        public string? ReaderCBS { get; set; }
        /// <summary>
        /// Prayer
        /// </summary>
        public string? Prayer { get; set; }


        /// <summary>
        /// These labels have no localization notes; they are the texts matched for video, initial
        /// call, return visit and Bible study parts.
        /// </summary>
        public string? IC_Video { get; set; }
        public string? RV_Video { get; set; }


        public string? Video { get; set; }

        /// <summary>
        /// Like the other members these are nullable, so callers must handle a missing translation.
        /// </summary>
        public string? InitialCall { get; set; }
        public string? ReturnVisit { get; set; }

        public string? BibleStudy { get; set; }
    }

}
