/*
 * Holds the program's shared state in static classes, along with the plain data types they use:
 * settings and conversion factors, live measurement values, a buffer for a loaded binary file,
 * device log tables, and log data read from or written to text. The types have no behaviour of
 * their own; the serial, file and registry code reads and writes their fields directly. The array
 * sizes set limits that other code must respect: __LogData and cNowData hold 1440 entries,
 * __LogTable and cViewLogData 8760, and cData.rData one million bytes.
 */
using System;

namespace nStruct
{
    /// <summary>
    /// Receive idle count: tmRS232 counts it up, and the receive thread resets it on each byte.
    /// </summary>
    public static class cTim
    {
        public static int RS232;
    }

    /// <summary>
    /// COM_PORT_NAME is the value cReg saves to the registry and restores from it.
    /// </summary>
    public static class cConf
    {
        public static string COM_PORT_NAME = "COM1";
        public static int Model = 0;
        public static bool IsConnectOK = false;
        public static float CPM_to_pCi_Factor = 0.21875f;
        /// <summary>
        /// Log_File_Read divides Bq by this value to get pCi.
        /// </summary>
        public static float pCi_to_Bq_Factor = 37.0f;
        public static float Correct_Factor = 1.0f;

        public static _Para Para = new _Para();
        public static int BLE_COMM_STATUS = 0;
    }

    /// <summary>
    /// Correct_Factor has no initializer, so it starts at 0, unlike cConf.Correct_Factor, which
    /// starts at 1.0.
    /// </summary>
    public class __MODULE
    {
        public byte Type = 0;            // 0 : Normal, 1 : High Sensitive
        public UInt32 SN_No = 0;         // SN
        public UInt32 SN_Date = 0;       // Module Make Date
        public float  Correct_Factor;    // Correct Factor(x.xxxx)

        public _PROTECT PROTECT = new _PROTECT();
    }

    public class _PROTECT
    {
        public Int32 NOW_CHECK_STATUS = 0; // 0 : Unchecked(next time check), 1 : checked
        public Int32 MODE = 0;   // 0 : Saving_Mode, 1 : Normal_Mode
        public UInt32 PROTECT_COUNT = 0;   // Total Count(Default 1000)
        public UInt32 OPERATION_COUNT = 0; // Operation Count(Start_count)
    }

    // Order of the device's measurement mode byte (0~5).
    public enum __MeasMode
    {
        eMeasMode_Normal_Rn_Only,
        eMeasMode_Normal_Rn_Th,
        eMeasMode_Sniff_Rn_Only,
        eMeasMode_Sniff_Rn_Th,
        /// <summary>
        /// The log text code treats this mode apart: no count line and five entries, the last one
        /// an average.
        /// </summary>
        eMeasMode_Radon_In_Water,
        eMeasMode_Flusing
    }

    // Radon in water measurement step (0~3).
    public enum __meas_seq
    {
        eMSTS_READY,
        eMSTS_Pump,
        eMSTS_Wait,
        eMSTS_Measure
    }

    /// <summary>
    /// Log_File_Read fills SN, ModelName and MeasMode, and Log_File_Write writes them to the
    /// header.
    /// </summary>
    public class _INFOR
    {
        public String SN = "";
        public Int32 ModelName_length = 0;
        public String ModelName = "";
        public string FW_Ver = "";
        public __MeasMode MeasMode;
    }

    public class _Para
    {
        // 16bits unsigned Member
        public UInt16 FLUSH_Min = 120;
        public Int32 CPM_AVG_Time_min = 30;

        public _INFOR INFOR = new _INFOR();

        public byte MeasMode = 0;
        public float cFactor_cpm = 4.0f;
        public float cFactor_dc = 4.0f;

        public byte Unit; // 0 : pCi/L, 1 : Bq/m3, 1 : Bq/L
        public byte MIDTERM_STEP;
        public bool BUZZER = false;
        public Int32 AVG_STEP;
        public bool PowerSave;

        public float cFactor_RadonInWater_High = 1.0f;
        public float cFactor_RadonInWater_Low = 1.0f;

        public byte SNIFF_Rn_Pump = 3;
        public byte SNIFF_Rn_Wait = 5;
        public byte SNIFF_Rn_Meas = 5;
        public byte SNIFF_Rn_Tn_Meas = 5;

        public byte RadonInWater_Pump = 10;
        public byte RadonInWater_Wait = 5;
        public byte RadonInWater_Meas = 10;

        public bool Enable_RadonInWater = true;

        public bool IsChange = false;
    }

    /// <summary>
    /// Year is a single byte, so it holds 0 to 255 rather than a four-digit year.
    /// </summary>
    public class __CLOCK
    {
        public Int32 Proc_Time_sec = 0; // Remain sec
        public UInt16 day_count = 0;
        public byte Year = 0;
        public byte Mon = 0;
        public byte Day = 0;
        public byte Hour = 0;
        public byte Min = 0;
        public byte Sec = 0;
    }

    public class __RESULT
    {
        public int graph_no_10min = 0;
        public byte min_count = 0;
        public UInt32 Pulse_10min = 0;
        public UInt32 Pulse_60min = 0;
        public UInt32 Pulse_Count = 0;
        public UInt32 Pulse_Count_Total = 0;

        public UInt32 Bq = 0;
        public UInt32 MEDTERM1d_Bq = 0;
        public UInt32 MEDTERM2d_Bq = 0;
        public UInt32 PEAK_Bq = 0;

        public UInt16 DC_AVG_RESULT = 0;

        public float pCi = 0.0f;
        public float PEAK_pCi = 0.0f;
        public float AVG_pCi = 0.0f;

