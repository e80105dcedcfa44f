/*
 * Shows transducer models grouped by transducer type in a modal dialog, and lets the user add or
 * delete models. The constructor copies every non-null model node from the ModelTransducersNode
 * into a dictionary keyed by type. It then lists each type from the reference table and selects
 * the first type, which fills the model list view. Adding and removing change the
 * ModelTransducersNode first, then the dictionary, then the type captions, so the dictionary
 * mirrors the node while the dialog is open. Each list view row keeps its node in Tag, and removal
 * reads the node back from there.
 */
#region NameSpaces

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
#endregion

namespace Zenledor.VDE {
    internal class DlgTransducerModelEditor : Form {
        private readonly RefTable                                m_refTable;
        private readonly ModelTransducersNode                    m_modelTransducersNode;
        /// <summary>
        /// Groups the model nodes by type. It is filled in Initialize and kept in step by
        /// AddToDictionary and RemoveFromDictionary. After removals a key can remain with an empty
        /// list, which UpdateLstTransducerType shows as the bare type name.
        /// </summary>
        private          Dictionary<TransducerTypes  , List<ModelTransducerNode>> m_dicModelTransducersNodes;  
        #region Controls

        private IContainer             components;
        private Button                 butClose;
        private Label                  lblTransducerType;
        private Label                  lblTransducerModels;
        private ToolStrip              tsToolBar;
        private ToolStripButton        tsbAdd;
        private ToolStripButton        tsbRemove;
        private ListView               lstvTransducerModels;
        private ListBox                lstTransducerType;
        private ColumnHeader           colModelName;
        private ColumnHeader           colMeasurementUnit;
        private ColumnHeader           colSensitivityUnit;
        private ColumnHeader           colDefaultSensitivity;
        private ColumnHeader           colDefaultOffset;
        #endregion

        /// <summary>
        /// InitializeComponent must run first because every control is created there. Both fields
        /// must be assigned before Initialize, which reads them to build the dictionary and the
        /// type list.
        /// </summary>
        public DlgTransducerModelEditor(RefTable refTable, ModelTransducersNode modelTransducersNode) {
            InitializeComponent();
            LocalizeAndLoadImages();
            m_refTable = refTable;
            m_modelTransducersNode = modelTransducersNode;
            Initialize();
        }

        /// <summary>
        /// Replaces the designer's captions and toolbar images with resource strings and bitmaps.
        /// </summary>
        private void LocalizeAndLoadImages() {
            Text                 = ResourceLoaderStr.GetString("DPWorkshopRoutes_DlgTransducerModelEditorText");
            tsbAdd.Image     	 = ResourceLoaderGra.GetBitmap("AddTransducerModel");
            tsbAdd.Text      	 = ResourceLoaderStr.GetString("butAddText");
            tsbRemove.Image  	 = ResourceLoaderGra.GetBitmap("RemoveTransducerModel");
            tsbRemove.Text   	 = ResourceLoaderStr.GetString("butRemoveText");
			lblTransducerType.Text    = ResourceLoaderStr.GetString("DPWorkshopRoutes_lblTransducerTypeText");
            lblTransducerModels.Text  = ResourceLoaderStr.GetString("DPWorkshopRoutes_lblTransducerModelsText");
            butClose.Text             = ResourceLoaderStr.GetString("butCloseText2");
        }

