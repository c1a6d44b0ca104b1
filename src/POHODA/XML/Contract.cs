/*
 * Builds the contract element for an accounting-system XML import. Its contract root declares the
 * con and typ prefixes and a version, and holds one contractDesc with the number prefix, optional
 * dates, text, status and partner address. The constructor creates Address, so GetXml can use it
 * directly unless a caller sets it to null. GetStateString turns service order states into fixed
 * status strings, and any state it does not list falls back to the Planned text.
 */
using System;
using System.Xml.Linq;
using FO.Module_Serv;

namespace FO.POHODA.XML
{
	public class Contract : DataObject
	{
		#region Constructors

		public Contract ()
		{
			Address = new Address ();
		}

		#endregion

		#region Properties

		public string NumberLinePrefix { get; set; }
		public DateTime? DatePlanStart { get; set; }
		public DateTime? DatePlanDelivery { get; set; }
		public DateTime? DateStart { get; set; }
		public DateTime? DateDelivery { get; set; }
		public DateTime? DateWarranty { get; set; }
		public string Text { get; set; }
		public Address Address { get; set; }
		public string ContractState { get; set; }

		#endregion

		public const string CONTRACT_VERSION = "2.0";

		#region POHODA Implementation

		public override XNode GetXml ()
		{
			XNamespace nsc = "http://www.stormware.cz/schema/version_2/contract.xsd";
			XNamespace nst = "http://www.stormware.cz/schema/version_2/type.xsd";
			
			// Declaring both namespaces on the root makes child elements serialize with the con
			// and typ prefixes instead of repeated namespace declarations.
			XElement xe = new XElement ( nsc + "contract", new XAttribute ( XNamespace.Xmlns + "con", nsc ), new XAttribute ( XNamespace.Xmlns + "typ", nst ), new XAttribute ( "version", CONTRACT_VERSION ) );

			XElement xeDesc = new XElement ( nsc + "contractDesc" );
			xe.Add ( xeDesc );

			if ( ! string.IsNullOrEmpty ( NumberLinePrefix ) )
			{
				XElement xen = new XElement ( nsc + "number", new XElement ( nst + "ids", NumberLinePrefix ) );
				xeDesc.Add ( xen );
			}
			xeDesc.AddDateElement ( DatePlanStart, nsc + "datePlanStart" );
			xeDesc.AddDateElement ( DatePlanDelivery, nsc + "datePlanDelivery" );
			xeDesc.AddDateElement ( DateStart, nsc + "dateStart" );
			xeDesc.AddDateElement ( DateDelivery, nsc + "dateDelivery" );
			xeDesc.AddDateElement ( DateWarranty, nsc + "dateWarranty" );
			// Unlike number, text and status are always written, and a null value gives an empty
			// element.
			xeDesc.Add ( new XElement ( nsc + "text", Text ) );
			xeDesc.Add ( new XElement ( nsc + "status", new XElement ( nst + "ids", ContractState ) ) );
			// The partner address is written as a typ-namespace address element inside
			// partnerIdentity.
			xeDesc.Add ( new XElement ( nsc + "partnerIdentity", Address.GetXml ( nst + "address", nst ) ) );

			return xe;
		}

		public static string GetStateString ( ServOrderState state )
		{
			switch ( state )
			{
				case ServOrderState.Planned: return "Plánováno";
				case ServOrderState.Started: return "Zahájeno";
				case ServOrderState.Finished: return "Zahájeno";
				case ServOrderState.Handovered: return "Předáno";
				case ServOrderState.Closed: return "Uzavřeno";
				default: return "Plánováno";
			}
		}

		#endregion
	}
}
