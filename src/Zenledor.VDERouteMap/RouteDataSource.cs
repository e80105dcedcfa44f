/*
 * Builds the DataSet that a Crystal Reports route map is printed from: a one-row Header table, a
 * RoutePoints table with one row per printed route channel, and a TachoRegimePoints table with a
 * caption row and input rows per machine. The route constructor fills the tables from a RouteNode
 * and a RefTable. While filling, it shares two scratch lists: the machines met so far, and the
 * route points already printed as synchronization partners. Strings come from ResourceLoaderStr,
 * and images come from ResourceLoaderGra as encoded byte arrays. FillReportParameters is called
 * separately on the report to pass the localized captions.
 */
using System.Data;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using CrystalDecisions.CrystalReports.Engine;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;

namespace Zenledor.VDERouteMap
{
	internal partial class RouteDataSource : DataSet
	{
		/// <summary>
		/// Parameter names of the main report, which FillReportParameters sets without a subreport
		/// name.
		/// </summary>
		private const string m_ParamPageTxt = "PageTxt";
		private const string m_ParamFromTxt = "FromTxt";

		//================================================================
		//				tables "Header" - the names
		//================================================================
		private const string m_HeaderTable = "Header";

		/// <summary>
		/// Column names of the single row that the Header table receives.
		/// </summary>
		private const string m_HeadTblHeader					= "Header";
		private const string m_HeadTblDevice					= "Device";
		private const string m_HeadTblReportDate				= "ReportDate";

		private const string m_HeadTblPlantCapt					= "PlantCapt";
		private const string m_HeadTblPlant						= "Plant";
		private const string m_HeadTblWorkShopCapt				= "WorkShopCapt";
		private const string m_HeadTblWorkShop					= "WorkShop";
		
		/// <summary>
		/// Each input kind has a Boolean flag, a Checked image and a caption, and the image and
		/// caption are set only when the flag is true.
		/// </summary>
		private const string m_HeadTblIsRotationsInputFlag		= "IsRotationsInputFlag";
		private const string m_HeadTblIsRotationsInputIcon		= "IsRotationsInputIcon";
		private const string m_HeadTblIsRotationsInput			= "IsRotationsInput";
		private const string m_HeadTblIsRegimeInputFlag			= "IsRegimeInputFlag";
		private const string m_HeadTblIsRegimeInputIcon			= "IsRegimeInputIcon";
		private const string m_HeadTblIsRegimeInput				= "IsRegimeInput";

		/// <summary>
		/// RouteName takes the formatted route name, and the other two take localized strings that
		/// FillHeaderTable chooses.
		/// </summary>
		private const string m_HeadTblRouteName					= "RouteName";
		private const string m_HeadTblVibroPointsRepName		= "VibroPointsRepName";
		private const string m_HeadTblTachoRegimeRepName		= "TachoRegimeRepName";

		private const string m_HeadTblFooterIcon				= "FooterIcon";
		private const string m_HeadTblFooterCapt				= "FooterCaption";

		private const string m_HeadTblRouteTabCnt				= "RouteTableCount";
		private const string m_HeadTblTRTabCnt					= "TachoRegimeTableCount";

		//================================================================
		//				tables "RoutePoints" - the names
		//================================================================
		private const string m_RoutePointsReportName	= "PointReport.rpt";
		/// <summary>
		/// Most of these column names also serve as PointReport.rpt parameter names in
		/// FillReportParameters.
		/// </summary>
		private const string m_RoutePointsTable			= "RoutePoints";
		private const string m_RoutePntMachineGroupId	= "MachineGroupId";
		private const string m_RoutePntMachine			= "MachineName";		
		private const string m_RoutePntPntNum			= "PointNumber";
		/// <summary>
		/// Number counts primary rows only, while PointNumber is the point's position in the route.
		/// </summary>
		private const string m_RoutePntNumber			= "Number";
		/// <summary>
		/// ChannelGroupId is 1 for a point's own channels and 2 for the row of its synchronization
		/// partner.
		/// </summary>
		private const string m_RoutePntChanGroupId		= "ChannelGroupId";
		private const string m_RoutePntPntName			= "PointName";
		private const string m_RoutePntChanCode			= "ChannelCode";
		private const string m_RoutePntChanNum			= "ChannelNumber";
		private const string m_RoutePntTransducerName	= "TransducerName";
		private const string m_RoutePntTransducerSN		= "TransducerSN";
		private const string m_RoutePntElemName			= "ElementName";
		private const string m_MeasurementType			= "MeasurementType";

