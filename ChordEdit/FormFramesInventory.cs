/*
 * Builds an inventory of the configured chord frames against every pairing of a fixed list of key
 * names with an editable list of chord-type suffixes. It fills three report list boxes: pairings
 * with no frame, pairings with fewer frames than a required minimum, and frames whose names the
 * configured chord parser rejects. RefreshInventory produces all three reports after copying the
 * Options list box into ModesArray. It reruns on load, on Refresh, on a sort-mode change and after
 * each add or delete of a type. Double-clicking a report line raises SearchRequestEvent with that
 * line's chord name. Edited types and the minimum reach the configuration only through Save and
 * Close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using KeyMusic;
using ZenraTra.General;

namespace ChordEdit
{
  public partial class FormFramesInventory : Form
  {
    #region Types

    /// <summary>
    /// Chooses which generator fills the combinations dictionary: Chords walks types in the outer
    /// loop, Notes walks keys in the outer loop.
    /// </summary>
    public enum EMode { Chords, Notes };

    #endregion Types

    #region Construction

    public FormFramesInventory()
    {
      KeysArray = DefaultKeysArray;
      ModesArray = DefaultModesArray;
      CloseAndSave = false;
      Mode = EMode.Chords;
      // This overwrites the field initializer's 2, so the configured minimum is what the reports
      // use until the spin box changes it.
      cMinVariant = ChordEdit.CurrentConfiguration.InventoryMinimumVariations;
      string[] sModes = ChordEdit.CurrentConfiguration.ChordInventoryModes;
      // A configured list with fewer than two entries is ignored and the chord-analyzer defaults
      // stay in effect.
      if ( sModes != null && sModes.Length >= 2 )
      {
        ModesArray = sModes;
      }
      InitializeComponent();
    }

    #endregion Construction

    #region Internal Types

    /// <summary>
    /// Receives the ChordName of a double-clicked report line.
    /// </summary>
    public delegate void SearchRequest(string sChord);

    /// <summary>
    /// One report line: the list box displays Message through ToString, while HandleSearch sends
    /// ChordName.
    /// </summary>
    public class ChordInfo
    {
      public string Message { get; set; }
      public string ChordName { get; set; }
      public ChordInfo(string sChord, string sMsg)
      {
        Message = sMsg;
        ChordName = sChord;
      }
      public override string ToString()
      {
        return Message;
      }
    } // end class ChordInfo

    private enum EChange { Add, Delete };

    #endregion Internal Types

    #region Members

    private int cMinVariant = 2;

    #endregion Members

    #region Properties

    /// <summary>
    /// Raised only by HandleSearch; with no subscriber a double-click does nothing.
    /// </summary>
    public event SearchRequest SearchRequestEvent;

    private EMode Mode { get; set; }
    /// <summary>
    /// Set by the two Exit menu items just before Close; HandleClosing saves only when it is true.
    /// </summary>
    private bool CloseAndSave { get; set; }

    private string[] KeysArray { get; set; }

    private string[] ModesArray { get; set; }
    private static string[] DefaultKeysArray
    {
      get { return sKeys; }
    }

    public static string[] DefaultModesArray
    {
      get
      {
        // Should have been populated in static
        if ( asModes == null )
        {
          throw new ApplicationException("FormFramesInventory: modes is null");
        }
        return asModes;
      }
    }

    /// <summary>
    /// Nesting counter raised around programmatic list and spin-box changes; while above zero, the
    /// SelectedIndexChanged and ValueChanged handlers return at once.
    /// </summary>
    int cFiddle;

    private ChordParser Parser { get; set; }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Reports whether a type list differs from the analyzer defaults by length or by any entry
    /// absent from them. Order and repeats are not checked, so {"m","m"} against defaults {"","m"}
    /// counts as unaltered.
    /// </summary>
    public static bool AreModesAltered(string[] asModesNew)
    {
      if ( DefaultModesArray.Length != asModesNew.Length )
      {
        return true;
      }

      HashSet<string> dict = new HashSet<string>();
      DefaultModesArray.ForEach(s => dict.Add(s));
      return asModesNew.Any(x => !dict.Contains(x));
    }

    #region Inventory Helpers

    /// <summary>
    /// Yields key followed by type, varying the key fastest: with types {"","m"} the sequence is
    /// each bare key, then each key with "m".
    /// </summary>
    private IEnumerable<string> ChordCombinationsByMode()
    {
      string[] asModes = ModesArray;
      string sKey, sMode, sName;
      for ( int index = 0; index < asModes.Length; index++ )
      {
        sMode = asModes[index];
        string[] asKeys = KeysArray;
        for ( int jndex = 0; jndex < asKeys.Length; jndex++ )
        {
          sKey = asKeys[jndex];
          sName = sKey + sMode;
          yield return sName;
        }
      }
    }

    /// <summary>
    /// Same names as ChordCombinationsByMode, but it varies the type fastest, so all types of one
    /// key come together.
    /// </summary>
    private IEnumerable<string> ChordCombinationsByKey()
    {
      string[] asKeys = KeysArray;
      string sKey, sMode, sName;
      for ( int jndex = 0; jndex < asKeys.Length; jndex++ )
      {
        sKey = asKeys[jndex];
        string[] asModes = ModesArray;
        for ( int index = 0; index < asModes.Length; index++ )
        {
          sMode = asModes[index];
          sName = sKey + sMode;
          yield return sName;
        }
      }
    }

    /// <summary>
    /// Maps every key-plus-type name to an empty frame list for RefreshInventory to fill.
    /// Dictionary.Add throws ArgumentException if a name repeats, for example when the type list
    /// holds a duplicate.
    /// </summary>
    private Dictionary<string, List<FrameID>> CombinationsDictionary()
    {
      Dictionary<string, List<FrameID>> dict = new Dictionary<string, List<FrameID>>();
      IEnumerable<string> combinations = (Mode == EMode.Chords)
        ? ChordCombinationsByMode() : ChordCombinationsByKey();
      foreach ( string sCombination in combinations )
      {
        dict.Add(sCombination, new List<FrameID>());
      }
      return dict;
    }

    #endregion Inventory Helpers

    #region Support Mode Modification

    private void LoadModes()
    {
      lbxModes.BeginUpdate();
      lbxModes.Items.Clear();
      foreach ( string sMode in ModesArray )
      {
        lbxModes.Items.Add(sMode);
      }
      lbxModes.EndUpdate();
    }

    // used in UI
    private IEnumerable<string> GetModes()
    {
      string s;
      foreach ( Object oNext in lbxModes.Items )
      {
        // Any item that is not a string is read as the empty type.
        s = oNext as string;
        if ( s == null )
        {
          s = string.Empty;
        }
        yield return s;
      }
    }

    /// <summary>
    /// Copies the Options list back into ModesArray, collapsing all empty entries into a single
    /// leading one: {"m","","7",""} becomes {"","m","7"}.
    /// </summary>
    private void UpdateModes()
    {
      // Start constructing the new array...

      // did they include the indicator here?
      bool bIncludesIndicator = false;
      List<string> names = new List<string>();
      foreach ( string sMode in GetModes() )
      {
        if ( string.IsNullOrEmpty(sMode) )
        {
          bIncludesIndicator = true;
        }
        else
        {
          names.Add(sMode);
        }
      }
      if ( bIncludesIndicator )
      {
        names.Insert(0, string.Empty);
      }
      ModesArray = names.ToArray();
    }

    #endregion Support Mode Modification

    #region Event Invokers

    /// <summary>
    /// Applies an add or delete to the Options list, then refreshes. The refresh runs UpdateModes,
    /// so ModesArray follows the edit, and its closing HandleActivation stands in for the
    /// suppressed selection handler.
    /// </summary>
    private void HandleModeChange(EChange echg)
    {
      ++cFiddle;
      switch ( echg )
      {
        case EChange.Delete:
          if ( lbxModes.SelectedIndex >= 0 )
          {
            string s = (string)lbxModes.SelectedItem;
            // The empty type, which pairs with bare key names, may not be deleted.
            if ( string.IsNullOrEmpty(s) )
            {
              MessageBox.Show(this, "Cannot remove the empty item.", "Chord Type Error");
            }
            else
            {
              lbxModes.Items.RemoveAt(lbxModes.SelectedIndex);
            }
          }
          break;
        case EChange.Add:
          {
            List<string> names = new List<string>(GetModes());
            string sNewValue = tbxNewMode.Text;
            // Blank text and types already listed are ignored, so Add cannot create a duplicate
            // dictionary key.
            if ( !string.IsNullOrEmpty(sNewValue) &&
                !names.Contains(sNewValue) )
            {
              lbxModes.Items.Add(sNewValue);
              lbxModes.SelectedItem = sNewValue;
            }
          }
          break;
        default:
          break;
      }
      --cFiddle;
      RefreshInventory();
    }

    /// <summary>
    /// The spin box limits the value to 1 through 10, so the conversion cannot overflow.
    /// </summary>
    private void HandleRequiredValueChanged()
    {
      cMinVariant = Convert.ToInt32(nudMinimum.Value);
    }

    /// <summary>
    /// Setting the spin box here is suppressed by cFiddle. cMinVariant keeps the value the
    /// constructor read.
    /// </summary>
    private void HandleLoad()
    {
      ++cFiddle;
      LoadModes();
      Parser = ChordEdit.CurrentConfiguration.GetCurrentChordParser();
      nudMinimum.Value = ChordEdit.CurrentConfiguration.InventoryMinimumVariations;
      --cFiddle;
      // Without a parser the reports cannot check names, so the form closes. CloseAndSave is still
      // false, so nothing is saved.
      if ( Parser == null )
      {
        Close();
        return;
      }
      RefreshInventory();
    }

    /// <summary>
    /// Runs on every close; configuration is written only after Save and Close.
    /// </summary>
    private void HandleClosing()
    {
      UpdateModes();
      if ( CloseAndSave )
      {
        // Save the new names
        ChordEdit.CurrentConfiguration.ChordInventoryModes = ModesArray;
        // And the minimum number of variants
        ChordEdit.CurrentConfiguration.InventoryMinimumVariations = cMinVariant;
      }
    }

    /// <summary>
    /// Syncs the sort-mode check marks and enables Add only for non-empty text, Delete only with a
    /// selection.
    /// </summary>
    private void HandleActivation()
    {
      tsmnuModeChords.Checked = ( Mode == EMode.Chords );
      tsmnuModeNotes.Checked = ( Mode == EMode.Notes );
      butnAddMode.Enabled = !string.IsNullOrEmpty(tbxNewMode.Text);
      butnDeleteMode.Enabled = lbxModes.SelectedIndex >= 0;
    }

    #endregion Event Invokers

    #region Processors

    protected IEnumerable<string> KnownEquivalences(string sChord)
    {
      ENoteKey nkey = ReplaceableGroup.SplitChordParts(sChord, out string sRoot, out string sType, false);
      if ( nkey == ENoteKey.Unknown && nkey == ENoteKey.Roman )
      {
        yield break;
      }
      // Yields the root joined to each type that FrameDictionary lists as equivalent to this
      // chord's type.
      foreach ( string sEquiv in FrameDictionary.KnownEquivalences(sType) )
      {
        string sName = sRoot + sEquiv;
        yield return sName;
      }
    }

    /// <summary>
    /// Parser must be set first; HandleLoad ensures this before the first refresh.
    /// </summary>
    private void RefreshInventory()
    {
      // insure current modes are included
      UpdateModes();

      // First pass - find missing chords.
      Dictionary<string, List<FrameID>> dich = CombinationsDictionary();
      FrameDictionary dicFrames = ChordEdit.CurrentConfiguration.Frames;
      foreach ( FrameID id in dicFrames.Values )
      {
        string sRoot = id.Root;
        // Frames are grouped by Root; a frame whose Root is not a generated key-plus-type name
        // appears in no first-pass list.
        if ( dich.TryGetValue(sRoot, out List<FrameID> ids) )
        {
          ids.Add(id);
        }
      }
      lbxMissing.Items.Clear();
      lbxConform.Items.Clear();
      lbxVariety.Items.Clear();
      List<ChordInfo> lstMissing = new List<ChordInfo>();
      List<ChordInfo> lstVariety = new List<ChordInfo>();
      string sKey;
      List<FrameID> lstFrame;
      StringBuilder psb = new StringBuilder();
      bool bWasMissing;
      foreach ( KeyValuePair<string, List<FrameID>> kvp in dich )
      {
        sKey = kvp.Key;
        lstFrame = kvp.Value;
        psb.Length = 0;
        bWasMissing = false;
        // With a minimum of 2, a name with one frame gets "X has only 1 variant: " plus that
        // frame's name. A name with two or more frames gets no line.
        if ( lstFrame.Count > 0 )
        {
          // does it have the necessary number of variations?
          if ( lstFrame.Count < cMinVariant )
          {
            psb.AppendFormat("{0} has only {1} variant{2}: ", sKey, lstFrame.Count,
              lstFrame.Count == 1 ? "" : "s");
            foreach ( FrameID id in lstFrame )
            {
              psb.AppendFormat("{0}, ", id.NameWithVariant);
            }
          }
        }
        else
        {
          psb.AppendFormat($"{sKey} missing");
          bWasMissing = true;
        }
        if ( psb.Length > 0 )
        {
          if ( bWasMissing )
          {
            // A missing chord also lists each equivalent spelling for which a frame exists.
            foreach ( string sEquiv in KnownEquivalences(sKey) )
            {
              if ( dicFrames.AnyExist(sEquiv) )
              {
                psb.AppendFormat(", {0} available", sEquiv);
              }
            }
            ChordInfo inf = new ChordInfo(sKey, psb.ToString());
            lstMissing.Add(inf);
          }
          else
          {
            ChordInfo inf = new ChordInfo(sKey, psb.ToString());
            lstVariety.Add(inf);
          }
        }
      } // end for each chord
      // Header lines are plain strings, not ChordInfo, so double-clicking them starts no search.
      lbxMissing.Items.Add($"{lstMissing.Count} chords missing");
      lstMissing.ForEach(s => lbxMissing.Items.Add(s));
      lbxVariety.Items.Add($"{lstVariety.Count} chords have too few variants");
      lstVariety.ForEach(s => lbxVariety.Items.Add(s));

      // Second pass - list the frames found for each chord, sorted by name.
      List<string> lstKeys = new List<string>();
      // Second pass: one line for every name in case-insensitive order, zero-frame names included,
      // appended to the Variations list after the shortfall lines.
      dich.ForEachKey(k => lstKeys.Add(k));
      lstKeys.Sort(new StringInsensitiveComparer());
      string sInversion;
      int cInv;
      foreach ( string sName in lstKeys )
      {
        psb.Length = 0;
        lstFrame = dich[sName];
        cInv = lstFrame.Count;
        psb.AppendFormat("Chord {0} has {1} inversion{2}: ", sName, cInv, cInv == 1 ? "" : "s");
        foreach ( var idNext in lstFrame )
        {
          psb.AppendFormat("{0} ", idNext.NameWithVariant);
          // A frame the parser rejects is flagged inline; the parsed output is not used.
          if ( !Parser.Parse(idNext, out sInversion) )
          {
            psb.Append(" ** suspicious name form **");
          }
          psb.Append(", ");
        }
        ChordInfo inf = new ChordInfo(sName, psb.ToString());
        lbxVariety.Items.Add(inf);
      }

      // Check for Nonconforming values...
      lstKeys = new List<string>();
      // Third pass: every frame key in sorted order, whether or not its root matched a
      // combination.
      dicFrames.ForEachKey(k => lstKeys.Add(k));
      lstKeys.Sort(new StringInsensitiveComparer());
      FrameID id2;
      string sName2;
      int cIndex = 0;
      foreach ( string sKey2 in lstKeys )
      {
        psb.Length = 0;
        id2 = dicFrames[sKey2];
        if ( !Parser.Parse(id2, out sName2) )
        {
          psb.AppendFormat("{0} ** suspicious frame name **", id2.NameWithVariant);
          ChordInfo inf = new ChordInfo(sKey2, psb.ToString());
          lbxConform.Items.Add(inf);
          cIndex++;
        }
      }
      // The count header goes in at index 0 after the loop, once the count is known.
      lbxConform.Items.Insert(0, $"{cIndex} suspicious frame names found");

      HandleActivation();
    }

    /// <summary>
    /// Null list boxes, empty selections and header strings all return quietly.
    /// </summary>
    private void HandleSearch( ListBox lbx )
    {
      if ( lbx == null || lbx.SelectedItem == null )
      {
        return;
      }
      ChordInfo inf = lbx.SelectedItem as ChordInfo;
      if ( inf == null )
      {
        return;
      }
      if ( SearchRequestEvent == null )
      {
        return;
      }
      SearchRequestEvent(inf.ChordName);
    }

    #endregion Processors

    #region Control Events

    private void tsbutnRefresh_Click( object sender, EventArgs e )
    {
      RefreshInventory();
    }

    private void FormFramesInventory_Load( object sender, EventArgs e )
    {
      HandleLoad();
    }

    private void tsmnuModeChords_Click( object sender, EventArgs e )
    {
      Mode = EMode.Chords;
      RefreshInventory();
    }

    private void tsmnuModeNotes_Click( object sender, EventArgs e )
    {
      Mode = EMode.Notes;
      RefreshInventory();
    }

    private void lbxMissing_DoubleClick( object sender, EventArgs e )
    {
      HandleSearch(lbxMissing);
    }

    private void lbxVariety_DoubleClick( object sender, EventArgs e )
    {
      HandleSearch(lbxVariety);
    }

    private void lbxConform_DoubleClick( object sender, EventArgs e )
    {
      HandleSearch(lbxConform);
    }

    private void FormFramesInventory_FormClosing( object sender, FormClosingEventArgs e )
    {
      HandleClosing();
    }

    private void butnDeleteMode_Click( object sender, EventArgs e )
    {
      HandleModeChange(EChange.Delete);
    }

    private void butnAddMode_Click( object sender, EventArgs e )
    {
      HandleModeChange(EChange.Add);
    }

    private void lbxModes_SelectedIndexChanged( object sender, EventArgs e )
    {
      // Ignore selection changes made by code while cFiddle is raised.
      if ( cFiddle > 0 )
      {
        return;
      }
      HandleActivation();
    }

    private void tsbutnSave_Click( object sender, EventArgs e )
    {
      CloseAndSave = true;
      Close();
    }

    private void tsbutnClose_Click( object sender, EventArgs e )
    {
      CloseAndSave = false;
      Close();
    }

    private void tbxNewMode_TextChanged( object sender, EventArgs e )
    {
      HandleActivation();
    }

    private void nudMinimum_ValueChanged( object sender, EventArgs e )
    {
      if ( cFiddle > 0 )
      {
        return;
      }
      HandleRequiredValueChanged();
    }

    #endregion Control Events

    #endregion Methods

    #region Statics

    /// <summary>
    /// Seventeen names: all twelve pitch classes in both flat and sharp spellings where the enum
    /// has them, so each spelling gets its own combinations.
    /// </summary>
    private static string[] sKeys = new string[] {
      Scales.NoteName(EKeyNoteAll.Ab),
      Scales.NoteName(EKeyNoteAll.A),
      Scales.NoteName(EKeyNoteAll.Bb),
      Scales.NoteName(EKeyNoteAll.B),
      Scales.NoteName(EKeyNoteAll.Db),
      Scales.NoteName(EKeyNoteAll.D),
      Scales.NoteName(EKeyNoteAll.Eb),
      Scales.NoteName(EKeyNoteAll.E),
      Scales.NoteName(EKeyNoteAll.F),
      Scales.NoteName(EKeyNoteAll.Gb),
      Scales.NoteName(EKeyNoteAll.G),
      Scales.NoteName(EKeyNoteAll.C),
      Scales.NoteName(EKeyNoteAll.As),
      Scales.NoteName(EKeyNoteAll.Cs),
      Scales.NoteName(EKeyNoteAll.Ds),
      Scales.NoteName(EKeyNoteAll.Fs),
      Scales.NoteName(EKeyNoteAll.Gs)
    };

    private static string[] asModes = null;

    // Initialize statics
    static FormFramesInventory()
    {
      // Default chord types are the keys of the analyzer's chord-type dictionary;
      // DefaultModesArray throws if this is still null.
      asModes = null;
      // Select the values that populate the array of modes
      asModes = ChordAnalyzer.DictChordTypes.Keys.ToArray();
    }

    #endregion Statics
  } // end class FormFramesInventory
}
