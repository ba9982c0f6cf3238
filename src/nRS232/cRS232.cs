/*
 * Builds command frames for a device on a serial port and parses its replies with a state machine
 * that handles one byte at a time. A frame is STX (0x02), a command byte, a 16-bit little-endian
 * data size, the data, and a checksum equal to 0xFF minus the sum, mod 256, of every byte after
 * STX. CMD_MessageFromDevice pulls incoming bytes through CMD_GetData from the ring buffer BUF,
 * between Tail and Head, and rebuilds a frame in CMD_RxBuf, returning true once a checksum
 * matches. The wait methods clear Wait_Flag or Wait_DFU_Flag and pump Windows messages until the
 * flag is set again by other code or the time runs out. All state is static, so every caller
 * shares one port, one ring and one parser.
 */
using System;
using System.Linq;
using System.IO.Ports;

using System.Windows.Forms;

namespace nRS232
{
    public static class cRS232
    {  
        /// <summary>
        /// Command codes, sent as the second byte of a frame.
        /// </summary>
        public static class CMD
        {
            public const byte cmd_PC_DisConnection_SET = 0x02;

            public const byte cmd_START_STOP = 0x10;

            public const byte cmd_Parameter_Setup = 0x11;
            public const byte cmd_Parameter_Query = 0x12;

            public const byte cmd_Date_Time_Setup = 0x13;
            public const byte cmd_Date_Time_Query = 0x14;

            public const byte cmd_Result_All_Query = 0x15;
            public const byte cmd_Result_RiW_Query = 0x16;

            public const byte cmd_LOG_INFOR_QUERY = 0xE0;
            public const byte cmd_LOG_DATA_QUERY = 0XE1;
            public const byte cmd_LOG_TABLE_DELETE = 0XE2;

            public const byte CMD_BL_DataSize_Set = 0xF0;
            public const byte CMD_BL_DataSend = 0xF1;
            public const byte CMD_BL_DataSend_Done = 0xF2;
            public const byte CMD_BL_DataSize_Query = 0xF3;
            public const byte CMD_RECEIVE_OK = 0xF4;
            public const byte CMD_BL_Ready = 0xF5;

            public const byte CMD_BOOTLOADER_SET = 0xFB;
            public const byte CMD_BOOT_STATUS_QUERY = 0xFC;

            public const byte CMD_SYSTEM_RESET = 0xFD;
        }

        public static int dataNo = 0;

        #region GLOBAL VARIABLE FROM DEVICE TO PC
        //------------------------------------------
        // Global Variable
        //------------------------------------------
        //------------------------------------------
        // 데이터       : 19Bytes
        //-------------------------------------------
        // From Device                 : DIR_D2P
        // To   PC                     : DIR_P
        // Start BYTE                  : STX
        // Response CMD                : CMD
        // Data Size 16bits(L/H)       : SIZE1, SIZE2
        // Checksum                    : CS
  
        const int CMD_STX = 0;
        /// <summary>
        /// These constants are both parser states and, for the first four, byte offsets in
        /// CMD_RxBuf: the header lands at indexes 0 to 3 and data starts at 4.
        /// </summary>
        const int CMD_CMD = 1;
        const int CMD_SIZE1 = 2;
        const int CMD_SIZE2 = 3;
        const int CMD_DATA = 4;
        const int CMD_CS = 5;

        /// <summary>
        /// Each flag is cleared by its wait method and only ends the wait when it is set elsewhere.
        /// </summary>
        public static bool Wait_Flag = false;
        public static bool Wait_DFU_Flag = false;
        public static bool Wait_DFU_key = false;

        public static int Complite_OK = 0;

        public static int ComFlag = 0;

        /// <summary>
        /// The arrays below are sized from this value when the class initializes, while the ring
        /// wraps with its current value, so it must not change afterwards.
        /// </summary>
        public static int MaxBuffer = 65535;

        /// <summary>
        /// CMD_RxBuf holds the frame being parsed; BUF is the ring of raw received bytes.
        /// </summary>
        public static byte[] CMD_RxBuf = new byte[MaxBuffer];
        public static byte[] BUF = new byte[MaxBuffer];

        /// <summary>
        /// Tail is the next byte to read and Head the position bytes have been written up to; equal
        /// values mean the ring is empty.
        /// </summary>
        public static int Head = 0;
        public static int Tail = 0;
        public static bool RecFlag = false;

        public static int SendCNT = 0;
        public static int RecCNT = 0;

