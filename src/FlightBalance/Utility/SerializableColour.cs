/*
 * Wraps a Color so XmlSerializer can store it: Colour is kept out of the XML and ColourHtml
 * carries it instead, converting to and from an HTML colour string on each get and set.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace FlightBalance.Utility
{
    public class SerializableColour
    {
        [XmlIgnore]
        public Color Colour { get; set; }
        public string ColourHtml { get { return ColorTranslator.ToHtml(Colour); } set { Colour = ColorTranslator.FromHtml(value); } }

        public SerializableColour()
        {

        }

        public SerializableColour(Color colour)
        {
            Colour = colour;
        }

        public SerializableColour Clone()
        {
            return new SerializableColour(Colour);
        }
    }
}
