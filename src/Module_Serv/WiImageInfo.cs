using System;
using System.Drawing;

namespace FO.Module_Serv
{
    /// <summary>
    /// WorkItem MFA image info
    /// </summary>
    public class WiImageInfo
    {
        /// <summary>
        /// image
        /// </summary>
        public Image Image { get; set; }
        /// <summary>
        /// note
        /// </summary>
        public String Note { get; set; }
    }
}