		//================================================================
		//				tables "TachoRegimePoints" - the names
		//================================================================

		private const string m_TachoRegimePointsTable	= "TachoRegimePoints";
		/// <summary>
		/// Same column name as in RoutePoints, and both are filled from Machine.OrderNumer.
		/// </summary>
		private const string m_TRPntMachineGroupId		= "MachineGroupId";
		/// <summary>
		/// 0 marks a machine's caption row, 1 a tacho point and 2 a regime point.
		/// </summary>
		private const string m_TRPntPoiintTypeId		= "PoiintTypeId";
		private const string m_TRPntMachine				= "Machine";
		private const string m_TRPntPntNum				= "PointNumber";
		private const string m_TRPntParameter			= "Parameter";
		private const string m_TRPntUnitType			= "UnitType";
		private const string m_TRPntValue				= "Value";

		/// <summary>
		/// Set only while the route constructor runs and nulled afterwards, so the fill methods
		/// depend on being called from inside it.
		/// </summary>
		private RouteNode		m_RouteNode;
		private RefTable		m_RefTable;
		/// <summary>
		/// Distinct machines in the order their first route point appears, which
		/// FillTachoAndRegimePontsTable then walks.
		/// </summary>
		private List<MachineNode>	m_MachinesNodes			= new List<MachineNode>();
		/// <summary>
		/// Route points already printed as the partner row of an earlier point, which
		/// FillRoutePontsTable then skips.
		/// </summary>
		private List<RoutePointNode> m_SynchoChannelsNodes	= new List<RoutePointNode>();

		/// <summary>
		/// The parameterless form yields the table structure plus one header row with only the
		/// Checked icons set, and no route data.
		/// </summary>
		public RouteDataSource()
		{
			CreateStructure();
			FillDesignTimeData();
		}

		/// <summary>
		/// Order matters: the route points table first (it collects the machines the tacho and
		/// regime points table walks), the header last, because it reads the row counts of both.
		/// </summary>
		public RouteDataSource(RouteNode routeNode, RefTable refTable)
		{
			m_RouteNode = routeNode;
			m_RefTable = refTable;

			// Clearing here and again at the end keeps the scratch lists empty whenever no fill is
			// running.
			m_MachinesNodes.Clear();
			m_SynchoChannelsNodes.Clear();
			CreateStructure();
			FillRoutePontsTable();
			FillTachoAndRegimePontsTable();
			FillHeaderTable();
			
			// The route and reference table are dropped once every row has been written.
			m_RouteNode = null;
			m_RefTable = null;
			m_MachinesNodes.Clear();
			m_SynchoChannelsNodes.Clear();
		}
		
		/// <summary>
		/// The first two parameters belong to the main report, and the rest go to the
		/// PointReport.rpt subreport under the same names as the RoutePoints columns, each set to a
		/// localized caption.
		/// </summary>
		public void FillReportParameters(ReportDocument report)
		{
			report.SetParameterValue(m_ParamPageTxt, ResourceLoaderStr.GetString("IDS_ROUTEMAP_PAGE"));
			report.SetParameterValue(m_ParamFromTxt, ResourceLoaderStr.GetString("IDS_ROUTEMAP_OF"));
			report.SetParameterValue(m_RoutePntPntNum, ResourceLoaderStr.GetString("IDS_ROUTEMAP_TAB_NUMBER"), m_RoutePointsReportName);
			report.SetParameterValue(m_RoutePntPntName, ResourceLoaderStr.GetString("IDS_ROUTEMAP_TAB_POINT"), m_RoutePointsReportName);
			report.SetParameterValue(m_RoutePntChanCode, ResourceLoaderStr.GetString("IDS_ROUTEMAP_TAB_CODE"), m_RoutePointsReportName);
			report.SetParameterValue(m_RoutePntChanNum, ResourceLoaderStr.GetString("IDS_ROUTEMAP_TAB_CHANNEL"), m_RoutePointsReportName);
			report.SetParameterValue(m_RoutePntTransducerName, ResourceLoaderStr.GetString("IDS_ROUTEMAP_TAB_TRANSDUCER"), m_RoutePointsReportName);
			report.SetParameterValue(m_RoutePntTransducerSN, ResourceLoaderStr.GetString("IDS_ROUTEMAP_TAB_SN"), m_RoutePointsReportName);
			report.SetParameterValue(m_RoutePntElemName, ResourceLoaderStr.GetString("IDS_ROUTEMAP_TAB_ELEMENT"), m_RoutePointsReportName);
			report.SetParameterValue(m_MeasurementType, ResourceLoaderStr.GetString("IDS_ROUTEMAP_MEASUREMENT"), m_RoutePointsReportName);
		}

