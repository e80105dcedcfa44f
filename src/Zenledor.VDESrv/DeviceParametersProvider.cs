/*
 * Reads device parameters for one data-source type from the shared repository, at the latest or a
 * fixed version, and exposes each parameter as a typed property.
 */
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{
	public class DeviceParametersProvider : DataProvider<DataSourceTypes>
	{
		#region [ Конструкторы класса ]

		internal DeviceParametersProvider(DataSourceTypes deviceType, DataObjectsRepository<DataSourceTypes> repository)
			: base(deviceType, repository)
		{
		}

		internal DeviceParametersProvider(DataSourceTypes deviceType, DataObjectsRepository<DataSourceTypes> repository, uint versionKey)
			: base(deviceType, repository, versionKey)
		{
		}

		#endregion

		public bool HasSpectrumLineAlignment
		{
			get
			{
				// Unboxes the stored value: a non-bool value throws InvalidCastException, a stored
				// null throws NullReferenceException, and a missing name throws from the
				// repository.
				return (bool)GetValueForKey("HasSpectrumLineAlignment");
			}
		}
	}
}
