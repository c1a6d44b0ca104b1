using System;
using System.Collections.Generic;
using FO.Data;
using FO.Module_MainBooks;
using FO.Utility;

namespace FO.Module_Accounts
{
    /// <summary>
    /// Base class for account qualification right restriction checkers
    /// </summary>
    public abstract class QualificationRightRestrictionChecker
    {
        #region Checker Factory

        /// <summary>
        /// Dictionary containing checker factory methods mapped with checker key
        /// </summary>
        private static readonly Dictionary<string, Func<QualificationRightRestrictionChecker>> checkerFactoryMap;

        /// <summary>
        /// Initializes static members of class <see cref="QualificationRightRestrictionChecker"/> class
        /// </summary>
        static QualificationRightRestrictionChecker()
        {
            // Maps each CheckerKey to a factory for its checker. A key that is not registered here
            // falls back to QualificationRRCheckerEmpty in GetChecker.
            checkerFactoryMap = new Dictionary<string, Func<QualificationRightRestrictionChecker>>();
            checkerFactoryMap.Add(QualificationRRCheckerFlightFlags.CHECKER_KEY, () => { return new QualificationRRCheckerFlightFlags(); });
            checkerFactoryMap.Add(QualificationRRCheckerCompound.CHECKER_KEY, () => { return new QualificationRRCheckerCompound(); });
        }

        /// <summary>
        /// Gets the specified checker determined by its key
        /// </summary>
        public static QualificationRightRestrictionChecker GetChecker(QualificationRRCheckerParam param)
        {
            Func<QualificationRightRestrictionChecker> checkerFactory;
            QualificationRightRestrictionChecker result = null;
            // An unknown or unregistered CheckerKey does not throw. It yields the empty checker,
            // whose result is always valid with no ValidTo.
            if (checkerFactoryMap.TryGetValue(param.CheckerKey, out checkerFactory))
            {
                result = checkerFactory();
            }
            else
            {
                result = new QualificationRRCheckerEmpty();
            }

            // Both branches produce an instance, so the checker always receives the param it was
            // built for.
            if (result != null)
                result.Param = param;

            return result;
        }

        /// <summary>
        /// Check account qualification right restriction defined by specified checker
        /// </summary>
        public static QualificationRRCheckerResult Check(QualificationRRCheckerParam param, int accountId, DateTime dateLimit)
        {
            // Builds a fresh checker for each call. Checkers hold only their Param, so nothing is
            // shared between checks.
            QualificationRightRestrictionChecker checker = QualificationRightRestrictionChecker.GetChecker(param);
            return checker.Check(accountId, dateLimit);
        }

        public QualificationRRCheckerParam Param { get; private set; }

        #endregion

        #region Checking

        /// <summary>
        /// Check account qualification definied in specified checker
        /// </summary>
        public virtual QualificationRRCheckerResult Check(int accountId, DateTime dateLimit)
        {
            // Opens its own data context for a single check. Compound checkers pass their context
            // down instead, so inner checks reuse one context.
            DataManager dm = new DataManager();
            QualificationRRCheckerResult result = QualificationRRCheckerResult.Empty;
            dm.RunInDataContext((ctx) =>
                {
                    result = Check(accountId, dateLimit, ctx);
                });
            return result;
        }

        /// <summary>
        /// Check account qualification definied in specified checker
        /// </summary>
        public abstract QualificationRRCheckerResult Check(int accountId, DateTime dateLimit, DataContext ctx);

        /// <summary>
        /// Overload for callers that already have a context, such as compound checkers evaluating
        /// their inner params.
        /// </summary>
        public static QualificationRRCheckerResult Check(QualificationRRCheckerParam param, DataContext ctx, int accountId, DateTime dateLimit)
        {
            QualificationRightRestrictionChecker checker = QualificationRightRestrictionChecker.GetChecker(param);
            return checker.Check(accountId, dateLimit, ctx);
        } 

        #endregion
    }

    /// <summary>
    /// Fallback checker for unknown keys. It reports valid without touching data.
    /// </summary>
    public class QualificationRRCheckerEmpty : QualificationRightRestrictionChecker
    {
        #region Check

        public override QualificationRRCheckerResult Check(int accountId, DateTime dateLimit, DataContext ctx)
        {
            return QualificationRRCheckerResult.Empty;
        }

