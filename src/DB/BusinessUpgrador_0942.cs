/*
 * Database upgrade step for version 942 that copies the global SchoolUseBlockTime setting into the
 * UseBlockTime column of every tblTrainingFolder row, using one parameterized UPDATE on the
 * supplied context.
 */
using System;
using FO.Data.DbUpgrade;
using FO.Data;

namespace FO.DB
{
    public class BusinessUpgrador_0942 : BusinessDbUpgrader
    {
        public BusinessUpgrador_0942()
            : base()
        {
            this.Version.DbVersion = 942;            
        }

        public override void Upgrade(DataContext ctx)
        {
            // Upravého výchozího nastavení podle globálního
            CommandParam pB = CommandParam.Bool("@BLOCK", FO.Settings.CommonSettings.Instance.SchoolUseBlockTime);
            ctx.RunSql("UPDATE tblTrainingFolder SET UseBlockTime=@BLOCK", pB);                      
        }
    }
}
