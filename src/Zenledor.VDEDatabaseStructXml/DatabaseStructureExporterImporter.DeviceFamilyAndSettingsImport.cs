/*
 * Copies a machine-model configuration from an XML document into a SQL database. Each method reads
 * the attributes of one element and converts them to Guid, int or float values. It binds them to a
 * command object held in a field, executes it, and then walks the element's children, so a parent
 * row is always written before the rows that reference its id. Two fields carry state between
 * calls: m_MachineModelID names the owning machine model for links, and m_ChannelID holds the
 * channel currently being imported. The static formula methods scan formula text with regular
 * expressions and record dependency rows that are guarded by IF NOT EXISTS, while the settings
 * readers skip their work when their top-level element is absent.
 */
using System;
using System.Xml;
using System.Data;
using System.Resources;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VDECommonSrv;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDEDatabaseStructXml
{
	public partial class DatabaseStructureExporterImporter
	{
		#region		MachinePoints
		/// <summary>
		/// Each step consumes the Guid returned by the one before it: the first ModelPoint child
		/// becomes a model point, the machine point is written against that id, and the machine
		/// point id is then passed on for linking.
		/// </summary>
		private void AddRegimeTachoPoints(XmlNode pointNode)
		{
			Guid modelPointId = AddMachineModelPointToDB(pointNode.SelectNodes("ModelPoint")[0]);
			Guid machinePointID = AddMachinePoint(modelPointId, pointNode);
			AddMMPointLink(machinePointID);
		}
		#endregion
		
		#region		MachineModelChannels
		/// <summary>
		/// Inserts one channel under parentModelPoint using the ID and Number attributes and fixed
		/// defaults: empty name, axial direction, sync group -1 and angle 0. It then imports the
		/// channel's source parameter and one extra parameter and region for each
		/// Signal/Regions/Region child.
		/// </summary>
		private void AddMachineModelChannelToDB (Guid parentModelPoint, XmlNode chnode)
		{
			XmlAttributeCollection chAttrs = chnode.Attributes;
			XmlAttribute chID = chAttrs ["ID"];
			XmlAttribute chNumber = chAttrs["Number"];

			// The command object is shared by every call, so the previous call's parameters are
			// cleared before new values are bound; otherwise the same names would be added a
			// second time.
			m_CmdAddChannelCommand.Parameters.Clear();
			Guid channelID = new Guid (chID.Value);
			// The linking calls below read the channel id from this field, and the field keeps the
			// last imported channel after the method returns.
			m_ChannelID = channelID;  
			m_CmdAddChannelCommand.Parameters.AddWithValue ("@ChannelSettingId", channelID);
			m_CmdAddChannelCommand.Parameters.AddWithValue ("@PointSettingId", parentModelPoint);
			m_CmdAddChannelCommand.Parameters.AddWithValue ("@Name", "");
			m_CmdAddChannelCommand.Parameters.AddWithValue ("@DirectionTypeId", DirectionTypes.Axial);
			m_CmdAddChannelCommand.Parameters.AddWithValue ("@SyncGroupId", -1);
			// ID and Number are required: new Guid and Convert.ToInt32 throw on malformed text.
			m_CmdAddChannelCommand.Parameters.AddWithValue ("@ChannelNumber", Convert.ToInt32(chNumber.Value));  
			m_CmdAddChannelCommand.Parameters.AddWithValue ("@Angle", 0);
			m_CmdAddChannelCommand.ExecuteNonQuery();

			XmlNode paramsNode = chnode.SelectNodes ("Signal/ParameterProperties")[0];
			Guid srcParamID = AddParameterToDB(paramsNode);
			// The source parameter gets both a direct channel link and a parent-channel link,
			// while each regional parameter below gets only the parent-channel link.
			ChannelParameterLink (m_ChannelID, srcParamID); 
			ParentChannelParameterLink (m_ChannelID, srcParamID);
			XmlNodeList xregions = chnode.SelectNodes("Signal/Regions/Region");
			// For example, two Region children produce two more parameter rows, each with a
			// parent-channel link, a machine-model link pairing srcParamID with it, and a region
			// row keyed by its own id.
			for(int i=0; i<xregions.Count; i++) 
			{
				XmlNode regParamNode = xregions[i].SelectNodes ("ParameterProperties")[0];
				
				Guid regParamID= AddParameterToDB(regParamNode);
				ParentChannelParameterLink (m_ChannelID, regParamID);
				// m_MachineModelID must already hold the owning machine model, because it is
				// written into every pair recorded here.
				AddMMParameterLink (m_MachineModelID, srcParamID, regParamID);
				AddRegionToDB(regParamID, xregions[i].SelectNodes("RegionProperties")[0]);
			}
		}
				
		/// <summary>
		/// Inserts one row that pairs a source and a destination parameter under the given machine
		/// model.
		/// </summary>
		private void AddMMParameterLink(Guid machineModelId, Guid srcParameter, Guid dstParameter)
		{
			m_CmdAddParametersMMLinks.Parameters.Clear();
			m_CmdAddParametersMMLinks.Parameters.AddWithValue("@MachineModelSettingId", machineModelId);
			m_CmdAddParametersMMLinks.Parameters.AddWithValue("@SrcParameterId", srcParameter);
			m_CmdAddParametersMMLinks.Parameters.AddWithValue("@DstParameterId", dstParameter);
			m_CmdAddParametersMMLinks.ExecuteNonQuery();
		}

		/// <summary>
		/// The device row is written first, because the link to m_MachineModelID and every channel
		/// row reference deviceIdVal. Comment, version and manufacturer are stored as empty
		/// strings.
		/// </summary>
		private void AddDeviceModel(XmlNode devModel)
		{
			XmlAttributeCollection devAttrs = devModel.Attributes;
			XmlAttribute deviceId = devAttrs["ID"];
			XmlAttribute deviceName = devAttrs["Name"];
			XmlAttribute deviceOrder = devAttrs["Order"];
			XmlAttribute deviceType = devAttrs["DeviceType"];
				
			m_CmdAddDeviceModel.Parameters.Clear();
			Guid deviceIdVal = new Guid(deviceId.Value);
			m_CmdAddDeviceModel.Parameters.AddWithValue("@Id", deviceIdVal);
			m_CmdAddDeviceModel.Parameters.AddWithValue ("@DeviceType", Convert.ToInt32(deviceType.Value));
			m_CmdAddDeviceModel.Parameters.AddWithValue ("@Name", deviceName.Value);
			m_CmdAddDeviceModel.Parameters.AddWithValue ("@OrderNumber", Convert.ToInt32(deviceOrder.Value));
			m_CmdAddDeviceModel.Parameters.AddWithValue ("@Comment", "");
			m_CmdAddDeviceModel.Parameters.AddWithValue ("@Version", "");
			m_CmdAddDeviceModel.Parameters.AddWithValue ("@Manufacturer", "");
			m_CmdAddDeviceModel.ExecuteNonQuery();

			m_CmdAddDeviceModelLink.Parameters.Clear();
			m_CmdAddDeviceModelLink.Parameters.AddWithValue("@MachineId", m_MachineModelID);
			m_CmdAddDeviceModelLink.Parameters.AddWithValue("@DeviceId", deviceIdVal);
			m_CmdAddDeviceModelLink.ExecuteNonQuery();

			
			// Vibro, tacho and SAU channels come from three separate child lists; an empty list
			// skips its loop, so a device with no channels still gets its row and its link.
			XmlNodeList dvchannels = devModel.SelectNodes("VibroChannels/Channel");
			for (int i=0; i < dvchannels.Count; i++)
			{
				AddDevVibroChannel(deviceIdVal, dvchannels[i]);	
			}

			XmlNodeList dtchannels = devModel.SelectNodes("TachoChannels/Channel");
			for (int i=0; i < dtchannels.Count; i++)
			{
				AddDevTachoChannel(deviceIdVal, dtchannels[i]);	
			}

			XmlNodeList dsauchannels = devModel.SelectNodes ("SAUChannels/Channel");
			for (int i=0; i<dsauchannels.Count; i++)
			{
				AddDevSAUChannel(deviceIdVal, dsauchannels[i]);
			}
		}
		#region		DeviceDetails
		/// <summary>
		/// Binds the device id, the point and point-channel Guids from the XML and the channel
		/// number. Astd2PointNumber is optional.
		/// </summary>
		private void AddDevVibroChannel (Guid devModelId, XmlNode vchnode)
		{
			XmlAttributeCollection attrs = vchnode.Attributes;
			XmlAttribute channelNumber = attrs["Number"];
			XmlAttribute channelId  = attrs["PointChannelID"];
			XmlAttribute pointId  = attrs["PointID"];
			XmlAttribute astd2PointNumber = attrs["Astd2PointNumber"];
			
			m_CmdAddDeviceVibroCh.Parameters.Clear();
			m_CmdAddDeviceVibroCh.Parameters.AddWithValue("@DevId", devModelId);
			m_CmdAddDeviceVibroCh.Parameters.AddWithValue("@ChannelId", new Guid(channelId.Value));
			m_CmdAddDeviceVibroCh.Parameters.AddWithValue("@PointId", new Guid(pointId.Value));
			m_CmdAddDeviceVibroCh.Parameters.AddWithValue("@ChannelNumber", Convert.ToInt32(channelNumber.Value));
			// DBNull.Value is bound explicitly when the attribute is missing, so the parameter is
			// still sent and stored as SQL NULL rather than left without a value.
			if (astd2PointNumber != null)
			{
				m_CmdAddDeviceVibroCh.Parameters.AddWithValue("@ASTD2_POINT_NUMBER",Convert.ToInt32(astd2PointNumber.Value));
			}
			else
			{
				m_CmdAddDeviceVibroCh.Parameters.AddWithValue("@ASTD2_POINT_NUMBER",DBNull.Value);			
			}

			m_CmdAddDeviceVibroCh.ExecuteNonQuery();
		}
		/// <summary>
		/// Uses the same attribute layout and the same NULL handling as the vibro channel, but
		/// executes through the tacho command.
		/// </summary>
		private void AddDevTachoChannel (Guid devModelId, XmlNode tchnode)
		{
			XmlAttributeCollection attrs = tchnode.Attributes;
			XmlAttribute channelNumber = attrs["Number"];
			XmlAttribute channelId  = attrs["PointChannelID"];
			XmlAttribute pointId  = attrs["PointID"];
			XmlAttribute astd2PointNumber = attrs["Astd2PointNumber"];

			m_CmdAddDeviceTachoCh.Parameters.Clear();
			m_CmdAddDeviceTachoCh.Parameters.AddWithValue("@DevId", devModelId);
			m_CmdAddDeviceTachoCh.Parameters.AddWithValue("@ChannelId", new Guid(channelId.Value));
			m_CmdAddDeviceTachoCh.Parameters.AddWithValue("@PointId", new Guid(pointId.Value));
			m_CmdAddDeviceTachoCh.Parameters.AddWithValue("@ChannelNumber", Convert.ToInt32(channelNumber.Value));
			if (astd2PointNumber != null)
			{
				m_CmdAddDeviceTachoCh.Parameters.AddWithValue("@ASTD2_POINT_NUMBER", Convert.ToInt32(astd2PointNumber.Value));
			}
			else
			{
				m_CmdAddDeviceTachoCh.Parameters.AddWithValue("@ASTD2_POINT_NUMBER",DBNull.Value);			
			}

			m_CmdAddDeviceTachoCh.ExecuteNonQuery();
		}
		/// <summary>
		/// Adds the Min and Max attributes to the vibro layout. Convert.ToSingle parses with the
		/// current thread culture, so the decimal separator in the XML must match it; under a comma
		/// culture, "2,5" gives 2.5.
		/// </summary>
		private void AddDevSAUChannel(Guid devModelId, XmlNode sauchnode)
		{
			XmlAttributeCollection attrs = sauchnode.Attributes;
			XmlAttribute channelNumber = attrs["Number"];
			XmlAttribute channelId  = attrs["PointChannelID"];
			XmlAttribute pointId  = attrs["PointID"];
			XmlAttribute minVal = attrs["Min"];
			XmlAttribute maxVal = attrs["Max"];
			XmlAttribute astd2PointNumber = attrs["Astd2PointNumber"];

			m_CmdAddDeviceSauCh.Parameters.Clear();
			m_CmdAddDeviceSauCh.Parameters.AddWithValue("@DevId", devModelId);
			m_CmdAddDeviceSauCh.Parameters.AddWithValue("@ChannelId", new Guid(channelId.Value));
			m_CmdAddDeviceSauCh.Parameters.AddWithValue("@PointId", new Guid(pointId.Value));
			m_CmdAddDeviceSauCh.Parameters.AddWithValue("@ChannelNumber", Convert.ToInt32(channelNumber.Value));
			m_CmdAddDeviceSauCh.Parameters.AddWithValue("@MaxVal", Convert.ToSingle(maxVal.Value));
			m_CmdAddDeviceSauCh.Parameters.AddWithValue("@MinVal", Convert.ToSingle(minVal.Value));
			if (astd2PointNumber != null)
			{
				m_CmdAddDeviceSauCh.Parameters.AddWithValue("@ASTD2_POINT_NUMBER", Convert.ToInt32(astd2PointNumber.Value));
			}
			else
			{
				m_CmdAddDeviceSauCh.Parameters.AddWithValue("@ASTD2_POINT_NUMBER",DBNull.Value);			
			}

      
			m_CmdAddDeviceSauCh.ExecuteNonQuery();
		}
		#endregion

		#region		Families
		/// <summary>
		/// The family is owned by m_MachineModelID. Its row is inserted before its FamilyParameter
		/// children, because each of them carries famIDVal.
		/// </summary>
		private void AddFamily(XmlNode familynode)
		{
			XmlAttributeCollection famAttrs = familynode.Attributes;
			XmlAttribute famID = famAttrs["ID"];
			XmlAttribute famName = famAttrs["Name"];
			XmlAttribute famOrder = famAttrs["Order"];
			Guid famIDVal = new Guid(famID.Value);
			m_CmdAddFamily.Parameters.Clear();
			m_CmdAddFamily.Parameters.AddWithValue("@Id", famIDVal);
			m_CmdAddFamily.Parameters.AddWithValue("@MachineId", m_MachineModelID);
			m_CmdAddFamily.Parameters.AddWithValue ("@Name", famName.Value);
			m_CmdAddFamily.Parameters.AddWithValue ("@Comment", "");
			m_CmdAddFamily.Parameters.AddWithValue ("@OrderNumber", Convert.ToInt32(famOrder.Value));
			m_CmdAddFamily.ExecuteNonQuery();
			XmlNodeList fparams = familynode.SelectNodes ("FamilyParameter");
			for(int i=0; i<fparams.Count;i++)
			{
				AddFamilyParameter (famIDVal, fparams[i]);
			}
		}
		private void AddFamilyParameter (Guid fid, XmlNode familyparnode)
		{
			XmlAttributeCollection famParAttrs = familyparnode.Attributes;
			XmlAttribute famParModelPointID = famParAttrs ["PointID"];
			XmlAttribute famParChannelID = famParAttrs ["ChannelID"];
			XmlAttribute famParParameterID = famParAttrs ["ParameterID"];
			XmlAttribute famParOrder = famParAttrs ["Order"];
			m_CmdAddFamilyParameter.Parameters.Clear();
			m_CmdAddFamilyParameter.Parameters.AddWithValue("@Id", fid);
			m_CmdAddFamilyParameter.Parameters.AddWithValue("@PointId", new Guid(famParModelPointID.Value));
			m_CmdAddFamilyParameter.Parameters.AddWithValue ("@ParamId", new Guid(famParParameterID.Value));
			m_CmdAddFamilyParameter.Parameters.AddWithValue ("@ChannelId", new Guid(famParChannelID.Value));
			m_CmdAddFamilyParameter.Parameters.AddWithValue ("@OrderNumber", Convert.ToInt32(famParOrder.Value));
			m_CmdAddFamilyParameter.ExecuteNonQuery();
		}
		#endregion

		#region		MachineModelLinks
		/// <summary>
		/// Pairs the current m_MachineModelID with the given parameter id.
		/// </summary>
		private void ParameterMMLink(Guid parId)
		{
			m_CmdParameterMMLink.Parameters.Clear();
			m_CmdParameterMMLink.Parameters.AddWithValue("@MachineModelId", m_MachineModelID);
			m_CmdParameterMMLink.Parameters.AddWithValue("@ParameterSettingId", parId);
			m_CmdParameterMMLink.ExecuteNonQuery();
		}
		/// <summary>
		/// Reads RotationID and PointChannelID from the node and stores them against the caller's
		/// element id.
		/// </summary>
		private void AddRotationLink (Guid elementid, XmlNode rotlnode)
		{
			XmlAttributeCollection attrs = rotlnode.Attributes;
			XmlAttribute rotID = attrs["RotationID"];
			XmlAttribute channelID = attrs["PointChannelID"];
 
			m_CmdRotationLink.Parameters.Clear();
			m_CmdRotationLink.Parameters.AddWithValue("@RotationId", new Guid(rotID.Value));
			m_CmdRotationLink.Parameters.AddWithValue("@ChannelId", new Guid(channelID.Value));
			m_CmdRotationLink.Parameters.AddWithValue("@MachineModelElementId", elementid);
			m_CmdRotationLink.ExecuteNonQuery();
		}
		#endregion

		/// <summary>
		/// Comments are stripped from the formula first, so references inside them create no
		/// dependency. The text is then scanned three times: vibro references carry a direction and
		/// a script object type, while tacho and regime references carry only a point number. A
		/// single lookup command with typed parameters is declared once and reused;
		/// CreateDependence only changes its values for each match.
		/// </summary>
		private static void BuildFormulaDependence(Guid parameterSettingID, XmlNode formulanode, SqlConnection connection)
		{
			string fparText = Formulas.ExcludeVBSComments(formulanode.InnerText);
			using (SqlCommand findDimensionCommand = new SqlCommand(m_QueryFindDimensions, connection))
			{
				findDimensionCommand.Parameters.Add("@POINT_NUMBER", SqlDbType.Int);
				findDimensionCommand.Parameters.Add("@DIRECTION_TYPE_ID", SqlDbType.Int);
				findDimensionCommand.Parameters.Add("@SIGNAL_TYPE_ID", SqlDbType.Int);

				Regex regExpr = new Regex(Formulas.ExpressionVibro, RegexOptions.Compiled | RegexOptions.IgnoreCase);
				MatchCollection collection = regExpr.Matches(fparText);

				foreach (Match match in collection)
				{
					DirectionTypes directionType= Formulas.GetDirectionType(match.Groups["DirectionType"].Value);
					SignalTypes signalType = SignalTypes.Vibration;
					bool useParameterSettingID = false;
					// WAV gives vibration with the parameter id used, ENV gives envelope with it
					// used, and ENVPARAMS gives envelope without it. Any other value keeps
					// vibration with useParameterSettingID false, so Guid.Empty is stored.
					switch(match.Groups["ScriptObjectType"].Value.ToUpper())
					{
						case "WAV": 
							useParameterSettingID = true;
							break;
						case "ENV": 
							useParameterSettingID = true; 
							signalType = SignalTypes.Envelope;
							break;
						case "ENVPARAMS":
							signalType = SignalTypes.Envelope;
							break;
					}

					// The PointNumber group must hold integer text, otherwise Convert.ToInt32
					// throws and the rest of the formula is not processed.
					int pointNumber = Convert.ToInt32(match.Groups["PointNumber"].Value);
					CreateDependence(findDimensionCommand, parameterSettingID, pointNumber, (int)directionType, signalType, useParameterSettingID, connection);
				}
                
				Regex regExprTacho = new Regex(Formulas.ExpressionTacho, RegexOptions.Compiled | RegexOptions.IgnoreCase);
				collection = regExprTacho.Matches(fparText);

				foreach (Match match in collection)
				{
					int pointNumber = Convert.ToInt32(match.Groups["PointNumber"].Value);
					// Tacho references pass DBNull.Value for the direction, so the lookup receives
					// SQL NULL for it.
					CreateDependence(findDimensionCommand, parameterSettingID, pointNumber, DBNull.Value, SignalTypes.Tacho, true, connection);
				}

				Regex regExprRegime = new Regex(Formulas.ExpressionRegime, RegexOptions.Compiled | RegexOptions.IgnoreCase);
				collection = regExprRegime.Matches(fparText);

				foreach (Match match in collection)
				{
					int pointNumber = Convert.ToInt32(match.Groups["PointNumber"].Value);
					CreateDependence(findDimensionCommand, parameterSettingID, pointNumber, DBNull.Value, SignalTypes.Regime, true, connection);
				}
			}
		}

		/// <summary>
		/// Sets the three lookup values and reads only the first row returned. When no row matches,
		/// nothing is inserted. Otherwise it records the formula's dependency on that point,
		/// channel and, when requested, parameter.
		/// </summary>
		private static void CreateDependence(SqlCommand command, Guid formulaSettingID, int pointNumber, object directionID, SignalTypes signalType, bool useParameterSettingID, SqlConnection connection)
		{
			command.Parameters["@SIGNAL_TYPE_ID"].Value = signalType;
			command.Parameters["@POINT_NUMBER"].Value = pointNumber;
			command.Parameters["@DIRECTION_TYPE_ID"].Value = directionID;
						
			using(SqlDataReader reader = command.ExecuteReader())
			{
				if (reader.Read())
				{
					Guid pointID = new Guid(reader["POINT_ID"].ToString());
					Guid channelSettingID = new Guid(reader["CHANNEL_SETTING_ID"].ToString());	
					
					Guid parameterSettingID = 
						useParameterSettingID
						? new Guid(reader["PARAMETER_SETTING_ID"].ToString())
						:Guid.Empty;
					
					// The reader is closed before the insert runs on the same connection, because
					// without MARS a connection cannot execute another command while a reader is
					// still open.
					reader.Close();

					// IF NOT EXISTS makes a point referenced twice in one formula produce a single
					// dependency row.
					using(SqlCommand insertCommand = new SqlCommand("IF NOT EXISTS(\r\n            \tSELECT * FROM TFORMULA_DEPENDENCIES\r\n            \tWHERE\r\n\t\t            FORMULA_PARAMETER_SETTING_ID = @FORMULA_PARAMETER_SETTING_ID AND \r\n\t\t            POINT_ID = @POINT_ID AND\r\n\t\t            CHANNEL_SETTING_ID = @CHANNEL_SETTING_ID AND\r\n            \t\tPARAMETER_SETTING_ID = @PARAMETER_SETTING_ID\r\n            )\r\n            BEGIN\r\n            INSERT INTO TFORMULA_DEPENDENCIES(FORMULA_PARAMETER_SETTING_ID, POINT_ID, CHANNEL_SETTING_ID, PARAMETER_SETTING_ID) VALUES\r\n            (@FORMULA_PARAMETER_SETTING_ID, @POINT_ID, @CHANNEL_SETTING_ID, @PARAMETER_SETTING_ID)\r\n            END",connection))
					{
						insertCommand.Parameters.AddWithValue("@FORMULA_PARAMETER_SETTING_ID", formulaSettingID);
						insertCommand.Parameters.AddWithValue("@POINT_ID", pointID);
						insertCommand.Parameters.AddWithValue("@CHANNEL_SETTING_ID", channelSettingID);
						insertCommand.Parameters.AddWithValue("@PARAMETER_SETTING_ID", parameterSettingID);

						insertCommand.ExecuteNonQuery();
					}
				}
			}
		}

		/// <summary>
		/// Unlike BuildFormulaDependence, this method does no lookup and does not strip comments.
		/// The point is Guid.Empty, the channel is parentChannel, and the parameter is
		/// parentParameter or Guid.Empty depending on the token. Only tokens whose signal type
		/// equals parentSignalType are recorded.
		/// </summary>
		private static void BuildFormulaDependenceME(SignalTypes parentSignalType, Guid parentParameter, Guid parentChannel, Guid formulaParameterSettingID, XmlNode formulanode, SqlConnection connection)
		{
			string fparText = formulanode.InnerText;
			Regex regExprPoints = new Regex(Formulas.ExpressionPoint, RegexOptions.Compiled | RegexOptions.IgnoreCase);
			MatchCollection collectionPoints = regExprPoints.Matches(fparText);
			using(SqlCommand insertCommand = new SqlCommand("IF NOT EXISTS(\r\n                SELECT * FROM TFORMULA_DEPENDENCIES\r\n            \tWHERE\r\n\t\t            FORMULA_PARAMETER_SETTING_ID = @FORMULA_PARAMETER_SETTING_ID AND\r\n\t\t            POINT_ID = @POINT_ID AND\r\n\t\t            CHANNEL_SETTING_ID = @CHANNEL_SETTING_ID AND\r\n            \t\tPARAMETER_SETTING_ID = @PARAMETER_SETTING_ID\r\n                )\r\n                BEGIN\r\n                INSERT INTO TFORMULA_DEPENDENCIES(FORMULA_PARAMETER_SETTING_ID, POINT_ID, CHANNEL_SETTING_ID, PARAMETER_SETTING_ID) VALUES\r\n                (@FORMULA_PARAMETER_SETTING_ID, @POINT_ID, @CHANNEL_SETTING_ID, @PARAMETER_SETTING_ID)\r\n                END", connection))
			{
				insertCommand.Parameters.AddWithValue("@FORMULA_PARAMETER_SETTING_ID", formulaParameterSettingID);
				insertCommand.Parameters.AddWithValue("@POINT_ID", Guid.Empty);
				insertCommand.Parameters.AddWithValue("@CHANNEL_SETTING_ID", parentChannel);
				// Only this parameter changes from match to match; the other three are bound once
				// before the loop.
				insertCommand.Parameters.Add("@PARAMETER_SETTING_ID", System.Data.SqlDbType.UniqueIdentifier);

				foreach (Match match in collectionPoints)
				{
					// A timeout of 0 lets the command run without a time limit.
					insertCommand.CommandTimeout = 0;
					Guid parameterSettingID = Guid.Empty;
					SignalTypes signalType = SignalTypes.NotSignal;
					// Example: with parentSignalType Envelope and text containing ENV and WAV, ENV
					// inserts a row with parentParameter, and WAV maps to Vibration and is
					// skipped. Any unlisted token keeps NotSignal.
					switch(match.Value.ToUpper())
					{
						case "WAVPARAMS": 
							signalType = SignalTypes.Vibration;
							break;
						case "WAV":
							signalType = SignalTypes.Vibration;
							parameterSettingID = parentParameter;
							break;
						case "ENVPARAMS":
							signalType = SignalTypes.Envelope;
							break;
						case "ENV":
							signalType = SignalTypes.Envelope;
							parameterSettingID = parentParameter;
							break;
					}

					if (signalType == parentSignalType)
					{
						// Repeated tokens such as two ENV matches bind identical values, and the
						// IF NOT EXISTS guard keeps only one row.
						insertCommand.Parameters["@PARAMETER_SETTING_ID"].Value = parameterSettingID;

						insertCommand.ExecuteNonQuery();
					}
				}
			}
		}
		#endregion

		#region		Recomendations


		/// <summary>
		/// Each Recomendation child under the first Recomendations element becomes a row with an
		/// integer ID, a Name and IS_SYSTEMRECOM set to 0. The finally block disposes the command
		/// even if a conversion throws midway; rows inserted before that point stay.
		/// </summary>
		private void ReadRecomendations(XmlDocument XmlDoc)
		{
			XmlNode recomendations = XmlDoc.GetElementsByTagName("Recomendations")[0];
			// The null check covers a document with no Recomendations element, and in that case no
			// command is created.
			if (recomendations == null)
				return;

			XmlNodeList recomendationNodes = recomendations.SelectNodes("Recomendation");
			if (recomendationNodes == null || recomendationNodes.Count == 0)
				return;

			SqlCommand insertCommand = null;
			try
			{
				insertCommand = 
					new SqlCommand(@"
                    INSERT INTO TRECOMENDATIONS(RECOMENDATION_ID, RECOMENDATION_NAME, IS_SYSTEMRECOM)
                    VALUES (@RECOMENDATION_ID, @RECOMENDATION_NAME, 0)", m_dbConn);
				insertCommand.CommandTimeout = 0;

				foreach (XmlNode recNode in recomendationNodes)
				{
					XmlAttributeCollection recAttrs = recNode.Attributes;
					int id = Convert.ToInt32(recAttrs["ID"].Value);
					string name = recAttrs["Name"].Value;
					
					insertCommand.Parameters.Clear();
					insertCommand.Parameters.AddWithValue("@RECOMENDATION_ID", id);
					insertCommand.Parameters.AddWithValue("@RECOMENDATION_NAME", name);
					insertCommand.ExecuteNonQuery();
				}
			}
			finally
			{
				if (insertCommand != null)
					insertCommand.Dispose();
			}
		}

		/// <summary>
		/// Only the first OutgoingMail under the first SendData element is read, giving one
		/// TMAIL_SETTINGS row.
		/// </summary>
		private void ReadOutgoingMail(XmlDocument xmlDoc)
		{
			XmlNode sendData = xmlDoc.GetElementsByTagName("SendData")[0];
			if (sendData == null)
				return;

			XmlNodeList outgoingMailNodes = sendData.SelectNodes("OutgoingMail");
			if (outgoingMailNodes == null || outgoingMailNodes.Count == 0)
				return;

			SqlCommand insertCommand = null;
			try
			{
				insertCommand =
					new SqlCommand(@"
                    INSERT INTO TMAIL_SETTINGS
                        (HOST, PORT, LOGIN, PASSWORD, HOST_POP3, PORT_POP3, SENDER, ENABLE)
                    VALUES
                        (@HOST, @PORT, @LOGIN, @PASSWORD, @HOST_POP3, @PORT_POP3, @SENDER, @ENABLE)", m_dbConn);
				insertCommand.CommandTimeout = 0;

				XmlAttributeCollection attrs = outgoingMailNodes[0].Attributes;
				// Returning here still runs the finally block, so the command is disposed.
				if (attrs == null || attrs.Count == 0)
					return;

				int enable = Convert.ToInt32(attrs["Enable"].Value);
				string host = attrs["SMTPServer"].Value;

				int port = 0;
				// TryParse leaves 0 for empty or non-numeric text ("abc" gives port 0), whereas
				// Enable above uses Convert.ToInt32 and throws on such text.
				Int32.TryParse(attrs["SMTPPort"].Value, out port);

				string login = attrs["Login"].Value;
				string password = attrs["Password"].Value;
				string hostPop3 = attrs["POP3Server"].Value;

				int popPort = 0;
				Int32.TryParse(attrs["POP3Port"].Value, out popPort);

				string sender = attrs["Sender"].Value;
                
				insertCommand.Parameters.Clear();
				insertCommand.Parameters.AddWithValue("@HOST", host);
				insertCommand.Parameters.AddWithValue("@PORT", port);
				insertCommand.Parameters.AddWithValue("@LOGIN", login);
				insertCommand.Parameters.AddWithValue("@PASSWORD", password);
				insertCommand.Parameters.AddWithValue("@HOST_POP3", hostPop3);
				insertCommand.Parameters.AddWithValue("@PORT_POP3", popPort);
				insertCommand.Parameters.AddWithValue("@SENDER", sender);
				insertCommand.Parameters.AddWithValue("@ENABLE", enable);

				insertCommand.ExecuteNonQuery();
			}
			finally
			{
				if (insertCommand != null)
					insertCommand.Dispose();
			}
		}

		/// <summary>
		/// Reads the first SendingSettings element and turns its five Send* switches into one
		/// InspectionsSource bit set for a single TMAIL_TASKS row.
		/// </summary>
		private void ReadSendingSettings(XmlDocument xmlDoc)
		{
			XmlNode sendData = xmlDoc.GetElementsByTagName("SendData")[0];
			if (sendData == null)
				return;

			XmlNodeList sendingNodes = sendData.SelectNodes("SendingSettings");
			if (sendingNodes == null || sendingNodes.Count == 0)
				return;

			SqlCommand insertCommand = null;
			try
			{
				insertCommand =
					new SqlCommand(@"
                    INSERT INTO TMAIL_TASKS
                        (TYPE_ID, RECIPIENT, SUBJECT, FLAGS)
                    VALUES
                        (@TYPE_ID, @RECIPIENT, @SUBJECT, @FLAGS)", m_dbConn);
				insertCommand.CommandTimeout = 0;

				XmlAttributeCollection attrs = sendingNodes[0].Attributes;
				if (attrs == null || attrs.Count == 0)
					return;

				int typeID = Convert.ToInt32(attrs["TypeID"].Value);
				string recipientMail = attrs["RecipientMail"].Value;
				string subject = attrs["Subject"].Value;

				int sendPortableInspections = Convert.ToInt32(attrs["SendPortableInspections"].Value);
				int sendOnlineInspections = Convert.ToInt32(attrs["SendOnlineInspections"].Value);
				int sendShopMonitorInspections = Convert.ToInt32(attrs["SendShopMonitorInspections"].Value);
				int sendImportedInspections = Convert.ToInt32(attrs["SendImportedInspections"].Value);
				int sendExternalInspections = Convert.ToInt32(attrs["SendExternalInspections"].Value);

				// Starts with no bits set. For example, Portable=1, Online=0 and Imported=1 give
				// Portable | Imported, and any nonzero value counts as on.
				InspectionsSource flags = 0;
				if (sendPortableInspections != 0)
					flags |= InspectionsSource.Portable;
				if (sendOnlineInspections != 0)
					flags |= InspectionsSource.Online;
				if (sendShopMonitorInspections != 0)
					flags |= InspectionsSource.ShopMonitor;
				if (sendImportedInspections != 0)
					flags |= InspectionsSource.Imported;
				if (sendExternalInspections != 0)
					flags |= InspectionsSource.External;
                
				insertCommand.Parameters.Clear();
				insertCommand.Parameters.AddWithValue("@TYPE_ID", typeID);
				insertCommand.Parameters.AddWithValue("@RECIPIENT", recipientMail);
				insertCommand.Parameters.AddWithValue("@SUBJECT", subject);
				insertCommand.Parameters.AddWithValue("@FLAGS", flags);

				insertCommand.ExecuteNonQuery();
			}
			finally
			{
				if (insertCommand != null)
					insertCommand.Dispose();
			}
		}

		/// <summary>
		/// Writes one TDB_WRITE_DATA_SETTINGS row from the WriteStopMachineInsp attribute of the
		/// first WriteData element; an element without attributes returns before executing.
		/// </summary>
		private void ReadStoreData(XmlDocument XmlDoc)
		{
			XmlNode writeData = XmlDoc.GetElementsByTagName("WriteData")[0];
			if (writeData == null)
				return;

			SqlCommand insertCommand = null;
			try
			{
				insertCommand =
					new SqlCommand(@"
                    INSERT INTO TDB_WRITE_DATA_SETTINGS
                        (WRITE_STOP_MACHINE_INSP)
                    VALUES
                        (@WRITE_STOP_MACHINE_INSP)", m_dbConn);
				insertCommand.CommandTimeout = 0;

				XmlAttributeCollection attrs = writeData.Attributes;
				if (attrs == null || attrs.Count == 0)
					return;

				int writeStopMachineInsp = Convert.ToInt32(attrs["WriteStopMachineInsp"].Value);

				insertCommand.Parameters.Clear();
				insertCommand.Parameters.AddWithValue("@WRITE_STOP_MACHINE_INSP", writeStopMachineInsp);

				insertCommand.ExecuteNonQuery();
			}
			finally
			{
				if (insertCommand != null)
					insertCommand.Dispose();
			}
		}
		#endregion

		#region		Plant
		/// <summary>
		/// Every Organization child of the first Organizations element is imported in document
		/// order.
		/// </summary>
		private void ReadPlant(XmlDocument XmlDoc)
		{
			// строим подразделения
			XmlNode orgnodes = XmlDoc.GetElementsByTagName("Organizations")[0];
            
			XmlNodeList orgs=orgnodes.SelectNodes("Organization");
			for(int i=0; i<orgs.Count;i++)
			{
				AddOrganization (orgs[i]);			
			}
		}

		/// <summary>
		/// Code must be integer text. The optional Comment child element supplies the comment, and
		/// the organization row is inserted before its Plant children, which receive orgIDVal.
		/// </summary>
		private void AddOrganization (XmlNode orgnode)
		{
			XmlAttributeCollection orgAttrs = orgnode.Attributes;
			XmlAttribute orgID = orgAttrs["ID"];
			XmlAttribute orgOrder = orgAttrs["Order"];
			XmlAttribute orgName = orgAttrs["Name"];
			XmlAttribute orgCode = orgAttrs["Code"];
			XmlNode orgComment = orgnode.SelectNodes("Comment")[0];
            
			Guid orgIDVal = new Guid(orgID.Value);
			m_CmdAddOrganization.Parameters.Clear();
			m_CmdAddOrganization.Parameters.AddWithValue("@Id", orgIDVal);
			m_CmdAddOrganization.Parameters.AddWithValue("@Name", orgName.Value);
			m_CmdAddOrganization.Parameters.AddWithValue("@Code", Convert.ToInt32(orgCode.Value));
			// A missing Comment element is stored as an empty string, not NULL.
			if (orgComment!=null) 
				m_CmdAddOrganization.Parameters.AddWithValue("@Comment", orgComment.InnerText);
			else
				m_CmdAddOrganization.Parameters.AddWithValue("@Comment", "");

			m_CmdAddOrganization.Parameters.AddWithValue("@OrderNum", Convert.ToInt32(orgOrder.Value));
			m_CmdAddOrganization.ExecuteNonQuery();

			// строим цеха
			XmlNodeList plantnodes= orgnode.SelectNodes("Plant");
			for(int i=0; i<plantnodes.Count;i++)
			{
				AddPlant (orgIDVal, plantnodes[i]);
			}
 
		}
		#endregion
	}
}
