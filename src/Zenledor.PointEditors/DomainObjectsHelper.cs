/*
 * Static helpers for domain objects used by the point editors. PCEDataHelper maps measurement
 * directions to their paired direction and default angle, and supplies the allowed angle lists.
 * DataHelper looks up and filters PERefTItem dictionaries by ID, reorders filters, picks bands by
 * type, and builds localized band-type dictionaries from ResourceLoaderStr. It also normalizes
 * parameters in place: it clears NaN alarm and warning thresholds and resets identifiers to
 * Guid.Empty. There is no shared state, and each dictionary or list is built fresh on every call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zenledor.DomainObjects;

namespace Zenledor.PointEditors
{
    #region PE DO Helper

    /// <summary>
    /// Standard methods for working with domain objects
    /// </summary>
    abstract class PCEDataHelper
    {
        /// <summary>
        /// AP pairs with ZM and X pairs with Y, in both directions. Every other direction,
        /// including Rad and Axial itself, maps to Axial.
        /// </summary>
        public static DirectionTypes GetPairDirection(DirectionTypes direction)
        {
            switch (direction)
            {
                case DirectionTypes.AP: return DirectionTypes.ZM;
                case DirectionTypes.ZM: return DirectionTypes.AP;

                case DirectionTypes.X: return DirectionTypes.Y;
                case DirectionTypes.Y: return DirectionTypes.X;
            }
            return DirectionTypes.Axial;
        }

        /// <summary>
        /// AP yields 90, X yields 45 and Y yields 135 degrees. ZM, Rad and every unlisted direction
        /// yield 0.
        /// </summary>
        public static int GetDefaultAngle(DirectionTypes direction)
        {
            switch (direction)
            {
                case DirectionTypes.AP: return 90;
                case DirectionTypes.ZM: return 0;
                case DirectionTypes.Rad: return 0;

                case DirectionTypes.X: return 45;
                case DirectionTypes.Y: return 135;
            }
            return 0;
        }

        public static List<int> GetDirectionVertAngles()
        {
            // A new list is built on each call, so a caller may change the result without
            // affecting other callers.
            return new List<int>(new int[] { 90, 270 });
        }

        public static List<int> GetDirectionHorAngles()
        {
            return new List<int>(new int[] { 0, 180 });
        }

        public static List<int> GetDirectionRadXAngles()
        {
            return new List<int>(new int[] { 0, 45, 90, 135, 180, 225, 270, 315 });
        }

        /// <summary>
        /// Gives the Y angles 90 degrees away from the X angle that stay inside 0..315. For
        /// example, 0 gives [90], 45 gives [135], 270 gives [180] and 315 gives [225]. Any other
        /// value gives both neighbours: 90 gives [0, 180] and 225 gives [135, 315].
        /// </summary>
        public static List<int> GetDirectionRadYAngles(int radXAngle)
        {
            List<int> res = new List<int>();
            switch (radXAngle)
            {
                case 0:
                case 45:
                    res.Add(radXAngle + 90);
                    break;
                case 270:
                case 315:
                    res.Add(radXAngle - 90);
                    break;
                default:
                    res.Add(radXAngle - 90);
                    res.Add(radXAngle + 90);
                    break;
            }
            return res;
        }

    }

    abstract class DataHelper
    {

        /// <summary>
        /// Linear search for the first non-null item with a matching ID. Returns null when the
        /// dictionary is null or nothing matches.
        /// </summary>
        public static PERefTItem GetFromDictionary(PERefTItem[] dictionary, int itemID)
        {
            if (dictionary != null)
                foreach (PERefTItem i in dictionary)
                    if (i != null && i.ID == itemID)
                        return i;
            return null;
        }

        public static string GetShortNameFromDictionary(PERefTItem[] dictionary, int itemID)
        {
            PERefTItem item = GetFromDictionary(dictionary, itemID);
            // Returns null when the ID is absent, which callers cannot tell apart from a found
            // item whose ShortName is null.
            return item != null ? item.ShortName : null;
        }

        /// <summary>
        /// A null filter means no filtering and returns the dictionary instance itself. Otherwise
        /// each filter value is converted with Convert.ToInt32, and the result follows the filter's
        /// order, not the dictionary's. For example, filter [3, 1] over items with IDs 1, 2, 3
        /// gives [item 3, item 1]. A repeated filter value adds its items again.
        /// </summary>
        public static PERefTItem[] FilterDictionary<T>(PERefTItem[] dictionary, List<T> filter)
        {
            if(filter == null)
                return dictionary;
            if (dictionary != null)
            {
                List<PERefTItem> refe = new List<PERefTItem>();
                foreach (T item in filter)
                    foreach (PERefTItem i in dictionary)
                        if (i.ID == Convert.ToInt32(item))
                            refe.Add(i);
                return refe.ToArray();
            }
            return null;
        }

        public static List<T> GetFilterObject<T>(List<T> filter)
        {
            // Turns a null filter into an empty list so callers can iterate or add without a null
            // check. A non-null filter is returned as the same instance.
            if (filter == null)
                return new List<T>();
            return filter;
        }

        /// <summary>
        /// Fixed display order AP, ZM, X, Y, Rad. Axial is absent, so reordering a filter with this
        /// list drops any Axial entry.
        /// </summary>
        public static List<DirectionTypes> GetDirectionTypesOrder()
        {
            List<DirectionTypes> list = new List<DirectionTypes>();
            list.Add(DirectionTypes.AP);
            list.Add(DirectionTypes.ZM);
            list.Add(DirectionTypes.X);
            list.Add(DirectionTypes.Y);
            list.Add(DirectionTypes.Rad);
            return list;
        }

        /// <summary>
        /// Rearranges the filter into the sequence given by order, comparing with Equals. Items
        /// missing from order are dropped, and duplicates in either list repeat in the result. For
        /// example, filter [Rad, AP] with the direction order gives [AP, Rad]. A null filter or
        /// null order returns the filter unchanged.
        /// </summary>
        public static List<T> ReorderFilter<T>(List<T> filter, List<T> order)
        {
            if (filter == null || order == null)
                return filter;
            List<T> result = new List<T>();
            foreach (T item1 in order)
                foreach (T item2 in filter)
                    if (item1.Equals(item2))
                        result.Add(item2);
            return result;
        }

        public static bool BandTypeIsRelative(BandTypes bandType)
        {
            // Only Relative and RelativePercent count as relative. Absolute and Remainder do not.
            return (bandType == BandTypes.Relative || bandType == BandTypes.RelativePercent);
        }

        /// <summary>
        /// Returns the first band that is non-null and has non-null Properties, or null when none
        /// qualifies or the list is null.
        /// </summary>
        public static PEBandDO GetFirstBandDO(List<PEBandDO> bands)
        {
            if (bands != null)
                foreach(PEBandDO band in bands)
                    if (band != null && band.Properties != null)
                        return band;
            return null;
        }

        /// <summary>
        /// Same scan as GetFirstBandDO, but also requires a matching BandType. Only the first match
        /// is returned.
        /// </summary>
        public static PEBandDO GetByTypeBandDO(List<PEBandDO> bands, BandTypes type)
        {
            if (bands != null)
                foreach (PEBandDO band in bands)
                    if (band != null && band.Properties != null && band.Properties.BandType == type)
                        return band;
            return null;
        }

        /// <summary>
        /// Builds the choices for a signal's band type. An optional "undefined" entry with ID -1
        /// comes first. Then come Absolute, Relative and RelativePercent, in that order, each only
        /// if bands contains a band of that type. ShortName always copies the localized Name. With
        /// no matching bands and includeBySignal false, the array is empty.
        /// </summary>
        public static PERefTItem[] GetSignalBandTypesDictionaty(bool includeBySignal, List<PEBandDO> bands)
        {
            List<PERefTItem> list = new List<PERefTItem>();

            if (includeBySignal)
            {
                PERefTItem item = new PERefTItem();
                item.ID = -1;
                item.Name = ResourceLoaderStr.GetString("SignalBandTypeUndefined");
                item.ShortName = item.Name;
                list.Add(item);
            }
            if (GetByTypeBandDO(bands, BandTypes.Absolute) != null)
            {
                PERefTItem item = new PERefTItem();
                item.ID = (int)BandTypes.Absolute;
                item.Name = ResourceLoaderStr.GetString("SignalBandTypeAbsolute");
                item.ShortName = item.Name;
                list.Add(item);
            }
            if (GetByTypeBandDO(bands, BandTypes.Relative) != null)
            {
                PERefTItem item = new PERefTItem();
                item.ID = (int)BandTypes.Relative;
                item.Name = ResourceLoaderStr.GetString("SignalBandTypeRelative");
                item.ShortName = item.Name;
                list.Add(item);
            }
            if (GetByTypeBandDO(bands, BandTypes.RelativePercent) != null)
            {
                PERefTItem item = new PERefTItem();
                item.ID = (int)BandTypes.RelativePercent;
                item.Name = ResourceLoaderStr.GetString("SignalBandTypeRelativePercent");
                item.ShortName = item.Name;
                list.Add(item);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Unlike the signal variant, lists all four band types unconditionally, in the order
        /// Absolute, Relative, RelativePercent, Remainder.
        /// </summary>
        public static PERefTItem[] GetBandTypesDictionaty()
        {
            List<PERefTItem> list = new List<PERefTItem>();

            PERefTItem item = new PERefTItem();
            item.ID = (int)BandTypes.Absolute;
            item.Name = ResourceLoaderStr.GetString("BandTypeAbsolute");;
            item.ShortName = item.Name;
            list.Add(item);
            
            item = new PERefTItem();
            item.ID = (int)BandTypes.Relative;
            item.Name = ResourceLoaderStr.GetString("BandTypeRelative");
            item.ShortName = item.Name;
            list.Add(item);
            
            item = new PERefTItem();
            item.ID = (int)BandTypes.RelativePercent;
            item.Name = ResourceLoaderStr.GetString("BandTypeRelativePercent");
            item.ShortName = item.Name;
            list.Add(item);

            item = new PERefTItem();
            item.ID = (int)BandTypes.Remainder;
            item.Name = ResourceLoaderStr.GetString("BandTypeRemainder");
            item.ShortName = item.Name;
            list.Add(item);

            return list.ToArray();
        }

        /// <summary>
        /// Only the two relative band types, each with its own resource name.
        /// </summary>
        public static PERefTItem[] GetKMBandTypesDictionaty() 
        {
            List<PERefTItem> list = new List<PERefTItem>();

            PERefTItem item = new PERefTItem();
            item.ID = (int)BandTypes.Relative;
            item.Name = ResourceLoaderStr.GetString("KMBandTypeRelative");
            item.ShortName = item.Name;
            list.Add(item);

            item = new PERefTItem();
            item.ID = (int)BandTypes.RelativePercent;
            item.Name = ResourceLoaderStr.GetString("KMBandTypeRelativePercent");
            item.ShortName = item.Name;
            list.Add(item);

            return list.ToArray();
        }

        /// <summary>
        /// Maps a value type to its localized display string. An unlisted type returns an empty
        /// string rather than null.
        /// </summary>
        public static string GetValueTypeString(ValueTypes valueType)
        {
            switch (valueType)
            {
                case ValueTypes.Rms: return ResourceLoaderStr.GetString("ValueTypeRms");
                case ValueTypes.Peak: return ResourceLoaderStr.GetString("ValueTypePeak");
                case ValueTypes.PeakPeak: return ResourceLoaderStr.GetString("ValueTypePeakPeak");
                case ValueTypes.Average: return ResourceLoaderStr.GetString("ValueTypeAverage");
                case ValueTypes.Remainder: return ResourceLoaderStr.GetString("ValueTypeRemainder");
                case ValueTypes.ExpressionValue: return ResourceLoaderStr.GetString("ValueTypeFormula");
                case ValueTypes.Crest: return ResourceLoaderStr.GetString("ValueTypeCrest");
                case ValueTypes.Kurtosis: return ResourceLoaderStr.GetString("ValueTypeKurtosis");
                case ValueTypes.Skewness: return ResourceLoaderStr.GetString("ValueTypeSkewness");
                case ValueTypes.ModulationFactor: return ResourceLoaderStr.GetString("ValueTypeModulationFactor");
                case ValueTypes.EqPeak: return ResourceLoaderStr.GetString("ValueTypeEqPeak");
                case ValueTypes.EqPeakPeak: return ResourceLoaderStr.GetString("ValueTypeEqPeakPeak");
                case ValueTypes.WaveRms: return ResourceLoaderStr.GetString("ValueTypeWaveRms");
            }
            return "";
        }

        /// <summary>
        /// NaN marks a threshold that has no value. In each non-null region, every one of the four
        /// levels that is NaN gets its Have flag cleared and its value set to 0, so later code sees
        /// a finite number. Levels that are not NaN keep both their value and their flag.
        /// </summary>
        public static void CorrectDefaultThresholdsValues(PEParameterDO parameter)
        {
            if (parameter != null && parameter.ParamRegions != null)
                foreach (PEParamRegionDO region in parameter.ParamRegions)
                    if (region != null && region.Properties != null)
                    {
                        if (float.IsNaN(region.Properties.LowAlarmLevel))
                        {
                            region.Properties.HaveLowAlarmLevel = false;
                            region.Properties.LowAlarmLevel = 0;
                        }
                        if (float.IsNaN(region.Properties.HighAlarmLevel))
                        {
                            region.Properties.HaveHighAlarmLevel = false;
                            region.Properties.HighAlarmLevel = 0;
                        }
                        if (float.IsNaN(region.Properties.LowWarningLevel))
                        {
                            region.Properties.HaveLowWarningLevel = false;
                            region.Properties.LowWarningLevel = 0;
                        }
                        if (float.IsNaN(region.Properties.HighWarningLevel))
                        {
                            region.Properties.HaveHighWarningLevel = false;
                            region.Properties.HighWarningLevel = 0;
                        }
                    }
        }

        /// <summary>
        /// Sets the identifier to Guid.Empty on the parameter's own Properties, chosen by its
        /// runtime type: band, monitoring formula or calculated parameter. It does the same for
        /// every region. For a band, it also descends into its Phase.
        /// </summary>
        public static void ResetIdentifiers(PEParameterDO parameter)
        {
            if (parameter != null)
            {
                PEBandDO band = parameter as PEBandDO;
                if (band != null)
                {
                    if (band.Properties != null)
                        band.Properties.Identifier = Guid.Empty;
                    // Recursive call; a null Phase stops at the null check at the top of this
                    // method.
                    ResetIdentifiers(band.Phase);
                }

                PEMonitoringFormulaDO monFormula = parameter as PEMonitoringFormulaDO;
                if (monFormula != null && monFormula.Properties != null)
                    monFormula.Properties.Identifier = Guid.Empty;

                PECalcParameterDO calcParameter = parameter as PECalcParameterDO;
                if (calcParameter != null && calcParameter.Properties != null)
                    calcParameter.Properties.Identifier = Guid.Empty;

                if (parameter.ParamRegions != null)
                    foreach (PEParamRegionDO region in parameter.ParamRegions)
                        if (region != null && region.Properties != null)
                            region.Properties.Identifier = Guid.Empty;
            }
        }
    }

    #endregion
}
