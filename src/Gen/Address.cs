/*
 * Holds a party's contact and postal data as settable strings plus an account id. It can test
 * whether every text field is blank and can format street, zip and city into one line.
 */
using System.Linq;
using System.Text;

namespace FO.Gen
{
    public class Address
    {
        public static readonly Address Empty = new Address();

        public int AccountId { get;set;}
        public string Name { get;set;}
        public string City { get;set;}
        public string Street { get;set;}
        public string Zip { get;set;}
        public string Phone { get;set;}
        public string Mobil { get;set;}
        public string Email { get;set;}
        public string ICO { get;set;}
        public string DIC { get;set;}

        /// <summary>
        /// AccountId is not checked, so an address with only an id set still counts as empty;
        /// strings of only whitespace count as blank.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return string.IsNullOrWhiteSpace(Name) 
                    && string.IsNullOrWhiteSpace(City) 
                    && string.IsNullOrWhiteSpace(Street) 
                    && string.IsNullOrWhiteSpace(Zip) 
                    && string.IsNullOrWhiteSpace(Phone)
                    && string.IsNullOrWhiteSpace(Mobil)
                    && string.IsNullOrWhiteSpace(Email)
                    && string.IsNullOrWhiteSpace(ICO)
                    && string.IsNullOrWhiteSpace(DIC);
            }
        }

        /// <summary>
        /// Example: Street "Main 1", Zip "12345" and City "Town" give "Main 1, 12345 Town", and
        /// with Zip empty the result is "Main 1, Town". The comma is added only when a zip or city
        /// follows.
        /// </summary>
        public string ToPostAddressLine()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Street);
            if (!string.IsNullOrEmpty(Zip)
                || !string.IsNullOrEmpty(City))
            {
                sb.Append(", ");
            }
            sb.Append(Zip);
            if (!string.IsNullOrEmpty(Zip))
            {
                sb.Append(" ");
            }
            sb.Append(City);
            return sb.ToString();
        }
    }
}
