using System;
using Xunit;
using Zenledor.VDEConnectivity;
using Zenledor.VDERealtime;

namespace Zenledor.Tests
{
	public class VDERealtimeTests
	{
		[Fact]
		public void EdParameterKeysOfOneChannelAreOrderedByTheirIndexAndNeedAFamily()
		{
			Guid family = Guid.NewGuid();
			ExtendedDataIdentifierDO channel = new ExtendedDataIdentifierDO();
			channel.ChannelNumber = 3;

			// A key orders by its index, and the channel number is copied from the identifier
			// given.
			var first = new RealTimeDataCaches.OrderedExtendedDataIdentifierDO(1, family, channel);
			var second = new RealTimeDataCaches.OrderedExtendedDataIdentifierDO(2, family, channel);

			Assert.Equal(3, second.ChannelNumber);
			Assert.True(first.CompareTo(second) < 0);
			Assert.False(first.Equals(second));
			// Equality ignores the family and uses the index and channel only.
			Assert.True(second.Equals(new RealTimeDataCaches.OrderedExtendedDataIdentifierDO(2, Guid.NewGuid(), channel)));
			// An empty family is refused.
			Assert.Throws<ArgumentNullException>(() => new RealTimeDataCaches.OrderedExtendedDataIdentifierDO(1, Guid.Empty));
		}
	}
}
