using System;
using Soneta.Business;
using Soneta.Business.App;
using Soneta.Tools;
using DorbeNor.Enova.Export.VALTARO;
using Soneta.Config;
using Soneta.CRM;
using Soneta.KadryPlace;
using Soneta.Administration;
using Soneta.Core;
using Soneta.Czas;
using Soneta.Scheduler;
using Soneta.Types;

namespace DorbeNor.Enova.Export.VALTARO
{
	/// <summary>
	/// Klasa zawierająca rozszerzenia dla typów wykorzystanych w module.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("Soneta.CodeGenerators", "4")]
	public static class StaticsExportVALTAROModule
	{
		/// <summary>
		/// Rozszerzenie głównej klasy modułu.
		/// </summary>
		/// <param name="session">Obecna sesja danych</param>
		/// <returns>Główna klasa modułu</returns>
		public static ExportVALTAROModule GetExportVALTARO(this Session session) => ExportVALTAROModule.GetInstance(session);
		public static TResult Record<TResult>(this IRecordInvoker<Snapshot, TResult> row, Action<ExportVALTAROModule.SnapshotRecord> action)
		{ return row.InvokeAction(action, (rec, act) => ((Action<ExportVALTAROModule.SnapshotRecord>)act).Invoke((ExportVALTAROModule.SnapshotRecord)rec)); }
		public static TResult Record<TResult>(this IRecordInvoker<SnapshotItem, TResult> row, Action<ExportVALTAROModule.SnapshotItemRecord> action)
		{ return row.InvokeAction(action, (rec, act) => ((Action<ExportVALTAROModule.SnapshotItemRecord>)act).Invoke((ExportVALTAROModule.SnapshotItemRecord)rec)); }
		public static TResult Record<TResult>(this IRecordInvoker<SimpleScheduleItem, TResult> row, Action<ExportVALTAROModule.SimpleScheduleItemRecord> action)
		{ return row.InvokeAction(action, (rec, act) => ((Action<ExportVALTAROModule.SimpleScheduleItemRecord>)act).Invoke((ExportVALTAROModule.SimpleScheduleItemRecord)rec)); }
		public static TResult Record<TResult>(this IRecordInvoker<AbsenceMapping, TResult> row, Action<ExportVALTAROModule.AbsenceMappingRecord> action)
		{ return row.InvokeAction(action, (rec, act) => ((Action<ExportVALTAROModule.AbsenceMappingRecord>)act).Invoke((ExportVALTAROModule.AbsenceMappingRecord)rec)); }
		public static TResult Record<TResult>(this IRecordInvoker<AbsenceZbiegMapping, TResult> row, Action<ExportVALTAROModule.AbsenceZbiegMappingRecord> action)
		{ return row.InvokeAction(action, (rec, act) => ((Action<ExportVALTAROModule.AbsenceZbiegMappingRecord>)act).Invoke((ExportVALTAROModule.AbsenceZbiegMappingRecord)rec)); }
	}
}
