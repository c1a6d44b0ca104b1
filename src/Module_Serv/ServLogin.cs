using FO.Users;

namespace FO.Module_Serv
{
	/// <summary>
	/// Name written into the audit columns of service records.
	/// </summary>
	public static class ServLogin
	{
		/// <summary>
		/// A worker logged in through WorkerLogin signs as his account name; otherwise the logged-in
		/// user signs.
		/// </summary>
		public static string GetUserOrWorkerName()
		{
			WorkerInfo worker = WorkerLogin.CurrentWorker;
			if (worker != null)
				return worker.AccountName;

			return User.Current.UserName;
		}
	}
}
