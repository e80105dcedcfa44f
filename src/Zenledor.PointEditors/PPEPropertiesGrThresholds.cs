/*
 * Groups six alarm and change thresholds plus a change period under one expandable property, and
 * moves their values between the editor and a parameter's list of regions. SetValuesFrom reads the
 * regions into the child properties. SetValuesTo writes them back through the three SetValuesTo
 * helpers, and Update decides from the regions of FilterDO which children are shown. The region
 * type selects the mapping: AbsNormLimits carries the four alarm and warning levels, AbsChange
 * carries ThresholdD and RelChange carries ThresholdS, each in its high warning slot. Both change
 * types share the single ChangedT period.
 */
namespace Zenledor.PointEditors
{
    using System;
    using System.Collections.Generic;
    using Zenledor.DomainObjects;
    
    internal class PPEPropertiesGrThresholds : BaseExpandableProperty
    {
        private PPEParametersPropertiesInfoDO info;
        
        public PPEPropertyThreshold LowAlarm;
        
        public PPEPropertyThreshold LowWarning;
        
        public PPEPropertyThreshold HighWarning;
        
        public PPEPropertyThreshold HighAlarm;
        
        public PPEPropertyThreshold ThresholdD;
        
        public PPEPropertyThreshold ThresholdS;
        
        /// <summary>
        /// Period of the change thresholds in whole days. The regions store it in seconds, and both
        /// change region types read and write this one value.
        /// </summary>
        public PPEPropertyChangedT ChangedT;
        
        /// <summary>
        /// Parameter whose regions decide child visibility in Update; it is assigned from outside,
        /// and while it is null every threshold is hidden.
        /// </summary>
        public PEParameterDO FilterDO;
        
        public PPEPropertiesGrThresholds(string nameID, string descriptionID, PPEParametersPropertiesInfoDO info) : 
                base(nameID, descriptionID)
        {
            this.info = info;
            this.LowAlarm = new PPEPropertyThreshold("LowAlarmLevel", "PropLowAlarmLevelDesc");
            this.propertyDescriptors.Add(this.LowAlarm);
            this.LowWarning = new PPEPropertyThreshold("LowWarningLevel", "PropLowWarningLevelDesc");
            this.propertyDescriptors.Add(this.LowWarning);
            this.HighWarning = new PPEPropertyThreshold("HighWarningLevel", "PropHighWarningLevelDesc");
            this.propertyDescriptors.Add(this.HighWarning);
            this.HighAlarm = new PPEPropertyThreshold("HighAlarmLevel", "PropHighAlarmLevelDesc");
            this.propertyDescriptors.Add(this.HighAlarm);
            this.ThresholdD = new PPEPropertyThreshold("ThresholdD", "ProphresholdDDesc");
            this.propertyDescriptors.Add(this.ThresholdD);
            this.ThresholdS = new PPEPropertyThreshold("ThresholdS", "PropThresholdSDesc");
            this.propertyDescriptors.Add(this.ThresholdS);
            this.ChangedT = new PPEPropertyChangedT("PropThresholdChangedT", "PropThresholdChangedTDesc");
            this.propertyDescriptors.Add(this.ChangedT);
            // Each alarm and warning level is linked to its neighbours in ascending order: low
            // alarm, low warning, high warning, high alarm. ThresholdD and ThresholdS stay outside
            // this chain.
            this.LowAlarm.BiggerThrs = this.LowWarning;
            this.LowWarning.SmallerThrs = this.LowAlarm;
            this.LowWarning.BiggerThrs = this.HighWarning;
            this.HighWarning.SmallerThrs = this.LowWarning;
            this.HighWarning.BiggerThrs = this.HighAlarm;
            this.HighAlarm.SmallerThrs = this.HighWarning;
            // Editing either change threshold calls ChangedT.Update, and ChangedT keeps references
            // to both so it can read them.
            this.ThresholdD.OnChanged += new GenericPropertyBase.PropertyChanged(this.ChangedT.Update);
            this.ThresholdS.OnChanged += new GenericPropertyBase.PropertyChanged(this.ChangedT.Update);
            this.ChangedT.ThresholdD = this.ThresholdD;
            this.ChangedT.ThresholdS = this.ThresholdS;
            this.SetCategory(ResourceLoaderStr.GetString("CategoryThresholdsProps"));
        }
        
