/*
 * Pins the numeric values of the domain enums and checks the helpers built on them. CommonRoutines
 * maps a unit button and notation to a unit type and gives reference levels. Formulas turns
 * directions into codes and back, and the validity enum keeps its ranking order.
 */
using System;
using Xunit;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;

namespace Zenledor.Tests
{
	/// <summary>
	/// The numeric values of the domain enums are the database ids the server's SQL hard-codes,
	/// and the unit codes the device files and view objects use.
	/// </summary>
	public class DomainEnumsTests
	{
		[Fact]
		public void IdsMatchTheLiteralsOfTheServerSql()
		{
			// TPARAMETER_SETTINGS.VALUE_TYPE_ID as commented in DuplicateRoutinesModelElements.cs
			Assert.Equal(new[] { 1, 2, 3, 4, 5, 7, 11, 12, 14, 15, 16, 17, 18, 19, 20 }, new[] {
				(int)ValueTypes.ValueTypeRms, (int)ValueTypes.ValueTypePeak, (int)ValueTypes.ValueTypePeakPeak,
				(int)ValueTypes.ValueTypeAverage, (int)ValueTypes.ValueTypePhase, (int)ValueTypes.Remainder,
				(int)ValueTypes.ParamRegion, (int)ValueTypes.Formula, (int)ValueTypes.ValueTypeCrest,
				(int)ValueTypes.ValueTypeKurtosis, (int)ValueTypes.ValueTypeSkewness, (int)ValueTypes.ValueTypeModulationFactor,
				(int)ValueTypes.ValueTypeEqPeak, (int)ValueTypes.ValueTypeEqPeakPeak, (int)ValueTypes.ValueTypeWaveRms });
			// SIGNAL_TYPE_ID: 1 wave, 8 envelope, 5 rpm, 6 regime parameter; -1 for calculated parameters
			Assert.Equal(1, (int)SignalTypes.Wave);
			// Envelope is 8 and not 2; the ids follow the SQL literals, not declaration order.
			Assert.Equal(8, (int)SignalTypes.Envelope);
			Assert.Equal(5, (int)SignalTypes.SIGNALTYPE5_RPM);
			Assert.Equal(6, (int)SignalTypes.SignalTypeRegimeParameter);
			// Calculated parameters carry -1 instead of a signal type id.
			Assert.Equal(-1, (int)SignalTypes.NotSignal);
			// TYPE_EVENT_ID and the other ids the SQL names
			Assert.Equal(3, (int)MachineEventTypes.Inspection);
			Assert.Equal(8, (int)MachineEventTypes.OutOfRoute8);
			Assert.Equal(10, (int)MachineEventTypes.LongSignal);
			Assert.Equal(13, (int)MachineEventTypes.BumpTest);
			Assert.Equal(1, (int)BandTypes.Absolute);
			Assert.Equal(4, (int)BandTypes.Remainder);
			Assert.Equal(2, (int)EventStatusTypes.Passive);
			Assert.Equal(13, (int)DataSourceTypes.SCADA_VGCON3);
			// The phase variants of X and Y sit at 15 and 16, apart from X and Y at 9 and 10.
			Assert.Equal(new[] { 9, 10, 15, 16 }, new[] { (int)DirectionTypes.X, (int)DirectionTypes.Y, (int)DirectionTypes.Xphasis, (int)DirectionTypes.YPhasis });
			// UNIT_TYPE_ID IN (103, 113) selects the displacement units; 602 is seconds
			Assert.Equal(new[] { 101, 102, 103, 111, 112, 113, 201, 202, 602 }, new[] {
				(int)UnitTypes.m_s2, (int)UnitTypes.mm_s, (int)UnitTypes.mkm, (int)UnitTypes.g, (int)UnitTypes.IPS,
				(int)UnitTypes.Mils, (int)UnitTypes.Hz, (int)UnitTypes.RPM, (int)UnitTypes.Second });
		}

		[Fact]
		public void UnitButtonsFollowTheCurrentNotation()
		{
			// The notation read from the database (1 metric, 2 English) selects the unit family.
			Assert.Equal(UnitTypes.mm_s, CommonRoutines.GetUnitTypeFrom(ButtonUnitTypes.Velocity, CalcNotations.Metric));
			// English velocity maps to IPS, while metric velocity maps to mm/s.
			Assert.Equal(UnitTypes.IPS, CommonRoutines.GetUnitTypeFrom(ButtonUnitTypes.Velocity, CalcNotations.English));
			// Imperial with the shift button selects Mils, the displacement unit checked among the
			// ids above.
			Assert.Equal(UnitTypes.Mils, CommonRoutines.GetUnitTypeFrom(ButtonUnitTypes.Shift, CalcNotations.Imperial));
			// An undefined notation yields the dimensionless unit instead of throwing.
			Assert.Equal(UnitTypes.UnitTypeWithoutDimension, CommonRoutines.GetUnitTypeFrom(ButtonUnitTypes.Velocity, CalcNotations.Undefined));

			// Only the velocity reference vn is checked. The English value is the metric 1E-6
			// divided by 25.4, compared to 15 decimal places.
			double sn, vn, an;
			CommonRoutines.GetReferenceLevels(CalcNotations.English, out sn, out vn, out an);
			Assert.Equal(1E-6 / 25.4, vn, 15);
			CommonRoutines.GetReferenceLevels(CalcNotations.Metric, out sn, out vn, out an);
			Assert.Equal(1E-6, vn, 15);
		}

		[Fact]
		public void DirectionCodesRoundTrip()
		{
			// Each of these five directions must map to a code and back to itself.
			foreach (DirectionTypes d in new[] { DirectionTypes.Vertical, DirectionTypes.Horizontal, DirectionTypes.Axial, DirectionTypes.X, DirectionTypes.Y })
				Assert.Equal(d, Formulas.GetDirectionType(Formulas.GetDirectionTypeCode(d)));
			Assert.Equal("V", Formulas.GetDirectionTypeCode(DirectionTypes.DirV));
			// Undefined has the code "_".
			Assert.Equal("_", Formulas.GetDirectionTypeCode(DirectionTypes.Undefined));
		}

		[Fact]
		public void CombinedValidityOrderIsKept()
		{
			// CalcFastTrendDataOperation.GetResultValidity keeps the largest value of these.
			sbyte[] order = { (sbyte)ValidityDataTypes.Unknown, (sbyte)ValidityDataTypes.Valid, (sbyte)ValidityDataTypes.PassiveAlarm,
				(sbyte)ValidityDataTypes.NoAlarm, (sbyte)ValidityDataTypes.PassiveWarning, (sbyte)ValidityDataTypes.ReadyForRegime,
				(sbyte)ValidityDataTypes.NotApplicable, (sbyte)ValidityDataTypes.Absent };
			// The values must rise strictly in the listed order, so keeping the largest prefers,
			// for example, Absent over Valid.
			for (int i = 1; i < order.Length; i++)
				Assert.True(order[i - 1] < order[i]);
		}

	}
}
