/*
 * Holds the application's persistent settings as an XML-serialized object and also pushes those
 * settings into global state. Load deserializes it, or falls back to fresh defaults, and
 * OnAfterLoading then copies fretboard, chord analyzer, document type, assessment and instrument
 * data into their static owners. OnBeforeSaving does the reverse, pulling current global state
 * back into properties before Save writes them. Static helpers resolve paths beside the
 * executable, and per-instrument folders under XMLConfig.FolderPathDefault are created, filled and
 * removed as instruments come and go. It also caches the chord parser, rebuilds the frame image
 * dictionary from disk and stores owner-scoped free-form options.
 */
namespace ChordEdit {
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Drawing;
  using System.IO;
  using System.Linq;
  using System.Reflection;
  using System.Text;
  using System.Windows.Forms;
  using System.Xml.Serialization;

  using ZenraTra.Config;
  using ZenraTra.General;

  using KeyMusic;

  using FrettedInstrument;

  public class Configurator : XMLConfig {
    #region Constants
    public static string HelpUsersGuide { get { return "default.htm";  } }
    public static string HelpGuideFrames { get {  return "frames.htm"; } }
    public static int DefaultLyricsFontSize { get { return 16; } }
    #endregion

    #region Static methods
    /// <summary>
    /// Static flag raised only while Load or Save runs; the Instruments setter reads it so that
    /// applying the stored instrument list updates the registry without the add/remove callbacks
    /// that create or delete instrument folders.
    /// </summary>
    public static bool SerializationActive { get; set; }

    static Configurator() {
      ApplyVersionInfo = false;
      SerializationActive = false;
    }

    public static string DefaultSongFileName {
      get { return string.Format("NewSong{0}", DocumentTypes.DefaultExtension); }
    }

    private static string ExecutingAssemblyPath {
      get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
    }

    public static Instrument DefaultInstrument {
      get { return Instrument.FindDefaultInstrument(); }
    }

    /// <summary>
    /// Full path of the folder holding the running assembly; Help, Examples, Frames, Templates and
    /// ChordLibraries are all resolved beneath it.
    /// </summary>
    public static string RootDirectory {
      get { return Path.GetFullPath(ExecutingAssemblyPath); }
    }

    public static string HelpDirectory {
      get {
        string sPath = Path.Combine(Configurator.RootDirectory, Configurator.HelpDirectoryName);
        return Path.GetFullPath(sPath);
      }
    }

    public static string FramesDirectoryName {
      get { return "Frames"; }
    }

    public static string LibraryDirectoryName {
      get { return "Library"; }
    }

    public static string HelpDirectoryName {
      get { return "Help"; }
    }

    public static string TemplateDirectoryName {
      get { return "Templates"; }
    }

    public static string ExamplesDirectoryName {
      get { return "Examples"; }
    }

    public static string ExamplesDirectory {
      get {
        string sPath = Path.Combine(Configurator.RootDirectory, Configurator.ExamplesDirectoryName);
        return Path.GetFullPath(sPath); 
      }
    }

    public static string DefaultFramesDirectory {
    get {
        string sPath = Path.Combine(Configurator.RootDirectory, Configurator.FramesDirectoryName);
        return Path.GetFullPath(sPath);
      }
    }

    public static string MasterChordLibraryName {  get { return "ChordLibrary.xchd"; } }
    public static string UserChordLibraryName { get { return "UserChordLibrary.xchd";  } }

    public static string DefaultStyleSheetName { get { return @"ChordDefault.css"; } }
    public static string DefaultTemplateName { get { return @"SongTemplate.htm"; } }
    public static string FramesPreviewFolderName { get { return @"Images"; } }
    public static string ChordLibrariesFolder { get { return @"ChordLibraries"; } }

    public static string TemplateDirectoryPath {
      get { return Path.Combine(Configurator.RootDirectory, Configurator.TemplateDirectoryName); }
    }

    public static string DefaultTemplatePath {
      get {
        return Path.Combine(Configurator.TemplateDirectoryPath, Configurator.DefaultTemplateName);
      }
    }

    public static string DefaultStyleSheetPath {
      get {
        return Path.Combine(Configurator.TemplateDirectoryPath, Configurator.DefaultStyleSheetName);
      }
    }

    /// <summary>
    /// Sits under the user's temp folder as ChordEditTemp; FramesPreviewFolder and IndexFilePath
    /// hang off whichever PreviewFolder is configured, which starts as this value.
    /// </summary>
    public static string DefaultPreviewFolder {
      get {
        string sTemp = Path.GetTempPath();
        return Path.Combine(sTemp, @"ChordEditTemp");
      }
    }

    /// <summary>
    /// Treats the program as installed when the executable's folder begins, case-insensitively,
    /// with either Program Files path; for example "C:\Program Files\ChordEdit" matches the prefix
    /// "C:\Program Files". Only as many characters as the Program Files path has are compared, so
    /// any folder below those roots counts.
    /// </summary>
    public static bool InstalledFromMSI() {
      String program86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
      String program64 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
      String executable = Configurator.ExecutingAssemblyPath;
      return String.Compare(program86, 0, executable, 0, program86.Length, StringComparison.CurrentCultureIgnoreCase) == 0
        || String.Compare(program64, 0, executable, 0, program64.Length, StringComparison.CurrentCultureIgnoreCase) == 0;
    }

