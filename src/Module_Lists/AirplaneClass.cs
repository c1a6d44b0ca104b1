using System.Collections.Generic;
using System.Linq;

namespace FO.Module_Lists {

    /// <summary>
    /// Lidmašīnu klases datu objekta definīcija 
    /// </summary>
    public class AirplaneClass {

        /// <summary>
        /// The private constructor limits instances to the static constants below.
        /// </summary>
        private AirplaneClass() { }

        /// <summary>
        /// Lidmašīnas klases identifikators
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Lidmašīnas klases apraksts (saīsinājums)
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Klases identifikators ar Obj prefiksu (lai iezīmē pieejamību parametrā metodēm ar object no .Net bibliotēkām).
        /// </summary>
        public object IdObj {
            // Id 0 (Unknown) becomes DBNull so it can be written as a database null.
            get { return (Id == 0) ? (object)System.DBNull.Value : Id; }
        }
        
        /// <summary>
        /// Atgriež lidmašīnas klases nosaukumu.
        /// </summary>
        /// <returns></returns>
        public override string ToString() {
            return Name;
        }

        /// <summary>
        /// Lidmašīnu klases objektu konstantes
        /// </summary>
        public static readonly AirplaneClass Unknown = new AirplaneClass { Id = 0, Name = "-" };
        public static readonly AirplaneClass SEP = new AirplaneClass { Id = 1, Name = "SEP" };
        public static readonly AirplaneClass MEP = new AirplaneClass { Id = 2, Name = "MEP" };

        /// <summary>
        /// GetClass and List search only this array, so a new class must be added here too.
        /// </summary>
        private static AirplaneClass[] _list = { Unknown, SEP, MEP };

        /// <summary>
        /// Lidmašīnu klasēs
        /// </summary>
        public static IEnumerable<AirplaneClass> List {
            get { return _list; }
        }

        public static AirplaneClass GetClass(int id) {
            var cls = from c in _list where c.Id == id select c;

            var found = cls.FirstOrDefault();

            // Unknown IDs map to Unknown rather than null, so callers always get an object.
            return found != null ? found : AirplaneClass.Unknown;
        }
    }
}
