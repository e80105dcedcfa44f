/*
 * Reads routes with their points, channels and transducers. The scope is one shop, a plant or an
 * organization, and routes can be filtered by the device type of a portable device.
 * DeviceConnectionParameters is filled through PropertiesFactory from the client's reference data.
 * The first query loads the routes into a list and a dictionary. The second query reads link rows
 * sorted by route and order number and groups consecutive rows into points. GetRouteErrorMessage
 * is a static helper that runs on the caller's command.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Reads routes (TROUTES) with their points and channels (TROUTE_CHANNEL_LINKS) and the
    /// transducers of the channels, as SetRoutesOperation writes them: the routes of one shop, or
    /// for loading into a portable device the routes of a shop, of every shop of a plant or of an
    /// organization that the device can take (its device type, unless the device takes routes
    /// of all devices).
    /// </summary>
    internal class GetRoutesOperation : BaseOperation
    {
        /// <summary>
        /// The connection parameters of the portable device the routes are read for, filled from
        /// the RefTableDataObject of this type the client sends.
        /// </summary>
        public class DeviceConnectionParameters
        {
            /// <summary>
            /// Compared with each route's DeviceTypeID unless UseRoutesForAllDevices is true.
            /// </summary>
            public int DeviceType { get; set; }
            public uint ProgramVersion { get; set; }
            public uint SerialNumber { get; set; }
            public bool UseRoutesForAllDevices { get; set; }
        }

        /// <summary>
        /// Fills an instance of a type from property values by property name.
        /// </summary>
        private sealed class PropertiesFactory : IDataObjectFactory
        {
            /// <summary>
            /// Activator.CreateInstance needs a parameterless constructor; names with no writable
            /// property are skipped. Convert.ChangeType throws for a value it cannot convert, such
            /// as a negative number for a uint property.
            /// </summary>
            public object CreateInstanceFrom(Type instanceType, IEnumerable<KeyValuePair<string, object>> valuesByPropertyNames)
            {
                object result = Activator.CreateInstance(instanceType);
                foreach (KeyValuePair<string, object> value in valuesByPropertyNames)
                {
                    PropertyInfo property = instanceType.GetProperty(value.Key);
                    if (property != null && property.CanWrite)
                        property.SetValue(result, Convert.ChangeType(value.Value, property.PropertyType), null);
                }
                return result;
            }
        }

        /// <summary>
        /// Guid.Empty means an id that was not given; AddGuidParameter sends it as SQL NULL.
        /// </summary>
        private readonly Guid m_OrganizationId;
        private readonly Guid m_PlantId;
        private readonly Guid m_ShopId;
        private readonly RefTableDataObjects m_DeviceParams;
        private RouteDO[] m_Routes = new RouteDO[0];

        /// <summary>
        /// This constructor passes no device parameters, so every route of the shop is returned.
        /// </summary>
        public GetRoutesOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid shopId)
            : this(parentOperation, contextObject, Guid.Empty, Guid.Empty, shopId, null)
        {
        }

        public GetRoutesOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,
            Guid organisationId, Guid plantId, Guid shopId, RefTableDataObjects deviceParams)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetRoutesOperation");
            m_OrganizationId = organisationId;
            m_PlantId = plantId;
            m_ShopId = shopId;
            m_DeviceParams = deviceParams;
            m_OperationAction = OperationActionType.StructRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            try
            {
                DeviceConnectionParameters device = null;
                if (m_DeviceParams != null)
                {
                    // Only the first instance is used; with none, device stays null and no device
                    // filter applies.
                    foreach (object instance in m_DeviceParams.CreateInstancesFor(typeof(DeviceConnectionParameters), new PropertiesFactory()))
                    {
                        device = (DeviceConnectionParameters)instance;
                        break;
                    }
                }

                List<RouteDO> routes = new List<RouteDO>();
                Dictionary<Guid, RouteDO> routesById = new Dictionary<Guid, RouteDO>();
                // The shop is used when given, otherwise the plant, otherwise the organization; if
                // all three ids are Guid.Empty, no row matches.
                using (SqlCommand cmd = new SqlCommand(
                    @"SELECT R.ROUTE_ID, R.NAME, R.IS_ROTATIONS_INPUT, R.IS_REGIME_INPUT, R.DEVICE_TYPE_ID, R.ORDER_ID, R.IS_SEND_MAIL
                        FROM TROUTES(NOLOCK) R
                            JOIN TSHOPS(NOLOCK) S ON S.SHOP_ID = R.SHOP_ID
                            JOIN TPLANTS(NOLOCK) P ON P.PLANT_ID = S.PLANT_ID
                        WHERE (@ShopId IS NOT NULL AND R.SHOP_ID = @ShopId)
                            OR (@ShopId IS NULL AND @PlantId IS NOT NULL AND S.PLANT_ID = @PlantId)
                            OR (@ShopId IS NULL AND @PlantId IS NULL AND P.ORGANIZATION_ID = @OrganizationId)
                        ORDER BY R.ORDER_ID", m_SQLConnection))
                {
                    // Typed UniqueIdentifier parameters let a NULL value take part in the IS NULL
                    // tests of the query.
                    AddGuidParameter(cmd, "@ShopId", m_ShopId);
                    AddGuidParameter(cmd, "@PlantId", m_PlantId);
                    AddGuidParameter(cmd, "@OrganizationId", m_OrganizationId);
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            RouteDO route = new RouteDO();
                            route.Properties.Identifier = reader.GetGuid(0);
                            route.Properties.Name = reader.IsDBNull(1) ? string.Empty : reader.GetString(1);
                            // Convert.ToBoolean treats any nonzero number as true; NULL gives
                            // false.
                            route.Properties.IsRotationsInput = !reader.IsDBNull(2) && Convert.ToBoolean(reader.GetValue(2));
                            route.Properties.IsRegimeInput = !reader.IsDBNull(3) && Convert.ToBoolean(reader.GetValue(3));
                            route.Properties.DeviceTypeID = reader.IsDBNull(4) ? (DataSourceTypes)VDFBaseDTO.UndefinedValueINT : (DataSourceTypes)Convert.ToInt32(reader.GetValue(4));
                            route.Properties.OrderNumer = reader.IsDBNull(5) ? 0 : Convert.ToInt32(reader.GetValue(5));
                            route.Properties.IsAutoSendRouteFile = !reader.IsDBNull(6) && Convert.ToBoolean(reader.GetValue(6));
                            // A filtered-out route is left out of routesById too, so its link rows
                            // are skipped below.
                            if (device != null && !device.UseRoutesForAllDevices && (int)route.Properties.DeviceTypeID != device.DeviceType)
                                continue;
                            routes.Add(route);
                            routesById[route.Properties.Identifier] = route;
                        }
                    }
                }

                // This query reads the links of every route in the table; the dictionary lookup
                // keeps only rows of routes loaded above.
                using (SqlCommand cmd = new SqlCommand(
                    @"SELECT RCL.ROUTE_ID, RCL.ORDER_ID, RCL.MACHINE_ID, RCL.POINT_ID, RCL.ROTATION_ID,
                            RCL.CHANNEL_SETTING_ID, RCL.SYNC_POINT_ID, RCL.SYNC_CHANNEL_ID,
                            T.TRANSDUCER_ID, T.TRANSDUCER_MODEL_ID, T.SENSITIVITY, T.OFFSET, T.SERIAL_NUMBER
                        FROM TROUTE_CHANNEL_LINKS(NOLOCK) RCL
                            LEFT OUTER JOIN TTRANSDUCERS(NOLOCK) T ON T.TRANSDUCER_ID = RCL.TRANSDUCER_ID
                        ORDER BY RCL.ROUTE_ID, RCL.ORDER_ID", m_SQLConnection))
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    // These persist across rows, so a point collects channels until its key
                    // changes.
                    RoutePointDO point = null;
                    Guid pointRoute = Guid.Empty;
                    while (reader.Read())
                    {
                        RouteDO route;
                        Guid routeId = reader.GetGuid(0);
                        if (!routesById.TryGetValue(routeId, out route))
                            continue;
                        int orderId = Convert.ToInt32(reader.GetValue(1));
                        Guid machineId = GetGuid(reader, 2);
                        Guid pointId = GetGuid(reader, 3);
                        // Channels of one point follow each other under the point's route number.
                        if (point == null || pointRoute != routeId || point.RoutePointNumber != orderId ||
                            point.MachineId != machineId || point.PointId != pointId)
                        {
                            point = new RoutePointDO();
                            point.RoutePointNumber = orderId;
                            point.MachineId = machineId;
                            point.PointId = pointId;
                            // The rotation is taken from the first row of the point only.
                            point.RotationId = GetGuid(reader, 4);
                            route.Points.Add(point);
                            pointRoute = routeId;
                        }
                        RouteChannelDO channel = new RouteChannelDO();
                        channel.ChannelId = GetGuid(reader, 5);
                        channel.SyncPointId = GetGuid(reader, 6);
                        channel.SyncChannelId = GetGuid(reader, 7);
                        // The outer join leaves the transducer columns NULL when a channel has
                        // none, and then ChannelTransducer is not set.
                        if (!reader.IsDBNull(8))
                        {
                            Transducer transducer = new Transducer();
                            transducer.Identifier = reader.GetGuid(8);
                            transducer.Model = new TransducerModel();
                            transducer.Model.Identifier = GetGuid(reader, 9);
                            transducer.Sensitivity = reader.IsDBNull(10) ? 0f : Convert.ToSingle(reader.GetValue(10));
                            transducer.Offset = reader.IsDBNull(11) ? 0f : Convert.ToSingle(reader.GetValue(11));
                            transducer.SerialNumber = reader.IsDBNull(12) ? string.Empty : reader.GetString(12);
                            channel.ChannelTransducer = transducer;
                        }
                        channel.ResetChanges();
                        point.Channels.Add(channel);
                    }
                }

                // The change state is reset only after every channel is attached, so the loading
                // itself does not count as an edit.
                foreach (RouteDO route in routes)
                {
                    foreach (RoutePointDO routePoint in route.Points)
                        routePoint.ResetChanges();
                    route.Properties.ResetChangeFlag();
                    route.ResetChanges();
                }
                m_Routes = routes.ToArray();
            }
            catch (Exception ex)
            {
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
        }

        /// <summary>
        /// Formats a message about a route with the route name ({0}) and the path
        /// organization\plant\shop of its shop ({1}), read with the given command (its connection
        /// and transaction); a route not stored yet gets an empty path.
        /// </summary>
        public static string GetRouteErrorMessage(string format, RouteDO route, SqlCommand command)
        {
            // The path stays empty when the route has no stored row, because ExecuteScalar then
            // returns null.
            string path = string.Empty;
            // The caller's command text and parameters are replaced, so the command cannot be
            // reused afterwards for its earlier statement.
            command.CommandText =
                @"SELECT O.NAME + '\' + P.NAME + '\' + S.NAME
                    FROM TROUTES R
                        INNER JOIN TSHOPS S ON S.SHOP_ID = R.SHOP_ID
                        INNER JOIN TPLANTS P ON P.PLANT_ID = S.PLANT_ID
                        INNER JOIN TORGANIZATIONS O ON O.ORGANIZATION_ID = P.ORGANIZATION_ID
                    WHERE R.ROUTE_ID = @RouteID";
            // Clearing first removes earlier parameters, so @RouteID is the only one sent.
            command.Parameters.Clear();
            command.Parameters.AddWithValue("@RouteID", route.Properties.Identifier);
            object result = command.ExecuteScalar();
            if (result != null && result != DBNull.Value)
                path = (string)result;
            // With the format "Route {0} in {1}", route R1 gives "Route R1 in Org\Plant\Shop".
            return string.Format(format, route.Properties.Name, path);
        }

        private static void AddGuidParameter(SqlCommand cmd, string name, Guid value)
        {
            // Guid.Empty is sent as NULL, which is what the route query tests for.
            cmd.Parameters.Add(new SqlParameter(name, SqlDbType.UniqueIdentifier)).Value =
                value == Guid.Empty ? (object)DBNull.Value : value;
        }

        private static Guid GetGuid(SqlDataReader reader, int index)
        {
            // NULL becomes Guid.Empty for the optional ids of the link rows.
            return reader.IsDBNull(index) ? Guid.Empty : reader.GetGuid(index);
        }

        /// <summary>
        /// The array is always returned; false means there are no routes.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            // The array is always returned; false means no route matched the scope and device
            // filter.
            Result = m_Routes;
            return m_Routes.Length != 0;
        }
    }
}
