/*
 * Keeps a master record's settlement rows (account shares of its TotalPrice) consistent in both
 * percent and amount. Add and edit methods return an error key string, or an empty string on
 * success; on an error they leave the rows untouched. Percent-based changes derive amounts from
 * TotalPrice. When the summed amounts miss the total by no more than the configured rounding
 * tolerance, the rows are redistributed so that they add up exactly. Rows flagged NoRecompute keep
 * their amounts, and only the other rows absorb any change in the total.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Settings;

namespace FO.Gen
{
	/// <summary>
	/// Automatic rounding of settlment amounts
	/// </summary>
	public class SettlementHelper
	{
		/// <summary>
		/// The master owns the settlement table and TotalPrice. Every method reads both from it
		/// afresh, so results follow the master's current state.
		/// </summary>
		private ISettlementMaster _master;

		#region Properties

		public decimal RestToSettlement
		{
			get
			{
				// Rounded with the global settlement rounding, not with TotalRounding.
				decimal remains = _master.TotalPrice - _master.TableSettlements.Sum.Amount;
				remains = RoundSettlementAmount(remains);
				return remains;
			}
		}

		/// <summary>
		/// Used only to round the new amount sum in AddSettlementAmount before it is compared with
		/// the total.
		/// </summary>
		public FinancialRounding TotalRounding { get; set; }
		#endregion

		#region Constructors

		public SettlementHelper(ISettlementMaster master)
		{
			_master = master;
			TotalRounding = CommonSettings.Instance.SettlementRoundingKind.Rounding;
		}

		public SettlementHelper(ISettlementMaster master, FinancialRounding rounding)
		{
			_master = master;
			TotalRounding = rounding;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Invoice data is set after the insert because SetInvoicing looks the row up in the table
		/// by account. NoRecompute is written only when the table reports that column as present in
		/// the database.
		/// </summary>
		private SettlementRow _insertNewSettlement(int accountId, decimal percent, decimal amount, bool noRecompute)
		{

			SettlementRow newRow = _master.CreateSettlementRow();
			newRow.Percent = percent;
			newRow.Amount = amount;
			newRow.AccountID = accountId;
			if (_master.TableSettlements.IsNoRecomputeInDB)
			{
				newRow.NoRecompute = noRecompute;
			}
			_master.InsertSettlementRow(newRow);
			SetInvoiceNumberByAccount(accountId);
			return newRow;
		}
		/// <summary>
		/// Nastav v settlementu cislo faktury k ucetnimu predpisu
		/// </summary>
		public void SetInvoiceNumberByAccount(int accountId)
		{
			// A blank or whitespace invoice number marks the account's settlement as not an
			// invoice subject.
			string invNumber = Module_Lists.GlobalLists.AccountLookupList.TableList.GetInvoiceNumber(accountId);
			bool isInvoiceSubject = !string.IsNullOrWhiteSpace(invNumber);
			SetInvoicing(accountId, invNumber, isInvoiceSubject);
		}
		/// <summary>
		/// Create and insert new settlement row based on precent
		/// </summary>
		public string AddSettlementPercent(int accountId, decimal percent)
		{
			// Each account may hold at most one settlement row.
			if (_master.TableSettlements.ContainsSettlementFromAccount(accountId))
			{
				return ("err_settlementFromAccountExists");
			}

			decimal totalPrice = _master.TotalPrice;

			// A zero percent returns success without inserting a row.
			if (percent == 0M)
			{
				return string.Empty;
			}

			percent = RoundSettlementPercent(percent);
			// With exactly one row and a share below 100%, the existing row is first cut to the
			// remainder. Example: an existing 100% row and a new 30% share leave the old row at
			// 70%, so the sum check below passes at 100%.
			if ((_master.TableSettlements.Sum.Count == 1) && (percent < 100M))
			{
				SettlementRow existsRow = _master.TableSettlements.UndeletedRows().Cast<SettlementRow>().First();
				decimal existsPercent = 100M - percent;
				string err = EditSettlementPercent(existsRow, existsPercent);
				if (!string.IsNullOrEmpty(err))
				{
					return err;
				}
			}


			decimal newSumPercent = _master.TableSettlements.Sum.Percent + percent;
			if (newSumPercent > 100)
			{
				return ("err_settlementPercentSumToHigh");
			}

			// After inserting, rounding may leave the amounts a little off the total, and
			// CheckAndRecomputeTotalPrice closes that gap.
			decimal amount = ComputeSettlementAmountByPercent(totalPrice, percent);
			_insertNewSettlement(accountId, percent, amount, false);
			CheckAndRecomputeTotalPrice(totalPrice);

			return (string.Empty);
		}

		/// <summary>
		/// Porovna soucet sudr s celkovou cenou a pokud se lisi v akceptovatelnem ramci,
		/// tak nastavi SDR tak, aby nedoslo k rozporu
		/// </summary>
		private void CheckAndRecomputeTotalPrice(decimal totalPrice)
		{
			// Example: a total of 100 split into three rows of 33.33 gives a sum of 99.99. The
			// diff of 0.01 is within a two-decimal tolerance of 0.01, so the rows are rebalanced.
			// A larger gap is left as it is.
			decimal diff = Math.Abs(_master.TableSettlements.Sum.Amount - totalPrice);
			if (diff > 0M && diff <= CommonSettings.Instance.SettlementRoundingKind.Rounding.MaxSettlementRoundingDiff)
			{
				UpdateSettlementsByTotalPrice();
			}
		}

		/// <summary>
		/// Create and insert new settlement row based on amount
		/// </summary>
		public string AddSettlementAmount(int accountId, decimal amount, bool noRecompute = false)
		{
			if (_master.TableSettlements.ContainsSettlementFromAccount(accountId))
			{
				return ("err_settlementFromAccountExists");
			}

			decimal totalPrice = _master.TotalPrice;
			// Both the amount and the resulting sum are rounded before the over-total check, but
			// no rebalancing follows here.
			amount = RoundSettlementAmount(amount);
			decimal newSumAmount = _master.TableSettlements.Sum.Amount + amount;
			newSumAmount = TotalRounding.Round(newSumAmount);
			if (newSumAmount > totalPrice)
			{
				return ("err_settlementAmountSumToHigh");
			}

			decimal percent = 0M;
			// The first row on a zero total counts as the full 100%, because the percent cannot be
			// derived from a zero price.
			if ((_master.TableSettlements.Sum.Count == 0) && (totalPrice == 0M))
				percent = 100M;
			else
				percent = ComputeSettlementPercentByAmmount(totalPrice, amount);

			_insertNewSettlement(accountId, percent, amount, noRecompute);
			return (string.Empty);
		}

		/// <summary>
		/// Create and insert new settlement row based on amount
		/// </summary>
		public string AddSettlementAmountWithoutRounding(int accountId, decimal amount, bool noRecompute = false)
		{
			if (_master.TableSettlements.ContainsSettlementFromAccount(accountId))
			{
				return ("err_settlementFromAccountExists");
			}

			decimal totalPrice = _master.TotalPrice;

			// Same as AddSettlementAmount, except that neither the amount nor the sum is rounded.
			decimal newSumAmount = _master.TableSettlements.Sum.Amount + amount;
			if (newSumAmount > totalPrice)
			{
				return ("err_settlementAmountSumToHigh");
			}

			decimal percent = 0M;
			if ((_master.TableSettlements.Sum.Count == 0) && (totalPrice == 0M))
				percent = 100M;
			else
				percent = ComputeSettlementPercentByAmmount(totalPrice, amount);

			_insertNewSettlement(accountId, percent, amount, noRecompute);
			return (string.Empty);
		}

		/// <summary>
		/// Update percentage with check
		/// </summary>
		public string EditSettlementPercent(SettlementRow row, decimal percent)
		{
			decimal totalPrice = _master.TotalPrice;
			percent = RoundSettlementPercent(percent);
			// The sum leaves out the row being edited, so its old value does not count against the
			// 100% limit.
			SettlementTable.SettlementSumItem resSum = _master.TableSettlements.ComputeSumExceptRow(row);
			decimal newSumPercent = resSum.Percent + percent;
			if (newSumPercent > 100)
			{
				return ("err_settlementPercentSumToHigh");
			}

			decimal amount = ComputeSettlementAmountByPercent(totalPrice, percent);
			row.Percent = percent;
			row.Amount = amount;
			CheckAndRecomputeTotalPrice(totalPrice);

			return string.Empty;
		}

		/// <summary>
		/// Update amount with check
		/// </summary>
		public string EditSettlementAmount(SettlementRow row, decimal amount)
		{
			decimal totalPrice = _master.TotalPrice;
			amount = RoundSettlementAmount(amount);
			SettlementTable.SettlementSumItem resSum = _master.TableSettlements.ComputeSumExceptRow(row);
			decimal newSumAmount = resSum.Amount + amount;
			if (newSumAmount > totalPrice)
			{
				return ("err_settlementAmountSumToHigh");
			}

			decimal percent = 0M;
			// The row on its own against a zero total is taken as 100%.
			if ((resSum.Count == 0) && (totalPrice == 0M))
				percent = 100M;
			else
				percent = ComputeSettlementPercentByAmmount(totalPrice, amount);

			row.Percent = percent;
			row.Amount = amount;
			return (string.Empty);
		}

		/// <summary>
		/// Pokud neexistuje sdr k danemu uctu, tak ho vytvor. V opacnem pripade pricti castku k puvodni castce
		/// </summary>
		public string InsertOrAddAccountAmount(int accountId, decimal amount)
		{
			SettlementRow row = _master.TableSettlements.FindSettlementByAccountId(accountId);
			if (row == null)
			{
				return AddSettlementAmount(accountId, amount);
			}
			else
			{
				// The existing amount and the new amount are added together, and the sum is
				// checked and rounded as one edit.
				amount = amount + row.Amount;
				return EditSettlementAmount(row, amount);
			}
		}

		public string EditSettlementAccount(SettlementRow row, int accountId)
		{
			// This check asks the master rather than the table, and it is made before the account
			// is changed.
			if (_master.ContainsAccountSettlement(accountId))
			{
				return "err_settlementFromAccountExists";
			}

			row.AccountID = accountId;
			SetInvoiceNumberByAccount(accountId);

			return string.Empty;
		}

		public string UpdateSettlementsByTotalPrice()
		{
			// If any live row is fixed, the proportional redistribution below is used instead.
			IEnumerable<SettlementRow> rows =
				from r in _master.TableSettlements.AsEnumerable().Cast<SettlementRow>()
				where r.RowState != DataRowState.Deleted && r.NoRecompute
				select r;
			if (rows.Count() > 0)
			{
				UpdateSettlementsByTotalPriceWithNoRecompute();
				return string.Empty;
			}

			decimal totalPrice = _master.TotalPrice;

			SettlementRow lastRow;

			decimal compAmount = 0;

			// Rows are taken in table order; the last one is recalculated as a remainder.
			IEnumerable<SettlementRow> rowOrdered = 
				from r in _master.TableSettlements.AsEnumerable().Cast<SettlementRow>() 
				where r.RowState != DataRowState.Deleted && !r.NoRecompute 
				select r;
			int totalCnt = rowOrdered.Count();
			int cnt = 0;
			foreach (SettlementRow row in rowOrdered)
			{
				row.Amount = ComputeSettlementAmountByPercent(totalPrice, row.Percent);

				// Stops before adding the last row, so compAmount is the sum of every row except
				// the last.
				if (++cnt >= totalCnt)
				{
					break;
				}

				compAmount += row.Amount;
			}
			// poslednimu zmen castku abz se navzajem vyrovnaly
			if ((totalCnt > 0) && (totalPrice != compAmount))
			{
				// The last row absorbs the rounding remainder, and its percent is re-derived.
				// Example: with a total of 100 and three 33.33% rows at two decimals, the rows get
				// 33.33 and 33.33, and the last gets 100 − 66.66 = 33.34 at 33.34%.
				lastRow = rowOrdered.Last();
				lastRow.Amount = totalPrice - compAmount;
				lastRow.Percent = ComputeSettlementPercentByAmmount(totalPrice, lastRow.Amount);
			}
			return string.Empty;
		}

		/// <summary>
		/// Prepocita castku settlementu zachovavajici
		/// pevny procentni pomer respektovat pomer jednotlivych updatovanych fakturacnich radku
		/// </summary>
		private void UpdateSettlementsByTotalPriceWithNoRecompute()
		{
			IEnumerable<SettlementRow> rowsWithNoRecompute =
				from r in _master.TableSettlements.AsEnumerable().Cast<SettlementRow>()
				where r.RowState != DataRowState.Deleted && r.NoRecompute
				select r;

			IEnumerable<SettlementRow> rowsWithRecompute =
				from r in _master.TableSettlements.AsEnumerable().Cast<SettlementRow>()
				where r.RowState != DataRowState.Deleted && !r.NoRecompute
				select r;

			decimal totalPrice = _master.TotalPrice;

			// Fixed rows keep their amounts. The others share what is left of the total, in
			// proportion to their current amounts.
			decimal sumWithNoRecompute = rowsWithNoRecompute.Sum(r => r.Amount);
			decimal sumWithRecompute = rowsWithRecompute.Sum(r => r.Amount);
			decimal restWithRecompute = totalPrice - sumWithNoRecompute;

			foreach (SettlementRow row in rowsWithNoRecompute)
			{
				// Only the percent of a fixed row moves, to follow the new total.
				row.Percent = ComputeSettlementPercentByAmmount(totalPrice, row.Amount);
			}

			int totalCnt = rowsWithRecompute.Count();
			foreach (SettlementRow row in rowsWithRecompute)
			{
				decimal percent = 0;
				if (sumWithRecompute != 0)
				{
					// Example: a total of 200, a fixed 50 and free rows of 30 and 70 leave a rest
					// of 150, which gives the free rows 45 and 105. If the free rows sum to zero,
					// each gets 0 and the last row then takes the whole rest.
					percent = row.Amount / sumWithRecompute;
				}
				decimal resAmount = percent * restWithRecompute;
				row.Amount = RoundSettlementAmount(resAmount);
				row.Percent = ComputeSettlementPercentByAmmount(totalPrice, row.Amount);
			}

			// poslednimu zmen castku abz se navzajem vyrovnaly
			if (rowsWithRecompute.Sum(r => r.Amount) != restWithRecompute && totalCnt > 0)
			{
				// The rounding remainder goes to the last free row, as in
				// UpdateSettlementsByTotalPrice.
				SettlementRow lastRow = rowsWithRecompute.Last();
				decimal compAmount = rowsWithRecompute.Sum(r => r.Amount) - lastRow.Amount;
				lastRow.Amount = restWithRecompute - compAmount;
				lastRow.Percent = ComputeSettlementPercentByAmmount(totalPrice, lastRow.Amount);
			}
		}

		/// <summary>
		/// Update settlement percent by amount in row
		/// </summary>
		public void UpdateSettlementsPercent()
		{
			// Amounts are left as they are; each percent is re-derived against the current total.
			IEnumerable<SettlementRow> rows =
				from r in _master.TableSettlements.AsEnumerable().Cast<SettlementRow>()
				where r.RowState != DataRowState.Deleted
				select r;

			decimal totalPrice = _master.TotalPrice;
			foreach (SettlementRow row in rows)
			{
				row.Percent = ComputeSettlementPercentByAmmount(totalPrice, row.Amount);
			}
		}

		/// <summary>
		/// Nastav settlementu daneho uctu cislo faktury a typ fakturovani
		/// </summary>
		public void SetInvoicing(int accountId, string invoiceNumber, bool isInvoiceSubject)
		{
			// Only the first undeleted row for the account is updated; with no such row nothing
			// happens.
			var sdr = (from r in _master.TableSettlements.AsEnumerable().Cast<SettlementRow>() where r.RowState != DataRowState.Deleted && r.AccountID == accountId select r).FirstOrDefault();
			if (sdr == null)
			{
				return;
			}

			sdr.InvoiceNumber = invoiceNumber;
			sdr.IsInvoiceSubject = isInvoiceSubject;
		}

		public void SetIsForAdvance(int accountId, bool isForAdvance)
		{
			var sdr = (from r in _master.TableSettlements.UndeletedRows().Cast<SettlementRow>() where r.AccountID == accountId select r).FirstOrDefault();
			if (sdr == null)
			{
				return;
			}

			sdr.IsForAdvance = isForAdvance;
		}
		#endregion
		
		#region AutomaticRounding

		public static decimal RoundSettlementPercent(decimal percent)
		{
			// decimal.Round with no mode rounds midpoints to even, so 12.345 becomes 12.34.
			return (decimal.Round(percent, 2));
		}

		public static decimal RoundSettlementAmount(decimal amount)
		{
			return CommonSettings.Instance.SettlementRoundingKind.Rounding.Round(amount);
		}

		public static decimal ComputeSettlementAmountByPercent(decimal flightPrice, decimal percent)
		{
			// Example: 1234 at 33.33% gives 411.2922, which then goes through the configured
			// settlement rounding.
			decimal d100 = percent / 100M;
			decimal amount = flightPrice * d100;
			return RoundSettlementAmount(amount);
		}

		/// <summary>
		/// Based on amount and flight cost compute percent
		/// </summary>
		public static decimal ComputeSettlementPercentByAmmount(decimal flightPrice, decimal amount)
		{
			// Zero price or zero amount gives 0% and avoids dividing by zero. Example: 25 of 80
			// gives 31.25%.
			if ((flightPrice == 0) || 
				(amount == 0))
				return 0M;

			decimal d100 = amount / flightPrice;
			decimal percent = d100 * 100M;
			return RoundSettlementPercent(percent);
		}

		#endregion
	}
}
