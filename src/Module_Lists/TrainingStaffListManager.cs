/*
 * After the base load, each training staff row is filled with the instructor's account name and
 * signature, both looked up by the instructor's account ID.
 */
using FO.Data;

namespace FO.Module_Lists
{
    public class TrainingStaffListManager : ListManager<TrainingStaffListTable>
    {
        protected override void Load()
        {
            base.Load();
            foreach (var r in TableList.UndeletedRows())
            {
                // These values come from the global account and people lists, so those lists have
                // to be loaded first.
                r[TableList.colAccountName] = GlobalLists.AccountLookupList.TableList.GetAccountName(r.ConvertField<int>(TableList.colInstructorAccountID));
                r[TableList.colImgSignature] = GlobalLists.PeopleList.TableList.GetSignatureByAccountId(r.ConvertField<int>(TableList.colInstructorAccountID));
            }
        }
    }
}
