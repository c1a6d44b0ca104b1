/*
 * A people table that maps people to accounts and holds each person's name, title, signature image
 * string and email. Each lookup takes the first matching row from UndeletedRows and returns the
 * type default when nothing matches.
 */
using System.Data;
using System.Linq;
using FO.Data;

namespace FO.Module_Lists
{
    public class TablePeopleList : DataTable
    {
        private const string TABLE_NAME = "tblPeople";

        public readonly EntityDataColumnAutoIncrement colPeopleID = new EntityDataColumnAutoIncrement("PeopleID");
        public readonly EntityDataColumn colAccountID = new EntityDataColumn("AccountID", typeof(int));
        public readonly EntityDataColumn colFirstName = new EntityDataColumn("FirstName", typeof(string));
        public readonly EntityDataColumn colLastName = new EntityDataColumn("LastName", typeof(string));
        public readonly EntityDataColumn colTitle = new EntityDataColumn("Title", typeof(string));
        public readonly EntityDataColumn colImgSignature = new EntityDataColumn("ImgSignature", typeof(string));
        public readonly EntityDataColumn colEmail = new EntityDataColumn("Email", typeof(string));


        public TablePeopleList()
        {
            DataColumn[] cols = { colPeopleID, colAccountID, colFirstName, colLastName, colTitle, colImgSignature,colEmail };
            Columns.AddRange(cols);
            TableName = TABLE_NAME;
        }

        /// <summary>
        /// Returns null when no row has the account.
        /// </summary>
        public string GetSignatureByAccountId(int accountId)
        {
            return
                this
                    .UndeletedRows()
                    .Where(r => r.ConvertField<int>(colAccountID) == accountId)
                    .Select(r => r.ConvertField<string>(colImgSignature))
                    .FirstOrDefault();
        }

        public string GetFullNameByPeopleId(int peopleId)
        {
            // The name is built as "Last First". With a null last name and first name "Ana", the
            // format gives " Ana", which the trim turns into "Ana".
            string peopleName = this
                .UndeletedRows()
                .Where(r => r.ConvertField<int>(colPeopleID) == peopleId)
                .Select(r => string.Format("{0} {1}", r.ConvertField<string>(colLastName), r.ConvertField<string>(colFirstName)))
                .FirstOrDefault();
            // An unknown ID gives null, so the null check keeps Trim from being called on it.
            if (!string.IsNullOrEmpty(peopleName))
                peopleName = peopleName.Trim();

            return peopleName;
        }


        /// <summary>
        /// An unknown person gives 0, which callers cannot tell apart from an account ID of 0.
        /// </summary>
        public int GetAccountId(int peopleId)
        {
            return this
                .UndeletedRows()
                .Where(r => r.ConvertField<int>(colPeopleID) == peopleId)
                .Select(r => r.ConvertField<int>(colAccountID))
                .FirstOrDefault();
        }

        public int GetAccountIdByEmail(string email)
        {
            return this
           .UndeletedRows()
           .Where(r => r.ConvertField<string>(colEmail) != null && r.ConvertField<string>(colEmail).ToLower() == email.ToLower())
           .Select(r => r.ConvertField<int>(colAccountID))
           .FirstOrDefault();
        }
    }
}
