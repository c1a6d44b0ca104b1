/*
 * Builds report text about the owner of each report row: birth date and place, postal address and
 * a phone number. Each getter reads the OwnerAccountID from the row, gets that account's
 * PeopleEntity from a per-instance cache (loading it on first use) and reads columns from its
 * people table. Each account is therefore loaded at most once for the lifetime of a helper.
 */
using System;
using System.Data;
using FO.Data;
using System.Collections.Generic;
using System.Text;
using DevExpress.XtraReports.UI;
using FO.Utility;

namespace FO.Module_Accounts.Reports
{
  internal class PilotLogBookPeopleHelper
  {
    /// <summary>
    /// Cache of loaded people data keyed by account id; nothing in this class removes entries, so
    /// values stay as first loaded.
    /// </summary>
    private Dictionary<int, PeopleEntity> peopleDsMap = new Dictionary<int, PeopleEntity>();

    public PilotLogBookPeopleHelper()
    {
    }

    /// <summary>
    /// Shared path for single-column lookups: resolves the row's account, then applies the selector
    /// to its people table, or returns default(T) when no entity is available.
    /// </summary>
    public T GetOwnerPropertyEx<T>(object row, Func<PeopleTable, T> getPropFunc)
    {
      var accountId = GetAccountId(row);
      var people = GetPeopleDS(accountId);
      if (people == null)
        return default(T);

      return getPropFunc.Invoke(people.TablePeople);
    }

    public PeopleEntity GetPeopleDS(int accountId)
    {
      if (peopleDsMap.ContainsKey(accountId))
        return peopleDsMap[accountId];

      PeopleEntity ds = new PeopleEntity();
      ds.LoadPeopleAccount(accountId, false, true, false, false, false, true, true, false);
      // The entity is cached even if it loaded no data, so later calls for the same account never
      // reload.
      peopleDsMap[accountId] = ds;
      return ds;
    }

    public int GetAccountId(object row)
    {
      var rowView = row as System.Data.DataRowView;
      // The row must be a DataRowView with a non-null OwnerAccountID, because Field<int> throws on
      // DBNull.
      var accountId = rowView.Row.Field<int>("OwnerAccountID");

      return accountId;
    }

    public string GetBirth(GetValueEventArgs e)
    {

      var accountId = GetAccountId(e.Row);
      var people = GetPeopleDS(accountId);

      if (people != null)
      {
        StringBuilder result = new StringBuilder();
        var birthDate = people.TablePeople.colBirthDate.GetValue<DateTime>();
        // DateTime.MinValue counts as no birth date, so only the birth place is added.
        if (birthDate != DateTime.MinValue)
          result.Append(birthDate.ToShortDateString());

        result.AppendWithSeparator(people.TablePeople.colBirthPlace.GetValue<string>());
        return result.ToString();
      }

      return string.Empty;
    }

    public string GetAddress(GetValueEventArgs e)
    {
      var accountId = GetAccountId(e.Row);
      var people = GetPeopleDS(accountId);

      if (people != null)
      {
        var result = new StringBuilder();
        result.AppendWithSeparatorWithCheck(people.TablePeople.colStreet.GetValue<string>());
        result.AppendWithSeparatorWithCheck(people.TablePeople.colZip.GetValue<string>());
        result.AppendWithSeparatorWithCheck(people.TablePeople.colCity.GetValue<string>());
        result.AppendWithSeparatorWithCheck(people.TablePeople.colCountry.GetValue<string>());
        return result.ToString();
      }

      return string.Empty;
    }

    public string GetPhone(GetValueEventArgs e)
    {
      // Mobile number is preferred; the landline is used only when the mobile is null or empty,
      // and both calls reuse the cached entity.
      var result = GetOwnerPropertyEx(e.Row, t => t.colMobil.GetValue<string>());

      if (string.IsNullOrEmpty(result))
        result = GetOwnerPropertyEx(e.Row, t => t.colPhone.GetValue<string>());

      return result;
    }
  }
}
