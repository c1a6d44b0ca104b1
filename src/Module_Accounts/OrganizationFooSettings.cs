using System.Data;

namespace FO.Module_Accounts
    {
    /// <summary>
    /// Summary description for OrganizationFooSettings.
    /// </summary>
    public class OrganizationFooSettings
    {
        /// <summary>
        /// Portal display switches; the airplane flags below are set together from the same row in
        /// Init.
        /// </summary>
        public bool ShowCalendar { get; set; }
        public bool ShowMessages { get; set; }

        public bool OwnerAirplanes { get; set; }
        public bool OperatorAirplanes { get; set; }
        public bool ServiceAirplanes { get; set; }
        public bool CAMOAirplanes { get; set; }

        /// <summary>
        ///   Default constructor
        /// </summary>
        public OrganizationFooSettings()
        {  
        }

        /// <summary>
        ///   Initialize object with the data row
        /// </summary>
        public OrganizationFooSettings( DataRow row )
        {
            // The row must carry all six Foo* columns; Init reads them without checking, so a
            // missing column fails here rather than later.
            Init( row );
        }
        
        /// <summary>
        ///  Initialize object with the data row
        /// </summary>
        public void Init( DataRow row )
        {
            // Field<bool> throws on a DBNull value, so each Foo* column must be non-null in the
            // row; unset flags need a stored false.
            ShowCalendar = row.Field<bool>( "FooShowCalendar" );
            ShowMessages = row.Field<bool>( "FooShowMessages" );

            OwnerAirplanes = row.Field<bool>( "FooOwnerAirplanes" );
            OperatorAirplanes = row.Field<bool>( "FooOperatorAirplanes" );
            ServiceAirplanes = row.Field<bool>( "FooServiceAirplanes" );
            CAMOAirplanes = row.Field<bool>( "FooCAMOAirplanes" );
        }
        
    }
    }