		/// <summary>
		/// Adds the three tables and their columns, whose names and types every fill method writes
		/// to.
		/// </summary>
		private void CreateStructure()
		{
			DataSetName				= "RouteDataSource";

			//================================================================
			//					the "Header" table
			//================================================================
			DataTable table			= this.Tables.Add(m_HeaderTable);

			// Types are resolved by name, giving String, Boolean, Int32 and Byte[] columns.
			table.Columns.Add(m_HeadTblHeader,					System.Type.GetType("System.String"));
			table.Columns.Add(m_HeadTblDevice,					System.Type.GetType("System.String"));
			table.Columns.Add(m_HeadTblReportDate,				System.Type.GetType("System.String"));
			table.Columns.Add(m_HeadTblPlantCapt,				System.Type.GetType("System.String"));
			table.Columns.Add(m_HeadTblPlant,					System.Type.GetType("System.String"));
			table.Columns.Add(m_HeadTblWorkShopCapt,			System.Type.GetType("System.String"));
			table.Columns.Add(m_HeadTblWorkShop,				System.Type.GetType("System.String"));
			table.Columns.Add(m_HeadTblIsRotationsInputFlag,	System.Type.GetType("System.Boolean"));
			// Images are stored as the encoded bytes returned by LoadPicture rather than as Bitmap
			// objects.
			table.Columns.Add(m_HeadTblIsRotationsInputIcon,	System.Type.GetType("System.Byte[]"));
			table.Columns.Add(m_HeadTblIsRotationsInput,		System.Type.GetType("System.String"));
			table.Columns.Add(m_HeadTblIsRegimeInputFlag,		System.Type.GetType("System.Boolean"));
			table.Columns.Add(m_HeadTblIsRegimeInputIcon,		System.Type.GetType("System.Byte[]"));
			table.Columns.Add(m_HeadTblIsRegimeInput,			System.Type.GetType("System.String"));
			table.Columns.Add(m_HeadTblRouteName,				System.Type.GetType("System.String"));
			table.Columns.Add(m_HeadTblVibroPointsRepName,		System.Type.GetType("System.String"));
			table.Columns.Add(m_HeadTblTachoRegimeRepName,		System.Type.GetType("System.String"));
			table.Columns.Add(m_HeadTblFooterIcon,				System.Type.GetType("System.Byte[]"));
			table.Columns.Add(m_HeadTblFooterCapt,				System.Type.GetType("System.String"));
			table.Columns.Add(m_HeadTblRouteTabCnt,				System.Type.GetType("System.Int32"));
			table.Columns.Add(m_HeadTblTRTabCnt,				System.Type.GetType("System.Int32"));
			
			//================================================================
			//					the "RoutePoints" table
			//================================================================
			table					= this.Tables.Add(m_RoutePointsTable);

			table.Columns.Add(m_RoutePntMachineGroupId, System.Type.GetType("System.Int32"));
			table.Columns.Add(m_RoutePntMachine,		System.Type.GetType("System.String"));
			table.Columns.Add(m_RoutePntPntNum,			System.Type.GetType("System.Int32"));
			table.Columns.Add(m_RoutePntNumber,			System.Type.GetType("System.String"));
			table.Columns.Add(m_RoutePntChanGroupId,	System.Type.GetType("System.Int32"));
			table.Columns.Add(m_RoutePntPntName,		System.Type.GetType("System.String"));
			table.Columns.Add(m_RoutePntChanCode,		System.Type.GetType("System.String"));
			table.Columns.Add(m_RoutePntChanNum,		System.Type.GetType("System.String"));
			table.Columns.Add(m_RoutePntTransducerName,	System.Type.GetType("System.String"));
			table.Columns.Add(m_RoutePntTransducerSN,	System.Type.GetType("System.String"));
			table.Columns.Add(m_RoutePntElemName,		System.Type.GetType("System.String"));
			table.Columns.Add(m_MeasurementType,		System.Type.GetType("System.String"));
						
			//================================================================
			//				the "TachoRegimePoints" table
			//================================================================
			table						= this.Tables.Add(m_TachoRegimePointsTable);

			table.Columns.Add(m_TRPntMachineGroupId,	System.Type.GetType("System.Int32"));
			table.Columns.Add(m_TRPntPoiintTypeId,		System.Type.GetType("System.Int32"));
			table.Columns.Add(m_TRPntMachine,			System.Type.GetType("System.String"));
			// PointNumber is a String column here, unlike in RoutePoints, because each caption row
			// puts a localized caption in it.
			table.Columns.Add(m_TRPntPntNum,			System.Type.GetType("System.String"));
			table.Columns.Add(m_TRPntParameter,			System.Type.GetType("System.String"));
			table.Columns.Add(m_TRPntUnitType,			System.Type.GetType("System.String"));
			table.Columns.Add(m_TRPntValue,				System.Type.GetType("System.String"));
		}
		
