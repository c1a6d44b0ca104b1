// Stand-in for DevExpress.Utils (DevExpress common utilities), which no package registry here serves:
// the value types the report designer code of FO sets (DefaultBoolean, PointFloat).
namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }

    public struct PointFloat
    {
        public PointFloat(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }
        public float Y { get; set; }
    }
}
