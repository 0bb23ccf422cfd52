namespace DorbeNor.Enova.Export.VALTARO;

using System;
using System.Linq;
using System.Text;
using Soneta.Business;
using Soneta.Business.App;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Soneta.Types;
using Soneta.Workflow;
using Soneta.Kasa;
using Soneta.Towary;
using Soneta.Ksiega;
using Soneta.CRM;
using Soneta.Core;

[GeneratedCode("Soneta.CodeGenerators", "4")]
public class ExportVALTAROModule : Soneta.Business.Module {
  #region ModuleInfo

  static ModuleInfo moduleInfo = new ModuleInfo((Session session) => new ExportVALTAROModule(session));
  
  #endregion

  #region Constructor

  ExportVALTAROModule(Session session)
  : base(session) {
  }
  
  #endregion

  #region Modules

  Soneta.Workflow.WorkflowModule moduleWorkflow;
  [Browsable(false)]
  public Soneta.Workflow.WorkflowModule Workflow => moduleWorkflow ??= WorkflowModule.GetInstance(Session);
  Soneta.Kasa.KasaModule moduleKasa;
  [Browsable(false)]
  public Soneta.Kasa.KasaModule Kasa => moduleKasa ??= KasaModule.GetInstance(Session);
  Soneta.Towary.TowaryModule moduleTowary;
  [Browsable(false)]
  public Soneta.Towary.TowaryModule Towary => moduleTowary ??= TowaryModule.GetInstance(Session);
  Soneta.Ksiega.KsiegaModule moduleKsiega;
  [Browsable(false)]
  public Soneta.Ksiega.KsiegaModule Ksiega => moduleKsiega ??= KsiegaModule.GetInstance(Session);
  Soneta.CRM.CRMModule moduleCRM;
  [Browsable(false)]
  public Soneta.CRM.CRMModule CRM => moduleCRM ??= CRMModule.GetInstance(Session);
  Soneta.Core.CoreModule moduleCore;
  [Browsable(false)]
  public Soneta.Core.CoreModule Core => moduleCore ??= CoreModule.GetInstance(Session);

  public static ExportVALTAROModule GetInstance(ISessionable session) {
    return (ExportVALTAROModule)session?.Session?.Modules[moduleInfo];
  }

  #endregion

  #region Tables

  public Snapshots Snapshots { get { return (Snapshots)Session.Tables[SnapshotsTableInfo]; } }
  public readonly static TableInfo SnapshotsTableInfo;
  static KeyInfo keyInfoSnapshotWgDateTime;
  public SnapshotItems SnapshotItems { get { return (SnapshotItems)Session.Tables[SnapshotItemsTableInfo]; } }
  public readonly static TableInfo SnapshotItemsTableInfo;
  static KeyInfo keyInfoSnapshotItemSnapshot;
  public SimSchItems SimSchItems { get { return (SimSchItems)Session.Tables[SimSchItemsTableInfo]; } }
  public readonly static TableInfo SimSchItemsTableInfo;
  static KeyInfo keyInfoSimpleScheduleItemWgInvokeDate;
  static KeyInfo keyInfoSimpleScheduleItemWgLocked;
  static KeyInfo keyInfoSimpleScheduleItemWgExporterTypeInvokeDateInvokeTime;
  public AbsMappings AbsMappings { get { return (AbsMappings)Session.Tables[AbsMappingsTableInfo]; } }
  public readonly static TableInfo AbsMappingsTableInfo;
  static KeyInfo keyInfoAbsenceMappingWgCondition;
  public AbsZbiegMappings AbsZbiegMappings { get { return (AbsZbiegMappings)Session.Tables[AbsZbiegMappingsTableInfo]; } }
  public readonly static TableInfo AbsZbiegMappingsTableInfo;
  static KeyInfo keyInfoAbsenceZbiegMappingWgCondition;
  #endregion

  #region Static constructor

  static ExportVALTAROModule() {
    SnapshotsTableInfo = new TableInfo.Create<Snapshots, Snapshot, SnapshotRecord>("Snapshot");
    KeyInfo keyInfo = new KeyInfo(SnapshotsTableInfo, table => new SnapshotTable.WgDateTimeKey(table));
    keyInfo.Name = "WgDateTime";
    keyInfo.KeyFields = new string[] { "DateTime", "ID" };
    keyInfoSnapshotWgDateTime = keyInfo;

    var snapshotItemsInfo = new TableInfo.Create<SnapshotItems, SnapshotItem, SnapshotItemRecord>("Snapshot");
    snapshotItemsInfo.SelectorFieldName = "Typ";
    SnapshotItemsTableInfo = snapshotItemsInfo;
    keyInfo = new KeyInfo(SnapshotItemsTableInfo, table => new SnapshotItemTable.SnapshotRelation(table));
    keyInfo.Name = "Items";
    keyInfo.RelationTo = "Snapshot";
    keyInfo.DeleteCascade = true;
    keyInfo.PrimaryRelation = true;
    keyInfo.Guided = RelationGuidedType.Inner;
    keyInfo.CollectionName = "Items";
    keyInfo.SubTableCreator = (SubTable st, Row row) => new SubTable<SnapshotItem>(st, row);
    keyInfo.PrimaryKey = true;
    keyInfo.KeyFields = new string[] { "Snapshot", "ID" };
    keyInfoSnapshotItemSnapshot = keyInfo;

    SimSchItemsTableInfo = new TableInfo.Create<SimSchItems, SimpleScheduleItem, SimpleScheduleItemRecord>("SimpleSc");
    keyInfo = new KeyInfo(SimSchItemsTableInfo, table => new SimpleScheduleItemTable.WgInvokeDateKey(table));
    keyInfo.Name = "WgInvokeDate";
    keyInfo.KeyFields = new string[] { "InvokeDate", "ID" };
    keyInfoSimpleScheduleItemWgInvokeDate = keyInfo;
    keyInfo = new KeyInfo(SimSchItemsTableInfo, table => new SimpleScheduleItemTable.WgLockedKey(table));
    keyInfo.Name = "WgLocked";
    keyInfo.PrimaryKey = true;
    keyInfo.KeyFields = new string[] { "Locked", "ID" };
    keyInfoSimpleScheduleItemWgLocked = keyInfo;
    keyInfo = new KeyInfo(SimSchItemsTableInfo, table => new SimpleScheduleItemTable.WgExporterTypeInvokeDateInvokeTimeKey(table));
    keyInfo.Name = "WgExporterTypeInvokeDateInvokeTime";
    keyInfo.Unique = true;
    keyInfo.KeyFields = new string[] { "ExporterType", "InvokeDate", "InvokeTime" };
    keyInfoSimpleScheduleItemWgExporterTypeInvokeDateInvokeTime = keyInfo;

    AbsMappingsTableInfo = new TableInfo.Create<AbsMappings, AbsenceMapping, AbsenceMappingRecord>("AbsenceM");
    keyInfo = new KeyInfo(AbsMappingsTableInfo, table => new AbsenceMappingTable.WgConditionKey(table));
    keyInfo.Name = "WgCondition";
    keyInfo.Unique = true;
    keyInfo.PrimaryKey = true;
    keyInfo.KeyFields = new string[] { "Condition" };
    keyInfoAbsenceMappingWgCondition = keyInfo;

    AbsZbiegMappingsTableInfo = new TableInfo.Create<AbsZbiegMappings, AbsenceZbiegMapping, AbsenceZbiegMappingRecord>("AbsenceZ");
    keyInfo = new KeyInfo(AbsZbiegMappingsTableInfo, table => new AbsenceZbiegMappingTable.WgConditionKey(table));
    keyInfo.Name = "WgCondition";
    keyInfo.Unique = true;
    keyInfo.PrimaryKey = true;
    keyInfo.KeyFields = new string[] { "Condition" };
    keyInfoAbsenceZbiegMappingWgCondition = keyInfo;
  }

  #endregion

  #region Snapshot

  public abstract class SnapshotTable : Table {

    protected SnapshotTable() {
    }

    public WgDateTimeKey WgDateTime { get { return (WgDateTimeKey)Session.Keys[keyInfoSnapshotWgDateTime]; } }
     
    public ExportVALTAROModule Module { get { return (ExportVALTAROModule)base.Module; } }

    public IQueryable<Snapshot> AsQuery() {
      return AsQuery<Snapshot>();
    }

    public Snapshot this[int id] { get { return (Snapshot)base[id]; } }
    public Snapshot[] this[int[] ids] { get { return (Snapshot[])base[ids]; } }

    protected override Row CreateRow(RowCreator creator) {
      return new Snapshot() ;
    }

    [Soneta.Langs.TranslateIgnore]
    protected sealed override void PrepareNames(StringBuilder names, string divider) {
      names.Append(divider);
      names.Append("DateTime");
      names.Append(divider);
      names.Append("Name");
      names.Append(divider);
      names.Append("PeriodFrom");
      names.Append(divider);
      names.Append("PeriodTo");
      names.Append(divider);
      names.Append("ItemTypeName");
      names.Append(divider);
      names.Append("FileName");
      names.Append(divider);
      names.Append("ExporterType");
    }
		  
    public class WgDateTimeKey : Key<Snapshot> {
      internal WgDateTimeKey(Table table)
        : base(table) {
      }

      protected override object[] GetData(Row row, Record rec) {
        return new object[] { ((SnapshotRecord)rec).DateTime,
                row.ID};
      }

      public SubTable<Snapshot> this[System.DateTime datetime] {
        get { return new SubTable<Snapshot>(this, datetime); }
      }
    }
  }
  public abstract class SnapshotRow : Row {
    SnapshotRecord record;
    protected override void AssignRecord(Record rec) {
      this.record = (SnapshotRecord)rec;
    }
    protected SnapshotRow()
    : base(true) {
    }

    protected override Row PrimaryRow {
      get { return null; }
    }

    public System.DateTime DateTime {
      get {
        if (record is null) GetRecord();
        return record.DateTime;
      }
      set {
        SnapshotSchema.DateTimeBeforeEdit?.Invoke(this, ref value);
        GetEdit(record is null, false);
        this.record.DateTime = value;
        if (State != RowState.Detached) ResyncSet(keyInfoSnapshotWgDateTime);
        SnapshotSchema.DateTimeAfterEdit?.Invoke(this);
      }
    }
    public const int NameLength = 255;
    [Soneta.Types.MaxLengthAttribute(255)]
    public System.String Name {
      get {
        if (record is null) GetRecord();
        return record.Name;
      }
      set {
        SnapshotSchema.NameBeforeEdit?.Invoke(this, ref value);
        if (value != null)
          value = value.TrimEnd();
        if (value.Length > 255)
          throw new ValueToLongException(this, "Name", 255);
        GetEdit(record is null, false);
        this.record.Name = value;
        SnapshotSchema.NameAfterEdit?.Invoke(this);
      }
    }
    public Soneta.Types.FromTo Period {
      get {
        if (record is null) GetRecord();
        return record.Period;
      }
      set {
        SnapshotSchema.PeriodBeforeEdit?.Invoke(this, ref value);
        GetEdit(record is null, false);
        this.record.Period = value;
        SnapshotSchema.PeriodAfterEdit?.Invoke(this);
      }
    }
    public const int ItemTypeNameLength = 255;
    [Soneta.Types.MaxLengthAttribute(255)]
    [Browsable(false)]
    public System.String ItemTypeName {
      get {
        if (record is null) GetRecord();
        return record.ItemTypeName;
      }
      set {
        SnapshotSchema.ItemTypeNameBeforeEdit?.Invoke(this, ref value);
        if (value != null)
          value = value.TrimEnd();
        if (value.Length > 255)
          throw new ValueToLongException(this, "ItemTypeName", 255);
        GetEdit(record is null, false);
        this.record.ItemTypeName = value;
        SnapshotSchema.ItemTypeNameAfterEdit?.Invoke(this);
      }
    }
    [Browsable(false)]
    public Soneta.Business.MemoBin FileData {
      get {
        if (record is null) GetRecord();
        if (record.FileData is null) record.FileData = CreateMemoBin("FileData");
        return record.FileData;
      }
      set {
        SnapshotSchema.FileDataBeforeEdit?.Invoke(this, ref value);
        GetEdit(record is null, false);
        this.record.FileData = value;
        SnapshotSchema.FileDataAfterEdit?.Invoke(this);
      }
    }
    public const int FileNameLength = 255;
    [Soneta.Types.MaxLengthAttribute(255)]
    public System.String FileName {
      get {
        if (record is null) GetRecord();
        return record.FileName;
      }
      set {
        SnapshotSchema.FileNameBeforeEdit?.Invoke(this, ref value);
        if (value != null)
          value = value.TrimEnd();
        if (value.Length > 255)
          throw new ValueToLongException(this, "FileName", 255);
        GetEdit(record is null, false);
        this.record.FileName = value;
        SnapshotSchema.FileNameAfterEdit?.Invoke(this);
      }
    }
    public ExporterTypeOption ExporterType {
      get {
        if (record is null) GetRecord();
        return record.ExporterType;
      }
      set {
        SnapshotSchema.ExporterTypeBeforeEdit?.Invoke(this, ref value);
        GetEdit(record is null, false);
        this.record.ExporterType = value;
        SnapshotSchema.ExporterTypeAfterEdit?.Invoke(this);
      }
    }

