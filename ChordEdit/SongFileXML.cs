using System;
using System.IO;
using System.Collections.Generic;

using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ZenraTra.General;

namespace ChordEdit
{
	/// <summary>
	/// Song details, loaded and saved through ZStreamer in plain or compressed form. Constructing
	/// one needs a current configuration.
	/// </summary>
	[Serializable]
	public class SongFileXML
	{
		#region members

		// song details
		public DateTime DateLastUpdated { get { return dtLastUpdated; }  set { dtLastUpdated = value; } }
		/// <summary>
		/// Starts at construction time. LoadProperties replaces it only when the stored text parses
		/// as a date.
		/// </summary>
		protected DateTime dtLastUpdated = DateTime.Now;
		public string Version { get { return sVersion; } set { sVersion = value; } }
		protected string sVersion = "1.0";

		/// <summary>
		/// Full lyrics with comments, macro definitions, and a chord sequence to support the lyrics
		/// </summary>
		public string Lyrics { get; set; }

		/// <summary>
		/// A string holding the song title, free of any chord information
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// Instructions Template, no lyrics or chord information
		/// </summary>
		public string Instructions { get; set; }

		/// <summary>
		/// The author of the song, or whatever else its creator felt like adding
		/// </summary>
		public string Additional { get; set; }

		/// <summary>
		/// The title for this chord generation, paired with instructions
		/// </summary>
		public string Composer { get; set; }

		/// <summary>
		/// The key in which this song is written. Saved because the chords might be transposed into another key for playing,
		/// </summary>
		public string KeyWritten { get; set; }

		/// <summary>
		/// The key in which this song is rendered. Saved because the chords might be transposed into another key for playing,
		/// so the original key would be required to stay in the instructions template.
		/// </summary>
		public string KeyRender { get; set; }

		/// <summary>
		/// This (when added 12/12/2008) is the key to the StyleSheets associative array, which holds the StyleSheet
		/// objects defining how this text could be rendered as HTML, which is the semantic output format this application
		/// processes to create output. While, conceptually, the rendering is independent of this application, by providing select
		/// stylesheets here, we're supplying a mechanism to best communicate the applicaiton writer's intent of how the 
		/// tokens in the file should be rendered during recording.
		/// </summary>
		public string StyleSheet { get; set; }

		/// <summary>
		/// This contains any information that the author would like to store with the format, such as a web page that points
		/// to who provided the song, or the date the song was last played, or whether "da da de de" here at is "E15" or "E16".
		/// </summary>
		public string Comment { get; set; }

		/// <summary>
		/// This is the character used in Lyric file to signify the previously entered chord is to be held until the 
		/// next chord marker among the lyric sequence. This is important to preserve when a song is reversed as there
		/// is no automatic way to determine if an adjacent chord is the resting chord or part of a whole-note strum.
		/// We might someday compute it as the preceeding chord, but leave it for now for simplicity's sake.
		/// </summary>
		public string BreathMarker { get; set; }
		public string BeatMarker { get; set; }
		public string MeasureMarker { get; set; }

		/// <summary>
		/// When formatting lyric output, this value supplies the output font size in pt.
		/// It's a field under Song Details on the dialog.
		/// </summary>
		public int FontSize { get; set; }

		// retrieve data not accessible from song file
		static private List<EStringToken> PropertyTokens = new List<EStringToken>()
				{	EStringToken.Title,				   
					EStringToken.Instructions,		
					EStringToken.Additional,			
					EStringToken.Composer,
					EStringToken.KeyWritten,
					EStringToken.KeyPlayed,
					EStringToken.Lyrics,
					EStringToken.StyleSheet,
					EStringToken.Comment,
					EStringToken.LyricTagBreath,
					EStringToken.LyricTagBeat,
					EStringToken.LyricTagMeasure,
					EStringToken.FontSize,
					EStringToken.Updated
				};

		#endregion

		public SongFileXML()
		{
			SetDefaults();
		}

		/// <summary>
		/// Lyrics is never copied out. A null string leaves its key absent rather than stored as
		/// null. Every entry in PropertyTokens needs a case here, or this throws.
		/// </summary>
		public SongProperties GetProperties()
		{
			SongProperties sp = new SongProperties();

			string sVal;
			int iVal;

			foreach (EStringToken id in PropertyTokens)
			{
				sVal = null;
				// -1 means no number. Only FontSize sets iVal, so a negative font size is dropped
				// rather than stored.
				iVal = -1;
				switch (id)
				{
					// not a metadata value
					case (EStringToken.Lyrics):
						break;
					case(EStringToken.Title):
						sVal = Title;
						break;
					case(EStringToken.Instructions):
						sVal = Instructions;
						break;
					case(EStringToken.Additional):
						sVal = Additional;
						break;
					case(EStringToken.Composer):
						sVal = Composer;
						break;
					case (EStringToken.KeyWritten):
						sVal = KeyWritten;
						break;
					case (EStringToken.KeyPlayed):
						sVal = KeyRender;
						break;
					case (EStringToken.StyleSheet):
						sVal = StyleSheet;
						break;
					case (EStringToken.Comment):
						sVal = Comment;
						break;
					case (EStringToken.LyricTagBreath):
						sVal = BreathMarker;
						break;
					case (EStringToken.LyricTagBeat):
						sVal = BeatMarker;
						break;
					case (EStringToken.LyricTagMeasure):
						sVal = MeasureMarker;
						break;
					case (EStringToken.FontSize):
						iVal = FontSize;
						break;
					case (EStringToken.Updated):
						// Written with the current culture. LoadProperties reads it back with
						// DateTime.TryParse under the current culture, so the round trip depends
						// on both running under the same culture.
						sVal = DateLastUpdated.ToString();
						break;
					default:
						throw new ApplicationException("SongFileXML: unhandled property in GetProperties");
				}
				if (iVal >= 0)
					sVal = iVal.ToString();
				if (sVal != null)
					sp[id] = sVal;
			}
			sp.Repair();

			return sp;
		}