        public float MEDTERM1d_pCi = 0.0f;
        public float MEDTERM2d_pCi = 0.0f;
        public float LONGTERM_pCi = 0.0f;

        public byte RadonInWater_min10_count = 0;

        public UInt32[] RadonInWater_Bq = new UInt32[4];

        public __MeasMode MeasMode;
        public __meas_seq MEAS_STATUS;
    }

    public class __SENSOR
    {
        /// <summary>
        /// A signed byte holds whole degrees from -128 to 127; Temperature is a float.
        /// </summary>
        public sbyte Temp = 0;
        public byte Humi = 0;
        public ushort Barometer = 0;
        public float Temperature = 0.0f;
    }

    public class __dfu
    {
        public UInt32 SendSize;
        public UInt32 ReceivedSize;
        public bool IsBootStatus;
    }

    public static class cMeas
    {
        public static byte CH_No = 0; // 0~3
        public static byte STATUS = 0; // 0 : OFF, 1: ON;

        /// <summary>
        /// The array starts as four null slots, so each __MODULE must be created before its fields
        /// are used.
        /// </summary>
        public static __MODULE[] MOD = new __MODULE[4];

        public static bool OP_STATUS = false;
        // false : device clock is wrong.

        public static __CLOCK CLOCK = new __CLOCK();
        public static __RESULT RET = new __RESULT();
        public static __SENSOR SENSOR = new __SENSOR();

        public static bool RESULT_OK = false;
        public static bool MEDTERM1d_RESULT_OK = false;
        public static bool MEDTERM2d_RESULT_OK = false;
        public static bool LONGTERM_RESULT_OK = false;

        public static __CLOCK ST = new __CLOCK();

        public static DateTime STIME = new DateTime();

        public static __dfu DFU = new __dfu();
    }

    public static class cData
    {
        public static int size = 0;
        public static string FullName = "";
        public static string Path = "";
        public static string FileName = "";
        /// <summary>
        /// FileOpen copies a file here byte by byte; size says how many bytes are valid.
        /// </summary>
        public static byte[] rData = new byte[1000000];
        public static string PortName = "";

        public static bool IsDeviceReady = false;
    }

    public static class cNowData
    {
        public static int DataNo = 0;
        public static int S_Add = 0;
        public static int Send_no = 0;
        public static int[] b16_pCi = new int[1440];
        public static Boolean IsFull = false;
    }

    public static class cMLOG
    {
        public static bool IsSelect = false;
        public static int SelectIndex = 0;

        public static int Table_no = 0;
        /// <summary>
        /// Twenty null slots; each __LogTable must be created before use and then allocates five
        /// arrays of 8760 entries.
        /// </summary>
        public static __LogTable[] Table = new __LogTable[20];

        public static _INFOR INFOR = new _INFOR();
        public static int NowIndex = 0;

        public static int procValue = 0;
        public static bool IsProcView = false;
    }

    public class __LogTable
    {
        public bool IsSaved = false;
        public DateTime S_TIME = new DateTime();

        public float[] pCi = new float[8760];
        public int[] Bq = new int[8760];

        public float[] Temp = new float[8760];
        public Int32[] Humi = new int[8760];
        public UInt16[] Baro = new UInt16[8760];

        public ushort no = 0;
        public byte CheckSum = 0;

        public float Peak_pCi = 0.0f;
        public uint Peak_Bq = 0;

        public __MeasMode MeasMode;
        public Int32 LogSaveType = 0;
    }

    /// <summary>
    /// One log as cFile writes it to text or reads it back: header info, start and last times, and
    /// samples in parallel arrays that share an index.
    /// </summary>
    public class __LogData
    {
        public DateTime S_TIME = new DateTime();
        public DateTime N_TIME = new DateTime();

        public string fName;

        /// <summary>
        /// The number of valid entries at the start of each array; Log_File_Read leaves it 0 for a
        /// rejected file.
        /// </summary>
        public Int32 DataNo = 0;
        public float[] pCi = new float[1440];
        public Int32[] Bq = new Int32[1440];

        public float[] Temp = new float[1440];
        public Int32[] Humi = new Int32[1440];
        public Int32[] Baro = new Int32[1440];

        public float Peak_Value_pCi = 0.0f;
        public float Peak_Value_Bq = 0.0f;
        /// <summary>
        /// Log_File_Read sets 1 for the Bq/m3 files it reads.
        /// </summary>
        public Int32 Unit = 0;

        public Int32 Avg_Step = 0;
        public Int32 Avg_No = 0;
        public Int32 Avg_X_Scale_Type = 0;
        public float[] Avg_X = new float[1440];
        public float[] Avg_pCi = new float[1440];
        public float[] Avg_Bq = new float[1440];

        public _INFOR INFOR = new _INFOR();
    }

    public static class cViewLogData
    {
        public static string fName;

        public static int mode = 0; // 0 : STRUCTURE DATA, 1 : BINARY DATA;

        public static int DataNo = 0;
        public static float[] pCi = new float[8760];
        public static int[] Bq = new int[8760];
        public static float[] Temp = new float[8760];
        public static int[] Humi = new int[8760];
        public static int[] Baro = new int[8760];

        public static DateTime S_TIME = new DateTime();
        public static DateTime N_TIME = new DateTime();

        public static string ModelName;
        public static float Peak_Value_pCi = 0.0f;
        public static float Peak_Value_Bq = 0.0f;

        public static _INFOR INFOR = new _INFOR();
        public static float X_step = 1.0f; // 60 : 1hour, 1 : 1min;
    }
}
