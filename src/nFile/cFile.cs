/*
 * Saves a measurement log as tab-separated text, parses such a file back into a __LogData, and
 * loads a whole binary file into the shared cData buffer. Log_File_Write and Log_File_Read agree
 * on a fixed line order: the marker line, model, serial number, mode, start and last times, unit,
 * an optional count line, a column header, then one row per sample. The reader relies on that
 * order line by line rather than on the labels, so both methods must change together. FileOpen
 * records the file's name and folder in cData, then copies the bytes returned by
 * FileRead_from_binary into cData.rData.
 */
using System;

using System.Windows.Forms;

using System.IO;

using nUtil;
using nStruct;

namespace nFile
{
    /// <summary>
    /// Static helpers with no state of their own; results go into the returned __LogData or into
    /// the shared cData fields.
    /// </summary>
    public static class cFile
    {
        #region binary file read/write
        /// <summary>
        /// Creates or overwrites inFile. Rows are written for indexes 0 to DataNo-1, so DataNo must
        /// not exceed the 1440-entry arrays of __LogData.
        /// </summary>
        public static void Log_File_Write(string inFile, __LogData inDat)
        {
            int i;
            StreamWriter sw = null;

            sw = new StreamWriter(inFile);

            string str = "";
            // write out
            str = "BRASAVAN RADON DATA FILE";
            sw.WriteLine(str);

            str = "MODEL NAME:\t" + inDat.INFOR.ModelName;
            sw.WriteLine(str);

            str = "SN :\t" + inDat.INFOR.SN;
            sw.WriteLine(str);

            // Every mode other than the three named ones, including the sniff and flushing modes,
            // is written as "Rn222 Only".
            switch (inDat.INFOR.MeasMode)
            {
                case __MeasMode.eMeasMode_Normal_Rn_Only:
                    str = "MeasMode :\tRn222";
                    break;
                case __MeasMode.eMeasMode_Normal_Rn_Th:
                    str = "MeasMode :\tRn222+Rn220";
                    break;
                case __MeasMode.eMeasMode_Radon_In_Water:
                    str = "MeasMode :\tRadon In Water";
                    break;
                default:
                    str = "MeasMode :\tRn222 Only";
                    break;
            }

            sw.WriteLine(str);



            // Log_File_Read splits each time at a space, then the date at dots as year, month, day
            // and the time at colons as hour, minute, second, so this formatter's output must keep
            // that shape for a round trip.
            str = "Date and Time(Start):\t" + cUtil.DateTime_to_FileName_Type_D(inDat.S_TIME);
            sw.WriteLine(str);

            str = "Date and Time(Last):\t" + cUtil.DateTime_to_FileName_Type_D(inDat.N_TIME);
            sw.WriteLine(str);

            str = "Unit:\tBq/m3";
            sw.WriteLine(str);

            // Radon-in-water logs get no count line, because the reader fixes their count at five.
            if (inDat.INFOR.MeasMode != __MeasMode.eMeasMode_Radon_In_Water)
            {
                str = "Data No:\t" + inDat.DataNo.ToString();
                sw.WriteLine(str);
            }

            str = "No\tRadon\tTemp.\tHumi.\tBaro.";
            sw.WriteLine(str);


            // Each row holds the 1-based number, Bq, temperature rounded to one decimal (23.46 is
            // written as 23.5), humidity and pressure.
            for (i = 0; i < inDat.DataNo; i++)
            {
                if (inDat.INFOR.MeasMode == __MeasMode.eMeasMode_Radon_In_Water)
                {
                    // In radon-in-water mode index 4 is written as an average line with only its
                    // Bq value; the reader takes four full rows and then this line, so the two
                    // match only when DataNo is 5.
                    if (i == 4)
                        str = string.Format("Avg.\t{0}", inDat.Bq[i]);
                    else
                        str = string.Format("{0}\t{1}\t{2:0.0}\t{3}\t{4}", i + 1, inDat.Bq[i], inDat.Temp[i], inDat.Humi[i], inDat.Baro[i]);
                }
                else
                    str = string.Format("{0}\t{1}\t{2:0.0}\t{3}\t{4}", i + 1, inDat.Bq[i], inDat.Temp[i], inDat.Humi[i], inDat.Baro[i]);
                sw.WriteLine(str);
            }
            sw.Close();
        }

