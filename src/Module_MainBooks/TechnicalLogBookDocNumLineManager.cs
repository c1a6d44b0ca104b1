/*
 * Gives the next technical log book document number for an aircraft prefix and a year. Each call
 * to GetNextDocNumber builds a fresh Gen.DocNumberLineManager through CreateDocNumLineManager and
 * asks it for the number, so nothing is kept between calls.
 */
namespace FO.Module_MainBooks
{
    public static class TechnicalLogBookDocNumLineManager
    {
        /// <summary>
        /// Возвращает следующий номер документа по префиксу воздушного судна.
        /// </summary>
        public static string GetNextDocNumber(string airplanePrefix, int year)
        {
            var man = CreateDocNumLineManager(airplanePrefix);

            var number = man.GetNextDocNumber(year);

            return number;
        }

        /// <summary>
        /// Создает экземпляр менеджера.
        /// </summary>
        public static Gen.DocNumberLineManager CreateDocNumLineManager(string airplanePrefix)
        {
            var def = new Gen.DocNumberLineDefinition(airplanePrefix);

            // Points the manager at the DocNumber column of tblTechnicalLogBook.
            return new Gen.DocNumberLineManager(def)
            {
                DbTable = "tblTechnicalLogBook",
                DbColumn = "DocNumber"
            };
        }
    }
}
