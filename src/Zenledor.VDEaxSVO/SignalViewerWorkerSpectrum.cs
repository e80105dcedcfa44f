/*
 * Shows bump test results as spectrum signals in the first point of the view. SetupGUI sets
 * language, panels and sorting, and SetupMode then limits the view to the spectrum type. Each call
 * to RefreshSpectrumSignals appends one new spectrum signal built from a BumpTestDataDO inside a
 * beginUpdate/Commit pair. Signals from earlier calls are left in place. Amplitudes are divided by
 * √2, and the scale notation is chosen from the unit type.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;

namespace Zenledor.VDEaxSVO
{
    public class SignalViewerWorkerSpectrum : SignalViewerWorkerBase
    {
        #region SignalViewerWorkerBase Methods

        /// <summary>
        /// SetupMode is called last, so its spectrum-only configuration is what remains after the
        /// generic settings.
        /// </summary>
        public void SetupGUI()
        {
            SetupLanguage();
            uint showPanelFlags = 7;
            m_ViewObject.showViewPanels(showPanelFlags);
            m_ViewObject.setSignalListDefaultHeight(100);
            m_ViewObject.setSignalSortType(1, false, false);
            SetupMode();
        }

        /// <summary>
        /// Returns without changes if the view has no machine, element or point. Otherwise one
        /// signal is added with a new id and committed; nothing is removed.
        /// </summary>
        public void RefreshSpectrumSignals(Zenledor.VDEConnectivity.BumpTestDataDO bumpTestData)
        {
            if (m_ViewObject.getData().Count() < 1)
            {
                return;
            }
            if (m_ViewObject.getData().GetAt(0).Elements.Count() < 1)
            {
                return;
            }
            if (m_ViewObject.getData().GetAt(0).Elements.GetAt(0).Points.Count() < 1)
            {
                return;
            }
            ASTD_SVO.ISvo_Update viewUpdate = null;
            ASTD_SVO.ISvo_Point svoPoint = null;
            ASTD_SVO.ISvo_SignalArray svoSignals = null;
            try
            {
                viewUpdate = m_ViewObject.beginUpdate();
                svoPoint = m_ViewObject.getData().GetAt(0).Elements.GetAt(0).Points.GetAt(0);
                svoSignals = svoPoint.get_Signals(0);
                AddSpectrumDataNoCommit(bumpTestData,svoSignals);
                viewUpdate.Commit();
            }
            finally
            {
                if (svoSignals != null)
                    Marshal.ReleaseComObject(svoSignals);
                if (svoPoint != null)
                    Marshal.ReleaseComObject(svoPoint);
                if (viewUpdate != null)
                    Marshal.ReleaseComObject(viewUpdate);
            }
        }

        #endregion

        #region New Public Methods
        public virtual void SwichToSpectrum()
        {
            m_ViewObject.setViewSignalType((int)ASTD_SVO._VIEW_SIGNAL_TYPE.viewSpectrum);
        }

        #endregion

        #region SignalViewerWorkerSpectrum Methods

        /// <summary>
        /// m_s2, cm_s2, g and mm_s2 select dB, and m_s, cm_s and mm_s select Linear. Any other unit
        /// type, including unnamed values, falls back to dB.
        /// </summary>
        protected void SetSoUAndRefLevByUnitType(Zenledor.DomainObjects.UnitTypes unitType)
        {
            switch (unitType)
            {
                case Zenledor.DomainObjects.UnitTypes.m_s2:
                case Zenledor.DomainObjects.UnitTypes.cm_s2:
                case Zenledor.DomainObjects.UnitTypes.g:
                case Zenledor.DomainObjects.UnitTypes.mm_s2:
                    SetSoUAndRefLev(Zenledor.DomainObjects.CalcNotations.dB);
                    break;
                case Zenledor.DomainObjects.UnitTypes.m_s:
                case Zenledor.DomainObjects.UnitTypes.cm_s:
                case Zenledor.DomainObjects.UnitTypes.mm_s:
                    SetSoUAndRefLev(Zenledor.DomainObjects.CalcNotations.Linear);
                    break;
                default:
                    SetSoUAndRefLev(Zenledor.DomainObjects.CalcNotations.dB);
                    break;
            }
        }

        /// <summary>
        /// Every call draws a new id, so repeated calls with the same bump test data add separate
        /// signals.
        /// </summary>
        protected virtual void AddSpectrumDataNoCommit(BumpTestDataDO bumpTestData, ASTD_SVO.ISvo_SignalArray svoSignals)
        {
            ASTD_SVO.ISvo_Signal svoSignal = null;
            try
            {
                int signalId = GetNewSignalId();
                AddSignal(svoSignals, out svoSignal);
                svoSignal.Attributes.DataId = signalId;
                svoSignal.Attributes.DataTime = bumpTestData.MeashurmentTime;
                svoSignal.SignalSettings.Description.Ident = svoSignal.Attributes.DataId;

                // Every amplitude is divided by about 1.4142, so 2.0 becomes about 1.414.
                float SQRT2p = Convert.ToSingle(Math.Sqrt(2.0));
                ASTD_SVO.IOLEFloatArray arr = svoSignal.Data;
                arr.OLE_Alloc(0);
                // The expand delta equals the line count, and the loop adds exactly that many
                // values.
                arr.OLE_SetAutoExpandDelta(bumpTestData.SpectrumLinesToHighFreq);
                for (int i = 0; i < bumpTestData.SpectrumLinesToHighFreq; ++i)
                {
                    arr.OLE_Add(bumpTestData.SpectrumAmplitudes[i + 1] / SQRT2p);
                }

                // The notation is chosen from the same unit type that is written into the spectrum
                // settings below.
                SetSoUAndRefLevByUnitType(bumpTestData.UnitType);

                ASTD_SVO.ISvo_Spectrum spSignal = svoSignal as ASTD_SVO.ISvo_Spectrum;
                spSignal.settings.UnitType.OLE_SetValue((uint)bumpTestData.UnitType);
                spSignal.settings.LowFrequency = bumpTestData.LowFreq;
                spSignal.settings.HighFrequency = bumpTestData.HighFreq;
                // Lines is read back from the filled array, so it equals the number of values
                // actually added.
                spSignal.settings.Lines = arr.OLE_GetCount();
                spSignal.settings.Description.Ident = svoSignal.Attributes.DataId;
                spSignal.settings.WindowType.OLE_SetValue(1);
                spSignal.settings.ValueType.OLE_SetValue(9);

            }
            finally
            {
                if (svoSignal != null)
                {
                    // Only this local reference is released; the signal stays in svoSignals.
                    Marshal.ReleaseComObject(svoSignal);
                }
            }
        }

        /// <summary>
        /// Spectrum signals are created with kind code 2.
        /// </summary>
        protected virtual void AddSignal(ASTD_SVO.ISvo_SignalArray svoSignals, out ASTD_SVO.ISvo_Signal svoSignal)
        {
            svoSignals.Add(2, out svoSignal);
        }

        /// <summary>
        /// All enum values are disabled first, and only the spectrum type is enabled and selected.
        /// </summary>
        protected virtual void SetupMode()
        {
            // Hide all not Spectrum signal types
            foreach (int viewSignalTypeIndex in Enum.GetValues(typeof(ASTD_SVO._VIEW_SIGNAL_TYPE)))
            {
                m_ViewObject.useSignalType(viewSignalTypeIndex, false);
            }

            //Show need signal types
            m_ViewObject.useSignalType((int)ASTD_SVO._VIEW_SIGNAL_TYPE.viewSpectrum, true);

            m_ViewObject.setViewSignalType((int)ASTD_SVO._VIEW_SIGNAL_TYPE.viewSpectrum);
            m_ViewObject.allowActions(0xFFFFD);
        }
        #endregion
    }
}
