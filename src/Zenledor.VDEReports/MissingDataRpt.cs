/*
 * Wraps a Crystal Reports layout in a strongly typed class and adds a component that produces that
 * report for the Crystal report caching interface. MissingDataRpt gets its layout through the base
 * ReportClass from the resource name it reports. It then exposes the layout's fourteen sections
 * and thirty-one parameter fields by fixed position, so every accessor depends on the item order
 * inside the .rpt file. CachedMissingDataRpt implements ICachedReport. Its CreateReport builds a
 * fresh MissingDataRpt and passes on the component's Site, while its cache settings return
 * constants and discard whatever is assigned to them.
 */
namespace Zenledor.VDEReports {
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;
    using System;
    
    /// <summary>
    /// Holds no state of its own: each property below reads straight from the base class's
    /// ReportDefinition or DataDefinition, so the values come from whatever layout the base class
    /// loaded under ResourceName.
    /// </summary>
    public class MissingDataRpt : ReportClass {
        /// <summary>
        /// Does no setup; the layout is identified only through the ResourceName override, so there
        /// is nothing to configure per instance.
        /// </summary>
        public MissingDataRpt() {
        }
        
        /// <summary>
        /// The base ReportClass uses this name to locate the report layout, and the getter is the
        /// only place it is defined.
        /// </summary>
        public override string ResourceName {
            get {
                // This literal has to match the name the .rpt resource carries in the assembly;
                // renaming the layout file without changing this string leaves the class pointing
                // at a resource that does not exist.
                return "MissingDataRpt.rpt";
            }
            // Assignments are discarded, so code that sets ResourceName still gets
            // "MissingDataRpt.rpt" back and cannot switch this class to another layout.
            set {
                // do nothing
            }
        }

