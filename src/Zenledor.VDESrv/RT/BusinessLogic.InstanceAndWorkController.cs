/*
 * Holds the single shared BusinessLogic instance and a small flag object that the
 * periodic-operations conveyor polls to learn whether it should stop. The interrupt and resume
 * calls set the flag, and IsNeedToInterrupt reads it.
 */
using Zenledor.VDEFacade;
using Zenledor.VDECommon;
using Zenledor.OnlineDevices;


using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.DeviceDataConverters;

namespace Zenledor.VDESrv.RT {
    partial class BusinessLogic {
        public static readonly BusinessLogic Instance = new BusinessLogic();


        #region Для доступа к IPeriodicOperationsWorkController
        /// <summary>
        /// Every read and write of the interrupt flag goes through m_ThreadLocker, so a flag set on
        /// one thread is seen by another thread that polls IsNeedToInterrupt. The flag starts
        /// false, so the conveyor runs until InterrupOperationsConveyor is called.
        /// </summary>
        private class PeriodicOperationsWorkController : IPeriodicOperationsWorkController {
            private readonly object m_ThreadLocker;
            private bool m_IsNeedToInterrupt;


            public PeriodicOperationsWorkController() {
                m_ThreadLocker = new object();
                m_IsNeedToInterrupt = false;
            }


            public void InterrupOperationsConveyor() {
                lock (m_ThreadLocker) { m_IsNeedToInterrupt = true; }
            }


            public void ResumeOperationsConveyor() {
                lock (m_ThreadLocker) { m_IsNeedToInterrupt = false; }
            }


            public bool IsNeedToInterrupt {
                get { lock (m_ThreadLocker) { return m_IsNeedToInterrupt; } }
            }
        }
        #endregion
    }
}
