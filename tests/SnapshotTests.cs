/*
 * Covers the snapshot model directly on a fresh session without the example host. The checks are:
 * a schedule item is refused on save without a Period, an absence result becomes an AbsenceItem
 * listing every view it is accepted by, and the module's Snapshots collection finds the previous
 * snapshot for a given one. NewSnapshot creates each snapshot with a chosen time so that their
 * order can be set.
 */
using DorbeNor.Enova.Export.VALTARO;
using DorbeNor.Enova.Export.VALTARO.Absences;
using DorbeNor.Enova.Export.VALTARO.VacationBalances;
using Soneta.Business;
using Soneta.Types;
using Xunit;

namespace DorbeNor.Enova.Export.VALTARO.Tests
{
    public class SnapshotTests
    {
        private readonly Session session = new Login().CreateSession(false, false);

        /// <summary>
        /// The period is set before the time. DateTime is assigned inside a Logout(true)
        /// transaction and committed, which fixes the order that GetPrev compares.
        /// </summary>
        private Snapshot NewSnapshot(System.Type itemType, FromTo period, System.DateTime time)
        {
            var snapshot = Snapshot.New(session, itemType, "Test", ExporterTypeOption.Absences);
            snapshot.SetPeriod(period);
            using (var t = session.Logout(true))
            {
                snapshot.DateTime = time;
                t.Commit();
            }
            return snapshot;
        }

        [Fact]
        public void ScheduleItemWithoutPeriodIsRefusedOnSave()
        {
            var item = session.AddRow(new SimpleScheduleItem());
            item.ExporterType = ExporterTypeOption.Absences;
            item.InvokeDate = new Date(2024, 1, 31);
            item.InvokeTime = new Time(8, 0);

            var error = Assert.ThrowsAny<RowException>(() => session.Save());
            Assert.Contains("Period", error.Message);
        }

        [Fact]
        public void AddingAnAbsenceResultMakesAnAbsenceItemWithItsViews()
        {
            var snapshot = Snapshot.New(session, typeof(IAbsenceItem), "Absences", ExporterTypeOption.AbsencesTerminated);
            // Both exporter flags are accepted, so the item's SupportedViews names both views,
            // joined by " | ".
            snapshot.Add(new AbsencesCalculator.Result("P001", "1001", "01", new FromTo(new Date(2024, 1, 8), new Date(2024, 1, 9)), 2, DaysHoursOption.Days, "Definicja.Kod = 'UWYP'")
            {
                AcceptedExporters = ExporterTypeOption.Absences | ExporterTypeOption.AbsencesTerminated
            });

            var item = Assert.IsType<AbsenceItem>(Assert.Single(snapshot.Items));
            Assert.Equal("Nieobecności - wszyscy pracownicy | Nieobecności - pracownicy zwolnieni", item.SupportedViews);
            // UnitType is the enum name "Days", and the unit count 2 becomes the double 2.0.
            Assert.Equal(("P001", "01", "Days", 2.0), (item.Pracownik, item.ReasonCode, item.UnitType, item.Units));
            Assert.Equal("Definicja.Kod = 'UWYP'", item.Condition);
        }

        [Fact]
        public void GetPrevFindsTheLatestEarlierSnapshotOfTheSameKindOverTheSamePeriod()
        {
            var january = new FromTo(new Date(2024, 1, 1), new Date(2024, 1, 31));
            var first = NewSnapshot(typeof(IAbsenceItem), january, new System.DateTime(2024, 2, 1));
            var second = NewSnapshot(typeof(IAbsenceItem), january, new System.DateTime(2024, 2, 2));
            // This snapshot covers a March period, so it is excluded even though it is earlier
            // than current.
            NewSnapshot(typeof(IAbsenceItem), new FromTo(new Date(2024, 3, 1), new Date(2024, 3, 31)), new System.DateTime(2024, 2, 3));
            // This snapshot is of another item type over the same period, so it is excluded too.
            NewSnapshot(typeof(IVacationBalanceItem), january, new System.DateTime(2024, 2, 4));
            var current = NewSnapshot(typeof(IAbsenceItem), january, new System.DateTime(2024, 2, 5));
            // This snapshot is later than current, so it cannot be current's previous one.
            NewSnapshot(typeof(IAbsenceItem), january, new System.DateTime(2024, 2, 6));

            var snapshots = ExportVALTAROModule.GetInstance(session).Snapshots;
            // Of the earlier January absence snapshots from Feb 1 and Feb 2, the one from Feb 2 is
            // the latest.
            Assert.Same(second, snapshots.GetPrev(current));
            Assert.Null(snapshots.GetPrev(first));
        }
    }
}
