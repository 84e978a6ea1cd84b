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
			Assert.True(results.Zip(results.Skip(1), (a, b) => a.Score <= b.Score).All(ok => ok));
		}

		[Fact]
		public void ChordNameIsSpelledIntoItsNotes()
		{
			Chord ch = ChordAnalyzer.SpellChord("F#m7");
			Assert.Equal(new[] { "A", "C#", "E", "F#" }, ch.NoteNames(Scales.ENoteNames.Sharp).OrderBy(s => s));
			Assert.Null(ChordAnalyzer.SpellChord("Hm"));
			Assert.Null(ChordAnalyzer.SpellChord("Cxyz"));
		}

		[Fact]
		public void FewerThanThreeNotesGiveNoChord()
		{
			Assert.Empty(ChordAnalyzer.AnalyzeAndScore(new List<string> { "C", "E" }));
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
			Assert.Equal("Db", Scales.DictKeyInfoName["Db"].Name);
			Assert.Equal("F#", Scales.DictKeyInfoName["F#"].Name);
		}
	}
}
