using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using FlightBalance.Utility.Enums;

namespace FlightBalance.Utility
{
    /// <summary>
    /// Weight-and-balance definition of one aircraft: its stations, envelope and units. It is
    /// stored as XML (GetXml / LoadFomXml) in the BalanceDef columns and the WB library.
    /// </summary>
    public class Aircraft
    {
        /// <summary>
        /// Row id in tblWBLibrary, set by the library after loading; not part of the XML.
        /// </summary>
        [XmlIgnore]
        public int InternalID { get; set; }

        /// <summary>
        /// Set for the aircraft built into AircraftLibrary; not part of the XML.
        /// </summary>
        [XmlIgnore]
        public bool IsBuiltIn { get; set; }

        public string Name { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Weight of one volume unit of fuel, in the aircraft's weight and volume units.
        /// </summary>
        public float FuelDensity { get; set; }
        public float MaxWeight { get; set; }

        public UnitType WeightUnit { get; set; }
        public UnitType LengthUnit { get; set; }
        public UnitType VolumeUnit { get; set; }

        public List<Station> Stations { get; set; }
        public Envelope Envelope { get; set; }

        /// <summary>
        /// Parameterless constructor used when deserializing.
        /// </summary>
        public Aircraft()
        {
            Stations = new List<Station>();
        }

        public Aircraft(int internalId, string name, string description, float fuelDensity, float maxWeight,
            UnitType weightUnit, UnitType lengthUnit, UnitType volumeUnit, List<Station> stations, Envelope envelope)
        {
            InternalID = internalId;
            Name = name;
            Description = description;
            FuelDensity = fuelDensity;
            MaxWeight = maxWeight;
            WeightUnit = weightUnit;
            LengthUnit = lengthUnit;
            VolumeUnit = volumeUnit;
            Stations = stations;
            Envelope = envelope;
        }

        public Aircraft Clone()
        {
            var envelope = new Envelope(Envelope.Name, Envelope.ChartPoints.Select(p => p.Clone()).ToList(),
                Envelope.Colour != null ? Envelope.Colour.Clone() : null);

            return new Aircraft(InternalID, Name, Description, FuelDensity, MaxWeight,
                WeightUnit, LengthUnit, VolumeUnit, Stations.Select(s => s.Clone()).ToList(), envelope)
                { IsBuiltIn = IsBuiltIn };
        }

        /// <summary>
        /// Total weight and its centre of gravity (the arm of the summed moments). With zeroFuel
        /// the fuel stations are left out, giving the zero fuel weight point.
        /// </summary>
        public ChartPoint GetLoadingPoint(bool zeroFuel)
        {
            float weight = 0f;
            float moment = 0f;
            foreach (Station station in Stations.Where(s => !(zeroFuel && s.IsFuel)))
            {
                float stationWeight = station.GetStationWeight(this);
                weight += stationWeight;
                moment += stationWeight * station.Arm;
            }

            // No weight has no centre of gravity; the point stays at arm 0.
            return new ChartPoint(weight != 0f ? moment / weight : 0f, weight);
        }

        private static readonly XmlSerializer _serializer = new XmlSerializer(typeof(Aircraft));

        public string GetXml()
        {
            using (var writer = new StringWriter())
            {
                _serializer.Serialize(writer, this);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Returns null for XML that is not an aircraft definition.
        /// </summary>
        public static Aircraft LoadFomXml(string xml)
        {
            try
            {
                using (var reader = new StringReader(xml))
                {
                    return (Aircraft)_serializer.Deserialize(reader);
                }
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }
    }
}
