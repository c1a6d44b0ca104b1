/*
 * Plain data carrier for one message: an identifier, a date, a subject, a text and a display
 * position, with no behaviour of its own.
 */
using System;
using FO;
using FO.Data;

namespace FO.Online
{
    public class FOMessage
    {
        public int Id { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// Poradove cislo zpravy v seznamu (pouze web)
        /// </summary>
        public int OrderNum { get; set; }
        public string Subject { get; set; }
        public string Text { get; set; }
    }
}
