using System;
using System.Reflection;
using System.Runtime.Serialization;
using Xunit;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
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

			var first = new RealTimeDataCaches.OrderedExtendedDataIdentifierDO(1, family, channel);
			var second = new RealTimeDataCaches.OrderedExtendedDataIdentifierDO(2, family, channel);

			Assert.Equal(3, second.ChannelNumber);
			Assert.True(first.CompareTo(second) < 0);
			Assert.False(first.Equals(second));
			Assert.True(second.Equals(new RealTimeDataCaches.OrderedExtendedDataIdentifierDO(2, Guid.NewGuid(), channel)));
			Assert.Throws<ArgumentNullException>(() => new RealTimeDataCaches.OrderedExtendedDataIdentifierDO(1, Guid.Empty));
		}

		/// <summary>A programmed channel holding only its signal node, as the model would give it.</summary>
		private static ChannelNode Channel(Type type, Type signalType)
		{
			ChannelNode channel = (ChannelNode)FormatterServices.GetUninitializedObject(type);
			type.GetField("m_Signal", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(channel, FormatterServices.GetUninitializedObject(signalType));
			return channel;
		}

		// VDERealtime: a mapped regime or wave channel whose device channel carries no wave signal
		// is a wrong signal type, so no data is asked of that device channel.
		[Fact]
		public void AMappedChannelOnADeviceChannelWithoutAWaveSignalHasTheWrongSignalType()
		{
			VibroChannelDO envelopeChannel = new VibroChannelDO();
			envelopeChannel.SignalDO = new EnvelopeDO();
			foreach (ChannelNode programmed in new[] { Channel(typeof(RegimeChannelNode), typeof(RegimeParameterNode)), Channel(typeof(VibroChannelNode), typeof(WaveNode)) })
			{
				RTVibroChannelNode channel = new RTVibroChannelNode(0, programmed, null);
				channel.DeviceNode = envelopeChannel;
				Assert.Equal(RTConfigDiffs.WrongSignalType, channel.ConfigDiffs);
				Assert.False(channel.CanRequestData);
			}
		}
	}
}
