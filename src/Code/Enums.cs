/*
 * Option enums for the export: the unit choice, the data store kind, the exporter selection and
 * the snapshot item kind, with captions shown to the user.
 */
using Soneta.Types;
using System;

namespace DorbeNor.Enova.Export.VALTARO
{    
    public enum DaysHoursOption
    {
        [Caption("Dni")]
        Days,
        [Caption("Godziny")]
        Hours
    }

    public enum DataStoreNameType
    {
        [Caption("LocalDataStore")]
        LocalDataStore,
        [Caption("CreateFtpDataStore")]
        CreateFtpDataStore
    }

    /// <summary>
    /// Values are powers of two, so several exporters can be combined in one value; None (0) means
    /// no exporter is selected.
    /// </summary>
    [Flags]
    public enum ExporterTypeOption
    {
        [Caption("Brak")]
        None = 0,
        [Caption("Nieobecności - wszyscy pracownicy")]
        Absences = 1,
        [Caption("Nieobecności - pracownicy zwolnieni")]
        AbsencesTerminated = 2,
        [Caption("Limity urlopowe")]
        VacationBalances = 4,
        [Caption("Czas pracy pracownika")]
        WorkingTime = 8,
        [Caption("Kalendarz pracownika - wszyscy pracownicy")]
        PlannedWorkingTime = 16,
        [Caption("Kalendarz pracownika - zwolnieni")]
        PlannedWorkingTimeTerminated = 32
    }

    /// <summary>
    /// Numbering starts at 1, so a default zero value matches no item type.
    /// </summary>
    public enum SnapshotItemType
    {
        WorkingTime = 1,
        VacationBalance = 2,
        Absence = 3,
        PlannedWorkingTime = 4
    }
}