		/// <summary>
		/// Only the two icon columns are set, and every other column of this row stays DBNull.
		/// </summary>
		private void FillDesignTimeData()
		{
			DataTable table				= Tables[m_HeaderTable];
			DataRow dataRow				= table.NewRow();

			dataRow[m_HeadTblIsRotationsInputIcon]	= LoadPicture("Checked");
			dataRow[m_HeadTblIsRegimeInputIcon]		= LoadPicture("Checked");

			table.Rows.Add(dataRow);
		}

		/// <summary>
		/// Returns the bitmap encoded in its own RawFormat, so the stored bytes keep the format the
		/// image had in the resources.
		/// </summary>
		private byte[] LoadPicture(string IDS)
		{
			Bitmap	logo	= ResourceLoaderGra.GetBitmap(IDS);
			MemoryStream mem= new MemoryStream();
			logo.Save(mem, logo.RawFormat);
			// Save leaves the stream at its end, so without this rewind ReadBytes would return an
			// empty array.
			mem.Position	= 0;
			BinaryReader br	= new BinaryReader(mem);
			byte[] rawdata	= br.ReadBytes((int)br.BaseStream.Length);
			br				= null;
			mem				= null;
			logo			= null;

			return rawdata;
		}
		
		/// <summary>
		/// Builds the one Header row from the route, its workshop and the reference table, passing
		/// the device type name, the current date and time, and the route name into localized
		/// format strings.
		/// </summary>
		private void FillHeaderTable()
		{
			//
			//	pass form param
			//
			DataTable table				= Tables[m_HeaderTable];
			DataRow dataRow				= table.NewRow();

			dataRow[m_HeadTblHeader]	= ResourceLoaderStr.GetString("IDS_ROUTEMAP_ROUTEREPORT");

			// The device type name is looked up in the reference table by the route's
			// DeviceTypeID.
			dataRow[m_HeadTblDevice]	= 
				string.Format(ResourceLoaderStr.GetString("IDS_ROUTEMAP_FOR_PORTDEV"),
					m_RefTable.DeviceTypes.GetDeviceType(m_RouteNode.RProperties.DeviceTypeID).DeviceTypeName);

			// Now is read once, so the date and the time shown come from the same moment.
			System.DateTime	rd			= System.DateTime.Now;
			dataRow[m_HeadTblReportDate]= string.Format(ResourceLoaderStr.GetString("IDS_ROUTEMAP_ROUTEREPORTPREAPARED"),
				rd.ToShortDateString(), rd.ToShortTimeString());

			//================================================================
			//					plant and workshop
			//================================================================
			dataRow[m_HeadTblPlantCapt]	= ResourceLoaderStr.GetString("IDS_ROUTEMAP_PLANT");
			
			// A division path takes precedence over a plant path, and when neither parent exists
			// the Plant column stays DBNull.
			if (m_RouteNode.ParentWorkShop.ParentDivision != null)
			{
				dataRow[m_HeadTblPlant]	= GetPlantName(m_RouteNode.ParentWorkShop.ParentDivision.FullPath);
			}
			else if (m_RouteNode.ParentWorkShop.ParentPlant != null)
			{
				dataRow[m_HeadTblPlant] = GetPlantName(m_RouteNode.ParentWorkShop.ParentPlant.FullPath);
			}

			dataRow[m_HeadTblWorkShopCapt]	= ResourceLoaderStr.GetString("IDS_ROUTEMAP_WORKSHOP");
			dataRow[m_HeadTblWorkShop]		= m_RouteNode.ParentWorkShop.WorkShopProperties.Name;
			
			//================================================================
			//					is power input
			//================================================================
			dataRow[m_HeadTblIsRotationsInputFlag]	= m_RouteNode.RProperties.IsRotationsInput;
			// When the flag is false, the icon and caption columns stay DBNull.
			if (m_RouteNode.RProperties.IsRotationsInput)
			{
				dataRow[m_HeadTblIsRotationsInputIcon]	= LoadPicture("Checked");			
				dataRow[m_HeadTblIsRotationsInput]		= ResourceLoaderStr.GetString("IDS_ROUTEMAP_ISROTATIONINPUT");
			}
			dataRow[m_HeadTblIsRegimeInputFlag]		= m_RouteNode.RProperties.IsRegimeInput;
			if (m_RouteNode.RProperties.IsRegimeInput)
			{
				dataRow[m_HeadTblIsRegimeInputIcon]		= LoadPicture("Checked");
				dataRow[m_HeadTblIsRegimeInput]			= ResourceLoaderStr.GetString("IDS_ROUTEMAP_ISREGIMEINPUT");
			}

			//================================================================
			//					report names
			//================================================================
			dataRow[m_HeadTblRouteName]			= string.Format(ResourceLoaderStr.GetString("IDS_ROUTEMAP_ROUTENAME"), m_RouteNode.RProperties.Name);
			dataRow[m_HeadTblVibroPointsRepName]	= ResourceLoaderStr.GetString("IDS_ROUTEMAP_VIBROREPORTNAME");
			// The suffix is A when both inputs are on, T for rotations only and R for regime only;
			// with neither input on, the column stays DBNull.
			if (m_RouteNode.RProperties.IsRotationsInput && m_RouteNode.RProperties.IsRegimeInput)
			{
				dataRow[m_HeadTblTachoRegimeRepName]= ResourceLoaderStr.GetString("IDS_ROUTEMAP_TRREPORTNAME_A");
			}
			else if (m_RouteNode.RProperties.IsRotationsInput)
			{
				dataRow[m_HeadTblTachoRegimeRepName]= ResourceLoaderStr.GetString("IDS_ROUTEMAP_TRREPORTNAME_T");
			}
			else if (m_RouteNode.RProperties.IsRegimeInput)
			{
				dataRow[m_HeadTblTachoRegimeRepName]= ResourceLoaderStr.GetString("IDS_ROUTEMAP_TRREPORTNAME_R");
			}

			//================================================================
			//					product footer
			//================================================================
			dataRow[m_HeadTblFooterIcon]= LoadPicture("Logo");
			// Two localized strings joined by a newline into one caption.
			dataRow[m_HeadTblFooterCapt]= string.Format("{0}\n{1}",
				ResourceLoaderStr.GetString("IDS_ROUTEMAP_REPORTCOPYRIGHT"),
				ResourceLoaderStr.GetString("IDS_ROUTEMAP_ZENLEDOR"));

			//================================================================
			//					other
			//================================================================
			dataRow[m_HeadTblRouteTabCnt]		= Tables[m_RoutePointsTable].Rows.Count;
			dataRow[m_HeadTblTRTabCnt]			= Tables[m_TachoRegimePointsTable].Rows.Count;

			//................................................................
			//					add the row
			//................................................................
			table.Rows.Add(dataRow);
		}

