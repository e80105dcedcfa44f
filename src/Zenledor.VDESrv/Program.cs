/*
 * Entry point of the service process. It enables trace auto-flush and hands the installed culture
 * to CryptingServerChannelSinkProvider.Ci and to the main thread. It then turns remoting custom
 * errors off and passes a VDEService to ServiceBase.Run, which blocks while the service runs.
 */
using System.Diagnostics;
using System.Globalization;
using System.ServiceProcess;
using System.Threading;
using System.Runtime.Remoting;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv
{
    static class Program
    {
        static void Main()
        {
            Trace.AutoFlush = true;

            CultureInfo currentCulture = CommonLocaleInfo.GetVdeInstalledCulture();

            CryptingServerChannelSinkProvider.Ci = currentCulture;

            //Set CurrentCulture and CurrenUICulture
            Thread.CurrentThread.CurrentCulture = currentCulture;
            Thread.CurrentThread.CurrentUICulture = currentCulture;

            //Enable detailed error in Remoting
            RemotingConfiguration.CustomErrorsMode = CustomErrorsModes.Off;

            ServiceBase.Run(new VDEService());
        }
    }
}
