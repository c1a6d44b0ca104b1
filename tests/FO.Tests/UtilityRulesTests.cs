/*
 * Pins the utility helpers to fixed expected values with independent xUnit facts that share no
 * state: password hashing, AES round-trip, CSV header mapping and line parsing, financial rounding
 * and minute/hour conversion.
 */
using System.Collections.Generic;
using FO.Gen;
using FO.Security;
using FO.Utility;
using Xunit;

namespace FO.Tests
{
    public class UtilityRulesTests
    {
        [Fact]
        public void PwdHashIsBase64OfSha1()
        {
            Assert.Equal("qZk+NkcGgWq6PiVxeFDCbJzQ2J0=", PwdHash.GetHash("abc"));
        }

        [Fact]
        public void AesCrypterRoundTripsUnicodeText()
        {
            string crypted = AesCrypter.EncryptToBase64String("Příliš žluťoučký kůň");
            Assert.NotEqual("Příliš žluťoučký kůň", crypted);
            Assert.Equal("Příliš žluťoučký kůň", AesCrypter.DecryptBase64String(crypted));
        }

        [Fact]
        public void CsvColumnsMapByHeaderAndQuotedFieldsKeepSeparators()
        {
            var reg = new CsvColumn("Reg");
            var missing = new CsvColumn("Pilot");
            // The header match ignores case and keeps the first hit, so "REG" gives index 1, not
            // the later "reg" at 2. An absent header gives -1.
            CsvHelper.GetColumnMap("time;REG;reg", ';', new List<CsvColumn> { reg, missing });
            Assert.Equal(1, reg.Index);
            Assert.Equal(-1, missing.Index);
            // A quoted comma stays in its field, a doubled quote becomes one quote, and a trailing
            // separator yields an empty last field.
            var fields = CsvHelper.ParseLine("\"a,b\",\"say \"\"hi\"\"\",", ',');
            Assert.Equal(new[] { "a,b", "say \"hi\"", "" }, fields);
            // Non-numeric text yields 0 rather than throwing.
            Assert.Equal(0, CsvHelper.GetIntFromIx(new[] { "x" }, 0));
            Assert.Equal(string.Empty, missing.GetString(fields.ToArray()));
        }

        [Fact]
        public void FinancialRoundingRoundsAwayFromZero()
        {
            Assert.Equal(2.35m, new FinancialRoundingDecimals(2).Round(2.345m));
            Assert.Equal(0.01m, new FinancialRoundingDecimals(2).MaxSettlementRoundingDiff);
            // -1.26 is 0.24 from -1.5 and 0.26 from -1.0, so it goes to -1.5. The 1.75 midpoint
            // goes away from zero to 2.
            Assert.Equal(-1.5m, new FinancialRoundingToHalf().Round(-1.26m));
            Assert.Equal(2m, new FinancialRoundingToHalf().Round(1.75m));
        }

        [Fact]
        public void TimeConvertorKeepsEightAndTwoDecimals()
        {
            Assert.Equal(0.33333333m, TimeConvertor.TotalMinutesToHours(20));
            Assert.Equal(0.33m, TimeConvertor.AggregateTotalMinutesToHours(20));
            // 0.33333333 h is 19.9999998 min, which rounds back to 20.
            Assert.Equal(20, TimeConvertor.AggregateHoursToTotalMinutes(0.33333333m));
            // 10 h 5 min gives 605. The 59 seconds are dropped.
            Assert.Equal(605, TimeConvertor.TimeToTotalMinutes(new System.DateTime(2020, 1, 1, 10, 5, 59)));
        }
    }
}
