/*
 * Represents one inspection of a shop and machine for COM callers. Identity and timing come from
 * Initialize, while the waves, envelopes and parameters are fetched lazily through the stored
 * adapter with the stored context. Initialize must be called first. Before it runs, the fields
 * hold -1, VdfConsts.VdfUndefinedTime and Undefined, and the lazy getters throw because the
 * adapter is null. Each collection is loaded on first read and reused afterwards.
 */
using System;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.VDFObjects
{
    [Guid("0AF841DB-9395-44F9-AF43-5E3C01100F3A")]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    public class VdfInspection
    {
        #region Atributy

        private int m_ShopID = -1;
        private int m_MachineNum = -1;
        private DateTime m_StartTime = VdfConsts.VdfUndefinedTime;
        private DateTime m_FinishTime = VdfConsts.VdfUndefinedTime;
        private MachineRegimeTypes m_MachineRegime = MachineRegimeTypes.Undefined;

        /// <summary>
        /// The adapter and its context travel together into every lazy load, and the adapter alone
        /// gives the context its meaning.
        /// </summary>
        private IVdfAdapter m_Adapter = null;
        private object m_Context = null;

        private VdfWaves m_Waves = null;
        private VdfEnvelopes m_Envelopes = null;
        private VdfParameters m_Parameters = null;

        #endregion

        #region Vlastnosti

        public int ShopID { get { return m_ShopID; } }
        public int MachineNum { get { return m_MachineNum; } }
        /// <summary>
        /// StartTime rebuilds the date from its parts without milliseconds, which StartTimeMSec
        /// returns separately: a start of 10:15:30.250 reads as 10:15:30 and 250. The rebuilt value
        /// has DateTimeKind.Unspecified whatever kind was stored; FinishTime and FinishTimeMSec
        /// split the finish the same way.
        /// </summary>
        public DateTime StartTime { get { DateTime ret = new DateTime(m_StartTime.Year, m_StartTime.Month, m_StartTime.Day, m_StartTime.Hour, m_StartTime.Minute, m_StartTime.Second); return ret; } }
        public int StartTimeMSec { get { return m_StartTime.Millisecond; } }
        public DateTime FinishTime { get { DateTime ret = new DateTime(m_FinishTime.Year, m_FinishTime.Month, m_FinishTime.Day, m_FinishTime.Hour, m_FinishTime.Minute, m_FinishTime.Second); return ret; } }
        public int FinishTimeMSec { get { return m_FinishTime.Millisecond; } }
        /// <summary>
        /// The regime enum is exposed to COM clients as its integer value.
        /// </summary>
        public int MachineRegime { get { return (Int32)m_MachineRegime; } }

        public object Waves
        {
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get
            {
                // A null result is not remembered, so the adapter is asked again on the next read;
                // a non-null result is kept and returned from then on. Envelopes and Parameters
                // follow the same rule.
                if (m_Waves == null)
                {
                    m_Waves = m_Adapter.GetInspectionWaves(m_Context);
                }
                return m_Waves;
            }
        }

        public object Envelopes
        {
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get
            {
                if (m_Envelopes == null)
                {
                    m_Envelopes = m_Adapter.GetInspectionEnvelopes(m_Context);
                }
                return m_Envelopes;
            }
        }

        public object Parameters
        {
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get
            {
                if (m_Parameters == null)
                {
                    m_Parameters = m_Adapter.GetInspectionParameters(m_Context);
                }
                return m_Parameters;
            }
        }

        #endregion

        #region Metody

        /// <summary>
        /// Hidden from COM, this only stores the values and always returns true. It may be called
        /// again to re-point the object, but any collections already loaded stay cached.
        /// </summary>
        [ComVisible(false)]
        public bool Initialize(IVdfAdapter adapter, object context, 
            int shopID, int machineNum, 
            DateTime startTime, DateTime finishTime, MachineRegimeTypes machineRegime)
        {
            m_Adapter = adapter;
            m_Context = context;

            m_ShopID = shopID;
            m_MachineNum = machineNum;
            m_StartTime = startTime;
            m_FinishTime = finishTime;
            m_MachineRegime = machineRegime;

            return true;
        }

        #endregion
    }
}