        /// <summary>
        /// Holds one of the CMD_ offsets and persists between calls, so a frame split across calls
        /// resumes where it stopped.
        /// </summary>
        public static int CMD_RX_STATE = 0;

        public static int CMD_Checksum = 0;
        public static int CMD_RxDataCount = 0;
        public static int CMD_DataSize = 0;

        public static int size = 0; // Send Data length
        public static int cmd  = 0; // Send Command
        public static int ErrorCount = 0;

        public static byte[] data = new byte[MaxBuffer];
        //------------------------------------------

        public static System.IO.Ports.SerialPort msc = new System.IO.Ports.SerialPort("COM1", 57600, System.IO.Ports.Parity.None, 8, System.IO.Ports.StopBits.One);
        public static System.Boolean Status = false;
        
        /// <summary>
        /// Setting Head and Tail to 0 discards every unread byte; the bytes themselves are not
        /// cleared.
        /// </summary>
        public static void RS232_INIT()
        {
            CMD_RX_STATE = CMD_STX;
            Head = 0;
            Tail = 0;
        }

        // serial port RX interrupt process
        // char 형(1byte) Rx_Data를 BUF에 저장

        public static bool CMD_GetData(out byte CH)
        {
            // This local hides the static Status field, which this method leaves unchanged.
            bool Status = false;

            // An empty ring gives false and CH 0. Otherwise the byte at Tail is taken and Tail
            // wraps: with MaxBuffer 65535, Tail 65534 becomes 0 after one read.
            if (Tail == Head)
            {
                Status = false;
                CH = 0;
            }
            else
            {
                CH = BUF[Tail++];
                Tail %= MaxBuffer;

                Status = true;
            }

            return Status;
        }


        /// <summary>
        /// Consumes buffered bytes until a frame completes or the ring runs dry. It returns true
        /// only on a valid checksum, leaving the frame in CMD_RxBuf.
        /// </summary>
        public static bool CMD_MessageFromDevice()
        {
            byte Rx_data = 0;

            while (true)
            {
                //----------------------------------------------
                // get data from RX_BUF	(1바이트 리턴)  
                //----------------------------------------------
                if (CMD_GetData(out Rx_data) == false) break;

                //--------------------------------------------------
                switch (CMD_RX_STATE)
                {
                    //--------------------------------------------------
                    // <STX>
                    //--------------------------------------------------
                    case CMD_STX:
                        // Bytes before 0x02 are written to index 0 and skipped, and the checksum
                        // restarts on each one, so STX is never part of the sum.
                        if (Rx_data == 0x02)
                        {
                            CMD_RX_STATE = CMD_CMD;
                        }
                        CMD_RxBuf[CMD_STX] = Rx_data;
                        CMD_Checksum = 0;
                        break;

                    //--------------------------------------------------
                    // <CMD>
                    //--------------------------------------------------                        
                    case CMD_CMD:
                        CMD_RX_STATE = CMD_SIZE1;
                        CMD_RxBuf[CMD_CMD] = Rx_data;
                        CMD_Checksum += Rx_data;
                        CMD_Checksum %= 256;
                        break;

                    //--------------------------------------------------
                    // <SIZE 1>
                    //--------------------------------------------------
                    case CMD_SIZE1:
                        CMD_RX_STATE = CMD_SIZE2;
                        CMD_RxBuf[CMD_SIZE1] = Rx_data;
                        // The size is little-endian: 0x10 then 0x02 give 16 + 2 × 256 = 528.
                        CMD_DataSize = Rx_data;
                        CMD_Checksum += Rx_data;
                        CMD_Checksum %= 256;
                        break;

                    //--------------------------------------------------
                    // <SIZE 2>
                    //--------------------------------------------------    
                    case CMD_SIZE2:
                        CMD_RX_STATE = CMD_DATA;
                        CMD_RxBuf[CMD_SIZE2] = Rx_data;
                        CMD_DataSize += Rx_data * 256;
                        CMD_RxDataCount = 0;
                        CMD_Checksum += Rx_data;
                        CMD_Checksum %= 256;

                        // DATA의 크기가 0이면 Checksum으로 이동해야 함.
                        // 현재는 Response CMD를 제외하면 Data out는 항상 1 이상이기 때문에 do not check.
                        // 20110331 <- New Command 추가되면서 Data가 없는 Command 등장.
                        // 추가적인 고려 필요
                        if (CMD_DataSize == 0)
                        {
                            // With no data bytes, the next byte is the checksum.
                            CMD_RX_STATE = CMD_CS;
                        }
                        // A size that CMD_RxBuf can't hold with its checksum byte drops the frame.
                        else if (CMD_DataSize > MaxBuffer - CMD_DATA - 1)
                        {
                            // Dropping back to STX means the data bytes that follow are scanned
                            // for a new 0x02.
                            CMD_RX_STATE = CMD_STX;
                        }
                        break;

                    //--------------------------------------------------
                    // <DATA>
                    //--------------------------------------------------    
                    case CMD_DATA:
                        // Data is stored after the 4 header bytes; sizes that don't fit were
                        // dropped at SIZE 2.
                        CMD_RxBuf[CMD_DATA + CMD_RxDataCount] = Rx_data;
                        CMD_RxDataCount++;
                        CMD_Checksum += Rx_data;
                        CMD_Checksum %= 256;
                        // Checking after the increment stops exactly at the declared size; the
                        // checksum byte comes next.
                        if (CMD_RxDataCount >= CMD_DataSize)
                        {
                            CMD_RX_STATE = CMD_CS;
                        }
                        break;

                    //--------------------------------------------------
                    // <CHKSUM>
                    //--------------------------------------------------    
                    case CMD_CS:
                        CMD_RX_STATE = CMD_STX;
                        // Valid when this byte plus the running sum equals 0xFF mod 256: CMD 0x14
                        // with size bytes 0 and 0 sums to 0x14, so the expected byte is 0xEB.
                        if (Rx_data == (0xFF - CMD_Checksum))
                        {
                            // The checksum is stored right after the data, at index 4 plus the
                            // data size.
                            CMD_RxBuf[CMD_DATA + CMD_RxDataCount] = Rx_data;

                            return true;
                        }
                        else
                        {
                            // RS232_INIT then empties the whole ring, so bytes already queued
                            // after the bad frame are lost too.
                            ErrorCount++;
                            //------------------------------------------
                            // 에러가 발생한 경우 Buffer를 원시 상태로 돌림.
                            // 이 명령어는 에러가 난 경우 데이터를 다시 보내라는 의미.
                            // 에러가 나도 명령어에서 에러가 나타나면 곤란하기 때문임.
                            RS232_INIT();

                            return false;
                        }
                }
            }

            // Running out of bytes mid-frame returns false and keeps the parser state for the next
            // call.
            return false;
        }
             
