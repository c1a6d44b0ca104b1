/*
 * Hands the upgrade manager a fixed array of business database upgraders from the static
 * constructor, so registration runs once, when the type is first initialized.
 */
using FO.Data.DbUpgrade;

namespace FO.DB
{
	internal class BusinessUpgradorRegistrator
	{
		private static void registerUpgradors ()
		{
			var inheritors = new BusinessDbUpgrader[]
			{
				new BusinessUpgrador_0588 (),
				new BusinessUpgrador_0652 (),
				new BusinessUpgrador_0807 (),
				new BusinessUpgrador_0937 (),
				new BusinessUpgrador_0942 ()
			};
			DbUpgradeManager.RegisterBusinessUpgradors ( inheritors );
		}

		static BusinessUpgradorRegistrator () { registerUpgradors (); }
	}
}
