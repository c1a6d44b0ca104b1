/*
 * Describes what a qualification check tests and turns that description into XML, SQL and HTML.
 * Each operator is stored as a string key taken from its SQLOperator; the matching object property
 * carries XmlIgnore and is rebuilt from the key with GetOperator on each read, so only the keys
 * reach the XML. The XmlInclude attributes let the base-type serializer write and read both
 * subclasses, so LoadFromXml can return a flight-flags or compound param. The flight-flags param
 * builds a SQL filter fragment with its command parameters for one account, plus a readable
 * sentence. The compound param holds child params, each joined to the ones before it by its own
 * Operator.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using FO.Data;
using FO.Module_Lists;
using FO.Module_MainBooks;
using FO.Utility;

namespace FO.Module_Accounts
{
    /// <summary>
    /// Base class for qualification right checker parameter
    /// </summary>
    [XmlInclude(typeof(QualificationRRCheckerParamFlightFlags))]
    [XmlInclude(typeof(QualificationRRCheckerParamCompound))]
    public class QualificationRRCheckerParam : ICloneable
    {
        #region Public

        /// <summary>
        /// Checker that param should be used for
        /// </summary>
        public string CheckerKey
        {
            // The checker factory looks this key up to choose the checker class; a key not in its
            // map yields the empty checker, whose result is valid and has no date.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets logical operator for check
        /// </summary>
        [XmlIgnore]
        public QualificationRRLogicOperator Operator
        {
            // Rebuilt from OperatorKey on every read, so OperatorKey is the real state and the
            // value saved to XML.
            get { return QualificationRRLogicOperator.GetOperator(OperatorKey); }
            set
            {
                // Assigning null is ignored and keeps the previous key.
                if (value != null)
                    OperatorKey = value.SQLOperator;
            }
        }

        /// <summary>
        /// Gets or sets operator key used for serialization of param
        /// </summary>
        public string OperatorKey
        {
            get;
            set;
        }

        public QualificationRRCheckerParam()
        {
            // XmlSerializer calls this constructor before it sets properties, so XML without an
            // OperatorKey element still loads with Or.
            Operator = QualificationRRLogicOperator.Or;
        }

        #endregion

        #region Parship Methods

        /// <summary>
        /// Loads param from xml
        /// </summary>
        public static QualificationRRCheckerParam LoadFromXml(string xml)
        {
            // Null or empty input returns null instead of throwing.
            if (string.IsNullOrEmpty(xml))
                return null;

            using (MemoryStream strm = new MemoryStream())
            {
                StreamWriter w = new StreamWriter(strm);
                w.Write(xml);
                w.Flush();
                // Writing leaves the stream at its end, so it is rewound before the reader starts.
                strm.Position = 0;

                XmlTextReader xmlReader = new XmlTextReader(strm);
                // Normalization off keeps attribute whitespace as written; DtdProcessing.Prohibit
                // makes any document that contains a DTD fail to load.
                xmlReader.Normalization = false;
                xmlReader.DtdProcessing = DtdProcessing.Prohibit;
                // A serializer for the base type, together with the XmlInclude attributes, reads
                // the xsi:type attribute and creates the matching subclass.
                XmlSerializer ser = new XmlSerializer(typeof(QualificationRRCheckerParam));
                object obj = ser.Deserialize(xmlReader);
                return obj as QualificationRRCheckerParam;
            }
        }

        /// <summary>
        /// Gets param XML
        /// </summary>
        public string GetXml()
        {
            using (MemoryStream strm = new MemoryStream())
            {
                // Serializing through the base type writes an xsi:type attribute for subclasses,
                // which LoadFromXml needs to rebuild the same class.
                XmlSerializer ser = new XmlSerializer(typeof(QualificationRRCheckerParam));
                ser.Serialize(strm, this);
                strm.Flush();
                StreamReader r = new StreamReader(strm);
                // Serialization leaves the position at the end, so it is reset before ReadToEnd.
                strm.Position = 0;
                return r.ReadToEnd();
            }
        }

        #endregion

        #region Html

        [XmlIgnore]
        public string HtmlTitle
        {
            // The base ToHtmlString returns an empty string, so a plain param gives
            // "<html></html>".
            get { return string.Format("<html>{0}</html>", ToHtmlString()); }
        }

        public virtual string ToHtmlString()
        {
            string result = string.Empty;
            return result;
        } 

        #endregion

        #region Clone

        /// <summary>
        /// Copies only the key and operator; each subclass overrides this to copy its own settings.
        /// </summary>
        public virtual object Clone()
        {
            return new QualificationRRCheckerParam
            {
                CheckerKey = this.CheckerKey,
                Operator = this.Operator
            };
        }

        #endregion
    }

    /// <summary>
    /// Qualification parameter for compound condition
    /// </summary>
    public class QualificationRRCheckerParamCompound : QualificationRRCheckerParam
    {
        #region Props

        /// <summary>
        /// Order matters: each child's Operator joins it to the children before it, both in the
        /// HTML text and in the compound result.
        /// </summary>
        public List<QualificationRRCheckerParam> Params
        {
            get;
            set;
        }

        #endregion

        #region Construction

        public QualificationRRCheckerParamCompound()
        {
            // Setting the key here makes GetChecker pick the compound checker, and the list starts
            // empty so children can be added right away.
            CheckerKey = QualificationRRCheckerCompound.CHECKER_KEY;
            Params = new List<QualificationRRCheckerParam>();
        }

        #endregion

        #region ToHtmlString

        public override string ToHtmlString()
        {
            StringBuilder txt = new StringBuilder();
            // Operator names are written only between children, so the first child's operator
            // never appears in the text.
            for (int i = 0; i < Params.Count; i++)
            {
                QualificationRRCheckerParam param = Params[i];
                if (i > 0)
                {
                    txt.AppendFormat("<br><b>{0}</b><br>", param.Operator.Name);
                }
                txt.Append(param.ToHtmlString());
            }
            return txt.ToString();
        } 

        #endregion

        #region Clone

        public override object Clone()
        {
            var clone = new QualificationRRCheckerParamCompound
            {
                CheckerKey = this.CheckerKey,
                Operator = this.Operator
            };
            // Each child is copied through its own virtual Clone, so subclasses are kept and the
            // copy shares no child objects with the original.
            Params.ForEach(p => clone.Params.Add((QualificationRRCheckerParam)p.Clone()));
            return clone;
        }

        #endregion
    }

    /// <summary>
    /// Account qualification parameter for airplane flight flags
    /// </summary>
    public class QualificationRRCheckerParamFlightFlags : QualificationRRCheckerParam
    {
        #region Public

        /// <summary>
        /// Gets or sets number of days before date limit
        /// </summary>
        public int DaysCount
        {
            // The checker subtracts this many days from the date limit to get the search start,
            // and adds it to the date of the last qualifying flight to get the end of validity.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets minimal number of landings
        /// </summary>
        public int MinLandingsCount
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets minimal number of minutes of flight time
        /// </summary>
        public int MinFlightTime
        {
            // Compared with the summed flight time from both books; when the total falls short,
            // the gap is stored as MissingFlightTime.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets use landings count in qualification
        /// </summary>
        public bool UseLandingsCount
        {
            // Defaults to true in the constructor, while UseFlightTime defaults to false.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets use flight time in qualification
        /// </summary>
        public bool UseFlightTime
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets operator used to check condition between landings count and flight time
        /// </summary>
        [XmlIgnore]
        public QualificationRRLogicOperator LandingToFlightTimeOperator
        {
            // When both criteria are used, the checker combines their results with this operator;
            // And also makes validity end at the earlier of the two dates.
            get { return QualificationRRLogicOperator.GetOperator(LandingToFlightTimeOperatorKey); }
            set { LandingToFlightTimeOperatorKey = value.SQLOperator; }
        }

        public string LandingToFlightTimeOperatorKey
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets flight flag key
        /// </summary>
        public string FlightFlagKey
        {
            get;
            set;
        }

        /// <summary>
        /// True when at least one flight, takeoff or airplane filter is set; GetSqlFilter adds its
        /// second condition group only in that case. The Use flags and minimum values do not count.
        /// </summary>
        public bool IsFilter
        {
            get
            {
                return AirplaneKindId != 0 || AirplaneClassId != 0 || AirplaneTypeId != 0 || !string.IsNullOrEmpty(FlightFlagKey) || !string.IsNullOrEmpty(TakeoffMethod);
            }
        }

        /// <summary>
        /// Method of  takeoff 
        /// </summary>
        public string TakeoffMethod
        {
            get;
            set;
        }

        /// <summary>
        /// Airplane kind id
        /// </summary>
        public int AirplaneKindId
        {
            get;
            set;
        }

        /// <summary>
        /// Airplane class id
        /// </summary>
        public int AirplaneClassId
        {
            get;
            set;
        }

        /// <summary>
        /// Airplane type Id
        /// </summary>
        public int AirplaneTypeId
        {
            get;
            set;
        }
        #endregion

        #region Operators

        /// <summary>
        /// Gets or sets operator used between flight flag and Takeoff method condition
        /// </summary>
        [XmlIgnore]
        public QualificationRRLogicOperator TakeoffMethodOperator
        {
            // Written only when a flight flag condition comes before the takeoff condition.
            get { return QualificationRRLogicOperator.GetOperator(TakeoffMethodOperatorKey); }
            set { TakeoffMethodOperatorKey = value.SQLOperator; }
        }

        /// <summary>
        /// Gets or sets operator key used for serialization
        /// </summary>
        public string TakeoffMethodOperatorKey
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets operator used between TakeoffMethod and AirplaneKind condition
        /// </summary>
        [XmlIgnore]
        public QualificationRRLogicOperator AirplaneKindOperator
        {
            // In the SQL and the HTML this joins the whole airplane group to the flag or takeoff
            // conditions before it, and is skipped when neither of those is set.
            get { return QualificationRRLogicOperator.GetOperator(AirplaneKindOperatorKey); }
            set { AirplaneKindOperatorKey = value.SQLOperator; }
        }

        /// <summary>
        /// Gets or sets operator key used for serialization
        /// </summary>
        public string AirplaneKindOperatorKey
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets operator used between AirplaneKind and AirplaneClass condition
        /// </summary>
        [XmlIgnore]
        public QualificationRRLogicOperator AirplaneClassOperator
        {
            // Written before the class condition only when a kind condition was already written.
            get { return QualificationRRLogicOperator.GetOperator(AirplaneClassOperatorKey); }
            set { AirplaneClassOperatorKey = value.SQLOperator; }
        }

        /// <summary>
        /// Gets or sets operator key used for serialization
        /// </summary>
        public string AirplaneClassOperatorKey
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets operator used between AirplaneClass and AirplaneType condition
        /// </summary>
        [XmlIgnore]
        public QualificationRRLogicOperator AirplaneTypeOperator
        {
            // Written before the type condition only when a kind or class condition was already
            // written.
            get { return QualificationRRLogicOperator.GetOperator(AirplaneTypeOperatorKey); }
            set { AirplaneTypeOperatorKey = value.SQLOperator; }
        }

        /// <summary>
        /// Gets or sets operator key used for serialization
        /// </summary>
        public string AirplaneTypeOperatorKey
        {
            get;
            set;
        }

        #endregion

        #region Construction

        public QualificationRRCheckerParamFlightFlags()
        {
           // Setting every operator here also fills each key, so a param created in code always
           // has keys to serialize; DaysCount and both minimums start at zero.
           CheckerKey = QualificationRRCheckerFlightFlags.CHECKER_KEY;
           UseLandingsCount = true;
           LandingToFlightTimeOperator = QualificationRRLogicOperator.Or;
           TakeoffMethodOperator = QualificationRRLogicOperator.Or;
           AirplaneKindOperator = QualificationRRLogicOperator.Or;
           AirplaneClassOperator = QualificationRRLogicOperator.Or;
           AirplaneTypeOperator = QualificationRRLogicOperator.Or;
        } 

        #endregion

        #region Html

        public override string ToHtmlString()
        {
            StringBuilder txt = new StringBuilder();
            bool isPrevFilter = false;

            // The sentence always follows the same order: time prefix, landings, operator, flight
            // time, a space, then flag, takeoff and airplane filters, and a final period. With
            // only landings used and no filters, it is the prefix, the landings text, a trailing
            // space and a period.
            txt.AppendFormat(Resources.QualificationFlagChecker_toHtml_timePrefix, DaysCount);
            if (UseLandingsCount)
            {
                txt.Append(" ");
                txt.AppendFormat(Resources.QualificationFlagChecker_toHtml_landings, MinLandingsCount);
            }

            if (UseLandingsCount && UseFlightTime)
            {
                txt.Append(" ");
                txt.Append(LandingToFlightTimeOperator.Name);
            }

            if (UseFlightTime)
            {
                txt.Append(" ");
                txt.AppendFormat(Resources.QualificationFlagChecker_toHtml_flightTime, TotalTimeUtility.TotalMinutesToString(MinFlightTime, false));
            }

            txt.Append(" ");

            if (!string.IsNullOrEmpty(FlightFlagKey))
            {
                // The object returned by FindFlag is passed to the format as it is, so its string
                // form is what appears.
                txt.AppendFormat(Resources.QualificationFlagChecker_toHtml_flightFlag, Module_MainBooks.FlightFlag.FindFlag(FlightFlagKey));
                isPrevFilter = true;
            }

            if (!string.IsNullOrEmpty(TakeoffMethod))
            {
                if (isPrevFilter)
                {
                    // The operator name is added only when an earlier filter was written, so the
                    // first filter has no operator in front of it.
                    txt.AppendFormat(" {0} ", TakeoffMethodOperator.Name);
                }
                txt.AppendFormat(Resources.QualificationFlagChecker_toHtml_takeoffMethod, Module_MainBooks.TakeoffMethodInfo.FindTakeoffMethod(TakeoffMethod).Name);
                isPrevFilter = true;
            }

            AddAirplaneHtml(isPrevFilter, ref txt);

            txt.Append(".");
           
            return txt.ToString();
        }

        private void AddAirplaneHtml(bool isPrevFilter, ref StringBuilder sb)
        {
            // The whole airplane part, including its label, is skipped when none of the three ids
            // is set.
            bool setAirplane = AirplaneKindId != 0 || AirplaneClassId != 0 || AirplaneTypeId != 0;
            if (!setAirplane)
                return;

            bool isAirplaneFilter = false;
            if (isPrevFilter)
            {
                // The kind operator goes in front of the label and joins the airplane part to the
                // earlier filters.
                sb.AppendFormat(" {0} ", AirplaneKindOperator.Name);
            }
            sb.AppendFormat("{0} ", Resources.QualificationFlagChecker_toHtml_airplane);
            if (AirplaneKindId != 0)
            {
                sb.AppendFormat(Resources.QualificationFlagChecker_toHtml_airplaneKind, GlobalLists.AirplaneKindList.TableList.GetKindName(AirplaneKindId));
                isAirplaneFilter = true;
            }
            if (AirplaneClassId != 0)
            {
                if (isAirplaneFilter)
                {
                    sb.AppendFormat(" {0} ", AirplaneClassOperator.Name);
                }
                sb.AppendFormat(Resources.QualificationFlagChecker_toHtml_airplaneClass, AirplaneClass.GetClass(AirplaneClassId).Name);
                isAirplaneFilter = true;
            }
            if (AirplaneTypeId != 0)
            {
                if (isAirplaneFilter)
                {
                    sb.AppendFormat(" {0} ", AirplaneTypeOperator.Name);
                }
                sb.AppendFormat(Resources.QualificationFlagChecker_toHtml_airplaneType, GlobalLists.AirplaneTypeList.TableList.GetTypeName(AirplaneTypeId));
            }
        } 

        #endregion

        #region GetSqlFilter

        /// <summary>
        /// Gets sql filter defined by input params
        /// </summary>
        public string GetSqlFilter(out List<CommandParam> prms, int accountId)
        {
            // Output always starts with the pilot condition, which begins with "AND (", so the
            // result is meant to be appended after an existing WHERE condition. Only the column
            // name, the operator words and pilot mode ids enter the text directly; every compared
            // value goes through prms.
            prms = new List<CommandParam>();
            StringBuilder txt = new StringBuilder();
            bool isPrevFilter = false;

            AddPilotsFilter(accountId, ref txt, ref prms);

            // Without flight, takeoff or airplane filters the result is only the pilot condition,
            // for example "AND (Pilot1AccountID=@AID)".
            if(!IsFilter) 
                return txt.ToString();

            txt.Append(" AND (");

            // With flag X, AirplaneTypeId 5 and Or operators, the part added from here on is " AND
            // (X=@FLAG_TRUE OR (tblAirplane.AirplaneTypeID=@AIRPLANE_TYPE_ID))".
            if (!string.IsNullOrEmpty(FlightFlagKey))
            {
                // A column name cannot be passed as a parameter, so the flag key is reduced to
                // identifier characters before it is placed in the text, and only the true value
                // goes through @FLAG_TRUE.
                txt.AppendFormat("{0}=@FLAG_TRUE", ToSqlIdentifier(FlightFlagKey));
                prms.Add(CommandParam.Bool("@FLAG_TRUE", true));
                isPrevFilter = true;
            }

            if (!string.IsNullOrEmpty(TakeoffMethod))
            {
                if (isPrevFilter)
                {
                    txt.AppendFormat(" {0} ", TakeoffMethodOperator.SQLOperator);
                }
                txt.Append("TakeoffMethod=@TAKEOFF_METHOD");
                prms.Add(CommandParam.String("@TAKEOFF_METHOD", TakeoffMethod));
                isPrevFilter = true;
            }

            AddAirplaneSqlFilter(isPrevFilter, ref txt, ref prms);

            txt.Append(")");
            
            return txt.ToString();
        }

        /// <summary>
        /// Keeps only characters allowed in a column name
        /// </summary>
        private static string ToSqlIdentifier(string name)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char ch in name)
            {
                // Keeps letters, digits, underscores and dots and drops everything else, so
                // "Flag-A 1" becomes "FlagA1".
                if (char.IsLetterOrDigit(ch) || ch == '_' || ch == '.')
                    sb.Append(ch);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Add pilot filter to sql
        /// </summary>
        private void AddPilotsFilter(int accountId, ref StringBuilder sb, ref List<CommandParam> prms)
        {
            // The second pilot counts only when the flag is marked for the second pilot and the
            // flight's pilot mode is one of the three listed; both branches share the single @AID
            // parameter added below.
            FlightFlag flag = FlightFlag.FindFlagSafe(this.FlightFlagKey);
            sb.Append("AND (Pilot1AccountID=@AID");
            if (flag != null && flag.IsFor2Pilot)
            {
                sb.AppendFormat(" OR (Pilot2AccountID=@AID AND PilotMode IN ({0}, {1}, {2}))",
                    PilotModes.WithInstructor.PilotModeId,
                    PilotModes.WithExaminator.PilotModeId,
                    PilotModes.WithExaminatorDual.PilotModeId); 
            }
            sb.Append(")");
            prms.Add(CommandParam.Int("@AID", accountId));
        }

        private void AddAirplaneSqlFilter(bool isPrevFilter, ref StringBuilder sb, ref List<CommandParam> prms)
        {
            // Adds nothing when none of the three ids is set.
            bool setAirplane = AirplaneKindId != 0 || AirplaneClassId != 0 || AirplaneTypeId != 0;
            if (!setAirplane)
                return;

            bool isFilter = false;
            // The group gets its own parentheses only when it follows another filter, so the
            // joining operator applies to the whole group; when it stands alone, the outer
            // parentheses from GetSqlFilter are enough.
            if (isPrevFilter)
            {
                sb.AppendFormat(" {0} (", AirplaneKindOperator.SQLOperator);
            }

            // isFilter records whether any id condition has been written yet, so the next one gets
            // its operator; kind passes a null operator because it can only come first.
            isFilter |= AddIdFilter(sb, AirplaneKindId, null, isFilter, "AirplaneKindID", "@AIRPLANE_KIND_ID", prms); 
            isFilter |= AddIdFilter(sb, AirplaneClassId, AirplaneClassOperator, isFilter, "ClassID", "@AIRPLANE_CLASS_ID", prms); 
            isFilter |= AddIdFilter(sb, AirplaneTypeId, AirplaneTypeOperator, isFilter, "tblAirplane.AirplaneTypeID", "@AIRPLANE_TYPE_ID", prms);

            if (isPrevFilter)
            {
                sb.Append(")");
            }
        }

        private bool AddIdFilter(StringBuilder sb, int id, QualificationRRLogicOperator op, bool isPrevFilter, string dbFieldName, string paramName, List<CommandParam> prms)
        {
            // Zero means the id is not set, so nothing is written and false tells the caller no
            // condition was added.
            if (id == 0) return false;

            if (isPrevFilter && op != null)
            {
                sb.AppendFormat(" {0} ", op.SQLOperator);
            }

            sb.AppendFormat("{0}={1}", dbFieldName, paramName);
            prms.Add(CommandParam.Int(paramName, id));

            return true;
        }
        #endregion Transform

        #region Clone

        public override object Clone()
        {
            // Every setting is copied; operators go through their setters, which copy the keys.
            var clone = new QualificationRRCheckerParamFlightFlags
            {
                CheckerKey = this.CheckerKey,
                Operator = this.Operator,
                DaysCount = this.DaysCount,
                MinLandingsCount = this.MinLandingsCount,
                MinFlightTime = this.MinFlightTime,
                UseLandingsCount = this.UseLandingsCount,
                UseFlightTime = this.UseFlightTime,
                LandingToFlightTimeOperator = this.LandingToFlightTimeOperator,
                FlightFlagKey = this.FlightFlagKey,
                TakeoffMethod = this.TakeoffMethod,
                AirplaneKindId = this.AirplaneKindId,
                AirplaneClassId = this.AirplaneClassId,
                AirplaneTypeId = this.AirplaneTypeId,
                TakeoffMethodOperator = this.TakeoffMethodOperator,
                AirplaneKindOperator = this.AirplaneKindOperator,
                AirplaneClassOperator = this.AirplaneClassOperator,
                AirplaneTypeOperator = this.AirplaneTypeOperator
            };

            return clone;
        } 

        #endregion
    }
}
