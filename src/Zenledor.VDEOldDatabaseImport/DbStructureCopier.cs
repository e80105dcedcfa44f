/*
 * Copies the organization tree and the model structure of an old database into the new database.
 * CopyDbStructure drives a fixed sequence. The notation type is copied with SQL. Old plants,
 * segments, shops, machines and sub-machines become rows of an in-memory Organization dataset. Old
 * models referenced by copied machines become machine-model and element-model datasets. Machines
 * and elements are then pointed at the new model ids, and helper classes save the three datasets.
 * The instance dictionaries carry old-to-new id mappings between these stages, while m_dsLink
 * receives the mappings that later import steps read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Zenledor.VDEConnectivity;
using Zenledor.VDEDataArrayFilesManager;
using Zenledor.DomainObjects;
using Zenledor.VDECommonSrv;
using Zenledor.VDEFacade;
using System.Threading;
using DeviceTypes = Zenledor.DomainObjects.DataSourceTypes;

namespace Zenledor.VDEOldDatabaseImport
{
	/// <summary>
	/// Utility to copy database objects structure
	/// </summary>
	internal class DbStructureCopier : OperationProgress
	{
		/// <summary>
		/// A division met while no plant is known above it. Its id is generated at construction so
		/// shops further down can refer to it before any row exists. The created flag records
		/// whether its TDIVISIONS row has already been added, so a division shared by several shops
		/// is written once.
		/// </summary>
		private sealed class DivisionInfo
		{
			public readonly Guid divisionID;
			public readonly string divisionName;
			public bool created;

			public DivisionInfo(string _divisionName)
			{
				divisionID = Guid.NewGuid();
				divisionName = _divisionName;
				created = false;
			}
		}

		/// <summary>
		/// A rotation setting found while copying a band, waiting for its channel and
		/// element-model-in-machine-model ids. CopyVibroChannel creates it, CopyMachineModelPoints
		/// fills ChannelSettingID, and LinkRotationsToFreqs fills ElementModelSettingID and writes
		/// the row to the database.
		/// </summary>
		private sealed class RotationsLink
		{
			public int MachineModelID;
			public Guid RotationSettingID;
			public Guid ChannelSettingID;
            /// <summary>
            /// Resolved in LinkRotationsToFreqs from OldElementModelSettingID through
            /// m_dictOldSubModelsToElementModelInMmSettings.
            /// </summary>
            public Guid ElementModelSettingID;
            /// <summary>
            /// PARAMETER_SETTINGS_ID of the old rotation link row; compared with the tacho point's
            /// old PARAM_SETTING_ID in CopyMachineModelPoints.
            /// </summary>
            public int OldChannelID;
			/// <summary>
			/// Taken from the old link's MODEL_ID, which the query matches against a point's
			/// SUB_MODEL_ID, so it holds an old sub-model id.
			/// </summary>
			public int OldElementModelSettingID;
		}

		private readonly SqlConnection m_dbConn;
		private readonly string m_oldDbName;
		/// <summary>
		/// New machine id to old MACHINE_ID, filled in CopyMachines and walked at the end of
		/// CopyDbStructure to copy the ort points of each machine.
		/// </summary>
		private readonly Dictionary<Guid, int> m_Machines = new Dictionary<Guid, int>();
		/// <summary>
		/// New machine id to the old MODEL_ID of that machine; read by LinkMachinesToMachineModels.
		/// </summary>
		private readonly Dictionary<Guid, int> m_dictMachinesToOldModels = new Dictionary<Guid, int>();
		/// <summary>
		/// Old MODEL_ID to new machine model setting id, filled in CopyModels only for models that
		/// were actually copied.
		/// </summary>
		private readonly Dictionary<int, Guid> m_dictOldModelsToMachineModels = new Dictionary<int, Guid>();
		/// <summary>
		/// New element id to the old SUB_MODEL_ID of the sub-machine it came from; read by
		/// LinkElementsToElementModels.
		/// </summary>
		private readonly Dictionary<Guid, int> m_dictElementsToOldSubModels = new Dictionary<Guid, int>();
        /// <summary>
        /// Old element model id to new element model setting id; also serves as the set of element
        /// models already copied, so one shared by several machine models is copied once.
        /// </summary>
        private readonly Dictionary<int, Guid> m_dictOldElemModelsToElementModels = new Dictionary<int, Guid>();
        /// <summary>
        /// Old SUB_MODEL_ID to new element-model-in-machine-model setting id; used when linking
        /// elements, points and rotation links.
        /// </summary>
        private readonly Dictionary<int, Guid> m_dictOldSubModelsToElementModelInMmSettings = new Dictionary<int, Guid>();
		/// <summary>
		/// Used as a set of old MODEL_IDs that some copied machine refers to; the stored value is 1
		/// and is not read.
		/// </summary>
		private readonly Dictionary<int, int> m_dictUsedOldModels = new Dictionary<int, int>();
        /// <summary>
        /// Old point setting id to the new element model point setting it was merged into; several
        /// old ids can map to one new id after name grouping.
        /// </summary>
        private readonly Dictionary<int, Guid> m_dictVibroPoints_OldPointSettingsToPointSettings = new Dictionary<int, Guid>();
		private readonly string m_ZipFilename;
		private readonly DataToStructureLink m_dsLink;
		private readonly LogWriter m_logWriter;
		/// <summary>
		/// Per organization, the id of the default plant created to hold shops that have no plant
		/// above them; Guid.Empty when none was needed.
		/// </summary>
		private Guid m_addedPlantID = Guid.Empty;
		/// <summary>
		/// Rotation links collected during model copying; they are written to the database only
		/// after all datasets are saved.
		/// </summary>
		private readonly List<RotationsLink> m_RotationsLinks = new List<RotationsLink>();
		private readonly IFloatDataArrayFileManager m_WavesDataManager;
		private readonly IVDEventLogWriter m_dbEventLog;
		private readonly string m_userName;
        private string m_txtDefaultPlantName;

		public DbStructureCopier(SqlConnection dbConn, string oldDbName, DataToStructureLink dsLink, string zipFilename, LogWriter logWriter,
			IVDEventLogWriter dbLogger, string userName, IFloatDataArrayFileManager WavesDataManager)
		{
			m_oldDbName = oldDbName;
			m_dbConn = dbConn;
			m_dsLink = dsLink;
			m_logWriter = logWriter;
			m_ZipFilename = zipFilename;
			m_dbEventLog = dbLogger;
			m_userName = userName;
			m_WavesDataManager = WavesDataManager;
            // Must run here because CopySegment and FixAddedPlant build plant names from
            // m_txtDefaultPlantName.
            this.LoadLocalizationInfo();
		}

		/// <summary>
		/// Copy Database structure into the new vde db
		/// </summary>
		public void CopyDbStructure(ProgressInterval percentInterval)
		{
			// The sub-intervals below chain so that each start equals the previous start plus
			// length: 3+12=15, 15+45=60, 60+20=80, 80+14=94 and 94+4=98, after the 3 points
			// credited for the notation step.
			this.InitProgress(percentInterval);
			CopyNotation();
			this.IncrementProgress(3.0f);
            Organization dsOrgs = new Organization();
			// Organizations go first because CopyMachines fills m_dictUsedOldModels, and
			// CopyModels copies only the models listed there.
			this.CopyOrganizations(dsOrgs, new ProgressInterval(3, 12, percentInterval));
			MachineModel dsMachineModels = new MachineModel();
			ElementModel dsElementModels = new ElementModel();
			this.CopyModels(dsMachineModels, dsElementModels, new ProgressInterval(15, 45, percentInterval));
			// Linking runs after CopyModels, since the old-to-new model maps it reads are filled
			// there; machines and elements without a mapped model keep Guid.Empty.
			LinkMachinesToMachineModels(dsOrgs.TMACHINES);
			LinkElementsToElementModels(dsOrgs.TELEMENTS);
			ElementModelHelper emh = new ElementModelHelper(m_dbConn);
			emh.ProgressChanged += this.ProgressChangedHandler;
			// The datasets are saved in this order: element models, then machine models, then
			// organizations. Machine model rows carry element model setting ids, and machine and
			// element rows carry ids from both model datasets.
			emh.SaveElementModels(dsElementModels, null, new ProgressInterval(60, 20, percentInterval));
			MachineModelHelper mmh = new MachineModelHelper(m_dbConn);
			mmh.ProgressChanged += this.ProgressChangedHandler;
			mmh.SaveMachineModels(dsMachineModels, null, new ProgressInterval(80, 14, percentInterval));
            OrganizationHelper orgh = new OrganizationHelper(m_dbConn);
			orgh.ProgressChanged += this.ProgressChangedHandler;
			orgh.SaveOrganizations(dsOrgs, null, new ProgressInterval(94, 4, percentInterval));
			// Runs after the saves and writes each collected rotation link straight into
			// TROTATION_FREQUENCY_LINKS with its own SQL command.
			LinkRotationsToFreqs();
			OrtPointsCopier opc = new OrtPointsCopier(m_dbConn, m_oldDbName, m_WavesDataManager);
			// Each pair passes the old machine id and the new machine id, so the ort point copier
			// can relate old point data to the new machine.
			foreach (KeyValuePair<Guid, int> pair in m_Machines)
			{
				opc.CopyMachineOrtPoints(pair.Value, pair.Key);
			}
			// Drops the id maps once everything is saved; m_Machines and m_RotationsLinks are left
			// as they are.
			ReleaseMemory();
			this.FinalizeProgress();
		}

        /// <summary>
        /// Carries the current notation type into the new database. If the old TNOTATION_CURRENT
        /// has rows, the new table's NOTATION_TYPE_ID is set from the old one through a scalar
        /// subquery. That subquery must yield one row, and if the new table is empty the UPDATE
        /// changes nothing. If the old table is empty, a row with notation type 1 is inserted
        /// instead.
        /// </summary>
        private void CopyNotation()
        {
            // NotationType
            SqlCommand sqlCopyNotationCommand = m_dbConn.CreateCommand();
            // COUNT(*) comes back from ExecuteScalar as an Int32, which is why the direct cast
            // works.
            sqlCopyNotationCommand.CommandText = "SELECT COUNT(*) FROM " + QuoteDbName(m_oldDbName) + ".dbo.TNOTATION_CURRENT";
            if ((int)sqlCopyNotationCommand.ExecuteScalar() > 0)
            {
                sqlCopyNotationCommand = m_dbConn.CreateCommand();
                sqlCopyNotationCommand.CommandText = "UPDATE dbo.TNOTATION_CURRENT SET NOTATION_TYPE_ID=" +
                    "(SELECT NOTATION_TYPE_ID FROM " + QuoteDbName(m_oldDbName) + ".dbo.TNOTATION_CURRENT)";
                sqlCopyNotationCommand.ExecuteNonQuery();
            }
            else
            {
                sqlCopyNotationCommand = m_dbConn.CreateCommand();
                sqlCopyNotationCommand.CommandText = "INSERT INTO dbo.TNOTATION_CURRENT (NOTATION_TYPE_ID) VALUES ('" + 1 + "')";
                sqlCopyNotationCommand.ExecuteNonQuery();
            }
        }

		/// <summary>
		/// Quotes the old database name for use as an identifier in SQL text
		/// </summary>
		private static string QuoteDbName(string dbName)
		{
			// Null or empty names are returned unchanged. A name already wrapped in brackets is
			// passed through as is. Otherwise each ']' is doubled and the name is bracketed, so
			// Old]Db becomes [Old]]Db].
			if (string.IsNullOrEmpty(dbName))
				return dbName;
			if (dbName.StartsWith("[") && dbName.EndsWith("]"))
				return dbName;
			return "[" + dbName.Replace("]", "]]") + "]";
		}

		#region CopyOrganizations

		/// <summary>
		/// Each old plant becomes a new organization. Its root segments are copied recursively into
		/// plants, divisions and shops, and unparsable codes are stored as -1 until the code passes
		/// at the end. The loader reports progress for the first part of the interval; the
		/// remaining two thirds are credited in one step after all rows are built.
		/// </summary>
		private void CopyOrganizations(Organization dsOrgs, ProgressInterval percentInterval)
		{
            OldOrganizationHelper helper = new OldOrganizationHelper(m_dbConn, m_oldDbName);
			helper.ProgressChanged += this.ProgressChangedHandler;
			OldOrganization dsOldOrgs = helper.LoadOldOrganizations(new ProgressInterval(0, 33, percentInterval));
            int iPlantOrderNumber = 1;
			foreach (OldOrganization.TPLANTSRow oldPlantRow in dsOldOrgs.TPLANTS)
			{
				// Plant
				Organization.TORGANIZATIONSRow orgRow = dsOrgs.TORGANIZATIONS.NewTORGANIZATIONSRow();
				orgRow.ORGANIZATION_ID = Guid.NewGuid();
				orgRow.NAME = oldPlantRow.PLANT_NAME;
				int code;
				// A numeric code such as "12" is kept as 12, while a null or non-numeric code
				// gives -1, which FixOrganizationCodes later replaces with an unused number.
				orgRow.CODE = !oldPlantRow.IsPLANT_CODENull() && Int32.TryParse(oldPlantRow.PLANT_CODE, out code) ? code : -1;
				orgRow.COMMENT = oldPlantRow.IsCOMMENTNull() ? String.Empty : oldPlantRow.COMMENT;
				orgRow.ORDER_NUMBER = iPlantOrderNumber++;
				dsOrgs.TORGANIZATIONS.AddTORGANIZATIONSRow(orgRow);
				Guid orgID = orgRow.ORGANIZATION_ID;
				// Segments
				m_addedPlantID = Guid.Empty;
				int orderNumber = 1;
				foreach (OldOrganization.TSEGMENTSRow segRow in oldPlantRow.GetTSEGMENTSRows())
				{
					// Only root segments start a recursion; nested segments are reached through
					// GetTSEGMENTSRows of their parent.
					if (segRow.IsPARENT_SEGMENT_IDNull())
					{
						this.CopySegment(segRow, dsOrgs, orgID, Guid.Empty, Guid.Empty, ref orderNumber);
					}
				}
				// The default plant was created with a temporary GUID-based name and order -1;
				// FixAddedPlant gives it a readable unique name and puts it last.
				if (m_addedPlantID != Guid.Empty)
				{
                    // Rename plant with orders but without plant (which was added before)
					FixAddedPlant(dsOrgs.TPLANTS, orgID);
				}
			}
            // Fix -1 codes
            FixOrganizationCodes(dsOrgs.TORGANIZATIONS);
            // Plant codes are handled after organization codes because a plant with no code may
            // take its organization's code, which must no longer be -1.
            FixPlantCodes(dsOrgs.TPLANTS);
            FixShopCodes(dsOrgs.TSHOPS);
			IncrementProgress(percentInterval.Interval * 2.0f / 3.0f);
		}

		/// <summary>
		/// Shorthand for the main overload with no name prefix and no pending divisions. It is used
		/// for root segments and for segments under a known plant.
		/// </summary>
		private void CopySegment(OldOrganization.TSEGMENTSRow segRow, Organization dsOrgs, Guid orgID, Guid plantID, Guid divisionID, ref int orderNumber)
		{
            this.CopySegment(segRow, dsOrgs, orgID, plantID, divisionID, ref orderNumber, string.Empty, (ICollection<DivisionInfo>)null);
		}

		/// <summary>
		/// Turns one old segment and its subtree into new rows. Under a known plant, a division
		/// becomes a TDIVISIONS row and shops attach to it directly. Without a plant, a division
		/// only adds its name to namePrefix and an entry to the pending division list. A plant
		/// below then gets the prefixed name, while a shop below is placed under the default plant
		/// with the pending divisions created there. Any other segment type aborts the import.
		/// </summary>
		private void CopySegment(OldOrganization.TSEGMENTSRow segRow, Organization dsOrgs, Guid organizationID, Guid plantID, Guid divisionID,
			ref int orderNumber, string namePrefix, ICollection<DivisionInfo> divisionList)
		{
			int code;
			SegmentTypes segmentType = (SegmentTypes)segRow.SEGMENT_TYPE_ID;
			switch (segmentType)
			{
				case SegmentTypes.eDivision:
					if (plantID != Guid.Empty)
					{
						// Copy single segment
						Organization.TDIVISIONSRow divisionRow = dsOrgs.TDIVISIONS.NewTDIVISIONSRow();
						divisionRow.DIVISION_ID = Guid.NewGuid();
						divisionRow.NAME = segRow.SEGMENT_NAME;
						// SUBDIVISION_ID points to the enclosing division, or is Guid.Empty for a
						// division directly under the plant.
						divisionRow.SUBDIVISION_ID = divisionID;
						divisionRow.PLANT_ID = plantID;
						divisionRow.ORDER_NUMBER = orderNumber++;
						dsOrgs.TDIVISIONS.AddTDIVISIONSRow(divisionRow);
						// ORDER_NUMBER for next segments
						int iChildOrderNumber = 1;
						foreach (OldOrganization.TSEGMENTSRow childSegRow in segRow.GetTSEGMENTSRows())
						{
							this.CopySegment(childSegRow, dsOrgs, organizationID, plantID, divisionRow.DIVISION_ID, ref iChildOrderNumber);
						}
					}
					else
					{
                        // Copy one to many segments
                        namePrefix += segRow.SEGMENT_NAME + "_";
						// The list is copied so sibling branches do not see each other's
						// divisions. The DivisionInfo objects themselves are shared, so their
						// created flag stays common to every shop below them.
						List<DivisionInfo> childrenDivisionList = new List<DivisionInfo>(divisionList != null ? divisionList.Count + 1 : 1);
						if (divisionList != null)
							childrenDivisionList.AddRange(divisionList);
						childrenDivisionList.Add(new DivisionInfo(segRow.SEGMENT_NAME));
						// Copy child segments
						foreach (OldOrganization.TSEGMENTSRow childSegRow in segRow.GetTSEGMENTSRows())
						{
							// The enclosing level's orderNumber is passed on, because no row is
							// written for this division and the plants found below are numbered at
							// the organization level.
							this.CopySegment(childSegRow, dsOrgs, organizationID, Guid.Empty, Guid.Empty, ref orderNumber, namePrefix, childrenDivisionList);
						}
					}
					break;
				case SegmentTypes.ePlant:
					// Plant
					Organization.TPLANTSRow plantRow = dsOrgs.TPLANTS.NewTPLANTSRow();
					plantRow.PLANT_ID = Guid.NewGuid();
					// Divisions North and then East above a plant P1 give the prefix North_East_,
					// so the plant is named North_East_P1.
					plantRow.NAME = namePrefix + segRow.SEGMENT_NAME;
					plantRow.CODE = !segRow.IsSEGMENT_CODENull() && Int32.TryParse(segRow.SEGMENT_CODE, out code) ? code : -1;
					plantRow.ORGANIZATION_ID = organizationID;
					plantRow.COMMENT = segRow.IsCOMMENTNull() ? String.Empty : segRow.COMMENT;
					plantRow.ORDER_NUMBER = orderNumber++;
					dsOrgs.TPLANTS.AddTPLANTSRow(plantRow);
					// Next segments
					int i = 1;
					foreach (OldOrganization.TSEGMENTSRow childSegRow in segRow.GetTSEGMENTSRows())
					{
						this.CopySegment(childSegRow, dsOrgs, organizationID, plantRow.PLANT_ID, Guid.Empty, ref i);
					}
					break;
				case SegmentTypes.eShop:
					// Shop
					Organization.TSHOPSRow shopRow = dsOrgs.TSHOPS.NewTSHOPSRow();
					shopRow.SHOP_ID = Guid.NewGuid();
					// Records old SEGMENT_ID to new SHOP_ID in m_dsLink for later import steps.
					m_dsLink.AddShopsLink(segRow.SEGMENT_ID, shopRow.SHOP_ID);
					shopRow.NAME = segRow.SEGMENT_NAME;
					shopRow.CODE = !segRow.IsSEGMENT_CODENull() && Int32.TryParse(segRow.SEGMENT_CODE, out code) ? code : -1;
					shopRow.COMMENT = segRow.IsCOMMENTNull() ? String.Empty : segRow.COMMENT;
					if (plantID != Guid.Empty)
					{
						shopRow.PLANT_ID = plantID;
						shopRow.DIVISION_ID = divisionID;
						shopRow.ORDER_NUMBER = orderNumber++;
                    }
					else
					{
						// Created once per organization. The GUID suffix keeps the name distinct
						// from any real plant until FixAddedPlant renames it.
						if (m_addedPlantID == Guid.Empty)
						{
							// Add plant
							Organization.TPLANTSRow newPlantRow = dsOrgs.TPLANTS.NewTPLANTSRow();
							newPlantRow.PLANT_ID = Guid.NewGuid();
							newPlantRow.NAME = m_txtDefaultPlantName + "_" + Guid.NewGuid().ToString();
							newPlantRow.CODE = -1;
							newPlantRow.ORGANIZATION_ID = organizationID;
							newPlantRow.COMMENT = String.Empty;
							newPlantRow.ORDER_NUMBER = -1;
							dsOrgs.TPLANTS.AddTPLANTSRow(newPlantRow);
							m_addedPlantID = newPlantRow.PLANT_ID;
						}
						Guid newlyAddedPlantDivisionID = Guid.Empty;
						// The divisions are walked from outermost to innermost. Each one not yet
						// created is added under the previous one, starting directly under the
						// default plant, so newlyAddedPlantDivisionID ends at the innermost
						// division, which becomes the shop's division.
						if (divisionList != null)
						{
							// Add divisions
							foreach (DivisionInfo divisionInfo in divisionList)
							{
								if (!divisionInfo.created)
								{
									Organization.TDIVISIONSRow divisionRow = dsOrgs.TDIVISIONS.NewTDIVISIONSRow();
									divisionRow.DIVISION_ID = divisionInfo.divisionID;
									divisionRow.NAME = divisionInfo.divisionName;
									divisionRow.SUBDIVISION_ID = newlyAddedPlantDivisionID;
									divisionRow.PLANT_ID = m_addedPlantID;
									// The division is numbered after the existing divisions and
									// shops under the same parent; it is counted before being
									// added, so it does not count itself. With one division and
									// two shops already there, it gets 1+2+1=4.
									divisionRow.ORDER_NUMBER = dsOrgs.TDIVISIONS.Select("PLANT_ID = '" + m_addedPlantID + "' AND SUBDIVISION_ID = '" + newlyAddedPlantDivisionID + "'").Length
										+ dsOrgs.TSHOPS.Select("PLANT_ID = '" + m_addedPlantID + "' AND DIVISION_ID = '" + newlyAddedPlantDivisionID + "'").Length + 1;
									dsOrgs.TDIVISIONS.AddTDIVISIONSRow(divisionRow);
									divisionInfo.created = true;
								}
								newlyAddedPlantDivisionID = divisionInfo.divisionID;
							}
						}
						shopRow.PLANT_ID = m_addedPlantID;
						shopRow.DIVISION_ID = newlyAddedPlantDivisionID;
						// Shops and divisions under the same parent share one sequence. The shop
						// row is not yet added, so one sibling shop and no divisions give 1+0+1=2.
						shopRow.ORDER_NUMBER = dsOrgs.TSHOPS.Select("PLANT_ID = '" + m_addedPlantID + "' AND DIVISION_ID = '" + newlyAddedPlantDivisionID + "'").Length
							+ dsOrgs.TDIVISIONS.Select("PLANT_ID = '" + m_addedPlantID + "' AND SUBDIVISION_ID = '" + newlyAddedPlantDivisionID + "'").Length + 1;
					}
					dsOrgs.TSHOPS.AddTSHOPSRow(shopRow);
					// Machines (don't check for CAN_HAVE_MACHINES - it was used to describe dependance from previous segments)
					this.CopyMachines(segRow.GetTMACHINESRows(), shopRow.SHOP_ID, dsOrgs);
					break;
				default:
					// The old segment type and id are put into the exception so the failing record
					// can be found.
					throw new VDEOldDBImportException(m_ZipFilename, ErrMessage.InvalidSegmentTypeError, segRow.SEGMENT_TYPE_ID, segRow.SEGMENT_ID);
			}
		}

		/// <summary>
		/// Copies the machines of one shop. A machine without a model, or whose old model has the
		/// tacho pulses data source, is skipped with a warning in the event log. Only copied
		/// machines advance the order counter and get their elements copied.
		/// </summary>
		private void CopyMachines(OldOrganization.TMACHINESRow[] oldMachines, Guid shopId, Organization dsOrgs)
		{
			// The old database name is inserted as text, while the model id is passed as a
			// parameter for each machine.
			string sqlCheckMmDataSource = String.Format("SELECT DATA_SOURCE FROM {0:G}.DBO.TMODELS WHERE MODEL_ID=@MODEL_ID", QuoteDbName(m_oldDbName));
			int iOrderId = 1;
			foreach (OldOrganization.TMACHINESRow oldMachineRow in oldMachines)
			{
				// Check for model
				if (oldMachineRow.IsMODEL_IDNull())
				{
					VDEventLogRecord eventLog = new VDEventLogRecord(DateTime.Now, m_userName, ResourceLoaderStr.GetString("txtOperationImportOldDatabase"),
					MessageType.eWarning, -1, "CopyModels", String.Format(ResourceLoaderStr.GetString("warningMachineWithoutMachineModel"), oldMachineRow.MACHINE_NAME), String.Empty, String.Empty, String.Empty);
					m_dbEventLog.Write(eventLog);
				}
				else
				{
					// Check datasource type for machinemodelsetting
					int mmDataSource;
					using (SqlCommand sqlCheckMmDatasource = new SqlCommand(sqlCheckMmDataSource, m_dbConn))
					{
						sqlCheckMmDatasource.Parameters.AddWithValue("@Model_ID", oldMachineRow.MODEL_ID);
						// DATA_SOURCE is read from the old TMODELS row of the machine's model to
						// decide whether the machine is skipped.
						mmDataSource = (int)sqlCheckMmDatasource.ExecuteScalar();
					}
					if (mmDataSource == (int)DataSourceTypes.eTachoPulses)
					{
						VDEventLogRecord eventLog = new VDEventLogRecord(DateTime.Now, m_userName, ResourceLoaderStr.GetString("txtOperationImportOldDatabase"),
							MessageType.eWarning, -1, "CopyModels", String.Format(ResourceLoaderStr.GetString("warningMachineModelSkipped"), oldMachineRow.MACHINE_NAME), String.Empty, String.Empty, String.Empty);
						m_dbEventLog.Write(eventLog);
					}
					else
					{
						Organization.TMACHINESRow machineRow = dsOrgs.TMACHINES.NewTMACHINESRow();
						machineRow.MACHINE_ID = Guid.NewGuid();
						machineRow.MACHINE_MODEL_SETTING_ID = Guid.Empty;
						machineRow.NAME = oldMachineRow.MACHINE_NAME;
						machineRow.ORDER_ID = iOrderId++;
						int iMachineNumber;
						// iOrderId has already been incremented here, so the fallback number is
						// one above this machine's ORDER_ID: a first machine with code M-1 gets
						// ORDER_ID 1 and NUMBER 2.
						machineRow.NUMBER = Int32.TryParse(oldMachineRow.MACHINE_CODE, out iMachineNumber) ? iMachineNumber : iOrderId;
						machineRow.SERIAL_NUMBER = oldMachineRow.IsSERIAL_NUMBERNull() ? String.Empty : oldMachineRow.SERIAL_NUMBER;
						machineRow.SHOP_ID = shopId;
						machineRow.COMMENT = oldMachineRow.IsCOMMENTNull() ? String.Empty : oldMachineRow.COMMENT;
						dsOrgs.TMACHINES.AddTMACHINESRow(machineRow);
						// The inner assignment stores the machine's old model id, and its value
						// then marks that model as used. A machine on old model 7 makes
						// m_dictUsedOldModels[7] = 1.
						m_dictUsedOldModels[m_dictMachinesToOldModels[machineRow.MACHINE_ID] = oldMachineRow.MODEL_ID] = 1;
						m_dsLink.AddMachinesLink(oldMachineRow.MACHINE_ID, machineRow.MACHINE_ID);
						// Elements are copied only after the machine row exists, so they carry the
						// new machine id.
						this.CopyElements(oldMachineRow.GetTSUB_MACHINESRows(), machineRow.MACHINE_ID, dsOrgs);
						m_Machines.Add(machineRow.MACHINE_ID, oldMachineRow.MACHINE_ID);
					}
				}
			}
		}

		/// <summary>
		/// Each old sub-machine becomes an element of the new machine.
		/// ELEMENT_MODEL_IN_MM_SETTING_ID stays Guid.Empty until LinkElementsToElementModels maps
		/// the old SUB_MODEL_ID recorded here.
		/// </summary>
		private void CopyElements(OldOrganization.TSUB_MACHINESRow[] oldSubMachines, Guid machineId, Organization dsOrgs)
		{
			foreach (OldOrganization.TSUB_MACHINESRow oldSubMachineRow in oldSubMachines)
			{
				Organization.TELEMENTSRow elementRow = dsOrgs.TELEMENTS.NewTELEMENTSRow();
				elementRow.ELEMENT_ID = Guid.NewGuid();
				elementRow.ELEMENT_MODEL_IN_MM_SETTING_ID = Guid.Empty;
				elementRow.MACHINE_ID = machineId;
				elementRow.SERIAL_NUMBER = oldSubMachineRow.SERIAL_NUMBER;
				elementRow.COMMENT = oldSubMachineRow.IsCOMMENTNull() ? String.Empty : oldSubMachineRow.COMMENT;
				dsOrgs.TELEMENTS.AddTELEMENTSRow(elementRow);
				m_dictElementsToOldSubModels[elementRow.ELEMENT_ID] = oldSubMachineRow.SUB_MODEL_ID;
			}
		}

		/// <summary>
		/// Every machine row in the table was added by CopyMachines together with its old model
		/// entry, so the inner lookup finds a key. A machine whose model has no copied machine
		/// model keeps Guid.Empty.
		/// </summary>
		private void LinkMachinesToMachineModels(Organization.TMACHINESDataTable dtMachines)
		{
			foreach (Organization.TMACHINESRow row in dtMachines)
			{
				if (m_dictOldModelsToMachineModels.ContainsKey(m_dictMachinesToOldModels[row.MACHINE_ID]))
				{
					row.MACHINE_MODEL_SETTING_ID = m_dictOldModelsToMachineModels[m_dictMachinesToOldModels[row.MACHINE_ID]];
				}
			}
		}

		private void LinkElementsToElementModels(Organization.TELEMENTSDataTable dtElements)
		{
			foreach (Organization.TELEMENTSRow row in dtElements)
			{
				// Every element row was added by CopyElements together with this entry, so the
				// lookup finds a key.
				int oldSubModelId = m_dictElementsToOldSubModels[row.ELEMENT_ID];
				if (m_dictOldSubModelsToElementModelInMmSettings.ContainsKey(oldSubModelId))
				{
					row.ELEMENT_MODEL_IN_MM_SETTING_ID = m_dictOldSubModelsToElementModelInMmSettings[oldSubModelId];
				}
                else
                {
                    // AcceptChanges turns the added row into an unchanged one, so it no longer
                    // counts as a pending insert in the dataset's change tracking.
                    row.AcceptChanges();
                }
			}
		}

		/// <summary>
		/// Rotation links are resolved here rather than when collected. They are gathered while
		/// element models are copied, before the element-model-in-machine-model ids they need
		/// exist. Each link is then inserted only if no identical row exists, so repeats collapse
		/// into one row.
		/// </summary>
		private void LinkRotationsToFreqs()
		{
			foreach (RotationsLink currRL in m_RotationsLinks)
			{
				currRL.ElementModelSettingID = m_dictOldSubModelsToElementModelInMmSettings[currRL.OldElementModelSettingID];
			}
			using(SqlCommand sqlCommand = new SqlCommand(@"if not exists(select * from TROTATION_FREQUENCY_LINKS
                    where ROTATION_SETTING_ID = @r and CHANNEL_SETTING_ID = @c and ELEMENT_MODEL_IN_MM_SETTING_ID = @e)
                    insert into TROTATION_FREQUENCY_LINKS(ROTATION_SETTING_ID, CHANNEL_SETTING_ID, ELEMENT_MODEL_IN_MM_SETTING_ID)
                    values (@r, @c, @e)", m_dbConn))
			{
				foreach (RotationsLink currRL in m_RotationsLinks)
				{
					// One command object is reused, and its parameters are cleared and added again
					// for each link.
					sqlCommand.Parameters.Clear();
					sqlCommand.Parameters.AddWithValue("@r", currRL.RotationSettingID);
					sqlCommand.Parameters.AddWithValue("@c", currRL.ChannelSettingID);
					sqlCommand.Parameters.AddWithValue("@e", currRL.ElementModelSettingID);
					sqlCommand.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Replaces -1 codes with numbers above the highest code in the whole table. Codes 5, -1,
		/// 3, -1 become 5, 6, 3, 7; if every code is -1, numbering starts at 1.
		/// </summary>
		private static void FixOrganizationCodes(Organization.TORGANIZATIONSDataTable dtOrgs)
		{
			// Find not used code
			int iMaxCode = 0;
			foreach (Organization.TORGANIZATIONSRow row in dtOrgs)
			{
				if (row.CODE > iMaxCode)
					iMaxCode = row.CODE;
			}
			foreach (Organization.TORGANIZATIONSRow row in dtOrgs)
			{
				if (row.CODE == -1)
					row.CODE = ++iMaxCode;
			}
		}

		/// <summary>
		/// Replaces -1 plant codes. The organization's code is used when no other plant of that
		/// organization has it; otherwise the next number above the highest plant code in the whole
		/// table is taken. The sibling list is rebuilt for each row, so codes set earlier in the
		/// loop count as used.
		/// </summary>
		private static void FixPlantCodes(Organization.TPLANTSDataTable dtPlants)
		{
			// Find not used plant code
			List<int> codes = new List<int>();
			int iMaxCode = 0;
			foreach (Organization.TPLANTSRow row in dtPlants)
			{
				if (row.CODE > iMaxCode)
					iMaxCode = row.CODE;
			}
			foreach (Organization.TPLANTSRow row in dtPlants)
			{
				codes.Clear();
				foreach (Organization.TPLANTSRow plantRow in row.TORGANIZATIONSRow.GetTPLANTSRows())
				{
					if (plantRow.CODE != -1)
						codes.Add(plantRow.CODE);
				}
				// Two uncoded plants of an organization with code 4, with a plant maximum of 9:
				// the first gets 4, the second sees 4 taken and gets 10.
				if (row.CODE == -1)
				{
					if (!codes.Contains(row.TORGANIZATIONSRow.CODE))
						row.CODE = row.TORGANIZATIONSRow.CODE;
					else
						row.CODE = ++iMaxCode;
				}
			}
		}

		/// <summary>
		/// Same scheme as organizations, over all shops at once: the highest shop code is found
		/// first, then each -1 gets the next number above it.
		/// </summary>
		private static void FixShopCodes(Organization.TSHOPSDataTable dtShops)
		{
			// Find not used code
			int iMaxCode = 0;
			foreach (Organization.TSHOPSRow row in dtShops)
			{
				if (row.CODE > iMaxCode)
					iMaxCode = row.CODE;
			}
			foreach (Organization.TSHOPSRow row in dtShops)
			{
				if (row.CODE == -1)
					row.CODE = ++iMaxCode;
			}
		}

		/// <summary>
		/// Renames the default plant to the default name plus the first free number within the
		/// organization, then moves it to the end of the organization's plant order.
		/// </summary>
		private void FixAddedPlant(Organization.TPLANTSDataTable dtPlants, Guid orgId)
		{
			// Find not used plant name
			string newPlantName = string.Empty;
			for (int i = 1; i > 0; i++)
			{
                newPlantName = this.m_txtDefaultPlantName + " " + i;
				if (dtPlants.Select("NAME = '" + newPlantName + "' AND ORGANIZATION_ID = '" + orgId + "'").Length == 0)
				{
					// Setting i to -1 makes the loop's i++ give 0, which ends the loop with
					// newPlantName holding the free name. If names ending in 1 and 2 are taken,
					// the name ending in 3 is chosen.
					i = -1;
				}
			}
			Organization.TPLANTSRow addedPlantRow = dtPlants.FindByPLANT_ID(m_addedPlantID);
			addedPlantRow.NAME = newPlantName;
			// The count includes the added plant itself, so with three plants in the organization
			// it gets order 3 and comes last.
			addedPlantRow.ORDER_NUMBER = dtPlants.Select("ORGANIZATION_ID = '" + orgId + "'").Length;
		}

		#endregion // CopyOrganizations

		#region CopyModels

		/// <summary>
		/// Copies only old models that some copied machine uses and whose data source is not tacho
		/// pulses. For each one it creates a machine model, then copies the element models of its
		/// sub-models, then creates an element-model-in-machine-model row for each sub-model whose
		/// element model exists, and finally copies its points. The last two thirds of the interval
		/// are credited at the end, after the loader's share.
		/// </summary>
		private void CopyModels(MachineModel dsMachineModels, ElementModel dsElementModels, ProgressInterval percentInterval)
		{
            OldModelsHelper dbHelper = new OldModelsHelper(m_dbConn, m_oldDbName);
			dbHelper.ProgressChanged += this.ProgressChangedHandler;
			OldModels dsOldModels = dbHelper.LoadOldModels(new ProgressInterval(0, 33, percentInterval));

			// Copy machine models
			int iOrderNumber = 1;
			foreach (OldModels.TMODELSRow oldMmRow in dsOldModels.TMODELS)
			{
				if (m_dictUsedOldModels.ContainsKey(oldMmRow.MODEL_ID) && oldMmRow.DATA_SOURCE != (int)DataSourceTypes.eTachoPulses)
				{
					MachineModel.TMACHINE_MODEL_SETTINGSRow mmRow = dsMachineModels.TMACHINE_MODEL_SETTINGS.NewTMACHINE_MODEL_SETTINGSRow();
					mmRow.MACHINE_MODEL_SETTING_ID = Guid.NewGuid();
					mmRow.COMMENT = oldMmRow.IsCOMMENTNull() ? String.Empty : oldMmRow.COMMENT;
					mmRow.MANUFACTURER = oldMmRow.IsMANUFACTURERNull() ? String.Empty : oldMmRow.MANUFACTURER;
					mmRow.NAME = oldMmRow.MODEL_NAME;
					mmRow.ORDER_NUMBER = iOrderNumber++;
					mmRow.SetPICTURENull();
					dsMachineModels.TMACHINE_MODEL_SETTINGS.AddTMACHINE_MODEL_SETTINGSRow(mmRow);
					Guid mmId = mmRow.MACHINE_MODEL_SETTING_ID;
					m_dictOldModelsToMachineModels[oldMmRow.MODEL_ID] = mmId;
					// Element models and machine model doubling
					OldModels.TSUB_MODELSRow[] childSubModelRows = oldMmRow.GetTSUB_MODELSRowsByFK_TSUB_MODELS_PARENT();
					this.CopyElementModels(childSubModelRows, dsElementModels);
					int iElemMmOrderNumber = 1;
					foreach (OldModels.TSUB_MODELSRow oldElMmRow in childSubModelRows)
					{
						OldModels.TMODELSRow oldElemModelRow = oldElMmRow.TMODELSRowByFP_TSUB_MODELS_CHILD;
						// Element models whose points have no wave settings are not copied, so
						// their sub-models get no row here, and elements on them keep Guid.Empty.
						if (m_dictOldElemModelsToElementModels.ContainsKey(oldElemModelRow.MODEL_ID))
						{
							MachineModel.TELEMENT_MODEL_IN_MM_SETTINGSRow elemMmRow = dsMachineModels.TELEMENT_MODEL_IN_MM_SETTINGS.NewTELEMENT_MODEL_IN_MM_SETTINGSRow();
							elemMmRow.ELEMENT_MODEL_IN_MM_SETTING_ID = Guid.NewGuid();
							elemMmRow.ELEMENT_MODEL_SETTING_ID = m_dictOldElemModelsToElementModels[oldElemModelRow.MODEL_ID];
							elemMmRow.MACHINE_MODEL_SETTING_ID = mmId;
							elemMmRow.NAME = oldElMmRow.SUB_MODEL_NAME;
							elemMmRow.ORDER_NUMBER = iElemMmOrderNumber++;
							dsMachineModels.TELEMENT_MODEL_IN_MM_SETTINGS.AddTELEMENT_MODEL_IN_MM_SETTINGSRow(elemMmRow);
							// This map is read by CopyMachineModelPoints for the point-to-element
							// links, by LinkElementsToElementModels, and by LinkRotationsToFreqs.
							m_dictOldSubModelsToElementModelInMmSettings[oldElMmRow.SUB_MODEL_ID] = elemMmRow.ELEMENT_MODEL_IN_MM_SETTING_ID;
						}
					}
					// Points
					this.CopyMachineModelPoints(oldMmRow, dsOldModels, mmId, dsMachineModels, dsElementModels);
				}
			}
			this.IncrementProgress(percentInterval.Interval * 2.0f / 3.0f);
		}

		/// <summary>
		/// Copies each not yet copied element model of the given sub-models, provided at least one
		/// of its point settings has wave settings. ORDER_ID counts from 1 within each call, so it
		/// restarts for each machine model.
		/// </summary>
		private void CopyElementModels(OldModels.TSUB_MODELSRow[] dsOldSubModelRows, ElementModel dsElementModels)
		{
			int iOrderNumber = 1;
			foreach (OldModels.TSUB_MODELSRow oldSubRow in dsOldSubModelRows)
			{
				OldModels.TMODELSRow oldElemModelRow = oldSubRow.TMODELSRowByFP_TSUB_MODELS_CHILD;
				if (!m_dictOldElemModelsToElementModels.ContainsKey(oldElemModelRow.MODEL_ID))
				{
					OldModels.TPOINTSRow[] dsOldPointRows = oldElemModelRow.GetTPOINTSRows();
					bool fHaveWaves = false;
					foreach (OldModels.TPOINTSRow oldPointRow in dsOldPointRows)
					{
						OldModels.TPOINT_SETTINGSRow oldPtsRow = oldPointRow.TPOINT_SETTINGSRow;
						if (oldPtsRow.GetTWAVE_SETTINGSRows().Length > 0)
						{
							fHaveWaves = true;
							break;
						}
					}
					if (fHaveWaves)
					{
						// else unused element model - not added
						ElementModel.TELEMENT_MODEL_SETTINGSRow elemModelRow = dsElementModels.TELEMENT_MODEL_SETTINGS.NewTELEMENT_MODEL_SETTINGSRow();
						elemModelRow.ELEMENT_MODEL_SETTING_ID = Guid.NewGuid();
						elemModelRow.COMMENT = oldElemModelRow.IsCOMMENTNull() ? String.Empty : oldElemModelRow.COMMENT;
						// An envelope amplitude data source is stored as the envelope device type;
						// any other data source value is used as the device type id as it is.
						elemModelRow.DEVICE_TYPE_ID = oldElemModelRow.DATA_SOURCE == (int)DataSourceTypes.eEnvelopeAmplitude ? (int)DeviceTypes.eEnvelopeType : oldElemModelRow.DATA_SOURCE;
						elemModelRow.IS_SAME_BANDS = 0; // false
						switch ((DataSourceTypes)oldElemModelRow.DATA_SOURCE)
						{
							case DataSourceTypes.eVibroAcceleration:
							case DataSourceTypes.eVibroSpeed:
							case DataSourceTypes.eVibroDisplacement:
								elemModelRow.IS_SAME_MEASURES = 1; // true
								break;
							default:
								elemModelRow.IS_SAME_MEASURES = 0; // false
								break;
						}
						elemModelRow.MANUFACTURER = oldElemModelRow.IsMANUFACTURERNull() ? String.Empty : oldElemModelRow.MANUFACTURER;
						elemModelRow.NAME = oldElemModelRow.MODEL_NAME;
						elemModelRow.ORDER_ID = iOrderNumber++;
						elemModelRow.SetPICTURENull();
						dsElementModels.TELEMENT_MODEL_SETTINGS.AddTELEMENT_MODEL_SETTINGSRow(elemModelRow);
						this.CopyElementModelPoints(dsOldPointRows, elemModelRow.ELEMENT_MODEL_SETTING_ID, dsElementModels);
						// Recorded after the points are copied, and from then on the same old
						// model is skipped when another machine model refers to it.
						m_dictOldElemModelsToElementModels[oldElemModelRow.MODEL_ID] = elemModelRow.ELEMENT_MODEL_SETTING_ID;
					}
				}
			}
		}

		/// <summary>
		/// Copies the points of one element model that have wave settings. Old point settings are
		/// grouped by name, without a trailing space and direction id. The first of a group creates
		/// the point setting and channel 1 with all its parameters. Every later one gets a channel
		/// 2 that only links to channel 1's parameters. The dictionaries are local, so grouping
		/// happens only within this element model.
		/// </summary>
		private void CopyElementModelPoints(OldModels.TPOINTSRow[] oldPtRows, Guid elementModelSettingId, ElementModel dsElementModels)
        {
			int iOrderNumber = 1;
			Dictionary<string, Guid> dictOldNewPointSettings = new Dictionary<string, Guid>(oldPtRows.Length);
			Dictionary<Guid, Guid> dictPointToChannelIds = new Dictionary<Guid, Guid>(oldPtRows.Length);
			Dictionary<Guid, Guid> dictChannelToWaveParamId = new Dictionary<Guid, Guid>(oldPtRows.Length);
			Dictionary<Guid, Dictionary<string, Guid>> dictChannelToBands = new Dictionary<Guid, Dictionary<string, Guid>>();
			Dictionary<Guid, Guid> dictBandToPhaseId = new Dictionary<Guid, Guid>();
            Dictionary<Guid, List<Guid>> dictRegionToPointId = new Dictionary<Guid, List<Guid>>();
            foreach (OldModels.TPOINTSRow oldPointRow in oldPtRows)
            {
                OldModels.TPOINT_SETTINGSRow oldPtsRow = oldPointRow.TPOINT_SETTINGSRow;
                OldModels.TWAVE_SETTINGSRow[] oldWaveSettingsRows = oldPtsRow.GetTWAVE_SETTINGSRows();
                if (oldWaveSettingsRows.Length > 0)
                {
                    string pointSettingName = oldPtsRow.POINT_SETTING_NAME;
                    const string direction_suffix = " ";
                    string direction_suffix_value = direction_suffix + oldPtsRow.DIRECTION_TYPE_ID;
                    // Old names Pump 1 with direction 1 and Pump 2 with direction 2 both become
                    // Pump and share one new point setting.
                    if (pointSettingName.EndsWith(direction_suffix_value))
                        pointSettingName = pointSettingName.Remove(pointSettingName.Length - direction_suffix_value.Length);
                    // Starts at 2 and is lowered to 1 only when a new point setting is created, so
                    // any later point of the same group gets channel number 2.
                    int iCurrentChannelNumber = 2;
					Guid oldPointSettingId;
                    if (!dictOldNewPointSettings.TryGetValue(pointSettingName, out oldPointSettingId))
					{
                        ElementModel.TPOINT_SETTINGSRow pointSettingsRow = dsElementModels.TPOINT_SETTINGS.NewTPOINT_SETTINGSRow();
                        pointSettingsRow.POINT_SETTING_ID = Guid.NewGuid();
						pointSettingsRow.NAME = pointSettingName;
						pointSettingsRow.COMMENT = oldPtsRow.IsCOMMENTNull() ? String.Empty : oldPtsRow.COMMENT;
						pointSettingsRow.ORDER_ID = iOrderNumber++;
						pointSettingsRow.SUFFIX = oldPtsRow.IsPOINT_CODE_SUFFIXNull() ? String.Empty : oldPtsRow.POINT_CODE_SUFFIX;
                        dsElementModels.TPOINT_SETTINGS.AddTPOINT_SETTINGSRow(pointSettingsRow);
						// update the link between element model and point settings
                        ElementModel.TPOINT_EM_SETTINGS_LINKSRow epemLinksRow = dsElementModels.TPOINT_EM_SETTINGS_LINKS.NewTPOINT_EM_SETTINGS_LINKSRow();
                        epemLinksRow.POINT_SETTING_ID = pointSettingsRow.POINT_SETTING_ID;
                        epemLinksRow.ELEMENT_MODEL_SETTING_ID = elementModelSettingId;
                        dsElementModels.TPOINT_EM_SETTINGS_LINKS.AddTPOINT_EM_SETTINGS_LINKSRow(epemLinksRow);
                        oldPointSettingId = pointSettingsRow.POINT_SETTING_ID;
                        dictOldNewPointSettings[pointSettingName] = oldPointSettingId;
                        iCurrentChannelNumber = 1;
					}
					// Lets CopyMachineModelPoints find the merged element model point setting from
					// the old POINT_SETTING_ID.
					m_dictVibroPoints_OldPointSettingsToPointSettings[oldPtsRow.POINT_SETTING_ID] = oldPointSettingId;
                    // Create channel
                    ElementModel.TCHANNEL_SETTINGSRow channelRow = dsElementModels.TCHANNEL_SETTINGS.NewTCHANNEL_SETTINGSRow();
					channelRow.CHANNEL_SETTING_ID = Guid.NewGuid();
					channelRow.NAME = String.Empty;
					channelRow.CHANNEL_NUMBER = iCurrentChannelNumber;
					channelRow.DIRECTION_TYPE_ID = oldPtsRow.DIRECTION_TYPE_ID;
					channelRow.POINT_SETTING_ID = oldPointSettingId;
					channelRow.SYNCRO_GROUP_ID = 1;
                    dsElementModels.TCHANNEL_SETTINGS.AddTCHANNEL_SETTINGSRow(channelRow);
					Guid channelId = channelRow.CHANNEL_SETTING_ID;
                    if (iCurrentChannelNumber == 1)
					{
						// First channel (direction)
                        dictPointToChannelIds[oldPointSettingId] = channelId;
						Dictionary<string, Guid> dictBands = new Dictionary<string, Guid>();
                        // Only the first wave setting of the old point setting is used.
                        this.CopyVibroChannel(oldPtsRow, oldWaveSettingsRows[0], channelId, elementModelSettingId, dsElementModels, dictChannelToWaveParamId, dictBands, dictBandToPhaseId, dictRegionToPointId);
						dictChannelToBands[channelId] = dictBands;
					}
					else
					{
						// Second channel (gap) - linking to channel, which has already been added
						Guid parentChannelId = dictPointToChannelIds[oldPointSettingId];
						this.LinkSecondVibroChannel(oldPtsRow, oldWaveSettingsRows[0], channelId, dsElementModels,
							dictChannelToWaveParamId[parentChannelId], dictChannelToBands[parentChannelId],
							dictBandToPhaseId, dictRegionToPointId);
					}
                }
            }
            // Release memory
			dictRegionToPointId.Clear();
			dictOldNewPointSettings.Clear();
			dictPointToChannelIds.Clear();
			dictChannelToWaveParamId.Clear();
			dictChannelToBands.Clear();
			dictBandToPhaseId.Clear();
        }

		private void CopyMachineModelPoints(OldModels.TMODELSRow oldMmRow, OldModels dsOldModels, Guid machineModelSettingId,
			MachineModel dsMachineModels, ElementModel dsElementModels)
		{
			int machineModelId = oldMmRow.MODEL_ID;
			OldModels.TPOINTSRow[] mmPtsRows = ((OldModels.TPOINTSRow[])dsOldModels.TPOINTS.Select(
				"MODEL_ID = '" + machineModelId + "' AND IsNull(MACHINE_ID,-1) = '-1'", "POINT_NUMBER ASC"));
			int iOrderNumber = 1;
			int iTachoPointNumber = 1;
			int iShortPointId = 1;
			// Old POINT_NUMBER to the new point created for it, so old points sharing a number map
			// to one new point.
			Dictionary<int, Guid> dictOldPointWithNumberToPointId = new Dictionary<int, Guid>(mmPtsRows.Length);
			List<int> oldPointNumbers = new List<int>(mmPtsRows.Length);
			// Per sub-model: -1 means the sub-model has a point without a number; otherwise the
			// next order value to give its element model point settings.
			Dictionary<int, int> dictSubModelLastPointNumber = new Dictionary<int, int>();
			// Per sub-model, the running point number at which its first point was created.
			Dictionary<int, int> dictSubModelFirstOrderNumber = new Dictionary<int, int>();
			// Search for point numbers
			foreach (OldModels.TPOINTSRow oldMmPointRow in mmPtsRows)
			{
				// Search for point numbers
				if (oldMmPointRow.IsPOINT_NUMBERNull())
				{
					dictSubModelLastPointNumber[oldMmPointRow.SUB_MODEL_ID] = -1;	// Flag: has empty point numbers
				}
			}
			foreach (OldModels.TPOINTSRow oldPointRow in mmPtsRows)
			{
				// Machine
				OldModels.TPOINT_SETTINGSRow oldPtsRow = oldPointRow.TPOINT_SETTINGSRow;
				// A point without a direction type, or with -1, aborts the import.
				if (oldPtsRow.IsDIRECTION_TYPE_IDNull() || oldPtsRow.DIRECTION_TYPE_ID == -1)
				{
					throw new VDEOldDBImportException(m_ZipFilename, ErrMessage.GroupOfPointsDirectionTypeError, oldPtsRow.POINT_SETTING_ID);
				}
				if (oldPtsRow.GetTWAVE_SETTINGSRows().Length != 0)
				{
					// old Point settings id
					Guid pointSettingId;
                    Guid pointId;
					if(m_dictVibroPoints_OldPointSettingsToPointSettings.TryGetValue(oldPointRow.POINT_SETTING_ID, out pointSettingId))
					{
						// Points without a number always create a new point; numbered points
						// create one only for the first occurrence of their number.
						if (oldPointRow.IsPOINT_NUMBERNull() || !dictOldPointWithNumberToPointId.ContainsKey(oldPointRow.POINT_NUMBER))
						{
							int submodelId = oldPointRow.SUB_MODEL_ID;
							if (!dictSubModelFirstOrderNumber.ContainsKey(submodelId))
							{
								dictSubModelFirstOrderNumber[submodelId] = iOrderNumber;
							}
							// Add point
							int currentOrderNumber = dictSubModelLastPointNumber.ContainsKey(submodelId) ? dictSubModelLastPointNumber[submodelId] : 1;
							// Unflagged sub-models take the running number. Flagged ones use their
							// first number plus the point setting's ORDER_ID minus 1: first seen
							// at 4 with ORDER_ID 3, the point gets 6.
							int newPointNumber = currentOrderNumber != -1 ? iOrderNumber : dictSubModelFirstOrderNumber[submodelId] + dsElementModels.TPOINT_SETTINGS.FindByPOINT_SETTING_ID(pointSettingId).ORDER_ID - 1;
							++iOrderNumber;
							// Update order number of element model point settings
							if (currentOrderNumber != -1)
							{
								// The element model point setting is renumbered 1, 2, 3 in the
								// order its points appear here; the postfix increment stores the
								// next value.
								dsElementModels.TPOINT_SETTINGS.FindByPOINT_SETTING_ID(pointSettingId).ORDER_ID = currentOrderNumber++;
							}
							dictSubModelLastPointNumber[submodelId] = currentOrderNumber;
							MachineModel.TPOINTRow pointRow = dsMachineModels.TPOINT.NewTPOINTRow();
							pointRow.POINT_ID = Guid.NewGuid();
							pointRow.COMMENT = oldPointRow.IsCOMMENTNull() ? String.Empty : oldPointRow.COMMENT;
							pointRow.POINT_NUMBER = newPointNumber;
							pointRow.POINT_SETTING_ID = pointSettingId;
							// Short ids count from 1 per machine model over vibro and parameter
							// points alike.
							pointRow.SHORT_POINT_ID = iShortPointId++;
							dsMachineModels.TPOINT.AddTPOINTRow(pointRow);
							pointId = pointRow.POINT_ID;
							MachineModel.TPOINT_ELEMENT_MM_LINKSRow pointToElementLinkRow = dsMachineModels.TPOINT_ELEMENT_MM_LINKS.NewTPOINT_ELEMENT_MM_LINKSRow();
							pointToElementLinkRow.ELEMENT_MODEL_IN_MM_SETTING_ID = m_dictOldSubModelsToElementModelInMmSettings[submodelId];
							pointToElementLinkRow.POINT_ID = pointId;
							dsMachineModels.TPOINT_ELEMENT_MM_LINKS.AddTPOINT_ELEMENT_MM_LINKSRow(pointToElementLinkRow);
							// Correct ort points relations
							if (!oldPointRow.IsPOINT_NUMBERNull())
							{
								dictOldPointWithNumberToPointId[oldPointRow.POINT_NUMBER] = pointId;
							}
						}
						else
						{
							// A repeated point number reuses the point created for its first
							// occurrence.
							pointId = dictOldPointWithNumberToPointId[oldPointRow.POINT_NUMBER];
						}
						// Add link (assiciate old identifier with created)
						m_dsLink.AddOldPointSettingToPointLink(oldPointRow.POINT_SETTING_ID, machineModelId, pointId, machineModelSettingId);
					}
					else
					{
						// A wave point whose setting is not among the copied element model point
						// settings aborts the import.
						throw new VDEOldDBImportException(m_ZipFilename, ErrMessage.NoElementModelPointSettingForGroupOfPoints, oldMmRow.MODEL_NAME, oldPtsRow.POINT_SETTING_NAME);
					}
				}
				else
				{
					bool fTachoPoint = false;
					// Points with neither wave nor spectrum settings are handled here; points with
					// a spectrum but no wave fall through and are skipped.
					if (oldPtsRow.GetTSPECTRUM_SETTINGSRows().Length == 0)
					{
						// Tacho point
						OldModels.TPARAM_SETTINGSRow[] oldParamRows = oldPtsRow.GetTPARAM_SETTINGSRows();
						if (oldParamRows.Length > 0)
						{
							OldModels.TPARAM_SETTINGSRow oldParamRow = oldParamRows[0]; // Actually theoretical limit is 5 - can be more precise
							// A numbered point already handled is skipped, so the same old point
							// number yields one point setting.
							if (!oldPointRow.IsPOINT_NUMBERNull() && oldPointNumbers.Contains(oldPointRow.POINT_NUMBER))
							{
								// Already added - MachineModelPointSettings store some spare columns
								continue;
							}
							if (!oldPointRow.IsPOINT_NUMBERNull())
								oldPointNumbers.Add(oldPointRow.POINT_NUMBER);
							UnitTypes eUnit = (UnitTypes)oldParamRow.UNIT_TYPE_ID;
							// Hertz or RPM units make the point a tacho point; any other unit
							// gives a position signal in CopyParamChannel.
							fTachoPoint = (eUnit == UnitTypes.Hertz || eUnit == UnitTypes.RPM);
							MachineModel.TPOINT_SETTINGSRow mmPointSettingRow = dsMachineModels.TPOINT_SETTINGS.NewTPOINT_SETTINGSRow();
							mmPointSettingRow.POINT_SETTING_ID = Guid.NewGuid();
							mmPointSettingRow.NAME = oldPtsRow.POINT_SETTING_NAME;
							mmPointSettingRow.COMMENT = oldPtsRow.IsCOMMENTNull() ? String.Empty : oldPtsRow.COMMENT;
							mmPointSettingRow.ORDER_ID = 0;
							mmPointSettingRow.SUFFIX = oldPtsRow.IsPOINT_CODE_SUFFIXNull() ? String.Empty : oldPtsRow.POINT_CODE_SUFFIX;
							dsMachineModels.TPOINT_SETTINGS.AddTPOINT_SETTINGSRow(mmPointSettingRow);
							Guid mmPointSettingId = mmPointSettingRow.POINT_SETTING_ID;
							MachineModel.TPOINTRow pointRow = dsMachineModels.TPOINT.NewTPOINTRow();
							pointRow.POINT_ID = Guid.NewGuid();
							pointRow.COMMENT = oldPointRow.IsCOMMENTNull() ? String.Empty : oldPointRow.COMMENT;
							// Tacho points have their own counter from 1, while other parameter
							// points share the running number with vibro points. After vibro
							// points 1 and 2, a tacho point gets 1 and a position point gets 3.
							pointRow.POINT_NUMBER = fTachoPoint ? iTachoPointNumber++ : iOrderNumber++;
							pointRow.POINT_SETTING_ID = mmPointSettingId;
							pointRow.SHORT_POINT_ID = iShortPointId++;
							dsMachineModels.TPOINT.AddTPOINTRow(pointRow);
							Guid pointId = pointRow.POINT_ID;
							// Add link (assiciate old identifier with created)
							m_dsLink.AddOldPointSettingToPointLink(oldPointRow.POINT_SETTING_ID, machineModelId, pointId, machineModelSettingId);
							// Correct ort points relations
							if (fTachoPoint && !oldPointRow.IsPOINT_NUMBERNull())
							{
								// Lets later steps find the tacho point from its old point number
								// within this machine model.
								m_dsLink.AddOldPointNumberToTachoPointID(oldPointRow.POINT_NUMBER, machineModelId, pointRow.POINT_ID);
							}
							// Link point to MMSettings
							MachineModel.TPOINT_MM_SETTINGS_LINKSRow pointToMmLinkRow = dsMachineModels.TPOINT_MM_SETTINGS_LINKS.NewTPOINT_MM_SETTINGS_LINKSRow();
							pointToMmLinkRow.MACHINE_MODEL_SETTING_ID = machineModelSettingId;
							pointToMmLinkRow.POINT_ID = pointId;
							dsMachineModels.TPOINT_MM_SETTINGS_LINKS.AddTPOINT_MM_SETTINGS_LINKSRow(pointToMmLinkRow);
							// Add channel for point
							MachineModel.TCHANNEL_SETTINGSRow channelRow = dsMachineModels.TCHANNEL_SETTINGS.NewTCHANNEL_SETTINGSRow();
							channelRow.CHANNEL_SETTING_ID = Guid.NewGuid();
							channelRow.NAME = String.Empty;
							channelRow.CHANNEL_NUMBER = -1;
							channelRow.DIRECTION_TYPE_ID = (int)DirectionTypes.eNone;
							channelRow.POINT_SETTING_ID = mmPointSettingRow.POINT_SETTING_ID;
							channelRow.SYNCRO_GROUP_ID = -1;
							dsMachineModels.TCHANNEL_SETTINGS.AddTCHANNEL_SETTINGSRow(channelRow);
							Guid channelId = channelRow.CHANNEL_SETTING_ID;
							// Correct links between rotation point settings and channels for tachometer
							foreach (RotationsLink rotRow in m_RotationsLinks)
							{
								if (rotRow.OldChannelID == oldParamRow.PARAM_SETTING_ID && rotRow.MachineModelID == machineModelId)
								{
									rotRow.ChannelSettingID = channelId;
								}
							}
							this.CopyParamChannel(oldParamRow, fTachoPoint, channelId, machineModelSettingId, dsMachineModels);
						}
						else
						{
							// A point with no wave, no spectrum and no parameters aborts the
							// import.
							throw new VDEOldDBImportException(m_ZipFilename, ErrMessage.MachineModelPointParametersAreMissingError, oldMmRow.MODEL_NAME, oldPtsRow.POINT_SETTING_NAME);
						}
					}
					// else tacho point for vibro -> skip this
				}
			}
            dictSubModelFirstOrderNumber.Clear();
            dictSubModelLastPointNumber.Clear();
			dictOldPointWithNumberToPointId.Clear();
		}

		/// <summary>
		/// Creates the wave parameter, wave settings and optional spectrum for channel 1 of a
		/// point. It then turns each old parameter setting into band, sharp peak or integration
		/// parameters with regions and phases. dictBands (name to parameter) and dictBandToPhase
		/// (band to phase) are filled here so LinkSecondVibroChannel can reuse them for channel 2.
		/// </summary>
		private void CopyVibroChannel(OldModels.TPOINT_SETTINGSRow oldPtsRow, OldModels.TWAVE_SETTINGSRow oldWaveRow,
			Guid channelId, Guid elementModelSettingId, ElementModel dsElementModel, Dictionary<Guid, Guid> dictChannelToWaveParamId,
			Dictionary<string, Guid> dictBands, Dictionary<Guid, Guid> dictBandToPhase, Dictionary<Guid, List<Guid>> dictRegionToPoint)
		{
			// Parameter (wave)
			ElementModel.TPARAMETER_SETTINGSRow parameterRow = dsElementModel.TPARAMETER_SETTINGS.NewTPARAMETER_SETTINGSRow();
			parameterRow.PARAMETER_SETTING_ID = Guid.NewGuid();
			parameterRow.COMMENT = oldWaveRow.IsCOMMENTNull() ? String.Empty : oldWaveRow.COMMENT;
			parameterRow.DATA_SIZE_ID = (int)DataSizeTypes.eNone;
			parameterRow.DATA_TYPE_ID = (int)DataTypes.eNone;
			parameterRow.IS_CALCULATED = 0;
			parameterRow.NAME = "Wave";
			parameterRow.ORDER_ID = (int)OrderTypes.eNone;
			parameterRow.SIGNAL_TYPE_ID = (int)SignalTypes.eVibro;
			parameterRow.UNIT_TYPE_ID = oldWaveRow.UNIT_TYPE_ID;
			parameterRow.VALUE_TYPE_ID = (int)ValueTypes.eWave;
			dsElementModel.TPARAMETER_SETTINGS.AddTPARAMETER_SETTINGSRow(parameterRow);
			// Old wave setting to this channel and wave parameter, for importing measured waves.
			m_dsLink.AddOldWaveSettingsToParamLink(oldWaveRow.WAVE_SETTING_ID, channelId, parameterRow.PARAMETER_SETTING_ID);
			// Add to dictionary for linking measures
			dictChannelToWaveParamId[channelId] = parameterRow.PARAMETER_SETTING_ID;
			// Populate TWAVE_SETTINGS
			ElementModel.TWAVE_SETTINGSRow waveRow = dsElementModel.TWAVE_SETTINGS.NewTWAVE_SETTINGSRow();
			waveRow.WAVE_SETTING_ID = Guid.NewGuid();
			waveRow.WAVE_AVERAGE_ATTENUATION = oldWaveRow.IsAVERAGE_ATTENUATIONNull() ? default(float) : (float)oldWaveRow.AVERAGE_ATTENUATION;
			waveRow.WAVE_AVERAGE_NUMBER = oldWaveRow.IsAVERAGE_NUMBERNull() ? default(int) : oldWaveRow.AVERAGE_NUMBER;
			waveRow.WAVE_AVERAGE_SYNC_TYPE_ID = oldWaveRow.IsAVERAGE_SYNC_TYPE_IDNull() ? (int)SyncTypes.eNone : oldWaveRow.AVERAGE_SYNC_TYPE_ID;
			waveRow.WAVE_AVERAGE_TYPE_ID = oldWaveRow.IsAVERAGE_TYPE_IDNull() ? (int)AverageTypes.eNone : oldWaveRow.AVERAGE_TYPE_ID;
			waveRow.WAVE_HIGH_FREQUENCY = (float)oldWaveRow.HIGH_FREQUENCY_SYSTEM;
			// The low frequency is set to 0 and only the high frequency comes from the old row.
			waveRow.WAVE_LOW_FREQUENCY = 0.0f;
			waveRow.SAMPLES = oldWaveRow.SAMPLES_SYSTEM;
			waveRow.IS_SYNCRO = oldWaveRow.IsIS_SYNCHRONull() ? (Int16)0 : oldWaveRow.IS_SYNCHRO;
			waveRow.PARAMETER_SETTING_ID = parameterRow.PARAMETER_SETTING_ID;
			dsElementModel.TWAVE_SETTINGS.AddTWAVE_SETTINGSRow(waveRow);
			// Link channel to parameter
			ElementModel.TCHANNEL_PARAMETER_LINKSRow cpLink = dsElementModel.TCHANNEL_PARAMETER_LINKS.NewTCHANNEL_PARAMETER_LINKSRow();
			cpLink.CHANNEL_SETTING_ID = channelId;
			cpLink.PARAMETER_SETTING_ID = parameterRow.PARAMETER_SETTING_ID;
			dsElementModel.TCHANNEL_PARAMETER_LINKS.AddTCHANNEL_PARAMETER_LINKSRow(cpLink);
			ElementModel.TPARENT_CHANNEL_PARAMETER_LINKSRow cpLink1 = dsElementModel.TPARENT_CHANNEL_PARAMETER_LINKS.NewTPARENT_CHANNEL_PARAMETER_LINKSRow();
			cpLink1.CHANNEL_SETTING_ID = channelId;
			cpLink1.PARAMETER_SETTING_ID = parameterRow.PARAMETER_SETTING_ID;
			dsElementModel.TPARENT_CHANNEL_PARAMETER_LINKS.AddTPARENT_CHANNEL_PARAMETER_LINKSRow(cpLink1);
			// Populate TSPECTRUM_SETTINGS
			OldModels.TSPECTRUM_SETTINGSRow[] oldSpectRows = oldPtsRow.GetTSPECTRUM_SETTINGSRows();
			if (oldSpectRows.Length > 0)
			{
				// Only the first old spectrum setting is used.
				OldModels.TSPECTRUM_SETTINGSRow oldSpectRow = oldSpectRows[0];	// Can have only one spectrum
				ElementModel.TSPECTRUM_SETTINGSRow spectRow = dsElementModel.TSPECTRUM_SETTINGS.NewTSPECTRUM_SETTINGSRow();
				spectRow.SPECTRUM_SETTING_ID = Guid.NewGuid();
				spectRow.WAVE_SETTING_ID = waveRow.WAVE_SETTING_ID;
				spectRow.COMMENT = oldSpectRow.IsCOMMENTNull() ? String.Empty : oldSpectRow.COMMENT;
				spectRow.LINES = oldSpectRow.LINES_SYSTEM;
				spectRow.OVERLAP_VALUE = oldSpectRow.IsOVERLAP_VALUENull() ? 0 : (float)oldSpectRow.OVERLAP_VALUE;
				// A missing average attenuation or average number becomes 1 rather than 0.
				spectRow.SPECTRUM_AVERAGE_ATTENUATION = oldSpectRow.IsAVERAGE_ATTENUATIONNull() ? 1f : (float)oldSpectRow.AVERAGE_ATTENUATION;
				spectRow.SPECTRUM_AVERAGE_NUMBER = oldSpectRow.IsAVERAGE_NUMBERNull() ? 1 : oldSpectRow.AVERAGE_NUMBER;
				spectRow.SPECTRUM_AVERAGE_SYNC_TYPE_ID = oldSpectRow.IsAVERAGE_SYNC_TYPE_IDNull() ? (int)SyncTypes.eNone : oldSpectRow.AVERAGE_SYNC_TYPE_ID;
				spectRow.SPECTRUM_AVERAGE_TYPE_ID = oldSpectRow.IsAVERAGE_TYPE_IDNull() ? (int)AverageTypes.eNone : oldSpectRow.AVERAGE_TYPE_ID;
				spectRow.SPECTRUM_HIGH_FREQUENCY = (float)oldSpectRow.HIGH_FREQUENCY_SYSTEM;
				spectRow.SPECTRUM_LOW_FREQUENCY = (float)oldSpectRow.LOW_FREQUENCY_SYSTEM;
				spectRow.SPECTRUM_TYPE_ID = (int)SpectrumTypes.eNone;
				spectRow.WINDOW_TYPE_ID = oldSpectRow.WINDOW_TYPE_ID;
				dsElementModel.TSPECTRUM_SETTINGS.AddTSPECTRUM_SETTINGSRow(spectRow);
			}
            // Counts only the band, sharp peak and integration parameters created below; the wave
            // parameter keeps OrderTypes.eNone.
            int iOrderNumber = 1;
            foreach (OldModels.TPARAM_SETTINGSRow oldParamRow in oldPtsRow.GetTPARAM_SETTINGSRows())
            {
                if (!oldParamRow.IsBAND_TYPE_IDNull())
                {
                    int bandType = oldParamRow.BAND_TYPE_ID;
                    if (bandType == (int)BandTypes.eBand || bandType == (int)BandTypes.eRotation || bandType == (int)BandTypes.eFrequency)
                    {
						float coefficient = 0.0f;
                        Guid rotationSettingId = Guid.Empty;
                        // Rotation and frequency bands need a central frequency formula, which
                        // gives the coefficient and the rotation number.
                        if (bandType != (int)BandTypes.eBand && !oldParamRow.IsBAND_CENTRAL_FREQUENCYNull())
						{
                            // parse formula like "$1*N1"
                            string freqFormula = oldParamRow.BAND_CENTRAL_FREQUENCY;
							int iCurrRotationNumber;
							// An empty formula is rejected before parsing, since
							// TryParseBandCentralFrequency reads the first character. $0.5*N2
							// gives coefficient 0.5 and rotation 2.
							if(freqFormula != "" && TryParseBandCentralFrequency(freqFormula, out coefficient, out iCurrRotationNumber))
							{
								// It has an attached point
                                DataRow[] roRows = dsElementModel.TROTATION_SETTINGS.Select("ELEMENT_MODEL_SETTING_ID = '" + elementModelSettingId + "' AND ROTATION_NUMBER = '" + iCurrRotationNumber + "'");
                                if (roRows.Length == 0)
                                {
                                    ElementModel.TROTATION_SETTINGSRow roRow = dsElementModel.TROTATION_SETTINGS.NewTROTATION_SETTINGSRow();
                                    roRow.ROTATION_SETTING_ID = Guid.NewGuid();
                                    roRow.ELEMENT_MODEL_SETTING_ID = elementModelSettingId;
                                    roRow.ROTATION_NUMBER = iCurrRotationNumber;
                                    roRow.COMMENT = String.Empty;
									dsElementModel.TROTATION_SETTINGS.AddTROTATION_SETTINGSRow(roRow);
									rotationSettingId = roRow.ROTATION_SETTING_ID;
								}
								else
								{
									// Can not be DBNull
									rotationSettingId = (Guid)roRows[0]["ROTATION_SETTING_ID"];
								}
                                // Every dbo in the text gets the quoted old database name, so both
                                // tables are read from the old database. The query finds old
                                // rotation links named N plus the rotation number, joined to
                                // machine-specific points using this point setting.
                                using(SqlCommand command = new SqlCommand(@"--DECLARE @PS INT
                                        --SET @PS = 171
                                        --DECLARE @PN INT
                                        --SET @PN = 1
                                        
                                        SELECT RL.* FROM dbo.TROTATION_LINKS RL
                                        INNER JOIN dbo.TPOINTS P ON P.MODEL_ID = RL.MACHINE_MODEL_ID
                                        	AND P.SUB_MODEL_ID = RL.MODEL_ID AND P.POINT_SETTING_ID = @PS 
                                        WHERE
                                        RL.ROTATION_NAME LIKE 'N'+ CAST(@PN AS NVARCHAR)
                                        AND P.MACHINE_ID  IS NOT NULL".Replace("dbo", QuoteDbName(m_oldDbName) + ".dbo"), m_dbConn))
                                {
                                    command.Parameters.AddWithValue("@PS", oldParamRow.POINT_SETTING_ID);
                                    command.Parameters.AddWithValue("@PN", iCurrRotationNumber);
                                    SqlDataAdapter da = new SqlDataAdapter(command);
                                    DataSet ds = new DataSet();
                                    da.Fill(ds);
                                    foreach (DataRow r in ds.Tables[0].Rows)
                                    {
                                        // The link row's PARAMETER_SETTINGS_ID is kept as
                                        // OldChannelID, to be matched against tacho parameter ids
                                        // in CopyMachineModelPoints.
                                        int oldChannelID = (int)r["PARAMETER_SETTINGS_ID"];
                                        RotationsLink link = new RotationsLink();
                                        link.OldElementModelSettingID = (int)r["MODEL_ID"];
                                        link.MachineModelID = (int)r["MACHINE_MODEL_ID"];
                                        link.RotationSettingID = rotationSettingId;
										link.OldChannelID = oldChannelID;
                                        m_RotationsLinks.Add(link);
                                    }
                                }
                            }
						}
						// Add to Element Model only if tachometer is fine
						if (bandType == (int)BandTypes.eBand || rotationSettingId != Guid.Empty)
						{
							// Parameter amplitude
							ElementModel.TPARAMETER_SETTINGSRow paramRow = dsElementModel.TPARAMETER_SETTINGS.NewTPARAMETER_SETTINGSRow();
							paramRow.PARAMETER_SETTING_ID = Guid.NewGuid();
							paramRow.COMMENT = oldParamRow.IsCOMMENTNull() ? String.Empty : oldParamRow.COMMENT;
							paramRow.DATA_SIZE_ID = (int)DataSizeTypes.eOne;
							paramRow.DATA_TYPE_ID = (int)DataTypes.eDouble;
							paramRow.IS_CALCULATED = 0;
							paramRow.NAME = oldParamRow.PARAM_SETTING_NAME;
							paramRow.ORDER_ID = iOrderNumber++;
							paramRow.SIGNAL_TYPE_ID = (int)SignalTypes.eUndefined;
							paramRow.UNIT_TYPE_ID = oldParamRow.UNIT_TYPE_ID;
							paramRow.VALUE_TYPE_ID = (int)ValueTypes.eMax;	// ValueTypes.eNone in Б+К
							dsElementModel.TPARAMETER_SETTINGS.AddTPARAMETER_SETTINGSRow(paramRow);
							m_dsLink.AddOldParamToParamLink(oldParamRow.PARAM_SETTING_ID, channelId, paramRow.PARAMETER_SETTING_ID);
							// Keyed by parameter name, so a later parameter with the same name
							// replaces the entry.
							dictBands[oldParamRow.PARAM_SETTING_NAME] = paramRow.PARAMETER_SETTING_ID;
							// Bands settings
							ElementModel.TBAND_SETTINGSRow bandSetRow = dsElementModel.TBAND_SETTINGS.NewTBAND_SETTINGSRow();
							bandSetRow.BAND_SETTING_ID = Guid.NewGuid();
							bandSetRow.BAND_TYPE_ID = bandType;
							bandSetRow.HIGH_BAND_RANGE = (float)oldParamRow.BAND_HIGH_RANGE;
							bandSetRow.LOW_BAND_RANGE = (float)oldParamRow.BAND_LOW_RANGE;
							bandSetRow.PARAMETER_SETTING_ID = paramRow.PARAMETER_SETTING_ID;
							dsElementModel.TBAND_SETTINGS.AddTBAND_SETTINGSRow(bandSetRow);
							// Only rotation and frequency bands get a relative band row, carrying
							// the coefficient and rotation setting from the formula.
							if (bandType == (int)BandTypes.eRotation || bandType == (int)BandTypes.eFrequency)
							{
								// RelBand
								ElementModel.TRELBAND_SETTINGSRow relBandSetRow = dsElementModel.TRELBAND_SETTINGS.NewTRELBAND_SETTINGSRow();
								relBandSetRow.RELBAND_SETTING_ID = Guid.NewGuid();
								relBandSetRow.BAND_SETTING_ID = bandSetRow.BAND_SETTING_ID;
								relBandSetRow.KOEFFICIENT = coefficient;
								relBandSetRow.ROTATION_SETTING_ID = rotationSettingId;
								relBandSetRow.TYPE_RANGES_ID = (int)IntegrationFrequencyRangeTypes.eNone;
								dsElementModel.TRELBAND_SETTINGS.AddTRELBAND_SETTINGSRow(relBandSetRow);
							}
							// Associate param with EM
							ElementModel.TPARAMS_IN_EM_LINKSRow pemLinksRow = dsElementModel.TPARAMS_IN_EM_LINKS.NewTPARAMS_IN_EM_LINKSRow();
							pemLinksRow.ELEMENT_MODEL_SETTING_ID = elementModelSettingId;
							// Band parameters hang under the wave parameter in the element model's
							// parameter tree.
							pemLinksRow.SRC_PARAMETER_SETTING_ID = parameterRow.PARAMETER_SETTING_ID;
							pemLinksRow.DST_PARAMETER_SETTING_ID = paramRow.PARAMETER_SETTING_ID;
							dsElementModel.TPARAMS_IN_EM_LINKS.AddTPARAMS_IN_EM_LINKSRow(pemLinksRow);
							// Associate param with channel
							cpLink1 = dsElementModel.TPARENT_CHANNEL_PARAMETER_LINKS.NewTPARENT_CHANNEL_PARAMETER_LINKSRow();
							cpLink1.CHANNEL_SETTING_ID = channelId;
							cpLink1.PARAMETER_SETTING_ID = paramRow.PARAMETER_SETTING_ID;
							dsElementModel.TPARENT_CHANNEL_PARAMETER_LINKS.AddTPARENT_CHANNEL_PARAMETER_LINKSRow(cpLink1);
							// Parameter Region
							CopyElementModelRegions(oldParamRow.GetTPARAM_REGIONSRows(), paramRow.PARAMETER_SETTING_ID, channelId, elementModelSettingId, dsElementModel, dictRegionToPoint);
							// Phase
							OldModels.TPHASE_SETTINGS_EXRow[] oldPhaseRows = oldParamRow.GetTPHASE_SETTINGS_EXRowsByFK2_TPHASE_SETTINGS_EX_BAND_LINK();
							// Only the first phase setting of the band is used.
							if (oldPhaseRows.Length > 0)
							{
								OldModels.TPHASE_SETTINGS_EXRow oldPhaseRow =
									oldPhaseRows[0]; // Actually theoretical limit is 5 - can be more precise
								OldModels.TPARAM_SETTINGSRow oldPhaseParamRow =
									oldPhaseRow.TPARAM_SETTINGSRowByFK_TPHASE_SETTINGS_EX_PHASE_LINK;
								// Parameter phase
								paramRow = dsElementModel.TPARAMETER_SETTINGS.NewTPARAMETER_SETTINGSRow();
								paramRow.PARAMETER_SETTING_ID = Guid.NewGuid();
								paramRow.COMMENT = oldPhaseParamRow.IsCOMMENTNull() ? String.Empty : oldPhaseParamRow.COMMENT;
								paramRow.DATA_SIZE_ID = (int)DataSizeTypes.eOne;
								paramRow.DATA_TYPE_ID = (int)DataTypes.eSingle;
								paramRow.IS_CALCULATED = 0;
								paramRow.NAME = "Фаза"; // As in Б+К
								paramRow.ORDER_ID = (int)OrderTypes.eNone;
								paramRow.SIGNAL_TYPE_ID = (int)SignalTypes.eUndefined;
								paramRow.UNIT_TYPE_ID = oldPhaseParamRow.UNIT_TYPE_ID;
								paramRow.VALUE_TYPE_ID = (int)ValueTypes.ePhase;
								dsElementModel.TPARAMETER_SETTINGS.AddTPARAMETER_SETTINGSRow(paramRow);
								m_dsLink.AddOldParamToParamLink(oldPhaseParamRow.PARAM_SETTING_ID, channelId, paramRow.PARAMETER_SETTING_ID);
								// Lets channel 2 find this phase parameter from the band parameter
								// id.
								dictBandToPhase[dictBands[oldParamRow.PARAM_SETTING_NAME]] = paramRow.PARAMETER_SETTING_ID;
								ElementModel.TPHASE_SETTINGSRow phSetRow = dsElementModel.TPHASE_SETTINGS.NewTPHASE_SETTINGSRow();
								phSetRow.PHASE_SETTING_ID = Guid.NewGuid();
								phSetRow.PARAMETER_SETTING_ID = paramRow.PARAMETER_SETTING_ID;
								dsElementModel.TPHASE_SETTINGS.AddTPHASE_SETTINGSRow(phSetRow);
								// Associate phase param with EM
								pemLinksRow = dsElementModel.TPARAMS_IN_EM_LINKS.NewTPARAMS_IN_EM_LINKSRow();
								pemLinksRow.ELEMENT_MODEL_SETTING_ID = elementModelSettingId;
								// Associate bandparam with phase
								pemLinksRow.SRC_PARAMETER_SETTING_ID = dictBands[oldParamRow.PARAM_SETTING_NAME];
								pemLinksRow.DST_PARAMETER_SETTING_ID = paramRow.PARAMETER_SETTING_ID;
								dsElementModel.TPARAMS_IN_EM_LINKS.AddTPARAMS_IN_EM_LINKSRow(pemLinksRow);
								// Associate param with channel
								cpLink1 = dsElementModel.TPARENT_CHANNEL_PARAMETER_LINKS.NewTPARENT_CHANNEL_PARAMETER_LINKSRow();
								cpLink1.CHANNEL_SETTING_ID = channelId;
								cpLink1.PARAMETER_SETTING_ID = paramRow.PARAMETER_SETTING_ID;
								dsElementModel.TPARENT_CHANNEL_PARAMETER_LINKS.AddTPARENT_CHANNEL_PARAMETER_LINKSRow(cpLink1);
							}
						}
						else
						{
							m_logWriter.WriteWarning(LogMessage.WarningBandRotationPoint, oldParamRow.PARAM_SETTING_NAME, oldPtsRow.POINT_SETTING_NAME, dsElementModel.TELEMENT_MODEL_SETTINGS.FindByELEMENT_MODEL_SETTING_ID(elementModelSettingId).NAME);
						}
					}
					else if (bandType == (int)BandTypes.eGS || bandType == (int)BandTypes.eIntegration)
					{
						// Sharp peak and Integration band - only parameter without band settings
						// Parameter amplitude
						ElementModel.TPARAMETER_SETTINGSRow paramRow = dsElementModel.TPARAMETER_SETTINGS.NewTPARAMETER_SETTINGSRow();
						paramRow.PARAMETER_SETTING_ID = Guid.NewGuid();
						paramRow.COMMENT = oldParamRow.IsCOMMENTNull() ? String.Empty : oldParamRow.COMMENT;
						paramRow.DATA_SIZE_ID = (int)DataSizeTypes.eOne;
						paramRow.DATA_TYPE_ID = (int)DataTypes.eDouble;
						paramRow.IS_CALCULATED = 0;
						paramRow.NAME = oldParamRow.PARAM_SETTING_NAME;
						paramRow.ORDER_ID = iOrderNumber++;
						paramRow.SIGNAL_TYPE_ID = (int)SignalTypes.eUndefined;
						paramRow.UNIT_TYPE_ID = oldParamRow.UNIT_TYPE_ID;
						paramRow.VALUE_TYPE_ID = bandType == (int)BandTypes.eGS ? (int)ValueTypes.eGSValue : (int)ValueTypes.eIntegrValue;
						dsElementModel.TPARAMETER_SETTINGS.AddTPARAMETER_SETTINGSRow(paramRow);
						m_dsLink.AddOldParamToParamLink(oldParamRow.PARAM_SETTING_ID, channelId, paramRow.PARAMETER_SETTING_ID);
						dictBands[oldParamRow.PARAM_SETTING_NAME] = paramRow.PARAMETER_SETTING_ID;
						// Associate param with EM
						ElementModel.TPARAMS_IN_EM_LINKSRow pemLinksRow = dsElementModel.TPARAMS_IN_EM_LINKS.NewTPARAMS_IN_EM_LINKSRow();
						pemLinksRow.ELEMENT_MODEL_SETTING_ID = elementModelSettingId;
						pemLinksRow.SRC_PARAMETER_SETTING_ID = parameterRow.PARAMETER_SETTING_ID;
						pemLinksRow.DST_PARAMETER_SETTING_ID = paramRow.PARAMETER_SETTING_ID;
						dsElementModel.TPARAMS_IN_EM_LINKS.AddTPARAMS_IN_EM_LINKSRow(pemLinksRow);
						// Associate param with channel
						cpLink1 = dsElementModel.TPARENT_CHANNEL_PARAMETER_LINKS.NewTPARENT_CHANNEL_PARAMETER_LINKSRow();
						cpLink1.CHANNEL_SETTING_ID = channelId;
						cpLink1.PARAMETER_SETTING_ID = paramRow.PARAMETER_SETTING_ID;
						dsElementModel.TPARENT_CHANNEL_PARAMETER_LINKS.AddTPARENT_CHANNEL_PARAMETER_LINKSRow(cpLink1);
						// Parameter Region
						CopyElementModelRegions(oldParamRow.GetTPARAM_REGIONSRows(), paramRow.PARAMETER_SETTING_ID, channelId, elementModelSettingId, dsElementModel, dictRegionToPoint);
                    }
                }
                else
                {
                    // A parameter without a band type aborts the import.
                    throw new VDEOldDBImportException(m_ZipFilename, ErrMessage.InvalidMeasureError, oldParamRow.PARAM_SETTING_NAME);
                }
            }
		}

		/// <summary>
		/// Links channel 2 of a point group to the parameters already created for channel 1. The
		/// wave, same-named bands, their regions, and their phase with its regions are linked, with
		/// no new parameter rows. Old parameters whose name is missing from dictBands, such as
		/// rotation bands dropped with a warning, are skipped. A phase is linked only if channel 1
		/// created one.
		/// </summary>
		private void LinkSecondVibroChannel(OldModels.TPOINT_SETTINGSRow oldPtsRow, OldModels.TWAVE_SETTINGSRow oldWaveRow,
			Guid channelId, ElementModel dsElementModel, Guid waveParamId, Dictionary<string, Guid> dictBands,
			Dictionary<Guid, Guid> dictBandToPhase, Dictionary<Guid, List<Guid>> dictRegionToPoint)
		{
			// The old wave setting of this second point is mapped to the shared wave parameter
			// under its own channel.
			m_dsLink.AddOldWaveSettingsToParamLink(oldWaveRow.WAVE_SETTING_ID, channelId, waveParamId);
			ElementModel.TCHANNEL_PARAMETER_LINKSRow cpLink = dsElementModel.TCHANNEL_PARAMETER_LINKS.NewTCHANNEL_PARAMETER_LINKSRow();
			cpLink.CHANNEL_SETTING_ID = channelId;
			cpLink.PARAMETER_SETTING_ID = waveParamId;
			dsElementModel.TCHANNEL_PARAMETER_LINKS.AddTCHANNEL_PARAMETER_LINKSRow(cpLink);
			ElementModel.TPARENT_CHANNEL_PARAMETER_LINKSRow cpLink1 = dsElementModel.TPARENT_CHANNEL_PARAMETER_LINKS.NewTPARENT_CHANNEL_PARAMETER_LINKSRow();
			cpLink1.CHANNEL_SETTING_ID = channelId;
			cpLink1.PARAMETER_SETTING_ID = waveParamId;
			dsElementModel.TPARENT_CHANNEL_PARAMETER_LINKS.AddTPARENT_CHANNEL_PARAMETER_LINKSRow(cpLink1);
			// Populate TMEASURES for channel
			foreach (OldModels.TPARAM_SETTINGSRow oldParamRow in oldPtsRow.GetTPARAM_SETTINGSRows())
			{
				if (dictBands.ContainsKey(oldParamRow.PARAM_SETTING_NAME))
				{// Can not add band for tacho (has no band settings) (see in SML constructor)
					Guid paramId = dictBands[oldParamRow.PARAM_SETTING_NAME];
					// The old parameter of this second point is mapped to the parameter created
					// for channel 1, but under channel 2.
					m_dsLink.AddOldParamToParamLink(oldParamRow.PARAM_SETTING_ID, channelId, paramId);
					// Associate param with channel
					cpLink1 = dsElementModel.TPARENT_CHANNEL_PARAMETER_LINKS.NewTPARENT_CHANNEL_PARAMETER_LINKSRow();
					cpLink1.CHANNEL_SETTING_ID = channelId;
					cpLink1.PARAMETER_SETTING_ID = paramId;
					dsElementModel.TPARENT_CHANNEL_PARAMETER_LINKS.AddTPARENT_CHANNEL_PARAMETER_LINKSRow(cpLink1);
					List<Guid> regionIds;
					if (dictRegionToPoint.TryGetValue(paramId, out regionIds))
					{
						foreach (Guid regionId in regionIds)
						{
							ElementModel.TPARENT_CHANNEL_PARAMETER_LINKSRow cpLink2 = dsElementModel.TPARENT_CHANNEL_PARAMETER_LINKS.NewTPARENT_CHANNEL_PARAMETER_LINKSRow();
							cpLink2.CHANNEL_SETTING_ID = channelId;
							cpLink2.PARAMETER_SETTING_ID = regionId;
							dsElementModel.TPARENT_CHANNEL_PARAMETER_LINKS.AddTPARENT_CHANNEL_PARAMETER_LINKSRow(cpLink2);
						}
					}
					// Phase
					OldModels.TPHASE_SETTINGS_EXRow[] oldPhaseRows = oldParamRow.GetTPHASE_SETTINGS_EXRowsByFK2_TPHASE_SETTINGS_EX_BAND_LINK();
					if (oldPhaseRows.Length > 0 && dictBandToPhase.ContainsKey(paramId))
					{
						OldModels.TPHASE_SETTINGS_EXRow oldPhaseRow = oldPhaseRows[0];
						OldModels.TPARAM_SETTINGSRow oldPhaseParamRow = oldPhaseRow.TPARAM_SETTINGSRowByFK_TPHASE_SETTINGS_EX_PHASE_LINK;
						Guid phaseId = dictBandToPhase[paramId];
						m_dsLink.AddOldParamToParamLink(oldPhaseParamRow.PARAM_SETTING_ID, channelId, phaseId);
						// Associate param with channel
						cpLink1 = dsElementModel.TPARENT_CHANNEL_PARAMETER_LINKS.NewTPARENT_CHANNEL_PARAMETER_LINKSRow();
						cpLink1.CHANNEL_SETTING_ID = channelId;
						cpLink1.PARAMETER_SETTING_ID = phaseId;
						dsElementModel.TPARENT_CHANNEL_PARAMETER_LINKS.AddTPARENT_CHANNEL_PARAMETER_LINKSRow(cpLink1);
						List<Guid> phaseRegionIds;
						if (dictRegionToPoint.TryGetValue(phaseId, out phaseRegionIds))
						{
							foreach (Guid regionId in phaseRegionIds)
							{
								ElementModel.TPARENT_CHANNEL_PARAMETER_LINKSRow cpLink2 = dsElementModel.TPARENT_CHANNEL_PARAMETER_LINKS.NewTPARENT_CHANNEL_PARAMETER_LINKSRow();
								cpLink2.CHANNEL_SETTING_ID = channelId;
								cpLink2.PARAMETER_SETTING_ID = regionId;
								dsElementModel.TPARENT_CHANNEL_PARAMETER_LINKS.AddTPARENT_CHANNEL_PARAMETER_LINKSRow(cpLink2);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Parses $&lt;coefficient&gt;*N&lt;rotation number&gt;. $1*N1 gives 1 and 1, and $1.5*N3
		/// gives 1.5 and 3. A missing $, *, N or number returns false, with coeff and
		/// rotationNumber left at 0 unless parsing had already set them. The formula must not be
		/// empty.
		/// </summary>
		private static bool TryParseBandCentralFrequency(string formula, out float coeff, out int rotationNumber)
		{
			coeff = 0.0f;
			rotationNumber = 0;
			// parse formula like "$1*N1" - begins with param
			if (formula[0] != '$')
			{
				return false;
			}
			int iStarPos = formula.IndexOf('*');
			if (iStarPos == -1)
			{
				return false;
			}
			// A dot becomes the current culture's decimal separator, so 1.5 also parses under a
			// culture that writes 1,5; a null provider makes float.TryParse use the current
			// culture.
			string strCoeff = formula.Substring(1, iStarPos - 1).Replace(".", Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator);
			if(!float.TryParse(strCoeff, System.Globalization.NumberStyles.Float, null, out coeff))
			{
				return false;
			}
			// Makes sure at least one character follows the star before reading it.
			if (formula.Length < iStarPos + 2)
			{
				return false;
			}
			if (formula[iStarPos + 1] != 'N')
			{
				return false;
			}
			// Trailing spaces are removed, so $1*N2 followed by spaces still gives 2.
			string strRotationNumber = formula.Substring(iStarPos + 2).TrimEnd();
			if (!int.TryParse(strRotationNumber, out rotationNumber))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Copies regions for the specified param
		/// </summary>
		/// <param name="oldRegionRows">old regions settings</param>
		/// <param name="parentParamId">parent param</param>
		/// <param name="channelId">channel</param>
		/// <param name="elementModelSettingId">element model</param>
		/// <param name="dsElementModel">element model dataset</param>
		private static void CopyElementModelRegions(OldModels.TPARAM_REGIONSRow[] oldRegionRows, Guid parentParamId, Guid channelId, Guid elementModelSettingId,
			ElementModel dsElementModel, Dictionary<Guid, List<Guid>> dictRegionToPoint)
		{
			foreach (OldModels.TPARAM_REGIONSRow oldRegion in oldRegionRows)
			{
				// Add region
				ElementModel.TPARAMETER_SETTINGSRow paramRow = dsElementModel.TPARAMETER_SETTINGS.NewTPARAMETER_SETTINGSRow();
				paramRow.PARAMETER_SETTING_ID = Guid.NewGuid();
				List<Guid> regionId;
				if (!dictRegionToPoint.TryGetValue(parentParamId, out regionId))
				{
					regionId = new List<Guid>();
					dictRegionToPoint.Add(parentParamId, regionId);
				}
				regionId.Add(paramRow.PARAMETER_SETTING_ID);
				paramRow.COMMENT = oldRegion.IsCOMMENTNull() ? String.Empty : oldRegion.COMMENT;
				paramRow.DATA_SIZE_ID = (int)DataSizeTypes.eOne;
				paramRow.DATA_TYPE_ID = (int)DataTypes.eSingle;
				paramRow.IS_CALCULATED = 1;
				paramRow.NAME = oldRegion.PARAM_REGION_NAME;
				paramRow.ORDER_ID = (int)OrderTypes.eNone;
				paramRow.SIGNAL_TYPE_ID = (int)SignalTypes.eUndefined;
				paramRow.UNIT_TYPE_ID = (int)UnitTypes.eNone;
				paramRow.VALUE_TYPE_ID = (int)ValueTypes.eTimeStory;
				dsElementModel.TPARAMETER_SETTINGS.AddTPARAMETER_SETTINGSRow(paramRow);
				// Add region settings
				ElementModel.TREGION_SETTINGSRow rgRow = dsElementModel.TREGION_SETTINGS.NewTREGION_SETTINGSRow();
				rgRow.REGION_SETTING_ID = Guid.NewGuid();
				// Each level gets a HAVE flag: 1 with the old value when present, or 0 with a
				// level of 0.0 when null.
				if (!oldRegion.IsHIGH_ALARM_LEVELNull())
				{
					rgRow.HAVE_HIGH_ALARM_LEVEL = 1;
					rgRow.HIGH_ALARM_LEVEL = (float)oldRegion.HIGH_ALARM_LEVEL;
				}
				else
				{
					rgRow.HAVE_HIGH_ALARM_LEVEL = 0;
					rgRow.HIGH_ALARM_LEVEL = 0.0f;
				}
				if (!oldRegion.IsHIGH_WARNING_LEVELNull())
				{
					rgRow.HAVE_HIGH_WARNING_LEVEL = 1;
					rgRow.HIGH_WARNING_LEVEL = (float)oldRegion.HIGH_WARNING_LEVEL;
				}
				else
				{
					rgRow.HAVE_HIGH_WARNING_LEVEL = 0;
					rgRow.HIGH_WARNING_LEVEL = 0.0f;
				}
				if (!oldRegion.IsLOW_ALARM_LEVELNull())
				{
					rgRow.HAVE_LOW_ALARM_LEVEL = 1;
					rgRow.LOW_ALARM_LEVEL = (float)oldRegion.LOW_ALARM_LEVEL;
				}
				else
				{
					rgRow.HAVE_LOW_ALARM_LEVEL = 0;
					rgRow.LOW_ALARM_LEVEL = 0.0f;
				}
				if (!oldRegion.IsLOW_WARNING_LEVELNull())
				{
					rgRow.HAVE_LOW_WARNING_LEVEL = 1;
					rgRow.LOW_WARNING_LEVEL = (float)oldRegion.LOW_WARNING_LEVEL;
				}
				else
				{
					rgRow.HAVE_LOW_WARNING_LEVEL = 0;
					rgRow.LOW_WARNING_LEVEL = 0.0f;
				}
				rgRow.TIME_INTERVAL = oldRegion.IsTIME_INTERVALNull() ? 0 : oldRegion.TIME_INTERVAL;
				// A missing remaining life becomes -1, a missing time interval 0.
				rgRow.LIFE_REMAINING = oldRegion.IsLIFE_REMANINGNull() ? -1 : oldRegion.LIFE_REMANING;
				rgRow.PARAM_REGION_TYPE_ID = oldRegion.PARAM_REGION_TYPE_ID;
				rgRow.PARAMETER_SETTING_ID = paramRow.PARAMETER_SETTING_ID;
				// Hysteresis, time delay and active state have no old counterpart and are set to
				// -1.
				rgRow.HIGH_ALARM_HYSTERESIS = -1.0f;
				rgRow.HIGH_WARNING_HYSTERESIS = -1.0f;
				rgRow.LOW_ALARM_HYSTERESIS = -1.0f;
				rgRow.LOW_WARNING_HYSTERESIS = -1.0f;
				rgRow.TIME_DELAY = -1;
				rgRow.IS_ACTIVE = -1;
				dsElementModel.TREGION_SETTINGS.AddTREGION_SETTINGSRow(rgRow);
				// Associate region with em
				ElementModel.TPARAMS_IN_EM_LINKSRow pemLinksRow = dsElementModel.TPARAMS_IN_EM_LINKS.NewTPARAMS_IN_EM_LINKSRow();
				pemLinksRow.ELEMENT_MODEL_SETTING_ID = elementModelSettingId;
				pemLinksRow.SRC_PARAMETER_SETTING_ID = parentParamId;
				pemLinksRow.DST_PARAMETER_SETTING_ID = paramRow.PARAMETER_SETTING_ID;
				dsElementModel.TPARAMS_IN_EM_LINKS.AddTPARAMS_IN_EM_LINKSRow(pemLinksRow);
				// Associate region with channel
				ElementModel.TPARENT_CHANNEL_PARAMETER_LINKSRow cpLink2 = dsElementModel.TPARENT_CHANNEL_PARAMETER_LINKS.NewTPARENT_CHANNEL_PARAMETER_LINKSRow();
				cpLink2.CHANNEL_SETTING_ID = channelId;
				cpLink2.PARAMETER_SETTING_ID = paramRow.PARAMETER_SETTING_ID;
				dsElementModel.TPARENT_CHANNEL_PARAMETER_LINKS.AddTPARENT_CHANNEL_PARAMETER_LINKSRow(cpLink2);
			}
		}

		/// <summary>
		/// Copy Parameter for specified channel
		/// </summary>
		/// <param name="oldParamRow">Old parameters</param>
		/// <param name="fTachoPoint">true - tacho point, otherwise false</param>
		/// <param name="channelId">Channel Id</param>
		/// <param name="machineModelSettingId">Machine model id</param>
		/// <param name="dsMachineModel">Machine model dataset</param>
		private void CopyParamChannel(OldModels.TPARAM_SETTINGSRow oldParamRow, bool fTachoPoint,
			Guid channelId, Guid machineModelSettingId, MachineModel dsMachineModel)
		{
			// Only specific parameter which corresponds to point
			MachineModel.TPARAMETER_SETTINGSRow paramRow = dsMachineModel.TPARAMETER_SETTINGS.NewTPARAMETER_SETTINGSRow();
			paramRow.PARAMETER_SETTING_ID = Guid.NewGuid();
			paramRow.COMMENT = oldParamRow.IsCOMMENTNull() ? String.Empty : oldParamRow.COMMENT;
			paramRow.DATA_SIZE_ID = (int)DataSizeTypes.eNone;
			paramRow.DATA_TYPE_ID = (int)DataTypes.eNone;
			paramRow.IS_CALCULATED = 0;
			paramRow.NAME = String.Empty;
			paramRow.ORDER_ID = (int)OrderTypes.eNone;
			paramRow.SIGNAL_TYPE_ID = fTachoPoint ? (int)SignalTypes.eTacho : (int)SignalTypes.ePosition;
			paramRow.UNIT_TYPE_ID = oldParamRow.UNIT_TYPE_ID;
			paramRow.VALUE_TYPE_ID = (int)ValueTypes.eNone;
			dsMachineModel.TPARAMETER_SETTINGS.AddTPARAMETER_SETTINGSRow(paramRow);
			m_dsLink.AddOldParamToParamLink(oldParamRow.PARAM_SETTING_ID, channelId, paramRow.PARAMETER_SETTING_ID);
			// Associate param with channel
			MachineModel.TCHANNEL_PARAMETER_LINKSRow cpLink = dsMachineModel.TCHANNEL_PARAMETER_LINKS.NewTCHANNEL_PARAMETER_LINKSRow();
			cpLink.CHANNEL_SETTING_ID = channelId;
			cpLink.PARAMETER_SETTING_ID = paramRow.PARAMETER_SETTING_ID;
			dsMachineModel.TCHANNEL_PARAMETER_LINKS.AddTCHANNEL_PARAMETER_LINKSRow(cpLink);
			MachineModel.TPARENT_CHANNEL_PARAMETER_LINKSRow cpLink1 = dsMachineModel.TPARENT_CHANNEL_PARAMETER_LINKS.NewTPARENT_CHANNEL_PARAMETER_LINKSRow();
			cpLink1.CHANNEL_SETTING_ID = channelId;
			cpLink1.PARAMETER_SETTING_ID = paramRow.PARAMETER_SETTING_ID;
			dsMachineModel.TPARENT_CHANNEL_PARAMETER_LINKS.AddTPARENT_CHANNEL_PARAMETER_LINKSRow(cpLink1);
			// Regions
			CopyMachineModelRegions(oldParamRow.GetTPARAM_REGIONSRows(), paramRow.PARAMETER_SETTING_ID, channelId, machineModelSettingId, dsMachineModel);
		}

		/// <summary>
		/// Does for machine model parameters what CopyElementModelRegions does for element models,
		/// linking regions through TPARAMS_IN_MM_LINKS; no region list is kept because no second
		/// channel links to them.
		/// </summary>
		private static void CopyMachineModelRegions(OldModels.TPARAM_REGIONSRow[] oldRegionRows, Guid parentParamId,
			Guid channelId, Guid machineModelSettingId, MachineModel dsMachineModel)
		{
			foreach (OldModels.TPARAM_REGIONSRow rgRow in oldRegionRows)
			{
				// Add region
				MachineModel.TPARAMETER_SETTINGSRow paramRow = dsMachineModel.TPARAMETER_SETTINGS.NewTPARAMETER_SETTINGSRow();
				paramRow.PARAMETER_SETTING_ID = Guid.NewGuid();
				paramRow.COMMENT = rgRow.IsCOMMENTNull() ? String.Empty : rgRow.COMMENT;
				paramRow.DATA_SIZE_ID = (int)DataSizeTypes.eOne;
				paramRow.DATA_TYPE_ID = (int)DataTypes.eSingle;
				paramRow.IS_CALCULATED = 1;
				paramRow.NAME = rgRow.PARAM_REGION_NAME;
				paramRow.ORDER_ID = (int)OrderTypes.eNone;
				paramRow.SIGNAL_TYPE_ID = (int)SignalTypes.eUndefined;
				paramRow.UNIT_TYPE_ID = (int)UnitTypes.eNone;
				paramRow.VALUE_TYPE_ID = (int)ValueTypes.eTimeStory;
				dsMachineModel.TPARAMETER_SETTINGS.AddTPARAMETER_SETTINGSRow(paramRow);
				// Add region settings
				MachineModel.TREGION_SETTINGSRow regionRow = dsMachineModel.TREGION_SETTINGS.NewTREGION_SETTINGSRow();
				regionRow.REGION_SETTING_ID = Guid.NewGuid();
				if (!rgRow.IsHIGH_ALARM_LEVELNull())
				{
					regionRow.HAVE_HIGH_ALARM_LEVEL = 1;
					regionRow.HIGH_ALARM_LEVEL = (float)rgRow.HIGH_ALARM_LEVEL;
				}
				else
				{
					regionRow.HAVE_HIGH_ALARM_LEVEL = 0;
					regionRow.HIGH_ALARM_LEVEL = 0.0f;
				}
				if (!rgRow.IsHIGH_WARNING_LEVELNull())
				{
					regionRow.HAVE_HIGH_WARNING_LEVEL = 1;
					regionRow.HIGH_WARNING_LEVEL = (float)rgRow.HIGH_WARNING_LEVEL;
				}
				else
				{
					regionRow.HAVE_HIGH_WARNING_LEVEL = 0;
					regionRow.HIGH_WARNING_LEVEL = 0.0f;
				}
				if (!rgRow.IsLOW_ALARM_LEVELNull())
				{
					regionRow.HAVE_LOW_ALARM_LEVEL = 1;
					regionRow.LOW_ALARM_LEVEL = (float)rgRow.LOW_ALARM_LEVEL;
				}
				else
				{
					regionRow.HAVE_LOW_ALARM_LEVEL = 0;
					regionRow.LOW_ALARM_LEVEL = 0.0f;
				}
				if (!rgRow.IsLOW_WARNING_LEVELNull())
				{
					regionRow.HAVE_LOW_WARNING_LEVEL = 1;
					regionRow.LOW_WARNING_LEVEL = (float)rgRow.LOW_WARNING_LEVEL;
				}
				else
				{
					regionRow.HAVE_LOW_WARNING_LEVEL = 0;
					regionRow.LOW_WARNING_LEVEL = 0.0f;
				}
				// As in element model regions, a missing time interval becomes 0, a missing
				// remaining life -1, and the fields without an old counterpart -1.
				regionRow.TIME_INTERVAL = rgRow.IsTIME_INTERVALNull() ? 0 : rgRow.TIME_INTERVAL;
				regionRow.LIFE_REMAINING = rgRow.IsLIFE_REMANINGNull() ? -1 : rgRow.LIFE_REMANING;
				regionRow.PARAM_REGION_TYPE_ID = rgRow.PARAM_REGION_TYPE_ID;
				regionRow.PARAMETER_SETTING_ID = paramRow.PARAMETER_SETTING_ID;
				regionRow.HIGH_ALARM_HYSTERESIS = -1.0f;
				regionRow.HIGH_WARNING_HYSTERESIS = -1.0f;
				regionRow.LOW_ALARM_HYSTERESIS = -1.0f;
				regionRow.LOW_WARNING_HYSTERESIS = -1.0f;
				regionRow.TIME_DELAY = -1;
				regionRow.IS_ACTIVE = -1;
				dsMachineModel.TREGION_SETTINGS.AddTREGION_SETTINGSRow(regionRow);
				// Associate region with machine model
				MachineModel.TPARAMS_IN_MM_LINKSRow paramInMmRow = dsMachineModel.TPARAMS_IN_MM_LINKS.NewTPARAMS_IN_MM_LINKSRow();
				paramInMmRow.MACHINE_MODEL_SETTING_ID = machineModelSettingId;
				paramInMmRow.SRC_PARAMETER_SETTING_ID = parentParamId;
				paramInMmRow.DST_PARAMETER_SETTING_ID = paramRow.PARAMETER_SETTING_ID;
				dsMachineModel.TPARAMS_IN_MM_LINKS.AddTPARAMS_IN_MM_LINKSRow(paramInMmRow);
				// Associate param with channel
				MachineModel.TPARENT_CHANNEL_PARAMETER_LINKSRow cpLink1 = dsMachineModel.TPARENT_CHANNEL_PARAMETER_LINKS.NewTPARENT_CHANNEL_PARAMETER_LINKSRow();
				cpLink1.CHANNEL_SETTING_ID = channelId;
				cpLink1.PARAMETER_SETTING_ID = paramRow.PARAMETER_SETTING_ID;
				dsMachineModel.TPARENT_CHANNEL_PARAMETER_LINKS.AddTPARENT_CHANNEL_PARAMETER_LINKSRow(cpLink1);
			}
		}

		#endregion // CopyModels

		/// <summary>
		/// Release memory
		/// </summary>
		private void ReleaseMemory()
		{
			// Called once all saves and ort point copying are done, since every earlier step reads
			// these maps.
			m_dictMachinesToOldModels.Clear();
			m_dictOldModelsToMachineModels.Clear();
			m_dictElementsToOldSubModels.Clear();
			m_dictOldSubModelsToElementModelInMmSettings.Clear();
			m_dictUsedOldModels.Clear();
			m_dictOldElemModelsToElementModels.Clear();
			m_dictVibroPoints_OldPointSettingsToPointSettings.Clear();
		}

		/// <summary>
		/// Load localization strings
		/// </summary>
		private void LoadLocalizationInfo()
		{
            m_txtDefaultPlantName = ResourceLoaderStr.GetString("txtDefaultPlantName");
		}
	}
}
