/*
 * Turns the trend and track data held in the data model into the COM-style family and track
 * objects that the trend, dependence and track views display, and hands every result back to the
 * model through its converted-data setters. DataController wires itself to the forms, their child
 * views and the model. A model update rebuilds both loaders and republishes the time dependence
 * and the selectable parameter lists, while a parameter or time-range change in a view triggers a
 * fresh conversion. TrendDataLoader builds families with time or another parameter as the
 * argument, and for the latter it asks TrackDataLoader for time-aligned, frequency-binned arrays.
 * TrackDataLoader cuts amplitude, frequency and phase trends to a time range, converts non-Hz
 * frequencies, and either bins samples by frequency or, with stopway search on, keeps the falling
 * tail after the frequency peak. The static FrequencyUnitID is the one mutable value shared by
 * every TrackDataLoader instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using ASTD_TrendsView;
using SysaBex;
using Zenledor.Astd_TndDO;
using Zenledor.ApfTrendView.Model;
using Zenledor.ApfTrendView.Model.TrendView;
using Zenledor.ApfTrendView.Tools;
using System.Runtime.InteropServices;
using Zenledor.ApfTrendView.View;
using System.IO;
using VO_DomainObjects;

namespace Zenledor.ApfTrendView.Controller
{
    /// <summary>
    /// Owns the two loaders and the event wiring but keeps no converted data of its own; each
    /// result goes straight into the model through IApftvo_ConvertedData.
    /// </summary>
    internal class DataController
    {
        #region Data Loaders

        /// <summary>
        /// Builds IOLEFamilyData objects from the IApftvFamilyData reference fixed at construction.
        /// Because that reference never changes, a new instance is needed whenever the model's
        /// family data is replaced, which DataModel_AfterUpdate does by rebuilding both loaders.
        /// </summary>
        private class TrendDataLoader
        {
            #region Constants

            /// <summary>
            /// Length argument given to ValueConverter.StringToUShortArray for names in the family,
            /// unit and tag headers.
            /// </summary>
            private const byte m_MaxDescLen = 255;
            /// <summary>
            /// Smaller length argument, used only for the unit name inside a tag header.
            /// </summary>
            private const byte m_MaxDescUnitLen = 32;

            #endregion

            #region Fields

            private readonly TrackDataLoader m_TrackDataLoader;
            private readonly IApftvFamilyData m_apftvFamilyData;
            /// <summary>
            /// Filled by the first GetUnitHeaderArray call and reused after that, so it reflects
            /// the unit descriptors present at that first call for the lifetime of this loader.
            /// </summary>
            private UnitHeaderArrayClass m_UnitHeaderArray;

            #endregion

            #region Life cycle

            /// <summary>
            /// Stores both references as given. A null family data makes each public method return
            /// null; trackDataLoader is dereferenced only when a parameter-versus-parameter trend
            /// is built.
            /// </summary>
            public TrendDataLoader(IApftvFamilyData apftvFamilyData, TrackDataLoader trackDataLoader)
            {
                m_apftvFamilyData = apftvFamilyData;
                m_TrackDataLoader = trackDataLoader;
            }

            #endregion

            #region Public methods

            /// <summary>
            /// Sorts usable trends into two groups by unit and returns the first group only when
            /// both are non-empty, so a family with trends of only one kind yields null rather than
            /// an empty list. A trend is usable when its id is nonzero and present, its data and
            /// time arrays have equal length, and the range searches find at least one sample for
            /// timeRange.
            /// </summary>
            public ICollection<uint> GetFreqParametersList(KeyValuePair<DateTime, DateTime> timeRange)
            {
                if (m_apftvFamilyData == null)
                    return null;
                
                // The loop walks TrendsIds by position, taking TrendsCount as the number of
                // entries to read.
                int trendsCount = m_apftvFamilyData.TrendsCount;

                List<uint> freqParameterList = new List<uint>();
                List<uint> rpmParameterList = new List<uint>();

                for (int i = 0; i < trendsCount; i++)
                {
                    bool isFreqTrend = false;
                    uint id = m_apftvFamilyData.TrendsIds[i];
                    
                    // Id 0 marks an empty slot and is passed over, as is an id the family does not
                    // contain.
                    if (id == 0 || !m_apftvFamilyData.ContainsTrend(id))
                        continue;

                    IApftvTrend trend = m_apftvFamilyData.GetTrend(id);

                    // Values and timestamps that disagree in length could not be indexed together,
                    // so such a trend is left out.
                    if (trend.DataArray == null || trend.DataArray.Length != trend.TimeArray.Length)
                        continue;

                    uint unitId = trend.ParameterDescriptor.UnitId;
                    // isFreqTrend becomes true for every unit other than Hz and rpm; the branch at
                    // the end of the loop files those ids in rpmParameterList and the Hz and rpm
                    // ids in freqParameterList.
                    if (unitId != (uint)EN_UNIT_TYPES_tag.EN_UNIT_TYPE_Hz && unitId != (uint)EN_UNIT_TYPES_tag.EN_UNIT_TYPE_rpm)
                        isFreqTrend = true;

                    DateTime[] time = trend.TimeArray;
                    // A negative start index is taken as no sample to start from, and the trend is
                    // skipped.
                    int startIndex = SearchUtils<DateTime>.BinaryApproxSearch(time, 0, time.Length, timeRange.Key, new ApproxDateTimeComparer(1));
                    if (startIndex < 0)
                        continue;

                    // The end search only covers indexes from startIndex on; a result below
                    // startIndex means the range holds nothing after the start, so the trend is
                    // skipped.
                    int endIndex = SearchUtils<DateTime>.BinaryApproxSearch(time, startIndex, time.Length - startIndex, timeRange.Value, new ApproxDateTimeComparer(-1));
                    if (endIndex < startIndex)
                        continue;

                    if (isFreqTrend)
                        rpmParameterList.Add(id);
                    else
                        freqParameterList.Add(id);
                }

                // Both groups must hold at least one id, otherwise there is nothing to plot one
                // group against.
                if (freqParameterList.Count <= 0 || rpmParameterList.Count <= 0)
                    return null;

                return freqParameterList;
            }

            /// <summary>
            /// Builds a family with time as the argument: a header tagged ArgumentType.Time, the
            /// cached unit table and one trend per loadable family trend. It returns null when
            /// there is no family data; otherwise a family comes back even if none of its trends
            /// loads.
            /// </summary>
            public IOLEFamilyData GetParameterDependenceFromTime()
            {
                if (m_apftvFamilyData == null)
                    return null;

                FamilyHeaderClass familyHeader = GetFamilyHeader(ArgumentType.Time);
                if (familyHeader == null)
                    return null;

                UnitHeaderArrayClass unitHeaderArray = GetUnitHeaderArray();
                if (unitHeaderArray == null)
                    return null;

                // Header and unit table are attached before the trends are loaded into the new
                // family.
                IOLEFamilyData familyData = new FamilyDataClass();
                familyData.Header = familyHeader;
                familyData.UnitArray = unitHeaderArray;
                
                LoadTimeTrends(familyData);

                return familyData;
            }

            /// <summary>
            /// Builds a family in which idParameter is plotted against idArgument instead of time.
            /// The argument tag of the header is rewritten to the argument trend's unit, and the
            /// family name comes from a resource format string. timeRange goes by ref down to
            /// TrackDataLoader, and the caller reads it back afterwards.
            /// </summary>
            public IOLEFamilyData GetParameterDependenceFromParameter(uint idParameter, uint idArgument, ref KeyValuePair<DateTime, DateTime> timeRange)
            {
                if (m_apftvFamilyData == null)
                    return null;

                // Without the argument trend there is nothing to plot against, so the method stops
                // before building any objects.
                if (!m_apftvFamilyData.ContainsTrend(idArgument))
                    return null;

                FamilyHeaderClass familyHeader = GetFamilyHeader(ArgumentType.Parameter);

                string sParameterName = m_apftvFamilyData.GetTrend(idParameter).ParameterDescriptor.Name;
                string sFreqName = m_apftvFamilyData.GetTrend(idArgument).ParameterDescriptor.Name;

                if (familyHeader == null)
                    return null;

                IApftvTrend trend = m_apftvFamilyData.GetTrend(idArgument);
                uint unitId = trend.ParameterDescriptor.UnitId;
                string unitName = m_apftvFamilyData.GetUnitDescriptor(unitId).Name;
                // The header data is read out, edited in this local and assigned back through
                // familyHeader.Data after the edits. GetFamilyHeader sets no argument tag values,
                // so the unit id and name written here are the only ones it carries.
                tFamilyHeader familyHeaderData = familyHeader.Data;
                familyHeaderData.fDataHeader.fArgTag.fUnitName = ValueConverter.StringToUShortArray(unitName, m_MaxDescLen);
                familyHeaderData.fDataHeader.fArgTag.fUnitID = unitId;
                // The family name is the ReportString_ParameterDependenceFromFreq resource filled
                // with the parameter name as its first argument and the argument name as its
                // second, then converted with the 255 length argument.
                familyHeaderData.fFamilyName = ValueConverter.StringToUShortArray(string.Format(ResourceLoaderStr.GetString("ReportString_ParameterDependenceFromFreq"), sParameterName, sFreqName), m_MaxDescLen);
                familyHeader.Data = familyHeaderData;

                UnitHeaderArrayClass unitHeaderArray = GetUnitHeaderArray();
                if (unitHeaderArray == null)
                    return null;

                IOLEFamilyData familyData = new FamilyDataClass();

                familyData.Header = familyHeader;
                familyData.UnitArray = unitHeaderArray;

                // The ref range passes through to the track loader, so any range it settles on
                // reaches this method's caller.
                LoadParameterTrend(idParameter, idArgument, ref timeRange, familyData);

                return familyData;
            }

            #endregion

            #region Private methods

            /// <summary>
            /// Turns each unit descriptor into a tUnitHeader once and caches the array. Bit 1 of
            /// fields marks a fixed minimum and bit 2 a fixed maximum; a limit whose flag is off
            /// stays 0. Example: a descriptor with only FixedMax active and DataRangeMax 100 gives
            /// fields = 2, fUnitMin = 0 and fUnitMax = 100. Ids whose descriptor lookup returns
            /// null are left out, so the array can end up with fewer entries than the count passed
            /// to OLE_Alloc.
            /// </summary>
            private UnitHeaderArrayClass GetUnitHeaderArray()
            {
                if (m_UnitHeaderArray != null)
                    return m_UnitHeaderArray;

                m_UnitHeaderArray = new UnitHeaderArrayClass();
                m_UnitHeaderArray.OLE_Alloc(m_apftvFamilyData.UnitDescriptorsCount);

                uint[] unitDescriptorIds = m_apftvFamilyData.UnitDescriptorIds;
                foreach (uint idUnit in unitDescriptorIds)
                {
                    IApftvUnitDescriptor unitDescriptor = m_apftvFamilyData.GetUnitDescriptor(idUnit);
                    if (unitDescriptor != null)
                    {
                        // tUnitHeader is a struct declared without new, so every field must be
                        // assigned before it is passed on; the zeros below give fUnitMin and
                        // fUnitMax defined values when their limit is inactive.
                        tUnitHeader unitHeader;
                        unitHeader.fUnitID = unitDescriptor.Id;
                        unitHeader.fUnitName = ValueConverter.StringToUShortArray(unitDescriptor.Name, m_MaxDescLen);
                        unitHeader.fields = 0;
                        unitHeader.fUnitMin = 0;
                        unitHeader.fUnitMax = 0;
                        if ((unitDescriptor.DataRangeLimits.ActiveDataRangeLimits & ApftvUnitDataRangeLimits.FixedMin) == ApftvUnitDataRangeLimits.FixedMin)
                        {
                            unitHeader.fields  |= 1;
                            unitHeader.fUnitMin = unitDescriptor.DataRangeLimits.DataRangeMin;
                        }
                        if ((unitDescriptor.DataRangeLimits.ActiveDataRangeLimits & ApftvUnitDataRangeLimits.FixedMax) == ApftvUnitDataRangeLimits.FixedMax)
                        {
                            unitHeader.fields |= 2;
                            unitHeader.fUnitMax = unitDescriptor.DataRangeLimits.DataRangeMax;
                        }
                        // Entries are appended in UnitDescriptorIds order.
                        m_UnitHeaderArray.OLE_Add(unitHeader);
                    }
                }

                return m_UnitHeaderArray;
            }

            /// <summary>
            /// Always returns a new header. The location and family identity fields are copied from
            /// the family descriptor when there is one and keep their default values otherwise.
            /// fDataFormatID is fixed at 1 and fArgTypeID records whether time (1) or another
            /// parameter (2) is the argument.
            /// </summary>
            private FamilyHeaderClass GetFamilyHeader(ArgumentType argumentType)
            {
                FamilyHeaderClass familyHeader = new FamilyHeaderClass();
                tFamilyHeader tHeader = new tFamilyHeader();

                IApftvFamilyDescriptor familyDescriptor = m_apftvFamilyData.FamilyDescriptor;
                if (familyDescriptor != null)
                {
                    tHeader.fCompanyID = familyDescriptor.OrganizationId;
                    tHeader.fCompanyName = ValueConverter.StringToUShortArray(familyDescriptor.OrganizationName, m_MaxDescLen);
                    tHeader.fPLantID = familyDescriptor.PlantId;
                    tHeader.fPlantName = ValueConverter.StringToUShortArray(familyDescriptor.PlantName, m_MaxDescLen);
                    tHeader.fShopID = familyDescriptor.ShopId;
                    tHeader.fShopName = ValueConverter.StringToUShortArray(familyDescriptor.ShopName, m_MaxDescLen);
                    tHeader.fMachineID = familyDescriptor.MachineId;
                    tHeader.fMachineName = ValueConverter.StringToUShortArray(familyDescriptor.MachineName, m_MaxDescLen);
                    tHeader.fModelID = familyDescriptor.ModelId;
                    tHeader.fModelName = ValueConverter.StringToUShortArray(familyDescriptor.ModelName, m_MaxDescLen);
                    tHeader.fFamilyID = familyDescriptor.FamilyId;
                    tHeader.fFamilyName = ValueConverter.StringToUShortArray(familyDescriptor.FamilyName, m_MaxDescLen);
                }

                tHeader.fDataHeader.fDataFormatID = 1;
                // The enum value is stored as its underlying number, so the header carries 1 or 2.
                tHeader.fDataHeader.fArgTypeID = (uint)argumentType;
                familyHeader.Data = tHeader;

                return familyHeader;
            }

            /// <summary>
            /// Empties familyData by removing, one at a time, whichever trend sits at index 0,
            /// looked up by its tag id. The loop stops only when TagCount reaches zero, so it
            /// relies on RemoveTrend removing the trend with that id. A null argument is ignored.
            /// </summary>
            private static void ClearData(IOLEFamilyData familyData)
            {
                if (familyData == null)
                    return;

                while (familyData.TagCount != 0)
                {
                    IOLETrend oleTrend = familyData.get_TrendByIndex(0);
                    familyData.RemoveTrend(oleTrend.Header.Data.fTagID);
                }
            }

            /// <summary>
            /// Replaces the family's trends with one time-based trend per family trend id, added in
            /// TrendsIds order. A trend is left out when the trend, its parameter descriptor, its
            /// unit descriptor, its regions or its data array are missing, or its time array is
            /// empty.
            /// </summary>
            private void LoadTimeTrends(IOLEFamilyData familyData)
            {
                if (m_apftvFamilyData == null || familyData == null)
                    return;

                // Clearing comes before the id check, so a family without trend ids still leaves
                // familyData with no trends rather than earlier ones.
                ClearData(familyData);

                uint[] trendsIds = m_apftvFamilyData.TrendsIds;
                if (trendsIds == null || trendsIds.Length == 0)
                    return;

                foreach (uint id in trendsIds)
                {
                    IApftvTrend apftvTrend = m_apftvFamilyData.GetTrend(id);
                    if (apftvTrend != null)
                    {
                        IApftvParameterDescriptor descriptor = apftvTrend.ParameterDescriptor;
                        if (descriptor != null)
                        {
                            IApftvUnitDescriptor unitDescriptor = m_apftvFamilyData.GetUnitDescriptor(descriptor.UnitId);
                            if (unitDescriptor != null)
                            {
                                // The trend's own time array supplies the argument values and sets
                                // the number of points.
                                TrendClass trendClass = GetTimeTrend(apftvTrend, unitDescriptor, apftvTrend.TimeArray);
                                if (trendClass != null)
                                    familyData.AddTrend(trendClass);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Pairs a tag header built from the parameter and its unit with a Data1_1 array of
            /// value/time points. The time array is passed in separately and is the one that sizes
            /// the result.
            /// </summary>
            private static TrendClass GetTimeTrend(IApftvTrend apftvTrend, IApftvUnitDescriptor apftvUnitDescriptor, DateTime[] timeArray)
            {
                if (apftvTrend == null || apftvUnitDescriptor == null || timeArray == null)
                    return null;

                IApftvParameterDescriptor descriptor = apftvTrend.ParameterDescriptor;
                if (descriptor == null)
                    return null;

                // A null header, which GetTrendHeader returns when the regions are missing, drops
                // the whole trend.
                TagHeaderClass trendHeader = GetTrendHeader(descriptor.ParameterId, descriptor.Name, apftvUnitDescriptor.Id, apftvUnitDescriptor.Name, descriptor.Regions);
                if (trendHeader == null)
                    return null;

                Data1_1_ArrayClass data = GetData1_1_Array(apftvTrend.DataArray, timeArray);
                if (data == null)
                    return null;

                TrendClass trendClass = new TrendClass();
                trendClass.Header = trendHeader;
                trendClass.Data = data;

                return trendClass;
            }

            /// <summary>
            /// Replaces the family's trends with at most one trend, idParameter against idArgument.
            /// Both ids must be present and resolve to trends; because the family is cleared first,
            /// any failure leaves it empty.
            /// </summary>
            private void LoadParameterTrend(uint idParameter, uint idArgument, ref KeyValuePair<DateTime,DateTime> timeRange, IOLEFamilyData familyData)
            {
                if (m_apftvFamilyData == null || familyData == null)
                    return;

                ClearData(familyData);

                if(!m_apftvFamilyData.ContainsTrend(idParameter))
                    return;

                IApftvTrend apftvParameterTrend = m_apftvFamilyData.GetTrend(idParameter);
                if (apftvParameterTrend == null)
                    return;

                if (!m_apftvFamilyData.ContainsTrend(idArgument))
                    return;

                IApftvTrend apftvArgumentTrend = m_apftvFamilyData.GetTrend(idArgument);
                if (apftvArgumentTrend == null)
                    return;

                // Any failure in building the trend leaves the family with no trends.
                TrendClass parameterTrend = GetParameterTrend(apftvParameterTrend, apftvArgumentTrend, ref timeRange);
                if (parameterTrend == null)
                    return;

                familyData.AddTrend(parameterTrend);
            }

            /// <summary>
            /// Builds the single parameter-versus-argument trend. The header takes the parameter's
            /// id and name, puts the argument's parameter id in the unit id slot and the
            /// parameter's own unit name in the unit name slot, and copies the parameter's alarm
            /// regions. The points come from the track loader's aligned, frequency-binned arrays
            /// and cover their whole length.
            /// </summary>
            private TrendClass GetParameterTrend(IApftvTrend apftvParameterTrend, IApftvTrend apftvArgumentTrend, ref KeyValuePair<DateTime, DateTime> range)
            {
                if (apftvParameterTrend == null || apftvArgumentTrend == null)
                    return null;

                IApftvParameterDescriptor parameterDescriptor = apftvParameterTrend.ParameterDescriptor;
                if (parameterDescriptor == null)
                    return null;

                IApftvParameterDescriptor argumentDescriptor = apftvArgumentTrend.ParameterDescriptor;
                if (argumentDescriptor == null)
                    return null;

                TagHeaderClass trendHeader = GetTrendHeader(parameterDescriptor.ParameterId, parameterDescriptor.Name, argumentDescriptor.ParameterId, m_apftvFamilyData.GetUnitDescriptor(parameterDescriptor.UnitId).Name, parameterDescriptor.Regions);
                if (trendHeader == null)
                    return null;

                DateTime[] timeArray;
                ApftvTrendData[] paramArray;
                ApftvTrendData[] argArray;

                // Argument order matters: the argument trend goes in as the frequency input, the
                // binning key, and the parameter trend supplies the averaged values; argArray
                // receives the binned argument values and paramArray the matching averages.
                if (!m_TrackDataLoader.GetDynamicTrackDataArrays(argumentDescriptor.ParameterId, parameterDescriptor.ParameterId, ref range, out timeArray, out argArray, out paramArray))
                    return null;

                // Covers every returned point. An empty result gives (0, -1), which
                // GetData1_2_Array rejects as zero length, so no trend is added.
                KeyValuePair<int, int> argRange = new KeyValuePair<int, int>(0, argArray.Length - 1);

                Data1_2_ArrayClass data = GetData1_2_Array(paramArray, argArray, argRange);
                if (data == null)
                    return null;

                TrendClass trendClass = new TrendClass();
                trendClass.Header = trendHeader;
                trendClass.Data = data;

                return trendClass;
            }

            /// <summary>
            /// Returns null when regions is null, which drops the trend at each caller. Each active
            /// region sets its level and one bit in fields: high warning 1, high alarm 2, low
            /// warning 4, low alarm 8. Example: HighAlarmLevel and LowWarningLevel active give
            /// fields = 2 | 4 = 6, with the other two levels left 0. The integer and float minimum
            /// and maximum are always 0.
            /// </summary>
            private static TagHeaderClass GetTrendHeader(uint parameterId, string parameterName, uint argumentId, string argumentName, IApftvParameterRegions regions)
            {
                if (regions == null)
                    return null;

                TagHeaderClass trendHeader = new TagHeaderClass();
                // The data is set through the IOLETagHeader view of the same object that is
                // returned.
                IOLETagHeader oleTrendHeader = trendHeader;
                
                tTagHeader data = new tTagHeader();
                data.fTagID = parameterId;
                data.fTagName = ValueConverter.StringToUShortArray(parameterName, m_MaxDescLen);
                data.fUnitID = argumentId;
                // The unit name uses the 32 length argument, while the tag name uses 255.
                data.fUnitName = ValueConverter.StringToUShortArray(argumentName, m_MaxDescUnitLen);
                data.fields = 0;
                data.fAlarmLevelHigh = 0;
                data.fWarningLevelHigh = 0;
                data.fWarningLevelLow = 0;
                data.fAlarmLevelLow = 0;
                if ((regions.ActiveRegions & ApftvParameterRegions.HighAlarmLevel) == ApftvParameterRegions.HighAlarmLevel)
                {
                    data.fAlarmLevelHigh = regions.AlarmLevelHigh;
                    data.fields |= 2;
                }
                if ((regions.ActiveRegions & ApftvParameterRegions.HighWarningLevel) == ApftvParameterRegions.HighWarningLevel)
                {
                    data.fWarningLevelHigh = regions.WarningLevelHigh;
                    data.fields |= 1;
                }
                if ((regions.ActiveRegions & ApftvParameterRegions.LowWarningLevel) == ApftvParameterRegions.LowWarningLevel)
                {
                    data.fWarningLevelLow = regions.WarningLevelLow;
                    data.fields |= 4;
                }
                if ((regions.ActiveRegions & ApftvParameterRegions.LowAlarmLevel) == ApftvParameterRegions.LowAlarmLevel)
                {
                    data.fAlarmLevelLow = regions.AlarmLevelLow;
                    data.fields |= 8;
                }
                data.fIntMin = 0;
                data.fIntMax = 0;
                data.fFloatMin = 0;
                data.fFloatMax = 0;

                oleTrendHeader.Data = data;

                return trendHeader;
            }

            /// <summary>
            /// Builds value/time points sized by timeArray: point i takes dataArray[i] and
            /// timeArray[i] converted with ValueConverter.DateTimeToFileTime. It returns null for
            /// either array null or an empty time array. dataArray is read at the same indexes, so
            /// it must hold at least timeArray.Length entries.
            /// </summary>
            private static Data1_1_ArrayClass GetData1_1_Array(ApftvTrendData[] dataArray, DateTime[] timeArray)
            {
                if (dataArray == null || timeArray == null)
                    return null;

                if (timeArray.Length == 0)
                    return null;

                Data1_1_ArrayClass data = new Data1_1_ArrayClass();
                IOLEData1_1_Array oleData = data;

                // Allocation and the loop both use the time array length, giving one point per
                // timestamp.
                oleData.OLE_Alloc(timeArray.Length);
                for( int i = 0; i < timeArray.Length; i++ )
                {
                    tData1_1 dataElem;

                    dataElem.fData = dataArray[i].m_Data;
                    dataElem.fArg = ValueConverter.DateTimeToFileTime(timeArray[i]);

                    oleData.OLE_Add(dataElem);
                }

                return data;
            }

            /// <summary>
            /// Builds value/argument pairs over the inclusive index range. Only the first two
            /// argument values decide the output order: when the first is lower than the second the
            /// pairs go out forward, otherwise backward. Example: arguments 5, 3, 1 give 5 &gt; 3,
            /// so the pairs come out with arguments 1, 3, 5. A one-point range has no pair to
            /// compare and takes the backward loop, which emits that single point.
            /// </summary>
            private static Data1_2_ArrayClass GetData1_2_Array(ApftvTrendData[] dataArray, ApftvTrendData[] argumentArray, KeyValuePair<int, int> range)
            {
                if (dataArray == null || argumentArray == null)
                    return null;

                // The range is inclusive: (0, 4) gives 5 points and (0, -1) gives 0, which returns
                // null.
                int arraysLength = range.Value - range.Key + 1;

                if (arraysLength <= 0)
                    return null;

                // arraysLength > 1 is tested first so range.Key + 1 is read only when a second
                // point exists.
                bool bIncreasing = arraysLength > 1 && argumentArray[range.Key].m_Data < argumentArray[range.Key + 1].m_Data;

                Data1_2_ArrayClass data = new Data1_2_ArrayClass();
                IOLEData1_2_Array oleData = data;

                oleData.OLE_Alloc(arraysLength); 
                if (bIncreasing)
                {
                    for (int k = range.Key; k <= range.Value; k++)
                    {
                        tData1_2 dataElem;

                        dataElem.fData = dataArray[k].m_Data;
                        dataElem.fArg = argumentArray[k].m_Data;

                        oleData.OLE_Add(dataElem);
                    }
                }
                else
                {
                    for (int k = range.Value; k >= range.Key; k--)
                    {
                        tData1_2 dataElem;

                        dataElem.fData = dataArray[k].m_Data;
                        dataElem.fArg = argumentArray[k].m_Data;

                        oleData.OLE_Add(dataElem);
                    }
                }

                return data;
            }

            #endregion

            #region Support Types

            /// <summary>
            /// Tells whether data inside the inclusive range moves in one direction only. It
            /// returns false for null data, a range of fewer than two points, an end past the
            /// array, or any reversal between steps. direction ends as 1 for rising, -1 for falling
            /// and stays 0 when every step is flat; strictly turns false on any flat step. Example:
            /// 1, 2, 2, 3 returns true with direction 1 and strictly false, while 1, 3, 2 returns
            /// false.
            /// </summary>
            private static bool IsDataChangeMonotonous(ApftvTrendData[] data, KeyValuePair<int,int> range, out int direction, out bool strictly)
            {
                direction = 0;
                strictly = true;

                if (data == null)
                    return false;

                if (range.Key >= range.Value)
                    return false;

                if (range.Value >= data.Length)
                    return false;

                for (int i = range.Key + 1; i <= range.Value; i++)
                {
                    // Math.Sign of the float difference gives -1, 0 or 1 for each step between
                    // neighbours.
                    int sgn = System.Math.Sign(data[i].m_Data - data[i - 1].m_Data);

                    if (sgn == 0)
                    {
                        strictly = false;
                    }
                    else
                    {
                        if (sgn > 0)
                        {
                            // A rise after a recorded fall is a reversal and ends the check at
                            // once; the branch below does the same for a fall after a rise.
                            if (direction < 0)
                                return false;
                            direction = 1;
                        }
                        else
                        {
                            if (direction > 0)
                                return false;
                            direction = -1;
                        }
                    }
                }
                return true;
            }

            /// <summary>
            /// Stored in fArgTypeID of the family header's data header.
            /// </summary>
            private enum ArgumentType : uint
            {
                Time = 1,
                Parameter = 2,
            }

            #endregion
        }

        /// <summary>
        /// Extracts amplitude, frequency and phase data for stationary and dynamic tracks and the
        /// aligned arrays used by parameter-versus-frequency families. It reads
        /// m_DataModel.FamilyData on every call, so it always sees the model's current family data.
        /// </summary>
        private class TrackDataLoader
        {
            #region Constants

            /// <summary>
            /// Number of frequency bins SliceArrays divides the frequency span into.
            /// </summary>
            private const int m_Resolution = 10000;

            /// <summary>
            /// Lower limit on the bin width, so a zero span with all frequencies equal still gives
            /// a positive step and the boundary loops can advance.
            /// </summary>
            private const float m_MinStep = 1e-6f;

            /// <summary>
            /// Unit of the frequency trend last read by GetStationaryTrackDataArrays, kept static
            /// so DataController.FrequencyUnitID can expose it. It holds the trend's own unit,
            /// assigned before the non-Hz frequencies are passed through
            /// ValueConverter.ConvertRpmFreqToHzFreq.
            /// </summary>
            public static EN_UNIT_TYPES_tag FrequencyUnitID = EN_UNIT_TYPES_tag.EN_UNIT_TYPE_Hz;
            
            #endregion

            #region Fields

            private readonly DataModel m_DataModel;

            #endregion

            #region Life cycle

            public TrackDataLoader(DataModel dataModel)
            {
                m_DataModel = dataModel;
            }

            #endregion

            #region CUSTOM_DATA_StationaryRegime_Wrapper class

            /// <summary>
            /// Holds optional warning, alarm and dispersion-radius levels and serialises them into
            /// the stream used as the stationary-regime custom property. Levels never set are
            /// written with a zero flag and a zero value.
            /// </summary>
            private class CUSTOM_DATA_StationaryRegime_Wrapper
            {
                private enum CustomDataTypes
                {
                    CustomData_StationaryRegime = 1,
                }

                /// <summary>
                /// Written as the flag integer followed by the float; bIsActual is 1 only when the
                /// level was set.
                /// </summary>
                private struct FVALUE
                {
                    public int bIsActual;
                    public float fValue;
                }

                public void SetWarningLevel(float value)
                {
                    m_WarningLevel = value;
                }

                public void SetAlarmLevel(float value)
                {
                    m_AlarmLevel = value;
                }

                public void SetDispersionRadius(float value)
                {
                    m_DispersionRadius = value;
                }

                /// <summary>
                /// Each read builds a new MemoryStream. The layout is fixed: data id, version 1,
                /// warning level, alarm level, dispersion radius, then one zero byte, each turned
                /// into bytes by ValueConverter.ValueToMarshaledArray. Changing the order of the
                /// writes changes the layout the reader receives.
                /// </summary>
                public Stream AsStream
                {
                    get
                    {
                        ushort wDataId = 23130;
                        byte[] wDataIdBytes = ValueConverter.ValueToMarshaledArray(wDataId);

                        int version = 1;

                        byte[] versionBytes = ValueConverter.ValueToMarshaledArray(version);

                        FVALUE warningLevel;
                        // The nullable field decides both the flag and the value, so an unset
                        // level goes out as flag 0 and value 0.
                        warningLevel.bIsActual = m_WarningLevel != null ? 1 : 0;
                        warningLevel.fValue = m_WarningLevel  != null ? (float)m_WarningLevel : 0;
                        byte[] warningLevelBytes = ValueConverter.ValueToMarshaledArray(warningLevel);

                        FVALUE alarmLevel;
                        alarmLevel.bIsActual = m_AlarmLevel != null ? 1 : 0;
                        alarmLevel.fValue = m_AlarmLevel != null ? (float)m_AlarmLevel : 0;
                        byte[] alarmLevelBytes = ValueConverter.ValueToMarshaledArray(alarmLevel);

                        FVALUE dispersionRadius;
                        dispersionRadius.bIsActual = m_DispersionRadius != null ? 1 : 0;
                        dispersionRadius.fValue = m_DispersionRadius != null ? (float)m_DispersionRadius : 0;
                        byte[] dispersionRadiusBytes = ValueConverter.ValueToMarshaledArray(dispersionRadius);

                        byte[] showActualValuesBytes = ValueConverter.ValueToMarshaledArray((byte)0);

                        // fullSize only sets the initial capacity; a MemoryStream created with a
                        // capacity can still grow.
                        int fullSize = (wDataIdBytes.Length + versionBytes.Length + warningLevelBytes.Length +
                                        alarmLevelBytes.Length + dispersionRadiusBytes.Length + showActualValuesBytes.Length);

                        MemoryStream stream = new MemoryStream(fullSize);
                        stream.Write(wDataIdBytes, 0, wDataIdBytes.Length);
                        stream.Write(versionBytes, 0, versionBytes.Length);
                        stream.Write(warningLevelBytes, 0, warningLevelBytes.Length);
                        stream.Write(alarmLevelBytes, 0, alarmLevelBytes.Length);
                        stream.Write(dispersionRadiusBytes, 0, dispersionRadiusBytes.Length);
                        stream.Write(showActualValuesBytes, 0, showActualValuesBytes.Length);

                        // Rewinds so the reader starts at the first byte; after the writes the
                        // position would sit at the end.
                        stream.Seek(0, SeekOrigin.Begin);
                        return stream;
                    }
                }

                /// <summary>
                /// Nullable so that a level that was never set can be told apart from one set to 0.
                /// </summary>
                private float? m_WarningLevel;
                private float? m_AlarmLevel;
                private float? m_DispersionRadius; 
            }

            #endregion

            #region Public methods

            /// <summary>
            /// Builds the parameter property object from the trend's descriptor: a unit-type object
            /// carrying the unit id and its name, and a description carrying the parameter name. It
            /// returns null when there is no family data, the id is absent, or the trend or its
            /// descriptor is missing.
            /// </summary>
            public IAstdDict_ParamProp GetParamProp(uint idParameter)
            {
                if (m_DataModel.FamilyData == null)
                    return null;

                if (!m_DataModel.FamilyData.ContainsTrend(idParameter))
                    return null;

                IApftvTrend trend = m_DataModel.FamilyData.GetTrend(idParameter);
                if (trend == null)
                    return null;

                IApftvParameterDescriptor paramDescr = trend.ParameterDescriptor;
                if (paramDescr == null)
                    return null;

                CoEN_UNIT_TYPES unit = new CoEN_UNIT_TYPESClass();
                // Each COM object is created as its coclass type and cast to its interface to
                // reach the setters.
                VO_DomainObjects.IEN_UNIT_TYPES unitInterface = (VO_DomainObjects.IEN_UNIT_TYPES)unit;

                unitInterface.OLE_SetValue(paramDescr.UnitId);
                unitInterface.OLE_SetDescription(m_DataModel.FamilyData.GetUnitDescriptor(paramDescr.UnitId).Name);

                CoAstdDict_Description description = new CoAstdDict_DescriptionClass();
                IAstdDict_Description descriptionInterface = (IAstdDict_Description)description;

                descriptionInterface.VisibleName = paramDescr.Name;

                CoAstdDict_ParamProp paramProp = new CoAstdDict_ParamPropClass();
                IAstdDict_ParamProp paramPropInterface = (IAstdDict_ParamProp)paramProp;

                // The property object receives the unit and description objects built above.
                paramPropInterface.UnitType = unit;
                paramPropInterface.Description = description;

                return paramProp;
            }

            /// <summary>
            /// Builds the custom property from the parameter's high alarm and high warning levels
            /// and its track set's dispersion radius, each only when active; the low levels are not
            /// used. The id must belong to some track set as amplitude, frequency or phase id and
            /// be a present trend, otherwise null is returned.
            /// </summary>
            public object GetStationaryParamCustomProp(uint idParameter)
            {
                if (m_DataModel.FamilyData == null)
                    return null;

                IApftvTrackParameters trackParams = FindTrackParametersByParameter(idParameter);
                if (trackParams == null)
                    return null;

                if (!m_DataModel.FamilyData.ContainsTrend(idParameter))
                    return null;

                IApftvTrend trend = m_DataModel.FamilyData.GetTrend(idParameter);
                if (trend == null)
                    return null;

                IApftvParameterDescriptor paramDescr = trend.ParameterDescriptor;
                if (paramDescr == null)
                    return null;

                // Every setter below is optional; a level not set goes into the stream with its
                // flag at 0.
                CUSTOM_DATA_StationaryRegime_Wrapper customData = new CUSTOM_DATA_StationaryRegime_Wrapper();

                if ((paramDescr.Regions.ActiveRegions & ApftvParameterRegions.HighAlarmLevel) == ApftvParameterRegions.HighAlarmLevel)
                    customData.SetAlarmLevel(paramDescr.Regions.AlarmLevelHigh);

                if ((paramDescr.Regions.ActiveRegions & ApftvParameterRegions.HighWarningLevel) == ApftvParameterRegions.HighWarningLevel)
                    customData.SetWarningLevel(paramDescr.Regions.WarningLevelHigh);

                if (trackParams.DispersionRadius.Active)
                    customData.SetDispersionRadius(trackParams.DispersionRadius.Value);

                // UnknownWrapper, from System.Runtime.InteropServices, tells interop marshaling to
                // pass the wrapped object as IUnknown.
                StreamWrapper customDataWrapper = new StreamWrapper(customData.AsStream);
                return new UnknownWrapper(customDataWrapper);
            }

            /// <summary>
            /// Produces one track entry per sample in the time range, with ID equal to the sample's
            /// position in the slice, that sample's time as its attribute and a single record of
            /// amplitude, converted frequency and phase. Any failed step returns null for the whole
            /// result rather than a partial array.
            /// </summary>
            public IAstdDict_TrackData[] GetStationaryTrack(uint idParameter, KeyValuePair<DateTime, DateTime> timeRange)
            {
                DateTime[] timeArray;
                ApftvTrendData[] amplArray;
                ApftvTrendData[] freqArray;
                ApftvTrendData[] phaseArray;

                if (!GetStationaryTrackDataArrays(idParameter, timeRange, out timeArray, out amplArray, out freqArray, out phaseArray))
                    return null;

                // One entry per sliced sample, filled in index order.
                IAstdDict_TrackData[] trackData = new IAstdDict_TrackData[timeArray.Length];

                for (int i = 0; i < timeArray.Length; i++)
                {
                    CoAstdDict_TrackDataClass track = new CoAstdDict_TrackDataClass();
                    IAstdDict_TrackData trackInterface = (IAstdDict_TrackData)track;
                    CoAstdDict_DataAttributes attributes = GetDataAttributes(timeArray[i]);
                    if (attributes == null)
                        return null;

                    CoAstdDict_TrackRecordsClass records = GetStaticTrackDataArray(amplArray[i].m_Data, freqArray[i].m_Data, phaseArray[i].m_Data);
                    if (records == null)
                        return null;

                    trackInterface.ID = i;
                    trackInterface.Attributes = attributes;
                    trackInterface.Records = records;

                    trackData[i] = trackInterface;
                }

                return trackData;
            }

            /// <summary>
            /// Lists the amplitude id of every track set whose amplitude, phase and frequency ids
            /// are all nonzero and present as trends. It returns null only when there is no family
            /// data; with no qualifying set the list is empty.
            /// </summary>
            public ICollection<uint> GetAmplParametersForStationaryTrack(KeyValuePair<DateTime, DateTime> timeRange)
            {
                if (m_DataModel.FamilyData == null)
                    return null;

                int paramsCount = m_DataModel.FamilyData.TrackParametersCount;
                List<uint> res = new List<uint>();

                for (int i = 0; i < paramsCount; i++)
                {
                    IApftvTrackParameters trackParameters = m_DataModel.FamilyData.GetTrackParameters(i);
                    if (trackParameters == null)
                        continue;

                    if (trackParameters.AmplParameterId == 0)
                        continue;

                    if (!m_DataModel.FamilyData.ContainsTrend(trackParameters.AmplParameterId))
                        continue;

                    if (trackParameters.PhaseParameterId == 0)
                        continue;

                    if (!m_DataModel.FamilyData.ContainsTrend(trackParameters.PhaseParameterId))
                        continue;

                    if (trackParameters.FreqParameterId == 0)
                        continue;

                    if (!m_DataModel.FamilyData.ContainsTrend(trackParameters.FreqParameterId))
                        continue;

                    // Only the amplitude id represents the set; the other two ids are found again
                    // from it later through FindTrackParametersByParameter.
                    res.Add(trackParameters.AmplParameterId);
                }

                return res;
            }

            /// <summary>
            /// Lists the amplitude id of every track set for which the full dynamic extraction
            /// succeeds, so each set is sliced, converted and binned once just to test it. It
            /// returns null only without family data.
            /// </summary>
            public ICollection<uint> GetAmplParametersForDynamicTrack(KeyValuePair<DateTime, DateTime> timeRange)
            {
                if (m_DataModel.FamilyData == null)
                    return null;

                int paramsCount = m_DataModel.FamilyData.TrackParametersCount;
                List<uint> res = new List<uint>();

                for (int i = 0; i < paramsCount; i++)
                {
                    IApftvTrackParameters trackParameters = m_DataModel.FamilyData.GetTrackParameters(i);
                    if (trackParameters == null)
                        continue;

                    DateTime[] timeArray;
                    ApftvTrendData[] amplArray;
                    ApftvTrendData[] freqArray;
                    ApftvTrendData[] phaseArray;

                    // GetDynamicTrackDataArrays may overwrite its ref range, so each set gets its
                    // own copy of the caller's range.
                    KeyValuePair<DateTime, DateTime> trackTimeRange = timeRange;
                    if (GetDynamicTrackDataArrays(trackParameters.AmplParameterId, ref trackTimeRange, out timeArray,
                                                  out amplArray, out freqArray, out phaseArray))
                    {
                        res.Add(trackParameters.AmplParameterId);
                    }
                }

                return res;
            }

            /// <summary>
            /// Builds one track, ID 0, holding every point of the dynamic arrays as records and
            /// stamped with the start of the range. timeRange is a local copy that the extraction
            /// may narrow; on success that range comes back through dynamicTrackTimeRange, and on
            /// failure the out value stays the default pair set first.
            /// </summary>
            public IAstdDict_TrackData GetDynamicTrack(uint idParameter, KeyValuePair<DateTime, DateTime> timeRange,
                                                       out KeyValuePair<DateTime, DateTime> dynamicTrackTimeRange)
            {
                dynamicTrackTimeRange = new KeyValuePair<DateTime, DateTime>();
                
                DateTime[] timeArray;
                ApftvTrendData[] amplArray;
                ApftvTrendData[] freqArray;
                ApftvTrendData[] phaseArray;

                if (!GetDynamicTrackDataArrays(idParameter, ref timeRange, out timeArray, out amplArray, out freqArray, out phaseArray))
                    return null;

                CoAstdDict_TrackDataClass track = new CoAstdDict_TrackDataClass();
                IAstdDict_TrackData trackInterface = (IAstdDict_TrackData)track;
                // timeRange.Key is read after the extraction call, so it is the possibly narrowed
                // start, not necessarily the one the caller passed.
                CoAstdDict_DataAttributes attributes = GetDataAttributes(timeRange.Key);
                if (attributes == null)
                    return null;

                CoAstdDict_TrackRecordsClass records = GetDynamicTrackDataArray(amplArray, freqArray, phaseArray);
                if (records == null)
                    return null;

                trackInterface.ID = 0;
                trackInterface.Attributes = attributes;
                trackInterface.Records = records;

                // Set last, after every step has succeeded.
                dynamicTrackTimeRange = timeRange;

                return track;
            }

            #endregion

            #region Private methods

            /// <summary>
            /// Linear scan returning the first track set whose amplitude, frequency or phase id
            /// equals idParameter; later sets sharing that id are never reached.
            /// </summary>
            private IApftvTrackParameters FindTrackParametersByParameter(uint idParameter)
            {
                if (m_DataModel.FamilyData == null)
                    return null;

                int paramsCount = m_DataModel.FamilyData.TrackParametersCount;
                if (paramsCount == 0)
                    return null;

                for (int i = 0; i < paramsCount; i++)
                {
                    IApftvTrackParameters trackParameters = m_DataModel.FamilyData.GetTrackParameters(i);
                    if (trackParameters == null)
                        continue;

                    if( trackParameters.AmplParameterId == idParameter ||
                        trackParameters.FreqParameterId == idParameter ||
                        trackParameters.PhaseParameterId == idParameter )
                        return trackParameters;
                }

                return null;
            }

            /// <summary>
            /// Finds the track set holding idParameter and returns copies of its time, amplitude,
            /// frequency and phase data cut to timeRange. The three trends must have the same
            /// nonzero sample count, identical timestamps at every index, and data arrays as long
            /// as their time arrays; otherwise it returns false with all outputs null. On success
            /// it updates the static FrequencyUnitID and runs non-Hz frequencies through the
            /// conversion.
            /// </summary>
            private bool GetStationaryTrackDataArrays(uint idParameter, KeyValuePair<DateTime, DateTime> timeRange, out DateTime[] time, out ApftvTrendData[] ampl, out ApftvTrendData[] freq, out ApftvTrendData[] phase)
            {
                time = null;
                ampl = null;
                freq = null;
                phase = null;

                if (m_DataModel.FamilyData == null)
                    return false;

                IApftvTrackParameters trackParameters = FindTrackParametersByParameter(idParameter);
                if (trackParameters == null)
                    return false;

                if (!m_DataModel.FamilyData.ContainsTrend(trackParameters.AmplParameterId))
                    return false;

                IApftvTrend amplTrend = m_DataModel.FamilyData.GetTrend(trackParameters.AmplParameterId);
                if (amplTrend == null)
                    return false;

                if (!m_DataModel.FamilyData.ContainsTrend(trackParameters.FreqParameterId))
                    return false;

                IApftvTrend freqTrend = m_DataModel.FamilyData.GetTrend(trackParameters.FreqParameterId);
                if (freqTrend == null)
                    return false;

                if (!m_DataModel.FamilyData.ContainsTrend(trackParameters.PhaseParameterId))
                    return false;

                IApftvTrend phaseTrend = m_DataModel.FamilyData.GetTrend(trackParameters.PhaseParameterId);
                if (phaseTrend == null)
                    return false;

                DateTime[] timeArrayAmpl = amplTrend.TimeArray;
                DateTime[] timeArrayFreq = freqTrend.TimeArray;
                DateTime[] timeArrayPhase = phaseTrend.TimeArray;

                ApftvTrendData[] amplDataArray = amplTrend.DataArray;
                ApftvTrendData[] freqDataArray = freqTrend.DataArray;
                ApftvTrendData[] phaseDataArray = phaseTrend.DataArray;

                if (timeArrayAmpl == null || timeArrayFreq == null || timeArrayPhase == null)
                    return false;

                if (timeArrayAmpl.Length == 0 || timeArrayAmpl.Length != timeArrayFreq.Length || timeArrayAmpl.Length != timeArrayPhase.Length)
                    return false;

                // Checked element by element so the three trends can share one time axis and one
                // index range after slicing.
                bool arraysEqual = true;
                for (int i = 0; i < timeArrayAmpl.Length; i++)
                {
                    arraysEqual = timeArrayAmpl[i] == timeArrayFreq[i] &&
                                timeArrayAmpl[i] == timeArrayPhase[i];

                    if (!arraysEqual)
                        break;                    
                }
                if (!arraysEqual)
                    return false;

                if (amplDataArray == null || freqDataArray == null || phaseDataArray == null)
                    return false;

                if (timeArrayAmpl.Length != amplDataArray.Length || timeArrayFreq.Length != freqDataArray.Length || timeArrayPhase.Length != phaseDataArray.Length)
                    return false;

                // Since the three time arrays are identical, the amplitude one serves as the
                // common axis.
                DateTime[] timeArray = timeArrayAmpl;

                int startIndex = SearchUtils<DateTime>.BinaryApproxSearch(timeArray, 0, timeArray.Length, timeRange.Key, new ApproxDateTimeComparer(1));
                if (startIndex < 0)
                    return false;

                // The end search covers only indexes from startIndex on; an end before the start
                // means nothing lies in the range.
                int endIndex = SearchUtils<DateTime>.BinaryApproxSearch(timeArray, startIndex, timeArray.Length - startIndex, timeRange.Value, new ApproxDateTimeComparer(-1));
                if (endIndex < startIndex)
                    return false;

                // The slice is inclusive: startIndex 2 and endIndex 5 give 4 samples.
                int length = endIndex - startIndex + 1;

                DateTime[] timeArrayResult = new DateTime[length];
                ApftvTrendData[] amplArrayResult = new ApftvTrendData[length];
                ApftvTrendData[] freqArrayResult = new ApftvTrendData[length];
                ApftvTrendData[] phaseArrayResult = new ApftvTrendData[length];

                // ApftvTrendData is a struct, so these copies are independent of the trends' own
                // arrays and the conversion below changes only freqArrayResult.
                Array.Copy(timeArray, startIndex, timeArrayResult, 0, length);
                Array.Copy(amplDataArray, startIndex, amplArrayResult, 0, length);
                Array.Copy(freqDataArray, startIndex, freqArrayResult, 0, length);
                Array.Copy(phaseDataArray, startIndex, phaseArrayResult, 0, length);

                time = timeArrayResult;
                ampl = amplArrayResult;
                freq = freqArrayResult;
                phase = phaseArrayResult;

                // Assigned on every successful call, so the shared value follows the most recent
                // extraction from any loader.
                FrequencyUnitID = (EN_UNIT_TYPES_tag)freqTrend.ParameterDescriptor.UnitId;

                // convert value from [Rpm] to [Hz]
                if (freqTrend.ParameterDescriptor.UnitId != (uint)EN_UNIT_TYPES_tag.EN_UNIT_TYPE_Hz)
                    ValueConverter.ConvertRpmFreqToHzFreq(freqArrayResult);

                return true;
            }

            /// <summary>
            /// Two-trend version of the stationary extraction. The frequency and parameter trends
            /// must have identical timestamps and matching data lengths, and both are cut to the
            /// same index range; freq receives the frequency slice and parameter the parameter
            /// slice, with no unit conversion.
            /// </summary>
            private bool GetDataArrays(uint idFreqParameter, uint idParameter, KeyValuePair<DateTime, DateTime> timeRange, out DateTime[] time, out ApftvTrendData[] freq, out ApftvTrendData[] parameter)
            {
                time = null;
                freq = null;
                parameter = null;

                if (m_DataModel.FamilyData == null)
                    return false;

                if (!m_DataModel.FamilyData.ContainsTrend(idFreqParameter))
                    return false;

                IApftvTrend freqTrend = m_DataModel.FamilyData.GetTrend(idFreqParameter);
                if (freqTrend == null)
                    return false;

                if (!m_DataModel.FamilyData.ContainsTrend(idParameter))
                    return false;

                IApftvTrend paramTrend = m_DataModel.FamilyData.GetTrend(idParameter);
                if (paramTrend == null)
                    return false;

                DateTime[] timeArrayParam = paramTrend.TimeArray;
                DateTime[] timeArrayFreq = freqTrend.TimeArray;

                ApftvTrendData[] paramDataArray = paramTrend.DataArray;
                ApftvTrendData[] freqDataArray = freqTrend.DataArray;

                if (timeArrayParam == null || timeArrayFreq == null)
                    return false;

                if (timeArrayParam.Length == 0 || timeArrayParam.Length != timeArrayFreq.Length)
                    return false;

                bool arraysEqual = true;
                for (int i = 0; i < timeArrayParam.Length; i++)
                {
                    arraysEqual = timeArrayParam[i] == timeArrayFreq[i];

                    if (!arraysEqual)
                        break;
                }
                if (!arraysEqual)
                    return false;

                if (paramDataArray == null || freqDataArray == null)
                    return false;

                if (timeArrayParam.Length != paramDataArray.Length || timeArrayFreq.Length != freqDataArray.Length)
                    return false;

                DateTime[] timeArray = timeArrayParam;

                int startIndex = SearchUtils<DateTime>.BinaryApproxSearch(timeArray, 0, timeArray.Length, timeRange.Key, new ApproxDateTimeComparer(1));
                if (startIndex < 0)
                    return false;

                int endIndex = SearchUtils<DateTime>.BinaryApproxSearch(timeArray, startIndex, timeArray.Length - startIndex, timeRange.Value, new ApproxDateTimeComparer(-1));
                if (endIndex < startIndex)
                    return false;

                int length = endIndex - startIndex + 1;

                DateTime[] timeArrayResult = new DateTime[length];
                ApftvTrendData[] paramArrayResult = new ApftvTrendData[length];
                ApftvTrendData[] freqArrayResult = new ApftvTrendData[length];

                Array.Copy(timeArray, startIndex, timeArrayResult, 0, length);
                Array.Copy(paramDataArray, startIndex, paramArrayResult, 0, length);
                Array.Copy(freqDataArray, startIndex, freqArrayResult, 0, length);

                time = timeArrayResult;
                freq = freqArrayResult;
                parameter = paramArrayResult;

                return true;
            }

            /// <summary>
            /// Unlike GetDataArrays, the two trends may have different timestamps and lengths. Each
            /// is cut to timeRange on its own, then the parameter samples are grouped onto the
            /// frequency timestamps. time and freq come from the frequency trend, and parameter
            /// holds one list, or null, per frequency sample.
            /// </summary>
            private bool GetAlignedDataArrays(uint idFreqParameter, uint idParameter, KeyValuePair<DateTime, DateTime> timeRange, out DateTime[] time, out ApftvTrendData[] freq, out List<ApftvTrendData>[] parameter)
            {
                time = null;
                freq = null;
                parameter = null;

                if (m_DataModel.FamilyData == null)
                    return false;

                if (!m_DataModel.FamilyData.ContainsTrend(idFreqParameter))
                    return false;

                IApftvTrend freqTrend = m_DataModel.FamilyData.GetTrend(idFreqParameter);
                if (freqTrend == null)
                    return false;

                if (!m_DataModel.FamilyData.ContainsTrend(idParameter))
                    return false;

                IApftvTrend paramTrend = m_DataModel.FamilyData.GetTrend(idParameter);
                if (paramTrend == null)
                    return false;

                DateTime[] timeArrayParam = paramTrend.TimeArray;
                DateTime[] timeArrayFreq = freqTrend.TimeArray;

                ApftvTrendData[] paramDataArray = paramTrend.DataArray;
                ApftvTrendData[] freqDataArray = freqTrend.DataArray;

                if (timeArrayParam == null || timeArrayFreq == null)
                    return false;

                if (timeArrayParam.Length == 0 || timeArrayFreq.Length == 0 )
                    return false;

                if (paramDataArray == null || freqDataArray == null)
                    return false;

                if (timeArrayParam.Length != paramDataArray.Length || timeArrayFreq.Length != freqDataArray.Length)
                    return false;

                DateTime[] timeParamArray = timeArrayParam;
                DateTime[] timeFreqArray = timeArrayFreq;

                int startIndexParam;
                int endIndexParam;
                // Each trend is searched separately because the two time axes need not match.
                if (!GetStartEndIndexes(timeParamArray, timeRange, out startIndexParam, out endIndexParam))
                    return false;

                int startIndexFreq;
                int endIndexFreq;
                if (!GetStartEndIndexes(timeFreqArray, timeRange, out startIndexFreq, out endIndexFreq))
                    return false;

                int lengthParam = endIndexParam - startIndexParam + 1;
                int lengthFreq = endIndexFreq - startIndexFreq + 1;

                DateTime[] timeParamArrayResult = new DateTime[lengthParam];
                DateTime[] timeFreqArrayResult = new DateTime[lengthFreq];

                Array.Copy(timeParamArray, startIndexParam, timeParamArrayResult, 0, lengthParam);
                Array.Copy(timeFreqArray, startIndexFreq, timeFreqArrayResult, 0, lengthFreq);

                // paramArrayResult receives the frequency values and freqDataArrayResult the
                // parameter values; they reach GetAlignedParamArray as valueFreq and valueParam,
                // and paramArrayResult is what goes out as freq.
                ApftvTrendData[] paramArrayResult = new ApftvTrendData[lengthFreq];
                ApftvTrendData[] freqDataArrayResult = new ApftvTrendData[lengthParam];

                Array.Copy(freqDataArray, startIndexFreq, paramArrayResult, 0, lengthFreq);
                Array.Copy(paramDataArray, startIndexParam, freqDataArrayResult, 0, lengthParam);

                time = timeFreqArrayResult;
                freq = paramArrayResult;
                parameter = GetAlignedParamArray(timeFreqArrayResult, timeParamArrayResult, paramArrayResult, freqDataArrayResult);

                return true;
            }

            /// <summary>
            /// Assigns parameter samples to frequency timestamps, skipping invalid ones. Slot 0
            /// holds the latest valid sample at or before timeFreq[0]; slot i gathers the valid
            /// samples after the previous bound up to timeFreq[i]; a slot with none repeats the
            /// last valid sample. Example: frequency times 1, 2, 3, 4 and valid parameter times
            /// 0.5, 1.5, 3.5, 9 give slots [0.5], [1.5], [1.5] and [3.5]. Slots stay null once the
            /// parameter samples run out.
            /// </summary>
            private static List<ApftvTrendData>[] GetAlignedParamArray(DateTime[] timeFreq, DateTime[] timeParam, ApftvTrendData[] valueFreq, ApftvTrendData[] valueParam)
            {
                // Every slot starts null and stays null unless the steps below fill it.
                List<ApftvTrendData>[] paramResult = new List<ApftvTrendData>[timeFreq.Length];

                int j = 0;
                int startOfLastValid = -1;
                int lastValidValueIndex = -1;
                int lastValid = -1;

                // Consumes every parameter sample up to the first frequency time, remembering only
                // the last valid one among them.
                while (j < timeParam.Length && timeParam[j] <= timeFreq[0])
                {
                    if (valueParam[j].m_OK)
                        startOfLastValid = j;

                    j++;
                }

                if (startOfLastValid >= 0)
                {
                    lastValidValueIndex = startOfLastValid;
                    paramResult[0] = new List<ApftvTrendData> { valueParam[startOfLastValid] };
                }

                // Also stops once every parameter sample is consumed, leaving the remaining slots
                // null; if the first step consumed them all, only slot 0 can be filled.
                for (int i = 1; i < timeFreq.Length && j < timeParam.Length; i++)
                {
                    DateTime rightBound = timeFreq[i];

                    List<ApftvTrendData> list = new List<ApftvTrendData>();

                    while (j < timeParam.Length)
                    {
                        // skip invalid param values
                        if (!valueParam[j].m_OK)
                        {
                            j++;
                            continue;
                        }

                        // Invalid samples are passed over before this check, so they never end the
                        // gathering for a slot, whatever their time.
                        if (timeParam[j] > rightBound)
                            break;

                        lastValidValueIndex = j;
                        list.Add(valueParam[j]);
                        
                        j++;
                    }

                    if (list.Count > 0)
                    {
                        paramResult[i] = list;
                        // A slot with gathered samples resets lastValid to -1, so the clearing
                        // below can only start after the last gathered slot.
                        lastValid = -1;
                    }
                    else if (lastValidValueIndex >= 0)
                    {
                        paramResult[i] = new List<ApftvTrendData> { valueParam[lastValidValueIndex] };
                        // lastValid is overwritten by each later repeat, so it ends at the most
                        // recent repeated slot.
                        lastValid = i;
                    }
                }

                // Clears from the slot in lastValid to the end; repeated slots before it keep
                // their value.
                if (lastValid >= 0)
                {
                    for (int i = lastValid; i < timeFreq.Length; i++)
                        paramResult[i] = null;
                }

                return paramResult;
            }

            /// <summary>
            /// Returns false when the start search gives a negative index or the end search lands
            /// before the start; on success both indexes are inclusive bounds into timeArray.
            /// </summary>
            private bool GetStartEndIndexes(DateTime[] timeArray, KeyValuePair<DateTime,DateTime> timeRange, out int startIndex, out int endIndex)
            {
                startIndex = endIndex = 0;

                startIndex = SearchUtils<DateTime>.BinaryApproxSearch(timeArray, 0, timeArray.Length, timeRange.Key, new ApproxDateTimeComparer(1));
                if (startIndex < 0)
                    return false;

                endIndex = SearchUtils<DateTime>.BinaryApproxSearch(timeArray, startIndex, timeArray.Length - startIndex, timeRange.Value, new ApproxDateTimeComparer(-1));
                if (endIndex < startIndex)
                    return false;

                return true;
            }

            /// <summary>
            /// Reduces the samples to at most resolution + 1 points by grouping them into frequency
            /// bins and averaging amplitude, frequency and phase within each bin. Each point
            /// carries the time and m_OK flags of the first sample sorted into its bin, while the
            /// averages include every sample in the bin, valid or not. Example: frequencies 10,
            /// 10.002, 10.007, 60 with bin 0.005 give bins {10, 10.002}, {10.007} and {60}, so 3
            /// points with mean frequencies 10.001, 10.007 and 60.
            /// </summary>
            private static void SliceArrays(DateTime[] time, ApftvTrendData[] ampl, ApftvTrendData[] freq, ApftvTrendData[] phase, out DateTime[] timeResult, out ApftvTrendData[] amplResult, out ApftvTrendData[] freqResult, out ApftvTrendData[] phaseResult, int resolution)
            {
                amplResult = null;
                freqResult = null;
                phaseResult = null;
                timeResult = null;

                // Sorting an index array rather than the data keeps time, amplitude, frequency and
                // phase tied by index; each lookup below goes through indirectArray.
                int[] indirectArray = new int[freq.Length];

                for (int i = indirectArray.Length - 1; i >= 0; i--)
                    indirectArray[i] = i;

                // The sort uses freq as the key through IndirectComparer; the bin arithmetic
                // treats the first sorted entry as the lowest frequency and the last as the
                // highest.
                Array.Sort(indirectArray, 0, indirectArray.Length, new IndirectComparer<ApftvTrendData>(freq));

                // Empty input returns four empty arrays here, before the bin-size step, which
                // would index the first and last sorted entries.
                if(indirectArray.Length <= 0)
                {
                    timeResult = new DateTime[0];
                    amplResult = new ApftvTrendData[0];
                    freqResult = new ApftvTrendData[0];
                    phaseResult = new ApftvTrendData[0];
                    return;
                }

                DateTime[] tempTime = new DateTime[resolution + 1];
                ApftvTrendData[] tempAmpl = new ApftvTrendData[resolution + 1];
                ApftvTrendData[] tempFreq = new ApftvTrendData[resolution + 1];
                ApftvTrendData[] tempPhase = new ApftvTrendData[resolution + 1];

                // The bin size is the frequency span divided by the resolution. Example:
                // frequencies from 10 Hz to 60 Hz with a resolution of 10000 give a bin of 0.005
                // Hz. Each bin holds at least one sample, and the top value opens a bin of its
                // own, so there are at most resolution + 1 bins, which the fixed-size temp arrays
                // depend on.
                double dBinSize = (freq[indirectArray[indirectArray.Length - 1]].m_Data - freq[indirectArray[0]].m_Data) / resolution;
                if (dBinSize < m_MinStep)
                    dBinSize = m_MinStep;

                // dPrevValue is the upper boundary of the current bin; it starts at the lowest
                // frequency and only ever grows, so the stepping below takes about resolution
                // steps in total.
                double dPrevValue = freq[indirectArray[0]].m_Data;

                int curr = 0;
                int dest = 0;
                while(curr < indirectArray.Length) // over sorted arrays
                {
                    int currRaw = indirectArray[curr];

                    float value = freq[currRaw].m_Data;
                    
                    double dSumFreq = value;
                    double dSumAmpl = ampl[currRaw].m_Data;
                    double dSumPhase = phase[currRaw].m_Data;

                    // put left bound to temp array
                    tempTime[dest] = time[currRaw];

                    // The flags come from the sample that opens the bin; later samples in the bin
                    // add their values but not their flags.
                    tempAmpl[dest].m_OK = ampl[currRaw].m_OK;
                    tempPhase[dest].m_OK = phase[currRaw].m_OK;
                    tempFreq[dest].m_OK = freq[currRaw].m_OK;

                    // increment bin boundary
                    while (dPrevValue <= value)
                        dPrevValue += dBinSize;

                    // collect bin's values
                    int n = 0;
                    // n counts the samples in the bin: the first pass sets it to 1 for the opening
                    // sample and each pass that does not break adds one, including the pass that
                    // runs off the end, so it is the right divisor below.
                    while (++n != 0 && ++curr < indirectArray.Length)
                    {
                        currRaw = indirectArray[curr];

                        value = freq[currRaw].m_Data;
                        // The first sample at or above the boundary ends the bin and stays at curr
                        // to open the next one.
                        if (value >= dPrevValue)
                            break;

                        dSumFreq += value;
                        dSumAmpl += ampl[currRaw].m_Data;
                        dSumPhase += phase[currRaw].m_Data;
                    }

                    // create resulting arrays
                    tempAmpl[dest].m_Data = (float)(dSumAmpl / n);
                    tempPhase[dest].m_Data = (float)(dSumPhase / n);
                    // dest advances once per bin, so it ends as the number of output points.
                    tempFreq[dest++].m_Data = (float)(dSumFreq / n);
                }

                // Only the filled prefix of each temporary array is copied out.
                timeResult = new DateTime[dest];
                Array.Copy(tempTime, 0, timeResult, 0, dest);

                amplResult = new ApftvTrendData[dest];
                Array.Copy(tempAmpl, 0, amplResult, 0, dest);

                freqResult = new ApftvTrendData[dest];
                Array.Copy(tempFreq, 0, freqResult, 0, dest);

                phaseResult = new ApftvTrendData[dest];
                Array.Copy(tempPhase, 0, phaseResult, 0, dest);
            }

            /// <summary>
            /// Bins by frequency like the four-array overload, but each sample brings the list of
            /// parameter values aligned to it. Samples with invalid frequency are skipped when they
            /// would open a bin, and a bin whose lists hold no valid entry is dropped with its
            /// time. The average divides the sum of valid entries by the total entry count of the
            /// bin's lists, invalid ones included. Example: lists [2 valid] and [5 invalid, 4
            /// valid] in one bin give (2 + 4) / 3 = 2.
            /// </summary>
            private static void SliceArrays(DateTime[] time, List<ApftvTrendData>[] param, ApftvTrendData[] freq, out DateTime[] timeResult, out ApftvTrendData[] paramResult, out ApftvTrendData[] freqResult, int resolution)
            {
                timeResult = null;
                paramResult = null;
                freqResult = null;

                int[] indirectArray = new int[freq.Length];

                for (int i = indirectArray.Length - 1; i >= 0; i--)
                    indirectArray[i] = i;

                Array.Sort(indirectArray, 0, indirectArray.Length, new IndirectComparer<ApftvTrendData>(freq));

                if (indirectArray.Length <= 0)
                {
                    timeResult = new DateTime[0];
                    paramResult = new ApftvTrendData[0];
                    freqResult = new ApftvTrendData[0];
                    return;
                }

                // Lists grow as needed, so resolution is only their starting capacity and puts no
                // cap on the output.
                List<DateTime> tempTime = new List<DateTime>(resolution);
                List<ApftvTrendData> tempParam = new List<ApftvTrendData>(resolution);
                List<ApftvTrendData> tempFreq = new List<ApftvTrendData>(resolution);

                double dBinSize = (freq[indirectArray[indirectArray.Length - 1]].m_Data - freq[indirectArray[0]].m_Data) / resolution;
                if (dBinSize < m_MinStep)
                    dBinSize = m_MinStep;

                double dPrevValue = freq[indirectArray[0]].m_Data;

                int curr = 0;
                while (curr < indirectArray.Length) // over sorted arrays
                {
                    int currRaw = indirectArray[curr];

                    // Only the sample opening a bin has its frequency flag checked; samples
                    // collected into the bin are not checked.
                    if (!freq[currRaw].m_OK)
                    {
                        ++curr;
                        continue;
                    }

                    float value = freq[currRaw].m_Data;

                    double dSumFreq = value;
                    
                    bool ok = false;
                    // ok tells whether this sample's list had any valid entry; it seeds the bin's
                    // flag, which later samples can only turn on.
                    double dSumParam = SumCollectionWithOk(param[currRaw], out ok);
                    int paramCount = 0;
                    if (param[currRaw] != null)
                        paramCount += param[currRaw].Count;

                    DateTime time0 = time[currRaw];

                    ApftvTrendData tempParamElem;
                    tempParamElem.m_OK = ok;
                    tempParamElem.m_Data = 0;

                    ApftvTrendData tempFreqElem;
                    // Always true at this point, because samples with invalid frequency never open
                    // a bin.
                    tempFreqElem.m_OK = freq[currRaw].m_OK;
                    tempFreqElem.m_Data = 0;

                    // increment bin boundary
                    while (dPrevValue <= value)
                        dPrevValue += dBinSize;

                    // collect bin's values
                    int n = 0;
                    while (++n != 0 && ++curr < indirectArray.Length)
                    {
                        currRaw = indirectArray[curr];

                        value = freq[currRaw].m_Data;
                        if (value >= dPrevValue)
                            break;

                        dSumFreq += value;

                        dSumParam += SumCollectionWithOk(param[currRaw], out ok);

                        if (param[currRaw] != null)
                            paramCount += param[currRaw].Count;

                        // The bin counts as valid when any of its samples contributed a valid
                        // entry.
                        tempParamElem.m_OK |= ok;
                    }

                    // create resulting arrays
                    if (!tempParamElem.m_OK)
                    {
                        // curr has already moved past the bin, so skipping the output here drops
                        // the whole bin without revisiting its samples.
                        continue;
                    }

                    tempFreqElem.m_Data = (float)(dSumFreq / n);
                    tempParamElem.m_Data = 0;
                    // When the bin's flag is true at least one valid entry was counted, so
                    // paramCount is at least 1 here.
                    if(paramCount > 0)
                        tempParamElem.m_Data = (float)(dSumParam / paramCount);

                    // A kept bin takes the time of the sample that opened it.
                    tempTime.Add(time0);
                    tempFreq.Add(tempFreqElem);
                    tempParam.Add(tempParamElem);
                }

                timeResult = tempTime.ToArray();
                paramResult = tempParam.ToArray();
                freqResult = tempFreq.ToArray();
            }

            /// <summary>
            /// Sums m_Data of the valid entries and sets ok when at least one was valid; a null or
            /// all-invalid list gives 0 with ok false.
            /// </summary>
            private static double SumCollectionWithOk(List<ApftvTrendData> paramCollection, out bool ok)
            {
                double res = 0;

                ok = false;

                if (paramCollection == null)
                {
                    return 0;
                }

                foreach (ApftvTrendData elem in paramCollection)
                {
                    if(elem.m_OK)
                    {
                        res += elem.m_Data;
                        ok = true;
                    }
                }
                return res;
            }

            /// <summary>
            /// Single-value version of the four-array SliceArrays: it bins by frequency, averages
            /// param and freq in each bin, and takes each point's time and m_OK flags from the
            /// first sample of its bin in timeFreq, param and freq.
            /// </summary>
            private static void SliceArrays(DateTime[] timeFreq, DateTime[] timeParam, ApftvTrendData[] freq, ApftvTrendData[] param, out DateTime[] timeResult, out ApftvTrendData[] freqResult, out ApftvTrendData[] paramResult, int resolution)
            {
                timeResult = null;
                paramResult = null;
                freqResult = null;

                int[] indirectArray = new int[freq.Length];

                for (int i = indirectArray.Length - 1; i >= 0; i--)
                    indirectArray[i] = i;

                Array.Sort(indirectArray, 0, indirectArray.Length, new IndirectComparer<ApftvTrendData>(freq));

                if (indirectArray.Length <= 0)
                {
                    timeResult = new DateTime[0];
                    paramResult = new ApftvTrendData[0];
                    freqResult = new ApftvTrendData[0];
                    return;
                }

                DateTime[] tempTime = new DateTime[resolution];
                ApftvTrendData[] tempParam = new ApftvTrendData[resolution];
                ApftvTrendData[] tempFreq = new ApftvTrendData[resolution];

                // Bin width follows the same rule as the other overloads, including the m_MinStep
                // floor.
                double dBinSize = (freq[indirectArray[indirectArray.Length - 1]].m_Data - freq[indirectArray[0]].m_Data) / resolution;
                if (dBinSize < m_MinStep)
                    dBinSize = m_MinStep;

                double dPrevValue = freq[indirectArray[0]].m_Data;

                int curr = 0;
                int dest = 0;
                while (curr < indirectArray.Length) // over sorted arrays
                {
                    int currRaw = indirectArray[curr];

                    float value = freq[currRaw].m_Data;

                    double dSumFreq = value;
                    double dSumParam = param[currRaw].m_Data;

                    // put left bound to temp array
                    tempTime[dest] = timeFreq[currRaw];
                    tempParam[dest].m_OK = param[currRaw].m_OK;
                    tempFreq[dest].m_OK = freq[currRaw].m_OK;

                    // increment bin boundary
                    while (dPrevValue <= value)
                        dPrevValue += dBinSize;

                    // collect bin's values
                    int n = 0;
                    while (++n != 0 && ++curr < indirectArray.Length)
                    {
                        currRaw = indirectArray[curr];

                        value = freq[currRaw].m_Data;
                        if (value >= dPrevValue)
                            break;

                        dSumFreq += value;
                        dSumParam += param[currRaw].m_Data;
                    }

                    // create resulting arrays
                    tempParam[dest].m_Data = (float)(dSumParam / n);
                    tempFreq[dest++].m_Data = (float)(dSumFreq / n);
                }

                timeResult = new DateTime[dest];
                Array.Copy(tempTime, 0, timeResult, 0, dest);

                paramResult= new ApftvTrendData[dest];
                Array.Copy(tempParam, 0, paramResult, 0, dest);

                freqResult = new ApftvTrendData[dest];
                Array.Copy(tempFreq, 0, freqResult, 0, dest);
            }


            /// <summary>
            /// Starts from the stationary extraction, already cut to timeRange with frequency
            /// converted. With stopway search off it bins the samples by frequency and leaves
            /// timeRange as passed. With it on it keeps only the samples from the highest frequency
            /// onward, merges each run that stays at or above its first frequency into one point,
            /// reverses the value arrays and narrows timeRange to the first and last kept times.
            /// </summary>
            private bool GetDynamicTrackDataArrays(uint idParameter, ref KeyValuePair<DateTime, DateTime> timeRange,
                                                   out DateTime[] time, out ApftvTrendData[] ampl,
                                                   out ApftvTrendData[] freq, out ApftvTrendData[] phase)
            {
                #region Fetching zone

                time = null;
                ampl = null;
                freq = null;
                phase = null;

                DateTime[] timeArray;
                ApftvTrendData[] amplArray;
                ApftvTrendData[] freqArray;
                ApftvTrendData[] phaseArray;

                if (!GetStationaryTrackDataArrays(idParameter, timeRange, out timeArray, out amplArray, out freqArray, out phaseArray))
                    return false;

                #endregion

                #region Search for a start index

                if (!m_DataModel.UseStopwaySearch)
                {
                    // The binned result is returned directly; the narrowing of timeRange happens
                    // only on the stopway path.
                    SliceArrays(timeArray, amplArray, freqArray, phaseArray, out time, out ampl, out freq, out phase, DataController.TrackDataLoader.m_Resolution);
                    return true;
                }

                // A result of -1 is treated as failure; otherwise the tail starts at the peak
                // frequency sample.
                int startIndex = SearchUtils<ApftvTrendData>.SearchMaxValueNdx(freqArray);
                if (startIndex == -1)
                    return false;
                // count includes the peak itself, so it is at least 1 for any valid startIndex.
                int count = freqArray.Length - startIndex;

                #endregion

                #region Filter out the bad values (when the freq value changes unpredictably)

                if(count <= 0)
                    return false;


                // The tail is copied into its own arrays so the compaction below can overwrite
                // them in place.
                DateTime[] timeTemp = new DateTime[count];
                Array.Copy(timeArray, startIndex, timeTemp, 0, count);
                ApftvTrendData[] freqTemp = new ApftvTrendData[count];
                Array.Copy(freqArray, startIndex, freqTemp, 0, count);
                ApftvTrendData[] amplTemp = new ApftvTrendData[count];
                Array.Copy(amplArray, startIndex, amplTemp, 0, count);
                ApftvTrendData[] phaseTemp = new ApftvTrendData[count];
                Array.Copy(phaseArray, startIndex, phaseTemp, 0, count);

                // trueCount is the next write slot, nCount the length of the pending run (0 when
                // none) and origValue the frequency the pending run started at. Example: tail
                // frequencies 50, 48, 49, 47, 45 become 50, 48 (averaging the 48 and 49 samples),
                // 47 and 45, and after the reverse below 45, 47, 48, 50.
                int trueCount = 0;
                int i = 1;
                int nCount = 0;
                double sumAmpl = 0;
                double sumPhase = 0;
                float origValue = 0;

                for (; i < count; i++)
                {
                    // With no pending run, the next comparison is against the previous sample's
                    // frequency.
                    if (nCount == 0)
                        origValue = freqTemp[i - 1].m_Data;

                    // The comparison is against the run's first frequency rather than the previous
                    // sample, so values that wander but stay at or above that start all join the
                    // run.
                    if (freqTemp[i].m_Data >= origValue)
                    {
                        // Opening a run folds in the previous sample as its first member, which is
                        // why nCount is set to 1 before the increment.
                        if (nCount == 0)
                        {
                            origValue = freqTemp[i - 1].m_Data;
                            sumAmpl = amplTemp[i - 1].m_Data;
                            sumPhase = phaseTemp[i - 1].m_Data;
                            nCount = 1;
                        }
                        sumAmpl += amplTemp[i].m_Data;
                        sumPhase += phaseTemp[i].m_Data;
                        nCount++;
                    }
                    else
                    {
                        // A fall with no pending run keeps the previous sample unchanged; the
                        // current sample is looked at again on the next pass.
                        if (nCount == 0)
                        {
                            timeTemp[trueCount] = timeTemp[i - 1];
                            freqTemp[trueCount] = freqTemp[i - 1];
                            amplTemp[trueCount] = amplTemp[i - 1];
                            phaseTemp[trueCount] = phaseTemp[i - 1];
                        }
                        else
                        {
                            // The run collapses to one point with the time of its first sample (i
                            // - nCount), its opening frequency and averaged amplitude and phase,
                            // whose m_OK flags come from that first sample.
                            timeTemp[trueCount] = timeTemp[i - nCount];
                            freqTemp[trueCount].m_Data = origValue;
                            amplTemp[trueCount].m_Data = (float) (sumAmpl/nCount);

                            amplTemp[trueCount].m_OK = amplTemp[i - nCount].m_OK;

                            phaseTemp[trueCount].m_Data = (float) (sumPhase/nCount);
                            phaseTemp[trueCount].m_OK = phaseTemp[i - nCount].m_OK;
                            sumAmpl = 0;
                            sumPhase = 0;
                            nCount = 0;
                        }
                        // trueCount never passes the read index, since each kept point consumes at
                        // least one sample, so writing in place never overwrites a sample still to
                        // be read.
                        trueCount++;
                    }
                }

                // After the loop i equals count, so this stores the last sample or the last
                // pending run by the same rules; a tail of one sample simply keeps it.
                if (nCount == 0)
                {
                    timeTemp[trueCount] = timeTemp[i - 1];
                    freqTemp[trueCount] = freqTemp[i - 1];
                    amplTemp[trueCount] = amplTemp[i - 1];
                    phaseTemp[trueCount] = phaseTemp[i - 1];
                }
                else
                {
                    timeTemp[trueCount] = timeTemp[i - nCount];
                    freqTemp[trueCount].m_Data = origValue;
                    amplTemp[trueCount].m_Data = (float) (sumAmpl/nCount);
                    amplTemp[trueCount].m_OK = amplTemp[i - nCount].m_OK;
                    phaseTemp[trueCount].m_Data = (float) (sumPhase/nCount);
                    phaseTemp[trueCount].m_OK = phaseTemp[i - nCount].m_OK;
                }

                // timeTemp is compacted together with the values, each point keeping the time of
                // its first sample.
                Array.Resize(ref timeTemp, trueCount + 1);
                Array.Resize(ref freqTemp, trueCount + 1);
                Array.Resize(ref amplTemp, trueCount + 1);
                Array.Resize(ref phaseTemp, trueCount + 1);

                // Only the value arrays are reversed; timeTemp keeps the order of the slice, which
                // the range below uses for its first and last times.
                Array.Reverse(freqTemp);
                Array.Reverse(amplTemp);
                Array.Reverse(phaseTemp);

                #endregion

                time = timeTemp;
                freq = freqTemp;
                ampl = amplTemp;
                phase = phaseTemp;

                // The narrowed range runs from the peak sample's time to the last kept time and
                // reaches the caller through ref.
                timeRange = new KeyValuePair<DateTime, DateTime>(time[0], time[time.Length - 1]);

                return true;
            }

            /// <summary>
            /// Parameter-versus-frequency extraction: aligns the parameter samples onto the
            /// frequency timestamps, then bins them by frequency. It reads timeRange but does not
            /// assign it, so the caller's range comes back unchanged. With stopway search on it
            /// throws instead of returning false.
            /// </summary>
            public bool GetDynamicTrackDataArrays(uint idFreqParameter, uint idParameter, ref KeyValuePair<DateTime, DateTime> timeRange, out DateTime[] time, out ApftvTrendData[] freq, out ApftvTrendData[] param)
            {
                time = null;
                freq = null;
                param = null;

                DateTime[] timeArrayCommon;
                ApftvTrendData[] freqArrayCommon;
                List<ApftvTrendData>[] paramArrayCommon;

                if (!GetAlignedDataArrays(idFreqParameter, idParameter, timeRange, out timeArrayCommon, out freqArrayCommon, out paramArrayCommon))
                    return false;

                if (!m_DataModel.UseStopwaySearch)
                {
                    // The list overload takes time, param, freq and fills time, param, freq in
                    // that order.
                    SliceArrays(timeArrayCommon, paramArrayCommon, freqArrayCommon, out time, out param, out freq, DataController.TrackDataLoader.m_Resolution);
                    return true;
                }

                throw new Exception("ApfTrendView is not adapted to display the stopway!!!");
            }

            /// <summary>
            /// Wraps one timestamp as the DataTime of a new data-attributes object.
            /// </summary>
            private static CoAstdDict_DataAttributes GetDataAttributes(DateTime time)
            {
                CoAstdDict_DataAttributes attributes = new CoAstdDict_DataAttributesClass();
                IAstdDict_DataAttributes attributesInterface = (IAstdDict_DataAttributes)attributes;
                attributesInterface.DataTime = time;

                return attributes;
            }

            /// <summary>
            /// Builds a record set with exactly one record: AddEmptyRecord is called first so index
            /// 0 exists for the setters.
            /// </summary>
            private static CoAstdDict_TrackRecordsClass GetStaticTrackDataArray(float ampl, float freq, float phase)
            {
                CoAstdDict_TrackRecordsClass records = new CoAstdDict_TrackRecordsClass();
                IAstdDict_OLETrackRecords recordsInterface = (IAstdDict_OLETrackRecords)records;
                recordsInterface.AddEmptyRecord();
                recordsInterface.set_Ampl(0, ampl);
                recordsInterface.set_Freq(0, freq);
                recordsInterface.set_Phase(0, phase);

                return records;
            }

            /// <summary>
            /// Returns null for any null array or differing lengths; otherwise OLE_Alloc receives
            /// the point count and record i is written from the i-th amplitude, frequency and phase
            /// values. The m_OK flags are not carried into the records.
            /// </summary>
            private static CoAstdDict_TrackRecordsClass GetDynamicTrackDataArray(ApftvTrendData[] ampl, ApftvTrendData[] freq, ApftvTrendData[] phase)
            {
                if (ampl == null || freq == null || phase == null)
                    return null;

                if (ampl.Length != freq.Length || ampl.Length != phase.Length)
                    return null;
                
                CoAstdDict_TrackRecordsClass records = new CoAstdDict_TrackRecordsClass();
                IAstdDict_OLETrackRecords recordsInterface = (IAstdDict_OLETrackRecords)records;
                recordsInterface.OLE_Alloc(freq.Length);

                for (int i = 0; i < freq.Length; i++)
                {
                    recordsInterface.set_Ampl(i, ampl[i].m_Data);
                    recordsInterface.set_Freq(i, freq[i].m_Data);
                    recordsInterface.set_Phase(i, phase[i].m_Data);
                }

                return records;
            }

            #endregion
        }

        #endregion

        #region Fields

        private readonly DataModel m_DataModel;
        private readonly TrendViewDataModel m_TrendViewDataModel;

        /// <summary>
        /// Not readonly: both loaders are replaced on every model update so that the trend loader's
        /// captured family data and unit cache match the model.
        /// </summary>
        private TrendDataLoader m_TrendDataLoader;
        private TrackDataLoader m_TrackDataLoader;

        /// <summary>
        /// Kept so their events can be subscribed to; the forms raise ControlAdded and
        /// ControlRemoved for the child views that drive conversions.
        /// </summary>
        private readonly ParameterDependenceFromTimeView m_ParameterDependenceFromTimeView;
        private readonly ParameterDependenceFromFreqForm m_ParameterDependenceFromFreqForm;
        private readonly StationaryTrackForm m_StationaryTrackForm;
        private readonly DynamicTrackForm m_DynamicTrackForm;

        #endregion

        #region Properties

        /// <summary>
        /// Exposes the frequency unit recorded by the most recent stationary extraction of any
        /// TrackDataLoader; before the first one it is Hz.
        /// </summary>
        public static EN_UNIT_TYPES_tag FrequencyUnitID
        {
            get { return TrackDataLoader.FrequencyUnitID; }
        }

        #endregion

        #region Life cycle

        /// <summary>
        /// The loaders are built before SubscribeToEvents so any handler that runs later finds them
        /// in place. The trend loader captures the model's FamilyData as it is at this moment.
        /// </summary>
        public DataController(
            DataModel dataModel,
            TrendViewDataModel trendViewDataModel,
            ParameterDependenceFromTimeView parameterDependenceFromTimeView,
            ParameterDependenceFromFreqForm parameterDependenceFromFreqForm,
            StationaryTrackForm stationaryTrackForm,
            DynamicTrackForm dynamicTrackForm)
        {
            m_DataModel = dataModel;
            m_TrendViewDataModel = trendViewDataModel;

            m_ParameterDependenceFromTimeView = parameterDependenceFromTimeView;
            m_ParameterDependenceFromFreqForm = parameterDependenceFromFreqForm;
            m_StationaryTrackForm = stationaryTrackForm;
            m_DynamicTrackForm = dynamicTrackForm;

            m_TrackDataLoader = new TrackDataLoader(m_DataModel);
            m_TrendDataLoader = new TrendDataLoader(
                m_DataModel.FamilyData,
                m_TrackDataLoader);

            SubscribeToEvents();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Clears the model through its IApftvo_Data view, then calls Commit through
        /// IApftvo_Update; both calls reach the same model object.
        /// </summary>
        public void ClearFamilyData()
        {
            IApftvo_Data apftvData = m_DataModel;

            apftvData.Clear();

            IApftvo_Update apftvUpdate = m_DataModel;
            apftvUpdate.Commit();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Form-level ControlAdded and ControlRemoved events attach and detach the child views'
        /// ParameterChanged handlers, so a view drives conversions only while it sits on its form.
        /// The model's AfterUpdate and the time view's range and cursor events are subscribed
        /// directly.
        /// </summary>
        private void SubscribeToEvents()
        {
            m_ParameterDependenceFromFreqForm.ControlAdded       += ParameterDependenceFromFreqForm_ControlAdded;
            m_ParameterDependenceFromFreqForm.ControlRemoved     += ParameterDependenceFromFreqForm_ControlRemoved;

            m_StationaryTrackForm.ControlAdded                   += StationaryTrackForm_ControlAdded;
            m_StationaryTrackForm.ControlRemoved                 += StationaryTrackForm_ControlRemoved;

            m_DynamicTrackForm.ControlAdded                      += DynamicTrackForm_ControlAdded;
            m_DynamicTrackForm.ControlRemoved                    += DynamicTrackForm_ControlRemoved;

            m_DataModel.AfterUpdate                              += DataModel_AfterUpdate;

            m_ParameterDependenceFromTimeView.ActiveTimeRangeChanged   += ParameterDependenceFromTimeView_ActiveTimeRangeChanged;
            m_ParameterDependenceFromTimeView.CursorPositionChanged    += ParameterDependenceFromTimeView_CursorPositionChanged;
        }

        /// <summary>
        /// Refreshes the three parameter lists offered for the given range: stationary track
        /// amplitudes, parameters for the frequency dependence, and dynamic track amplitudes. The
        /// dynamic list runs a full extraction per track set, so it is the costly part of each
        /// refresh.
        /// </summary>
        private void UpdateParameterDynamicLists(KeyValuePair<DateTime, DateTime> timeRange)
        {
            IApftvo_ConvertedData apftvData = m_DataModel;

            apftvData.SetParametersForStationaryTrack(m_TrackDataLoader.GetAmplParametersForStationaryTrack(timeRange));
            apftvData.SetParametersForDependenceFromFreq(m_TrendDataLoader.GetFreqParametersList(timeRange));
            apftvData.SetParametersForDynamicTrack(m_TrackDataLoader.GetAmplParametersForDynamicTrack(timeRange));
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Detaches from a DynamicTrackView leaving the form; controls of other types are ignored.
        /// </summary>
        private void DynamicTrackForm_ControlRemoved(object sender, ControlEventArgs e)
        {
            DynamicTrackView valueSelector = e.Control as DynamicTrackView;
            if (valueSelector == null)
                return;

            valueSelector.ParameterChanged -= DynamicTrackView_ParameterChanged;
        }

        /// <summary>
        /// Attaches to each DynamicTrackView added to the form; the ControlRemoved handler above
        /// undoes this when it leaves.
        /// </summary>
        private void DynamicTrackForm_ControlAdded(object sender, ControlEventArgs e)
        {
            DynamicTrackView valueSelector = e.Control as DynamicTrackView;
            if (valueSelector == null)
                return;

            valueSelector.ParameterChanged += DynamicTrackView_ParameterChanged;
        }

        /// <summary>
        /// Detaches from a StationaryTrackView leaving the form; other controls are ignored.
        /// </summary>
        private void StationaryTrackForm_ControlRemoved(object sender, ControlEventArgs e)
        {
            StationaryTrackView valueSelector = e.Control as StationaryTrackView;
            if (valueSelector == null)
                return;

            valueSelector.ParameterChanged -= StationaryTrackView_ParameterChanged;
        }

        /// <summary>
        /// Attaches to each StationaryTrackView added, paired with the removal handler above.
        /// </summary>
        private void StationaryTrackForm_ControlAdded(object sender, ControlEventArgs e)
        {
            StationaryTrackView valueSelector = e.Control as StationaryTrackView;
            if (valueSelector == null)
                return;
            
            valueSelector.ParameterChanged += StationaryTrackView_ParameterChanged;
        }

        /// <summary>
        /// Detaches from a ParameterDependenceFromFreqView leaving the form; other controls are
        /// ignored.
        /// </summary>
        private void ParameterDependenceFromFreqForm_ControlRemoved(object sender, ControlEventArgs e)
        {
            ParameterDependenceFromFreqView valueSelector = e.Control as ParameterDependenceFromFreqView;
            if (valueSelector == null)
                return;

            valueSelector.ParameterChanged -= ParameterDependenceFromFreqView_Changed;
        }

        /// <summary>
        /// Attaches to each ParameterDependenceFromFreqView added, paired with the removal handler
        /// above.
        /// </summary>
        private void ParameterDependenceFromFreqForm_ControlAdded(object sender, ControlEventArgs e)
        {
            ParameterDependenceFromFreqView valueSelector = e.Control as ParameterDependenceFromFreqView;
            if (valueSelector == null)
                return;

            valueSelector.ParameterChanged += ParameterDependenceFromFreqView_Changed;
        }

        /// <summary>
        /// Runs after each model update: rebuilds both loaders around the current FamilyData,
        /// publishes the time-based dependence family, then refreshes the parameter lists for the
        /// model's active time range. The rebuild must come first because the old trend loader
        /// still refers to the previous family data and unit cache.
        /// </summary>
        private void DataModel_AfterUpdate(object sender, UpdateEventArgs e)
        {
            IApftvo_ConvertedData apftvData = m_DataModel;

            m_TrackDataLoader = new TrackDataLoader(m_DataModel);
            m_TrendDataLoader = new TrendDataLoader(
                m_DataModel.FamilyData,
                m_TrackDataLoader);

            apftvData.SetParameterDependenceFromTime(m_TrendDataLoader.GetParameterDependenceFromTime());

            UpdateParameterDynamicLists(m_DataModel.ActiveTimeRange);
        }

        /// <summary>
        /// Stores the new range in the model before refreshing the lists for that same range, so
        /// the model and the offered lists agree.
        /// </summary>
        private void ParameterDependenceFromTimeView_ActiveTimeRangeChanged(object sender, ValueChangedEventArgs<KeyValuePair<DateTime, DateTime>> e)
        {
            IApftvo_ConvertedData apftvData = m_DataModel;

            apftvData.SetActiveTimeRange(e.NewValue);

            UpdateParameterDynamicLists(e.NewValue);
        }
        
        /// <summary>
        /// Forwards the cursor time to whatever is subscribed to the trend view's
        /// CursorPositionChanged. The delegate is read into a local once so the null check and the
        /// call use the same value.
        /// </summary>
        private void ParameterDependenceFromTimeView_CursorPositionChanged(object sender, ValueChangedEventArgs<DateTime> e)
        {
            Apftvo_TrendsViewCursorPositionChangedDelegate callback =
                (m_TrendViewDataModel.Events as TrendsViewEvents).CursorPositionChanged;

            if (callback != null)
                callback(this, new TrendsViewCursorPositionChangedEventArgs(e.NewValue));
        }

        /// <summary>
        /// e.NewValue.Key is the parameter and e.NewValue.Value the argument. A copy of the active
        /// range goes in by ref, and the range that comes back is published as the dynamic track's
        /// active range after the family itself.
        /// </summary>
        private void ParameterDependenceFromFreqView_Changed(object sender, ValueChangedEventArgs<KeyValuePair<uint, uint>> e)
        {
            IApftvo_ConvertedData apftvData = m_DataModel;

            KeyValuePair<DateTime, DateTime> timeRange = m_DataModel.ActiveTimeRange;

            apftvData.SetParameterDependenceFromFreq(m_TrendDataLoader.GetParameterDependenceFromParameter(e.NewValue.Key, e.NewValue.Value, ref timeRange));
            apftvData.SetDynamicTrackActiveTimeRange(timeRange);
        }

        /// <summary>
        /// Publishes the property, custom property and track for the selected parameter; each is
        /// computed on its own, and a null from any of them is passed on as it is.
        /// </summary>
        private void StationaryTrackView_ParameterChanged(object sender, ValueChangedEventArgs<uint> e)
        {
            IApftvo_ConvertedData apftvData = m_DataModel;

            apftvData.SetStationaryTrackParamProp(m_TrackDataLoader.GetParamProp(e.NewValue));
            apftvData.SetStationaryTrackParamCustomProp(m_TrackDataLoader.GetStationaryParamCustomProp(e.NewValue));
            apftvData.SetStationaryTrack(m_TrackDataLoader.GetStationaryTrack(e.NewValue, m_DataModel.ActiveTimeRange));
        }

        /// <summary>
        /// The track is built for the model's active range, and the range the extraction settled
        /// on, or the default pair when it failed, becomes the dynamic track's active range.
        /// </summary>
        private void DynamicTrackView_ParameterChanged(object sender, ValueChangedEventArgs<uint> e)
        {
            IApftvo_ConvertedData apftvData = m_DataModel;

            apftvData.SetDynamicTrackParamProp(m_TrackDataLoader.GetParamProp(e.NewValue));

            KeyValuePair<DateTime,DateTime> timeRange;
            apftvData.SetDynamicTrack(m_TrackDataLoader.GetDynamicTrack(e.NewValue, m_DataModel.ActiveTimeRange, out timeRange));

            apftvData.SetDynamicTrackActiveTimeRange(timeRange);
        }

        #endregion
    }
}
