using System;
using System.Collections.Generic;
using System.Drawing;

using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
	[Serializable]
	public class RefTableWindow
	{
		/// <summary>
		/// Type of window id. Must direct to WindowTypes.
		/// </summary>
		private int m_TypeID;

		/// <summary>
		/// Window type.
		/// </summary>
		public WindowTypes TypeID
		{
			// The stored integer is mapped back through EnumerationConverter rather than a plain
			// cast.
			get { return (WindowTypes)EnumerationConverter.ConvertToEnumValue(typeof(WindowTypes), m_TypeID); }
			set { m_TypeID = (int)value; }
		}

		/// <summary>
		/// Name.
		/// </summary>
		public String Name;

		/// <summary>
		/// Clone table record
		/// </summary>
		/// <returns></returns>
		public virtual Object Clone()
		{
			// Copies the raw integer so the clone keeps even values that map to no enumeration
			// member.
			return new RefTableWindow() { m_TypeID = 
							this.m_TypeID, Name = this.Name };
		}
	}

	[Serializable]
	public class RefTableWindows
	{
		#region Private:

		//Windows list
		SortedDictionary<int, RefTableWindow> m_arrWinTypes = new SortedDictionary<int, RefTableWindow>();
		#endregion

		/// <summary>
		/// Returns clones in ascending window type order, as the sorted dictionary keeps them;
		/// editing them leaves the table unchanged.
		/// </summary>
		public RefTableWindow[] GetAllWindows()
		{
			RefTableWindow[] aRetVal = new RefTableWindow[this.m_arrWinTypes.Count];
			Int32 i = 0;
			foreach (KeyValuePair<int, RefTableWindow> wnd in this.m_arrWinTypes)
			{
				aRetVal[i++] = (RefTableWindow)wnd.Value.Clone();
			}
			return aRetVal;
		}

		/// <summary>
		/// Adding new window to collection
		/// </summary>
		/// <param name="window"></param>
		public void AddWindow(RefTableWindow window)
		{
			// A second window with the same type throws, since Dictionary.Add rejects duplicate
			// keys.
			m_arrWinTypes.Add((int)window.TypeID, window);
		}

		/// <summary>
		/// Get window with specified win. type
		/// </summary>
		/// <param name="winType">Window type</param>
		/// <returns></returns>
		public RefTableWindow GetWindow(WindowTypes winType)
		{
			RefTableWindow retVal = null;
			// An unknown type yields null instead of throwing.
			if(!m_arrWinTypes.TryGetValue((int)winType, out retVal))
			{
				return null;
			}
			return (RefTableWindow)retVal.Clone();
		}
	}

	/// <summary>
	/// Device group table record
	/// </summary>
	[Serializable]
	public class RefTableDeviceGroup : ICloneable
	{
		/// <summary>
		/// Group Id. Must direct to DeviceGroups.
		/// </summary>
		private int m_GroupID = -1;
		/// <summary>
		/// Group name.
		/// </summary>
		public String Name = "<none>";

		/// <summary>
		/// Summary for the GroupID.
		/// </summary>
		public DeviceGroups GroupID
		{
			// An unset group keeps the raw value -1 and goes through EnumerationConverter.
			get { return (DeviceGroups)EnumerationConverter.ConvertToEnumValue(typeof(DeviceGroups), m_GroupID); }
			set { m_GroupID = (int)value; }
		}

		/// <summary>
		/// Clone table record
		/// </summary>
		/// <returns></returns>
		public virtual Object Clone()
		{
			return new RefTableDeviceGroup() { Name = this.Name, m_GroupID = m_GroupID};
		}
	}
	/// <summary>
	/// Device type config. table record
	/// </summary>
	[Serializable]
	public class RefTableDeviceTypeBase : ICloneable
	{
		/// <summary>
		/// Type Id. Must direct to DataSourceTypes.
		/// </summary>
		protected int m_DeviceTypeID;
		/// <summary>
		/// Group Id. Must direct to DeviceGroups.
		/// </summary>
		protected int m_DeviceGroupID;
		/// <summary>
		/// Name.
		/// </summary>
		public String DeviceTypeShortName = "<None>";
		/// <summary>
		/// Name.
		/// </summary>
		public String DeviceTypeName = "<None>";

		/// <summary>
		/// Summary for the TypeId.
		/// </summary>
		public DataSourceTypes DeviceTypeID
		{
			get { return (DataSourceTypes)EnumerationConverter.ConvertToEnumValue(typeof(DataSourceTypes), m_DeviceTypeID); }
			set { m_DeviceTypeID = (int)value; }
		}

		/// <summary>
		/// Summary for the GroupId.
		/// </summary>
		public DeviceGroups DeviceGroupID
		{
			get { return (DeviceGroups)EnumerationConverter.ConvertToEnumValue(typeof(DeviceGroups), m_DeviceGroupID); }
			set { m_DeviceGroupID = (int)value; }
		}

		/// <summary>
		/// Device picture
		/// </summary>
		public Object Picture
		{
			get
			{
				// Device types without a listed case get no picture; the icon switch below covers
				// OWL_PORTABLE, which this one does not.
				switch(this.DeviceTypeID)
				{
					case DataSourceTypes.VMGSR1100:
					return ResourceLoaderGra.GetGraphics("CK-1100_pict");
					
					case DataSourceTypes.STD_RACK_4CH_BB:
					return ResourceLoaderGra.GetGraphics("STD-3300_pict");
					
					case DataSourceTypes.STD_RACK_1CH_BB:
					return ResourceLoaderGra.GetGraphics("STD-3300SingleChannel_pict");
					
					case DataSourceTypes.STD_PORTABLE_4CH_AA:
					return ResourceLoaderGra.GetGraphics("STD-500_pict");

					case DataSourceTypes.STD_PORTABLE_4CH_BB:
					return ResourceLoaderGra.GetGraphics("STD-510_pict");
					
					case DataSourceTypes.STD_PORTABLE_4CH_BB_VER2:
					return ResourceLoaderGra.GetGraphics("STD-510Ver2_pict");
					
					case DataSourceTypes.FALCON_PORTABLE:
					return ResourceLoaderGra.GetGraphics("2060_pict");
					
					case DataSourceTypes.PHOENIX_PORTABLE:
					return ResourceLoaderGra.GetGraphics("2160_pict");
					
					case DataSourceTypes.HARRIER_PORTABLE:
					return ResourceLoaderGra.GetGraphics("3168_pict");
					
					case DataSourceTypes.SCADA_VGCON3:
					return ResourceLoaderGra.GetGraphics("VirtualSCADA_3_0_pict");

					case DataSourceTypes.SCADA_VGCON3_1:
					return ResourceLoaderGra.GetGraphics("VirtualSCADA_3_1_pict");

					case DataSourceTypes.MV03M:
					return ResourceLoaderGra.GetGraphics("MV-03M_pict");

					default:
					return null;
				}
			}
		}

		/// <summary>
		/// Device icon
		/// </summary>
		public Icon Icon
		{
			get
			{
				switch(this.DeviceTypeID)
				{
					case DataSourceTypes.VMGSR1100:
					return (Icon)ResourceLoaderGra.GetGraphics("CK1100");

					case DataSourceTypes.STD_RACK_4CH_BB:
					return (Icon)ResourceLoaderGra.GetGraphics("STD3300");

					case DataSourceTypes.STD_RACK_1CH_BB:
					return (Icon)ResourceLoaderGra.GetGraphics("STD3300SingleChannel");

					case DataSourceTypes.STD_PORTABLE_4CH_AA:
					return (Icon)ResourceLoaderGra.GetGraphics("STD500");

					case DataSourceTypes.STD_PORTABLE_4CH_BB:
					return (Icon)ResourceLoaderGra.GetGraphics("STD510");

					case DataSourceTypes.STD_PORTABLE_4CH_BB_VER2:
					return (Icon)ResourceLoaderGra.GetGraphics("STD510Ver2");

					case DataSourceTypes.FALCON_PORTABLE:
					return (Icon)ResourceLoaderGra.GetGraphics("CTD2060");

					case DataSourceTypes.PHOENIX_PORTABLE:
					return (Icon)ResourceLoaderGra.GetGraphics("CTD2160");

					case DataSourceTypes.HARRIER_PORTABLE:
					return (Icon)ResourceLoaderGra.GetGraphics("CTD3168");

					case DataSourceTypes.OWL_PORTABLE:
					return (Icon)ResourceLoaderGra.GetGraphics("CTD3064");

					case DataSourceTypes.SCADA_VGCON3:
					return (Icon)ResourceLoaderGra.GetGraphics("VirtualSCADA_3_0");

					case DataSourceTypes.SCADA_VGCON3_1:
					return (Icon)ResourceLoaderGra.GetGraphics("VirtualSCADA_3_1");
					case DataSourceTypes.MV03M:
					return (Icon)ResourceLoaderGra.GetGraphics("MV-03M");
					default:
					return null;
				}
			}
		}

		/// <summary>
		/// Clone table record
		/// </summary>
		/// <returns></returns>
		public virtual Object Clone()
		{
			// Creates the base type only; each subclass overrides Clone so its extra fields are
			// not lost.
			return new RefTableDeviceTypeBase() { m_DeviceTypeID = m_DeviceTypeID,
				DeviceTypeName = DeviceTypeName, 
				DeviceTypeShortName = DeviceTypeShortName ,
				m_DeviceGroupID = this.m_DeviceGroupID };
		}
	}

	[Serializable]
	public class RefTablePortableDeviceType : RefTableDeviceTypeBase
	{
		/// <summary>
		/// Channels number
		/// </summary>
		public Int32 ChannelsNumber;

		/// <summary>
		/// True if ther is configurable channels
		/// </summary>
		public bool IsChannelsConf;

		/// <summary>
		/// Tachometer configurable if type is CTD2060
		/// </summary>
		public bool IsTrsConf;

		/// <summary>
		/// Tachometer sensitivity configurable  if type is CTD2060
		/// </summary>
		public bool IsTrsUnitSensConf;

		/// <summary>
		/// True if device is linked with element and declared as plug and play
		/// </summary>
		public bool IsPlugAndPlay;

		/// <summary>
		/// Clone table record
		/// </summary>
		/// <returns></returns>
		public override Object Clone()
		{
			return new RefTablePortableDeviceType() { m_DeviceTypeID = m_DeviceTypeID,
				DeviceTypeName = DeviceTypeName, 
				DeviceTypeShortName = DeviceTypeShortName , 
				m_DeviceGroupID = m_DeviceGroupID, 
				ChannelsNumber = ChannelsNumber, 
				IsChannelsConf = IsChannelsConf,
				IsTrsConf = IsTrsConf,
				IsTrsUnitSensConf = IsTrsUnitSensConf,
				IsPlugAndPlay = IsPlugAndPlay};
		}
	}

	[Serializable]
	public class RefTableOnlineDeviceType : RefTableDeviceTypeBase
	{
		/// <summary>
		/// Vibration channels number
		/// </summary>
		public Int32 VibroChannelsNumber;

		/// <summary>
		/// Tacho channels number
		/// </summary>
		public Int32 TachoChannelsNumber;

		/// <summary>
		/// Regime channels number
		/// </summary>
		public Int32 RegimeChannelsNumber;

		/// <summary>
		/// Clone table record
		/// </summary>
		/// <returns></returns>
		public override Object Clone()
		{
			return new RefTableOnlineDeviceType() { m_DeviceTypeID = m_DeviceTypeID,
				DeviceTypeName = DeviceTypeName, 
				DeviceTypeShortName = DeviceTypeShortName , 
				m_DeviceGroupID = m_DeviceGroupID, 
				VibroChannelsNumber = VibroChannelsNumber, 
				TachoChannelsNumber = TachoChannelsNumber,
				RegimeChannelsNumber = RegimeChannelsNumber};
		}
	}

	[Serializable]
	public class RefTableExtendedOnlineDeviceType : RefTableOnlineDeviceType
	{
		/// <summary>
		/// Clone table record
		/// </summary>
		/// <returns></returns>
		public override Object Clone()
		{
			// Copies every instance field declared on this class by reflection, public and
			// non-public, so fields added here are cloned without editing this method. The copy is
			// shallow.
			System.Reflection.FieldInfo[] baseFields = typeof(RefTableExtendedOnlineDeviceType).GetFields( 
				System.Reflection.BindingFlags.Instance | 
				System.Reflection.BindingFlags.Public | 
				System.Reflection.BindingFlags.NonPublic);

			RefTableExtendedOnlineDeviceType retVal = new RefTableExtendedOnlineDeviceType();
		
			foreach (System.Reflection.FieldInfo fi in baseFields)
			{
				fi.SetValue(retVal, fi.GetValue(this));
			}
			
			return retVal;
		}
	}

	/// <summary>
	/// Contains device types collection
	/// </summary>
	[Serializable]
	public class RefTableDeviceTypes
	{
		/// <summary>
		/// Devices by their TypeId
		/// </summary>
		readonly Dictionary<int, RefTableDeviceTypeBase> m_DeviceTypes = new Dictionary<int, RefTableDeviceTypeBase>();

		/// <summary>
		/// Device groups
		/// </summary>
		readonly Dictionary<int, RefTableDeviceGroup> m_DeviceGroups = new Dictionary<int, RefTableDeviceGroup>();

		/// <summary>
		/// Count of devices in groups by their GroupId 
		/// </summary>
		readonly Dictionary<int, int> m_CountDevicesInGroups = new Dictionary<int, int>();

		/// <summary>
		/// Gets the device type record.
		/// </summary>
		/// <param name="deviceId">device id</param>
		/// <returns></returns>
		public RefTableDeviceTypeBase GetDeviceType(DataSourceTypes deviceId)
		{
			if (m_DeviceTypes.ContainsKey((int)deviceId))
			{
				// Callers get a clone, so changing the record does not alter the table.
				return (RefTableDeviceTypeBase)m_DeviceTypes[(int)deviceId].Clone();
			}
			return null;
		}

		/// <summary>
		/// Adds the device type record.
		/// </summary>
		/// <param name="devicetype">device type record</param>
		public void AddDeviceType(RefTableDeviceTypeBase devicetype)
		{
			// The group count is raised before the type is added; if a duplicate type id makes Add
			// throw, the count stays one too high.
			if (m_CountDevicesInGroups.ContainsKey((int)devicetype.DeviceGroupID))
			{
				m_CountDevicesInGroups[(int)devicetype.DeviceGroupID] += 1;
			}
			else
			{
				m_CountDevicesInGroups.Add((int)devicetype.DeviceGroupID, 1);
			}
			// Keyed by type id, so each device type may be registered only once.
			m_DeviceTypes.Add((int)devicetype.DeviceTypeID, devicetype);
		}

		/// <summary>
		/// Adds the device group.
		/// </summary>
		/// <param name="devgroup">device group</param>
		public void AddDeviceGroup(RefTableDeviceGroup devgroup)
		{
			// A group id added twice throws.
			m_DeviceGroups.Add((int)devgroup.GroupID, devgroup);
		}

		/// <summary>
		/// Gets the devices collection by the group side
		/// </summary>
		/// <param name="groupid">device id</param>
		/// <returns></returns>
		public RefTableDeviceTypeBase[] GetDevicesByGroup(DeviceGroups groupid)
		{
			Int32 count = 0;
			if (m_CountDevicesInGroups.ContainsKey((int)groupid))
			{
				// The count sizes the array; a group with no devices yields an empty array, not
				// null.
				count = m_CountDevicesInGroups[(int)groupid];
			}
			RefTableDeviceTypeBase[] retVal = new RefTableDeviceTypeBase[count];
			Int32 i = 0;
			foreach (KeyValuePair<int, RefTableDeviceTypeBase> devType in m_DeviceTypes)
			{
				if (devType.Value.DeviceGroupID == groupid)
				{
					// Guards against writing past the array if more matching types are found than
					// were counted.
					if (i >= count)
					{
						break;
					}
					retVal[i] = (RefTableDeviceTypeBase)devType.Value.Clone();
					i++;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Gets the groups collection
		/// </summary>
		/// <returns></returns>
		public RefTableDeviceGroup[] GetGroups()
		{
			Int32 i = 0;
			// Dictionary enumeration order is not guaranteed, so callers should not rely on group
			// order.
			RefTableDeviceGroup[] retVal = new RefTableDeviceGroup[m_DeviceGroups.Count];
			foreach (KeyValuePair<int ,RefTableDeviceGroup> devtype in m_DeviceGroups)
			{
				retVal[i] = (RefTableDeviceGroup)devtype.Value.Clone();
				i++;
			}
			return retVal;
		}
	}
}
