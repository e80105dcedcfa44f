/*
 * Enumerations shared by the VDF objects, where zero means all, none or unknown. Aliases such as
 * Tnd and BBox reuse existing values, so Tnd compares equal to FastTrends and BBox to BlackBoxes.
 */
using VdeMathLib;
using Zenledor.DomainObjects;

namespace Zenledor.VDFObjects
{
	#region Public Enumerations

	public enum VdfInspTypes
	{
		inspTypeAll = 0
		, inspTypeScheduled = 1
		, inspTypeByEvent = 2
	}

	public enum VdfSideModes
	{
		sideModeAll = 0
		, sideModeLeft = 1
		, sideModeRight = 2
	}

	public enum VdfTrendTypes
	{
		Unknown = 0
		, ArcTrends = 1
		, FastTrends = 2
		, BlackBoxes = 3
		, ArcTrend = ArcTrends
		, Tnd = FastTrends
		, BBox = BlackBoxes
	}

	public enum VdfWordParamTypes
	{
		Unknown = 0
		, Vibro = 1
		, Tacho = 2
		, Regime = 3
	}

	public enum VdfParameterOwners
	{
		paramOwnerNone = 0
		, paramOwnerWave = 1
		, paramOwnerEnvelope = 2
		, WaveSpectrum = paramOwnerWave
		, EnvelopeSpectrum = paramOwnerEnvelope
	}

	#endregion
}
