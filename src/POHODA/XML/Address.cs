/*
 * Builds the address element for Stormware XML. When LinkToAddress is set, only ico and company
 * are written, with a linkToAddress="true" attribute. Otherwise all eight fields are written in a
 * fixed order. The element name is used exactly as the caller passes it, and only the child
 * elements are put in ns.
 */
using System;
using System.Xml.Linq;

namespace FO.POHODA.XML
{
    /// <summary>
    /// Stromware Address
    /// </summary>
    public class Address
    {
        public String Company { get; set; }
        public String Division { get; set; }
        public String Name { get; set; }
        public String City { get; set; }
        public String Street { get; set; }
        public String Zip { get; set; }
        public String Ico { get; set; }
        public String Dic { get; set; }
        public Boolean LinkToAddress { get; set; }

        /// <summary>
        /// Generates appropriate XML element
        /// </summary>
        public XNode GetXml(XName elementName, XNamespace ns)
        {
            XElement el = null;

            // A null property still produces its child element, just empty, because XElement
            // ignores null content.
            if (LinkToAddress == true)
            {
                el = new XElement(elementName,
                        new XAttribute("linkToAddress", "true"),
                        new XElement(ns + "ico", Ico),
                        new XElement(ns + "company", Company)
                    );
            }
            else
            {
                // Child order is fixed here; the emitted document follows this order whatever the
                // property values.
                el = new XElement(elementName,
                        new XElement(ns + "company", Company),
                        new XElement(ns + "division", Division),
                        new XElement(ns + "name", Name),
                        new XElement(ns + "city", City),
                        new XElement(ns + "street", Street),
                        new XElement(ns + "zip", Zip),
                        new XElement(ns + "ico", Ico),
                        new XElement(ns + "dic", Dic)
                    );
            }

            return el;
        }
    }
}