        /// <summary>
        /// Shows only the thresholds that the FilterDO regions say exist. All flags start false, so
        /// a null FilterDO, null regions or no region of a type hides the matching thresholds. When
        /// several regions share a type, the last one in the list decides. ChangedT's visibility is
        /// not changed here.
        /// </summary>
        public override void Update(GenericPropertyBase sender)
        {
            bool bLowAlarmLevel = false;
            bool bHighAlarmLevel = false;
            bool bLowWarningLevel = false;
            bool bHighWarningLevel = false;
            bool bThresholdD = false;
            bool bThresholdS = false;
            if (((this.FilterDO != null) 
                        && (this.FilterDO.ParamRegions != null)))
            {
                foreach (PEParamRegionDO pr in this.FilterDO.ParamRegions)
                {
                    if (((pr != null) 
                                && (pr.Properties != null)))
                    {
                        if ((pr.Properties.ParamRegionType == ParamRegionTypes.AbsNormLimits))
                        {
                            bLowAlarmLevel = pr.Properties.HaveLowAlarmLevel;
                            bHighAlarmLevel = pr.Properties.HaveHighAlarmLevel;
                            bLowWarningLevel = pr.Properties.HaveLowWarningLevel;
                            bHighWarningLevel = pr.Properties.HaveHighWarningLevel;
                        }
                        else
                        {
                            // A change region reuses its high warning flag to say whether its
                            // single threshold exists.
                            if ((pr.Properties.ParamRegionType == ParamRegionTypes.AbsChange))
                            {
                                bThresholdD = pr.Properties.HaveHighWarningLevel;
                            }
                            else
                            {
                                if ((pr.Properties.ParamRegionType == ParamRegionTypes.RelChange))
                                {
                                    bThresholdS = pr.Properties.HaveHighWarningLevel;
                                }
                            }
                        }
                    }
                }
            }
            this.LowAlarm.SetBrowsable(bLowAlarmLevel);
            this.HighAlarm.SetBrowsable(bHighAlarmLevel);
            this.LowWarning.SetBrowsable(bLowWarningLevel);
            this.HighWarning.SetBrowsable(bHighWarningLevel);
            this.ThresholdD.SetBrowsable(bThresholdD);
            this.ThresholdS.SetBrowsable(bThresholdS);
            base.Update(sender);
        }
        
        /// <summary>
        /// Builds the collapsed summary from the resource names of the defined thresholds, in fixed
        /// order and joined by "; ". For example, with only LowAlarm and ThresholdS defined, the
        /// result is the LowAlarmLevel text, "; ", then the ThresholdS text. With none defined it
        /// is the PropValueNo text. Only the Defined flags matter, not the values.
        /// </summary>
        public override object GetValue(object component)
        {
            this._value = "";
            if (this.LowAlarm.Defined)
            {
                // The separator is added only after something has been appended, so the result
                // never starts with "; ".
                this._value = (this._value 
                            + ((this._value.Length > 0) ? "; " : "") 
                            + ResourceLoaderStr.GetString("LowAlarmLevel"));
            }
            if (this.LowWarning.Defined)
            {
                this._value = (this._value 
                            + ((this._value.Length > 0) ? "; " : "") 
                            + ResourceLoaderStr.GetString("LowWarningLevel"));
            }
            if (this.HighWarning.Defined)
            {
                this._value = (this._value 
                            + ((this._value.Length > 0) ? "; " : "") 
                            + ResourceLoaderStr.GetString("HighWarningLevel"));
            }
            if (this.HighAlarm.Defined)
            {
                this._value = (this._value 
                            + ((this._value.Length > 0) ? "; " : "") 
                            + ResourceLoaderStr.GetString("HighAlarmLevel"));
            }
            if (this.ThresholdD.Defined)
            {
                this._value = (this._value 
                            + ((this._value.Length > 0) ? "; " : "") 
                            + ResourceLoaderStr.GetString("ThresholdD"));
            }
            if (this.ThresholdS.Defined)
            {
                this._value = (this._value 
                            + ((this._value.Length > 0) ? "; " : "") 
                            + ResourceLoaderStr.GetString("ThresholdS"));
            }
            if (string.IsNullOrEmpty(this._value))
            {
                this._value = ResourceLoaderStr.GetString("PropValueNo");
            }
            return this._value;
        }
        
