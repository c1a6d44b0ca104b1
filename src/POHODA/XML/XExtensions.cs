/*
 * XML helpers that add an optional date element and serialize any node to an indented string in a
 * chosen encoding.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Linq;

namespace FO.POHODA.XML
{
    public static class XExtensions
    {
        public static void AddDateElement(this XElement node, DateTime? date, XName elementName)
        {
            // A null date adds no element at all; a present date is written as yyyy-MM-dd and its
            // time of day is dropped.
            if (date.HasValue)
            {
                node.Add(new XElement(elementName, date.Value.ToString("yyyy-MM-dd")));
            }
        }

        /// <summary>
        /// Returns node string
        /// </summary>
        /// <returns></returns>
        public static string GetXmlString(this XNode xDoc, Encoding encoding)
        {
            using (var ms = new MemoryStream())
            {
                var sett = new System.Xml.XmlWriterSettings { Indent = true, Encoding = encoding };
                var writer = System.Xml.XmlWriter.Create(ms, sett);
                xDoc.WriteTo(writer);
                // Close flushes the buffered output into the stream; the bytes are read only after
                // this, otherwise the string could be incomplete.
                writer.Close();

                var str = sett.Encoding.GetString(ms.ToArray());
                return str;
            }
        }
    }
}
