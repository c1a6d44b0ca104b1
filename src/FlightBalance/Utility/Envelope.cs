using System.Collections.Generic;

namespace FlightBalance.Utility
{
    /// <summary>
    /// Weight-and-balance envelope: the outline of allowed (arm, weight) points of an aircraft.
    /// </summary>
    public class Envelope
    {
        public string Name { get; set; }
        public List<ChartPoint> ChartPoints { get; set; }
        public SerializableColour Colour { get; set; }

        /// <summary>
        /// Parameterless constructor used when deserializing.
        /// </summary>
        public Envelope()
        {
            ChartPoints = new List<ChartPoint>();
        }

        public Envelope(string name, List<ChartPoint> chartPoints, SerializableColour colour)
        {
            Name = name;
            ChartPoints = chartPoints;
            Colour = colour;
        }
    }
}
