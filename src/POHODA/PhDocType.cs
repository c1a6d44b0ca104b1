/*
 * Defines a fixed set of four document types, each an integer ID paired with a display name.
 * GetName resolves a name from an ID by searching the static List array.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Dynamic;
using System.Linq;
using FO.Data;
using FO.Module_Stores;

namespace FO.POHODA
{
	public class PhDocType
	{
		public int TypeID { get; set; }
		public string Name { get; set; }

		public static string GetName(int id)
		{
			// Returns null for an ID that is not in List, such as GetName(5), because
			// FirstOrDefault over the projected names yields the default string.
			return List.Where(t => t.TypeID == id).Select(t => t.Name).FirstOrDefault();
		}

		//-----------------------------------------------
		public static readonly PhDocType Banka = new PhDocType() { TypeID = 1, Name = "Banka" };
		public static readonly PhDocType Pokladna = new PhDocType() { TypeID = 2, Name = "Pokladna" };
		public static readonly PhDocType FakPrij = new PhDocType() { TypeID = 3, Name = "Přijaté faktury" };
		public static readonly PhDocType OstZavazky = new PhDocType() { TypeID = 4, Name = "Ostatní závazky" };

		/// <summary>
		/// Declared after the four fields because static initializers run in textual order;
		/// declared earlier, it would hold nulls.
		/// </summary>
		public static readonly PhDocType[] List = new PhDocType[]
            {
                Banka,
				Pokladna,
				FakPrij,
				OstZavazky
            };
	}
}