    public static string FrameImageExtension { get { return ".png";  } }
    public static string FrameImageMask { get { return string.Format("*{0}", FrameImageExtension);  } }

    #endregion
    /// <summary>
    /// Persisted licence answer; the constructor starts it at Ask.
    /// </summary>
    public enum EEULAState { Ask = 0, Accept = 1, Decline = 2 };

    #region Construction
    /// <summary>
    /// Every default below also holds for any property missing from the stored file, because
    /// XmlSerializer builds the object with this constructor before assigning the values it finds.
    /// The default instrument lookup means the instrument registry must already be able to supply
    /// one.
    /// </summary>
    public Configurator() {
      // Set some defaults:
      this.PreviewFolder = Configurator.DefaultPreviewFolder;
      this.StyleSheet = Configurator.DefaultStyleSheetPath;
      this.TemplateFile = Configurator.DefaultTemplatePath;
      this.LyricsFolder = null;
      this.LyricsFontSize = Configurator.DefaultLyricsFontSize;
      // Stored through ColorArgbBg and ColorArgbFg, so White is held as -1 and Black as -16777216.
      this.ColorLyricsBackground = Color.White;
      this.ColorLyricsForeground = Color.Black;
      this.FretboardParameters = Fretboarder.Fretboarder.VisibleParameters.Defaults();
      this.EulaState = EEULAState.Ask;
      this.FontInfo = null;
      this.FileHistory = new FileHistoryList(0);
      this.FolderHistory = new FolderHistoryList(0);
      this.Macros = new SerializableDictionary<string, string>();
      this.Frames = new FrameDictionary();
      this.StandardFrameSize = new Size(88, 96);
      this.LastNonStandardFrameSize = new Size(0, 0);
      this.FramesUsage = EFramesUsage.Declared;
      this.MinWordWidthNoFrame = 4;
      this.MinWordWidthWithFrame = 6;
      this.MinCharChordPad = 3;
      this.EquivalentForms = null;
      this.OverrideChordParser = false;
      // Starts as the built-in tree text; OnBeforeSaving clears it unless an override is active,
      // so only a custom tree is written out.
      this.ChordParserTree = ChordParser.DefaultParseTreeAsString();
      this.CachedChordParser = null;
      this.ChordInventoryModes = FormFramesInventory.DefaultModesArray;
      this.UseFrameNamingConvention = true;
      this.InventoryMinimumVariations = 2;
      this.ChordScoringWeights = new ChordAnalyzer.ScoringWeights();
      this.OverrideChordTypes = false;
      this.ChordTypesOverride = null;
      this.AllowAdvancedFeatures = false;
      this.EnableChordLogging = false;
      this.DefaultDocumentType = EDocumentType.Text;
      Instrument instrDefault = Configurator.DefaultInstrument;
      this.CurrentInstrumentGuid = instrDefault.Identity;
      this.FingerNames = Fretboarder.Fretboarder.FingerNamesDefault;
      this.ChordAssessmentGroup = null;
      this.AssessmentGroupName = NamedListAssessmentTriple.DefaultCollectionName;
      this.ChordParserVerificationFailures = 0;
    }
    #endregion

    #region Separate from construction
    /// <summary>
    /// Builds a throwaway instance only to ask the base class for the configuration file path, then
    /// checks the disk; nothing is loaded.
    /// </summary>
    public static bool DoesConfigurationFileExist() {
      Configurator config = new Configurator();
      string sPathFileName = config.CurrentDocumentFileNamePath(false);
      return File.Exists(sPathFileName);
    }

    static public Configurator Load() {
      string sMsg = null;

      Configurator sessionConfig;

      // Keeps the Instruments setter from firing folder-creating or folder-deleting notifications
      // while the stored dictionary is applied.
      SerializationActive = true;
      if (!UtilitySerializer.Load<Configurator>(null, null, out sessionConfig, out sMsg)) {
        // When nothing could be loaded, fresh defaults are still run through OnAfterLoading so
        // fretboard, analyzer, document type and instrument folder state are set from them.
        sessionConfig = new Configurator();
        sessionConfig.OnAfterLoading();
      }
      SerializationActive = false;

      return sessionConfig;
    }

    /// <summary>
    /// Wraps the base save in the same SerializationActive bracket that Load uses.
    /// </summary>
    public override bool Save(out string sMsg) {
      SerializationActive = true;
      bool b = base.Save(out sMsg);
      SerializationActive = false;
      return b;
    }

    /// <summary>
    /// Returns null, rather than throwing, when the frame's image is absent from the current
    /// instrument's Frames folder or cannot be read.
    /// </summary>
    public Image LoadFrameImage(FrameID frm) {
      string sDirFrames = GetFramesSubFolderName();
      string sPathImage = Path.Combine(sDirFrames, frm.FileName);
      if (!File.Exists(sPathImage)) {
        return null;
      }

      Image image = null;
      try {
        image = LoadImageSafely(sPathImage);
      }
      catch {
        image = null;
      }
      return image;
    }

    /// <summary>
    /// Image.FromStream needs its stream for the image's lifetime, so the file is copied into a
    /// memory stream and the file handle closes on return; the image reads from memory and the file
    /// stays free to delete or overwrite, as DeleteFrame and RelocateDefaultImages do.
    /// </summary>
    public static Image LoadImageSafely(string sPathImage) {
      using (FileStream fs = new FileStream(sPathImage, FileMode.Open, FileAccess.Read)) {
        MemoryStream ms = new MemoryStream();
        fs.CopyTo(ms);
        ms.Seek(0, SeekOrigin.Begin);
        return Image.FromStream(ms);
      }
    }

