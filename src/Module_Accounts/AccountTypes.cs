/*
 * Defines the fixed account types, each a one-letter ID with an index length, and maps an ID back
 * to its shared instance.
 */
namespace FO.Module_Accounts
{
    public static class AccountTypes
    {
        public static readonly AccountTypeInfo Unknown = new AccountTypeInfo() { ID = "X", IndexLength = 3 };
        public static readonly AccountTypeInfo People = new AccountTypeInfo() { ID = "P", IndexLength = 3 };
        public static readonly AccountTypeInfo Airplane = new AccountTypeInfo() { ID = "A", IndexLength = 6 };
        public static readonly AccountTypeInfo Organization = new AccountTypeInfo() { ID = "G", IndexLength = 3 };
        public static readonly AccountTypeInfo Others = new AccountTypeInfo() { ID = "O", IndexLength = 3 };

        
        /// <summary>
        /// Matching is exact and case-sensitive; lowercase, unknown or null IDs all fall to default
        /// and return Unknown, never null.
        /// </summary>
        public static AccountTypeInfo GetAccountType(string ID)
        {
                switch (ID)
                {
                    case "P":
                        return People;
                    case "A":
                        return Airplane;
                    case "G":
                        return Organization;
                    case "O":
                        return Others;
                    default:
                        return Unknown;
                }
        }

    }

    /// <summary>
    /// ToString gives the bare ID, so an instance can be written wherever the letter is expected.
    /// </summary>
    public class AccountTypeInfo
    {
        public string ID;
        public int IndexLength;

        public override string ToString()
        {
            return ID;
        }

    }

}
