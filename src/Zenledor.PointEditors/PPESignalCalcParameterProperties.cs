/*
 * Describes a parameter for the property editor with description name, parameter type, unit,
 * calculated flag, a frequency-band group and a thresholds group. Each is appended to
 * propertyDescriptors, and the info object is kept and exposed read-only through Info. The band
 * type and frequency wiring lives inside the frequency-band group, so this constructor sets up no
 * links between properties.
 */
namespace Zenledor.PointEditors
{
    using System;
    using Zenledor.DomainObjects;
    
    internal class PPESignalCalcParameterProperties : BasePropertyObject
    {
        private PPEParametersPropertiesInfoDO m_Info;
        
        public PPEPropertyDescName DescName;
        
        public PPEPropertyParamType Type;
        
        public PEPropertyUnitType UnitType;
        
        public BooleanProperty IsCalculated;
        
        public PPEPropertiesGrFreqBand FreqBand;
        
        public PPEPropertiesGrThresholds Thresholds;
        
        public PPESignalCalcParameterProperties(PPEParametersPropertiesInfoDO info)
        {
            this.m_Info = info;
            this.DescName = new PPEPropertyDescName("PropDescName", "PropDescNameDesc", info.UsedDescNames);
            this.propertyDescriptors.Add(this.DescName);
            // Unlike the band parameters' type, this type property takes no dictionary from info.
            this.Type = new PPEPropertyParamType("PropParamType", "PropParamTypeDesc");
            this.propertyDescriptors.Add(this.Type);
            this.UnitType = new PEPropertyUnitType("PropUnitType", "PropUnitTypeParamDesc", DataHelper.FilterDictionary<UnitTypes>(info.UnitsDic, info.Units));
            this.propertyDescriptors.Add(this.UnitType);
            this.IsCalculated = new BooleanProperty("PropIsCalculated", "PropParamIsCalculatedDesc");
            this.propertyDescriptors.Add(this.IsCalculated);
            this.FreqBand = new PPEPropertiesGrFreqBand("PropGrFreqBand", "PropGrFreqBandDesc", info);
            this.propertyDescriptors.Add(this.FreqBand);
            this.Thresholds = new PPEPropertiesGrThresholds("PropGrThresholds", "PropGrThresholdsDesc", info);
            this.propertyDescriptors.Add(this.Thresholds);
            this.SetCategory(ResourceLoaderStr.GetString("CategoryParameterProps"));
        }
        
        /// <summary>
        /// Returns the info object given to the constructor; there is no setter, so it cannot be
        /// replaced later.
        /// </summary>
        public PPEParametersPropertiesInfoDO Info
        {
            get
            {
                return this.m_Info;
            }
        }
    }
}