        /// <summary>
        /// Parses files from Log_File_Write; on a bad header or any parse error it returns DataNo 0.
        /// </summary>
        public static __LogData Log_File_Read(string inFile)
        {
            __LogData rLogData = new __LogData();
            StreamReader sr = null;

            // Set before parsing, so the name is kept even for a rejected file.
            rLogData.fName = inFile;

            try
            {
                int i;

                sr = new StreamReader(inFile);
                // read out
                string str = sr.ReadLine();

                // An empty file or a wrong first line returns the object with DataNo still 0,
                // which is how a rejected file shows.
                if (str != "BRASAVAN RADON DATA FILE")
                {
                    sr.Close();
                    return rLogData;
                }

                str = sr.ReadLine();

                // Each header line is written as label, tab, value, so field 1 with a tab
                // separator picks out the value.
                rLogData.INFOR.ModelName = cUtil.String_Convert_to_mString(1, '\t', str);

                str = sr.ReadLine();
                rLogData.INFOR.SN = cUtil.String_Convert_to_mString(1, '\t', str);

                str = sr.ReadLine();

                // Text that matches none of the three strings, including "Rn222 Only", falls back
                // to eMeasMode_Normal_Rn_Only.
                if (cUtil.String_Convert_to_mString(1, '\t', str) == "Rn222")
                    rLogData.INFOR.MeasMode = __MeasMode.eMeasMode_Normal_Rn_Only;
                else if (cUtil.String_Convert_to_mString(1, '\t', str) == "Rn222+Rn220")
                    rLogData.INFOR.MeasMode = __MeasMode.eMeasMode_Normal_Rn_Th;
                else if (cUtil.String_Convert_to_mString(1, '\t', str) == "Radon In Water")
                    rLogData.INFOR.MeasMode = __MeasMode.eMeasMode_Radon_In_Water;
                else
                    rLogData.INFOR.MeasMode = __MeasMode.eMeasMode_Normal_Rn_Only;

                str = sr.ReadLine();

                // An impossible date or time makes the DateTime constructor throw, and the catch
                // then rejects the whole file.
                string strDateTime = cUtil.String_Convert_to_mString(1, '\t', str);
                string strDate = cUtil.String_Convert_to_mString(0, ' ', strDateTime);

                int date_y = cUtil.String_Convert_to_mInteger(0, '.', strDate);
                int date_m = cUtil.String_Convert_to_mInteger(1, '.', strDate);
                int date_d = cUtil.String_Convert_to_mInteger(2, '.', strDate);

                string strTime = cUtil.String_Convert_to_mString(1, ' ', strDateTime);

                int time_h = cUtil.String_Convert_to_mInteger(0, ':', strTime);
                int time_m = cUtil.String_Convert_to_mInteger(1, ':', strTime);
                int time_s = cUtil.String_Convert_to_mInteger(2, ':', strTime);

                rLogData.S_TIME = new DateTime(date_y, date_m, date_d, time_h, time_m, time_s);

                str = sr.ReadLine();

                strDateTime = cUtil.String_Convert_to_mString(1, '\t', str);
                strDate = cUtil.String_Convert_to_mString(0, ' ', strDateTime);

                date_y = cUtil.String_Convert_to_mInteger(0, '.', strDate);
                date_m = cUtil.String_Convert_to_mInteger(1, '.', strDate);
                date_d = cUtil.String_Convert_to_mInteger(2, '.', strDate);

                strTime = cUtil.String_Convert_to_mString(1, ' ', strDateTime);

                time_h = cUtil.String_Convert_to_mInteger(0, ':', strTime);
                time_m = cUtil.String_Convert_to_mInteger(1, ':', strTime);
                time_s = cUtil.String_Convert_to_mInteger(2, ':', strTime);

                rLogData.N_TIME = new DateTime(date_y, date_m, date_d, time_h, time_m, time_s);

                // Unit is set to 1 whatever this line says, matching the writer, which always
                // writes Bq/m3.
                str = cUtil.String_Convert_to_mString(1, '\t', sr.ReadLine());
                // Unit // assume Bq//m3
                rLogData.Unit = 1;

                if (rLogData.INFOR.MeasMode == __MeasMode.eMeasMode_Radon_In_Water)
                {
                    // Five entries: four full rows, then the average line; the header row is read
                    // and skipped first.
                    rLogData.DataNo = 5;

                    str = sr.ReadLine();

                    for (i = 0; i < rLogData.DataNo - 1; i++)
                    {
                        str = sr.ReadLine();

                        rLogData.Bq[i]    = cUtil.String_Convert_to_mInteger(1, '\t', str);
                        // pCi is Bq divided by cConf.pCi_to_Bq_Factor; with its default of 37, 370
                        // Bq gives 10 pCi.
                        rLogData.pCi[i]   = rLogData.Bq[i] / cConf.pCi_to_Bq_Factor;
                        rLogData.Temp[i]  = cUtil.String_Convert_to_mFloat(2, '\t', str);
                        rLogData.Humi[i]  = cUtil.String_Convert_to_mInteger(3, '\t', str);
                        rLogData.Baro[i]  = cUtil.String_Convert_to_mInteger(4, '\t', str);
                    }

                    str = sr.ReadLine();

                    // The average line carries only Bq, so Temp, Humi and Baro at index 4 keep
                    // their initial 0.
                    rLogData.Bq[rLogData.DataNo - 1] = cUtil.String_Convert_to_mInteger(1, '\t', str);
                    rLogData.pCi[rLogData.DataNo - 1] = rLogData.Bq[rLogData.DataNo - 1] / cConf.pCi_to_Bq_Factor;
                }
                else
                {
                    // The value after the tab on this count line becomes DataNo; the column header
                    // follows and is skipped.
                    str = sr.ReadLine();
                    // Data No
                    rLogData.DataNo = cUtil.String_Convert_to_mInteger(1, '\t', str);

                    str = sr.ReadLine();

                    // DataNo comes from the file; a count past the 1440-entry arrays throws, and the
                    // file is rejected.
                    for (i = 0; i < rLogData.DataNo; i++)
                    {
                        str = sr.ReadLine();

                        rLogData.Bq[i] = cUtil.String_Convert_to_mInteger(1, '\t', str);
                        rLogData.pCi[i] = rLogData.Bq[i] / cConf.pCi_to_Bq_Factor;
                        rLogData.Temp[i] = cUtil.String_Convert_to_mFloat(2, '\t', str);
                        rLogData.Humi[i] = cUtil.String_Convert_to_mInteger(3, '\t', str);
                        rLogData.Baro[i] = cUtil.String_Convert_to_mInteger(4, '\t', str);
                    }
                }
                sr.Close();
                return rLogData;
            }
            catch
            {
                // A file that fails to parse is closed and rejected like one with a wrong first line.
                if (sr != null) sr.Close();
                // DataNo is reset so the object reads as rejected, although the arrays may still
                // hold rows parsed before the error.
                rLogData.DataNo = 0;
                return rLogData;
            }
        }

