/*
 * Builds the context menu for the lyrics box and carries out FormEdit's macro, expansion, cleanup,
 * transposition, browsing and configuration actions. HandleLyricsContextMenu rebuilds ctxmnuLyrics
 * in full each time it opens: edit actions, then key-based chords and chord-frame submenus, then
 * standard commands, then groups already found in the lyrics. Every item routes to
 * LyricsContext_Click, which reads the item's Tag and hands off to PerformEditAction or
 * ProcessEditGroup. ProcessEditGroup rewrites the selected text as a group and moves the caret.
 * Macro edits live in dictMacroDefinitions, which LoadConfiguration fills from the configuration
 * and SaveConfiguration writes back, and frame images sit in imgListFrames at the index stored in
 * each FrameID.
 */
namespace ChordEdit
{
  #region Standard .NET
  using System;
  using System.Diagnostics;
  using System.Drawing;
  using System.Windows.Forms;
  using System.Collections.Generic;

  using ZenraTra.General;
  using ZenraTra.Forms;

  using ZenraTra.MT;
  #endregion Standard .NET

  #region Other
  #endregion Other

  #region Chordrus Supplemental
  #endregion Chordrus Supplemental
  #region CYDAREL classes
  #endregion CYDAREL classes

  #region Configuration
  #endregion Configuration

  #region Regenerate
  public partial class FormEdit : Form
  {
    #region Frames Collections

    /// <summary>
    /// Makes one frame collection per Chord-type group, using the group's Data as the chord text,
    /// and keeps the input order. Non-chord groups are skipped, and so is any chord with no
    /// matching frames, so an input with no usable chords gives an empty list.
    /// </summary>
    private List<ChordFramesCollection> GetFramesCollection( List<EditGroup> lstGrp )
    {
      List<ChordFramesCollection> lstcfcReturn = new List<ChordFramesCollection>();
      ChordFramesCollection cfcReal;
      foreach( EditGroup eg in lstGrp )
      {
        if( eg.Type == EditGroup.EType.Chord )
        {
          cfcReal = new ChordFramesCollection( CurrentConfiguration.Frames, eg.Data );
          if( cfcReal.Frames.Count > 0 )
            lstcfcReturn.Add( cfcReal );
        }
      }// foreach
      return lstcfcReturn;
    }

    /// <summary>
    /// Gathers the configured frames not already listed in cfColl and buckets them by the note
    /// parsed from each frame's Root, one collection per note name. With cfColl null, as in the
    /// call from HandleLyricsContextMenu, every configured frame is considered. Frames whose root
    /// parses to Unknown or Roman are left out. ExtendLyricsContextMenuNested starts a new note
    /// submenu whenever the note name changes, so the sort order chosen here decides how frames are
    /// grouped there.
    /// </summary>
    private List<ChordFramesCollection> GetOtherFramesCollection( List<ChordFramesCollection> cfColl = null )
    {
      // Keyed by file name, and Dictionary.Add throws if the same file name appears twice among
      // the passed collections.
      Dictionary<string, FrameID> dictFramesUsed = new Dictionary<string, FrameID>();
      if( cfColl != null )
      {
        foreach( ChordFramesCollection cfc in cfColl )
        {
          foreach( FrameID frid in cfc.Frames )
            dictFramesUsed.Add( frid.FileName, frid );
        }
      }
      Dictionary<string, ChordFramesCollection> dictCollection = new Dictionary<string, ChordFramesCollection>();
      foreach( FrameID frid in CurrentConfiguration.Frames.Values )
      {
        if( ! dictFramesUsed.ContainsKey( frid.FileName ) )
        {
          ChordFramesCollection cfcReal = null;
          string sChordType;
          // sChordType is not used here; only the parsed note key decides the bucket.
          ENoteKey enk = ReplaceableGroup.NoteFromChordName( frid.Root, out sChordType );
          if( ( enk != ENoteKey.Unknown ) && ( enk != ENoteKey.Roman ) )
          {
            // The enum name serves both as the dictionary key and as the new collection's name, so
            // every frame with the same root note lands in the same collection.
            string sNoteName = enk.ToString();
            if( ! dictCollection.TryGetValue( sNoteName, out cfcReal ) )
            {
              cfcReal = new ChordFramesCollection( sNoteName );
              dictCollection.Add( sNoteName, cfcReal );
            }
            cfcReal.Frames.Add( frid );
          }
        }
      }// foreach
      List<ChordFramesCollection> lstcfcFrames = new List<ChordFramesCollection>( dictCollection.Values );
      lstcfcFrames.Sort();
      return lstcfcFrames;
    }

    #endregion Frames Collections

    #region Lyrics Groups

    /// <summary>
    /// The generator works on the current lyrics text, the form's properties and the local macro
    /// table, so it sees macro edits that are not yet saved. bFramesDesired is passed straight
    /// through, and every call in this file passes false.
    /// </summary>
    private LyricsGenerator GetLyricsGenerator( bool bFramesDesired )
    {
      LyricsGenerator lyricsgen = new LyricsGenerator( GetProperties(), dictMacroDefinitions, tbxLyrics.Text, bFramesDesired );
      return lyricsgen;
    }

    /// <summary>
    /// Runs a full generation only to collect its groups table, then returns the groups sorted by
    /// EditGroup's own comparison. The generated output is not kept, and the context menu lists
    /// these groups as Recently Used.
    /// </summary>
    private List<EditGroup> LyricsGroups()
    {
      LyricsGenerator lyricsgen = GetLyricsGenerator( false );
      lyricsgen.GenerateLyrics();
      Dictionary<string, EditGroup> dictEditGroups = lyricsgen.GroupsTable;
      List<EditGroup> lstSort = new List<EditGroup>( dictEditGroups.Values );
      lstSort.Sort();
      return lstSort;
    }