    /// <summary>
    /// Order matters: the list is stored first, the map is rebuilt from it, and only then is the
    /// lexical character set recomputed from the new map.
    /// </summary>
    public void UpdateEquivalenceMap(EquivalentFormList eqvfList) {
      EquivalentForms = eqvfList;
      LoadEquivalenceMap();
      UpdateLexicalSet();
    }

    /// <summary>
    /// Replaces the map wholesale instead of adding to it, so removed forms disappear;
    /// EquivalentForms must be non-null, which OnAfterLoading ensures by applying defaults first.
    /// </summary>
    protected void LoadEquivalenceMap() {
      this.EquivalenceMaps = new EquivalenceMap();

      foreach (EquivalentForm eqf in this.EquivalentForms) {
        this.EquivalenceMaps.Add(eqf);
      }
    }

    protected override bool IsCompatibleVersion() {
      String[] sCurrent = UtilitySerializer.DefaultVersion.Split('.');
      String[] sLoaded = this.VersionInformation.Split('.');
      if (sLoaded.Length != 4 || sCurrent.Length != 4) {
        return false;
      }
      return sLoaded[0] == sCurrent[0];
    }

    /// <summary>
    /// Pulls live values out of their global owners into the serialized properties just before
    /// writing.
    /// </summary>
    protected override void OnBeforeSaving() {
      base.OnBeforeSaving();

      // Unaltered inventory modes are written as null, so the file carries modes only when they
      // differ from the defaults.
      if (this.ChordInventoryModes != null && !FormFramesInventory.AreModesAltered(this.ChordInventoryModes)) {
        this.ChordInventoryModes = null;
      }

      this.DefaultDocumentType = DocumentTypes.DefaultType;
      this.FingerNames = Fretboarder.Fretboarder.FingerNamesCurrent;

      this.FretboardParameters = new Fretboarder.Fretboarder.VisibleParameters(Fretboarder.Fretboarder.CurrentVisibleParameters);
      this.FileHistory.Prune();
      this.FolderHistory.Prune();

      // The analyzer's chord type list is captured only when overriding; otherwise null keeps the
      // standard types out of the file.
      this.ChordTypesOverride = this.OverrideChordTypes ? ChordAnalyzer.ChordTypeList(true) : null;

      if (!this.OverrideChordParser) {
        this.ChordParserTree = null;
      }

      string sGroupName;

      this.ChordAssessmentGroup = ChordStatistics.GetAssessments(out sGroupName);
      this.AssessmentGroupName = sGroupName;
    }

    protected override void OnAfterLoading() {
      base.OnAfterLoading();

      // This deals with backwards compatibility problems, any new options won't be
      // restored by the load, it seems
      if (this.FretboardParameters == null) {
        this.FretboardParameters = new Fretboarder.Fretboarder.VisibleParameters();
      }
      Fretboarder.Fretboarder.CurrentVisibleParameters = new Fretboarder.Fretboarder.VisibleParameters(this.FretboardParameters);

      // Defaults must be in place before LoadEquivalenceMap below iterates EquivalentForms; a file
      // with an empty or missing list gets the three standard forms.
      this.ApplyDefaultEquivalentForms();

      this.FileHistory.Prune();
      // Pruned only, so the order in memory is the order in the file, as saving writes it.

      this.FolderHistory.Prune();

      // Style sheet or template paths that no longer exist fall back to the files in the Templates
      // folder beside the executable.
      if (!File.Exists(this.StyleSheet)) {
        this.StyleSheet = Configurator.DefaultStyleSheetPath;
      }

      if (!File.Exists(this.TemplateFile)) {
        this.TemplateFile = Configurator.DefaultTemplatePath;
      }

      this.LoadEquivalenceMap();

      // The analyzer is reset to built-in types first, so an override loaded next replaces them
      // and the verification below runs against the final set.
      ChordAnalyzer.ResetDefaultChordTypes(PostJournalNow);

      if (this.ChordScoringWeights == null) {
        this.ChordScoringWeights = new ChordAnalyzer.ScoringWeights();
      }

      ChordAnalyzer.Weights = this.ChordScoringWeights;

      // An override flag with an empty list is switched off rather than loading zero chord types.
      if (this.OverrideChordTypes && this.ChordTypesOverride.Count < 1) {
        this.OverrideChordTypes = false;
      }

      if (this.OverrideChordTypes) {
        ChordAnalyzer.LoadChordTypes(this.ChordTypesOverride, null);
      }

      // Counts chord types the current parser cannot parse, with VerifyChordType as the callback;
      // this may build and cache the parser through GetCurrentChordParser.
      this.ChordParserVerificationFailures = ChordAnalyzer.VerifyChordTypes(this.VerifyChordType, false);

      DocumentTypes.DefaultType = this.DefaultDocumentType;
      // A GUID not found in the registry is replaced by the default instrument's, written straight
      // to the backing field.
      Instrument instr = Instrument.Find(this.CurrentInstrumentGuid);
      if (instr == null) {
        this.currentInstrumentGuid = Configurator.DefaultInstrument.Identity;
      }
      // Deletes instrument folders whose GUID is no longer registered, so it relies on the
      // registry being current at this point.
      this.SynchronizeInstrumentFolders();

      // Assessments are pushed only when some were stored; otherwise the statistics keep what they
      // already hold.
      if (this.ChordAssessmentGroup != null && this.ChordAssessmentGroup.Count > 0) {
        ChordStatistics.SetAssessments(this.ChordAssessmentGroup, this.AssessmentGroupName);
      }

      // Finger names are set before the visible parameters are reapplied and followers are told of
      // the change.
      Fretboarder.Fretboarder.FingerNamesCurrent = this.FingerNames;
      Fretboarder.Fretboarder.CurrentVisibleParameters = new Fretboarder.Fretboarder.VisibleParameters(this.FretboardParameters);
      Fretboarder.Fretboarder.IncrementVisibleParametersChangedFollowers();
    }

