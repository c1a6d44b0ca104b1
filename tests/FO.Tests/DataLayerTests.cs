/*
 * Checks the data layer in process after the runner's start command: DataManager rolls back a
 * transaction whose action throws, and a scalar query that finds no row gives the default value of
 * its type.
 */
using System;
using FO.Data;
using Xunit;

namespace FO.Tests
{
    public class DataLayerTests
    {
        [Fact]
        public void TransactionRollsBackWhenItsActionThrowsAndScalarOfNoRowIsDefault()
        {
            using (var fo = new FoRunner())
            {
                Assert.Equal(0, fo.Run("start").ExitCode);
                fo.OpenInProcess();
                var dm = new DataManager();
                // Inside the action the insert is already counted as 1, and the thrown exception
                // still reaches the caller.
                Assert.Throws<InvalidOperationException>(() => dm.RunInDataContextTransaction(ctx =>
                {
                    ctx.RunSql("INSERT INTO tblLessor (LessorName) VALUES (@NAME)", CommandParam.String("@NAME", "Aeroklub"));
                    Assert.Equal(1, ctx.RunSqlGetScalar<int>("SELECT COUNT(*) FROM tblLessor"));
                    throw new InvalidOperationException();
                }));
                // A count of zero afterwards shows that the insert was rolled back.
                Assert.Equal(0, dm.RunInDataContextReturnValue(ctx => ctx.RunSqlGetScalar<int>("SELECT COUNT(*) FROM tblLessor")));
                // No lessor has id 5, so a string scalar comes back null.
                Assert.Null(dm.RunInDataContextReturnValue(ctx => ctx.RunSqlGetScalar<string>("SELECT LessorName FROM tblLessor WHERE LessorID=@ID", CommandParam.Int("@ID", 5))));
                // The same query read as int gives 0.
                Assert.Equal(0, dm.RunInDataContextReturnValue(ctx => ctx.RunSqlGetScalar<int>("SELECT LessorID FROM tblLessor WHERE LessorID=@ID", CommandParam.Int("@ID", 5))));
            }
        }
    }
}