    /// <summary>
    /// Returns the selection as a chord name, or null when it is blank, spans a line, is longer
    /// than 20 characters or fails VerifyChordCorrect. A selection that parses as a group is
    /// reduced to its chord without variant, and any other text is trimmed. bAllowVariant is not
    /// read.
    /// </summary>
    private string GetSelectedChord( bool bAllowVariant = false )
    {
      string sChoice = tbxLyrics.SelectedText;
      if( string.IsNullOrWhiteSpace( sChoice ) )
        return null;
      // A carriage return means the selection crosses a line break, so it is not a single chord.
      if( sChoice.Contains( "\r" ) )
        return null;
      if( sChoice.Length > 20 )
        return null;
      ReplaceableGroup rgChoice = new ReplaceableGroup( sChoice, false );
      if( rgChoice.Valid )
        sChoice = rgChoice.ChordWithoutVariant();
      else
        sChoice = sChoice.Trim();
      if( ! VerifyChordCorrect( sChoice ) )
        return null;
      return sChoice;
    }

    /// <summary>
    /// True when the equivalence helper finds the chord as a full or partial match. The command and
    /// suggestion outputs are not used, and the list created here is replaced by the out argument.
    /// </summary>
    private bool VerifyChordCorrect( string sChord )
    {
      string sCommand;
      List<string> lstSuggests = new List<string>();
      return EquivHelper.Find( sChord, EquivalenceHelper.EChoice.Full | EquivalenceHelper.EChoice.Partial, out sCommand, out lstSuggests );
    }

    #endregion Lyrics Groups

    #region Context Menu
    /// <summary>
    /// Any exception while building the menu shows an Internal Error box and yields false instead
    /// of propagating. True means the menu has items to show.
    /// </summary>
    private bool TryHandleLyricsContextMenu()
    {
      string sError = null;
      bool bReturn = false;
      try
      {
        bReturn = HandleLyricsContextMenu();
      }
      catch( Exception ex )
      {
        sError = ex.Message;
        bReturn = false;
      }
      if( sError != null )
        MessageBox.Show( this, sError, "Internal Error" );
      return bReturn;
    }

    /// <summary>
    /// Rebuilt on each opening so enabled states and chord names match the current selection,
    /// clipboard and key. Each later section is headed by a separator. The key-based sections
    /// appear only when an original key is set, and their frame submenus only when that key is not
    /// Roman. The result is true whenever any item was added, which is always the case while
    /// EEditAction has members.
    /// </summary>
    private bool HandleLyricsContextMenu()
    {
      // Clearing first drops the items left from the previous opening.
      ctxmnuLyrics.Items.Clear();

      ToolStripMenuItem tsmnui = null;

      // keyOrig.Key is read below without a null check, so the combo box must have a selected
      // item.
      KeyHolder keyOrig = (KeyHolder)cbxKeyOrig.SelectedItem;
      // Enum.GetValues returns the values in ascending numeric order, which sets the order of the
      // edit items.
      EEditAction[] rgVals = (EEditAction[])Enum.GetValues( typeof( EEditAction ) );
      // A single bold font is shared by all edit-action items.
      Font fontBold = new Font( ctxmnuLyrics.Font, FontStyle.Bold );
      foreach( EEditAction ea in rgVals )
      {
        // The display text comes from SplitPascalCase on the enum name. The Tag keeps the enum
        // value, so the click handler does not need to parse the text.
        tsmnui = new ToolStripMenuItem( StandardHelpers.SplitPascalCase( ea.ToString(), false ) );
        tsmnui.Tag = ea;
        tsmnui.Font = fontBold;
        tsmnui.Click += new EventHandler( LyricsContext_Click );
        bool bEnabled = true;
        switch( ea )
        {
          // Paste is enabled only when the clipboard holds text.
          case EEditAction.Paste:
            bEnabled = System.Windows.Forms.Clipboard.ContainsText();
            break;
          case EEditAction.Copy:
          case EEditAction.Cut:
            bEnabled = !string.IsNullOrEmpty( tbxLyrics.SelectedText );
            break;
          case EEditAction.SelectAll:
            bEnabled = !string.IsNullOrEmpty( tbxLyrics.Text );
            break;
          case EEditAction.Restore:
            // Restore is enabled according to RestoreAvailable.
            bEnabled = RestoreAvailable();
            break;
          case EEditAction.SpellChord:
            // The chord is appended after a colon, and PerformEditAction later splits the item
            // text at ':' to get it back, so this format is what SpellChord reads.
            string sChord = GetSelectedChord();

            bEnabled = sChord != null;
            if( bEnabled )
              tsmnui.Text += ": " + sChord;
            break;
        }// switch
        tsmnui.Enabled = bEnabled;
        ctxmnuLyrics.Items.Add( tsmnui );
      }// foreach


      // Key-based sections are built only when an original key is known.
      if( keyOrig.Key != ENoteKey.Unknown )
      {
        // Make options from all groups where data matches key
        List<EditGroup> lstKeyBased = KeyBasedGroups();
        if( lstKeyBased.Count > 0 )
        {
          ctxmnuLyrics.Items.Add( new ToolStripSeparator() );
          ToolStripMenuItem tsmnuKeyBased = new ToolStripMenuItem( "Key-based chords" );
          foreach( EditGroup eg in lstKeyBased )
          {
            tsmnui = new ToolStripMenuItem( eg.Data );
            tsmnui.Tag = eg;
            tsmnui.Click += new EventHandler( LyricsContext_Click );
            tsmnuKeyBased.DropDownItems.Add( tsmnui );
          }// foreach
          ctxmnuLyrics.Items.Add( tsmnuKeyBased );

          // Roman keys still get the key-based chord list, but no frame submenus.
          if( keyOrig.Key != ENoteKey.Roman )
          {
            // Generate a load of frames from above selection
            // and add them to the list
            List<ChordFramesCollection> cfcFrames = GetFramesCollection( lstKeyBased );
            // Frames for the key-based chords go into a flat submenu with one entry per chord.
            ExtendLyricsContextMenu( cfcFrames, "Key-based chord frames" );
            
            // Called with no argument, so the nested menu lists every configured frame grouped by
            // note, including frames already shown under the key-based chords.
            List < ChordFramesCollection > cfcOtherFrames = GetOtherFramesCollection();
            ExtendLyricsContextMenuNested( cfcOtherFrames, "All chord frames" );

          }
        }
      }

      // Make options from all standard command groups
      List<EditGroup> lstStdCmds = MarkupGroups();
      // Standard command items carry their EditGroup in Tag, so a click reaches ProcessEditGroup
      // with that group's type.
      if( lstStdCmds.Count > 0 )
      {
        ctxmnuLyrics.Items.Add( new ToolStripSeparator() );
        ToolStripMenuItem tsmnuStdCmds = new ToolStripMenuItem( "Standard Commands" );
        foreach( EditGroup eg in lstStdCmds )
        {
          tsmnui = new ToolStripMenuItem( eg.Data );
          tsmnui.Tag = eg;
          tsmnui.Click += new EventHandler( LyricsContext_Click );
          tsmnuStdCmds.DropDownItems.Add( tsmnui );
        }// foreach
        ctxmnuLyrics.Items.Add( tsmnuStdCmds );
      }

      // Make options from all previously-defined groups
      List<EditGroup> lstCurrentGroups = LyricsGroups();
      if( lstCurrentGroups.Count > 0 )
      {
        ctxmnuLyrics.Items.Add( new ToolStripSeparator() );
        ToolStripMenuItem tsmnuRecentlyUsed = new ToolStripMenuItem( "Recently Used" );
        // With nothing selected, an extra (empty|) item comes first. Its Void group makes
        // ProcessEditGroup paste an empty group with the caret placed inside it.
        string sChoice = tbxLyrics.SelectedText;
        if( string.IsNullOrWhiteSpace( sChoice ) )
        {
          tsmnui = new ToolStripMenuItem( "(empty|)" );
          EditGroup eg = new EditGroup( EditGroup.EType.Void );
          tsmnui.Tag = eg;
          tsmnui.Click += new EventHandler( LyricsContext_Click );
          tsmnuRecentlyUsed.DropDownItems.Add( tsmnui );
        }
        foreach( EditGroup eg in lstCurrentGroups )
        {
          // The label joins the group data and its UsageCount, e.g. data G with a count of 3 gives
          // "G (3)". Groups whose ParseOK is false are shown in red.
          string sName = string.Format( "{0} ({1})", eg.Data, eg.UsageCount );
          tsmnui = new ToolStripMenuItem( sName );
          if( !eg.ParseOK ) tsmnui.ForeColor = Color.Red;
          tsmnui.Tag = eg;
          tsmnui.Click += new EventHandler( LyricsContext_Click );
          tsmnuRecentlyUsed.DropDownItems.Add( tsmnui );
        }// foreach
        ctxmnuLyrics.Items.Add( tsmnuRecentlyUsed );
      }
      return ctxmnuLyrics.Items.Count > 0;
    }

