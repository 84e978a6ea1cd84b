/*
 * Writes a small two-measure MusicXML score to a fresh temporary directory and imports it with
 * InputChordFileParser.ParseMusicXML, the way the editor does. The test checks that each chord is
 * written into the lyrics as a group holding the chord name and its first syllable. It also checks
 * that the syllables still read as the sung words, and that the title, composer and key come
 * through as song properties.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace ChordEdit.Tests
{
	public class MusicXmlTests
	{
		[Fact]
		public void ImportedScoreGivesLyricsWithChordsTitleComposerAndKey()
		{
			// A random directory name keeps each run's score file apart from other files.
			string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
			string sfn = Path.Combine(dir, "score1.musicxml");
			// The score uses one division per quarter note and a key of one flat, which MusicXML's
			// fifths value gives as -1. It has a chord at the start of each measure, and its first
			// word is split into a begin and an end syllable.
			File.WriteAllText(sfn, @"<?xml version=""1.0"" encoding=""UTF-8""?>
<!DOCTYPE score-partwise PUBLIC ""-//Recordare//DTD MusicXML 3.1 Partwise//EN"" ""http://www.musicxml.org/dtds/partwise.dtd"">
<score-partwise version=""3.1"">
  <movement-title>Evening Song</movement-title>
  <identification><creator type=""composer"">Jane Doe</creator></identification>
  <part-list><score-part id=""P1""><part-name>Voice</part-name></score-part></part-list>
  <part id=""P1"">
    <measure number=""1"">
      <attributes><divisions>1</divisions><key><fifths>-1</fifths></key></attributes>
      <harmony><root><root-step>F</root-step></root><kind>major</kind></harmony>
      <note><pitch><step>F</step><octave>4</octave></pitch><duration>2</duration>
        <lyric number=""1""><syllabic>begin</syllabic><text>Hel</text></lyric></note>
      <note><pitch><step>A</step><octave>4</octave></pitch><duration>2</duration>
        <lyric number=""1""><syllabic>end</syllabic><text>lo</text></lyric></note>
    </measure>
    <measure number=""2"">
      <harmony><root><root-step>B</root-step><root-alter>-1</root-alter></root><kind>minor-seventh</kind></harmony>
      <note><pitch><step>B</step><alter>-1</alter><octave>4</octave></pitch><duration>2</duration>
        <lyric number=""1""><syllabic>single</syllabic><text>dear</text></lyric></note>
      <note><pitch><step>C</step><octave>5</octave></pitch><duration>2</duration>
        <lyric number=""1""><syllabic>single</syllabic><text>world</text></lyric></note>
      <barline location=""right""><bar-style>light-heavy</bar-style></barline>
    </measure>
  </part>
</score-partwise>");

			// As FormEdit imports it.
			var cfp = new InputChordFileParser(sfn);
			string sMsg;
			// On failure, the parser's message becomes the assertion message.
			Assert.True(cfp.ParseMusicXML(sfn, out sMsg), sMsg);

			Assert.Contains("(F|Hel", cfp.Lyrics);
			// B with root-alter -1 and the kind minor-seventh is written as Bbm7.
			Assert.Contains("(Bbm7|dear", cfp.Lyrics);
			// With the chord groups and hyphens taken out, the words read as sung.
			string sWords = Regex.Replace(Regex.Replace(cfp.Lyrics, @"\([^|()]*\||[)-]", ""), @"\s+", " ").Trim();
			Assert.Equal("Hello dear world", sWords);
			Assert.Equal("Evening Song", cfp.Properties[EStringToken.Title]);
			Assert.Equal("Jane Doe", cfp.Properties[EStringToken.Composer]);
			// Fifths of -1 gives the key of F.
			Assert.Equal("F", cfp.Properties[EStringToken.KeyPlayed]);
		}
	}
}
