/*
 * Defines a fixed palette of calendar event colors, each kept as an HTML color string and exposed
 * as a System.Drawing color plus a lightened variant. FindColor turns a stored string back into
 * one of the shared palette instances.
 */
using System.Drawing;
using System.Linq;

namespace FO.Module_Calendar
{
    public class GenericEventColor
    {
        public static readonly GenericEventColor ColorEmpty = new GenericEventColor { Color = Color.White };
        public static readonly GenericEventColor Color1 = new GenericEventColor { Color = Color.SlateGray };
        public static readonly GenericEventColor Color2 = new GenericEventColor { Color = Color.RosyBrown };
        public static readonly GenericEventColor Color3 = new GenericEventColor { Color = Color.CadetBlue };
        public static readonly GenericEventColor Color4 = new GenericEventColor { Color = Color.OliveDrab };
        public static readonly GenericEventColor Color5 = new GenericEventColor { Color = Color.Tan };

        /// <summary>
        /// ColorEmpty is left out of List, so FindColor can never match it and only returns it as
        /// the fallback.
        /// </summary>
        public static readonly GenericEventColor[] List = { Color1, Color2, Color3, Color4, Color5 };

        public static GenericEventColor FindColor(string color)
        {
            // The match is an exact, case-sensitive comparison with the string
            // ColorTranslator.ToHtml produced, so a null, unknown or differently spelled value
            // yields ColorEmpty.
            GenericEventColor ev = List.Where(i => i.HtmlColor == color).FirstOrDefault();
            if (ev == null)
                ev = ColorEmpty;
            return ev;
        }
        public string HtmlColor { get; set; }
        public string HtmlColorLight { get { return ColorTranslator.ToHtml(ColorLight); } }


        public Color Color
        {
            get
            {
                return ColorTranslator.FromHtml(HtmlColor);
            }

            set
            {
                HtmlColor = ColorTranslator.ToHtml(value);
            }
        }
        public Color ColorLight
        {
            get
            {
                // The color is lightened twice, first with LightLight and then with Light.
                return System.Windows.Forms.ControlPaint.Light(System.Windows.Forms.ControlPaint.LightLight(Color));
            }
        }
    }
}