    /// <summary>
    /// Adds a flat submenu with one entry per chord collection, each listing its frames with their
    /// images. Frames with a negative ImageIndex are skipped, since MakeContextMenuChordItem
    /// indexes the image list with it, and a chord left with no frames is not added. The top item
    /// is added even when none of its chords remain.
    /// </summary>
    private void ExtendLyricsContextMenu( List<ChordFramesCollection> lstFrames, string sText )
    {
      if( lstFrames.Count == 0 )
        return;
      ctxmnuLyrics.Items.Add( new ToolStripSeparator() );
      ToolStripMenuItem tsmnuPlay = new ToolStripMenuItem( sText );
      foreach( ChordFramesCollection cframes in lstFrames )
      {
        ToolStripMenuItem tsmnuForChord = new ToolStripMenuItem( cframes.ChordWithoutVariant() );
        foreach( FrameID frid in cframes.Frames )
        {
          if( frid.ImageIndex >= 0 )
          {
            // Two-line label: the frame's root, then its file name in brackets.
            string sMnuName = string.Format( "{0}\r\n({1})", frid.Root, frid.FileName );
            ToolStripMenuItem tsmnuFromFrame = MakeContextMenuChordItem( sMnuName, frid );
            tsmnuForChord.DropDownItems.Add( tsmnuFromFrame );
          }//( frid.ImageIndex >= 0 )
        }// foreach( FrameID frid in cframes.Frames )
        // Add if appropriate
        if( tsmnuForChord.DropDownItems.Count > 0 )
          tsmnuPlay.DropDownItems.Add( tsmnuForChord );
      }// foreach( ChordFramesCollection cframes in lstFrames )
      ctxmnuLyrics.Items.Add( tsmnuPlay );

    }

