/*
 * Wraps the Crystal Reports correlation layout as a ReportClass. ResourceName tells the base class
 * which layout resource to load, and each Parameter_ property returns one of the layout's
 * parameter fields so that callers can set its value. The fields are looked up by their position
 * in DataDefinition.ParameterFields, not by name, so the index in each getter has to match that
 * field's place in the layout. The 21 accessors use indexes 0 to 20 in the order they are
 * declared, which is ordinal alphabetical order by name.
 */
namespace Zenledor.VDETrendCorrelations {
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.Shared;
    using System;
    
    /// <summary>
    /// Typed wrapper over the correlation report layout (fixed parameters and correlation tables).
    /// The layout file itself is not in the tree; every parameter accessor reads a fixed position
    /// of the layout's parameter fields.
    /// </summary>
    public class Corr : ReportClass {
        /// <summary>
        /// The constructor adds nothing of its own. The layout is named by ResourceName below.
        /// </summary>
        public Corr() {
        }
        
        /// <summary>
        /// Always returns the same resource name. It has to match the name under which the layout
        /// is stored, or the base class will not find it.
        /// </summary>
        public override string ResourceName {
            get {
                return "Corr.rpt";
            }
            // Assignments are ignored, so callers cannot point the report at another layout.
            set {
                // do nothing
            }
        }
        
        /// <summary>
        /// Hidden stops the designer from serializing this property, and Browsable(false) keeps it
        /// out of the property grid. Every accessor below carries the same pair of attributes.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Continue
        {
            get
            {
                // Index 0. If a parameter field were inserted before this one in the layout, this
                // index and every later one would return the wrong field.
                return this.DataDefinition.ParameterFields[0];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_DateText
        {
            get
            {
                // Index 1, the next name after Continue.
                return this.DataDefinition.ParameterFields[1];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_FixedText
        {
            get
            {
                // Index 2. FixedText sorts before the Fixed_ names because, in ordinal order, 'T'
                // comes before '_'.
                return this.DataDefinition.ParameterFields[2];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Fixed_AvgText
        {
            get
            {
                // Indexes 3 to 10 are the eight Fixed_ accessors. Each of their names contains the
                // name of one column of the Fixed table in CorrRepDS.
                return this.DataDefinition.ParameterFields[3];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Fixed_CountText
        {
            get
            {
                // Index 4, between Avg and Interval.
                return this.DataDefinition.ParameterFields[4];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Fixed_IntervalTextF
        {
            get
            {
                // Index 5. Unlike its neighbours, this name ends in TextF rather than Text.
                return this.DataDefinition.ParameterFields[5];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Fixed_LevelText
        {
            get
            {
                // Index 6, between the Interval and Max entries.
                return this.DataDefinition.ParameterFields[6];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Fixed_MaxText
        {
            get
            {
                // Index 7. Max sorts before Measure because 'a' precedes 'e'.
                return this.DataDefinition.ParameterFields[7];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Fixed_MeasureText
        {
            get
            {
                // Index 8. Measure sorts before Min because 'e' precedes 'i'.
                return this.DataDefinition.ParameterFields[8];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Fixed_MinText
        {
            get
            {
                // Index 9, the next name after Measure.
                return this.DataDefinition.ParameterFields[9];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Fixed_ParamNameText
        {
            get
            {
                // Index 10, the last of the Fixed_ group.
                return this.DataDefinition.ParameterFields[10];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Footer
        {
            get
            {
                // Index 11, the first accessor after the Fixed_ group.
                return this.DataDefinition.ParameterFields[11];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Interval
        {
            get
            {
                // Index 12. Interval and IntervalText (index 13) are separate fields; the shorter
                // name sorts first.
                return this.DataDefinition.ParameterFields[12];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_IntervalText
        {
            get
            {
                return this.DataDefinition.ParameterFields[13];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Machine
        {
            get
            {
                // Index 14. Machine and MachineText (index 15) follow the same pattern.
                return this.DataDefinition.ParameterFields[14];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_MachineText
        {
            get
            {
                return this.DataDefinition.ParameterFields[15];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Organization
        {
            get
            {
                // Index 16.
                return this.DataDefinition.ParameterFields[16];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_PageN
        {
            get
            {
                // Index 17.
                return this.DataDefinition.ParameterFields[17];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_TableCorrName
        {
            get
            {
                // Index 18. TableCorrName sorts before TableName because 'C' precedes 'N'.
                return this.DataDefinition.ParameterFields[18];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_TableName
        {
            get
            {
                return this.DataDefinition.ParameterFields[19];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_ofM
        {
            get
            {
                // Index 20, the last one. In ordinal order a lowercase first letter sorts after
                // every uppercase one, so ofM comes after TableName.
                return this.DataDefinition.ParameterFields[20];
            }
        }
    }
}