		/// <summary>
		/// Drops everything up to and including the first backslash, so "A\B\C" becomes "B\C"; a
		/// path with no backslash, or an empty one, comes back unchanged.
		/// </summary>
		private string GetPlantName(string PlantFullPath)
		{
			for (int i = 0; i < PlantFullPath.Length; i++)
			{
				if (PlantFullPath[i] == '\\')
				{
					PlantFullPath = PlantFullPath.Substring(i+1);
					break;
				}
			}
			return PlantFullPath;
		}
		
		#region RoutePoints table  

		/// <summary>
		/// Walks the route points in route order and writes one primary row per point, followed by
		/// its partner row or its extended-channel rows. Example: with points 1, 2 and 3, where
		/// point 1's sync channel is point 3's channel, the rows come out as PointNumber 1 with
		/// Number 1, then PointNumber 1 as the group-2 partner, then PointNumber 2 with Number 2.
		/// Point 3 is skipped, so Number runs 1, 2.
		/// </summary>
		private void FillRoutePontsTable()
		{
			DataTable			Dtable					= Tables[m_RoutePointsTable];
			int					pointRepNumber			= 1;
			// RoutePoints is indexed from 1 to Count, and i is also the PointNumber written for
			// the point.
			for (int i = 1; i <= m_RouteNode.RoutePoints.Count; i++)
			{
				RoutePointNode	routePointNode			= m_RouteNode.RoutePoints[i];
				// The machine is reached through the parent of the point's parent element, and
				// machines are collected here for the tacho and regime table.
				MachineNode		currMachineNode			= routePointNode.Point.ParentMachineElement.ParentMachineElement.ParentMachine;
				Machine			currMachine				= currMachineNode.MachineProperties;

				// A linear search with ==, so each machine is added once, at its first point.
				bool ContainsMachin = false;
				for (int j = 0; j < m_MachinesNodes.Count; j++)
				{
					if (m_MachinesNodes[j] == currMachineNode)
					{
						ContainsMachin = true;
						break;
					}
				}
				if (!ContainsMachin)
				{
					m_MachinesNodes.Add(currMachineNode);
				}

				bool HasRow = false;
				for (int j = 0; j < m_SynchoChannelsNodes.Count; j++)
				{
					if (m_SynchoChannelsNodes[j] == routePointNode)
					{
						HasRow = true;
						break;
					}
				}

				// A point already printed as a partner row gets no row of its own and none of its
				// extended channels.
				if (!HasRow)
				{
					DataRow dataRow	= Dtable.NewRow();
					FillRoutePontsMachineData(dataRow, currMachine);
					
					dataRow["PointNumber"]		= i;
					// Incremented only for primary rows, so partner and extended rows leave Number
					// DBNull.
					dataRow[m_RoutePntNumber]	= pointRepNumber++;
					dataRow[m_RoutePntChanGroupId] = 1;
					dataRow[m_RoutePntPntName]	= routePointNode.Point.ModelPoint.MPointProperties.Name;

					// The first route channel always becomes channel number 1 of the primary row.
					FillRoutePointChannel(dataRow, routePointNode.RouteChannels[0], 1, routePointNode.Point.ModelPoint.ElementModel);
					FillRoutePointMeasurement(dataRow, routePointNode);
					dataRow[m_RoutePntElemName]	=
						routePointNode.Point.ParentMachineElement.MMEProperties.Name;

					Dtable.Rows.Add(dataRow);

					//=========================================================
					//			look for resinchronized rows
					//=========================================================
					AddRoutePointExtendedChannels(Dtable, routePointNode, i);
				}			
			}
		}

