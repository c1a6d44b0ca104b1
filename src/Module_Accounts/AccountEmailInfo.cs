/*
 * Plain data holder for an account's id, index, name, type and email address.
 */
using System;


namespace FO.Module_Accounts
{
	public class AccountEmailInfo
	{
		public int AccountId { get; set; }

		public string Index { get; set; }

		public string Name { get; set; }

		public string AccountType { get; set; }

		public string Email { get; set; }
	}
}
