#pragma warning disable 1591

namespace Zenledor.VDEOldDatabaseImport {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlRootAttribute("Organization")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class Organization : global::System.Data.DataSet {
        
        private TORGANIZATIONSDataTable tableTORGANIZATIONS;
        
        private TPLANTSDataTable tableTPLANTS;
        
        private TDIVISIONSDataTable tableTDIVISIONS;
        
        private TSHOPSDataTable tableTSHOPS;
        
        private TSHOP_SERVERSDataTable tableTSHOP_SERVERS;
        
        private TROUTE_CHANNEL_LINKSDataTable tableTROUTE_CHANNEL_LINKS;
        
        private TMACHINESDataTable tableTMACHINES;
        
        private TROUTESDataTable tableTROUTES;
        
        private TELEMENTSDataTable tableTELEMENTS;
        
        private TONLINE_DEVICESDataTable tableTONLINE_DEVICES;
        
        private TRECOMENDATIONSDataTable tableTRECOMENDATIONS;
        
        private TTRANSDUCERSDataTable tableTTRANSDUCERS;
        
        private TTRANSDUCER_MODELSDataTable tableTTRANSDUCER_MODELS;
        
        private global::System.Data.DataRelation relationFK1_TPLANTS;
        
        private global::System.Data.DataRelation relationTPLANTS_TSHOPS;
        
        private global::System.Data.DataRelation relationTPLANTS_TDIVISIONS;
        
        private global::System.Data.DataRelation relationTDIVISIONS_TDIVISIONS;
        
        private global::System.Data.DataRelation relationTDIVISIONS_TSHOPS;
        
        private global::System.Data.DataRelation relationFK1_TSHOP_SERVERS;
        
        private global::System.Data.DataRelation relationFK2_TMACHINES;
        
        private global::System.Data.DataRelation relationFK1_TROUTES;
        
        private global::System.Data.DataRelation relationFK3_TROUTE_POINT_LINKS;
        
        private global::System.Data.DataRelation relationTMACHINES_TROUTE_CHANNEL_LINKS;
        
        private global::System.Data.DataRelation relationTMACHINES_TELEMENTS;
        
        private global::System.Data.DataRelation relationFK2_TONLINE_DEVICES;
        
        private global::System.Data.DataRelation relationTTRANSDUCERS_TROUTE_CHANNEL_LINKS;
        
        private global::System.Data.DataRelation relationFK1_TTRANSDUCERS;
        
