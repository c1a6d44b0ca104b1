/*
 * Defines the fixed set of pilot modes, each with a numeric id, a resource key for its display
 * name, and flags for multipilot handling and for whether the engine or glider book offers it.
 * PilotModes keeps the seven instances in a private array, exposes them whole or filtered per
 * book, and turns an id back into its instance. PilotMode looks up its localized name on first
 * read and caches it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using FO.Utility;

namespace FO.Module_MainBooks
{
	/// <summary>
	/// Class with values for pilot_mode. Contains several static constant objects.
	/// </summary>
	public static class PilotModes
	{
		/// <summary>
		/// Ids run 0 to 6 with no duplicates, which GetModeById relies on; the declaration order
		/// differs from the id order.
		/// </summary>
		public static readonly PilotMode Solo = new PilotMode()
		{ PilotModeId = 0, NameKey = "pilotMode_solo", EnableMulitipilot = false, ImplicitMultipilot = false, IsInEngineBook = true, IsInGliderBook = true};
		public static readonly PilotMode WithInstructor = new PilotMode()
		{ PilotModeId = 1, NameKey = "pilotMode_withInstructor", EnableMulitipilot = true, ImplicitMultipilot = false, IsInEngineBook = true, IsInGliderBook = true };
		public static readonly PilotMode MultiPilot = new PilotMode()
		{ PilotModeId = 2, NameKey = "pilotMode_multiPilot", EnableMulitipilot = true, ImplicitMultipilot = true, IsInEngineBook = true, IsInGliderBook = false };
		public static readonly PilotMode WithExaminator = new PilotMode()
		{ PilotModeId = 4, NameKey = "pilotMode_withExaminator", EnableMulitipilot = true, ImplicitMultipilot = false, IsInEngineBook = true, IsInGliderBook = true };
		public static readonly PilotMode WithExaminatorDual = new PilotMode()
		{ PilotModeId = 5, NameKey = "pilotMode_withExaminatorDual", EnableMulitipilot = true, ImplicitMultipilot = false, IsInEngineBook = true, IsInGliderBook = true };
		public static readonly PilotMode SoloAndMulti = new PilotMode()
		{ PilotModeId = 3, NameKey = "pilotMode_soloAndMulti", EnableMulitipilot = true, ImplicitMultipilot = false, IsInEngineBook = true, IsInGliderBook = true };
		public static readonly PilotMode PICUS = new PilotMode()
		{ PilotModeId = 6, NameKey = "pilotMode_picus", EnableMulitipilot = true, ImplicitMultipilot = true, IsInEngineBook = true, IsInGliderBook = false };

		/// <summary>
		/// Must stay below the mode fields: static fields initialize in textual order, so moving
		/// this line up would fill the array with nulls. Its order, with PICUS third, is the order
		/// every list property yields.
		/// </summary>
		private static PilotMode[] _modes = new PilotMode[] { PilotModes.Solo, PilotModes.WithInstructor, PilotModes.PICUS, PilotModes.MultiPilot, PilotModes.WithExaminator, PilotModes.WithExaminatorDual, PilotModes.SoloAndMulti};

		public static IEnumerable<PilotMode> List
		{
			get { return _modes; }
		}

		public static IEnumerable<PilotMode> ListForEngineBook
		{
			get
			{
				// Every mode has IsInEngineBook set, so this yields all seven; Where is deferred,
				// so the filter runs again at each enumeration.
				IEnumerable<PilotMode> selection = _modes.Where(mode => mode.IsInEngineBook);
				return selection;
			}
		}
		public static IEnumerable<PilotMode> ListForGliderBook
		{
			get
			{
				// MultiPilot and PICUS have IsInGliderBook false, so this yields the other five.
				IEnumerable<PilotMode> selection = _modes.Where(mode => mode.IsInGliderBook);
				return selection;
			}
		}

		public static PilotMode GetModeById(int pilotModeId)
		{
			// Returns the first mode with a matching id, or null if none matches; for example, 3
			// gives SoloAndMulti and 7 gives null.
			IEnumerable<PilotMode> selection = _modes.Where(mode => mode.PilotModeId == pilotModeId);
			if (selection.Count() > 0)
			{
				return selection.First();
			}
			else
			{
				return null;
			}
		}
	}

	public class PilotMode
	{
		public int PilotModeId 
		{ get; set; }
		public string NameKey 
		{ get; set; }
		private string _name = string.Empty;
		public string Name 
		{
			get
			{
				// An empty string means the name is not loaded yet, so a lookup that returns empty
				// is repeated on every read; once set, the name is kept even if NameKey changes
				// later.
				if (_name == string.Empty)
				{
					_name = ResourcesUtility.GetGlobalString(NameKey);
				}
				return _name;
			}
		}
		public bool ImplicitMultipilot 
		{ get; set; }
		public bool EnableMulitipilot
		{ get; set; }
		public bool IsInEngineBook
		{ get; set; }
		public bool IsInGliderBook
		{ get; set; }

	}
}
