using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.Tests
{
	public class VDEConnectivitySerializationTests
	{
		[Fact]
		public void MachinePointsCrossTheFormatterPackedInTheirBytesAndAreRebuiltInOrder()
		{
			Guid ema = Guid.NewGuid();
			Guid em = Guid.NewGuid();
			MachinePointsDO points = new MachinePointsDO();
			MachinePoint first = new MachinePoint();
			first.Name = "DE bearing";
			first.Number = 1;
			MachinePoint second = new MachinePoint();
			second.Name = "NDE bearing";
			second.Number = 2;
			points.m_EMAToMachinePoints.Add(ema, new MachinePoint[] { first, second });
			points.m_EMAToEM.Add(ema, em);
			ModelPointDO modelPoint = new ModelPointDO();
			points.m_EMToModelPoints.Add(em, new ModelPointDO[] { modelPoint });

			// As Remoting sends a result by value.
			BinaryFormatter formatter = new BinaryFormatter();
			MemoryStream stream = new MemoryStream();
			formatter.Serialize(stream, points);
			stream.Position = 0;
			MachinePointsDO copy = (MachinePointsDO)formatter.Deserialize(stream);

			Assert.Equal(points.DOIdentifier, copy.DOIdentifier);
			MachinePoint[] copiedPoints = copy.m_EMAToMachinePoints[ema];
			Assert.Equal(2, copiedPoints.Length);
			Assert.Equal("DE bearing", copiedPoints[0].Name);
			Assert.Equal(2, copiedPoints[1].Number);
			Assert.Equal(em, copy.m_EMAToEM[ema]);
			Assert.Single(copy.m_EMToModelPoints[em]);
			Assert.Equal(modelPoint.DOIdentifier, copy.m_EMToModelPoints[em][0].DOIdentifier);
		}
	}
}
