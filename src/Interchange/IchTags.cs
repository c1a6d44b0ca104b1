/*
 * Holds, as string constants, the element and attribute names of a flight interchange document,
 * plus one special value and an array of the per-flight names. The tag constants name elements by
 * field, such as pilots, times, takeoff counts, leasing, IFR and engine counters. FlightTags
 * groups these so code can walk every flight field in one fixed order. Because the names are
 * consts, changing one changes the document format read and written by any code that uses them.
 */
using System;

namespace FO.Interchange
{
    public static class IchTags
    {
        /// <summary>
        /// tagDocHeader and tagFlight are the only tag constants not listed in FlightTags.
        /// </summary>
        public const string tagDocHeader = "Flight_Interchange";
        public const string tagFlight = "Flight";
        public const string tagDocNumber = "Cislo_dokladu";
        public const string tagDate = "Datum";
        public const string tagRegistration = "Imatrikulace";
        public const string tagPilot1 = "Oznaceni_1";
        public const string tagPilot2 = "Oznaceni_2";
        public const string tagPilotMode = "Pilotni_funkce";
        public const string tagTask = "Ukol";
        public const string tagATD = "Cas_startu";
        public const string tagATA = "Cas_pristani";
        public const string tagATE = "Cas_letu";
        public const string tagTakeoffCount = "Pocet_startu";
        public const string tagPlaceOfTakeoff = "Misto_vzletu";
        public const string tagPlaceOfLanding = "Misto_pristani";
        public const string tagIsAcro = "Akrobat_let";
        public const string tagAcroTime = "Doba_akrobacie";
        public const string tagIsNight = "Nocni_let";
        public const string tagNightTime = "Doba_noc_letu";
        public const string tagIsInstrument = "Podle_pristroju";
        public const string tagInstrumentTime = "Podle_prist_doba";
        public const string tagOwnerRelation = "VztahKLetadlu";
        public const string tagActualizeDoc = "AktVlastniDokument";
        public const string tagIsLeasing = "Pronajem";
        public const string tagLeasingPerHour = "Pronajem_hod";
        public const string tagLeasingPerTO = "Pronajem_start";
        public const string tagLeasingPrice = "Cena_pronajmu";
        public const string tagIsSportVAT = "DPH_za_sport_cin";
        public const string tagRoute = "Trat";
        public const string tagCommitInOrg = "ProvedenoVOrg";
        public const string tagIsIFR = "IFR";
        public const string tagIFRTime = "IFR_doba";
        public const string tagIsMultipilot = "Vicepilotni";
        public const string tagTakeoffMethod = "Zpusob_vzletu";
        public const string tagEngineHours = "EngineHours";
        public const string tagCycles = "Cycles";
        public const string tagHobbs = "Hobbs";
        public const string tagRin = "Rin";
        public const string tagPtc = "Ptc";

        /// <summary>
        /// The att constants are kept apart from the tags and are not part of FlightTags.
        /// </summary>
        public const string attOrgId = "OrganizationID";
        public const string attVersion = "Version";
        public const string attPeriod = "Period";

        /// <summary>
        /// Unlike the other constants, this is a value rather than a name.
        /// </summary>
        public const string allPeriodId = "*";

        /// <summary>
        /// Lists all 37 remaining tag constants in declaration order. A new per-flight tag must
        /// also be added here, or code that uses this array will not see it.
        /// </summary>
        public static readonly string[] FlightTags = new string[]
        {
            tagDocNumber, tagDate, tagRegistration, tagPilot1, tagPilot2, tagPilotMode, tagTask, tagATD, tagATA, tagATE,
            tagTakeoffCount, tagPlaceOfTakeoff, tagPlaceOfLanding, tagIsAcro, tagAcroTime, tagIsNight, tagNightTime,
            tagIsInstrument, tagInstrumentTime, tagOwnerRelation, tagActualizeDoc, tagIsLeasing, tagLeasingPerHour,
            tagLeasingPerTO, tagLeasingPrice, tagIsSportVAT, tagRoute, tagCommitInOrg, tagIsIFR, tagIFRTime,
            tagIsMultipilot, tagTakeoffMethod, tagEngineHours, tagCycles, tagHobbs, tagRin, tagPtc
        };
    }
}