    /// <summary>
    /// This overload is the callback handed to ChordAnalyzer.VerifyChordTypes.
    /// </summary>
    public bool VerifyChordType(ChordType cType, string sRoot) {
      ChordParser config = this.GetCurrentChordParser();
      return config.VerifyParsable(cType, sRoot);
    }

    /// <summary>
    /// Accepts a chord name string; with no root, the name of C is supplied. A null parser yields
    /// false.
    /// </summary>
    public bool VerifyChordType(string sChord, string sRoot = null) {
      if (sRoot == null) {
        sRoot = Scales.NoteName(EKeyNoteAll.C); // Just put in something innocuous to keep the parser happy
      }

      ChordParser config = this.GetCurrentChordParser();
      if (config == null) {
        return false;
      }
      return config.VerifyParsable(sChord, sRoot);
    }
    #endregion

    #region Instrument-specific files/folders
    public enum EInstrumentFolder { Library, Frames };

    /// <summary>
    /// Yields a path such as &lt;config folder&gt;\&lt;instrument
    /// GUID&gt;\Library\ChordLibrary.xchd for the master, or UserChordLibrary.xchd otherwise. A
    /// missing Library folder triggers creation and population of the whole instrument folder
    /// unless bCreateLibraryDirectory is false, in which case the path may point to nothing.
    /// </summary>
    public string GetChordLibraryFileName(bool bMaster, bool bCreateLibraryDirectory = true) {
      string sFolderLibrary = this.GetInstrumentSubFolderName(this.CurrentInstrument, EInstrumentFolder.Library);
      if (bCreateLibraryDirectory && !Directory.Exists(sFolderLibrary)) {
        this.CreatePopulateInstrumentSubFolders(this.CurrentInstrument);
      }
      string sFileName = bMaster ? Configurator.MasterChordLibraryName : Configurator.UserChordLibraryName;
      string sPath = Path.Combine(sFolderLibrary, sFileName);
      return Path.GetFullPath(sPath);
    }

    /// <summary>
    /// Per-instrument folders are named by the instrument's GUID under the configuration folder, so
    /// renaming an instrument doesn't move them.
    /// </summary>
    public string GetInstrumentFolderName(Instrument instr) {
      string sFolderPath = XMLConfig.FolderPathDefault();
      string sFolderName = instr.Identity.ToString();
      sFolderPath = Path.Combine(sFolderPath, sFolderName);
      return sFolderPath;
    }

    /// <summary>
    /// The shipped master library, one per instrument GUID, under ChordLibraries beside the
    /// executable; CreatePopulateInstrumentSubFolders copies it in when the instrument has no
    /// master yet.
    /// </summary>
    public string GetDefaultMasterChordLibraryFileName(Instrument instr) {
      string sPathBase = Path.Combine(RootDirectory, Configurator.ChordLibrariesFolder);
      string sGUID = instr.Identity.ToString();
      string sFileName = string.Format("{0}.xchd", sGUID);
      return Path.Combine(sPathBase, sFileName);
    }

    public string GetFramesSubFolderName() {
      return this.GetInstrumentSubFolderName(this.CurrentInstrument, EInstrumentFolder.Frames);
    }

    public string GetLibrarySubFolderName() {
      return this.GetInstrumentSubFolderName(this.CurrentInstrument, EInstrumentFolder.Library);
    }

    /// <summary>
    /// Any value other than Frames maps to the Library folder name.
    /// </summary>
    public string GetInstrumentSubFolderName(Instrument instr, EInstrumentFolder efld) {
      string sFolderPath = this.GetInstrumentFolderName(instr);
      sFolderPath = Path.Combine(sFolderPath, efld == EInstrumentFolder.Frames ? Configurator.FramesDirectoryName : Configurator.LibraryDirectoryName);
      return sFolderPath;
    }

    /// <summary>
    /// With bNotify false the registry is updated with no callback, so no instrument folders are
    /// created or deleted.
    /// </summary>
    public void UpdateInstrumentDictionary(InstrumentDictionary dict, bool bNotify) {
      Instrument.NotifyInstrumentUpdate updatesub = new Instrument.NotifyInstrumentUpdate(this.InstrumentUpdateNotification);
      if (!bNotify) {
        updatesub = null;
      }

      Instrument.UpdateDictionary(dict, updatesub);
    }

