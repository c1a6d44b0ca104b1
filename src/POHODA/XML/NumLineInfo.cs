using System;

namespace FO.POHODA.XML
{
    /// <summary>
    /// Číselná řada za rok
    /// </summary>
    public class NumLineInfo
    {
        /// <summary>
        /// ID and IDS are separate numeric and string identifiers of a number line.
        /// </summary>
        public Int32 ID { get; set; }
        public String IDS { get; set; }
        public String Name { get; set; }
        /// <summary>
        /// Each instance describes the number line for one year only.
        /// </summary>
        public Int32 Year { get; set; }
    }
}
