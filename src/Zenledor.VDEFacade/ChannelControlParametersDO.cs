/*
 * Holds a signal type code and three child lists (bands, calculated parameters and monitoring
 * formulas) for a channel. It reports whether it or any child has a pending global change, and
 * writes or reads itself through the ASTD binary stream serializer. ReadFromStream must consume
 * fields in exactly the order WriteToStream emits them: the base header, the signal type integer,
 * then bands, calc parameters and formulas. The list setters replace whole lists and set the
 * global change flag; edits inside a list's items are found only by the IsGlobalChanged scan.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.ASTDCommonInterfaces;


namespace Zenledor.VDEFacade
{
    [Serializable]
    public class ChannelControlParametersDO : BaseDO, IASTDStreamSerializer
    {
        #region Fields
        /// <summary>
        /// Stored as a raw int so BinaryWriter can write it directly. -1 means no type has been set
        /// yet, and the SignalType getter converts the value through EnumerationConverter.
        /// </summary>
        private int m_SignalType = -1;
        #endregion

        private List<BandDO> m_Bands = new List<BandDO>();
        private List<CalcParameterDO> m_CalcParameters = new List<CalcParameterDO>();
        private List<MonitoringFormulaDO> m_Formulas = new List<MonitoringFormulaDO>();

        #region Ctor
        public ChannelControlParametersDO()
        {
        }
        #endregion


        /// <summary>
        /// Scans bands, then calc parameters, then formulas, and returns true at the first child
        /// whose IsGlobalChanged is set; a null list is skipped. Only when no child reports a
        /// change does it fall back to this object's own flag.
        /// </summary>
        public override bool IsGlobalChanged
        {
            get
            {
                if (m_Bands != null)
                {
                    for (int i = 0; i < m_Bands.Count; i++)
                    {
                        if (m_Bands[i].IsGlobalChanged)
                        {
                            return true;
                        }//if
                    }//for
                }//if




                if (m_CalcParameters != null)
                {
                    for (int i = 0; i < m_CalcParameters.Count; i++)
                    {
                        if (m_CalcParameters[i].IsGlobalChanged)
                        {
                            return true;
                        }//if
                    }//for
                }//if

                if (m_Formulas != null)
                {
                    for (int i = 0; i < m_Formulas.Count; i++)
                    {
                        if (m_Formulas[i].IsGlobalChanged)
                        {
                            return true;
                        }//if
                    }//for
                }//if

             

                return m_IsGlobalChanged;
            }
        }


        public List<BandDO> Bands
        {
            get { return m_Bands; }
            // Replacing the list marks this object changed, but adding to or removing from the
            // returned list does not.
            set { m_Bands = value; m_IsGlobalChanged = true; }
        }

        public List<CalcParameterDO> CalcParameters
        {
            get { return m_CalcParameters; }
            set { m_CalcParameters = value; m_IsGlobalChanged = true; }
        }

        public List<MonitoringFormulaDO> Formulas
        {
            get { return m_Formulas; }
            set { m_Formulas = value; m_IsGlobalChanged = true; }
        }

        public SignalTypes SignalType
        {
            get
            {
                return (SignalTypes)EnumerationConverter.ConvertToEnumValue(typeof(SignalTypes), m_SignalType);
            }
            set
            {
                m_SignalType = (int)value; m_IsGlobalChanged = true;
            }
        }

        #region ASTD StreamSerialiser
        public virtual void ReadFromStream(IASTDDeSerializerManager mng, System.IO.BinaryReader br)
        {
            ForReadFromStream(br);
            // Read right after the base header and before the three lists, matching the write
            // order in WriteToStream.
            m_SignalType = br.ReadInt32();

            // If the manager returns anything other than a List<BandDO>, the as-cast stores null,
            // and IsGlobalChanged skips null lists.
            m_Bands = mng.ReadListObjectsFromStream(br, typeof(List<BandDO>), typeof(BandDO)) as List<BandDO>;
            m_CalcParameters = mng.ReadListObjectsFromStream(br, typeof(List<CalcParameterDO>), typeof(CalcParameterDO)) as List<CalcParameterDO>;
            m_Formulas = mng.ReadListObjectsFromStream(br, typeof(List<MonitoringFormulaDO>), typeof(MonitoringFormulaDO)) as List<MonitoringFormulaDO>;

        }

        public virtual void WriteToStream(IASTDSerializerManager mng, System.IO.BinaryWriter bw)
        {
            ForWriteToStream(bw);
            // Written as the raw int, so an unset type round-trips as -1.
            bw.Write(m_SignalType);

            mng.WriteListObjectsToStream(m_Bands, bw);
            mng.WriteListObjectsToStream(m_CalcParameters, bw);
            mng.WriteListObjectsToStream(m_Formulas, bw);

        }

        #endregion
    }
}
