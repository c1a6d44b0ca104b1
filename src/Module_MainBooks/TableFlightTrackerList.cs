/*
 * Defines the flight tracker table schema and two small value types. FlightTrackerIdentifier
 * carries a tracker's serial number and code and derives a per-day hash string from the serial,
 * and ExternalIdToDevice pairs a device id with an external id.
 */
using System;
using System.Data;
using System.Text;
using FO.Data;

namespace FO.Module_MainBooks
{
    public class TableFlightTrackerList : DataTable
    {
        public const string TABLE_NAME = "tblFlightTrackerList";

        public readonly EntityDataColumnAutoIncrement colFlightTrackerListID = new EntityDataColumnAutoIncrement("FlightTrackerListID");
        public readonly EntityDataColumn colSerialNumber = new EntityDataColumn("SerialNumber", typeof(string));
        public readonly EntityDataColumn colTrackerCode = new EntityDataColumn("TrackerCode", typeof(string));
        public readonly EntityDataColumn colNote = new EntityDataColumn("Note", typeof(string));

        public TableFlightTrackerList()
        {

            this.Columns.AddRange(new DataColumn[]{colFlightTrackerListID,colSerialNumber
                                                    ,colTrackerCode,colNote});

            this.TableName = TABLE_NAME;
        }
    }
    public class FlightTrackerIdentifier
    {
        public string SerialNumber { get; set; }

        public string TrackerCode { get; set; }

        /// <summary>
        /// Upper-cases the serial, appends the sum of today's local year, month and day, then
        /// MD5-hashes the UTF-8 bytes. SerialNumber must not be null. Because the parts are added,
        /// month 3 day 5 and month 5 day 3 of one year give the same suffix, and the result changes
        /// when the local date does.
        /// </summary>
        public string GetFO2()
        {
            var strDevice = string.Format("{0}{1}", SerialNumber.ToUpper(), DateTime.Today.Year + DateTime.Today.Month + DateTime.Today.Day);
            System.Security.Cryptography.MD5CryptoServiceProvider x = new System.Security.Cryptography.MD5CryptoServiceProvider();
            System.Text.Encoding enc = System.Text.Encoding.UTF8;
            byte[] bytes = enc.GetBytes(strDevice);
            byte[] hash = x.ComputeHash(bytes);
            return this.ToString(hash);
        }


        /// <summary>
        /// Writes each byte as two lowercase hex digits, so a 16-byte MD5 hash becomes 32
        /// characters. This is a private overload that takes an array and is separate from
        /// object.ToString().
        /// </summary>
        private string ToString(byte[] data)
        {
            var result = new StringBuilder(data.Length * 3);
            foreach (var b in data)
            {
                result.AppendFormat("{0:x2}", b);
            }
            return result.ToString();
        }
    }

    public class ExternalIdToDevice
    {
        public string DeviceId { get; set; }

        public int ExternalId { get; set; }
    }
}
