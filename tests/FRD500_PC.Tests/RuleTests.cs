/*
 * Tests that call static helpers directly: the frame parser fed through its shared receive buffer,
 * a log file write and read round trip, and the formatting of result text.
 */
using System;
using System.IO;
using nFile;
using nRS232;
using nStruct;
using nUtil;
using Xunit;

namespace FRD500_PC.Tests
{
    public class RuleTests
    {
        static bool Feed(params byte[] bytes)
        {
            // Each byte is stored at Head, which then moves on, before the parser is called.
            foreach (byte b in bytes) cRS232.BUF[cRS232.Head++] = b;
            return cRS232.CMD_MessageFromDevice();
        }

        [Fact]
        public void Frame_Parser_Waits_For_A_Split_Frame_And_Drops_A_Bad_Checksum()
        {
            byte[] frame = Line.Frame(0x12, new byte[] { 7, 8, 9 });
            cRS232.RS232_INIT();

            // The frame is 8 bytes; the first four hold only start byte, command and length, so no
            // frame is complete yet.
            Assert.False(Feed(frame[0], frame[1], frame[2], frame[3]));
            Assert.True(Feed(frame[4], frame[5], frame[6], frame[7]));
            // From index 1, CMD_RxBuf holds command, 2-byte length and data.
            Assert.Equal(new byte[] { 0x12, 3, 0, 7, 8, 9 }, new ArraySegment<byte>(cRS232.CMD_RxBuf, 1, 6));

            int errors = cRS232.ErrorCount;
            // Changes the checksum from 0xD2 to 0xD3, so the frame is rejected and counted as an
            // error.
            frame[7]++;
            Assert.False(Feed(frame));
            Assert.Equal(errors + 1, cRS232.ErrorCount);
            // The parser still accepts the next good frame after a rejected one.
            Assert.True(Feed(Line.Frame(0xE2, new byte[0])));
            Assert.Equal(0xE2, cRS232.CMD_RxBuf[1]);
        }

        [Fact]
        public void Log_File_Read_Rejects_A_Wrong_First_Line_And_Reads_Water_Rows_And_Average()
        {
            string path = Path.GetTempFileName();
            // A file whose first line is not the one the reader expects gives DataNo 0.
            File.WriteAllText(path, "FRD500 DATA\nMODEL NAME:\tFRD500\n");
            Assert.Equal(0, cFile.Log_File_Read(path).DataNo);

            __LogData d = new __LogData();
            d.INFOR.MeasMode = __MeasMode.eMeasMode_Radon_In_Water;
            d.S_TIME = d.N_TIME = new DateTime(2026, 12, 1, 9, 0, 0);
            d.DataNo = 5;
            for (int i = 0; i < 5; i++)
            {
                // Bq values 37, 74, 111, 148 and 185; read back, pCi[4] is 185 / 37 = 5.0.
                d.Bq[i] = 37 * (i + 1);
                d.Temp[i] = 20.5f;
            }
            cFile.Log_File_Write(path, d);
            __LogData r = cFile.Log_File_Read(path);

            Assert.Equal(5, r.DataNo);
            Assert.Equal(new[] { 37, 74, 111, 148, 185 }, new ArraySegment<int>(r.Bq, 0, 5));
            Assert.Equal(5.0f, r.pCi[4]);
            Assert.Equal(20.5f, r.Temp[3]);
            Assert.Equal(d.S_TIME, r.S_TIME);
        }

        [Fact]
        public void Result_Text_Follows_Unit_Decimals_And_Validity()
        {
            // A false first argument gives "----" whatever the value.
            Assert.Equal("----", cUtil.RADON_Result_View_from_Bq(false, 0, 370));
            // Unit 0 converts at 37 Bq per pCi/l: 369 gives 9.97 with two decimals, and 370 gives
            // 10.0 with one.
            Assert.Equal("9.97", cUtil.RADON_Result_View_from_Bq(true, 0, 369));
            Assert.Equal("10.0", cUtil.RADON_Result_View_from_Bq(true, 0, 370));
            // Unit 1 shows whole Bq; 3.0 pCi/l × 37 = 111.
            Assert.Equal("370", cUtil.RADON_Result_View_from_Bq(true, 1, 370));
            Assert.Equal("111", cUtil.RADON_Result_View_from_pCi(true, 1, 3.0f));
            Assert.Equal("----", cUtil.RADON_Result_View_from_pCi(false, 1, 3.0f));
        }
    }
}