		/// <summary>
		/// With bReset true, keys missing from props fall back to defaults. With false, they keep
		/// their current values. Keys present in props always overwrite.
		/// </summary>
		public void LoadProperties(SongProperties props, bool bReset = true)
		{
			if (bReset)
				SetDefaults();

			// Fetched even when props has no font size, so this throws without a current
			// configuration.
			var config = GetConfig();

			string sVal = null;
			int iVal;
			DateTime dtLast;
			foreach (EStringToken id in PropertyTokens)
			{
				// if the original track doesn't support a particular specified property, ignore it
				// on the replacement track.
				if (props.TryGetValue(id, out sVal))
				{
					switch (id)
					{
						// not a metadata value
						case (EStringToken.Lyrics):
							break;
						case (EStringToken.Title):
							Title = sVal; break;
						case (EStringToken.Instructions):
							Instructions = sVal; break;
						case (EStringToken.Additional):
							Additional = sVal; break;
						case (EStringToken.Composer):
							Composer = sVal; break;
						case (EStringToken.KeyWritten):
							KeyWritten = sVal; break;
						case (EStringToken.KeyPlayed):
							KeyRender = sVal; break;
						case (EStringToken.StyleSheet):
							StyleSheet = sVal; break;
						case (EStringToken.Comment):
							Comment = sVal; break;
						case (EStringToken.LyricTagBreath):
							BreathMarker = sVal; break;
						case (EStringToken.LyricTagBeat):
							BeatMarker = sVal; break;
						case (EStringToken.LyricTagMeasure):
							MeasureMarker = sVal; break;
						case (EStringToken.FontSize):
							// Text that isn't a number falls back to the configured lyrics font
							// size. A parsable negative value is kept as is.
							if (!int.TryParse(sVal, out iVal))
								iVal = config.LyricsFontSize;
							FontSize = iVal;
							break;
						case (EStringToken.Updated):
							// An unparsable date leaves DateLastUpdated unchanged.
							if (DateTime.TryParse(sVal, out dtLast))
								DateLastUpdated = dtLast;
							break;
						default:
							throw new ApplicationException("SongFileXML: unhandled property in GetProperties");
					}
				}
			}
		}


		protected Configurator GetConfig()
		{
			var config = ChordEdit.CurrentConfiguration;
			if (config == null)
				throw new ApplicationException("SongFileXML: missing configuration");
			return config;
		}

		protected void SetDefaults()
		{
			var config = GetConfig();

			string sDefault = Configurator.DefaultStyleSheetName;
			StyleSheet = sDefault;
			MeasureMarker = config.MeasureMarker;
			BreathMarker = config.BreathMarker;
			BeatMarker = config.BeatMarker;
			// defaults for all songs
			FontSize = config.LyricsFontSize;

			Lyrics = Instructions = Additional = Composer = Comment = string.Empty;
			// Both keys start as the name of ENoteKey.Unknown, so they are never null after
			// defaults.
			KeyWritten = ENoteKey.Unknown.ToString();
			KeyRender = ENoteKey.Unknown.ToString();
		}

		/// <summary>
		/// Retrieve the information from a song file
		/// </summary>
		/// <param name="sfn"></param>
		/// <returns></returns>
		static public SongFileXML LoadXml(string sfn)
		{
			// File.Exists also returns false for a path the process cannot access, so that case is
			// reported as not found too.
			if (!File.Exists(sfn))
				throw new System.IO.FileNotFoundException(string.Format("file '{0}' does not exist", sfn));
			// The flag must match how the file was written. A file from Save loads here, and one
			// from SaveCompressed loads through LoadXmlCompressed.
			return ZStreamer<SongFileXML>.Load(sfn, false);
		}

		static public SongFileXML LoadXmlCompressed(string sfn)
		{
			if (!File.Exists(sfn))
				throw new System.IO.FileNotFoundException(string.Format("file '{0}' does not exist", sfn));
			return ZStreamer<SongFileXML>.Load(sfn, true);
		}

		public void Save(string sfnOut)
		{
			// Pairs with LoadXml; SaveCompressed pairs with LoadXmlCompressed.
			ZStreamer<SongFileXML>.Save(this, sfnOut, false);
		}
		public void SaveCompressed(string sfnOut)
		{
			ZStreamer<SongFileXML>.Save(this, sfnOut, true);
		}
	}
}
