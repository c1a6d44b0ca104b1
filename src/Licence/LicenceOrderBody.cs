/*
 * Builds the text of a licence order by filling <Tag> placeholders in the orderBody resource
 * template. The constructor stores the order type and module names, then renders Text once through
 * GetBodyText. Later changes to OrderType or Modules do not reach Text unless GetBodyText is
 * called again. Rendering first fills the order-type tag from OrderType. It then fills each tag in
 * _tags with a value read from CommonSettings.Instance, and finally fills the Modules tag with a
 * tab-indented bulleted list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using FO.Settings;

namespace FO.Licence
{
    public class LicenceOrderBody
    {
        /// <summary>
        /// Pairs a template tag with a function that reads its value from the settings object. The
        /// function runs at each render, so the settings current at that moment are used.
        /// </summary>
        class TagAssignment
        {
            public string TagName { get; set; }
            public Func<CommonSettings,String> GetValue { get; set; }
        }

        /// <summary>
        /// Written in the template as &lt;LicenceOrderType&gt;. It is filled apart from _tags
        /// because its value comes from OrderType rather than from settings.
        /// </summary>
        public const string tagOrderType = "LicenceOrderType";

        public const string tagOrganizationName = "OrganizationName";
        public const string tagAddressStreet = "AddressStreet";
        public const string tagAddressCity = "AddressCity";
        public const string tagAddressZip = "AddressZip";
        public const string tagOrganizationID = "OrganizationID";
        public const string tagOrganizationVATID = "OrganizationVATID";
        public const string tagOrganizationPhone = "OrganizationPhone";
        public const string tagOrganizationMobil = "OrganizationMobil";
        public const string tagOrganizationFax = "OrganizationFax";
        public const string tagOrganizationEmail = "OrganizationEmail";
        public const string tagOrganizationWeb = "OrganizationWeb";
        public const string tagOrganizationContactName = "OrganizationContactName";
        public const string tagOrganizationContactEmail = "OrganizationContactEmail";
        public const string tagOrganizationContactPhone = "OrganizationContactPhone";

        public const string tagOrderDate = "OrderDate";

        /// <summary>
        /// Filled with the rendered module list rather than through _tags.
        /// </summary>
        public const string tagModules = "Modules";



        /// <summary>
        /// Tags are replaced in array order. OrderDate is the one entry that ignores the settings
        /// and uses today's date in the current culture's short date format.
        /// </summary>
        TagAssignment[] _tags = new TagAssignment[]
        {
            new TagAssignment(){TagName=tagOrganizationName,GetValue=new Func<CommonSettings,string>(s=>s.OrganizationName)},
            new TagAssignment(){TagName=tagAddressStreet,GetValue=new Func<CommonSettings,string>(s=>s.AddressStreet)},
            new TagAssignment(){TagName=tagAddressCity,GetValue=new Func<CommonSettings,string>(s=>s.AddressCity)},
            new TagAssignment(){TagName=tagAddressZip,GetValue=new Func<CommonSettings,string>(s=>s.AddressZIP)},
            new TagAssignment(){TagName=tagOrganizationID,GetValue=new Func<CommonSettings,string>(s=>s.OrganizationID)},
            new TagAssignment(){TagName=tagOrganizationVATID,GetValue=new Func<CommonSettings,string>(s=>s.OrganizationVATID)},
            new TagAssignment(){TagName=tagOrganizationPhone,GetValue=new Func<CommonSettings,string>(s=>s.OrganizationPhone)},
            new TagAssignment(){TagName=tagOrganizationMobil,GetValue=new Func<CommonSettings,string>(s=>s.OrganizationMobil)},
            new TagAssignment(){TagName=tagOrganizationFax,GetValue=new Func<CommonSettings,string>(s=>s.OrganizationFax)},
            new TagAssignment(){TagName=tagOrganizationEmail,GetValue=new Func<CommonSettings,string>(s=>s.OrganizationEmail)},
            new TagAssignment(){TagName=tagOrganizationWeb,GetValue=new Func<CommonSettings,string>(s=>s.OrganizationWeb)},
            new TagAssignment(){TagName=tagOrganizationContactName,GetValue=new Func<CommonSettings,string>(s=>s.OrganizationContactName)},
            new TagAssignment(){TagName=tagOrganizationContactEmail,GetValue=new Func<CommonSettings,string>(s=>s.OrganizationContactEmail)},
            new TagAssignment(){TagName=tagOrganizationContactPhone,GetValue=new Func<CommonSettings,string>(s=>s.OrganizationContactPhone)},
            new TagAssignment(){TagName=tagOrderDate,GetValue=new Func<CommonSettings,string>(s=>DateTime.Today.ToShortDateString())}, 
        };

        /// <summary>
        /// A null or empty modules array leaves Modules as an empty list, which renders the Modules
        /// tag as an empty string.
        /// </summary>
        public LicenceOrderBody(LicenceOrderType orderType = LicenceOrderType.Full, params string[] modules)
        {
            this.OrderType = orderType;
            this.Modules = new List<string>();
            if (modules != null && modules.Length > 0)
            {
                this.Modules.AddRange(modules);
            }
            this.Text = GetBodyText();
        }

        public LicenceOrderType OrderType { get; set; }

        /// <summary>
        /// Snapshot taken in the constructor; it does not follow later changes to OrderType or
        /// Modules.
        /// </summary>
        public string Text { get; private set; }

        
        public List<string> Modules { get; private set; }

        public string GetBodyText()
        {
            // Each ReplaceTag returns a new string. Tags that are not in the template cost
            // nothing, and template tags with no entry here stay in the text literally.
            string bodyText = Resources.orderBody;
            string orderTypeText = GetLicenceOrderTypeDescription(OrderType);
            bodyText = ReplaceTag(bodyText, tagOrderType, orderTypeText);
            foreach (TagAssignment ta in _tags)
            {
                bodyText = ReplaceTag(bodyText,ta.TagName , ta.GetValue(CommonSettings.Instance));
            }
            
            // modules
            StringBuilder sbMod = new StringBuilder();
            foreach (string m in this.Modules)
            {
                // Example: modules "A" and "B" give a tab, bullet and "A", then a line break, then
                // the same for "B". The output ends with a trailing line break.
                sbMod.AppendFormat("\t• {0}",m);
                sbMod.AppendLine();
            }
            bodyText = ReplaceTag(bodyText, tagModules, sbMod.ToString());
            return bodyText;
        }

        public override string ToString()
        {
            return this.Text;
        }

        /// <summary>
        /// Any value other than Upgrade, including Full, maps to the full-order text.
        /// </summary>
        public static string GetLicenceOrderTypeDescription(LicenceOrderType orderType)
        {
            if (orderType==LicenceOrderType.Upgrade)
            {
                return Resources.orderTypeUpgrade;
            }
            return Resources.orderTypeFull;
        }

        /// <summary>
        /// Replaces every occurrence of &lt;tag&gt;, case-sensitively. A null val removes the tag
        /// from the text, so an empty setting leaves nothing in its place.
        /// </summary>
        private string ReplaceTag(string origString, string tag, string val)
        {
            string tagText = string.Format("<{0}>", tag);            
            return origString.Replace(tagText, val);
        }

    }

    
}