		/// <summary>
		/// Adds the rows that follow a primary row. When the first route channel has a sync
		/// channel, it adds at most one partner row and never the extended channels. Otherwise it
		/// adds one row for each further route channel.
		/// </summary>
		private void AddRoutePointExtendedChannels(DataTable table, RoutePointNode routePointNode, int pointNumber)
		{
			Machine		currMachine		= routePointNode.Point.ParentMachineElement.ParentMachineElement.ParentMachine.MachineProperties;
			ChannelNode	SynchoChannel	= routePointNode.RouteChannels[0].SynchroChannel;

			if (SynchoChannel != null)
			{
				RoutePointsNode routePoints = routePointNode.ParentRoute.RoutePoints;
				// Finds the first other route point whose first route channel is the sync channel;
				// the return makes only that first match count, and when nothing matches no row is
				// added.
				for (int j = 1; j <= routePoints.Count; j++)
				{
					if (routePoints[j] != routePointNode &&
						routePoints[j].RouteChannels[0].Channel == SynchoChannel)
					{
						//=========================================================
						//				create new row
						//=========================================================
						DataRow dataRow				= table.NewRow();

						// Machine data comes from the primary point, so the partner row stays in
						// the primary point's machine group.
						FillRoutePontsMachineData(dataRow, currMachine);

						dataRow["PointNumber"]		= pointNumber;
						dataRow[m_RoutePntChanGroupId]= 2;
						dataRow[m_RoutePntPntName]	= routePoints[j].Point.ModelPoint.MPointProperties.Name;

						// The channel and transducer come from the partner, but the Staff check
						// uses the primary point's element model.
						FillRoutePointChannel(dataRow, routePoints[j].RouteChannels[0], 2, routePointNode.Point.ModelPoint.ElementModel);
						FillRoutePointMeasurement(dataRow, routePointNode);
						dataRow[m_RoutePntElemName]	=
							routePoints[j].Point.ParentMachineElement.MMEProperties.Name;

						table.Rows.Add(dataRow);
						// Recording the partner makes FillRoutePontsTable skip it when the walk
						// reaches it.
						m_SynchoChannelsNodes.Add(routePoints[j]);
						return;
					}
				}

				//=========================================================
				//			data base inconsistence!!!
				//=========================================================
				return;
			}

			//=========================================================
			//		reverse losure for extended channels
			//=========================================================
			for (int i = 1; i < routePointNode.RouteChannels.Length; i++)
			{
				//=========================================================
				//				create new row
				//=========================================================
				DataRow dataRow				= table.NewRow();

				// Reached only without a sync channel. Route channels from index 1 on get channel
				// numbers 2, 3 and so on, so a point with three route channels adds rows numbered
				// 2 and 3, with point name and element name left DBNull.
				FillRoutePontsMachineData(dataRow, currMachine);

				dataRow["PointNumber"]		= pointNumber;
				dataRow[m_RoutePntChanGroupId]= 1;

				FillRoutePointChannel(dataRow, routePointNode.RouteChannels[i], i+1, routePointNode.Point.ModelPoint.ElementModel);
				FillRoutePointMeasurement(dataRow, routePointNode);

				table.Rows.Add(dataRow);
			}
		}