    [ChildTable("SnapshotItem", "DorbeNor.Enova.Export.VALTARO.SnapshotItem", "Snapshot")]
    public SubTable<SnapshotItem> Items { get { return (SubTable<SnapshotItem>)Table.Module.SnapshotItems.WgSnapshot.CreateSubTable(this); } }

    [Browsable(false)]
    public new Snapshots Table => (Snapshots)base.Table;

    [Browsable(false)]
    public ExportVALTAROModule Module { get { return Table.Module; } }

    protected override TableInfo TableInfo {
      get { return SnapshotsTableInfo; }
    }

    public sealed override AccessRights GetObjectRight() {
      AccessRights rights = CalcObjectRight();
      SnapshotSchema.OnCalcObjectRight?.Invoke(this, ref rights);
      return rights;
    }

    protected sealed override AccessRights GetParentsObjectRight() {
      AccessRights rights = CalcParentsObjectRight();
      SnapshotSchema.OnCalcParentsObjectRight?.Invoke(this, ref rights);
      return rights;
    }
    protected override bool CalcReadOnly() {
      bool ret = false;
      SnapshotSchema.OnCalcReadOnly?.Invoke(this, ref ret); return ret;
    }

    protected override void OnAdded() {
      base.OnAdded();
      SnapshotSchema.OnAdded?.Invoke(this);
    }
    protected override void OnLoaded() {
      base.OnLoaded();
      SnapshotSchema.OnLoaded?.Invoke(this);
    }
    protected override void OnEditing() {
      base.OnEditing();
      SnapshotSchema.OnEditing?.Invoke(this);
    }
    protected override void OnDeleting() {
      base.OnDeleting();
      SnapshotSchema.OnDeleting?.Invoke(this);
    }
    protected override void OnDeleted() {
      base.OnDeleted();
      SnapshotSchema.OnDeleted?.Invoke(this);
    }
    protected override void OnRepacked() {
      base.OnRepacked();
      SnapshotSchema.OnRepacked?.Invoke(this);
    }
  }
  public sealed class SnapshotRecord : Record {
    public System.DateTime DateTime;
    [MaxLengthAttribute(255)]
    public System.String Name = "";
    public Soneta.Types.FromTo Period;
    [MaxLengthAttribute(255)]
    public System.String ItemTypeName = "";
    public Soneta.Business.MemoBin FileData;
    [MaxLengthAttribute(255)]
    public System.String FileName = "";
    public ExporterTypeOption ExporterType;
    public override Record Clone() {
      SnapshotRecord clone = (SnapshotRecord)MemberwiseClone();
      if (FileData != null) clone.FileData = FileData.Clone();
      return clone;
    }

    public override void Load(RecordReader creator) {
      this.DateTime = creator.Read_datetime();
      this.Name = creator.Read_string();
      this.Period = creator.Read_FromTo();
      this.ItemTypeName = creator.Read_string();
      this.FileName = creator.Read_string();
      this.ExporterType = (ExporterTypeOption)creator.Read_int();
    }
  }
  public static class SnapshotSchema {
    internal static RowDelegate<SnapshotRow, System.DateTime> DateTimeBeforeEdit;
    internal static RowDelegate<SnapshotRow> DateTimeAfterEdit;
    internal static RowDelegate<SnapshotRow, string> NameBeforeEdit;
    internal static RowDelegate<SnapshotRow> NameAfterEdit;
    internal static RowDelegate<SnapshotRow, FromTo> PeriodBeforeEdit;
    internal static RowDelegate<SnapshotRow> PeriodAfterEdit;
    internal static RowDelegate<SnapshotRow, string> ItemTypeNameBeforeEdit;
    internal static RowDelegate<SnapshotRow> ItemTypeNameAfterEdit;
    internal static RowDelegate<SnapshotRow, MemoBin> FileDataBeforeEdit;
    internal static RowDelegate<SnapshotRow> FileDataAfterEdit;
    internal static RowDelegate<SnapshotRow, string> FileNameBeforeEdit;
    internal static RowDelegate<SnapshotRow> FileNameAfterEdit;
    internal static RowDelegate<SnapshotRow, ExporterTypeOption> ExporterTypeBeforeEdit;
    internal static RowDelegate<SnapshotRow> ExporterTypeAfterEdit;
    internal static RowDelegate<SnapshotRow> OnLoaded;
    internal static RowDelegate<SnapshotRow> OnAdded;
    internal static RowDelegate<SnapshotRow> OnEditing;
    internal static RowDelegate<SnapshotRow> OnDeleting;
    internal static RowDelegate<SnapshotRow> OnDeleted;
    internal static RowDelegate<SnapshotRow> OnRepacked;
    internal static RowAccessRightsDelegate<SnapshotRow> OnCalcObjectRight;
    internal static RowAccessRightsDelegate<SnapshotRow> OnCalcParentsObjectRight;
    internal static RowReadOnlyDelegate<SnapshotRow> OnCalcReadOnly;
    public static void AddDateTimeBeforeEdit(RowDelegate<SnapshotRow, System.DateTime> value) {
      DateTimeBeforeEdit = (RowDelegate<SnapshotRow, System.DateTime>)Delegate.Combine(DateTimeBeforeEdit, value);
    }
    public static void AddDateTimeAfterEdit(RowDelegate<SnapshotRow> value) {
      DateTimeAfterEdit = (RowDelegate<SnapshotRow>)Delegate.Combine(DateTimeAfterEdit, value);
    }
    public static void AddNameBeforeEdit(RowDelegate<SnapshotRow, string> value) {
      NameBeforeEdit = (RowDelegate<SnapshotRow, string>)Delegate.Combine(NameBeforeEdit, value);
    }
    public static void AddNameAfterEdit(RowDelegate<SnapshotRow> value) {
      NameAfterEdit = (RowDelegate<SnapshotRow>)Delegate.Combine(NameAfterEdit, value);
    }
    public static void AddPeriodBeforeEdit(RowDelegate<SnapshotRow, FromTo> value) {
      PeriodBeforeEdit = (RowDelegate<SnapshotRow, FromTo>)Delegate.Combine(PeriodBeforeEdit, value);
    }
    public static void AddPeriodAfterEdit(RowDelegate<SnapshotRow> value) {
      PeriodAfterEdit = (RowDelegate<SnapshotRow>)Delegate.Combine(PeriodAfterEdit, value);
    }
    public static void AddItemTypeNameBeforeEdit(RowDelegate<SnapshotRow, string> value) {
      ItemTypeNameBeforeEdit = (RowDelegate<SnapshotRow, string>)Delegate.Combine(ItemTypeNameBeforeEdit, value);
    }
    public static void AddItemTypeNameAfterEdit(RowDelegate<SnapshotRow> value) {
      ItemTypeNameAfterEdit = (RowDelegate<SnapshotRow>)Delegate.Combine(ItemTypeNameAfterEdit, value);
    }
    public static void AddFileDataBeforeEdit(RowDelegate<SnapshotRow, MemoBin> value) {
      FileDataBeforeEdit = (RowDelegate<SnapshotRow, MemoBin>)Delegate.Combine(FileDataBeforeEdit, value);
    }
    public static void AddFileDataAfterEdit(RowDelegate<SnapshotRow> value) {
      FileDataAfterEdit = (RowDelegate<SnapshotRow>)Delegate.Combine(FileDataAfterEdit, value);
    }
    public static void AddFileNameBeforeEdit(RowDelegate<SnapshotRow, string> value) {
      FileNameBeforeEdit = (RowDelegate<SnapshotRow, string>)Delegate.Combine(FileNameBeforeEdit, value);
    }
    public static void AddFileNameAfterEdit(RowDelegate<SnapshotRow> value) {
      FileNameAfterEdit = (RowDelegate<SnapshotRow>)Delegate.Combine(FileNameAfterEdit, value);
    }
    public static void AddExporterTypeBeforeEdit(RowDelegate<SnapshotRow, ExporterTypeOption> value) {
      ExporterTypeBeforeEdit = (RowDelegate<SnapshotRow, ExporterTypeOption>)Delegate.Combine(ExporterTypeBeforeEdit, value);
    }
    public static void AddExporterTypeAfterEdit(RowDelegate<SnapshotRow> value) {
      ExporterTypeAfterEdit = (RowDelegate<SnapshotRow>)Delegate.Combine(ExporterTypeAfterEdit, value);
    }
    public static void AddOnLoaded(RowDelegate<SnapshotRow> value) {
      OnLoaded = (RowDelegate<SnapshotRow>)Delegate.Combine(OnLoaded, value);
    }
    public static void AddOnAdded(RowDelegate<SnapshotRow> value) {
      OnAdded = (RowDelegate<SnapshotRow>)Delegate.Combine(OnAdded, value);
    }
    public static void AddOnEditing(RowDelegate<SnapshotRow> value) {
      OnEditing = (RowDelegate<SnapshotRow>)Delegate.Combine(OnEditing, value);
    }
    public static void AddOnDeleting(RowDelegate<SnapshotRow> value) {
      OnDeleting = (RowDelegate<SnapshotRow>)Delegate.Combine(OnDeleting, value);
    }
    public static void AddOnDeleted(RowDelegate<SnapshotRow> value) {
      OnDeleted = (RowDelegate<SnapshotRow>)Delegate.Combine(OnDeleted, value);
    }
    public static void AddOnRepacked(RowDelegate<SnapshotRow> value) {
      OnRepacked = (RowDelegate<SnapshotRow>)Delegate.Combine(OnRepacked, value);
    }
    public static void AddOnCalcObjectRight(RowAccessRightsDelegate<SnapshotRow> value) {
      OnCalcObjectRight = (RowAccessRightsDelegate<SnapshotRow>)Delegate.Combine(OnCalcObjectRight, value);
    }
    public static void AddOnCalcParentsObjectRight(RowAccessRightsDelegate<SnapshotRow> value) {
      OnCalcParentsObjectRight = (RowAccessRightsDelegate<SnapshotRow>)Delegate.Combine(OnCalcParentsObjectRight, value);
    }
    public static void AddOnCalcReadOnly(RowReadOnlyDelegate<SnapshotRow> value) {
      OnCalcReadOnly = (RowReadOnlyDelegate<SnapshotRow>)Delegate.Combine(OnCalcReadOnly, value);
    }
  }
  #endregion
  
  #region SnapshotItem

  public abstract class SnapshotItemTable : Table {

    protected SnapshotItemTable() {
    }

    public SnapshotRelation WgSnapshot { get { return (SnapshotRelation)Session.Keys[keyInfoSnapshotItemSnapshot]; } }
     
    public ExportVALTAROModule Module { get { return (ExportVALTAROModule)base.Module; } }

    public IQueryable<SnapshotItem> AsQuery() {
      return AsQuery<SnapshotItem>();
    }

    public SnapshotItem this[int id] { get { return (SnapshotItem)base[id]; } }
    public SnapshotItem[] this[int[] ids] { get { return (SnapshotItem[])base[ids]; } }

    protected override Row CreateRow(RowCreator creator) {
      return base.CreateRow((int)((SnapshotItemRecord)creator.Record).Typ, creator);
    }