        /// <summary>
        /// Resets the parser and ring, then opens the port when inKey is true or closes it when
        /// inKey is false. It returns true, and stores it in Status, only when this call opens the
        /// port; failed opens, closes and exceptions all give false.
        /// </summary>
        public static bool Set_RS232(bool inKey, string inPortName)
        {
            CMD_RX_STATE = CMD_STX;
            Head = 0;
            Tail = 0;

            if (inKey == true)
            {
                // Sets 57600 baud, no parity, 8 data bits and 500 ms timeouts before opening; stop
                // bits keep their current setting.
                msc.PortName = inPortName;
                msc.BaudRate = 57600;
                msc.Parity = System.IO.Ports.Parity.None;
                msc.DataBits = 8;
                msc.ReadTimeout = 500;
                msc.WriteTimeout = 500;
            }

            if (inKey == true)
            {
                try
                {
                    msc.Open();

                    if (msc.IsOpen == true)
                    {
                        Status = true;

                        return Status;
                    }
                }
                catch
                {
                    Status = false;
                    return Status;
                }
            }
            else
            {
                try
                {
                    if (msc.IsOpen == true)
                    {
                        msc.Close();
                        Status = false;
                        return Status;
                    }
                }
                catch
                {
                    Status = false;
                    return Status;
                }
            }

            // Reached when the port was already closed on a close request, or when Open returned
            // with the port still not open.
            Status = false;
            return Status;
        }

        //------------------------------------------------------------------
        // inCMD : Command
        // size  : Send Data Length without CMD
        // inBuf : Send Data
        //------------------------------------------------------------------
        public static void RS232Command(byte inCMD, int size, byte[] inBuf)
        {
            // Sends nothing if the port is closed. The 4096-byte frame array holds at most 4091
            // data bytes plus the five framing bytes, and Convert.ToByte throws when size / 256
            // exceeds 255.
            if (msc.IsOpen == false) return;

            byte[] tData = new byte[4096];
            int tCS = 0;
            int tSendSize = 0;

            tData[tSendSize++] = 0x02;  // STX
            tData[tSendSize++] = inCMD; // CMD

            tData[tSendSize++] = Convert.ToByte(size % 256); // size_L
            tData[tSendSize++] = Convert.ToByte(size / 256); // size_H

            for (int i = 0; i < size; i++)
            {
                tData[tSendSize++] = inBuf[i];
            }

            // The sum covers CMD, both size bytes and the data: CMD 0x11 with size 1 and data 0x05
            // sums to 0x17, so 0xE8 is sent.
            for (int i = 1; i < tSendSize; i++)
            {
                tCS += tData[i];
                tCS %= 256;
            }

            tData[tSendSize++] = (byte)(0xFF - tCS);
            msc.Write(tData, 0, tSendSize);
        }