    /// <summary>
    /// Creates folders for added instruments and deletes them for removed ones; other notification
    /// kinds are ignored. Failures are only traced and never rethrown, so a file system error does
    /// not abort the registry update.
    /// </summary>
    private void InstrumentUpdateNotification(Instrument instr, Instrument.ENotify ntfy) {
      string sMsg = null;
      try {
        if (ntfy == Instrument.ENotify.RemovingInstrument) {
          this.DeleteInstrumentFolder(instr);
        }
        else if (ntfy == Instrument.ENotify.AddingInstrument) {
          this.CreatePopulateInstrumentSubFolders(instr);
        }
      }
      catch (Exception e) {
        sMsg = e.Message;
      }
      if (sMsg != null) {
        System.Diagnostics.Trace.WriteLine(string.Format("Configurator: error '{0}' {1} instrument {2}",
          sMsg,
          ntfy == Instrument.ENotify.AddingInstrument ? "adding" : "removing",
          instr.Identity));
      }
    }

    /// <summary>
    /// Removes the whole GUID folder, library and frames included; a missing folder is not an
    /// error.
    /// </summary>
    public void DeleteInstrumentFolder(Instrument instr) {
      string sFolderDeleteThis = ChordEdit.CurrentConfiguration.GetInstrumentFolderName(instr);
      if (Directory.Exists(sFolderDeleteThis)) {
        FileUtilities.DeleteDirectory(sFolderDeleteThis);
      }
    }

    /// <summary>
    /// Only subfolders whose names parse as GUIDs are considered, so other folders in the
    /// configuration folder survive. Each GUID with no registered instrument is collected during
    /// the scan and deleted afterwards.
    /// </summary>
    protected void SynchronizeInstrumentFolders() {
      string sFolderPath = XMLConfig.FolderPathDefault();
      List<string> expendables = new List<string>();
      foreach (string sFolder in Directory.GetDirectories(sFolderPath)) {
        string sSubFolder = Path.GetFileName(sFolder);
        Guid id;
        if (Guid.TryParse(sSubFolder, out id)) {
          Instrument instr = Instrument.Find(id);
          if (instr == null) {
            expendables.Add(sFolder);
          }
        }
      }
      foreach (string sFolder in expendables) {
        FileUtilities.DeleteDirectory(sFolder);
      }
    }

    /// <summary>
    /// Each step creates only what is missing, so repeated calls are harmless. Default frame images
    /// are copied only for the default instrument and only when its Frames folder did not exist
    /// before this call, so images a user removed are not brought back later. An existing master
    /// library is never overwritten, and a missing shipped default leaves it absent.
    /// </summary>
    protected void CreatePopulateInstrumentSubFolders(Instrument instr) {
      string sFolderInstrument = this.EstablishInstrumentFolder(instr);
      string sFolderLibrary = this.GetInstrumentSubFolderName(instr, EInstrumentFolder.Library);
      if (!Directory.Exists(sFolderLibrary)) {
        Directory.CreateDirectory(sFolderLibrary);
      }
      string sFolderFrames = this.GetInstrumentSubFolderName(instr, EInstrumentFolder.Frames);
      bool bFramesExists = Directory.Exists(sFolderFrames);
      if (!bFramesExists) {
        Directory.CreateDirectory(sFolderFrames);
      }
      if (Configurator.DefaultInstrument.Identity == instr.Identity && !bFramesExists) {
        this.RelocateDefaultImages(sFolderFrames);
      }
      string sPathMasterLibrary = Path.GetFullPath(Path.Combine(sFolderLibrary, Configurator.MasterChordLibraryName));
      if (!File.Exists(sPathMasterLibrary)) {
        string sPathMasterDefault = this.GetDefaultMasterChordLibraryFileName(instr);
        if (File.Exists(sPathMasterDefault)) {
          File.Copy(sPathMasterDefault, sPathMasterLibrary);
        }
      }
    }

    /// <summary>
    /// The ReadMe is written only when the folder is newly created.
    /// </summary>
    protected string EstablishInstrumentFolder(Instrument instr) {
      string sFolder = this.GetInstrumentFolderName(instr);
      if (Directory.Exists(sFolder)) {
        return sFolder;
      }
      Directory.CreateDirectory(sFolder);
      this.CreateInstrumentFolderReadMe(instr, sFolder);
      return sFolder;
    }

    protected void CreateInstrumentFolderReadMe(Instrument instr, string sDirFolder) {
      string sFileName = "ReadMe.txt";
      string sPathFileName = Path.Combine(sDirFolder, sFileName);

      StringBuilder sb = new StringBuilder();
      sb.AppendFormat("ChordEdit Folder for instrument '{0}', tuning '{1}'.", instr.Name, instr.TuningName);

      using (TextWriter tw = new StreamWriter(sPathFileName)) {
        tw.WriteLine(sb.ToString());
      }
    }

    /// <summary>
    /// Top-level .png files only, through FrameImageMask; with no path given, the current
    /// instrument's Frames folder is searched.
    /// </summary>
    public IEnumerable<string> EnumerateFrameImageFiles(string sPath = null) {
      if (sPath == null) {
        sPath = this.GetFramesSubFolderName();
      }
      return Directory.EnumerateFiles(sPath, Configurator.FrameImageMask, SearchOption.TopDirectoryOnly);
    }

    public void PostJournalNow(string s) {
      ChordEdit.PostJournal(new JitemText(s), true);
    }

