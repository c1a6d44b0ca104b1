/*
 * Converts a List<T> to and from an XML string with XmlSerializer, passing through a MemoryStream
 * in both directions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace FO.Utility
{
	public static class SerializationHelper
	{
		public static string ToXml<T>(this List<T> list)
		{
			XmlSerializer xml = new XmlSerializer(typeof(List<T>));
			using (MemoryStream ms = new MemoryStream())
			{
				StreamWriter w = new StreamWriter(ms);
				xml.Serialize(ms, list);
				w.Flush();
				StreamReader reader = new StreamReader(ms);
				// The stream is rewound after serializing so that the reader returns the whole XML
				// from its start.
				ms.Position = 0;
				return reader.ReadToEnd();
			}
		}

		public static List<T> GetList<T>(string xml)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				StreamWriter w = new StreamWriter(ms);
				w.Write(xml);
				w.Flush();
				// Rewinding after the flush lets the deserializer read the written text from its
				// beginning.
				ms.Position = 0;
				XmlSerializer serializer = new XmlSerializer(typeof(List<T>));
				Object ret = serializer.Deserialize(ms);
				return ret as List<T>;
			}
		}
	}
}
