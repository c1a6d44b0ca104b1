/*
 * Holds a start and end date pair; nothing here checks their order.
 */
using System;

namespace FO.Gen
{
    public class DateInterval
    {
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
    }
}
