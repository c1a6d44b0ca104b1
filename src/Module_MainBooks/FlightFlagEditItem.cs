/*
 * Pairs a flight flag with a bool and renders it as a SQL assignment and its matching parameter.
 * For example, Cloud with true gives "IsCloud=@IsCloud", bound to a Bool parameter @IsCloud.
 */
#region

using FO.Data;

#endregion

namespace FO.Module_MainBooks
{
    public class FlightFlagEditItem
    {
        public FlightFlagEditItem(FlightFlag flag)
        {
            Flag = flag;
        }

        public FlightFlag Flag { get; set; }
        public bool Value { get; set; }

        public string CommandParamName
        {
            get { return string.Format("@{0}", Flag.Key); }
        }

        public CommandParam GetCommandParam()
        {
            return CommandParam.Bool(CommandParamName, Value);
        }

        public string ToSql()
        {
            return string.Format("{0}={1}", Flag.Key, CommandParamName);
        }
    }
}
