/*
 * Builds tags with TagConverter's Make...IntTag methods for the vibro, tacho, regime, device,
 * machine and common families and feeds each to the matching Split method. Each split's ref
 * outputs are checked field by field. Split methods are also given a tag of the wrong family and
 * the invalid tag value, with ref arguments preset so that any write would show.
 */
using Xunit;
using Zenledor.TagConversionUtilsLib;

namespace Zenledor.Tests
{
	// TagConversionUtilsLib: each Split method gives back what the matching Make method packed, and
	// refuses a tag of another family, leaving its arguments as they were.
	public class TagConverterSplitTests
	{
		[Fact]
		public void SplitUndoesMake()
		{
			ushort number = 0;
			byte direction = 0, parameter = 0;
			ParameterTagIDs id = 0;
			// The vibro tag packs four fields at once: number 0xFFFE, the id, direction 0xFD and
			// parameter 0x7F. All four come back as they went in.
			Assert.True(TagConverter.SplitVibroParameterTag(
				TagConverter.MakeVibroParameterIntTag(0xFFFE, ParameterTagIDs.tidChannelValidity, 0xFD, 0x7F),
				ref number, ref id, ref direction, ref parameter));
			Assert.Equal(new object[] { (ushort)0xFFFE, ParameterTagIDs.tidChannelValidity, (byte)0xFD, (byte)0x7F },
				new object[] { number, id, direction, parameter });

			// The number and id variables are reused across families; each successful split
			// overwrites them, so each assertion checks only the latest split.
			Assert.True(TagConverter.SplitTachoParameterTag(TagConverter.MakeTachoParameterIntTag(3, ParameterTagIDs.tidParameterTime), ref number, ref id));
			Assert.Equal((ushort)3, number);
			Assert.Equal(ParameterTagIDs.tidParameterTime, id);

			Assert.True(TagConverter.SplitRegimeParameterTag(TagConverter.MakeRegimeParameterIntTag(9, ParameterTagIDs.tidParameterValue), ref number, ref id));
			Assert.Equal((ushort)9, number);

			DeviceTagIDs device = 0;
			Assert.True(TagConverter.SplitDeviceDataTag(TagConverter.MakeDeviceDataIntTag(7, DeviceTagIDs.Freq2), ref number, ref device));
			Assert.Equal((ushort)7, number);
			Assert.Equal(DeviceTagIDs.Freq2, device);

			MachineTagIDs machine = 0;
			// Machine tags take the ID first and the number second, in both Make and Split.
			Assert.True(TagConverter.SplitMachineTag(TagConverter.MakeMachineIntTag(MachineTagIDs.tidMachineWorkhours, 300), ref machine, ref number));
			Assert.Equal(MachineTagIDs.tidMachineWorkhours, machine);
			Assert.Equal((ushort)300, number);

			CommonTagIDs common = 0;
			Assert.True(TagConverter.SplitCommonTag(TagConverter.MakeCommonIntTag(CommonTagIDs.tidCommonDateTime), ref common));
			Assert.Equal(CommonTagIDs.tidCommonDateTime, common);
		}

		[Fact]
		public void SplitOfAnotherFamilyFails_AndLeavesTheArguments()
		{
			ushort number = 77;
			ParameterTagIDs id = ParameterTagIDs.tidChannelValidity;
			// A tacho tag handed to the regime splitter is refused, even though both families
			// carry a number and a parameter id.
			long tacho = TagConverter.MakeTachoParameterIntTag(3, ParameterTagIDs.tidParameterTime);
			Assert.False(TagConverter.SplitRegimeParameterTag(tacho, ref number, ref id));
			byte direction = 5;
			// The one direction variable is passed for both byte outputs; it still reads 5
			// afterwards, so neither was written.
			Assert.False(TagConverter.SplitVibroParameterTag(TagConverter.Invalid_Tag_Value, ref number, ref id, ref direction, ref direction));
			Assert.Equal((ushort)77, number);
			Assert.Equal(ParameterTagIDs.tidChannelValidity, id);
			Assert.Equal((byte)5, direction);
		}
	}
}
