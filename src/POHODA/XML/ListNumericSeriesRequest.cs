/*
 * Builds a listNumericSeriesRequest element. Its version attribute is fixed at 1.1 by the
 * overridden Version, and an agendas element is added only when Agenda is set.
 */
using System;
using System.Xml.Linq;

namespace FO.POHODA.XML
{
	public class ListNumericSeriesRequest : DataObject
	{
		#region Properties

		public string Agenda { get; set; }
		/// <summary>
		/// -- nepraci pouze 1.1
		/// </summary>
		public override string Version
		{
			// This override replaces whatever version the base class would supply.
			get { return "1.1"; }
		}

		#endregion

		#region Xml

		public override XNode GetXml ()
		{
			XNamespace nsls = "http://www.stormware.cz/schema/version_2/list.xsd";

			XElement xe = new XElement ( nsls + "listNumericSeriesRequest", new XAttribute ( "version", Version ) );
			if ( ! string.IsNullOrEmpty ( Agenda ) ) xe.Add ( new XElement ( nsls + "agendas", new XElement ( nsls + "agenda", Agenda ) ) );

			return xe;
		}
		#endregion
	}
}
