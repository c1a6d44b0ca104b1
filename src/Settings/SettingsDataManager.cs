/*
 * Stores one CommonSettings object as XML in tblSettings under the fixed RecordID 1 and reads it
 * back. Saving serializes the object with XmlSerializer and runs an update-or-insert for that
 * record. Loading selects the Settings column and returns null when the value is missing or blank.
 * Otherwise it deserializes with a reader that prohibits DTDs and has no resolver. Both operations
 * run inside RunInDataContext.
 */
using System;
using System.IO;
using System.Xml;
using FO.Data;

namespace FO.Settings
{
  public class SettingsDataManager : DataManagerSupport
  {
    public const int COMMON_SETTINGS_ID = 1;
    /// <summary>
    /// Store record with ID=1 into table
    /// </summary>
    /// <param name="settings"></param>
    public void SaveCommonSettings(CommonSettings settings) {

      RunInDataContext(ctx=> {
        string xml = GetCommonSettingsXml(settings);
        DataCommandHelper.RunUpdateOrInsert(ctx
          , "tblSettings"
          , FieldParam.String("Settings", xml)
          , FieldParam.Int("RecordID", COMMON_SETTINGS_ID,true)
        );
      });
    }

    /// <summary>
    /// Load  record with ID=1 from table
    /// </summary>
    /// <returns>Null if not found</returns>
    public CommonSettings LoadCommonSettings() {
      string xml=string.Empty;
      RunInDataContext(ctx => {
        string sql = "SELECT Settings FROM tblSettings WHERE RecordID=@RID";
        xml = ctx.RunSqlGetScalar<string>(sql,CommandParam.Int("@RID",COMMON_SETTINGS_ID));
      });
      if (string.IsNullOrWhiteSpace(xml))
        return null;
      return DeserializeCommonSettings(xml);
    }

    private string GetCommonSettingsXml(CommonSettings settings) {
      var serializer = new  System.Xml.Serialization.XmlSerializer(settings.GetType());
      using (MemoryStream m = new MemoryStream()) {
        serializer.Serialize(m, settings);
        var rdr=new StreamReader(m);
        // The stream is rewound after serializing. Without this, ReadToEnd would start at the end
        // and return an empty string.
        m.Position = 0;
        string s= rdr.ReadToEnd();
        return s;
      }
    }

    private CommonSettings DeserializeCommonSettings(string xml) {
      using (MemoryStream m = new MemoryStream()) {
        StreamWriter mr = new StreamWriter(m);
        mr.Write(xml);
        // Flushing pushes the writer's buffered text into the stream before it is rewound and
        // read.
        mr.Flush();
        m.Position = 0;
        XmlTextReader rd=new XmlTextReader(m);
        rd.WhitespaceHandling = WhitespaceHandling.Significant;
        rd.DtdProcessing = DtdProcessing.Prohibit;
        rd.XmlResolver = null;
        var serializer = new System.Xml.Serialization.XmlSerializer(typeof(CommonSettings));
        object set=  serializer.Deserialize(rd);
        return set as CommonSettings;
      }
    }
  }
}
