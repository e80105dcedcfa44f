/*
 * Reads the stored structure of one element model from SQL Server through m_dbConn and assembles
 * it into an ElementModelData for export. FillUpElementModelData runs a fixed sequence of queries:
 * the model header, its points and slide bearings, rolling bearings and gearings, waveform and
 * envelope channels, monitoring formulas, rotations, calculated parameters and bands, phases,
 * regions, and finally remainder-band links. Each stage fills local dictionaries keyed by GUID or
 * ParamKey, and later stages look objects up in them, so the stages must run in this order.
 * Between stages, progress is reported by mapping a step from 0 to 100 onto the caller's progress
 * range.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEDatabaseStructXml.Exporter;
using Zenledor.VDEFacade;

namespace Zenledor.VDEDatabaseStructXml
{
  public partial class DatabaseStructureExporterImporter
  {

  #region ========== Export-related methods ==========

    /// <summary>
    /// Builds elementModelData for the element model whose setting ID is elementModelID, reporting
    /// progress between progressValueMin and progressValueMax. The out value is assigned only after
    /// every query has finished. Any exception ends the method without a result, whether it comes
    /// from a query, from a dictionary Add on a repeated key or from an indexer on a missing key.
    /// If the header query finds no row, elementModel stays null and is passed into
    /// ElementModelData as it is.
    /// </summary>
    private void FillUpElementModelData(Guid elementModelID,out ElementModelData elementModelData,
      float progressValueMin,float progressValueMax)
    {
        // K and B map a stage value from 0 to 100 linearly onto the caller's range: progress = K *
        // stage + B. For example, with min 20 and max 60, K is 0.4 and B is 20, so stage 25
        // reports 30 and stage 100 reports 60.
        float K = (progressValueMax - progressValueMin)/100;    //Progress bounds range
        float B = progressValueMin;                             //Progress bounds beginning
        float tmpKB;      //Heler variables for progress bounds counting
        int progressPercent;  //Percent of progress on current moment

        // Model points keyed by POINT_SETTING_ID. The channel and formula stages index this
        // dictionary by the point ID in their column 0, so every point those queries return must
        // already have been loaded by the point query.
        Dictionary<Guid,ModelPointDO> modelPoints = new Dictionary<Guid,ModelPointDO>();
        // Waveform signal objects keyed by ParamKey(point ID, parameter ID), and envelopes
        // likewise in the next dictionary. The band stage looks them up by the point and source
        // parameter of each row to decide where calculated parameters and bands attach.
        Dictionary<ParamKey,WaveDO> wavesMinor = new Dictionary<ParamKey,WaveDO>();
        Dictionary<ParamKey,EnvelopeDO> envelopesMinor = new Dictionary<ParamKey,EnvelopeDO>();
        // Every exported parameter that can carry regions (formulas, calculated parameters, bands
        // and phases) is registered here under ParamKey(point ID, parameter ID), together with its
        // value type. Each key may be added only once because Dictionary.Add throws on a repeat.
        // The region stage walks this dictionary and the remainder stage scans its values.
        Dictionary<ParamKey,ParentParameterDO> parentParamsBasicData = new Dictionary<ParamKey,ParentParameterDO>();
        // Holds only relative bands (BandRelativeToFreq or BandRelativeAutoEnvelop), under the
        // same ParamKey they get in parentParamsBasicData. The phase stage finds the band a phase
        // belongs to through this dictionary.
        Dictionary<ParamKey,BandDO> bandsDict = new Dictionary<ParamKey,BandDO>();
        ElementModel elementModel = null;
        // Its ModelPoints array is filled from modelPoints only at the very end.
        ModelPointsDO modelPointsDO = new ModelPointsDO();
        // Rotations keyed by ROTATION_SETTING_ID. They are filled before the band stage so that a
        // relative band can turn its rotation setting ID into a rotation number.
        Dictionary<Guid,RotationProperties> rotationsPropsDict = new Dictionary<Guid,RotationProperties>();
        Dictionary<Guid,Guid> waveAverageSyncTypeDict = new Dictionary<Guid,Guid>();  // dictionary of AverageSyncTypes of waveform signal parameters   key - params's guid, value - average sync type guid
        Dictionary<Guid,Guid> envelopeAverageSyncTypeDict = new Dictionary<Guid, Guid>();  // dictionary of AverageSyncTypes of envelope signal parameters   key - params's guid, value - average sync type guid
        Dictionary<Guid,float> spectrumSampleFrequenceDict = new Dictionary<Guid, float>();  // dictionary of sample frequence of spectrum parameters   key - params's guid, value - sample frequence
        Dictionary <Guid, List<ParamRegionDO>> paramRegionsDict = new Dictionary<Guid, List<ParamRegionDO>>();  //dictionary of paramRegions   key - params's guid
        // One slide bearing per point whose bearing row has a non-null GAP, keyed by the point ID.
        Dictionary <Guid, SlideBearingDO> slideBearings = new Dictionary <Guid, SlideBearingDO>();
        // Filled by GetRollingBearingsData, and gearings by GetGearingsData. This method does not
        // read either one again and only hands them to ElementModelData.
        Dictionary<Guid, List <RollingBearingDO>> rollingBearings = new Dictionary<Guid, List<RollingBearingDO>>();
        Dictionary<Guid, List<GearingDO>> gearings = new Dictionary<Guid, List<GearingDO>>();

      // The first report comes before any query, so the caller sees progressValueMin at once.
      // Convert.ToInt32 rounds a half to the even neighbour, so 2.5 becomes 2.
      tmpKB = 0;
      progressPercent = System.Convert.ToInt32(K * tmpKB + B);
      FireProgressChanged(progressPercent);

      string strSQL=@"
                
                SELECT 
                    ELEMENT_MODEL_SETTING_ID, NAME, PICTURE, MANUFACTURER, COMMENT,
                    ORDER_ID, DEVICE_TYPE_ID, IS_SAME_MEASURES, IS_SAME_BANDS
                FROM 
                    TELEMENT_MODEL_SETTINGS(NOLOCK)
                WHERE
                    ELEMENT_MODEL_SETTING_ID=@ElementModelSettingID";
      // Header query: the element model ID is bound as a parameter and only the first row is read.
      // PICTURE (column 2) is selected but never read. NAME, MANUFACTURER and COMMENT are read
      // with GetString and no null check, so they must be non-null for this model.
      SqlCommand cmdSelect=new SqlCommand(strSQL,this.m_dbConn);
      cmdSelect.Parameters.Add (new SqlParameter("ElementModelSettingID",elementModelID));
      using (cmdSelect)
      {
        using (SqlDataReader readerSelect= cmdSelect.ExecuteReader())
        if (readerSelect.Read())
        {
          Guid elementModelSettingID=readerSelect.GetGuid(0);
          string name=readerSelect.GetString(1);
          string manufacturer=readerSelect.GetString(3);
          string comments=readerSelect.GetString(4);
          int orderNumber=readerSelect.GetInt32(5);
          DataSourceTypes deviceType=(DataSourceTypes)readerSelect.GetInt32(6);
          // IS_SAME_MEASURES and IS_SAME_BANDS are read with GetInt16, so the columns must be
          // smallint; any non-zero value means true.
          bool  sameMeasures=readerSelect.GetInt16(7)==0?false:true;
          bool  sameBands=readerSelect.GetInt16(8)==0?false:true;

          // The device type and both flags go to the constructor; the remaining header fields are
          // set afterwards.
          elementModel = new ElementModel(deviceType, sameMeasures, sameBands);
          elementModel.Identifier = elementModelSettingID;
          elementModel.Name = name;
          elementModel.Manufacturer = manufacturer;
          elementModel.Comments = comments;
          elementModel.OrderNumer = orderNumber;
        }
      }

      // Stage 5 after the header. With a range of 0 to 50, K is 0.5, giving 2.5, which rounds to
      // 2.
      tmpKB = 5; progressPercent = System.Convert.ToInt32(K * tmpKB + B);
      FireProgressChanged(progressPercent);
      
      strSQL=@"
                SELECT 
                    PNTS.ORDER_ID, PNTS.POINT_SETTING_ID, PNTS.NAME, PNTS.SUFFIX, PNTS.COMMENT,
	                BS.GAP, BS.TRANSDUCER_VALUE1, BS.TRANSDUCER_VALUE2, BS.INVERSE_TRNS_VALUES,
	                RS.ROTATION_NUMBER
                FROM 
                    TPOINT_SETTINGS(NOLOCK) PNTS
                        JOIN TPOINT_EM_SETTINGS_LINKS(NOLOCK) PESL ON PNTS.POINT_SETTING_ID=PESL.POINT_SETTING_ID
                        LEFT JOIN TEM_POINT_BEARING_SETTINGS_LINKS EM_BS ON EM_BS.POINT_SETTING_ID = PNTS.POINT_SETTING_ID
                        LEFT JOIN TBEARING_SETTINGS BS ON BS.BEARING_SETTING_ID = EM_BS.BEARING_SETTING_ID
                        LEFT JOIN TROTATION_SETTINGS RS ON RS.ROTATION_SETTING_ID = EM_BS.ROTATION_SETTING_ID
                WHERE
                    PESL.ELEMENT_MODEL_SETTING_ID=@ElementModelSettingID
                ORDER BY
                    PNTS.ORDER_ID";
      // Point query: one row per point linked to the model, in ORDER_ID order. The bearing,
      // bearing-settings and rotation tables are LEFT JOINed, so a point without a bearing still
      // appears, with NULL in columns 5 to 9.
      cmdSelect=new SqlCommand(strSQL,this.m_dbConn);
      cmdSelect.Parameters.Add (new SqlParameter("ElementModelSettingID",elementModelID));
      using (cmdSelect)
      {
        using (SqlDataReader readerSelect= cmdSelect.ExecuteReader())
        while (readerSelect.Read()) 
        {
          // Point ID, name and suffix must be non-null; only the comment falls back to an empty
          // string. modelPoints.Add throws if a point ID repeats, which happens when the left join
          // finds more than one bearing link for the same point.
          ModelPointDO modelPoint = new ModelPointDO();
          ModelPointProperties modelPointsProps = new ModelPointProperties();
          modelPointsProps.Identifier=readerSelect.GetGuid(1);
          modelPointsProps.Name=readerSelect.GetString(2);
          modelPointsProps.Suffix=readerSelect.GetString(3);
          modelPointsProps.Comments=readerSelect.IsDBNull(4)?"":readerSelect.GetString(4);
          modelPointsProps.PointOrderNumber = readerSelect.GetInt32(0);
        
          // A non-null GAP is the only sign that a slide bearing exists. Once it is present,
          // columns 6 to 8 are read without null checks, so they must be non-null too; the
          // left-joined rotation number (column 9) may be NULL and then keeps its default.
          if (!readerSelect.IsDBNull(5))
          {
            SlideBearingDO slideBearing = new SlideBearingDO();
            slideBearing.Properties.Clearance = readerSelect.GetFloat(5);
            slideBearing.Properties.TrnsRefValue1 = readerSelect.GetFloat(6);
            slideBearing.Properties.TrnsRefValue2 = readerSelect.GetFloat(7);
            slideBearing.Properties.TheNearerShaftTheGreaterTrnsValue = 
              (readerSelect.GetInt16(8) == 0 ? false : true);

              // This if governs only the rotation number. The Add below runs for every point with
              // a non-null GAP, whether or not a rotation number was found.
              if (!readerSelect.IsDBNull(9))
                slideBearing.RotationNumber = readerSelect.GetInt32(9);    
                slideBearings.Add(modelPointsProps.Identifier, slideBearing);
          }
          modelPoint.Properties = modelPointsProps;
          modelPoints.Add(modelPointsProps.Identifier, modelPoint);
        }
      }

      tmpKB = 10; progressPercent = System.Convert.ToInt32(K * tmpKB + B);
      FireProgressChanged(progressPercent);

        
        // Rolling bearings and gearings are loaded by helper methods between progress stages 10
        // and 15; neither call uses modelPoints.
        GetRollingBearingsData(elementModelID, rollingBearings);
        
        GetGearingsData(elementModelID, gearings);




      tmpKB = 15; progressPercent = System.Convert.ToInt32(K * tmpKB + B);
      FireProgressChanged(progressPercent);


        // Waveform query: the inner joins keep only channels whose parameter has both a wave
        // setting and a spectrum setting. Rows are ordered by point and channel number, so all
        // rows of one point arrive together, which the prevChannelSettingID check below relies on.
        strSQL=@"

                SELECT
                    CS.POINT_SETTING_ID, CS.CHANNEL_NUMBER, CS.CHANNEL_SETTING_ID,
                    CS.NAME AS CHNAME, CS.DIRECTION_TYPE_ID, CS.SYNCRO_GROUP_ID, CS.ANGLE,
                    PS.ORDER_ID, PS.PARAMETER_SETTING_ID, PS.NAME AS PNAME, 
                    PS.COMMENT,	PS.IS_CALCULATED, PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, 
                    PS.SIGNAL_TYPE_ID, PS.VALUE_TYPE_ID, PS.UNIT_TYPE_ID, 
                    WS.WAVE_SETTING_ID, WS.WAVE_AVERAGE_NUMBER, WS.WAVE_AVERAGE_ATTENUATION, 
                    WS.WAVE_AVERAGE_TYPE_ID, WS.WAVE_AVERAGE_SYNC_TYPE_ID, 
                    WS.WAVE_HIGH_FREQUENCY, WS.WAVE_LOW_FREQUENCY, WS.SAMPLES,
                    SS.SPECTRUM_SETTING_ID, SS.SPECTRUM_TYPE_ID, 
                    SS.SPECTRUM_AVERAGE_NUMBER, SS.SPECTRUM_AVERAGE_ATTENUATION, 
                    SS.SPECTRUM_AVERAGE_TYPE_ID, SS.SPECTRUM_AVERAGE_SYNC_TYPE_ID,
                    SS.SPECTRUM_HIGH_FREQUENCY, SS.SPECTRUM_LOW_FREQUENCY,
                    SS.LINES, SS.OVERLAP_VALUE, SS.WINDOW_TYPE_ID
                FROM
	                TCHANNEL_SETTINGS(NOLOCK) CS
                        JOIN TPOINT_EM_SETTINGS_LINKS(NOLOCK) PESL ON CS.POINT_SETTING_ID=PESL.POINT_SETTING_ID
		                JOIN TCHANNEL_PARAMETER_LINKS(NOLOCK) CPL ON CS.CHANNEL_SETTING_ID=CPL.CHANNEL_SETTING_ID
		                JOIN TPARAMETER_SETTINGS(NOLOCK) PS ON CPL.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
		                JOIN TWAVE_SETTINGS(NOLOCK) WS ON PS.PARAMETER_SETTING_ID=WS.PARAMETER_SETTING_ID
		                JOIN TSPECTRUM_SETTINGS(NOLOCK) SS ON WS.WAVE_SETTING_ID=SS.WAVE_SETTING_ID
                WHERE
                    PESL.ELEMENT_MODEL_SETTING_ID=@ElementModelSettingID
                ORDER BY
	                CS.POINT_SETTING_ID, CS.CHANNEL_NUMBER";
      cmdSelect=new SqlCommand(strSQL,this.m_dbConn);
      cmdSelect.Parameters.Add (new SqlParameter("ElementModelSettingID",elementModelID));
      using (cmdSelect)
      {
        using (SqlDataReader readerSelect= cmdSelect.ExecuteReader())
        {
          // currentWaveDO and prevChannelSettingID carry state from row to row, so one WaveDO can
          // serve consecutive rows of the same point.
          WaveDO currentWaveDO = null;
          Guid prevChannelSettingID=Guid.Empty;
          while (readerSelect.Read()) 
          {             
            VibroChannelDO channelDO = new VibroChannelDO();
            ChannelProperties channelProps=new ChannelProperties();
            
            // channelSettingID holds column 0, the POINT_SETTING_ID. It selects the model point
            // and forms the first half of the ParamKey; the channel's own ID is column 2.
            Guid channelSettingID = readerSelect.GetGuid(0);
            channelProps.OrderNumer = readerSelect.GetInt32(1);
            channelProps.Identifier=readerSelect.GetGuid(2); 
            channelProps.Name=readerSelect.GetString(3);
            channelProps.Direction=(DirectionTypes)readerSelect.GetInt32(4); 
            channelProps.SyncroId = readerSelect.GetInt32(5);
            channelProps.Angle = readerSelect.GetInt32(6);
            
            // A new WaveDO is built only when the point changes. Later rows of the same point skip
            // this block and reuse the object built from that point's first row, and wavesMinor
            // gets one entry per point. Example: rows (P1, ch1), (P1, ch2), (P2, ch1) yield two
            // WaveDOs, one shared by both P1 channels and one for P2.
            if (channelSettingID != prevChannelSettingID)
            {
              currentWaveDO = new WaveDO();
              // Column order differs from property order: data type is column 12, data size is 13
              // and the order number is 7. IS_CALCULATED (column 11) must be smallint because it
              // is read with GetInt16.
              currentWaveDO.Properties.Identifier = readerSelect.GetGuid(8);
              currentWaveDO.Properties.Name = readerSelect.GetString(9);
              currentWaveDO.Properties.Comments = readerSelect.IsDBNull(10) ? "" : readerSelect.GetString(10);
              currentWaveDO.Properties.DataSize = (DataSizes)readerSelect.GetInt32(13);
              currentWaveDO.Properties.DataType = (DataTypes)readerSelect.GetInt32(12);
              currentWaveDO.Properties.SignalType = (SignalTypes)readerSelect.GetInt32(14);
              currentWaveDO.Properties.ParameterValueType = (ValueTypes)readerSelect.GetInt32(15);
              currentWaveDO.Properties.UnitType = (UnitTypes)readerSelect.GetInt32(16);
              currentWaveDO.Properties.OrderNumer = readerSelect.GetInt32(7);
              currentWaveDO.Properties.IsCalculated = (readerSelect.GetInt16(11) == 0 ? false : true);
              // The ContainsKey guard keeps the first value seen for a parameter ID, so that a
              // parameter reached again does not make Add throw.
              if (!waveAverageSyncTypeDict.ContainsKey(currentWaveDO.Properties.Identifier)) waveAverageSyncTypeDict.Add(currentWaveDO.Properties.Identifier, readerSelect.GetGuid(17));
              currentWaveDO.Properties.AverageNumber = readerSelect.GetInt32(18);
              currentWaveDO.Properties.AverageAttenuation=readerSelect.GetFloat(19);
              currentWaveDO.Properties.AverageType=(AverageTypes)readerSelect.GetInt32(20);
              currentWaveDO.Properties.AverageSyncType=(SyncTypes)readerSelect.GetInt32(21);
              currentWaveDO.Properties.HighFrequency = readerSelect.GetFloat(22);
              currentWaveDO.Properties.LowFrequency = readerSelect.GetFloat(23);
              currentWaveDO.Properties.Samples=readerSelect.GetInt32(24);
              
              // Spectrum fields come from the joined spectrum row in columns 25 to 35. Float
              // columns are read with GetFloat, so they must be SQL real.
              currentWaveDO.Properties.Spectrum.Identifier=readerSelect.GetGuid(25);
              currentWaveDO.Properties.Spectrum.DataType = (DataTypes)readerSelect.GetInt32(26);
              currentWaveDO.Properties.Spectrum.AverageNumber = readerSelect.GetInt32(27);
              if (!spectrumSampleFrequenceDict.ContainsKey(currentWaveDO.Properties.Spectrum.Identifier)) spectrumSampleFrequenceDict.Add(currentWaveDO.Properties.Spectrum.Identifier, readerSelect.GetFloat(28));
              currentWaveDO.Properties.Spectrum.AverageType=(AverageTypes)readerSelect.GetInt32(29);
              currentWaveDO.Properties.Spectrum.AverageSyncType=(SyncTypes)readerSelect.GetInt32(30);
              currentWaveDO.Properties.Spectrum.HighFrequency = readerSelect.GetFloat(31);
              currentWaveDO.Properties.Spectrum.LowFrequency = readerSelect.GetFloat(32);
              currentWaveDO.Properties.Spectrum.Lines=readerSelect.GetInt32(33);
              currentWaveDO.Properties.Spectrum.OverlapValue=readerSelect.GetFloat(34);
              currentWaveDO.Properties.Spectrum.WindowType=(WindowTypes)readerSelect.GetInt32(35);

              ParamKey paramKey = new ParamKey(channelSettingID, currentWaveDO.Properties.Identifier);

              // wavesMinor.Add throws on a repeated (point, parameter) key. This block runs once
              // per point and rows arrive grouped by point, so each point adds one key here.
              wavesMinor.Add(paramKey, currentWaveDO);
              prevChannelSettingID = channelSettingID;
            }
            channelDO.Properties = channelProps;
            channelDO.SignalDO = currentWaveDO;
            // The indexer throws KeyNotFoundException if the point query did not return this
            // point. Within a point, channels are appended in channel-number order.
            modelPoints[channelSettingID].Channels.Add(channelDO);            
          }
        }
      }

      // The envelope query mirrors the waveform query but joins envelope and envelope-spectrum
      // settings instead. Its column layout is the same, with the envelope and envelope-spectrum
      // columns in the wave and spectrum positions.
      strSQL=@"

                SELECT
                    CS.POINT_SETTING_ID, CS.CHANNEL_NUMBER, CS.CHANNEL_SETTING_ID,
                    CS.NAME AS CHNAME, CS.DIRECTION_TYPE_ID, CS.SYNCRO_GROUP_ID, CS.ANGLE,
                    PS.ORDER_ID, PS.PARAMETER_SETTING_ID, PS.NAME AS PNAME, 
                    PS.COMMENT,	PS.IS_CALCULATED, PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, 
                    PS.SIGNAL_TYPE_ID, PS.VALUE_TYPE_ID, PS.UNIT_TYPE_ID, 
                    ES.ENVELOPE_SETTING_ID, ES.ENVELOPE_AVERAGE_NUMBER, ES.ENVELOPE_AVERAGE_ATTENUATION, 
                    ES.ENVELOPE_AVERAGE_TYPE_ID, ES.ENVELOPE_AVERAGE_SYNC_TYPE_ID, 
                    ES.ENVELOPE_HIGH_FREQUENCY, ES.ENVELOPE_LOW_FREQUENCY, ES.SAMPLES,
                    SS.ENVELOPE_SPECTRUM_SETTING_ID, SS.SPECTRUM_TYPE_ID, 
                    SS.SPECTRUM_AVERAGE_NUMBER, SS.SPECTRUM_AVERAGE_ATTENUATION, 
                    SS.SPECTRUM_AVERAGE_TYPE_ID, SS.SPECTRUM_AVERAGE_SYNC_TYPE_ID,
                    SS.SPECTRUM_HIGH_FREQUENCY, SS.SPECTRUM_LOW_FREQUENCY,
                    SS.LINES, SS.OVERLAP_VALUE, SS.WINDOW_TYPE_ID
                FROM
                    TCHANNEL_SETTINGS(NOLOCK) CS
                        JOIN TPOINT_EM_SETTINGS_LINKS(NOLOCK) PESL ON CS.POINT_SETTING_ID=PESL.POINT_SETTING_ID
                        JOIN TCHANNEL_PARAMETER_LINKS(NOLOCK) CPL ON CS.CHANNEL_SETTING_ID=CPL.CHANNEL_SETTING_ID
                        JOIN TPARAMETER_SETTINGS(NOLOCK) PS ON CPL.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
                        JOIN TENVELOPE_SETTINGS(NOLOCK) ES ON PS.PARAMETER_SETTING_ID=ES.PARAMETER_SETTING_ID
                        JOIN TENVELOPE_SPECTRUM_SETTINGS(NOLOCK) SS ON ES.ENVELOPE_SETTING_ID=SS.ENVELOPE_SETTING_ID
                WHERE
                    PESL.ELEMENT_MODEL_SETTING_ID=@ElementModelSettingID
                ORDER BY
	                CS.POINT_SETTING_ID, CS.CHANNEL_NUMBER";
      using (SqlCommand cmd = new SqlCommand(strSQL, this.m_dbConn))
      {
        cmd.Parameters.AddWithValue("@ElementModelSettingID",elementModelID);
      // The whole result is loaded into a DataTable before the loop because the loop runs a second
      // command on the same connection. While a SqlDataReader is still open, a connection without
      // Multiple Active Result Sets rejects such a command.
      SqlDataAdapter da = new SqlDataAdapter(cmd);
        DataTable dt = new DataTable();
        da.Fill(dt);
        using (dt)
        {
          {
            EnvelopeDO currentEnvelopeDO=null;
            Guid prevChannelSettingID=Guid.Empty;
            foreach(DataRow dr in dt.Rows)
            {
              VibroChannelDO channelDO=new VibroChannelDO();
              ChannelProperties channelProps=new ChannelProperties();
              
              // Values are unboxed from DataRow, so each column's CLR type must match exactly: int
              // for integers, short for IS_CALCULATED, float (SQL real) for frequencies and Guid
              // for IDs. A mismatch throws InvalidCastException. ToString on the name and comment
              // columns turns a NULL into an empty string.
              Guid channelSettingID = (Guid)dr[0]; ;
              channelProps.OrderNumer = (int)dr[1];
              channelProps.Identifier = (Guid)dr[2];
              channelProps.Name = dr[3].ToString();
              channelProps.Direction = (DirectionTypes)dr[4]; 
              channelProps.SyncroId = (int)dr[5];
              channelProps.Angle = (int)dr[6];
              
              // Same grouping as the waveform loop: one EnvelopeDO per point, built on that
              // point's first row and shared by the later channels of that point.
              if (channelSettingID != prevChannelSettingID)
              {
                currentEnvelopeDO = new EnvelopeDO();
                  currentEnvelopeDO.Properties.Identifier = (Guid)dr[8];
                  currentEnvelopeDO.Properties.Name = dr[9].ToString();
                  currentEnvelopeDO.Properties.Comments = dr[10].ToString();
                  currentEnvelopeDO.Properties.DataSize = (DataSizes)dr[13];
                  currentEnvelopeDO.Properties.DataType = (DataTypes)dr[12];
                currentEnvelopeDO.Properties.SignalType=(SignalTypes)dr[14];
                  currentEnvelopeDO.Properties.ParameterValueType = (ValueTypes)dr[15];
                  currentEnvelopeDO.Properties.UnitType = (UnitTypes)dr[16];
                  currentEnvelopeDO.Properties.OrderNumer = (int)dr[7];
                  currentEnvelopeDO.Properties.IsCalculated = (short)dr[11]==0?false:true;
                if (!envelopeAverageSyncTypeDict.ContainsKey(currentEnvelopeDO.Properties.Identifier))
                    envelopeAverageSyncTypeDict.Add(currentEnvelopeDO.Properties.Identifier, (Guid)dr[17]);

                  currentEnvelopeDO.Properties.AverageNumber = (int)dr[18];
                  currentEnvelopeDO.Properties.AverageAttenuation = (float)dr[19];
                  currentEnvelopeDO.Properties.AverageType = (AverageTypes)dr[20];
                  currentEnvelopeDO.Properties.AverageSyncType = (SyncTypes)dr[21];
                  currentEnvelopeDO.Properties.HighFrequency = (float)dr[22];
                  currentEnvelopeDO.Properties.LowFrequency = (float)dr[23];
                  currentEnvelopeDO.Properties.Samples = (int)dr[24];

                  currentEnvelopeDO.Properties.EnvelopeSpectrum.Identifier = (Guid)dr[25];
                  currentEnvelopeDO.Properties.EnvelopeSpectrum.DataType = (DataTypes)dr[26];
                  currentEnvelopeDO.Properties.EnvelopeSpectrum.AverageNumber = (int)dr[27];
                if (!spectrumSampleFrequenceDict.ContainsKey(currentEnvelopeDO.Properties.EnvelopeSpectrum.Identifier))
                    spectrumSampleFrequenceDict.Add(currentEnvelopeDO.Properties.EnvelopeSpectrum.Identifier, (float)dr[28]);

                currentEnvelopeDO.Properties.EnvelopeSpectrum.AverageType = (AverageTypes)dr[29];
                  currentEnvelopeDO.Properties.EnvelopeSpectrum.AverageSyncType = (SyncTypes)dr[30];
                  currentEnvelopeDO.Properties.EnvelopeSpectrum.HighFrequency = (float)dr[31];
                  currentEnvelopeDO.Properties.EnvelopeSpectrum.LowFrequency = (float)dr[32];
                  currentEnvelopeDO.Properties.EnvelopeSpectrum.Lines = (int)dr[33];
                  currentEnvelopeDO.Properties.EnvelopeSpectrum.OverlapValue = (float)dr[34];
                  currentEnvelopeDO.Properties.EnvelopeSpectrum.WindowType = (WindowTypes)dr[35];

                SqlCommand command = null;
                SqlDataAdapter adapter = null;
                DataTable dataTable = null; 
                try
                {
	
	                // This nested query loads every pass band of the new envelope's setting and
	                // adds each one as a filter through AddFilter, in the order the rows are
	                // returned. A CommandTimeout of 0 means no time limit. The finally block
	                // disposes the table, adapter and command even if Fill or a cast throws.
	                command = new SqlCommand("SELECT" +
		                "	PB.PASS_LOW_FREQUENCY," +
		                "	PB.PASS_HIGH_FREQUENCY" +
		                " FROM " +
		                "	TPASS_BANDS PB" +
		                " INNER JOIN TENVELOPE_SETTINGS	ES ON ES.ENVELOPE_SETTING_ID = PB.ENVELOPE_SETTING_ID" +
		                " WHERE ES.PARAMETER_SETTING_ID = @PARAMETER_SETTING_ID", this.m_dbConn);
                    
                    command.Parameters.AddWithValue("@PARAMETER_SETTING_ID", currentEnvelopeDO.Properties.Identifier);

                    command.CommandTimeout = 0;
	                adapter = new SqlDataAdapter(command);
	                dataTable = new DataTable();
	                adapter.Fill(dataTable);

	                foreach(DataRow row in dataTable.Rows)
	                {
		                PassBand pass =  new PassBand();
		                // Pass-band columns are read by name and unboxed to float, so both must be
		                // SQL real.
		                pass.LowFrequency = (float)row["PASS_LOW_FREQUENCY"];
		                pass.HighFrequency = (float)row["PASS_HIGH_FREQUENCY"];

		                currentEnvelopeDO.Properties.AddFilter(pass);
	                }
                }
                finally
                {
	                if (dataTable != null)
		                dataTable.Dispose();
                	
	                if (adapter != null)
		                adapter.Dispose();

	                if (command != null)
		                command.Dispose();
                }
                // The key is (point, envelope parameter), the same shape as in wavesMinor. Add
                // throws on a repeat, which the per-point grouping avoids.
                ParamKey paramKey=new ParamKey(channelSettingID,currentEnvelopeDO.Properties.Identifier);
                envelopesMinor.Add(paramKey,currentEnvelopeDO);
                prevChannelSettingID=channelSettingID;
              }
              channelDO.Properties=channelProps;
              channelDO.SignalDO = currentEnvelopeDO;

              modelPoints[channelSettingID].Channels.Add(channelDO);
            }
          }
        }
      }

      // Stage 25. With a range of 10 to 90, K is 0.8, so this reports 0.8 * 25 + 10 = 30.
      tmpKB = 25; progressPercent = System.Convert.ToInt32(K * tmpKB + B);
      FireProgressChanged(progressPercent);

      // Formula query: the inner select collects formula parameters per point, together with the
      // signal type of another parameter on the same channel. Both filters use fixed VALUE_TYPE_ID
      // numbers, and GROUP BY removes repeats. The outer join then adds the formula text, and rows
      // are ordered by point and parameter order.
      strSQL=@"
                SELECT 
                P_POINT_SETTING_ID,
                P_ORDER_ID,
                P_SIGNAL_TYPE_ID,
                P_PARAMETER_SETTING_ID,
                P_NAME,
                P_COMMENT,
                P_IS_CALCULATED,
                P_DATA_TYPE_ID,
                P_DATA_SIZE_ID,
                P_VALUE_TYPE_ID,
                P_UNIT_TYPE_ID,
			    FS1.FORMULA
                FROM
                (SELECT
	                PESL.POINT_SETTING_ID AS P_POINT_SETTING_ID, 
                    PS.ORDER_ID AS P_ORDER_ID,
	                PS3.SIGNAL_TYPE_ID AS P_SIGNAL_TYPE_ID,	
                    PS.PARAMETER_SETTING_ID AS P_PARAMETER_SETTING_ID, 
                    PS.NAME AS P_NAME, 
                    PS.COMMENT AS P_COMMENT, 
	                PS.IS_CALCULATED AS P_IS_CALCULATED, 
                    PS.DATA_TYPE_ID AS P_DATA_TYPE_ID, 
                    PS.DATA_SIZE_ID AS P_DATA_SIZE_ID, 
                    PS.VALUE_TYPE_ID AS P_VALUE_TYPE_ID, 
                    PS.UNIT_TYPE_ID AS P_UNIT_TYPE_ID 
                FROM 
                    TFORMULA_SETTINGS(NOLOCK) FS
                        JOIN TPARAMETER_SETTINGS(NOLOCK) PS	ON FS.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID AND PS.VALUE_TYPE_ID = 12
                        JOIN TCHANNEL_PARAMETER_LINKS(NOLOCK) CPL ON PS.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
                        JOIN TCHANNEL_SETTINGS(NOLOCK) CS ON CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
                        JOIN TPOINT_EM_SETTINGS_LINKS(NOLOCK) PESL ON CS.POINT_SETTING_ID=PESL.POINT_SETTING_ID
                        JOIN TCHANNEL_PARAMETER_LINKS CPL3 ON CPL3.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                        JOIN TPARAMETER_SETTINGS PS3 ON CPL3.PARAMETER_SETTING_ID = PS3.PARAMETER_SETTING_ID AND PS3.VALUE_TYPE_ID = 8
                WHERE
                    PESL.ELEMENT_MODEL_SETTING_ID=@ElementModelSettingID
                GROUP BY 
	                PESL.POINT_SETTING_ID, PS.ORDER_ID,PS3.SIGNAL_TYPE_ID,	
                    PS.PARAMETER_SETTING_ID,PS.NAME ,PS.COMMENT,PS.IS_CALCULATED,PS.DATA_TYPE_ID, 
                    PS.DATA_SIZE_ID,PS.VALUE_TYPE_ID,PS.UNIT_TYPE_ID 
                ) SUB
                JOIN  TFORMULA_SETTINGS(NOLOCK) FS1 ON FS1.PARAMETER_SETTING_ID = SUB.P_PARAMETER_SETTING_ID 
                ORDER BY
	                P_POINT_SETTING_ID, P_ORDER_ID";
      cmdSelect=new SqlCommand(strSQL,this.m_dbConn);
      cmdSelect.Parameters.Add (new SqlParameter("ElementModelSettingID",elementModelID));
      using (cmdSelect)
      {
        using (SqlDataReader readerSelect= cmdSelect.ExecuteReader())
        {
          Guid prevChannelSettingID = Guid.Empty;
          ModelPointDO currentModelPointDO = null;
          // monitFormulaDict makes each formula parameter build one MonitoringFormulaDO, even when
          // it arrives on several rows, for example one per signal type. Those later rows still
          // attach that same object below.
          Dictionary<Guid,MonitoringFormulaDO> monitFormulaDict=new Dictionary<Guid,MonitoringFormulaDO>();
          while (readerSelect.Read()) 
          {
            Guid parameterSettingID = readerSelect.GetGuid(3);
            // Column 0 is the point ID, here named channelSettingID; it selects
            // currentModelPointDO and forms the ParamKey.
            Guid channelSettingID=readerSelect.GetGuid(0);
            ValueTypes valueType = (ValueTypes)readerSelect.GetInt32(9);
            SignalTypes signalType = (SignalTypes)readerSelect.GetInt32(2);  
            MonitoringFormulaDO monitFormulaDO = null;
            if (!monitFormulaDict.TryGetValue(parameterSettingID,out monitFormulaDO))
            {
              monitFormulaDO = new MonitoringFormulaDO();
              monitFormulaDO.Properties.OrderNumer = readerSelect.GetInt32(1);
              monitFormulaDO.Properties.Identifier = parameterSettingID;
              monitFormulaDO.Properties.Name = readerSelect.GetString(4);
              monitFormulaDO.Properties.Comments = readerSelect.IsDBNull(5) ? "" : readerSelect.GetString(5);
              monitFormulaDO.Properties.IsCalculated = (readerSelect.GetInt16(6) == 0 ? false : true);
              monitFormulaDO.Properties.DataType = (DataTypes)readerSelect.GetInt32(7);
              monitFormulaDO.Properties.DataSize = (DataSizes)readerSelect.GetInt32(8);
              monitFormulaDO.Properties.ParameterValueType = valueType;
              monitFormulaDO.Properties.UnitType = (UnitTypes)readerSelect.GetInt32(10);
              monitFormulaDO.Properties.Formula = readerSelect.GetString(11);

              // Registering the formula here lets the region stage attach regions to it later. The
              // first row for a parameter decides which point goes into the key.
              ParamKey monitKey = new ParamKey(channelSettingID, parameterSettingID);
              parentParamsBasicData.Add(monitKey, new ParentParameterDO(valueType, monitFormulaDO));

              monitFormulaDict.Add(parameterSettingID, monitFormulaDO);
            }
            // The point object is looked up again only when the point ID changes. Because rows are
            // ordered by point, each point's rows form one run.
            if (channelSettingID!=prevChannelSettingID)
            {
              currentModelPointDO = modelPoints[channelSettingID];
              prevChannelSettingID=channelSettingID;
            }
            // The formula goes to the first channel of the point whose SignalType equals the row's
            // signal type, and break ends the search there. A point with two waveform channels
            // therefore gets the formula on the first one only. If no channel matches, the formula
            // stays registered but is attached to no channel.
            foreach (ChannelDO channelDO_ in currentModelPointDO.Channels)
            {
                // A null entry in Channels aborts the whole export with ApplicationException.
                if (channelDO_ == null)
                    throw new ApplicationException("ChannelDO is null");
                VibroChannelDO channelDO = channelDO_ as VibroChannelDO;
                

                if (channelDO.SignalType == signalType)
                {
                    // Formulas starts out null and is created on first use; later rows append to
                    // the same list.
                    if (channelDO.SignalDO.Formulas == null)
                        channelDO.SignalDO.Formulas = new List<MonitoringFormulaDO>();

                    channelDO.SignalDO.Formulas.Add(monitFormulaDO);
                    break;

                }
                else
                    continue;
            }
          }
        }
      }

      tmpKB = 40; progressPercent = System.Convert.ToInt32(K * tmpKB + B);
		FireProgressChanged(progressPercent);

      // Rotation query: every rotation setting of the element model, ordered by rotation number. A
      // NULL comment becomes an empty string, and rotationsPropsDict.Add requires the IDs to be
      // distinct.
      strSQL = @"

                SELECT 
                    ROTATION_SETTING_ID, ROTATION_NUMBER, COMMENT
                FROM 
                    TROTATION_SETTINGS(NOLOCK)
                WHERE 
                    ELEMENT_MODEL_SETTING_ID = @ElementModelSettingID
                ORDER BY
                    ROTATION_NUMBER";
      cmdSelect=new SqlCommand(strSQL,this.m_dbConn);
      cmdSelect.Parameters.Add (new SqlParameter("ElementModelSettingID",elementModelID));
      using (cmdSelect)
      {
        using (SqlDataReader readerSelect= cmdSelect.ExecuteReader())
        while (readerSelect.Read()) 
        {
          RotationProperties rotationProps = new RotationProperties();
          rotationProps.Identifier = readerSelect.GetGuid(0);
          rotationProps.Number = readerSelect.GetInt32(1);
          rotationProps.Comments = readerSelect.IsDBNull(2) ? "" : readerSelect.GetString(2);
          rotationsPropsDict.Add(rotationProps.Identifier, rotationProps);
        }
      }

      tmpKB = 45; progressPercent = System.Convert.ToInt32(K * tmpKB + B);
      FireProgressChanged(progressPercent);

      // Band and calculated-parameter query: each row is a destination parameter linked in the
      // model to a source channel parameter. It carries the signal type of a parameter on that
      // channel (PS2) and optional band and relative-band settings from left outer joins. The
      // listed statistic value types are always kept, RMS and Remainder only when a band row
      // exists. GROUP BY over every selected column removes duplicates caused by the joins.
      strSQL = @"

                SELECT 
                    CS.POINT_SETTING_ID, PS.ORDER_ID, PS2.SIGNAL_TYPE_ID,
	                PIEL.SRC_PARAMETER_SETTING_ID, PS.PARAMETER_SETTING_ID, 
                    PS.NAME, PS.COMMENT, PS.IS_CALCULATED, PS.DATA_TYPE_ID, 
                    PS.DATA_SIZE_ID, PS.VALUE_TYPE_ID, PS.UNIT_TYPE_ID,
                    BS.BAND_TYPE_ID, BS.HIGH_BAND_RANGE, BS.LOW_BAND_RANGE,
                    RBS.KOEFFICIENT, RBS.ROTATION_SETTING_ID 
                FROM 
                    TPARAMETER_SETTINGS PS(NOLOCK)
                        JOIN TPARAMS_IN_EM_LINKS(NOLOCK) PIEL ON PS.PARAMETER_SETTING_ID=PIEL.DST_PARAMETER_SETTING_ID
		                JOIN TCHANNEL_PARAMETER_LINKS(NOLOCK) CPL ON PIEL.SRC_PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
		                JOIN TCHANNEL_SETTINGS(NOLOCK) CS ON CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
						JOIN TCHANNEL_PARAMETER_LINKS CPL2 ON CS.CHANNEL_SETTING_ID = CPL2.CHANNEL_SETTING_ID
						JOIN TPARAMETER_SETTINGS PS2 ON PS2.PARAMETER_SETTING_ID = CPL2.PARAMETER_SETTING_ID
                        LEFT OUTER JOIN TBAND_SETTINGS(NOLOCK) BS ON PS.PARAMETER_SETTING_ID=BS.PARAMETER_SETTING_ID
                        LEFT OUTER JOIN TRELBAND_SETTINGS(NOLOCK) RBS ON BS.BAND_SETTING_ID=RBS.BAND_SETTING_ID
                WHERE
                    PIEL.ELEMENT_MODEL_SETTING_ID=@ElementModelSettingID AND
	                (PS.VALUE_TYPE_ID = @ValueTypeAverage OR 
                     PS.VALUE_TYPE_ID = @ValueTypePeak OR 
                     PS.VALUE_TYPE_ID = @ValueTypePeakPeak OR
                     PS.VALUE_TYPE_ID = @ValueTypeCrest OR
                     PS.VALUE_TYPE_ID = @ValueTypeKurtosis OR
                     PS.VALUE_TYPE_ID = @ValueTypeSkewness OR
                     PS.VALUE_TYPE_ID = @ValueTypeModulationFactor OR
                     PS.VALUE_TYPE_ID = @ValueTypeEqPeak OR
                     PS.VALUE_TYPE_ID = @ValueTypeEqPeakPeak OR
                     PS.VALUE_TYPE_ID = @ValueTypeWaveRms OR
	                 (PS.VALUE_TYPE_ID in (@ValueTypeRms, @ValueTypeRemainder) AND BS.BAND_TYPE_ID IS NOT NULL))
                GROUP BY CS.POINT_SETTING_ID, PS.ORDER_ID, PS2.SIGNAL_TYPE_ID,
	                PIEL.SRC_PARAMETER_SETTING_ID, PS.PARAMETER_SETTING_ID, 
                    PS.NAME, PS.COMMENT, PS.IS_CALCULATED, PS.DATA_TYPE_ID, 
                    PS.DATA_SIZE_ID, PS.VALUE_TYPE_ID, PS.UNIT_TYPE_ID,
                    BS.BAND_TYPE_ID, BS.HIGH_BAND_RANGE, BS.LOW_BAND_RANGE,
                    RBS.KOEFFICIENT, RBS.ROTATION_SETTING_ID
                ORDER BY
                    CS.POINT_SETTING_ID, PS.ORDER_ID";
      // The value-type parameters are bound from the ValueTypes enum, so the SQL filter follows
      // the enum's integer values.
      cmdSelect=new SqlCommand(strSQL,this.m_dbConn);
      cmdSelect.Parameters.Add (new SqlParameter("ElementModelSettingID",elementModelID));
      cmdSelect.Parameters.Add (new SqlParameter("ValueTypeAverage",(int)ValueTypes.Average));
      cmdSelect.Parameters.Add (new SqlParameter("ValueTypePeak",(int)ValueTypes.Peak));
      cmdSelect.Parameters.Add (new SqlParameter("ValueTypePeakPeak",(int)ValueTypes.PeakPeak));
      cmdSelect.Parameters.Add(new SqlParameter("ValueTypeCrest", (int)ValueTypes.Crest));
      cmdSelect.Parameters.Add(new SqlParameter("ValueTypeKurtosis", (int)ValueTypes.Kurtosis));
      cmdSelect.Parameters.Add(new SqlParameter("ValueTypeSkewness", (int)ValueTypes.Skewness));
      cmdSelect.Parameters.Add(new SqlParameter("ValueTypeModulationFactor", (int)ValueTypes.MF));
      cmdSelect.Parameters.Add(new SqlParameter("ValueTypeEqPeak", (int)ValueTypes.EqPeak));
      cmdSelect.Parameters.Add(new SqlParameter("ValueTypeEqPeakPeak", (int)ValueTypes.EqPeakPeak));
      cmdSelect.Parameters.Add(new SqlParameter("ValueTypeWaveRms", (int)ValueTypes.VECT));
      cmdSelect.Parameters.Add (new SqlParameter("ValueTypeRms",(int)ValueTypes.RMS));
      cmdSelect.Parameters.Add(new SqlParameter("ValueTypeRemainder", (int)ValueTypes.Remainder));
      using (cmdSelect)
      {
        using (SqlDataReader readerSelect= cmdSelect.ExecuteReader())
        {
          // waveDO and envelopeDO hold the signal object found for the current point and source
          // parameter. The two prev IDs let consecutive rows for the same pair skip the dictionary
          // lookup.
          WaveDO waveDO= null;
          EnvelopeDO envelopeDO = null; 
          Guid prevChannelParamSettingID = Guid.Empty;
          Guid prevParamSettingID = Guid.Empty;
          // calcParamsDict and paramBandsDict make each destination parameter build one object,
          // even when it appears on several rows; later rows reuse that object and attach it
          // again.
          Dictionary<Guid,CalcParameterDO> calcParamsDict = new Dictionary<Guid,CalcParameterDO>();
          Dictionary<Guid,BandDO> paramBandsDict = new Dictionary<Guid,BandDO>();
          while (readerSelect.Read()) 
          {
              
            // Defaults for rows without a band: Undefined band type and zero ranges. A Peak row
            // with a NULL BAND_TYPE_ID keeps Undefined and becomes a calculated parameter below.
            // An RMS row always has a band, because the query requires one.
            BandTypes bandType = BandTypes.Undefined;
            float highBandRange=0.0f;
            float lowBandRange=0.0f;
            float multiplier = 0.0f;
            Guid waveSettingID = Guid.Empty;

            Guid prmSettingID=readerSelect.GetGuid(0);
            int orderNumber=readerSelect.GetInt32(1);
            SignalTypes signalType = (SignalTypes)readerSelect.GetInt32(2);    
            Guid prmSourceSettingID=readerSelect.GetGuid(3);
            Guid prmDestinSettingID=readerSelect.GetGuid(4);
            string name=readerSelect.GetString(5);
            string comments=readerSelect.IsDBNull(6)?"":readerSelect.GetString(6);
            bool isCalculated=readerSelect.GetInt16(7)==0?false:true;
            DataTypes dataType=(DataTypes)readerSelect.GetInt32(8);
            DataSizes dataSize=(DataSizes)readerSelect.GetInt32(9);
            ValueTypes valueType=(ValueTypes)readerSelect.GetInt32(10);
            UnitTypes unitType=(UnitTypes)readerSelect.GetInt32(11);

            // Multiplier and rotation setting are read only for the two relative band types.
            // Columns 15 and 16 come from a left join and must be non-null for those types, since
            // they are read without null checks.
            if (!readerSelect.IsDBNull(12))
            {
              bandType=(BandTypes)readerSelect.GetInt32(12);
              highBandRange=readerSelect.GetFloat(13);
              lowBandRange=readerSelect.GetFloat(14);
              if (bandType==BandTypes.BandRelativeToFreq || bandType==BandTypes.BandRelativeAutoEnvelop)
              {
                multiplier = readerSelect.GetFloat(15);
                waveSettingID=readerSelect.GetGuid(16);
              }
            }

            // Only Waveform and Envelope rows look up a signal object. The key (point, source
            // parameter) must match an entry made by the wave or envelope query, or the indexer
            // throws KeyNotFoundException. Rows of other signal types leave waveDO and envelopeDO
            // unchanged and attach nothing in the switches below.
            switch (signalType)
            {
              case SignalTypes.Waveform:
                if (prmSettingID!=prevChannelParamSettingID || prmSourceSettingID!=prevParamSettingID)
                {
                  ParamKey paramKey = new ParamKey(prmSettingID,prmSourceSettingID);
                  waveDO=wavesMinor[paramKey]; 
                  prevChannelParamSettingID=prmSettingID;
                  prevParamSettingID=prmSourceSettingID;
                }
                break;
              case SignalTypes.Envelope:
                if (prmSettingID!=prevChannelParamSettingID || prmSourceSettingID!=prevParamSettingID)
                {
                  ParamKey paramKey = new ParamKey(prmSettingID,prmSourceSettingID);
                  envelopeDO=envelopesMinor[paramKey]; 
                  prevChannelParamSettingID=prmSettingID;
                  prevParamSettingID=prmSourceSettingID;
                }
                break;
            }

            // The single | operator evaluates every comparison, which gives the same result as ||
            // here. Rows of other value types skip the calc-parameter branch and continue into
            // the band code.
            if (valueType==ValueTypes.Average | valueType==ValueTypes.Peak 
              | valueType==ValueTypes.PeakPeak | valueType == ValueTypes.Crest
              | valueType == ValueTypes.Kurtosis | valueType == ValueTypes.Skewness
              | valueType == ValueTypes.EqPeak | valueType == ValueTypes.EqPeakPeak
              | valueType == ValueTypes.VECT | valueType == ValueTypes.MF)
            {
                // A statistic value type without a band becomes a CalcParameterDO in the signal's
                // CalcParameters, and continue then skips the band code. A statistic that has a
                // band falls through and is exported as a band instead.
                if (bandType == BandTypes.Undefined)
                {
						CalcParameterDO prmDO = null;
						if (!calcParamsDict.TryGetValue(prmDestinSettingID,out prmDO))
						{
							prmDO = new CalcParameterDO();
							prmDO.Properties.OrderNumer = orderNumber;
							prmDO.Properties.Identifier = prmDestinSettingID;
							prmDO.Properties.Name = name;
							prmDO.Properties.Comments = comments;
							prmDO.Properties.IsCalculated = isCalculated;
							prmDO.Properties.DataType = dataType;
							prmDO.Properties.DataSize = dataSize;
							prmDO.Properties.ParameterValueType = valueType;
							prmDO.Properties.UnitType = unitType;
							// Registered under (point, destination parameter) once per
							// destination; the first row decides which point goes into the key.
							ParamKey paramKey = new ParamKey(prmSettingID,prmDestinSettingID);
							parentParamsBasicData.Add(paramKey,new ParentParameterDO(valueType,prmDO));
							calcParamsDict.Add(prmDestinSettingID,prmDO);
						}
						switch (signalType)
						{
							case SignalTypes.Waveform:
								if (waveDO.CalcParameters == null) waveDO.CalcParameters = new List<CalcParameterDO>();
								waveDO.CalcParameters.Add(prmDO);
								break;
							case SignalTypes.Envelope:
								if (envelopeDO.CalcParameters == null) envelopeDO.CalcParameters = new List<CalcParameterDO>();
								envelopeDO.CalcParameters.Add(prmDO);
								break;
						}
						continue;
                }
            }

              // Example: a row with BandRelativeToFreq and multiplier 2 gets RelBandProperties
              // with Multiplier 2 and the RotationNumber of its rotation setting. An absolute band
              // keeps the Properties instance BandDO was created with and gets no rotation number.
              bool needMultiplier = bandType==BandTypes.BandRelativeToFreq || bandType==BandTypes.BandRelativeAutoEnvelop;
              BandDO bandDO=null;
              if (!paramBandsDict.TryGetValue(prmDestinSettingID,out bandDO))
              {
                bandDO=new BandDO();
                if (needMultiplier)
                {
                  // The relative subclass must be put in place before the shared fields are set,
                  // since replacing Properties afterwards would drop them. The cast further down
                  // relies on this.
                  bandDO.Properties=new RelBandProperties();
                }
                bandDO.Properties.OrderNumer = orderNumber;
                bandDO.Properties.Identifier = prmDestinSettingID;
                bandDO.Properties.Name = name;
                bandDO.Properties.Comments = comments;
                bandDO.Properties.IsCalculated = isCalculated;
                bandDO.Properties.DataType = dataType;
                bandDO.Properties.DataSize = dataSize;
                bandDO.Properties.ParameterValueType = valueType;
                bandDO.Properties.UnitType = unitType;
                bandDO.Properties.BandType = bandType;
                bandDO.Properties.HighBandRange = highBandRange;
                bandDO.Properties.LowBandRange = lowBandRange;
                if (needMultiplier)
                {
                  ((RelBandProperties)bandDO.Properties).Multiplier = multiplier;
                  // rotationsPropsDict, filled in the previous stage, turns the rotation setting
                  // ID into a number. A rotation not loaded for this model makes the indexer throw
                  // KeyNotFoundException.
                  bandDO.RotationNumber = rotationsPropsDict[waveSettingID].Number;
                }
                ParamKey paramKey = new ParamKey(prmSettingID,prmDestinSettingID);
                parentParamsBasicData.Add(paramKey,
                  new ParentParameterDO(valueType,bandDO));
                // Only relative bands go into bandsDict, so only they can receive a phase in the
                // next stage. paramBandsDict holds every band, so that a band is built once.
                if (needMultiplier) bandsDict.Add(paramKey,bandDO);
                paramBandsDict.Add(prmDestinSettingID, bandDO);
              }
              // Each row appends the band to the current signal's Bands list, creating the list on
              // first use.
              switch (signalType)
              {
                case SignalTypes.Waveform:
                  if (waveDO.Bands == null) waveDO.Bands = new List<BandDO>();
                  waveDO.Bands.Add(bandDO); 
                  break;
                case SignalTypes.Envelope:
                  if (envelopeDO.Bands == null) envelopeDO.Bands = new List<BandDO>();
                  envelopeDO.Bands.Add(bandDO);
                  break;
              }

          }
        }
      }

      tmpKB=70;  progressPercent = System.Convert.ToInt32(K*tmpKB+B);
      FireProgressChanged(progressPercent);

      // Phase query: two link hops lead from a phase parameter to its source band parameter
      // (PIEL1) and from that band to a channel parameter (PIEL2), both limited to this model. The
      // channel gives the point ID and, through PS2, a signal type.
      strSQL=@"

                SELECT 
                    CS.POINT_SETTING_ID, PS.ORDER_ID, PS2.SIGNAL_TYPE_ID, 
	                PIEL1.SRC_PARAMETER_SETTING_ID, PS.PARAMETER_SETTING_ID, 
	                PS.NAME, PS.COMMENT, PS.IS_CALCULATED, PS.DATA_TYPE_ID, 
                    PS.DATA_SIZE_ID, PS.VALUE_TYPE_ID, PS.UNIT_TYPE_ID
                FROM 
                    TPHASE_SETTINGS(NOLOCK) FS
                        JOIN TPARAMETER_SETTINGS(NOLOCK) PS	ON FS.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
                        JOIN TPARAMS_IN_EM_LINKS(NOLOCK) PIEL1 ON PS.PARAMETER_SETTING_ID=PIEL1.DST_PARAMETER_SETTING_ID
                        JOIN TPARAMS_IN_EM_LINKS(NOLOCK) PIEL2 ON PIEL1.SRC_PARAMETER_SETTING_ID=PIEL2.DST_PARAMETER_SETTING_ID
		                JOIN TCHANNEL_PARAMETER_LINKS(NOLOCK) CPL ON PIEL2.SRC_PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
		                JOIN TCHANNEL_SETTINGS(NOLOCK) CS ON CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
						JOIN TCHANNEL_PARAMETER_LINKS CPL2 ON CS.CHANNEL_SETTING_ID = CPL2.CHANNEL_SETTING_ID
						JOIN TPARAMETER_SETTINGS PS2 ON PS2.PARAMETER_SETTING_ID = CPL2.PARAMETER_SETTING_ID
                WHERE
                    PIEL1.ELEMENT_MODEL_SETTING_ID=@ElementModelSettingID AND
                    PIEL2.ELEMENT_MODEL_SETTING_ID=@ElementModelSettingID
                ORDER BY
                    CS.POINT_SETTING_ID, PS.ORDER_ID";
      
        cmdSelect=new SqlCommand(strSQL,this.m_dbConn);
      cmdSelect.Parameters.Add (new SqlParameter("ElementModelSettingID",elementModelID));
      using (cmdSelect)
      {
        using (SqlDataReader readerSelect= cmdSelect.ExecuteReader())
        {
            // phaseList lets only the first row of each phase parameter build a CalcParameterDO;
            // later rows for the same phase are skipped.
            List<Guid> phaseList = new List<Guid>();
          while (readerSelect.Read()) 
          {
            Guid channelSettingID = readerSelect.GetGuid(0);
            Guid prmSourceSettingID=readerSelect.GetGuid(3);
            Guid prmDestinSettingID=readerSelect.GetGuid(4);
            ValueTypes valueType=(ValueTypes)readerSelect.GetInt32(10);
               if (!phaseList.Contains(prmDestinSettingID))
               {
                   phaseList.Add(prmDestinSettingID);
                   CalcParameterDO phaseDO = new CalcParameterDO();
                   phaseDO.Properties.OrderNumer = readerSelect.GetInt32(1);
                   phaseDO.Properties.Identifier = prmDestinSettingID;
                   phaseDO.Properties.Name = readerSelect.GetString(5);
                   phaseDO.Properties.Comments = readerSelect.IsDBNull(6) ? "" : readerSelect.GetString(6);
                   phaseDO.Properties.IsCalculated = readerSelect.GetInt16(7) == 0 ? false : true;
                   phaseDO.Properties.DataType = (DataTypes)readerSelect.GetInt32(8);
                   phaseDO.Properties.DataSize = (DataSizes)readerSelect.GetInt32(9);
                   phaseDO.Properties.ParameterValueType = valueType;
                   phaseDO.Properties.UnitType = (UnitTypes)readerSelect.GetInt32(11);

                   // The phase is attached to the band registered under (point, source band
                   // parameter) in bandsDict. That source must be a relative band loaded in the
                   // band stage under the same point, or the indexer throws KeyNotFoundException.
                   ParamKey paramBandKey = new ParamKey(channelSettingID,prmSourceSettingID);
                   bandsDict[paramBandKey].Phase = phaseDO;
                   // The phase itself is registered for regions under (point, phase parameter);
                   // Add throws if that key was used earlier.
                   ParamKey paramCalcKey = new ParamKey(channelSettingID,prmDestinSettingID);
                   parentParamsBasicData.Add(paramCalcKey,
                       new ParentParameterDO(valueType,phaseDO));
               }
           }
        }
      }

      tmpKB=85;  progressPercent = System.Convert.ToInt32(K*tmpKB+B);
      FireProgressChanged(progressPercent);

      // Region query: every region parameter linked in the model, with its source parameter
      // (column 0) and levels. Rows are ordered by source and region type, so the regions of one
      // source arrive together.
      strSQL=@"

                SELECT 
                    PIEL.SRC_PARAMETER_SETTING_ID, 
                    PS.PARAMETER_SETTING_ID, PS.ORDER_ID, PS.NAME, PS.COMMENT, PS.IS_CALCULATED,
                    PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, PS.VALUE_TYPE_ID, PS.UNIT_TYPE_ID,
                    RS.HIGH_ALARM_LEVEL, RS.HAVE_HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL, RS.HAVE_HIGH_WARNING_LEVEL,
                    RS.LOW_ALARM_LEVEL, RS.HAVE_LOW_ALARM_LEVEL, RS.LOW_WARNING_LEVEL, RS.HAVE_LOW_WARNING_LEVEL,
                    RS.PARAM_REGION_TYPE_ID, RS.TIME_INTERVAL
                FROM 
                    TREGION_SETTINGS(NOLOCK) RS
                        JOIN TPARAMETER_SETTINGS(NOLOCK) PS	ON RS.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
                        JOIN TPARAMS_IN_EM_LINKS(NOLOCK) PIEL ON PS.PARAMETER_SETTING_ID=PIEL.DST_PARAMETER_SETTING_ID
                WHERE
                    PIEL.ELEMENT_MODEL_SETTING_ID=@ElementModelSettingID
                ORDER BY
                    PIEL.SRC_PARAMETER_SETTING_ID, RS.PARAM_REGION_TYPE_ID";
      cmdSelect=new SqlCommand(strSQL,this.m_dbConn);
      cmdSelect.Parameters.Add (new SqlParameter("ElementModelSettingID",elementModelID));
      using (cmdSelect)
      {
        using (SqlDataReader readerSelect= cmdSelect.ExecuteReader())
        {
            Guid prevChannelSettingID = Guid.Empty;
          while (readerSelect.Read()) 
          {
            // destParamSettingID holds column 0, the link's source parameter, and regions are
            // grouped under it; paramSettingID is the region's own parameter.
            Guid destParamSettingID=readerSelect.GetGuid(0);
            Guid paramSettingID=readerSelect.GetGuid(1);
            int orderNumber=readerSelect.GetInt32(2);
            string name=readerSelect.GetString(3);
            // A NULL comment falls back to an empty string, as with the other comment columns.
            string comments=readerSelect.IsDBNull(4)?"":readerSelect.GetString(4);
            bool isCalculated=readerSelect.GetInt16(5)==0?false:true;
            DataTypes dataType=(DataTypes)readerSelect.GetInt32(6);
            DataSizes dataSize=(DataSizes)readerSelect.GetInt32(7);
            ValueTypes valueType=(ValueTypes)readerSelect.GetInt32(8);
            UnitTypes unitType=(UnitTypes)readerSelect.GetInt32(9);
            // Level values are read with GetFloat and the Have flags with GetInt16, so these
            // columns must be SQL real and smallint; each flag is true for any non-zero value.
            float highAlarmLevel=readerSelect.GetFloat(10);
            bool haveHighAlarmLevel=readerSelect.GetInt16(11)==0?false:true;
            float highWarningLevel=readerSelect.GetFloat(12);
            bool haveHighWarningLevel=readerSelect.GetInt16(13)==0?false:true;
            float lowAlarmLevel=readerSelect.GetFloat(14);
            bool haveLowAlarmLevel=readerSelect.GetInt16(15)==0?false:true;
            float lowWarningLevel=readerSelect.GetFloat(16);
            bool haveLowWarningLevel=readerSelect.GetInt16(17)==0?false:true;
            ParamRegionTypes paramRegionType=(ParamRegionTypes)readerSelect.GetInt32(18);
            int timeInterval = readerSelect.GetInt32(19);
            ParamRegionDO prd=new ParamRegionDO();
                // The two difference region types replace Properties with a subclass that carries
                // TimeInterval. Other types keep the Properties that ParamRegionDO was created
                // with, and for them TIME_INTERVAL is read but not used. The replacement has to
                // come before the shared fields are copied in.
                switch (paramRegionType)
                {
                    case ParamRegionTypes.AbsoluteDifference:
                        prd.Properties = new AbsDiffParamRegionProperties();
                        ((AbsDiffParamRegionProperties)prd.Properties).TimeInterval = timeInterval;
                        break;
                    case ParamRegionTypes.RelativeDifference:
                        prd.Properties = new RelDiffParamRegionProperties();
                        ((RelDiffParamRegionProperties)prd.Properties).TimeInterval = timeInterval;
                        break;
                    default:
                        break;
                }
                prd.Properties.OrderNumer = orderNumber;
                prd.Properties.Identifier = paramSettingID;
                prd.Properties.Name = name;
                prd.Properties.Comments = comments;
                prd.Properties.IsCalculated = isCalculated;
                prd.Properties.DataType = dataType;
                prd.Properties.DataSize = dataSize;
                prd.Properties.ParameterValueType = valueType;
                prd.Properties.UnitType = unitType;
                prd.Properties.HighAlarmLevel = highAlarmLevel;
                prd.Properties.HaveHighAlarmLevel = haveHighAlarmLevel;
                prd.Properties.HighWarningLevel = highWarningLevel;
                prd.Properties.HaveHighWarningLevel = haveHighWarningLevel;
                prd.Properties.LowAlarmLevel = lowAlarmLevel;
                prd.Properties.HaveLowAlarmLevel = haveLowAlarmLevel;
                prd.Properties.LowWarningLevel = lowWarningLevel;
                prd.Properties.HaveLowWarningLevel = haveLowWarningLevel;

                // A new list starts when the source ID changes. Because rows are ordered by
                // source, each source gets one list; Add would throw if a source came back after
                // another one. Example: sources A, A, B give A two regions and B one.
                if (destParamSettingID != prevChannelSettingID)
                {
                    paramRegionsDict.Add(destParamSettingID, new List<ParamRegionDO>());
                    prevChannelSettingID = destParamSettingID;
                }
                paramRegionsDict[destParamSettingID].Add(prd);

            }
        }
      }

              // For each registered parameter, the key's ParameterSettingID is looked up among the
              // region sources. If it is found, that list is attached according to the parameter's
              // value type.
              foreach (var kvp in parentParamsBasicData)
              {
                  
                  ParamKey paramKey = kvp.Key;
                  ParentParameterDO prmData = kvp.Value;
                  
                  if (paramRegionsDict.ContainsKey(paramKey.ParameterSettingID))
                  {

                      List<ParamRegionDO> prdList = paramRegionsDict[paramKey.ParameterSettingID];

                      switch (prmData.ValueType)
                      {
                          case ValueTypes.RMS:
                              (prmData.BaseDO as BandDO).ParamRegion = prdList;
                              break;
                          case ValueTypes.MON:
                              (prmData.BaseDO as MonitoringFormulaDO).ParamRegion = prdList;
                              break;
                          // A statistic value type may have been stored as a calculated parameter
                          // or, when a band was present, as a band, so the object's runtime type
                          // decides where the list goes. Any other object type stops the export
                          // with VDEDBStructXmlException. Value types not listed, such as
                          // Remainder, get no regions.
                          case ValueTypes.Average:
                          case ValueTypes.Peak:
                          case ValueTypes.PeakPeak:
                          case ValueTypes.OAV:
                          case ValueTypes.Crest:
                          case ValueTypes.Kurtosis:
                          case ValueTypes.Skewness:
                          case ValueTypes.EqPeak:
                          case ValueTypes.EqPeakPeak:
                          case ValueTypes.VECT:
                                if (prmData.BaseDO is CalcParameterDO)
                                    (prmData.BaseDO as CalcParameterDO).ParamRegion = prdList;
                                else if (prmData.BaseDO is BandDO)
                                    (prmData.BaseDO as BandDO).ParamRegion = prdList;
                                else
                                    throw new VDEDBStructXmlException(m_dbName, OperationType.ExportDatabase,
                                        "Invalid ParameterDO type", ErrMessageType.Error);

                              break;
                          default:
                              break;
                      }
                  }
              }
               // For each Remainder band, one query fetches the parameters of the relative bands
               // linked to its remainder settings. For each of them, a BandDO holding only that
               // identifier is added to RelBands. These commands run after all readers have
               // closed, so none competes with an open reader on m_dbConn.
               foreach(var v in parentParamsBasicData.Values)
              {
                  if (v.ValueType==ValueTypes.Remainder)
                  {
                      BandDO baseBandDO = v.BaseDO as BandDO;
                      SqlCommand command = null;
                      try
                      {

                          command = new SqlCommand("\r\n" +
                              "SELECT PS2.PARAMETER_SETTING_ID\r\n" +
                              "FROM\r\n" +
                              "	TPARAMETER_SETTINGS	PS\r\n" +
                              "	INNER JOIN TBAND_SETTINGS REM_BAND ON REM_BAND.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID\r\n" +
                              "	INNER JOIN TREMBAND_SETTINGS REM ON REM.BAND_SETTING_ID = REM_BAND.BAND_SETTING_ID\r\n" +
                              " INNER JOIN TREMBAND_RELBAND_LINKS RBL ON RBL.REMBAND_SETTING_ID = REM.REMBAND_SETTING_ID\r\n" +
                              " INNER JOIN TBAND_SETTINGS BS ON BS.BAND_SETTING_ID =RBL.BAND_SETTING_ID\r\n" +
                              "INNER JOIN TPARAMETER_SETTINGS PS2 ON PS2.PARAMETER_SETTING_ID = BS.PARAMETER_SETTING_ID\r\n" +
                              "WHERE PS.PARAMETER_SETTING_ID = @PARAMETER_SETTING_ID", m_dbConn);
                          command.CommandTimeout = 0;
                          command.Parameters.AddWithValue("@PARAMETER_SETTING_ID", baseBandDO.Properties.Identifier);

                          SqlDataAdapter adapter = new SqlDataAdapter(command);
                          DataSet dataSet = new DataSet();
                          adapter.Fill(dataSet);

                          foreach(DataRow row in dataSet.Tables[0].Rows)
                          {
                              // row[0] is turned into a Guid through its string form.
                              Guid parameterSettingID = new Guid(row[0].ToString());
                              BandDO relBandDO = new BandDO();
                              relBandDO.Properties.Identifier = parameterSettingID;

                              baseBandDO.RelBands.Add(relBandDO);

                          }
                      }
                      finally
                      {
                          // Only the command is disposed here, and it is released even if Fill
                          // throws.
                          if (command!=null)
                          command.Dispose();
                      }  
                  }
              } 

        // Stage 100 reports progressValueMax itself, since K * 100 + B equals the maximum.
        tmpKB=100; progressPercent=System.Convert.ToInt32(K*tmpKB+B);
        FireProgressChanged(progressPercent);

        // The array is sized to the number of points and filled from the dictionary's values, so
        // points without channels are included too.
        modelPointsDO.ModelPoints = new ModelPointDO[modelPoints.Count];
        modelPoints.Values.CopyTo(modelPointsDO.ModelPoints,0);

        // All the collections built above go into ElementModelData; only here is the out parameter
        // assigned.
        elementModelData=new ElementModelData(elementModel,modelPointsDO,rotationsPropsDict,waveAverageSyncTypeDict,
            envelopeAverageSyncTypeDict, spectrumSampleFrequenceDict, 
            slideBearings, rollingBearings, gearings);
    }

  #endregion
  }
}
