/*
 * Pairs a data row with its date and move type so mixed rows can be sorted together.
 */
using System;
using System.Data;

namespace FO.Module_Stores
{
	internal class ConsumTaxMove
	{
		#region Properties

		public DateTime Date
		{
			get;
			set;
		}

		public DataRow Row
		{
			get;
			set;
		}

		public ConsumTaxMoveType MoveType
		{
			get;
			set;
		}

		#endregion
	}
}
