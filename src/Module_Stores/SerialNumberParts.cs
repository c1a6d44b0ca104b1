namespace FO.Module_Stores
{
    /// <summary>
    /// The numbers that name one stock serial-number row, as StockSupplySerialNumberListTable
    /// selects them.
    /// </summary>
    public class SerialNumberParts<TRegistrationNumber, TSerialNumber, TPartNumber>
    {
        public SerialNumberParts(TRegistrationNumber registrationNumber, TSerialNumber serialNumber, TPartNumber partNumber)
        {
            RegistrationNumber = registrationNumber;
            SerialNumber = serialNumber;
            PartNumber = partNumber;
        }

        public TRegistrationNumber RegistrationNumber { get; private set; }
        public TSerialNumber SerialNumber { get; private set; }
        public TPartNumber PartNumber { get; private set; }
    }
}
