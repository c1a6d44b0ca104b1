/*
 * Finds the para book document numbers used by jumps, filtered either by para task or by parachute
 * type. Each query fills a DataTable inside a data context with tblParaBook rows whose RecordID
 * appears in matching tblParaBookJump rows.
 */
using System.Data;
using System.Linq;
using FO.Data;

namespace FO.Gen
{
    public class ParaUsingChecker : DataManager
    {
        public string[] GetDocNumbersWithParaTask(int paraTaskID)
        {
            var tbl = new DataTable();
            RunInDataContext(x =>
            {
                x.FillTable(
                    "SELECT DocNumber FROM tblParaBook WHERE RecordID IN (SELECT ParaBookRecordID FROM tblParaBookJump WHERE ParaTaskID=@TID)",
                    tbl, CommandParam.Int("@TID", paraTaskID));
            });
            // No matching jump gives an empty array, and IN yields each book at most once however
            // many of its jumps match.
            return tbl.AsEnumerable().Select(r => r.Field<string>("DocNumber")).ToArray();
        }

        public string[] GetDocNumbersWithParchuteType(int parachuteTypeID)
        {
            var tbl = new DataTable();
            RunInDataContext(x =>
            {
                x.FillTable(
                    "SELECT DocNumber FROM tblParaBook WHERE RecordID IN (SELECT ParaBookRecordID FROM tblParaBookJump WHERE ParachuteTypeID=@TID)",
                    tbl, CommandParam.Int("@TID", parachuteTypeID));
            });
            return tbl.AsEnumerable().Select(r => r.Field<string>("DocNumber")).ToArray();
        }
    }
}
