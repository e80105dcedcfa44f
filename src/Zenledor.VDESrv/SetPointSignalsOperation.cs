using System;
using System.Collections.Generic;
using System.Text;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using System.Data.SqlClient;


namespace Zenledor.VDESrv
{
    internal sealed class SetPointSignalsOperation : BaseOperation
    {
        
        private enum ElemntModelIndexes
        {
            SameMeasures = 0,
            SameBands
        }

        private class ObjectSet
        {
            public WaveDO m_Wave;
            public EnvelopeDO m_Envelope;
            public readonly List<ChannelDO> m_Channels = new List<ChannelDO>();
        }

       private readonly Guid m_ElementModelId = Guid.Empty;
       private readonly Guid m_PointModelId = Guid.Empty;

       private readonly ObjectSet m_Added = new ObjectSet();
       private readonly ObjectSet m_Updated = new ObjectSet();
       private readonly ObjectSet m_Deleted = new ObjectSet();
       
       private bool m_IsSameMeasures;
       private bool m_IsSameBands;

       private SQLTransactConnection m_TrsConnection;

       private readonly ModelPointDO m_ModelPoint;

       private PropChangeChecker m_ChangeChecker;

      public SetPointSignalsOperation(BaseOperation parentOperation, 
                                       IDCObject_MainProperties contextObject,
                                       Guid elementModelId,
                                       ModelPointDO modelPoint)
            : base(parentOperation, contextObject)
        {

            m_OperationName = ResourceLoaderStr.GetString("SetPointSignalsOperation");

            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;

            m_OperationAction = OperationActionType.StructWrite;
            m_UseSQL = true;

            m_ElementModelId = elementModelId;

            m_PointModelId = modelPoint.Properties.Identifier;

            m_ModelPoint = modelPoint;

      }

      public override void DoExecute()
      {
         try
         {

            using (SQLTransactConnection newTransCon  = m_TrsConnection = new SQLTransactConnection(m_SQLConnection))
            {

                m_TrsConnection.BeginTransaction();
               
               
                DropTmpTables();
                m_ChangeChecker = new PropChangeChecker (m_TrsConnection);
               
               
                LoadModelProperties();
               
                CreateTmpTables();
                LoadMeasuresIds();
                LoadCPIds();
               
                
                ProcessPointsDOs();

                
                AddDOs();
                DeleteDOs();
                UpdateDOs();
               
                DropTmpTables();

            
                m_TrsConnection.Commit();
            }

            m_TrsConnection = null;

            //удаление файлов для удаленных волн
            DeleteWavesFromFiles.DeleteWaves(m_ContextDataManage.WavesDataManager, m_CurrentHandler, m_ContextObject);
              

         }
         catch (Exception e)
         {
            VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
            throw;
         }


      }

      private void ProcessPointsDOs()
      {
       
        //Аккуратненько разложим все объекты на группы

        for (int i = 0; i < m_ModelPoint.Channels.Count; i++)
        {
            VibroChannelDO channel = (VibroChannelDO)m_ModelPoint.Channels[i];

            if (channel.Properties.Identifier == Guid.Empty )
            {
                m_Added.m_Channels.Add(channel);
            }
            else if (
                channel.Properties.Identifier != Guid.Empty &&
                channel.Properties.IsChanged    &&
                !channel.IsToDelete) 
          {
                  m_Updated.m_Channels.Add(channel);
          }
          else if (channel.Properties.Identifier != Guid.Empty &&
                channel.IsToDelete)  
          {
                m_Deleted.m_Channels.Add(channel);
                continue;
          }

            switch (channel.SignalDO.SProperties.SignalType)

            {
                case SignalTypes.Waveform:
                    WaveDO wave = channel.SignalDO as WaveDO;

                    if (wave.Properties.Identifier == Guid.Empty)
                    {
                        m_Added.m_Wave = wave;
                    }
                else if (wave.Properties.Identifier != Guid.Empty &&
                (wave.Properties.IsChanged || wave.IsChanged) &&
                !wave.IsToDelete)

                {
                        m_Updated.m_Wave = wave;
                    }
                    else if (wave.Properties.Identifier != Guid.Empty &&
                            wave.IsToDelete)
                    {
                        m_Deleted.m_Wave = wave;
                    }
                    break;

                case SignalTypes.Envelope:
                    EnvelopeDO envelope = channel.SignalDO as EnvelopeDO;

                    if (envelope.Properties.Identifier == Guid.Empty)
                    {
                        m_Added.m_Envelope = envelope;
                    }
                    else if (envelope.Properties.Identifier != Guid.Empty &&
                            (envelope.IsChanged || envelope.Properties.IsChanged) &&
                            !envelope.IsToDelete)
                    {
                        m_Updated.m_Envelope = envelope;
                    }
                    else if (envelope.Properties.Identifier != Guid.Empty &&
                            envelope.IsToDelete)
                    {
                        m_Deleted.m_Envelope = envelope;
                    }

                    break;
            }
          
        }
      }

