/*
 * Carries a licence service reply and converts it to and from XML with XmlSerializer. The Key
 * string is excluded from serialization and travels as the KeyData CDATA section instead, so its
 * text is written without XML escaping. Errors and AdditionalStatusData start as empty lists.
 * AddError appends a message and replaces StatusInfo, and GetFullDescription fills the
 * placeholders in the status description from AdditionalStatusData.
 */
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace FO.Licence
{
    public class LicenceServiceResponse
    {
        public LicenceServiceResponse()
        {
            Errors = new List<string>();
            AdditionalStatusData = new List<object>();
        }
        public LicenceServiceStatusInfo StatusInfo { get; set; }

        [XmlIgnore]
        public string Key { get; set; }

        /// <summary>
        /// Each get builds a new CDATA node from Key through a throwaway XmlDocument. On
        /// deserialization, set copies the node's Data back into Key.
        /// </summary>
        public XmlCDataSection KeyData
        {
            get
            {
                XmlDocument doc = new XmlDocument();
                return doc.CreateCDataSection( this.Key);                
            }
            set
            {
                this.Key = value.Data;
            }
        }

        public List<object> AdditionalStatusData { get; set; }

        public List<string> Errors { get; set; }

        public string ToXml()
        {
            XmlSerializer ser = new XmlSerializer(this.GetType());
            using (MemoryStream st = new MemoryStream())
            {
                ser.Serialize(st, this);
                st.Flush();
                StreamReader sr = new StreamReader(st);
                // Serializing leaves the position at the end of the stream, so it must be rewound
                // or ReadToEnd would return an empty string.
                st.Seek(0, SeekOrigin.Begin);
                return sr.ReadToEnd();
            } 
        }

        public static T FromXml<T>(string xml)
            where T : class
        {
            using (MemoryStream st = new MemoryStream())
            {
                StreamWriter sw = new StreamWriter(st);
                sw.Write(xml);
                // Flush pushes the writer's buffered text into the stream before rewinding, so the
                // deserializer sees the whole document.
                sw.Flush();
                st.Seek(0, SeekOrigin.Begin);
                XmlSerializer ser = new XmlSerializer(typeof(T));
                object o = ser.Deserialize(st);
                // The as cast yields null when the deserialized object is not a T.
                return o as T;
            }
        }

        public static T FromBytes<T>(byte[] data, Encoding encoding)
            where T : class
        {
            string xml = encoding.GetString(data);
            return FromXml<T>(xml);
        }

        public void AddError(string error, LicenceServiceStatus status = LicenceServiceStatus.AppError)
        {
            this.Errors.Add(error);
            this.StatusInfo = LicenceServiceStatusInfo.GetStatusInfo(status);
        }

        public string GetFullDescription()
        {
            // With no data the description is returned unformatted. Otherwise "Valid until {0}"
            // with one date item yields the date filled in.
            if (AdditionalStatusData.Count == 0)
                return StatusInfo.Description;

            return string.Format(StatusInfo.Description, AdditionalStatusData.ToArray());
        }
    }
}
