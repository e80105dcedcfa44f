/*
 * Compares the settings of two channel configurations and returns the differences as RTConfigDiffs
 * flags through an out parameter. Each method starts from Compleate, which means no difference,
 * and ORs in one bit per mismatch. Units count as different only when they are unequal and the
 * units reference table reports no conversion between them.
 */
using System;

using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDECommon
{
	/// <summary>
	/// Compleate and None are both 0, so testing for "no differences" works with either name.
	/// </summary>
	[Flags] public enum RTConfigDiffs : uint
	{
		Compleate	= 0,
		Incomplete	= 0x1,
		UnitType	= 0x2,
		Samples		= 0x4,
		HighFreq	= 0x8,
		WrongSignalType	= 0x10,
		NoDevice	= 0x20,
		None = Compleate
	}

	public class ConfigComparer
	{
		public static void CompareWaveProperties
			(	ParameterProperties parameter1,
				ParameterProperties parameter2,
				WaveProperties wave1,
				WaveProperties wave2,
				RefTableUnits refTableUnits,
				out RTConfigDiffs compareResult
			)
		{
			compareResult = RTConfigDiffs.Compleate;

			RefTableUnit[] speedAccelUnits = refTableUnits.GetUnits( refTableUnits.GetCurrentNotation(), UnitGroups.SpeedAndAccelerationUnits );
			// UnitType is set only when parameter1's unit is not one of the speed and acceleration
			// units of the current notation, the two units differ, and IsUnitsConvertable reports
			// false; a speed unit in parameter1 therefore never sets this flag.
			if	(	!Array.Exists( speedAccelUnits, delegate ( RefTableUnit item ) { return (Int32)item.UnitID == (Int32)parameter1.UnitType; } )
				&&	parameter1.UnitType != parameter2.UnitType && !refTableUnits.IsUnitsConvertable( parameter1.UnitType, parameter2.UnitType )
				)
			{
				compareResult |= RTConfigDiffs.UnitType;
			}

			// With no first wave, only the unit flag can be set. When wave1 is given, wave2 is
			// read too, so it must be non-null as well.
			if( wave1 == null ) return;

			if( wave1.HighFrequency != wave2.HighFrequency )
				compareResult |= RTConfigDiffs.HighFreq;

			if( wave1.Samples != wave2.Samples )
				compareResult |= RTConfigDiffs.Samples;
		}
     
		public static void CompareTachoChannelProperties
			(	ParameterProperties parameter1,
				ParameterProperties parameter2,
				RefTableUnits refTableUnits,
				out RTConfigDiffs compareResult
			)
		{
			compareResult = RTConfigDiffs.Compleate;

			if( parameter1.UnitType != parameter2.UnitType && !refTableUnits.IsUnitsConvertable( parameter1.UnitType, parameter2.UnitType ) )
			{
				compareResult |= RTConfigDiffs.UnitType;
			}
		}

		public static void CompareRegimeChannelProperties
			(	ParameterProperties parameter1,
				ParameterProperties parameter2,
				RefTableUnits refTableUnits,
				out RTConfigDiffs compareResult
			)
		{
			compareResult = RTConfigDiffs.Compleate;

			if( parameter1.UnitType != parameter2.UnitType && !refTableUnits.IsUnitsConvertable( parameter1.UnitType, parameter2.UnitType ) )
			{
				compareResult |= RTConfigDiffs.UnitType;
			}
		}
	}
}