		/// <summary>
		/// Sets the code, number and transducer columns. A Staff element model gets the localized
		/// staff label and a dash for the serial, whatever the transducer. Otherwise the
		/// transducer's model name and serial are used, or dashes when there is no transducer.
		/// </summary>
		private void FillRoutePointChannel(DataRow dataRow, RouteChannelNode routeChannelNode, int ChannelNum, ElementModelNode elementModelNode)
		{
			dataRow[m_RoutePntChanCode]	= routeChannelNode.Channel.ChannelCode;
			dataRow[m_RoutePntChanNum]	= ChannelNum;
			if (elementModelNode.ElementModelPropertes.DeviceType == DataSourceTypes.Staff)
			{
				dataRow[m_RoutePntTransducerName]= ResourceLoaderStr.GetString("IDS_ROUTEMAP_STAFF");
				dataRow[m_RoutePntTransducerSN]	= "-";
			}
			else if (routeChannelNode.ChannelTransducer != null)
			{
				dataRow[m_RoutePntTransducerName]= routeChannelNode.ChannelTransducer.Model.Name;
				dataRow[m_RoutePntTransducerSN]	= routeChannelNode.ChannelTransducer.SerialNumber;
			}
			else
			{
				dataRow[m_RoutePntTransducerName]= "-";
				dataRow[m_RoutePntTransducerSN]	= "-";
			}
		}

		/// <summary>
		/// Only the first route channel's signal type decides the label.
		/// </summary>
		private void FillRoutePointMeasurement(DataRow dataRow, RoutePointNode routePointNode)
		{
			//====================================================================
			//						type of measurement
			//====================================================================
			SignalTypes signalType				= SignalTypes.Undefined;

			// An empty channel array leaves the type Undefined, which prints a dash like any type
			// other than wave or envelope.
			if (routePointNode.RouteChannels.GetLength(0) > 0)
			{
				signalType						= routePointNode.RouteChannels[0].SignalType;
			}

			//====================================================================
			//						is wave signal type
			//====================================================================
			if (signalType == SignalTypes.VBRO_WAVE)
			{
				string measurementType			= ResourceLoaderStr.GetString("IDS_ROUTEMAP_WAVE");
				dataRow[m_MeasurementType]		= measurementType;
			}

			//====================================================================
			//						is envelope signal type
			//====================================================================
			else if (signalType == SignalTypes.VBRO_ENVELOPE)
			{
				string measurementType			= ResourceLoaderStr.GetString("IDS_ROUTEMAP_ENVELOPE");
				dataRow[m_MeasurementType]		= measurementType;
			}

			//====================================================================
			//						the signal type is undefined
			//====================================================================
			else
			{
				dataRow[m_MeasurementType]		= "-";
			}
		}

		private void FillRoutePontsMachineData(DataRow dataRow, Machine machine)
		{
			// OrderNumer groups rows by machine, and the name is placed into a localized pattern.
			dataRow[m_RoutePntMachineGroupId]	= machine.OrderNumer;
			dataRow[m_RoutePntMachine]			= string.Format(ResourceLoaderStr.GetString("IDS_ROUTEMAP_AGREGATENAME"), machine.Name);
		}
		#endregion

