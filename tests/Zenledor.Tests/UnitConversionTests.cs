/*
 * Tests FunctionCallWrapper.ConvertUnitValue, which takes unit codes as ints and returns a status
 * code, with the converted value in an out parameter. Pairs within one quantity must succeed to
 * three decimals. Pairs across quantities must return RC_ERROR.
 */
using Xunit;
using Zenledor.DomainObjects;
using Zenledor.VdeMath;

namespace Zenledor.Tests
{
	public class UnitConversionTests
	{
		/// <summary>
		/// For example, 1 g gives 9.80665 m/s², 212 °F gives 100 °C, 25 Hz gives 25 × 60 = 1500
		/// RPM, and 254 µm gives 10 mil.
		/// </summary>
		[Theory]
		[InlineData(UnitTypes.UnitTypeG, UnitTypes.UnitTypeMPerSecond2, 1f, 9.80665f)]
		[InlineData(UnitTypes.UnitTypeInch, UnitTypes.UnitTypeMMPerSecond, 2f, 50.8f)]
		[InlineData(UnitTypes.UnitTypeMicron, UnitTypes.UnitTypeMil, 254f, 10f)]
		[InlineData(UnitTypes.UnitTypeMM, UnitTypes.inch, 25.4f, 1f)]
		[InlineData(UnitTypes.Hertz, UnitTypes.RPM, 25f, 1500f)]
		[InlineData(UnitTypes.UnitTypeDegreeF, UnitTypes.UnitTypeDegreeC, 212f, 100f)]
		public void ConvertUnitValueConvertsWithinOneQuantity(UnitTypes from, UnitTypes to, float value, float expected)
		{
			float result;
			int rc = FunctionCallWrapper.ConvertUnitValue(value, (int)from, (int)to, out result);

			Assert.Equal((int)eRC.RC_SUCCESS, rc);
			Assert.Equal(expected, result, 3);
		}

		[Theory]
		[InlineData(UnitTypes.UnitTypeMMPerSecond, UnitTypes.Hertz)]
		[InlineData(UnitTypes.UnitTypeMicron, UnitTypes.UnitTypeDegreeC)]
		[InlineData(UnitTypes.utSensitivity, UnitTypes.UnitTypeV)]
		public void ConvertUnitValueRefusesPairsOfDifferentQuantities(UnitTypes from, UnitTypes to)
		{
			float result;
			int rc = FunctionCallWrapper.ConvertUnitValue(7f, (int)from, (int)to, out result);

			Assert.Equal((int)eRC.RC_ERROR, rc);
			// On refusal the result holds the input value, 7.
			Assert.Equal(7f, result);
		}
	}
}