        private global::System.Data.SchemaSerializationMode _schemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public Organization() {
            this.BeginInit();
            this.InitClass();
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            base.Relations.CollectionChanged += schemaChangedHandler;
            this.EndInit();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected Organization(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                base(info, context, false) {
            if ((this.IsBinarySerialized(info, context) == true)) {
                this.InitVars(false);
                global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler1 = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
                this.Tables.CollectionChanged += schemaChangedHandler1;
                this.Relations.CollectionChanged += schemaChangedHandler1;
                return;
            }
            string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
            if ((this.DetermineSchemaSerializationMode(info, context) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
                if ((ds.Tables["TORGANIZATIONS"] != null)) {
                    base.Tables.Add(new TORGANIZATIONSDataTable(ds.Tables["TORGANIZATIONS"]));
                }
                if ((ds.Tables["TPLANTS"] != null)) {
                    base.Tables.Add(new TPLANTSDataTable(ds.Tables["TPLANTS"]));
                }
                if ((ds.Tables["TDIVISIONS"] != null)) {
                    base.Tables.Add(new TDIVISIONSDataTable(ds.Tables["TDIVISIONS"]));
                }
                if ((ds.Tables["TSHOPS"] != null)) {
                    base.Tables.Add(new TSHOPSDataTable(ds.Tables["TSHOPS"]));
                }
                if ((ds.Tables["TSHOP_SERVERS"] != null)) {
                    base.Tables.Add(new TSHOP_SERVERSDataTable(ds.Tables["TSHOP_SERVERS"]));
                }
                if ((ds.Tables["TROUTE_CHANNEL_LINKS"] != null)) {
                    base.Tables.Add(new TROUTE_CHANNEL_LINKSDataTable(ds.Tables["TROUTE_CHANNEL_LINKS"]));
                }
                if ((ds.Tables["TMACHINES"] != null)) {
                    base.Tables.Add(new TMACHINESDataTable(ds.Tables["TMACHINES"]));
                }
                if ((ds.Tables["TROUTES"] != null)) {
                    base.Tables.Add(new TROUTESDataTable(ds.Tables["TROUTES"]));
                }
                if ((ds.Tables["TELEMENTS"] != null)) {
                    base.Tables.Add(new TELEMENTSDataTable(ds.Tables["TELEMENTS"]));
                }
                if ((ds.Tables["TONLINE_DEVICES"] != null)) {
                    base.Tables.Add(new TONLINE_DEVICESDataTable(ds.Tables["TONLINE_DEVICES"]));
                }
                if ((ds.Tables["TRECOMENDATIONS"] != null)) {
                    base.Tables.Add(new TRECOMENDATIONSDataTable(ds.Tables["TRECOMENDATIONS"]));
                }
                if ((ds.Tables["TTRANSDUCERS"] != null)) {
                    base.Tables.Add(new TTRANSDUCERSDataTable(ds.Tables["TTRANSDUCERS"]));
                }
                if ((ds.Tables["TTRANSDUCER_MODELS"] != null)) {
                    base.Tables.Add(new TTRANSDUCER_MODELSDataTable(ds.Tables["TTRANSDUCER_MODELS"]));
                }
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                this.Merge(ds, false, global::System.Data.MissingSchemaAction.Add);
                this.InitVars();
            }
            else {
                this.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
            }
            this.GetSerializationData(info, context);
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            this.Relations.CollectionChanged += schemaChangedHandler;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TORGANIZATIONSDataTable TORGANIZATIONS {
            get {
                return this.tableTORGANIZATIONS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TPLANTSDataTable TPLANTS {
            get {
                return this.tableTPLANTS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TDIVISIONSDataTable TDIVISIONS {
            get {
                return this.tableTDIVISIONS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TSHOPSDataTable TSHOPS {
            get {
                return this.tableTSHOPS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TSHOP_SERVERSDataTable TSHOP_SERVERS {
            get {
                return this.tableTSHOP_SERVERS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TROUTE_CHANNEL_LINKSDataTable TROUTE_CHANNEL_LINKS {
            get {
                return this.tableTROUTE_CHANNEL_LINKS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TMACHINESDataTable TMACHINES {
            get {
                return this.tableTMACHINES;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TROUTESDataTable TROUTES {
            get {
                return this.tableTROUTES;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TELEMENTSDataTable TELEMENTS {
            get {
                return this.tableTELEMENTS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TONLINE_DEVICESDataTable TONLINE_DEVICES {
            get {
                return this.tableTONLINE_DEVICES;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TRECOMENDATIONSDataTable TRECOMENDATIONS {
            get {
                return this.tableTRECOMENDATIONS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TTRANSDUCERSDataTable TTRANSDUCERS {
            get {
                return this.tableTTRANSDUCERS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TTRANSDUCER_MODELSDataTable TTRANSDUCER_MODELS {
            get {
                return this.tableTTRANSDUCER_MODELS;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.BrowsableAttribute(true)]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public override global::System.Data.SchemaSerializationMode SchemaSerializationMode {
            get {
                return this._schemaSerializationMode;
            }
            set {
                this._schemaSerializationMode = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public new global::System.Data.DataTableCollection Tables {
            get {
                return base.Tables;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public new global::System.Data.DataRelationCollection Relations {
            get {
                return base.Relations;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeDerivedDataSet() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.DataSet Clone() {
            Organization cln = ((Organization)(base.Clone()));
            cln.InitVars();
            cln.SchemaSerializationMode = this.SchemaSerializationMode;
            return cln;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override bool ShouldSerializeTables() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override bool ShouldSerializeRelations() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void ReadXmlSerializable(global::System.Xml.XmlReader reader) {
            if ((this.DetermineSchemaSerializationMode(reader) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                this.Reset();
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXml(reader);
                if ((ds.Tables["TORGANIZATIONS"] != null)) {
                    base.Tables.Add(new TORGANIZATIONSDataTable(ds.Tables["TORGANIZATIONS"]));
                }
                if ((ds.Tables["TPLANTS"] != null)) {
                    base.Tables.Add(new TPLANTSDataTable(ds.Tables["TPLANTS"]));
                }
                if ((ds.Tables["TDIVISIONS"] != null)) {
                    base.Tables.Add(new TDIVISIONSDataTable(ds.Tables["TDIVISIONS"]));
                }
                if ((ds.Tables["TSHOPS"] != null)) {
                    base.Tables.Add(new TSHOPSDataTable(ds.Tables["TSHOPS"]));
                }
                if ((ds.Tables["TSHOP_SERVERS"] != null)) {
                    base.Tables.Add(new TSHOP_SERVERSDataTable(ds.Tables["TSHOP_SERVERS"]));
                }
                if ((ds.Tables["TROUTE_CHANNEL_LINKS"] != null)) {
                    base.Tables.Add(new TROUTE_CHANNEL_LINKSDataTable(ds.Tables["TROUTE_CHANNEL_LINKS"]));
                }
                if ((ds.Tables["TMACHINES"] != null)) {
                    base.Tables.Add(new TMACHINESDataTable(ds.Tables["TMACHINES"]));
                }
                if ((ds.Tables["TROUTES"] != null)) {
                    base.Tables.Add(new TROUTESDataTable(ds.Tables["TROUTES"]));
                }
                if ((ds.Tables["TELEMENTS"] != null)) {
                    base.Tables.Add(new TELEMENTSDataTable(ds.Tables["TELEMENTS"]));
                }
                if ((ds.Tables["TONLINE_DEVICES"] != null)) {
                    base.Tables.Add(new TONLINE_DEVICESDataTable(ds.Tables["TONLINE_DEVICES"]));
                }
                if ((ds.Tables["TRECOMENDATIONS"] != null)) {
                    base.Tables.Add(new TRECOMENDATIONSDataTable(ds.Tables["TRECOMENDATIONS"]));
                }
                if ((ds.Tables["TTRANSDUCERS"] != null)) {
                    base.Tables.Add(new TTRANSDUCERSDataTable(ds.Tables["TTRANSDUCERS"]));
                }
                if ((ds.Tables["TTRANSDUCER_MODELS"] != null)) {
                    base.Tables.Add(new TTRANSDUCER_MODELSDataTable(ds.Tables["TTRANSDUCER_MODELS"]));
                }
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                this.Merge(ds, false, global::System.Data.MissingSchemaAction.Add);
                this.InitVars();
            }
            else {
                this.ReadXml(reader);
                this.InitVars();
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override global::System.Xml.Schema.XmlSchema GetSchemaSerializable() {
            global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream();
            this.WriteXmlSchema(new global::System.Xml.XmlTextWriter(stream, null));
            stream.Position = 0;
            return global::System.Xml.Schema.XmlSchema.Read(new global::System.Xml.XmlTextReader(stream), null);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars() {
            this.InitVars(true);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars(bool initTable) {
            this.tableTORGANIZATIONS = ((TORGANIZATIONSDataTable)(base.Tables["TORGANIZATIONS"]));
            if ((initTable == true)) {
                if ((this.tableTORGANIZATIONS != null)) {
                    this.tableTORGANIZATIONS.InitVars();
                }
            }
            this.tableTPLANTS = ((TPLANTSDataTable)(base.Tables["TPLANTS"]));
            if ((initTable == true)) {
                if ((this.tableTPLANTS != null)) {
                    this.tableTPLANTS.InitVars();
                }
            }
            this.tableTDIVISIONS = ((TDIVISIONSDataTable)(base.Tables["TDIVISIONS"]));
            if ((initTable == true)) {
                if ((this.tableTDIVISIONS != null)) {
                    this.tableTDIVISIONS.InitVars();
                }
            }
            this.tableTSHOPS = ((TSHOPSDataTable)(base.Tables["TSHOPS"]));
            if ((initTable == true)) {
                if ((this.tableTSHOPS != null)) {
                    this.tableTSHOPS.InitVars();
                }
            }
            this.tableTSHOP_SERVERS = ((TSHOP_SERVERSDataTable)(base.Tables["TSHOP_SERVERS"]));
            if ((initTable == true)) {
                if ((this.tableTSHOP_SERVERS != null)) {
                    this.tableTSHOP_SERVERS.InitVars();
                }
            }
            this.tableTROUTE_CHANNEL_LINKS = ((TROUTE_CHANNEL_LINKSDataTable)(base.Tables["TROUTE_CHANNEL_LINKS"]));
            if ((initTable == true)) {
                if ((this.tableTROUTE_CHANNEL_LINKS != null)) {
                    this.tableTROUTE_CHANNEL_LINKS.InitVars();
                }
            }
            this.tableTMACHINES = ((TMACHINESDataTable)(base.Tables["TMACHINES"]));
            if ((initTable == true)) {
                if ((this.tableTMACHINES != null)) {
                    this.tableTMACHINES.InitVars();
                }
            }
            this.tableTROUTES = ((TROUTESDataTable)(base.Tables["TROUTES"]));
            if ((initTable == true)) {
                if ((this.tableTROUTES != null)) {
                    this.tableTROUTES.InitVars();
                }
            }
            this.tableTELEMENTS = ((TELEMENTSDataTable)(base.Tables["TELEMENTS"]));
            if ((initTable == true)) {
                if ((this.tableTELEMENTS != null)) {
                    this.tableTELEMENTS.InitVars();
                }
            }
            this.tableTONLINE_DEVICES = ((TONLINE_DEVICESDataTable)(base.Tables["TONLINE_DEVICES"]));
            if ((initTable == true)) {
                if ((this.tableTONLINE_DEVICES != null)) {
                    this.tableTONLINE_DEVICES.InitVars();
                }
            }
            this.tableTRECOMENDATIONS = ((TRECOMENDATIONSDataTable)(base.Tables["TRECOMENDATIONS"]));
            if ((initTable == true)) {
                if ((this.tableTRECOMENDATIONS != null)) {
                    this.tableTRECOMENDATIONS.InitVars();
                }
            }
            this.tableTTRANSDUCERS = ((TTRANSDUCERSDataTable)(base.Tables["TTRANSDUCERS"]));
            if ((initTable == true)) {
                if ((this.tableTTRANSDUCERS != null)) {
                    this.tableTTRANSDUCERS.InitVars();
                }
            }
            this.tableTTRANSDUCER_MODELS = ((TTRANSDUCER_MODELSDataTable)(base.Tables["TTRANSDUCER_MODELS"]));
            if ((initTable == true)) {
                if ((this.tableTTRANSDUCER_MODELS != null)) {
                    this.tableTTRANSDUCER_MODELS.InitVars();
                }
            }
            this.relationFK1_TPLANTS = this.Relations["FK1_TPLANTS"];
            this.relationTPLANTS_TSHOPS = this.Relations["TPLANTS_TSHOPS"];
            this.relationTPLANTS_TDIVISIONS = this.Relations["TPLANTS_TDIVISIONS"];
            this.relationTDIVISIONS_TDIVISIONS = this.Relations["TDIVISIONS_TDIVISIONS"];
            this.relationTDIVISIONS_TSHOPS = this.Relations["TDIVISIONS_TSHOPS"];
            this.relationFK1_TSHOP_SERVERS = this.Relations["FK1_TSHOP_SERVERS"];
            this.relationFK2_TMACHINES = this.Relations["FK2_TMACHINES"];
            this.relationFK1_TROUTES = this.Relations["FK1_TROUTES"];
            this.relationFK3_TROUTE_POINT_LINKS = this.Relations["FK3_TROUTE_POINT_LINKS"];
            this.relationTMACHINES_TROUTE_CHANNEL_LINKS = this.Relations["TMACHINES_TROUTE_CHANNEL_LINKS"];
            this.relationTMACHINES_TELEMENTS = this.Relations["TMACHINES_TELEMENTS"];
            this.relationFK2_TONLINE_DEVICES = this.Relations["FK2_TONLINE_DEVICES"];
            this.relationTTRANSDUCERS_TROUTE_CHANNEL_LINKS = this.Relations["TTRANSDUCERS_TROUTE_CHANNEL_LINKS"];
            this.relationFK1_TTRANSDUCERS = this.Relations["FK1_TTRANSDUCERS"];
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "Organization";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/Organization.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableTORGANIZATIONS = new TORGANIZATIONSDataTable();
            base.Tables.Add(this.tableTORGANIZATIONS);
            this.tableTPLANTS = new TPLANTSDataTable();
            base.Tables.Add(this.tableTPLANTS);
            this.tableTDIVISIONS = new TDIVISIONSDataTable();
            base.Tables.Add(this.tableTDIVISIONS);
            this.tableTSHOPS = new TSHOPSDataTable();
            base.Tables.Add(this.tableTSHOPS);
            this.tableTSHOP_SERVERS = new TSHOP_SERVERSDataTable();
            base.Tables.Add(this.tableTSHOP_SERVERS);
            this.tableTROUTE_CHANNEL_LINKS = new TROUTE_CHANNEL_LINKSDataTable();
            base.Tables.Add(this.tableTROUTE_CHANNEL_LINKS);
            this.tableTMACHINES = new TMACHINESDataTable();
            base.Tables.Add(this.tableTMACHINES);
            this.tableTROUTES = new TROUTESDataTable();
            base.Tables.Add(this.tableTROUTES);
            this.tableTELEMENTS = new TELEMENTSDataTable();
            base.Tables.Add(this.tableTELEMENTS);
            this.tableTONLINE_DEVICES = new TONLINE_DEVICESDataTable();
            base.Tables.Add(this.tableTONLINE_DEVICES);
            this.tableTRECOMENDATIONS = new TRECOMENDATIONSDataTable();
            base.Tables.Add(this.tableTRECOMENDATIONS);
            this.tableTTRANSDUCERS = new TTRANSDUCERSDataTable();
            base.Tables.Add(this.tableTTRANSDUCERS);
            this.tableTTRANSDUCER_MODELS = new TTRANSDUCER_MODELSDataTable();
            base.Tables.Add(this.tableTTRANSDUCER_MODELS);
            this.relationFK1_TPLANTS = new global::System.Data.DataRelation("FK1_TPLANTS", new global::System.Data.DataColumn[] {
                        this.tableTORGANIZATIONS.ORGANIZATION_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTPLANTS.ORGANIZATION_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TPLANTS);
            this.relationTPLANTS_TSHOPS = new global::System.Data.DataRelation("TPLANTS_TSHOPS", new global::System.Data.DataColumn[] {
                        this.tableTPLANTS.PLANT_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTSHOPS.PLANT_IDColumn}, false);
            this.Relations.Add(this.relationTPLANTS_TSHOPS);
            this.relationTPLANTS_TDIVISIONS = new global::System.Data.DataRelation("TPLANTS_TDIVISIONS", new global::System.Data.DataColumn[] {
                        this.tableTPLANTS.PLANT_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTDIVISIONS.PLANT_IDColumn}, false);
            this.Relations.Add(this.relationTPLANTS_TDIVISIONS);
            this.relationTDIVISIONS_TDIVISIONS = new global::System.Data.DataRelation("TDIVISIONS_TDIVISIONS", new global::System.Data.DataColumn[] {
                        this.tableTDIVISIONS.DIVISION_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTDIVISIONS.SUBDIVISION_IDColumn}, false);
            this.Relations.Add(this.relationTDIVISIONS_TDIVISIONS);
            this.relationTDIVISIONS_TSHOPS = new global::System.Data.DataRelation("TDIVISIONS_TSHOPS", new global::System.Data.DataColumn[] {
                        this.tableTDIVISIONS.DIVISION_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTSHOPS.DIVISION_IDColumn}, false);
            this.Relations.Add(this.relationTDIVISIONS_TSHOPS);
            this.relationFK1_TSHOP_SERVERS = new global::System.Data.DataRelation("FK1_TSHOP_SERVERS", new global::System.Data.DataColumn[] {
                        this.tableTSHOPS.SHOP_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTSHOP_SERVERS.SHOP_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TSHOP_SERVERS);
            this.relationFK2_TMACHINES = new global::System.Data.DataRelation("FK2_TMACHINES", new global::System.Data.DataColumn[] {
                        this.tableTSHOPS.SHOP_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTMACHINES.SHOP_IDColumn}, false);
            this.Relations.Add(this.relationFK2_TMACHINES);
            this.relationFK1_TROUTES = new global::System.Data.DataRelation("FK1_TROUTES", new global::System.Data.DataColumn[] {
                        this.tableTSHOPS.SHOP_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTROUTES.SHOP_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TROUTES);
            this.relationFK3_TROUTE_POINT_LINKS = new global::System.Data.DataRelation("FK3_TROUTE_POINT_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTROUTES.ROUTE_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTROUTE_CHANNEL_LINKS.ROUTE_IDColumn}, false);
            this.Relations.Add(this.relationFK3_TROUTE_POINT_LINKS);
            this.relationTMACHINES_TROUTE_CHANNEL_LINKS = new global::System.Data.DataRelation("TMACHINES_TROUTE_CHANNEL_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTMACHINES.MACHINE_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTROUTE_CHANNEL_LINKS.MACHINE_IDColumn}, false);
            this.Relations.Add(this.relationTMACHINES_TROUTE_CHANNEL_LINKS);
            this.relationTMACHINES_TELEMENTS = new global::System.Data.DataRelation("TMACHINES_TELEMENTS", new global::System.Data.DataColumn[] {
                        this.tableTMACHINES.MACHINE_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTELEMENTS.MACHINE_IDColumn}, false);
            this.Relations.Add(this.relationTMACHINES_TELEMENTS);
            this.relationFK2_TONLINE_DEVICES = new global::System.Data.DataRelation("FK2_TONLINE_DEVICES", new global::System.Data.DataColumn[] {
                        this.tableTMACHINES.MACHINE_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTONLINE_DEVICES.MACHINE_IDColumn}, false);
            this.Relations.Add(this.relationFK2_TONLINE_DEVICES);
            this.relationTTRANSDUCERS_TROUTE_CHANNEL_LINKS = new global::System.Data.DataRelation("TTRANSDUCERS_TROUTE_CHANNEL_LINKS", new global::System.Data.DataColumn[] {
                        this.tableTTRANSDUCERS.TRANSDUCER_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTROUTE_CHANNEL_LINKS.TRANSDUCER_IDColumn}, false);
            this.Relations.Add(this.relationTTRANSDUCERS_TROUTE_CHANNEL_LINKS);
            this.relationFK1_TTRANSDUCERS = new global::System.Data.DataRelation("FK1_TTRANSDUCERS", new global::System.Data.DataColumn[] {
                        this.tableTTRANSDUCER_MODELS.TRANSDUCER_MODEL_IDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTTRANSDUCERS.TRANSDUCER_MODEL_IDColumn}, false);
            this.Relations.Add(this.relationFK1_TTRANSDUCERS);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTORGANIZATIONS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTPLANTS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTDIVISIONS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTSHOPS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTSHOP_SERVERS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTROUTE_CHANNEL_LINKS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTMACHINES() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTROUTES() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTELEMENTS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTONLINE_DEVICES() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTRECOMENDATIONS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTTRANSDUCERS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTTRANSDUCER_MODELS() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void SchemaChanged(object sender, global::System.ComponentModel.CollectionChangeEventArgs e) {
            if ((e.Action == global::System.ComponentModel.CollectionChangeAction.Remove)) {
                this.InitVars();
            }
        }
        
        public delegate void TORGANIZATIONSRowChangeEventHandler(object sender, TORGANIZATIONSRowChangeEvent e);
        
        public delegate void TPLANTSRowChangeEventHandler(object sender, TPLANTSRowChangeEvent e);
        
        public delegate void TDIVISIONSRowChangeEventHandler(object sender, TDIVISIONSRowChangeEvent e);
        
        public delegate void TSHOPSRowChangeEventHandler(object sender, TSHOPSRowChangeEvent e);
        
        public delegate void TSHOP_SERVERSRowChangeEventHandler(object sender, TSHOP_SERVERSRowChangeEvent e);
        
        public delegate void TROUTE_CHANNEL_LINKSRowChangeEventHandler(object sender, TROUTE_CHANNEL_LINKSRowChangeEvent e);
        
        public delegate void TMACHINESRowChangeEventHandler(object sender, TMACHINESRowChangeEvent e);
        
        public delegate void TROUTESRowChangeEventHandler(object sender, TROUTESRowChangeEvent e);
        
        public delegate void TELEMENTSRowChangeEventHandler(object sender, TELEMENTSRowChangeEvent e);
        
        public delegate void TONLINE_DEVICESRowChangeEventHandler(object sender, TONLINE_DEVICESRowChangeEvent e);
        
        public delegate void TRECOMENDATIONSRowChangeEventHandler(object sender, TRECOMENDATIONSRowChangeEvent e);
        
        public delegate void TTRANSDUCERSRowChangeEventHandler(object sender, TTRANSDUCERSRowChangeEvent e);
        
        public delegate void TTRANSDUCER_MODELSRowChangeEventHandler(object sender, TTRANSDUCER_MODELSRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TORGANIZATIONSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnORGANIZATION_ID;
            
            private global::System.Data.DataColumn columnCODE;
            
            private global::System.Data.DataColumn columnNAME;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            private global::System.Data.DataColumn columnORDER_NUMBER;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TORGANIZATIONSDataTable() {
                this.TableName = "TORGANIZATIONS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TORGANIZATIONSDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected TORGANIZATIONSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ORGANIZATION_IDColumn {
                get {
                    return this.columnORGANIZATION_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CODEColumn {
                get {
                    return this.columnCODE;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NAMEColumn {
                get {
                    return this.columnNAME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn COMMENTColumn {
                get {
                    return this.columnCOMMENT;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ORDER_NUMBERColumn {
                get {
                    return this.columnORDER_NUMBER;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TORGANIZATIONSRow this[int index] {
                get {
                    return ((TORGANIZATIONSRow)(this.Rows[index]));
                }
            }
            
            public event TORGANIZATIONSRowChangeEventHandler TORGANIZATIONSRowChanging;
            
            public event TORGANIZATIONSRowChangeEventHandler TORGANIZATIONSRowChanged;
            
            public event TORGANIZATIONSRowChangeEventHandler TORGANIZATIONSRowDeleting;
            
            public event TORGANIZATIONSRowChangeEventHandler TORGANIZATIONSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTORGANIZATIONSRow(TORGANIZATIONSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TORGANIZATIONSRow FindByORGANIZATION_ID(global::System.Guid ORGANIZATION_ID) {
                return ((TORGANIZATIONSRow)(this.Rows.Find(new object[] {
                            ORGANIZATION_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TORGANIZATIONSDataTable cln = ((TORGANIZATIONSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TORGANIZATIONSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnORGANIZATION_ID = base.Columns["ORGANIZATION_ID"];
                this.columnCODE = base.Columns["CODE"];
                this.columnNAME = base.Columns["NAME"];
                this.columnCOMMENT = base.Columns["COMMENT"];
                this.columnORDER_NUMBER = base.Columns["ORDER_NUMBER"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnORGANIZATION_ID = new global::System.Data.DataColumn("ORGANIZATION_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnORGANIZATION_ID);
                this.columnCODE = new global::System.Data.DataColumn("CODE", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCODE);
                this.columnNAME = new global::System.Data.DataColumn("NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNAME);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.columnORDER_NUMBER = new global::System.Data.DataColumn("ORDER_NUMBER", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnORDER_NUMBER);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnORGANIZATION_ID}, true));
                this.columnORGANIZATION_ID.AllowDBNull = false;
                this.columnORGANIZATION_ID.Unique = true;
                this.columnCODE.AllowDBNull = false;
                this.columnNAME.AllowDBNull = false;
                this.columnCOMMENT.AllowDBNull = false;
                this.columnORDER_NUMBER.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TORGANIZATIONSRow NewTORGANIZATIONSRow() {
                return ((TORGANIZATIONSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TORGANIZATIONSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TORGANIZATIONSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TORGANIZATIONSRowChanged != null)) {
                    this.TORGANIZATIONSRowChanged(this, new TORGANIZATIONSRowChangeEvent(((TORGANIZATIONSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TORGANIZATIONSRowChanging != null)) {
                    this.TORGANIZATIONSRowChanging(this, new TORGANIZATIONSRowChangeEvent(((TORGANIZATIONSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TORGANIZATIONSRowDeleted != null)) {
                    this.TORGANIZATIONSRowDeleted(this, new TORGANIZATIONSRowChangeEvent(((TORGANIZATIONSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TORGANIZATIONSRowDeleting != null)) {
                    this.TORGANIZATIONSRowDeleting(this, new TORGANIZATIONSRowChangeEvent(((TORGANIZATIONSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTORGANIZATIONSRow(TORGANIZATIONSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TPLANTSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnPLANT_ID;
            
            private global::System.Data.DataColumn columnNAME;
            
            private global::System.Data.DataColumn columnCODE;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            private global::System.Data.DataColumn columnORDER_NUMBER;
            
            private global::System.Data.DataColumn columnORGANIZATION_ID;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPLANTSDataTable() {
                this.TableName = "TPLANTS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TPLANTSDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected TPLANTSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PLANT_IDColumn {
                get {
                    return this.columnPLANT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NAMEColumn {
                get {
                    return this.columnNAME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CODEColumn {
                get {
                    return this.columnCODE;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn COMMENTColumn {
                get {
                    return this.columnCOMMENT;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ORDER_NUMBERColumn {
                get {
                    return this.columnORDER_NUMBER;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ORGANIZATION_IDColumn {
                get {
                    return this.columnORGANIZATION_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPLANTSRow this[int index] {
                get {
                    return ((TPLANTSRow)(this.Rows[index]));
                }
            }
            
            public event TPLANTSRowChangeEventHandler TPLANTSRowChanging;
            
            public event TPLANTSRowChangeEventHandler TPLANTSRowChanged;
            
            public event TPLANTSRowChangeEventHandler TPLANTSRowDeleting;
            
            public event TPLANTSRowChangeEventHandler TPLANTSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTPLANTSRow(TPLANTSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPLANTSRow FindByPLANT_ID(global::System.Guid PLANT_ID) {
                return ((TPLANTSRow)(this.Rows.Find(new object[] {
                            PLANT_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TPLANTSDataTable cln = ((TPLANTSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TPLANTSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnPLANT_ID = base.Columns["PLANT_ID"];
                this.columnNAME = base.Columns["NAME"];
                this.columnCODE = base.Columns["CODE"];
                this.columnCOMMENT = base.Columns["COMMENT"];
                this.columnORDER_NUMBER = base.Columns["ORDER_NUMBER"];
                this.columnORGANIZATION_ID = base.Columns["ORGANIZATION_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnPLANT_ID = new global::System.Data.DataColumn("PLANT_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPLANT_ID);
                this.columnNAME = new global::System.Data.DataColumn("NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNAME);
                this.columnCODE = new global::System.Data.DataColumn("CODE", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCODE);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.columnORDER_NUMBER = new global::System.Data.DataColumn("ORDER_NUMBER", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnORDER_NUMBER);
                this.columnORGANIZATION_ID = new global::System.Data.DataColumn("ORGANIZATION_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnORGANIZATION_ID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnPLANT_ID}, true));
                this.columnPLANT_ID.AllowDBNull = false;
                this.columnPLANT_ID.Unique = true;
                this.columnNAME.AllowDBNull = false;
                this.columnCODE.AllowDBNull = false;
                this.columnCOMMENT.AllowDBNull = false;
                this.columnORDER_NUMBER.AllowDBNull = false;
                this.columnORGANIZATION_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TPLANTSRow NewTPLANTSRow() {
                return ((TPLANTSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TPLANTSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TPLANTSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TPLANTSRowChanged != null)) {
                    this.TPLANTSRowChanged(this, new TPLANTSRowChangeEvent(((TPLANTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TPLANTSRowChanging != null)) {
                    this.TPLANTSRowChanging(this, new TPLANTSRowChangeEvent(((TPLANTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TPLANTSRowDeleted != null)) {
                    this.TPLANTSRowDeleted(this, new TPLANTSRowChangeEvent(((TPLANTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TPLANTSRowDeleting != null)) {
                    this.TPLANTSRowDeleting(this, new TPLANTSRowChangeEvent(((TPLANTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTPLANTSRow(TPLANTSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TDIVISIONSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnDIVISION_ID;
            
            private global::System.Data.DataColumn columnSUBDIVISION_ID;
            
            private global::System.Data.DataColumn columnNAME;
            
            private global::System.Data.DataColumn columnORDER_NUMBER;
            
            private global::System.Data.DataColumn columnPLANT_ID;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TDIVISIONSDataTable() {
                this.TableName = "TDIVISIONS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TDIVISIONSDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected TDIVISIONSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DIVISION_IDColumn {
                get {
                    return this.columnDIVISION_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SUBDIVISION_IDColumn {
                get {
                    return this.columnSUBDIVISION_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NAMEColumn {
                get {
                    return this.columnNAME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ORDER_NUMBERColumn {
                get {
                    return this.columnORDER_NUMBER;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PLANT_IDColumn {
                get {
                    return this.columnPLANT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TDIVISIONSRow this[int index] {
                get {
                    return ((TDIVISIONSRow)(this.Rows[index]));
                }
            }
            
            public event TDIVISIONSRowChangeEventHandler TDIVISIONSRowChanging;
            
            public event TDIVISIONSRowChangeEventHandler TDIVISIONSRowChanged;
            
            public event TDIVISIONSRowChangeEventHandler TDIVISIONSRowDeleting;
            
            public event TDIVISIONSRowChangeEventHandler TDIVISIONSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTDIVISIONSRow(TDIVISIONSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TDIVISIONSRow FindByDIVISION_ID(global::System.Guid DIVISION_ID) {
                return ((TDIVISIONSRow)(this.Rows.Find(new object[] {
                            DIVISION_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TDIVISIONSDataTable cln = ((TDIVISIONSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TDIVISIONSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnDIVISION_ID = base.Columns["DIVISION_ID"];
                this.columnSUBDIVISION_ID = base.Columns["SUBDIVISION_ID"];
                this.columnNAME = base.Columns["NAME"];
                this.columnORDER_NUMBER = base.Columns["ORDER_NUMBER"];
                this.columnPLANT_ID = base.Columns["PLANT_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnDIVISION_ID = new global::System.Data.DataColumn("DIVISION_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDIVISION_ID);
                this.columnSUBDIVISION_ID = new global::System.Data.DataColumn("SUBDIVISION_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSUBDIVISION_ID);
                this.columnNAME = new global::System.Data.DataColumn("NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNAME);
                this.columnORDER_NUMBER = new global::System.Data.DataColumn("ORDER_NUMBER", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnORDER_NUMBER);
                this.columnPLANT_ID = new global::System.Data.DataColumn("PLANT_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPLANT_ID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnDIVISION_ID}, true));
                this.columnDIVISION_ID.AllowDBNull = false;
                this.columnDIVISION_ID.Unique = true;
                this.columnSUBDIVISION_ID.AllowDBNull = false;
                this.columnNAME.AllowDBNull = false;
                this.columnORDER_NUMBER.AllowDBNull = false;
                this.columnPLANT_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TDIVISIONSRow NewTDIVISIONSRow() {
                return ((TDIVISIONSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TDIVISIONSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TDIVISIONSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TDIVISIONSRowChanged != null)) {
                    this.TDIVISIONSRowChanged(this, new TDIVISIONSRowChangeEvent(((TDIVISIONSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TDIVISIONSRowChanging != null)) {
                    this.TDIVISIONSRowChanging(this, new TDIVISIONSRowChangeEvent(((TDIVISIONSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TDIVISIONSRowDeleted != null)) {
                    this.TDIVISIONSRowDeleted(this, new TDIVISIONSRowChangeEvent(((TDIVISIONSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TDIVISIONSRowDeleting != null)) {
                    this.TDIVISIONSRowDeleting(this, new TDIVISIONSRowChangeEvent(((TDIVISIONSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTDIVISIONSRow(TDIVISIONSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TSHOPSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnSHOP_ID;
            
            private global::System.Data.DataColumn columnCODE;
            
            private global::System.Data.DataColumn columnORDER_NUMBER;
            
            private global::System.Data.DataColumn columnNAME;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            private global::System.Data.DataColumn columnPLANT_ID;
            
            private global::System.Data.DataColumn columnDIVISION_ID;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSHOPSDataTable() {
                this.TableName = "TSHOPS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TSHOPSDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected TSHOPSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SHOP_IDColumn {
                get {
                    return this.columnSHOP_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CODEColumn {
                get {
                    return this.columnCODE;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ORDER_NUMBERColumn {
                get {
                    return this.columnORDER_NUMBER;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NAMEColumn {
                get {
                    return this.columnNAME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn COMMENTColumn {
                get {
                    return this.columnCOMMENT;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PLANT_IDColumn {
                get {
                    return this.columnPLANT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DIVISION_IDColumn {
                get {
                    return this.columnDIVISION_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSHOPSRow this[int index] {
                get {
                    return ((TSHOPSRow)(this.Rows[index]));
                }
            }
            
            public event TSHOPSRowChangeEventHandler TSHOPSRowChanging;
            
            public event TSHOPSRowChangeEventHandler TSHOPSRowChanged;
            
            public event TSHOPSRowChangeEventHandler TSHOPSRowDeleting;
            
            public event TSHOPSRowChangeEventHandler TSHOPSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTSHOPSRow(TSHOPSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSHOPSRow FindBySHOP_ID(global::System.Guid SHOP_ID) {
                return ((TSHOPSRow)(this.Rows.Find(new object[] {
                            SHOP_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TSHOPSDataTable cln = ((TSHOPSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TSHOPSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnSHOP_ID = base.Columns["SHOP_ID"];
                this.columnCODE = base.Columns["CODE"];
                this.columnORDER_NUMBER = base.Columns["ORDER_NUMBER"];
                this.columnNAME = base.Columns["NAME"];
                this.columnCOMMENT = base.Columns["COMMENT"];
                this.columnPLANT_ID = base.Columns["PLANT_ID"];
                this.columnDIVISION_ID = base.Columns["DIVISION_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnSHOP_ID = new global::System.Data.DataColumn("SHOP_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSHOP_ID);
                this.columnCODE = new global::System.Data.DataColumn("CODE", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCODE);
                this.columnORDER_NUMBER = new global::System.Data.DataColumn("ORDER_NUMBER", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnORDER_NUMBER);
                this.columnNAME = new global::System.Data.DataColumn("NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNAME);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.columnPLANT_ID = new global::System.Data.DataColumn("PLANT_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPLANT_ID);
                this.columnDIVISION_ID = new global::System.Data.DataColumn("DIVISION_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDIVISION_ID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnSHOP_ID}, true));
                this.columnSHOP_ID.AllowDBNull = false;
                this.columnSHOP_ID.Unique = true;
                this.columnCODE.AllowDBNull = false;
                this.columnORDER_NUMBER.AllowDBNull = false;
                this.columnNAME.AllowDBNull = false;
                this.columnCOMMENT.AllowDBNull = false;
                this.columnPLANT_ID.AllowDBNull = false;
                this.columnDIVISION_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSHOPSRow NewTSHOPSRow() {
                return ((TSHOPSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TSHOPSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TSHOPSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TSHOPSRowChanged != null)) {
                    this.TSHOPSRowChanged(this, new TSHOPSRowChangeEvent(((TSHOPSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TSHOPSRowChanging != null)) {
                    this.TSHOPSRowChanging(this, new TSHOPSRowChangeEvent(((TSHOPSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TSHOPSRowDeleted != null)) {
                    this.TSHOPSRowDeleted(this, new TSHOPSRowChangeEvent(((TSHOPSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TSHOPSRowDeleting != null)) {
                    this.TSHOPSRowDeleting(this, new TSHOPSRowChangeEvent(((TSHOPSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTSHOPSRow(TSHOPSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TSHOP_SERVERSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnSHOP_SERVER_ID;
            
            private global::System.Data.DataColumn columnADDRESS;
            
            private global::System.Data.DataColumn columnORDER_NUMBER;
            
            private global::System.Data.DataColumn columnSHOP_ID;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSHOP_SERVERSDataTable() {
                this.TableName = "TSHOP_SERVERS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TSHOP_SERVERSDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected TSHOP_SERVERSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SHOP_SERVER_IDColumn {
                get {
                    return this.columnSHOP_SERVER_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ADDRESSColumn {
                get {
                    return this.columnADDRESS;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ORDER_NUMBERColumn {
                get {
                    return this.columnORDER_NUMBER;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SHOP_IDColumn {
                get {
                    return this.columnSHOP_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSHOP_SERVERSRow this[int index] {
                get {
                    return ((TSHOP_SERVERSRow)(this.Rows[index]));
                }
            }
            
            public event TSHOP_SERVERSRowChangeEventHandler TSHOP_SERVERSRowChanging;
            
            public event TSHOP_SERVERSRowChangeEventHandler TSHOP_SERVERSRowChanged;
            
            public event TSHOP_SERVERSRowChangeEventHandler TSHOP_SERVERSRowDeleting;
            
            public event TSHOP_SERVERSRowChangeEventHandler TSHOP_SERVERSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTSHOP_SERVERSRow(TSHOP_SERVERSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSHOP_SERVERSRow FindBySHOP_SERVER_ID(global::System.Guid SHOP_SERVER_ID) {
                return ((TSHOP_SERVERSRow)(this.Rows.Find(new object[] {
                            SHOP_SERVER_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TSHOP_SERVERSDataTable cln = ((TSHOP_SERVERSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TSHOP_SERVERSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnSHOP_SERVER_ID = base.Columns["SHOP_SERVER_ID"];
                this.columnADDRESS = base.Columns["ADDRESS"];
                this.columnORDER_NUMBER = base.Columns["ORDER_NUMBER"];
                this.columnSHOP_ID = base.Columns["SHOP_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnSHOP_SERVER_ID = new global::System.Data.DataColumn("SHOP_SERVER_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSHOP_SERVER_ID);
                this.columnADDRESS = new global::System.Data.DataColumn("ADDRESS", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnADDRESS);
                this.columnORDER_NUMBER = new global::System.Data.DataColumn("ORDER_NUMBER", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnORDER_NUMBER);
                this.columnSHOP_ID = new global::System.Data.DataColumn("SHOP_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSHOP_ID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnSHOP_SERVER_ID}, true));
                this.columnSHOP_SERVER_ID.AllowDBNull = false;
                this.columnSHOP_SERVER_ID.Unique = true;
                this.columnADDRESS.AllowDBNull = false;
                this.columnORDER_NUMBER.AllowDBNull = false;
                this.columnSHOP_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TSHOP_SERVERSRow NewTSHOP_SERVERSRow() {
                return ((TSHOP_SERVERSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TSHOP_SERVERSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TSHOP_SERVERSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TSHOP_SERVERSRowChanged != null)) {
                    this.TSHOP_SERVERSRowChanged(this, new TSHOP_SERVERSRowChangeEvent(((TSHOP_SERVERSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TSHOP_SERVERSRowChanging != null)) {
                    this.TSHOP_SERVERSRowChanging(this, new TSHOP_SERVERSRowChangeEvent(((TSHOP_SERVERSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TSHOP_SERVERSRowDeleted != null)) {
                    this.TSHOP_SERVERSRowDeleted(this, new TSHOP_SERVERSRowChangeEvent(((TSHOP_SERVERSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TSHOP_SERVERSRowDeleting != null)) {
                    this.TSHOP_SERVERSRowDeleting(this, new TSHOP_SERVERSRowChangeEvent(((TSHOP_SERVERSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTSHOP_SERVERSRow(TSHOP_SERVERSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TROUTE_CHANNEL_LINKSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnROUTE_CHANNEL_LINK_ID;
            
            private global::System.Data.DataColumn columnPOINT_ID;
            
            private global::System.Data.DataColumn columnMACHINE_ID;
            
            private global::System.Data.DataColumn columnROUTE_ID;
            
            private global::System.Data.DataColumn columnCHANNEL_SETTING_ID;
            
            private global::System.Data.DataColumn columnROTATION_ID;
            
            private global::System.Data.DataColumn columnTRANSDUCER_ID;
            
            private global::System.Data.DataColumn columnSYNC_CHANNEL_ID;
            
            private global::System.Data.DataColumn columnORDER_ID;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TROUTE_CHANNEL_LINKSDataTable() {
                this.TableName = "TROUTE_CHANNEL_LINKS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TROUTE_CHANNEL_LINKSDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected TROUTE_CHANNEL_LINKSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ROUTE_CHANNEL_LINK_IDColumn {
                get {
                    return this.columnROUTE_CHANNEL_LINK_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn POINT_IDColumn {
                get {
                    return this.columnPOINT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MACHINE_IDColumn {
                get {
                    return this.columnMACHINE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ROUTE_IDColumn {
                get {
                    return this.columnROUTE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CHANNEL_SETTING_IDColumn {
                get {
                    return this.columnCHANNEL_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ROTATION_IDColumn {
                get {
                    return this.columnROTATION_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TRANSDUCER_IDColumn {
                get {
                    return this.columnTRANSDUCER_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SYNC_CHANNEL_IDColumn {
                get {
                    return this.columnSYNC_CHANNEL_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ORDER_IDColumn {
                get {
                    return this.columnORDER_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TROUTE_CHANNEL_LINKSRow this[int index] {
                get {
                    return ((TROUTE_CHANNEL_LINKSRow)(this.Rows[index]));
                }
            }
            
            public event TROUTE_CHANNEL_LINKSRowChangeEventHandler TROUTE_CHANNEL_LINKSRowChanging;
            
            public event TROUTE_CHANNEL_LINKSRowChangeEventHandler TROUTE_CHANNEL_LINKSRowChanged;
            
            public event TROUTE_CHANNEL_LINKSRowChangeEventHandler TROUTE_CHANNEL_LINKSRowDeleting;
            
            public event TROUTE_CHANNEL_LINKSRowChangeEventHandler TROUTE_CHANNEL_LINKSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTROUTE_CHANNEL_LINKSRow(TROUTE_CHANNEL_LINKSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TROUTE_CHANNEL_LINKSRow FindByROUTE_CHANNEL_LINK_ID(global::System.Guid ROUTE_CHANNEL_LINK_ID) {
                return ((TROUTE_CHANNEL_LINKSRow)(this.Rows.Find(new object[] {
                            ROUTE_CHANNEL_LINK_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TROUTE_CHANNEL_LINKSDataTable cln = ((TROUTE_CHANNEL_LINKSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TROUTE_CHANNEL_LINKSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnROUTE_CHANNEL_LINK_ID = base.Columns["ROUTE_CHANNEL_LINK_ID"];
                this.columnPOINT_ID = base.Columns["POINT_ID"];
                this.columnMACHINE_ID = base.Columns["MACHINE_ID"];
                this.columnROUTE_ID = base.Columns["ROUTE_ID"];
                this.columnCHANNEL_SETTING_ID = base.Columns["CHANNEL_SETTING_ID"];
                this.columnROTATION_ID = base.Columns["ROTATION_ID"];
                this.columnTRANSDUCER_ID = base.Columns["TRANSDUCER_ID"];
                this.columnSYNC_CHANNEL_ID = base.Columns["SYNC_CHANNEL_ID"];
                this.columnORDER_ID = base.Columns["ORDER_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnROUTE_CHANNEL_LINK_ID = new global::System.Data.DataColumn("ROUTE_CHANNEL_LINK_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnROUTE_CHANNEL_LINK_ID);
                this.columnPOINT_ID = new global::System.Data.DataColumn("POINT_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPOINT_ID);
                this.columnMACHINE_ID = new global::System.Data.DataColumn("MACHINE_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_ID);
                this.columnROUTE_ID = new global::System.Data.DataColumn("ROUTE_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnROUTE_ID);
                this.columnCHANNEL_SETTING_ID = new global::System.Data.DataColumn("CHANNEL_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCHANNEL_SETTING_ID);
                this.columnROTATION_ID = new global::System.Data.DataColumn("ROTATION_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnROTATION_ID);
                this.columnTRANSDUCER_ID = new global::System.Data.DataColumn("TRANSDUCER_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTRANSDUCER_ID);
                this.columnSYNC_CHANNEL_ID = new global::System.Data.DataColumn("SYNC_CHANNEL_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSYNC_CHANNEL_ID);
                this.columnORDER_ID = new global::System.Data.DataColumn("ORDER_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnORDER_ID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnROUTE_CHANNEL_LINK_ID}, true));
                this.columnROUTE_CHANNEL_LINK_ID.AllowDBNull = false;
                this.columnROUTE_CHANNEL_LINK_ID.Unique = true;
                this.columnPOINT_ID.AllowDBNull = false;
                this.columnMACHINE_ID.AllowDBNull = false;
                this.columnROUTE_ID.AllowDBNull = false;
                this.columnCHANNEL_SETTING_ID.AllowDBNull = false;
                this.columnROTATION_ID.AllowDBNull = false;
                this.columnTRANSDUCER_ID.AllowDBNull = false;
                this.columnSYNC_CHANNEL_ID.AllowDBNull = false;
                this.columnORDER_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TROUTE_CHANNEL_LINKSRow NewTROUTE_CHANNEL_LINKSRow() {
                return ((TROUTE_CHANNEL_LINKSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TROUTE_CHANNEL_LINKSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TROUTE_CHANNEL_LINKSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TROUTE_CHANNEL_LINKSRowChanged != null)) {
                    this.TROUTE_CHANNEL_LINKSRowChanged(this, new TROUTE_CHANNEL_LINKSRowChangeEvent(((TROUTE_CHANNEL_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TROUTE_CHANNEL_LINKSRowChanging != null)) {
                    this.TROUTE_CHANNEL_LINKSRowChanging(this, new TROUTE_CHANNEL_LINKSRowChangeEvent(((TROUTE_CHANNEL_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TROUTE_CHANNEL_LINKSRowDeleted != null)) {
                    this.TROUTE_CHANNEL_LINKSRowDeleted(this, new TROUTE_CHANNEL_LINKSRowChangeEvent(((TROUTE_CHANNEL_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TROUTE_CHANNEL_LINKSRowDeleting != null)) {
                    this.TROUTE_CHANNEL_LINKSRowDeleting(this, new TROUTE_CHANNEL_LINKSRowChangeEvent(((TROUTE_CHANNEL_LINKSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTROUTE_CHANNEL_LINKSRow(TROUTE_CHANNEL_LINKSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TMACHINESDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnMACHINE_ID;
            
            private global::System.Data.DataColumn columnNAME;
            
            private global::System.Data.DataColumn columnSERIAL_NUMBER;
            
            private global::System.Data.DataColumn columnNUMBER;
            
            private global::System.Data.DataColumn columnORDER_ID;
            
            private global::System.Data.DataColumn columnMACHINE_MODEL_SETTING_ID;
            
            private global::System.Data.DataColumn columnSHOP_ID;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINESDataTable() {
                this.TableName = "TMACHINES";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TMACHINESDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected TMACHINESDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MACHINE_IDColumn {
                get {
                    return this.columnMACHINE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NAMEColumn {
                get {
                    return this.columnNAME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SERIAL_NUMBERColumn {
                get {
                    return this.columnSERIAL_NUMBER;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NUMBERColumn {
                get {
                    return this.columnNUMBER;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ORDER_IDColumn {
                get {
                    return this.columnORDER_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MACHINE_MODEL_SETTING_IDColumn {
                get {
                    return this.columnMACHINE_MODEL_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SHOP_IDColumn {
                get {
                    return this.columnSHOP_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn COMMENTColumn {
                get {
                    return this.columnCOMMENT;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINESRow this[int index] {
                get {
                    return ((TMACHINESRow)(this.Rows[index]));
                }
            }
            
            public event TMACHINESRowChangeEventHandler TMACHINESRowChanging;
            
            public event TMACHINESRowChangeEventHandler TMACHINESRowChanged;
            
            public event TMACHINESRowChangeEventHandler TMACHINESRowDeleting;
            
            public event TMACHINESRowChangeEventHandler TMACHINESRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTMACHINESRow(TMACHINESRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINESRow FindByMACHINE_ID(global::System.Guid MACHINE_ID) {
                return ((TMACHINESRow)(this.Rows.Find(new object[] {
                            MACHINE_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TMACHINESDataTable cln = ((TMACHINESDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TMACHINESDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnMACHINE_ID = base.Columns["MACHINE_ID"];
                this.columnNAME = base.Columns["NAME"];
                this.columnSERIAL_NUMBER = base.Columns["SERIAL_NUMBER"];
                this.columnNUMBER = base.Columns["NUMBER"];
                this.columnORDER_ID = base.Columns["ORDER_ID"];
                this.columnMACHINE_MODEL_SETTING_ID = base.Columns["MACHINE_MODEL_SETTING_ID"];
                this.columnSHOP_ID = base.Columns["SHOP_ID"];
                this.columnCOMMENT = base.Columns["COMMENT"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnMACHINE_ID = new global::System.Data.DataColumn("MACHINE_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_ID);
                this.columnNAME = new global::System.Data.DataColumn("NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNAME);
                this.columnSERIAL_NUMBER = new global::System.Data.DataColumn("SERIAL_NUMBER", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSERIAL_NUMBER);
                this.columnNUMBER = new global::System.Data.DataColumn("NUMBER", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNUMBER);
                this.columnORDER_ID = new global::System.Data.DataColumn("ORDER_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnORDER_ID);
                this.columnMACHINE_MODEL_SETTING_ID = new global::System.Data.DataColumn("MACHINE_MODEL_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_MODEL_SETTING_ID);
                this.columnSHOP_ID = new global::System.Data.DataColumn("SHOP_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSHOP_ID);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnMACHINE_ID}, true));
                this.columnMACHINE_ID.AllowDBNull = false;
                this.columnMACHINE_ID.Unique = true;
                this.columnNAME.AllowDBNull = false;
                this.columnSERIAL_NUMBER.AllowDBNull = false;
                this.columnNUMBER.AllowDBNull = false;
                this.columnORDER_ID.AllowDBNull = false;
                this.columnMACHINE_MODEL_SETTING_ID.AllowDBNull = false;
                this.columnSHOP_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TMACHINESRow NewTMACHINESRow() {
                return ((TMACHINESRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TMACHINESRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TMACHINESRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TMACHINESRowChanged != null)) {
                    this.TMACHINESRowChanged(this, new TMACHINESRowChangeEvent(((TMACHINESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TMACHINESRowChanging != null)) {
                    this.TMACHINESRowChanging(this, new TMACHINESRowChangeEvent(((TMACHINESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TMACHINESRowDeleted != null)) {
                    this.TMACHINESRowDeleted(this, new TMACHINESRowChangeEvent(((TMACHINESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TMACHINESRowDeleting != null)) {
                    this.TMACHINESRowDeleting(this, new TMACHINESRowChangeEvent(((TMACHINESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTMACHINESRow(TMACHINESRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TROUTESDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnROUTE_ID;
            
            private global::System.Data.DataColumn columnIS_ROTATIONS_INPUT;
            
            private global::System.Data.DataColumn columnIS_REGIME_INPUT;
            
            private global::System.Data.DataColumn columnDEVICE_TYPE_ID;
            
            private global::System.Data.DataColumn columnNAME;
            
            private global::System.Data.DataColumn columnORDER_ID;
            
            private global::System.Data.DataColumn columnSHOP_ID;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TROUTESDataTable() {
                this.TableName = "TROUTES";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TROUTESDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected TROUTESDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ROUTE_IDColumn {
                get {
                    return this.columnROUTE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IS_ROTATIONS_INPUTColumn {
                get {
                    return this.columnIS_ROTATIONS_INPUT;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IS_REGIME_INPUTColumn {
                get {
                    return this.columnIS_REGIME_INPUT;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DEVICE_TYPE_IDColumn {
                get {
                    return this.columnDEVICE_TYPE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NAMEColumn {
                get {
                    return this.columnNAME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ORDER_IDColumn {
                get {
                    return this.columnORDER_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SHOP_IDColumn {
                get {
                    return this.columnSHOP_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TROUTESRow this[int index] {
                get {
                    return ((TROUTESRow)(this.Rows[index]));
                }
            }
            
            public event TROUTESRowChangeEventHandler TROUTESRowChanging;
            
            public event TROUTESRowChangeEventHandler TROUTESRowChanged;
            
            public event TROUTESRowChangeEventHandler TROUTESRowDeleting;
            
            public event TROUTESRowChangeEventHandler TROUTESRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTROUTESRow(TROUTESRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TROUTESRow FindByROUTE_ID(global::System.Guid ROUTE_ID) {
                return ((TROUTESRow)(this.Rows.Find(new object[] {
                            ROUTE_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TROUTESDataTable cln = ((TROUTESDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TROUTESDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnROUTE_ID = base.Columns["ROUTE_ID"];
                this.columnIS_ROTATIONS_INPUT = base.Columns["IS_ROTATIONS_INPUT"];
                this.columnIS_REGIME_INPUT = base.Columns["IS_REGIME_INPUT"];
                this.columnDEVICE_TYPE_ID = base.Columns["DEVICE_TYPE_ID"];
                this.columnNAME = base.Columns["NAME"];
                this.columnORDER_ID = base.Columns["ORDER_ID"];
                this.columnSHOP_ID = base.Columns["SHOP_ID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnROUTE_ID = new global::System.Data.DataColumn("ROUTE_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnROUTE_ID);
                this.columnIS_ROTATIONS_INPUT = new global::System.Data.DataColumn("IS_ROTATIONS_INPUT", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIS_ROTATIONS_INPUT);
                this.columnIS_REGIME_INPUT = new global::System.Data.DataColumn("IS_REGIME_INPUT", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIS_REGIME_INPUT);
                this.columnDEVICE_TYPE_ID = new global::System.Data.DataColumn("DEVICE_TYPE_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDEVICE_TYPE_ID);
                this.columnNAME = new global::System.Data.DataColumn("NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNAME);
                this.columnORDER_ID = new global::System.Data.DataColumn("ORDER_ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnORDER_ID);
                this.columnSHOP_ID = new global::System.Data.DataColumn("SHOP_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSHOP_ID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnROUTE_ID}, true));
                this.columnROUTE_ID.AllowDBNull = false;
                this.columnROUTE_ID.Unique = true;
                this.columnIS_ROTATIONS_INPUT.AllowDBNull = false;
                this.columnIS_REGIME_INPUT.AllowDBNull = false;
                this.columnDEVICE_TYPE_ID.AllowDBNull = false;
                this.columnNAME.AllowDBNull = false;
                this.columnORDER_ID.AllowDBNull = false;
                this.columnSHOP_ID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TROUTESRow NewTROUTESRow() {
                return ((TROUTESRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TROUTESRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TROUTESRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TROUTESRowChanged != null)) {
                    this.TROUTESRowChanged(this, new TROUTESRowChangeEvent(((TROUTESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TROUTESRowChanging != null)) {
                    this.TROUTESRowChanging(this, new TROUTESRowChangeEvent(((TROUTESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TROUTESRowDeleted != null)) {
                    this.TROUTESRowDeleted(this, new TROUTESRowChangeEvent(((TROUTESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TROUTESRowDeleting != null)) {
                    this.TROUTESRowDeleting(this, new TROUTESRowChangeEvent(((TROUTESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTROUTESRow(TROUTESRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TELEMENTSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnELEMENT_ID;
            
            private global::System.Data.DataColumn columnELEMENT_MODEL_IN_MM_SETTING_ID;
            
            private global::System.Data.DataColumn columnMACHINE_ID;
            
            private global::System.Data.DataColumn columnSERIAL_NUMBER;
            
            private global::System.Data.DataColumn columnCOMMENT;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TELEMENTSDataTable() {
                this.TableName = "TELEMENTS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TELEMENTSDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected TELEMENTSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ELEMENT_IDColumn {
                get {
                    return this.columnELEMENT_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ELEMENT_MODEL_IN_MM_SETTING_IDColumn {
                get {
                    return this.columnELEMENT_MODEL_IN_MM_SETTING_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MACHINE_IDColumn {
                get {
                    return this.columnMACHINE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SERIAL_NUMBERColumn {
                get {
                    return this.columnSERIAL_NUMBER;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn COMMENTColumn {
                get {
                    return this.columnCOMMENT;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TELEMENTSRow this[int index] {
                get {
                    return ((TELEMENTSRow)(this.Rows[index]));
                }
            }
            
            public event TELEMENTSRowChangeEventHandler TELEMENTSRowChanging;
            
            public event TELEMENTSRowChangeEventHandler TELEMENTSRowChanged;
            
            public event TELEMENTSRowChangeEventHandler TELEMENTSRowDeleting;
            
            public event TELEMENTSRowChangeEventHandler TELEMENTSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTELEMENTSRow(TELEMENTSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TELEMENTSRow FindByELEMENT_ID(global::System.Guid ELEMENT_ID) {
                return ((TELEMENTSRow)(this.Rows.Find(new object[] {
                            ELEMENT_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TELEMENTSDataTable cln = ((TELEMENTSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TELEMENTSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnELEMENT_ID = base.Columns["ELEMENT_ID"];
                this.columnELEMENT_MODEL_IN_MM_SETTING_ID = base.Columns["ELEMENT_MODEL_IN_MM_SETTING_ID"];
                this.columnMACHINE_ID = base.Columns["MACHINE_ID"];
                this.columnSERIAL_NUMBER = base.Columns["SERIAL_NUMBER"];
                this.columnCOMMENT = base.Columns["COMMENT"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnELEMENT_ID = new global::System.Data.DataColumn("ELEMENT_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnELEMENT_ID);
                this.columnELEMENT_MODEL_IN_MM_SETTING_ID = new global::System.Data.DataColumn("ELEMENT_MODEL_IN_MM_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnELEMENT_MODEL_IN_MM_SETTING_ID);
                this.columnMACHINE_ID = new global::System.Data.DataColumn("MACHINE_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_ID);
                this.columnSERIAL_NUMBER = new global::System.Data.DataColumn("SERIAL_NUMBER", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSERIAL_NUMBER);
                this.columnCOMMENT = new global::System.Data.DataColumn("COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCOMMENT);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnELEMENT_ID}, true));
                this.columnELEMENT_ID.AllowDBNull = false;
                this.columnELEMENT_ID.Unique = true;
                this.columnELEMENT_MODEL_IN_MM_SETTING_ID.AllowDBNull = false;
                this.columnMACHINE_ID.AllowDBNull = false;
                this.columnSERIAL_NUMBER.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TELEMENTSRow NewTELEMENTSRow() {
                return ((TELEMENTSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TELEMENTSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TELEMENTSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TELEMENTSRowChanged != null)) {
                    this.TELEMENTSRowChanged(this, new TELEMENTSRowChangeEvent(((TELEMENTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TELEMENTSRowChanging != null)) {
                    this.TELEMENTSRowChanging(this, new TELEMENTSRowChangeEvent(((TELEMENTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TELEMENTSRowDeleted != null)) {
                    this.TELEMENTSRowDeleted(this, new TELEMENTSRowChangeEvent(((TELEMENTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TELEMENTSRowDeleting != null)) {
                    this.TELEMENTSRowDeleting(this, new TELEMENTSRowChangeEvent(((TELEMENTSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTELEMENTSRow(TELEMENTSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TONLINE_DEVICESDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnONLINE_DEVICE_ID;
            
            private global::System.Data.DataColumn columnSERIAL_NUMBER;
            
            private global::System.Data.DataColumn columnPORT;
            
            private global::System.Data.DataColumn columnSPEED;
            
            private global::System.Data.DataColumn columnADDRESS;
            
            private global::System.Data.DataColumn columnONLINE_DEVICE_MODEL_ID;
            
            private global::System.Data.DataColumn columnMACHINE_ID;
            
            private global::System.Data.DataColumn columnLOGICAL_NUMBER;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONLINE_DEVICESDataTable() {
                this.TableName = "TONLINE_DEVICES";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TONLINE_DEVICESDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected TONLINE_DEVICESDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ONLINE_DEVICE_IDColumn {
                get {
                    return this.columnONLINE_DEVICE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SERIAL_NUMBERColumn {
                get {
                    return this.columnSERIAL_NUMBER;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PORTColumn {
                get {
                    return this.columnPORT;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SPEEDColumn {
                get {
                    return this.columnSPEED;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ADDRESSColumn {
                get {
                    return this.columnADDRESS;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ONLINE_DEVICE_MODEL_IDColumn {
                get {
                    return this.columnONLINE_DEVICE_MODEL_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MACHINE_IDColumn {
                get {
                    return this.columnMACHINE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LOGICAL_NUMBERColumn {
                get {
                    return this.columnLOGICAL_NUMBER;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONLINE_DEVICESRow this[int index] {
                get {
                    return ((TONLINE_DEVICESRow)(this.Rows[index]));
                }
            }
            
            public event TONLINE_DEVICESRowChangeEventHandler TONLINE_DEVICESRowChanging;
            
            public event TONLINE_DEVICESRowChangeEventHandler TONLINE_DEVICESRowChanged;
            
            public event TONLINE_DEVICESRowChangeEventHandler TONLINE_DEVICESRowDeleting;
            
            public event TONLINE_DEVICESRowChangeEventHandler TONLINE_DEVICESRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTONLINE_DEVICESRow(TONLINE_DEVICESRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONLINE_DEVICESRow FindByONLINE_DEVICE_ID(global::System.Guid ONLINE_DEVICE_ID) {
                return ((TONLINE_DEVICESRow)(this.Rows.Find(new object[] {
                            ONLINE_DEVICE_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TONLINE_DEVICESDataTable cln = ((TONLINE_DEVICESDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TONLINE_DEVICESDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnONLINE_DEVICE_ID = base.Columns["ONLINE_DEVICE_ID"];
                this.columnSERIAL_NUMBER = base.Columns["SERIAL_NUMBER"];
                this.columnPORT = base.Columns["PORT"];
                this.columnSPEED = base.Columns["SPEED"];
                this.columnADDRESS = base.Columns["ADDRESS"];
                this.columnONLINE_DEVICE_MODEL_ID = base.Columns["ONLINE_DEVICE_MODEL_ID"];
                this.columnMACHINE_ID = base.Columns["MACHINE_ID"];
                this.columnLOGICAL_NUMBER = base.Columns["LOGICAL_NUMBER"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnONLINE_DEVICE_ID = new global::System.Data.DataColumn("ONLINE_DEVICE_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnONLINE_DEVICE_ID);
                this.columnSERIAL_NUMBER = new global::System.Data.DataColumn("SERIAL_NUMBER", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSERIAL_NUMBER);
                this.columnPORT = new global::System.Data.DataColumn("PORT", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPORT);
                this.columnSPEED = new global::System.Data.DataColumn("SPEED", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSPEED);
                this.columnADDRESS = new global::System.Data.DataColumn("ADDRESS", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnADDRESS);
                this.columnONLINE_DEVICE_MODEL_ID = new global::System.Data.DataColumn("ONLINE_DEVICE_MODEL_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnONLINE_DEVICE_MODEL_ID);
                this.columnMACHINE_ID = new global::System.Data.DataColumn("MACHINE_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMACHINE_ID);
                this.columnLOGICAL_NUMBER = new global::System.Data.DataColumn("LOGICAL_NUMBER", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLOGICAL_NUMBER);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnONLINE_DEVICE_ID}, true));
                this.columnONLINE_DEVICE_ID.AllowDBNull = false;
                this.columnONLINE_DEVICE_ID.Unique = true;
                this.columnSERIAL_NUMBER.AllowDBNull = false;
                this.columnPORT.AllowDBNull = false;
                this.columnSPEED.AllowDBNull = false;
                this.columnADDRESS.AllowDBNull = false;
                this.columnONLINE_DEVICE_MODEL_ID.AllowDBNull = false;
                this.columnMACHINE_ID.AllowDBNull = false;
                this.columnLOGICAL_NUMBER.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONLINE_DEVICESRow NewTONLINE_DEVICESRow() {
                return ((TONLINE_DEVICESRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TONLINE_DEVICESRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TONLINE_DEVICESRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TONLINE_DEVICESRowChanged != null)) {
                    this.TONLINE_DEVICESRowChanged(this, new TONLINE_DEVICESRowChangeEvent(((TONLINE_DEVICESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TONLINE_DEVICESRowChanging != null)) {
                    this.TONLINE_DEVICESRowChanging(this, new TONLINE_DEVICESRowChangeEvent(((TONLINE_DEVICESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TONLINE_DEVICESRowDeleted != null)) {
                    this.TONLINE_DEVICESRowDeleted(this, new TONLINE_DEVICESRowChangeEvent(((TONLINE_DEVICESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TONLINE_DEVICESRowDeleting != null)) {
                    this.TONLINE_DEVICESRowDeleting(this, new TONLINE_DEVICESRowChangeEvent(((TONLINE_DEVICESRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTONLINE_DEVICESRow(TONLINE_DEVICESRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TRECOMENDATIONSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnRECOMENDATION_ID;
            
            private global::System.Data.DataColumn columnRECOMENDATION_NAME;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRECOMENDATIONSDataTable() {
                this.TableName = "TRECOMENDATIONS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TRECOMENDATIONSDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected TRECOMENDATIONSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RECOMENDATION_IDColumn {
                get {
                    return this.columnRECOMENDATION_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RECOMENDATION_NAMEColumn {
                get {
                    return this.columnRECOMENDATION_NAME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRECOMENDATIONSRow this[int index] {
                get {
                    return ((TRECOMENDATIONSRow)(this.Rows[index]));
                }
            }
            
            public event TRECOMENDATIONSRowChangeEventHandler TRECOMENDATIONSRowChanging;
            
            public event TRECOMENDATIONSRowChangeEventHandler TRECOMENDATIONSRowChanged;
            
            public event TRECOMENDATIONSRowChangeEventHandler TRECOMENDATIONSRowDeleting;
            
            public event TRECOMENDATIONSRowChangeEventHandler TRECOMENDATIONSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTRECOMENDATIONSRow(TRECOMENDATIONSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRECOMENDATIONSRow FindByRECOMENDATION_ID(global::System.Guid RECOMENDATION_ID) {
                return ((TRECOMENDATIONSRow)(this.Rows.Find(new object[] {
                            RECOMENDATION_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TRECOMENDATIONSDataTable cln = ((TRECOMENDATIONSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TRECOMENDATIONSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnRECOMENDATION_ID = base.Columns["RECOMENDATION_ID"];
                this.columnRECOMENDATION_NAME = base.Columns["RECOMENDATION_NAME"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnRECOMENDATION_ID = new global::System.Data.DataColumn("RECOMENDATION_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRECOMENDATION_ID);
                this.columnRECOMENDATION_NAME = new global::System.Data.DataColumn("RECOMENDATION_NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRECOMENDATION_NAME);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnRECOMENDATION_ID}, true));
                this.columnRECOMENDATION_ID.AllowDBNull = false;
                this.columnRECOMENDATION_ID.Unique = true;
                this.columnRECOMENDATION_NAME.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRECOMENDATIONSRow NewTRECOMENDATIONSRow() {
                return ((TRECOMENDATIONSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TRECOMENDATIONSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TRECOMENDATIONSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TRECOMENDATIONSRowChanged != null)) {
                    this.TRECOMENDATIONSRowChanged(this, new TRECOMENDATIONSRowChangeEvent(((TRECOMENDATIONSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TRECOMENDATIONSRowChanging != null)) {
                    this.TRECOMENDATIONSRowChanging(this, new TRECOMENDATIONSRowChangeEvent(((TRECOMENDATIONSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TRECOMENDATIONSRowDeleted != null)) {
                    this.TRECOMENDATIONSRowDeleted(this, new TRECOMENDATIONSRowChangeEvent(((TRECOMENDATIONSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TRECOMENDATIONSRowDeleting != null)) {
                    this.TRECOMENDATIONSRowDeleting(this, new TRECOMENDATIONSRowChangeEvent(((TRECOMENDATIONSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTRECOMENDATIONSRow(TRECOMENDATIONSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public class TTRANSDUCERSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnTRANSDUCER_ID;
            
            private global::System.Data.DataColumn columnTRANSDUCER_MODEL_ID;
            
            private global::System.Data.DataColumn columnSENSITIVITY;
            
            private global::System.Data.DataColumn columnOFFSET;
            
            private global::System.Data.DataColumn columnSERIAL_NUMBER;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TTRANSDUCERSDataTable() {
                this.TableName = "TTRANSDUCERS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TTRANSDUCERSDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected TTRANSDUCERSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TRANSDUCER_IDColumn {
                get {
                    return this.columnTRANSDUCER_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TRANSDUCER_MODEL_IDColumn {
                get {
                    return this.columnTRANSDUCER_MODEL_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SENSITIVITYColumn {
                get {
                    return this.columnSENSITIVITY;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn OFFSETColumn {
                get {
                    return this.columnOFFSET;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SERIAL_NUMBERColumn {
                get {
                    return this.columnSERIAL_NUMBER;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TTRANSDUCERSRow this[int index] {
                get {
                    return ((TTRANSDUCERSRow)(this.Rows[index]));
                }
            }
            
            public event TTRANSDUCERSRowChangeEventHandler TTRANSDUCERSRowChanging;
            
            public event TTRANSDUCERSRowChangeEventHandler TTRANSDUCERSRowChanged;
            
            public event TTRANSDUCERSRowChangeEventHandler TTRANSDUCERSRowDeleting;
            
            public event TTRANSDUCERSRowChangeEventHandler TTRANSDUCERSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTTRANSDUCERSRow(TTRANSDUCERSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TTRANSDUCERSRow FindByTRANSDUCER_ID(global::System.Guid TRANSDUCER_ID) {
                return ((TTRANSDUCERSRow)(this.Rows.Find(new object[] {
                            TRANSDUCER_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TTRANSDUCERSDataTable cln = ((TTRANSDUCERSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TTRANSDUCERSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnTRANSDUCER_ID = base.Columns["TRANSDUCER_ID"];
                this.columnTRANSDUCER_MODEL_ID = base.Columns["TRANSDUCER_MODEL_ID"];
                this.columnSENSITIVITY = base.Columns["SENSITIVITY"];
                this.columnOFFSET = base.Columns["OFFSET"];
                this.columnSERIAL_NUMBER = base.Columns["SERIAL_NUMBER"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnTRANSDUCER_ID = new global::System.Data.DataColumn("TRANSDUCER_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTRANSDUCER_ID);
                this.columnTRANSDUCER_MODEL_ID = new global::System.Data.DataColumn("TRANSDUCER_MODEL_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTRANSDUCER_MODEL_ID);
                this.columnSENSITIVITY = new global::System.Data.DataColumn("SENSITIVITY", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSENSITIVITY);
                this.columnOFFSET = new global::System.Data.DataColumn("OFFSET", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOFFSET);
                this.columnSERIAL_NUMBER = new global::System.Data.DataColumn("SERIAL_NUMBER", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSERIAL_NUMBER);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnTRANSDUCER_ID}, true));
                this.columnTRANSDUCER_ID.AllowDBNull = false;
                this.columnTRANSDUCER_ID.Unique = true;
                this.columnTRANSDUCER_MODEL_ID.AllowDBNull = false;
                this.columnSENSITIVITY.AllowDBNull = false;
                this.columnOFFSET.AllowDBNull = false;
                this.columnSERIAL_NUMBER.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TTRANSDUCERSRow NewTTRANSDUCERSRow() {
                return ((TTRANSDUCERSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TTRANSDUCERSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TTRANSDUCERSRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TTRANSDUCERSRowChanged != null)) {
                    this.TTRANSDUCERSRowChanged(this, new TTRANSDUCERSRowChangeEvent(((TTRANSDUCERSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TTRANSDUCERSRowChanging != null)) {
                    this.TTRANSDUCERSRowChanging(this, new TTRANSDUCERSRowChangeEvent(((TTRANSDUCERSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TTRANSDUCERSRowDeleted != null)) {
                    this.TTRANSDUCERSRowDeleted(this, new TTRANSDUCERSRowChangeEvent(((TTRANSDUCERSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TTRANSDUCERSRowDeleting != null)) {
                    this.TTRANSDUCERSRowDeleting(this, new TTRANSDUCERSRowChangeEvent(((TTRANSDUCERSRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTTRANSDUCERSRow(TTRANSDUCERSRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProvider("GetTypedTableSchema")]
        public partial class TTRANSDUCER_MODELSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnTRANSDUCER_MODEL_ID;
            
            private global::System.Data.DataColumn columnTRANSDUCERMODEL_NAME;
            
            private global::System.Data.DataColumn columnUNIT_TYPE_ID;
            
            private global::System.Data.DataColumn columnSENSITIVITY_UNIT_TYPE_ID;
            
            private global::System.Data.DataColumn columnTRANSDUCER_TYPE_ID;
            
            private global::System.Data.DataColumn columnSENSITIVITYDEF;
            
            private global::System.Data.DataColumn columnOFFSETDEF;
            
            private global::System.Data.DataColumn columnIS_PLUGANDPLAY;
            
            private global::System.Data.DataColumn columnORDER_ID;
            
            private TTRANSDUCER_MODELSRowChangeEventHandler nt;
            
            private TTRANSDUCER_MODELSRowChangeEventHandler nu;
            
            private TTRANSDUCER_MODELSRowChangeEventHandler nv;
            
            private TTRANSDUCER_MODELSRowChangeEventHandler nw;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TTRANSDUCER_MODELSDataTable() {
                this.TableName = "TTRANSDUCER_MODELS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TTRANSDUCER_MODELSDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected TTRANSDUCER_MODELSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TRANSDUCER_MODEL_IDColumn {
                get {
                    return this.columnTRANSDUCER_MODEL_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TRANSDUCERMODEL_NAMEColumn {
                get {
                    return this.columnTRANSDUCERMODEL_NAME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn UNIT_TYPE_IDColumn {
                get {
                    return this.columnUNIT_TYPE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SENSITIVITY_UNIT_TYPE_IDColumn {
                get {
                    return this.columnSENSITIVITY_UNIT_TYPE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TRANSDUCER_TYPE_IDColumn {
                get {
                    return this.columnTRANSDUCER_TYPE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SENSITIVITYDEFColumn {
                get {
                    return this.columnSENSITIVITYDEF;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn OFFSETDEFColumn {
                get {
                    return this.columnOFFSETDEF;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IS_PLUGANDPLAYColumn {
                get {
                    return this.columnIS_PLUGANDPLAY;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ORDER_IDColumn {
                get {
                    return this.columnORDER_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TTRANSDUCER_MODELSRow this[int index] {
                get {
                    return ((TTRANSDUCER_MODELSRow)(this.Rows[index]));
                }
            }
            
            public event TTRANSDUCER_MODELSRowChangeEventHandler TTRANSDUCER_MODELSRowChanging {
                add {
                    this.nt += value;
                }
                remove {
                    this.nt -= value;
                }
            }
            
            public event TTRANSDUCER_MODELSRowChangeEventHandler TTRANSDUCER_MODELSRowChanged {
                add {
                    this.nu += value;
                }
                remove {
                    this.nu -= value;
                }
            }
            
            public event TTRANSDUCER_MODELSRowChangeEventHandler TTRANSDUCER_MODELSRowDeleting {
                add {
                    this.nv += value;
                }
                remove {
                    this.nv -= value;
                }
            }
            
            public event TTRANSDUCER_MODELSRowChangeEventHandler TTRANSDUCER_MODELSRowDeleted {
                add {
                    this.nw += value;
                }
                remove {
                    this.nw -= value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTTRANSDUCER_MODELSRow(TTRANSDUCER_MODELSRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TTRANSDUCER_MODELSRow FindByTRANSDUCER_MODEL_ID(global::System.Guid TRANSDUCER_MODEL_ID) {
                return ((TTRANSDUCER_MODELSRow)(this.Rows.Find(new object[] {
                            TRANSDUCER_MODEL_ID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TTRANSDUCER_MODELSDataTable cln = ((TTRANSDUCER_MODELSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TTRANSDUCER_MODELSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnTRANSDUCER_MODEL_ID = base.Columns["TRANSDUCER_MODEL_ID"];
                this.columnTRANSDUCERMODEL_NAME = base.Columns["TRANSDUCERMODEL_NAME"];
                this.columnUNIT_TYPE_ID = base.Columns["UNIT_TYPE_ID"];
                this.columnSENSITIVITY_UNIT_TYPE_ID = base.Columns["SENSITIVITY_UNIT_TYPE_ID"];
                this.columnTRANSDUCER_TYPE_ID = base.Columns["TRANSDUCER_TYPE_ID"];
                this.columnSENSITIVITYDEF = base.Columns["SENSITIVITYDEF"];
                this.columnOFFSETDEF = base.Columns["OFFSETDEF"];
                this.columnIS_PLUGANDPLAY = base.Columns["IS_PLUGANDPLAY"];
                this.columnORDER_ID = base.Columns["ORDER_ID"];
            }
            
        }
        

        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TONLINE_DEVICESRowChangeEvent : global::System.EventArgs {
            
            private TONLINE_DEVICESRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONLINE_DEVICESRowChangeEvent(TONLINE_DEVICESRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TONLINE_DEVICESRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TRECOMENDATIONSRowChangeEvent : global::System.EventArgs {
            
            private TRECOMENDATIONSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRECOMENDATIONSRowChangeEvent(TRECOMENDATIONSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRECOMENDATIONSRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TTRANSDUCERSRowChangeEvent : global::System.EventArgs {
            
            private TTRANSDUCERSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TTRANSDUCERSRowChangeEvent(TTRANSDUCERSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TTRANSDUCERSRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TTRANSDUCER_MODELSRowChangeEvent : global::System.EventArgs {
            
            private TTRANSDUCER_MODELSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TTRANSDUCER_MODELSRowChangeEvent(TTRANSDUCER_MODELSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TTRANSDUCER_MODELSRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
    }
}

#pragma warning restore 1591
