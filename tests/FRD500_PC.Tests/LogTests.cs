/*
 * Log viewer tests. The simulated device's 0xE0 reply lists stored tables, and the tests check how
 * frmLog labels them, that deleting a row sends its index with 0xE2, and that downloading a table
 * fetches records with 0xE1 in blocks and shows them in frmViewer. Each test sets its 0xE0 reply
 * before opening the main window.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using nStruct;
using Xunit;

namespace FRD500_PC.Tests
{
    public class LogTests
    {
        // 0xE0 reply: tables of (mode, record count) starting on consecutive days at 09:00
        static byte[] Tables(params int[] modeAndCount)
        {
            // The first byte counts the (mode, count) pairs. Each table takes 14 bytes: mode, a
            // zero byte, a ushort count, a uint 500, then year, month, day 1 + i/2 and 09:00:00.
            // For example, Tables(0,24,1,120,4,5) gives 1 + 3 × 14 = 43 bytes.
            byte[] r = { (byte)(modeAndCount.Length / 2) };
            for (int i = 0; i < modeAndCount.Length; i += 2)
                r = Line.Bytes(r, (byte)modeAndCount[i], (byte)0, (ushort)modeAndCount[i + 1], 500u,
                    (byte)26, (byte)12, (byte)(1 + i / 2), (byte)9, (byte)0, (byte)0);
            return r;
        }

        static frmLog Open_Log(frmMain f)
        {
            Ui.Get<ToolStripMenuItem>(f, "mnuLogViewer").PerformClick();
            return Ui.Owned<frmLog>(f);
        }

        static string[] Shown(frmLog log)
        {
            // Only visible buttons count; rows beyond the current table count are expected to be
            // hidden.
            return log.btnLogList.Where(b => b.Visible).Select(b => b.Text).ToArray();
        }

        [Fact]
        public void J9_Log_List_Shows_Each_Table_And_Updates()
        {
            Ui.Run(line =>
            {
                line.Replies[0xE0] = Tables(0, 24, 1, 120, 4, 5);
                frmLog log = Open_Log(Ui.Main(line));

                // Modes 0, 1 and 4 give the three labels; the radon-in-water row shows no record
                // count.
                Assert.Equal(new[] { "1. 2026.12.01 09:00   No:24 (Rn222)", "2. 2026.12.02 09:00   No:120 (Rn222 + Rn220)",
                    "3. 2026.12.03 09:00   (Radon In Water)" }, Shown(log));

                line.Replies[0xE0] = Tables(1, 7);
                // The one-table reply replaces the whole list after the update.
                Ui.Get<Button>(log, "btnLogUpdate").PerformClick();
                Assert.Equal(new[] { "1. 2026.12.01 09:00   No:7 (Rn222 + Rn220)" }, Shown(log));
            });
        }

        [Fact]
        public void J10_Delete_Sends_The_Index_And_Lists_One_Fewer()
        {
            Ui.Run(line =>
            {
                line.Replies[0xE0] = Tables(0, 24, 1, 120, 4, 5);
                frmLog log = Open_Log(Ui.Main(line));
                // The reply is changed before the click, so the list reloaded after deleting shows
                // two tables.
                line.Replies[0xE0] = Tables(0, 24, 4, 5);

                // Row index 1 is the second table, so the 0xE2 request carries the single byte 1.
                log.btnLogListDelete[1].PerformClick();

                Assert.Equal(new byte[] { 1 }, line.Sent(0xE2).Single());
                Assert.Equal(2, Shown(log).Length);
            });
        }

        [Fact]
        public void J11_Download_Fetches_Blocks_Of_50_And_Opens_The_Viewer()
        {
            Ui.Run(line =>
            {
                line.Replies[0xE0] = Tables(1, 60);
                // record i: 100 + i Bq, 21 degrees with the half-degree flag on odd records
                line.Answer = (cmd, data) =>
                {
                    if (cmd != 0xE1) return line.Reply(cmd, data);
                    byte[] r = data;
                    // The request's data[1] is the start record and data[3] the count; the reply
                    // echoes the request's four bytes, then adds 8 bytes per record. The assertion
                    // below expects start 0, count 50 (0x32), then start 50, count 10 (0x0A).
                    for (int i = data[1]; i < data[1] + data[3]; i++)
                        r = Line.Bytes(r, (uint)(100 + i), (byte)21, (byte)(40 + (i % 2) * 128), (ushort)1000);
                    return Line.Frame(0xE1, r);
                };
                frmMain f = Ui.Main(line);
                // Unit 0 makes the viewer show pCi/l values.
                cConf.Para.Unit = 0;
                frmLog log = Open_Log(f);
                // File > Log File Open cancelled first
                Ui.Get<ToolStripMenuItem>(f, "mnuOpen").PerformClick();

                log.btnLogList[0].PerformClick();

                Assert.Equal(new[] { "00-00-00-32", "00-32-00-0A" }, line.Sent(0xE1).Select(d => BitConverter.ToString(d)));
                // Record 1 is odd, so its humidity byte is 40 + 128 = 168; the flag bit adds half
                // a degree to 21 and leaves humidity 40.
                Assert.Equal(21.5f, cMLOG.Table[0].Temp[1]);
                Assert.Equal(40, cMLOG.Table[0].Humi[1]);
                frmViewer v = Ui.Owned<frmViewer>(log);
                ListBox rows = Ui.Get<ListBox>(v, "listResult");
                // 61 items for 60 records.
                Assert.Equal(61, rows.Items.Count);
                // Item 51 carries record 50: 100 + 50 = 150 Bq, which at 37 Bq per pCi/l is 4.05,
                // and 50 hours after 2026-12-01 09:00 is 12-03 11:00.
                Assert.Equal("51\t26.12.03 11:00      4.05", rows.Items[51]);
                Assert.Contains("Serial No : SN0000000042", Ui.Get<ListBox>(v, "listFileInfor").Items.Cast<string>());
                Assert.Contains("Data No : 60", Ui.Get<ListBox>(v, "listFileInfor").Items.Cast<string>());
            });
        }
    }
}
