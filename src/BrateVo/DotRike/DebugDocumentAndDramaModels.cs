/*
 * Defines serializable records for a debug payload that wraps dungeon interruption data, for
 * document items (text, header, URL button) and for dramas that hold librettos and timed actions.
 * Each type registers its field layout with TypeRepository in a static constructor. It then
 * exposes those fields by index through IRecordAccessor, and numeric fields also through
 * IRecordNumberAccessor, so each registered index must match the switch cases below it. The
 * abstract DocumentItem and DramaAction each build a concrete subtype from a discriminator in New
 * and register their subtypes as one merged family. Types implementing
 * IDependent<MasterRepository> store the repository and pass it down to nested Data or Librettos.
 */
using GeneratedCommon;
using GeneratedCommon.Serialization;
using GeneratedCommon.Reflection;
using GeneratedCommon.Dependency;
using WelneLio.Inventories;


namespace BrateVo.DotRike {
  /// <summary>
  /// Pairs a DebugInfo with a DungeonInterruptionData payload. Only Data receives the repository,
  /// because DebugInfo does not implement IDependent.
  /// </summary>
  public class DebugDungeonInterruptionData :
  GeneratedCommon.Reflection.IRecordAccessor,
  GeneratedCommon.Reflection.IRecordNumberAccessor,
  GeneratedCommon.IDependent<MasterRepository>
  {
    public DebugInfo DebugInfo { get; set; }
    public DungeonInterruptionData Data { get; set; }


    public DebugDungeonInterruptionData(
    DebugInfo debugInfo = null,
    DungeonInterruptionData data = null)
    {
      this.DebugInfo = debugInfo;
      Data = data;
    }


    /// <summary>
    /// Runs once before first use of the type and lists debug_info at index 0 and data at index 1.
    /// The parameterless factory lambda works because every constructor parameter has a default.
    /// These indexes must match the case labels in Get and Set, or values would be read into the
    /// wrong property.
    /// </summary>
    static DebugDungeonInterruptionData()
    {
      GeneratedCommon.Reflection.TypeRepository.Register(typeof(DebugDungeonInterruptionData), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(DebugDungeonInterruptionData), new GeneratedCommon.Reflection.RecordFieldInfo[]{new GeneratedCommon.Reflection.RecordFieldInfo(typeof(DebugInfo), "debug_info", 0, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(DungeonInterruptionData), "data", 1, false)}, -773953931, () => new DebugDungeonInterruptionData(), null));
    }

    /// <summary>
    /// Maps a registered field index to its property. An index without a case, such as 2 or -1,
    /// yields null rather than throwing.
    /// </summary>
    object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
    {
      switch (index) {
      case 0: return this.DebugInfo;
      case 1: return Data;
      }

      return null;
    }

    /// <summary>
    /// No field of this type is numeric, so every index falls through to the default Number.
    /// </summary>
    GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
    {
      switch (index) {
      }

      return default(GeneratedCommon.Serialization.Number);
    }

    /// <summary>
    /// Casts value to the property's type. A value of another type throws InvalidCastException,
    /// while null is accepted and clears the property. Indexes without a case are ignored.
    /// </summary>
    void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
    {
      switch (index) {
      case 0: this.DebugInfo = (DebugInfo)value; break;
      case 1: Data = (DungeonInterruptionData)value; break;
      }
    }

    void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
    {
      switch (index) {
      }
    }

    /// <summary>
    /// Null until SetRepository has been called.
    /// </summary>
    protected MasterRepository _masters;

    private MasterRepository MasterRepository {
      get {
        return _masters;
      }
    }

    /// <summary>
    /// Stores the repository and pushes it into Data when Data is present. A Data assigned after
    /// this call does not have the repository until SetRepository runs again, and when Data is null
    /// nothing is passed on.
    /// </summary>
    void GeneratedCommon.IDependent<MasterRepository>.SetRepository(MasterRepository repository)
    {
      _masters = repository;
      if (Data != null) Data.SetRepository(repository);
    }
  }



}


