/*
 * Describes an absolute-band parameter for the property editor as seven properties: description
 * name, band type, unit, a calculated flag, low and high frequency, and a thresholds group. The
 * constructor builds each one, using the shared info object where needed, and appends it to
 * propertyDescriptors. It then links the two frequencies to each other and sets the
 * parameter-properties category.
 */
namespace Zenledor.PointEditors
{
    using System;
    using Zenledor.DomainObjects;
    
    internal class PPEAbsBandParameterProperties : BasePropertyObject
    {
        private PPEParametersPropertiesInfoDO info;
        
        public PPEPropertyDescName DescName;
        
        public PPEPropertyBandType Type;
        
        public PEPropertyUnitType UnitType;
        
        public BooleanProperty IsCalculated;
        
        public PPEPropertyLowFrequency LowFrequency;
        
        public PPEPropertyHighFrequency HighFrequency;
        
        public PPEPropertiesGrThresholds Thresholds;
        
        public PPEAbsBandParameterProperties(PPEParametersPropertiesInfoDO info)
        {
            this.info = info;
            this.DescName = new PPEPropertyDescName("PropDescName", "PropDescNameDesc", info.UsedDescNames);
            this.propertyDescriptors.Add(this.DescName);
            this.Type = new PPEPropertyBandType("PropParamType", "PropParamTypeDesc", info.BandTypesDic);
            this.propertyDescriptors.Add(this.Type);
            // Unit choices are info.UnitsDic passed through DataHelper.FilterDictionary with
            // info.Units, not the full dictionary.
            this.UnitType = new PEPropertyUnitType("PropUnitType", "PropUnitTypeParamDesc", DataHelper.FilterDictionary<UnitTypes>(info.UnitsDic, info.Units));
            this.propertyDescriptors.Add(this.UnitType);
            this.IsCalculated = new BooleanProperty("PropIsCalculated", "PropParamIsCalculatedDesc");
            this.propertyDescriptors.Add(this.IsCalculated);
            this.LowFrequency = new PPEPropertyLowFrequency("PropFreqLow", "PropFreqLowBandDesc");
            this.propertyDescriptors.Add(this.LowFrequency);
            this.HighFrequency = new PPEPropertyHighFrequency("PropFreqHigh", "PropFreqHighBandDesc");
            this.propertyDescriptors.Add(this.HighFrequency);
            // The thresholds group receives the whole info object rather than a single list from
            // it.
            this.Thresholds = new PPEPropertiesGrThresholds("PropGrThresholds", "PropGrThresholdsDesc", info);
            this.propertyDescriptors.Add(this.Thresholds);
            // Each frequency bound gets a reference to the other, which can only happen once both
            // objects exist.
            this.LowFrequency.HighFrequency = this.HighFrequency;
            this.HighFrequency.LowFrequency = this.LowFrequency;
            this.SetCategory(ResourceLoaderStr.GetString("CategoryParameterProps"));
        }
    }
}