    [Soneta.Langs.TranslateIgnore]
    protected sealed override void PrepareNames(StringBuilder names, string divider) {
      names.Append(divider);
      names.Append("Typ");
      names.Append(divider);
      names.Append("Snapshot");
      names.Append(divider);
      names.Append("PeriodFrom");
      names.Append(divider);
      names.Append("PeriodTo");
      names.Append(divider);
      names.Append("Pracownik");
      names.Append(divider);
      names.Append("Code");
      names.Append(divider);
      names.Append("ReasonCode");
      names.Append(divider);
      names.Append("Units");
      names.Append(divider);
      names.Append("UnitType");
      names.Append(divider);
      names.Append("Tag");
      names.Append(divider);
      names.Append("AcceptedExporters");
      names.Append(divider);
      names.Append("SupportedViews");
    }
		  
    public class SnapshotRelation : Key<SnapshotItem> {
      internal SnapshotRelation(Table table)
        : base(table) {
      }

      protected override object[] GetData(Row row, Record rec) {
        return new object[] { ((SnapshotItemRecord)rec).Snapshot,
                row.ID};
      }

      public SubTable<SnapshotItem> this[Snapshot snapshot] {
        get { return new SubTable<SnapshotItem>(this, snapshot); }
      }
    }
  }
  public abstract class SnapshotItemRow : Row {
    SnapshotItemRecord record;
    protected override void AssignRecord(Record rec) {
      this.record = (SnapshotItemRecord)rec;
    }
    protected SnapshotItemRow(RowCreator creator)
    : base(false) {
    }
    protected SnapshotItemRow([Required] SnapshotItemType typ, [Required] Snapshot snapshot)
    : base(true) {
      if (typ == 0) throw new RequiredException(this, "Typ");
      if (snapshot == null) throw new RequiredException(this, "Snapshot");
      GetRecord();
      record.Typ = typ;
      record.Snapshot = snapshot;
    }

    protected override Row PrimaryRow {
      get { return Snapshot; }
    }

    [Required]
    public SnapshotItemType Typ {
      get {
        if (record is null) GetRecord();
        return record.Typ;
      }
    }
    [Required]
    public Snapshot Snapshot {
      get {
        if (record is null) GetRecord();
        return (Snapshot)GetRowReference(ref record.Snapshot);
      }
    }
    public Soneta.Types.FromTo Period {
      get {
        if (record is null) GetRecord();
        return record.Period;
      }
      set {
        SnapshotItemSchema.PeriodBeforeEdit?.Invoke(this, ref value);
        GetEdit(record is null, false);
        this.record.Period = value;
        SnapshotItemSchema.PeriodAfterEdit?.Invoke(this);
      }
    }
    public const int PracownikLength = 255;
    [Soneta.Types.MaxLengthAttribute(255)]
    public System.String Pracownik {
      get {
        if (record is null) GetRecord();
        return record.Pracownik;
      }
      set {
        SnapshotItemSchema.PracownikBeforeEdit?.Invoke(this, ref value);
        if (value != null)
          value = value.TrimEnd();
        if (value.Length > 255)
          throw new ValueToLongException(this, "Pracownik", 255);
        GetEdit(record is null, false);
        this.record.Pracownik = value;
        SnapshotItemSchema.PracownikAfterEdit?.Invoke(this);
      }
    }
    public const int CodeLength = 255;
    [Soneta.Types.MaxLengthAttribute(255)]
    public System.String Code {
      get {
        if (record is null) GetRecord();
        return record.Code;
      }
      set {
        SnapshotItemSchema.CodeBeforeEdit?.Invoke(this, ref value);
        if (value != null)
          value = value.TrimEnd();
        if (value.Length > 255)
          throw new ValueToLongException(this, "Code", 255);
        GetEdit(record is null, false);
        this.record.Code = value;
        SnapshotItemSchema.CodeAfterEdit?.Invoke(this);
      }
    }
    public const int ReasonCodeLength = 255;
    [Soneta.Types.MaxLengthAttribute(255)]
    public System.String ReasonCode {
      get {
        if (record is null) GetRecord();
        return record.ReasonCode;
      }
      set {
        SnapshotItemSchema.ReasonCodeBeforeEdit?.Invoke(this, ref value);
        if (value != null)
          value = value.TrimEnd();
        if (value.Length > 255)
          throw new ValueToLongException(this, "ReasonCode", 255);
        GetEdit(record is null, false);
        this.record.ReasonCode = value;
        SnapshotItemSchema.ReasonCodeAfterEdit?.Invoke(this);
      }
    }
    public double Units {
      get {
        if (record is null) GetRecord();
        return record.Units;
      }
      set {
        SnapshotItemSchema.UnitsBeforeEdit?.Invoke(this, ref value);
        GetEdit(record is null, false);
        this.record.Units = value;
        SnapshotItemSchema.UnitsAfterEdit?.Invoke(this);
      }
    }
    public const int UnitTypeLength = 255;
    [Soneta.Types.MaxLengthAttribute(255)]
    public System.String UnitType {
      get {
        if (record is null) GetRecord();
        return record.UnitType;
      }
      set {
        SnapshotItemSchema.UnitTypeBeforeEdit?.Invoke(this, ref value);
        if (value != null)
          value = value.TrimEnd();
        if (value.Length > 255)
          throw new ValueToLongException(this, "UnitType", 255);
        GetEdit(record is null, false);
        this.record.UnitType = value;
        SnapshotItemSchema.UnitTypeAfterEdit?.Invoke(this);
      }
    }
    public const int TagLength = 255;
    [Soneta.Types.MaxLengthAttribute(255)]
    public System.String Tag {
      get {
        if (record is null) GetRecord();
        return record.Tag;
      }
      set {
        SnapshotItemSchema.TagBeforeEdit?.Invoke(this, ref value);
        if (value != null)
          value = value.TrimEnd();
        if (value.Length > 255)
          throw new ValueToLongException(this, "Tag", 255);
        GetEdit(record is null, false);
        this.record.Tag = value;
        SnapshotItemSchema.TagAfterEdit?.Invoke(this);
      }
    }
    public virtual ExporterTypeOption AcceptedExporters {
      get {
        if (record is null) GetRecord();
        return record.AcceptedExporters;
      }
      set {
        SnapshotItemSchema.AcceptedExportersBeforeEdit?.Invoke(this, ref value);
        GetEdit(record is null, false);
        this.record.AcceptedExporters = value;
        SnapshotItemSchema.AcceptedExportersAfterEdit?.Invoke(this);
      }
    }
    public const int SupportedViewsLength = 255;
    [MaxLengthAttribute(255)]
    public virtual System.String SupportedViews {
      get {
        if (record is null) GetRecord();
        return record.SupportedViews;
      }
      set {
        SnapshotItemSchema.SupportedViewsBeforeEdit?.Invoke(this, ref value);
        if (value != null)
          value = value.TrimEnd();
        if (value.Length > 255)
          throw new ValueToLongException(this, "SupportedViews", 255);
        GetEdit(record is null, false);
        this.record.SupportedViews = value;
        SnapshotItemSchema.SupportedViewsAfterEdit?.Invoke(this);
      }
    }

    [Browsable(false)]
    public new SnapshotItems Table => (SnapshotItems)base.Table;

    [Browsable(false)]
    public ExportVALTAROModule Module { get { return Table.Module; } }

    protected override TableInfo TableInfo {
      get { return SnapshotItemsTableInfo; }
    }

    public sealed override AccessRights GetObjectRight() {
      AccessRights rights = CalcObjectRight();
      SnapshotItemSchema.OnCalcObjectRight?.Invoke(this, ref rights);
      return rights;
    }

    protected sealed override AccessRights GetParentsObjectRight() {
      AccessRights rights = CalcParentsObjectRight();
      SnapshotItemSchema.OnCalcParentsObjectRight?.Invoke(this, ref rights);
      return rights;
    }
    protected override bool CalcReadOnly() {
      bool ret = false;
      SnapshotItemSchema.OnCalcReadOnly?.Invoke(this, ref ret); return ret;
    }

    protected override void OnAdded() {
      base.OnAdded();
      SnapshotItemSchema.OnAdded?.Invoke(this);
    }
    protected override void OnLoaded() {
      base.OnLoaded();
      SnapshotItemSchema.OnLoaded?.Invoke(this);
    }
    protected override void OnEditing() {
      base.OnEditing();
      SnapshotItemSchema.OnEditing?.Invoke(this);
    }
    protected override void OnDeleting() {
      base.OnDeleting();
      SnapshotItemSchema.OnDeleting?.Invoke(this);
    }
    protected override void OnDeleted() {
      base.OnDeleted();
      SnapshotItemSchema.OnDeleted?.Invoke(this);
    }
    protected override void OnRepacked() {
      base.OnRepacked();
      SnapshotItemSchema.OnRepacked?.Invoke(this);
    }
    protected override void LockGuidedRoot() {
      base.LockGuidedRoot(Snapshot);
    }
    public override GuidedRow? GetGuidedRoot() {
      return Snapshot?.GetGuidedRoot();
    }
  }
  public sealed class SnapshotItemRecord : Record {
    [Required]
    public SnapshotItemType Typ;
    [Required]
    [ParentTable("Snapshot")]
    public IRow Snapshot;
    public Soneta.Types.FromTo Period;
    [MaxLengthAttribute(255)]
    public System.String Pracownik = "";
    [MaxLengthAttribute(255)]
    public System.String Code = "";
    [MaxLengthAttribute(255)]
    public System.String ReasonCode = "";
    public double Units;
    [MaxLengthAttribute(255)]
    public System.String UnitType = "";
    [MaxLengthAttribute(255)]
    public System.String Tag = "";
    public ExporterTypeOption AcceptedExporters;
    [MaxLengthAttribute(255)]
    public System.String SupportedViews = "";
    public override Record Clone() {
      return (SnapshotItemRecord)MemberwiseClone();
    }

