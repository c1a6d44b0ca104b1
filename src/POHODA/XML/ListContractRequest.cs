/*
 * Builds a request that lists contracts, with no filter. The listContractRequest root carries the
 * inherited Version and a fixed contract version and holds an empty requestContract element.
 */
using System;
using System.Xml.Linq;

namespace FO.POHODA.XML
{
	public class ListContractRequest : DataObject
	{
		#region Xml
		public override XNode GetXml ()
		{
			XNamespace nsloc = "http://www.stormware.cz/schema/version_2/list_contract.xsd";
			XNamespace nsf = "http://www.stormware.cz/schema/version_2/filter.xsd";

			XElement xe = new XElement ( nsloc + "listContractRequest", new XAttribute ( "version", Version ), new XAttribute ( "contractVersion", "2.0" ) );
			xe.Add ( new XElement ( nsloc + "requestContract" ) );

			return xe;
		}
		#endregion
	}
}
