/*
 * Defines a fixed set of four airplane relation kinds as static instances. Each pairs a numeric ID
 * with a resource key and two documentation-holder flags. GetById maps a stored ID back to one of
 * these instances, and the name property resolves its display text from global resources when
 * read.
 */
using System.Collections.Generic;
using System.Linq;
using FO.Utility;

namespace FO.Module_Accounts
{
    public class AirplaneRelationType
    {
        /// <summary>
        /// Lessor and Owner lock the documentation holder and force its flag. LeaseHolder and
        /// NoRelation allow editing and leave ForceDocumentationHolderFlag at its default of false.
        /// </summary>
        public static readonly AirplaneRelationType Lessor = new AirplaneRelationType(0, "AirplaneRelation_Lessor")
            { CanEditDocumentationHolder = false, ForceDocumentationHolderFlag = true };
        public static readonly AirplaneRelationType LeaseHolder = new AirplaneRelationType(1, "AirplaneRelation_LeaseHolder")
            { CanEditDocumentationHolder = true };
        public static readonly AirplaneRelationType Owner = new AirplaneRelationType(2, "AirplaneRelation_Owner")
            { CanEditDocumentationHolder = false, ForceDocumentationHolderFlag = true };
        public static readonly AirplaneRelationType NoRelation = new AirplaneRelationType(3, "AirplaneRelation_NoRelation")
            { CanEditDocumentationHolder = true };

        public static readonly AirplaneRelationType[] List = new[]
            {
                Lessor, LeaseHolder, Owner, NoRelation
            };

        /// <summary>
        /// Searches only List, so an instance built elsewhere with the public constructor is never
        /// returned. An ID with no match, such as 7, falls back to NoRelation rather than null.
        /// </summary>
        public static AirplaneRelationType GetById(int relationTypeId)
        {
            var matching = List.Where(tp => tp._id == relationTypeId);
            if (matching.Count() > 0)
                return matching.First();

            return NoRelation;
        }

        private int _id;
        private string _nameKey = string.Empty;

        public AirplaneRelationType(int id, string nameKey)
        {
            _id = id;
            _nameKey = nameKey;
        }

        public int AirplaneRelationTypeId
        {
            get { return _id; }
        }

        public string AirplaneRelationTypeName
        {
            // Resolved through ResourcesUtility on every read, so the text follows whatever the
            // resources return at that moment.
            get { return ResourcesUtility.GetGlobalString(_nameKey); }
        }

        public bool CanEditDocumentationHolder { get; private set; }

        public bool ForceDocumentationHolderFlag { get; private set; }
    }
}
