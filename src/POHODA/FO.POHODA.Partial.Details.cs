namespace FO.POHODA {
    /// <summary>
    /// Typy dokladù
    /// </summary>
    public static class TpDok {
        /// <summary>
        /// Document type codes for the accounting export; issued types are below ten and received
        /// types are ten more.
        /// </summary>
        public const int TP_NONE = 0;
        public const int TP_FV_FAK = 1; // faktura pìenìžní vydaná
        public const int TP_FV_DOB = 2; // faktura pìenìžní vydaná dobropis
        public const int TP_FV_VRU = 3; // faktura pìenìžní vydaná vnitøní
        public const int TP_VZ_FAK = 4; // vydaná žádanka
        public const int TP_OP_POH = 5; // pokladní pohyb
        public const int TP_VZ_PRO = 6; // prodejní vydaná žádanka
        public const int TP_OP_PEN = 7; // peník
        public const int TP_FV_ODD = 8; // odeslaný doklad                   (faktura)

        /// <summary>
        /// Each received type is the issued type plus ten, as with 1 and 11 or 8 and 18.
        /// </summary>
        public const int TP_FP_FAK = 11; // faktura pìenìžní pøijatá
        public const int TP_FP_DOB = 12; // faktura pìenìžní pøijatá dobropis
        public const int TP_FP_VRU = 13; // faktura pìenìžní pøijatá vnitøní
        public const int TP_PZ_FAK = 14; // pøijatá žádanka
        public const int TP_OZ_ZAV = 15; // vydaná objednávka             (služba, závoda, ...)
        public const int TP_PZ_PRO = 16; // prodejní pøijatá žádanka

        public const int TP_FP_ODD = 18; // pøijatý doklad                   (faktura)

        /// <summary>
        /// Twenty is the internal document type, outside both ranges.
        /// </summary>
        public const int TP_INT = 20; // interní doklad pro POHODAKNIHU
    }
}
