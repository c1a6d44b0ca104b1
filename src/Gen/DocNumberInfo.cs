/*
 * Builds and parses document numbers laid out as the prefix, then the last YearLen digits of the
 * year, then the order number zero-padded to OrderLen digits. DocNumParam carries the year and the
 * order between GetDocNumber and ParseDocNumber.
 */
using System;

namespace FO.Gen
{
	/// <summary>
	/// Zájmové údaje pro číselnou řadu
	/// </summary>
	public class DocNumberLineDefinition
	{
		public const int DEFAULT_ORDER_LEN = 5;
		public const int DEFAULT_YEAR_LEN = 2;

		public DocNumberLineDefinition(string prefix)
		{
			this.Prefix = prefix;
			this.OrderLen = DEFAULT_ORDER_LEN;
			this.YearLen = DEFAULT_YEAR_LEN;
		}
		public string Prefix
		{
			get;
			set;
		}
		public int YearLen
		{
			get;
			set;
		}
		int _orderLen;
		public int OrderLen
		{
			get
			{
				return _orderLen;
			}
			set
			{
				_orderLen = value;
			}
		}

		/// <summary>
		/// Built from _orderLen on the first read of OrderMask and cached after that; for OrderLen
		/// 5 it is "00000".
		/// </summary>
		string _orderMask = string.Empty;
		string OrderMask
		{
			get
			{
				if (string.IsNullOrEmpty(_orderMask))
					GenerateOrderMask();
				return _orderMask;
			}
		}

		public string GetDocNumber(int year, int order)
		{
			string ret = string.Empty;
			string partWithoutOrder = this.GetPartWithoutOrder(year);
			// With Prefix "FA", YearLen 2, OrderLen 5, year 2023 and order 42, the format is
			// "FA23{0:00000}" and the result is "FA2300042".
			string format = string.Format("{0}{{0:{1}}}", partWithoutOrder, this.OrderMask);
			ret = string.Format(format, order);
			return ret;
		}
		public string GetDocNumber(DocNumParam prm)
		{
			return GetDocNumber(prm.Year, prm.Order);
		}

		/// <summary>
		/// Vrací část čísla dokladu bez číselné varianty
		/// </summary>
		public string GetPartWithoutOrder(int year)
		{
			string yearPartWhole = year.ToString();
			string yearPart = string.Empty;
			// The year part is kept only when YearLen is between 1 and the number of digits in the
			// year; otherwise the result is the prefix alone.
			if (this.YearLen > 0 && this.YearLen <= yearPartWhole.Length)
				yearPart = yearPartWhole.Substring(yearPartWhole.Length - this.YearLen);
			return string.Format("{0}{1}", Prefix, yearPart);
		}

		/// <summary>
		/// Vrací část čísla dokladu bez prefixu
		/// </summary>
		public string GetPartWithoutPrefix(string docNumber)
		{
			if (!docNumber.StartsWith(this.Prefix))
				return docNumber;
			if (docNumber.Length <= this.Prefix.Length)
				return string.Empty;
			return docNumber.Substring(this.Prefix.Length);
		}

		/// <summary>
		/// Vrací rozdělenou číselnou informaci na rok a variantu
		/// </summary>
		public DocNumParam ParseDocNumber(string docNum, bool parseYear = false)
		{
			DocNumParam param = new DocNumParam();
			param.Order = this.ParseOrderNum(docNum);
			if (parseYear)
			{
				int yearIndex = this.Prefix.Length;
				// Reads YearLen characters right after the prefix, so docNum must be at least that
				// long; an unparsable year leaves Year at 0, which becomes 2000 when YearLen is 2.
				string sYear = docNum.Substring(yearIndex, this.YearLen);
				int.TryParse(sYear, out param.Year);
				// Two-digit years 80 to 99 map to 1980–1999 and 00 to 79 map to 2000–2079: "85"
				// gives 1985 and "23" gives 2023.
				if (this.YearLen == 2)
				{
					if (param.Year >= 80)
						param.Year = param.Year + 1900;
					else
						param.Year = param.Year + 2000;
				}
			}
			return param;
		}

		public int ParseOrderNum(string docNum)
		{
			int iRet = 0;
			// Skips the prefix and year characters by length without checking that the prefix
			// matches; "FA2300042" leaves "00042", which parses to 42, and text that does not
			// parse gives 0.
			int numIndex = this.Prefix.Length + this.YearLen;
			string sNum = docNum.Substring(numIndex);
			int.TryParse(sNum, out iRet);
			return iRet;
		}

		void GenerateOrderMask()
		{
			_orderMask = MakeChain('0', _orderLen);
		}

		string MakeChain(char c, int count)
		{
			char[] ar = new char[count];
			for (int i = 0; i < count; i++)
			{
				ar[i] = c;
			}
			string ret = new string(ar);
			return ret;
		}
	}

	public class DocNumParam
	{
		public int Year;
		public int Order;
		public DocNumParam()
		{
		}
		public DocNumParam(int year, int order)
		{
			Year = year;
			Order = order;
		}

		public override string ToString()
		{
			// Year and order are joined with no separator or padding: 2023 and 42 give "202342".
			return string.Format("{0}{1}", Year, Order);
		}
	}
}
