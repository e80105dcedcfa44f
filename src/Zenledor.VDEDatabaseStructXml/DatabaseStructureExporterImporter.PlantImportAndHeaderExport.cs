/*
 * Imports a nested XML plant description into the database and writes parts of an XML export.
 * Import runs depth-first: AddPlant inserts the plant row, then its divisions (which recurse into
 * subdivisions) and shops. Each shop adds machines, routes and at most one shop server, and each
 * machine adds its elements, online devices and bearings. Every parent row is executed before its
 * children, which receive the parent's Guid as a foreign key. Each insert reuses one command
 * field, clearing and refilling its parameters per call. Export writes parameter properties, alarm
 * regions and a header read from m_dbConn, reporting progress as it goes.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml;

using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDEDatabaseStructXml
{
	public partial class DatabaseStructureExporterImporter
	{
		#region Import (Analog Import)

		/// <summary>
		/// Inserts one plant row under organizationID, then all direct Division and Shop children.
		/// A missing ID, Name, Code or Order attribute makes the matching `.Value` access throw a
		/// NullReferenceException, and non-numeric Code or Order throws a FormatException.
		/// </summary>
		private void AddPlant(Guid organizationID, XmlNode plantnode)
		{
			XmlAttributeCollection attributes = plantnode.Attributes;
			XmlAttribute plantIdAttrib = attributes["ID"];
			XmlAttribute orderNumAttrib = attributes["Order"];
			XmlAttribute plantNameAttrib = attributes["Name"];
			XmlAttribute plantCodeAttrib = attributes["Code"];
			// Takes the first Comment child; XmlNodeList's indexer returns null when the list is
			// empty, so a plant without a comment stores an empty string instead of failing.
			XmlNode plantCommentNode = plantnode.SelectNodes("Comment")[0];
			// The plant keeps the Guid given in the XML rather than a new one, so children in the
			// same file can refer to it and re-importing the same file reuses the same keys.
			Guid plantId = new Guid(plantIdAttrib.Value);
			// The command object is shared across calls, so parameters left over from the previous
			// plant must be removed before adding the new set.
			m_CmdAddPlant.Parameters.Clear();

			m_CmdAddPlant.Parameters.AddWithValue("@Id", plantId);
			m_CmdAddPlant.Parameters.AddWithValue("@Name", plantNameAttrib.Value);
			m_CmdAddPlant.Parameters.AddWithValue("@Code", Convert.ToInt32(plantCodeAttrib.Value));
			m_CmdAddPlant.Parameters.AddWithValue("@Comment", plantCommentNode != null ? plantCommentNode.InnerText : string.Empty);
			m_CmdAddPlant.Parameters.AddWithValue("@OrderNum", Convert.ToInt32(orderNumAttrib.Value));
			m_CmdAddPlant.Parameters.AddWithValue("@OrganizationId", organizationID);
			// The plant row is written before any division or shop so that their PlantId
			// references already exist when those rows are inserted.
			m_CmdAddPlant.ExecuteNonQuery();
			XmlNodeList divs = plantnode.SelectNodes("Division");
			for (int i = 0; i < divs.Count; i++)
			{
				// Guid.Empty as the parent division marks a top-level division that hangs directly
				// under the plant.
				AddDivision(plantId, Guid.Empty, divs[i]);
			}
			XmlNodeList shops = plantnode.SelectNodes("Shop");
			for (int i = 0; i < shops.Count; i++)
			{
				// Shops placed directly under the plant also get Guid.Empty as their division, so
				// the same AddShop serves both plant-level and division-level shops.
				AddShop(plantId, Guid.Empty, shops[i]);
			}
		}

		/// <summary>
		/// Inserts one division whose parent division is divisionId (Guid.Empty at top level), then
		/// recurses into nested Division and Shop children. plantId is passed down unchanged, so
		/// every row at any depth points to the same plant.
		/// </summary>
		private void AddDivision(Guid plantId, Guid divisionId, XmlNode divnode)
		{
			XmlAttributeCollection attributes = divnode.Attributes;
			XmlAttribute divIdAttrib = attributes["ID"];
			XmlAttribute orderNumAttrib = attributes["Order"];
			XmlAttribute divNameAttrib = attributes["Name"];
			// This parsed Id becomes the parent key for the nested divisions and shops below.
			Guid divId = new Guid(divIdAttrib.Value);
			m_CmdAddDivision.Parameters.Clear();

			m_CmdAddDivision.Parameters.AddWithValue("@Id", divId);
			m_CmdAddDivision.Parameters.AddWithValue("@Name", divNameAttrib.Value);
			m_CmdAddDivision.Parameters.AddWithValue("@OrderNum", Convert.ToInt32(orderNumAttrib.Value));
			m_CmdAddDivision.Parameters.AddWithValue("@SubDivisionId", divisionId);
			m_CmdAddDivision.Parameters.AddWithValue("@PlantId", plantId);
			// Executes before recursing: the recursive calls clear and refill this same command,
			// so its parameters must be used up first.
			m_CmdAddDivision.ExecuteNonQuery();
			XmlNodeList divs = divnode.SelectNodes("Division");
			for (int i = 0; i < divs.Count; i++)
			{
				// Recursion has no depth limit; nesting depth is bounded only by the XML and the
				// call stack.
				AddDivision(plantId, divId, divs[i]);
			}
			XmlNodeList shops = divnode.SelectNodes("Shop");
			for (int i = 0; i < shops.Count; i++)
			{
				AddShop(plantId, divId, shops[i]);
			}
		}

		/// <summary>
		/// Inserts one shop row, then its machines, routes and shop server. divisionId is
		/// Guid.Empty for shops directly under a plant.
		/// </summary>
		private void AddShop(Guid plantId, Guid divisionId, XmlNode shopnode)
		{
			XmlAttributeCollection attributes = shopnode.Attributes;
			XmlAttribute shopIdAttrib = attributes["ID"];
			XmlAttribute shopCodeAttrib = attributes["Code"];
			XmlAttribute orderNumAttrib = attributes["Order"];
			XmlAttribute shopNameAttrib = attributes["Name"];
			// Same pattern as the plant: an absent Comment child yields null and is stored as an
			// empty string.
			XmlNode shopCommentNode = shopnode.SelectNodes("Comment")[0];
			Guid shopId = new Guid(shopIdAttrib.Value);
			m_CmdAddShop.Parameters.Clear();

			m_CmdAddShop.Parameters.AddWithValue("@Id", shopId);
			m_CmdAddShop.Parameters.AddWithValue("@Name", shopNameAttrib.Value);
			m_CmdAddShop.Parameters.AddWithValue("@Code", Convert.ToInt32(shopCodeAttrib.Value));
			m_CmdAddShop.Parameters.AddWithValue("@Comment", shopCommentNode != null ? shopCommentNode.InnerText : string.Empty);
			m_CmdAddShop.Parameters.AddWithValue("@OrderNum", Convert.ToInt32(orderNumAttrib.Value));
			m_CmdAddShop.Parameters.AddWithValue("@PlantId", plantId);
			m_CmdAddShop.Parameters.AddWithValue("@DivisionId", divisionId);
			m_CmdAddShop.ExecuteNonQuery();
			// Machines and routes sit inside wrapper elements (Machines, Routes), unlike divisions
			// and shops, which are direct children.
			XmlNodeList machines = shopnode.SelectNodes("Machines/Machine");
			for (int i = 0; i < machines.Count; i++)
			{
				AddMachine(shopId, machines[i]);
			}
			XmlNodeList routes = shopnode.SelectNodes("Routes/Route");
			for (int i = 0; i < routes.Count; i++)
			{
				AddRoute(shopId, routes[i]);
			}
			// Only the first ShopServer child is imported; any further ShopServer elements are
			// ignored.
			XmlNodeList shopservers = shopnode.SelectNodes("ShopServer");
			if (shopservers.Count > 0)
			{
				AddShopServer(shopId, shopservers[0]);
			}
		}

		/// <summary>
		/// Inserts one machine, then its elements, online devices, extended online devices, slide
		/// bearings and rolling bearings, in that order. All attributes except IsSendMail are
		/// required.
		/// </summary>
		private void AddMachine(Guid ShopId, XmlNode machinenode)
		{
			XmlAttributeCollection attributes = machinenode.Attributes;
			XmlAttribute machineIdAttrib = attributes["ID"];
			XmlAttribute shortIdAttrib = attributes["ShortID"];
			XmlAttribute machineNumAttrib = attributes["Number"];
			XmlAttribute orderNumAttrib = attributes["Order"];
			XmlAttribute machineNameAttrib = attributes["Name"];
			XmlAttribute machineSerialNumAttrib = attributes["SerialNumber"];
			XmlAttribute machineModelIdAttrib = attributes["MachineModelID"];
			// IsSendMail is the only optional machine attribute; files without it still import.
			XmlAttribute machineIsSendMailAttrib = attributes["IsSendMail"];
			XmlNode machineCommentNode = machinenode.SelectNodes("Comment")[0];
			Guid machineId = new Guid(machineIdAttrib.Value);
			m_CmdAddMachine.Parameters.Clear();

			m_CmdAddMachine.Parameters.AddWithValue("@Id", machineId);
			m_CmdAddMachine.Parameters.AddWithValue("@Name", machineNameAttrib.Value);
			m_CmdAddMachine.Parameters.AddWithValue("@SerialNum", machineSerialNumAttrib.Value);
			m_CmdAddMachine.Parameters.AddWithValue("@Number", Convert.ToInt32(machineNumAttrib.Value));
			m_CmdAddMachine.Parameters.AddWithValue("@OrderId", Convert.ToInt32(orderNumAttrib.Value));
			m_CmdAddMachine.Parameters.AddWithValue("@MachineModelId", new Guid(machineModelIdAttrib.Value));
			m_CmdAddMachine.Parameters.AddWithValue("@ShopId", ShopId);
			m_CmdAddMachine.Parameters.AddWithValue("@ShortId", Convert.ToInt32(shortIdAttrib.Value));
			m_CmdAddMachine.Parameters.AddWithValue("@Comment", (machineCommentNode != null) ? machineCommentNode.InnerText : String.Empty);
			// When IsSendMail is present it must be an integer string such as "0" or "1"; "true"
			// would throw a FormatException. When absent, the value 1 is stored.
			if (machineIsSendMailAttrib != null)
			{
				m_CmdAddMachine.Parameters.AddWithValue("@IsSendMail", Convert.ToInt32(machineIsSendMailAttrib.Value));
			}
			else
			{
				m_CmdAddMachine.Parameters.AddWithValue("@IsSendMail", 1);
			}
			
			// Child rows below reference machineId, so the machine is inserted first.
			m_CmdAddMachine.ExecuteNonQuery();
			XmlNodeList elements = machinenode.SelectNodes("Elements/Element");
			for (int i = 0; i < elements.Count; i++)
			{
				AddMachineElement(machineId, elements[i]);
			}
			XmlNodeList onlineDevices = machinenode.SelectNodes("OnlineDevices/OnlineDevice");
			for (int i = 0; i < onlineDevices.Count; i++)
			{
				AddOnlineDevice(machineId, onlineDevices[i]);
			}
			// Plain and extended online devices share the OnlineDevices wrapper but are told apart
			// by element name and go through different commands.
			onlineDevices = machinenode.SelectNodes("OnlineDevices/ExtendedOnlineDevice");
			for (int i = 0; i < onlineDevices.Count; i++)
			{
				AddExtendedOnlineDevice(machineId, onlineDevices[i]);
			}
			XmlNodeList machineBearings = machinenode.SelectNodes("SlideBearings/SlideBearing");
			for (int i = 0; i < machineBearings.Count; i++)
			{
				AddMachineBearings(machineId, machineBearings[i]);
			}
			// Each RollingBearingData element groups the RollingBearing entries for one point; see
			// AddMachineRollingBearings.
			XmlNodeList machineRollingBearings = machinenode.SelectNodes("RollingBearings/RollingBearingData");
			for (int i = 0; i < machineRollingBearings.Count; i++)
			{
				AddMachineRollingBearings(machineId, machineRollingBearings[i]);
			}
		}

		/// <summary>
		/// Inserts one machine element linked to machineId and to its element-in-model Guid. It has
		/// no children, so its own Id is passed straight to the command and not kept.
		/// </summary>
		private void AddMachineElement(Guid machineId, XmlNode elementnode)
		{
			XmlAttributeCollection attributes = elementnode.Attributes;
			XmlAttribute machineElementIdAttrib = attributes["ID"];
			XmlAttribute machinemodelIdAttrib = attributes["ElementInMachineModelID"];
			XmlAttribute serialNumAttrib = attributes["SerialNumber"];
			XmlNode commentNode = elementnode.SelectNodes("Comment")[0];
			m_CmdAddMachineElement.Parameters.Clear();

			m_CmdAddMachineElement.Parameters.AddWithValue("@Id", new Guid(machineElementIdAttrib.Value));
			m_CmdAddMachineElement.Parameters.AddWithValue("@MMModel", new Guid(machinemodelIdAttrib.Value));
			m_CmdAddMachineElement.Parameters.AddWithValue("@MachineId", machineId);
			m_CmdAddMachineElement.Parameters.AddWithValue("@SerialNumber", serialNumAttrib.Value);
			m_CmdAddMachineElement.Parameters.AddWithValue("@Comment", commentNode != null ? commentNode.InnerText : String.Empty);
			m_CmdAddMachineElement.ExecuteNonQuery();
		}

		/// <summary>
		/// Inserts one route for the shop, then its route points in document order.
		/// </summary>
		private void AddRoute(Guid ShopId, XmlNode routenode)
		{
			XmlAttributeCollection attributes = routenode.Attributes;
			XmlAttribute routeIdAttrib = attributes["ID"];
			XmlAttribute orderNumAttrib = attributes["Order"];
			XmlAttribute routeNameAttrib = attributes["Name"];
			XmlAttribute deviceTypeAttrib = attributes["DeviceType"];
			XmlAttribute rotationInputAttrib = attributes["RotationsInput"];
			XmlAttribute regimeInputAttrib = attributes["RegimeInput"];
			Guid routeId = new Guid(routeIdAttrib.Value);
			m_CmdAddRoute.Parameters.Clear();

			m_CmdAddRoute.Parameters.AddWithValue("@Id", routeId);
			m_CmdAddRoute.Parameters.AddWithValue("@Name", routeNameAttrib.Value);
			// Convert.ToBoolean accepts only "True"/"False" (case-insensitive, surrounding spaces
			// allowed); "1" or "0" would throw a FormatException.
			m_CmdAddRoute.Parameters.AddWithValue("@IsRotationsInput", Convert.ToBoolean(rotationInputAttrib.Value));
			m_CmdAddRoute.Parameters.AddWithValue("@IsRegimeInput", Convert.ToBoolean(regimeInputAttrib.Value));
			m_CmdAddRoute.Parameters.AddWithValue("@DeviceTypeId", Convert.ToInt32(deviceTypeAttrib.Value));
			m_CmdAddRoute.Parameters.AddWithValue("@OrderId", Convert.ToInt32(orderNumAttrib.Value));
			m_CmdAddRoute.Parameters.AddWithValue("@ShopId", ShopId);
			m_CmdAddRoute.ExecuteNonQuery();
			XmlNodeList routepoints = routenode.SelectNodes("RoutePoints/RoutePoint");
			for (int i = 0; i < routepoints.Count; i++)
			{
				AddRoutePoint(routeId, routepoints[i]);
			}
		}

		/// <summary>
		/// Inserts one route point. Any Transducer child is inserted first so its Id can be stored
		/// with the point; with no transducer the point stores Guid.Empty.
		/// </summary>
		private void AddRoutePoint(Guid routeId, XmlNode rpointnode)
		{
			Guid transducerId = Guid.Empty;
			XmlNodeList transducerNodes = rpointnode.SelectNodes("Transducer");
			if (transducerNodes.Count != 0)
			{
				// Only the first Transducer child is used.
				transducerId = AddRouteTransducer(transducerNodes[0]);
			}

			//New Format attribute values
			XmlAttributeCollection attributes = rpointnode.Attributes;
			// PointID, ChannelID, MachineID, RotationID, SyncChannelID and Order must all be
			// present and parseable; only SyncPointID may be missing.
			XmlAttribute orderNumAttrib = attributes["Order"];
			XmlAttribute machineIdAttrib = attributes["MachineID"];
			XmlAttribute pointIdAttrib = attributes["PointID"];
			XmlAttribute syncPointIdAttrib = attributes["SyncPointID"];
			XmlAttribute channelIdAttrib = attributes["ChannelID"];
			XmlAttribute rotationIdAttrib = attributes["RotationID"];
			XmlAttribute syncChannelIdAttrib = attributes["SyncChannelID"];

			// Cleared after AddRouteTransducer returns; that method uses its own command, so the
			// two do not disturb each other.
			m_CmdAddRoutePoint.Parameters.Clear();

			//New Format
			m_CmdAddRoutePoint.Parameters.AddWithValue("@PointId", new Guid(pointIdAttrib.Value));
			m_CmdAddRoutePoint.Parameters.AddWithValue("@ChannelId", new Guid(channelIdAttrib.Value));
			m_CmdAddRoutePoint.Parameters.AddWithValue("@MachineId", new Guid(machineIdAttrib.Value));
			m_CmdAddRoutePoint.Parameters.AddWithValue("@RouteId", routeId);
			m_CmdAddRoutePoint.Parameters.AddWithValue("@RotationId", new Guid(rotationIdAttrib.Value));
			m_CmdAddRoutePoint.Parameters.AddWithValue("@TransducerId", transducerId);
			m_CmdAddRoutePoint.Parameters.AddWithValue("@SyncChannelId", new Guid(syncChannelIdAttrib.Value));
			m_CmdAddRoutePoint.Parameters.AddWithValue("@OrderId", Convert.ToInt32(orderNumAttrib.Value));
			// A missing SyncPointID attribute is stored as Guid.Empty instead of failing.
			m_CmdAddRoutePoint.Parameters.AddWithValue("@SyncPointID", syncPointIdAttrib != null ? new Guid(syncPointIdAttrib.Value) : Guid.Empty);
			//New Format

			m_CmdAddRoutePoint.ExecuteNonQuery();
		}

		/// <summary>
		/// Inserts a transducer from its node and returns the Guid read from its ID attribute,
		/// which AddRoutePoint then stores as the point's TransducerId.
		/// </summary>
		private Guid AddRouteTransducer(XmlNode transducernode)
		{
			XmlAttributeCollection attributes = transducernode.Attributes;
			XmlAttribute transducerIdAttrib = attributes["ID"];
			XmlAttribute offsetAttrib = attributes["Offset"];
			XmlAttribute sensitivityAttrib = attributes["Sensitivity"];
			XmlAttribute serialNumAttrib = attributes["SerialNumber"];
			XmlAttribute trsModelIdAttrib = attributes["TransducerModelID"];
			Guid transducerId = new Guid(transducerIdAttrib.Value);

			m_CmdAddRouteTransducer.Parameters.Clear();
			m_CmdAddRouteTransducer.Parameters.AddWithValue("@TransducerId", transducerId);
			m_CmdAddRouteTransducer.Parameters.AddWithValue("@TrsModelId", new Guid(trsModelIdAttrib.Value));
			// Convert.ToSingle parses with the current thread culture, so a file using "." as
			// decimal separator can fail or misread on a machine whose culture uses ",".
			m_CmdAddRouteTransducer.Parameters.AddWithValue("@Sensitivity", Convert.ToSingle(sensitivityAttrib.Value));
			m_CmdAddRouteTransducer.Parameters.AddWithValue("@Offset", Convert.ToSingle(offsetAttrib.Value));
			m_CmdAddRouteTransducer.Parameters.AddWithValue("@SerialNumber", serialNumAttrib.Value);
			m_CmdAddRouteTransducer.ExecuteNonQuery();

			return transducerId;
		}

		/// <summary>
		/// Fills the eight parameters common to plain and extended online devices into whichever
		/// command is passed in, clearing it first. It does not execute the command.
		/// </summary>
		private void PrepareCommandParametersForOnlineDevice(SqlCommand command, Guid machineId, XmlNode onldnode)
		{
			XmlAttributeCollection attributes = onldnode.Attributes;
			XmlAttribute onlineDevIdAttrib = attributes["ID"];
			XmlAttribute logNumAttrib = attributes["LogicalNumber"];
			XmlAttribute serialNumAttrib = attributes["SerialNumber"];
			XmlAttribute onlineDevPortAttrib = attributes["Port"];
			XmlAttribute onlineDevSpeedAttrib = attributes["Speed"];
			XmlAttribute onlineDevAddressAttrib = attributes["Address"];
			XmlAttribute onlineDevModelIdAttrib = attributes["OnlineDeviceModelID"];
			// Clearing here means any parameters a caller adds must come after this call, not
			// before.
			command.Parameters.Clear();
			command.Parameters.AddWithValue("@Id", new Guid(onlineDevIdAttrib.Value));
			command.Parameters.AddWithValue("@SerialNumber", serialNumAttrib.Value);
			command.Parameters.AddWithValue("@Port", Convert.ToInt32(onlineDevPortAttrib.Value));
			command.Parameters.AddWithValue("@Speed", Convert.ToInt32(onlineDevSpeedAttrib.Value));
			command.Parameters.AddWithValue("@Address", Convert.ToInt32(onlineDevAddressAttrib.Value));
			command.Parameters.AddWithValue("@ModelId", new Guid(onlineDevModelIdAttrib.Value));
			command.Parameters.AddWithValue("@MachineId", machineId);
			command.Parameters.AddWithValue("@LogicalNumber", Convert.ToInt32(logNumAttrib.Value));
		}

		/// <summary>
		/// A plain online device needs only the shared parameter set.
		/// </summary>
		private void AddOnlineDevice(Guid machineId, XmlNode onldnode)
		{
			PrepareCommandParametersForOnlineDevice(m_CmdAddOnlineDevice, machineId, onldnode);
			m_CmdAddOnlineDevice.ExecuteNonQuery();
		}

		/// <summary>
		/// Extended devices take the shared set plus DNS name, TCP port and FTP port. The extra
		/// parameters must be added after PrepareCommandParametersForOnlineDevice, because that
		/// call clears the command.
		/// </summary>
		private void AddExtendedOnlineDevice(Guid machineId, XmlNode onldnode)
		{
			PrepareCommandParametersForOnlineDevice(m_CmdAddExtendedOnlineDevice, machineId, onldnode);
			XmlAttributeCollection attributes = onldnode.Attributes;
			XmlAttribute DNSNameAttrib = attributes["DNS_Name"];
			XmlAttribute TCPPortAttrib = attributes["TCP_Port"];
			XmlAttribute FTPPortAttrib = attributes["FTP_Port"];
			// All three extra attributes are required; a missing one makes `.Value` throw on null.
			m_CmdAddExtendedOnlineDevice.Parameters.AddWithValue("@DNS_NAME", DNSNameAttrib.Value);
			m_CmdAddExtendedOnlineDevice.Parameters.AddWithValue("@TCP_PORT", Convert.ToInt32(TCPPortAttrib.Value));
			m_CmdAddExtendedOnlineDevice.Parameters.AddWithValue("@FTP_PORT", Convert.ToInt32(FTPPortAttrib.Value));
			m_CmdAddExtendedOnlineDevice.ExecuteNonQuery();			
		}

		/// <summary>
		/// Inserts one slide bearing record for a point on the machine. Gap is sent as the
		/// CLEARANCE parameter, and InverseValue must be an integer string that fits in Int16.
		/// </summary>
		private void AddMachineBearings(Guid machineId, XmlNode onldnode)
		{
			XmlAttributeCollection attributes = onldnode.Attributes;
			XmlAttribute pointIdAttrib = attributes["PointID"];
			XmlAttribute gapAttrib = attributes["Gap"];
			XmlAttribute TransducerValue1 = attributes["TransducerValue1"];
			XmlAttribute TransducerValue2 = attributes["TransducerValue2"];
			XmlAttribute inverseValue = attributes["InverseValue"];

			m_CmdAddMachineBearings.Parameters.Clear();
			m_CmdAddMachineBearings.Parameters.AddWithValue("@POINT_ID", new Guid(pointIdAttrib.Value));
			m_CmdAddMachineBearings.Parameters.AddWithValue("@CLEARANCE", Convert.ToSingle(gapAttrib.Value));
			m_CmdAddMachineBearings.Parameters.AddWithValue("@TRNS_REF_VALUE_1", Convert.ToSingle(TransducerValue1.Value));
			m_CmdAddMachineBearings.Parameters.AddWithValue("@TRNS_REF_VALUE_2", Convert.ToSingle(TransducerValue2.Value));
			m_CmdAddMachineBearings.Parameters.AddWithValue("@INVERSE_TRNS_VALUES", Convert.ToInt16(inverseValue.Value));
			m_CmdAddMachineBearings.Parameters.AddWithValue("@MACHINE_ID", machineId);

			m_CmdAddMachineBearings.ExecuteNonQuery();
		}

		/// <summary>
		/// Replaces the rolling bearings of one point: existing rows for this point and machine are
		/// deleted, then each RollingBearing child is inserted.
		/// </summary>
		private void AddMachineRollingBearings(Guid machineId, XmlNode onldnode)
		{
			XmlAttributeCollection attributes = onldnode.Attributes;
			XmlAttribute pointIdAttrib = attributes["PointID"];

			XmlNodeList bearingNodes = onldnode.SelectNodes("RollingBearing");
			// The delete runs only when at least one RollingBearing child exists, so an empty
			// RollingBearingData element leaves existing rows untouched. For the same reason,
			// PointID is read only in that case.
			if (bearingNodes.Count > 0)
			{
				m_CmdDeleteMachineRollingBearings.Parameters.Clear();
				m_CmdDeleteMachineRollingBearings.Parameters.AddWithValue("@POINT_ID", new Guid(pointIdAttrib.Value));
				m_CmdDeleteMachineRollingBearings.Parameters.AddWithValue("@MACHINE_ID", machineId);
				// Deleting before inserting makes a repeated import of the same point replace its
				// bearings instead of adding duplicates.
				m_CmdDeleteMachineRollingBearings.ExecuteNonQuery();
			}
			for (int i = 0; i < bearingNodes.Count; i++)
			{
				// PointID is parsed again for each bearing; the result is the same Guid every
				// time.
				AddMachineRollingBearing(machineId, new Guid(pointIdAttrib.Value), bearingNodes[i]);
			}
		}

		/// <summary>
		/// Inserts one rolling bearing row for the given point and machine. Every attribute read
		/// here is required, and numeric ones are parsed with the current culture.
		/// </summary>
		private void AddMachineRollingBearing(Guid machineId, Guid pointID, XmlNode onldnode)
		{
			XmlAttributeCollection attributes = onldnode.Attributes;
			XmlAttribute nameAttrib = attributes["Name"];
			XmlAttribute manufacturerAttrib = attributes["Manufacturer"];
			XmlAttribute typeAttrib = attributes["Type"];
			XmlAttribute sourceAttrib = attributes["Source"];
			XmlAttribute BPFIAttrib = attributes["BPFI"];
			XmlAttribute BPFOAttrib = attributes["BPFO"];
			XmlAttribute BSFAttrib = attributes["BSF"];
			XmlAttribute FTFAttrib = attributes["FTF"];
			XmlAttribute additionalNameAttrib = attributes["AdditionalName"];
			XmlAttribute commentsAttrib = attributes["Comments"];
			XmlAttribute innerRingDiameterAttrib = attributes["InnerRingDiameter"];
			XmlAttribute outerRingDiameterAttrib = attributes["OuterRingDiameter"];
			XmlAttribute contactAngleAttrib = attributes["ContactAngle"];
			XmlAttribute rollingElementsDiameterAttrib = attributes["RollingElementsDiameter"];
			XmlAttribute rollingElementsNumberAttrib = attributes["RollingElementsNumber"];
			XmlAttribute rotationNumberAttrib = attributes["RotationNumber"];

			m_CmdAddMachineRollingBearings.Parameters.Clear();
			m_CmdAddMachineRollingBearings.Parameters.AddWithValue("@POINT_ID", pointID);
			m_CmdAddMachineRollingBearings.Parameters.AddWithValue("@MACHINE_ID", machineId);
			m_CmdAddMachineRollingBearings.Parameters.AddWithValue("@NAME", nameAttrib.Value);
			m_CmdAddMachineRollingBearings.Parameters.AddWithValue("@MANUFACTURER_NAME", manufacturerAttrib.Value);
			m_CmdAddMachineRollingBearings.Parameters.AddWithValue("@ROLLING_BEARING_TYPE_NAME", typeAttrib.Value);
			m_CmdAddMachineRollingBearings.Parameters.AddWithValue("@SOURCE", sourceAttrib.Value);
			m_CmdAddMachineRollingBearings.Parameters.AddWithValue("@BPFI", Convert.ToSingle(BPFIAttrib.Value));
			m_CmdAddMachineRollingBearings.Parameters.AddWithValue("@BPFO", Convert.ToSingle(BPFOAttrib.Value));
			m_CmdAddMachineRollingBearings.Parameters.AddWithValue("@BSF", Convert.ToSingle(BSFAttrib.Value));
			m_CmdAddMachineRollingBearings.Parameters.AddWithValue("@FTF", Convert.ToSingle(FTFAttrib.Value));
			m_CmdAddMachineRollingBearings.Parameters.AddWithValue("@ADDITIONAL_NAME", additionalNameAttrib.Value);
			m_CmdAddMachineRollingBearings.Parameters.AddWithValue("@COMMENT", commentsAttrib.Value);
			m_CmdAddMachineRollingBearings.Parameters.AddWithValue("@INNER_RING_DIAMETER", Convert.ToSingle(innerRingDiameterAttrib.Value));
			m_CmdAddMachineRollingBearings.Parameters.AddWithValue("@OUTER_RING_DIAMETER", Convert.ToSingle(outerRingDiameterAttrib.Value));
			m_CmdAddMachineRollingBearings.Parameters.AddWithValue("@CONTACT_ANGLE", Convert.ToSingle(contactAngleAttrib.Value));
			m_CmdAddMachineRollingBearings.Parameters.AddWithValue("@ROLLING_ELEMENTS_DIAMETER", Convert.ToSingle(rollingElementsDiameterAttrib.Value));
			m_CmdAddMachineRollingBearings.Parameters.AddWithValue("@ROLLING_ELEMENTS_NUMBER", Convert.ToSingle(rollingElementsNumberAttrib.Value));
			// RotationNumber must be an integer string that fits in Int16, for example "1"; a
			// value such as "1.0" throws a FormatException.
			m_CmdAddMachineRollingBearings.Parameters.AddWithValue("@ROTATION_NUMBER", Convert.ToInt16(rotationNumberAttrib.Value));
			
			m_CmdAddMachineRollingBearings.ExecuteNonQuery();
		}

		/// <summary>
		/// Inserts the shop server record for a shop with a newly generated Guid, so its identity
		/// changes on every import of the same file. Only the Address attribute is read.
		/// </summary>
		private void AddShopServer(Guid shopid, XmlNode shsnode)
		{
			XmlAttributeCollection attributes = shsnode.Attributes;
			XmlAttribute addressAttrib = attributes["Address"];
			m_CmdAddShopServer.Parameters.Clear();
			m_CmdAddShopServer.Parameters.AddWithValue("@SHOP_SERVER_ID", Guid.NewGuid());
			m_CmdAddShopServer.Parameters.AddWithValue("@ADDRESS", addressAttrib.Value);
			m_CmdAddShopServer.Parameters.AddWithValue("@SHOP_ID", shopid);

			m_CmdAddShopServer.ExecuteNonQuery();
		}
		#endregion

		#region Export (Analog Export)

		/// <summary>
		/// Writes one ParameterProperties element. Enum-valued properties and the signal type are
		/// written as their integer values, not their names.
		/// </summary>
		private void WriteParameterPropertiesToFile(XmlWriter writer, ParameterProperties props, SignalTypes signalType)
		{
			writer.WriteStartElement("ParameterProperties");
			// Format "D" gives the hyphenated 36-character form, for example
			// 00000000-0000-0000-0000-000000000000, which is then uppercased.
			writer.WriteAttributeString("ID", props.Identifier.ToString("D").ToUpper());
			writer.WriteAttributeString("Order", props.OrderNumer.ToString());
			writer.WriteAttributeString("Name", props.Name); 
			writer.WriteAttributeString("SignalType", ((int)signalType).ToString());
			writer.WriteAttributeString("ValueType", ((int)props.ParameterValueType).ToString());
			writer.WriteAttributeString("DataType", ((int)props.DataType).ToString());
			writer.WriteAttributeString("DataSize", ((int)props.DataSize).ToString());
			writer.WriteAttributeString("UnitID", ((int)props.UnitType).ToString());
			// bool.ToString writes "True" or "False".
			writer.WriteAttributeString("Calculated", props.IsCalculated.ToString()); 
			writer.WriteEndElement();	//ParameterProperties
		}

		/// <summary>
		/// Convenience overload for callers with no signal type; it writes SignalTypes.None.
		/// </summary>
		private void WriteParameterPropertiesToFile(XmlWriter writer, ParameterProperties props)
		{
			//SignalTypes.None - default
			WriteParameterPropertiesToFile(writer, props, SignalTypes.None);
		}

		/// <summary>
		/// Writes a Regions element with one Region per entry. An empty list writes nothing, not
		/// even an empty Regions element.
		/// </summary>
		private void WriteRegionsToFile(XmlWriter writer, List<ParamRegionDO> regions)
		{
			if (regions.Count > 0)
			{
				writer.WriteStartElement("Regions");
				ParamRegionProperties regProps;	//base class
				AbsDiffParamRegionProperties absDiffRegProps;
				RelDiffParamRegionProperties relDiffRegProps;
				foreach (ParamRegionDO reg in regions)
				{
					//props
					regProps = reg.Properties;
					writer.WriteStartElement("Region");
					// Each Region starts with the shared ParameterProperties element, written
					// through the overload that supplies SignalTypes.None.
					WriteParameterPropertiesToFile(writer, regProps);	//base method
					writer.WriteStartElement("RegionProperties");
					writer.WriteAttributeString("RegionType", ((int)regProps.ParamRegionType).ToString());
					// Each alarm and warning level is written only when its Have flag is set, so a
					// reader must treat a missing attribute as "no level".
					if (regProps.HaveHighAlarmLevel)
					{
						writer.WriteAttributeString("HighAlarmLevel", regProps.HighAlarmLevel.ToString());
					}
					if (regProps.HaveLowAlarmLevel)
					{
						writer.WriteAttributeString("LowAlarmLevel", regProps.LowAlarmLevel.ToString());
					}
					if (regProps.HaveHighWarningLevel)
					{
						writer.WriteAttributeString("HighWarningLevel", regProps.HighWarningLevel.ToString());
					}
					if (regProps.HaveLowWarningLevel)
					{
						writer.WriteAttributeString("LowWarningLevel", regProps.LowWarningLevel.ToString());
					}
					//RP if absolute range or difference between range and value
					switch (regProps.ParamRegionType)
					{
						case ParamRegionTypes.ParamAbsDiffRegion:
							// The cast uses `as`, so Properties must be of the subclass that
							// matches ParamRegionType; otherwise the variable is null and reading
							// TimeInterval throws.
							absDiffRegProps = regProps as AbsDiffParamRegionProperties;
							writer.WriteAttributeString("TimeInterval", absDiffRegProps.TimeInterval.ToString());
							break;
						case ParamRegionTypes.ParamRelDiffRegion:
							relDiffRegProps = regProps as RelDiffParamRegionProperties;
							writer.WriteAttributeString("TimeInterval", relDiffRegProps.TimeInterval.ToString());
							break;
						// Absolute regions and any region type not listed here get no TimeInterval
						// attribute.
						case ParamRegionTypes.ParamAbsolutRegion:
							//No AbsDiff - only base class RP
							break;
					}
					// Closes RegionProperties; the next WriteEndElement closes Region, so the two
					// calls must stay in this order.
					writer.WriteEndElement();

					writer.WriteEndElement();
				}
				writer.WriteEndElement();	//Regions
			}
		}

		/// <summary>
		/// Returns the first parameter whose ParameterValueType equals valueType. Returns null when
		/// the list is null or no entry matches, so callers must check for null.
		/// </summary>
		private static CalcParameterDO FindCalcParameter(List<CalcParameterDO> parameters, ValueTypes valueType)
		{
			if (parameters == null)
			{
				return null;
			}

			for (int i = 0; i < parameters.Count; i++)
			{
				if (parameters[i].Properties.ParameterValueType == valueType)
				{
					return parameters[i];
				}
			}

			return null;
		}

		/// <summary>
		/// Reads the database version, notation type and locale from m_dbConn and writes them with
		/// the file signature as the Header element. It reports progress at the start and at the
		/// end of the range [progressValueMin, progressValueMax].
		/// </summary>
		private void WriteHeader(XmlWriter writer, float progressValueMin, float progressValueMax)
		{
			//100% subprocess
			float progressValueDiff = progressValueMax - progressValueMin;
			// Amount of progress per percent of this step. For min 10 and max 30: diff 20 and 0.2
			// per percent.
			float progressValueMin100 = progressValueDiff/100.0f;

			float progressValueMin10 = progressValueMin100;
			float progressValue = 0;
			// At the start progressValue is 0, so with min 10 and max 30 this reports 0 × 0.2 + 10
			// = 10.
			int progressValueCurrent = Convert.ToInt32(progressValueMin10 * progressValue + progressValueMin);
			FireProgressChanged(progressValueCurrent);
			// The three queries use m_dbConn directly, so the connection must already be open when
			// this method is called.
			SqlCommand cmdGetDBVersion = new SqlCommand(
				@"
                SELECT TOP 1 DBVERSION_NUM
                FROM TVERSION_INFO", m_dbConn);
			SqlCommand cmdGetNotationTypeId = new SqlCommand(
				@"
                SELECT TOP 1 NOTATION_TYPE_ID
                FROM TNOTATION_CURRENT", m_dbConn);
			SqlCommand cmdGetLocaleId = new SqlCommand(
				@"
                SELECT TOP 1 LOCALE_ID
                FROM TLOCALE_INFO", m_dbConn);
			
			int dbVersion;
			int notationTypeId;
			int localeId;
			try
			{
				// Each ExecuteScalar result is unboxed to int. An empty table returns null and the
				// cast throws; a non-int column throws an InvalidCastException.
				dbVersion = (int)cmdGetDBVersion.ExecuteScalar();
				notationTypeId = (int)cmdGetNotationTypeId.ExecuteScalar();
				localeId = (int)cmdGetLocaleId.ExecuteScalar();
			}
			finally
			{
				// The finally block disposes all three commands even if a query or cast throws.
				// The exception still propagates, and no Header is written.
				cmdGetDBVersion.Dispose();
				cmdGetNotationTypeId.Dispose();
				cmdGetLocaleId.Dispose();
			}

			writer.WriteStartElement("Header");
			writer.WriteAttributeString("Signature", m_fileSignature);
			writer.WriteAttributeString("Version", dbVersion.ToString());
			// The compatible major and minor versions are fixed constants, unlike Version, which
			// comes from the database.
			writer.WriteAttributeString("CompatibleVersion", 3.ToString());
			writer.WriteAttributeString("CompatibleMinorVersion", 0.ToString());
			writer.WriteAttributeString("Notation", notationTypeId.ToString());
			writer.WriteAttributeString("LocaleId", localeId.ToString());
			writer.WriteEndElement();

			//100%
			progressValue = 100;
			// At 100 percent, with min 10 and max 30, this reports 100 × 0.2 + 10 = 30, exactly
			// the end of the range.
			progressValueCurrent = Convert.ToInt32(progressValueMin10 * progressValue + progressValueMin);
			FireProgressChanged(progressValueCurrent);
		}
		#endregion
	}
}
