/*
 * Tests chord naming from notes, spelling a chord into notes, note and key names in sharp and flat
 * spellings, and changes to the global chord type table. The last test replaces that table and
 * restores the defaults in finally, since later tests read it.
 */
using System.Collections.Generic;
using System.Linq;
using KeyMusic;
using Xunit;

namespace ChordEdit.Tests
{
	public class KeyMusicTests
	{
		[Fact]
		public void NotesAreNamedAsTheirChordBestFirst()
		{
			var results = ChordAnalyzer.AnalyzeAndScore(new List<string> { "C", "E", "G", "A#" });
			Assert.Equal("C7", results[0].Result.Name());
			// Each score must be no greater than the next, so the list runs from best to worst.
			Assert.True(results.Zip(results.Skip(1), (a, b) => a.Score <= b.Score).All(ok => ok));
		}

		[Fact]
		public void ChordNameIsSpelledIntoItsNotes()
		{
			Chord ch = ChordAnalyzer.SpellChord("F#m7");
			Assert.Equal(new[] { "A", "C#", "E", "F#" }, ch.NoteNames(Scales.ENoteNames.Sharp).OrderBy(s => s));
			// H is not taken as a note name, and an unknown chord type also gives null.
			Assert.Null(ChordAnalyzer.SpellChord("Hm"));
			Assert.Null(ChordAnalyzer.SpellChord("Cxyz"));
		}

		[Fact]
		public void FewerThanThreeNotesGiveNoChord()
		{
			Assert.Empty(ChordAnalyzer.AnalyzeAndScore(new List<string> { "C", "E" }));
			// Too few notes give an empty list, while a note name that cannot be read gives null.
			Assert.Null(ChordAnalyzer.AnalyzeAndScore(new List<string> { "C", "E", "Q" }));
		}

		[Fact]
		public void NoteNamesFollowTheChosenSpelling()
		{
			var nt = new Note(EKeyNote.As);
			Assert.Equal("A#", nt.Name(Scales.ENoteNames.Sharp));
			Assert.Equal("Bb", nt.Name(Scales.ENoteNames.Flat));
			Assert.Equal("A#/Bb", nt.Name(Scales.ENoteNames.CombineFlatAndSharp));
			Assert.Equal("A", new Note(EKeyNote.A).Name(Scales.ENoteNames.CombineFlatAndSharp));
			// The key dictionary gives Db as a flat key and F# as a sharp key.
			Assert.Equal("Db", Scales.DictKeyInfoName["Db"].Name);
			Assert.Equal("F#", Scales.DictKeyInfoName["F#"].Name);
		}

		// F is F in the sharp table (Chord Helper, Sharped naming, Transpose into A);
		// E# is only an override, for keys such as F#.
		[Fact]
		public void SharpNamesCallFAnFAndKeepEsharpForTheKeysThatUseIt()
		{
			var ntF = new Note(EKeyNote.F);
			Assert.Equal("F", ntF.Name(Scales.ENoteNames.Sharp));
			Assert.Equal("F", Scales.DictKeyInfoName["A"].NoteName(ntF));
			Assert.Equal("E#", Scales.DictKeyInfoName["F#"].NoteName(ntF));
			Assert.Equal(9, Scales.NamedNote("E#").Value);
		}

		// The analysis walks the types in force, and a type with no fifth scores alike on
		// every root.
		[Fact]
		public void AnalysisFindsUserTypesAndScoresAShapeAlikeOnEveryRoot()
		{
			var am11 = ChordAnalyzer.AnalyzeAndScore(new List<string> { "A", "C", "D", "G", "E" });
			var dm11 = ChordAnalyzer.AnalyzeAndScore(new List<string> { "D", "F", "G", "C", "A" });
			// Am11 and Dm11 have the same shape transposed, so their score lists are equal
			// position by position.
			Assert.Equal(am11.Select(r => r.Score), dm11.Select(r => r.Score));
			Assert.Equal(am11.First(r => r.Result.Name() == "Am11").Score, dm11.First(r => r.Result.Name() == "Dm11").Score);

			// As Chord Types' Save loads the user's list.
			List<ChordType> lstTypes = ChordAnalyzer.ChordTypeList(true);
			// The new type is built from scale degrees, the flat-named ones included, on top of
			// the current list.
			lstTypes.Add(new ChordType("13sus4", new[] { ERoman.I, ERoman.IV, ERoman.V, ERoman.VIs, ERoman.VI }));
			ChordAnalyzer.LoadChordTypes(lstTypes);
			try
			{
				var results = ChordAnalyzer.AnalyzeAndScore(new List<string> { "C", "F", "G", "Bb", "A" });
				Assert.Contains("C13sus4", results.Select(r => r.Result.Name()));
			}
			finally
			{
				// The chord type table is global, so it is reset even when the assertion fails.
				ChordAnalyzer.ResetDefaultChordTypes();
			}
		}
	}
}