namespace BrateVo.DotRike {
  /// <summary>
  /// Flat record of five fields at indexes 0 to 4: client_version, build_number, device_name,
  /// os_version, master_version. None is numeric, so its number accessors do nothing.
  /// </summary>
  public class DebugInfo :
  GeneratedCommon.Reflection.IRecordAccessor,
  GeneratedCommon.Reflection.IRecordNumberAccessor
  {
    public string ClientVersion { get; set; }
    public string BuildNumber { get; set; }
    public string DeviceName { get; set; }
    public string OsVersion { get; set; }
    public MasterVersion MasterVersion { get; set; }


    public DebugInfo(
    string clientVersion = null,
    string buildNumber = null,
    string deviceName = null,
    string osVersion = null,
    MasterVersion masterVersion = null)
    {
      ClientVersion = clientVersion;
      BuildNumber = buildNumber;
      DeviceName = deviceName;
      OsVersion = osVersion;
      this.MasterVersion = masterVersion;
    }


    /// <summary>
    /// Adding a field means adding it here and to both the Get and Set switches with the same
    /// index.
    /// </summary>
    static DebugInfo()
    {
      GeneratedCommon.Reflection.TypeRepository.Register(typeof(DebugInfo), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(DebugInfo), new GeneratedCommon.Reflection.RecordFieldInfo[]{new GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "client_version", 0, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "build_number", 1, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "device_name", 2, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "os_version", 3, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(MasterVersion), "master_version", 4, false)}, 1347915850, () => new DebugInfo(), null));
    }

    object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
    {
      switch (index) {
      case 0: return ClientVersion;
      case 1: return BuildNumber;
      case 2: return DeviceName;
      case 3: return OsVersion;
      case 4: return this.MasterVersion;
      }

      return null;
    }

    GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
    {
      switch (index) {
      }

      return default(GeneratedCommon.Serialization.Number);
    }

    /// <summary>
    /// For example, Set(3, "x") sets OsVersion. Set(4, value) needs a MasterVersion or null, else
    /// the cast throws InvalidCastException.
    /// </summary>
    void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
    {
      switch (index) {
      case 0: ClientVersion = (string)value; break;
      case 1: BuildNumber = (string)value; break;
      case 2: DeviceName = (string)value; break;
      case 3: OsVersion = (string)value; break;
      case 4: this.MasterVersion = (MasterVersion)value; break;
      }
    }

    void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
    {
      switch (index) {
      }
    }
  }



}


namespace BrateVo.DotRike {
  /// <summary>
  /// Base of the document item family. The concrete kind is reported by Discriminator and created
  /// by New.
  /// </summary>
  public abstract class DocumentItem :
  GeneratedCommon.Reflection.IRecordAccessor,
  GeneratedCommon.Reflection.IRecordNumberAccessor
  {
    /// <summary>
    /// The base returns the enum's default value, and each subtype below overrides it with its own
    /// kind.
    /// </summary>
    public virtual DocumentItemType Discriminator {
      get {
        return default(DocumentItemType);
      }
    }

    /// <summary>
    /// Builds an empty item of the requested kind so its fields can then be filled through Set. Any
    /// value without a case falls back to a new DocumentItemText rather than failing.
    /// </summary>
    public static DocumentItem New(DocumentItemType disc)
    {
      switch (disc) {
      case DocumentItemType.Text:
        return new DocumentItemText();
      case DocumentItemType.Header:
        return new DocumentItemHeader();
      case DocumentItemType.OpenUrlButton:
        return new DocumentItemOpenUrlButton();
      }

      return new DocumentItemText();
    }


    static DocumentItem()
    {
      // Registers the base with an empty field list and the three subtypes that form the family. A
      // new subtype needs an entry here, a case in New and its own registration.
      GeneratedCommon.Reflection.TypeRepository.Register(typeof(DocumentItem), new GeneratedCommon.Reflection.MergedBaseTypeInfo(typeof(DocumentItem), new GeneratedCommon.Reflection.RecordFieldInfo[]{}, -627231648, new System.Type[]{
      typeof(DocumentItemText), 
      typeof(DocumentItemHeader), 
      typeof(DocumentItemOpenUrlButton)
      }, null));
    }

    /// <summary>
    /// The base has no fields, so this returns null for every index. Subtypes re-declare the
    /// interface, so calls through IRecordAccessor on a subtype instance reach the subtype's own
    /// Get instead of this one.
    /// </summary>
    object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
    {
      switch (index) {
      }

      return null;
    }

    GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
    {
      switch (index) {
      }

      return default(GeneratedCommon.Serialization.Number);
    }

    void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
    {
      switch (index) {
      }
    }

    void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
    {
      switch (index) {
      }
    }
  }

