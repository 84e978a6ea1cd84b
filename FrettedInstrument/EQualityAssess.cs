/*
 * Bit flags in a ulong that name penalties and credits: values up to 0x100 sit in the low 32 bits,
 * and the rest start at 0x100000000.
 */
using System;

namespace FrettedInstrument
{
	[FlagsAttribute]
	public enum EQualityAssess : ulong
	{
		None = 0,
		PenaltySimpleBase = 0x1,
		PenaltyLargeGap = 0x2,
		PenaltyMissingRoot = 0x4,
		PenaltyMissingFifth = 0x8,
		CreditRootLowest = 0x10,
		CreditFirstThird = 0x20,
		CreditThirdFifth = 0x40,
		PenaltyBarreFinger = 0x80,
		CreditFifthLowest = 0x100,
		/// <summary>
		/// PenaltyIndexedBase and PenaltyPerFinger share the value 0x100000000, so the two names
		/// compare equal.
		/// </summary>
		PenaltyIndexedBase = 0x100000000,

		PenaltyPerFinger = 0x100000000,
		PenaltyStringGapTotal = 0x400000000,
		PenaltyElevation = 0x800000000,
		PenaltyDeadStringEasy = 0x1000000000,
		PenaltyDeadStringHard = 0x2000000000,

		PenaltyDuplicatedMusicalNote = 0x4000000000,
		PenaltyDuplicatedAbsoluteNote = 0x8000000000,
		PenaltyPerHighVoiceLow = 0x10000000000,
		PenaltyFretGap = 0x20000000000,
		PenaltyPerShortBarreString = 0x40000000000,
		PenaltyPerMissingOptionalNote = 0x80000000000,

		PenaltyIndexMax = 0x100000000000
	}
}
