using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace FO.POHODA.XML
{
    /// <summary>
    /// Response Pack, provides funkction for parsing POHODA ResponsePack XML
    /// </summary>
    public class ResponsePack
    {
        /// <summary>
        /// state of the response pack
        /// </summary>
        public String State { get; set; }
        /// <summary>
        /// Response pack Id
        /// </summary>
        public String Id { get; set; }
        /// <summary>
        /// Response pack element items
        /// </summary>
        public List<ResponsePackItem> Items { get; private set; }

        public ResponsePack()
        {
            Items = new List<ResponsePackItem>();
        }

        /// <summary>
        /// XML parsing
        /// </summary>
        public void Parse(string xml)
        {
            XNamespace ns_resp_v2 = "http://www.stormware.cz/schema/version_2/response.xsd";
            XNamespace ns_docresponse_v2 = "http://www.stormware.cz/schema/version_2/documentresponse.xsd";

            // Malformed XML throws XmlException from here, and Items then stays as it was.
            XElement root = XElement.Parse(xml, LoadOptions.None);
            // State and Id are read as attributes without a namespace; when missing they stay
            // null.
            State = ((from a in root.Attributes("state") select a.Value).FirstOrDefault());
            Id = ((from a in root.Attributes("id") select a.Value).FirstOrDefault());
            // Descendants finds items at any depth, so nesting between the root and the items does
            // not matter.
            var elItems = root.Descendants(ns_resp_v2 + "responsePackItem");
            foreach (XElement el in elItems)
            {
                ResponsePackItem item = new ResponsePackItem();
                item.Id = ((from a in el.Attributes("id") select a.Value).FirstOrDefault());
                // potomci pro detail vazeb na vytvořený doklad
                XElement elDetails = (from d in el.Descendants(ns_docresponse_v2 + "producedDetails") select d).FirstOrDefault();
                if (elDetails != null)
                {
                    item.DocId = (from e in elDetails.Elements(ns_docresponse_v2 + "id") select e.Value).FirstOrDefault();
                    item.DocNumber = (from e in elDetails.Elements(ns_docresponse_v2 + "number") select e.Value).FirstOrDefault();
                }
                // Items are appended without clearing first, so parsing twice into the same
                // instance duplicates them.
                Items.Add(item);
            }
        }
    }

    /// <summary>
    /// Response Pack Item
    /// </summary>
    public class ResponsePackItem
    {
        /// <summary>
        /// Pack item id
        /// </summary>
        public String Id { get; set; }
        /// <summary>
        /// Produced document Id
        /// </summary>
        public String DocId { get; set; }
        /// <summary>
        /// Produced document number
        /// </summary>
        public String DocNumber { get; set; }
    }
}
