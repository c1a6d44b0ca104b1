/*
 * Holds the login, user and account IDs and the PWD value, read from a row's LoginID, UserID,
 * AccountID and PWD columns; FromDataRow creates and fills a new instance.
 */
using FO.Utility;
using FO.Data;
using System.Data;

namespace FO.Users
{
	public class LoginInfo
	{
		public int LoginId { get; set; }
		public int UserId { get; set; }
		public int AccountId { get; set; }
		public string PWD { get; set; }
		public void FillFromDataRow(DataRow row)
		{
			this.LoginId = row.Field<int>("LoginID");
			this.UserId = row.Field<int>("UserID");
			this.AccountId = row.Field<int>("AccountID");
			this.PWD = row.ConvertField<string>("PWD");
		}

		public static LoginInfo FromDataRow(DataRow row)
		{
			LoginInfo ret = new LoginInfo();
			ret.FillFromDataRow(row);
			return ret;
		}
	}
}
