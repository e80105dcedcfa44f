/*
 * Base signal object holding a shared SignalProperties reference and optional lists of bands, calc
 * parameters and monitoring formulas; the file also defines the wave subclass. Subclasses create
 * the concrete properties in their constructors and set its SignalType, which VibroChannelDO reads
 * when a signal is assigned. The base stream layout is header, bands, calc parameters, formulas,
 * and subclasses append their properties after calling the base methods.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.ASTDCommonInterfaces;
using System.Diagnostics;

namespace Zenledor.VDEFacade
{
	/// <summary>
	/// Summary description for SignalDO.
	/// </summary>
	[Serializable]
	public class SignalDO : BaseDO, IASTDStreamSerializer
	{
		#region common part
		/// <summary>
		/// Protected so subclasses can install their own properties type; a plain SignalDO leaves
		/// it null.
		/// </summary>
		protected SignalProperties m_Properties;
        
        /// <summary>
        /// The lists stay null until they are assigned or read from the stream, which is why
        /// IsGlobalChanged tests each one for null.
        /// </summary>
        private List<BandDO> m_Bands;
        private List<CalcParameterDO> m_CalcParameters;
        private List<MonitoringFormulaDO> m_Formulas;
        #endregion
        #region public
     
        public override bool IsChanged
		{
            // Needs m_Properties to be set, as the subclass constructors do; it is dereferenced
            // here without a null test.
            get { return m_Properties.IsChanged || m_IsChanged; }
		}

        /// <summary>
        /// Checks the three child lists in order and returns on the first changed item. Unlike
        /// IsChanged, it allows null properties and then falls back to the local flag alone.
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

                if (m_Properties != null)
                {
                    return (m_Properties.IsChanged || m_IsGlobalChanged);
                }//if

                return m_IsGlobalChanged;
            }
        }


        public List<BandDO> Bands
        {
            get { return m_Bands; }
            set { m_Bands = value; m_IsGlobalChanged = true;  }
        }

        public List<CalcParameterDO> CalcParameters
        { 
            get { return m_CalcParameters; }
            set { m_CalcParameters = value; m_IsGlobalChanged = true; }
        }

        public List<MonitoringFormulaDO> Formulas
        { get { return m_Formulas; } 
            set { m_Formulas = value; m_IsGlobalChanged = true; }
        }

        public SignalProperties SProperties
        {
            get { return m_Properties; }
            // Unlike the subclass Properties setters, this setter accepts null and sets no change
            // flag.
            set { m_Properties = value; }
        }
        #endregion
        #region ASTD StreamSerialiser
        public virtual void ReadFromStream(IASTDDeSerializerManager mng, System.IO.BinaryReader br)
        {
            ForReadFromStream(br);

            m_Bands = mng.ReadListObjectsFromStream(br, typeof(List<BandDO>), typeof(BandDO)) as List<BandDO>;
            m_CalcParameters = mng.ReadListObjectsFromStream(br, typeof(List<CalcParameterDO>), typeof(CalcParameterDO)) as List<CalcParameterDO>;
            m_Formulas = mng.ReadListObjectsFromStream(br, typeof(List<MonitoringFormulaDO>), typeof(MonitoringFormulaDO)) as List<MonitoringFormulaDO>;
            
        }

        /// <summary>
        /// Writes no properties; subclasses append theirs after calling this method.
        /// </summary>
        public virtual void WriteToStream(IASTDSerializerManager mng, System.IO.BinaryWriter bw)
        {
            ForWriteToStream(bw);

            mng.WriteListObjectsToStream(m_Bands, bw);
            mng.WriteListObjectsToStream(m_CalcParameters, bw);
            mng.WriteListObjectsToStream(m_Formulas, bw);
            
        }

        #endregion
	}

    /// <summary>
    /// Summary description for WaveDO.
    /// </summary>
    [Serializable]
    public class WaveDO : SignalDO
    {
        #region Ctor
        /// <summary>
        /// Creates WaveProperties up front and tags them as Wave, so SProperties.SignalType is
        /// already set when VibroChannelDO reads it.
        /// </summary>
        public WaveDO()
        {
            m_Properties = new WaveProperties();
            m_Properties.SignalType = SignalTypes.Wave;       
        }
        ~WaveDO()
        {
            Trace.WriteLine("[Connectivity] WaveDO:: ~WaveDO ");
        } //~
        #endregion

        public WaveProperties Properties
        {
            // Returns null if m_Properties holds a different SignalProperties type.
            get { return m_Properties as WaveProperties; }
            set 
            {
                // Null is ignored, keeping the current properties and flags.
                if (value == null)
                {
                    return;
                }//if
                if (value == null)
                {
                    return;
                }//if
                m_Properties = value;
                m_IsChanged = true;
                m_IsGlobalChanged = true;
            }

        }


        #region ASTD StreamSerialiser
        public override void ReadFromStream(IASTDDeSerializerManager mng, System.IO.BinaryReader br)
        {
            base.ReadFromStream(mng, br);
            // Guarded the same way as WriteToStream, so both sides agree on whether properties
            // follow the base data. On a WaveDO built by its constructor the properties are
            // non-null, so they are read.
            if (m_Properties != null)
            {
                m_Properties = mng.ReadObjectFromStream(br, typeof(WaveProperties)) as SignalProperties;
            }//if
        }

        public override void WriteToStream(IASTDSerializerManager mng, System.IO.BinaryWriter bw)
        {
            base.WriteToStream(mng, bw);
            if (m_Properties != null)
            {
                mng.WriteObjectToStream(m_Properties, bw);
            }//if
        }

        #endregion

    }
}
