using System;
using FO.Module_Accounts;

namespace FO.Gen
{
	/// <summary>
	/// Sets each chosen tariff item to the fixed value held here, rather than deriving it from the
	/// current price; items whose Set flag is off keep their existing value.
	/// </summary>
	public class AirplaneRepricingByValue : AirplaneRepricing
	{
		public decimal PerHour { get; set; }			//Hodinova sazba
		public decimal PerStart { get; set; }			//Poplatek za start
		public decimal PerWinch { get; set; }			//Poplatek za vysokotahový start
		public decimal PerEngineHour { get; set; }		//Poplatek za motohodinu
		public decimal PerHOBBS { get; set; }			//Poplatek za tah HOBBS
		public decimal PerParadrop { get; set; }		//Paušální poplatek za seskok
		public decimal PerInstructorHour { get; set; }	//Hodinova sazba instruktora
		public decimal PerInstructorStart { get; set; }	//Poplatek za start instruktora
		public decimal PerExaminatorHour { get; set; }	//Hodinova sazba examinatora
		public decimal PerExaminatorStart { get; set; }	//Poplatek za start examinatora
		public decimal PerExaminatorFlight { get; set; }//Pohonasný poplatek za zkoušku
		public decimal ParaDropRewardPerStart { get; set; }//Odměna za seskok
		public decimal TowRewardPerStart { get; set; }	  //Odměna za tah
		public decimal PerPilotHour { get; set; }//Hodinová sazba pilot
		public decimal PerPilotStart { get; set; }//Poplatek za start pilot
		public decimal PerPilot2Hour { get; set; }//Hodinová sazba pilot2
		public decimal PerPilot2Start { get; set; }//Poplatek za start pilot2

		/// <summary>
		/// Each item pairs a Set flag with its value and a setter, so only flagged fields of the
		/// row change. Note the paradrop setter writes PerParaDrop, whose casing differs from the
		/// property here.
		/// </summary>
		protected override void RepriceTariff(AirplaneTariffRow tariff)
		{
			RepriceItem(tariff, SetPerHour, PerHour, (t,v) => { t.PerHour = v; });
			RepriceItem(tariff, SetPerStart, PerStart, (t,v) => { t.PerStart = v; });
			RepriceItem(tariff, SetPerWinch, PerWinch, (t,v) => { t.PerWinch = v; });
			RepriceItem(tariff, SetPerEngineHour, PerEngineHour, (t,v) => { t.PerEngineHour = v; });
			RepriceItem(tariff, SetPerHOBBS, PerHOBBS, (t,v) => { t.PerHOBBS = v; });
			RepriceItem(tariff, SetPerParadrop, PerParadrop, (t,v) => { t.PerParaDrop = v; });
			RepriceItem(tariff, SetPerInstructorHour, PerInstructorHour, (t,v) => { t.PerInstructorHour = v; });
			RepriceItem(tariff, SetPerInstructorStart, PerInstructorStart, (t,v) => { t.PerInstructorStart = v; });
			RepriceItem(tariff, SetPerExaminatorHour, PerExaminatorHour, (t,v) => { t.PerExaminatorHour = v; });
			RepriceItem(tariff, SetPerExaminatorStart, PerExaminatorStart, (t,v) => { t.PerExaminatorStart = v; });
			RepriceItem(tariff, SetPerExaminatorFlight, PerExaminatorFlight, (t,v) => { t.PerExaminatorFlight = v; });
			RepriceItem(tariff, SetParaDropRewardPerStart, ParaDropRewardPerStart, (t,v) => { t.ParaDropRewardPerStart = v; });
			RepriceItem(tariff, SetTowRewardPerStart, TowRewardPerStart, (t,v) => { t.TowRewardPerStart = v; });
			RepriceItem(tariff, SetPerPilotHour, PerPilotHour, (t,v) => { t.PerPilotHour = v; });
			RepriceItem(tariff, SetPerPilotStart, PerPilotStart, (t,v) => { t.PerPilotStart = v; });
			RepriceItem(tariff, SetPerPilot2Hour, PerPilot2Hour, (t,v) => { t.PerPilot2Hour = v; });
			RepriceItem(tariff, SetPerPilot2Start, PerPilot2Start, (t,v) => { t.PerPilot2Start = v; });
		}

		/// <summary>
		/// When flag is false the row is left untouched, so a value of zero is written only when
		/// its flag is set.
		/// </summary>
		void RepriceItem(AirplaneTariffRow tariff, bool flag, decimal val, Action<AirplaneTariffRow, decimal> setVal)
		{
			if (!flag)
				return;

			setVal(tariff, val);
		}
	}
}
