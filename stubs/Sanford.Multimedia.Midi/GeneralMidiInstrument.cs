// A stand-in for the General MIDI instrument list of the Sanford.Multimedia.Midi toolkit, which no
// registry here serves. The 128 General MIDI programmes, valued by programme number (0-127, no gaps).

namespace Sanford.Multimedia.Midi
{
	public enum GeneralMidiInstrument
	{
		AcousticGrandPiano, BrightAcousticPiano, ElectricGrandPiano, HonkyTonkPiano,
		ElectricPiano1, ElectricPiano2, Harpsichord, Clavinet,
		Celesta, Glockenspiel, MusicBox, Vibraphone,
		Marimba, Xylophone, TubularBells, Dulcimer,
		DrawbarOrgan, PercussiveOrgan, RockOrgan, ChurchOrgan,
		ReedOrgan, Accordion, Harmonica, TangoAccordion,
		AcousticGuitarNylon, AcousticGuitarSteel, ElectricGuitarJazz, ElectricGuitarClean,
		ElectricGuitarMuted, OverdrivenGuitar, DistortionGuitar, GuitarHarmonics,
		AcousticBass, ElectricBassFinger, ElectricBassPick, FretlessBass,
		SlapBass1, SlapBass2, SynthBass1, SynthBass2,
		Violin, Viola, Cello, Contrabass,
		TremoloStrings, PizzicatoStrings, OrchestralHarp, Timpani,
		StringEnsemble1, StringEnsemble2, SynthStrings1, SynthStrings2,
		ChoirAahs, VoiceOohs, SynthVoice, OrchestraHit,
		Trumpet, Trombone, Tuba, MutedTrumpet,
		FrenchHorn, BrassSection, SynthBrass1, SynthBrass2,
		SopranoSax, AltoSax, TenorSax, BaritoneSax,
		Oboe, EnglishHorn, Bassoon, Clarinet,
		Piccolo, Flute, Recorder, PanFlute,
		BlownBottle, Shakuhachi, Whistle, Ocarina,
		Lead1Square, Lead2Sawtooth, Lead3Calliope, Lead4Chiff,
		Lead5Charang, Lead6Voice, Lead7Fifths, Lead8BassAndLead,
		Pad1NewAge, Pad2Warm, Pad3Polysynth, Pad4Choir,
		Pad5Bowed, Pad6Metallic, Pad7Halo, Pad8Sweep,
		Fx1Rain, Fx2Soundtrack, Fx3Crystal, Fx4Atmosphere,
		Fx5Brightness, Fx6Goblins, Fx7Echoes, Fx8SciFi,
		Sitar, Banjo, Shamisen, Koto,
		Kalimba, BagPipe, Fiddle, Shanai,
		TinkleBell, Agogo, SteelDrums, Woodblock,
		TaikoDrum, MelodicTom, SynthDrum, ReverseCymbal,
		GuitarFretNoise, BreathNoise, Seashore, BirdTweet,
		TelephoneRing, Helicopter, Applause, Gunshot
	}
}
