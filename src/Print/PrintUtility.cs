/*
 * Extension methods for DevExpress report binding, text-format, value-getting and chart axis-label
 * events that rewrite a raw value before it is shown. Most treat the value as a whole number of
 * minutes or seconds. They either format it through TotalTimeUtility, split it into hours and
 * minutes, or blank out zero values. The TextFormatEventArgs overloads write to Text and leave
 * Value unchanged, while the BindingEventArgs ones replace Value itself. The GetRowValue pair
 * reads a named column from the DataRowView behind a calculated field.
 */
using System;
using DevExpress.XtraReports.UI;
using DevExpress.XtraCharts;
using FO.Utility;
using System.Data;
using FO.Gen;

namespace FO.Print {
    public static class PrintUtility {

        /// <summary>
        /// The value is in minutes, so 135 becomes 2; DBNull is left as is.
        /// </summary>
        public static void SetHours(this BindingEventArgs e) {
            if (e.Value != DBNull.Value) {
                e.Value = Convert.ToInt32(e.Value) / 60;
            }
        }

        /// <summary>
        /// 135 minutes becomes 15; unlike the TextFormatEventArgs overload, the result is not
        /// zero-padded.
        /// </summary>
        public static void SetMinutes(this BindingEventArgs e) {
            if (e.Value != DBNull.Value) {
                e.Value = Convert.ToInt32(e.Value) % 60;
            }
        }

        public static void SetTotalTime(this BindingEventArgs e, bool hideZeroValues = false) {
            if (e.Value != null && e.Value != DBNull.Value) {
                int i = 0;
                // A value that does not parse as an int, such as "90.5", becomes 0 here. It is
                // then blanked when hideZeroValues is set, and otherwise formatted as 0 minutes.
                int.TryParse(e.Value.ToString(), out i);

                if (i == 0) {
                    if (hideZeroValues) {
                        e.Value = string.Empty;
                        return;
                    }
                }

                e.Value = TotalTimeUtility.TotalMinutesToString(i);
            }
        }

        public static void SetTotalTimeSeconds(this BindingEventArgs e, bool hideZeroValues = false) {
            if (e.Value != null && e.Value != DBNull.Value) {
                int i = 0;
                int.TryParse(e.Value.ToString(), out i);

                if (i == 0) {
                    if (hideZeroValues) {
                        e.Value = string.Empty;
                        return;
                    }
                }

                // Unlike SetTotalTime, the raw value rather than the parsed integer is passed on,
                // so the parse only decides the zero case.
                e.Value = TotalTimeUtility.TotalSecondsToString(e.Value);
            }

        }

        public static void SetTotalTime(this GetValueEventArgs e, string fieldName, bool hideZeroValues = false) {
            // A missing row, or a row that is not a DataRowView, yields 0, which is then handled
            // like any zero.
            int i = e.GetRowValue<int>(fieldName);
         
            if (i == 0) {
                if (hideZeroValues) {
                    e.Value = string.Empty;
                    return;
                }
            }

            e.Value = TotalTimeUtility.TotalMinutesToString(i);
        }

        public static void SetPeriodName(this BindingEventArgs e) {
            string column = Data.DataUtility.ConvertValue<string>(e.Value);
            TimePeriod period = TimePeriod.PeriodByCode(column);
            // Values with no matching TimePeriod code are left unchanged.
            if (period != null) {
                e.Value = period.Name;
            }
        }

        public static void HideZeroInt32(this BindingEventArgs e) {
            int i = Data.DataUtility.ConvertValue<int>(e.Value);
            if (i == 0) {
                e.Value = string.Empty;
            }
        }

        public static void HideZeorDate(this BindingEventArgs e) {
            DateTime date = Data.DataUtility.ConvertValue<DateTime>(e.Value);
            // A value that converts to DateTime.MinValue is shown blank.
            if (date == DateTime.MinValue) {
                e.Value = string.Empty;
            }
        }

        public static void HideZeroDecimal(this BindingEventArgs e) {
            decimal i = Data.DataUtility.ConvertValue<decimal>(e.Value);
            if (i == 0.0m) {
                e.Value = string.Empty;
            }
        }

        #region  TextFormatEventArgs methods
        public static void SetHours(this TextFormatEventArgs e) {
            if (e.Value != DBNull.Value) {
                int res = Convert.ToInt32(e.Value) / 60;
                e.Text = res.ToString();
            }
        }