      private void DeleteDOs()
      {
        //Здесь параметры сигналов
      
      //Волна
          if (m_Deleted.m_Wave != null)
          {
			  SqlCommand cmd = m_TrsConnection.CreateCommand(  "DELETE FROM TPARAMETER_SETTINGS WHERE PARAMETER_SETTING_ID = @Id" );
              cmd.Parameters.Add(new SqlParameter("@Id", m_Deleted.m_Wave.Properties.Identifier));
              cmd.ExecuteNonQuery();
          }

          if (m_Deleted.m_Envelope != null)
          {
              DeletePassBands(m_Deleted.m_Envelope.Properties.Identifier);
              SqlCommand cmd = m_TrsConnection.CreateCommand(  "DELETE FROM TPARAMETER_SETTINGS WHERE PARAMETER_SETTING_ID = @Id" );
              cmd.Parameters.Add(new SqlParameter("@Id", m_Deleted.m_Envelope.Properties.Identifier));
              cmd.ExecuteNonQuery();
          }
      

          //Здесь каналы
        foreach (ChannelDO channel in m_Deleted.m_Channels)
        {

			SqlCommand cmd = m_TrsConnection.CreateCommand ( @"
                    DELETE FROM TMEASUREMENTS WHERE CHANNEL_SETTING_ID = @ID
                    DELETE FROM TCHANNEL_SETTINGS WHERE CHANNEL_SETTING_ID = @Id");

            cmd.Parameters.Add(new SqlParameter("@Id", channel.Properties.Identifier));
            
            cmd.ExecuteNonQuery();
        }

            //тут прибиваем связи с CP с несуществующими волнами (чтобы не болтались)
            {
                SqlCommand cmdd = m_TrsConnection.CreateCommand("DELETE FROM TPARAMS_IN_EM_LINKS WHERE \r\n                                            DST_PARAMETER_SETTING_ID NOT IN (SELECT PARAMETER_SETTING_ID FROM  TPARAMETER_SETTINGS)");
                cmdd.ExecuteNonQuery();
            }

      }



   private void AddDOs()
   {
       
       //Каналы
        AddPointChannels();
        AddWaves();
        AddEnvelopes();
   }

   void UpdateDOs()
   {
		
        foreach (VibroChannelDO channel in m_Updated.m_Channels)
        {

            VibroChannelDO vibroChannelDO = channel;
            m_ChangeChecker.CheckAndDeleteChannelMeasurements(vibroChannelDO);

            SqlCommand cmd = m_TrsConnection.CreateCommand( @"
                    UPDATE TCHANNEL_SETTINGS
                    SET NAME = @Name, DIRECTION_TYPE_ID = @DirectionTypeId,
                        SYNCRO_GROUP_ID = @SyncGroupId, CHANNEL_NUMBER = @ChannelNumber, ANGLE = @Angle
                    WHERE CHANNEL_SETTING_ID = @ChannelSettingId");

            cmd.Parameters.AddWithValue("@ChannelSettingId", channel.Properties.Identifier);

            cmd.Parameters.AddWithValue("@ChannelNumber", channel.Properties.OrderNumer);

            cmd.Parameters.AddWithValue("@Name", channel.Properties.Name );
            cmd.Parameters.AddWithValue("@DirectionTypeId", (int)channel.Properties.Direction);
            cmd.Parameters.AddWithValue("@SyncGroupId", channel.Properties.SyncroId);
            cmd.Parameters.AddWithValue("@Angle",channel.Properties.Angle);
            
            cmd.ExecuteNonQuery();
        }

        if (m_Updated.m_Wave != null)
        {
			WaveDO wave = m_Updated.m_Wave;

            m_ChangeChecker.CheckAndDeleteWaveMeasurements(m_IsSameMeasures && !m_IsSameBands,
                                                            m_ElementModelId, wave);

            UpdateWaves(wave);
            
            SqlCommand cmd = m_TrsConnection.CreateCommand(@"
                        UPDATE TPARAMETER_SETTINGS SET NAME = @Name,
                        COMMENT = @Comment, UNIT_TYPE_ID = @UnitTypeId, ORDER_ID = @OrderId, DATA_TYPE_ID = @DataTypeId, DATA_SIZE_ID = @DataSizeId,
                        SIGNAL_TYPE_ID = @SignalTypeId, IS_CALCULATED = @IsCalculated
                        WHERE PARAMETER_SETTING_ID = @ParamSettingId");

            cmd.Parameters.AddWithValue("@ParamSettingId", wave.Properties.Identifier);
            cmd.Parameters.AddWithValue("@Name",  wave.Properties.Name );
            cmd.Parameters.AddWithValue("@Comment", wave.Properties.Comments);
            cmd.Parameters.AddWithValue("@IsCalculated", wave.Properties.IsCalculated);
            cmd.Parameters.AddWithValue("@UnitTypeId", (int)wave.Properties.UnitType);
            cmd.Parameters.AddWithValue("@OrderId", wave.Properties.OrderNumer);
            cmd.Parameters.AddWithValue("@DataTypeId", (int)wave.Properties.DataType);
            cmd.Parameters.AddWithValue("@DataSizeId", (int)wave.Properties.DataSize);
            cmd.Parameters.AddWithValue("@SignalTypeId", SignalTypes.Waveform);

            cmd.ExecuteNonQuery();

            //Фрагмент из процедуры vde_update_element_form_param
                
                SqlCommand sqlCmdExistCP = m_TrsConnection.CreateCommand( @"
DECLARE @PARENT_PARAMETER_SETTING_ID AS UNIQUEIDENTIFIER
SET @PARENT_PARAMETER_SETTING_ID = @WaveParameterId /*Вносится ключ параметра волны*/

--Единица измерения волны
DECLARE @WAVE_UNIT_TYPE AS INTEGER
SET @WAVE_UNIT_TYPE = 
	(
	SELECT TOP 1 UNIT_TYPE_ID 
	FROM TPARAMETER_SETTINGS 
	WHERE TPARAMETER_SETTINGS.PARAMETER_SETTING_ID = @PARENT_PARAMETER_SETTING_ID)
--SELECT @WAVE_UNIT_TYPE AS WAVE_UNIT_TYPE /*Проверка*/

--Количество записей, для которых единица измерения волны является виброединицей: 0 - нет записей
DECLARE @COUNT_OF_WAVE_VIBRO_UNIT_TYPES AS INT
SET @COUNT_OF_WAVE_VIBRO_UNIT_TYPES = 
	(
	SELECT	COUNT(*)
	FROM	TPARAMETER_SETTINGS
	WHERE	TPARAMETER_SETTINGS.PARAMETER_SETTING_ID = @PARENT_PARAMETER_SETTING_ID
				AND
			TPARAMETER_SETTINGS.UNIT_TYPE_ID in (101, 102, 103, 104, 111, 112, 113, 121, 123)
	);
--SELECT @COUNT_OF_WAVE_VIBRO_UNIT_TYPES AS COUNT_OF_WAVE_VIBRO_UNIT_TYPES /*Проверка*/

--Количество записей параметров волны, для которых единица измерения волны является виброединицей: 0 - нет записей
DECLARE @COUNT_OF_PARAMETERS_VIBRO_UNIT_TYPES AS INT
SET @COUNT_OF_PARAMETERS_VIBRO_UNIT_TYPES =
	(
	SELECT COUNT(*)
		FROM
		(
		SELECT     
					--TPARAMS_IN_EM_LINKS.SRC_PARAMETER_SETTING_ID
					--,TPARAMETER_SETTINGS.UNIT_TYPE_ID AS PARENT_UNIT_TYPE_ID
					--,TPARAMETER_SETTINGS_1.PARAMETER_SETTING_ID
					TPARAMETER_SETTINGS_1.UNIT_TYPE_ID
					,TPARAMS_IN_EM_LINKS.DST_PARAMETER_SETTING_ID
					--,TPARAMETER_SETTINGS_1.NAME
		FROM	TPARAMS_IN_EM_LINKS 
					INNER JOIN TPARAMETER_SETTINGS ON 
						TPARAMS_IN_EM_LINKS.SRC_PARAMETER_SETTING_ID = TPARAMETER_SETTINGS.PARAMETER_SETTING_ID 
					INNER JOIN TPARAMETER_SETTINGS AS TPARAMETER_SETTINGS_1 ON 
						TPARAMS_IN_EM_LINKS.DST_PARAMETER_SETTING_ID = TPARAMETER_SETTINGS_1.PARAMETER_SETTING_ID
		WHERE	(TPARAMS_IN_EM_LINKS.SRC_PARAMETER_SETTING_ID = @PARENT_PARAMETER_SETTING_ID)
					AND
				(TPARAMETER_SETTINGS_1.UNIT_TYPE_ID IN (101, 102, 103, 104, 111, 112, 113, 121, 123))
		) AS CHILDS
		);
		
--SELECT @COUNT_OF_PARAMETERS_VIBRO_UNIT_TYPES AS COUNT_OF_PARAMETERS_VIBRO_UNIT_TYPES /*Проверка*/

--Собственно обновление единиц измерения параметров...
IF ((@COUNT_OF_WAVE_VIBRO_UNIT_TYPES = 0) /*AND (@COUNT_OF_PARAMETERS_VIBRO_UNIT_TYPES <> 0)*/)
		OR
	((@COUNT_OF_WAVE_VIBRO_UNIT_TYPES <> 0) AND (@COUNT_OF_PARAMETERS_VIBRO_UNIT_TYPES = 0))
	BEGIN
		UPDATE TPARAMETER_SETTINGS
		SET UNIT_TYPE_ID = @WAVE_UNIT_TYPE
		WHERE TPARAMETER_SETTINGS.PARAMETER_SETTING_ID IN
			(
			SELECT	DST_PARAMETER_SETTING_ID
			FROM	TPARAMS_IN_EM_LINKS
			WHERE	TPARAMS_IN_EM_LINKS.SRC_PARAMETER_SETTING_ID = @PARENT_PARAMETER_SETTING_ID
			)
	END
	
----Проверка
--SELECT		TPARAMS_IN_EM_LINKS.SRC_PARAMETER_SETTING_ID
--			,TPARAMETER_SETTINGS.PARAMETER_SETTING_ID
--			,TPARAMETER_SETTINGS.UNIT_TYPE_ID
--FROM		TPARAMS_IN_EM_LINKS 
--			INNER JOIN TPARAMETER_SETTINGS ON 
--				TPARAMS_IN_EM_LINKS.DST_PARAMETER_SETTING_ID = TPARAMETER_SETTINGS.PARAMETER_SETTING_ID
--WHERE TPARAMS_IN_EM_LINKS.SRC_PARAMETER_SETTING_ID = @PARENT_PARAMETER_SETTING_ID");

                sqlCmdExistCP.Parameters.AddWithValue("@WaveParameterId", wave.Properties.Identifier);
                sqlCmdExistCP.ExecuteNonQuery();

            SqlCommand cmdWave = m_TrsConnection.CreateCommand(@"
                        UPDATE TWAVE_SETTINGS SET IS_SYNCRO = @IsSyncro, WAVE_HIGH_FREQUENCY = @HighFrequency,
                        WAVE_LOW_FREQUENCY = @LowFrequency, SAMPLES = @Samples, WAVE_AVERAGE_TYPE_ID = @AverageTypeId,
                        WAVE_AVERAGE_SYNC_TYPE_ID = @AverageSyncTypeId, WAVE_AVERAGE_NUMBER = @AverageNumber,
                        WAVE_AVERAGE_ATTENUATION = @AverageAttenuation
                        WHERE PARAMETER_SETTING_ID = @ParamSettingId");

            cmdWave.Parameters.AddWithValue("@ParamSettingId", wave.Properties.Identifier);
            cmdWave.Parameters.AddWithValue("@IsSyncro", (short)0);
            cmdWave.Parameters.AddWithValue("@HighFrequency", wave.Properties.HighFrequency);
            cmdWave.Parameters.AddWithValue("@LowFrequency", wave.Properties.LowFrequency);
            cmdWave.Parameters.AddWithValue("@Samples", wave.Properties.Samples);
            cmdWave.Parameters.AddWithValue("@AverageTypeId", (int)wave.Properties.AverageType);
            cmdWave.Parameters.AddWithValue("@AverageSyncTypeId", (int)wave.Properties.AverageSyncType);
            cmdWave.Parameters.AddWithValue("@AverageNumber", wave.Properties.AverageNumber);
            cmdWave.Parameters.AddWithValue("@AverageAttenuation", wave.Properties.AverageAttenuation);

            cmdWave.ExecuteNonQuery();

            SqlCommand cmdSpectrum = m_TrsConnection.CreateCommand(@"
                    UPDATE TSPECTRUM_SETTINGS SET SPECTRUM_TYPE_ID = @SpectrumTypeId,
                    SPECTRUM_HIGH_FREQUENCY = @HighFreq, SPECTRUM_LOW_FREQUENCY = @LowFreq, LINES = @Lines, WINDOW_TYPE_ID = @WindowTypeId,
                    OVERLAP_VALUE = @OverlapValue, SPECTRUM_AVERAGE_TYPE_ID = @SpecAverageTypeId, SPECTRUM_AVERAGE_SYNC_TYPE_ID = @SpecAverageSyncTypeId,
                    SPECTRUM_AVERAGE_ATTENUATION = @SpecAverageAttenuation, SPECTRUM_AVERAGE_NUMBER = @SpecAverageNumber, COMMENT = @Comment
                    WHERE SPECTRUM_SETTING_ID = @SpectrumId ");

            cmdSpectrum.Parameters.AddWithValue("@SpectrumId", wave.Properties.Spectrum.Identifier);
            cmdSpectrum.Parameters.AddWithValue("@SpectrumTypeId", (int)wave.Properties.Spectrum.DataType);
            cmdSpectrum.Parameters.AddWithValue("@HighFreq", wave.Properties.Spectrum.HighFrequency);
            cmdSpectrum.Parameters.AddWithValue("@LowFreq", wave.Properties.Spectrum.LowFrequency);
            cmdSpectrum.Parameters.AddWithValue("@Lines", wave.Properties.Spectrum.Lines);
            cmdSpectrum.Parameters.AddWithValue("@WindowTypeId", (int)wave.Properties.Spectrum.WindowType);
            cmdSpectrum.Parameters.AddWithValue("@OverlapValue", wave.Properties.Spectrum.OverlapValue);
            cmdSpectrum.Parameters.AddWithValue("@SpecAverageTypeId", (int)wave.Properties.Spectrum.AverageType);
            cmdSpectrum.Parameters.AddWithValue("@SpecAverageSyncTypeId", (int)wave.Properties.Spectrum.AverageSyncType);
            cmdSpectrum.Parameters.AddWithValue("@SpecAverageAttenuation", wave.Properties.Spectrum.AverageNumber == 0 ? 1 :
                1.0f / wave.Properties.Spectrum.AverageNumber);
            cmdSpectrum.Parameters.AddWithValue("@SpecAverageNumber", wave.Properties.Spectrum.AverageNumber);
            cmdSpectrum.Parameters.AddWithValue("@Comment", wave.Properties.Spectrum.Comments);

            cmdSpectrum.ExecuteNonQuery();
       }

       if (m_Updated.m_Envelope != null)
       {
           EnvelopeDO envelope = m_Updated.m_Envelope;
           m_ChangeChecker.CheckAndDeleteEnvelopeMeasurements(m_IsSameMeasures && !m_IsSameBands,
                                                            m_ElementModelId, envelope);

           UpdateEnvelopes(envelope);
          
           SqlCommand cmd = m_TrsConnection.CreateCommand( @"UPDATE TPARAMETER_SETTINGS SET NAME = @Name,
                        COMMENT = @Comment, UNIT_TYPE_ID = @UnitTypeId, ORDER_ID = @OrderId, DATA_TYPE_ID = @DataTypeId, DATA_SIZE_ID = @DataSizeId,
                        SIGNAL_TYPE_ID = @SignalTypeId, IS_CALCULATED = @IsCalculated
                        WHERE PARAMETER_SETTING_ID = @ParamSettingId");

            cmd.Parameters.AddWithValue("@ParamSettingId", envelope.Properties.Identifier);
            cmd.Parameters.AddWithValue("@Name",  envelope.Properties.Name );
            cmd.Parameters.AddWithValue("@Comment", envelope.Properties.Comments);
            cmd.Parameters.AddWithValue("@IsCalculated", envelope.Properties.IsCalculated);
            cmd.Parameters.AddWithValue("@UnitTypeId", (int)envelope.Properties.UnitType);
            cmd.Parameters.AddWithValue("@OrderId", envelope.Properties.OrderNumer);
            cmd.Parameters.AddWithValue("@DataTypeId", (int)envelope.Properties.DataType);
            cmd.Parameters.AddWithValue("@DataSizeId", (int)envelope.Properties.DataSize);
            cmd.Parameters.AddWithValue("@SignalTypeId", SignalTypes.Envelope);

            cmd.ExecuteNonQuery();

            SqlCommand cmd1 = m_TrsConnection.CreateCommand( @"UPDATE TENVELOPE_SETTINGS SET IS_SYNCRO = @IsSyncro, ENVELOPE_HIGH_FREQUENCY = @HighFrequency,
                        ENVELOPE_LOW_FREQUENCY = @LowFrequency, SAMPLES = @Samples, ENVELOPE_AVERAGE_TYPE_ID = @AverageTypeId,
                        ENVELOPE_AVERAGE_SYNC_TYPE_ID = @AverageSyncTypeId, ENVELOPE_AVERAGE_NUMBER = @AverageNumber,
                        ENVELOPE_AVERAGE_ATTENUATION = @AverageAttenuation
                        WHERE PARAMETER_SETTING_ID = @ParamSettingId");

            cmd1.Parameters.AddWithValue("@ParamSettingId", envelope.Properties.Identifier);
            cmd1.Parameters.AddWithValue("@IsSyncro", (short)0);
            cmd1.Parameters.AddWithValue("@HighFrequency", envelope.Properties.HighFrequency);
            cmd1.Parameters.AddWithValue("@LowFrequency", envelope.Properties.LowFrequency);
            cmd1.Parameters.AddWithValue("@Samples", envelope.Properties.Samples);
            cmd1.Parameters.AddWithValue("@AverageTypeId", (int)envelope.Properties.AverageType);
            cmd1.Parameters.AddWithValue("@AverageSyncTypeId", (int)envelope.Properties.AverageSyncType);
            cmd1.Parameters.AddWithValue("@AverageNumber", envelope.Properties.AverageNumber);
            cmd1.Parameters.AddWithValue("@AverageAttenuation", envelope.Properties.AverageAttenuation);

            cmd1.ExecuteNonQuery();

            SqlCommand cmd2 = m_TrsConnection.CreateCommand(@"
                        UPDATE TENVELOPE_SPECTRUM_SETTINGS
                        SET
                            SPECTRUM_TYPE_ID = @SPECTRUMTYPEID,
                            SPECTRUM_HIGH_FREQUENCY = @HIGHFREQ,
                            SPECTRUM_LOW_FREQUENCY = @LOWFREQ,
                            LINES = @LINES,
                            WINDOW_TYPE_ID = @WINDOWTYPEID,
                            OVERLAP_VALUE = @OVERLAPVALUE,
                            SPECTRUM_AVERAGE_TYPE_ID = @SPECAVERAGETYPEID,
                            SPECTRUM_AVERAGE_SYNC_TYPE_ID = @SPECAVERAGESYNCTYPEID,
                            SPECTRUM_AVERAGE_ATTENUATION = @SPECAVERAGEATTENUATION,
                            SPECTRUM_AVERAGE_NUMBER = @SPECAVERAGENUMBER,
                            COMMENT = @COMMENT
                        WHERE ENVELOPE_SPECTRUM_SETTING_ID = @SPECTRUMID");

            cmd2.Parameters.AddWithValue("@SpectrumId", envelope.Properties.EnvelopeSpectrum.Identifier);
            cmd2.Parameters.AddWithValue("@SpectrumTypeId", (int)envelope.Properties.EnvelopeSpectrum.DataType);
            cmd2.Parameters.AddWithValue("@HighFreq", envelope.Properties.EnvelopeSpectrum.HighFrequency);
            cmd2.Parameters.AddWithValue("@LowFreq", envelope.Properties.EnvelopeSpectrum.LowFrequency);
            cmd2.Parameters.AddWithValue("@Lines", envelope.Properties.EnvelopeSpectrum.Lines);
            cmd2.Parameters.AddWithValue("@WindowTypeId", (int)envelope.Properties.EnvelopeSpectrum.WindowType);
            cmd2.Parameters.AddWithValue("@OverlapValue", envelope.Properties.EnvelopeSpectrum.OverlapValue );
            cmd2.Parameters.AddWithValue("@SpecAverageTypeId", (int)envelope.Properties.EnvelopeSpectrum.AverageType);
            cmd2.Parameters.AddWithValue("@SpecAverageSyncTypeId", (int)envelope.Properties.EnvelopeSpectrum.AverageSyncType);
            cmd2.Parameters.AddWithValue("@SpecAverageAttenuation", envelope.Properties.EnvelopeSpectrum.AverageNumber == 0 ? 1 :
                1.0f / envelope.Properties.EnvelopeSpectrum.AverageNumber);
            cmd2.Parameters.AddWithValue("@SpecAverageNumber", envelope.Properties.EnvelopeSpectrum.AverageNumber);
            cmd2.Parameters.AddWithValue("@Comment", envelope.Properties.EnvelopeSpectrum.Comments);

            cmd2.ExecuteNonQuery();

            DeletePassBands(envelope.Properties.Identifier);

            //Фильтры
            for (int i = 0; i < envelope.Properties.FiltersCount; i++)
            {
                PassBand pb = envelope.Properties.GetFilter(i);

                this.InsertPassBand(envelope.Properties.Identifier, pb);
            }

       }



   }

   private void UpdateWaves(WaveDO wave)
   {

       if (!m_IsSameMeasures)
           return;

       SqlCommand cmd = m_TrsConnection.CreateCommand(@"
                    INSERT INTO #ELEMENTWAVE_IDS
                    SELECT PS.PARAMETER_SETTING_ID
                    FROM
                          TPOINT_EM_SETTINGS_LINKS PEML
                      INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PEML.POINT_SETTING_ID
                      INNER JOIN TCHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                      INNER JOIN TPARAMETER_SETTINGS PS ON PCL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                    WHERE
                        PEML.ELEMENT_MODEL_SETTING_ID = @ElementModelSettingId
                        AND PS.SIGNAL_TYPE_ID = 1
                    GROUP BY PS.PARAMETER_SETTING_ID");

       cmd.Parameters.AddWithValue("@ElementModelSettingId", m_ElementModelId);

       cmd.ExecuteNonQuery();

       SqlCommand cmd1 = m_TrsConnection.CreateCommand(@"
                        UPDATE ps SET ps.NAME = @Name,
                        ps.COMMENT = @Comment, ps.UNIT_TYPE_ID = @UnitTypeId, ps.DATA_TYPE_ID = @DataTypeId, ps.DATA_SIZE_ID = @DataSizeId,
                        ps.SIGNAL_TYPE_ID = @SignalTypeId, ps.IS_CALCULATED = @IsCalculated
                        FROM 
                        TPARAMETER_SETTINGS ps
                        INNER JOIN #ELEMENTWAVE_IDS ids ON ids.WAVE_ID = ps.PARAMETER_SETTING_ID");

       cmd1.Parameters.AddWithValue("@Name", wave.Properties.Name );
       cmd1.Parameters.AddWithValue("@Comment", wave.Properties.Comments );
       cmd1.Parameters.AddWithValue("@IsCalculated", wave.Properties.IsCalculated);
       cmd1.Parameters.AddWithValue("@UnitTypeId", (int)wave.Properties.UnitType);
       cmd1.Parameters.AddWithValue("@DataTypeId", (int)wave.Properties.DataType);
       cmd1.Parameters.AddWithValue("@DataSizeId", (int)wave.Properties.DataSize);
       cmd1.Parameters.AddWithValue("@SignalTypeId", SignalTypes.Waveform);
    
       cmd1.ExecuteNonQuery();

       SqlCommand cmd2 = m_TrsConnection.CreateCommand(@"
                        UPDATE ws SET ws.IS_SYNCRO = @IsSyncro, ws.WAVE_HIGH_FREQUENCY = @HighFrequency,
                        ws.WAVE_LOW_FREQUENCY = @LowFrequency, ws.SAMPLES = @Samples, ws.WAVE_AVERAGE_TYPE_ID = @AverageTypeId,
                        ws.WAVE_AVERAGE_SYNC_TYPE_ID = @AverageSyncTypeId, ws.WAVE_AVERAGE_NUMBER = @AverageNumber,
                        ws.WAVE_AVERAGE_ATTENUATION = @AverageAttenuation
                        FROM TWAVE_SETTINGS ws
                        INNER JOIN #ELEMENTWAVE_IDS ids ON ws.PARAMETER_SETTING_ID = ids.WAVE_ID");

       cmd2.Parameters.AddWithValue("@IsSyncro", (short)0);
       cmd2.Parameters.AddWithValue("@HighFrequency", wave.Properties.HighFrequency);
       cmd2.Parameters.AddWithValue("@LowFrequency", wave.Properties.LowFrequency);
       cmd2.Parameters.AddWithValue("@Samples", wave.Properties.Samples);
       cmd2.Parameters.AddWithValue("@AverageTypeId", (int)wave.Properties.AverageType);
       cmd2.Parameters.AddWithValue("@AverageSyncTypeId", (int)wave.Properties.AverageSyncType);
       cmd2.Parameters.AddWithValue("@AverageNumber", wave.Properties.AverageNumber);
       cmd2.Parameters.AddWithValue("@AverageAttenuation", wave.Properties.AverageAttenuation);

       cmd2.ExecuteNonQuery();

       SqlCommand cmd3 = m_TrsConnection.CreateCommand(@"
                    UPDATE ss SET ss.SPECTRUM_TYPE_ID = @SpectrumTypeId,
                    ss.SPECTRUM_HIGH_FREQUENCY = @HighFreq, ss.SPECTRUM_LOW_FREQUENCY = @LowFreq, ss.LINES = @Lines, 
                    ss.WINDOW_TYPE_ID = @WindowTypeId,ss.OVERLAP_VALUE = @OverlapValue, ss.SPECTRUM_AVERAGE_TYPE_ID = @SpecAverageTypeId, 
                    ss.SPECTRUM_AVERAGE_SYNC_TYPE_ID = @SpecAverageSyncTypeId,ss.SPECTRUM_AVERAGE_ATTENUATION = @SpecAverageAttenuation, 
                    ss.SPECTRUM_AVERAGE_NUMBER = @SpecAverageNumber, ss.COMMENT = @Comment
                    FROM TSPECTRUM_SETTINGS ss
                    INNER JOIN TWAVE_SETTINGS ws ON ss.WAVE_SETTING_ID = ws.WAVE_SETTING_ID
                    INNER JOIN #ELEMENTWAVE_IDS ids ON ws.PARAMETER_SETTING_ID =  ids.WAVE_ID");
       
       cmd3.Parameters.AddWithValue("@SpectrumTypeId", (int)wave.Properties.Spectrum.DataType);
       cmd3.Parameters.AddWithValue("@HighFreq", wave.Properties.Spectrum.HighFrequency);
       cmd3.Parameters.AddWithValue("@LowFreq", wave.Properties.Spectrum.LowFrequency);
       cmd3.Parameters.AddWithValue("@Lines", wave.Properties.Spectrum.Lines);
       cmd3.Parameters.AddWithValue("@WindowTypeId", (int)wave.Properties.Spectrum.WindowType);
       cmd3.Parameters.AddWithValue("@OverlapValue", wave.Properties.Spectrum.OverlapValue);
       cmd3.Parameters.AddWithValue("@SpecAverageTypeId", (int)wave.Properties.Spectrum.AverageType);
       cmd3.Parameters.AddWithValue("@SpecAverageSyncTypeId", (int)wave.Properties.Spectrum.AverageSyncType);
       cmd3.Parameters.AddWithValue("@SpecAverageAttenuation", wave.Properties.Spectrum.AverageNumber == 0 ? 1 :
           1.0f / wave.Properties.Spectrum.AverageNumber);
       cmd3.Parameters.AddWithValue("@SpecAverageNumber", wave.Properties.Spectrum.AverageNumber);
       cmd3.Parameters.AddWithValue("@Comment", wave.Properties.Spectrum.Comments);
      
       cmd3.ExecuteNonQuery();
   }

   void UpdateEnvelopes(EnvelopeDO envelope)
   {
       if (!m_IsSameMeasures)
           return;

       SqlCommand cmd = m_TrsConnection.CreateCommand(@"
                    INSERT INTO #ELEMENTENVELOPE_IDS
                    SELECT PS.PARAMETER_SETTING_ID
                    FROM
                          TPOINT_EM_SETTINGS_LINKS PEML
                      INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PEML.POINT_SETTING_ID
                      INNER JOIN TCHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                      INNER JOIN TPARAMETER_SETTINGS PS ON PCL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                    WHERE
                        PEML.ELEMENT_MODEL_SETTING_ID = @ElementModelSettingId
                        AND PS.SIGNAL_TYPE_ID  = 8
                    GROUP BY PS.PARAMETER_SETTING_ID");

       cmd.Parameters.AddWithValue("@ElementModelSettingId", m_ElementModelId);
       cmd.ExecuteNonQuery();

       SqlCommand cmd1 = m_TrsConnection.CreateCommand("UPDATE ps SET ps.NAME = @Name,\r\n                        ps.COMMENT = @Comment, ps.UNIT_TYPE_ID = @UnitTypeId, ps.ORDER_ID = @OrderId, ps.DATA_TYPE_ID = @DataTypeId, \r\n                        ps.DATA_SIZE_ID = @DataSizeId,ps.SIGNAL_TYPE_ID = @SignalTypeId, ps.IS_CALCULATED = @IsCalculated\r\n                        FROM TPARAMETER_SETTINGS ps\r\n                        INNER JOIN #ELEMENTENVELOPE_IDS ids ON ids.ENVELOPE_ID =  ps.PARAMETER_SETTING_ID");

       cmd1.Parameters.AddWithValue("@Name", envelope.Properties.Name);
       cmd1.Parameters.AddWithValue("@Comment", envelope.Properties.Comments );
       cmd1.Parameters.AddWithValue("@IsCalculated", envelope.Properties.IsCalculated);
       cmd1.Parameters.AddWithValue("@UnitTypeId", (int)envelope.Properties.UnitType);
       cmd1.Parameters.AddWithValue("@OrderId", envelope.Properties.OrderNumer);
       cmd1.Parameters.AddWithValue("@DataTypeId", (int)envelope.Properties.DataType);
       cmd1.Parameters.AddWithValue("@DataSizeId", (int)envelope.Properties.DataSize);
       cmd1.Parameters.AddWithValue("@SignalTypeId", SignalTypes.Envelope);
       
       cmd1.ExecuteNonQuery();


       SqlCommand cmd2 = m_TrsConnection.CreateCommand("UPDATE es SET es.IS_SYNCRO = @IsSyncro, es.ENVELOPE_HIGH_FREQUENCY = @HighFrequency,\r\n                        es.ENVELOPE_LOW_FREQUENCY = @LowFrequency, es.SAMPLES = @Samples, es.ENVELOPE_AVERAGE_TYPE_ID = @AverageTypeId,\r\n                        es.ENVELOPE_AVERAGE_SYNC_TYPE_ID = @AverageSyncTypeId, es.ENVELOPE_AVERAGE_NUMBER = @AverageNumber,\r\n                        es.ENVELOPE_AVERAGE_ATTENUATION = @AverageAttenuation\r\n                        FROM TENVELOPE_SETTINGS es\r\n                        INNER JOIN #ELEMENTENVELOPE_IDS ids ON ids.ENVELOPE_ID =  es.PARAMETER_SETTING_ID");
       
       cmd2.Parameters.AddWithValue("@IsSyncro", (short)0);
       cmd2.Parameters.AddWithValue("@HighFrequency", envelope.Properties.HighFrequency);
       cmd2.Parameters.AddWithValue("@LowFrequency", envelope.Properties.LowFrequency);
       cmd2.Parameters.AddWithValue("@Samples", envelope.Properties.Samples);
       cmd2.Parameters.AddWithValue("@AverageTypeId", (int)envelope.Properties.AverageType);
       cmd2.Parameters.AddWithValue("@AverageSyncTypeId", (int)envelope.Properties.AverageSyncType);
       cmd2.Parameters.AddWithValue("@AverageNumber", envelope.Properties.AverageNumber);
       cmd2.Parameters.AddWithValue("@AverageAttenuation", envelope.Properties.AverageAttenuation);

       cmd2.ExecuteNonQuery();

       SqlCommand cmd3 = m_TrsConnection.CreateCommand("\r\n                        UPDATE ess\r\n                        SET\r\n                            ess.SPECTRUM_TYPE_ID = @SPECTRUMTYPEID,\r\n                            ess.SPECTRUM_HIGH_FREQUENCY = @HIGHFREQ,\r\n                            ess.SPECTRUM_LOW_FREQUENCY = @LOWFREQ,\r\n                            ess.LINES = @LINES,\r\n                            ess.WINDOW_TYPE_ID = @WINDOWTYPEID,\r\n                            ess.OVERLAP_VALUE = @OVERLAPVALUE,\r\n                            ess.SPECTRUM_AVERAGE_TYPE_ID = @SPECAVERAGETYPEID,\r\n                            ess.SPECTRUM_AVERAGE_SYNC_TYPE_ID = @SPECAVERAGESYNCTYPEID,\r\n                            ess.SPECTRUM_AVERAGE_ATTENUATION = @SPECAVERAGEATTENUATION,\r\n                            ess.SPECTRUM_AVERAGE_NUMBER = @SPECAVERAGENUMBER,\r\n                            ess.COMMENT = @COMMENT\r\n                        FROM  TENVELOPE_SPECTRUM_SETTINGS ess \r\n                        INNER JOIN TENVELOPE_SETTINGS es ON ess.ENVELOPE_SETTING_ID = es.ENVELOPE_SETTING_ID\r\n                        INNER JOIN #ELEMENTENVELOPE_IDS ids ON ids.ENVELOPE_ID =  es.PARAMETER_SETTING_ID");
       
       cmd3.Parameters.AddWithValue("@SpectrumTypeId", (int)envelope.Properties.EnvelopeSpectrum.DataType);
       cmd3.Parameters.AddWithValue("@HighFreq", envelope.Properties.EnvelopeSpectrum.HighFrequency);
       cmd3.Parameters.AddWithValue("@LowFreq", envelope.Properties.EnvelopeSpectrum.LowFrequency);
       cmd3.Parameters.AddWithValue("@Lines", envelope.Properties.EnvelopeSpectrum.Lines);
       cmd3.Parameters.AddWithValue("@WindowTypeId", (int)envelope.Properties.EnvelopeSpectrum.WindowType);
       cmd3.Parameters.AddWithValue("@OverlapValue", envelope.Properties.EnvelopeSpectrum.OverlapValue );
       cmd3.Parameters.AddWithValue("@SpecAverageTypeId", (int)envelope.Properties.EnvelopeSpectrum.AverageType);
       cmd3.Parameters.AddWithValue("@SpecAverageSyncTypeId", (int)envelope.Properties.EnvelopeSpectrum.AverageSyncType);
       cmd3.Parameters.AddWithValue("@SpecAverageAttenuation", envelope.Properties.EnvelopeSpectrum.AverageNumber == 0 ? 1 :
           1.0f / envelope.Properties.EnvelopeSpectrum.AverageNumber);
       cmd3.Parameters.AddWithValue("@SpecAverageNumber", envelope.Properties.EnvelopeSpectrum.AverageNumber);
       cmd3.Parameters.AddWithValue("@Comment", envelope.Properties.EnvelopeSpectrum.Comments);
      
       cmd3.ExecuteNonQuery();

       SqlCommand cmd4 = m_TrsConnection.CreateCommand("DELETE TPASS_BANDS\r\n                                    FROM TPASS_BANDS pb\r\n                                    INNER JOIN TENVELOPE_SETTINGS es ON es.ENVELOPE_SETTING_ID = pb.ENVELOPE_SETTING_ID\r\n                                INNER JOIN #ELEMENTENVELOPE_IDS ids ON ids.ENVELOPE_ID =  es.PARAMETER_SETTING_ID");
       cmd4.ExecuteNonQuery();

        for (int i = 0; i < envelope.Properties.FiltersCount; i++)
        {
            PassBand pb = envelope.Properties.GetFilter(i);
            this.InsertPassBandForAll(pb);
        }
   }

   private void AddPointChannels()
   {

            SqlCommand cmdInsertChannel = null;
            SqlCommand cmdInsertChannelAndEnvelopes = null;
            
            try
            {
                cmdInsertChannel = m_TrsConnection.CreateCommand( @"
                    INSERT INTO TCHANNEL_SETTINGS
                    (
                        CHANNEL_SETTING_ID, POINT_SETTING_ID, NAME,
                        DIRECTION_TYPE_ID, SYNCRO_GROUP_ID,CHANNEL_NUMBER,ANGLE
                    )
                    VALUES
                    (
                        @CHANNELSETTINGID, @POINTSETTINGID, @NAME,
                        @DIRECTIONTYPEID, @SYNCGROUPID,@CHANNELNUMBER,@ANGLE
                    )
                  
                    INSERT INTO #ADDED_WAVE_CHANNELS(CHANNEL_ID) VALUES(@CHANNELSETTINGID)

                    INSERT INTO TCHANNEL_PARAMETER_LINKS 
                        SELECT @CHANNELSETTINGID,WAVE_ID  FROM 
                            #WAVE_IDS
                          
                    INSERT INTO TPARENT_CHANNEL_PARAMETER_LINKS
                        SELECT @CHANNELSETTINGID,WAVE_ID  FROM 
                            #WAVE_IDS

                    INSERT INTO TCHANNEL_PARAMETER_LINKS
                        SELECT @CHANNELSETTINGID,WAVE_FORMULA_ID  FROM 
                            #WAVE_FORMULA_IDS

                    INSERT INTO TPARENT_CHANNEL_PARAMETER_LINKS
                        SELECT @CHANNELSETTINGID,WAVE_FORMULA_ID  FROM 
                            #WAVE_FORMULA_IDS

                    INSERT INTO TPARENT_CHANNEL_PARAMETER_LINKS
                        SELECT @CHANNELSETTINGID, WAVE_CP_ID  FROM 
                            #WAVE_CP_SUB_IDS");


                cmdInsertChannelAndEnvelopes = m_TrsConnection.CreateCommand( @"
                    INSERT INTO TCHANNEL_SETTINGS
                    (
                        CHANNEL_SETTING_ID, POINT_SETTING_ID, NAME,
                        DIRECTION_TYPE_ID, SYNCRO_GROUP_ID,CHANNEL_NUMBER,ANGLE
                    )
                    VALUES
                    (
                        @CHANNELSETTINGID, @POINTSETTINGID, @NAME,
                        @DIRECTIONTYPEID, @SYNCGROUPID,@CHANNELNUMBER,@ANGLE
                    )

                    INSERT INTO #ADDED_ENVELOPE_CHANNELS(CHANNEL_ID) VALUES(@CHANNELSETTINGID)
                  
                    INSERT INTO TCHANNEL_PARAMETER_LINKS 
                        SELECT @CHANNELSETTINGID,ENVELOPE_ID  FROM 
                            #ENVELOPE_IDS
                          
                    INSERT INTO TPARENT_CHANNEL_PARAMETER_LINKS
                        SELECT @CHANNELSETTINGID,ENVELOPE_ID  FROM 
                            #ENVELOPE_IDS

                    INSERT INTO TCHANNEL_PARAMETER_LINKS
                        SELECT @CHANNELSETTINGID,ENVELOPE_FORMULA_ID  FROM 
                            #ENVELOPE_FORMULA_IDS

                    INSERT INTO TPARENT_CHANNEL_PARAMETER_LINKS
                        SELECT @CHANNELSETTINGID,ENVELOPE_FORMULA_ID  FROM 
                            #ENVELOPE_FORMULA_IDS

                    INSERT INTO TPARENT_CHANNEL_PARAMETER_LINKS
                    SELECT @CHANNELSETTINGID,ENVELOPE_CP_ID FROM
                                #ENVELOPE_CP_SUB_IDS");



                foreach (VibroChannelDO channel in m_Added.m_Channels)
                {
                    VibroChannelDO vibroChannelDO = channel;
                    Guid signalID = Guid.Empty;

                    SqlCommand cmd = null;

                    switch (vibroChannelDO.SignalType)
                    {
                        case SignalTypes.Waveform:
                            cmd = cmdInsertChannel;
                            WaveDO wave = ((WaveDO)vibroChannelDO.SignalDO);
                            signalID = wave.Properties.Identifier;
                            break;
                        case SignalTypes.Envelope:
                            cmd = cmdInsertChannelAndEnvelopes;
                            EnvelopeDO envelope = ((EnvelopeDO)vibroChannelDO.SignalDO);
                            signalID = envelope.Properties.Identifier;
                            break;
                        default:
                            throw new ArgumentException("Unknown Signal Type");
                    }

                    cmd.Parameters.Clear();

                    vibroChannelDO.Properties.Identifier = Guid.NewGuid();

                    cmd.Parameters.AddWithValue("@ChannelSettingId", vibroChannelDO.Properties.Identifier);
                    cmd.Parameters.AddWithValue("@ChannelNumber", vibroChannelDO.Properties.OrderNumer);
                    cmd.Parameters.AddWithValue("@Angle", vibroChannelDO.Properties.Angle);
                    cmd.Parameters.AddWithValue("@PointSettingId", m_ModelPoint.Properties.Identifier);
                    cmd.Parameters.AddWithValue("@Name", "");
                    cmd.Parameters.AddWithValue("@DirectionTypeId", (Int32)vibroChannelDO.Properties.Direction);
                    cmd.Parameters.AddWithValue("@SyncGroupId", vibroChannelDO.Properties.SyncroId);
                    cmd.ExecuteNonQuery();

                    if (signalID != Guid.Empty)
                    {
                        LinkExistingSignalAndCPToChannel(vibroChannelDO.Properties.Identifier, vibroChannelDO.SignalType, signalID);
                    }
                }
            }
            finally
            {
                if(cmdInsertChannel != null)
                   cmdInsertChannel.Dispose();
                if (cmdInsertChannelAndEnvelopes != null)
                  cmdInsertChannelAndEnvelopes.Dispose();
            }
      }

   private void AddWaves()
   {
       //--------------------------------------------------------------------
       //Добавляется один сигнал типа vibro.DO_VIBRO_WAVE
       //--------------------------------------------------------------------
       if (m_Added.m_Wave != null)
       {

           WaveDO wave = m_Added.m_Wave;

            UpdateWaves(wave);

            SqlCommand cmd = null;
            try
            {
                cmd = m_TrsConnection.CreateCommand( @"
                        INSERT INTO TPARAMETER_SETTINGS
                        (
                            PARAMETER_SETTING_ID, NAME, COMMENT, VALUE_TYPE_ID, UNIT_TYPE_ID,
                            ORDER_ID, DATA_TYPE_ID, DATA_SIZE_ID, SIGNAL_TYPE_ID,IS_CALCULATED
                        )
                        VALUES
                        (
                            @ParameterId, @Name, @ParComment, @ValueTypeId, @UnitTypeId,
                            @OrderId, @DataTypeId, @DataSizeId, @SignalTypeId, @IsCalculated
                        )

                        INSERT INTO TCHANNEL_PARAMETER_LINKS
                                SELECT CHANNEL_ID, @ParameterId FROM #ADDED_WAVE_CHANNELS

                        INSERT INTO TPARENT_CHANNEL_PARAMETER_LINKS
                                     SELECT CHANNEL_ID, @ParameterId  FROM #ADDED_WAVE_CHANNELS

                        INSERT INTO TPARAMS_IN_EM_LINKS
                                    SELECT @ElementModelID, @ParameterId, WAVE_CP_ID FROM #WAVE_CP_IDS

                        INSERT INTO TPARENT_CHANNEL_PARAMETER_LINKS
                                    SELECT #ADDED_WAVE_CHANNELS.CHANNEL_ID, #WAVE_CP_IDS.WAVE_CP_ID 
                                    FROM  #ADDED_WAVE_CHANNELS, #WAVE_CP_IDS

                        IF @IsSameMeasNotSameControl = 1
                        BEGIN

                            UPDATE TPARAMETER_SETTINGS SET
                            NAME = @Name, COMMENT = @ParComment, VALUE_TYPE_ID = @ValueTypeId, UNIT_TYPE_ID = @UnitTypeId,
                            DATA_TYPE_ID = @DataTypeId, DATA_SIZE_ID = @DataSizeId, SIGNAL_TYPE_ID = @SignalTypeId,
                            IS_CALCULATED = @IsCalculated
                            WHERE PARAMETER_SETTING_ID IN 
                            (SELECT WAVE_ID FROM #WAVE_IDS)

                            UPDATE TWAVE_SETTINGS SET                             
                            IS_SYNCRO = @ISSYNCRO, WAVE_HIGH_FREQUENCY = @HIGHFREQUENCY,WAVE_LOW_FREQUENCY = @LOWFREQUENCY,
                            SAMPLES = @SAMPLES, WAVE_AVERAGE_TYPE_ID = @AVERAGETYPEID, WAVE_AVERAGE_SYNC_TYPE_ID = @AVERAGESYNCTYPEID, 
                            WAVE_AVERAGE_NUMBER = @AVERAGENUMBER, WAVE_AVERAGE_ATTENUATION = @AVERAGEATTENUATION
                            WHERE WAVE_SETTING_ID IN 
                            (SELECT ws.WAVE_SETTING_ID FROM #WAVE_IDS ids
                               INNER JOIN TWAVE_SETTINGS ws ON ws.PARAMETER_SETTING_ID =  ids.WAVE_ID)

                            UPDATE TSPECTRUM_SETTINGS SET
                            SPECTRUM_TYPE_ID = @SPECTRUMTYPEID,SPECTRUM_HIGH_FREQUENCY = @HIGHFREQ,
                            SPECTRUM_LOW_FREQUENCY = @LOWFREQ, LINES = @LINES, WINDOW_TYPE_ID = @WINDOWTYPEID, OVERLAP_VALUE = @OVERLAPVALUE,
                            SPECTRUM_AVERAGE_TYPE_ID = @SPECAVERAGETYPEID, SPECTRUM_AVERAGE_SYNC_TYPE_ID = @SPECAVERAGESYNCTYPEID,
                            SPECTRUM_AVERAGE_ATTENUATION = @SPECAVERAGEATTENUATION,
                            SPECTRUM_AVERAGE_NUMBER = @SPECAVERAGENUMBER, COMMENT = @COMMENT
                            WHERE SPECTRUM_SETTING_ID IN 
                            (SELECT ss.SPECTRUM_SETTING_ID FROM #WAVE_IDS ids 
                               INNER JOIN TWAVE_SETTINGS ws ON ws.PARAMETER_SETTING_ID =  ids.WAVE_ID
                               INNER JOIN TSPECTRUM_SETTINGS ss ON ss.WAVE_SETTING_ID = ws.WAVE_SETTING_ID)
                        END

                        INSERT INTO #WAVE_IDS(WAVE_ID) VALUES(@ParameterId)
                        INSERT INTO TWAVE_SETTINGS
                        (
                            WAVE_SETTING_ID, PARAMETER_SETTING_ID, IS_SYNCRO, WAVE_HIGH_FREQUENCY,WAVE_LOW_FREQUENCY,
                            SAMPLES, WAVE_AVERAGE_TYPE_ID, WAVE_AVERAGE_SYNC_TYPE_ID, WAVE_AVERAGE_NUMBER, WAVE_AVERAGE_ATTENUATION
                        )
                        VALUES
                        (
                            @WAVESETTINGID,@PARAMETERSETTINGID, @ISSYNCRO, @HIGHFREQUENCY, @LOWFREQUENCY,
                            @SAMPLES, @AVERAGETYPEID, @AVERAGESYNCTYPEID, @AVERAGENUMBER, @AVERAGEATTENUATION
                        )

                        INSERT INTO TSPECTRUM_SETTINGS
                        (
                            SPECTRUM_SETTING_ID, WAVE_SETTING_ID, SPECTRUM_TYPE_ID,SPECTRUM_HIGH_FREQUENCY,
                            SPECTRUM_LOW_FREQUENCY, LINES, WINDOW_TYPE_ID, OVERLAP_VALUE,
                            SPECTRUM_AVERAGE_TYPE_ID, SPECTRUM_AVERAGE_SYNC_TYPE_ID,SPECTRUM_AVERAGE_ATTENUATION,
                            SPECTRUM_AVERAGE_NUMBER, COMMENT
                        )
                        VALUES
                        (
                            @SPECTRUMID, @WAVEID, @SPECTRUMTYPEID, @HIGHFREQ,
                            @LOWFREQ, @LINES, @WINDOWTYPEID, @OVERLAPVALUE,
                            @SPECAVERAGETYPEID,@SPECAVERAGESYNCTYPEID, @SPECAVERAGEATTENUATION,
                            @SPECAVERAGENUMBER, @COMMENT
                        )");



                wave.Properties.Identifier = Guid.NewGuid();

                Guid waveSettingId = Guid.NewGuid();

                wave.Properties.Spectrum.Identifier = Guid.NewGuid();

                if (m_IsSameMeasures && !m_IsSameBands)
                {
                    cmd.Parameters.AddWithValue("@IsSameMeasNotSameControl", 1);
                }
                else
                {
                    cmd.Parameters.AddWithValue("@IsSameMeasNotSameControl", 0);
                }



                cmd.Parameters.AddWithValue("@ElementModelID", m_ElementModelId);
                cmd.Parameters.AddWithValue("@ParameterId", wave.Properties.Identifier);
                cmd.Parameters.AddWithValue("@Name", "Wave");
                cmd.Parameters.AddWithValue("@ParComment", wave.Properties.Comments);
                cmd.Parameters.AddWithValue("@ValueTypeId", ValueTypes.SignalType);
                cmd.Parameters.AddWithValue("@UnitTypeId", (int)wave.Properties.UnitType);
                cmd.Parameters.AddWithValue("@OrderId", wave.Properties.OrderNumer);
                cmd.Parameters.AddWithValue("@DataTypeId", (int)wave.Properties.DataType);
                cmd.Parameters.AddWithValue("@DataSizeId", (int)wave.Properties.DataSize);
                cmd.Parameters.AddWithValue("@SignalTypeId", (int)SignalTypes.Waveform);
                cmd.Parameters.AddWithValue("@IsCalculated", wave.Properties.IsCalculated);

                cmd.Parameters.AddWithValue("@WaveSettingId", waveSettingId);
                cmd.Parameters.AddWithValue("@ParameterSettingId", wave.Properties.Identifier);
                cmd.Parameters.AddWithValue("@IsSyncro", (short)0);
                cmd.Parameters.AddWithValue("@HighFrequency", wave.Properties.HighFrequency);
                cmd.Parameters.AddWithValue("@LowFrequency", wave.Properties.LowFrequency);
                cmd.Parameters.AddWithValue("@Samples", wave.Properties.Samples);
                cmd.Parameters.AddWithValue("@AverageTypeId", (int)wave.Properties.AverageType);
                cmd.Parameters.AddWithValue("@AverageSyncTypeId", (int)wave.Properties.AverageSyncType);
                cmd.Parameters.AddWithValue("@AverageNumber", wave.Properties.AverageNumber);
                cmd.Parameters.AddWithValue("@AverageAttenuation", wave.Properties.AverageAttenuation);

                cmd.Parameters.AddWithValue("@SpectrumId", wave.Properties.Spectrum.Identifier);
                cmd.Parameters.AddWithValue("@WaveId", waveSettingId);
                cmd.Parameters.AddWithValue("@SpectrumTypeId", (int)wave.Properties.Spectrum.DataType);
                cmd.Parameters.AddWithValue("@HighFreq", wave.Properties.Spectrum.HighFrequency);
                cmd.Parameters.AddWithValue("@LowFreq", wave.Properties.Spectrum.LowFrequency);
                cmd.Parameters.AddWithValue("@Lines", wave.Properties.Spectrum.Lines);
                cmd.Parameters.AddWithValue("@WindowTypeId", (int)wave.Properties.Spectrum.WindowType);
                cmd.Parameters.AddWithValue("@OverlapValue", wave.Properties.Spectrum.OverlapValue);
                cmd.Parameters.AddWithValue("@SpecAverageTypeId", (int)wave.Properties.Spectrum.AverageType);
                cmd.Parameters.AddWithValue("@SpecAverageSyncTypeId", (int)wave.Properties.Spectrum.AverageSyncType);
                cmd.Parameters.AddWithValue("@SpecAverageAttenuation", wave.Properties.Spectrum.AverageNumber == 0 ? 1 :
                    1.0f / wave.Properties.Spectrum.AverageNumber);
                cmd.Parameters.AddWithValue("@SpecAverageNumber", wave.Properties.Spectrum.AverageNumber);
                cmd.Parameters.AddWithValue("@Comment", wave.Properties.Spectrum.Comments);

                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }

       }
    
   }

   private void AddEnvelopes()
   {

       if (m_Added.m_Envelope != null)
       {
           EnvelopeDO envelope = m_Added.m_Envelope;
           UpdateEnvelopes(envelope);

           SqlCommand cmd = null;
           try
           {

               cmd = m_TrsConnection.CreateCommand( @"
                        IF EXISTS (SELECT * FROM #ENVELOPE_IDS)
                          RETURN

                        INSERT INTO TPARAMETER_SETTINGS
                        (
                            PARAMETER_SETTING_ID, NAME, COMMENT, VALUE_TYPE_ID, UNIT_TYPE_ID,
                            ORDER_ID, DATA_TYPE_ID, DATA_SIZE_ID, SIGNAL_TYPE_ID,IS_CALCULATED
                        )
                        VALUES
                        (
                            @ParameterId, @Name, @ParComment, @ValueTypeId, @UnitTypeId,
                            @OrderId, @DataTypeId, @DataSizeId, @SignalTypeId, @IsCalculated
                        )

                        INSERT INTO TCHANNEL_PARAMETER_LINKS
                                SELECT CHANNEL_ID, @ParameterId FROM #ADDED_ENVELOPE_CHANNELS

                        INSERT INTO TPARENT_CHANNEL_PARAMETER_LINKS
                                     SELECT CHANNEL_ID, @ParameterId  FROM #ADDED_ENVELOPE_CHANNELS

                        INSERT INTO TPARAMS_IN_EM_LINKS
                                    SELECT @ElementModelID, @ParameterId, ENVELOPE_CP_ID FROM #ENVELOPE_CP_IDS

                        INSERT INTO TPARENT_CHANNEL_PARAMETER_LINKS
                                    SELECT #ADDED_ENVELOPE_CHANNELS.CHANNEL_ID, #ENVELOPE_CP_IDS.ENVELOPE_CP_ID 
                                    FROM  #ADDED_ENVELOPE_CHANNELS, #ENVELOPE_CP_IDS
                        
                        IF @IsSameMeasNotSameControl = 1
                        BEGIN

                            UPDATE TPARAMETER_SETTINGS SET
                            NAME = @Name, COMMENT = @ParComment, VALUE_TYPE_ID = @ValueTypeId, UNIT_TYPE_ID = @UnitTypeId,
                            DATA_TYPE_ID = @DataTypeId, DATA_SIZE_ID = @DataSizeId, SIGNAL_TYPE_ID = @SignalTypeId,
                            IS_CALCULATED = @IsCalculated
                            WHERE PARAMETER_SETTING_ID IN 
                            (SELECT ENVELOPE_ID FROM #ENVELOPE_IDS)
                            
                            UPDATE TENVELOPE_SETTINGS SET  
                            IS_SYNCRO = @ISSYNCRO, 
                            ENVELOPE_HIGH_FREQUENCY = @HIGHFREQUENCY,ENVELOPE_LOW_FREQUENCY = @LOWFREQUENCY,
                            SAMPLES = @SAMPLES, ENVELOPE_AVERAGE_TYPE_ID = @AVERAGETYPEID, ENVELOPE_AVERAGE_SYNC_TYPE_ID = @AVERAGESYNCTYPEID, 
                            ENVELOPE_AVERAGE_NUMBER = @AVERAGENUMBER, ENVELOPE_AVERAGE_ATTENUATION = @AVERAGEATTENUATION
                            WHERE ENVELOPE_SETTING_ID IN 
                            (SELECT es.ENVELOPE_SETTING_ID FROM #ENVELOPE_IDS ids
                               INNER JOIN TENVELOPE_SETTINGS es ON es.PARAMETER_SETTING_ID =  ids.ENVELOPE_ID)
                            
                            UPDATE TENVELOPE_SPECTRUM_SETTINGS SET
                            SPECTRUM_TYPE_ID = @SPECTRUMTYPEID ,SPECTRUM_HIGH_FREQUENCY = @HIGHFREQ,
                            SPECTRUM_LOW_FREQUENCY = @LOWFREQ, LINES = @LINES, WINDOW_TYPE_ID = @WINDOWTYPEID, OVERLAP_VALUE = @OVERLAPVALUE,
                            SPECTRUM_AVERAGE_TYPE_ID = @SPECAVERAGETYPEID, SPECTRUM_AVERAGE_SYNC_TYPE_ID = @SPECAVERAGESYNCTYPEID,
                            SPECTRUM_AVERAGE_ATTENUATION = @SPECAVERAGEATTENUATION,
                            SPECTRUM_AVERAGE_NUMBER = @SPECAVERAGENUMBER, COMMENT = @COMMENT
                            WHERE ENVELOPE_SPECTRUM_SETTING_ID IN 
                            (SELECT ss.ENVELOPE_SPECTRUM_SETTING_ID FROM #ENVELOPE_IDS ids 
                               INNER JOIN TENVELOPE_SETTINGS es ON es.PARAMETER_SETTING_ID =  ids.ENVELOPE_ID
                               INNER JOIN TENVELOPE_SPECTRUM_SETTINGS ss ON ss.ENVELOPE_SETTING_ID = es.ENVELOPE_SETTING_ID)

                        END

                        INSERT INTO #ENVELOPE_IDS(ENVELOPE_ID) VALUES(@ParameterId)

                        INSERT INTO TENVELOPE_SETTINGS
                        (
                            ENVELOPE_SETTING_ID, PARAMETER_SETTING_ID, IS_SYNCRO, ENVELOPE_HIGH_FREQUENCY,ENVELOPE_LOW_FREQUENCY,
                            SAMPLES, ENVELOPE_AVERAGE_TYPE_ID, ENVELOPE_AVERAGE_SYNC_TYPE_ID, ENVELOPE_AVERAGE_NUMBER, ENVELOPE_AVERAGE_ATTENUATION
                        )
                        VALUES
                        (
                            @ENVELOPESETTINGID,@PARAMETERSETTINGID, @ISSYNCRO, @HIGHFREQUENCY, @LOWFREQUENCY,
                            @SAMPLES, @AVERAGETYPEID, @AVERAGESYNCTYPEID, @AVERAGENUMBER, @AVERAGEATTENUATION
                        )

                        INSERT INTO TENVELOPE_SPECTRUM_SETTINGS
                        (
                            ENVELOPE_SPECTRUM_SETTING_ID, ENVELOPE_SETTING_ID, SPECTRUM_TYPE_ID,SPECTRUM_HIGH_FREQUENCY,
                            SPECTRUM_LOW_FREQUENCY, LINES, WINDOW_TYPE_ID, OVERLAP_VALUE,
                            SPECTRUM_AVERAGE_TYPE_ID, SPECTRUM_AVERAGE_SYNC_TYPE_ID,SPECTRUM_AVERAGE_ATTENUATION,
                            SPECTRUM_AVERAGE_NUMBER, COMMENT
                        )
                        VALUES
                        (
                            @SPECTRUMID, @ENVELOPEID, @SPECTRUMTYPEID, @HIGHFREQ,
                            @LOWFREQ, @LINES, @WINDOWTYPEID, @OVERLAPVALUE,
                            @SPECAVERAGETYPEID,@SPECAVERAGESYNCTYPEID, @SPECAVERAGEATTENUATION,
                            @SPECAVERAGENUMBER, @COMMENT
                        )");



               envelope.Properties.Identifier = Guid.NewGuid();
               Guid envelopeSettingId = Guid.NewGuid();

               envelope.Properties.EnvelopeSpectrum.Identifier = Guid.NewGuid();

               if (m_IsSameMeasures && !m_IsSameBands)
               {
                   cmd.Parameters.AddWithValue("@IsSameMeasNotSameControl", 1);
               }
               else
               {
                   cmd.Parameters.AddWithValue("@IsSameMeasNotSameControl", 0);
               }


               cmd.Parameters.AddWithValue("@ElementModelID", m_ElementModelId);
               cmd.Parameters.AddWithValue("@ParameterId", envelope.Properties.Identifier);
               cmd.Parameters.AddWithValue("@Name", "Envelope");
               cmd.Parameters.AddWithValue("@ParComment", envelope.Properties.Comments);
               cmd.Parameters.AddWithValue("@ValueTypeId", ValueTypes.SignalType);
               cmd.Parameters.AddWithValue("@UnitTypeId", (int)envelope.Properties.UnitType);
               cmd.Parameters.AddWithValue("@OrderId", envelope.Properties.OrderNumer);
               cmd.Parameters.AddWithValue("@DataTypeId", (int)envelope.Properties.DataType);
               cmd.Parameters.AddWithValue("@DataSizeId", (int)envelope.Properties.DataSize);
               cmd.Parameters.AddWithValue("@SignalTypeId", (int)SignalTypes.Envelope);
               cmd.Parameters.AddWithValue("@IsCalculated", envelope.Properties.IsCalculated);

               cmd.Parameters.AddWithValue("@EnvelopeSettingId", envelopeSettingId);
               cmd.Parameters.AddWithValue("@ParameterSettingId", envelope.Properties.Identifier);
               cmd.Parameters.AddWithValue("@IsSyncro", (short)0);
               cmd.Parameters.AddWithValue("@HighFrequency", envelope.Properties.HighFrequency);
               cmd.Parameters.AddWithValue("@LowFrequency", envelope.Properties.LowFrequency);
               cmd.Parameters.AddWithValue("@Samples", envelope.Properties.Samples);
               cmd.Parameters.AddWithValue("@AverageTypeId", (int)envelope.Properties.AverageType);
               cmd.Parameters.AddWithValue("@AverageSyncTypeId", (int)envelope.Properties.AverageSyncType);
               cmd.Parameters.AddWithValue("@AverageNumber", envelope.Properties.AverageNumber);
               cmd.Parameters.AddWithValue("@AverageAttenuation", envelope.Properties.AverageAttenuation);

               cmd.Parameters.AddWithValue("@SpectrumId", envelope.Properties.EnvelopeSpectrum.Identifier);
               cmd.Parameters.AddWithValue("@EnvelopeId", envelopeSettingId);
               cmd.Parameters.AddWithValue("@SpectrumTypeId", (int)envelope.Properties.EnvelopeSpectrum.DataType);
               cmd.Parameters.AddWithValue("@HighFreq", envelope.Properties.EnvelopeSpectrum.HighFrequency);
               cmd.Parameters.AddWithValue("@LowFreq", envelope.Properties.EnvelopeSpectrum.LowFrequency);
               cmd.Parameters.AddWithValue("@Lines", envelope.Properties.EnvelopeSpectrum.Lines);
               cmd.Parameters.AddWithValue("@WindowTypeId", (int)envelope.Properties.EnvelopeSpectrum.WindowType);
               cmd.Parameters.AddWithValue("@OverlapValue", envelope.Properties.EnvelopeSpectrum.OverlapValue);
               cmd.Parameters.AddWithValue("@SpecAverageTypeId", (int)envelope.Properties.EnvelopeSpectrum.AverageType);
               cmd.Parameters.AddWithValue("@SpecAverageSyncTypeId", (int)envelope.Properties.EnvelopeSpectrum.AverageSyncType);
               cmd.Parameters.AddWithValue("@SpecAverageAttenuation", envelope.Properties.EnvelopeSpectrum.AverageNumber == 0 ? 1 :
                   1.0f / envelope.Properties.EnvelopeSpectrum.AverageNumber);
               cmd.Parameters.AddWithValue("@SpecAverageNumber", envelope.Properties.EnvelopeSpectrum.AverageNumber);
               cmd.Parameters.AddWithValue("@Comment", envelope.Properties.EnvelopeSpectrum.Comments);

               cmd.ExecuteNonQuery();

           }
           finally
           {
               if (cmd != null)
                   cmd.Dispose();
           }

            for (int i = 0; i < envelope.Properties.FiltersCount; i++)
            {
                PassBand pb = envelope.Properties.GetFilter(i);
                this.InsertPassBand(envelope.Properties.Identifier, pb);
            }


       }
   }

   void InsertPassBand(Guid envelopeID, PassBand pb)
   {

       SqlCommand cmd = null;

       try
       {
           cmd = m_TrsConnection.CreateCommand( @"
            INSERT INTO TPASS_BANDS
            (
                PASS_BAND_ID,ENVELOPE_SETTING_ID,PASS_HIGH_FREQUENCY,PASS_LOW_FREQUENCY
            )
            SELECT @PASSBANDID,es.ENVELOPE_SETTING_ID,@PASSHIGHFREQUENCY,@PASSLOWFREQUENCY 
            FROM 
            TENVELOPE_SETTINGS es WHERE es.PARAMETER_SETTING_ID = @ENVELOPEPARID");

           cmd.Parameters.AddWithValue("PASSBANDID", Guid.NewGuid());
           cmd.Parameters.AddWithValue("ENVELOPEPARID", envelopeID);
           cmd.Parameters.AddWithValue("PASSHIGHFREQUENCY", pb.HighFrequency);
           cmd.Parameters.AddWithValue("PASSLOWFREQUENCY", pb.LowFrequency);
           cmd.Parameters.AddWithValue("IsSameMeasNotSameControl", 0);

           cmd.ExecuteNonQuery();
       }
       finally
       {
           if (cmd != null)
               cmd.Dispose();
       }


   }

   void InsertPassBandForAll(PassBand pb)
   {

        SqlCommand cmd = null;

       try
       {
           cmd = m_TrsConnection.CreateCommand( @"

            INSERT INTO TPASS_BANDS
            (
                PASS_BAND_ID,ENVELOPE_SETTING_ID,PASS_HIGH_FREQUENCY,PASS_LOW_FREQUENCY
            )
            SELECT NEWID(),es.ENVELOPE_SETTING_ID,@PASSHIGHFREQUENCY,@PASSLOWFREQUENCY 
            FROM 
            TENVELOPE_SETTINGS es
            INNER JOIN #ELEMENTENVELOPE_IDS ids ON ids.ENVELOPE_ID =  es.PARAMETER_SETTING_ID");

           cmd.Parameters.AddWithValue("PASSHIGHFREQUENCY", pb.HighFrequency);
           cmd.Parameters.AddWithValue("PASSLOWFREQUENCY", pb.LowFrequency);
           cmd.Parameters.AddWithValue("IsSameMeasNotSameControl", 0);

           cmd.ExecuteNonQuery();
       }
       finally
       {
           if (cmd != null)
               cmd.Dispose();
       }
   }

   void DeletePassBands(Guid parameterID)
   {
       SqlCommand cmd = null;

       try
       {

            cmd = m_TrsConnection.CreateCommand(@"DELETE pb FROM TPASS_BANDS pb
                      INNER JOIN TENVELOPE_SETTINGS es  ON pb.ENVELOPE_SETTING_ID  = es.ENVELOPE_SETTING_ID 
                        WHERE es.PARAMETER_SETTING_ID = @PARAMETERID");
            
           cmd.CommandTimeout = 0;
           cmd.Parameters.AddWithValue("PARAMETERID", parameterID);

           cmd.ExecuteNonQuery();
       }
       finally
       {
           if (cmd != null)
               cmd.Dispose();
       }

   }

   private void LoadModelProperties()
   {

       SqlCommand cmd = null;
       SqlDataReader rs = null;
       
       try
       {

		   cmd = m_TrsConnection.CreateCommand( @"
                  SELECT  IS_SAME_MEASURES,IS_SAME_BANDS 
                    FROM TELEMENT_MODEL_SETTINGS 
                    WHERE ELEMENT_MODEL_SETTING_ID = @ElementModelId" );

           cmd.Parameters.AddWithValue("ElementModelId", this.m_ElementModelId);

           rs = cmd.ExecuteReader();

           while (rs.Read())
           {
               m_IsSameMeasures = rs.GetInt16((int)ElemntModelIndexes.SameMeasures) == 0 ? false : true;
               m_IsSameBands = rs.GetInt16((int)ElemntModelIndexes.SameBands) == 0 ? false : true;
           }
       }
       finally
       {
           if (rs != null)
           {
               rs.Close();
               rs.Dispose();
           }

           if (cmd != null)
           {
               cmd.Dispose();
           }
       }
   }

   private void CreateTmpTables()
   {
      SqlCommand cmd = null;
      
      try
      {
		  cmd = m_TrsConnection.CreateCommand( @"

                    CREATE TABLE #ELEMENTWAVE_IDS
                    (
            	        WAVE_ID UNIQUEIDENTIFIER
                    )

                    CREATE TABLE #ELEMENTENVELOPE_IDS
                    (
            	        ENVELOPE_ID UNIQUEIDENTIFIER
                    )

                    CREATE TABLE #WAVE_IDS
                    (
            	        WAVE_ID UNIQUEIDENTIFIER
                    )

                    CREATE TABLE #ENVELOPE_IDS
                    (
            	        ENVELOPE_ID UNIQUEIDENTIFIER
                    )
                    
                    CREATE TABLE #ENVELOPE_FORMULA_IDS
                    (
            	        ENVELOPE_FORMULA_ID UNIQUEIDENTIFIER
                    )

                    CREATE TABLE #ENVELOPE_CP_IDS
                    (
            	        ENVELOPE_CP_ID UNIQUEIDENTIFIER
                    )

                    CREATE TABLE #WAVE_FORMULA_IDS
                    (
            	        WAVE_FORMULA_ID UNIQUEIDENTIFIER
                    )

                    CREATE TABLE #WAVE_CP_IDS
                    (
            	        WAVE_CP_ID UNIQUEIDENTIFIER
                    )

                    CREATE TABLE #ENVELOPE_CP_SUB_IDS
                    (
            	        ENVELOPE_CP_ID UNIQUEIDENTIFIER
                    )

                    CREATE TABLE #WAVE_CP_SUB_IDS
                    (
            	        WAVE_CP_ID UNIQUEIDENTIFIER
                    )

                    CREATE TABLE #ADDED_WAVE_CHANNELS
                    (
            	        CHANNEL_ID UNIQUEIDENTIFIER
                    )
                    CREATE TABLE #ADDED_ENVELOPE_CHANNELS
                    (
            	        CHANNEL_ID UNIQUEIDENTIFIER
                    )");

          cmd.ExecuteNonQuery();
      }
      finally
      {
         if(cmd != null)
            cmd.Dispose();
      }

   }

   private void DropTmpTables()
   {
       SQLExecuteCmd.ExecuteNonQueryCmd(m_TrsConnection,
                @"
                    IF OBJECT_ID('tempdb..#ELEMENTWAVE_IDS') IS NOT NULL
                        DROP TABLE #ELEMENTWAVE_IDS

                    IF OBJECT_ID('tempdb..#ELEMENTENVELOPE_IDS') IS NOT NULL
                        DROP TABLE #ELEMENTENVELOPE_IDS

                    IF OBJECT_ID('tempdb..#WAVE_IDS') IS NOT NULL
                        DROP TABLE #WAVE_IDS

                    IF OBJECT_ID('tempdb..#ENVELOPE_IDS') IS NOT NULL
                        DROP TABLE #ENVELOPE_IDS

                    IF OBJECT_ID('tempdb..#ENVELOPE_FORMULA_IDS') IS NOT NULL
                        DROP TABLE #ENVELOPE_FORMULA_IDS

                    IF OBJECT_ID('tempdb..#ENVELOPE_CP_IDS') IS NOT NULL
                        DROP TABLE #ENVELOPE_CP_IDS

                    IF OBJECT_ID('tempdb..#WAVE_FORMULA_IDS') IS NOT NULL
                        DROP TABLE #WAVE_FORMULA_IDS

                    IF OBJECT_ID('tempdb..#WAVE_CP_IDS') IS NOT NULL
                        DROP TABLE #WAVE_CP_IDS

                    IF OBJECT_ID('tempdb..#ADDED_WAVE_CHANNELS') IS NOT NULL
                        DROP TABLE #ADDED_WAVE_CHANNELS

                    IF OBJECT_ID('tempdb..#ENVELOPE_CP_SUB_IDS') IS NOT NULL
                        DROP TABLE #ENVELOPE_CP_SUB_IDS

                    IF OBJECT_ID('tempdb..#WAVE_CP_SUB_IDS') IS NOT NULL
                        DROP TABLE #WAVE_CP_SUB_IDS

                    IF OBJECT_ID('tempdb..#ADDED_ENVELOPE_CHANNELS') IS NOT NULL
                        DROP TABLE #ADDED_ENVELOPE_CHANNELS");
   }

   private void LoadMeasuresIds()
   {
       if ((m_IsSameMeasures && !m_IsSameBands) || (!m_IsSameMeasures))
       {
           SQLExecuteCmd.ExecuteNonQueryCmd(m_TrsConnection,
                   @"
                        INSERT INTO #WAVE_IDS
                        SELECT PS.PARAMETER_SETTING_ID
                        FROM
                               TCHANNEL_SETTINGS CS
                          INNER JOIN TCHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS PS ON PCL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                        WHERE
                            CS.POINT_SETTING_ID = @ModelPointID
                            AND PS.SIGNAL_TYPE_ID = 1
                        GROUP BY PS.PARAMETER_SETTING_ID

                        INSERT INTO #ENVELOPE_IDS
                        SELECT PS.PARAMETER_SETTING_ID
                        FROM
                               TCHANNEL_SETTINGS CS
                          INNER JOIN TCHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS PS ON PCL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                        WHERE
                            CS.POINT_SETTING_ID = @ModelPointID
                            AND PS.SIGNAL_TYPE_ID = 8
                        GROUP BY PS.PARAMETER_SETTING_ID",
                   new SqlParameter("@ModelPointID", m_PointModelId),
                   new SqlParameter("@ElementModelSettingId", m_ElementModelId));
       }



       if (m_IsSameMeasures && m_IsSameBands)
       {
           SQLExecuteCmd.ExecuteNonQueryCmd(m_TrsConnection,
                   @"
                        INSERT INTO #WAVE_IDS
                        SELECT PS.PARAMETER_SETTING_ID
                        FROM
                              TPOINT_EM_SETTINGS_LINKS PEML
                          INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PEML.POINT_SETTING_ID
                          INNER JOIN TCHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS PS ON PCL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                        WHERE
                            PEML.ELEMENT_MODEL_SETTING_ID = @ElementModelSettingId
                            AND PS.SIGNAL_TYPE_ID = 1
                        GROUP BY PS.PARAMETER_SETTING_ID

                        INSERT INTO #ENVELOPE_IDS
                        SELECT PS.PARAMETER_SETTING_ID
                        FROM
                              TPOINT_EM_SETTINGS_LINKS PEML
                          INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PEML.POINT_SETTING_ID
                          INNER JOIN TCHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS PS ON PCL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                        WHERE
                            PEML.ELEMENT_MODEL_SETTING_ID = @ElementModelSettingId
                            AND PS.SIGNAL_TYPE_ID = 8
                        GROUP BY PS.PARAMETER_SETTING_ID",
                    new SqlParameter("@ModelPointID", m_PointModelId),
                    new SqlParameter("@ElementModelSettingId", m_ElementModelId));
       }

   }

   private void LoadCPIds()
   {
       
       if (!m_IsSameBands)
       {
           SQLExecuteCmd.ExecuteNonQueryCmd(m_TrsConnection, 
                @" 
                        INSERT INTO  #WAVE_CP_IDS
                        SELECT PS.PARAMETER_SETTING_ID
                        FROM 
                              TPOINT_EM_SETTINGS_LINKS PEML
                            INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PEML.POINT_SETTING_ID
                            INNER JOIN TCHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                            INNER JOIN TPARAMETER_SETTINGS WPS ON PCL.PARAMETER_SETTING_ID = WPS.PARAMETER_SETTING_ID
                            INNER JOIN TPARAMS_IN_EM_LINKS PEL ON PEL.SRC_PARAMETER_SETTING_ID = WPS.PARAMETER_SETTING_ID
                            INNER JOIN TPARAMETER_SETTINGS PS ON PEL.DST_PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                        WHERE
                            CS.POINT_SETTING_ID = @ModelPointID AND
                            WPS.SIGNAL_TYPE_ID = 1 AND
                           (PS.VALUE_TYPE_ID = 1  OR
                            PS.VALUE_TYPE_ID = 2  OR
                            PS.VALUE_TYPE_ID = 3  OR
                            PS.VALUE_TYPE_ID = 4  OR
                            PS.VALUE_TYPE_ID = 7  OR
                            PS.VALUE_TYPE_ID = 14 OR
                            PS.VALUE_TYPE_ID = 15 OR
                            PS.VALUE_TYPE_ID = 16 OR
                            PS.VALUE_TYPE_ID = 17 OR
                            PS.VALUE_TYPE_ID = 18 OR
                            PS.VALUE_TYPE_ID = 19 OR
                            PS.VALUE_TYPE_ID = 20)

                        GROUP BY PS.PARAMETER_SETTING_ID

                        INSERT INTO #WAVE_FORMULA_IDS
                        SELECT PS.PARAMETER_SETTING_ID
                        FROM
                               TCHANNEL_SETTINGS CS
                          INNER JOIN TCHANNEL_PARAMETER_LINKS WPCL ON WPCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS WPS ON WPCL.PARAMETER_SETTING_ID = WPS.PARAMETER_SETTING_ID
                          INNER JOIN TCHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS PS ON PCL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                        WHERE
                            CS.POINT_SETTING_ID = @ModelPointID
                            AND WPS.SIGNAL_TYPE_ID = 1
                            AND PS.VALUE_TYPE_ID = 12
                        GROUP BY PS.PARAMETER_SETTING_ID

                        INSERT INTO #WAVE_CP_SUB_IDS
                        SELECT PS.PARAMETER_SETTING_ID
                        FROM
                               TCHANNEL_SETTINGS CS
                          INNER JOIN TCHANNEL_PARAMETER_LINKS WPCL ON WPCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS WPS ON WPCL.PARAMETER_SETTING_ID = WPS.PARAMETER_SETTING_ID
                          INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS PS ON PCL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                        WHERE
                            CS.POINT_SETTING_ID = @ModelPointID
                            AND WPS.SIGNAL_TYPE_ID = 1
                            AND PS.PARAMETER_SETTING_ID NOT IN (SELECT WAVE_CP_ID FROM #WAVE_CP_IDS) 
                            AND PS.PARAMETER_SETTING_ID NOT IN (SELECT WAVE_FORMULA_ID FROM #WAVE_FORMULA_IDS)
                            AND PS.PARAMETER_SETTING_ID NOT IN (SELECT WAVE_ID FROM #WAVE_IDS)
                            AND (PS.VALUE_TYPE_ID = 11
                            OR PS.VALUE_TYPE_ID = 5)
                        GROUP BY PS.PARAMETER_SETTING_ID

                        INSERT INTO  #ENVELOPE_CP_IDS
                        SELECT PS.PARAMETER_SETTING_ID
                        FROM 
                              TPOINT_EM_SETTINGS_LINKS PEML
                            INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PEML.POINT_SETTING_ID
                            INNER JOIN TCHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                            INNER JOIN TPARAMETER_SETTINGS WPS ON PCL.PARAMETER_SETTING_ID = WPS.PARAMETER_SETTING_ID
                            INNER JOIN TPARAMS_IN_EM_LINKS PEL ON PEL.SRC_PARAMETER_SETTING_ID = WPS.PARAMETER_SETTING_ID
                            INNER JOIN TPARAMETER_SETTINGS PS ON PEL.DST_PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                        WHERE
                            CS.POINT_SETTING_ID = @ModelPointID AND
                            WPS.SIGNAL_TYPE_ID = 8 AND
                           (PS.VALUE_TYPE_ID = 14 OR
                            PS.VALUE_TYPE_ID = 17)
                        GROUP BY PS.PARAMETER_SETTING_ID 

                        INSERT INTO #ENVELOPE_FORMULA_IDS
                        SELECT PS.PARAMETER_SETTING_ID
                        FROM
                               TCHANNEL_SETTINGS CS
                          INNER JOIN TCHANNEL_PARAMETER_LINKS WPCL ON WPCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS WPS ON WPCL.PARAMETER_SETTING_ID = WPS.PARAMETER_SETTING_ID
                          INNER JOIN TCHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS PS ON PCL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                        WHERE
                            CS.POINT_SETTING_ID = @ModelPointID
                            AND WPS.SIGNAL_TYPE_ID = 8
                            AND PS.VALUE_TYPE_ID = 12
                        GROUP BY PS.PARAMETER_SETTING_ID

                        INSERT INTO #ENVELOPE_FORMULA_IDS
                        SELECT PS.PARAMETER_SETTING_ID
                        FROM
                               TCHANNEL_SETTINGS CS
                          INNER JOIN TCHANNEL_PARAMETER_LINKS WPCL ON WPCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS WPS ON WPCL.PARAMETER_SETTING_ID = WPS.PARAMETER_SETTING_ID
                          INNER JOIN TCHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS PS ON PCL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                        WHERE
                            CS.POINT_SETTING_ID = @ModelPointID
                            AND WPS.SIGNAL_TYPE_ID = 8
                            AND PS.VALUE_TYPE_ID = 12
                            AND PS.PARAMETER_SETTING_ID NOT IN (SELECT ENVELOPE_FORMULA_ID FROM #ENVELOPE_FORMULA_IDS)
                        GROUP BY PS.PARAMETER_SETTING_ID

                        INSERT INTO #ENVELOPE_CP_SUB_IDS
                        SELECT PS.PARAMETER_SETTING_ID
                        FROM
                               TCHANNEL_SETTINGS CS
                          INNER JOIN TCHANNEL_PARAMETER_LINKS WPCL ON WPCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS WPS ON WPCL.PARAMETER_SETTING_ID = WPS.PARAMETER_SETTING_ID
                          INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS PS ON PCL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                        WHERE
                            CS.POINT_SETTING_ID = @ModelPointID
                            AND WPS.SIGNAL_TYPE_ID = 8
                            AND PS.PARAMETER_SETTING_ID NOT IN (SELECT ENVELOPE_CP_ID FROM #ENVELOPE_CP_IDS) 
                            AND PS.PARAMETER_SETTING_ID NOT IN (SELECT ENVELOPE_FORMULA_ID FROM #ENVELOPE_FORMULA_IDS)
                            AND PS.PARAMETER_SETTING_ID NOT IN (SELECT ENVELOPE_ID FROM #ENVELOPE_IDS)
                            AND PS.VALUE_TYPE_ID = 11
                        GROUP BY PS.PARAMETER_SETTING_ID",
                   new SqlParameter("@ModelPointID", m_PointModelId),
                   new SqlParameter("@ElementModelSettingId", m_ElementModelId));
       }
       else
       {
           SQLExecuteCmd.ExecuteNonQueryCmd(m_TrsConnection, 
                   @" 
                        INSERT INTO  #WAVE_CP_IDS
                        SELECT PS.PARAMETER_SETTING_ID
                        FROM 
                            TPOINT_EM_SETTINGS_LINKS PEML
                            INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PEML.POINT_SETTING_ID
                            INNER JOIN TCHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                            INNER JOIN TPARAMETER_SETTINGS WPS ON PCL.PARAMETER_SETTING_ID = WPS.PARAMETER_SETTING_ID
                            INNER JOIN TPARAMS_IN_EM_LINKS PEL ON PEL.SRC_PARAMETER_SETTING_ID = WPS.PARAMETER_SETTING_ID
                            INNER JOIN TPARAMETER_SETTINGS PS ON PEL.DST_PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                        WHERE
                            PEML.ELEMENT_MODEL_SETTING_ID = @ElementModelSettingId AND
                            WPS.SIGNAL_TYPE_ID = 1 AND
                           (PS.VALUE_TYPE_ID = 1  OR
                            PS.VALUE_TYPE_ID = 2  OR
                            PS.VALUE_TYPE_ID = 3  OR
                            PS.VALUE_TYPE_ID = 4  OR
                            PS.VALUE_TYPE_ID = 7  OR
                            PS.VALUE_TYPE_ID = 14 OR
                            PS.VALUE_TYPE_ID = 15 OR
                            PS.VALUE_TYPE_ID = 16 OR
                            PS.VALUE_TYPE_ID = 17 OR
                            PS.VALUE_TYPE_ID = 18 OR
                            PS.VALUE_TYPE_ID = 19 OR
                            PS.VALUE_TYPE_ID = 20)

                        GROUP BY PS.PARAMETER_SETTING_ID

                        INSERT INTO #WAVE_FORMULA_IDS
                        SELECT PS.PARAMETER_SETTING_ID
                        FROM
                              TPOINT_EM_SETTINGS_LINKS PEML
                          INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PEML.POINT_SETTING_ID
                          INNER JOIN TCHANNEL_PARAMETER_LINKS WPCL ON WPCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS WPS ON WPCL.PARAMETER_SETTING_ID = WPS.PARAMETER_SETTING_ID
                          INNER JOIN TCHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS PS ON PCL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                        WHERE
                            PEML.ELEMENT_MODEL_SETTING_ID = @ElementModelSettingId AND 
                            WPS.SIGNAL_TYPE_ID = 1
                            AND PS.VALUE_TYPE_ID = 12
                        GROUP BY PS.PARAMETER_SETTING_ID

                        INSERT INTO #WAVE_CP_SUB_IDS
                        SELECT PS.PARAMETER_SETTING_ID
                        FROM
                              TPOINT_EM_SETTINGS_LINKS PEML
                          INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PEML.POINT_SETTING_ID
                          INNER JOIN TCHANNEL_PARAMETER_LINKS WPCL ON WPCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS WPS ON WPCL.PARAMETER_SETTING_ID = WPS.PARAMETER_SETTING_ID
                          INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS PS ON PCL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                        WHERE
                            PEML.ELEMENT_MODEL_SETTING_ID = @ElementModelSettingId 
                            AND WPS.SIGNAL_TYPE_ID = 1
                            AND PS.PARAMETER_SETTING_ID NOT IN (SELECT WAVE_CP_ID FROM #WAVE_CP_IDS) 
                            AND PS.PARAMETER_SETTING_ID NOT IN (SELECT WAVE_FORMULA_ID FROM #WAVE_FORMULA_IDS)
                            AND PS.PARAMETER_SETTING_ID NOT IN (SELECT WAVE_ID FROM #WAVE_IDS)
                            AND (PS.VALUE_TYPE_ID = 11
                            OR PS.VALUE_TYPE_ID = 5)
                        GROUP BY PS.PARAMETER_SETTING_ID

                        INSERT INTO  #ENVELOPE_CP_IDS
                        SELECT PS.PARAMETER_SETTING_ID
                        FROM 
                              TPOINT_EM_SETTINGS_LINKS PEML
                            INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PEML.POINT_SETTING_ID
                            INNER JOIN TCHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                            INNER JOIN TPARAMETER_SETTINGS WPS ON PCL.PARAMETER_SETTING_ID = WPS.PARAMETER_SETTING_ID
                            INNER JOIN TPARAMS_IN_EM_LINKS PEL ON PEL.SRC_PARAMETER_SETTING_ID = WPS.PARAMETER_SETTING_ID
                            INNER JOIN TPARAMETER_SETTINGS PS ON PEL.DST_PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                        WHERE
                            PEML.ELEMENT_MODEL_SETTING_ID = @ElementModelSettingId AND
                            WPS.SIGNAL_TYPE_ID = 8 AND
                           (PS.VALUE_TYPE_ID = 14 OR
                            PS.VALUE_TYPE_ID = 17)
                        GROUP BY PS.PARAMETER_SETTING_ID

                        INSERT INTO #ENVELOPE_FORMULA_IDS
                        SELECT PS.PARAMETER_SETTING_ID
                        FROM
                              TPOINT_EM_SETTINGS_LINKS PEML
                          INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PEML.POINT_SETTING_ID
                          INNER JOIN TCHANNEL_PARAMETER_LINKS WPCL ON WPCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS WPS ON WPCL.PARAMETER_SETTING_ID = WPS.PARAMETER_SETTING_ID
                          INNER JOIN TCHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS PS ON PCL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                        WHERE
                            PEML.ELEMENT_MODEL_SETTING_ID = @ElementModelSettingId AND 
                            WPS.SIGNAL_TYPE_ID = 8
                            AND PS.VALUE_TYPE_ID = 12
                        GROUP BY PS.PARAMETER_SETTING_ID

                        INSERT INTO #ENVELOPE_CP_SUB_IDS
                        SELECT PS.PARAMETER_SETTING_ID
                        FROM
                              TPOINT_EM_SETTINGS_LINKS PEML
                          INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PEML.POINT_SETTING_ID
                          INNER JOIN TCHANNEL_PARAMETER_LINKS WPCL ON WPCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS WPS ON WPCL.PARAMETER_SETTING_ID = WPS.PARAMETER_SETTING_ID
                          INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                          INNER JOIN TPARAMETER_SETTINGS PS ON PCL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                        WHERE
                            PEML.ELEMENT_MODEL_SETTING_ID = @ElementModelSettingId  
                            AND WPS.SIGNAL_TYPE_ID = 8
                            AND PS.PARAMETER_SETTING_ID NOT IN (SELECT ENVELOPE_CP_ID FROM #ENVELOPE_CP_IDS) 
                            AND PS.PARAMETER_SETTING_ID NOT IN (SELECT ENVELOPE_FORMULA_ID FROM #ENVELOPE_FORMULA_IDS)
                            AND PS.PARAMETER_SETTING_ID NOT IN (SELECT ENVELOPE_ID FROM #ENVELOPE_IDS)
                            AND PS.VALUE_TYPE_ID = 11
                        GROUP BY PS.PARAMETER_SETTING_ID",
                   new SqlParameter("@ModelPointID", m_PointModelId),
                   new SqlParameter("@ElementModelSettingId", m_ElementModelId));
       }

   }

   void LinkExistingSignalAndCPToChannel(Guid channelID, SignalTypes signalType, Guid signalID)
   {

       Guid pointID = m_ModelPoint.Properties.Identifier;

       SqlCommand cmd = null;

       try
       {


           cmd = m_TrsConnection.CreateCommand(
            @"
                DECLARE @EXISTING_CHANNEL_ID UNIQUEIDENTIFIER
                DECLARE @EXISTING_WAVE_ID UNIQUEIDENTIFIER

                CREATE TABLE #TEMP_CP
                (
                    PARAMETER_SETTING_ID UNIQUEIDENTIFIER
                )

                CREATE TABLE #TEMP_CP_AND_WAVE
                (
                    PARAMETER_SETTING_ID UNIQUEIDENTIFIER
                )

                SELECT TOP 1 @EXISTING_CHANNEL_ID = CS.CHANNEL_SETTING_ID
                FROM TPOINT_SETTINGS PS
                INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PS.POINT_SETTING_ID
                INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                INNER JOIN TPARAMETER_SETTINGS PAR ON PAR.PARAMETER_SETTING_ID = PCL.PARAMETER_SETTING_ID
                WHERE PS.POINT_SETTING_ID = @POINT_ID
                AND PAR.SIGNAL_TYPE_ID = @SIGNAL_TYPE

                IF @EXISTING_CHANNEL_ID IS NULL 
                RETURN

                INSERT INTO #TEMP_CP_AND_WAVE
                SELECT PCL.PARAMETER_SETTING_ID FROM 
                TPARENT_CHANNEL_PARAMETER_LINKS PCL
                INNER JOIN TPARAMETER_SETTINGS PAR ON PAR.PARAMETER_SETTING_ID = PCL.PARAMETER_SETTING_ID
                WHERE PCL.CHANNEL_SETTING_ID = @EXISTING_CHANNEL_ID

                INSERT INTO #TEMP_CP
                SELECT PCL.PARAMETER_SETTING_ID FROM 
                TPARENT_CHANNEL_PARAMETER_LINKS PCL
                INNER JOIN TPARAMETER_SETTINGS PAR ON PAR.PARAMETER_SETTING_ID = PCL.PARAMETER_SETTING_ID
                WHERE
	                PCL.CHANNEL_SETTING_ID = @EXISTING_CHANNEL_ID
	                AND PAR.SIGNAL_TYPE_ID = -1 and
                           (PAR.VALUE_TYPE_ID = 1  OR
                            PAR.VALUE_TYPE_ID = 2  OR
                            PAR.VALUE_TYPE_ID = 3  OR
                            PAR.VALUE_TYPE_ID = 4  OR
                            PAR.VALUE_TYPE_ID = 7  OR
                            PAR.VALUE_TYPE_ID = 14 OR
                            PAR.VALUE_TYPE_ID = 15 OR
                            PAR.VALUE_TYPE_ID = 16 OR
                            PAR.VALUE_TYPE_ID = 17 OR
                            PAR.VALUE_TYPE_ID = 18 OR
                            PAR.VALUE_TYPE_ID = 19 OR
                            PAR.VALUE_TYPE_ID = 20)

                SELECT TOP 1 @EXISTING_WAVE_ID = PCL.PARAMETER_SETTING_ID
                FROM 
                TPARENT_CHANNEL_PARAMETER_LINKS PCL
                INNER JOIN TPARAMETER_SETTINGS PAR ON PAR.PARAMETER_SETTING_ID = PCL.PARAMETER_SETTING_ID
                WHERE
	                PCL.CHANNEL_SETTING_ID = @EXISTING_CHANNEL_ID
	                AND PAR.SIGNAL_TYPE_ID <> -1

                INSERT INTO TPARAMS_IN_EM_LINKS
                SELECT DISTINCT @ELEMENT_MODEL_ID, @EXISTING_WAVE_ID, PARAMETER_SETTING_ID FROM #TEMP_CP TMP 
                WHERE NOT EXISTS
                (
                    SELECT * FROM TPARAMS_IN_EM_LINKS LINKS WHERE 
                        LINKS.ELEMENT_MODEL_SETTING_ID = @ELEMENT_MODEL_ID AND 
                        LINKS.SRC_PARAMETER_SETTING_ID = @EXISTING_WAVE_ID AND 
                        LINKS.DST_PARAMETER_SETTING_ID = TMP.PARAMETER_SETTING_ID
                )

                INSERT INTO TPARENT_CHANNEL_PARAMETER_LINKS
                SELECT DISTINCT @CHANNEL_ID, PARAMETER_SETTING_ID 
                FROM  #TEMP_CP_AND_WAVE TMP
                WHERE NOT EXISTS
                (
                    SELECT * FROM TPARENT_CHANNEL_PARAMETER_LINKS LINKS WHERE 
                        LINKS.CHANNEL_SETTING_ID = @CHANNEL_ID AND 
                        LINKS.PARAMETER_SETTING_ID = TMP.PARAMETER_SETTING_ID
                )

                DROP TABLE #TEMP_CP
                DROP TABLE #TEMP_CP_AND_WAVE");


           cmd.Parameters.AddWithValue("@ELEMENT_MODEL_ID",this.m_ElementModelId);
           cmd.Parameters.AddWithValue("@POINT_ID", pointID);
           cmd.Parameters.AddWithValue("@CHANNEL_ID", channelID);
           cmd.Parameters.AddWithValue("@SIGNAL_ID", signalID);
           cmd.Parameters.AddWithValue("@SIGNAL_TYPE", signalType);

           cmd.ExecuteNonQuery();
       }
       finally
       {
           if (cmd != null)
               cmd.Dispose();
       }

   }

}

}