        /// <summary>
        /// Returns the file's bytes in an array sized from the stream length.
        /// </summary>
        private static Byte[] FileRead_from_binary(string inFile)
        {
            BinaryReader br = new BinaryReader(File.Open(inFile, FileMode.Open));
            int size = (int)br.BaseStream.Length;
            byte[] rBuf = new byte[size];
            br.Read(rBuf, 0, size);
            br.Close();
            return rBuf;
        }

        /// <summary>
        /// If the file holds more than the 1,000,000 bytes of cData.rData, the copy throws after
        /// FileName and Path have already been changed.
        /// </summary>
        public static void FileOpen(string inFile)
        {
            string strPath = "";
            // device info read
            byte[] tData;

            // using file name
            string[] str = cUtil.mSplit_Directory(inFile);

            // Path is rebuilt from every part but the last, each followed by a backslash; the
            // parts C:, data and a.bin give Path "C:\data\" and FileName "a.bin". With no parts
            // FileName is cleared but Path keeps its earlier value.
            if (str.Length > 0)
            {
                cData.FileName = str[str.Length - 1];
                for (int i = 0; i < str.Length - 1; i++)
                {
                    strPath += str[i] + "\\";
                }
                cData.Path = strPath;
            }
            else cData.FileName = "";

            tData = FileRead_from_binary(inFile);

            // eeprom read and save
            for (int i = 0; i < tData.Length; i++)
            {
                cData.rData[i] = tData[i];
            }
            // size tells readers how many bytes of rData are valid.
            cData.size = tData.Length;
        }
        #endregion
    }
}