    /// <summary>
    /// Builds a three-level menu: note, then chord variant, then frames. A new note submenu starts
    /// whenever the note parsed from a collection's chord differs from the previous one. A new
    /// variant submenu starts whenever a frame's MusicalChord differs from the previous frame's.
    /// Only consecutive runs are merged, and a pending submenu is attached only if it has children,
    /// either when the next one starts or after the loops.
    /// </summary>
    private void ExtendLyricsContextMenuNested( List<ChordFramesCollection> lstFrames, string sText )
    {
      if( lstFrames.Count == 0 )
        return;
      ctxmnuLyrics.Items.Add( new ToolStripSeparator() );
      ToolStripMenuItem tsmnuPlay = new ToolStripMenuItem( sText );
      string sChordType = string.Empty;
      string sNoteNameCombined = string.Empty;
      ToolStripMenuItem tsmnuNote = null;
      foreach( ChordFramesCollection cframes in lstFrames )
      {
        ENoteKey enk = ReplaceableGroup.NoteFromChordName( cframes.ChordWithoutVariant(), out sChordType );
        string sComparisonName = enk.ToString();
        // The null test forces a note item for the first collection even if its name matches the
        // empty starting value.
        if( ( sNoteNameCombined != sComparisonName ) || ( tsmnuNote == null ) )
        {
          // Add current note item, if any at all
          // And restart collection with latest
          if( tsmnuNote != null )
            if( tsmnuNote.DropDownItems.Count > 0 )
              tsmnuPlay.DropDownItems.Add( tsmnuNote );
          sNoteNameCombined = sComparisonName;
          // Make menu name 
          string sMenuName = sNoteNameCombined;
          // A chromatic note gets a label that also holds its sharp name, in the form name /
          // SharpedName.
          if( KeyHolder.IsChromatic( enk ) )
          {
            // Make menu involving sharp and flat
            sMenuName = string.Format( "{0} / {1}", sNoteNameCombined, KeyHolder.SharpedName( enk ) );
          }
          // Create menu item for note name (chromatics included, if applicable)
          tsmnuNote = new ToolStripMenuItem( sMenuName );
        }
        // Variant tracking restarts for each collection, so variants never merge across
        // collections.
        ToolStripMenuItem tsmnuVariant = null;
        string sChordVariantCombined = string.Empty;
        foreach( FrameID frid in cframes.Frames )
        {
          if( frid.ImageIndex >= 0 )
          {
            string sChordVariantCore = frid.MusicalChord;
            // Make item to describe chord variant
            if( ( sChordVariantCombined != sChordVariantCore ) || ( tsmnuVariant == null ) )
            {
              if( tsmnuVariant != null )
                if( tsmnuVariant.DropDownItems.Count > 0 )
                  tsmnuNote.DropDownItems.Add( tsmnuVariant );
              sChordVariantCombined = sChordVariantCore;
              // The variant submenu takes the Root of the first frame in its run as its label.
              tsmnuVariant = new ToolStripMenuItem( frid.Root );
            }

            // Make the frame showing submenu
            string sMnuName = string.Format( "{0}\r\n({1})", frid.Root, frid.FileName );
            ToolStripMenuItem tsmnuFromFrame = MakeContextMenuChordItem( sMnuName, frid );
            // Add the frame name to the variant menu
            tsmnuVariant.DropDownItems.Add( tsmnuFromFrame );
          }//( frid.ImageIndex >= 0 )
        }// foreach( FrameID frid in cframes.Frames )
        // Add the variant if at least one frame name
        if( tsmnuVariant != null )
          if( tsmnuVariant.DropDownItems.Count > 0 )
            tsmnuNote.DropDownItems.Add( tsmnuVariant );
      }// foreach( ChordFramesCollection cframes in lstFrames )
      // Add the note name if at least one variant
      if( tsmnuNote != null )
        if( tsmnuNote.DropDownItems.Count > 0 )
          tsmnuPlay.DropDownItems.Add( tsmnuNote );

      ctxmnuLyrics.Items.Add( tsmnuPlay );
    }

    /// <summary>
    /// Tag holds the FrameID, so LyricsContext_Click turns a click into a chord group with the
    /// frame's NameWithVariant. The image is taken from imgListFrames at the frame's ImageIndex and
    /// shown unscaled, and callers pass only frames whose index is 0 or more.
    /// </summary>
    private ToolStripMenuItem MakeContextMenuChordItem( string sMnuName, FrameID frmid )
    {
      ToolStripMenuItem tsmniPlay = new ToolStripMenuItem( sMnuName );
      tsmniPlay.Tag = frmid;
      tsmniPlay.Image = imgListFrames.Images[frmid.ImageIndex];
      tsmniPlay.ImageAlign = ContentAlignment.MiddleLeft;
      tsmniPlay.ImageScaling = ToolStripItemImageScaling.None;
      tsmniPlay.Click += new EventHandler( LyricsContext_Click );
      return tsmniPlay;
    }

    /// <summary>
    /// Asks the chord helper window to spell the chord against the original key's info, or with
    /// null when the key combo box yields no holder. Blank chords do nothing.
    /// </summary>
    private void HandleSpellChord( string sChord )
    {
      if( string.IsNullOrWhiteSpace( sChord ) )
        return;
      // Make sure the chord spelling window is created and shown
      KeyHolder keyOrig = GetKeyHolder( cbxKeyOrig );
      // Toggled only when no helper exists, so an existing one is left as it is.
      if( ChordHelperForm == null )
        ToggleChordHelperForm();
      ChordHelperForm.SpellChord( sChord, keyOrig == null ? null : keyOrig.Info() );
    }

    /// <summary>
    /// Performs the requested edit action on the active text box.
    /// </summary>
    /// <param name="ea"></param>
    private void PerformEditAction( EEditAction ea, ToolStripMenuItem tsmnui = null )
    {
      // Mono without a window manager never sets Form.ActiveForm, so null counts as this form.
      Form frmActive = Form.ActiveForm ?? this;
      if( frmActive == null )
        return;
      // Restore does not need a text box, so it is handled before the active control is looked up.
      if( ea == EEditAction.Restore )
      {
        HandleRestore();
        return;
      }

      // The other actions work on whichever text box has focus in the active form, not only the
      // lyrics box, and do nothing when the focused control is not a text box.
      TextBoxBase tbb = frmActive.ActiveControl as TextBoxBase;

      switch( ea )
      {
        case EEditAction.Copy:
          if( tbb != null )
            tbb.Copy();
          break;
        case EEditAction.Cut:
          if( tbb != null )
            tbb.Cut();
          break;
        case EEditAction.Paste:
          if( tbb != null )
            tbb.Paste();
          break;
        case EEditAction.SelectAll:
          if( tbb != null )
            tbb.SelectAll();
          break;
        case EEditAction.Undo:
          if( tbb != null )
            tbb.Undo();
          break;
        case EEditAction.SpellChord:
          if( tsmnui != null )
          {
            if( string.IsNullOrEmpty( tsmnui.Text ) )
              return;
            // Gets the chord back from the "label: chord" text built in HandleLyricsContextMenu,
            // e.g. text ending in ": Am7" splits into two parts and Am7 is spelled. Text with no
            // colon, or with more than one, gives a part count other than two and does nothing.
            string[] rgChords = tsmnui.Text.Split( ':' );
            if( rgChords.Length == 2 )
            {
              string sChord = rgChords[1].Trim();
              HandleSpellChord( sChord );
            }
          }
          break;
      }// switch
    }

