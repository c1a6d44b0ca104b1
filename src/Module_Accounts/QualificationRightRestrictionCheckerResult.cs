/*
 * Holds the outcome of a qualification check, and saves and loads it as XML in the same way as the
 * check parameters. The base class renders a short or detailed HTML text, coloured by IsValid with
 * one of two format strings. The landings-count subclass keeps a separate pass flag, missing
 * amount and end date for landings and for flight time, and the detailed text lists what is
 * missing. The compound subclass computes IsValid and ValidTo from its children, folding each
 * child's Operator from left to right.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using FO.Utility;

namespace FO.Module_Accounts
{
    /// <summary>
    /// Result of account qualification checking
    /// </summary>
    [XmlInclude(typeof(QualificationRRCheckerResultLandingsCount))]
    [XmlInclude(typeof(QualificationRRCheckerResultCompound))]
    public class QualificationRRCheckerResult
    {
        #region Props

        /// <summary>
        /// Gets or sets value if account pass qualification 
        /// </summary>
        public virtual bool IsValid
        {
            // Virtual because the compound result computes this from its children.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets value until when is qualification valid
        /// </summary>
        public virtual DateTime ValidTo
        {
            // DateTime.MinValue means no end date; the short HTML shows such a result as not valid
            // even when IsValid is true.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets logical operator for check
        /// </summary>
        [XmlIgnore]
        public QualificationRRLogicOperator Operator
        {
            // Rebuilt from OperatorKey on every read; setting null is ignored.
            get { return QualificationRRLogicOperator.GetOperator(OperatorKey); }
            set
            {
                if (value != null)
                    OperatorKey = value.SQLOperator;
            }
        }

        /// <summary>
        /// Gets or sets operator key used for serialization
        /// </summary>
        public string OperatorKey
        {
            get;
            set;
        }

        #endregion

        public QualificationRRCheckerResult()
        {
            // The default Or also applies to results loaded from XML that have no OperatorKey
            // element.
            Operator = QualificationRRLogicOperator.Or;
        }

        #region Parship Methods

        /// <summary>
        /// Loads param from xml
        /// </summary>
        public static QualificationRRCheckerResult LoadFromXml(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return null;

            // Same steps as the param loader: write the text, rewind, read with DTDs prohibited
            // and whitespace kept, and let xsi:type pick the subclass.
            using (MemoryStream strm = new MemoryStream())
            {
                StreamWriter w = new StreamWriter(strm);
                w.Write(xml);
                w.Flush();
                strm.Position = 0;

                XmlTextReader xmlReader = new XmlTextReader(strm);
                xmlReader.Normalization = false;
                xmlReader.DtdProcessing = DtdProcessing.Prohibit;
                XmlSerializer ser = new XmlSerializer(typeof(QualificationRRCheckerResult));
                object obj = ser.Deserialize(xmlReader);
                return obj as QualificationRRCheckerResult;
            }
        }

        /// <summary>
        /// Gets param XML
        /// </summary>
        public string GetXml()
        {
            using (MemoryStream strm = new MemoryStream())
            {
                // The base-type serializer writes xsi:type for subclasses so LoadFromXml can
                // rebuild them; the stream is rewound before reading it back.
                XmlSerializer ser = new XmlSerializer(typeof(QualificationRRCheckerResult));
                ser.Serialize(strm, this);
                strm.Flush();
                StreamReader r = new StreamReader(strm);
                strm.Position = 0;
                return r.ReadToEnd();
            }
        }

        #endregion

        #region Empty

        /// <summary>
        /// A new instance each time. Its IsValid is true and its ValidTo is MinValue, so it renders
        /// as "not valid".
        /// </summary>
        public static QualificationRRCheckerResult Empty { get { return new QualificationRRCheckerResult {IsValid = true}; } }
 
        #endregion

        #region Colors

        public const string colorValid = "DarkGreen";
        public const string colorInvalid = "Red";
        public const string colorFormatFont = "<font color=\"{0}\">{1}</font>";
        public const string colorFormatColor = "<color=\"{0}\">{1}</color>";

        #endregion

        #region ToHtmlString

        public virtual string ToHtmlString(bool withColors = true, string colorFormat = colorFormatColor)
        {
            string txt = string.Empty;
            // The "valid to" text is used only when the result is valid and has a real date;
            // anything else uses the not-valid text.
            if (IsValid && ValidTo > DateTime.MinValue)
            {
                txt = string.Format(Resources.QualificationIsValidTo_toHtml, ValidTo.ToShortDateString());
            }
            else
            {
                txt = Resources.QualificationIsNotValid_toHtml;
            }

            if (withColors)
                txt = GetHtmlWithColors(txt, colorFormat);

            return txt;
        }

        /// <summary>
        /// Add color to inner HTML with specified color format
        /// </summary>
        protected string GetHtmlWithColors(string innerHtml, string colorFormat)
        {
            // A null or empty format falls back to the color-tag format. In either format {0} gets
            // the color name and {1} the inner HTML.
            if (string.IsNullOrEmpty(colorFormat))
                colorFormat = colorFormatColor;

            return string.Format(
                colorFormat,
                IsValid ? colorValid : colorInvalid,
                innerHtml);
        }

        /// <summary>
        /// Gets Detailed html string
        /// </summary>
        public virtual string ToHtmlDetailed(bool withColors = true, string colorFormat = colorFormatColor)
        {
            // The base result has nothing more to show, so the detailed text is the same as the
            // short one.
            return ToHtmlString(withColors, colorFormat);
        }

        #endregion

    }

    /// <summary>
    /// Result of account qualification checking for landings count
    /// </summary>
    public class QualificationRRCheckerResultLandingsCount : QualificationRRCheckerResult
    {
        #region Public

        /// <summary>
        /// Gets or sets date when qualification in mind of landings is valid
        /// </summary>
        public DateTime ValidToLandings
        {
            // Set by the checker to the last qualifying flight date plus DaysCount when the
            // landings criterion passes; otherwise it stays at DateTime.MinValue.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets date when qualification in mind of flight time is valid
        /// </summary>
        public DateTime ValidToFlightTime
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets number of landings missing to get qualified
        /// </summary>
        public int MissingLandingsCount
        {
            // Minimum minus counted landings when the criterion fails, zero when it passes or is
            // not used.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets number of minutes flight time missing to get qualified
        /// </summary>
        public int MissingFlightTime
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets value if it's valid in mind of landings conditions
        /// </summary>
        public bool IsLandingCountValid
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets value if it's valid in mind of flight time conditions
        /// </summary>
        public bool IsFlightTimeValid
        {
            get;
            set;
        }

        #endregion

        #region Construction

        public QualificationRRCheckerResultLandingsCount()
            : base()
        {
            // Both start as true, so a criterion the checker does not use counts as passed.
            IsLandingCountValid = true;
            IsFlightTimeValid = true;
        }
        #endregion

        #region ToHtmlString

        public override string ToHtmlString(bool withColors = true, string colorFormat = colorFormatColor)
        {
            return base.ToHtmlString(withColors, colorFormat);
        }

        /// <summary>
        /// Gets Detailed html string
        /// </summary>
        public override string ToHtmlDetailed(bool withColors = true, string colorFormat = colorFormatColor)
        {
            string txt = string.Empty;
            if (IsValid)
            {
                // A valid result can have no date, for example when neither criterion is used, so
                // it gets the plain "is valid" text.
                if (ValidTo > DateTime.MinValue)
                {
                    txt = string.Format(Resources.QualificationConditionValidTo_toHtml, ValidTo.ToShortDateString());
                }
                else
                {
                    txt = Resources.QualificationConditionIsValid_toHtml;
                }
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                bool b = false;
                // Only shortfalls above zero are listed, separated by a line break; an invalid
                // result with no shortfall gives empty text.
                if (MissingLandingsCount > 0)
                {
                    sb.AppendFormat(Resources.MissingLandingsCount_toHtml, MissingLandingsCount);
                    b = true;
                }
                if (MissingFlightTime > 0)
                {
                    if (b)
                    {
                        sb.AppendLine();
                    }
                    sb.AppendFormat(Resources.MissingFlightTime_toHtml, TotalTimeUtility.TotalMinutesToString(MissingFlightTime, false));
                    b = true;
                }
                txt = sb.ToString();
            }

            if (withColors)
                txt = GetHtmlWithColors(txt, colorFormat);

            return txt;
        }

        #endregion
    }

    public class QualificationRRCheckerResultCompound : QualificationRRCheckerResult
    {
        #region Public

        public List<QualificationRRCheckerResult> Results
        {
            get;
            set;
        }

        public override bool IsValid
        {
            // Computed from the children on every read; the setter writes the value into every
            // child instead of storing it.
            get { return GetIsValid(); }
            set { Results.ForEach(r => r.IsValid = value); }
        }

        public override DateTime ValidTo
        {
            // Computed from the children on every read.
            get { return GetValidTo(); }
            set { base.ValidTo = value; }
        }

        #endregion

        #region Construction

        public QualificationRRCheckerResultCompound()
            : base()
        {
            Results = new List<QualificationRRCheckerResult>();
        }

        #endregion

        #region ToString

        public override string ToHtmlString(bool withColors = true, string colorFormat = colorFormatColor)
        {
            return base.ToHtmlString(withColors, colorFormat);
        }

        public override string ToHtmlDetailed(bool withColors = true, string colorFormat = colorFormatColor)
        {
            // Children are joined by their operator names in bold, and nested compounds recurse;
            // the first child's operator is not shown.
            StringBuilder txt = new StringBuilder();
            for (int i = 0; i < Results.Count; i++)
            {
                QualificationRRCheckerResult result = Results[i];
                if (i > 0)
                {
                    txt.AppendFormat("<br><b>{0}</b><br>", result.Operator.Name);
                }
                txt.Append(result.ToHtmlDetailed(withColors, colorFormat));
            }
            return txt.ToString();
        } 

        #endregion

        #region Get methods

        public bool GetIsValid()
        {
            // A compound with no children counts as valid.
            if (Results.Count == 0) return true;

            // The fold starts from false, so the first child's operator matters: Or gives that
            // child's value and And gives false. There is no precedence: for [valid Or, invalid
            // And, valid Or] the steps are false or true = true, true and false = false, false or
            // true = true.
            bool isValid = false;
            foreach (QualificationRRCheckerResult result in Results)
            {
                isValid = result.Operator.Exec(isValid, result.IsValid);
            }
            return isValid;
        }

        public DateTime GetValidTo()
        {
            // Starts at MinValue; an Or child moves the date later, and an And child moves it
            // earlier, while MinDateTime skips MinValue as unset. Children's IsValid is not
            // consulted, so for dates d1 (Or) and then an earlier d2 (And) the result is d2.
            DateTime validTo = DateTime.MinValue;
            foreach (QualificationRRCheckerResult result in Results)
            {
                if (result.Operator == QualificationRRLogicOperator.Or)
                {
                    validTo = DateTimeExtensions.MaxDateTime(validTo, result.ValidTo);       
                }
                else
                {
                    validTo = DateTimeExtensions.MinDateTime(validTo, result.ValidTo);
                }
            }
            return validTo;
        } 

        #endregion
    }
}
