/*
 * After the base load, fills each training folder row's computed name and lock flag from the
 * global account and training kind lists.
 */
using System.Data;
using FO.Data;

namespace FO.Module_Lists
{
    public class TrainingFolderListManager : ListManager<TrainingFolderListTable>
    {
        protected override void Load()
        {
            // The base load must run first so that TableList holds the rows being filled in.
            base.Load();
            foreach (DataRow r in TableList.Rows)
            {
                // Joins the student's account name and the training kind name with " - ", e.g.
                // "Name - Kind".
                r[TableList.colFolderName] = string.Format("{0} - {1}", GlobalLists.AccountLookupList.TableList.GetAccountName(r.ConvertField<int>(TableList.colStudentAccountID)), GlobalLists.TrainingKindList.TableList.GetTrainingKindName(r.ConvertField<int>(TableList.colTrainingKindID)));
                // A LockLevel of 1 or more marks the folder locked, and 0 or below leaves it
                // unlocked.
                r[TableList.colIsFolderLocked] = r.ConvertField<int>(TableList.colLockLevel) > 0;
            }
        }
    }
}
