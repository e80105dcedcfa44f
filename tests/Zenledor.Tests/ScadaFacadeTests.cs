/*
 * Round-trips a FacadeException through BinaryFormatter and checks that both its eType kind and
 * its message survive serialization.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;
using Zenledor.VD_SCADA_Facade;

namespace Zenledor.Tests
{
	public class ScadaFacadeTests
	{
		[Fact]
		public void FacadeExceptionKeepsItsKindAcrossSerialization()
		{
			var formatter = new BinaryFormatter();
			using (var stream = new MemoryStream())
			{
				formatter.Serialize(stream, new FacadeException("limit", FacadeException.eType.Collector));
				stream.Position = 0;
				var back = (FacadeException)formatter.Deserialize(stream);
				Assert.Equal(FacadeException.eType.Collector, back.Type);
				Assert.Equal("limit", back.Message);
			}
		}
	}
}
