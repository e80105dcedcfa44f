/*
 * Gives typed access to the Crystal Reports layout named DiagRep.rpt. The class is a ReportClass
 * whose ResourceName returns that name. Each Parameter_ property returns one parameter field of
 * the layout by its position in DataDefinition.ParameterFields, so each index has to stay on the
 * field its name stands for. The positions 0 to 24 follow the property names in ordinal order,
 * which is why the lowercase ofM comes last.
 */
namespace Zenledor.VDEReports {
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.Shared;
    using System;
    
    /// <summary>
    /// Typed wrapper over the diagnostic report layout (shops, machines, their states and alarms).
    /// The layout file itself is not in the tree; every parameter accessor reads a fixed position
    /// of the layout's parameter fields.
    /// </summary>
    public class DiagRep : ReportClass {
        /// <summary>
        /// Adds nothing to the ReportClass base; the layout is identified only through ResourceName
        /// below.
        /// </summary>
        public DiagRep() {
        }
        
        /// <summary>
        /// Always yields DiagRep.rpt. The setter discards any value assigned, so the name cannot be
        /// changed at run time.
        /// </summary>
        public override string ResourceName {
            get {
                return "DiagRep.rpt";
            }
            set {
                // do nothing
            }
        }
        
        /// <summary>
        /// Hidden keeps the designer from serializing this property into form code, and
        /// Browsable(false) keeps it out of the property grid. Every accessor below carries the
        /// same pair.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_AgregateName
        {
            get
            {
                // Position 0. The getter goes through DataDefinition on every read and keeps no
                // cached field.
                return this.DataDefinition.ParameterFields[0];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_AgregateType
        {
            get
            {
                // Position 1: AgregateType sorts after AgregateName by ordinal comparison, the
                // order all indices here follow.
                return this.DataDefinition.ParameterFields[1];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_AlarmOnly
        {
            get
            {
                // Position 2. No name check is made, so whatever field sits at this slot is
                // returned as AlarmOnly.
                return this.DataDefinition.ParameterFields[2];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_AlarmText
        {
            get
            {
                // Position 3: AlarmText comes after AlarmOnly because 'T' follows 'O'.
                return this.DataDefinition.ParameterFields[3];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_AlarmType
        {
            get
            {
                // Position 4: AlarmType follows AlarmText since 'y' follows 'e' at their first
                // difference.
                return this.DataDefinition.ParameterFields[4];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_CreationDate
        {
            get
            {
                // Position 5: CreationDate sorts before the Date fields because 'C' precedes 'D'.
                return this.DataDefinition.ParameterFields[5];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_DateFrom
        {
            get
            {
                // Position 6: after the shared "Date", 'F' precedes 'P' and 'T', so DateFrom leads
                // the three date fields.
                return this.DataDefinition.ParameterFields[6];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_DatePeriod
        {
            get
            {
                // Position 7, DatePeriod, between DateFrom and DateTo.
                return this.DataDefinition.ParameterFields[7];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_DateTo
        {
            get
            {
                // Position 8, DateTo, the last of the three fields sharing the "Date" prefix.
                return this.DataDefinition.ParameterFields[8];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Diagnostician
        {
            get
            {
                // Position 9: Diagnostician follows every "Date" name because its second letter
                // 'i' is greater than 'a'.
                return this.DataDefinition.ParameterFields[9];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_FIO
        {
            get
            {
                // Position 10: FIO opens the 'F' names.
                return this.DataDefinition.ParameterFields[10];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Footer
        {
            get
            {
                // Position 11: Footer comes after FIO because uppercase 'I' has a lower code than
                // lowercase 'o' in ordinal comparison.
                return this.DataDefinition.ParameterFields[11];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Header
        {
            get
            {
                // Position 12, Header.
                return this.DataDefinition.ParameterFields[12];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_InfoAccepted
        {
            get
            {
                // Position 13, InfoAccepted.
                return this.DataDefinition.ParameterFields[13];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Legend
        {
            get
            {
                // Position 14: Legend precedes LegendAlarm and LegendState because a name that is
                // a prefix of another sorts first.
                return this.DataDefinition.ParameterFields[14];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_LegendAlarm
        {
            get
            {
                // Position 15: LegendAlarm, since 'A' comes before 'S' after the shared "Legend".
                return this.DataDefinition.ParameterFields[15];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_LegendState
        {
            get
            {
                // Position 16, LegendState, the last of the Legend fields.
                return this.DataDefinition.ParameterFields[16];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_MachineOff
        {
            get
            {
                // Position 17, MachineOff.
                return this.DataDefinition.ParameterFields[17];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_PageN
        {
            get
            {
                // Position 18, PageN.
                return this.DataDefinition.ParameterFields[18];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Recomendation
        {
            get
            {
                // Position 19: Recomendation precedes ReportName because "Rec" sorts before "Rep".
                return this.DataDefinition.ParameterFields[19];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_ReportName
        {
            get
            {
                // Position 20, ReportName.
                return this.DataDefinition.ParameterFields[20];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_RunHours
        {
            get
            {
                // Position 21: RunHours follows ReportName since 'u' is greater than 'e'.
                return this.DataDefinition.ParameterFields[21];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_Signature
        {
            get
            {
                // Position 22: Signature precedes State because 'i' comes before 't'.
                return this.DataDefinition.ParameterFields[22];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_State
        {
            get
            {
                // Position 23, State.
                return this.DataDefinition.ParameterFields[23];
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public CrystalDecisions.Shared.IParameterField Parameter_ofM
        {
            get
            {
                // Position 24, the last slot: ordinal order puts lowercase 'o' after every
                // uppercase initial. So ofM ends the list even though a case-blind sort would put
                // it before PageN.
                return this.DataDefinition.ParameterFields[24];
            }
        }
    }
}
