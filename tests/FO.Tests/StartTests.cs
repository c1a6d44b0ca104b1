/*
 * Drives FO.exe through FoRunner and checks its exit codes and output, then reads the yearly
 * database named FO_ plus the current year through Sql. One test covers start, the schema
 * upgraders and the PIN check. The other two cover the save, show, copy and delete commands that
 * every entity shares, and the validation that stops a save. Each test opens its own FoRunner in a
 * using block, so whatever it writes is disposed with it.
 */
using System;
using Xunit;

namespace FO.Tests
{
    /// <summary>The start and the generic entity commands, through FO.exe.</summary>
    public class StartTests
    {
        /// <summary>
        /// Built from today's year, so it matches the period that start prints after the user name.
        /// </summary>
        static readonly string Period = "FO_" + DateTime.Today.Year;

        [Fact]
        public void NewDataFolderOpensAgainRunsEachUpgraderOnceAndRefusesAWrongPin()
        {
            using (var fo = new FoRunner())
            {
                var first = fo.Run("start");
                Assert.Equal(0, first.ExitCode);
                Assert.StartsWith("user Admin, period " + DateTime.Today.Year, first.Out);
                // A fresh start leaves the version table at 942, the value the later starts must
                // come back to.
                Assert.Equal(942L, fo.Sql(Period, "SELECT DbVersion FROM tblDbVersion"));

                string file = fo.WriteFile("other.xml", "<EntityOther><tblAccount><AccountName>Pokladna</AccountName></tblAccount></EntityOther>");
                Assert.Equal(0, fo.Run("save", "EntityOther", file).ExitCode);
                // Clearing the flag and winding the stored version back to 600 makes the next
                // start run every upgrader above 600 again. The flag stays false, so the upgrader
                // that sets it does not lie above 600.
                fo.Sql(Period, "UPDATE tblAccount SET FooIsInstructor=0");
                fo.Sql(Period, "UPDATE tblDbVersion SET DbVersion=600");
                Assert.Equal(0, fo.Run("start").ExitCode);
                Assert.Equal(false, fo.Sql(Period, "SELECT FooIsInstructor FROM tblAccount"));
                Assert.Equal(942L, fo.Sql(Period, "SELECT DbVersion FROM tblDbVersion"));
                // The version table keeps a single row, so an upgrade rewrites it rather than
                // appending a new one.
                Assert.Equal(1L, fo.Sql(Period, "SELECT COUNT(*) FROM tblDbVersion"));

                // From 500 the flag comes back true, which places the upgrader that sets it
                // between 500 and 600.
                fo.Sql(Period, "UPDATE tblDbVersion SET DbVersion=500");
                Assert.Equal(0, fo.Run("start").ExitCode);
                Assert.Equal(true, fo.Sql(Period, "SELECT FooIsInstructor FROM tblAccount"));

                var wrong = fo.Run("--pin", "9999", "start");
                Assert.Equal(1, wrong.ExitCode);
                Assert.Contains("Wrong PIN", wrong.Err);
            }
        }

        [Fact]
        public void EntityGoesThroughSaveShowCopyAndDelete()
        {
            using (var fo = new FoRunner())
            {
                // Negative IDs tie the leasing kind to its lessor before either has a real key.
                // Show then proves that both got 1 and that the child's LessorID was rewritten to
                // the new parent.
                string lessor = fo.WriteFile("lessor.xml", "<LessorEntity><tblLessor><LessorName>Aeroklub</LessorName></tblLessor>"
                    + "<tblLeasingKind><LeasingKindID>-1</LeasingKindID><LessorID>-1</LessorID><LeasingKindName>Hodinový</LeasingKindName></tblLeasingKind></LessorEntity>");
                Assert.Equal("1", fo.Run("save", "LessorEntity", lessor).Out.Trim());
                string shown = fo.Run("show", "LessorEntity", "1").Out;
                Assert.Contains("<LeasingKindID>1</LeasingKindID>", shown);
                Assert.Contains("<LessorID>1</LessorID>", shown.Substring(shown.IndexOf("<tblLeasingKind>")));

                // Saving with LessorID 1 updates that row. The leasing kind, left out of this
                // file, still counts 1, so a save without child rows keeps the existing ones.
                string renamed = fo.WriteFile("renamed.xml", "<LessorEntity><tblLessor><LessorID>1</LessorID><LessorName>Letiště</LessorName></tblLessor></LessorEntity>");
                Assert.Equal("1", fo.Run("save", "LessorEntity", renamed).Out.Trim());
                Assert.Equal("Letiště", fo.Sql(Period, "SELECT LessorName FROM tblLessor WHERE LessorID=1"));
                Assert.Equal(1L, fo.Sql(Period, "SELECT COUNT(*) FROM tblLeasingKind"));

                string other = fo.WriteFile("other.xml", "<EntityOther><tblAccount><AccountName>Pokladna</AccountName></tblAccount></EntityOther>");
                string id = fo.Run("save", "EntityOther", other).Out.Trim();
                // Copy prints an ID different from the source and duplicates the account, giving
                // two rows named Pokladna.
                string copy = fo.Run("copy", "EntityOther", id).Out.Trim();
                Assert.NotEqual(id, copy);
                Assert.Equal(2L, fo.Sql(Period, "SELECT COUNT(*) FROM tblAccount WHERE AccountName='Pokladna'"));

                Assert.Equal(0, fo.Run("delete", "LessorEntity", "1").ExitCode);
                var gone = fo.Run("show", "LessorEntity", "1");
                Assert.Equal(1, gone.ExitCode);
                Assert.Equal(0L, fo.Sql(Period, "SELECT COUNT(*) FROM tblLessor"));
            }
        }

        [Fact]
        public void SaveRefusesAnEntityThatFailsValidation()
        {
            using (var fo = new FoRunner())
            {
                // An empty AccountName fails validation. The error reads table.column followed by
                // the message, and no row reaches tblAccount.
                string file = fo.WriteFile("other.xml", "<EntityOther><tblAccount><AccountName></AccountName></tblAccount></EntityOther>");
                var result = fo.Run("save", "EntityOther", file);
                Assert.Equal(1, result.ExitCode);
                Assert.Contains("tblAccount.AccountName: Vyplňte název účtu.", result.Err);
                Assert.Equal(0L, fo.Sql(Period, "SELECT COUNT(*) FROM tblAccount"));
            }
        }
    }
}
