namespace FO.Module_MainBooks
{
    /// <summary>
    /// Parametry pro OGN konektor
    /// </summary>
    public class OgnConnectorParam
    {
        /// <summary>
        /// Path of the CSV file handed to the OGN connector.
        /// </summary>
        public string CsvFilePath { get; set; }
        public string ExternalSystemKey { get; set; }
    }
}
