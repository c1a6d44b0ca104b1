namespace FO.Licence {
    using System;
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    public enum LicenceServiceStatus {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("0")]
        Unknown,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1")]
        OK,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("2")]
        Exception,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("3")]
        AppError,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("4")]
        AppErrorEmptyIco,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("5")]
        AppErrorEmptyYears,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("6")]
        AppErrorEmptyInnerData,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("50")]
        OrganizationNotFound = 50,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("60")]
        LicenceForYearNotFound = 60,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("70")]
        ExceededMaxKeysCount = 70,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("80")]
        KeyDisabled = 80,
    }
}
