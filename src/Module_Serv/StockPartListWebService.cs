/*
 * Holds plain data and lookup types for stock parts and for pricing service work items.
 * StockPartInfo carries a part's stock details plus two derived properties.
 * ServWorkItemPriceTypeInfo is a fixed set of two price types, Fixed and Hourly, and each one
 * pairs its enum value and display name with a calculator that computes a work item's price from a
 * row of TableServOrdervWorkItem.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using FO.Data;
using FO.Module_Lists;
using FO.Module_Stores;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace FO.Module_Serv {
public class StockPartInfo {
	public int ID { get; set; }
	public string IDS { get; set; }
	public string Name { get; set; }
	public string Description { get; set; }
	public decimal Amount { get; set; }
	public string Unit { get; set; }
	public decimal UnitPrice { get; set; }
	public int StoreID { get; set; }
	public string PlaceName { get; set; }
	public StockType StockType { get; set; }
	public StockSnType StockSnType { get; set; }
	public string StockSN { get; set; }
	public int StockSNID { get; set; }
	public string PartNumber { get; set; }
	public int AirplaneTypeID { get; set; }

	static readonly StockType[] TypeWithAmount = new StockType[] { StockType.Karta, StockType.Vyrobek };

	/// <summary>
	/// True only when the part's StockType is Karta or Vyrobek.
	/// </summary>
	public bool RequireAmountCheck {
		get { return TypeWithAmount.Contains(StockType); }
	}

	public string NameWithCode {
		// For example, IDS "A12" and Name "Bolt" give "A12, Bolt".
		get { return string.Format("{0}, {1}", IDS, Name); }
	}

	public StockPartInfo() {
		StockSnType = StockSnType.None;
	}
}

public class StockPartSnInfo {
	public int ID { get; set; }
	public string SN { get; set; }
	public decimal Amount { get; set; }
}

public class ServWorkItemPriceTypeInfo {
	public static ServWorkItemPriceTypeInfo GetInfo(ServWorkItemPriceType priceType) {
		// First throws InvalidOperationException when no entry in List has the given price type.
		return List.Where(i => i.PriceType == priceType).First();
	}

	/// <summary>
	/// The private constructor limits instances to the static ones declared below.
	/// </summary>
	private ServWorkItemPriceTypeInfo() {
	}

	public static readonly ServWorkItemPriceTypeInfo FixedPrice = new ServWorkItemPriceTypeInfo() {
		PriceType = ServWorkItemPriceType.Fixed, Name = Resources.workItemPricType_fixed, Calculator = new ServWorkItemPriceCalculatorFixed()
	};
	public static readonly ServWorkItemPriceTypeInfo HourlyPrice = new ServWorkItemPriceTypeInfo() {
		PriceType = ServWorkItemPriceType.Hourly, Name = Resources.workItemPriceType_hourly, Calculator = new ServWorkItemPriceCalculatorHourly()
	};
	/// <summary>
	/// Static field initializers run in textual order, so List must stay below FixedPrice and
	/// HourlyPrice, otherwise it would hold nulls.
	/// </summary>
	public static readonly ServWorkItemPriceTypeInfo[] List = new ServWorkItemPriceTypeInfo[] { FixedPrice, HourlyPrice };

	public ServWorkItemPriceType PriceType { get; set; }
	public int PriceTypeID {
		get { return (int)PriceType; }
	}
	public string Name { get; set; }
	public ServWorkItemPriceCalculator Calculator { get; set; }
}

public abstract class ServWorkItemPriceCalculator {
	public abstract decimal CalculatePrice(TableServOrdervWorkItem tbl, DataRow row);
}

public class ServWorkItemPriceCalculatorHourly : ServWorkItemPriceCalculator {
	public override decimal CalculatePrice(TableServOrdervWorkItem tbl, DataRow row) {
		decimal time = DataUtility.ConvertField<decimal>(row, tbl.colTotalHours.ColumnName);
		decimal price = DataUtility.ConvertField<decimal>(row, tbl.colHourlyPrice.ColumnName);
		// For example, 2.5 total hours at an hourly price of 400 gives 1000.
		decimal result = time * price;
		return result;
	}
}

public class ServWorkItemPriceCalculatorFixed : ServWorkItemPriceCalculator {
	public override decimal CalculatePrice(TableServOrdervWorkItem tbl, DataRow row) {
		return DataUtility.ConvertField<decimal>(row, tbl.colFixedPrice.ColumnName);
	}
}
}
