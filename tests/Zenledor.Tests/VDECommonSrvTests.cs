/*
 * Tests how Tag32Converter splits numeric tags into a parameter number, and how
 * UInt16ToSingleConverter scales 16-bit words linearly to floats. Each Split method returns true
 * and sets the number for a tag in its family. For any other tag it returns false and sets the
 * number to -1.
 */
using System;
using Xunit;
using Zenledor.VDECommonSrv;

namespace Zenledor.Tests
{
	public class VDECommonSrvTests
	{
		[Fact]
		public void TachoTagGivesItsFrequencyNumberWhateverTheDevice()
		{
			int number = 0;
			Assert.True(Tag32Converter.SplitTachoParameterTag(300206, ref number));
			Assert.Equal(2, number);

			// 208 is no tacho code: false, and the number is set to -1.
			Assert.False(Tag32Converter.SplitTachoParameterTag(208, ref number));
			Assert.Equal(-1, number);
		}

		[Fact]
		public void RegimeTagsAreTheInclusiveRange400To499NumberedFromOne()
		{
			int number = 0;
			// The tail 499 is the last code of 400 to 499. Counting from one, 499 - 400 + 1 = 100.
			Assert.True(Tag32Converter.SplitRegimeParameterTag(100499, ref number));
			Assert.Equal(100, number);
			Assert.False(Tag32Converter.SplitRegimeParameterTag(500, ref number));
			Assert.Equal(-1, number);
		}

		[Fact]
		public void VibroTagsAreBlocksOfAThousandFrom20000()
		{
			int number = 0;
			Assert.True(Tag32Converter.SplitVibroParameterTag(222500, ref number));
			Assert.Equal(3, number);
			Assert.False(Tag32Converter.SplitVibroParameterTag(19999, ref number));
			Assert.Equal(-1, number);
		}

		[Fact]
		public void WordIsScaledLinearlyAndBelowTheInputMinimumGoesBelowTheOutputMinimum()
		{
			// Words 100 to 1100 map to 0 to 10. So 600 gives (600 - 100) / 1000 × 10 = 5, and 0
			// gives -1, with no clamping.
			UInt16ToSingleConverter converter = new UInt16ToSingleConverter(100, 1100, 0f, 10f);
			Assert.Equal(5f, converter.Convert(600), 4);
			Assert.Equal(-1f, converter.Convert(0), 4);
		}

		[Fact]
		public void NoDataWordIsPassedOnAsTheAllBitsSetFloat()
		{
			UInt16ToSingleConverter converter = new UInt16ToSingleConverter(0, 1000, 0f, 10f);
			float value = converter.Convert(65535);
			// 65535 becomes the float whose bits are all set, a NaN. It is compared bitwise
			// because NaN never equals itself.
			Assert.Equal(UInt32.MaxValue, BitConverter.ToUInt32(BitConverter.GetBytes(value), 0));
		}

		[Fact]
		public void EqualInputBoundsMapEveryWordToTheOutputMinimum()
		{
			UInt16ToSingleConverter converter = new UInt16ToSingleConverter(5, 5, 3f, 9f);
			// With a zero-width input range, every word maps to the output minimum, 3.
			Assert.Equal(3f, converter.Convert(700));
		}
	}
}
