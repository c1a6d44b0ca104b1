/*
 * Defines a fixed set of two book kinds, each pairing a short code with book parameters, and looks
 * them up by code or by book type.
 */
using System.Collections.Generic;
using System.Linq;
using FO.Module_MainBooks;

namespace FO.Module_Lists
{
    public class AirplaneKindMainBook
    {
        /// <summary>
        /// Список значений.
        /// </summary>
        public static IEnumerable<AirplaneKindMainBook> List
        {
            get
            {
                return _list;
            }
        }

        /// <summary>
        /// Найти по коду.
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static AirplaneKindMainBook FindByCode(string code)
        {
            AirplaneKindMainBook kind = null;
            // First throws InvalidOperationException when no entry has the code, a null code
            // included, so the null start value is never returned.
            kind = _list.First(e => e.Code == code);
            return kind;
        }

        /// <summary>
        /// Найти значение по типу книги.
        /// </summary>
        /// <param name="bookType"></param>
        /// <returns></returns>
        public static string FindCode(MainBookType bookType)
        {
            // This also throws when no entry's parameters match bookType.
            return _list.First(e => 
                e.MainBookParam.BookType == bookType).Code;
        }

        public static readonly AirplaneKindMainBook EngineBook = new AirplaneKindMainBook()
        {
            Code = "M",
            MainBookParam = EntityMainBookRecord.EngineBookParam
        };

        public static readonly AirplaneKindMainBook GliderBook = new AirplaneKindMainBook()
        {
            Code = "P",
            MainBookParam = EntityMainBookRecord.GliderBookParam
        };

        /// <summary>
        /// Declared after EngineBook and GliderBook because static initializers run in text order.
        /// Placed earlier, the array would hold two nulls.
        /// </summary>
        private static readonly AirplaneKindMainBook[] _list = new []{EngineBook, GliderBook };

        public string Code { get; set; }
        public MainBookParam MainBookParam { get; set; }
        
    }
}
