namespace FO.Data.Filtering
{
    /// <summary>Which kinds of events the calendar shows (kept in the user profile).</summary>
    public class CalendarFilter
    {
        public static readonly CalendarFilter Default = new CalendarFilter();

        public CalendarFilter()
        {
            GenericEvents = Reservation = Internals = Orders = Offers = Aggregates = Defects = true;
        }

        public bool GenericEvents { get; set; }

        public bool Reservation { get; set; }

        public bool Internals { get; set; }

        public bool Orders { get; set; }

        public bool Offers { get; set; }

        public bool Aggregates { get; set; }

        public bool Defects { get; set; }
    }

    /// <summary>Which kinds of events the service calendar shows (kept in the user profile).</summary>
    public class ServCalendarFilter
    {
        public ServCalendarFilter()
        {
            Events = ServOrders = Aggregates = true;
        }

        public bool Events { get; set; }

        public bool ServOrders { get; set; }

        public bool Aggregates { get; set; }
    }
}
