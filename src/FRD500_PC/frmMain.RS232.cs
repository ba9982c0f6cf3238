/*
 * Carries data between the serial port and the state shared with the rest of the program. A
 * background thread copies incoming bytes into cRS232's ring buffer, lets CMD_MessageFromDevice
 * assemble a frame, copies the frame's command, length and payload into cRS232.cmd, size and data,
 * and raises RecFlag. The UI timer then calls RS232_RECEIVE_MESSAGE, which decodes the payload by
 * command into cConf.Para, cMeas or cMLOG and clears RecFlag so the thread can take the next
 * frame. The RS232Command_* helpers build small payloads, send them through cRS232.RS232Command,
 * and some of them then call RS232_Receive_Wait. The port must be open before the thread starts,
 * because the thread's loop runs only while the port is open.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using System.Threading;

using nStruct;
using nRS232;
using nReg;
using nUtil;

namespace FRD500_PC
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// true opens cConf.COM_PORT_NAME, starts the receive thread if none is held, and enables
        /// the decode timer. false closes the port and stops the timer. If opening fails, neither
        /// the thread nor the timer is touched.
        /// </summary>
        void RS232_Setup(bool inKey)
        {
            if (inKey == true)
            {
                if (cRS232.Set_RS232(true, cConf.COM_PORT_NAME))
                {
                    // The null check keeps a second connect from starting a second reader on the
                    // same ring buffer.
                    if (THREAD_RS232 == null)
                    {
                        THREAD_RS232 = new System.Threading.Thread(new System.Threading.ThreadStart(RS232_Receive_Thread_Process));
                        // As a background thread it does not keep the process running once the
                        // forms have closed.
                        THREAD_RS232.IsBackground = true;
                        THREAD_RS232.Priority = ThreadPriority.Normal;
                        THREAD_RS232.Start();
                    }

                    tmRS232.Enabled = true;
                }
            }
            else
            {
                if (cRS232.Set_RS232(false, cConf.COM_PORT_NAME))
                {
                    if (THREAD_RS232 != null)
                    {
                        THREAD_RS232.Abort();
                    }
                }
                // The receive loop ends with the closed port, so the next connect starts a new
                // thread.
                THREAD_RS232 = null;
                tmRS232.Enabled = false;
            }
        }

        /// <summary>
        /// Runs on THREAD_RS232 and never touches controls. It only fills cRS232's buffer and frame
        /// fields, which the UI thread later reads.
        /// </summary>
        private void RS232_Receive_Thread_Process()
        {
            while (cRS232.msc.IsOpen)
            {
                try
                {
                    if (cRS232.msc.BytesToRead != 0)
                    {
                        // BytesToRead is read again on each pass, so bytes that arrive during the
                        // loop are also copied. Head wraps at MaxBuffer, so a byte written at
                        // MaxBuffer-1 leaves Head at 0. Resetting cTim.RS232 on every byte makes
                        // it count tmRS232 ticks since the last byte arrived.
                        for (int i = 0; i < cRS232.msc.BytesToRead; i++)
                        {
                            cRS232.BUF[cRS232.Head++] = (byte)cRS232.msc.ReadByte();
                            cRS232.Head %= cRS232.MaxBuffer;
                            cTim.RS232 = 0;
                        }
                    }

                    // Head differing from Tail means unread bytes are waiting, so the frame parser
                    // runs only when there is something to parse, and only after the UI timer has
                    // decoded the last frame, since cmd, size and data hold one frame.
                    if ((cRS232.Head != cRS232.Tail) && (cRS232.RecFlag == false))
                    {
                        // When a frame is complete, CMD_RxBuf holds the command at byte 1, the
                        // payload length at bytes 2–3 with the low byte first, and the payload
                        // from byte 4.
                        if (cRS232.CMD_MessageFromDevice())
                        {
                            cRS232.cmd = cRS232.CMD_RxBuf[1];
                            // Length bytes 0x2C, 0x01 give 44 + 1*256 = 300 payload bytes.
                            cRS232.size = (ushort)(cRS232.CMD_RxBuf[2] + (cRS232.CMD_RxBuf[3] * 256));

                            for (int i = 0; i < cRS232.size; i++)
                            {
                                cRS232.data[i] = cRS232.CMD_RxBuf[i + 4];
                            }
                            cRS232.RecFlag = true;
                            // RecCNT counts every frame handed to the decoder, whatever its
                            // command.
                            cRS232.RecCNT++;
                        }
                    }
                    // More than 100 timer ticks with no new byte while CMD_RX_STATE is nonzero
                    // means a frame stopped halfway. RS232_INIT resets the parser so the partial
                    // frame does not merge with the next one.
                    if ((cTim.RS232 > 100) && (cRS232.CMD_RX_STATE != 0))
                    {
                        cRS232.RS232_INIT();
                    }
                }
                // A bad frame or a serial error drops the frame being read, and receiving goes on
                // while the port stays open.
                catch { cRS232.RS232_INIT(); }
            }
        }

        /// <summary>
        /// Called from tmRS232_Tick on the UI thread only while RecFlag is set. Each case walks
        /// cRS232.data with the cursor dCnt, so the field order and widths here must match the
        /// device's reply byte for byte. Multi-byte numbers are read with BitConverter in host byte
        /// order.
        /// </summary>
        public void RS232_RECEIVE_MESSAGE()
        {
            char[] ch = new char[20];
            byte[] tempBuf = new byte[4];
            byte[] bArray = new byte[4];
            int dCnt = 0;
            __CLOCK ST_TIME = new __CLOCK();

            switch (cRS232.cmd)
            {
                // Parameter reply layout: mode, unit, mid-term step and buzzer bytes; a
                // 12-character serial number; a model name preceded by its length byte; two 4-byte
                // floats; a 6-character firmware string; power save; four sniff timings; three
                // water timings; and the water enable flag.
                case cRS232.CMD.cmd_Parameter_Query:
                    dCnt = 0;
                    cConf.Para.MeasMode = cRS232.data[dCnt++];
                    cConf.Para.Unit = cRS232.data[dCnt++];
                    cConf.Para.MIDTERM_STEP = cRS232.data[dCnt++];
                    cConf.Para.BUZZER = Convert.ToBoolean(cRS232.data[dCnt++]);

                    // Each string is reset before characters are appended, so a repeated reply
                    // replaces the text instead of extending it.
                    cConf.Para.INFOR.SN = "";
                    for (int i = 0; i < 12; i++)
                    {
                        ch[i] = Convert.ToChar(cRS232.data[dCnt++]);
                        cConf.Para.INFOR.SN += Convert.ToString(ch[i]);
                    }
                    cConf.Para.INFOR.ModelName = "";
                    // The model name's length comes from the device, so every field after it sits
                    // at an offset that depends on this byte.
                    cConf.Para.INFOR.ModelName_length = cRS232.data[dCnt++];
                    for (int i = 0; i < cConf.Para.INFOR.ModelName_length; i++)
                    {
                        ch[i] = Convert.ToChar(cRS232.data[dCnt++]);
                        cConf.Para.INFOR.ModelName += Convert.ToString(ch[i]);
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        bArray[i] = cRS232.data[dCnt++];
                    }
                    cConf.Para.cFactor_cpm = BitConverter.ToSingle(bArray, 0);

                    for (int i = 0; i < 4; i++)
                    {
                        bArray[i] = cRS232.data[dCnt++];
                    }
                    cConf.Para.cFactor_dc = BitConverter.ToSingle(bArray, 0);

                    cConf.Para.INFOR.FW_Ver = "";
                    for (int i = 0; i < 6; i++)
                    {
                        ch[i] = Convert.ToChar(cRS232.data[dCnt++]);
                        cConf.Para.INFOR.FW_Ver += Convert.ToString(ch[i]);
                    }
                    cConf.Para.PowerSave = Convert.ToBoolean(cRS232.data[dCnt++]);

                    cConf.Para.SNIFF_Rn_Pump = cRS232.data[dCnt++];
                    cConf.Para.SNIFF_Rn_Wait = cRS232.data[dCnt++];
                    cConf.Para.SNIFF_Rn_Meas = cRS232.data[dCnt++];
                    cConf.Para.SNIFF_Rn_Tn_Meas = cRS232.data[dCnt++];

                    cConf.Para.RadonInWater_Pump = cRS232.data[dCnt++];
                    cConf.Para.RadonInWater_Wait = cRS232.data[dCnt++];
                    cConf.Para.RadonInWater_Meas = cRS232.data[dCnt++];
                    cConf.Para.Enable_RadonInWater = Convert.ToBoolean(cRS232.data[dCnt++]);

                    // Copies the freshly decoded identity and mode into the top labels.
                    Parameter_Update();
                    break;

                // Result reply layout: five status bytes; a 6-byte start clock; elapsed time as a
                // ushort day count plus hour, minute and second; the mode byte; a block that
                // depends on the mode; then the sensor block and flush minutes.
                case cRS232.CMD.cmd_Result_All_Query:
                    dCnt = 0;
                    cMeas.OP_STATUS = Convert.ToBoolean(cRS232.data[dCnt++]);
                    cMeas.STATUS = cRS232.data[dCnt++];
                    cMeas.RESULT_OK = Convert.ToBoolean(cRS232.data[dCnt++]);
                    cMeas.MEDTERM1d_RESULT_OK = Convert.ToBoolean(cRS232.data[dCnt++]);
                    cMeas.MEDTERM2d_RESULT_OK = Convert.ToBoolean(cRS232.data[dCnt++]);

                    cMeas.ST.Year = cRS232.data[dCnt++];
                    cMeas.ST.Mon = cRS232.data[dCnt++];
                    cMeas.ST.Day = cRS232.data[dCnt++];
                    cMeas.ST.Hour = cRS232.data[dCnt++];
                    cMeas.ST.Min = cRS232.data[dCnt++];
                    cMeas.ST.Sec = cRS232.data[dCnt++];

                    // The start time is converted only while the device reports it is running, so
                    // a stopped device leaves the previous STIME in place.
                    if (cMeas.OP_STATUS == true)
                    {
                        cMeas.STIME = cUtil.DateTime_Convert_from_CLOCK(cMeas.ST);
                    }

                    for (int l = 0; l < 2; l++)
                    {
                        tempBuf[l] = cRS232.data[dCnt++];
                    }
                    cMeas.CLOCK.day_count = BitConverter.ToUInt16(tempBuf, 0);
                    cMeas.CLOCK.Hour = cRS232.data[dCnt++];
                    cMeas.CLOCK.Min = cRS232.data[dCnt++];
                    cMeas.CLOCK.Sec = cRS232.data[dCnt++];

                    cMeas.RET.MeasMode = (__MeasMode)(cRS232.data[dCnt++]);
                    // Water mode sends a status byte, a count N, N 4-byte ten-minute values, and a
                    // final 4-byte value only when RESULT_OK is set.
                    if (cMeas.RET.MeasMode == __MeasMode.eMeasMode_Radon_In_Water)
                    {
                        cMeas.RET.MEAS_STATUS = (__meas_seq)(cRS232.data[dCnt++]);
                        cMeas.RET.RadonInWater_min10_count = (cRS232.data[dCnt++]);
                        for (int i = 0; i < cMeas.RET.RadonInWater_min10_count; i++)
                        {
                            for (int l = 0; l < 4; l++)
                            {
                                tempBuf[l] = cRS232.data[dCnt++];
                            }
                            // Values beyond the array are still read, so dCnt stays aligned with
                            // the rest of the frame.
                            if (i < cMeas.RET.RadonInWater_Bq.Length)
                            {
                                cMeas.RET.RadonInWater_Bq[i] = BitConverter.ToUInt32(tempBuf, 0);
                            }
                        }
                        if (cMeas.RESULT_OK == true)
                        {
                            for (int l = 0; l < 4; l++)
                            {
                                tempBuf[l] = cRS232.data[dCnt++];
                            }
                            cMeas.RET.Bq = BitConverter.ToUInt32(tempBuf, 0);
                        }
                        else if (cMeas.RET.RadonInWater_min10_count >= 1 && cMeas.RET.RadonInWater_min10_count <= cMeas.RET.RadonInWater_Bq.Length)
                        {
                            cMeas.RET.Bq = cMeas.RET.RadonInWater_Bq[cMeas.RET.RadonInWater_min10_count - 1];
                        }
                    }
                    else
                    {
                        // Every other mode sends four 4-byte values (current, 1-day, 2-day and
                        // peak) followed by four 2-byte values (DC average and three pulse
                        // counts).
                        for (int i = 0; i < 4; i++)
                        {
                            tempBuf[i] = cRS232.data[dCnt++];
                        }
                        cMeas.RET.Bq = BitConverter.ToUInt32(tempBuf, 0);
                        for (int i = 0; i < 4; i++)
                        {
                            tempBuf[i] = cRS232.data[dCnt++];
                        }
                        cMeas.RET.MEDTERM1d_Bq = BitConverter.ToUInt32(tempBuf, 0);
                        for (int i = 0; i < 4; i++)
                        {
                            tempBuf[i] = cRS232.data[dCnt++];
                        }
                        cMeas.RET.MEDTERM2d_Bq = BitConverter.ToUInt32(tempBuf, 0);
                        for (int i = 0; i < 4; i++)
                        {
                            tempBuf[i] = cRS232.data[dCnt++];
                        }
                        cMeas.RET.PEAK_Bq = BitConverter.ToUInt32(tempBuf, 0);

                        for (int i = 0; i < 2; i++)
                        {
                            tempBuf[i] = cRS232.data[dCnt++];
                        }
                        cMeas.RET.DC_AVG_RESULT = BitConverter.ToUInt16(tempBuf, 0);

                        for (int i = 0; i < 2; i++)
                        {
                            tempBuf[i] = cRS232.data[dCnt++];
                        }
                        cMeas.RET.Pulse_Count = BitConverter.ToUInt16(tempBuf, 0);

                        for (int i = 0; i < 2; i++)
                        {
                            tempBuf[i] = cRS232.data[dCnt++];
                        }
                        cMeas.RET.Pulse_10min = BitConverter.ToUInt16(tempBuf, 0);

                        for (int i = 0; i < 2; i++)
                        {
                            tempBuf[i] = cRS232.data[dCnt++];
                        }
                        cMeas.RET.Pulse_60min = BitConverter.ToUInt16(tempBuf, 0);
                    }

                    // The trailing block is common to all modes: a float temperature, a humidity
                    // byte, a ushort barometer reading and a ushort flush time. The flush time
                    // goes into cConf.Para rather than cMeas.
                    for (int i = 0; i < 4; i++)
                    {
                        tempBuf[i] = cRS232.data[dCnt++];
                    }
                    cMeas.SENSOR.Temperature = BitConverter.ToSingle(tempBuf, 0);
                    cMeas.SENSOR.Humi = cRS232.data[dCnt++];
                    for (int i = 0; i < 2; i++)
                    {
                        tempBuf[i] = cRS232.data[dCnt++];
                    }
                    cMeas.SENSOR.Barometer = BitConverter.ToUInt16(tempBuf, 0);
                    for (int i = 0; i < 2; i++)
                    {
                        tempBuf[i] = cRS232.data[dCnt++];
                    }
                    cConf.Para.FLUSH_Min = BitConverter.ToUInt16(tempBuf, 0);

                    Result_View();

                    break;


                // Log directory reply: a table count, then one 16-byte record per table (mode,
                // save type, ushort record count, uint peak, and a 6-byte start clock). dCnt
                // starts at 0 from its declaration. Tables past cMLOG.Table.Length are left
                // unread.
                case cRS232.CMD.cmd_LOG_INFOR_QUERY:
                    cMLOG.Table_no = cRS232.data[dCnt++];
                    for (int li = 0; li < cMLOG.Table_no && li < cMLOG.Table.Length; li++)
                    {
                        cMLOG.Table[li].MeasMode = (__MeasMode)cRS232.data[dCnt++];
                        cMLOG.Table[li].LogSaveType = cRS232.data[dCnt++];

                        for (int l = 0; l < 2; l++)
                        {
                            tempBuf[l] = cRS232.data[dCnt++];
                        }
                        cMLOG.Table[li].no = BitConverter.ToUInt16(tempBuf, 0);

                        for (int l = 0; l < 4; l++)
                        {
                            tempBuf[l] = cRS232.data[dCnt++];
                        }
                        cMLOG.Table[li].Peak_Bq = BitConverter.ToUInt32(tempBuf, 0);

                        ST_TIME.Year = cRS232.data[dCnt++];
                        ST_TIME.Mon = cRS232.data[dCnt++];
                        ST_TIME.Day = cRS232.data[dCnt++];
                        ST_TIME.Hour = cRS232.data[dCnt++];
                        ST_TIME.Min = cRS232.data[dCnt++];
                        ST_TIME.Sec = cRS232.data[dCnt++];

                        // A year byte of 1 is replaced by the current local time. Any other value
                        // goes through DateTime_Convert_from_CLOCK.
                        if (ST_TIME.Year == 1)
                        {
                            cMLOG.Table[li].S_TIME = DateTime.Now;
                        }
                        else
                        {
                            if (cMLOG.Table[li].MeasMode == __MeasMode.eMeasMode_Radon_In_Water)
                            {
                                cMLOG.Table[li].S_TIME = cUtil.DateTime_Convert_from_CLOCK(ST_TIME);
                            }
                            else
                            {
                                cMLOG.Table[li].S_TIME = cUtil.DateTime_Convert_from_CLOCK(ST_TIME);
                            }
                        }
                    }
                    break;

                // Log data reply: a table index, a ushort start position and a record count, then
                // 8-byte records each holding a uint value, a signed temperature byte, a humidity
                // byte and a ushort barometer reading.
                case cRS232.CMD.cmd_LOG_DATA_QUERY:
                    dCnt = 0;
                    int logIdx = cRS232.data[dCnt++];
                    for (int l = 0; l < 2; l++)
                    {
                        tempBuf[l] = cRS232.data[dCnt++];
                    }
                    int logPos = BitConverter.ToUInt16(tempBuf, 0);
                    int logCnt = cRS232.data[dCnt++];
                    // An unknown table index drops the frame. Because break leaves the switch,
                    // Wait_Flag is still set afterwards and the waiting request still completes.
                    if (logIdx >= cMLOG.Table.Length || cMLOG.Table[logIdx] == null)
                    {
                        break;
                    }
                    for (int i = 0; i < logCnt; i++)
                    {
                        // Records that would fall past any of the four arrays end the copy.
                        // Records already stored are kept.
                        if (logPos >= cMLOG.Table[logIdx].Bq.Length ||
                            logPos >= cMLOG.Table[logIdx].Temp.Length ||
                            logPos >= cMLOG.Table[logIdx].Humi.Length ||
                            logPos >= cMLOG.Table[logIdx].Baro.Length)
                        {
                            break;
                        }
                        for (int l = 0; l < 4; l++)
                        {
                            tempBuf[l] = cRS232.data[dCnt++];
                        }
                        cMLOG.Table[logIdx].Bq[logPos] = (int)BitConverter.ToUInt32(tempBuf, 0);

                        sbyte logTemp = (sbyte)cRS232.data[dCnt++];
                        byte logHumi = cRS232.data[dCnt++];
                        // A humidity byte above 100 carries a half-degree flag in its top bit.
                        // Temperature byte 23 with humidity 178 is stored as 23.5 degrees and 50
                        // percent.
                        if (logHumi > 100)
                        {
                            cMLOG.Table[logIdx].Temp[logPos] = logTemp + 0.5f;
                            cMLOG.Table[logIdx].Humi[logPos] = logHumi - 128;
                        }
                        else
                        {
                            cMLOG.Table[logIdx].Temp[logPos] = logTemp;
                            cMLOG.Table[logIdx].Humi[logPos] = logHumi;
                        }

                        for (int l = 0; l < 2; l++)
                        {
                            tempBuf[l] = cRS232.data[dCnt++];
                        }
                        cMLOG.Table[logIdx].Baro[logPos] = BitConverter.ToUInt16(tempBuf, 0);
                        logPos++;
                    }
                    break;

                case cRS232.CMD.CMD_BL_DataSize_Query:  // DEVICE FW UPGRADE MESSAGE OK
                case cRS232.CMD.CMD_RECEIVE_OK:
                case cRS232.CMD.CMD_BL_Ready:
                case cRS232.CMD.CMD_BOOT_STATUS_QUERY:
                    // All of these firmware-upgrade replies release RS232_Receive_Wait_DFU; 0xF3
                    // carries the received size and 0xF5 says the bootloader is ready.
                    if (cRS232.cmd == cRS232.CMD.CMD_BL_DataSize_Query) cMeas.DFU.ReceivedSize = BitConverter.ToUInt32(cRS232.data, 0);
                    if (cRS232.cmd == cRS232.CMD.CMD_BL_Ready) cData.IsDeviceReady = true;
                    cRS232.Wait_DFU_Flag = true;
                    break;
            }

            // Set after every frame, including commands that no case handles.
            cRS232.Wait_Flag = true;
            // RecFlag is cleared last, so the receive thread parses the next frame into cmd, size
            // and data only after this one is decoded.
            cRS232.RecFlag = false;
        }


        /// <summary>
        /// Sends the one-byte flag 1 or 0 with cmd_PC_DisConnection_SET and does not wait for a
        /// reply.
        /// </summary>
        void RS232Command_Conntection(bool Enable)
        {
            int sndCnt = 0;
            byte[] sndBuf = new byte[64];

            if (Enable == true)
            {
                sndBuf[sndCnt++] = 0x01;
            }
            else
            {
                sndBuf[sndCnt++] = 0x00;
            }

            cRS232.RS232Command(cRS232.CMD.cmd_PC_DisConnection_SET, sndCnt, sndBuf);
        }

        /// <summary>
        /// Sends nine bytes in this fixed order. MeasMode, the water timings and the calibration
        /// factors are not part of the payload. Returns the result of RS232_Receive_Wait(2000).
        /// </summary>
        public bool RS232Command_ParameterSetup()
        {
            int sndCnt = 0;
            byte[] sndBuf = new byte[64];

            sndBuf[sndCnt++] = cConf.Para.Unit;
            sndBuf[sndCnt++] = cConf.Para.MIDTERM_STEP;
            sndBuf[sndCnt++] = Convert.ToByte(cConf.Para.BUZZER);
            sndBuf[sndCnt++] = Convert.ToByte(cConf.Para.PowerSave);

            sndBuf[sndCnt++] = cConf.Para.SNIFF_Rn_Pump;
            sndBuf[sndCnt++] = cConf.Para.SNIFF_Rn_Wait;
            sndBuf[sndCnt++] = cConf.Para.SNIFF_Rn_Meas;
            sndBuf[sndCnt++] = cConf.Para.SNIFF_Rn_Tn_Meas;

            sndBuf[sndCnt++] = Convert.ToByte(cConf.Para.Enable_RadonInWater);

            cRS232.RS232Command(cRS232.CMD.cmd_Parameter_Setup, sndCnt, sndBuf);

            return cRS232.RS232_Receive_Wait(2000);
        }

        /// <summary>
        /// The reply is decoded by the cmd_Parameter_Query case, which fills cConf.Para and
        /// refreshes the labels. The wait's result is ignored.
        /// </summary>
        public void RS232Command_Parameter_Query()
        {
            cRS232.RS232Command(cRS232.CMD.cmd_Parameter_Query);
            cRS232.RS232_Receive_Wait(1000);
        }

        /// <summary>
        /// Sends 1 to start or 0 to stop through cmd_START_STOP, with no wait.
        /// </summary>
        void RS232Command_CheckSTART(bool inVal)
        {
            int sndCnt = 0;
            byte[] sndBuf = new byte[64];

            if (inVal == true)
            {
                sndBuf[sndCnt++] = 0x01;
            }
            else
            {
                sndBuf[sndCnt++] = 0x00;
            }

            cRS232.RS232Command(cRS232.CMD.cmd_START_STOP, sndCnt, sndBuf);
        }

        /// <summary>
        /// The reply fills cMLOG.Table and cMLOG.Table_no through the cmd_LOG_INFOR_QUERY case.
        /// </summary>
        public void RS232Command_Log_Infor_Query()
        {
            cRS232.RS232Command(cRS232.CMD.cmd_LOG_INFOR_QUERY);
            cRS232.RS232_Receive_Wait(2000);
        }



        /// <summary>
        /// Downloads table index in requests of at most 50 records. Each request carries the index,
        /// the start position as two bytes, and the count. For a table of 120 records, mxCnt is 3
        /// and remine_no is 20, so the requests are (0,50), (50,50) and (100,20). For 100 records,
        /// mxCnt is 2 and remine_no stays 50. For 0 records, nothing is sent and the method returns
        /// true.
        /// </summary>
        public bool RS232Command_Log_Data_Query(int index)
        {
            int sndCnt;
            byte[] sndBuf = new byte[64];
            byte[] bufArray = new byte[2];
            UInt16 bpCmd = 0;
            int mxCnt;
            int MAX_NO = 50;
            int remine_no = MAX_NO;

            bool bRet = true;

            mxCnt = (cMLOG.Table[index].no / MAX_NO);
            if ((cMLOG.Table[index].no % MAX_NO) != 0)
            {
                mxCnt++;
                remine_no = (cMLOG.Table[index].no % MAX_NO);
            }

            // The progress bar counts requests, not records.
            processDownload.Maximum = mxCnt;

            for (int i = 0; i < mxCnt; i++)
            {
                // A percentage by request: the first of three requests gives 33.
                cMLOG.procValue = (((i + 1) * 100) / mxCnt);
                processDownload.Value = i + 1;
                // DoEvents lets the progress bar repaint and lets other queued UI messages run
                // between requests.
                Application.DoEvents();

                sndCnt = 0;
                sndBuf[sndCnt++] = (byte)index;
                bufArray = BitConverter.GetBytes(bpCmd);
                for (int l = 0; l < 2; l++)
                {
                    sndBuf[sndCnt++] = bufArray[l];
                }
                // Only the last request uses remine_no, so bpCmd ends equal to the table's record
                // count.
                if (i == (mxCnt - 1))
                {
                    sndBuf[sndCnt++] = (byte)remine_no;
                    bpCmd += (UInt16)remine_no;
                }
                else
                {
                    sndBuf[sndCnt++] = (byte)MAX_NO;
                    bpCmd += (UInt16)MAX_NO;
                }
                cRS232.RS232Command(cRS232.CMD.cmd_LOG_DATA_QUERY, sndCnt, sndBuf);

                // The first request whose wait fails ends the download, and false is returned.
                bRet = cRS232.RS232_Receive_Wait(5000);
                if (bRet == false) break;
            }
            return bRet;
        }
    }
}
