using System;
using System.Collections.Generic;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.Parameters;

namespace FO.Print
{
    /// <summary>
    /// struktura pro uložení stavu sestavy (lze získat pomocí třídy FOReportHelper).
    /// 
    /// Stav sestavy je uložen do stejnojmenné třídy FOReportState se zadaným parametrem contentType.
    /// Pokud je sestava opravena, případně nový datový zdroj, jsou v sestavě změněny ovlivněné property: 
    /// DataSource, FilterString, nějaký parametr, apod. Tímto je sestava znepoužitelná, spolu s chybějícím 
    /// datovým zdrojem.
    /// 
    /// Pomocí metody FOReportHelper.RestoreState tkto stav obnovit
    /// </summary>
    public class FOReportState
    {
        /// <summary>
        /// These collections are created once in the constructor and exposed only through getters,
        /// so they are never null.
        /// </summary>
        List<Band> _bands;
        List<Parameter> _parameters;
        Dictionary<String, Object> _objects;

        public FOReportStateContentType ContentType { get; set; }

        public IList<Band> Bands
        {
            get { return _bands; }
        }
        public IList<Parameter> Parameters
        {
            get { return _parameters; }
        }
        /// <summary>
        /// DataSource and DataMember are filled only when ContentType includes DataSource;
        /// otherwise they stay null.
        /// </summary>
        public object DataSource { get; set; }
        public String DataMember { get; set; }
        /// <summary>
        /// Objects is a free key/value store that neither GetState nor RestoreState reads or
        /// writes.
        /// </summary>
        public Dictionary<String, Object> Objects
        {
            get { return _objects; }
        }

        public FOReportState()
        {
            _bands = new List<Band>();
            _parameters = new List<Parameter>();
            _objects = new Dictionary<string, object>();
        }
    }
}
