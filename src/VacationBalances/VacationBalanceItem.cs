/*
 * Decides which vacation balance rows stored in a snapshot should be exported for a given exporter
 * view. Compare matches current and previous snapshot items by employee code, period and code,
 * after filtering both by the view flag. It yields items that are new or whose units changed.
 * Previous items that no longer appear come back as zero-unit results.
 */
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;

namespace DorbeNor.Enova.Export.VALTARO.VacationBalances
{
    public class VacationBalanceItem : SnapshotItem, IVacationBalanceItem
    {
        public VacationBalanceItem(RowCreator creator) : base(creator)
        {
        }

        public VacationBalanceItem(Snapshot snapshot) : base(SnapshotItemType.VacationBalance, snapshot)
        {
        }

        DaysHoursOption IVacationBalanceItem.UnitType
        {
            get
            {
                DaysHoursOption result;
                // A UnitType string that does not parse falls back to Days instead of throwing.
                if (System.Enum.TryParse<DaysHoursOption>(this.UnitType, out result))
                    return result;
                else
                    return DaysHoursOption.Days;
            }
        }

        internal static IEnumerable<IVacationBalanceItem> Compare(Snapshot snapshot, ExporterTypeOption view)
        {
            Snapshot prevSnap = ExportVALTAROModule.GetInstance(snapshot).Snapshots.GetPrev(snapshot);
            // Without a previous snapshot the dictionary is empty, so every current item is
            // treated as new. ToDictionary throws if two items share a key.
            var prevItems = prevSnap?.Items.Where(x => x.AcceptedExporters.HasFlag(view)).ToDictionary(x => (x.Pracownik, x.Period, x.Code))
                ?? new Dictionary<(string Pracownik, FromTo Period, string Code), SnapshotItem>();
            var items = snapshot.Items.Where(x => x.AcceptedExporters.HasFlag(view)).ToDictionary(g => (g.Pracownik, g.Period, g.Code));
            foreach (var item in items)
            {
                var prevItem = prevItems.ContainsKey(item.Key) ? prevItems[item.Key] : null;
                var newItem = item.Value;
                if (prevItem == null)
                {
                    // A new item is reported only if its period overlaps the snapshot period.
                    if (!snapshot.Period.IsIntersected(newItem.Period))
                        continue;

                    yield return (IVacationBalanceItem)newItem;
                    continue;
                }

                // Removing matched keys leaves prevItems holding only balances missing from the
                // current snapshot, which the second loop handles.
                prevItems.Remove(item.Key);
                // For example, 12.5 against 12.5 is skipped, while 12.5 against 10 yields the new
                // item.
                if (Math.Abs(prevItem.Units - newItem.Units) < 0.0001)
                {
                    continue;
                }

                yield return (IVacationBalanceItem)newItem;
            }

            var unclosedRestPeriods = prevItems.Where(x => snapshot.Period.Contains(x.Value.Period));
            foreach (var p in unclosedRestPeriods)
            {
                var pracownik = KadryModule.GetInstance(snapshot.Session).Pracownicy.WgKodu[p.Value.Pracownik];
                if (pracownik == null)
                    continue;

                // The employment period in effect at the snapshot's end must still cover the
                // missing balance's period.
                if (!pracownik[snapshot.Period.To].Etat.Okres.Contains(p.Value.Period))
                    continue;

                // Unlike the interface property, Enum.Parse throws on an unparsable UnitType.
                DaysHoursOption unitType = (DaysHoursOption)System.Enum.Parse(typeof(DaysHoursOption), p.Value.UnitType);
                yield return new VacationBalancesCalculator.Result(p.Value.Pracownik, p.Value.Code, p.Value.Period, 0, unitType);
            }
        }
    }
}