    public override void Load(RecordReader creator) {
      this.Typ = (SnapshotItemType)creator.Read_int();
      this.Snapshot = creator.Read_Row(SnapshotsTableInfo);
      this.Period = creator.Read_FromTo();
      this.Pracownik = creator.Read_string();
      this.Code = creator.Read_string();
      this.ReasonCode = creator.Read_string();
      this.Units = creator.Read_double();
      this.UnitType = creator.Read_string();
      this.Tag = creator.Read_string();
      this.AcceptedExporters = (ExporterTypeOption)creator.Read_int();
      this.SupportedViews = creator.Read_string();
    }
  }
  public static class SnapshotItemSchema {
    internal static RowDelegate<SnapshotItemRow, FromTo> PeriodBeforeEdit;
    internal static RowDelegate<SnapshotItemRow> PeriodAfterEdit;
    internal static RowDelegate<SnapshotItemRow, string> PracownikBeforeEdit;
    internal static RowDelegate<SnapshotItemRow> PracownikAfterEdit;
    internal static RowDelegate<SnapshotItemRow, string> CodeBeforeEdit;
    internal static RowDelegate<SnapshotItemRow> CodeAfterEdit;
    internal static RowDelegate<SnapshotItemRow, string> ReasonCodeBeforeEdit;
    internal static RowDelegate<SnapshotItemRow> ReasonCodeAfterEdit;
    internal static RowDelegate<SnapshotItemRow, double> UnitsBeforeEdit;
    internal static RowDelegate<SnapshotItemRow> UnitsAfterEdit;
    internal static RowDelegate<SnapshotItemRow, string> UnitTypeBeforeEdit;
    internal static RowDelegate<SnapshotItemRow> UnitTypeAfterEdit;
    internal static RowDelegate<SnapshotItemRow, string> TagBeforeEdit;
    internal static RowDelegate<SnapshotItemRow> TagAfterEdit;
    internal static RowDelegate<SnapshotItemRow, ExporterTypeOption> AcceptedExportersBeforeEdit;
    internal static RowDelegate<SnapshotItemRow> AcceptedExportersAfterEdit;
    internal static RowDelegate<SnapshotItemRow, string> SupportedViewsBeforeEdit;
    internal static RowDelegate<SnapshotItemRow> SupportedViewsAfterEdit;
    internal static RowDelegate<SnapshotItemRow> OnLoaded;
    internal static RowDelegate<SnapshotItemRow> OnAdded;
    internal static RowDelegate<SnapshotItemRow> OnEditing;
    internal static RowDelegate<SnapshotItemRow> OnDeleting;
    internal static RowDelegate<SnapshotItemRow> OnDeleted;
    internal static RowDelegate<SnapshotItemRow> OnRepacked;
    internal static RowAccessRightsDelegate<SnapshotItemRow> OnCalcObjectRight;
    internal static RowAccessRightsDelegate<SnapshotItemRow> OnCalcParentsObjectRight;
    internal static RowReadOnlyDelegate<SnapshotItemRow> OnCalcReadOnly;
    public static void AddPeriodBeforeEdit(RowDelegate<SnapshotItemRow, FromTo> value) {
      PeriodBeforeEdit = (RowDelegate<SnapshotItemRow, FromTo>)Delegate.Combine(PeriodBeforeEdit, value);
    }
    public static void AddPeriodAfterEdit(RowDelegate<SnapshotItemRow> value) {
      PeriodAfterEdit = (RowDelegate<SnapshotItemRow>)Delegate.Combine(PeriodAfterEdit, value);
    }
    public static void AddPracownikBeforeEdit(RowDelegate<SnapshotItemRow, string> value) {
      PracownikBeforeEdit = (RowDelegate<SnapshotItemRow, string>)Delegate.Combine(PracownikBeforeEdit, value);
    }
    public static void AddPracownikAfterEdit(RowDelegate<SnapshotItemRow> value) {
      PracownikAfterEdit = (RowDelegate<SnapshotItemRow>)Delegate.Combine(PracownikAfterEdit, value);
    }
    public static void AddCodeBeforeEdit(RowDelegate<SnapshotItemRow, string> value) {
      CodeBeforeEdit = (RowDelegate<SnapshotItemRow, string>)Delegate.Combine(CodeBeforeEdit, value);
    }
    public static void AddCodeAfterEdit(RowDelegate<SnapshotItemRow> value) {
      CodeAfterEdit = (RowDelegate<SnapshotItemRow>)Delegate.Combine(CodeAfterEdit, value);
    }
    public static void AddReasonCodeBeforeEdit(RowDelegate<SnapshotItemRow, string> value) {
      ReasonCodeBeforeEdit = (RowDelegate<SnapshotItemRow, string>)Delegate.Combine(ReasonCodeBeforeEdit, value);
    }
    public static void AddReasonCodeAfterEdit(RowDelegate<SnapshotItemRow> value) {
      ReasonCodeAfterEdit = (RowDelegate<SnapshotItemRow>)Delegate.Combine(ReasonCodeAfterEdit, value);
    }
    public static void AddUnitsBeforeEdit(RowDelegate<SnapshotItemRow, double> value) {
      UnitsBeforeEdit = (RowDelegate<SnapshotItemRow, double>)Delegate.Combine(UnitsBeforeEdit, value);
    }
    public static void AddUnitsAfterEdit(RowDelegate<SnapshotItemRow> value) {
      UnitsAfterEdit = (RowDelegate<SnapshotItemRow>)Delegate.Combine(UnitsAfterEdit, value);
    }
    public static void AddUnitTypeBeforeEdit(RowDelegate<SnapshotItemRow, string> value) {
      UnitTypeBeforeEdit = (RowDelegate<SnapshotItemRow, string>)Delegate.Combine(UnitTypeBeforeEdit, value);
    }
    public static void AddUnitTypeAfterEdit(RowDelegate<SnapshotItemRow> value) {
      UnitTypeAfterEdit = (RowDelegate<SnapshotItemRow>)Delegate.Combine(UnitTypeAfterEdit, value);
    }
    public static void AddTagBeforeEdit(RowDelegate<SnapshotItemRow, string> value) {
      TagBeforeEdit = (RowDelegate<SnapshotItemRow, string>)Delegate.Combine(TagBeforeEdit, value);
    }
    public static void AddTagAfterEdit(RowDelegate<SnapshotItemRow> value) {
      TagAfterEdit = (RowDelegate<SnapshotItemRow>)Delegate.Combine(TagAfterEdit, value);
    }
    public static void AddAcceptedExportersBeforeEdit(RowDelegate<SnapshotItemRow, ExporterTypeOption> value) {
      AcceptedExportersBeforeEdit = (RowDelegate<SnapshotItemRow, ExporterTypeOption>)Delegate.Combine(AcceptedExportersBeforeEdit, value);
    }
    public static void AddAcceptedExportersAfterEdit(RowDelegate<SnapshotItemRow> value) {
      AcceptedExportersAfterEdit = (RowDelegate<SnapshotItemRow>)Delegate.Combine(AcceptedExportersAfterEdit, value);
    }
    public static void AddSupportedViewsBeforeEdit(RowDelegate<SnapshotItemRow, string> value) {
      SupportedViewsBeforeEdit = (RowDelegate<SnapshotItemRow, string>)Delegate.Combine(SupportedViewsBeforeEdit, value);
    }
    public static void AddSupportedViewsAfterEdit(RowDelegate<SnapshotItemRow> value) {
      SupportedViewsAfterEdit = (RowDelegate<SnapshotItemRow>)Delegate.Combine(SupportedViewsAfterEdit, value);
    }
    public static void AddOnLoaded(RowDelegate<SnapshotItemRow> value) {
      OnLoaded = (RowDelegate<SnapshotItemRow>)Delegate.Combine(OnLoaded, value);
    }
    public static void AddOnAdded(RowDelegate<SnapshotItemRow> value) {
      OnAdded = (RowDelegate<SnapshotItemRow>)Delegate.Combine(OnAdded, value);
    }
    public static void AddOnEditing(RowDelegate<SnapshotItemRow> value) {
      OnEditing = (RowDelegate<SnapshotItemRow>)Delegate.Combine(OnEditing, value);
    }
    public static void AddOnDeleting(RowDelegate<SnapshotItemRow> value) {
      OnDeleting = (RowDelegate<SnapshotItemRow>)Delegate.Combine(OnDeleting, value);
    }
    public static void AddOnDeleted(RowDelegate<SnapshotItemRow> value) {
      OnDeleted = (RowDelegate<SnapshotItemRow>)Delegate.Combine(OnDeleted, value);
    }
    public static void AddOnRepacked(RowDelegate<SnapshotItemRow> value) {
      OnRepacked = (RowDelegate<SnapshotItemRow>)Delegate.Combine(OnRepacked, value);
    }
    public static void AddOnCalcObjectRight(RowAccessRightsDelegate<SnapshotItemRow> value) {
      OnCalcObjectRight = (RowAccessRightsDelegate<SnapshotItemRow>)Delegate.Combine(OnCalcObjectRight, value);
    }
    public static void AddOnCalcParentsObjectRight(RowAccessRightsDelegate<SnapshotItemRow> value) {
      OnCalcParentsObjectRight = (RowAccessRightsDelegate<SnapshotItemRow>)Delegate.Combine(OnCalcParentsObjectRight, value);
    }
    public static void AddOnCalcReadOnly(RowReadOnlyDelegate<SnapshotItemRow> value) {
      OnCalcReadOnly = (RowReadOnlyDelegate<SnapshotItemRow>)Delegate.Combine(OnCalcReadOnly, value);
    }
  }
  #endregion

  #region SimpleScheduleItem

  public abstract class SimpleScheduleItemTable : GuidedTable {

    protected SimpleScheduleItemTable() {
    }

    public WgInvokeDateKey WgInvokeDate { get { return (WgInvokeDateKey)Session.Keys[keyInfoSimpleScheduleItemWgInvokeDate]; } }
    public WgLockedKey WgLocked { get { return (WgLockedKey)Session.Keys[keyInfoSimpleScheduleItemWgLocked]; } }
    public WgExporterTypeInvokeDateInvokeTimeKey WgExporterTypeInvokeDateInvokeTime { get { return (WgExporterTypeInvokeDateInvokeTimeKey)Session.Keys[keyInfoSimpleScheduleItemWgExporterTypeInvokeDateInvokeTime]; } }
     
    public ExportVALTAROModule Module { get { return (ExportVALTAROModule)base.Module; } }

    public IQueryable<SimpleScheduleItem> AsQuery() {
      return AsQuery<SimpleScheduleItem>();
    }

    public SimpleScheduleItem this[int id] { get { return (SimpleScheduleItem)base[id]; } }
    public SimpleScheduleItem[] this[int[] ids] { get { return (SimpleScheduleItem[])base[ids]; } }

    public SimpleScheduleItem this[Guid guid] { get { return (SimpleScheduleItem)base[guid]; } }

    protected override Row CreateRow(RowCreator creator) {
      return new SimpleScheduleItem() ;
    }

    [Soneta.Langs.TranslateIgnore]
    protected sealed override void PrepareNames(StringBuilder names, string divider) {
      names.Append(divider);
      names.Append("Guid");
      names.Append(divider);
      names.Append("ExporterType");
      names.Append(divider);
      names.Append("InvokeDate");
      names.Append(divider);
      names.Append("InvokeTime");
      names.Append(divider);
      names.Append("Locked");
      names.Append(divider);
      names.Append("PeriodFrom");
      names.Append(divider);
      names.Append("PeriodTo");
    }
		  
    public class WgInvokeDateKey : Key<SimpleScheduleItem> {
      internal WgInvokeDateKey(Table table)
        : base(table) {
      }

      protected override object[] GetData(Row row, Record rec) {
        return new object[] { ((SimpleScheduleItemRecord)rec).InvokeDate,
                row.ID};
      }

      public SubTable<SimpleScheduleItem> this[Date invokedate] {
        get { return new SubTable<SimpleScheduleItem>(this, invokedate); }
      }
    }
    public class WgLockedKey : Key<SimpleScheduleItem> {
      internal WgLockedKey(Table table)
        : base(table) {
      }

      protected override object[] GetData(Row row, Record rec) {
        return new object[] { ((SimpleScheduleItemRecord)rec).Locked,
                row.ID};
      }

      public SubTable<SimpleScheduleItem> this[bool locked] {
        get { return new SubTable<SimpleScheduleItem>(this, locked); }
      }
    }
    public class WgExporterTypeInvokeDateInvokeTimeKey : Key<SimpleScheduleItem> {
      internal WgExporterTypeInvokeDateInvokeTimeKey(Table table)
        : base(table) {
      }

      protected override object[] GetData(Row row, Record rec) {
        return new object[] { ((SimpleScheduleItemRecord)rec).ExporterType,
                ((SimpleScheduleItemRecord)rec).InvokeDate,
                ((SimpleScheduleItemRecord)rec).InvokeTime};
      }

      public SubTable<SimpleScheduleItem> this[ExporterTypeOption exportertype] {
        get { return new SubTable<SimpleScheduleItem>(this, exportertype); }
      }
      public SubTable<SimpleScheduleItem> this[ExporterTypeOption exportertype, Date invokedate] {
        get { return new SubTable<SimpleScheduleItem>(this, new object[] { exportertype, invokedate }); }
      }
      public SimpleScheduleItem this[ExporterTypeOption exportertype, Date invokedate, Time invoketime] {
        get { return (SimpleScheduleItem)Find(new object[] { exportertype, invokedate, invoketime }); }
      }
    }
  }
  public abstract class SimpleScheduleItemRow : GuidedRow {
    SimpleScheduleItemRecord record;
    protected override void AssignRecord(Record rec) {
      this.record = (SimpleScheduleItemRecord)rec;
    }
    protected SimpleScheduleItemRow()
    : base(true) {
    }

    protected override Row PrimaryRow {
      get { return null; }
    }

