/*
 * Envelope variant of SignalViewerWorkerA, driven through the inherited RefreshSignals. It creates
 * signals with kind code 8 and attaches synchro data through the envelope interface. Signal
 * settings come from the channel's EnvelopeProperties, and point settings from the machine and
 * model point. The view is limited to the envelope and envelope spectrum types.
 */
using Zenledor.VDEConnectivity;
using Zenledor.VDEHModel;

namespace Zenledor.VDEaxSVO
{
    public class SignalViewerWorkerAE:SignalViewerWorkerA
    {
        #region New Public Methods
        public override void SwichToSpectrum()
        {
            m_ViewObject.setViewSignalType((int)ASTD_SVO._VIEW_SIGNAL_TYPE.viewEnvelopeSpectrumType);
        }
        #endregion

        #region New Protected Methods
        protected override void AddSignal(ASTD_SVO.ISvo_SignalArray svoSignals, out ASTD_SVO.ISvo_Signal svoSignal)
        {
            svoSignals.Add(8, out svoSignal);
        }

        /// <summary>
        /// The signal must expose ISvo_Envelope, which holds for signals created by the kind-8
        /// AddSignal above.
        /// </summary>
        protected override void AddSynchroWave(ASTD_SVO.ISvo_Signal svoSignal,out ASTD_SVO.IAstdDict_SynhroWave_Data syncWave)
        {
            (svoSignal as ASTD_SVO.ISvo_Envelope).Synchro.Add(out syncWave);
        }

        /// <summary>
        /// Types are enabled and disabled before setViewSignalType, so the selected envelope type
        /// is one that is already enabled. The raw values 2 and 3 are disabled together with the
        /// named wave and spectrum types.
        /// </summary>
        protected override void SetupMode()
        {
            ASTD_SVO._VIEW_SIGNAL_TYPE[] signalTypesShowed ={ ASTD_SVO._VIEW_SIGNAL_TYPE.viewEnvelopeType,
                ASTD_SVO._VIEW_SIGNAL_TYPE.viewEnvelopeSpectrumType };
            ASTD_SVO._VIEW_SIGNAL_TYPE[] signalTypesHidden ={ ASTD_SVO._VIEW_SIGNAL_TYPE.viewWaveType,
                ASTD_SVO._VIEW_SIGNAL_TYPE.viewSpectrum,
                (ASTD_SVO._VIEW_SIGNAL_TYPE)2,
                (ASTD_SVO._VIEW_SIGNAL_TYPE)3 };

            foreach (ASTD_SVO._VIEW_SIGNAL_TYPE signalType in signalTypesShowed)
            {
                int signalTypeValue = (int)signalType;
                m_ViewObject.useSignalType(signalTypeValue, true);
            }

            foreach (ASTD_SVO._VIEW_SIGNAL_TYPE signalType in signalTypesHidden)
            {
                int signalTypeValue = (int)signalType;
                m_ViewObject.useSignalType(signalTypeValue,false);
            }

            m_ViewObject.setViewSignalType((int)ASTD_SVO._VIEW_SIGNAL_TYPE.viewEnvelopeType);
            m_ViewObject.allowActions(0xFFFFD);
        }

        /// <summary>
        /// The channel's Signal must be an EnvelopeNode; otherwise the cast yields null and
        /// dereferencing it throws.
        /// </summary>
        protected override void InitSvoSignal(ASTD_SVO.ISvo_Signal svoSignal, ChannelNode channelNode)
        {
            InitSvoSignal(svoSignal, (channelNode.Signal as EnvelopeNode).EnvelopeProperties);
        }

        /// <summary>
        /// The point is set to a single channel. Ident and number come from the database point, and
        /// name and suffix from the model point.
        /// </summary>
        protected override void InitSvoPoint(ASTD_SVO.ISvo_Point svoPoint, PointNode pointNode)
        {
            Zenledor.DomainObjects.MachinePoint dbPoint = pointNode.Properties;
            Zenledor.DomainObjects.ModelPointProperties mpProps = pointNode.ModelPoint.MPointProperties;

            svoPoint.settings.Channels = 1;
            svoPoint.settings.Description.Ident = dbPoint.OrderNumer;
            svoPoint.settings.Description.Name = mpProps.Name;
            svoPoint.settings.Suffix = mpProps.Suffix;
            svoPoint.settings.PointNumber = dbPoint.Number;
        }
        #endregion
        #region Local Helper Methods

        /// <summary>
        /// Writes the unit type, frequency band and sample count, then adds one filter per pass
        /// band in index order; a FiltersCount of 0 adds no filters.
        /// </summary>
        private void InitSvoSignal(ASTD_SVO.ISvo_Signal svoSignal, Zenledor.DomainObjects.EnvelopeProperties envelopeProps)
        {
            ASTD_SVO.IAstdDict_EnvelopeProp dict = (svoSignal as ASTD_SVO.ISvo_Envelope).settings;

            dict.UnitType.OLE_SetValue((uint)envelopeProps.UnitType);

            dict.LowFrequency= envelopeProps.LowFrequency;
            dict.HighFrequency = envelopeProps.HighFrequency;
            dict.Samples = envelopeProps.Samples;


            int filtersCount=envelopeProps.FiltersCount;
            for (int i = 0; i < filtersCount; ++i)
            {
                Zenledor.DomainObjects.PassBand hhPropFilter = envelopeProps.GetFilter(i);
                dict.AddFilter(hhPropFilter.LowFrequency, hhPropFilter.HighFrequency);
            }
        }
        #endregion
    }
}