  /// <summary>
  /// Heading item whose only field is text at index 0.
  /// </summary>
  public class DocumentItemHeader : DocumentItem,
  GeneratedCommon.Reflection.IRecordAccessor,
  GeneratedCommon.Reflection.IRecordNumberAccessor
  {
    public override DocumentItemType Discriminator {
      get {
        return DocumentItemType.Header;
      }
    }

    public string Text { get; set; }


    public DocumentItemHeader(
    string text = null)
    {
      Text = text;
    }

    static DocumentItemHeader()
    {
      GeneratedCommon.Reflection.TypeRepository.Register(typeof(DocumentItemHeader), new GeneratedCommon.Reflection.MergedChildTypeInfo(typeof(DocumentItemHeader), new GeneratedCommon.Reflection.RecordFieldInfo[]{new GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "text", 0, false)}, -916939827, () => new DocumentItemHeader(), 2, null));
    }

    /// <summary>
    /// Only index 0 is known here, because this re-implementation replaces the base accessor for
    /// header instances.
    /// </summary>
    object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
    {
      switch (index) {
      case 0: return Text;
      }

      return null;
    }

    GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
    {
      switch (index) {
      }

      return default(GeneratedCommon.Serialization.Number);
    }

    void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
    {
      switch (index) {
      case 0: Text = (string)value; break;
      }
    }

    void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
    {
      switch (index) {
      }
    }
  }

  /// <summary>
  /// Button item with url at index 0 and label at index 1. The registration, Get and Set must keep
  /// that order.
  /// </summary>
  public class DocumentItemOpenUrlButton : DocumentItem,
  GeneratedCommon.Reflection.IRecordAccessor,
  GeneratedCommon.Reflection.IRecordNumberAccessor
  {
    public override DocumentItemType Discriminator {
      get {
        return DocumentItemType.OpenUrlButton;
      }
    }

    public string Url { get; set; }
    public string Label { get; set; }


    public DocumentItemOpenUrlButton(
    string url = null,
    string label = null)
    {
      Url = url;
      Label = label;
    }

    static DocumentItemOpenUrlButton()
    {
      GeneratedCommon.Reflection.TypeRepository.Register(typeof(DocumentItemOpenUrlButton), new GeneratedCommon.Reflection.MergedChildTypeInfo(typeof(DocumentItemOpenUrlButton), new GeneratedCommon.Reflection.RecordFieldInfo[]{new GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "url", 0, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "label", 1, false)}, -1067888282, () => new DocumentItemOpenUrlButton(), 3, null));
    }

    object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
    {
      switch (index) {
      case 0: return Url;
      case 1: return Label;
      }

      return null;
    }

    GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
    {
      switch (index) {
      }

      return default(GeneratedCommon.Serialization.Number);
    }

    /// <summary>
    /// Set(0, v) sets Url and Set(1, v) sets Label, and both casts accept null.
    /// </summary>
    void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
    {
      switch (index) {
      case 0: Url = (string)value; break;
      case 1: Label = (string)value; break;
      }
    }

    void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
    {
      switch (index) {
      }
    }
  }

  /// <summary>
  /// Plain text item, also the fallback result of DocumentItem.New for unrecognized kinds.
  /// </summary>
  public class DocumentItemText : DocumentItem,
  GeneratedCommon.Reflection.IRecordAccessor,
  GeneratedCommon.Reflection.IRecordNumberAccessor
  {
    public override DocumentItemType Discriminator {
      get {
        return DocumentItemType.Text;
      }
    }

    public string Text { get; set; }


    public DocumentItemText(
    string text = null)
    {
      Text = text;
    }

    static DocumentItemText()
    {
      GeneratedCommon.Reflection.TypeRepository.Register(typeof(DocumentItemText), new GeneratedCommon.Reflection.MergedChildTypeInfo(typeof(DocumentItemText), new GeneratedCommon.Reflection.RecordFieldInfo[]{new GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "text", 0, false)}, 753849539, () => new DocumentItemText(), 1, null));
    }

    object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
    {
      switch (index) {
      case 0: return Text;
      }

      return null;
    }

    GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
    {
      switch (index) {
      }

      return default(GeneratedCommon.Serialization.Number);
    }

    void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
    {
      switch (index) {
      case 0: Text = (string)value; break;
      }
    }

    void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
    {
      switch (index) {
      }
    }
  }



}


