/*
 * Lets the user view, add, clone, delete and edit the tones of chord types, each wrapped in a
 * TypeItem kept in ChordTypeItemList, which is the master copy behind the list box. On load the
 * analyzer's types are wrapped and flagged new when no default of that name matches. Selecting a
 * type fills the tone checklist, and a user check is deferred through BeginInvoke to
 * HandleToggleSelectedTypeItemTone, which writes the tones back into the type. The shared counter
 * cFiddle is raised around programmatic check changes so ItemCheck ignores them. Saving first
 * parses every type name and then hands the whole list to ChordAnalyzer.LoadChordTypes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using KeyMusic;

namespace ChordEdit
{
	public partial class FormChordTypes : Form
	{
		#region Construction/Form Load

		/// <summary>
		/// The parser is fetched before InitializeComponent, so a missing parser throws before any
		/// control exists; VerifyParsability later relies on Parser being set.
		/// </summary>
		public FormChordTypes(Configurator cfg)
		{
			Config = cfg;
			Parser = cfg.GetCurrentChordParser();
			if (Parser == null)
			{
				throw new ApplicationException("FormChordTypes: no parser available.");
			}

			InitializeComponent();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// The designer text is kept so HandleActivation can restore it whenever the name box
			// is emptied.
			sSuggestEmpty = lblSuggest.Text;

			// The items must exist before ReloadForm, because LoadChordTypes fills the list box
			// from ChordTypeItemList.
			CreateChordTypeItems();
			ReloadForm();
		}

		private void CreateChordTypeItems()
		{
			List<ChordType> chordTypes = ChordAnalyzer.ChordTypeList(true);
			ChordTypeItemList = new List<TypeItem>(chordTypes.ConvertAll<TypeItem>(x => new TypeItem(x)));

			Dictionary<string, ChordType> dictDefaults = ChordAnalyzer.DefaultChordTypesDictionary();
			ChordType ctDefault;
			foreach (TypeItem item in ChordTypeItemList)
			{
				if (!dictDefaults.TryGetValue(item.Type.TypeName, out ctDefault))
				{
					ctDefault = null;
				}

				// A type counts as new when no default has its name, or when the default of that
				// name is not equivalent to it; only new types can be edited or deleted.
				item.IsNew = ctDefault == null || !ctDefault.EquivalentTo(item.Type, true);
				// Such a type was loaded as saved, and so was edited before that save.
				item.IsAltered = item.IsNew;
			}
		}

		#endregion

		#region Form Layout

		private void ReloadForm()
		{
			// cFiddle is a counter, so the extra increment in LoadCurrentChordTypeTones nests
			// inside this one and check events stay ignored until both are undone.
			++cFiddle;
			LoadChordTypes();
			LoadCurrentChordTypeTones();
			// Clearing the name raises TextChanged, which resets the box colour and the suggestion
			// label.
			tbxNameNew.Text = string.Empty;
			--cFiddle;
			HandleActivation();
		}

		private void ShowHelp()
		{
			using (FormHelpDoc dlg = new FormHelpDoc("Chord Type Help Information", "ChordTypeHelp.rtf"))
			{
				dlg.ShowDialog();
			}
		}

		/// <summary>
		/// Clearing the items drops the selection, so callers that need one set SelectedIndex after
		/// this call.
		/// </summary>
		private void LoadChordTypes()
		{
			lbxChordTypes.BeginUpdate();
			lbxChordTypes.Items.Clear();
			foreach (TypeItem item in ChordTypeItemList)
			{
				lbxChordTypes.Items.Add(item);
			}

			lbxChordTypes.EndUpdate();

			HandleActivation();
		}

		/// <summary>
		/// Item k of the checklist stands for tone value k + 1, with items 12 to 21 naming the
		/// upper octave as in ToneNames.
		/// </summary>
		private void LoadCurrentChordTypeTones()
		{
			++cFiddle;
			ckbxTypeTones.BeginUpdate();
			ckbxTypeTones.Items.Clear();

			bool bEnabled = false;
			if (lbxChordTypes.SelectedIndex >= 0 && lbxChordTypes.SelectedItem != null)
			{
				TypeItem ti = lbxChordTypes.SelectedItem as TypeItem;
				if (ti != null)
				{
					// Built-in types are shown read-only; only new types get an enabled checklist.
					bEnabled = ti.IsNew;
					foreach (string sName in ToneNames)
					{
						ckbxTypeTones.Items.Add(sName);
					}

					ERoman roman;
					{
						bool bFirst = true;
						{
							int nEncodePrev = 0;
							// Tones after the first drop in value are moved up an octave. For
							// I(1), III(5), V(8), VII(12), II(3), the 3 is below 12, so II becomes
							// 15 and checks item 14, "IX"; every later tone is raised too.
							foreach (ERoman romTone in ti.Type.Tones)
							{
								roman = romTone;

								if (bFirst && (int)roman < nEncodePrev)
								{
									bFirst = false;
								}

								if (!bFirst)
								{
									roman = (ERoman)(12 + (int)roman);
								}

								ckbxTypeTones.SetItemChecked(((int)roman) - 1, true);
								nEncodePrev = (int)roman;
							}
						}
					}
				}
			}

			ckbxTypeTones.Enabled = bEnabled;
			ckbxTypeTones.EndUpdate();
			--cFiddle;
			HandleActivation();
		}

		/// <summary>
		/// Builds a Chord from the checked items, folding upper-octave items back to 1 to 12, so
		/// item 14 gives note 15 - 12 = 3.
		/// </summary>
		private Chord GetCurrentTypeChord()
		{
			List<Note> notes = new List<Note>();
			for (int n = 0; n < ckbxTypeTones.Items.Count; n++)
			{
				if (ckbxTypeTones.GetItemChecked(n))
				{
					int noteIndex = n + 1;
					if (noteIndex > 12)
					{
						noteIndex -= 12;
					}


					notes.Add(new Note(noteIndex));
				}
			}

			Chord ch = new Chord(notes);
			return ch;
		}

		private List<ERoman> GetCurrentTypeTones()
		{
			// Items are scanned in index order, so the list starts with whichever checked item
			// comes first.
			List<ERoman> rval = new List<ERoman>();
			for (int n = 0; n < ckbxTypeTones.Items.Count; n++)
			{
				if (ckbxTypeTones.GetItemChecked(n))
				{
					// Item n stands for value n + 1. For upper-octave items the modulo folds the
					// value back into 1 to 12, so item 11 (VII) keeps 12 and item 14 ("IX") gives
					// 14 % 12 + 1 = 3, the same value as item 2 ("II").
					int nRom = n % 12 + 1; // (zero-base it, mod %12 to return the few 13s to 1
					rval.Add((ERoman)nRom);
				}
			}

			return rval;
		}

		private TypeItem GetTypeItemSelected()
		{
			if (lbxChordTypes.SelectedIndex < 0)
			{
				return null;
			}

			TypeItem ti = lbxChordTypes.SelectedItem as TypeItem;
			return ti;
		}

		private void HandleResetOverrides()
		{
			// Acts only while overrides are on; it restores the default types, clears the flag and
			// closes the form.
			if (!Config.OverrideChordTypes)
			{
				return;
			}

			ChordAnalyzer.ResetDefaultChordTypes(null);
			Config.OverrideChordTypes = false;
			Close();
		}

		private void HandleToggleSelectedTypeItemTone()
		{
			TypeItem ti = GetTypeItemSelected();
			if (ti == null)
			{
				return;
			}

			List<ERoman> newTones = GetCurrentTypeTones();
			// The first checked item must fold to I. Otherwise the clicked item is checked again
			// with cFiddle raised, so that change does not queue another toggle.
			if (newTones.Count == 0 || newTones[0] != ERoman.I)
			{
				++cFiddle; // you can't remove the first tone - it's the chord type.
				ckbxTypeTones.SetItemChecked(ckbxTypeTones.SelectedIndex, true);
				--cFiddle;
			}
			else
			{
				ti.IsAltered = true;
				// The tones are replaced, repaired and redrawn, which can move tones between
				// octaves as the checklist is rebuilt.
				ti.Type.Tones = newTones.ToArray();
				ti.Type.Repair();
				LoadCurrentChordTypeTones();
				bChordTypesChanged = true;
			}

			HandleActivation();
		}

		private void HandleDeleteType()
		{
			string msg = null;
			{
				TypeItem tiSel = GetTypeItemSelected();
				if (tiSel == null)
				{
					return;
				}

				msg = null;

				// Only types flagged new can be removed; built-ins give a message instead.
				if (!tiSel.IsNew)
				{
					msg = "Sorry, that is a built-in type.";
				}
				else
				{
					// Find matches by reference, so it returns the selected wrapper itself.
					TypeItem ti = ChordTypeItemList.Find(x => x == tiSel);
					if (ti == null)
					{
						msg = "Internal error: Can't find item in master list.";
					}
					else
					{
						ChordTypeItemList.Remove(ti);
					}
				}
			}
			if (msg != null)
			{
				MessageBox.Show(this, msg);
			}
			else
			{
				bChordTypesChanged = true;
				LoadChordTypes();
				// After the reload the first type is selected, which reloads its tones.
				lbxChordTypes.SelectedIndex = 0;
			}

			HandleActivation();
		}

		private void HandleAddNewType(bool bClone)
		{
			string sNewType = tbxNameNew.Text.Trim();
			if (string.IsNullOrEmpty(sNewType))
			{
				return;
			}

			TypeItem tiClone = null;

			if (bClone)
			{
				tiClone = lbxChordTypes.SelectedItem as TypeItem;
				if (tiClone == null)
				{
					return;
				}
			}

			string msg = null;

			if (!Config.VerifyChordType(sNewType, null))
			{
				msg = "Chord type does not parse";
			}
			else if (ChordAnalyzer.DictChordTypes.ContainsKey(sNewType) || ChordTypeItemList.Exists(x => x.Type.TypeName == sNewType))
			{
				msg = "Chord type already exists";
			}
			else
			{
				ChordType ct = null;

				if (tiClone != null)
				{
					ct = new ChordType(tiClone.Type);
					ct.TypeName = sNewType;
				}
				else
				{
					// A plain new type starts as the triad I, III, V; a clone copies the selected
					// type and renames it.
					ct = new ChordType(sNewType, new[] { ERoman.I, ERoman.III, ERoman.V }, null);
				}
				ct.Repair();

				TypeItem tiNew = new TypeItem(ct);
				// IsAltered stays false, so saving is blocked until at least one tone of this type
				// is toggled.
				tiNew.IsNew = true;
				ChordTypeItemList.Add(tiNew);
				// Index is set to the new 1-based position, the same numbering VerifyChordTypes
				// gives.
				tiNew.Type.Index = ChordTypeItemList.Count;
			}

			if (msg != null)
			{
				MessageBox.Show(this, msg);
			}
			else
			{
				bChordTypesChanged = true;
				LoadChordTypes();
				// The new item is last in the list, so selecting it shows its tones.
				lbxChordTypes.SelectedIndex = lbxChordTypes.Items.Count - 1;
			}

			tbxNameNew.Text = string.Empty;
			HandleActivation();
		}

		/// <summary>
		/// A name that fails to parse makes the result false. A missing third or two types with the
		/// same note value only add warnings to sMsg and leave the result true.
		/// </summary>
		private bool VerifyChordTypes(out string sMsg)
		{
			sMsg = null;
			StringBuilder sb = new StringBuilder();
			ChordParser parser = Config.GetCurrentChordParser();
			if (parser == null)
			{
				return false;
			}

			bool b = true;

			int nIndex = 0;
			foreach (TypeItem typeItem in ChordTypeItemList)
			{
				typeItem.Type.Repair();
				// Indexes are renumbered from 1 in list order, closing any gaps left by deletions.
				typeItem.Type.Index = ++nIndex;
				// The name is parsed with a Bb root prefixed, since a type name alone is not a
				// chord.
				string sTest = Scales.NoteName(EKeyNoteAll.Bb) + typeItem.Type.TypeName;
				string m;
				if (!parser.Parse(sTest, ChordParser.EOptions.None, out m))
				{
					if (sb.Length > 0)
					{
						sb.Append(". ");
					}
					sb.AppendFormat("Type '{0}' does not parse.", typeItem.Type.TypeName);
					b = false;
				}

				ChordType.EVoiceType voice;
				Chord chord;
				Note note;
				if (!typeItem.Type.GetThird(out voice, out chord, out note))
				{
					sb.AppendFormat("Warning: chord type {0} has no third (III).", typeItem.Type.TypeName);
				}

				// Each type is compared only with those after it, so each identical pair is
				// reported once.
				int nComp = ChordTypeItemList.IndexOf(typeItem);
				while (++nComp < ChordTypeItemList.Count)
				{
					TypeItem typeComp = ChordTypeItemList[nComp];
					if (typeComp.Type.Notes.Value == typeItem.Type.Notes.Value)
					{
						sb.AppendFormat("Warning: chord types {0} and {1} are identical.", typeItem.Type.TypeName, typeComp.Type.TypeName);
					}
				}
			}

			sMsg = sb.ToString();
			return b;
		}

		private bool AllNewTypesAltered()
		{
			// The list box holds the same items as ChordTypeItemList after every LoadChordTypes.
			foreach (TypeItem item in lbxChordTypes.Items)
			{
				if (item.IsNew && !item.IsAltered)
				{
					return false;
				}
			}

			return true;
		}

		private void HandleSaveTypes()
		{
			string sMsg = null;

			bool bOkay = false;

			if (!AllNewTypesAltered())
			{
				MessageBox.Show(this, "Every new type must have at least one edited tone.", "Cannot Save Chord Types");
				return;
			}

			bOkay = VerifyChordTypes(out sMsg);
			if (bOkay)
			{
				// With no errors, warnings still need a Yes before saving; on errors the message
				// is shown and nothing is saved.
				if (!string.IsNullOrEmpty(sMsg) && !FormEdit.YesNoQuestion(sMsg + ".  Save anyway?", "Save Chord Types Warnings"))
				{
					return;
				}
			}
			else
			{
				MessageBox.Show(this, sMsg, "Save Chord Types Error");
			}

			if (bOkay)
			{
				// ConvertAll keeps list order, so the saved types keep the Index values just
				// assigned.
				List<ChordType> chordTypes = new List<ChordType>(ChordTypeItemList.ConvertAll<ChordType>(t => t.Type));
				ChordAnalyzer.LoadChordTypes(chordTypes, null);
				Config.OverrideChordTypes = true;
				Close();
			}
		}

		private void HandleActivation()
		{
			// Add is only turned off here; when text is present its state comes from the colour
			// check in HandleChordTypeNameTextChanged.
			if (string.IsNullOrEmpty(tbxNameNew.Text))
			{
				menuEditAdd.Enabled = false;
				lblSuggest.Text = sSuggestEmpty;
			}

			// Clone needs both a valid new name and a selected type to copy from.
			menuAddClone.Enabled = menuEditAdd.Enabled && lbxChordTypes.SelectedItem != null;
			menuEditDelete.Enabled = lbxChordTypes.SelectedIndex >= 0;
			menuFileSave.Enabled = bChordTypesChanged;
			menuActionsResetOverrides.Enabled = Config.OverrideChordTypes;
		}

		#endregion
		#region Data

		protected Configurator Config
		{
			get;
			set;
		}

		protected ChordParser Parser
		{
			get;
			set;
		}

		#region Chord Types

		protected List<TypeItem> ChordTypeItemList
		{
			get;
			set;
		}

		/// <summary>
		/// Wraps a ChordType for the list box, whose text comes from ToString. IsNew allows editing
		/// and deleting; IsAltered records that the tones were toggled here, or that the type was
		/// loaded as already differing from the defaults.
		/// </summary>
		public class TypeItem
		{
			public TypeItem(ChordType ct)
			{
				Type = ct;
				IsAltered = IsNew = false;
			}

			public ChordType Type
			{
				get;
				set;
			}

			public bool IsNew
			{
				get;
				set;
			}

			public bool IsAltered
			{
				get;
				set;
			}

			public override string ToString()
			{
				return Type.ToString();
			}
		}

		#endregion
		#region UI Modes

		private static readonly char CharVariantMark = LexicalHelpers.Token(ECharToken.VariantMark);
		private static readonly char ChordSplitMark = LexicalHelpers.Token(ECharToken.ChordSplit);

		protected int cFiddle = 0;
		protected bool bChordTypesChanged = false;

		protected string[] ToneNames = new[]
		{
			"I", "I# / IIb", "II", "II# / IIIb", "III", "IV", "IV# / Vb", "V", "V# / VIb", "VI", "VI# / VIIb", "VII",
			"VIII", "VIII# / IXb", "IX", "IX# / Xb", "X", "XI", "XI# / XIIb", "XII", "XII# / XIIIb", "XIII"
		};

		protected string sSuggestEmpty = string.Empty; // we'll grab the lblSuggest.Text when Form loads

		#endregion
		#region Parsability: VerifyParsability()

		/// <summary>
		/// Rejects blank suggestions and those starting with a roman numeral character, the variant
		/// mark or the chord split mark.
		/// </summary>
		protected System.Predicate<string> FilterSuggestions = (string sSuggest) =>
		{
			if (string.IsNullOrWhiteSpace(sSuggest))
			{
				return false;
			}

			// Remove degrees as suggestions.
			if (Scales.IsValidRomanNoteNameChar(sSuggest[0]) || sSuggest[0] == CharVariantMark || sSuggest[0] == ChordSplitMark)
			{
				return false;
			}

			return true;
		};

		private static Color clrChordOK = Color.White;
		private static Color clrChordWontParse = Color.LightGray;
		private static Color clrChordParseExistingType = Color.RosyBrown;

		/// <summary>
		/// Tests the name with a C root. It returns false when that fails to parse; otherwise it
		/// returns true and sets chType only if the analyzer already has a type of this name.
		/// </summary>
		protected bool VerifyParsability(string sChordBase, out ChordType chType)
		{
			chType = null;
			string sMsg = null;

			string sTest = Scales.NoteName(EKeyNoteAll.C) + sChordBase;
			bool bOk = Parser.Parse(sTest, ChordParser.EOptions.None, out sMsg);
			if (!bOk)
			{
				return false;
			}

			if (!ChordAnalyzer.DictChordTypes.TryGetValue(sChordBase, out chType))
			{
				chType = null;
			}

			return bOk;
		}

		private void HandleChordTypeNameTextChanged()
		{
			// White means a parsable new name and enables Add; gray means it won't parse; rosy
			// brown means the name is taken.
			Color clr = clrChordOK;
			if (!string.IsNullOrWhiteSpace(tbxNameNew.Text))
			{
				bool bOk = false;
				List<string> suggestions = null;
				string sBase = tbxNameNew.Text.Trim();
				// A trailing variant mark is stripped before checking. The shortened text is
				// written back and the caret is put at its end, which raises TextChanged again on
				// the stripped name.
				bool bVariant = sBase[sBase.Length - 1] == CharVariantMark;
				if (bVariant)
				{
					sBase = sBase.Substring(0, sBase.Length - 1);
				}

				ChordType ct = null;
				bOk = VerifyParsability(sBase, out ct);
				suggestions = Parser.ParseSuggestions(FilterSuggestions);

				if (!bOk)
				{
					clr = clrChordWontParse;
				}
				else if (ct != null)
				{
					clr = clrChordParseExistingType;
				}

				if (bVariant)
				{
					++cFiddle;
					tbxNameNew.Text = sBase;
					tbxNameNew.SelectionStart = sBase.Length; // so they can type another char.
					--cFiddle;
				}

				// A taken name replaces the suggestions with a refusal; otherwise the label lists
				// any filtered suggestions, or is emptied when there are none.
				if (bOk && ct != null)
				{
					lblSuggest.Text = "Sorry. Chord name parses but there is already a chord type of that name.";
				}
				else
				{
					StringBuilder sbSuggestions = new StringBuilder();
					foreach (string sSuggest in suggestions)
					{
						if (sbSuggestions.Length == 0)
						{
							sbSuggestions.Append("Suggestions: ");
						}
						else
						{
							sbSuggestions.Append(", ");
						}

						sbSuggestions.Append(sSuggest);
					}

					lblSuggest.Text = sbSuggestions.ToString();
				}
			}

			tbxNameNew.BackColor = clr;
			menuEditAdd.Enabled = (clr == clrChordOK);

			HandleActivation();
		}

		#endregion
		#region Interaction

		private void lbxChordTypes_SelectedIndexChanged(object sender, EventArgs e)
		{
			LoadCurrentChordTypeTones();
		}

		private void menuEditAdd_Click(object sender, EventArgs e)
		{
			HandleAddNewType(false);
		}

		private void menuAddClone_Click(object sender, EventArgs e)
		{
			HandleAddNewType(true);
		}

		private void tbxNameNew_TextChanged(object sender, EventArgs e)
		{
			HandleChordTypeNameTextChanged();
		}

		private void menuEditDelete_Click(object sender, EventArgs e)
		{
			HandleDeleteType();
		}

		private void menuFileClose_Click(object sender, EventArgs e)
		{
			// Unsaved changes need confirmation before the form closes.
			if (bChordTypesChanged && !FormEdit.YesNoQuestion("Chord types or notes have changed. Close anyway?", "Close Chord Types"))
			{
				return;
			}

			Close();
		}

		private void menuFileSave_Click(object sender, EventArgs e)
		{
			HandleSaveTypes();
		}

		#endregion
		#region Event Handlers: ckbxTypeTones_ItemCheck

		private void ckbxTypeTones_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (cFiddle > 0)
			{
				return;
			}

			// ItemCheck fires before the check state changes, so the handler is posted to run
			// afterwards, when GetCurrentTypeTones sees the new state.
			this.BeginInvoke((MethodInvoker)(() =>
			{
				HandleToggleSelectedTypeItemTone();
			}));
		}

		#endregion

		#endregion

		#region Event Handlers

		private void menuActionsResetOverrides_Click(object sender, EventArgs e)
		{
			HandleResetOverrides();
		}

		private void menuHelp_Click(object sender, EventArgs e)
		{
			ShowHelp();
		}

		#endregion
	}
}
