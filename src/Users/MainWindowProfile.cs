using System.Xml.Serialization;

namespace FO.Users
{
    /// <summary>
    /// Stored splitter and collapse state of the main window.
    /// </summary>
    public class MainWindowProfile
    {
        /// <summary>
        /// Marks a position that was never stored. Check for it before applying a position to a
        /// splitter.
        /// </summary>
        public const int UNKNOWN_POSITION = -1;



        public int SplitterNavVertPosition
        {
            get;
            set;
        }

        /// <summary>
        /// Vertical size of the "Calendar" panel (vertical in terms of application GUI).
        /// That panel is located at the bottom, below "Calendar".
        /// </summary>
        public int SplitterCalendarVertPosition
        {
            get;
            set;
        }

        /// <summary>
        /// Horizonal size of the "Calendar" panel (horizontal in terms of application GUI). 
        /// That panel is located at the bottom, below "Calendar".
        /// </summary>
        public int SplitterCalendarHorzPosition
        {
            get;
            set;
        }

        public bool NavigationColapsed
        {
            get;
            set;
        }

        public bool CalendarColapsed
        {
            get;
            set;
        }


        /// <summary>
        /// The collapse flags keep their default false, meaning both panels start expanded.
        /// </summary>
        public MainWindowProfile()
        {
            //not yet stored values are set to absurd constant value
            SplitterNavVertPosition = SplitterCalendarVertPosition = SplitterCalendarHorzPosition = UNKNOWN_POSITION;
        }



    }
}
