/*
 * Event argument types for reporting interchange progress. One carries the percentage done
 * together with the airplane registration and flight number being processed. The other carries the
 * percentage with the organization's ICO and name.
 */
using System;

namespace FO.Interchange
{
    public class InterchangeArgs : EventArgs
    {
        /// <summary>
        /// Percent of data processed
        /// </summary>
        public int ProgressPercent { get; set; }

        /// <summary>
        /// Registration of airplane that is currently processed
        /// </summary>
        public string AirplaneRegistration { get; set; }

        /// <summary>
        /// Number of flight that is processed
        /// </summary>
        public string FlightNumber { get; set; }
    }

    /// <summary>
    /// Kept separate from InterchangeArgs so that organization progress identifies an organization
    /// rather than an airplane and flight.
    /// </summary>
    public class InterchangeOrgArgs : EventArgs
    {
        /// <summary>
        /// Percent of data processed
        /// </summary>
        public int ProgressPercent { get; set; }

        /// <summary>
        /// Registration number of organization that is currently processed
        /// </summary>
        public string ICO { get; set; }

        /// <summary>
        /// Name of organization that is processed
        /// </summary>
        public string OrgName { get; set; }
    }
}
