/*
 * Checks EnumerationConverter.ConvertToEnumValue, which turns a stored integer into a member of
 * the given enum type, including one with a byte underlying type. A value that is not a member, or
 * null, yields Undefined, and the static OnValueNotIncluded event reports each such case; the
 * handler is removed in finally so it does not outlive the fact.
 */
using System;
using Xunit;
using Zenledor.DomainObjects;

namespace Zenledor.Tests
{
	public class EnumerationConverterTests
	{
		private enum Sample { Undefined = -1, One = 1, Two = 2 }
		private enum Plain { A = 1 }
		private enum Small : byte { A = 1, B = 2 }

		[Fact]
		public void StoredIntsBecomeEnumMembersAndUnknownOnesUndefined()
		{
			Assert.Equal(Sample.Two, (Sample)EnumerationConverter.ConvertToEnumValue(typeof(Sample), 2));
			Assert.Equal(Small.B, (Small)EnumerationConverter.ConvertToEnumValue(typeof(Small), 2));

			int reported = 0;
			EventHandler<EnumerationConverter.EnumConverterEventArgs> handler = delegate(object sender, EnumerationConverter.EnumConverterEventArgs e)
			{
				if (e.EnumType == typeof(Sample) || e.EnumType == typeof(Plain)) reported++;
			};
			EnumerationConverter.OnValueNotIncluded += handler;
			try
			{
				Assert.Equal(Sample.Undefined, (Sample)EnumerationConverter.ConvertToEnumValue(typeof(Sample), 5));
				Assert.Equal(Sample.Undefined, (Sample)EnumerationConverter.ConvertToEnumValue(typeof(Sample), null));
				Assert.Equal(-1, (int)(Plain)EnumerationConverter.ConvertToEnumValue(typeof(Plain), 7));
				Assert.True(EnumerationConverter.ConvertToEnumValue(typeof(Sample), 9).Equals(Sample.Undefined));
			}
			finally
			{
				EnumerationConverter.OnValueNotIncluded -= handler;
			}
			// Four misses are reported: 5 and null for Sample, 7 for Plain and 9 for Sample; Plain
			// has no Undefined member, yet its result is still -1.
			Assert.Equal(4, reported);
		}
	}
}
