/*
 * Pairs each ServOrderState value with a display name from the resources and keeps the five pairs
 * in a fixed static array. Name lookups search that array one entry at a time.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using FO.Data;
using FO.Module_Accounts;

namespace FO.Module_Serv
{
	#region classes

	public class ServOrderStateInfo
	{
		public static string GetStateName(ServOrderState state)
		{
			// If a state has no entry in List, FirstOrDefault returns null and reading Name then
			// throws.
			return List.Where(i => i.State == state).FirstOrDefault().Name;
		}

		public ServOrderState State { get; set; }

		public int StateId
		{
			// Casts the enum to its underlying integer.
			get { return (int)State; }
		}

		public string Name { get; set; }

		//--------------------------------------
		public static readonly ServOrderStateInfo StatePlanned = new ServOrderStateInfo { State = ServOrderState.Planned, Name = Resources.techOrderState_planned };
		public static readonly ServOrderStateInfo StateStarted = new ServOrderStateInfo { State = ServOrderState.Started, Name = Resources.techOrderState_started };
		public static readonly ServOrderStateInfo StateFinished = new ServOrderStateInfo { State = ServOrderState.Finished, Name = Resources.techOrderState_finished };
		public static readonly ServOrderStateInfo StateHandovered = new ServOrderStateInfo { State = ServOrderState.Handovered, Name = Resources.techOrderState_handovered };
        public static readonly ServOrderStateInfo StateClosed = new ServOrderStateInfo { State = ServOrderState.Closed, Name = Resources.techOrderState_closed };

		/// <summary>
		/// Declared after the five fields because static initializers run in textual order;
		/// declared earlier, it would hold nulls.
		/// </summary>
		public static readonly ServOrderStateInfo[] List = new ServOrderStateInfo[] 
            { 
				StatePlanned, 
				StateStarted, 
				StateFinished, 
				StateHandovered,
                StateClosed 
            };
	}

	#endregion
}