namespace BrateVo.DotRike {
  /// <summary>
  /// Drama record with an integer Id, a title and an array of DramaLibretto. Id is its only numeric
  /// field.
  /// </summary>
  public class Drama :
  GeneratedCommon.Reflection.IRecordAccessor,
  GeneratedCommon.Reflection.IRecordNumberAccessor,
  WelneLio.Inventories.IIdentifiable,
  GeneratedCommon.IDependent<MasterRepository>
  {
    public int Id { get; set; }
    public string Title { get; set; }
    public DramaLibretto[] Librettos { get; set; }


    public Drama(
    int id = 0,
    string title = null,
    DramaLibretto[] librettos = null)
    {
      this.Id = id;
      Title = title;
      Librettos = librettos;
    }


    static Drama()
    {
      // id is registered with true as its last argument, and it is the only field here that
      // GetNumber and SetNumber handle. title and librettos pass false and go through Get and Set
      // only.
      GeneratedCommon.Reflection.TypeRepository.Register(typeof(Drama), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(Drama), new GeneratedCommon.Reflection.RecordFieldInfo[]{new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "id", 0, true), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "title", 1, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(DramaLibretto[]), "librettos", 2, false)}, 973625787, () => new Drama(), null));
    }

    /// <summary>
    /// Id comes back boxed as object, so a caller casting it back must cast to int.
    /// </summary>
    object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
    {
      switch (index) {
      case 0: return this.Id;
      case 1: return Title;
      case 2: return Librettos;
      }

      return null;
    }

    /// <summary>
    /// Returns Id as a Number through Number's conversion from int, without boxing. Other indexes
    /// give the default Number.
    /// </summary>
    GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
    {
      switch (index) {
      case 0: return this.Id;
      }

      return default(GeneratedCommon.Serialization.Number);
    }

    /// <summary>
    /// (int)value unboxes, so index 0 needs exactly a boxed int: a boxed long throws
    /// InvalidCastException and null throws NullReferenceException. Title and Librettos accept
    /// null.
    /// </summary>
    void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
    {
      switch (index) {
      case 0: this.Id = (int)value; break;
      case 1: Title = (string)value; break;
      case 2: Librettos = (DramaLibretto[])value; break;
      }
    }

    /// <summary>
    /// Converts the Number back to int with an explicit cast. How an out-of-range value behaves
    /// depends on that conversion in Number.
    /// </summary>
    void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
    {
      switch (index) {
      case 0: this.Id = (int)value; break;
      }
    }


    /// <summary>
    /// Explicit implementation separate from the public int Id. Through IIdentifiable the same
    /// number is exposed as an Identity, for example Id 42 becomes 42.ToIdentity().
    /// </summary>
    WelneLio.Inventories.Identity WelneLio.Inventories.IIdentifiable.Id {
      get {
        return this.Id.ToIdentity();
      }
    }

    protected MasterRepository _masters;

    private MasterRepository MasterRepository {
      get {
        return _masters;
      }
    }

    /// <summary>
    /// Stores the repository and passes it to the librettos array when present. A null array is
    /// skipped, and a Librettos assigned later needs another call.
    /// </summary>
    void GeneratedCommon.IDependent<MasterRepository>.SetRepository(MasterRepository repository)
    {
      _masters = repository;
      if (Librettos != null) Librettos.SetRepository(repository);
    }
  }



}