        #endregion
    }

    public class QualificationRRCheckerCompound : QualificationRightRestrictionChecker
    {
        public const string CHECKER_KEY = "compoundChecker";

        #region Check

        /// <summary>
        /// Runs every inner param and keeps each result with that param's Operator. GetIsValid and
        /// GetValidTo on the compound result fold the results in list order.
        /// </summary>
        public override QualificationRRCheckerResult Check(int accountId, DateTime dateLimit, DataContext ctx)
        {
            QualificationRRCheckerResultCompound result = new QualificationRRCheckerResultCompound();
            
            QualificationRRCheckerParamCompound prm = Param as QualificationRRCheckerParamCompound;
            // A param of the wrong type gives an empty compound result, and GetIsValid treats an
            // empty list as valid.
            if (prm == null) { return result; }

            foreach (QualificationRRCheckerParam paramInner in prm.Params)
            {
                QualificationRRCheckerResult innerResult = QualificationRightRestrictionChecker.Check(paramInner, ctx, accountId, dateLimit);
                // The operator is copied onto each inner result so the compound result can be
                // combined and rendered without the params.
                innerResult.Operator = paramInner.Operator;
                result.Results.Add(innerResult); 
            }

            return result;
        }

        #endregion

    }

    /// <summary>
    /// Qualification checker for matched/unmatched flight flags on airplane flight
    /// </summary>
    public class QualificationRRCheckerFlightFlags : QualificationRightRestrictionChecker
    {
        #region Constants public

        public const string CHECKER_KEY = "flightFlagsChecker";

        #endregion

        #region Check

        /// <summary>
        /// Check account qualification limit for this day
        /// </summary>
        public override QualificationRRCheckerResult Check(int accountId, DateTime dateLimit, DataContext ctx)
        {
            // Starts as valid so a param of the wrong type returns a valid result.
            QualificationRRCheckerResultLandingsCount result = new QualificationRRCheckerResultLandingsCount { IsValid = true };

            QualificationRRCheckerParamFlightFlags prm = Param as QualificationRRCheckerParamFlightFlags;
            if (prm == null) { return result; }
            
            // The window is the last DaysCount days before dateLimit. For example, dateLimit 20
            // March with DaysCount 90 gives 20 December as the start.
            DateTime startDate = dateLimit.AddDays(prm.DaysCount * -1);
            List<CommandParam> flightsPrms;
            string filter = prm.GetSqlFilter(out flightsPrms, accountId);

            // Both checks fill the same result object. Each one sets its own Is...Valid and
            // Missing... fields, and only when valid does it set its ValidTo... date.
            CheckLandingCount(accountId, startDate, filter, flightsPrms, prm, result, ctx);
            CheckFlightTime(accountId, startDate, filter, flightsPrms, prm, result, ctx);

            // When neither criterion is enabled, IsValid keeps its initial true.
            if (prm.UseFlightTime && prm.UseLandingsCount)
            {
                result.IsValid = prm.LandingToFlightTimeOperator.Exec(result.IsLandingCountValid, result.IsFlightTimeValid);
            }
            else if (prm.UseFlightTime)
            {
                result.IsValid = result.IsFlightTimeValid;
            }
            else if (prm.UseLandingsCount)
            {
                result.IsValid = result.IsLandingCountValid;
            }

            // When AND is used, the qualification lapses at the earlier of the two dates.
            // Otherwise it lasts until the later one. A criterion that is unused or failed leaves
            // its date at DateTime.MinValue, which MinDateTime skips as unset, so under AND a
            // single used criterion keeps its own date.
            if (result.IsValid)
            {
                if (prm.LandingToFlightTimeOperator == QualificationRRLogicOperator.And)
                {
                    result.ValidTo = DateTimeExtensions.MinDateTime(result.ValidToFlightTime, result.ValidToLandings);
                }
                else
                {
                    result.ValidTo = DateTimeExtensions.MaxDateTime(result.ValidToFlightTime, result.ValidToLandings);
                }
            }

            return result;
        } 

        #endregion

        #region Check Landings Count

