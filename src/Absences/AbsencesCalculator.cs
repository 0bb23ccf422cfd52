/*
 * Turns an employee's Nieobecnosci and ZbiegiPracyIRodzicielstwa records that meet a period into
 * absence results. Each record whose mapping has a non-blank code becomes a Result counted in days
 * or hours. Results sharing employee, code, reason code, period and unit type are merged by adding
 * their units. Both loops feed one list, so records from the two sources with the same key also
 * merge.
 */
using System.Collections.Generic;
using System.Linq;
using Soneta.Business;
using Soneta.Handel;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Kasa;
using Soneta.Types;
using Soneta.Ksiega;

namespace DorbeNor.Enova.Export.VALTARO.Absences;

public static class AbsencesCalculator
{
    public static IEnumerable<Result> Calculate(Pracownik pracownik, FromTo period)
    {
        var results = new List<Result>();

        foreach (var nieobecnosc in pracownik.Nieobecnosci.Where(s => s.Okres.IsIntersected(period)))
        {
            // A missing mapping, or one with a blank code, keeps the record out of the results.
            var mapping = ExportVALTAROModule.GetInstance(pracownik).AbsMappings.GetMapping(nieobecnosc);
            if (mapping is not null && !string.IsNullOrWhiteSpace(mapping.Code))
            {
                // An absence lying outside the period and starting on or after its end is kept
                // only when the mapping enables FuturePeriods.
                if (!period.IsIntersected(nieobecnosc.Okres))
                {
                    //absences out of period are included for data cutoff
                    //but it it starts after data cutoff  should be excluded 
                    if (nieobecnosc.Okres.From >= period.To)
                    {
                        //if no mapping with future periods enabled we should skip it
                        if (!mapping.FuturePeriods)
                            continue;
                    }
                }
                // Hours take the absence's total time; days take its day count.
                double units = mapping.DaysHours == DaysHoursOption.Hours ? nieobecnosc.Czas.TotalHours : nieobecnosc.Dni;

                var item = new Result(pracownik.Kod, mapping.Code, mapping.ReasonCode, nieobecnosc.Okres, units, mapping.DaysHours, mapping.Condition);
                // The lookup is linear over the list built so far; a match has its units increased
                // instead of a second result being added, e.g. two 3-day records with the same key
                // give one result of 6.
                var exists = results.Where(x => x.Pracownik == item.Pracownik && x.Code == item.Code && x.ReasonCode == item.ReasonCode && x.Period == item.Period && x.UnitType == item.UnitType).FirstOrDefault();
                if (exists is not null)
                {
                    exists.Units += item.Units;
                }
                else
                {
                    results.Add(item);
                }
            }
        }
        foreach (var nieobecnosc in pracownik.ZbiegiPracyIRodzicielstwa.Where(s => s.Okres.IsIntersected(period)))
        {
            var mapping = ExportVALTAROModule.GetInstance(pracownik).AbsZbiegMappings.GetMapping(nieobecnosc);
            if (mapping is not null && !string.IsNullOrWhiteSpace(mapping.Code))
            {
                if (!period.IsIntersected(nieobecnosc.Okres))
                {
                    //absences out of period are included for data cutoff
                    //but it it starts after data cutoff  should be excluded 
                    if (nieobecnosc.Okres.From >= period.To)
                    {
                        //if no mapping with future periods enabled we should skip it
                        if (!mapping.FuturePeriods)
                            continue;
                    }
                }
                // Hours are 8 per day scaled by WymiarEtatu, e.g. 0.5 over a 10-day Okres gives
                // 40; days are the Okres day count.
                double units = mapping.DaysHours == DaysHoursOption.Hours ? 8 * (double)nieobecnosc.WymiarEtatu * nieobecnosc.Okres.Days : nieobecnosc.Okres.Days;

                var item = new Result(pracownik.Kod, mapping.Code, mapping.ReasonCode, nieobecnosc.Okres, units, mapping.DaysHours, mapping.Condition);
                var exists = results.Where(x => x.Pracownik == item.Pracownik && x.Code == item.Code && x.ReasonCode == item.ReasonCode && x.Period == item.Period && x.UnitType == item.UnitType).FirstOrDefault();
                if (exists is not null)
                {
                    exists.Units += item.Units;
                }
                else
                {
                    results.Add(item);
                }
            }
        }
        return results;
    }

    /// <summary>
    /// A calculated absence that satisfies IAbsenceItem without being stored; the collector sets
    /// AcceptedExporters after calculation.
    /// </summary>
    public class Result : IAbsenceItem
    {
        public Result(string pracownikKod, string code, string reasonCode, FromTo period, double units, DaysHoursOption unitType, string condition)
        {
            Pracownik = pracownikKod;
            Code = code;
            ReasonCode = reasonCode;
            Period = period;
            Units = units;
            UnitType = unitType;            
            Condition = condition;
        }


        public DaysHoursOption UnitType { get; }


        public ExporterTypeOption AcceptedExporters { get; internal set; }             

        public string Pracownik { get; }
        public string Code { get; }


        /// <summary>
        /// Settable so that merged records can add to it.
        /// </summary>
        public double Units { get; set; }
        public FromTo Period { get; }
        /// <summary>
        /// The interface exposes the unit type as the enum's name, which the exporter compares with
        /// DaysHoursOption.Days.ToString() and the collector turns back into the enum with
        /// Enum.Parse.
        /// </summary>
        string ISnapshotItem.UnitType => UnitType.ToString();
        public string ReasonCode { get; }
        public string Condition { get; }
    }       
}
