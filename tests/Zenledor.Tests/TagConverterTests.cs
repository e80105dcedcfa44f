/*
 * Checks that every TagConverter builder packs its family's prefix so that ExtractTagPrefix reads
 * it back, and that different inputs give different tags. One tag is built per family, plus extra
 * vibro tags. Each tag becomes a dictionary key, and the test compares the prefix extracted from
 * each key with the family stored as its value.
 */
using System.Collections.Generic;
using Xunit;
using Zenledor.TagConversionUtilsLib;

namespace Zenledor.Tests
{
	public class TagConverterTests
	{
		[Fact]
		public void MadeTagsCarryTheirFamilyPrefixAndDistinctFields()
		{
			// The vibro pair with 2,5 and 5,2 swapped catches two fields sharing the same bits.
			// The 0xFFFF/0xFF entry sets every bit of those fields, so any spill into the prefix
			// bits would fail the prefix check below.
			var tags = new Dictionary<long, TagPrefixes>
			{
				{ TagConverter.MakeCommonIntTag(CommonTagIDs.tidCommonDateTime), TagPrefixes.TagPrefixCommon },
				{ TagConverter.MakeMachineIntTag(MachineTagIDs.tidMachineState, 7), TagPrefixes.TagPrefixMachine },
				{ TagConverter.MakeElementIntTag(3, ElementTagIDs.tidElementState, 7), TagPrefixes.TagPrefixElement },
				{ TagConverter.MakeRPGIntTag(3, RPGTagIDs.tidRPGState), TagPrefixes.TagPrefixRPG },
				{ TagConverter.MakeVibroParameterIntTag(12, ParameterTagIDs.tidParameterTime, 2, 5), TagPrefixes.TagPrefixVibro },
				{ TagConverter.MakeVibroParameterIntTag(12, ParameterTagIDs.tidParameterTime, 5, 2), TagPrefixes.TagPrefixVibro },
				{ TagConverter.MakeVibroParameterIntTag(0xFFFF, ParameterTagIDs.tidParameterValue, 0xFF, 0xFF), TagPrefixes.TagPrefixVibro },
				{ TagConverter.MakeTachoParameterIntTag(12, ParameterTagIDs.tidParameterValue), TagPrefixes.TagPrefixTacho },
				{ TagConverter.MakeRegimeParameterIntTag(12, ParameterTagIDs.tidParameterValue), TagPrefixes.TagPrefixRegime },
				{ TagConverter.MakeDeviceDataIntTag(12, DeviceTagIDs.Freq3), TagPrefixes.TagPrefixDevice },
			};	// Add throws if two different inputs ever packed to the same tag

			foreach (var pair in tags)
				Assert.Equal(pair.Value, TagConverter.ExtractTagPrefix(pair.Key));

			// The point number, direction and parameter number land in separate fields.
			Assert.NotEqual(TagConverter.MakeTachoParameterIntTag(1, ParameterTagIDs.tidParameterValue),
				TagConverter.MakeTachoParameterIntTag(2, ParameterTagIDs.tidParameterValue));
			// Invalid_Tag_Value must decode to a prefix outside the TagPrefixes enumeration, so it
			// is never taken for a real family.
			Assert.False(System.Enum.IsDefined(typeof(TagPrefixes), TagConverter.ExtractTagPrefix(TagConverter.Invalid_Tag_Value)));
		}
	}
}