    #endregion Context Menu

    #region Advanced Editing

    /// <summary>
    /// Every context-menu click lands here and is routed by the type of its Tag. An EEditAction
    /// goes to PerformEditAction. A FrameID becomes a Chord group holding the frame's
    /// NameWithVariant, and an EditGroup is used as it is. Any other Tag leaves the Void group,
    /// which ProcessEditGroup pastes as an empty group.
    /// </summary>
    private void LyricsContext_Click( object sender, EventArgs e )
    {
      ToolStripMenuItem tsmni = (ToolStripMenuItem)sender;
      if( tsmni.Tag is EEditAction )
      {
        // Test for possibile unique cases like Edit Action or Spell Chord
        PerformEditAction( (EEditAction)tsmni.Tag, tsmni );
        return;
      }

      EditGroup eg = new EditGroup( EditGroup.EType.Void );
      if( tsmni.Tag is FrameID )
      {
        FrameID frid = (FrameID)tsmni.Tag;
        eg.Type = EditGroup.EType.Chord;
        eg.Data = frid.NameWithVariant;
      }
      else if( tsmni.Tag is EditGroup )
      {
        eg = (EditGroup)tsmni.Tag;
      }
      ProcessEditGroup( eg );
    }

    private void ProcessEditGroup( EditGroup edgrp )
    {
      // If the character just after the selection is the group-close token, the selection grows by
      // one to include it, or the caret moves past it when nothing is selected. For example, with
      // the caret at 2 in "ab)c" it moves to 3, after the ')'.
      char ch = LexicalHelpers.Token( ECharToken.GroupClose );
      int ist = tbxLyrics.SelectionStart;
      int len = tbxLyrics.SelectionLength;
      char chnext;
      // The bounds test keeps the index inside the text when the selection ends at the very end.
      if( ist + len < tbxLyrics.Text.Length )
      {
        chnext = tbxLyrics.Text[ist + len];
        if( chnext == ch )
        {
          if( len == 0 )
            tbxLyrics.SelectionStart = tbxLyrics.SelectionStart + 1;
          else
            tbxLyrics.SelectionLength = tbxLyrics.SelectionLength + 1;
        }
      }

      string sChoice = tbxLyrics.SelectedText;
      // Parsing the selection shows whether it is already a group, and that decides below whether
      // a chord replaces an existing group's chord or wraps plain words.
      ReplaceableGroup rgChoice = new ReplaceableGroup( sChoice, false );
      ReplaceableGroup rgPaste = new ReplaceableGroup();
      // Passed to AsString, and set to false for Command and Macro groups.
      bool bOutputWords = true;
      switch( edgrp.Type )
      {
        case EditGroup.EType.Chord:
          // Plain text selected: a new group gets the chosen chord, with the selection as its
          // words. Existing group selected: a copy of it gets the new chord text and keeps its
          // other parts.
          if( !( rgChoice.Valid ) )
          {
            rgPaste.ChordText = edgrp.Data;
            rgPaste.Words = sChoice;
          }
          else
          {
            rgPaste = new ReplaceableGroup( rgChoice );
            rgPaste.ChordText = edgrp.Data;
          }
          break;
        case EditGroup.EType.CommandWithArgument:
          // The command text is parsed as a group of its own, and the selection takes no part in
          // it; the paste replaces it.
          rgPaste = new ReplaceableGroup( edgrp.Data, true );
          break;
        case EditGroup.EType.Command:
          // Command with no argument
          rgPaste.ChordText = edgrp.Data;
          rgPaste.Words = sChoice;
          bOutputWords = false;
          break;
        case EditGroup.EType.Macro:
          // A macro is pasted as its Data plus one space in Tail, not as a chord group.
          rgPaste.Tail = string.Format( "{0} ", edgrp.Data );
          bOutputWords = false;
          break;
        case EditGroup.EType.Void:
          rgPaste.Tail = "(|)";
          break;
      }// switch
      // When the built group is invalid and has no tail, nothing is pasted and the selection stays
      // as it was.
      if( rgPaste.Valid || ( !string.IsNullOrEmpty( rgPaste.Tail ) ) )
      {
        string sPaste = rgPaste.AsString( bOutputWords );
        // Taken before Paste, because pasting replaces the selection and moves the caret.
        int idxPasteStart = tbxLyrics.SelectionStart;
        tbxLyrics.Paste( sPaste );
        // The "|)" marker sets where the caret ends up after the paste. For a Void group, "(|)"
        // pasted at 10 gives idxMarker 1, so the caret sits at 11, between "(" and "|". For other types
        // it lands one further on, just after the "|".
        int idxMarker = sPaste.IndexOf( "|)" );
        if( idxMarker >= 0 )
        {
          tbxLyrics.SelectionLength = 0;
          int iCaretOffset = edgrp.Type == EditGroup.EType.Void ? 0 : 1;
          tbxLyrics.SelectionStart = idxPasteStart + idxMarker + iCaretOffset;
        }
      }
    }

