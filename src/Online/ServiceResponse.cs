/*
 * Base response for online service calls, carrying a status, an error list and a training flight
 * record map; subclasses add their own payloads. Responses round-trip as XML through
 * XmlSerializer. The XmlInclude attributes let a serializer built for the base type also handle
 * the listed subclasses.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using FO.Data;

namespace FO.Online {
    #region ServiceResponse
    
    [System.Xml.Serialization.XmlInclude(typeof(SyncMapResponse))]
    [System.Xml.Serialization.XmlInclude(typeof(DatasetResponse))]
    [System.Xml.Serialization.XmlInclude(typeof(ListResponse<int>))]
    [System.Xml.Serialization.XmlInclude(typeof(SecurityResponse))]
    [System.Xml.Serialization.XmlInclude(typeof(CamoInterchangeResponse))]
    public class ServiceResponse {
        /// <summary>
        /// Starts as OK with empty lists, so callers can add errors or map entries without null
        /// checks.
        /// </summary>
        public ServiceResponse() {
            Errors = new List<string>();
            StatusInfo = ServiceStatusInfo.OK;
	        TrainingFlightRecordsMap = new List<SyncMap>();
        }
        public ServiceStatusInfo StatusInfo { get; set; }
        public List<string> Errors { get; set; }
        public List<SyncMap> TrainingFlightRecordsMap { get; set; }

        /// <summary>
        /// The serializer is built for the runtime type, so subclass properties are written too.
        /// The stream is rewound to its start before the reader reads it back as a string.
        /// </summary>
        public string ToXml() {
            var serializer = new System.Xml.Serialization.XmlSerializer(GetType());
            using (var ms = new MemoryStream()) {
                serializer.Serialize(ms, this);
                ms.Flush();
                var sr = new StreamReader(ms);
                ms.Seek(0, SeekOrigin.Begin);
                return sr.ReadToEnd();
            }
        }

        /// <summary>
        /// The XML is written through a StreamWriter and rewound before deserializing as T. The
        /// "as" cast yields null if the result is not a T.
        /// </summary>
        public static T FromXml<T>(string xml) where T : class {
            using (var ms = new MemoryStream()) {
                var sw = new StreamWriter(ms);
                sw.Write(xml);
                sw.Flush();
                ms.Seek(0, SeekOrigin.Begin);
                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
                object obj = serializer.Deserialize(ms);
                return obj as T;
            }
        }

        /// <summary>
        /// The bytes are decoded with the caller's encoding, which must match how they were
        /// produced, and the resulting text is parsed by FromXml.
        /// </summary>
        public static T FromBytes<T>(byte[] data, Encoding encoding) where T : class {
            string xml = encoding.GetString(data);
            return FromXml<T>(xml);
        }

        /// <summary>
        /// Each call appends the message and overwrites StatusInfo, so the status of the latest
        /// error wins. The default status is AppError.
        /// </summary>
        public void AddError(string error, ServiceStatus status = ServiceStatus.AppError) {
            Errors.Add(error);
            StatusInfo = ServiceStatusInfo.GetStatusInfo(status);
        }        
    }

    public class SecurityResponse : ServiceResponse {
        public string SecurityToken { get; set; }
    }

    public class SyncMapResponse: ServiceResponse {
        public List<SyncMap> SyncMapList { get; set; }
    }
    
    public class ListResponse<T> : ServiceResponse {
        public List<T> List { get; set; }
    }
    
    public class DatasetResponse : ServiceResponse {
        public string DatasetXml { get; set; }
    }

    public class DownloadCalendarResponse : DatasetResponse {
        public List<int> Deleted { get; set; }
    }

    public class CamoInterchangeResponse : ServiceResponse {
        public string InterchangeXml { get; set; }
        public string InterchangeError { get; set; }
    }

	#endregion
}
