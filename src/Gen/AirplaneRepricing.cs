/*
 * Changes the stored prices of selected tariffs on a set of airplanes. Callers fill AirplaneIDs
 * and Tariffs, set the flags and call Reprice, which runs all airplanes inside one data context.
 * For each id it passes the airplane's registration to a callback that can stop the run, then
 * loads the airplane with its account and tariffs. It hands each tariff found by name to the
 * subclass's RepriceTariff and calls SaveEntity on the airplane. The flags are never read here;
 * subclasses use them to pick which tariff fields change.
 */
using System;
using System.Collections.Generic;
using FO.Module_Accounts;
using FO.Module_Lists;
using FO.Data;

namespace FO.Gen
    {
    /// <summary>
    /// Summary description for AirplaneRepricing.
    /// </summary>
    public abstract class AirplaneRepricing
    {
        /// <summary>
        /// Processed in list order; an empty list leaves the loop with nothing to do.
        /// </summary>
        public IList<int> AirplaneIDs { get; private set; }

        /// <summary>
        /// Names looked up on every airplane; a name an airplane lacks is skipped for that airplane
        /// without error.
        /// </summary>
        public IList<string> Tariffs { get; private set; }

        /// <summary>
        /// Every Set* flag selects one tariff field for the subclass to change.
        /// </summary>
        public bool SetPerHour { get; set; }
            
        public bool SetPerStart { get; set; }
            
        public bool SetPerWinch { get; set; }
            
        public bool SetPerEngineHour { get; set; }

        public bool SetPerHOBBS { get; set; }
            
        public bool SetPerParadrop { get; set; }

        public bool SetPerInstructorHour { get; set; }
            
        public bool SetPerInstructorStart { get; set; }

        public bool SetPerExaminatorHour { get; set; }

        public bool SetPerExaminatorStart { get; set; }

        public bool SetPerExaminatorFlight { get; set; }

        public bool SetParaDropRewardPerStart { get; set; }

        public bool SetTowRewardPerStart { get; set; }

        public bool SetPerPilotHour { get; set; }

        public bool SetPerPilotStart { get; set; }

        public bool SetPerPilot2Hour { get; set; }
            
        public bool SetPerPilot2Start { get; set; }
            
        //--------------------------------------------------------------------
        public AirplaneRepricing()
            {
            // Created here so callers only add items; the private setters keep these instances
            // from being replaced.
            AirplaneIDs = new List<int>();
            Tariffs = new List<string>();
            }


        //--------------------------------------------------------------------
        public void Reprice( Func<string, bool> incrementCancelProc )
            {
            var dataManager = new DataManagerAirplane();
            // The same ctx is passed to every airplane load, so the whole batch shares one data
            // context.
            dataManager.RunInDataContext( ( ctx ) =>
            {
                foreach( var airplaneId in AirplaneIDs )
                    {
                    // The callback receives the registration string, not the id.
                    var reg = GlobalLists.AirplaneLookupList.TableAirplanes.GetRegistration( airplaneId );
                    // A true result returns from the lambda, ending the whole loop before this
                    // airplane is loaded; airplanes handled earlier have already gone through
                    // SaveEntity.
                    if( incrementCancelProc( reg ) )
                        return;
                    
                    RepriceAirplane( ctx, airplaneId );
                    }
            } );
            }


        //--------------------------------------------------------------------
        private void RepriceAirplane( DataContext ctx, int airplaneId )
            {
            var entity = new EntityAirplane();
            // Tariffs must be part of the load flags, or TableTariffs would have nothing for
            // GetTariff to find.
            entity.LoadByAirplaneId( ctx, airplaneId, AirplaneLoadingComplexity.Account | AirplaneLoadingComplexity.Tariffs );

            foreach( var tariffName in Tariffs )
                {
                var tariff = entity.TableTariffs.GetTariff( tariffName );
                if( tariff != null )
                    {
                    RepriceTariff( tariff );
                    } //if
                } //foreach

            // Called even when none of the tariff names matched.
            entity.SaveEntity();
            } //RepriceAirplane


        //--------------------------------------------------------------------
        protected abstract void RepriceTariff( AirplaneTariffRow tariff );

        } //class AirplaneRepricing
    } //namespace
