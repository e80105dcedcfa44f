/*
 * Opens an inspection file through an IASTDCommonFile, indexes where every record lies, and later
 * builds single records on request. The constructor checks the signature and then runs Init, which
 * reads the file front to back: the header, five counted record sections, two size-prefixed data
 * set sections, and three trailing strings. Each scan starts at the offset the previous scan
 * saved, so the steps must run in that order. The Position/Size spots it collects are what every
 * accessor uses to build a fresh record object. All reads share one file cursor, exposed to the
 * record classes through the interface properties.
 */
using System;
using System.Text;
using Zenledor.AstdFilesCommon.Raw;
using Zenledor.AstdFilesCommon.Astd2Inspection.Raw;
using Zenledor.AstdFilesCommon.Astd2Inspection.Map;
using System.IO;

namespace Zenledor.AstdFilesCommon.Astd2Inspection.Raw
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.Guid("55BCB95B-2559-4662-AC3A-504E23F20B4C")]
    public sealed class Astd2InspectionRaw : IASTD2InspectionRaw, IDisposable
    {
        /// <summary>
        /// Spot of the fixed header: 24 bytes at offset 8, holding six 4-byte values.
        /// </summary>
        private BINARY_DATA m_prefixData;
        /// <summary>
        /// Each idx_*Amt field is the file offset of a section's count. The scan before it sets
        /// that offset, and the matching scan reads it.
        /// </summary>
        private int idx_machinesAmt;
        /// <summary>
        /// One spot per record, in file order. The array index is the record index used by the
        /// accessors.
        /// </summary>
        private BINARY_DATA[] m_machinesData;
        private int idx_wavesAmt;
        private BINARY_DATA[] m_wavesData;
        private int idx_spectrumsAmt;
        private BINARY_DATA[] m_spectrumsData;
        private int idx_parametersAmt;
        private BINARY_DATA[] m_parametersData;
        private int idx_bandsAmt;
        private BINARY_DATA[] m_bandsData;
        /// <summary>
        /// Byte length declared in front of the wave data sets. It is only checked against the file
        /// size; the loop length comes from the wave count.
        /// </summary>
        private UInt32 m_waveDataSetsSize;
        private Int64 idx_waveDataSetsSize;
        private Int64 idx_waveDataSets;
        private BINARY_DATA[] m_waveDataSetsData;
        /// <summary>
        /// For version 6, holds one lookup ID per wave data set, derived from its offset, in the
        /// same order as m_waveDataSetsData.
        /// </summary>
        private UInt32[] m_waveDataSetIDCrossTableV6;
        private UInt32 m_syncWaveDataSetsSize;
        private Int64 idx_syncWaveDataSetsSize;
        private Int64 idx_syncWaveDataSets;
        private BINARY_DATA[] m_sincWaveDataSetsData;
        /// <summary>
        /// Offset of the three trailing strings, which is the cursor position after the last sync
        /// data set.
        /// </summary>
        private Int64 idx_suffixData;
        private string m_sCompanyName;
        private string m_sPlantName;
        private string m_sWorkShopName;
        private string m_tmpSyncWaveDataFileName;
        private System.IO.FileStream m_tmpSyncWaveDataFile;
        private string m_tmpWaveDataFileName;
        private System.IO.FileStream m_tmpWaveDataFile;
        private IASTD2InspectionMap m_ASTD2InspectionMap;
        private IASTDCommonFile m_ASTDCommonFile;
        private int m_ASDT2Version;
        private int m_CodePage;
        /// <summary>
        /// Time bias in 100-ns ticks rather than minutes. For example, a header value of 120 is
        /// stored as 120*60*10,000,000 = 72,000,000,000.
        /// </summary>
        private Int64 m_TimeBias;
        private UInt32 m_CompanyID;
        private UInt32 m_PlantID;
        private UInt32 m_WorkShopID;

        private readonly int TMP_FILE_BUFFER_SIZE = 65536;

        #region Constructor/Destructor
        /// <summary>
        /// The Constructor ASTD2InspectionRaw class
        /// </summary>
        /// <param name="ASDTCommonFile">Opened ASTD2InspectionFile interface that will be raw readed</param>
        public Astd2InspectionRaw(IASTDCommonFile ASDTCommonFile, IASTD2InspectionMap ASTD2InspectionMap)
        {
            // These are set before any check that can throw, so Dispose sees a defined state even
            // when construction fails.
            m_bDisposed = false;
            m_tmpSyncWaveDataFileName = null;
            m_tmpWaveDataFileName = null;

            if (ASDTCommonFile == null)
            {
                throw new Astd2InspectionFileException("ErrorNullIASTDCommonFile");
            }
            m_ASTDCommonFile = ASDTCommonFile;
            m_ASTD2InspectionMap = ASTD2InspectionMap;

            // A signature that fails to match aborts construction before any other part of the
            // file is read.
            byte[] aSDTSignature;
            m_ASTDCommonFile.ReadSignature(out aSDTSignature);
            if (!Astd2InspectionRaw.IsASDT2Inspection(ref aSDTSignature))
            {
                throw new Astd2InspectionFileException("ErrorIsNotASTD2InspectionFile");
            }

            // Init reads the header through this spot, so it has to be set before Init is called.
            m_prefixData.Position = 8;
            m_prefixData.Size = 24;

            // Any failure during indexing propagates out of the constructor as an
            // Astd2InspectionFileException.
            Init();
        }

        ~Astd2InspectionRaw()
        {
        }
        #endregion Constructor/Destructor

        #region Dispose
        private bool m_bDisposed;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        } // Public implementation of Dispose pattern callable by consumers.

        /// <summary>
        /// Temporary files are closed and deleted only when disposing is true. Whatever the path,
        /// the flag ends up set, so later calls do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!m_bDisposed)
            {
                if (disposing)
                {
                    // The stream is closed first so the file is no longer held open when it is
                    // deleted.
                    if(((m_tmpWaveDataFileName != null) || 
                        File.Exists(m_tmpWaveDataFileName)))
                    {
                        if (m_tmpWaveDataFile != null)
                            m_tmpWaveDataFile.Close();
                        File.Delete(m_tmpWaveDataFileName);
                    }

                    if(((m_tmpSyncWaveDataFileName != null) ||
                        File.Exists(m_tmpSyncWaveDataFileName)))
                    {
                        if (m_tmpSyncWaveDataFile != null)
                            m_tmpSyncWaveDataFile.Close();
                        File.Delete(m_tmpSyncWaveDataFileName);
                    }
                }
            }
            m_bDisposed = true;
        }

        #endregion Dispose

        #region IASTD2InspectionRaw support methods
        #region Direct interface implementation
        /// <summary>
        /// Reads an 8-byte FILETIME and subtracts the bias ticks. It then marks the UTC result as
        /// Local without shifting the clock value. With a bias of 60 minutes, 36,000,000,000 ticks
        /// (one hour) are subtracted.
        /// </summary>
        private DateTime ReadFileTime()
        {
            Int64 testIn;
            m_ASTDCommonFile.ReadInt64(out testIn);
            return DateTime.SpecifyKind(DateTime.FromFileTimeUtc(testIn - m_TimeBias), DateTimeKind.Local);
        }

        /// <summary>
        /// Skips a length-prefixed string without decoding it. Afterwards the cursor sits just past
        /// the string, and the return value counts the length byte too.
        /// </summary>
        private ushort ReadStringLength()
        {
            byte len;
            m_ASTDCommonFile.ReadByte(out len);
            m_ASTDCommonFile.Seek(len, System.IO.SeekOrigin.Current);
            // A 255-byte string takes 256.
            return (ushort)(len+1);
        }

        /// <summary>
        /// Reads a one-byte length, then that many bytes, and decodes them with the code page from
        /// the header. For a 3-byte string it consumes and returns 4.
        /// </summary>
        private ushort ReadString(out string subject)
        {
            byte len;
            try
            {
                m_ASTDCommonFile.ReadByte(out len);
                byte[] tmpString = new byte[len];
                m_ASTDCommonFile.ReadBlock(out tmpString, (uint)(tmpString.Length));
                subject = Encoding.GetEncoding(m_CodePage).GetString(tmpString);
            }
            catch (Exception ex)
            {
                // File exceptions pass through unchanged and any other exception is wrapped; the
                // accessors below follow the same pattern.
                if (ex is Astd2InspectionFileException)
                    throw;
                throw new Astd2InspectionFileException("ErrorReadingASTD2String", ex);
            }
            return (ushort)(len+1);
        }
        #endregion Direct interface implementation
        #endregion IASTD2InspectionRaw support methods

        #region ASTD2InspectionRaw Private methods

        #region Init
        /// <summary>
        /// Rebuilds every index from the start of the header. Each step reads from the offset the
        /// previous step stored, so reordering the calls would read sections at the wrong place.
        /// </summary>
        public void Init()
        {
            try
            {
                ReadASTD2Header(ref m_prefixData);
                ScanForMachines();
                ScanForWaves();
                ScanForSpectrums();
                ScanForParameters();
                ScanForBands();
                ScanForDatasets();
                ScanForSincDatasets();
                // Positioning explicitly at the saved suffix offset makes the string reads
                // independent of where the last scan left the cursor.
                m_ASTDCommonFile.Position = idx_suffixData;
                ReadString(out m_sCompanyName);
                ReadString(out m_sPlantName);
                ReadString(out m_sWorkShopName);
            }
            catch (Exception ex)
            {
                if (ex is Astd2InspectionFileException)
                    throw;
                throw new Astd2InspectionFileException("ErrorASTD2DataInitialising", ex);
            }
        }
        #endregion Init

        /// <summary>
        /// Check if subject is ASTDInspection Signature
        /// </summary>
        /// <param name="subject">Bytes sequense that should be checked</param>
        private static bool IsASDT2Inspection(ref byte[] subject)
        {
            byte[] ASDT2Inspection = { 0x53, 0x44, 0x4B, 0x4F, 0x2D, 0x32, 0x1A, 0x00 };
            if (!ASDT2Inspection.Length.Equals(subject.Length))
                return false;
            int idx = ASDT2Inspection.Length;
            while (idx-- > 0)
            {
                if (ASDT2Inspection[idx] != subject[idx])
                    break;
            }
            return (idx == (-1));
        }

        /// <summary>
        /// Reading ASTD2InspectionFile prefix data
        /// </summary>
        /// <param name="spot">Binary data spot inf file</param>
        private void ReadASTD2Header(ref BINARY_DATA spot)
        {
            int start = 0;
            try
            {
                // BitConverter reads in the platform's byte order. The six values sit at block
                // offsets 0, 4, 8, 12, 16 and 20.
                m_ASTDCommonFile.Seek(spot.Position, System.IO.SeekOrigin.Begin);
                byte[] tmpHeader;
                m_ASTDCommonFile.ReadBlock(out tmpHeader, spot.Size);
                m_ASDT2Version = BitConverter.ToInt32(tmpHeader, start); start += 4;
                m_CodePage = BitConverter.ToInt32(tmpHeader, start); start += 4;
                // The minutes value is multiplied only after it is held in the Int64 field, so the
                // tick product does not overflow 32 bits. For example, -180 becomes
                // -108,000,000,000.
                m_TimeBias = BitConverter.ToInt32(tmpHeader, start); m_TimeBias *= 60; m_TimeBias *= 10000000; start += 4;
                m_CompanyID = BitConverter.ToUInt32(tmpHeader, start); start += 4;
                m_PlantID = BitConverter.ToUInt32(tmpHeader, start); start += 4;
                m_WorkShopID = BitConverter.ToUInt32(tmpHeader, start); start += 4;
                // After the 24-byte block at offset 8 the cursor is at 32, which is where the
                // machine count starts.
                idx_machinesAmt = (int)m_ASTDCommonFile.Position;
            }
            catch (Exception ex)
            {
                if (ex is Astd2InspectionFileException)
                    throw;
                throw new Astd2InspectionFileException("ErrorReadingASTD2Header", ex);
            }
        }

        /// <summary>
        /// Scanning ASTD2InspectionFile for MachineRaw data (used for indexing it)
        /// </summary>
        private void ScanForMachines()
        {
            m_ASTDCommonFile.Position = idx_machinesAmt;

            m_machinesData = new BINARY_DATA[m_ASTDCommonFile.ReadUInt16()];

            MachineRaw tmpMachine = new MachineRaw(m_ASDT2Version, m_CodePage, m_TimeBias);
            BINARY_DATA machineDataIdx = new BINARY_DATA();
            machineDataIdx.Position = m_ASTDCommonFile.Position;
            machineDataIdx.Size = 0;
            IASTD2InspectionRaw iASINSP = this;
            for (ushort i = 0; i < m_machinesData.Length; i++)
            {
                // Begin/Commit bracket each Scan, so the optional map can attribute what it
                // collects to record index i.
                if (iASINSP.ASTD2InspectionMap != null)
                    iASINSP.ASTD2InspectionMap.BeginMachine();
                tmpMachine.Scan(iASINSP, ref machineDataIdx);
                if (iASINSP.ASTD2InspectionMap != null)
                    iASINSP.ASTD2InspectionMap.CommitMachine(i);
                m_machinesData[i].Position = machineDataIdx.Position;
                m_machinesData[i].Size = machineDataIdx.Size;
                // Records are contiguous, so the next record begins at this one's position plus
                // its size; Size is reset for the next Scan.
                machineDataIdx.Position += machineDataIdx.Size;
                machineDataIdx.Size = 0;
            }
            // Whatever position the last Scan leaves becomes the start of the wave section. With
            // zero records, it is the position just after the count.
            idx_wavesAmt = (int)m_ASTDCommonFile.Position;
        }

        /// <summary>
        /// Scanning ASTD2InspectionFile for Waves Set data (used for indexing it)
        /// </summary>
        private void ScanForWaves()
        {
            m_ASTDCommonFile.Position = idx_wavesAmt;

            m_wavesData = new BINARY_DATA[m_ASTDCommonFile.ReadUInt16()];

            WaveRaw tmpWave = new WaveRaw(m_ASDT2Version, m_CodePage, m_TimeBias);
            BINARY_DATA waveDataIdx = new BINARY_DATA();
            waveDataIdx.Position = m_ASTDCommonFile.Position;
            waveDataIdx.Size = 0;
            IASTD2InspectionRaw iASINSP = this;
            for (ushort i = 0; i < m_wavesData.Length; i++)
            {
                if (iASINSP.ASTD2InspectionMap != null)
                    iASINSP.ASTD2InspectionMap.BeginWave();
                tmpWave.Scan(iASINSP, ref waveDataIdx);
                if (iASINSP.ASTD2InspectionMap != null)
                    iASINSP.ASTD2InspectionMap.CommitWave(i);
                m_wavesData[i].Position = waveDataIdx.Position;
                m_wavesData[i].Size = waveDataIdx.Size;
                waveDataIdx.Position += waveDataIdx.Size;
                waveDataIdx.Size = 0;
            }
            idx_spectrumsAmt = (int)m_ASTDCommonFile.Position;
        }

        /// <summary>
        /// Scanning ASTD2InspectionFile for Spectrums Sets data (used for indexing it)
        /// </summary>
        private void ScanForSpectrums()
        {
            m_ASTDCommonFile.Position = idx_spectrumsAmt;

            m_spectrumsData = new BINARY_DATA[m_ASTDCommonFile.ReadUInt16()];

            SpectrumRaw tmpSpectrum = new SpectrumRaw(m_ASDT2Version, m_CodePage, m_TimeBias);
            BINARY_DATA spectrumDataIdx = new BINARY_DATA();
            spectrumDataIdx.Position = m_ASTDCommonFile.Position;
            spectrumDataIdx.Size = 0;
            for (int i = 0; i < m_spectrumsData.Length; i++)
            {
                tmpSpectrum.Scan(this, ref spectrumDataIdx);
                m_spectrumsData[i].Position = spectrumDataIdx.Position;
                m_spectrumsData[i].Size = spectrumDataIdx.Size;
                spectrumDataIdx.Position += spectrumDataIdx.Size;
                spectrumDataIdx.Size = 0;
            }
            idx_parametersAmt = (int)m_ASTDCommonFile.Position;
        }
        /// <summary>
        /// Scanning ASTD2InspectionFile for Parameters Set data (used for indexing it)
        /// </summary>
        private void ScanForParameters()
        {
            m_ASTDCommonFile.Position = idx_parametersAmt;

            m_parametersData = new BINARY_DATA[m_ASTDCommonFile.ReadUInt16()];

            ParameterRaw tmpParameter = new ParameterRaw(m_ASDT2Version, m_CodePage, m_TimeBias);
            BINARY_DATA parameterDataIdx = new BINARY_DATA();
            parameterDataIdx.Position = m_ASTDCommonFile.Position;
            parameterDataIdx.Size = 0;
            IASTD2InspectionRaw iASINSP = this;
            for (ushort i = 0; i < m_parametersData.Length; i++)
            {
                if (iASINSP.ASTD2InspectionMap != null)
                    iASINSP.ASTD2InspectionMap.BeginParameter();
                tmpParameter.Scan(iASINSP, ref parameterDataIdx);
                if (iASINSP.ASTD2InspectionMap != null)
                    iASINSP.ASTD2InspectionMap.CommitParameter(i);
                m_parametersData[i].Position = parameterDataIdx.Position;
                m_parametersData[i].Size = parameterDataIdx.Size;
                parameterDataIdx.Position += parameterDataIdx.Size;
                parameterDataIdx.Size = 0;
            }
            idx_bandsAmt = (int)m_ASTDCommonFile.Position;
        }

        /// <summary>
        /// Scaning ASTD2InspectionFile for Bands Set Data ( used for indexing it)
        /// </summary>
        private void ScanForBands()
        {
            m_ASTDCommonFile.Position = idx_bandsAmt;

            m_bandsData = new BINARY_DATA[m_ASTDCommonFile.ReadUInt16()];
            
            BandRaw tmpBand = new BandRaw(m_ASDT2Version, m_CodePage, m_TimeBias);
            BINARY_DATA bandDataIdx = new BINARY_DATA();
            bandDataIdx.Position = m_ASTDCommonFile.Position;
            bandDataIdx.Size = 0;
            IASTD2InspectionRaw iASINSP = this;
            for (ushort i = 0; i < m_bandsData.Length; i++)
            {
                if (iASINSP.ASTD2InspectionMap != null)
                    iASINSP.ASTD2InspectionMap.BeginBand();
                tmpBand.Scan(iASINSP, ref bandDataIdx);
                if (iASINSP.ASTD2InspectionMap != null)
                    iASINSP.ASTD2InspectionMap.CommitBand(i);
                m_bandsData[i].Position = bandDataIdx.Position;
                m_bandsData[i].Size = bandDataIdx.Size;
                bandDataIdx.Position += bandDataIdx.Size;
                bandDataIdx.Size = 0;
            }
            idx_waveDataSetsSize = (int)m_ASTDCommonFile.Position;
        }

        /// <summary>
        /// Scaning ASTD2InspectionFile for Wave Data Sets ( used for indexing it)
        /// </summary>
        private void ScanForDatasets()
        {
            m_ASTDCommonFile.Position = idx_waveDataSetsSize;

            m_waveDataSetsSize = m_ASTDCommonFile.ReadUInt32();

            // A size that reaches or passes the end of the file is rejected, leaving room for the
            // sync section and the suffix strings after it.
            if ((m_ASTDCommonFile.Position + m_waveDataSetsSize) >= m_ASTDCommonFile.Size)
            {
                throw new Astd2InspectionFileException("ErrorWrongWaveDataSetSize");
            }

            // Data sets start right after the 4-byte size field, and offsets used as IDs are
            // measured from here.
            idx_waveDataSets = idx_waveDataSetsSize + 4;

            m_waveDataSetsData = new BINARY_DATA[m_wavesData.Length];

            DataSetRaw tmpDataset = new DataSetRaw(m_ASDT2Version, m_CodePage, m_TimeBias);
            BINARY_DATA waveDataSetDataIdx = new BINARY_DATA();
            waveDataSetDataIdx.Position = idx_waveDataSets;
            waveDataSetDataIdx.Size = 0;
            IASTD2InspectionRaw iASINSP = this;
            for (ushort i = 0; i < m_waveDataSetsData.Length; i++)
            {
                tmpDataset.Scan(iASINSP, ref waveDataSetDataIdx);
                m_waveDataSetsData[i].Position = waveDataSetDataIdx.Position;
                m_waveDataSetsData[i].Size = waveDataSetDataIdx.Size;
                waveDataSetDataIdx.Position += waveDataSetDataIdx.Size;
                waveDataSetDataIdx.Size = 0;
            }

            // The version 6 ID is a set's offset from the section start minus 2 per preceding set.
            // Sets at offsets 0, 130 and 260 get IDs 0, 128 and 256.
            m_waveDataSetIDCrossTableV6 = new UInt32[(m_waveDataSetsData.Length)];
            for (Int64 i = 0; i < m_waveDataSetIDCrossTableV6.LongLength; i++)
            {
                m_waveDataSetIDCrossTableV6[i] = (UInt32)((m_waveDataSetsData[i].Position - idx_waveDataSets) - (2 * i));
            }
            idx_syncWaveDataSetsSize = (int)m_ASTDCommonFile.Position;
		}

        /// <summary>
        /// Scaning ASTD2InspectionFile for Sinc Wave Data Sets ( used for indexing it)
        /// </summary>
        private void ScanForSincDatasets()
        {
            m_ASTDCommonFile.Position = idx_syncWaveDataSetsSize;

            m_syncWaveDataSetsSize = m_ASTDCommonFile.ReadUInt32();

            if ((m_ASTDCommonFile.Position + m_syncWaveDataSetsSize) >= m_ASTDCommonFile.Size)
            {
                throw new Astd2InspectionFileException("ErrorWrongSincWaveDataSetSize");
            }

            idx_syncWaveDataSets = idx_syncWaveDataSetsSize + 4;

            // Starts empty, so a section size of 0 leaves no sync data sets and the loop body
            // never runs.
            m_sincWaveDataSetsData = new BINARY_DATA[0];

            SyncDataSetRaw tmpSincDataset = new SyncDataSetRaw(m_ASDT2Version, m_CodePage, m_TimeBias);
            BINARY_DATA sincWaveDataSetDataIdx = new BINARY_DATA();
            sincWaveDataSetDataIdx.Position = idx_syncWaveDataSets;
            sincWaveDataSetDataIdx.Size = 0;
            int idx = 0;
            UInt32 aggregatedSize = 0;
            IASTD2InspectionRaw iASINSP = this;
            while( aggregatedSize < m_syncWaveDataSetsSize )
            {
                idx++;
                // Each record is both scanned, which sets its Size, and filled, before its spot is
                // stored.
                tmpSincDataset.Scan(iASINSP, ref sincWaveDataSetDataIdx);
                tmpSincDataset.Fill(iASINSP, ref sincWaveDataSetDataIdx);
                Array.Resize<BINARY_DATA>(ref m_sincWaveDataSetsData, idx);
                m_sincWaveDataSetsData[idx-1].Position = sincWaveDataSetDataIdx.Position;
                m_sincWaveDataSetsData[idx-1].Size = sincWaveDataSetDataIdx.Size;
                sincWaveDataSetDataIdx.Position += sincWaveDataSetDataIdx.Size;
                // For a section size of 300 with records of 100 and 200 bytes, the sum reaches 300
                // after two iterations and the loop stops.
                aggregatedSize += sincWaveDataSetDataIdx.Size;
                sincWaveDataSetDataIdx.Size = 0;
            }
            idx_suffixData = (int)m_ASTDCommonFile.Position;
        }
        #endregion ASTD2InspectionRaw Private methods

        #region IASTD2InspectionRaw methods
        #region Direct Interface Implementation
        /// <summary>
        /// Range-checks the index, then builds a new DataSetRaw and fills it from the stored spot.
        /// The spot is passed by ref, so any change Fill makes to it lands in the index.
        /// </summary>
        private IDataSetRaw WaveDataSet(ushort Idx)
        {
            if(Idx >= m_waveDataSetsData.Length)
            {
                throw new Astd2InspectionFileException("ErrorWrongWaveDataIdx");
            }
            DataSetRaw dataset = null;
            try
            {
                dataset = new DataSetRaw(m_ASDT2Version, m_CodePage, m_TimeBias);
                dataset.Fill(this, ref m_waveDataSetsData[Idx]);
            }
            catch (Exception ex)
            {
                if (ex is Astd2InspectionFileException)
                    throw;
                throw new Astd2InspectionFileException("ErrorGettingWaveData", ex);
            }
            return dataset;
        }

        /// <summary>
        /// Same as WaveDataSet, but for the sync section.
        /// </summary>
        private ISyncDataSetRaw SincWaveDataSet(ushort Idx)
        {
            if (Idx >= m_sincWaveDataSetsData.Length)
            {
                throw new Astd2InspectionFileException("ErrorWrongSincWaveDataIdx");
            }
            SyncDataSetRaw dataset = null;
            try
            {
                dataset = new SyncDataSetRaw(m_ASDT2Version, m_CodePage, m_TimeBias);
                dataset.Fill(this, ref m_sincWaveDataSetsData[Idx]);
            }
            catch (Exception ex)
            {
                if (ex is Astd2InspectionFileException)
                    throw;
                throw new Astd2InspectionFileException("ErrorGettingSincWaveData", ex);
            }
            return dataset;
        }

        #endregion Direct Interface Implementation
        #endregion IASTD2InspectionRaw methods

        #region IASTD2InspectionRaw Members
        int IASTD2InspectionRaw.Version
        {
            get { return this.m_ASDT2Version; }
        }

        int IASTD2InspectionRaw.CodePage
        {
            get { return this.m_CodePage; }
        }

        int IASTD2InspectionRaw.TimeBias
        {
            // Converts the stored ticks back to minutes, e.g. 72,000,000,000 / 60 / 10,000,000 =
            // 120.
            get { return (int)(this.m_TimeBias / 60 / 10000000); }
        }

        uint IASTD2InspectionRaw.CompanyID
        {
            get { return m_CompanyID; }
        }

        string IASTD2InspectionRaw.CompanyName
        {
            get { return m_sCompanyName; }
        }

        uint IASTD2InspectionRaw.PlantID
        {
            get { return m_PlantID; }
        }

        string IASTD2InspectionRaw.PlantName
        {
            get { return m_sPlantName; }
        }

        uint IASTD2InspectionRaw.WorkShopID
        {
            get { return m_WorkShopID; }
        }

        string IASTD2InspectionRaw.WorkShopName
        {
            get { return m_sWorkShopName; }
        }

        /// <summary>
        /// The record classes call back through these interface members to read strings and times
        /// with this file's code page and bias.
        /// </summary>
        DateTime IASTD2InspectionRaw.ReadFileTime()
        {
            return ReadFileTime();
        }

        ushort IASTD2InspectionRaw.ReadStringLength()
        {
            return ReadStringLength();
        }

        ushort IASTD2InspectionRaw.ReadString(out string subject)
        {
            return ReadString(out subject);
        }

        ushort IASTD2InspectionRaw.Machines
        {
            // The count was read as a UInt16, so this cast cannot lose data.
            get { return (ushort)(m_machinesData.Length); }
        }

        /// <summary>
        /// Every call reads the record again from the file into a new object, moving the shared
        /// cursor. An out-of-range index throws rather than returning null.
        /// </summary>
        IMachineRaw IASTD2InspectionRaw.MachineRaw(ushort Idx)
        {
            if (Idx >= m_machinesData.Length)
            {
                throw new Astd2InspectionFileException("ErrorMachineRawIdxIsOutOfRange");
            }
            MachineRaw machine = null;
            try
            {
                machine = new MachineRaw(m_ASDT2Version, m_CodePage, m_TimeBias);
                machine.Fill(this, ref m_machinesData[Idx]);
            }
            catch (Exception ex)
            {
                if (ex is Astd2InspectionFileException)
                    throw;
                throw new Astd2InspectionFileException("ErrorReadingMachineRawDataFromFile", ex);
            }
            return machine;
        }

        ushort IASTD2InspectionRaw.Waves
        {
            get { return (ushort)(m_wavesData.Length); }
        }

        IWaveRaw IASTD2InspectionRaw.WaveRaw(ushort Idx)
        {
            if (Idx >= m_wavesData.Length)
            {
                throw new Astd2InspectionFileException("ErrorWaveRawIdxIsOutOfRange");
            }
            WaveRaw wave = null;
            try
            {
                wave = new WaveRaw(m_ASDT2Version, m_CodePage, m_TimeBias);
                wave.Fill(this, ref m_wavesData[Idx]);
            }
            catch (Exception ex)
            {
                if (ex is Astd2InspectionFileException)
                    throw;
                throw new Astd2InspectionFileException("ErrorReadingWaveRawDataFromFile", ex);
            }
            return wave;
        }

        ushort IASTD2InspectionRaw.Spectrums
        {
            get { return (ushort)(m_spectrumsData.Length); }
        }

        ISpectrumRaw IASTD2InspectionRaw.SpectrumRaw(ushort Idx)
        {
            if (Idx >= m_spectrumsData.Length)
            {
                throw new Astd2InspectionFileException("ErrorSpectrumRawIdxIsOutOfRange");
            }
            SpectrumRaw spectrum = null;
            try
            {
                spectrum = new SpectrumRaw(m_ASDT2Version, m_CodePage, m_TimeBias);
                spectrum.Fill(this, ref m_spectrumsData[Idx]);
            }
            catch (Exception ex)
            {
                if (ex is Astd2InspectionFileException)
                    throw;
                throw new Astd2InspectionFileException("ErrorReadingSpectrumRawDataFromFile", ex);
            }
            return spectrum;
        }

        ushort IASTD2InspectionRaw.Parameters
        {
            get { return (ushort)(m_parametersData.Length); }
        }

        IParameterRaw IASTD2InspectionRaw.ParameterRaw(ushort Idx)
        {
            if (Idx >= m_parametersData.Length)
            {
                throw new Astd2InspectionFileException("ErrorParameterRawIdxIsOutOfRange");
            }
            ParameterRaw parameter = null;
            try
            {
                parameter = new ParameterRaw(m_ASDT2Version, m_CodePage, m_TimeBias);
                parameter.Fill(this, ref m_parametersData[Idx]);
            }
            catch (Exception ex)
            {
                if (ex is Astd2InspectionFileException)
                    throw;
                throw new Astd2InspectionFileException("ErrorReadingParameterRawDataFromFile", ex);
            }
            return parameter;
        }

        ushort IASTD2InspectionRaw.Bands
        {
            get { return (ushort)(m_bandsData.Length); }
        }

        IBandRaw IASTD2InspectionRaw.BandRaw(ushort Idx)
        {
            if (Idx >= m_bandsData.Length)
            {
                throw new Astd2InspectionFileException("ErrorBandRawIdxIsOutOfRange");
            }
            BandRaw band = null;
            try
            {
                band = new BandRaw(m_ASDT2Version, m_CodePage, m_TimeBias);
                band.Fill(this, ref m_bandsData[Idx]);
            }
            catch (Exception ex)
            {
                if (ex is Astd2InspectionFileException)
                    throw;
                throw new Astd2InspectionFileException("ErrorReadingBandRawDataFromFile", ex);
            }
            return band;
        }

        ushort IASTD2InspectionRaw.WaveDataSets
        {
            get { return (ushort)(m_waveDataSetsData.Length); }
        }

        IDataSetRaw IASTD2InspectionRaw.WaveDataSet(ushort Idx)
        {
            return WaveDataSet(Idx);
        }

        /// <summary>
        /// Finds a set by ID. Version 6 searches the cross table, and other versions match the
        /// set's offset from the section start. The first match wins, and an unknown ID returns
        /// null instead of throwing.
        /// </summary>
        IDataSetRaw IASTD2InspectionRaw.WaveDataSet(uint DataSetID)
        {
            Predicate<BINARY_DATA> _spotDataSet = delegate(BINARY_DATA spotDataSet)
            {
                return ((spotDataSet.Position - idx_waveDataSets) == (Int64)DataSetID);
            };
            Predicate<uint> _spotCrossValue = delegate(uint spotCrossValue)
            {
                return spotCrossValue == DataSetID;
            };
            int idx = -1;
            if (m_ASDT2Version == 6)
            {
                idx = Array.FindIndex<uint>(m_waveDataSetIDCrossTableV6, _spotCrossValue);
            }
            else
            {
                idx = Array.FindIndex<BINARY_DATA>(m_waveDataSetsData, _spotDataSet);
            }
            if (idx == -1)
            {
                return null;
            }
            // The index is below the wave count, which came from a UInt16, so the ushort cast
            // keeps it.
            return WaveDataSet((ushort)idx);
        }

        uint IASTD2InspectionRaw.SincWaveDataSets
        {
            get { return (uint)(m_sincWaveDataSetsData.Length); }
        }

        ISyncDataSetRaw IASTD2InspectionRaw.SincWaveDataSet(ushort Idx)
        {
            return SincWaveDataSet(Idx);
        }

        /// <summary>
        /// Matches the sync set whose offset from the start of its section equals the ID. It
        /// returns null when none match.
        /// </summary>
        ISyncDataSetRaw IASTD2InspectionRaw.SincWaveDataSet(uint SincDataSetID)
        {
            Predicate<BINARY_DATA> _spotSincDataSet = delegate(BINARY_DATA spotSincDataSet)
            {
                return ((spotSincDataSet.Position - idx_syncWaveDataSets) == (Int64)SincDataSetID);
            };
            int idx = Array.FindIndex<BINARY_DATA>(m_sincWaveDataSetsData, _spotSincDataSet);
            if (idx == -1)
            {
                return null;
            }
            return SincWaveDataSet((ushort)idx);
        }

        /// <summary>
        /// The record classes read through this same file object, so their reads move the cursor
        /// that the scans and accessors rely on.
        /// </summary>
        IASTDCommonFile IASTD2InspectionRaw.ASTDCommonFile
        {
            get { return m_ASTDCommonFile; }
        }

        IASTD2InspectionMap IASTD2InspectionRaw.ASTD2InspectionMap
        {
            get { return m_ASTD2InspectionMap; }
        }
        #endregion
    }
}
