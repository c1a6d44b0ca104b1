/*
 * Carries one aircraft's counters, keyed by account, registration and type id: a total and an
 * overhaul value for the airframe and for engine and propeller, both as single values and split
 * into left and right.
 */
namespace FO.Module_Accounts
{
	public class AirplaneFlightTimeResult
	{
		public int AccountId{ get; set; }

		public string Registration{ get; set; }

		public int AirplaneTypeId{ get; set; }

		public int AirframeTotal{ get; set; }

		public int AirframeOverhaul{ get; set; }
        
        public int EngineTotal{ get; set; }

        public int EngineOverhaul{ get; set; }
        
        public int PropellerTotal{ get; set; }

        public int PropellerOverhaul{ get; set; }

        /// <summary>
        /// The left and right values are separate properties beside EngineTotal and PropellerTotal;
        /// nothing here derives one from the other.
        /// </summary>
        public int LeftEngineTotal{ get; set; }
        
        public int LeftEngineOverhaul{ get; set; }
        
        public int RightEngineTotal{ get; set; }
        
        public int RightEngineOverhaul{ get; set; }
        
        public int LeftPropellerTotal{ get; set; }
        
        public int LeftPropellerOverhaul{ get; set; }
        
        public int RightPropellerTotal{ get; set; }
        
        public int RightPropellerOverhaul{ get; set; }
	}
}
