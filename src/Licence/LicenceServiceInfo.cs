using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Ionic.Zip;
using System.IO;
using FO.Utility;

namespace FO.Licence
{
	#region Status služby na serveru
	/// <summary>
	/// Status služby na serveru
	/// </summary>
	public class LicenceServiceStatusInfo
	{
		/// <summary>
		/// Vrátí popis stavu serveru
		/// </summary>
		/// <param name="status"></param>
		/// <returns></returns>
		public static LicenceServiceStatusInfo GetStatusInfo(LicenceServiceStatus status)
		{
			// Returns the first entry whose Status matches; a status code missing from the table
			// falls back to Unknown rather than returning null.
			var info = _infos.Where(i => i.Status == status).FirstOrDefault();
			if (info == null)
				info = Unknown;

			return info;
		}

		#region Přehled dostupných status kódů
		/// <summary>
		/// Declared before _infos on purpose: static field initializers run in text order, so
		/// moving these below the array would fill it with nulls.
		/// </summary>
		public static LicenceServiceStatusInfo Unknown = new LicenceServiceStatusInfo(LicenceServiceStatus.Unknown) { Description = Resources.errStatusUnknown };
		public static LicenceServiceStatusInfo OK = new LicenceServiceStatusInfo(LicenceServiceStatus.OK) { Description = Resources.errStatusOK };
		public static LicenceServiceStatusInfo Exception = new LicenceServiceStatusInfo(LicenceServiceStatus.Exception) { Description = Resources.errStatusException };
		public static LicenceServiceStatusInfo AppError = new LicenceServiceStatusInfo(LicenceServiceStatus.AppError) { Description = Resources.errStatusAppError };
		public static LicenceServiceStatusInfo AppErrorEmptyIco = new LicenceServiceStatusInfo(LicenceServiceStatus.AppErrorEmptyIco) { Description = Resources.errStatusAppError_emptyIco };
		public static LicenceServiceStatusInfo AppErrorEmptyYears = new LicenceServiceStatusInfo(LicenceServiceStatus.AppErrorEmptyYears) { Description = Resources.errStatusAppError_emptyAppYears };
		public static LicenceServiceStatusInfo AppErrorEmptyInnerData = new LicenceServiceStatusInfo(LicenceServiceStatus.AppErrorEmptyInnerData) { Description = Resources.errStatusAppError_emptyInnerData };
		public static LicenceServiceStatusInfo OrganizationNotFound = new LicenceServiceStatusInfo(LicenceServiceStatus.OrganizationNotFound) { Description = Resources.errStatusOrganizationNotFound };
		public static LicenceServiceStatusInfo LicenceForYearNotFound = new LicenceServiceStatusInfo(LicenceServiceStatus.LicenceForYearNotFound) { Description = Resources.errStatusLicenceForYearNotFound };
		public static LicenceServiceStatusInfo ExceededMaxKeysCount = new LicenceServiceStatusInfo(LicenceServiceStatus.ExceededMaxKeysCount) { Description = Resources.errStatusExceededMaxKeysCount };
		public static LicenceServiceStatusInfo KeyDisabled = new LicenceServiceStatusInfo(LicenceServiceStatus.KeyDisabled) { Description = Resources.errStatusKeyDisabled };

		/// <summary>
		/// Unknown is not listed, so a lookup for Unknown goes through the null fallback and still
		/// returns the Unknown entry.
		/// </summary>
		static LicenceServiceStatusInfo[] _infos = new LicenceServiceStatusInfo[]
		{
			OK,
			Exception,
			AppError,
			AppErrorEmptyIco,
			AppErrorEmptyYears,
			AppErrorEmptyInnerData,
			OrganizationNotFound,
			LicenceForYearNotFound,
			ExceededMaxKeysCount,
			KeyDisabled
		};
		#endregion

		#region Konstruktory
		/// <summary>
		/// A parameterless constructor is needed by XmlSerializer; a status not set by the caller
		/// stays Unknown.
		/// </summary>
		public LicenceServiceStatusInfo()
		{ 
			this.Status = LicenceServiceStatus.Unknown;
		}

		public LicenceServiceStatusInfo(LicenceServiceStatus status)
		{
			this.Status = status;
		}
		#endregion

		#region Vlastnosti
		/// <summary>
		/// Status
		/// </summary>
		public LicenceServiceStatus Status { get; set; }

