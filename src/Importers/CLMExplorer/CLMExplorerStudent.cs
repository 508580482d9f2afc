namespace MSATools.Importers.CLMExplorer
{
    /// <summary>
    /// One row of a CLMExplorer students file, bound by column header.
    /// </summary>
    public class CLMExplorerStudent
    {
        public string AltName { get; set; }
        public string Gender { get; set; }
        public string Role { get; set; }
        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// Comma-separated translated assignment labels.
        /// </summary>
        public string UseFor { get; set; }
    }
}
