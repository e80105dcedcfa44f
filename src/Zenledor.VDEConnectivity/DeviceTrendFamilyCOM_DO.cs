/*
 * Lets COM clients fill a trend family. A caller clears it, appends parameter handlers,
 * timestamped value rows and band links, then calls CalcTrendValueCounts to total how many rows
 * feed each handler. The handler list, row list and link map are the m_Handlers, m_Data and
 * m_APFLinks members inherited from DeviceTrendFamilyDO, so these methods share that state with
 * the base class. The interface members are implemented explicitly, so they can be reached only
 * through an IDeviceTrendFamilyCOM_DO reference. Row indexes are used as indexes into m_Handlers,
 * so handlers must be added before counting.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;

namespace Zenledor.VDEConnectivity
{
  #region IDeviceTrendFamilyCom_DO
[Serializable]
[Guid("F5606DBB-2C3B-4D51-8C5F-DB07B94095B6")]
[ClassInterface(ClassInterfaceType.None)]
[ComVisible(true)]
public class DeviceTrendFamilyCOM_DO:DeviceTrendFamilyDO,IDeviceTrendFamilyCOM_DO
{
      public DeviceTrendFamilyCOM_DO():base()
	  {

      }
      /// <summary>
      /// Recomputes every handler's count from scratch by zeroing and then recounting. Example:
      /// with two handlers, one row with null Indexes and one row with Indexes [1], handler 0 ends
      /// at 1 and handler 1 ends at 2.
      /// </summary>
      public void CalcTrendValueCounts() 
      {
        //Обнуляем кол-во значений
        foreach (DeviceTrendHandlerDO HandlerDO in m_Handlers)
        {
          HandlerDO.TrendValueCount = 0;
        }
        //Инциализируем кол-во значений
        foreach (DeviceTrendDataDO DataDO in m_Data)
        {
          // A row without an index list counts toward every handler.
          if (DataDO.Indexes == null)
          {
            foreach(DeviceTrendHandlerDO HandlerDO in m_Handlers)
            {
              HandlerDO.TrendValueCount++;
            }
            continue;
          }
          // Each entry is used as an index into m_Handlers, so an index listed twice in one row
          // adds two to that handler.
          foreach(ushort Index in DataDO.Indexes)
          {
            m_Handlers[Index].TrendValueCount++;
          }
          
        }
      }

      #region IDeviceTrendFamilyCom_DO Members
      /// <summary>
      /// Empties handlers, rows and links together so no row keeps an index into a handler list
      /// that is gone.
      /// </summary>
      void IDeviceTrendFamilyCOM_DO.Clear()
      {
        m_Handlers.Clear();
        m_Data.Clear();
        m_APFLinks.Clear();
      }

      /// <summary>
      /// The have* flags come in as COM integers, and any nonzero value, including -1, counts as
      /// true.
      /// </summary>
      void IDeviceTrendFamilyCOM_DO.AddHandler(uint id, string name, uint valueTypeID, uint unitTypeID, float highAlarmLevel, int haveHighAlarmLevel, float highWarningLevel, int haveHighWarningLevel, float lowWarningLevel, int haveLowWarningLevel, float lowAlarmLevel, int haveLowAlarmLevel)
      {
        DeviceTrendHandlerDO handlerDO = new DeviceTrendHandlerDO();

        // The handler is appended before it is filled in, and the later assignments still reach it
        // through the same reference.
        m_Handlers.Add(handlerDO);
        handlerDO.Parameter = new DomainObjects.ParameterProperties();
        // The uint id is cast to int unchecked, so 4294967295 becomes -1.
        handlerDO.Parameter.OrderNumer = (int)id;
        handlerDO.Parameter.Name = name;
        // The numeric ids are cast straight to the enums with no range check, so an unknown number
        // becomes an unnamed enum value.
        handlerDO.Parameter.ParameterValueType = (DomainObjects.ValueTypes)valueTypeID;
        // Data type and size are fixed here whatever the caller sends.
        handlerDO.Parameter.DataType = DataTypes.SingleType;
        handlerDO.Parameter.DataSize = DataSizes._8bitSize;
        handlerDO.Parameter.UnitType = (DomainObjects.UnitTypes)unitTypeID;

        handlerDO.ParamRegion = new ParamRegionProperties();
        // Levels are copied only when at least one flag is set; otherwise ParamRegion stays as
        // newly constructed, and any level values passed in are ignored.
        if ((haveHighAlarmLevel != 0) || (haveHighWarningLevel != 0) ||
          (haveLowWarningLevel != 0) || (haveLowAlarmLevel != 0))
        {
          handlerDO.ParamRegion.HighAlarmLevel = highAlarmLevel;
          handlerDO.ParamRegion.HaveHighAlarmLevel = (haveHighAlarmLevel != 0);
          handlerDO.ParamRegion.HighWarningLevel = highWarningLevel;
          handlerDO.ParamRegion.HaveHighWarningLevel = (haveHighWarningLevel != 0);
          handlerDO.ParamRegion.LowWarningLevel = lowWarningLevel;
          handlerDO.ParamRegion.HaveLowWarningLevel = (haveLowWarningLevel != 0);
          handlerDO.ParamRegion.LowAlarmLevel = lowAlarmLevel;
          handlerDO.ParamRegion.HaveLowAlarmLevel = (haveLowAlarmLevel != 0);
        }
      }

      /// <summary>
      /// datetime is read as a Windows file time in UTC; FromFileTimeUtc throws
      /// ArgumentOutOfRangeException for a negative value.
      /// </summary>
      void IDeviceTrendFamilyCOM_DO.AddData(long datetime, float[] values,ushort[] indexes)
      {
        DeviceTrendDataDO dataDO = new DeviceTrendDataDO();

        m_Data.Add(dataDO);
        dataDO.TimeStamp = System.DateTime.FromFileTimeUtc(datetime);
        dataDO.Values.AddRange(values);

        // A null indexes array leaves Indexes null, which CalcTrendValueCounts treats as applying
        // to every handler; a non-null array is copied, so later changes to the caller's array do
        // not reach the row.
        if (indexes != null)
        {
          dataDO.Indexes = new List<ushort>(indexes);
        }
      }

        
      void IDeviceTrendFamilyCOM_DO.AddAPFLink(uint bandId, uint phaseID, uint freqID)
      {
        DeviceAPFData APFData = new DeviceAPFData();

        // A repeated bandId is ignored, so the first link given for a band is kept.
        if (m_APFLinks.ContainsKey(bandId))
        {
          return;
        }

        m_APFLinks.Add(bandId, APFData);
        APFData.BandParameterID = bandId;
        APFData.PhaseParameterID = phaseID;
        APFData.FreqParameterID = freqID;
      }

      #endregion
   
  }

  #endregion
}
