/*
 * Implements a diagnostic-report page for organization, plant or workshop nodes. The report filter
 * and generated reports are kept as binary-serialized bytes in the current user settings: one
 * filter blob and one report blob per node identifier. On loading a node, the saved filter or a
 * default covering the last 1000 days is applied, and a report cached for that same node is shown
 * if present. Creating a report queries a lazily built GetDiagRepController and caches a non-empty
 * result. Changing parameters drops all cached reports, and freeing the page saves the filter and
 * disposes the controller.
 */
using System;
using System.IO;

using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.VDEAppControllers;
using Zenledor.VDECommon;
using Zenledor.VDEHModel;
using Zenledor.VDEReports;
using Zenledor.VDEDBConfigController;

using Zenledor.AstdGUITools;
using System.Runtime.Serialization.Formatters.Binary;

namespace Zenledor.VDE
{
	partial class DPDiagRep : DataPage
	{
		private StructNode m_structNode;
		private GetDiagRepController m_GetDiagRepController;

		/// <summary>
		/// Serialized DiagRepFilterDO shared by all nodes; read in LoadDIagRepParams and written in
		/// SaveDiagRepParams.
		/// </summary>
		private byte[] CurrentDiagRepParams
		{
			get {return ModeWindow1DB.CurrentDBUserSettings.DiagRepParams.Data;}
			set {ModeWindow1DB.CurrentDBUserSettings.DiagRepParams.Data = value;}
		}

		/// <summary>
		/// Cached report bytes for the node in the current filter, so the filter's NodeId must be
		/// set before use.
		/// </summary>
		private byte[] CurrentDiagRep
		{
			get {return ModeWindow1DB.CurrentDBUserSettings.DiagRepForNode[uscDiagRep.Filter.NodeId];}
			set {ModeWindow1DB.CurrentDBUserSettings.DiagRepForNode[uscDiagRep.Filter.NodeId] = value;}
		}


		public DPDiagRep()
		{
			//
			// Required for Windows Form Designer support
			//
            InitializeComponent();

		}


        public override void LoadDataFrom(object dataObject)
        {

            m_structNode = dataObject as StructNode;
            if (m_structNode == null)
                return;
            MainForm.UseWaitCursorForLongOperation();

            uscDiagRep.InitReport(CreateNewReport, ChangeParameters);

            DiagRepFilterDO filter;
            LoadDIagRepParams(out filter);
            // A missing filter or one whose start is DateTime.MinValue is replaced by the default
            // range for this node.
            if ((filter==null)||(filter.DateTimeFrom==DateTime.MinValue))
                filter = CreateDefaultFilter();

            uscDiagRep.Filter = filter;
            Visible = true;

            // Only a report cached for this very node is shown; otherwise the control shows its
            // not-created state.
            if (!TryFormReport())
            {
                uscDiagRep.ShowNotCreatedReport();
            }
            
        }

		public override void FreeDataLoaded()
		{
			// The current filter is saved before the controller goes, so the next node opened
			// starts from these parameters.
			SaveDiagRepParams();
			if(m_GetDiagRepController != null)
			{
				m_GetDiagRepController.Dispose();
				m_GetDiagRepController = null;
			}

		}
	
		public void CreateNewReport()
		{
			if (m_structNode == null)
				return ;

			try
			{
				MainForm.UseWaitCursorForLongOperation();
				if (m_GetDiagRepController == null)
				{
					m_GetDiagRepController = new GetDiagRepController(MainForm.CurConnectController);
				}

				DiagRepDOBase diagRepDO = m_GetDiagRepController.GetDiagReport(uscDiagRep.Filter);

				// A null report or one with an empty DiagRepDO is treated as no data and is not
				// cached.
				if ((diagRepDO!=null)&&(diagRepDO.DiagRepDO.Length>0))
				{
					SaveCurrentDiagRepDO(diagRepDO);
					uscDiagRep.LoadDiagRep(diagRepDO);
				}
				else
				{
					uscDiagRep.ShowNoData();
				}
			}
			catch(VDException ex)
			{
				MainForm.TreatVDException(ex);
			}
			catch(Exception ex)
			{
				// Exceptions other than VDException are wrapped so they take the same reporting
				// path.
				MainForm.TreatVDException(new VDException(ex));
			}
		}

		public void ChangeParameters()
		{
			MainForm.UseWaitCursorForLongOperation();
			// Clears the cached reports of every node, not only the current one, so no report
			// built with old parameters is shown again.
			ModeWindow1DB.CurrentDBUserSettings.DiagRepForNode.Clear();
		}


