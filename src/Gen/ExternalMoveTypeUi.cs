/*
 * Pairs each ExternalMoveType value with a resource key for its display text and exposes exactly
 * two instances plus a list of them for binding. The static constructor creates Income and
 * Outgoing and registers both in that list, and GetMoveType searches the same list.
 */
using System.Collections.Generic;
using System.Linq;
using FO.Module_FinancialEvidence;
using FO.Utility;

namespace FO.Gen
{
    public class ExternalMoveTypeUi
    {

        /// <summary>
        /// Initialized before the static constructor body runs, so the adds there find a ready
        /// list.
        /// </summary>
        private static readonly List<ExternalMoveTypeUi> _list = new List<ExternalMoveTypeUi>();
        public static List<ExternalMoveTypeUi> List { get { return _list; } }


        public static readonly ExternalMoveTypeUi Income;
        public static readonly ExternalMoveTypeUi Outgoing;


        private ExternalMoveType _moveType = ExternalMoveType.Income;
        public ExternalMoveType MoveType { get { return _moveType; } }

        public int MoveTypeInt { get { return (int)MoveType; } }

        private string _textResKey = string.Empty;
        /// <summary>
        /// Looked up through the resource key on each read rather than stored.
        /// </summary>
        public string Text { get { return ResourcesUtility.GetGlobalString(_textResKey); } }


        static ExternalMoveTypeUi()
        {
            Income = new ExternalMoveTypeUi(ExternalMoveType.Income, "moveTypeIncome");
            Outgoing = new ExternalMoveTypeUi(ExternalMoveType.Outgoing, "moveTypeOutgoing");
            
            _list.Add(Income);
            _list.Add(Outgoing);
        }

        private ExternalMoveTypeUi(ExternalMoveType moveType, string textResKey)
        {
            _moveType = moveType;
            _textResKey = textResKey;
        }


        /// <summary>
        /// Returns null for any value other than Income or Outgoing.
        /// </summary>
        public static ExternalMoveTypeUi GetMoveType(ExternalMoveType moveType)
        {
            var foundType = _list.Where(m => m._moveType == moveType);
            return foundType.FirstOrDefault();
        }
    }
}