        /// <summary>
        /// These two attributes keep the runtime-only accessor out of designer-generated code and
        /// out of the property grid; the same pair is repeated on every section and parameter
        /// accessor below.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section Section1
        {
            get
            {
                // Sections are taken by index, not by name, so adding, removing or reordering
                // sections in the .rpt shifts what this and every later index returns, or pushes
                // an index past the end of the collection.
                return this.ReportDefinition.Sections[0];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section Section2
        {
            get
            {
                // Index 1, the second section in the layout order; the accessor name alone does
                // not tell which band of the report it is.
                return this.ReportDefinition.Sections[1];
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
            [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section Section3
        {
            get
            {
                // Index 2; the next accessor switches to footer-style names, so the names give no
                // simple clue to the index.
                return this.ReportDefinition.Sections[2];
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection8
        {
            get
            {
                // The names do not follow the index order: ReportFooterSection8 is index 3 and
                // ReportFooterSection3 is index 4, so check the index here rather than relying on
                // the number in the name.
                return this.ReportDefinition.Sections[3];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection3
        {
            get
            {
                return this.ReportDefinition.Sections[4];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section Section4
        {
            get
            {
                // Section4 sits at index 5, between the footer-named accessors, so the "SectionN"
                // accessors are not a contiguous block either.
                return this.ReportDefinition.Sections[5];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection9
        {
            get
            {
                return this.ReportDefinition.Sections[6];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection5
        {
            get
            {
                return this.ReportDefinition.Sections[7];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection1
        {
            get
            {
                // ReportFooterSection1 is index 8; the footer-named accessors use indices 3, 4 and
                // 6 through 12.
                return this.ReportDefinition.Sections[8];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection7
        {
            get
            {
                return this.ReportDefinition.Sections[9];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection6
        {
            get
            {
                // Index 10; as elsewhere, the digit in the name differs from the collection
                // position.
                return this.ReportDefinition.Sections[10];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection2
        {
            get
            {
                return this.ReportDefinition.Sections[11];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection4
        {
            get
            {
                // Index 12 is the last footer-named accessor before the final plain section.
                return this.ReportDefinition.Sections[12];
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section Section5
        {
            get
            {
                // Index 13 is the highest section index, giving fourteen accessors covering 0 to
                // 13; a layout with fewer sections makes this one fail first.
                return this.ReportDefinition.Sections[13];
            }
        }

        /// <summary>
        /// Parameter accessors return the IParameterField objects held in
        /// DataDefinition.ParameterFields, so changes made through them act on this report's own
        /// definition.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Footer
        {
            get
            {
                // Parameter fields are also indexed by position, 0 through 30 without gaps, so the
                // parameter order in the .rpt must match these indices exactly.
                return this.DataDefinition.ParameterFields[0];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_PageN
        {
            get
            {
                // Parameter_PageN (index 1) and Parameter_ofM (index 2) are adjacent, directly
                // after Parameter_Footer.
                return this.DataDefinition.ParameterFields[1];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_ofM
        {
            get
            {
                return this.DataDefinition.ParameterFields[2];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_IntervalText
        {
            get
            {
                // Text and non-text accessors come in adjacent pairs: Parameter_IntervalText is 3
                // and Parameter_Interval is 4; Parameter_MachineText and Parameter_Machine follow
                // the same pattern at 5 and 6.
                return this.DataDefinition.ParameterFields[3];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Interval
        {
            get
            {
                return this.DataDefinition.ParameterFields[4];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_MachineText
        {
            get
            {
                // Index 5, the text half of the Machine pair.
                return this.DataDefinition.ParameterFields[5];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Machine
        {
            get
            {
                return this.DataDefinition.ParameterFields[6];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_TableName
        {
            get
            {
                // Parameter_TableName at 7 and Parameter_DateText at 8 stand alone between the
                // paired fields and the grouped ones.
                return this.DataDefinition.ParameterFields[7];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_DateText
        {
            get
            {
                return this.DataDefinition.ParameterFields[8];
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Organization
        {
            get
            {
                // Index 9 is the last single field before the Vibro/Tacho/Regime groups begin.
                return this.DataDefinition.ParameterFields[9];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_VibroParamText
        {
            get
            {
                // From here, groups of three follow one fixed order, Vibro then Tacho then Regime:
                // ParamText at 10 to 12, ParamCountText at 13 to 15, ParamMeasuredText at 17 to 19
                // and Hide at 20 to 22.
                return this.DataDefinition.ParameterFields[10];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_TachoParamText
        {
            get
            {
                return this.DataDefinition.ParameterFields[11];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_RegimeParamText
        {
            get
            {
                // Index 12 completes the ParamText group of three.
                return this.DataDefinition.ParameterFields[12];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_VibroParamCountText
        {
            get
            {
                // Index 13 begins the CountText group in the same Vibro, Tacho, Regime order.
                return this.DataDefinition.ParameterFields[13];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_TachoParamCountText
        {
            get
            {
                return this.DataDefinition.ParameterFields[14];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_RegimeParamCountText
        {
            get
            {
                // Index 15 ends the CountText group; the next index is not part of any group.
                return this.DataDefinition.ParameterFields[15];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_MissedData
        {
            get
            {
                // Parameter_MissedData at index 16 falls between the CountText group (13 to 15)
                // and the MeasuredText group (17 to 19), so inserting a parameter near it shifts
                // both later groups.
                return this.DataDefinition.ParameterFields[16];
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_VibroParamMeasuredText
        {
            get
            {
                // Index 17 begins the MeasuredText group, again in Vibro, Tacho, Regime order.
                return this.DataDefinition.ParameterFields[17];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_TachoParamMeasuredText
        {
            get
            {
                return this.DataDefinition.ParameterFields[18];
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_RegimeParamMeasuredText
        {
            get
            {
                // Index 19 ends the MeasuredText group.
                return this.DataDefinition.ParameterFields[19];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_HideVibro
        {
            get
            {
                // The three Hide fields occupy 20 to 22 in the same Vibro, Tacho, Regime order as
                // the groups above.
                return this.DataDefinition.ParameterFields[20];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_HideTacho
        {
            get
            {
                return this.DataDefinition.ParameterFields[21];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_HideRegime
        {
            get
            {
                // Index 22 ends the Hide group and is the last field following the Vibro, Tacho,
                // Regime order.
                return this.DataDefinition.ParameterFields[22];
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Regime_RegimeName
        {
            get
            {
                // The prefixed fields from 23 on reverse that order: Regime_ at 23 to 24, Tacho_
                // at 25 to 26, then Vibro_ at 27 to 30.
                return this.DataDefinition.ParameterFields[23];
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Regime_RegimeMeasure
        {
            get
            {
                return this.DataDefinition.ParameterFields[24];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Tacho_TachoName
        {
            get
            {
                // Tacho_ has two fields, Name at 25 and Measure at 26, the same shape as the
                // Regime_ pair.
                return this.DataDefinition.ParameterFields[25];
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Tacho_TachoMeasure
        {
            get
            {
                return this.DataDefinition.ParameterFields[26];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Vibro_VibroName
        {
            get
            {
                // The Vibro_ group has four fields, Name, Dir, Code and Measure at 27 to 30,
                // unlike the two-field Regime_ and Tacho_ groups.
                return this.DataDefinition.ParameterFields[27];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Vibro_VibroDir
        {
            get
            {
                return this.DataDefinition.ParameterFields[28];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Vibro_VibroCode
        {
            get
            {
                // Index 29 sits between Parameter_Vibro_VibroDir and Parameter_Vibro_VibroMeasure.
                return this.DataDefinition.ParameterFields[29];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Vibro_VibroMeasure
        {
            get
            {
                // Index 30 is the highest parameter index, giving thirty-one parameter accessors
                // in all; a parameter appended to the .rpt would need a new accessor at 31.
                return this.DataDefinition.ParameterFields[30];
            }      
        }
    }
    
    /// <summary>
    /// The toolbox icon is a resource named "report.bmp", looked up in the assembly that defines
    /// ExportOptions, so this component shows that icon in the designer toolbox.
    /// </summary>
    [global::System.Drawing.ToolboxBitmapAttribute(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
    public class CachedMissingDataRpt : System.ComponentModel.Component, ICachedReport {
        
        /// <summary>
        /// Does no setup; every setting below is a constant, and reports are built only on request
        /// through CreateReport.
        /// </summary>
        public CachedMissingDataRpt() {
        }
        
        /// <summary>
        /// Hidden from designer serialization and the property grid, like the report accessors,
        /// because the value is fixed in code.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public virtual bool IsCacheable {
            get {
                // Always reports that the generated report may be cached.
                return true;
            }
            // Empty setter: assigning false has no effect, and the getter still returns true.
            set {
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public virtual bool ShareDBLogonInfo {
            get {
                // Always false, so this component does not ask for database logon information to
                // be shared.
                return false;
            }
            // Assignments are discarded, like the other settings on this class.
            set {
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public virtual System.TimeSpan CacheTimeOut {
            get {
                // Returns the shared default from CachedReportConstants, so any change to that
                // constant changes this timeout as well.
                return CachedReportConstants.DEFAULT_TIMEOUT;
            }
            // Empty setter, so a timeout cannot be set per instance; the getter keeps returning
            // the shared default.
            set {
            }
        }
        
        /// <summary>
        /// Builds a new MissingDataRpt on every call, so repeated calls never return the same
        /// report object.
        /// </summary>
        public virtual ReportDocument CreateReport() {
            MissingDataRpt rpt = new MissingDataRpt();
            // Passes on this component's designer or container site to the report; when the
            // component is not sited, Site is null and the report gets a null site.
            rpt.Site = this.Site;
            return rpt;
        }
        
        /// <summary>
        /// Returns null for every request and never reads the request, so no cache key is built
        /// from request contents.
        /// </summary>
        public virtual string GetCustomizedCacheKey(RequestContext request) {
            return null;
        }
    }
}
