/*
 * Defines three fixed publicity levels (0 none, 1 involved accounts, 2 all), each pairing a number
 * with a localized description from resources; the private constructor stops callers from creating
 * others, and Find maps a stored integer back to its shared instance.
 */
using FO.Properties;
using System.Collections.Generic;
using System.Linq;

namespace FO.Module_Calendar
{
    public class PublicityLevel
    {
        private PublicityLevel()
        {

        }

        public static PublicityLevel[] List
        {
            get { return _list; }
        }

        /// <summary>
        /// Linear search over the three entries; a level with no entry, such as 3 or -1, returns
        /// null rather than throwing.
        /// </summary>
        public static PublicityLevel Find(int level)
        {
            return _list.Where(r => r.Level == level).FirstOrDefault();
        }


        public int Level { get; set; }
        public string Description { get; set; }


        public static readonly PublicityLevel None = new PublicityLevel
        {
            Level = 0,
            Description = Resources.publicityLevelNone
        };

        public static readonly PublicityLevel OnlyInvolvedAccounts = new PublicityLevel
        {
            Level = 1,
            Description = Resources.publicityLevelInvolvedAccounts
        };
        
        public static readonly PublicityLevel All = new PublicityLevel
        {
            Level = 2,
            Description = Resources.publicityLevelAll
        };


        /// <summary>
        /// Static fields initialize in textual order, so this array must stay below None,
        /// OnlyInvolvedAccounts and All; moved above them it would capture three nulls.
        /// </summary>
        static readonly PublicityLevel[] _list = new[]
        { 
            None,
            OnlyInvolvedAccounts,
            All
        };
    }
}
