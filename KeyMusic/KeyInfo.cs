/*
 * Models a musical key. The constructor derives the key's scale by transposing the major-scale set
 * to the root, and it fixes the key name and the relative-minor name once. NoteName chooses each
 * note's spelling from the size of the signature and the sharp/flat flag. Signature, AllNoteNames
 * and NoteNames all spell through NoteName, so they follow the same rules.
 */
using System.Collections.Generic;

namespace KeyMusic
{
  public class KeyInfo
  {
    protected Chord chdKeySignature;
    protected Chord chdNotes;
    protected Note ntRoot;

    public Note Root
    {
      get { return new Note(ntRoot); }
    }
    public string Name { get; private set; }
    public string RelativeMinor { get; private set; }
    public bool IsSharped { get; private set; }

    public List<string> Signature()
    {
      var sl = new List<string>();
      var nl = new List<Note>(KeySignature.Notes());
      foreach (var nt in nl)
      {
        sl.Add(NoteName(nt));
      }
      return sl;
    }

    public Chord KeySignature
    {
      get { return new Chord(chdKeySignature); }
    }

    public Chord Notes
    {
      get { return new Chord(chdNotes); }
    }

    public KeyInfo(Note ntRoot, bool bIsSharped, Chord chdSignature)
    {
      this.ntRoot = new Note(ntRoot);
      IsSharped = bIsSharped;
      chdKeySignature = new Chord(chdSignature);
      chdNotes = new Chord(Scales.Major().Value);

      chdNotes.TransposeRelative(this.ntRoot.Value);
      Name = Root.Name(IsSharped ? Scales.ENoteNames.SharpMajor : Scales.ENoteNames.FlatMajor);
      // The relative minor lies nine semitones above the root and is named with Common spelling
      // plus an m suffix.
      var nt = new Note(ntRoot.Value + 9);
      RelativeMinor = nt.Name(Scales.ENoteNames.Common) + "m";
    }

    public override string ToString()
    {
      return Name;
    }

    protected Scales.ENoteNames GetNoteNamesType()
    {
      // Signatures of fewer than three notes use Common spelling, and larger ones spell with
      // sharps or flats according to IsSharped.
      var type = KeySignature.Count() < 3
                ? Scales.ENoteNames.Common
                : IsSharped ? Scales.ENoteNames.SharpMajor : Scales.ENoteNames.FlatMajor;
      return type;
    }

    public string NoteName(Note nt)
    {
      var type = GetNoteNamesType();
      var s = nt.Name(type);
      NoteNameOverride overrideinfo;
      // An override replaces the spelling only when the note is both in the key signature and
      // listed in Scales.DictOverrides.
      if (KeySignature.Contains(nt) && Scales.DictOverrides.TryGetValue(nt, out overrideinfo))
      {
        s = IsSharped ? overrideinfo.Sharp : overrideinfo.Flat;
      }
      return s;
    }

    //Based on KeySignature
    public IEnumerable<string> AllNoteNames()
    {
      var sl = new List<string>();

      var nl = Scales.AllNotes();
      foreach (var nt in nl)
      {
        nt.TransposeRelative(Root.Value);
        var s = NoteName(nt);
        sl.Add(s);
      }

      return sl;
    }

    //Based on Root
    public IEnumerable<string> NoteNames()
    {
      var nsMajor = Scales.Major();
      var ntNext = new Note(Root);
      // Walks twelve semitones up from the root. Bit 1 of the major set marks whether the current
      // semitone is in the scale, and shifting the set down by one each step moves the next
      // semitone's bit into position 1.
      for (int i = 1; i <= NoteSet.MaxWidthKey; i++)
      {
        if (nsMajor.Test(1))
        {
          var sNote = NoteName(ntNext);
          yield return sNote;
        }
        nsMajor.Shift(-1);
        ntNext.Transpose(1);
      }
    }
  }
}
