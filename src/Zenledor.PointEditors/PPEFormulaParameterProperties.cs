/*
 * Describes a formula parameter for the property editor with four properties: description name,
 * unit, formula text and a thresholds group. Each is appended to propertyDescriptors before the
 * parameter-properties category is set. Unlike the band parameters it has no band type, frequency
 * or calculated flag.
 */
namespace Zenledor.PointEditors
{
    using Zenledor.DomainObjects;
    
    internal class PPEFormulaParameterProperties : BasePropertyObject
    {
        private PPEParametersPropertiesInfoDO info;
        
        public PPEPropertyDescName DescName;
        
        public PEPropertyUnitType UnitType;
        
        public PPEPropertyFormulaText Text;
        
        public PPEPropertiesGrThresholds Thresholds;
        
        public PPEFormulaParameterProperties(PPEParametersPropertiesInfoDO info)
        {
            this.info = info;
            this.DescName = new PPEPropertyDescName("PropDescName", "PropDescNameDesc", info.UsedDescNames);
            this.propertyDescriptors.Add(this.DescName);
            // The unit property uses the formula-specific description key.
            this.UnitType = new PEPropertyUnitType("PropUnitType", "PropUnitTypeFormulaDesc", DataHelper.FilterDictionary<UnitTypes>(info.UnitsDic, info.Units));
            this.propertyDescriptors.Add(this.UnitType);
            this.Text = new PPEPropertyFormulaText("PropFormulaText", "PropFormulaTextDesc");
            this.propertyDescriptors.Add(this.Text);
            this.Thresholds = new PPEPropertiesGrThresholds("PropGrThresholds", "PropGrThresholdsDesc", info);
            this.propertyDescriptors.Add(this.Thresholds);
            this.SetCategory(ResourceLoaderStr.GetString("CategoryParameterProps"));
        }
    }
}