    #endregion Advanced Editing

    #region Control Event Handlers

    #region Browsing

    /// <summary>
    /// Opens the last generated output file in the chosen browser. An error box appears when no
    /// output exists yet, when BrowseFile returns false, or on an exception.
    /// </summary>
    private void HandleBrowse( BrowserLauncher.EBrowser eb )
    {
      string sError = null;
      try
      {
        if( sfnGenOutLast != null )
        {
          if( ! BrowserLauncher.BrowseFile( eb, sfnGenOutLast, null ) )
            sError = "Browser launch failed.";
        }
        else
          sError = "No output generated yet.";
      }
      catch( Exception ex )
      {
        sError = ex.Message;
      }
      if( sError != null )
        MessageBox.Show( this, sError, "Browser Error" );
    }

    /// <summary>
    /// Opens the template or style-sheet path from its text box in notepad.exe. An EBrowseFile
    /// value not listed in the switch leaves sfn null, so notepad starts with no file. A false
    /// return from Process.Start or an exception leads to the error box.
    /// </summary>
    private void HandleEditTemplate( EBrowseFile ebf )
    {
      string sError = null;
      try
      {
        // Note: The BrowserLauncher function OpenWith( sFile ) does not seem to function as expected.
        //   Instead, I directly start Notepad.exe or some other editor explicitly, and give it the
        //   name of the template or style-sheet file being requested for editing.
        string sfn = null;
        switch( ebf )
        {
          case EBrowseFile.Template:
            sfn = tbxTemplate.Text;
            break;
          case EBrowseFile.StyleSheet:
            sfn = tbxStyle.Text;
            break;
        }// switch

        ProcessStartInfo psInfo = new ProcessStartInfo( "notepad.exe" );
        psInfo.Arguments = sfn;
        Process proc = new Process();
        proc.StartInfo = psInfo;
        if( ! proc.Start() )
        {
          sError = "Process failed to start";
        }
      }
      catch( Exception ex )
      {
        sError = ex.Message;
      }
      if( sError != null )
        MessageBox.Show( this, sError, "Open/Edit Process Start Error" );
    }


    #endregion Browsing

    /// <summary>
    /// Routes macro-tab events and then refreshes the buttons: Add needs both name and definition,
    /// Delete needs a list selection. cFiddle is raised for the duration and lowered at the end.
    /// Clear only refreshes the buttons.
    /// </summary>
    private void HandleMacroEvent( EMacroEvent evm )
    {
      cFiddle++;
      switch( evm )
      {
        case EMacroEvent.Reload:
          ReloadMacros();
          break;
        case EMacroEvent.ListIndexChanged:
          SelectMacro();
          break;
        case EMacroEvent.AddClicked:
          AddUpdateMacro();
          break;
        case EMacroEvent.DeleteClicked:
          DeleteMacro();
          break;
        case EMacroEvent.Clear:
          break;
      }// switch
      butnMacAdd.Enabled = MacroReady();
      butnMacDelete.Enabled = lvwMacros.SelectedIndices.Count != 0;

      cFiddle--;
    }
    private bool MacroReady()
    {
      // Both boxes must be non-empty according to IsEmpty.
      return ( ! IsEmpty( tbxMacName ) ) && ( ! IsEmpty( tbxMacDef ) );
    }

    /// <summary>
    /// Removes the first selected macro, found by the name in its first column, from the local
    /// table and the list. The list is then rebuilt from the table and the edit boxes are cleared.
    /// </summary>
    private void DeleteMacro()
    {
      if( lvwMacros.SelectedItems.Count == 0 )
        return;
      lvwMacros.BeginUpdate();
      ListViewItem item = lvwMacros.SelectedItems[0];
      ListViewItem.ListViewSubItemCollection sis = item.SubItems;
      string sName = sis[0].Text;
      dictMacroDefinitions.Remove( sName );
      lvwMacros.Items.RemoveAt( lvwMacros.SelectedIndices[0] );
      ReloadMacros();
      tbxMacDef.Text = null;
      tbxMacName.Text = null;
      lvwMacros.EndUpdate();
    }
    /// <summary>
    /// Stores the macro under the trimmed name, so an existing name is overwritten rather than
    /// duplicated. The change lives only in dictMacroDefinitions until SaveConfiguration copies it
    /// into the configuration.
    /// </summary>
    private void AddUpdateMacro()
    {
      if( ! MacroReady() )
      {
        MessageBox.Show( this, "Macro name and definition must be specified", "Macro Error" );
        return;
      }
      string sName = tbxMacName.Text.Trim();
      string sDefn = tbxMacDef.Text.Trim();
      dictMacroDefinitions[sName] = sDefn;

      tbxMacDef.Text = null;
      tbxMacName.Text = null;
      ReloadMacros();
    }
    /// <summary>
    /// Copies the selected row's name and definition into the edit boxes; with no selection both
    /// boxes are cleared.
    /// </summary>
    private void SelectMacro()
    {
      if( lvwMacros.SelectedItems.Count == 0 )
      {
        tbxMacDef.Text = null;
        tbxMacName.Text = null;
        return;
      }

      ListViewItem item = lvwMacros.SelectedItems[0];
      ListViewItem.ListViewSubItemCollection sis = item.SubItems;
      tbxMacName.Text = sis[0].Text;
      tbxMacDef.Text = sis[1].Text;
    }

    /// <summary>
    /// Empties only the list view and leaves dictMacroDefinitions untouched.
    /// </summary>
    private void ClearMacros()
    {
      lvwMacros.BeginUpdate();
      lvwMacros.Items.Clear();
      lvwMacros.EndUpdate();
    }
    /// <summary>
    /// Rebuilds the list view from dictMacroDefinitions in the dictionary's enumeration order, with
    /// two columns: name, then definition.
    /// </summary>
    private void ReloadMacros()
    {
      lvwMacros.BeginUpdate();
      lvwMacros.Items.Clear();
      foreach( string sName in dictMacroDefinitions.Keys )
      {
        string sDef = dictMacroDefinitions[sName];
        ListViewItem item = new ListViewItem( new string[] { sName, sDef } );
        lvwMacros.Items.Add( item );
      }
      lvwMacros.EndUpdate();
    }


