/*
 * Base for objects that produce themselves as an XML node, each with a format version. The version
 * is "2.0" unless a subclass overrides it.
 */
using System;
using System.Xml.Linq;

namespace FO.POHODA.XML
{
    public abstract class DataObject
    {
        private const string VERSION="2.0";

        public abstract XNode GetXml();

        public virtual string Version
        {
            get
            {
                return VERSION;
            }
        }
    }
}