        /// <summary>
        /// Loads the child properties from a parameter's regions. Null regions, regions with null
        /// properties and other region types are skipped. When several regions share a type the
        /// last one wins, and ChangedT ends with the period of the last change region of either
        /// kind.
        /// </summary>
        public void SetValuesFrom(PEParameterDO parameter)
        {
            // All flags are cleared first so that a threshold with no matching region shows as
            // undefined; the values keep whatever they held before.
            this.LowAlarm.Defined = false;
            this.HighAlarm.Defined = false;
            this.LowWarning.Defined = false;
            this.HighWarning.Defined = false;
            this.ThresholdD.Defined = false;
            this.ThresholdS.Defined = false;
            if (((parameter == null) 
                        || (parameter.ParamRegions == null)))
            {
                return;
            }
            foreach (PEParamRegionDO pr in parameter.ParamRegions)
            {
                if (((pr != null) 
                            && (pr.Properties != null)))
                {
                    if ((pr.Properties.ParamRegionType == ParamRegionTypes.AbsNormLimits))
                    {
                        this.LowAlarm.Defined = pr.Properties.HaveLowAlarmLevel;
                        this.LowAlarm.Value = pr.Properties.LowAlarmLevel;
                        this.HighAlarm.Defined = pr.Properties.HaveHighAlarmLevel;
                        this.HighAlarm.Value = pr.Properties.HighAlarmLevel;
                        this.LowWarning.Defined = pr.Properties.HaveLowWarningLevel;
                        this.LowWarning.Value = pr.Properties.LowWarningLevel;
                        this.HighWarning.Defined = pr.Properties.HaveHighWarningLevel;
                        this.HighWarning.Value = pr.Properties.HighWarningLevel;
                    }
                    else
                    {
                        if ((pr.Properties.ParamRegionType == ParamRegionTypes.AbsChange))
                        {
                            this.ThresholdD.Defined = pr.Properties.HaveHighWarningLevel;
                            this.ThresholdD.Value = pr.Properties.HighWarningLevel;
                            // The period is read only when the properties object is the AbsDiff
                            // subclass; otherwise ChangedT keeps its current value.
                            AbsDiffParamRegionProperties absDiffParamRegionProp = (pr.Properties as AbsDiffParamRegionProperties);
                            if ((absDiffParamRegionProp != null))
                            {
                                // Seconds become whole days using Math.Round's default
                                // round-half-to-even: 604800 s gives 7, 129600 s (1.5 days) gives
                                // 2, and 216000 s (2.5 days) also gives 2.
                                this.ChangedT.Value = (float)Math.Round(TimeSpan.FromSeconds(absDiffParamRegionProp.TimeInterval).TotalDays);
                            }
                        }
                        else
                        {
                            if ((pr.Properties.ParamRegionType == ParamRegionTypes.RelChange))
                            {
                                this.ThresholdS.Defined = pr.Properties.HaveHighWarningLevel;
                                this.ThresholdS.Value = pr.Properties.HighWarningLevel;
                                RelDiffParamRegionProperties relDiffParamRegionProp = (pr.Properties as RelDiffParamRegionProperties);
                                if ((relDiffParamRegionProp != null))
                                {
                                    this.ChangedT.Value = (float)Math.Round(TimeSpan.FromSeconds(relDiffParamRegionProp.TimeInterval).TotalDays);
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Writes the child properties into a parameter so that it ends with at least one region of
        /// each of the three types. Every existing region of a matched type is overwritten, not
        /// just the first. A type with no region gets a new region appended after the loop, because
        /// adding to the list while it is being enumerated would throw.
        /// </summary>
        public void SetValuesTo(PEParameterDO parameter)
        {
            if ((parameter == null))
            {
                return;
            }
            // A null region list becomes an empty one, which then receives one new region of each
            // type below.
            if ((parameter.ParamRegions == null))
            {
                parameter.ParamRegions = new List<PEParamRegionDO>();
            }
            bool bAbs = false;
            bool bAbsDiff = false;
            bool bRelDiff = false;
            foreach (PEParamRegionDO pr in parameter.ParamRegions)
            {
                if (((pr != null) 
                            && (pr.Properties != null)))
                {
                    if ((pr.Properties.ParamRegionType == ParamRegionTypes.AbsNormLimits))
                    {
                        this.SetValuesToAbs(pr);
                        bAbs = true;
                    }
                    else
                    {
                        if ((pr.Properties.ParamRegionType == ParamRegionTypes.AbsChange))
                        {
                            this.SetValuesToAbsDiff(pr);
                            bAbsDiff = true;
                        }
                        else
                        {
                            if ((pr.Properties.ParamRegionType == ParamRegionTypes.RelChange))
                            {
                                this.SetValuesToRelDiff(pr);
                                bRelDiff = true;
                            }
                        }
                    }
                }
            }
            // If a new region has no properties object, the helper creates one with default
            // settings.
            if ((!bAbs))
            {
                PEParamRegionDO newParamRegion = new PEParamRegionDO();
                parameter.ParamRegions.Add(newParamRegion);
                this.SetValuesToAbs(newParamRegion);
            }
            if ((!bAbsDiff))
            {
                PEParamRegionDO newParamRegion = new PEParamRegionDO();
                parameter.ParamRegions.Add(newParamRegion);
                this.SetValuesToAbsDiff(newParamRegion);
            }
            if ((!bRelDiff))
            {
                PEParamRegionDO newParamRegion = new PEParamRegionDO();
                parameter.ParamRegions.Add(newParamRegion);
                this.SetValuesToRelDiff(newParamRegion);
            }
        }
        
        /// <summary>
        /// Copies the four alarm and warning flags and levels into a region, and ignores a null
        /// region. A region without properties first gets a new ParamRegionProperties marked as
        /// calculated, with the DERIVED_FROM_RecomendedPar_1 value type.
        /// </summary>
        protected void SetValuesToAbs(PEParamRegionDO paramRegion)
        {
            if ((paramRegion == null))
            {
                return;
            }
            if ((paramRegion.Properties == null))
            {
                paramRegion.Properties = new ParamRegionProperties();
                paramRegion.Properties.IsCalculated = true;
                paramRegion.Properties.ParameterValueType = ValueTypes.DERIVED_FROM_RecomendedPar_1;
            }
            paramRegion.Properties.HaveLowAlarmLevel = this.LowAlarm.Defined;
            paramRegion.Properties.LowAlarmLevel = this.LowAlarm.Value;
            paramRegion.Properties.HaveHighAlarmLevel = this.HighAlarm.Defined;
            paramRegion.Properties.HighAlarmLevel = this.HighAlarm.Value;
            paramRegion.Properties.HaveLowWarningLevel = this.LowWarning.Defined;
            paramRegion.Properties.LowWarningLevel = this.LowWarning.Value;
            paramRegion.Properties.HaveHighWarningLevel = this.HighWarning.Defined;
            paramRegion.Properties.HighWarningLevel = this.HighWarning.Value;
        }
        
        /// <summary>
        /// Writes ThresholdD and the period into a change region. Unless the region already holds
        /// an AbsDiffParamRegionProperties, its properties are replaced by a new one marked as
        /// calculated, so the settings in a properties object of another class are dropped.
        /// </summary>
        protected void SetValuesToAbsDiff(PEParamRegionDO paramRegion)
        {
            if ((paramRegion == null))
            {
                return;
            }
            AbsDiffParamRegionProperties absDiffParamRegionProp = (paramRegion.Properties as AbsDiffParamRegionProperties);
            if ((absDiffParamRegionProp == null))
            {
                absDiffParamRegionProp = new AbsDiffParamRegionProperties();
                absDiffParamRegionProp.IsCalculated = true;
                absDiffParamRegionProp.ParameterValueType = ValueTypes.DERIVED_FROM_RecomendedPar_1;
            }
            paramRegion.Properties = absDiffParamRegionProp;
            // Days become seconds, truncated to int: ChangedT 7 gives 604800 and 0.5 gives 43200.
            // Because SetValuesFrom rounds back to whole days, 0.5 reads back as 0.
            absDiffParamRegionProp.TimeInterval = ((int)(TimeSpan.FromDays(this.ChangedT.Value).TotalSeconds));
            // ThresholdD goes into the high warning slot, which is where SetValuesFrom reads it
            // from.
            paramRegion.Properties.HaveHighWarningLevel = this.ThresholdD.Defined;
            paramRegion.Properties.HighWarningLevel = this.ThresholdD.Value;
        }
        
        /// <summary>
        /// Works like SetValuesToAbsDiff but for RelDiffParamRegionProperties and ThresholdS; both
        /// write the shared ChangedT period.
        /// </summary>
        protected void SetValuesToRelDiff(PEParamRegionDO paramRegion)
        {
            if ((paramRegion == null))
            {
                return;
            }
            RelDiffParamRegionProperties relDiffParamRegionProp = (paramRegion.Properties as RelDiffParamRegionProperties);
            if ((relDiffParamRegionProp == null))
            {
                relDiffParamRegionProp = new RelDiffParamRegionProperties();
                relDiffParamRegionProp.IsCalculated = true;
                relDiffParamRegionProp.ParameterValueType = ValueTypes.DERIVED_FROM_RecomendedPar_1;
            }
            paramRegion.Properties = relDiffParamRegionProp;
            relDiffParamRegionProp.TimeInterval = ((int)(TimeSpan.FromDays(this.ChangedT.Value).TotalSeconds));
            paramRegion.Properties.HaveHighWarningLevel = this.ThresholdS.Defined;
            paramRegion.Properties.HighWarningLevel = this.ThresholdS.Value;
        }
    }
}
