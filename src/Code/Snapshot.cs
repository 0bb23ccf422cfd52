/*
 * A snapshot row records a named, timestamped set of exported items of one kind, which later runs
 * compare against. New creates and commits the row, and Add and AddRange attach items as typed
 * child rows. The Compare methods hand the work to the static Compare of the item class matching
 * ItemTypeName. Each change that opens a transaction uses Session.Logout(true) and commits it
 * before returning.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Soneta.Business;
using Soneta.Business.Db;
using Soneta.Types;
using DorbeNor.Enova.Export.VALTARO.Absences;
using DorbeNor.Enova.Export.VALTARO.PlannedWorkingTime;
using DorbeNor.Enova.Export.VALTARO.VacationBalances;
using DorbeNor.Enova.Export.VALTARO.WorkingTime;

namespace DorbeNor.Enova.Export.VALTARO
{
    public class Snapshot : ExportVALTAROModule.SnapshotRow
    {
        [Browsable(false)]
        public Type ItemType
        {
            get
            {
                // Maps the stored short interface name back to a type. Only these four names are
                // recognised; any other stored name throws.
                switch (ItemTypeName)
                {
                    case nameof(IVacationBalanceItem):
                        return typeof(IVacationBalanceItem);
                    case nameof(IAbsenceItem):
                        return typeof(IAbsenceItem);
                    case nameof(IWorkingTimeItem):
                        return typeof(IWorkingTimeItem);
                    case nameof(IPlannedWorkingTimeItem):
                        return typeof(IPlannedWorkingTimeItem);
                    default:
                        throw new ArgumentOutOfRangeException(nameof(ItemTypeName));
                }
            }
        }

        public override bool IsReadOnly()
        {
            // A row with a positive ID is treated as read-only on top of the base rule.
            return base.IsReadOnly() || ID > 0;
        }

        public void SetPeriod(FromTo period)
        {
            // Sets Period inside its own committed transaction, whereas SetFile below assigns its
            // two fields without opening one.
            using (var t = Session.Logout(true))
            {
                Period = period;
                t.Commit();
            }
        }

        public void SetFile(string fileName, byte[] data)
        {
            FileName = fileName;
            FileData = data;
        }

        public IEnumerable<ISnapshotItem> CompareWithPrevious()
        {
            switch (ItemTypeName)
            {
                case nameof(IVacationBalanceItem):
                    return VacationBalanceItem.Compare(this, ExporterType);
                case nameof(IAbsenceItem):
                    return AbsenceItem.Compare(this, ExporterType);
                case nameof(IWorkingTimeItem):
                    return WorkingTimeItem.Compare(this, ExporterType);
                case nameof(IPlannedWorkingTimeItem):
                    return PlannedWorkingTimeItem.Compare(this, ExporterType);
                default:
                    throw new ArgumentOutOfRangeException(nameof(ItemTypeName));
            }
        }
        // jeżeli poprzedni snapshot jest nie z periodu eksportu (overlap) to porównaj z tamtym
        public IEnumerable<ISnapshotItem> CompareWithAny(Snapshot snapshotOutsideOfPeriod)
        {
            // Only the working-time case uses snapshotOutsideOfPeriod; the other three kinds
            // behave exactly as CompareWithPrevious.
            switch (ItemTypeName)
            {
                case nameof(IVacationBalanceItem):
                    return VacationBalanceItem.Compare(this, ExporterType);
                case nameof(IAbsenceItem):
                    return AbsenceItem.Compare(this, ExporterType);
                case nameof(IWorkingTimeItem):
                    return WorkingTimeItem.Compare(this, snapshotOutsideOfPeriod, ExporterType);
                case nameof(IPlannedWorkingTimeItem):
                    return PlannedWorkingTimeItem.Compare(this, ExporterType);
                default:
                    throw new ArgumentOutOfRangeException(nameof(ItemTypeName));
            }
        }

        public static Snapshot New(ISessionable sessionable, Type itemType, string name, ExporterTypeOption exporterType)
        {
            using (var t = sessionable.Session.Logout(true))
            {
                var snapshot = sessionable.Session.AddRow(new Snapshot());
                // DateTime.Now stores local time. ItemTypeName keeps only the short type name,
                // which is what ItemType and the Compare switches match on.
                snapshot.DateTime = DateTime.Now;
                snapshot.Name = name;
                snapshot.ItemTypeName = itemType.Name;
                snapshot.ExporterType = exporterType;
                t.Commit();
                return snapshot;
            }
        }

        public void AddRange(IEnumerable<ISnapshotItem> source)
        {
            // Each item goes through Add with its own transaction, so an exception part way
            // through leaves the earlier items added.
            foreach (var item in source)
            {
                Add(item);
            }
        }

        public void Add(ISnapshotItem source)
        {
            using (var t = Session.Logout(true))
            {
                SnapshotItem item;
                // The first matching case wins, so a source implementing several item interfaces
                // is stored as the earliest listed. A null source matches no case and reaches the
                // default throw with an empty type name.
                switch (source)
                {
                    case IVacationBalanceItem _:
                        item = Session.AddRow(new VacationBalanceItem(this));
                        break;
                    case IAbsenceItem absence:
                        item = Session.AddRow(new AbsenceItem(this));
                        item.ReasonCode = absence.ReasonCode;
                        // For absences the Condition value is kept in Tag, next to ReasonCode.
                        item.Tag = absence.Condition;
                        break;
                    case IWorkingTimeItem _:
                        item = Session.AddRow(new WorkingTimeItem(this));
                        break;
                    case IPlannedWorkingTimeItem plannedWorkingTimeItem:
                        item = Session.AddRow(new PlannedWorkingTimeItem(this));
                        item.Tag = plannedWorkingTimeItem.Tag;
                        break;
                    default:
                        throw new Exception("Unknown item type: " + source?.GetType().FullName);
                }

                // Fields shared by all item kinds are copied after the kind-specific row is
                // created, inside the same transaction.
                item.Pracownik = source.Pracownik;
                item.Period = source.Period;
                item.Code = source.Code;
                item.Units = source.Units;
                item.UnitType = source.UnitType;
                item.AcceptedExporters = source.AcceptedExporters;
                t.Commit();
            }
        }

        public override string ToString()
        {
            // A snapshot named "Absences" with ID 42 shows as "Absences 42".
            return Name + " " + ID;
        }
    }
}