    #region Expansion/reparsing

    /// <summary>
    /// Replaces the lyrics with their macro-expanded text. A restore point is captured before the
    /// text changes, and then the song is marked dirty and focus returns to the lyrics.
    /// HandleActivation(true) runs even after an error.
    /// </summary>
    private void HandleExpandMacros()
    {
      string sError = null;
      try
      {
        LyricsGenerator lyricsgen = GetLyricsGenerator( false );
        CaptureRestore( null );
        string sExpanded = lyricsgen.ExpandMacros();
        tbxLyrics.Text = sExpanded;
        MarkSongDirty();
        SetLyricsFocus();
      }
      catch( Exception ex )
      {
        sError = ex.Message;
      }
      if( sError != null )
        MessageBox.Show( this, sError, "Macro Expansion Error" );

      HandleActivation( true );
    }


    #endregion Expansion/reparsing

    #region Repair/Cleanup
    /// <summary>
    /// Follows the same flow as HandleExpandMacros but runs the generator's cleanup, passing
    /// bRepair through to CleanupLyrics.
    /// </summary>
    private void HandleCleanupLyrics( bool bRepair )
    {
      string sError = null;
      try
      {
        LyricsGenerator lyricsgen = GetLyricsGenerator( false );
        CaptureRestore( null );
        string sCleaned = lyricsgen.CleanupLyrics( bRepair );
        tbxLyrics.Text = sCleaned;
        MarkSongDirty();
        SetLyricsFocus();
      }
      catch( Exception ex )
      {
        sError = ex.Message;
      }
      if( sError != null )
        MessageBox.Show( this, sError, "Lyrics Cleanup Expansion Error" );

      HandleActivation( true );
    }
    #endregion Repair/Cleanup


    #region Transposition
    /// <summary>
    /// Transposes the lyrics from the original key to the render key. It then sets the original-key
    /// combo box to the render key's index, so a further transpose starts from the new key. The
    /// restore action captured first puts both combo boxes back to the keys they held before.
    /// </summary>
    private void HandleTranspose()
    {
      string sError = null;
      LyricsGenerator lyricsgen;

      RestorationAction racRevert;
      try
      {
        lyricsgen = GetLyricsGenerator( false );
        KeyHolder khorig = GetKeyHolder( cbxKeyOrig );
        KeyHolder khrender = GetKeyHolder( cbxKeyRender );

        // Define action for restoration during panic
        racRevert = delegate( RestoreItem ritem )
         {
           cFiddle++;
           SetKeyCombo( cbxKeyOrig, khorig );
           SetKeyCombo( cbxKeyRender, khrender );
           cFiddle--;
         };
        CaptureRestore( racRevert );

        string sTransposed = lyricsgen.Transpose();
        // cFiddle is raised while the text and the key index are set in code.
        cFiddle++;
        tbxLyrics.Text = sTransposed;
        // Copying the index relies on both combo boxes listing the keys in the same order.
        cbxKeyOrig.SelectedIndex = cbxKeyRender.SelectedIndex;
        cFiddle--;

        MarkSongDirty();
        SetLyricsFocus();
      }
      catch( Exception ex )
      {
        sError = ex.Message;
      }
      if( sError != null )
        MessageBox.Show( this, sError, "Macro/Transpose Expansion Error" );

      HandleActivation( true );
    }

    #endregion Transposition


    #region Load/saved
    /// <summary>
    /// Loads the configuration, installs it with ChordEdit.SetConfiguration and fills the form from
    /// CurrentConfiguration. Blank style, template and preview boxes get the Configurator defaults,
    /// and blank markers get the parser defaults. Macros are copied into the local table, the
    /// frame-reload handler is subscribed before RefreshFrameImages is called, and a warning
    /// appears if any chord note/type combination failed verification.
    /// </summary>
    protected void LoadConfiguration()
    {
      Configurator config = Configurator.Load();
      ChordEdit.SetConfiguration( config );

      // Created after SetConfiguration; VerifyChordCorrect uses it to check selected chords.
      EquivHelper = new EquivalenceHelper();

      tbxPreview.Text = CurrentConfiguration.PreviewFolder;
      tbxStyle.Text = CurrentConfiguration.StyleSheet;
      tbxTemplate.Text = CurrentConfiguration.TemplateFile;
      sfnLyricsFolder = CurrentConfiguration.LyricsFolder;
      tbxLyrics.ForeColor = CurrentConfiguration.ColorLyricsForeground;
      tbxLyrics.BackColor = CurrentConfiguration.ColorLyricsBackground;
      tbxBeat.Text = CurrentConfiguration.BeatMarker;
      tbxBreath.Text = CurrentConfiguration.BreathMarker;
      tbxMeasure.Text = CurrentConfiguration.MeasureMarker;
      if( CurrentConfiguration.FontInfo != null )
      {
        Font ft = CurrentConfiguration.FontInfo.GetFont();
        if( ft != null )
          tbxLyrics.Font = ft;
      }

      SetInstrument();

      #region Defaults

      if( IsEmpty( tbxStyle ) )
        tbxStyle.Text = Configurator.DefaultStyleSheetPath;
      if( IsEmpty( tbxTemplate ) )
        tbxTemplate.Text = Configurator.DefaultTemplatePath;
      if( IsEmpty( tbxPreview ) )
        tbxPreview.Text = Configurator.DefaultPreviewFolder;

      SetDefaultMarkers();

      #endregion Defaults

      // Copy the macros to local table, for editing
      dictMacroDefinitions.Clear();
      // Copied entry by entry into a separate table, so edits in the form change the configuration
      // only when SaveConfiguration runs.
      foreach( string sKey in CurrentConfiguration.Macros.Keys )
      {
        dictMacroDefinitions[sKey] = CurrentConfiguration.Macros[sKey];
      }// foreach

      // Check if HTML editor is available
      bAvailHTMLEditor = RegHandler.OpenWithAvailable( ".htm" );
      // Check if CSS editor is available
      bAvailCSSEditor = RegHandler.OpenWithAvailable( ".css" );

      // Create the event handler for changes in the frame dictionary
      CurrentConfiguration.FramesDictionaryReloadedEvent += this.HandleFramesDictionaryReloaded;

      // Reload the frame images, regardless whether there is any change
      RefreshFrameImages();

      // Determine if the parserverifier discovered problems
      if( ( config.ChordParserVerificationFailures ) > 0 )
      {
        string sMessage = string.Format( "Warning: {0} chord note/type combinations failed verification.",
                    config.ChordParserVerificationFailures );
        MessageBox.Show( this, sMessage, "Chord Parsing Failures" );
      }

    }