        public static void RS232Command(byte inCMD)
        {
            // With no data the frame is always five bytes, and the checksum reduces to 0xFF minus
            // inCMD.
            if (msc.IsOpen == false) return;

            byte[] tData = new byte[8];
            int tCS = 0;
            int tSendSize = 0;

            tData[tSendSize++] = 0x02;  // STX
            tData[tSendSize++] = inCMD; // CMD

            tData[tSendSize++] = 0; // size_L
            tData[tSendSize++] = 0; // size_H

            for (int i = 1; i < tSendSize; i++)
            {
                tCS += tData[i];
                tCS %= 256;
            }

            tData[tSendSize++] = (byte)(0xFF - tCS);
            msc.Write(tData, 0, tSendSize);
        }

        public static bool RS232_Receive_Wait(int WiatTime_ms)
        {
            // The loop calls Application.DoEvents so UI events and any handler that sets Wait_Flag
            // keep running; the flag is checked again after the loop, so a reply that arrives on
            // the last pass still counts.
            Wait_Flag = false;
            DateTime start_time = DateTime.Now;
            TimeSpan wait_time;

            do
            {
                Application.DoEvents();
                wait_time = DateTime.Now - start_time;
            }
            while ((wait_time.TotalMilliseconds < WiatTime_ms) && (Wait_Flag == false));

            if (Wait_Flag == true) return true;
            return false;
        }

        public static bool RS232_Receive_Wait_DFU(int WaitTime_ms)
        {
            // Unlike RS232_Receive_Wait, the timeout is tested before the flag on each pass, so a
            // flag set during the final DoEvents returns false once the time has passed.
            Wait_DFU_Flag = false;
            DateTime start_time = DateTime.Now;

            do
            {
                Application.DoEvents();

                if ((DateTime.Now - start_time).TotalMilliseconds > WaitTime_ms)
                {
                    return false;
                }
            }
            while (Wait_DFU_Flag == false);

            return true;
        }

        public static bool RS232Command_DFU(byte inCMD, int WaitTime_ms)
        {
            // Returns false without sending if the port is closed; otherwise it sends the
            // five-byte empty frame and waits up to WaitTime_ms for Wait_DFU_Flag.
            if (msc.IsOpen == false) return false;

            byte[] tData = new byte[8];
            int tCS = 0;
            int tSendSize = 0;

            tData[tSendSize++] = 0x02;  // STX
            tData[tSendSize++] = inCMD; // CMD

            tData[tSendSize++] = 0; // size_L
            tData[tSendSize++] = 0; // size_H

            for (int i = 1; i < tSendSize; i++)
            {
                tCS += tData[i];
                tCS %= 256;
            }

            tData[tSendSize++] = (byte)(0xFF - tCS);
            msc.Write(tData, 0, tSendSize);

            return RS232_Receive_Wait_DFU(WaitTime_ms);
        }

        public static bool RS232Command_DFU(byte inCMD, int size, byte[] inBuf, int WaitTime_ms)
        {
            // Frames data as the data overload of RS232Command does, with the same 4096-byte
            // limit, then does the DFU wait.
            if (msc.IsOpen == false) return false;

            byte[] tData = new byte[4096];
            int tCS = 0;
            int tSendSize = 0;

            tData[tSendSize++] = 0x02;  // STX
            tData[tSendSize++] = inCMD; // CMD

            tData[tSendSize++] = Convert.ToByte(size % 256); // size_L
            tData[tSendSize++] = Convert.ToByte(size / 256); // size_H

            for (int i = 0; i < size; i++)
            {
                tData[tSendSize++] = inBuf[i];
            }

            for (int i = 1; i < tSendSize; i++)
            {
                tCS += tData[i];
                tCS %= 256;
            }

            tData[tSendSize++] = (byte)(0xFF - tCS);
            msc.Write(tData, 0, tSendSize);

            return RS232_Receive_Wait_DFU(WaitTime_ms);
        }
        #endregion
    }
}
