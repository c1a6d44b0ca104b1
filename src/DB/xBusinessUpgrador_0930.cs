/*
 * Database upgrade step for version 930 that recomputes aggregate next dates for every airplane in
 * the global airplane lookup list and saves them. The constructor sets the version number. Upgrade
 * loads each airplane with its account, initial states and aggregates, recomputes all next dates
 * and saves the aggregates.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Data.DbUpgrade;
using FO.Module_Accounts;

namespace FO.DB
{
    public class xBusinessUpgrador_0930 : BusinessDbUpgrader
    {
        public xBusinessUpgrador_0930()
        {
            this.Version.DbVersion = 930;
        }

        public override void Upgrade(DataContext ctx)
        {
            var airplaneIds = Module_Lists.GlobalLists.AirplaneLookupList.TableAirplanes.AsEnumerable().Select(r => r.Field<int>("AirplaneID"));

            foreach (var airplaneId in airplaneIds)
            {
                var airplane = new EntityAirplane();
                airplane.LoadByAirplaneId(ctx, airplaneId, AirplaneLoadingComplexity.Account | AirplaneLoadingComplexity.InitialStates | AirplaneLoadingComplexity.Aggregates);

                airplane.TableAggregates.ComputeAllNextDates();
                airplane.SaveAggregates(ctx);
            }
        }
    }
}
