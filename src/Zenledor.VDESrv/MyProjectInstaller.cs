/*
 * Registers the process as an automatically started Windows service named VDEServer that runs
 * under LocalSystem. The constructor prepares thread culture and event logs, then builds both
 * installers. Install then adds a demo database and an RB catalog. OnAfterInstall sets the
 * service's failure recovery through sc. Uninstall removes the catalog before the base uninstall
 * removes the service.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;
using System.Threading;
using Zenledor.VDECommon;
using System.Diagnostics;

namespace Zenledor.VDESrv
{
    [RunInstaller(true)]
    public class MyProjectInstaller : System.Configuration.Install.Installer
    {
        /// <summary>
        /// Argument template for the sc failure command: {0} is the service name, {1} the reset
        /// period, and {2} to {4} the delays of the three actions. With the constants below it
        /// becomes: failure "VDEServer" reset= 30 actions= restart/5000/restart/5000/nothing/5000.
        /// </summary>
        private const string ARGUMENTS_FOR_RECOVERY = "failure \"{0}\" reset= {1} actions= restart/{2}/restart/{3}/nothing/{4}";
        private const int TIMEOUT_RESET_COUNT_FAILURE = 30;
        private const int TIMEOUT_BEFORE_START_COMMAND = 5000;

        private readonly ServiceInstaller serviceInstaller1;
        private readonly ServiceProcessInstaller processInstaller;

        public MyProjectInstaller()
        {
            processInstaller = new ServiceProcessInstaller();
            serviceInstaller1 = new ServiceInstaller();

            // The installed culture is applied to this thread before the description resource
            // string is looked up below.
            var currentCulture = CommonLocaleInfo.GetVdeInstalledCulture();

            Thread.CurrentThread.CurrentCulture = currentCulture;
            Thread.CurrentThread.CurrentUICulture = currentCulture;

            VDEventLogsProvider.EventLogs = new VDEventLogs();

            // Service will run under system account
            processInstaller.Account = ServiceAccount.LocalSystem;

            // Service will have Automatic start type
            serviceInstaller1.StartType = ServiceStartMode.Automatic;
            serviceInstaller1.ServiceName = "VDEServer";
            serviceInstaller1.DisplayName = "VDEServer";
            serviceInstaller1.Description = ResourceLoaderStr.GetString("VDEServer_Description");

            // Both installers go into Installers, so the base Install and Uninstall calls process
            // them.
            Installers.Add(serviceInstaller1);
            Installers.Add(processInstaller);
        }

        public override void Install(System.Collections.IDictionary stateSaver)
        {
            base.Install(stateSaver);

            // These two steps run only after the base install has succeeded. An exception from
            // either one propagates out of Install.
            DemoDBInstaller.InstallDemoDB();

            RBCatalogInstaller.InstallRBCatalog();
        }

        protected override void OnAfterInstall(System.Collections.IDictionary savedState)
        {
            base.OnAfterInstall(savedState);

            SetRecoveryOptions(serviceInstaller1.ServiceName);
        }

        public override void Uninstall(System.Collections.IDictionary savedState)
        {
            // The catalog is removed before the base uninstall, the reverse of the order Install
            // uses.
            RBCatalogInstaller.UninstallRBCatalog();

            base.Uninstall(savedState);
        }

        /// <summary>
        /// Runs sc with a hidden window and waits for it to finish. A nonzero exit code throws
        /// InvalidOperationException, which makes OnAfterInstall fail.
        /// </summary>
        private void SetRecoveryOptions(string serviceName)
        {
            int exitCode;

            using (Process process = new Process())
            {
                ProcessStartInfo startInfo = process.StartInfo;

                startInfo.FileName = "sc";
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                // tell Windows that the service should restart if it fails
                startInfo.Arguments =
                    String.Format(ARGUMENTS_FOR_RECOVERY, serviceName,TIMEOUT_RESET_COUNT_FAILURE,
                        TIMEOUT_BEFORE_START_COMMAND, TIMEOUT_BEFORE_START_COMMAND, TIMEOUT_BEFORE_START_COMMAND);

                process.Start();
                process.WaitForExit();

                // ExitCode is read inside the using block because the Process object is disposed
                // when the block ends.
                exitCode = process.ExitCode;
            }

            if (exitCode != 0)
            {
                throw new InvalidOperationException();
            }
        }
    }
}
