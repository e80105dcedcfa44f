/*
 * Wraps the native CTD-1410 calls behind ITcpDriver and turns most non-OK MvStatus codes into a
 * COMException whose HResult is that status. A caller sets IpAddress and Port, calls Open, then
 * issues requests; Close or Dispose ends the native connection. Variable-length reads first query
 * the size with a null buffer and then allocate. Start and Stop block by polling the device state
 * until the requested mode appears.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Runtime.InteropServices;

using System.Diagnostics;

using System.Threading;

using Zenledor.OnlineDevices.CTD_1410Lib;

namespace Zenledor.OnlineDevices
{
    internal class TcpDriver : ITcpDriver, IDisposable
    {
        /// <summary>
        /// The value exceeds Int32.MaxValue, so Start casts it with unchecked to obtain the
        /// negative HResult.
        /// </summary>
        protected static class WinAPIErrorCodes
        {
            public const UInt32 E_PENDING = 2147483658;
        }

        #region ITcpDriver Members

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Only Open reads the address and port, so both must be set before Open.
        /// </summary>
        private string m_IpAddress;

        public string IpAddress
        {
            set { m_IpAddress = value; }
            get { return m_IpAddress; }
        }

        private UInt16 m_Port;

        public UInt16 Port
        {
            set { m_Port = value; }
            get { return m_Port; }
        }

        public void Open()
        {
            MvStatus res = MV03MSock.MV_Open(m_IpAddress, m_Port);
			if (res != MvStatus.OK)
				throw new COMException("MV_Open()", (int)res);
		}

        /// <summary>
        /// The MV_Close status is discarded, so Close and Dispose raise no status-based exception.
        /// </summary>
        public void Close()
        {
            MV03MSock.MV_Close();
		}

        public void GetConfig(out byte[] deviceConfig)
        {
            Debug.WriteLine(String.Format("CTD1410: GetConfig() begin"));
            UInt32 bufferSize = 0; // first request size of file
            SeanceID SID = new SeanceID();
            // The first call only writes the required length into bufferSize, and the second call
            // fills an array of exactly that length; both calls use the same default SeanceID.
            MvStatus res = MV03MSock.MV_GetConfig(ref SID, null, ref bufferSize);
            bool bSuccess = res == MvStatus.OK;
            if (!bSuccess)
                throw new COMException("MV_GetConfig()", (int)res);
            else
            {
                deviceConfig = new byte[bufferSize];
                res = MV03MSock.MV_GetConfig(ref SID, deviceConfig, ref bufferSize);
                bSuccess = res == MvStatus.OK;
                if (!bSuccess)
                    throw new COMException("MV_GetConfig()", (int)res);
            }
            Debug.WriteLine(String.Format("CTD1410: GetConfig() end"));
        }

        public void SetConfig(byte[] deviceConfig)
        {
            Debug.WriteLine(String.Format("CTD1410: SetConfig() begin"));
            MvStatus res;
            // A null configuration is replaced by an empty array, so Length can be read and a size
            // of zero is sent.
            bool bSuccess = deviceConfig != null;
            if (!bSuccess)
                deviceConfig = new byte[0];
            res = MV03MSock.MV_SetConfig(deviceConfig, (uint)deviceConfig.Length);
            bSuccess = res == MvStatus.OK;
            if (!bSuccess)
                throw new COMException("MV_SetConfig()", (int)res);
            Debug.WriteLine(String.Format("CTD1410: SetConfig() end"));
        }

        /// <summary>
        /// Bytes 0-3 hold the mode as UInt32 in machine byte order. Milliseconds start at offset 4
        /// in the width of their own type, and second, minute, hour, day, month and year follow at
        /// one byte each. The total comes to 12 only when milliseconds take two bytes.
        /// </summary>
        private byte[] CreateOffSeanceData(DeviceModes mode, SDateTime time)
        {
            byte[] data = new byte[12];
            //mode settings
            BitConverter.GetBytes((UInt32)mode).CopyTo(data, 0);
            //time settings
            int i = 4;
            byte[] bMs = BitConverter.GetBytes(time.Milliseconds);
            {
                bMs.CopyTo(data, i);
                i += bMs.Length;
            }
            data[i++] = time.Second;
            data[i++] = time.Minute;
            data[i++] = time.Hour;
            data[i++] = time.Day;
            data[i++] = time.Month;
            data[i++] = time.Year;
            return data;
        }

        /// <summary>
        /// If the device is not Running, the result is the 12-byte mode-plus-time block. If it is
        /// Running, the result is the mode as 4 bytes followed by the native parameter block; for
        /// example, 20 parameter bytes give a 24-byte result with the block at offset 4.
        /// </summary>
        public void GetParamsED(out byte[] paramsED)
        {
            DeviceModes mode = DeviceModes.Stopped;
            UInt32 state = 0, progress = 0;

            try
            {
                Debug.WriteLine(String.Format("CT1410: GetParamsED"));
                GetState(out mode, out state, out progress);
            }
            catch(Exception ex)
            {
                // The new exception's message includes the original exception text, but its
                // HResult is not the original status.
                throw new COMException("GetState()" + ex);
            }
           
            MvStatus res = MvStatus.OK;
            Debug.WriteLine(String.Format("CT1410: mode = {0}", mode));
            
            if (mode != DeviceModes.Running)// only time
            {
                SDateTime time;
                res = MV03MSock.MV_GetCurTime(out time);
                if (res != MvStatus.OK)
                    throw new COMException("MV_GetCurTime()", (int)res);
                paramsED = CreateOffSeanceData(mode, time);
            }
            else // time + mode + params
            {
                UInt32 bufferSize = 0;
                res = MV03MSock.MV_GetParameters(null, ref bufferSize);
                bool bSuccess = res == MvStatus.OK;
                if (!bSuccess)
                    throw new COMException("MV_GetParameters()", (int)res);
                byte[] data = new byte[bufferSize];
                res = MV03MSock.MV_GetParameters(data, ref bufferSize);
                bSuccess = res == MvStatus.OK;
                if (!bSuccess)
                    throw new COMException("MV_GetParameters()", (int)res);

                paramsED = new byte[bufferSize + 4];
                BitConverter.GetBytes((UInt32)mode).CopyTo(paramsED, 0);
                data.CopyTo(paramsED, 4);
            }
           
        }

        /// <summary>
        /// Reads the native DeviceState in one call and splits it into the three out values.
        /// </summary>
        public void GetState(out DeviceModes mode, out UInt32 state, out UInt32 progress)
        {
            DeviceState deviceState;
           
            MvStatus res = MV03MSock.MV_GetState(out deviceState);
            
            if (res != MvStatus.OK)
                throw new COMException("MV_GetState()", (int)res);

            mode = deviceState.Mode;
            state = deviceState.State;
            progress = deviceState.Progress;

        }

        public void SetTime(Int64 fileTime)
        {
            // The argument is a Windows FILETIME, counted in 100-nanosecond ticks since 1601-01-01
            // UTC; 0 gives 1601-01-01 00:00:00.000. Each part is narrowed to UInt16 for the
            // SystemTime struct.
            DateTime fTimeUTC = DateTime.FromFileTimeUtc(fileTime);
            SystemTime time = new SystemTime();
            
            time.Year = (UInt16)fTimeUTC.Year;
            time.Month = (UInt16)fTimeUTC.Month;
            // Cast from the .NET enum, so Sunday is 0 and Saturday is 6.
            time.DayOfWeek = (UInt16)fTimeUTC.DayOfWeek;
            time.Day = (UInt16)fTimeUTC.Day;
            time.Hour = (UInt16)fTimeUTC.Hour;
            time.Minute = (UInt16)fTimeUTC.Minute;
            time.Second = (UInt16)fTimeUTC.Second;
            time.Milliseconds = (UInt16)fTimeUTC.Millisecond;
            MvStatus res = MV03MSock.MV_SetTime(ref time);
            if (res != MvStatus.OK)
                    throw new COMException("MV_SetTime()", (int)res);
            Debug.WriteLine(String.Format("CTD1410: SetTime() Hour = {0}", time.Hour));
				
        }

        public void Ping()
        {
            MvStatus res = MV03MSock.MV_Ping();
            if (res != MvStatus.OK)
                throw new COMException("MV_Ping()", (int)res);
        }

        public void Start(SystemIdForSeance inerId)
        {          
            MvStatus res = MV03MSock.MV_Start(inerId);
            switch (res)
            {
                case MvStatus.OK:
                    // On OK the method does not return until WaitDeviceMode sees Running, so it
                    // can block indefinitely.
                    WaitDeviceMode(DeviceModes.Running);
                    break;
                // UserError is reported as E_PENDING, so callers can tell a seance that is already
                // running from other failures by HResult.
                case MvStatus.UserError: // thereis seance running
                    throw new COMException("MV_Start()+ id", unchecked((int)WinAPIErrorCodes.E_PENDING));
                default:
                    throw new COMException("MV_Start()+ id", (int)res);
            }
        }

        public void Stop()
        {
            MvStatus res = MV03MSock.MV_Stop();
            switch (res)
            {
                case MvStatus.OK:
                    WaitDeviceMode(DeviceModes.Stopped);
                    break;
                default:
                    throw new COMException("MV_Stop()", (int)res);
            }
        }

        /// <summary>
        /// Polls every 500 ms with no timeout. It ends with an exception if the device enters the
        /// error mode, otherwise it waits for the requested mode. A GetState failure ends the wait
        /// with an exception.
        /// </summary>
        private void WaitDeviceMode(DeviceModes deviceModes)
        {
            DeviceModes curMode = DeviceModes.Error;
            UInt32 curState = 0;
            UInt32 curStageProgress = 0;
            while (true)
            {
                GetState(out curMode, out curState, out curStageProgress);
                // The target mode is checked before Error, so waiting for Error itself returns
                // instead of throwing.
                if (deviceModes == curMode)
                    break;
                if (curMode == DeviceModes.Error)
                    throw new COMException("WaitDeviceMode()");
                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Returns the byte count reported for these masks, so the caller can allocate the array it
        /// later passes to GetInspection.
        /// </summary>
        public UInt32 GetInspectionBufferSize(UInt32 maskV, UInt32 maskT)
        {
            UInt32 bufSize = 0;
            MvStatus res = MV03MSock.MV_GetInspection(maskV, maskT, null, ref bufSize);
            if (res != MvStatus.OK)
                throw new COMException("MV_GetInspectionBufferSize()", (int)res);
            return bufSize;
        }

        public void GetInspection(UInt32 maskV, UInt32 maskT, byte[] inspection, out UInt32 dataSize, out bool received)
        {
            received = false;
            // dataSize goes in as the buffer capacity and comes back as the count the native call
            // wrote. A null inspection array throws NullReferenceException here, before any native
            // call.
            dataSize = (UInt32)inspection.Length;
            MvStatus res = MV03MSock.MV_GetInspection(maskV, maskT, inspection, ref dataSize);
            switch (res)
            {
                case MvStatus.OK:
                    received = true;
                    break;
                // DataSmaller still counts as received, so the caller should read dataSize rather
                // than the array length.
                case MvStatus.DataSmaller:
                    received = true;
                    break;
                // NoData and WrongCondition return normally with received false, so a polling
                // caller can retry without handling an exception.
                case MvStatus.NoData:
                    break;
                case MvStatus.WrongCondition:  // device is not in proper state
                    break;
                default:
                    throw new COMException("MV_GetInspection()", (int)res);
            }
        }

        public void DeleteSeance(SeanceID SID)
        {
            MvStatus res = MV03MSock.MV_DelSession(ref SID);
            if (res != MvStatus.OK)
                throw new COMException("MV_DelSession()", (int)res);
        }

        #endregion
    }
}
