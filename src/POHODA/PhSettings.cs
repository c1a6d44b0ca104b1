/*
 * Keeps SQL and MServer connection settings plus the current company, year and store codes, stored
 * as XML in a file in the configured data folder. Instance loads the file once and caches the
 * object. Load falls back to defaults when the file is missing, and Save rewrites the whole file
 * from the current values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using FO.Data;
using FO.Settings;

namespace FO.POHODA
{
    /// <summary>
    /// Vlastnosti podpory Pohoda Mservera
    /// </summary>
    public class PhSettings
    {
        public const string FILE_NAME = "PH.config";
        /// <summary>
        /// Set only by the first read of Instance; later Load calls return new objects and do not
        /// replace it.
        /// </summary>
        static PhSettings _instance;


        public string SqlServer { get; set; }
        /// <summary>Uzivatelske jmeno pro DB</summary>
        public string SqlUser { get; set; }
        /// <summary>Heslo k DB</summary>
        public string SqlPassword { get; set; }
        /// <summary>Prefix jmen DB pro P. ucetnictvi</summary>
        public string SqlDbPrefix { get; set; }

        /// <summary>Adresa i portem Pohoda servera</summary>
        public string MServerUrl { get; set; }
        /// <summary>Uzivatelske jmeno Pohoda serveru</summary>
        public string MServerUser { get; set; }
        /// <summary>Heslo Pohoda serveru</summary>
        public string MServerPassword { get; set; }

        /// <summary>Aktualne zpracovavana firma - prednastaveno z hodnoty CommonSettings.OrganizationID</summary>
        public string Ico { get; set; }

        /// <summary>Aktualne zpracovavana firma</summary>
        public string UnitCurrent { get; set; }

        /// <summary>Aktualni rok pro vazbu excella a ph</summary>
        public int YearCurrent { get; set; }
        
        /// <summary>Pouzit zalozenou tabulku vazby ph</summary>
        public bool MultiYears { get; set; }

        /// <summary>Kody skladů</summary>
        public List<string> Stores { get; set; }
        
        /// <summary>
        /// Later reads return the cached object even if the file changes on disk.
        /// </summary>
        public static PhSettings Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = Load();
                }
                return _instance;
            }
        }

        /// <summary>
        /// XmlSerializer also runs this constructor before filling in values from the file. These
        /// defaults therefore survive for any element the file lacks, and Ico is read again from
        /// CommonSettings each time.
        /// </summary>
        public PhSettings()
        {
            SqlServer = ".";
            SqlDbPrefix = "StwPh";
            Stores = new List<string>();
            Ico = CommonSettings.Instance.OrganizationID;
            YearCurrent = DateTime.Today.Year;
            MultiYears = true;
        }

        public void Save()
        {
            XmlSerializer ser = new XmlSerializer(GetType());
            string path = GetFilePath();
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            using (FileStream fs = new FileStream(path,FileMode.Create,FileAccess.Write))
            {
                ser.Serialize(fs, this);
            }
        }


        public static PhSettings Load()
        {
            XmlSerializer ser = new XmlSerializer(typeof(PhSettings));
            string path = GetFilePath();
            if (!File.Exists(path))
            {
                return new PhSettings();
            }

            // A file that is not valid XML for this type makes Deserialize throw, and the
            // exception reaches the caller.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                var obj = ser.Deserialize(fs);
                var settings = obj as PhSettings;

                // A null result is replaced by defaults so callers always get an object.
                if (settings == null)
                {
                    settings = new PhSettings();
                }
                return settings;
            }
        }

        static string GetFilePath()
        {
            string path = Path.Combine(DataConfiguration.Instance.DBFolder, FILE_NAME);
            return path;
        }
    }
}
