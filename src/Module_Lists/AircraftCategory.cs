/*
 * Lists the fixed aircraft categories by ID and finds the airplanes in a category. It goes from
 * category to airplane kinds to airplanes through the global lookup lists.
 */
using System.Data;
using System.Linq;
using FO.Data;

namespace FO.Module_Lists
{
    public class AircraftCategory
    {
        public static readonly AircraftCategory Generic = new AircraftCategory { Id = 1, Name = "-" };
        public static readonly AircraftCategory TMG = new AircraftCategory { Id = 2, Name = "TMG" };

        public static readonly AircraftCategory[] List = new[] { Generic, TMG};

        public int Id { get; set; }

        public string Name { get; set; }

        public int[] GetAirplaneIDs()
        {
            // kindIDs is a deferred query, so the kind table is enumerated again by each Contains
            // call below. If category 2 covers kinds {4, 7}, only airplanes with kind 4 or 7 are
            // returned.
            var kindIDs =
                GlobalLists.AirplaneKindList.TableList
                    .UndeletedRows()
                    .Where(r => r.Field<int>(GlobalLists.AirplaneKindList.TableList.colCategoryID) == Id)
                    .Select(r => r.Field<int>(GlobalLists.AirplaneKindList.TableList.colAirplaneKindID));

            return GlobalLists.AirplaneLookupList.TableAirplanes
                .UndeletedRows()
                .Where(r => kindIDs.Contains(r.Field<int>(GlobalLists.AirplaneLookupList.TableAirplanes.colAirplaneKindID)))
                .Select(r => r.Field<int>(GlobalLists.AirplaneLookupList.TableAirplanes.colAirplaneID))
                .ToArray();
        }
    }
}