		/// <summary>
		/// Node types other than the three checked keep the filter's previous NodeType, but NodeId
		/// is always set to the current node.
		/// </summary>
		private	void	SetNode(DiagRepFilterDO filter)
		{
			if (m_structNode is OrganizationNode)
			{
				filter.NodeType = InspRepNodeType.Organization;
			}
			else
				if (m_structNode is PlantNode)
			{
				filter.NodeType = InspRepNodeType.Plant;
			}
			else
				if (m_structNode is WorkShopNode)
			{
				filter.NodeType =InspRepNodeType.Workshop;
			}
			filter.NodeId = m_structNode.Identifier;

		}


		private DiagRepFilterDO CreateDefaultFilter()
		{
			DiagRepFilterDO filter;
			filter = new DiagRepFilterDO();
			filter.DateTimeTo = DateTime.Now;
			// Example: opened at noon today, the filter covers from noon 1000 days ago to noon
			// today.
			filter.DateTimeFrom = filter.DateTimeTo.Subtract(new TimeSpan(1000,0,0,0));
			SetNode(filter);
			return filter;
		}


		private bool LoadDiagRepForNode(Guid identifier, out DiagRepDOBase diagRepDO)
		{
			diagRepDO = null;
			byte[] saveData = ModeWindow1DB.CurrentDBUserSettings.DiagRepForNode[identifier];
			if (saveData == null)
				return false;
				
			MemoryStream stream = new MemoryStream(saveData);

			// An empty byte array counts as no cached report, as null does.
			if(stream.Length == 0)
				return false;
			
			BinaryFormatter formatter = new BinaryFormatter();
			diagRepDO = (DiagRepDOBase)formatter.Deserialize(stream);
			stream.Close();
			return true;
		}


		private void SaveCurrentDiagRepDO(DiagRepDOBase diagRepDO)
		{
			using (MemoryStream buffer = new MemoryStream())
			{
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Serialize(buffer, diagRepDO);
				// The stream is rewound so the whole serialized report is read back as a byte
				// array.
				buffer.Position = 0;
				BinaryReader reader = new BinaryReader(buffer);
				CurrentDiagRep = reader.ReadBytes((int)reader.BaseStream.Length);
				buffer.Close();
			}
		}

		private void LoadDIagRepParams(out DiagRepFilterDO filter)
		{
			filter = null;
			if (CurrentDiagRepParams == null)
				return ;

			using (MemoryStream stream = new MemoryStream(CurrentDiagRepParams))
			{
			
			
				if(stream.Length == 0)
					return ;
			
				BinaryFormatter formatter = new BinaryFormatter();
				filter = (DiagRepFilterDO)formatter.Deserialize(stream);
				stream.Close();
			}
			// A filter saved while another node was open is retargeted to the current node; an
			// empty saved blob returns before this point and leaves the filter null.
			SetNode(filter);
			return;
        }

		private void SaveDiagRepParams()
		{
			using (MemoryStream buffer = new MemoryStream())
			{
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Serialize(buffer, uscDiagRep.Filter);
				buffer.Position = 0;
				BinaryReader reader = new BinaryReader(buffer);
				CurrentDiagRepParams = reader.ReadBytes((int)reader.BaseStream.Length);
				buffer.Close();
			}
		}

        /// <summary>
        /// Walks up ParentNode links until a node with a cached report is found, stopping at an
        /// OrganizationNode or a null node. hasOwnDO is true only when the report belongs to the
        /// starting node. Example: workshop without cache, plant with cache gives true with
        /// hasOwnDO false.
        /// </summary>
        private bool FindUpperNodeWithExistingReportDO(StructNode structNode, out DiagRepDOBase diagRepDO, out bool hasOwnDO)
        {
            hasOwnDO = false;
            diagRepDO = null;
            if (structNode == null)
                return false;
            if (! LoadDiagRepForNode(structNode.Identifier, out diagRepDO))
            {
                if (structNode is OrganizationNode)
                    return false;
                return FindUpperNodeWithExistingReportDO(structNode.ParentNode, out diagRepDO, out hasOwnDO);
            }

            if (m_structNode == structNode)
                hasOwnDO = true;

            return true;
        }

        private bool TryFormReport()
        {
            try
            {

                DiagRepDOBase diagRepDO;
                bool hasOwnDO;
                if (!FindUpperNodeWithExistingReportDO(m_structNode, out diagRepDO, out hasOwnDO))
                    return false;

                // A report cached only for an ancestor is not shown for this node.
                if (!hasOwnDO)  
                    return false;



                return uscDiagRep.LoadDiagRep(diagRepDO);

            }
            catch (Exception ex)
            {
                // Any failure, including deserialization of the cached bytes, is reported and
                // treated as no report shown.
                MainForm.TreatVDException(new VDException(ex));
                return false;
            }
        }
       

	}
}
