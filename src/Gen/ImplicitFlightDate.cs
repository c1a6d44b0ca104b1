using System;

namespace FO.Gen
{
    /// <summary>
    /// Contains current date to be used as "today" in rest of the application.
    /// </summary>
    public static class ImplicitFlightDate
    {

        /// <summary>
        /// Raised on every FixDate and ResetFixedDate, even when the effective date does not
        /// change.
        /// </summary>
        public static event ImplictFlightDateChanged Changed;

        public static DateTime Date
        {
            get
            {
                if (_fixedDate.HasValue)
                {
                    //returning fixed value
                    return _fixedDate.Value;
                }
                
                // Re-read on every call, so an unfixed date rolls over at midnight without raising
                // Changed.
                return DateTime.Today;
            }
        }

        public static bool IsFixed
        {
            get
            {
                return _fixedDate.HasValue;
            }
        }

        public static void FixDate(DateTime dt)
        {
            // Stored as given, time part included; Date returns it as-is.
            _fixedDate = dt;
            OnChanged();
        }

        public static void ResetFixedDate()
        {
            _fixedDate = null;
            OnChanged();
        }

        private static void OnChanged()
        {
            if (Changed != null)
            {
                //notifying the outside world about the change
                Changed();
            }
        }

        /// <summary>
        /// Forced date, overwising the real value of Today. 
        /// Use this for setting the value for date change or for the purpose of testing.
        /// </summary>
        private static DateTime? _fixedDate = null;

    }
}
