/*
 * Gives each takeoff method a one-letter string code, for example Tow is "A" and Winch is "N".
 */
namespace FO.Module_MainBooks
{
    public static class TakeoffMethods
    {
        public const string Tow = "A";
        public const string Winch = "N";
        public const string TMG = "M";
        public const string CarLaunch = "C";
        public const string BungeeLaunch = "B";
        public const string SelfLaunch = "S";
    }
}
