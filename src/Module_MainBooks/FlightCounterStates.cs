namespace FO.Module_MainBooks
{
    /// <summary>
    /// Flight Counter States per airplane
    /// </summary>
    public class FlightCounterStates
    {
        /// <summary>
        /// Tachometer
        /// </summary>
        public decimal Tach { get; set; }
        /// <summary>
        /// Hobbs
        /// </summary>
        public decimal Hobbs { get; set; }
        /// <summary>
        /// Rin
        /// </summary>
        public decimal Rin { get; set; }
        /// <summary>
        /// Ptc
        /// </summary>
        public decimal Ptc { get; set; }
    }
}