        public static void SetMinutes(this TextFormatEventArgs e) {
            if (e.Value != DBNull.Value) {
                int res = Convert.ToInt32(e.Value) % 60;
                // The 0# format pads to two digits: 5 minutes prints as 05, and 135 minutes as 15.
                e.Text = string.Format("{0:0#}", res);
            }
        }

        public static void SetTotalTime(this TextFormatEventArgs e, bool hideZeroValues = false) {
            if (e.Value != null && e.Value != DBNull.Value) {
                int i = 0;
                int.TryParse(e.Value.ToString(), out i);

                if (i == 0) {
                    if (hideZeroValues) {
                        e.Text = string.Empty;
                        return;
                    }
                }

                // The parsed integer only decides the zero case; the raw Value is what gets
                // formatted.
                e.Text = TotalTimeUtility.TotalMinutesToString(e.Value);
            }
        }

        public static void SetTotalTimeZS(this TextFormatEventArgs e, string zerroValue = null) {
            if (e.Value != null && e.Value != DBNull.Value) {

                int i = 0;
                int.TryParse(e.Value.ToString(), out i);

                // Zero is replaced only when a substitute string is given; with null, zero is
                // formatted like any other value.
                if (i == 0 && zerroValue != null) {
                    e.Text = zerroValue;
                    return;
                }

                e.Text = TotalTimeUtility.TotalMinutesToString(e.Value);
            }
        }

        public static void SetTotalTimeFromText(this TextFormatEventArgs e, bool hideZeroValues = false) {
            // Works on the already produced Text instead of Value, so it can follow another
            // formatter; empty text is left alone.
            if (!string.IsNullOrEmpty(e.Text)) {
                int i = 0;
                int.TryParse(e.Text, out i);

                if (i == 0) {
                    if (hideZeroValues) {
                        e.Text = string.Empty;
                        return;
                    }
                }

                e.Text = TotalTimeUtility.TotalMinutesToString(e.Text);

            }
        }

        public static void SetTotalTime(this CustomDrawAxisLabelEventArgs e, bool hideZeroValues = false) {
            // Same rules as the text-format overload, applied to a chart axis label's value and
            // text.
            if (e.Item.AxisValue != null && e.Item.AxisValue != DBNull.Value) {
                int i = 0;
                int.TryParse(e.Item.AxisValue.ToString(), out i);

                if (i == 0) {
                    if (hideZeroValues) {
                        e.Item.Text = string.Empty;
                        return;
                    }
                }

                e.Item.Text = TotalTimeUtility.TotalMinutesToString(e.Item.AxisValue);
            }

        }

        public static void SetTotalTimeSeconds(this TextFormatEventArgs e, bool hideZeroValues = false) {
            if (e.Value != null && e.Value != DBNull.Value) {
                int i = 0;
                int.TryParse(e.Value.ToString(), out i);

                if (i == 0) {
                    if (hideZeroValues) {
                        e.Text = string.Empty;
                        return;
                    }
                }

                e.Text = TotalTimeUtility.TotalSecondsToString(e.Value);
            }

        }

        public static void HideZeroInt32(this TextFormatEventArgs e, string zerroValue = null) {
            int i = Data.DataUtility.ConvertValue<int>(e.Value);
            if (i == 0) {
                // Zero shows the given substitute, or a blank when none is given.
                e.Text = zerroValue != null ? zerroValue : string.Empty;
            }
        }

        public static void HideZeorDate(this TextFormatEventArgs e) {
            DateTime date = Data.DataUtility.ConvertValue<DateTime>(e.Value);
            if (date == DateTime.MinValue) {
                e.Text = string.Empty;
            }
        }

        #endregion

        public static T GetRowValue<T>(this GetValueEventArgs e, string fieldName) {
            
            T ret = default(T);
            // Returns default(T) when the row is not a DataRowView or has no underlying DataRow.
            DataRowView data = e.Row as DataRowView; 
            if ( data == null) {
                return ret;
            }

            if (data.Row != null) {
                ret = Data.DataUtility.ConvertField<T>(data.Row, fieldName);
            }

            return ret;
        }

        public static object GetRowValue(this GetValueEventArgs e, string fieldName) {
            DataRowView data = e.Row as DataRowView;
            if (data == null) {
                return null;
            }
            // Returns the column value as stored, which may be DBNull.
            return data[fieldName];
        }
      
    }

    
}