    [Required]
    public virtual ExporterTypeOption ExporterType {
      get {
        if (record is null) GetRecord();
        return record.ExporterType;
      }
      set {
        SimpleScheduleItemSchema.ExporterTypeBeforeEdit?.Invoke(this, ref value);
        if (value == ExporterTypeOption.None) throw new RequiredException(this, "ExporterType");
        GetEdit(record is null, false);
        this.record.ExporterType = value;
        if (State != RowState.Detached) ResyncSet(keyInfoSimpleScheduleItemWgExporterTypeInvokeDateInvokeTime);
        SimpleScheduleItemSchema.ExporterTypeAfterEdit?.Invoke(this);
      }
    }
    [Required]
    public Soneta.Types.Date InvokeDate {
      get {
        if (record is null) GetRecord();
        return record.InvokeDate;
      }
      set {
        SimpleScheduleItemSchema.InvokeDateBeforeEdit?.Invoke(this, ref value);
        if (value == Soneta.Types.Date.MinValue ) throw new RequiredException(this, "InvokeDate");
        GetEdit(record is null, false);
        this.record.InvokeDate = value;
        if (State != RowState.Detached) ResyncSet(keyInfoSimpleScheduleItemWgInvokeDate);
        if (State != RowState.Detached) ResyncSet(keyInfoSimpleScheduleItemWgExporterTypeInvokeDateInvokeTime);
        SimpleScheduleItemSchema.InvokeDateAfterEdit?.Invoke(this);
      }
    }
    [Required]
    public Soneta.Types.Time InvokeTime {
      get {
        if (record is null) GetRecord();
        return record.InvokeTime;
      }
      set {
        SimpleScheduleItemSchema.InvokeTimeBeforeEdit?.Invoke(this, ref value);
        if (value == Soneta.Types.Time.Zero) throw new RequiredException(this, "InvokeTime");
        GetEdit(record is null, false);
        this.record.InvokeTime = value;
        if (State != RowState.Detached) ResyncSet(keyInfoSimpleScheduleItemWgExporterTypeInvokeDateInvokeTime);
        SimpleScheduleItemSchema.InvokeTimeAfterEdit?.Invoke(this);
      }
    }
    public virtual bool Locked {
      get {
        if (record is null) GetRecord();
        return record.Locked;
      }
      set {
        SimpleScheduleItemSchema.LockedBeforeEdit?.Invoke(this, ref value);
        GetEdit(record is null, false);
        this.record.Locked = value;
        if (State != RowState.Detached) ResyncSet(keyInfoSimpleScheduleItemWgLocked);
        SimpleScheduleItemSchema.LockedAfterEdit?.Invoke(this);
      }
    }
    [Required]
    public Soneta.Types.FromTo Period {
      get {
        if (record is null) GetRecord();
        return record.Period;
      }
      set {
        SimpleScheduleItemSchema.PeriodBeforeEdit?.Invoke(this, ref value);
        if (value == Soneta.Types.FromTo.Empty) throw new RequiredException(this, "Period");
        GetEdit(record is null, false);
        this.record.Period = value;
        SimpleScheduleItemSchema.PeriodAfterEdit?.Invoke(this);
      }
    }

    [Browsable(false)]
    public new SimSchItems Table => (SimSchItems)base.Table;

    [Browsable(false)]
    public ExportVALTAROModule Module { get { return Table.Module; } }

    protected override TableInfo TableInfo {
      get { return SimSchItemsTableInfo; }
    }

    public sealed override AccessRights GetObjectRight() {
      AccessRights rights = CalcObjectRight();
      SimpleScheduleItemSchema.OnCalcObjectRight?.Invoke(this, ref rights);
      return rights;
    }

    protected sealed override AccessRights GetParentsObjectRight() {
      AccessRights rights = CalcParentsObjectRight();
      SimpleScheduleItemSchema.OnCalcParentsObjectRight?.Invoke(this, ref rights);
      return rights;
    }
    protected override bool CalcReadOnly() {
      bool ret = false;
      SimpleScheduleItemSchema.OnCalcReadOnly?.Invoke(this, ref ret); return ret;
    }

    protected override void OnAdded() {
      base.OnAdded();
      Session.Verifiers.Add(new ExporterTypeRequiredVerifier(this));
      Session.Verifiers.Add(new InvokeDateRequiredVerifier(this));
      Session.Verifiers.Add(new InvokeTimeRequiredVerifier(this));
      Session.Verifiers.Add(new PeriodRequiredVerifier(this));
      SimpleScheduleItemSchema.OnAdded?.Invoke(this);
    }
    protected override void OnLoaded() {
      base.OnLoaded();
      SimpleScheduleItemSchema.OnLoaded?.Invoke(this);
    }
    protected override void OnEditing() {
      base.OnEditing();
      SimpleScheduleItemSchema.OnEditing?.Invoke(this);
    }
    protected override void OnDeleting() {
      base.OnDeleting();
      SimpleScheduleItemSchema.OnDeleting?.Invoke(this);
    }
    protected override void OnDeleted() {
      base.OnDeleted();
      SimpleScheduleItemSchema.OnDeleted?.Invoke(this);
    }
    protected override void OnRepacked() {
      base.OnRepacked();
      SimpleScheduleItemSchema.OnRepacked?.Invoke(this);
    }
    private class ExporterTypeRequiredVerifier : RequiredVerifier {
      internal ExporterTypeRequiredVerifier(IRow row) : base(row, "ExporterType") {
      }
      protected override bool IsValid() {
        return ((SimpleScheduleItemRow)Row).ExporterType != ExporterTypeOption.None;
      }
    }
    private class InvokeDateRequiredVerifier : RequiredVerifier {
      internal InvokeDateRequiredVerifier(IRow row) : base(row, "InvokeDate") {
      }
      protected override bool IsValid() {
        return !(((SimpleScheduleItemRow)Row).InvokeDate == Soneta.Types.Date.MinValue);
      }
    }
    private class InvokeTimeRequiredVerifier : RequiredVerifier {
      internal InvokeTimeRequiredVerifier(IRow row) : base(row, "InvokeTime") {
      }
      protected override bool IsValid() {
        return !(((SimpleScheduleItemRow)Row).InvokeTime == Soneta.Types.Time.Zero);
      }
    }
    private class PeriodRequiredVerifier : RequiredVerifier {
      internal PeriodRequiredVerifier(IRow row) : base(row, "Period") {
      }
      protected override bool IsValid() {
        return !(((SimpleScheduleItemRow)Row).Period == Soneta.Types.FromTo.Empty);
      }
    }
  }
  public sealed class SimpleScheduleItemRecord : GuidedRecord {
    [Required]
    public ExporterTypeOption ExporterType;
    [Required]
    public Soneta.Types.Date InvokeDate;
    [Required]
    public Soneta.Types.Time InvokeTime;
    public bool Locked;
    [Required]
    public Soneta.Types.FromTo Period;
    public override Record Clone() {
      return (SimpleScheduleItemRecord)MemberwiseClone();
    }

    public override void Load(RecordReader creator) {
      this.Guid = creator.Read_guid();
      this.ExporterType = (ExporterTypeOption)creator.Read_int();
      this.InvokeDate = creator.Read_date();
      this.InvokeTime = creator.Read_time();
      this.Locked = creator.Read_boolean();
      this.Period = creator.Read_FromTo();
    }
  }
  public static class SimpleScheduleItemSchema {
    internal static RowDelegate<SimpleScheduleItemRow, ExporterTypeOption> ExporterTypeBeforeEdit;
    internal static RowDelegate<SimpleScheduleItemRow> ExporterTypeAfterEdit;
    internal static RowDelegate<SimpleScheduleItemRow, Date> InvokeDateBeforeEdit;
    internal static RowDelegate<SimpleScheduleItemRow> InvokeDateAfterEdit;
    internal static RowDelegate<SimpleScheduleItemRow, Time> InvokeTimeBeforeEdit;
    internal static RowDelegate<SimpleScheduleItemRow> InvokeTimeAfterEdit;
    internal static RowDelegate<SimpleScheduleItemRow, bool> LockedBeforeEdit;
    internal static RowDelegate<SimpleScheduleItemRow> LockedAfterEdit;
    internal static RowDelegate<SimpleScheduleItemRow, FromTo> PeriodBeforeEdit;
    internal static RowDelegate<SimpleScheduleItemRow> PeriodAfterEdit;
    internal static RowDelegate<SimpleScheduleItemRow> OnLoaded;
    internal static RowDelegate<SimpleScheduleItemRow> OnAdded;
    internal static RowDelegate<SimpleScheduleItemRow> OnEditing;
    internal static RowDelegate<SimpleScheduleItemRow> OnDeleting;
    internal static RowDelegate<SimpleScheduleItemRow> OnDeleted;
    internal static RowDelegate<SimpleScheduleItemRow> OnRepacked;
    internal static RowAccessRightsDelegate<SimpleScheduleItemRow> OnCalcObjectRight;
    internal static RowAccessRightsDelegate<SimpleScheduleItemRow> OnCalcParentsObjectRight;
    internal static RowReadOnlyDelegate<SimpleScheduleItemRow> OnCalcReadOnly;
    public static void AddExporterTypeBeforeEdit(RowDelegate<SimpleScheduleItemRow, ExporterTypeOption> value) {
      ExporterTypeBeforeEdit = (RowDelegate<SimpleScheduleItemRow, ExporterTypeOption>)Delegate.Combine(ExporterTypeBeforeEdit, value);
    }
    public static void AddExporterTypeAfterEdit(RowDelegate<SimpleScheduleItemRow> value) {
      ExporterTypeAfterEdit = (RowDelegate<SimpleScheduleItemRow>)Delegate.Combine(ExporterTypeAfterEdit, value);
    }
    public static void AddInvokeDateBeforeEdit(RowDelegate<SimpleScheduleItemRow, Date> value) {
      InvokeDateBeforeEdit = (RowDelegate<SimpleScheduleItemRow, Date>)Delegate.Combine(InvokeDateBeforeEdit, value);
    }
    public static void AddInvokeDateAfterEdit(RowDelegate<SimpleScheduleItemRow> value) {
      InvokeDateAfterEdit = (RowDelegate<SimpleScheduleItemRow>)Delegate.Combine(InvokeDateAfterEdit, value);
    }
    public static void AddInvokeTimeBeforeEdit(RowDelegate<SimpleScheduleItemRow, Time> value) {
      InvokeTimeBeforeEdit = (RowDelegate<SimpleScheduleItemRow, Time>)Delegate.Combine(InvokeTimeBeforeEdit, value);
    }
    public static void AddInvokeTimeAfterEdit(RowDelegate<SimpleScheduleItemRow> value) {
      InvokeTimeAfterEdit = (RowDelegate<SimpleScheduleItemRow>)Delegate.Combine(InvokeTimeAfterEdit, value);
    }
    public static void AddLockedBeforeEdit(RowDelegate<SimpleScheduleItemRow, bool> value) {
      LockedBeforeEdit = (RowDelegate<SimpleScheduleItemRow, bool>)Delegate.Combine(LockedBeforeEdit, value);
    }
    public static void AddLockedAfterEdit(RowDelegate<SimpleScheduleItemRow> value) {
      LockedAfterEdit = (RowDelegate<SimpleScheduleItemRow>)Delegate.Combine(LockedAfterEdit, value);
    }
    public static void AddPeriodBeforeEdit(RowDelegate<SimpleScheduleItemRow, FromTo> value) {
      PeriodBeforeEdit = (RowDelegate<SimpleScheduleItemRow, FromTo>)Delegate.Combine(PeriodBeforeEdit, value);
    }
    public static void AddPeriodAfterEdit(RowDelegate<SimpleScheduleItemRow> value) {
      PeriodAfterEdit = (RowDelegate<SimpleScheduleItemRow>)Delegate.Combine(PeriodAfterEdit, value);
    }
    public static void AddOnLoaded(RowDelegate<SimpleScheduleItemRow> value) {
      OnLoaded = (RowDelegate<SimpleScheduleItemRow>)Delegate.Combine(OnLoaded, value);
    }
    public static void AddOnAdded(RowDelegate<SimpleScheduleItemRow> value) {
      OnAdded = (RowDelegate<SimpleScheduleItemRow>)Delegate.Combine(OnAdded, value);
    }
    public static void AddOnEditing(RowDelegate<SimpleScheduleItemRow> value) {
      OnEditing = (RowDelegate<SimpleScheduleItemRow>)Delegate.Combine(OnEditing, value);
    }
    public static void AddOnDeleting(RowDelegate<SimpleScheduleItemRow> value) {
      OnDeleting = (RowDelegate<SimpleScheduleItemRow>)Delegate.Combine(OnDeleting, value);
    }
    public static void AddOnDeleted(RowDelegate<SimpleScheduleItemRow> value) {
      OnDeleted = (RowDelegate<SimpleScheduleItemRow>)Delegate.Combine(OnDeleted, value);
    }
    public static void AddOnRepacked(RowDelegate<SimpleScheduleItemRow> value) {
      OnRepacked = (RowDelegate<SimpleScheduleItemRow>)Delegate.Combine(OnRepacked, value);
    }
    public static void AddOnCalcObjectRight(RowAccessRightsDelegate<SimpleScheduleItemRow> value) {
      OnCalcObjectRight = (RowAccessRightsDelegate<SimpleScheduleItemRow>)Delegate.Combine(OnCalcObjectRight, value);
    }
    public static void AddOnCalcParentsObjectRight(RowAccessRightsDelegate<SimpleScheduleItemRow> value) {
      OnCalcParentsObjectRight = (RowAccessRightsDelegate<SimpleScheduleItemRow>)Delegate.Combine(OnCalcParentsObjectRight, value);
    }
    public static void AddOnCalcReadOnly(RowReadOnlyDelegate<SimpleScheduleItemRow> value) {
      OnCalcReadOnly = (RowReadOnlyDelegate<SimpleScheduleItemRow>)Delegate.Combine(OnCalcReadOnly, value);
    }
  }
  #endregion
  