    /// <summary>
    /// Writes the form's values and the local macro table back into CurrentConfiguration and saves
    /// it. A missing configuration throws ApplicationException, and so does a failed save, which
    /// carries the save error text. LyricsFolder is overwritten only when a folder has been set.
    /// </summary>
    protected void SaveConfiguration()
    {
      if( !ChordEdit.HasConfiguration() )
        throw new ApplicationException( "Internal error: missing configuration data (2)" );

      CurrentConfiguration.BeatMarker = tbxBeat.Text;
      CurrentConfiguration.BreathMarker = tbxBreath.Text;
      CurrentConfiguration.MeasureMarker = tbxMeasure.Text;
      CurrentConfiguration.PreviewFolder = tbxPreview.Text;
      CurrentConfiguration.StyleSheet = tbxStyle.Text;
      CurrentConfiguration.TemplateFile = tbxTemplate.Text;
      if( sfnLyricsFolder != null )
        CurrentConfiguration.LyricsFolder = sfnLyricsFolder;

      CurrentConfiguration.FontInfo = new FontHolder( tbxLyrics.Font );
      CurrentConfiguration.LyricsFontSize = tbarFontSize.Value;
      CurrentConfiguration.ColorLyricsBackground = tbxLyrics.BackColor;
      CurrentConfiguration.ColorLyricsForeground = tbxLyrics.ForeColor;
      CurrentConfiguration.FontInfo = new FontHolder( tbxLyrics.Font );

      // Remove the macros and replace with local table
      CurrentConfiguration.Macros.Clear();
      // Clearing first makes sure macros deleted in the form are not kept in the saved
      // configuration.
      foreach( string sKey in dictMacroDefinitions.Keys )
      {
        CurrentConfiguration.Macros[sKey] = dictMacroDefinitions[sKey];
      }// foreach

      // Save the current configuration
      string sError;
      if( !CurrentConfiguration.Save( out sError ) )
        throw new ApplicationException( string.Format( "ChordEdit configuration: internal error while saving configuration: {0}", sError ) );

    }

    #endregion Load/Save

    #region Frames Handling

    /// <summary>
    /// Handler for FramesDictionaryReloaded event that will reload image list from the dictionary
    /// </summary>
    private void HandleFramesDictionaryReloaded()
    {
      // Rebuilds imgListFrames from the frame dictionary and sets each FrameID.ImageIndex to its
      // position, e.g. the third frame gets index 2. MakeContextMenuChordItem looks images up by
      // that index, so the list and the indexes must change together.
      FormsHelpers.DisposeAndClear( imgListFrames );
      int i = 0;
      foreach( FrameID frid in CurrentConfiguration.Frames.Values )
      {
        Image img = CurrentConfiguration.LoadFrameImage( frid );
        frid.ImageIndex = i++;
        imgListFrames.Images.Add( img );
      }// foreach
    }

    /// <summary>
    /// Refreshes the frame images.
    /// </summary>
    protected bool RefreshFrameImages()
    {
      // True only when the reload succeeds and at least one frame exists; && short-circuits, so
      // the count is not read after a failed reload.
      return CurrentConfiguration.ReloadFramesDictionary() &&
       ( CurrentConfiguration.Frames.Values.Count > 0 );
    }

    #endregion Frames Handling

    #region Markers Fiddling

    /// <summary>
    /// Sets default values into the markers.
    /// This is only performed if the corresponding
    /// text box is blank.
    /// </summary>
    protected void SetDefaultMarkers()
    {
      // Each default comes from ParsedGroup.MarkerString for the matching lyric tag.
      if( IsEmpty( tbxBeat ) )
        tbxBeat.Text = ParsedGroup.MarkerString( EStringToken.LyricTagBeat );
      if( IsEmpty( tbxBreath ) )
        tbxBreath.Text = ParsedGroup.MarkerString( EStringToken.LyricTagBreath );
      if( IsEmpty( tbxMeasure ) )
        tbxMeasure.Text = ParsedGroup.MarkerString( EStringToken.LyricTagMeasure );
    }


    /// <summary>
    /// Handles the reset of the markers.  This will clear out the 
    /// three marker fields, and reload them with their DEFAULT values.
    /// </summary>
    protected void HandleMarkerReset()
    {
      // Blanking all three first makes every box count as empty, so SetDefaultMarkers refills each
      // one.
      tbxBeat.Text = tbxBreath.Text = tbxMeasure.Text = null;
      SetDefaultMarkers();
    }

    #endregion Markers Fiddling

    #endregion Control Event Handlers

  }// class FormEdit
  #endregion Regenerate
}// namespace ChordEdit
