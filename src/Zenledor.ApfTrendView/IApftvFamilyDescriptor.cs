/*
 * Contract exposing a read-write name and uint id for each of six levels: family, organization,
 * plant, shop, model and machine.
 */
namespace Zenledor.ApfTrendView
{
	[System.Runtime.InteropServices.Guid("5055C983-806E-4da4-B5F8-3FEDB660D98E")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public interface IApftvFamilyDescriptor
	{
		string FamilyName { get; set; }
		uint FamilyId { get; set; }
		string OrganizationName { get; set; }
		uint OrganizationId { get; set; }
		string PlantName { get; set; }
		uint PlantId { get; set; }
		string ShopName { get; set; }
		uint ShopId { get; set; }
		string ModelName { get; set; }
		uint ModelId { get; set; } 
		string MachineName { get; set; }
		uint MachineId { get; set; } 

	}
}
