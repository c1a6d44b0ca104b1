/*
 * Exports flight records for a set of airplanes into one XML document, with a Flight_Interchange
 * root carrying the organization, version and period, and one Flight element per main-book record.
 * The public overloads reset the per-run state, open an XmlWriter on a file or a StringBuilder,
 * and hand it to the shared private Export. That method writes the header, counts the matching
 * records so progress can be reported as a percentage, then walks each airplane's flights in
 * DocNumber order. Cancellation is checked before each airplane and each flight, and the export
 * type and period flag narrow both the count and the flight queries.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Linq;
using System.Text;
using FO.Data;
using System.Xml;
using System.IO;
using FO.Gen;
using FO.Module_Accounts;
using FO.Module_MainBooks;
using FO.Settings;
using FO.Utility;

namespace FO.Interchange {
    public class InterchangeExporter : DataManager {

        #region fields

        /// <summary>
        /// Backing delegate for the public Progress event; OnProgress invokes it only when at least
        /// one handler is attached.
        /// </summary>
        EventHandler<InterchangeArgs> ProgressChanged;

        /// <summary>
        /// Filled by ExportAirplane with one registration per successfully loaded airplane, even if
        /// that airplane has no matching flights; cleared at the start of each export.
        /// </summary>
        List<string> _exportedRegistrations = new List<string>();

        /// <summary>
        /// Set by GetCountFlightsToExport before any flight is written; used as the divisor when
        /// computing ProgressPercent.
        /// </summary>
        int _recordsToExport;
        int _recordsExported;

        /// <summary>
        /// Organization id of the current export; GetCarriedOutOrg uses it as the fallback value
        /// for ProvedenoVOrg.
        /// </summary>
        string _exportedOrgId = string.Empty;

        /// <summary>
        /// A single args object reused for every progress notification, so handlers receive the
        /// same instance with its fields overwritten each time.
        /// </summary>
        InterchangeArgs _argsInstance = new InterchangeArgs();

        #endregion

        public event EventHandler<InterchangeArgs> Progress {
            add { ProgressChanged += value; }
            remove { ProgressChanged -= value; }
        }

        /// <summary>
        /// Contains registrations of all exported records
        /// </summary>
        public IList<string> ExportedRegistrations {
            get { return _exportedRegistrations; }
        }

        /// <summary>
        /// 0 = year of the current economical period (EconomicalPeriodManager.Current)
        /// </summary>
        public int Year { get; set; }

        /// <param name="file">XML file to store exported data</param>
        public void Export(int[] airplaneIDs, string file, InterchangeExportType tp, Func<bool> isCanceledProc, string organizationId, bool allPeriods = false) {
            // The reset has to come before the organization id is stored, because ResetExportState
            // also clears _exportedOrgId.
            ResetExportState();
            _exportedOrgId = organizationId;
            // Disposing the writer flushes the output and, with CloseOutput set, closes the
            // underlying file.
            using( var wr = OpenWriterForExport(file) ) {
                Export(airplaneIDs, wr, tp, isCanceledProc, organizationId, allPeriods);
            }
        }

        public void Export(int[] airplaneIDs, StringBuilder sb, InterchangeExportType tp, Func<bool> isCanceledProc, string organizationId, bool allPeriods = false) {
            ResetExportState();
            _exportedOrgId = organizationId;
            using( var wr = OpenWriterForExport(sb) ) {
                Export(airplaneIDs, wr, tp, isCanceledProc, organizationId, allPeriods);
            }
        }

        /// <summary>
        /// Writes the root start element, exports every airplane inside one data context, then
        /// closes the root; on cancellation the lambda returns early, but the root is still closed,
        /// so the partial output stays well formed.
        /// </summary>
        void Export(int[] airplaneIDs, XmlWriter wr, InterchangeExportType tp, Func<bool> isCanceledProc, string organizationId, bool allPeriods = false) {
            WriteStartDocHeader(wr, organizationId, allPeriods);

            RunInDataContext( ( ctx ) => {
                // Must run before any ExportFlight call so that _recordsToExport is set when
                // IncrementExportProgress starts dividing by it.
                GetCountFlightsToExport(airplaneIDs, tp, allPeriods, ctx);
                foreach( var airplaneID in airplaneIDs ) {
                    if( isCanceledProc != null ) {
                        if( isCanceledProc() ) { return; }
                    }
                    ExportAirplane(airplaneID, tp, wr, isCanceledProc, allPeriods, ctx);
                }
            } );

            wr.WriteEndElement();
        }
	
        /// <summary>
        /// Counts one more exported record and raises Progress. The percentage uses integer
        /// division, so with 40 records to export, the 10th record reports 10 * 100 / 40 = 25, and
        /// the 3rd reports 300 / 40 = 7.
        /// </summary>
        void IncrementExportProgress(string registration, string docNum) {
            _recordsExported++;
            _argsInstance.AirplaneRegistration = registration;
            _argsInstance.FlightNumber = docNum;
            _argsInstance.ProgressPercent = _recordsExported * 100 / _recordsToExport;
            OnProgress(_argsInstance);
        }

        void ResetExportState() {
            _recordsToExport = 0;
            _recordsExported = 0;
            _exportedOrgId = string.Empty;
            _exportedRegistrations.Clear();
        }

        /// <summary>
        /// Airplanes that fail to load are skipped silently. Otherwise each flight row from the
        /// airplane's own book table is exported. A cancel here only breaks this airplane's loop;
        /// the outer loop in Export then sees the cancel and returns.
        /// </summary>
        void ExportAirplane(int airplaneID, InterchangeExportType tp, XmlWriter wr, Func<bool> isCanceledProc, bool allPeriods, DataContext ctx) {
            var airplaneDS = new EntityAirplane();
            airplaneDS.LoadByAirplaneId(airplaneID, AirplaneLoadingComplexity.Account);
            if( !airplaneDS.IsLoaded ) { return; }

            _exportedRegistrations.Add(airplaneDS.TableAirplane.colRegistration.GetValue<string>());
            // The airplane's main book decides which table (engine or glider book) the flight IDs
            // are read from.
            var flights = GetFlightsForAirplane(airplaneID, airplaneDS.MainBook.MainBookParam.DbTable, tp, allPeriods, ctx);
            foreach( DataRow row in flights.Rows ) {
                if( isCanceledProc != null ) {
                    if( isCanceledProc() ) { break; }
                }
                ExportFlight( row.Field<int>("RecordID"), airplaneDS, tp, wr, ctx );
            }
        }
	

        /// <summary>
        /// Loads one record with the entity type matching the airplane's book type and writes it as
        /// a Flight element. A record that cannot be loaded aborts the whole export with an
        /// exception. Progress is raised before the element is written.
        /// </summary>
        void ExportFlight(int recordID, EntityAirplane airplaneDS, InterchangeExportType tp, XmlWriter wr, DataContext ctx) {

            var recordDS = EntityMainBookRecord.CreateMainBookEntity(airplaneDS.MainBook.MainBookParam.BookType);
            recordDS.LoadEntity(recordID);
            if(!recordDS.IsLoaded) {
                throw new InvalidOperationException("FO:InterchangeManager.ExportFlight, RecordID " + recordID + " not found!");
            }
            IncrementExportProgress(recordDS.TableMainBook.colRegistration.GetValue<string>(), recordDS.TableMainBook.colNumber.GetValue<string>());

            wr.WriteStartElement("Flight");
            wr.WriteElementString( "Cislo_dokladu", recordDS.TableMainBook.colNumber.GetValue<string>() );
            // Dates are written as day.month.year with no leading zeros, and the times that follow
            // are converted to total minutes.
            wr.WriteElementString( "Datum", recordDS.TableMainBook.colFlightDate.GetValue<DateTime>().ToString("d.M.yyyy") );
            wr.WriteElementString( "Imatrikulace", recordDS.TableMainBook.colRegistration.GetValue<string>() );
            wr.WriteElementString( "Oznaceni_1", recordDS.TableMainBook.colPilot1Name.GetValue<string>() );
            wr.WriteElementString( "Oznaceni_2", recordDS.TableMainBook.colPilot2Name.GetValue<string>() );
            wr.WriteElementString( "Pilotni_funkce", recordDS.TableMainBook.colPilotMode.GetValue<int>().ToString() );
            wr.WriteElementString( "Ukol", recordDS.TableMainBook.colTaskName.GetValue<string>() );
            var atd = TimeConvertor.TimeToTotalMinutes( recordDS.TableMainBook.colATD.GetValue<DateTime>() );
            var ata = TimeConvertor.TimeToTotalMinutes( recordDS.TableMainBook.colATA.GetValue<DateTime>() );
            wr.WriteElementString( "Cas_startu", atd.ToString() );
            wr.WriteElementString( "Cas_pristani", ata.ToString() );
            wr.WriteElementString( "Cas_letu", recordDS.TableMainBook.colATE.GetValue<int>().ToString() );
            wr.WriteElementString( "Pocet_startu", recordDS.TableMainBook.colTakeoffCount.GetValue<int>().ToString() );
            wr.WriteElementString( "Misto_vzletu", recordDS.TableMainBook.colTakeoffPlace.GetValue<string>() );
            wr.WriteElementString( "Misto_pristani", recordDS.TableMainBook.colLandingPlace.GetValue<string>() );
            wr.WriteElementString( "Akrobat_let", InterchangeUtility.BoolToLegacy( recordDS.TableMainBook.colIsAcro.GetValue<bool>() ) );
            // The acrobatic, night and instrument durations are written as empty elements when
            // zero, while the other integers are always written as numbers.
            WriteElementValueInt( wr, "Doba_akrobacie", recordDS.TableMainBook.colAcroTime.GetValue<int>(), true );
            wr.WriteElementString( "Nocni_let", InterchangeUtility.BoolToLegacy( recordDS.TableMainBook.colIsNight.GetValue<bool>() ) );
            WriteElementValueInt( wr, "Doba_noc_letu", recordDS.TableMainBook.colNightTime.GetValue<int>(), true );
			wr.WriteElementString( "Podle_pristroju", InterchangeUtility.BoolToLegacy( recordDS.TableMainBook.colIsInstrument.GetValue<bool>() ) );
			WriteElementValueInt( wr, "Podle_prist_doba", recordDS.TableMainBook.colInstrumentTime.GetValue<int>(), true );
            wr.WriteElementString( "EngineHours", recordDS.TableMainBook.colEngineHours.GetValue<decimal>().ToString( InterchangeSettings.NumberFormat ) );
            wr.WriteElementString( "Cycles", recordDS.TableMainBook.colCycles.GetValue<int>().ToString() );
            wr.WriteElementString( "Hobbs", recordDS.TableMainBook.colHobbs.GetValue<decimal>().ToString( InterchangeSettings.NumberFormat) );
            wr.WriteElementString( "Rin", recordDS.TableMainBook.colRin.GetValue<decimal>().ToString( InterchangeSettings.NumberFormat) );
            wr.WriteElementString( "Ptc", recordDS.TableMainBook.colPTC.GetValue<decimal>().ToString( InterchangeSettings.NumberFormat) );
            wr.WriteElementString( "VztahKLetadlu", recordDS.TableMainBook.colRelationTypeID.GetValue<int>().ToString() );
            wr.WriteElementString( "AktVlastniDokument", GetActualizeDocFlag( recordDS ) );

            // The leasing flag, rates and price appear only in exports of type ForLessor.
            if( tp == InterchangeExportType.ForLessor ) {
                wr.WriteElementString( "Pronajem", InterchangeUtility.BoolToLegacy( recordDS.TableMainBook.colIsLeasing.GetValue<bool>() ) );
                wr.WriteElementString( "Pronajem_hod", recordDS.TableMainBook.colLeasingPerHour.GetValue<decimal>().ToString( InterchangeSettings.NumberFormat ) );
                wr.WriteElementString( "Pronajem_start", recordDS.TableMainBook.colLeasingPerStart.GetValue<decimal>().ToString( InterchangeSettings.NumberFormat ) );
                wr.WriteElementString( "Cena_pronajmu", recordDS.TableMainBook.colLeasingPrice.GetValue<decimal>().ToString( InterchangeSettings.NumberFormat ) );
            }

            wr.WriteElementString("DPH_za_sport_cin", InterchangeUtility.BoolToLegacy(recordDS.TableMainBook.colSportVAT.GetValue<bool>()));
            wr.WriteStartElement( "Trat" );
            // The route goes into a CDATA section, so any text in it is written without element
            // escaping.
            wr.WriteCData( recordDS.TableMainBook.colRoute.GetValue<string>() );
            wr.WriteEndElement();

            wr.WriteElementString( "ProvedenoVOrg", GetCarriedOutOrg(  recordDS, tp, ctx ) );
            // Book-specific fields come last: engine books add IFR and multi-pilot data, glider
            // books add the takeoff method.
            if( airplaneDS.MainBook.MainBookParam.BookType == MainBookType.EngineBook ) {
                wr.WriteElementString( "IFR", InterchangeUtility.BoolToLegacy( recordDS.TableMainBook.colIsIFR.GetValue<bool>() ) );
                WriteElementValueInt(wr,"IFR_doba", recordDS.TableMainBook.colIFRTime.GetValue<int>(), true);
                wr.WriteElementString( "Vicepilotni", InterchangeUtility.BoolToLegacy( recordDS.TableMainBook.colIsMultiPilot.GetValue<bool>() ) );
            }
            if( airplaneDS.MainBook.MainBookParam.BookType == MainBookType.GliderBook ) {
                wr.WriteElementString( "Zpusob_vzletu", recordDS.TableMainBook.colTakeoffMethod.GetValue<string>() );
            }
            wr.WriteEndElement(); // flight

        }

        /// <summary>
        /// Chooses the organization code written as ProvedenoVOrg. For a ForLessor export, relation
        /// types NoRelation, Owner and LeaseHolder always use the exporting organization; every
        /// other case looks up the code of the record's carried-out organization. An empty or null
        /// lookup result also falls back to the exporting organization.
        /// </summary>
        string GetCarriedOutOrg(EntityMainBookRecord recordDS, InterchangeExportType tp, DataContext ctx) {
            int relTypeVal = recordDS.TableMainBook.colRelationTypeID.GetValue<int>();
            string carryOutOrg = string.Empty;

            if( tp == InterchangeExportType.ForLessor ) {
                if( relTypeVal == AirplaneRelationType.NoRelation.AirplaneRelationTypeId
                    || relTypeVal == AirplaneRelationType.Owner.AirplaneRelationTypeId
                    || relTypeVal == AirplaneRelationType.LeaseHolder.AirplaneRelationTypeId ) {
                    carryOutOrg = _exportedOrgId;
                } else {
                    int carriedOutOrgId = recordDS.TableMainBook.colCarriedOutOrganizationID.GetValue<int>();
                    carryOutOrg = DataManagerOrganization.GetOrgICOByAccountID(carriedOutOrgId, ctx);
                }
            } else {
                int carriedOutOrgId = recordDS.TableMainBook.colCarriedOutOrganizationID.GetValue<int>();
                carryOutOrg = DataManagerOrganization.GetOrgICOByAccountID(carriedOutOrgId, ctx);
            }

            if( string.IsNullOrEmpty( carryOutOrg ) ) { carryOutOrg = _exportedOrgId; }
            return carryOutOrg;
        }

        /// <summary>
        /// The record's documentation-holder flag is written as stored, except that a relation type
        /// with ForceDocumentationHolderFlag set makes it true regardless.
        /// </summary>
        string GetActualizeDocFlag(EntityMainBookRecord recordDS) {
            int relTypeVal = recordDS.TableMainBook.colRelationTypeID.GetValue<int>();
            var rt = AirplaneRelationType.GetById(relTypeVal);

            bool docHolder = recordDS.TableMainBook.colDocumentationHolder.GetValue<bool>();
            if( rt.ForceDocumentationHolderFlag ) { docHolder = true; }

            return InterchangeUtility.BoolToLegacy(docHolder);
        }

        XmlWriter OpenWriterForExport(string file) {
            var wrSt = GetXmlWriterSettings();
            var wr = XmlTextWriter.Create(file, wrSt);
            return wr;
        }
        XmlWriter OpenWriterForExport(StringBuilder sb) {
            var wrSt = GetXmlWriterSettings();
            var wr = XmlTextWriter.Create(sb, wrSt);
            return wr;
        }

        /// <summary>
        /// Settings shared by both writer targets: no indentation, an XML declaration, and closing
        /// the underlying output when the writer is disposed. The code page 1250 encoding applies
        /// to file output.
        /// </summary>
        XmlWriterSettings GetXmlWriterSettings() {
            var wrSt = new XmlWriterSettings {
                Encoding = Encoding.GetEncoding(1250),
                CloseOutput = true,
                Indent = false,
                OmitXmlDeclaration = false
            };
            return wrSt;
        }

        void WriteStartDocHeader(XmlWriter wr, string organizationId, bool allPeriod) {
            wr.WriteStartElement( "Flight_Interchange");
            wr.WriteAttributeString("OrganizationID", organizationId);
			wr.WriteAttributeString("Version", InterchangeSettings.Current.Version);

            // The period attribute is "*" for an all-periods export; otherwise it is Year when
            // nonzero, or the year of the current economical period when Year is 0.
            string period = allPeriod ?  "*" : (Year != 0 ? Year : EconomicalPeriodManager.Current.Year) .ToString();
            wr.WriteAttributeString("Period", period);
        }

        /// <summary>
        /// With emptyIfZero, a zero value produces an empty element rather than "0"; every caller
        /// in this class passes true.
        /// </summary>
        void WriteElementValueInt(XmlWriter wr, string elementName, int val, bool emptyIfZero=true) {
            if( val == 0 ) {
                if( emptyIfZero ) { wr.WriteElementString(elementName, null); return; }
            }
            wr.WriteElementString(elementName, val.ToString() );
        }

        protected void OnProgress(InterchangeArgs args) {
            if(ProgressChanged != null) {
                ProgressChanged(this, args);
            }
        }

        /// <summary>
        /// Counts matching records in both the engine-book and glider-book tables for all requested
        /// airplanes, using the same filters as GetFlightsForAirplane, and stores the sum as the
        /// progress total. The same parameter list is passed to both queries, since both use the
        /// same period placeholders.
        /// </summary>
        void GetCountFlightsToExport(int[] airplanesIDs, InterchangeExportType tp, bool allPeriods, DataContext ctx) {
            var prmList = new List<CommandParam>();

            // The airplane IDs are joined into the IN list, so 3, 7 and 9 become "3, 7, 9".
            var acIDs = string.Join<int>(", ", airplanesIDs);

            string sqlText = "SELECT COUNT(*) FROM {0} WHERE AirplaneID IN ({1})";
            if( tp == InterchangeExportType.ForLessor ) { sqlText += @" AND " + GetLeasingFlightsRestriction(); }
            if( !allPeriods ) { sqlText += @" AND " + GetCurrentPeriodRestriction(prmList); }

            var sqlTextEng = string.Format(sqlText, EntityMainBookRecord.EngineBookParam.DbTable, acIDs);
            var countEng = ctx.RunSqlGetScalar<int>(sqlTextEng, prmList.ToArray() );

            var sqlTextGld = string.Format( sqlText, EntityMainBookRecord.GliderBookParam.DbTable, acIDs );
            var countGld= ctx.RunSqlGetScalar<int>(sqlTextGld, prmList.ToArray() );

            _recordsToExport = countEng + countGld;
        }

        DataTable GetFlightsForAirplane(int airplaneID, string bookTable, InterchangeExportType tp, bool allPeriods, DataContext ctx) {
            var prms = new List<CommandParam>();
		    DataTable ds = new DataTable();
            prms.Add( CommandParam.Int( "@AID", airplaneID ) );
            var leasing = string.Empty; if( tp == InterchangeExportType.ForLessor ) { leasing = @" AND " + GetLeasingFlightsRestriction(); }
            var period = string.Empty; if( !allPeriods ) { period = @" AND " + GetCurrentPeriodRestriction( prms ); }

            var sqlText = @"SELECT RecordID FROM {0} WHERE AirplaneID=@AID{1}{2} ORDER BY DocNumber";
            sqlText = string.Format(sqlText, bookTable, leasing, period);                
            ctx.FillTable( sqlText, ds, prms.ToArray() );
            return ds;
        }

        /// <summary>
        /// Since SQL evaluates AND before OR, this matches every Lessor-relation row, plus
        /// LeaseHolder-relation rows that have no carried-out organization (NULL or 0).
        /// </summary>
        string GetLeasingFlightsRestriction() {
            var s = string.Format( "(RelationTypeID={0} OR RelationTypeID={1} AND (CarriedOutOrganizationID IS NULL OR CarriedOutOrganizationID = 0))",
                AirplaneRelationType.Lessor.AirplaneRelationTypeId, AirplaneRelationType.LeaseHolder.AirplaneRelationTypeId );
            return s;
        }

        string GetCurrentPeriodRestriction( IList<CommandParam> prms ) {
            var sqlText = "(FlightDate >= @PER_FROM AND FlightDate <= @PER_TO)";
            var pStart = this.Year > 0 ? new DateTime(this.Year, 1, 1) : DataUtility.NormalizeForOleDb(EconomicalPeriodManager.Current.StartDate);
            var pEnd = this.Year > 0 ? new DateTime(this.Year, 12, 31) : DataUtility.NormalizeForOleDb(EconomicalPeriodManager.Current.EndDate);
            prms.Add( CommandParam.DateTime("@PER_FROM", pStart) );
            prms.Add( CommandParam.DateTime( "@PER_TO", pEnd ) );

            return sqlText;

        }

    }
}