  #region AbsenceMapping

  public abstract class AbsenceMappingTable : GuidedTable {

    protected AbsenceMappingTable() {
    }

    public WgConditionKey WgCondition { get { return (WgConditionKey)Session.Keys[keyInfoAbsenceMappingWgCondition]; } }
     
    public ExportVALTAROModule Module { get { return (ExportVALTAROModule)base.Module; } }

    public IQueryable<AbsenceMapping> AsQuery() {
      return AsQuery<AbsenceMapping>();
    }

    public AbsenceMapping this[int id] { get { return (AbsenceMapping)base[id]; } }
    public AbsenceMapping[] this[int[] ids] { get { return (AbsenceMapping[])base[ids]; } }

    public AbsenceMapping this[Guid guid] { get { return (AbsenceMapping)base[guid]; } }

    protected override Row CreateRow(RowCreator creator) {
      return new AbsenceMapping() ;
    }

    [Soneta.Langs.TranslateIgnore]
    protected sealed override void PrepareNames(StringBuilder names, string divider) {
      names.Append(divider);
      names.Append("Guid");
      names.Append(divider);
      names.Append("Condition");
      names.Append(divider);
      names.Append("Code");
      names.Append(divider);
      names.Append("ReasonCode");
      names.Append(divider);
      names.Append("FuturePeriods");
      names.Append(divider);
      names.Append("DaysHours");
      names.Append(divider);
      names.Append("Nazwa1");
      names.Append(divider);
      names.Append("Nazwa2");
    }
		  
    public class WgConditionKey : Key<AbsenceMapping> {
      internal WgConditionKey(Table table)
        : base(table) {
      }

      protected override object[] GetData(Row row, Record rec) {
        return new object[] { ((AbsenceMappingRecord)rec).Condition.TrimEnd() };
      }

      public AbsenceMapping this[String condition] {
        get { return (AbsenceMapping)Find(new object[] { condition }); }
      }
    }
  }
  public abstract class AbsenceMappingRow : GuidedRow {
    AbsenceMappingRecord record;
    protected override void AssignRecord(Record rec) {
      this.record = (AbsenceMappingRecord)rec;
    }
    protected AbsenceMappingRow()
    : base(true) {
    }

    protected override Row PrimaryRow {
      get { return null; }
    }

    public const int ConditionLength = 255;
    [Soneta.Types.MaxLengthAttribute(255)]
    public System.String Condition {
      get {
        if (record is null) GetRecord();
        return record.Condition;
      }
      set {
        AbsenceMappingSchema.ConditionBeforeEdit?.Invoke(this, ref value);
        if (value != null)
          value = value.TrimEnd();
        if (value.Length > 255)
          throw new ValueToLongException(this, "Condition", 255);
        GetEdit(record is null, false);
        this.record.Condition = value;
        if (State != RowState.Detached) ResyncSet(keyInfoAbsenceMappingWgCondition);
        AbsenceMappingSchema.ConditionAfterEdit?.Invoke(this);
      }
    }
    public const int CodeLength = 255;
    [Soneta.Types.MaxLengthAttribute(255)]
    public System.String Code {
      get {
        if (record is null) GetRecord();
        return record.Code;
      }
      set {
        AbsenceMappingSchema.CodeBeforeEdit?.Invoke(this, ref value);
        if (value != null)
          value = value.TrimEnd();
        if (value.Length > 255)
          throw new ValueToLongException(this, "Code", 255);
        GetEdit(record is null, false);
        this.record.Code = value;
        AbsenceMappingSchema.CodeAfterEdit?.Invoke(this);
      }
    }
    public const int ReasonCodeLength = 255;
    [Soneta.Types.MaxLengthAttribute(255)]
    public System.String ReasonCode {
      get {
        if (record is null) GetRecord();
        return record.ReasonCode;
      }
      set {
        AbsenceMappingSchema.ReasonCodeBeforeEdit?.Invoke(this, ref value);
        if (value != null)
          value = value.TrimEnd();
        if (value.Length > 255)
          throw new ValueToLongException(this, "ReasonCode", 255);
        GetEdit(record is null, false);
        this.record.ReasonCode = value;
        AbsenceMappingSchema.ReasonCodeAfterEdit?.Invoke(this);
      }
    }
    public bool FuturePeriods {
      get {
        if (record is null) GetRecord();
        return record.FuturePeriods;
      }
      set {
        AbsenceMappingSchema.FuturePeriodsBeforeEdit?.Invoke(this, ref value);
        GetEdit(record is null, false);
        this.record.FuturePeriods = value;
        AbsenceMappingSchema.FuturePeriodsAfterEdit?.Invoke(this);
      }
    }
    public DaysHoursOption DaysHours {
      get {
        if (record is null) GetRecord();
        return record.DaysHours;
      }
      set {
        AbsenceMappingSchema.DaysHoursBeforeEdit?.Invoke(this, ref value);
        GetEdit(record is null, false);
        this.record.DaysHours = value;
        AbsenceMappingSchema.DaysHoursAfterEdit?.Invoke(this);
      }
    }
    public const int Nazwa1Length = 255;
    [Soneta.Types.CaptionAttribute("Angielska nazwa nieobecności")]
    [Soneta.Types.MaxLengthAttribute(255)]
    public System.String Nazwa1 {
      get {
        if (record is null) GetRecord();
        return record.Nazwa1;
      }
      set {
        AbsenceMappingSchema.Nazwa1BeforeEdit?.Invoke(this, ref value);
        if (value != null)
          value = value.TrimEnd();
        if (value.Length > 255)
          throw new ValueToLongException(this, "Nazwa1", 255);
        GetEdit(record is null, false);
        this.record.Nazwa1 = value;
        AbsenceMappingSchema.Nazwa1AfterEdit?.Invoke(this);
      }
    }
    public const int Nazwa2Length = 255;
    [Soneta.Types.CaptionAttribute("Angielska nazwa przyczyny nieobecności")]
    [Soneta.Types.MaxLengthAttribute(255)]
    public System.String Nazwa2 {
      get {
        if (record is null) GetRecord();
        return record.Nazwa2;
      }
      set {
        AbsenceMappingSchema.Nazwa2BeforeEdit?.Invoke(this, ref value);
        if (value != null)
          value = value.TrimEnd();
        if (value.Length > 255)
          throw new ValueToLongException(this, "Nazwa2", 255);
        GetEdit(record is null, false);
        this.record.Nazwa2 = value;
        AbsenceMappingSchema.Nazwa2AfterEdit?.Invoke(this);
      }
    }

    [Browsable(false)]
    public new AbsMappings Table => (AbsMappings)base.Table;

    [Browsable(false)]
    public ExportVALTAROModule Module { get { return Table.Module; } }

    protected override TableInfo TableInfo {
      get { return AbsMappingsTableInfo; }
    }

    public sealed override AccessRights GetObjectRight() {
      AccessRights rights = CalcObjectRight();
      AbsenceMappingSchema.OnCalcObjectRight?.Invoke(this, ref rights);
      return rights;
    }

    protected sealed override AccessRights GetParentsObjectRight() {
      AccessRights rights = CalcParentsObjectRight();
      AbsenceMappingSchema.OnCalcParentsObjectRight?.Invoke(this, ref rights);
      return rights;
    }
    protected override bool CalcReadOnly() {
      bool ret = false;
      AbsenceMappingSchema.OnCalcReadOnly?.Invoke(this, ref ret); return ret;
    }

    protected override void OnAdded() {
      base.OnAdded();
      AbsenceMappingSchema.OnAdded?.Invoke(this);
    }
    protected override void OnLoaded() {
      base.OnLoaded();
      AbsenceMappingSchema.OnLoaded?.Invoke(this);
    }
    protected override void OnEditing() {
      base.OnEditing();
      AbsenceMappingSchema.OnEditing?.Invoke(this);
    }
    protected override void OnDeleting() {
      base.OnDeleting();
      AbsenceMappingSchema.OnDeleting?.Invoke(this);
    }
    protected override void OnDeleted() {
      base.OnDeleted();
      AbsenceMappingSchema.OnDeleted?.Invoke(this);
    }
    protected override void OnRepacked() {
      base.OnRepacked();
      AbsenceMappingSchema.OnRepacked?.Invoke(this);
    }
  }
  public sealed class AbsenceMappingRecord : GuidedRecord {
    [MaxLengthAttribute(255)]
    public System.String Condition = "";
    [MaxLengthAttribute(255)]
    public System.String Code = "";
    [MaxLengthAttribute(255)]
    public System.String ReasonCode = "";
    public bool FuturePeriods;
    public DaysHoursOption DaysHours;
    [MaxLengthAttribute(255)]
    public System.String Nazwa1 = "";
    [MaxLengthAttribute(255)]
    public System.String Nazwa2 = "";
    public override Record Clone() {
      return (AbsenceMappingRecord)MemberwiseClone();
    }

