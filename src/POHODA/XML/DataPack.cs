/*
 * Assembles the outer dataPack document. Its root holds version, id, ICO and application
 * attributes, followed by one dataPackItem for each added data object, wrapping that object's own
 * XML. CreateDefault takes the ICO from PhSettings and sets id 1. AddDataObject numbers each item
 * one above the current maximum. GetXmlString serializes with the same Windows-1250 encoding that
 * the declaration names, so the two stay consistent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace FO.POHODA.XML
{
	/// <summary>
	/// dataPack
	/// </summary>
	public class DataPack
	{
		#region Constants

		public const string ENCODING = "Windows-1250";
		public const string VERSION = "2.0";
		public const string APPLICATION = "Flight Office GA";

		#endregion

		#region Constructors

		public DataPack ()
		{
			DataPackItems = new List<DataPackItem> ();
		}

		#endregion

		#region Properties

		public int Id { get; set; }

		public string Ico { get; set; }

		public List<DataPackItem> DataPackItems { get; private set; }

		#endregion

		#region Interface

		public static DataPack CreateDefault ()
		{
			return new DataPack { Ico = PhSettings.Instance.Ico, Id = 1 };
		}

		public void AddDataObject ( DataObject xObj )
		{
			var id = 0;
			// IDs continue from the highest existing ID, not from the count. For example, items 1,
			// 2 and 5 give the next item ID 6, and an empty pack starts at 1.
			if ( DataPackItems.Count > 0 ) id = DataPackItems.Max ( i => i.Id );
			var dpItem = new DataPackItem { Data = xObj, Id = id + 1 };
			DataPackItems.Add ( dpItem );
		}

		#endregion

		#region Xml

		public XDocument GetXml ()
		{
			XNamespace ns = "http://www.stormware.cz/schema/version_2/data.xsd";

			XElement xe = new XElement ( ns + "dataPack" );
			XDocument doc = new XDocument ( new XDeclaration ( "1.0", ENCODING, "yes" ), xe );

			// Ico has to be set here, because the XAttribute constructor throws on a null value.
			xe.Add (
				new XAttribute ( XNamespace.Xmlns + "dat", ns ),
				new XAttribute ( "version", VERSION ),
				new XAttribute ( "id", Id.ToString () ),
				new XAttribute ( "ico", Ico ),
				new XAttribute ( "application", APPLICATION ),
				new XAttribute ( "note", "Testovací provoz" ) );

			foreach ( var item in DataPackItems ) xe.Add ( item.GetXml ( ns ) );

			return doc;
		}

		public string GetXmlString ()
		{
			var doc = GetXml ();
			return doc.GetXmlString ( Encoding.GetEncoding ( ENCODING ) );
		}

		#endregion
	}

	/// <summary>
	/// Predstavuje dataPackItem
	/// </summary>
	public class DataPackItem
	{
		#region Properties

		public int Id { get; set; }

		public DataObject Data { get; set; }

		#endregion

		#region Xml

		public XNode GetXml ( XNamespace ns )
		{
			XElement xe = new XElement ( ns + "dataPackItem" );
			xe.Add ( new XAttribute ( "version", "2.0" ), new XAttribute ( "id", Id.ToString () ) );
			// An item with null Data is still written as an empty dataPackItem with only its
			// version and id.
			if ( Data != null ) xe.Add ( Data.GetXml () );

			return xe;
		}

		#endregion
	}

}