        private void Initialize() {
            // Models are added to and deleted from the ModelTransducersNode as soon as the user
            // acts, so Close has nothing to commit and just returns OK.
            butClose.DialogResult = DialogResult.OK;
            lstvTransducerModels.Items.Clear();
            colModelName.Text = ResourceLoaderStr.GetString("DPWorkshopRoutes_ModelNameText");
            colMeasurementUnit.Text = ResourceLoaderStr.GetString("DPWorkshopRoutes_MeasureUnitText");
            colSensitivityUnit.Text = ResourceLoaderStr.GetString("DPWorkshopRoutes_SensitivityMeasUnitText");
            colDefaultSensitivity.Text = ResourceLoaderStr.GetString("DPWorkshopRoutes_DefaultSensitivity");
            colDefaultOffset.Text = ResourceLoaderStr.GetString("DPWorkshopRoutes_DefaultOffset");
            // The ListBox reads the TypeName property of each TrsTypeEntry for its caption, so
            // changing TypeName changes what is shown.
            lstTransducerType.DisplayMember = "TypeName";
            lstTransducerType.Items.Clear();
            // Handlers are attached here. The constructor calls Initialize only once, so each
            // handler is attached once.
            tsbAdd.Click    += OnAddTransducer;
            tsbRemove.Click += OnRemoveTransducer;
            m_dicModelTransducersNodes = new Dictionary<TransducerTypes, List<ModelTransducerNode>>();
            // The loop indexes the collection from 1 through Count inclusive and skips null
            // entries.
            for (int i = 1; i <= m_modelTransducersNode.Count; i++) {
                ModelTransducerNode modelTransducerNode = m_modelTransducersNode[i];
                if (modelTransducerNode != null) {
                    TransducerTypes trsType = modelTransducerNode.TMProperties.TransducerType;
                    AddToDictionary(trsType, modelTransducerNode);
                }
            }
            // Adds one entry for every type in the reference table, captioned with its plain name,
            // including types that have no models yet.
            foreach (TransducerTypes trsType in m_refTable.TrsTypes.GetAllTrsTypes()) {
                RefTrsType refTrsType = m_refTable.TrsTypes.GetTrsType(trsType);
                TrsTypeEntry entry    = new TrsTypeEntry(trsType, refTrsType.Name);
                lstTransducerType.Items.Add(entry);
            }
            // Must run after both the dictionary and the list items exist, because it appends each
            // type's model count to the caption.
            UpdateLstTransducerType();
            // Setting SelectedIndex fires lstTransducerType_SelectedIndexChanged, which fills the
            // model list view for the first type.
            if (lstTransducerType.Items.Count > 0)
                lstTransducerType.SelectedIndex = 0;

            tsbRemove.Enabled = lstvTransducerModels.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Recomputes each type's caption from its dictionary list. For example, a type named T
        /// with 3 nodes becomes "T[3]", and with 0 nodes it reverts to "T". Types with no
        /// dictionary key are left untouched.
        /// </summary>
        private void UpdateLstTransducerType()
        {
            for (int i = 0; i < lstTransducerType.Items.Count; i++)
            {
                TrsTypeEntry entry = (TrsTypeEntry)lstTransducerType.Items[i];
                TransducerTypes trsType = entry.TransducerType;
                RefTrsType refTrsType = m_refTable.TrsTypes.GetTrsType(trsType);
                if (m_dicModelTransducersNodes.ContainsKey(trsType))
                {
                    string typeName = refTrsType.Name;
                    List<ModelTransducerNode> nodes = m_dicModelTransducersNodes[trsType];
                    if (nodes.Count > 0)
                    {
                        typeName += "[" + nodes.Count.ToString() + "]";
                    }
                    if (entry.TypeName != typeName)
                    {
                        entry.TypeName = typeName;
                        // Writing the same object back into Items makes the ListBox redraw its
                        // text, because the ListBox does not notice a changed property. It is done
                        // only when the caption actually differs.
                        lstTransducerType.Items[i] = entry;
                    }
                }
            }
        }

        /// <summary>
        /// Creates the type's list on first use and appends the node, so nodes keep the order in
        /// which they were added.
        /// </summary>
        private void AddToDictionary(TransducerTypes trsType, ModelTransducerNode modelTrsNode) {
            List<ModelTransducerNode> modelTrsNodes;
            if (m_dicModelTransducersNodes.ContainsKey(trsType))
            {
                modelTrsNodes = m_dicModelTransducersNodes[trsType];
                modelTrsNodes.Add(modelTrsNode);
            }
            else
            {
                modelTrsNodes = new List<ModelTransducerNode>();
                modelTrsNodes.Add(modelTrsNode);
                m_dicModelTransducersNodes.Add(trsType, modelTrsNodes);
            }
        }

        /// <summary>
        /// An unknown type, or a node not in the list, changes nothing. The key stays even when its
        /// list becomes empty.
        /// </summary>
        private void RemoveFromDictionary(TransducerTypes trsType, ModelTransducerNode modelTrsNode)
        {
            if (m_dicModelTransducersNodes.ContainsKey(trsType))
            {
                List<ModelTransducerNode> modelTrsNodes = m_dicModelTransducersNodes[trsType];
                modelTrsNodes.Remove(modelTrsNode);
            }
        }

        /// <summary>
        /// SelTrsType needs a selected type. The child dialog opens preset to that type, but the
        /// user may pick another one there.
        /// </summary>
        private void OnAddTransducer(object sender, EventArgs e) {
            DlgTransducerModel dlgTransducerModel = new DlgTransducerModel(m_refTable, m_refTable.TrsTypes.GetTrsType(SelTrsType));
            bool blnContinue;
            DialogResult dialogResult; 
            // Shows the same dialog instance again after a warning for as long as the chosen name
            // already exists among the models. Cancelling ends the loop without adding anything.
            do {
                dialogResult = dlgTransducerModel.ShowDialog();
                blnContinue = false;
                if (dialogResult == DialogResult.OK) {
                    if (m_modelTransducersNode.ContainsMTransducerName(dlgTransducerModel.SelModelName, Guid.Empty)) {
                        blnContinue = true;
                        MessageBox.Show(ResourceLoaderStr.GetString("DPWorkshopRoutes_NameExists"), ResourceLoaderStr.GetString("EventLogMsg"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            } while (blnContinue);

            if (dialogResult == DialogResult.OK) {
                // The new model's type is read from the child dialog, not from the list box, so it
                // can differ from the selected type.
                RefTrsType refTrsType      = dlgTransducerModel.SelRefTrsType;
                RefTableUnit refMeasureUnit = dlgTransducerModel.SelRefTableUnit;
                RefTableUnit refSensUnit    = dlgTransducerModel.SelRefTableUnitSens;
		
                TransducerModel trsModel   = new TransducerModel();

                trsModel.TransducerType    = refTrsType.TransducerType;
                trsModel.Name              = dlgTransducerModel.SelModelName;
                trsModel.SensitivityUnitType  = refSensUnit.UnitID;
                trsModel.SensorUnitType       = refMeasureUnit.UnitID;
                trsModel.SensitivityDef       = dlgTransducerModel.DefaultSensivity;
                trsModel.OffsetDef            = dlgTransducerModel.DefaultOffset;

                // The node is fetched by the Guid that AddMTransducer returns. That way the
                // dictionary holds the collection's own node object, which removal later compares
                // against.
                Guid guid = m_modelTransducersNode.AddMTransducer(trsModel);
                ModelTransducerNode modelTrsNode = m_modelTransducersNode[guid];
                AddToDictionary(refTrsType.TransducerType, modelTrsNode);
               
                UpdateLstTransducerType();
                // When the new model belongs to a different type, selecting that type's row fires
                // SelectedIndexChanged and rebuilds the list view for it.
                if (lstTransducerType.SelectedItems.Count > 0) {
                    TransducerTypes sel = SelTrsType;
                    if (trsModel.TransducerType != sel) {
                        for (int i = 0; i < lstTransducerType.Items.Count; i++)
                        {
                            TrsTypeEntry entry = (TrsTypeEntry)lstTransducerType.Items[i];
                            TransducerTypes current = entry.TransducerType;
                            if (trsModel.TransducerType == current)
                            {
                                lstTransducerType.SelectedIndex = i;
                                break;
                            }
                        }
                    }
                }

                // After a rebuild the last row is the new model, because AddToDictionary appended
                // it to the end of its type's list.
                int nLastIndex = lstvTransducerModels.Items.Count;
                if(nLastIndex > 0)
                    lstvTransducerModels.Items[nLastIndex - 1].Selected = true;

            }
            // Keeps the Remove button enabled only while a row is selected, as every handler does
            // at its end.
            tsbRemove.Enabled = lstvTransducerModels.SelectedItems.Count > 0;
        }

        /// <summary>
        /// MultiSelect is off, so at most one row is selected, and its Tag holds the node to
        /// delete.
        /// </summary>
        private void OnRemoveTransducer(object sender, EventArgs e) {
            ListViewItem listViewItem = null;
            if (lstvTransducerModels.SelectedItems.Count > 0)
                listViewItem = lstvTransducerModels.SelectedItems[0];
            if (listViewItem != null) {
                ModelTransducerNode modelTransducerNode = (ModelTransducerNode)listViewItem.Tag;
                string strError;
                // IsCanDelete may refuse and supply a reason. That reason is shown and nothing is
                // changed.
                if (!modelTransducerNode.IsCanDelete(out strError))
                {
                    MessageBox.Show(this.TopLevelControl, strError, ResourceLoaderStr.GetString("DPWorkshopRoutes_DlgTrsMEditor_DeletionCaprtionText") + "  '" + lstvTransducerModels.SelectedItems[0].Text + "'",
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // Button2 makes No the default, so pressing Enter does not delete.
                DialogResult dlgResult = MessageBox.Show(MainForm.TheForm, ResourceLoaderStr.GetString("DPWorkshopRoutes_DeleteTrsModelDlgText"), ResourceLoaderStr.GetString("DPWorkshopRoutes_DeleteTrsModelDlgTitle"),
                                                         MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (dlgResult != DialogResult.Yes)
                    return;
                // The node is removed from the ModelTransducersNode, then from the dictionary, and
                // the captions are refreshed before the row goes away.
                m_modelTransducersNode.DeleteMTransducer(modelTransducerNode.TMProperties.Identifier);
                RemoveFromDictionary(modelTransducerNode.TMProperties.TransducerType, modelTransducerNode);
                UpdateLstTransducerType();
                // The index is read before the row is removed, because a removed item's Index
                // becomes -1. For example, removing the row at index 2 selects index 1, and
                // removing the row at index 0 selects the new row 0.
                int nSelectedIndex = 0;
                if (listViewItem.Index > 0)
                    nSelectedIndex = listViewItem.Index - 1;
                lstvTransducerModels.Items.Remove(listViewItem);
                if (lstvTransducerModels.Items.Count > 0)
                    lstvTransducerModels.Items[nSelectedIndex].Selected = true;
            }
            tsbRemove.Enabled = lstvTransducerModels.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Rebuilds the model rows only while a type is selected. A type with no dictionary key
        /// leaves the view empty.
        /// </summary>
        private void lstTransducerType_SelectedIndexChanged(object sender, EventArgs e) {
            if (lstTransducerType.SelectedItems.Count > 0) {
                lstvTransducerModels.Items.Clear();
                TransducerTypes trsType = SelTrsType;
                if (m_dicModelTransducersNodes.ContainsKey(trsType))
                {
                    List<ModelTransducerNode> modelTrsNodes = m_dicModelTransducersNodes[trsType];
                    foreach (ModelTransducerNode modelTransducerNode in modelTrsNodes) {
                        RefTableUnit refMeasureUnit = m_refTable.UnitsTables.GetUnit(modelTransducerNode.TMProperties.SensorUnitType);
                        RefTableUnit refSensUnit    = m_refTable.UnitsTables.GetUnit(modelTransducerNode.TMProperties.SensitivityUnitType);
                        
                        ListViewItem listViewItem = new ListViewItem(modelTransducerNode.TMProperties.Name, 0);
                        listViewItem.SubItems.Add(refMeasureUnit.UnitNameAbbrev);
                        listViewItem.SubItems.Add(refSensUnit.UnitNameAbbrev);
                        // A negative default sensitivity shows the PlugAndPlay resource text in
                        // both default columns instead of numbers.
                        if (modelTransducerNode.TMProperties.SensitivityDef < 0)
                        {
                            listViewItem.SubItems.Add(ResourceLoaderStr.GetString("DPWorkshopRoutes_PlugAndPlayCellText"));
                            listViewItem.SubItems.Add(ResourceLoaderStr.GetString("DPWorkshopRoutes_PlugAndPlayCellText"));
                        }
                        else
                        {
                            // Sensitivity is shown as sensitivity unit over measurement unit. For
                            // example, 100 with abbreviations "mV" and "g" gives "100 mV / g". The
                            // offset takes only the sensitivity unit, such as "0 mV".
                            string unit = string.Format(" {0} / {1}", refSensUnit.UnitNameAbbrev, refMeasureUnit.UnitNameAbbrev);
                            listViewItem.SubItems.Add(modelTransducerNode.TMProperties.SensitivityDef + unit);
                            listViewItem.SubItems.Add(modelTransducerNode.TMProperties.OffsetDef + " " + refSensUnit.UnitNameAbbrev);
                        }

                        // Keeping the node in Tag lets OnRemoveTransducer find it without
                        // searching.
                        listViewItem.Tag = modelTransducerNode;
                        lstvTransducerModels.Items.Add(listViewItem);
                    }

                    // Selecting the first row fires lstvTransducerModels_SelectedIndexChanged,
                    // which enables Remove.
                    if (lstvTransducerModels.Items.Count > 0)
                        lstvTransducerModels.Items[0].Selected = true;
                }
            }
            tsbRemove.Enabled = lstvTransducerModels.SelectedItems.Count > 0;
        }

        private void lstvTransducerModels_SelectedIndexChanged(object sender, EventArgs e) {
            tsbRemove.Enabled = lstvTransducerModels.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Casts the list box's SelectedItem, so callers must make sure a type is selected first.
        /// </summary>
        public TransducerTypes SelTrsType
        {
            get
            {
                TrsTypeEntry entry = (TrsTypeEntry)lstTransducerType.SelectedItem;
                return entry.TransducerType;
            }
        }

        /// <summary>
        /// Serves as a list box item: the type is fixed at construction, while the caption can
        /// change as counts change.
        /// </summary>
        private sealed class TrsTypeEntry
        {
            private readonly TransducerTypes m_TrsType;
            private string m_TypeName;
            public TrsTypeEntry(TransducerTypes trsType, string typeName)
            {
                m_TrsType = trsType;
                m_TypeName = typeName;
            }

            public TransducerTypes TransducerType
            {
                get
                {
                    return m_TrsType;
                }
            }

            public string TypeName
            {
                set
                {
                    m_TypeName = value;
                }
                get
                {
                    return m_TypeName;
                }
            }
        }

        /// <summary>
        /// Disposes the designer's component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The captions and images set here are replaced at construction by
        /// LocalizeAndLoadImages and Initialize.
        /// </summary>
        private void InitializeComponent() {
            var resources = new ComponentResourceManager(typeof (DlgTransducerModelEditor));
            this.butClose = new System.Windows.Forms.Button();
            this.lblTransducerType = new System.Windows.Forms.Label();
            this.lblTransducerModels = new System.Windows.Forms.Label();
            this.tsToolBar = new System.Windows.Forms.ToolStrip();
            this.tsbAdd = new System.Windows.Forms.ToolStripButton();
            this.tsbRemove = new System.Windows.Forms.ToolStripButton();
            this.lstvTransducerModels = new System.Windows.Forms.ListView();
            this.colModelName = new System.Windows.Forms.ColumnHeader();
            this.colMeasurementUnit = new System.Windows.Forms.ColumnHeader();
            this.colSensitivityUnit = new System.Windows.Forms.ColumnHeader();
            this.colDefaultSensitivity = new System.Windows.Forms.ColumnHeader();
            this.colDefaultOffset = new System.Windows.Forms.ColumnHeader();
            this.lstTransducerType = new System.Windows.Forms.ListBox();
            this.tsToolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // butClose
            // 
            this.butClose.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butClose.Location = new System.Drawing.Point(453, 380);
            this.butClose.Name = "butClose";
            this.butClose.Size = new System.Drawing.Size(75, 23);
            this.butClose.TabIndex = 0;
            this.butClose.Text = "Close";
            this.butClose.UseVisualStyleBackColor = true;
            // 
            // lblTransducerType
            // 
            this.lblTransducerType.AutoSize = true;
            this.lblTransducerType.Location = new System.Drawing.Point(12, 56);
            this.lblTransducerType.Name = "lblTransducerType";
            this.lblTransducerType.Size = new System.Drawing.Size(97, 13);
            this.lblTransducerType.TabIndex = 1;
            this.lblTransducerType.Text = "Transducer\'s type:";
            // 
            // lblTransducerModels
            // 
            this.lblTransducerModels.AutoSize = true;
            this.lblTransducerModels.Location = new System.Drawing.Point(12, 203);
            this.lblTransducerModels.Name = "lblTransducerModels";
            this.lblTransducerModels.Size = new System.Drawing.Size(108, 13);
            this.lblTransducerModels.TabIndex = 2;
            this.lblTransducerModels.Text = "Transducer\'s models:";
            // 
            // tsToolBar
            // 
            this.tsToolBar.AllowMerge = false;
            this.tsToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsToolBar.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.tsToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAdd,
            this.tsbRemove});
            this.tsToolBar.Location = new System.Drawing.Point(0, 0);
            this.tsToolBar.Name = "tsToolBar";
            this.tsToolBar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tsToolBar.Size = new System.Drawing.Size(540, 45);
            this.tsToolBar.TabIndex = 3;
            this.tsToolBar.Text = "toolStrip1";
            // 
            // tsbAdd
            // 
            this.tsbAdd.Image = ((System.Drawing.Image) (resources.GetObject("tsbAdd.Image")));
            this.tsbAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAdd.Name = "tsbAdd";
            this.tsbAdd.Size = new System.Drawing.Size(64, 42);
            this.tsbAdd.Text = "Добавить";
            this.tsbAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // tsbRemove
            // 
            this.tsbRemove.Image = ((System.Drawing.Image) (resources.GetObject("tsbRemove.Image")));
            this.tsbRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRemove.Name = "tsbRemove";
            this.tsbRemove.Size = new System.Drawing.Size(57, 42);
            this.tsbRemove.Text = "Удалить";
            this.tsbRemove.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // lstvTransducerModels
            // 
            this.lstvTransducerModels.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstvTransducerModels.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colModelName,
            this.colMeasurementUnit,
            this.colSensitivityUnit,
            this.colDefaultSensitivity,
            this.colDefaultOffset});
            this.lstvTransducerModels.FullRowSelect = true;
            this.lstvTransducerModels.HideSelection = false;
            this.lstvTransducerModels.Location = new System.Drawing.Point(15, 219);
            this.lstvTransducerModels.MultiSelect = false;
            this.lstvTransducerModels.Name = "lstvTransducerModels";
            this.lstvTransducerModels.Size = new System.Drawing.Size(513, 155);
            this.lstvTransducerModels.TabIndex = 5;
            this.lstvTransducerModels.UseCompatibleStateImageBehavior = false;
            this.lstvTransducerModels.View = System.Windows.Forms.View.Details;
            this.lstvTransducerModels.SelectedIndexChanged += new System.EventHandler(this.lstvTransducerModels_SelectedIndexChanged);
            // 
            // colModelName
            // 
            this.colModelName.Text = "Model";
            this.colModelName.Width = 110;
            // 
            // colMeasurementUnit
            // 
            this.colMeasurementUnit.Text = "Meas.Unit";
            this.colMeasurementUnit.Width = 87;
            // 
            // colSensitivityUnit
            // 
            this.colSensitivityUnit.Text = "Sens.Meas.Unit";
            this.colSensitivityUnit.Width = 102;
            // 
            // colDefaultSensitivity
            // 
            this.colDefaultSensitivity.Text = "Def.Sens";
            this.colDefaultSensitivity.Width = 98;
            // 
            // colDefaultOffset
            // 
            this.colDefaultOffset.Text = "Def.Offset";
            this.colDefaultOffset.Width = 86;
            // 
            // lstTransducerType
            // 
            this.lstTransducerType.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstTransducerType.FormattingEnabled = true;
            this.lstTransducerType.Location = new System.Drawing.Point(15, 72);
            this.lstTransducerType.Name = "lstTransducerType";
            this.lstTransducerType.Size = new System.Drawing.Size(513, 121);
            this.lstTransducerType.TabIndex = 6;
            this.lstTransducerType.SelectedIndexChanged += new System.EventHandler(this.lstTransducerType_SelectedIndexChanged);
            // 
            // DlgTransducerModelEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(540, 417);
            this.Controls.Add(this.lstTransducerType);
            this.Controls.Add(this.lstvTransducerModels);
            this.Controls.Add(this.tsToolBar);
            this.Controls.Add(this.lblTransducerModels);
            this.Controls.Add(this.lblTransducerType);
            this.Controls.Add(this.butClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgTransducerModelEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DlgTransducerModelEditor";
            this.tsToolBar.ResumeLayout(false);
            this.tsToolBar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
   

}