    public override void Load(RecordReader creator) {
      this.Guid = creator.Read_guid();
      this.Condition = creator.Read_string();
      this.Code = creator.Read_string();
      this.ReasonCode = creator.Read_string();
      this.FuturePeriods = creator.Read_boolean();
      this.DaysHours = (DaysHoursOption)creator.Read_int();
      this.Nazwa1 = creator.Read_string();
      this.Nazwa2 = creator.Read_string();
    }
  }
  public static class AbsenceMappingSchema {
    internal static RowDelegate<AbsenceMappingRow, string> ConditionBeforeEdit;
    internal static RowDelegate<AbsenceMappingRow> ConditionAfterEdit;
    internal static RowDelegate<AbsenceMappingRow, string> CodeBeforeEdit;
    internal static RowDelegate<AbsenceMappingRow> CodeAfterEdit;
    internal static RowDelegate<AbsenceMappingRow, string> ReasonCodeBeforeEdit;
    internal static RowDelegate<AbsenceMappingRow> ReasonCodeAfterEdit;
    internal static RowDelegate<AbsenceMappingRow, bool> FuturePeriodsBeforeEdit;
    internal static RowDelegate<AbsenceMappingRow> FuturePeriodsAfterEdit;
    internal static RowDelegate<AbsenceMappingRow, DaysHoursOption> DaysHoursBeforeEdit;
    internal static RowDelegate<AbsenceMappingRow> DaysHoursAfterEdit;
    internal static RowDelegate<AbsenceMappingRow, string> Nazwa1BeforeEdit;
    internal static RowDelegate<AbsenceMappingRow> Nazwa1AfterEdit;
    internal static RowDelegate<AbsenceMappingRow, string> Nazwa2BeforeEdit;
    internal static RowDelegate<AbsenceMappingRow> Nazwa2AfterEdit;
    internal static RowDelegate<AbsenceMappingRow> OnLoaded;
    internal static RowDelegate<AbsenceMappingRow> OnAdded;
    internal static RowDelegate<AbsenceMappingRow> OnEditing;
    internal static RowDelegate<AbsenceMappingRow> OnDeleting;
    internal static RowDelegate<AbsenceMappingRow> OnDeleted;
    internal static RowDelegate<AbsenceMappingRow> OnRepacked;
    internal static RowAccessRightsDelegate<AbsenceMappingRow> OnCalcObjectRight;
    internal static RowAccessRightsDelegate<AbsenceMappingRow> OnCalcParentsObjectRight;
    internal static RowReadOnlyDelegate<AbsenceMappingRow> OnCalcReadOnly;
    public static void AddConditionBeforeEdit(RowDelegate<AbsenceMappingRow, string> value) {
      ConditionBeforeEdit = (RowDelegate<AbsenceMappingRow, string>)Delegate.Combine(ConditionBeforeEdit, value);
    }
    public static void AddConditionAfterEdit(RowDelegate<AbsenceMappingRow> value) {
      ConditionAfterEdit = (RowDelegate<AbsenceMappingRow>)Delegate.Combine(ConditionAfterEdit, value);
    }
    public static void AddCodeBeforeEdit(RowDelegate<AbsenceMappingRow, string> value) {
      CodeBeforeEdit = (RowDelegate<AbsenceMappingRow, string>)Delegate.Combine(CodeBeforeEdit, value);
    }
    public static void AddCodeAfterEdit(RowDelegate<AbsenceMappingRow> value) {
      CodeAfterEdit = (RowDelegate<AbsenceMappingRow>)Delegate.Combine(CodeAfterEdit, value);
    }
    public static void AddReasonCodeBeforeEdit(RowDelegate<AbsenceMappingRow, string> value) {
      ReasonCodeBeforeEdit = (RowDelegate<AbsenceMappingRow, string>)Delegate.Combine(ReasonCodeBeforeEdit, value);
    }
    public static void AddReasonCodeAfterEdit(RowDelegate<AbsenceMappingRow> value) {
      ReasonCodeAfterEdit = (RowDelegate<AbsenceMappingRow>)Delegate.Combine(ReasonCodeAfterEdit, value);
    }
    public static void AddFuturePeriodsBeforeEdit(RowDelegate<AbsenceMappingRow, bool> value) {
      FuturePeriodsBeforeEdit = (RowDelegate<AbsenceMappingRow, bool>)Delegate.Combine(FuturePeriodsBeforeEdit, value);
    }
    public static void AddFuturePeriodsAfterEdit(RowDelegate<AbsenceMappingRow> value) {
      FuturePeriodsAfterEdit = (RowDelegate<AbsenceMappingRow>)Delegate.Combine(FuturePeriodsAfterEdit, value);
    }
    public static void AddDaysHoursBeforeEdit(RowDelegate<AbsenceMappingRow, DaysHoursOption> value) {
      DaysHoursBeforeEdit = (RowDelegate<AbsenceMappingRow, DaysHoursOption>)Delegate.Combine(DaysHoursBeforeEdit, value);
    }
    public static void AddDaysHoursAfterEdit(RowDelegate<AbsenceMappingRow> value) {
      DaysHoursAfterEdit = (RowDelegate<AbsenceMappingRow>)Delegate.Combine(DaysHoursAfterEdit, value);
    }
    public static void AddNazwa1BeforeEdit(RowDelegate<AbsenceMappingRow, string> value) {
      Nazwa1BeforeEdit = (RowDelegate<AbsenceMappingRow, string>)Delegate.Combine(Nazwa1BeforeEdit, value);
    }
    public static void AddNazwa1AfterEdit(RowDelegate<AbsenceMappingRow> value) {
      Nazwa1AfterEdit = (RowDelegate<AbsenceMappingRow>)Delegate.Combine(Nazwa1AfterEdit, value);
    }
    public static void AddNazwa2BeforeEdit(RowDelegate<AbsenceMappingRow, string> value) {
      Nazwa2BeforeEdit = (RowDelegate<AbsenceMappingRow, string>)Delegate.Combine(Nazwa2BeforeEdit, value);
    }
    public static void AddNazwa2AfterEdit(RowDelegate<AbsenceMappingRow> value) {
      Nazwa2AfterEdit = (RowDelegate<AbsenceMappingRow>)Delegate.Combine(Nazwa2AfterEdit, value);
    }
    public static void AddOnLoaded(RowDelegate<AbsenceMappingRow> value) {
      OnLoaded = (RowDelegate<AbsenceMappingRow>)Delegate.Combine(OnLoaded, value);
    }
    public static void AddOnAdded(RowDelegate<AbsenceMappingRow> value) {
      OnAdded = (RowDelegate<AbsenceMappingRow>)Delegate.Combine(OnAdded, value);
    }
    public static void AddOnEditing(RowDelegate<AbsenceMappingRow> value) {
      OnEditing = (RowDelegate<AbsenceMappingRow>)Delegate.Combine(OnEditing, value);
    }
    public static void AddOnDeleting(RowDelegate<AbsenceMappingRow> value) {
      OnDeleting = (RowDelegate<AbsenceMappingRow>)Delegate.Combine(OnDeleting, value);
    }
    public static void AddOnDeleted(RowDelegate<AbsenceMappingRow> value) {
      OnDeleted = (RowDelegate<AbsenceMappingRow>)Delegate.Combine(OnDeleted, value);
    }
    public static void AddOnRepacked(RowDelegate<AbsenceMappingRow> value) {
      OnRepacked = (RowDelegate<AbsenceMappingRow>)Delegate.Combine(OnRepacked, value);
    }
    public static void AddOnCalcObjectRight(RowAccessRightsDelegate<AbsenceMappingRow> value) {
      OnCalcObjectRight = (RowAccessRightsDelegate<AbsenceMappingRow>)Delegate.Combine(OnCalcObjectRight, value);
    }
    public static void AddOnCalcParentsObjectRight(RowAccessRightsDelegate<AbsenceMappingRow> value) {
      OnCalcParentsObjectRight = (RowAccessRightsDelegate<AbsenceMappingRow>)Delegate.Combine(OnCalcParentsObjectRight, value);
    }
    public static void AddOnCalcReadOnly(RowReadOnlyDelegate<AbsenceMappingRow> value) {
      OnCalcReadOnly = (RowReadOnlyDelegate<AbsenceMappingRow>)Delegate.Combine(OnCalcReadOnly, value);
    }
  }
  #endregion
  
  #region AbsenceZbiegMapping

  public abstract class AbsenceZbiegMappingTable : GuidedTable {

    protected AbsenceZbiegMappingTable() {
    }

    public WgConditionKey WgCondition { get { return (WgConditionKey)Session.Keys[keyInfoAbsenceZbiegMappingWgCondition]; } }
     
    public ExportVALTAROModule Module { get { return (ExportVALTAROModule)base.Module; } }

    public IQueryable<AbsenceZbiegMapping> AsQuery() {
      return AsQuery<AbsenceZbiegMapping>();
    }

    public AbsenceZbiegMapping this[int id] { get { return (AbsenceZbiegMapping)base[id]; } }
    public AbsenceZbiegMapping[] this[int[] ids] { get { return (AbsenceZbiegMapping[])base[ids]; } }

    public AbsenceZbiegMapping this[Guid guid] { get { return (AbsenceZbiegMapping)base[guid]; } }

    protected override Row CreateRow(RowCreator creator) {
      return new AbsenceZbiegMapping() ;
    }

    [Soneta.Langs.TranslateIgnore]
    protected sealed override void PrepareNames(StringBuilder names, string divider) {
      names.Append(divider);
      names.Append("Guid");
      names.Append(divider);
      names.Append("Condition");
      names.Append(divider);
      names.Append("Code");
      names.Append(divider);
      names.Append("ReasonCode");
      names.Append(divider);
      names.Append("FuturePeriods");
      names.Append(divider);
      names.Append("DaysHours");
      names.Append(divider);
      names.Append("Nazwa1");
      names.Append(divider);
      names.Append("Nazwa2");
    }
		  
    public class WgConditionKey : Key<AbsenceZbiegMapping> {
      internal WgConditionKey(Table table)
        : base(table) {
      }

      protected override object[] GetData(Row row, Record rec) {
        return new object[] { ((AbsenceZbiegMappingRecord)rec).Condition.TrimEnd() };
      }

      public AbsenceZbiegMapping this[String condition] {
        get { return (AbsenceZbiegMapping)Find(new object[] { condition }); }
      }
    }
  }
  public abstract class AbsenceZbiegMappingRow : GuidedRow {
    AbsenceZbiegMappingRecord record;
    protected override void AssignRecord(Record rec) {
      this.record = (AbsenceZbiegMappingRecord)rec;
    }
    protected AbsenceZbiegMappingRow()
    : base(true) {
    }

    protected override Row PrimaryRow {
      get { return null; }
    }

    public const int ConditionLength = 255;
    [Soneta.Types.MaxLengthAttribute(255)]
    public System.String Condition {
      get {
        if (record is null) GetRecord();
        return record.Condition;
      }
      set {
        AbsenceZbiegMappingSchema.ConditionBeforeEdit?.Invoke(this, ref value);
        if (value != null)
          value = value.TrimEnd();
        if (value.Length > 255)
          throw new ValueToLongException(this, "Condition", 255);
        GetEdit(record is null, false);
        this.record.Condition = value;
        if (State != RowState.Detached) ResyncSet(keyInfoAbsenceZbiegMappingWgCondition);
        AbsenceZbiegMappingSchema.ConditionAfterEdit?.Invoke(this);
      }
    }
    public const int CodeLength = 255;
    [Soneta.Types.MaxLengthAttribute(255)]
    public System.String Code {
      get {
        if (record is null) GetRecord();
        return record.Code;
      }
      set {
        AbsenceZbiegMappingSchema.CodeBeforeEdit?.Invoke(this, ref value);
        if (value != null)
          value = value.TrimEnd();
        if (value.Length > 255)
          throw new ValueToLongException(this, "Code", 255);
        GetEdit(record is null, false);
        this.record.Code = value;
        AbsenceZbiegMappingSchema.CodeAfterEdit?.Invoke(this);
      }
    }
    public const int ReasonCodeLength = 255;
    [Soneta.Types.MaxLengthAttribute(255)]
    public System.String ReasonCode {
      get {
        if (record is null) GetRecord();
        return record.ReasonCode;
      }
      set {
        AbsenceZbiegMappingSchema.ReasonCodeBeforeEdit?.Invoke(this, ref value);
        if (value != null)
          value = value.TrimEnd();
        if (value.Length > 255)
          throw new ValueToLongException(this, "ReasonCode", 255);
        GetEdit(record is null, false);
        this.record.ReasonCode = value;
        AbsenceZbiegMappingSchema.ReasonCodeAfterEdit?.Invoke(this);
      }
    }
    public bool FuturePeriods {
      get {
        if (record is null) GetRecord();
        return record.FuturePeriods;
      }
      set {
        AbsenceZbiegMappingSchema.FuturePeriodsBeforeEdit?.Invoke(this, ref value);
        GetEdit(record is null, false);
        this.record.FuturePeriods = value;
        AbsenceZbiegMappingSchema.FuturePeriodsAfterEdit?.Invoke(this);
      }
    }
    public DaysHoursOption DaysHours {
      get {
        if (record is null) GetRecord();
        return record.DaysHours;
      }
      set {
        AbsenceZbiegMappingSchema.DaysHoursBeforeEdit?.Invoke(this, ref value);
        GetEdit(record is null, false);
        this.record.DaysHours = value;
        AbsenceZbiegMappingSchema.DaysHoursAfterEdit?.Invoke(this);
      }
    }
    public const int Nazwa1Length = 255;
    [Soneta.Types.CaptionAttribute("Angielska nazwa nieobecności")]
    [Soneta.Types.MaxLengthAttribute(255)]
    public System.String Nazwa1 {
      get {
        if (record is null) GetRecord();
        return record.Nazwa1;
      }
      set {
        AbsenceZbiegMappingSchema.Nazwa1BeforeEdit?.Invoke(this, ref value);
        if (value != null)
          value = value.TrimEnd();
        if (value.Length > 255)
          throw new ValueToLongException(this, "Nazwa1", 255);
        GetEdit(record is null, false);
        this.record.Nazwa1 = value;
        AbsenceZbiegMappingSchema.Nazwa1AfterEdit?.Invoke(this);
      }
    }
    public const int Nazwa2Length = 255;
    [Soneta.Types.CaptionAttribute("Angielska nazwa przyczyny nieobecności")]
    [Soneta.Types.MaxLengthAttribute(255)]
    public System.String Nazwa2 {
      get {
        if (record is null) GetRecord();
        return record.Nazwa2;
      }
      set {
        AbsenceZbiegMappingSchema.Nazwa2BeforeEdit?.Invoke(this, ref value);
        if (value != null)
          value = value.TrimEnd();
        if (value.Length > 255)
          throw new ValueToLongException(this, "Nazwa2", 255);
        GetEdit(record is null, false);
        this.record.Nazwa2 = value;
        AbsenceZbiegMappingSchema.Nazwa2AfterEdit?.Invoke(this);
      }
    }

