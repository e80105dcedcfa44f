/*
 * Runs a GetTrendConverterCfgOperation synchronously and hands back its result as an
 * ITrendConverterCfg. The executor keeps the context object, the data dispatcher and the client
 * handler that each run needs, and it creates a fresh operation for every call.
 */
using System;

using Zenledor.DeviceDataConverters;
using Zenledor.VDFObjects;
using Zenledor.VDEConnectivity;


namespace Zenledor.VDESrv.RT
{
    internal class Executor_GetTrendConverterCfgOperation
    {
        private readonly IDCObject_MainProperties m_ContextObject;
        private readonly IDataDispatcher m_Dispatcher;
        private readonly ClientHandler m_CurrentClientHandler;

        public Executor_GetTrendConverterCfgOperation(
            IDCObject_MainProperties contextObject, IDataDispatcher dispatcher, ClientHandler currentClientHandler)
        {
            m_ContextObject = contextObject;
            m_Dispatcher = dispatcher;
            m_CurrentClientHandler = currentClientHandler;
        }

        public ITrendConverterCfg GetConfigFor(Guid deviceId)
        {
            Object result;

            // The operation has no parent and is disposed by the using block even if execution
            // throws, in which case no result is returned.
            using (GetTrendConverterCfgOperation op =
                new GetTrendConverterCfgOperation(null, m_ContextObject, deviceId))
            {
                // The steps must run in this order: Initialize supplies the dispatcher and client,
                // ExecuteOperation fills the configuration, and GetResult then reads it.
                op.Initialize(m_Dispatcher, m_CurrentClientHandler);
                op.ExecuteOperation(null);
                op.GetResult(out result);
            }
            // GetResult stores a TrendConverterCfg, so this cast succeeds for the object this
            // operation produces.
            return  (ITrendConverterCfg)result;
        }
    }
}
