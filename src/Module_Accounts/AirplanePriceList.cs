/*
 * Pivots per-airplane tariff rows into one price-list table, with a row per tariff code and a
 * column per airplane and tariff component. Callers fill AirplaneIDs and then call LoadPriceList.
 * That call loads tariffs for those ids into TariffTable, then builds the airplane list, the table
 * columns and the rows in that order. Each step uses the result of the one before it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Module_Lists;
using static FO.Module_Lists.GlobalLists;

namespace FO.Module_Accounts
{
    public class AirplanePriceList
    {
        private const string FLD_TARIFF_CODE = "TariffCode";

        public List<int> AirplaneIDs { get; private set; }
        public List<AirplaneInfo> Airplanes { get; private set; }
        public AirplaneTariffTable TariffTable { get; private set; }
        public DataTable PriceListTable { get; private set; }

        public AirplanePriceList()
        {
            TariffTable = new AirplaneTariffTable();
            AirplaneIDs = new List<int>();
        }

        public void LoadPriceList()
        {
            DataManagerAirplane mng = new DataManagerAirplane();
            mng.LoadAirplaneTariffs(TariffTable, AirplaneIDs.ToArray());

            // BuildPriceListTable iterates Airplanes, so BuildAirplaneList must run first, and
            // filling needs the columns built before it.
            BuildAirplaneList();
            BuildPriceListTable();
            FillPriceListTable();
        }

        private void BuildAirplaneList()
        {
            Airplanes = new List<AirplaneInfo>(AirplaneIDs.Count);
            AirplaneInfo acplInfo;
            foreach (int acplId in AirplaneIDs)
            {
                acplInfo = new AirplaneInfo()
                {
                    AirplaneId = acplId,
                    Registration = AirplaneLookupList.TableAirplanes.GetRegistration(acplId),
                    TypeName = AirplaneLookupList.TableAirplanes.GetTypeName(acplId)
                };
                Airplanes.Add(acplInfo);
            }
        }

        /// <summary>
        /// Creates TariffCode, ValidFrom and ValidTo, then one nullable column per airplane and
        /// component, named by GetFieldName and typed by the component's FieldType. Example: two
        /// airplanes and 28 components give 56 such columns, 59 in all.
        /// </summary>
        private void BuildPriceListTable()
        {
            PriceListTable = new DataTable();
            PriceListTable.Columns.Add(FLD_TARIFF_CODE, typeof(string));
            PriceListTable.Columns.Add(TariffList.TableList.colValidFrom.ColumnName, typeof(DateTime));
            PriceListTable.Columns.Add(TariffList.TableList.colValidTo.ColumnName, typeof(DateTime));

            DataColumn col;
            foreach (AirplaneInfo acplInfo in Airplanes)
            {
                foreach (AirplaneTariffComponent com in AirplaneTariffComponent.List)
                {
                    col = PriceListTable.Columns.Add(com.GetFieldName(acplInfo.AirplaneId), com.FieldType);
                    col.AllowDBNull = true;
                }
            }
        }

        /// <summary>
        /// Each tariff row lands in the row for its tariff code, which is created the first time
        /// that code is seen. It then writes its component values into that airplane's columns:
        /// airplane 7's PerHour goes to "A:7_CP:PerHour". A tariff row for an airplane absent from
        /// AirplaneIDs has no target column.
        /// </summary>
        private void FillPriceListTable()
        {
            DataRow targetRow;
            string targetFieldName;
            foreach (AirplaneTariffRow tariffRow in TariffTable.UndeletedRows())
            {
                targetRow = FindPriceListRow(PriceListTable, tariffRow.TariffCode);

                foreach (AirplaneTariffComponent com in AirplaneTariffComponent.List)
                {
                    targetFieldName = com.GetFieldName(tariffRow.AirplaneID);
                    targetRow[targetFieldName] = tariffRow[com.Key];
                }
            }
        }

        /// <summary>
        /// Searches the table row by row for the tariff code. If none is found, a new row is added
        /// to the table before its code is set. Its validity dates are copied from TariffList when
        /// that code is known there and are otherwise left null.
        /// </summary>
        private DataRow FindPriceListRow(DataTable tbl, string tariffCode)
        {
            DataRow result =
                (from r in tbl.UndeletedRows()
                 where r.ConvertField<string>(FLD_TARIFF_CODE) == tariffCode
                 select r)
                .FirstOrDefault();


            if (result == null)
            {
                result = tbl.NewRow();
                tbl.Rows.Add(result);
                result[FLD_TARIFF_CODE] = tariffCode;

                var tariffRow = TariffList.TableList.GetTariff(tariffCode);
                if (tariffRow != null)
                {
                    result[TariffList.TableList.colValidFrom.ColumnName] = tariffRow[TariffList.TableList.colValidFrom.ColumnName];
                    result[TariffList.TableList.colValidTo.ColumnName] = tariffRow[TariffList.TableList.colValidTo.ColumnName];
                }
            }

            return result;
        }


        public class AirplaneInfo
        {
            public int AirplaneId { get; set; }
            public string Registration { get; set; }
            public string TypeName { get; set; }
        }

    }
}
