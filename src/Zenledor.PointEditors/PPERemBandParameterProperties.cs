/*
 * Describes a band parameter for the property editor with description name, band type, unit,
 * calculated flag, low and high frequency, a list of excluded bands and a thresholds group. Each
 * is created, using the shared info object where needed, and appended to propertyDescriptors. The
 * frequencies are then linked to the band type and to each other, and the parameter-properties
 * category is set.
 */
namespace Zenledor.PointEditors
{
    using System;
    using Zenledor.DomainObjects;
    
    internal class PPERemBandParameterProperties : BasePropertyObject
    {
        private PPEParametersPropertiesInfoDO info;
        
        public PPEPropertyDescName DescName;
        
        public PPEPropertyBandType Type;
        
        public PEPropertyUnitType UnitType;
        
        public BooleanProperty IsCalculated;
        
        public PPEPropertyLowFrequency LowFrequency;
        
        public PPEPropertyHighFrequencyRem HighFrequency;
        
        public PPEPropertyExcludedBands ExcludedBands;
        
        public PPEPropertiesGrThresholds Thresholds;
        
        public PPERemBandParameterProperties(PPEParametersPropertiesInfoDO info)
        {
            this.info = info;
            this.DescName = new PPEPropertyDescName("PropDescName", "PropDescNameDesc", info.UsedDescNames);
            this.propertyDescriptors.Add(this.DescName);
            this.Type = new PPEPropertyBandType("PropParamType", "PropParamTypeDesc", info.BandTypesDic);
            this.propertyDescriptors.Add(this.Type);
            this.UnitType = new PEPropertyUnitType("PropUnitType", "PropUnitTypeParamDesc", DataHelper.FilterDictionary<UnitTypes>(info.UnitsDic, info.Units));
            this.propertyDescriptors.Add(this.UnitType);
            this.IsCalculated = new BooleanProperty("PropIsCalculated", "PropParamIsCalculatedDesc");
            this.propertyDescriptors.Add(this.IsCalculated);
            this.LowFrequency = new PPEPropertyLowFrequency("PropFreqLow", "PropFreqLowBandDesc");
            this.propertyDescriptors.Add(this.LowFrequency);
            // The high frequency is the PPEPropertyHighFrequencyRem variant and, unlike the low
            // one, receives the info object.
            this.HighFrequency = new PPEPropertyHighFrequencyRem("PropFreqHigh", "PropFreqHighBandDesc", info);
            this.propertyDescriptors.Add(this.HighFrequency);
            // Excluded bands takes nothing from info and is built from its name and description
            // keys alone.
            this.ExcludedBands = new PPEPropertyExcludedBands("PropExcludedBands", "PropExcludedBandsDesc");
            this.propertyDescriptors.Add(this.ExcludedBands);
            this.Thresholds = new PPEPropertiesGrThresholds("PropGrThresholds", "PropGrThresholdsDesc", info);
            this.propertyDescriptors.Add(this.Thresholds);
            // Both frequencies get the band type and each other, which needs both objects to exist
            // first.
            this.LowFrequency.Type = this.Type;
            this.LowFrequency.HighFrequency = this.HighFrequency;
            this.HighFrequency.Type = this.Type;
            this.HighFrequency.LowFrequency = this.LowFrequency;
            this.SetCategory(ResourceLoaderStr.GetString("CategoryParameterProps"));
        }
    }
}
