/*
 * Checks the vacation balances export and the limit value it is built on. The first export sends
 * every balance line between a header and a trailer that counts them. After a limit is deleted,
 * the next export sends only the changed lines, with removed balances sent as zero. A theory
 * traces how carried-over hours are set against used hours.
 */
using DorbeNor.Enova.Export.VALTARO.VacationBalances;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Types;
using Xunit;

namespace DorbeNor.Enova.Export.VALTARO.Tests
{
    public class VacationBalancesTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test case, so each case loads into a host and folder
        /// of its own.
        /// </summary>
        private readonly TestHost host = new TestHost();

        [Fact]
        public void VacationBalancesExportSendsLeavingEmployeesBalancesThenOnlyWhatChanged()
        {
            // Expected row for employee P002 dated 2024-01-20; only the code, the amount and the
            // unit type vary.
            string Line(string code, string units, string type) => $"P002,P002PL027,PY,2024-01-20,2024-01-20,{code},,,,{units},{type},,,,No";
            // The trailer "T,7" is the count of the seven lines between the header and itself.
            Assert.Equal(new[]
            {
                "H,SSB,00000,00",
                Line("1736", "8.00", "HOURS"),
                Line("1735", "1.00", "DAYS"),
                Line("1734", "8.00", "HOURS"),
                Line("1733", "16.00", "HOURS"),
                Line("1732", "2.00", "DAYS"),
                Line("1731", "16.00", "HOURS"),
                Line("2042", "40.00", "HOURS"),
                "T,7"
            }, host.Export(ExporterTypeOption.VacationBalances));

            // Deleting the UWYPD limit changes the balances behind the next export.
            host.Execute("delete LimitNieobecnosci " + host.Row<LimitNieobecnosci>(l => l.Definicja.Kod == "UWYPD").ID);

            // Only changed lines appear: 2042 falls from 40 to 32 hours, and 1734 to 1736 drop to
            // zero. The trailer then counts four.
            Assert.Equal(new[]
            {
                "H,SSB,00000,00",
                Line("2042", "32.00", "HOURS"),
                Line("1734", "0.00", "HOURS"),
                Line("1735", "0.00", "DAYS"),
                Line("1736", "0.00", "HOURS"),
                "T,4"
            }, host.Export(ExporterTypeOption.VacationBalances));
        }

        /// <summary>
        /// Used hours come from the carried-over hours first. For 24 carried and 8 used, the whole
        /// 40 remains. For 8 carried and 16 used, 8 comes off the limit, leaving 32. For 48 used
        /// with nothing carried, the value stops at 0.
        /// </summary>
        [Theory]
        [InlineData("40:00", "24:00", "8:00", 40)]
        [InlineData("40:00", "8:00", "16:00", 32)]
        [InlineData("40:00", "0:00", "16:00", 24)]
        [InlineData("40:00", "0:00", "48:00", 0)]
        public void LimitValueCountsTheCarriedOverHoursFirst(string limit, string carried, string used, double hours)
        {
            host.Load($"<Pracownik Kod='P010'><LimitNieobecnosci Definicja='UWYP' Okres='2024-01-01..2024-12-31' LimitGodz='{limit}' PrzeniesienieGodz='{carried}' WykorzystaneGodz='{used}' /></Pracownik>");
            var pracownik = host.Row<Pracownik>(p => p.Kod == "P010");

            // The limit is looked up by the name "Urlop wypoczynkowy" for 2024 and comes back with
            // the period it covers.
            var (value, okres) = VacationBalancesHelper.GetLimityValue(pracownik, FromTo.Year(2024), "Urlop wypoczynkowy");

            Assert.Equal(hours, value.TotalHours);
            Assert.Equal(FromTo.Year(2024), okres);
        }
    }
}