namespace BrateVo.DotRike {
  /// <summary>
  /// Base of the drama action family. It holds the optional Duration shared by every subtype,
  /// builds a subtype by kind in New, and keeps a repository that subtypes can read through the
  /// protected property.
  /// </summary>
  public abstract class DramaAction :
  GeneratedCommon.Reflection.IRecordAccessor,
  GeneratedCommon.Reflection.IRecordNumberAccessor,
  GeneratedCommon.IDependent<MasterRepository>
  {
    public virtual DramaActionType Discriminator {
      get {
        return default(DramaActionType);
      }
    }

    /// <summary>
    /// Null means no duration was given. It is registered as numeric at index 0 of the base.
    /// </summary>
    public double? Duration { get; set; }


    public DramaAction(
    double? duration = null)
    {
      Duration = duration;
    }

    /// <summary>
    /// Each of the seventeen subtypes in the registration below has a case here. Any value without
    /// a case falls back to a new DramaActionShowActor.
    /// </summary>
    public static DramaAction New(DramaActionType disc)
    {
      switch (disc) {
      case DramaActionType.ShowActor:
        return new DramaActionShowActor();
      case DramaActionType.HideActor:
        return new DramaActionHideActor();
      case DramaActionType.EffectActor:
        return new DramaActionEffectActor();
      case DramaActionType.EffectDisplay:
        return new DramaActionEffectDisplay();
      case DramaActionType.MessageWindow:
        return new DramaActionMessageWindow();
      case DramaActionType.EffectMessageWindow:
        return new DramaActionEffectMessageWindow();
      case DramaActionType.BackgroundColor:
        return new DramaActionBackgroundColor();
      case DramaActionType.BackgroundImage:
        return new DramaActionBackgroundImage();
      case DramaActionType.PlayMusic:
        return new DramaActionPlayMusic();
      case DramaActionType.StopMusic:
        return new DramaActionStopMusic();
      case DramaActionType.PlaySoundEffect:
        return new DramaActionPlaySoundEffect();
      case DramaActionType.StopSoundEffect:
        return new DramaActionStopSoundEffect();
      case DramaActionType.StopAllSoundEffects:
        return new DramaActionStopAllSoundEffects();
      case DramaActionType.Exit:
        return new DramaActionExit();
      case DramaActionType.LoadSection:
        return new DramaActionLoadSection();
      case DramaActionType.BranchSection:
        return new DramaActionBranchSection();
      case DramaActionType.ShowNarration:
        return new DramaActionShowNarration();
      }

      return new DramaActionShowActor();
    }


    static DramaAction()
    {
      // Unlike DocumentItem, this base registers a field of its own, duration at index 0 with the
      // last flag set to true, alongside its seventeen subtypes.
      GeneratedCommon.Reflection.TypeRepository.Register(typeof(DramaAction), new GeneratedCommon.Reflection.MergedBaseTypeInfo(typeof(DramaAction), new GeneratedCommon.Reflection.RecordFieldInfo[]{new GeneratedCommon.Reflection.RecordFieldInfo(typeof(double?), "duration", 0, true)}, 2128260547, new System.Type[]{
      typeof(DramaActionShowActor), 
      typeof(DramaActionHideActor), 
      typeof(DramaActionEffectActor), 
      typeof(DramaActionEffectDisplay), 
      typeof(DramaActionMessageWindow), 
      typeof(DramaActionEffectMessageWindow), 
      typeof(DramaActionBackgroundColor), 
      typeof(DramaActionBackgroundImage), 
      typeof(DramaActionPlayMusic), 
      typeof(DramaActionStopMusic), 
      typeof(DramaActionPlaySoundEffect), 
      typeof(DramaActionStopSoundEffect), 
      typeof(DramaActionStopAllSoundEffects), 
      typeof(DramaActionExit), 
      typeof(DramaActionLoadSection), 
      typeof(DramaActionBranchSection), 
      typeof(DramaActionShowNarration)
      }, null));
    }

    /// <summary>
    /// Handles only Duration at index 0. A null double? boxes to a null reference, so a missing
    /// duration reads as null.
    /// </summary>
    object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
    {
      switch (index) {
      case 0: return Duration;
      }

      return null;
    }

    /// <summary>
    /// Passes Duration to Number through a conversion from double?, so numeric readers avoid
    /// boxing.
    /// </summary>
    GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
    {
      switch (index) {
      case 0: return Duration;
      }

      return default(GeneratedCommon.Serialization.Number);
    }

    /// <summary>
    /// (double?)value accepts null or a boxed double. Any other boxed type, such as an int, throws
    /// InvalidCastException.
    /// </summary>
    void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
    {
      switch (index) {
      case 0: Duration = (double?)value; break;
      }
    }

    /// <summary>
    /// Converts the Number back to double? through an explicit conversion.
    /// </summary>
    void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
    {
      switch (index) {
      case 0: Duration = (double?)value; break;
      }
    }


    protected MasterRepository _masters;

    /// <summary>
    /// Protected, unlike the private counterparts in Drama and DebugDungeonInterruptionData, so
    /// subtypes can read the repository once SetRepository has run.
    /// </summary>
    protected MasterRepository MasterRepository {
      get {
        return _masters;
      }
    }

    /// <summary>
    /// Only stores the repository, because the base holds nothing further to pass it to.
    /// </summary>
    void GeneratedCommon.IDependent<MasterRepository>.SetRepository(MasterRepository repository)
    {
      _masters = repository;
    }
  }



}