    /// <summary>
    /// Same-named files in the target are deleted and replaced, and each copy is given its source's
    /// file times.
    /// </summary>
    protected void RelocateDefaultImages(string sFolderFrames) {
      this.PostJournalNow("Begin copying default images, ");
      this.PostJournalNow(string.Format("\tFrom {0}", Configurator.DefaultFramesDirectory));
      ChordEdit.PostJournal(new JitemText(string.Format("\tTo {0}", sFolderFrames)), false);
      foreach (string sPathImage in this.EnumerateFrameImageFiles(Configurator.DefaultFramesDirectory)) {
        string sFile = Path.GetFileName(sPathImage);
        string sPathToImage = Path.Combine(sFolderFrames, sFile);
        if (File.Exists(sPathToImage)) {
          File.Delete(sPathToImage);
        }
        this.PostJournalNow(string.Format("\t\t{0}", sFile));
        File.Copy(sPathImage, sPathToImage);
        FileHelpers.SetFileTime(sPathToImage, sPathImage);
      }
      this.PostJournalNow("Finished copying default images.");
    }

    /// <summary>
    /// Throws for a frame not in the dictionary. The entry is removed, and the reload happens, only
    /// when the file exists; with bDeferReload true, the caller must call ReloadFramesDictionary
    /// after a batch of deletions.
    /// </summary>
    public void DeleteFrame(FrameID frmid, bool bDeferReload = false) {
      if (!this.Frames.ContainsKey(frmid.Key)) {
        throw new ApplicationException("Configurator: DeleteFrame called with invalid frame");
      }
      string sDirFrames = this.GetFramesSubFolderName();
      string sPathFileName = Path.Combine(sDirFrames, frmid.PathFileName);
      if (File.Exists(sPathFileName)) {
        this.Frames.Remove(frmid.Key);
        File.Delete(sPathFileName);
        if (!bDeferReload) {
          this.ReloadFramesDictionary();
        }
      }
    }

    public string GetInstrumentTitle(string sPrefix) {
      string sInstrTitle = string.Format("{0}: Instrument: {1}, Tuning: {2}",
          sPrefix,
          this.CurrentInstrument.Name,
          this.CurrentInstrument.TuningName);
      return sInstrTitle;
    }
    #endregion

    #region Parser updating
    public delegate void ParserUpdated();
    public event ParserUpdated ParserUpdatedEvent;
    #endregion

    #region Frames Directory
    public delegate void FramesDictionaryReloaded();
    public event FramesDictionaryReloaded FramesDictionaryReloadedEvent;

    /// <summary>
    /// Rebuilds Frames from the current instrument's folder under a cursor guard: folders are
    /// created if missing, then each .png whose name FrameID accepts becomes an entry. Any failure
    /// empties the dictionary and shows a message. The reloaded event fires whether or not loading
    /// succeeded, and the result is true only when there was no error.
    /// </summary>
    public bool ReloadFramesDictionary() {
      string sMsg = null;
      using (BarrierGuard g = ChordEdit.CursorGuard()) {
        this.Frames.Clear();
        try {
          string sDirFrames = this.GetFramesSubFolderName();
          if (!Directory.Exists(sDirFrames)) {
            this.CreatePopulateInstrumentSubFolders(this.CurrentInstrument);
          }

          if (!Directory.Exists(sDirFrames)) {
            sMsg = "Frames source folder does not exist";
          }
          else {
            foreach (string sPathImage in this.EnumerateFrameImageFiles()) {
              if (FrameID.VerifyChordFileName(sPathImage)) {
                FrameID frm = new FrameID(sPathImage);
                this.Frames.Add(frm);
              }
            }
          }
        }
        catch (Exception ex) {
          sMsg = ex.Message;
        }
        if (sMsg != null) {
          this.Frames.Clear();
          MessageBox.Show(sMsg, "Frame Image Loading Failed");
        }

        if (this.FramesDictionaryReloadedEvent != null) {
          this.FramesDictionaryReloadedEvent();
        }
      }
      return sMsg == null;
    }
    #endregion

    #region Member functions
    /// <summary>
    /// Blank text drops the override and the cached parser, so the next GetCurrentChordParser
    /// builds the built-in one; ChordParserTree keeps its old text but is ignored while the flag is
    /// off. Otherwise the text is adopted only if it parses and VerifyAllChordTypes passes; a
    /// failure also turns the override off and shows a message. ParserUpdatedEvent fires in every
    /// case, and the result says whether anything changed.
    /// </summary>
    public bool UpdateChordParser(string sParser) {
      bool bChanged = false;
      if (string.IsNullOrWhiteSpace(sParser)) {
        this.OverrideChordParser = false;
        this.CachedChordParser = null;
        bChanged = true;
      }
      else {
        string sMsg;
        ChordParser parseTree = this.TryLoadParser(sParser, out sMsg);
        bool bVerify = parseTree != null && parseTree.VerifyAllChordTypes();
        bChanged = bVerify;
        this.OverrideChordParser = bVerify;
        if (bChanged) {
          this.ChordParserTree = sParser;
          this.CachedChordParser = parseTree;
        }
        else {
          MessageBox.Show(sMsg, "Updated chord name parser failed to parse or didn't parse existing chord names correctly. Ignored.");
        }
      }
      if (this.ParserUpdatedEvent != null) {
        this.ParserUpdatedEvent();
      }
      return bChanged;
    }

