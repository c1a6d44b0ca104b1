/*
 * Stores the preview window's navigation splitter position and collapsed flag. The position starts
 * at UNKNOWN_POSITION (-1) until a stored value replaces it.
 */
using System.Xml.Serialization;

namespace FO.Users
{
    public class PreviewWindowProfile
    {

        public const int UNKNOWN_POSITION = -1;

        public int SplitterNavVertPosition
        {
            get;
            set;
        }

        public bool NavigationColapsed
        {
            get;
            set;
        }


        public PreviewWindowProfile()
        {
            SplitterNavVertPosition = UNKNOWN_POSITION;
        }
    }
}
