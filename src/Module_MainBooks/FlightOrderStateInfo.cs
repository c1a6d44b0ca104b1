/*
 * Pairs each FlightOrderState value with a resource name in fixed static instances. It exposes the
 * selectable ones as List and maps any state to its instance, falling back to Unknown.
 */
using System.Collections.Generic;
using System.Linq;

namespace FO.Module_MainBooks
{
    public class FlightOrderStateInfo
    {
        public static readonly FlightOrderStateInfo Unknown = new FlightOrderStateInfo()
        { State = FlightOrderState.Unknown, Name = Resources.flightOrderState_Unknown };

        public static readonly FlightOrderStateInfo Voucher = new FlightOrderStateInfo()
        { State = FlightOrderState.Voucher, Name = Resources.flightOrderState_Voucher};

        public static readonly FlightOrderStateInfo Offer = new FlightOrderStateInfo()
        { State = FlightOrderState.Offer, Name = Resources.flightOrderState_Offer };

        public static readonly FlightOrderStateInfo FooInsert = new FlightOrderStateInfo()
        { State = FlightOrderState.FooInsert, Name = Resources.flightOrderState_InsertedOnFoo};

        public static readonly FlightOrderStateInfo Recived = new FlightOrderStateInfo()
        { State = FlightOrderState.Recieved, Name = Resources.flightOrderState_Recieved};

        public static readonly FlightOrderStateInfo Reserved = new FlightOrderStateInfo()
        { State = FlightOrderState.Reserved, Name = Resources.flightOrderState_Reserved};

        public static readonly FlightOrderStateInfo Executed = new FlightOrderStateInfo()
        { State = FlightOrderState.Executed, Name = Resources.flightOrderState_Executed};

        public static readonly FlightOrderStateInfo Canceled = new FlightOrderStateInfo()
        { State = FlightOrderState.Canceled, Name = Resources.flightOrderState_Canceled };

        /// <summary>
        /// Unknown is left out, so List never offers it and FindStateInfo reaches it only through
        /// the fallback. List yields states in this array's order, with Offer before Voucher,
        /// unlike the declaration order above. The array is declared after the instances because
        /// static fields initialize in text order.
        /// </summary>
        private static readonly FlightOrderStateInfo[] _array = new FlightOrderStateInfo[]{Offer, Voucher, 
            FooInsert, Recived, Reserved, Executed, Canceled};

        public FlightOrderState State { get; private set; }
        public string Name { get; private set; }

        /// <summary>
        /// StateId is State cast to int, so it follows the numbers assigned in the enum.
        /// </summary>
        public int StateId
        {
            get { return (int)State; }
        }

        /// <summary>
        /// Доступные для выбора состояния заявки.
        /// </summary>
        public static IEnumerable<FlightOrderStateInfo> List
        {
            get 
            {
                return _array;
            }
        }

        /// <summary>
        /// Получить информацию о указанном состоянии.
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public static FlightOrderStateInfo FindStateInfo(FlightOrderState state)
        {
            // A state with no entry in the array, FlightOrderState.Unknown included, yields the
            // Unknown instance, so the result is never null.
            var info = _array.Where(i => i.State == state).FirstOrDefault();
            if (info == null) info = Unknown;
            return info;
        }
    }
}