    [Browsable(false)]
    public new AbsZbiegMappings Table => (AbsZbiegMappings)base.Table;

    [Browsable(false)]
    public ExportVALTAROModule Module { get { return Table.Module; } }

    protected override TableInfo TableInfo {
      get { return AbsZbiegMappingsTableInfo; }
    }

    public sealed override AccessRights GetObjectRight() {
      AccessRights rights = CalcObjectRight();
      AbsenceZbiegMappingSchema.OnCalcObjectRight?.Invoke(this, ref rights);
      return rights;
    }

    protected sealed override AccessRights GetParentsObjectRight() {
      AccessRights rights = CalcParentsObjectRight();
      AbsenceZbiegMappingSchema.OnCalcParentsObjectRight?.Invoke(this, ref rights);
      return rights;
    }
    protected override bool CalcReadOnly() {
      bool ret = false;
      AbsenceZbiegMappingSchema.OnCalcReadOnly?.Invoke(this, ref ret); return ret;
    }

    protected override void OnAdded() {
      base.OnAdded();
      AbsenceZbiegMappingSchema.OnAdded?.Invoke(this);
    }
    protected override void OnLoaded() {
      base.OnLoaded();
      AbsenceZbiegMappingSchema.OnLoaded?.Invoke(this);
    }
    protected override void OnEditing() {
      base.OnEditing();
      AbsenceZbiegMappingSchema.OnEditing?.Invoke(this);
    }
    protected override void OnDeleting() {
      base.OnDeleting();
      AbsenceZbiegMappingSchema.OnDeleting?.Invoke(this);
    }
    protected override void OnDeleted() {
      base.OnDeleted();
      AbsenceZbiegMappingSchema.OnDeleted?.Invoke(this);
    }
    protected override void OnRepacked() {
      base.OnRepacked();
      AbsenceZbiegMappingSchema.OnRepacked?.Invoke(this);
    }
  }
  public sealed class AbsenceZbiegMappingRecord : GuidedRecord {
    [MaxLengthAttribute(255)]
    public System.String Condition = "";
    [MaxLengthAttribute(255)]
    public System.String Code = "";
    [MaxLengthAttribute(255)]
    public System.String ReasonCode = "";
    public bool FuturePeriods;
    public DaysHoursOption DaysHours;
    [MaxLengthAttribute(255)]
    public System.String Nazwa1 = "";
    [MaxLengthAttribute(255)]
    public System.String Nazwa2 = "";
    public override Record Clone() {
      return (AbsenceZbiegMappingRecord)MemberwiseClone();
    }

    public override void Load(RecordReader creator) {
      this.Guid = creator.Read_guid();
      this.Condition = creator.Read_string();
      this.Code = creator.Read_string();
      this.ReasonCode = creator.Read_string();
      this.FuturePeriods = creator.Read_boolean();
      this.DaysHours = (DaysHoursOption)creator.Read_int();
      this.Nazwa1 = creator.Read_string();
      this.Nazwa2 = creator.Read_string();
    }
  }
  public static class AbsenceZbiegMappingSchema {
    internal static RowDelegate<AbsenceZbiegMappingRow, string> ConditionBeforeEdit;
    internal static RowDelegate<AbsenceZbiegMappingRow> ConditionAfterEdit;
    internal static RowDelegate<AbsenceZbiegMappingRow, string> CodeBeforeEdit;
    internal static RowDelegate<AbsenceZbiegMappingRow> CodeAfterEdit;
    internal static RowDelegate<AbsenceZbiegMappingRow, string> ReasonCodeBeforeEdit;
    internal static RowDelegate<AbsenceZbiegMappingRow> ReasonCodeAfterEdit;
    internal static RowDelegate<AbsenceZbiegMappingRow, bool> FuturePeriodsBeforeEdit;
    internal static RowDelegate<AbsenceZbiegMappingRow> FuturePeriodsAfterEdit;
    internal static RowDelegate<AbsenceZbiegMappingRow, DaysHoursOption> DaysHoursBeforeEdit;
    internal static RowDelegate<AbsenceZbiegMappingRow> DaysHoursAfterEdit;
    internal static RowDelegate<AbsenceZbiegMappingRow, string> Nazwa1BeforeEdit;
    internal static RowDelegate<AbsenceZbiegMappingRow> Nazwa1AfterEdit;
    internal static RowDelegate<AbsenceZbiegMappingRow, string> Nazwa2BeforeEdit;
    internal static RowDelegate<AbsenceZbiegMappingRow> Nazwa2AfterEdit;
    internal static RowDelegate<AbsenceZbiegMappingRow> OnLoaded;
    internal static RowDelegate<AbsenceZbiegMappingRow> OnAdded;
    internal static RowDelegate<AbsenceZbiegMappingRow> OnEditing;
    internal static RowDelegate<AbsenceZbiegMappingRow> OnDeleting;
    internal static RowDelegate<AbsenceZbiegMappingRow> OnDeleted;
    internal static RowDelegate<AbsenceZbiegMappingRow> OnRepacked;
    internal static RowAccessRightsDelegate<AbsenceZbiegMappingRow> OnCalcObjectRight;
    internal static RowAccessRightsDelegate<AbsenceZbiegMappingRow> OnCalcParentsObjectRight;
    internal static RowReadOnlyDelegate<AbsenceZbiegMappingRow> OnCalcReadOnly;
    public static void AddConditionBeforeEdit(RowDelegate<AbsenceZbiegMappingRow, string> value) {
      ConditionBeforeEdit = (RowDelegate<AbsenceZbiegMappingRow, string>)Delegate.Combine(ConditionBeforeEdit, value);
    }
    public static void AddConditionAfterEdit(RowDelegate<AbsenceZbiegMappingRow> value) {
      ConditionAfterEdit = (RowDelegate<AbsenceZbiegMappingRow>)Delegate.Combine(ConditionAfterEdit, value);
    }
    public static void AddCodeBeforeEdit(RowDelegate<AbsenceZbiegMappingRow, string> value) {
      CodeBeforeEdit = (RowDelegate<AbsenceZbiegMappingRow, string>)Delegate.Combine(CodeBeforeEdit, value);
    }
    public static void AddCodeAfterEdit(RowDelegate<AbsenceZbiegMappingRow> value) {
      CodeAfterEdit = (RowDelegate<AbsenceZbiegMappingRow>)Delegate.Combine(CodeAfterEdit, value);
    }
    public static void AddReasonCodeBeforeEdit(RowDelegate<AbsenceZbiegMappingRow, string> value) {
      ReasonCodeBeforeEdit = (RowDelegate<AbsenceZbiegMappingRow, string>)Delegate.Combine(ReasonCodeBeforeEdit, value);
    }
    public static void AddReasonCodeAfterEdit(RowDelegate<AbsenceZbiegMappingRow> value) {
      ReasonCodeAfterEdit = (RowDelegate<AbsenceZbiegMappingRow>)Delegate.Combine(ReasonCodeAfterEdit, value);
    }
    public static void AddFuturePeriodsBeforeEdit(RowDelegate<AbsenceZbiegMappingRow, bool> value) {
      FuturePeriodsBeforeEdit = (RowDelegate<AbsenceZbiegMappingRow, bool>)Delegate.Combine(FuturePeriodsBeforeEdit, value);
    }
    public static void AddFuturePeriodsAfterEdit(RowDelegate<AbsenceZbiegMappingRow> value) {
      FuturePeriodsAfterEdit = (RowDelegate<AbsenceZbiegMappingRow>)Delegate.Combine(FuturePeriodsAfterEdit, value);
    }
    public static void AddDaysHoursBeforeEdit(RowDelegate<AbsenceZbiegMappingRow, DaysHoursOption> value) {
      DaysHoursBeforeEdit = (RowDelegate<AbsenceZbiegMappingRow, DaysHoursOption>)Delegate.Combine(DaysHoursBeforeEdit, value);
    }
    public static void AddDaysHoursAfterEdit(RowDelegate<AbsenceZbiegMappingRow> value) {
      DaysHoursAfterEdit = (RowDelegate<AbsenceZbiegMappingRow>)Delegate.Combine(DaysHoursAfterEdit, value);
    }
    public static void AddNazwa1BeforeEdit(RowDelegate<AbsenceZbiegMappingRow, string> value) {
      Nazwa1BeforeEdit = (RowDelegate<AbsenceZbiegMappingRow, string>)Delegate.Combine(Nazwa1BeforeEdit, value);
    }
    public static void AddNazwa1AfterEdit(RowDelegate<AbsenceZbiegMappingRow> value) {
      Nazwa1AfterEdit = (RowDelegate<AbsenceZbiegMappingRow>)Delegate.Combine(Nazwa1AfterEdit, value);
    }
    public static void AddNazwa2BeforeEdit(RowDelegate<AbsenceZbiegMappingRow, string> value) {
      Nazwa2BeforeEdit = (RowDelegate<AbsenceZbiegMappingRow, string>)Delegate.Combine(Nazwa2BeforeEdit, value);
    }
    public static void AddNazwa2AfterEdit(RowDelegate<AbsenceZbiegMappingRow> value) {
      Nazwa2AfterEdit = (RowDelegate<AbsenceZbiegMappingRow>)Delegate.Combine(Nazwa2AfterEdit, value);
    }
    public static void AddOnLoaded(RowDelegate<AbsenceZbiegMappingRow> value) {
      OnLoaded = (RowDelegate<AbsenceZbiegMappingRow>)Delegate.Combine(OnLoaded, value);
    }
    public static void AddOnAdded(RowDelegate<AbsenceZbiegMappingRow> value) {
      OnAdded = (RowDelegate<AbsenceZbiegMappingRow>)Delegate.Combine(OnAdded, value);
    }
    public static void AddOnEditing(RowDelegate<AbsenceZbiegMappingRow> value) {
      OnEditing = (RowDelegate<AbsenceZbiegMappingRow>)Delegate.Combine(OnEditing, value);
    }
    public static void AddOnDeleting(RowDelegate<AbsenceZbiegMappingRow> value) {
      OnDeleting = (RowDelegate<AbsenceZbiegMappingRow>)Delegate.Combine(OnDeleting, value);
    }
    public static void AddOnDeleted(RowDelegate<AbsenceZbiegMappingRow> value) {
      OnDeleted = (RowDelegate<AbsenceZbiegMappingRow>)Delegate.Combine(OnDeleted, value);
    }
    public static void AddOnRepacked(RowDelegate<AbsenceZbiegMappingRow> value) {
      OnRepacked = (RowDelegate<AbsenceZbiegMappingRow>)Delegate.Combine(OnRepacked, value);
    }
    public static void AddOnCalcObjectRight(RowAccessRightsDelegate<AbsenceZbiegMappingRow> value) {
      OnCalcObjectRight = (RowAccessRightsDelegate<AbsenceZbiegMappingRow>)Delegate.Combine(OnCalcObjectRight, value);
    }
    public static void AddOnCalcParentsObjectRight(RowAccessRightsDelegate<AbsenceZbiegMappingRow> value) {
      OnCalcParentsObjectRight = (RowAccessRightsDelegate<AbsenceZbiegMappingRow>)Delegate.Combine(OnCalcParentsObjectRight, value);
    }
    public static void AddOnCalcReadOnly(RowReadOnlyDelegate<AbsenceZbiegMappingRow> value) {
      OnCalcReadOnly = (RowReadOnlyDelegate<AbsenceZbiegMappingRow>)Delegate.Combine(OnCalcReadOnly, value);
    }
  }
  #endregion
}
