/*
 * Builds a stock list request. The listStockRequest root carries the inherited Version and the
 * fixed stock version and holds a requestStock element, which gets a store filter only when Store
 * is set.
 */
using System;
using System.Xml.Linq;

namespace FO.POHODA.XML
{
	public class ListStockRequest : DataObject
	{
		public const string STOCK_VERSION = "2.0";

		/// <summary>
		/// Udaj o skladu.
		/// </summary>
		public string Store { get; set; }


		public override XNode GetXml ()
		{
			XNamespace nsls = "http://www.stormware.cz/schema/version_2/list_stock.xsd";
			XNamespace nsf = "http://www.stormware.cz/schema/version_2/filter.xsd";
			XNamespace nst = "http://www.stormware.cz/schema/version_2/type.xsd";

			XElement xe = new XElement ( nsls + "listStockRequest", new XAttribute ( "version", Version ), new XAttribute ( "stockVersion", STOCK_VERSION ) );
			XElement xeRequest = new XElement ( nsls + "requestStock" );
			xe.Add ( xeRequest );


			// Without a store, requestStock stays empty and no filter element is sent.
			if ( ! string.IsNullOrEmpty ( Store ) )
			{
				XElement xeFilter = new XElement ( nsf + "filter" );
				xeFilter.Add ( new XElement ( nsf + "store", new XElement ( nst + "ids", Store ) ) );
				xeRequest.Add ( xeFilter );
			}
			
			return xe;
		}
	}
}
