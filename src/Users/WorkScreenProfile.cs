/*
 * Plain data holder with two settable properties and no behaviour; they start as null and zero.
 */
namespace FO.Users
{
    public class WorkScreenProfile
    {
        /// <summary>
        /// Spousteci identifikator implementace pracovni obrazovky
        /// </summary>
        public string WAKey { get; set; }

        /// <summary>
        /// ID aktivniho pohledu (zalozky)
        /// </summary>
        public int ActiveViewId { get; set; }
    }
}
