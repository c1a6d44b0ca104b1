/*
 * Defines two fixed work activity units, hours with code H and points with code B, each paired
 * with a resource key for its list caption, and exposes both through List.
 */
using System.Collections.Generic;

namespace FO.Module_WorkActivity
{
    public class WorkActivityUnit
    {
        public static readonly WorkActivityUnit Hour=new WorkActivityUnit() {Code="H", ListItemResKey= "waListItemUnitHours"};
        public static readonly WorkActivityUnit Point=new WorkActivityUnit() {Code="B", ListItemResKey= "waListItemUnitPoints"};

        public static readonly IEnumerable<WorkActivityUnit> List = new WorkActivityUnit[] {Hour, Point};
        
        public string Code { get; set; }
        
        public string ListItemResKey { get; private set; }
    }
}