    /// <summary>
    /// Returns the cached parser when there is one. Otherwise an active, non-empty override tree is
    /// tried first, then the built-in parser, and each failure shows a message. The result is
    /// cached and the lexical set refreshed; if both fail, null is cached, so the next call tries
    /// again.
    /// </summary>
    public ChordParser GetCurrentChordParser() {
      if (this.CachedChordParser != null) {
        return this.CachedChordParser;
      }
      string sMsg = null;
      ChordParser parser = null;
      bool bOverride = this.OverrideChordParser && !string.IsNullOrEmpty(this.ChordParserTree);
      if (bOverride) {
        parser = this.TryLoadParser(this.ChordParserTree, out sMsg);
        if (parser == null && sMsg != null) {
          sMsg = string.Format("Override chord parser failed to parse: {0}", sMsg);
          MessageBox.Show(sMsg, "Configuration Error");
        }
      }
      if (parser == null) {
        parser = this.TryLoadParser(null, out sMsg);
        if (parser == null && sMsg != null) {
          sMsg = string.Format("Internal chord parse tree error: {0}", sMsg);
          MessageBox.Show(sMsg, "Configuration Error");
        }
      }

      this.CachedChordParser = parser;

      this.UpdateLexicalSet();

      return parser;
    }

    /// <summary>
    /// The combined set is the union, duplicates removed, of characters from the parser and from
    /// the equivalence map; either side contributes nothing while it is null, for example before
    /// the parser is first built.
    /// </summary>
    protected void UpdateLexicalSet() {
      List<char> lexChords = new List<char>();
      if (this.CachedChordParser != null) {
        lexChords = this.CachedChordParser.LexicalSet(true);
      }

      List<char> lexEquivalents = new List<char>();
      if (this.EquivalenceMaps != null) {
        lexEquivalents = this.EquivalenceMaps.LexicalSet(true);
      }
      List<char> lexCombined = lexChords.Union(lexEquivalents).ToList<char>();
      ReplaceableGroup.SetLexicalCharSet(lexCombined);
    }

    /// <summary>
    /// A null tree text builds the built-in parser; any constructor exception becomes sMsg and a
    /// null result instead of propagating.
    /// </summary>
    protected ChordParser TryLoadParser(string sParseTree, out string sMsg) {
      sMsg = null;
      ChordParser parseTree = null;
      try {
        parseTree = sParseTree != null ? new ChordParser(sParseTree) : new ChordParser();
        if (parseTree == null) {
          throw new ApplicationException("ChordParser unavailable");
        }
      }
      catch (Exception ex) {
        sMsg = ex.Message;
        parseTree = null;
      }
      return parseTree;
    }

    /// <summary>
    /// Leaves any non-empty list alone, so stored forms are never merged with these three.
    /// </summary>
    protected void ApplyDefaultEquivalentForms() {
      if (this.EquivalentForms != null && this.EquivalentForms.Count != 0) {
        return;
      }
      this.EquivalentForms = new EquivalentFormList();
      this.EquivalentForms.Add("+", "aug", false);
      this.EquivalentForms.Add("min", "m", true);
      this.EquivalentForms.Add("M", "Maj", true); 
    }

    public string PreviewFolder { get; set; }
    public string StyleSheet { get; set; }
    public string TemplateFile { get; set; }

    public string LyricsFolder { get; set; }
    public int LyricsFontSize { get; set; }
    public string MeasureMarker { get; set; }
    public string BeatMarker { get; set; }
    public string BreathMarker { get; set; }
    public string FingerNames { get; set; }
    public string PriorSaveImagePath { get; set; }

    /// <summary>
    /// Persisted by GUID; CurrentInstrument resolves it on each access.
    /// </summary>
    private Guid currentInstrumentGuid = Guid.Empty;
    public Guid CurrentInstrumentGuid { 
      get { 
        return this.currentInstrumentGuid; 
      }
      set { 
        this.currentInstrumentGuid = value; 
      } 
    }

    /// <summary>
    /// Looked up in the registry on every access, and null for a GUID that is not registered.
    /// </summary>
    [XmlIgnore]
    public Instrument CurrentInstrument {
      get { return Instrument.Find(this.CurrentInstrumentGuid); }
    }

    /// <summary>
    /// The getter hands the serializer a cloned dictionary; the setter pushes a dictionary into the
    /// global registry, notifying only outside Load and Save.
    /// </summary>
    public InstrumentDictionary Instruments {
      get { return Instrument.CloneDictionary(); }
      set { this.UpdateInstrumentDictionary(value, !Configurator.SerializationActive); }
    }

    /// <summary>
    /// Color is XmlIgnore'd and persisted through ColorArgbBg as an ARGB int.
    /// </summary>
    [XmlIgnore]
    public Color ColorLyricsBackground {
      get { return Color.FromArgb(this.ColorArgbBg); }
      set { this.ColorArgbBg = value.ToArgb(); }
    }

    [XmlIgnore]
    public Color ColorLyricsForeground {
      get { return Color.FromArgb(this.ColorArgbFg); }
      set { this.ColorArgbFg = value.ToArgb(); }
    }

    public int ColorArgbBg { get; set; }
    public int ColorArgbFg { get; set; }

    public Fretboarder.Fretboarder.VisibleParameters FretboardParameters { get; set; }
    public Fretboarder.Fretboarder.VisibleParameters ImageParameters { get; set; }

    public EEULAState EulaState { get; set; }

    public FontHolder FontInfo { get; set; }
    public FileHistoryList FileHistory { get; set; }
    public FolderHistoryList FolderHistory { get; set; }
    public SerializableDictionary<string, string> Macros { get; set; }