		#region TachoRegimePoints table  
		/// <summary>
		/// Caption row for one machine, with PoiintTypeId 0, localized column captions in the data
		/// columns and no machine name.
		/// </summary>
		private void AddTachoAndRegimePontsTableHeader(int machineOrderNumber)
		{
			DataTable table					= Tables[m_TachoRegimePointsTable];
			DataRow dataRowHeader			= table.NewRow();

			dataRowHeader[m_TRPntMachineGroupId]= machineOrderNumber;
			dataRowHeader[m_TRPntPoiintTypeId]	= 0;
			dataRowHeader[m_TRPntMachine]		= null;
			dataRowHeader[m_TRPntPntNum]		= ResourceLoaderStr.GetString("IDS_ROUTEMAP_TAB_NUMBER");
			dataRowHeader[m_TRPntParameter]		= ResourceLoaderStr.GetString("IDS_ROUTEMAP_TAB_PARAMETER");
			dataRowHeader[m_TRPntUnitType]		= ResourceLoaderStr.GetString("IDS_ROUTEMAP_TAB_UNITTYPE");
			dataRowHeader[m_TRPntValue]			= ResourceLoaderStr.GetString("IDS_ROUTEMAP_TAB_VALUE");
			
			table.Rows.Add(dataRowHeader);
		}

		/// <summary>
		/// For each machine of the route, in the order met in the route points, writes its caption
		/// row and then one row per tacho point (PoiintTypeId 1) when rotations are input and one
		/// per regime point (PoiintTypeId 2) when regime parameters are input. Value is left blank
		/// for the reading written on the printed map.
		/// </summary>
		private void FillTachoAndRegimePontsTable()
		{
			// With neither input on, the table stays empty and the header's TachoRegimeTableCount
			// is 0.
			if (!m_RouteNode.RProperties.IsRotationsInput && !m_RouteNode.RProperties.IsRegimeInput)
			{
				return;
			}

			DataTable table					= Tables[m_TachoRegimePointsTable];
			// Uses the machines collected by FillRoutePontsTable, so only machines with at least
			// one route point get rows here.
			foreach (MachineNode machineNode in m_MachinesNodes)
			{
				Machine machine				= machineNode.MachineProperties;
				AddTachoAndRegimePontsTableHeader(machine.OrderNumer);

				if (m_RouteNode.RProperties.IsRotationsInput)
				{
					foreach (PointNode point in machineNode.ModelMachine.TachoPoints.PointNodes)
					{
						// The unit type comes from the signal of the model point's channel -1,
						// read as a TachoParameterNode; the regime loop does the same with
						// RegimeParameterNode.
						TachoParameterNode tNode = point.ModelPoint.Channels[-1].Signal as TachoParameterNode;
						AddTachoAndRegimePontsRow(table, machine, 1, point, tNode.ParamProperties.UnitType);
					}
				}
				if (m_RouteNode.RProperties.IsRegimeInput)
				{
					foreach (PointNode point in machineNode.ModelMachine.RegimePoints.PointNodes)
					{
						RegimeParameterNode rNode = point.ModelPoint.Channels[-1].Signal as RegimeParameterNode;
						AddTachoAndRegimePontsRow(table, machine, 2, point, rNode.ParamProperties.UnitType);
					}
				}
			}
		}

		/// <summary>
		/// pointTypeId is 1 or 2 as passed by FillTachoAndRegimePontsTable, and the unit is shown
		/// by its abbreviation.
		/// </summary>
		private void AddTachoAndRegimePontsRow(DataTable table, Machine machine, int pointTypeId, PointNode point, UnitTypes unitType)
		{
			DataRow dataRow					= table.NewRow();

			dataRow[m_TRPntMachineGroupId]	= machine.OrderNumer;
			dataRow[m_TRPntPoiintTypeId]	= pointTypeId;
			dataRow[m_TRPntMachine]			= string.Format(ResourceLoaderStr.GetString("IDS_ROUTEMAP_AGREGATENAME"), machine.Name);
			dataRow[m_TRPntPntNum]			= point.Properties.Number;
			dataRow[m_TRPntParameter]		= point.ModelPoint.MPointProperties.Name;
			dataRow[m_TRPntUnitType]		= GetUnitType(unitType);

			table.Rows.Add(dataRow);
		}
		#endregion

		/// <summary>
		/// Looks the unit up in the reference table, so it needs m_RefTable, which is set only
		/// during the route constructor.
		/// </summary>
		private string GetUnitType(UnitTypes unitType)
		{
			return m_RefTable.UnitsTables.GetUnit(unitType).UnitNameAbbrev;
		}
	}
}