        /// <summary>
        /// Check account qualification for landings count
        /// </summary>
        private void CheckLandingCount(int accountId, DateTime startDate, string filter, List<CommandParam> prms, QualificationRRCheckerParamFlightFlags prm,  QualificationRRCheckerResultLandingsCount result, DataContext ctx)
        {
            // Engine and glider book counts are added into one LandingsCountResult, so landings in
            // either book count toward the minimum.
            if (prm.UseLandingsCount)
            {
                //Get landings count for active state
                LandingsCountResult landingsCountInfo = new LandingsCountResult();

                //Get Engine Landings
                DataManagerMainBook.GetLandingsCountWithFlag(ctx, accountId, startDate, EntityMainBookRecord.EngineBookParam.DbTable, filter, prms, landingsCountInfo);

                //Get Glider Landings
                DataManagerMainBook.GetLandingsCountWithFlag(ctx, accountId, startDate, EntityMainBookRecord.GliderBookParam.DbTable, filter, prms, landingsCountInfo);

                //Check minimal landings count
                result.IsLandingCountValid = landingsCountInfo.TotalLandingsCount >= prm.MinLandingsCount;
                if (!result.IsLandingCountValid)
                {
                    // For example, MinLandingsCount 3 with 1 landing found gives
                    // MissingLandingsCount 2.
                    result.MissingLandingsCount = prm.MinLandingsCount - landingsCountInfo.TotalLandingsCount;
                }
                else
                {
                    //Get date when enough landings is valid
                    DateTime lastValidFlightDate = landingsCountInfo.GetLastValidFlightDate(prm.MinLandingsCount); 

                    //Add number of days valid to date of last valid flight
                    result.ValidToLandings = lastValidFlightDate.AddDays(prm.DaysCount);
                    result.MissingLandingsCount = 0;
                }
            }
            else
            {
                result.IsLandingCountValid = true;
                result.MissingLandingsCount = 0;
            }
        } 

        #endregion

        #region Check Flight Time

        /// <summary>
        /// Check account qualification for flight time
        /// </summary>
        private void CheckFlightTime(int accountId, DateTime startDate, string filter, List<CommandParam> prms, QualificationRRCheckerParamFlightFlags prm, QualificationRRCheckerResultLandingsCount result, DataContext ctx)
        {
            // Flight time is summed from the flag-specific time column in both books.
            // MinFlightTime and MissingFlightTime are in minutes.
            if (prm.UseFlightTime)
            {
                //Get flight time count for active state
                string flagTimeField = GetFlagTimeField(prm.FlightFlagKey);
                FlightTimeResult flightTimeResult = new FlightTimeResult();

                //Get Engine Flight Times
                DataManagerMainBook.GetFlightTimeForQualification(ctx, accountId, startDate, EntityMainBookRecord.EngineBookParam.DbTable, flagTimeField, filter, prms, flightTimeResult);

                //Get Glider Flight Times
                DataManagerMainBook.GetFlightTimeForQualification(ctx, accountId, startDate, EntityMainBookRecord.GliderBookParam.DbTable, flagTimeField, filter, prms, flightTimeResult);

                //Check minimal flight time
                result.IsFlightTimeValid = flightTimeResult.TotalFlightTime >= prm.MinFlightTime;
                if (!result.IsFlightTimeValid)
                {
                    // For example, MinFlightTime 300 with 240 minutes found gives
                    // MissingFlightTime 60.
                    result.MissingFlightTime = prm.MinFlightTime - flightTimeResult.TotalFlightTime;
                }
                else
                {
                    //Get date when enough flight time is valid
                    DateTime lastValidFlightDate = flightTimeResult.GetLastValidFlightDate(prm.MinFlightTime);

                    //Add number of days valid to date of last valid flight
                    result.ValidToFlightTime = lastValidFlightDate.AddDays(prm.DaysCount);
                    result.MissingFlightTime = 0;
                }
            }
            else
            {
                result.IsFlightTimeValid = true;
                result.MissingFlightTime = 0;
            }
        } 

        #endregion

        #region Support Oter

        /// <summary>
        /// Gets name of flight attribute time field in Db determined by flagKey
        /// </summary>
        private string GetFlagTimeField(string flagKey)
        {
            // Used when the flag key is empty, unknown, or has no time field of its own.
            string result = "ATEBlock";
            FlightFlag flag = FlightFlag.FindFlag(flagKey);
            if (flag != null && !string.IsNullOrEmpty(flag.TimeField))
            {
                result = flag.TimeField;
            }
            return result;
        } 

        #endregion
    }
}