    /// <summary>
    /// Not persisted; rebuilt from disk by ReloadFramesDictionary.
    /// </summary>
    [XmlIgnore]
    public FrameDictionary Frames { get; set; }
    public Size StandardFrameSize { get; set; }
    public Size LastNonStandardFrameSize { get; set; }
    public int MinWordWidthNoFrame { get; set; }
    public int MinWordWidthWithFrame { get; set; }
    public int MinCharChordPad { get; set; }
    public EFramesUsage FramesUsage { get; set; }
    public EquivalentFormList EquivalentForms { get; set; }

    /// <summary>
    /// Derived from EquivalentForms by LoadEquivalenceMap, so it is not serialized.
    /// </summary>
    [XmlIgnore]
    public EquivalenceMap EquivalenceMaps { get; private set; }
    public EDocumentType DefaultDocumentType { get; set; }

    /// <summary>
    /// Reflects only the last reload; a failed reload leaves it false.
    /// </summary>
    public bool AreFramesAvailable { get { return this.Frames.Count > 0; } }
    public int InventoryMinimumVariations { get; set; }
    public bool OverrideChordParser { get; set; }
    public string ChordParserTree { get; set; }

    /// <summary>
    /// Private, so it is not serialized; null means GetCurrentChordParser must build the parser.
    /// </summary>
    private ChordParser CachedChordParser { get; set; }

    public bool UseFrameNamingConvention { get; set; }


    public string[] ChordInventoryModes { get; set; }
    public bool PreserveFramesSearch { get; set; }

    public bool FramesShowFileName { get; set; }
    public bool OverrideChordTypes { get; set; }
    public List<ChordType> ChordTypesOverride { get; set; }
    public ChordAnalyzer.ScoringWeights ChordScoringWeights { get; set; }
    public bool AllowAdvancedFeatures { get; set; }
    public bool EnableChordLogging { get; set; }
    public AssessmentGroup ChordAssessmentGroup { get; set; }
    public string AssessmentGroupName { get; set; }

    /// <summary>
    /// Count from the last OnAfterLoading verification; zero until then.
    /// </summary>
    [XmlIgnore]
    public int ChordParserVerificationFailures { get; private set; }

    public string FramesPreviewFolder {
      get { return Path.Combine(this.PreviewFolder, Configurator.FramesPreviewFolderName); }
    }

    public string IndexFilePath { 
      get { return Path.Combine(this.PreviewFolder, "index.html"); } 
    }

    #endregion
    #region Application-Defined Options
    /// <summary>
    /// Keys take the form Owner.Name; for example ("FormMain", "Split") gives "FormMain.Split".
    /// </summary>
    public static string MakeOptionKey(string sOwner, string sName) {
      return sOwner + "." + sName;
    }

    /// <summary>
    /// Uses the short name of the owner's runtime type, so all instances of a type share options
    /// and same-named types in different namespaces share keys.
    /// </summary>
    public static string MakeOptionKey(object objOwner, string sName) {
      string sOwner = objOwner.GetType().Name;
      return Configurator.MakeOptionKey(sOwner, sName);
    }

    /// <summary>
    /// Splits on the first dot only: "FormMain.Grid.Width" gives owner "FormMain" and name
    /// "Grid.Width". A key without a dot returns false with both outputs null, and an owner
    /// containing a dot would not round-trip.
    /// </summary>
    public static bool SplitOptionKey(string sKey, out string sOwner, out string sName) {
      sOwner = sName = null;
      string[] sKeyParts = sKey.Split('.');
      if (sKeyParts.Length < 2) {
        return false;
      }
      sOwner = sKeyParts[0];
      StringBuilder sb = new StringBuilder();
      for (int i = 1; i < sKeyParts.Length; ++i) {
        if (i > 1) {
          sb.Append('.');
        }
        sb.Append(sKeyParts[i]);
      }
      sName = sb.ToString();
      return true;
    }

    public void SaveOption(object objOwner, string sName, string sValue) {
      string sKey = Configurator.MakeOptionKey(objOwner, sName);
      Options.Save(sKey, sValue);
    }

    /// <summary>
    /// A null value from Options.Get is treated as a missing option.
    /// </summary>
    public bool GetOption(object objOwner, string sName, out string sValue) {
      string sKey = Configurator.MakeOptionKey(objOwner, sName);
      sValue = Options.Get(sKey);
      return sValue != null;
    }

    public void SaveOption(object objOwner, string sName, int iValue) {
      string sKey = Configurator.MakeOptionKey(objOwner, sName);
      Options.Save(sKey, iValue);
    }

    /// <summary>
    /// A missing option returns false.
    /// </summary>
    public bool GetOption(object objOwner, string sName, out int iValue) {
      // Presence comes from ContainsKey rather than from the integer read, so iValue is whatever
      // GetInteger returns when the key is absent.
      string sKey = Configurator.MakeOptionKey(objOwner, sName);
      iValue = Options.GetInteger(sKey);
      return Options.ContainsKey(sKey);
    }

    /// <summary>
    /// Clearing an absent option does nothing.
    /// </summary>
    public void ClearOption(object objOwner, string sName) {
      string sKey = Configurator.MakeOptionKey(objOwner, sName);
      if (Options.ContainsKey(sKey)) {
        Options.Remove(sKey);
      }
    }
    #endregion
  }
}
