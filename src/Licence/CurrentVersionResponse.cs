/*
 * Carries version information as a plain object and converts it to and from XML text with
 * XmlSerializer over an in-memory stream. FromBytes first decodes the bytes with the caller's
 * encoding, then parses the text as FromXml does.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace FO.Licence
{
    public class CurrentVersionResponse
    {
        public string Version { get; set; }
        public int LicenceYear { get; set; }
        public string DownloadUrl { get; set; }
        public string Description { get; set; }

        public string ToXml()
        {
            var serializer = new XmlSerializer(GetType());
            using (var memoryStream = new MemoryStream())
            {
                serializer.Serialize(memoryStream, this);
                memoryStream.Flush();
                var reader = new StreamReader(memoryStream);
                // The stream must be rewound after serialising; otherwise the reader starts at its
                // end and returns an empty string.
                memoryStream.Seek(0, SeekOrigin.Begin);
                return reader.ReadToEnd();
            }
        }

        public static CurrentVersionResponse FromXml(string xml)
        {
            using (var memoryStream = new MemoryStream())
            {
                var writer = new StreamWriter(memoryStream);
                writer.Write(xml);
                writer.Flush();
                // Rewinding after the flush lets the serializer read the text just written from
                // its start.
                memoryStream.Seek(0, SeekOrigin.Begin);
                var serializer = new XmlSerializer(typeof(CurrentVersionResponse));
                var o = serializer.Deserialize(memoryStream);
                return o as CurrentVersionResponse;
            }
        }

        public static CurrentVersionResponse FromBytes(byte[] data, Encoding encoding)
        {
            var s = encoding.GetString(data);
            return FromXml(s);
        }
    }
}
