namespace Zenledor.VDEReports {
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.Shared;
    using System;
    
    /// <summary>
    /// Typed wrapper over the inspection report layout.
    /// The layout file itself is not in the tree; every parameter accessor reads a fixed position
    /// of the layout's parameter fields.
    /// </summary>
    public class InspReport : ReportClass {
        public InspReport() {
        }
        
        public override string ResourceName {
            get {
                return "InspReport.rpt";
            }
            set {
                // do nothing
            }
        }
    }
}
