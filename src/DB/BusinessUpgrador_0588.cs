/*
 * Database upgrade to version 588 that sets FooIsInstructor on every row of tblAccount to the
 * current FooSecondPilotEnabled setting.
 */
using System;
using FO.Data;
using FO.Data.DbUpgrade;
using FO.Module_Accounts;
using FO.Settings;

namespace FO.DB
{
	public class BusinessUpgrador_0588 : BusinessDbUpgrader
	{
		public BusinessUpgrador_0588()
		{
			Version.DbVersion = 588;
		}

		public override void Upgrade(DataContext ctx)
		{
			CommandParam flg = CommandParam.Bool("@FLG", CommonSettings.Instance.FooSecondPilotEnabled);
			ctx.RunSql("UPDATE tblAccount SET FooIsInstructor=@FLG", flg);
		}
	}
}
