/*
 * Describes spectrum settings for the property editor: window type, line count and an averaging
 * group. A change of line count calls Average.Update. The constructor also stores the Lines and
 * Average properties into the info object, so code holding info can reach them.
 */
namespace Zenledor.PointEditors
{
    using Zenledor.DomainObjects;
    
    internal class PPESignalSpectrumProperties : BasePropertyObject
    {
        private PESpectrumPropertiesInfoDO info;
        
        public FixedListPropertyExByName Window;
        
        public PEPropertySpecLines Lines;
        
        public PEPropertiesGrSpectrumAverage Average;
        
        public PPESignalSpectrumProperties(PESpectrumPropertiesInfoDO info)
        {
            this.info = info;
            // Window choices are info.WindowDic filtered against info.WndTypes.
            this.Window = new FixedListPropertyExByName("PropWindow", "PropWindowSpectrumDesc", DataHelper.FilterDictionary<WindowTypes>(info.WindowDic, info.WndTypes));
            this.propertyDescriptors.Add(this.Window);
            this.Lines = new PEPropertySpecLines(info);
            this.propertyDescriptors.Add(this.Lines);
            this.Average = new PEPropertiesGrSpectrumAverage(info);
            this.propertyDescriptors.Add(this.Average);
            this.Lines.OnChanged += new GenericPropertyBase.PropertyChanged(this.Average.Update);
            info.Lines = this.Lines;
            info.Average = this.Average;
        }
    }
}
