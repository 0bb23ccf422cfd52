/*
 * Holds the names, codes and one year value used by the VALTARO report export as compile-time
 * constants in one static class.
 */
namespace DorbeNor.Enova.Export.VALTARO.Reports.Base
{
    /// <summary>
    /// Every member is const, so C# copies each value into the code that uses it; a changed value
    /// reaches another assembly only after that assembly is rebuilt.
    /// </summary>
    public static class VALTAROConsts
    {
        /// <summary>
        /// This is a plain int constant, not a date.
        /// </summary>
        public const int EarliestYearPossible = 1900;

        public const string EmployeeStatusFeatureName = "Employee Status";
        public const string TerminatedFeatureValue = "Terminated";

        /// <summary>
        /// These values keep their Polish diacritics and spaces as written; any change to spelling,
        /// case or spacing gives a different string under ordinal comparison.
        /// </summary>
        public const string HolidayLimitName = "Urlop wypoczynkowy";
        public const string AdditionalHolidayLimitName = "Urlop wypoczynkowy dodatkowy";
        public const string HolidayDayDefinitionCode = "Ś";
        public const string DayOffForPublicHolidayOnSaturdayDayDefinitionCode = "DW-ŚS";
        public const string AnnualLeaveAbsenceDefinitionCode = "UWYP";
        public const string SickLeaveAbsenceDefinitionCode = "ZCH";
        public const string SickLeaveZUSAbsenceDefinitionCode = "ZCHZUS";
        public const string CCFeatureName = "CC";
        public const string CCDescriptionFeatureName = "CC Description";
        public const string GradeCodeFeatureName = "Grade Code";
        public const string EmployeeLeaveStatus = "Leave of Absence";
        public const string AdditionalHolidayLimitDefinitionCode = "UWYPD";
        public const string TimeInLieuZoneDefinitionCode = "ONG";
        public const string HoursOverPartTimeLimitZoneDefinitionCode = "PND";
        public const string PaidOvertimeZoneDefinitionCode = "NP";
        public const string TimeOffForPrivatePurposesZoneDefinitionCode = "WP";
        public const string TimeOffForPrivatePurposesWorkedOffZoneDefinitionCode = "OWP";
        public const string DutyZoneDefinitionCode = "D";
        public const string OvertimeTakenAsTimeInLieuZoneDefinitionCode = "NDO";
        /// <summary>
        /// One string holds both a Polish and an English name, separated by a slash.
        /// </summary>
        public const string WorkingDayDefinitionName = "Dzień pracy/Work day";

        public const string AbsencesName = "Absences";
        public const string WorkingTimeName = "WorkingTime";
    }
}
