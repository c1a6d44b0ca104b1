/*
 * Keeps the logged-in worker in one static property shared by the whole process. Login looks the
 * worker up by password and, on a match, copies the worker's fields into a WorkerInfo. Logout sets
 * the property back to null.
 */
using FO.Data;
using FO.Module_Lists;


namespace FO.Users
{
  public static class WorkerLogin
  {
    public static WorkerInfo CurrentWorker
    {
      get;
      private set;
    }

    public static bool Login(string pwd)
    {
      Module_Serv.DataManagerServWorker dm =
        new Module_Serv.DataManagerServWorker();

      Module_Serv.EntityServWorker worker = dm.WorkerLogin(pwd);
      // A failed login returns false without touching CurrentWorker, so any previously logged-in
      // worker stays set.
      if (worker == null)
        return false;

      CurrentWorker = new WorkerInfo()
      {
        WorkerID = worker.TableWorker.colServWorkerID.GetValue<int>(),
        AccountID = worker.TableWorker.colWorkerAccountID.GetValue<int>(),
        AccountName = GlobalLists.AccountLookupList.TableList.GetAccountName(worker.TableWorker.colWorkerAccountID.GetValue<int>()),
        FunctionName = worker.TableWorker.colFunctionName.GetValue<string>(),
        CanCheck = worker.TableWorker.colCanCheck.GetValue<bool>()
      };
      return true;
    }

    public static void Logout()
    {
      // After this, CurrentWorker is null, so readers must check for null.
      CurrentWorker = null;
    }
  }

  public class WorkerInfo
  {
    public int WorkerID { get; set; }
    public int AccountID { get; set; }
    public string AccountName { get; set; }
    public string FunctionName { get; set; }
    public bool CanCheck { get; set; }
  }
}
