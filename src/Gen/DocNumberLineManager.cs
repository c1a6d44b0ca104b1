/*
 * Hands out and checks document numbers kept in one text column of one table. GetNextDocNumber
 * asks GetNextOrder for the lowest free order in a year and lets the definition format the number,
 * while DocNumberExists counts rows holding a given number. DbTable and DbColumn are formatted
 * into the SQL text, so both must be set before either query runs.
 */
using System;
using System.Data;
using System.Data.Common;
using FO.Data;

namespace FO.Gen
{
    public class DocNumberLineManager : DataManager
    {
        private DocNumberLineDefinition _definition;

        public DocNumberLineManager(DocNumberLineDefinition definition)
        {
            if (definition == null) 
            { 
                throw new ArgumentNullException("FO:DocNumberLineDefinition");
            }

            _definition = definition;
        }


        public string DbTable { get; set; }
        public string DbColumn { get; set; }

        public DocNumberLineDefinition Definition
        {
            get { return _definition; }
        }

        public bool DocNumberExists(string docNumber)
        {
            string statement = string.Format("SELECT COUNT(*) FROM {0} WHERE {1}=@DocNumber", DbTable, DbColumn);

            using (DbCommand cmd = DB.GetSqlStringCommand(statement))
            {
                DB.AddInParameter(cmd, "@DocNumber", DbType.String, docNumber);

                int num = (int)DB.ExecuteScalar(cmd);
                return (num > 0);
            }
        }

        public string GetNextDocNumber(int year)
        {
            int num = GetNextOrder(year);
            return _definition.GetDocNumber(year, num);
        }

        protected int GetNextOrder(int year)
        {
            int ret = 0;
            string partWithoutOrder = _definition.GetPartWithoutOrder(year);
                        
            // Reads every stored number that starts with the definition's part for the year,
            // sorted by the column.
            string statement = string.Format("SELECT {0} FROM {1} WHERE {0} LIKE '{2}{3}' ORDER BY {0} ASC",
                                            DbColumn, DbTable, partWithoutOrder, "%");
           
            IDataReader r = DB.ExecuteReader(CommandType.Text, statement);
            try
            {
                int expectedOrder = 1;
                int docOrder = 0;
                string docNumber = string.Empty;

                // Returns the first gap in the sequence, or one past the last: orders 1, 2, 4 give
                // 3, and no rows give 1. The walk relies on rows arriving in ascending order of
                // their parsed order.
                while (r.Read())
                {
                    docNumber = r.GetString(0);
                    docOrder = _definition.ParseOrderNum(docNumber);
                    if (docOrder > expectedOrder)
                    {
                        break;
                    }

                    expectedOrder += 1;
                }
                ret = expectedOrder;
            }
            finally
            {
                if (r != null) { r.Dispose(); }
            }

            return ret;
        }   
    }
}
