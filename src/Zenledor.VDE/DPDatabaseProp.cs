/*
 * Shows a database's properties on a page and lets the user edit its comment. LoadDataFrom takes a
 * DatabaseNode, fetches the properties from the current connection controller and fills the
 * labels. It also fills a table with one row per known data category plus an "other" row for
 * anything left over. AddDataInfoItem adds each row and adds its size to a running total, which
 * becomes the data-size label. SaveDataTo writes only the edited comment back to the node.
 * IsChanged is set by typing in the comment box and is cleared at the end of loading.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
using Zenledor.VDECommon;
using Zenledor.VDECommonGUI;
using Zenledor.VDEaxTndVO;
using Zenledor.DomainObjects;

namespace Zenledor.VDE
{
    internal class DPDatabaseProp : DataPage
    {
        public static string CaptionResName = "PropertiesText";
        public static string IconResName = "CommonProp";

        public DPDatabaseProp()
        {
            InitializeComponent();

            // Builds a new font from the control's current font with only the style changed to
            // bold, so the family and size stay as the designer set them.
            uscNameValue.Font = new System.Drawing.Font(uscNameValue.Font, FontStyle.Bold);
        }

        /// <summary>
        /// Replaces the designer placeholder texts of the captions and column headers with strings
        /// from the resource loader.
        /// </summary>
        protected override void LocalizeAndLoadImages()
        {
            lblVersion.Text = ResourceLoaderStr.GetString("DPDatabaseProp_lblVersionText");
            lblFile.Text = ResourceLoaderStr.GetString("DPDatabaseProp_lblFileText");
            lblSize.Text = ResourceLoaderStr.GetString("DPDatabaseProp_lblSizeText");
            lblInterval.Text = ResourceLoaderStr.GetString("DPDatabaseProp_lblIntervalText");
            lblDatabaseServer.Text = ResourceLoaderStr.GetString("DPDatabaseProp_lblDatabaseServerText");

            lblShortDescription.Text = ResourceLoaderStr.GetString("lblShortDescriptionText");
            lblDiskInfoCaption.Text = ResourceLoaderStr.GetString("DPDatabaseProp_lblDiskInfoCaption");
            lblCreationDateCaption.Text = ResourceLoaderStr.GetString("DPDatabaseProp_lblCreationDateCaption");
            lblDataSizeCaption.Text = ResourceLoaderStr.GetString("DPDatabaseProp_lblDataSizeCaption");
            
            colDataType.Text = ResourceLoaderStr.GetString("DPDatabaseProp_colDataType");
            colDataSize.Text = ResourceLoaderStr.GetString("DPDatabaseProp_colDataSize");
            colDataFilesCount.Text = ResourceLoaderStr.GetString("DPDatabaseProp_colDataFilesCount");
        }

        /// <summary>
        /// Swaps the editable comment box for the read-only label at the same spot, so the comment
        /// can be seen but not edited.
        /// </summary>
        public override void MakeReadOnly()
        {
            uscComment.Visible = true;
            txtComment.Visible = false;
        }

        /// <summary>
        /// Fills the page from a DatabaseNode; any other object leaves an empty table and the other
        /// controls as they were. Example with sizes already in MB: data_trends holds 3 MB in 10
        /// files, an unknown key holds 1.5 MB in 2 files, and data_sql holds 20 MB. The leftover
        /// total is 1.5 MB in 2 files. The running total becomes 1.5 + 3 = 4.5, so the data-size
        /// label shows 4. The table has a trends row and an "other" row of 1.5 MB, and data_sql
        /// appears only in the structure-size label.
        /// </summary>
        public override void LoadDataFrom(object dataObject)
        {
            // Clearing first removes the designer's placeholder rows and any rows from an earlier
            // load, and it happens before the type check.
            lstvDatas.Items.Clear();

            DatabaseNode dbNode = dataObject as DatabaseNode;
            if (dbNode == null)
            {
                return;
            }
            
            // summary size of data (not structure) in MB
            float summaryDataSize = 0;
            // summary files count
            long summaryFilesCount = 0;
            // Keys that either get their own table row or are shown as the structure size; every
            // other key counts toward the leftover "other" total.
            List<string> forbiddenLines = new List<string>(new string[] { "data_trends", "data_signals", "data_stopways", "data_bumptest", "event_log", "data_sql" });

            DBPropertiesDO dbProps = MainForm.CurConnectController.GetDBProperties();

            // Setting txtComment.Text raises TextChanged, which sets IsChanged; the flag is
            // cleared again as the last step of this method.
            txtComment.Text = dbProps.Properties.Comments;
            uscComment.Caption = dbProps.Properties.Comments;
            uscNameValue.Caption = dbProps.Properties.Name;
            lblVersionValue.Text = dbProps.Properties.Version.ToString();
            // Only the folder of the database file is shown, not the full file path.
            uscFileValue.Caption = Path.GetDirectoryName(dbProps.Properties.File);
            lblCreationDate.Text = dbNode.AdditionalDBProperties.DateCreated.ToShortDateString();

            Dictionary<string, DataPartInfo> dataDictionary = dbProps.DataPartInfo;

            // summarize all sizes from dataDictionary ignoring forbidden lines
            foreach (KeyValuePair<string, DataPartInfo> pair in dataDictionary)
            {
                // Each key not in the list adds its size and file count to the leftover totals, so
                // unknown categories are still counted.
                if (!forbiddenLines.Contains(pair.Key))
                {
                    summaryDataSize += pair.Value.Size;
                    summaryFilesCount += pair.Value.FilesCount;
                }
            }

            // assign as megabytes
            summaryDataSize = summaryDataSize / (1024f * 1024f);

            // local calculation variable (not to change common one within this page)
            float summaryDataSizeLocal = summaryDataSize;
            
            // Rows appear in this fixed order, and only for keys that exist. Each call converts
            // bytes to MB and adds that size to the local running total, unless the file count is
            // zero.
            if (dataDictionary.ContainsKey("data_trends"))
            {
                AddDataInfoItem("DPDatabaseProp_Trends", dataDictionary["data_trends"].FilesCount, 
                    dataDictionary["data_trends"].Size / (1024f * 1024f), ref summaryDataSizeLocal);
            }

            if (dataDictionary.ContainsKey("data_signals"))
            {
                AddDataInfoItem("DPDatabaseProp_Waves", dataDictionary["data_signals"].FilesCount,
                    dataDictionary["data_signals"].Size / (1024f * 1024f), ref summaryDataSizeLocal);
            }

            if (dataDictionary.ContainsKey("data_stopways"))
            {
                AddDataInfoItem("DPDatabaseProp_Stopways", dataDictionary["data_stopways"].FilesCount, 
                    dataDictionary["data_stopways"].Size / (1024f * 1024f), ref summaryDataSizeLocal);
            }

            if (dataDictionary.ContainsKey("data_bumptest"))
            {
                AddDataInfoItem("DPDatabaseProp_BumpTests", dataDictionary["data_bumptest"].FilesCount, 
                    dataDictionary["data_bumptest"].Size / (1024f * 1024f), ref summaryDataSizeLocal);
            }

            if (dataDictionary.ContainsKey("event_log"))
            {
                AddDataInfoItem("DPDatabaseProp_EventLog", dataDictionary["event_log"].FilesCount,
                     dataDictionary["event_log"].Size / (1024f * 1024f), ref summaryDataSizeLocal);
            }

            // size of structure
            if (dataDictionary.ContainsKey("data_sql"))
            {
                // Shows the structure size in MB next to the maximum size, which is converted from
                // KB to MB.
                lblStructSize.Text = String.Format(
                    ResourceLoaderStr.GetString("DPDatabaseProp_lblStructSize"), dataDictionary["data_sql"].Size / (1024 * 1024),
                    dbProps.Properties.MaxSizeKb / 1024);
            }

            // The label shows the leftover size plus every listed category that had files, cut
            // down to whole MB. The "other" row added below comes after this and does not change
            // the label.
            lblDataSize.Text = String.Format(
                ResourceLoaderStr.GetString("DPDatabaseProp_lblDataSize"), Math.Truncate(summaryDataSizeLocal));

            // show in info table summary quantity of unparted bytes, ignoring the value of summaryDataSizeLocal
            // which designed to calculate the summary size
            if (!summaryDataSize.AccuracyEquals(0) || summaryFilesCount != 0)
            { // this situation means that not all data divided. There is summaryDataSizeLocal which left
                // means that it includes unparted data (or 'other' data in the viewer)
                AddDataInfoItem("DPDatabaseProp_Other", summaryFilesCount, summaryDataSize, ref summaryDataSizeLocal);
            }

            // free disk space available to user in Mb
            long diskSpaceAvailable = dbNode.AdditionalDBProperties.DiscFreeSize / (1024 * 1024);
            // disk total size for database in Mb
            long diskSpaceTotal = dbNode.AdditionalDBProperties.DiscTotalSize / (1024 * 1024);
            // The disk figures are converted from bytes to whole MB by integer division before
            // formatting.
            lblDiskInfo.Text = String.Format(ResourceLoaderStr.GetString("DPDatabaseProp_lblDiskInfo"),
                diskSpaceAvailable, diskSpaceTotal);

            string sIntervalValue = "";
            // A date equal to DateTime.MinValue counts as unset and is left out. The separator is
            // always added, so with no end date the text ends in " - ".
            if (dbProps.Properties.DateTimeBegin != DateTime.MinValue)
            {
                sIntervalValue += dbProps.Properties.DateTimeBegin.ToShortDateString();
            }

            sIntervalValue += " - ";

            if (dbProps.Properties.DateTimeEnd != DateTime.MinValue)
            {
                sIntervalValue += dbProps.Properties.DateTimeEnd.ToShortDateString();
            }
            lblDataIntervalValue.Text = sIntervalValue;

            // Each newline-tab pair in the server text becomes a line break for display, and
            // surrounding whitespace is trimmed.
            uscServerValue.Caption = dbProps.Properties.DBServer.Replace("\n\t", "\r\n").Trim();
            // reset IsChanged flag after the initializing compleed
            IsChanged = false;
        }
        
        /// <summary>
        /// Always returns true, even when the node is of another type or a VDException has been
        /// passed to MainForm. It reads the node's properties, sets the comment, and assigns them
        /// back through the DatabaseProperties setter.
        /// </summary>
        public override bool SaveDataTo(object dataObject)
        {
            try
            {
                DatabaseNode dbNode = dataObject as DatabaseNode;
                if (dbNode == null)
                {
                    return true; // there is nothing to do now
                }

                Database tempDatabase = dbNode.DatabaseProperties;
                tempDatabase.Comments = txtComment.Text;
                dbNode.DatabaseProperties = tempDatabase;
            }
            catch (Zenledor.VDEFacade.VDException ex)
            {
                MainForm.TreatVDException(ex);
            }
            return true;
        }

        #region Methods for private use

        /// <summary>
        /// Adds one table row with a caption, a size and a file count, and adds sizeMb to the
        /// caller's running total through the ref parameter. If filesCount is zero, no row is added
        /// and the total is unchanged.
        /// </summary>
        private void AddDataInfoItem(string captionRes, long filesCount, float sizeMb, ref float summaryDataSize)
        {
            if (filesCount == 0)
            {
                return;
            }

            ListViewItem item = lstvDatas.Items.Add(ResourceLoaderStr.GetString(captionRes));

            summaryDataSize = summaryDataSize + sizeMb; // update summary size value
            // limit significant digits depending on data size
            string sMbValue = sizeMb.ToString(sizeMb < 1 ? "N3" : "N2");
            ListViewItem.ListViewSubItem subItem = new ListViewItem.ListViewSubItem(item, sMbValue);
            item.SubItems.Add(subItem);
            // data files count for this folder
            subItem = new ListViewItem.ListViewSubItem(item, filesCount.ToString());
            item.SubItems.Add(subItem);
        }

        #endregion

        /// <summary>
        /// Any edit marks the page as changed, and so does the assignment made during loading.
        /// </summary>
        private void txtComment_TextChanged(object sender, EventArgs e)
        {
            IsChanged = true;
        }

        #region Designed Code
        private IContainer components = null;
        private Label lblHorzLine1;
        private Label lblDatabaseServer;
        private Label lblVersion;
        private Label lblFile;
        private Label lblSize;
        private Label lblInterval;
        private Label lblVersionValue;
        private Label lblDataIntervalValue;
        private ToolTipLabel uscNameValue;
        private ToolTipLabel uscFileValue;
        private ScrollableLabel uscServerValue;
        private Label lblShortDescription;
        private TextBox txtComment;
        private Label lblCreationDateCaption;
        private Label lblCreationDate;
        private Label label4;
        private Label lblDiskInfoCaption;
        private Label lblDiskInfo;
        private Label label7;
        private Label lblStructSize;
        private Label lblDataSizeCaption;
        private Label lblDataSize;
        private ListView lstvDatas;
        private ColumnHeader colDataType;
        private ColumnHeader colDataSize;
        private ColumnHeader colDataFilesCount;
        private Label label11;
        private ScrollableLabel uscComment;
        #endregion

        /// <summary>
        /// Disposes the designer's component container before the base class cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("1111");
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem("2222");
            this.lblHorzLine1 = new System.Windows.Forms.Label();
            this.lblDatabaseServer = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblFile = new System.Windows.Forms.Label();
            this.lblSize = new System.Windows.Forms.Label();
            this.lblInterval = new System.Windows.Forms.Label();
            this.lblVersionValue = new System.Windows.Forms.Label();
            this.lblDataIntervalValue = new System.Windows.Forms.Label();
            this.uscNameValue = new Zenledor.VDE.ToolTipLabel();
            this.uscFileValue = new Zenledor.VDE.ToolTipLabel();
            this.uscServerValue = new ScrollableLabel();
            this.lblShortDescription = new System.Windows.Forms.Label();
            this.txtComment = new System.Windows.Forms.TextBox();
            this.lblCreationDateCaption = new System.Windows.Forms.Label();
            this.lblCreationDate = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblDiskInfoCaption = new System.Windows.Forms.Label();
            this.lblDiskInfo = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblStructSize = new System.Windows.Forms.Label();
            this.lblDataSizeCaption = new System.Windows.Forms.Label();
            this.lblDataSize = new System.Windows.Forms.Label();
            this.lstvDatas = new System.Windows.Forms.ListView();
            this.colDataType = new System.Windows.Forms.ColumnHeader();
            this.colDataSize = new System.Windows.Forms.ColumnHeader();
            this.colDataFilesCount = new System.Windows.Forms.ColumnHeader();
            this.label11 = new System.Windows.Forms.Label();
            this.uscComment = new ScrollableLabel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // lblHorzLine1
            // 
            this.lblHorzLine1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblHorzLine1.Location = new System.Drawing.Point(15, 37);
            this.lblHorzLine1.Name = "lblHorzLine1";
            this.lblHorzLine1.Size = new System.Drawing.Size(402, 2);
            this.lblHorzLine1.TabIndex = 1;
            // 
            // lblDatabaseServer
            // 
            this.lblDatabaseServer.AutoSize = true;
            this.lblDatabaseServer.Location = new System.Drawing.Point(12, 443);
            this.lblDatabaseServer.Name = "lblDatabaseServer";
            this.lblDatabaseServer.Size = new System.Drawing.Size(43, 13);
            this.lblDatabaseServer.TabIndex = 14;
            this.lblDatabaseServer.Text = "Server:";
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(12, 186);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(72, 13);
            this.lblVersion.TabIndex = 4;
            this.lblVersion.Text = "LOC_Version:";
            // 
            // lblFile
            // 
            this.lblFile.AutoSize = true;
            this.lblFile.Location = new System.Drawing.Point(12, 222);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new System.Drawing.Size(180, 13);
            this.lblFile.TabIndex = 6;
            this.lblFile.Text = "LOC_Расположение базы данных:";
            // 
            // lblSize
            // 
            this.lblSize.AutoSize = true;
            this.lblSize.Location = new System.Drawing.Point(12, 285);
            this.lblSize.Name = "lblSize";
            this.lblSize.Size = new System.Drawing.Size(130, 13);
            this.lblSize.TabIndex = 8;
            this.lblSize.Text = "LOC_Размер структуры:";
            // 
            // lblInterval
            // 
            this.lblInterval.AutoSize = true;
            this.lblInterval.Location = new System.Drawing.Point(12, 162);
            this.lblInterval.Name = "lblInterval";
            this.lblInterval.Size = new System.Drawing.Size(99, 13);
            this.lblInterval.TabIndex = 12;
            this.lblInterval.Text = "LOC_Data interval:";
            // 
            // lblVersionValue
            // 
            this.lblVersionValue.AutoSize = true;
            this.lblVersionValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblVersionValue.Location = new System.Drawing.Point(186, 186);
            this.lblVersionValue.Name = "lblVersionValue";
            this.lblVersionValue.Size = new System.Drawing.Size(41, 13);
            this.lblVersionValue.TabIndex = 5;
            this.lblVersionValue.Text = "version";
            // 
            // lblDataIntervalValue
            // 
            this.lblDataIntervalValue.AutoSize = true;
            this.lblDataIntervalValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblDataIntervalValue.Location = new System.Drawing.Point(186, 162);
            this.lblDataIntervalValue.Name = "lblDataIntervalValue";
            this.lblDataIntervalValue.Size = new System.Drawing.Size(118, 13);
            this.lblDataIntervalValue.TabIndex = 13;
            this.lblDataIntervalValue.Text = "01.01.0001-31.12.2100";
            // 
            // uscNameValue
            // 
            this.uscNameValue.BackColor = System.Drawing.Color.Transparent;
            this.uscNameValue.Caption = "uscNameValue";
            this.uscNameValue.Ellipsis = Zenledor.VDE.ToolTipLabel.enumEllipsisValue.EndEllipsis;
            this.uscNameValue.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.uscNameValue.Location = new System.Drawing.Point(12, 14);
            this.uscNameValue.Name = "uscNameValue";
            this.uscNameValue.ShowToolTip = true;
            this.uscNameValue.Size = new System.Drawing.Size(405, 13);
            this.uscNameValue.TabIndex = 17;
            this.uscNameValue.TabStop = false;
            this.uscNameValue.VerticalAlign = Zenledor.VDE.ToolTipLabel.enumVerticalAlign.AlignCenter;
            // 
            // uscFileValue
            // 
            this.uscFileValue.BackColor = System.Drawing.Color.Transparent;
            this.uscFileValue.Caption = "C:\\Program Files\\Zenledor\\VD-Expert\\Data\\DemoDB_en_3-2-42\\DemoDB_en_3-2-42.mdf";
            this.uscFileValue.Ellipsis = Zenledor.VDE.ToolTipLabel.enumEllipsisValue.PathEllipsis;
            this.uscFileValue.Location = new System.Drawing.Point(189, 222);
            this.uscFileValue.Name = "uscFileValue";
            this.uscFileValue.ShowToolTip = true;
            this.uscFileValue.Size = new System.Drawing.Size(222, 13);
            this.uscFileValue.TabIndex = 18;
            this.uscFileValue.TabStop = false;
            this.uscFileValue.VerticalAlign = Zenledor.VDE.ToolTipLabel.enumVerticalAlign.AlignCenter;
            // 
            // uscServerValue
            // 
            this.uscServerValue.BackColor = System.Drawing.Color.Transparent;
            this.uscServerValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.uscServerValue.Caption = "Microsoft SQL Server 2005 - 9.00.3042.00 (Intel X86) \r\nFeb  9 2007 22:47:07 \r\nCo" +
    "pyright (c) 1988-2005 Microsoft Corporation\r\nExpress Edition on Windows NT 5.1" +
    " (Build 2600: Service Pack 3)";
            this.uscServerValue.Location = new System.Drawing.Point(12, 459);
            this.uscServerValue.Name = "uscServerValue";
            this.uscServerValue.Size = new System.Drawing.Size(405, 86);
            this.uscServerValue.TabIndex = 19;
            // 
            // lblShortDescription
            // 
            this.lblShortDescription.AutoSize = true;
            this.lblShortDescription.Location = new System.Drawing.Point(12, 48);
            this.lblShortDescription.Name = "lblShortDescription";
            this.lblShortDescription.Size = new System.Drawing.Size(126, 13);
            this.lblShortDescription.TabIndex = 20;
            this.lblShortDescription.Text = "LOC_Краткое описание";
            // 
            // txtComment
            // 
            this.txtComment.Location = new System.Drawing.Point(15, 64);
            this.txtComment.Multiline = true;
            this.txtComment.Name = "txtComment";
            this.txtComment.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtComment.Size = new System.Drawing.Size(400, 67);
            this.txtComment.TabIndex = 21;
            this.txtComment.TextChanged += new System.EventHandler(this.txtComment_TextChanged);
            // 
            // lblCreationDateCaption
            // 
            this.lblCreationDateCaption.AutoSize = true;
            this.lblCreationDateCaption.Location = new System.Drawing.Point(12, 138);
            this.lblCreationDateCaption.Name = "lblCreationDateCaption";
            this.lblCreationDateCaption.Size = new System.Drawing.Size(113, 13);
            this.lblCreationDateCaption.TabIndex = 22;
            this.lblCreationDateCaption.Text = "LOC_Дата создания:";
            // 
            // lblCreationDate
            // 
            this.lblCreationDate.AutoSize = true;
            this.lblCreationDate.Location = new System.Drawing.Point(186, 138);
            this.lblCreationDate.Name = "lblCreationDate";
            this.lblCreationDate.Size = new System.Drawing.Size(35, 13);
            this.lblCreationDate.TabIndex = 23;
            this.lblCreationDate.Text = "label3";
            // 
            // label4
            // 
            this.label4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label4.Location = new System.Drawing.Point(15, 212);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(402, 2);
            this.label4.TabIndex = 24;
            // 
            // lblDiskInfoCaption
            // 
            this.lblDiskInfoCaption.AutoSize = true;
            this.lblDiskInfoCaption.Location = new System.Drawing.Point(12, 250);
            this.lblDiskInfoCaption.Name = "lblDiskInfoCaption";
            this.lblDiskInfoCaption.Size = new System.Drawing.Size(166, 13);
            this.lblDiskInfoCaption.TabIndex = 25;
            this.lblDiskInfoCaption.Text = "LOC_На диске доступно/всего:";
            // 
            // lblDiskInfo
            // 
            this.lblDiskInfo.AutoSize = true;
            this.lblDiskInfo.Location = new System.Drawing.Point(186, 250);
            this.lblDiskInfo.Name = "lblDiskInfo";
            this.lblDiskInfo.Size = new System.Drawing.Size(56, 13);
            this.lblDiskInfo.TabIndex = 26;
            this.lblDiskInfo.Text = "lblDiskInfo";
            // 
            // label7
            // 
            this.label7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label7.Location = new System.Drawing.Point(15, 276);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(402, 2);
            this.label7.TabIndex = 27;
            // 
            // lblStructSize
            // 
            this.lblStructSize.AutoSize = true;
            this.lblStructSize.Location = new System.Drawing.Point(186, 285);
            this.lblStructSize.Name = "lblStructSize";
            this.lblStructSize.Size = new System.Drawing.Size(65, 13);
            this.lblStructSize.TabIndex = 28;
            this.lblStructSize.Text = "lblStructSize";
            // 
            // lblDataSizeCaption
            // 
            this.lblDataSizeCaption.AutoSize = true;
            this.lblDataSizeCaption.Location = new System.Drawing.Point(12, 310);
            this.lblDataSizeCaption.Name = "lblDataSizeCaption";
            this.lblDataSizeCaption.Size = new System.Drawing.Size(114, 13);
            this.lblDataSizeCaption.TabIndex = 29;
            this.lblDataSizeCaption.Text = "LOC_Размер данных:";
            // 
            // lblDataSize
            // 
            this.lblDataSize.AutoSize = true;
            this.lblDataSize.Location = new System.Drawing.Point(186, 310);
            this.lblDataSize.Name = "lblDataSize";
            this.lblDataSize.Size = new System.Drawing.Size(59, 13);
            this.lblDataSize.TabIndex = 30;
            this.lblDataSize.Text = "lblDataSize";
            // 
            // lstvDatas
            // 
            this.lstvDatas.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colDataType,
            this.colDataSize,
            this.colDataFilesCount});
            this.lstvDatas.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem2,
            listViewItem9});
            this.lstvDatas.Location = new System.Drawing.Point(12, 329);
            this.lstvDatas.Name = "lstvDatas";
            this.lstvDatas.Size = new System.Drawing.Size(405, 104);
            this.lstvDatas.TabIndex = 31;
            this.lstvDatas.UseCompatibleStateImageBehavior = false;
            this.lstvDatas.View = System.Windows.Forms.View.Details;
            // 
            // colDataType
            // 
            this.colDataType.Text = "LOC_Состав данных";
            this.colDataType.Width = 177;
            // 
            // colDataSize
            // 
            this.colDataSize.Text = "LOC_Размер, Мб";
            this.colDataSize.Width = 96;
            // 
            // colDataFilesCount
            // 
            this.colDataFilesCount.Text = "LOC_Кол-во файлов";
            this.colDataFilesCount.Width = 105;
            // 
            // label11
            // 
            this.label11.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label11.Location = new System.Drawing.Point(15, 438);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(402, 2);
            this.label11.TabIndex = 32;
            // 
            // uscComment
            // 
            this.uscComment.BackColor = System.Drawing.Color.Transparent;
            this.uscComment.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.uscComment.Caption = "Microsoft SQL Server 2005 - 9.00.3042.00 (Intel X86) \r\nFeb  9 2007 22:47:07 \r\nCo" +
    "pyright (c) 1988-2005 Microsoft Corporation\r\nExpress Edition on Windows NT 5.1" +
    " (Build 2600: Service Pack 3)";
            this.uscComment.Location = new System.Drawing.Point(15, 64);
            this.uscComment.Name = "uscComment";
            this.uscComment.Size = new System.Drawing.Size(400, 67);
            this.uscComment.TabIndex = 33;
            this.uscComment.Visible = false;
            // 
            // DPDatabaseProp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label11);
            this.Controls.Add(this.lstvDatas);
            this.Controls.Add(this.lblDataSize);
            this.Controls.Add(this.lblDataSizeCaption);
            this.Controls.Add(this.lblStructSize);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.lblDiskInfo);
            this.Controls.Add(this.lblDiskInfoCaption);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lblCreationDate);
            this.Controls.Add(this.lblCreationDateCaption);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.lblShortDescription);
            this.Controls.Add(this.uscServerValue);
            this.Controls.Add(this.uscFileValue);
            this.Controls.Add(this.uscNameValue);
            this.Controls.Add(this.lblDataIntervalValue);
            this.Controls.Add(this.lblVersionValue);
            this.Controls.Add(this.lblInterval);
            this.Controls.Add(this.lblSize);
            this.Controls.Add(this.lblFile);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblDatabaseServer);
            this.Controls.Add(this.lblHorzLine1);
            this.Controls.Add(this.uscComment);
            this.Name = "DPDatabaseProp";
            this.Size = new System.Drawing.Size(437, 564);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
