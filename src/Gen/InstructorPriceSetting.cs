namespace FO.Gen
{
    /// <summary>
    /// Settings for how instructor time is priced.
    /// </summary>
    public class InstructorPriceSetting
    {
        /// <summary>
        /// Způsob cenotvorby
        /// </summary>
        public InstructorPriceType PriceType { get; set; }
    }
}
