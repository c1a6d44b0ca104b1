/*
 * Declares three empty classes with no fields, properties or methods.
 */
using System.Drawing.Drawing2D;
using System.Xml.Serialization;

namespace FO.Utility
{
	public class xImageCollectionx
	{
	}
	public class xImageArrayx
	{
	}
	public class xImageItemx
	{
	}
}
