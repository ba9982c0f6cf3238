using System;
using System.Globalization;
using System.Windows.Forms;

using nStruct;

namespace nUtil
{
    public static class cUtil
    {
        // idx-th field of inStr split at inSep
        public static string String_Convert_to_mString(int idx, char inSep, string inStr)
        {
            return inStr.Split(inSep)[idx];
        }

        public static int String_Convert_to_mInteger(int idx, char inSep, string inStr)
        {
            return int.Parse(String_Convert_to_mString(idx, inSep, inStr));
        }

        public static float String_Convert_to_mFloat(int idx, char inSep, string inStr)
        {
            return float.Parse(String_Convert_to_mString(idx, inSep, inStr));
        }

        // "yyyy.MM.dd HH:mm:ss", the form cFile.Log_File_Read parses back
        public static string DateTime_to_FileName_Type_D(DateTime inTime)
        {
            return inTime.ToString("yyyy.MM.dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        public static string DateTime_to_String_for_FileNameLabel(DateTime inTime)
        {
            return inTime.ToString("yy.MM.dd HH:mm", CultureInfo.InvariantCulture);
        }

        // SN_yyyyMMdd_HHmmss.txt from the log's serial number and start time
        public static string Making_Log_File_Name_from_log(__LogData inDat)
        {
            return string.Format("{0}_{1}.txt", inDat.INFOR.SN.Trim(), inDat.S_TIME.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture));
        }

        // folders and file name of a path
        public static string[] mSplit_Directory(string inPath)
        {
            return inPath.Split('\\', '/');
        }

        // Waits while pumping the message loop, so replies are decoded during the wait.
        public static void mDelay_ms(int ms)
        {
            DateTime start_time = DateTime.Now;

            while ((DateTime.Now - start_time).TotalMilliseconds < ms)
            {
                Application.DoEvents();
            }
        }

        // elapsed run time from the 0x15 day count, hour, minute and second
        public static string Display_Process_Time_from_Second(__CLOCK inClock)
        {
            return string.Format("{0}d {1:D2}:{2:D2}:{3:D2}", inClock.day_count, inClock.Hour, inClock.Min, inClock.Sec);
        }

        // The device sends the year as an offset from 2000.
        public static DateTime DateTime_Convert_from_CLOCK(__CLOCK inClock)
        {
            return new DateTime(2000 + inClock.Year, inClock.Mon, inClock.Day, inClock.Hour, inClock.Min, inClock.Sec);
        }

        public static string RADON_Result_View_from_Bq(bool IsOK, int unit, UInt32 inBq)
        {
            return RADON_Result_View_from_pCi(IsOK, unit, inBq / cConf.pCi_to_Bq_Factor);
        }

        // unit 0 : pCi/L with two decimals under 10 and one from 10, 1 : whole Bq/m3
        public static string RADON_Result_View_from_pCi(bool IsOK, int unit, float inpCi)
        {
            if (IsOK == false) return "----";

            if (unit == 0)
            {
                if (inpCi < 10.0f) return string.Format("{0:0.00}", inpCi);
                return string.Format("{0:0.0}", inpCi);
            }
            return string.Format("{0:0}", Math.Round(inpCi * cConf.pCi_to_Bq_Factor));
        }
    }
}
