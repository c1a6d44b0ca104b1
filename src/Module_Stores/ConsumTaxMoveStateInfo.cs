/*
 * Maps each move state to a display description through two static instances collected in List.
 * GetInfo searches List for a matching ID and returns null when none matches.
 */
using System.Collections.Generic;
using System.Linq;

namespace FO.Module_Stores
{
	internal class ConsumTaxMoveStateInfo
	{
		public static ConsumTaxMoveStateInfo GetInfo(ConsumTaxMoveState state)
		{
			return List.Where(i => i.ID == state).FirstOrDefault();
		}

		public ConsumTaxMoveState ID { get; set; }

		public string Description { get; set; }

		public static readonly ConsumTaxMoveStateInfo OK = new ConsumTaxMoveStateInfo() { ID = ConsumTaxMoveState.OK, Description = Resources.consumTaxState_OK };
		public static readonly ConsumTaxMoveStateInfo Warning = new ConsumTaxMoveStateInfo() { ID = ConsumTaxMoveState.Warning, Description = Resources.consumTaxState_Warning };

		/// <summary>
		/// List must stay below OK and Warning, because static initializers run in text order and
		/// an earlier List would hold nulls.
		/// </summary>
		public static readonly ConsumTaxMoveStateInfo[] List = new ConsumTaxMoveStateInfo[] { OK, Warning };
	}
}
