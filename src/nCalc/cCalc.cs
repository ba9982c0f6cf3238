/*
 * Moves log data from a device log table in cMLOG into the shared viewer state cViewLogData, then
 * from there into standalone __LogData records, and computes peaks and window averages on such
 * records. pCi values are derived as Bq divided by cConf.pCi_to_Bq_Factor. The averaging reads
 * cViewLogData.X_step, so the viewer state must be set before it runs.
 */
using System;

using nStruct;

namespace nCalc
{
    public static class cCalc
    {
        // Device log table idx (cMLOG) into cViewLogData for the viewer.
        public static void Copy_Log_Data_for_Graphic_View(int idx)
        {
            __LogTable tTable = cMLOG.Table[idx];

            cViewLogData.DataNo = tTable.no;
            // Only the first no records are written; entries past that keep whatever an earlier
            // log left, and every cViewLogData array must hold at least no entries.
            for (int i = 0; i < tTable.no; i++)
            {
                cViewLogData.Bq[i] = tTable.Bq[i];
                cViewLogData.pCi[i] = tTable.Bq[i] / cConf.pCi_to_Bq_Factor;
                cViewLogData.Temp[i] = tTable.Temp[i];
                cViewLogData.Humi[i] = tTable.Humi[i];
                cViewLogData.Baro[i] = tTable.Baro[i];
            }

            // N_TIME is counted from this start: 24 hourly records end 23 hours after S_TIME, and
            // 5 radon in water records end 30 minutes after it, the fifth record being the
            // average.
            cViewLogData.S_TIME = tTable.S_TIME;
            // Records are hourly; radon in water records are 10 minutes apart and the last one is
            // the average.
            if (tTable.MeasMode == __MeasMode.eMeasMode_Radon_In_Water)
                cViewLogData.N_TIME = tTable.S_TIME.AddMinutes(10 * (tTable.no - 2));
            else
                cViewLogData.N_TIME = tTable.S_TIME.AddHours(tTable.no - 1);

            // A new _INFOR, so no field of the previous log's information carries over.
            cViewLogData.INFOR = new _INFOR();
            cViewLogData.INFOR.SN = cMLOG.INFOR.SN;
            cViewLogData.INFOR.ModelName = cMLOG.INFOR.ModelName;
            cViewLogData.INFOR.MeasMode = tTable.MeasMode;
            cViewLogData.ModelName = cMLOG.INFOR.ModelName;

            cViewLogData.Peak_Value_Bq = tTable.Peak_Bq;
            cViewLogData.Peak_Value_pCi = tTable.Peak_Bq / cConf.pCi_to_Bq_Factor;
        }

        // New __LogData from cViewLogData, in the device's unit.
        public static __LogData Copy_Log_Data_for_Graphic_View2()
        {
            __LogData rLogData = new __LogData();

            rLogData.fName = cViewLogData.fName;
            rLogData.S_TIME = cViewLogData.S_TIME;
            rLogData.N_TIME = cViewLogData.N_TIME;
            rLogData.DataNo = cViewLogData.DataNo;
            // Clone gives the record arrays of its own, so filling cViewLogData from another log
            // later leaves this record unchanged.
            rLogData.pCi = (float[])cViewLogData.pCi.Clone();
            rLogData.Bq = (int[])cViewLogData.Bq.Clone();
            rLogData.Temp = (float[])cViewLogData.Temp.Clone();
            rLogData.Humi = (int[])cViewLogData.Humi.Clone();
            rLogData.Baro = (int[])cViewLogData.Baro.Clone();
            rLogData.Peak_Value_pCi = cViewLogData.Peak_Value_pCi;
            rLogData.Peak_Value_Bq = cViewLogData.Peak_Value_Bq;
            rLogData.Unit = cConf.Para.Unit;

            rLogData.INFOR.SN = cViewLogData.INFOR.SN;
            rLogData.INFOR.ModelName = cViewLogData.INFOR.ModelName;
            rLogData.INFOR.MeasMode = cViewLogData.INFOR.MeasMode;

            return rLogData;
        }

        public static void Find_Peak_Value_from_File_for_Viewer(ref __LogData inDat)
        {
            // Peaks start at 0, so a record with DataNo 0 gets 0 for both.
            inDat.Peak_Value_pCi = 0.0f;
            inDat.Peak_Value_Bq = 0.0f;

            for (int i = 0; i < inDat.DataNo; i++)
            {
                if (inDat.pCi[i] > inDat.Peak_Value_pCi) inDat.Peak_Value_pCi = inDat.pCi[i];
                if (inDat.Bq[i] > inDat.Peak_Value_Bq) inDat.Peak_Value_Bq = inDat.Bq[i];
            }
        }

        // Averages over windows of 10, 20, 30 or 60 minutes (Avg_Step 0~3).
        public static void pCi_Average_for_Viewer(ref __LogData inDat)
        {
            int[] step_min = { 10, 20, 30, 60 };
            // This is the number of records in each window: the window's minutes divided by
            // X_step, at least 1. With X_step 10 and Avg_Step 2 a window is 3 records. With X_step
            // 60, every step below 60 gives 0, which is raised to 1, so each record is its own
            // window.
            int n = Math.Max(1, (int)(step_min[inDat.Avg_Step] / cViewLogData.X_step));

            inDat.Avg_No = 0;
            for (int i = 0; i < inDat.DataNo; i += n)
            {
                // The last window may be short and is averaged over the records it has: 7 records
                // in windows of 3 give windows of 3, 3 and 1, and Avg_No 3.
                int cnt = Math.Min(n, inDat.DataNo - i);
                float sum_pCi = 0.0f, sum_Bq = 0.0f;

                for (int k = i; k < i + cnt; k++)
                {
                    sum_pCi += inDat.pCi[k];
                    sum_Bq += inDat.Bq[k];
                }
                inDat.Avg_X[inDat.Avg_No] = i * cViewLogData.X_step;
                inDat.Avg_pCi[inDat.Avg_No] = sum_pCi / cnt;
                inDat.Avg_Bq[inDat.Avg_No] = sum_Bq / cnt;
                inDat.Avg_No++;
            }
        }
    }
}