		/// <summary>
		/// Popis statusu
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Připojení výjimky v případě že nastala nejaká chyba. Ve správném provozu by neměl být naplněn
		/// </summary>
		public string ExceptionString { get; set; }
		#endregion
	}
	#endregion


	#region Vnitřní data požadavku
	/// <summary>
	/// Vnitřní data, která program naplní o svých informacích. Pouze link na Key jsou data náhodná a určí se při registraci
	/// Tato data tvoří informace o registračním klíči. Tato data jsou vždy součástí odpovědi, a program je využívá k evidenci o
	/// počtu spracovaných unikátních klíčů v určitém období
	/// </summary>
	public class LicenceServiceInnerData
	{
		/// <summary>
		/// Verze aplikace
		/// </summary>
		public string AppVersion { get; set; }

		/// <summary>
		/// Jedinečná hodnota daná hash hardware serveru PC
		/// </summary>
		public string HwId { get; set; }

		/// <summary>
		/// Na které roky serveru se jedná
		/// </summary>
		public int[] RequiredYears { get; set; }

		/// <summary>
		/// Jméno Počítače
		/// </summary>
		public string ComputerName { get; set; }

		/// <summary>
		/// Jméno uživatele OS
		/// </summary>
		public string OSUserName { get; set; }

		/// <summary>
		/// Verze operačního systému
		/// </summary>
		public string OSVersion { get; set; }

		/// <summary>
		/// Registrační klíč
		/// </summary>
		[XmlIgnore]
		public string Key { get; set; }

		/// <summary>
		/// Wrapper na klíč jde o tato data převést do CDATA sekce
		/// </summary>
		public XmlCDataSection KeyData
		{
			get
			{
				// A throwaway XmlDocument serves only as a factory for the CDATA node, so the key
				// is written inside CDATA and its characters need no escaping.
				XmlDocument dummy = new XmlDocument();
				return dummy.CreateCDataSection(Key);
			}
			// Assigning null here throws, since value.Data is read without a check.
			set { Key = value.Data; }
		}

		/// <summary>
		/// Serializace objektu do XML
		/// </summary>
		/// <returns></returns>
		public string ToXml()
		{
			XmlSerializer ser = new XmlSerializer(this.GetType());
			using (MemoryStream ms = new MemoryStream())
			{
				// Serialize writes with the default UTF-8 encoding, and the result carries an XML
				// declaration.
				ser.Serialize(ms, this);
				ms.Flush();
				StreamReader stream = new StreamReader(ms);
				// The position is reset before reading; without the seek, ReadToEnd would start at
				// the end of the stream and return an empty string.
				ms.Seek(0, SeekOrigin.Begin);
				return stream.ReadToEnd();
			}
		}

		/// <summary>
		/// Deserealizace objektu xml
		/// </summary>
		/// <param name="xml"></param>
		/// <returns></returns>
		public static LicenceServiceInnerData FromXml(string xml)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				// The writer is flushed but not disposed, because disposing it would also close
				// the MemoryStream still needed by the reader below.
				StreamWriter stream = new StreamWriter(ms);
				stream.Write(xml);
				stream.Flush();

				ms.Seek(0, SeekOrigin.Begin);
				XmlSerializer ser = new XmlSerializer(typeof(LicenceServiceInnerData));
				// DTDs are prohibited and no resolver is set, so the decoded text cannot pull in
				// external entities or expand entity definitions.
				var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
				using (XmlReader reader = XmlReader.Create(ms, settings))
				{
					var obj = ser.Deserialize(reader);

					// Yields null if the root element deserializes to some other type; malformed
					// XML throws instead.
					return obj as LicenceServiceInnerData;
				}
			}
		}

		/// <summary>
		/// Round trip: FromCryptedString undoes this by Base64-decrypting and then parsing the XML,
		/// so both sides must use the same AesCrypter settings.
		/// </summary>
		public string ToCryptedString()
		{
			var xml = ToXml();
			var cryptStr = AesCrypter.EncryptToBase64String(xml);
			return cryptStr;
		}

		public static LicenceServiceInnerData FromCryptedString(string cryptStr)
		{
			var xml = AesCrypter.DecryptBase64String(cryptStr);
			var res = FromXml(xml);
			return res;
		}
	}
	#endregion
}
