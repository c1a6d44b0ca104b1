/*
 * Defines one public string constant, Title, holding the namespace name.
 */
namespace FO.Core
{
    public class Description
    {
         public const string Title = "FO.Core";
 	}
}
