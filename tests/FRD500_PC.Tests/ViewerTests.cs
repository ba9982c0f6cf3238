/*
 * Tests that drive the log viewer through the main window's menus. Each test writes sample logs
 * with cFile.Log_File_Write into the temp folder and queues names on Ui.Files before clicking an
 * open or save item. It then reads back the viewer's list boxes and ZedGraph curves. Ui.Run hands
 * each body a value that Ui.Main turns into the main form, and Ui.Owned fetches the viewer or
 * about form which that main form owns. Several files go through one queued string of quoted,
 * space-separated paths.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using nFile;
using nStruct;
using ZedGraph;
using Xunit;

namespace FRD500_PC.Tests
{
    public class ViewerTests
    {
        // a log written by the program's own writer: Bq 100, 110, ... hourly (10-minute steps in
        // radon in water, whose last row is the average)
        static string Write_Log(__MeasMode mode, string sn, int count)
        {
            __LogData d = new __LogData();
            d.INFOR.ModelName = "FRD500";
            d.INFOR.SN = sn;
            d.INFOR.MeasMode = mode;
            d.S_TIME = new DateTime(2026, 12, 1, 9, 0, 0);
            // The last time is the start plus count − 1 hours, so three rows end at 11:00, which
            // is the Last Time line the viewer shows.
            d.N_TIME = d.S_TIME.AddHours(count - 1);
            d.DataNo = count;
            for (int i = 0; i < count; i++)
            {
                d.Bq[i] = 100 + 10 * i;
                d.Temp[i] = 21.5f;
                d.Humi[i] = 40;
                d.Baro[i] = 1000;
            }
            // The file is named after the serial number, so a later call with the same sn
            // overwrites the earlier log.
            string path = Path.Combine(Path.GetTempPath(), sn + ".txt");
            cFile.Log_File_Write(path, d);
            return path;
        }

        static frmViewer Open(frmMain f, string names)
        {
            // The names are queued before the click, and the viewer returned is the one the main
            // form owns afterwards.
            Ui.Files.Enqueue(names);
            Ui.Get<ToolStripMenuItem>(f, "mnuOpen").PerformClick();
            return Ui.Owned<frmViewer>(f);
        }

        static string[] Items(frmViewer v, string list)
        {
            // Reads every line of the named list box as text, header and blank lines included.
            return Ui.Get<ListBox>(v, list).Items.Cast<string>().ToArray();
        }

        [Fact]
        public void J12_Open_Files_Shows_Information_Results_And_Curves()
        {
            Ui.Run(line =>
            {
                string normal = Write_Log(__MeasMode.eMeasMode_Normal_Rn_Only, "SN_NORMAL", 3);
                string water = Write_Log(__MeasMode.eMeasMode_Radon_In_Water, "SN_WATER", 5);
                frmMain f = Ui.Main(line);

                frmViewer v = Open(f, normal);
                // The peak of 120 is the third value, 100 + 10 × 2, and 11:00 is 09:00 plus two
                // hours.
                Assert.Equal(new[] { normal, "Model Name : FRD500", "Serial No : SN_NORMAL", "Meas Mode : Rn222", "Start Time : 2026.12.01 09:00:00",
                    "Last Time : 2026.12.01 11:00:00", "Peak Value: 120 Bq/m^3", "Data No : 3" }, Items(v, "listFileInfor"));
                Assert.Equal(new[] { "No\tDate Time\t\t [Bq/m^3]", "1\t26.12.01 09:00      100", "2\t26.12.01 10:00      110",
                    "3\t26.12.01 11:00      120" }, Items(v, "listResult"));
                v.Close();

                v = Open(f, water);
                // Five values were written, but only four rows are listed, 10 minutes apart; the
                // fifth value, 140, appears as the average line after a blank line.
                Assert.Equal(new[] { "No\tDate Time\t\t [Bq/m^3]", "1\t26.12.01 09:00      100", "2\t26.12.01 09:10      110",
                    "3\t26.12.01 09:20      120", "4\t26.12.01 09:30      130", "", "\t\t  Avgerage : 140" }, Items(v, "listResult"));
                v.Close();

                v = Open(f, "\"" + normal + "\" \"" + water + "\"");
                // With two files the info list holds only the serial numbers, numbered in the
                // order the paths were given.
                Assert.Equal(new[] { "Serial No", "1 : SN_NORMAL", "2 : SN_WATER" }, Items(v, "listFileInfor"));
                ZedGraphControl zg = Ui.Get<ZedGraphControl>(v, "zg1");
                Assert.Equal(2, zg.GraphPane.CurveList.Count);
                // the hovered point's value comes from its own file
                ZedGraphControl.PointValueHandler hover = Ui.Get<ZedGraphControl.PointValueHandler>(zg, "PointValueEvent");
                // Curve 1 is the water log, and index 4 gives point [5]: 100 + 10 × 4 = 140 Bq, at
                // 09:00 plus four hours, 13:00.
                Assert.Equal("[5] 26.12.01 13:00, 140 [Bq/m^3]", hover(zg, zg.GraphPane, zg.GraphPane.CurveList[1], 4));
                v.Close();

                // more files than the graph has colours
                v = Open(f, string.Join(" ", Enumerable.Range(1, 14).Select(i => "\"" + Write_Log(__MeasMode.eMeasMode_Normal_Rn_Only, "SN_MANY" + i, 2) + "\"")));
                // Fourteen files still give fourteen curves.
                Assert.Equal(14, Ui.Get<ZedGraphControl>(v, "zg1").GraphPane.CurveList.Count);
            });
        }

        [Fact]
        public void J13_Save_As_Writes_The_Log_That_Opens_Again_The_Same()
        {
            Ui.Run(line =>
            {
                // A fresh GUID keeps the save target unique, and the file is deleted at the end of
                // the test.
                string saved = Path.Combine(Path.GetTempPath(), "frd_saved_" + Guid.NewGuid().ToString("N") + ".txt");
                frmViewer v = Open(Ui.Main(line), Write_Log(__MeasMode.eMeasMode_Normal_Rn_Th, "SN_SAVE", 30));
                string[] shown = Items(v, "listResult");

                Ui.Messages.Clear();
                Ui.Files.Enqueue(saved);
                Ui.Get<ToolStripMenuItem>(v, "saveAsToolStripMenuItem").PerformClick();
                // The single message expected names the saved file after the serial number and the
                // log's start date and time.
                Assert.Equal("SN_SAVE_20261201_090000.txt", Ui.Messages.Single());

                Ui.Files.Enqueue(saved);
                // Reopening the saved file in the same viewer must reproduce the earlier result
                // rows, and the file must keep the Rn_Th mode.
                Ui.Get<ToolStripMenuItem>(v, "openToolStripMenuItem").PerformClick();
                Assert.Equal(saved, Items(v, "listFileInfor")[0]);
                Assert.Equal(shown, Items(v, "listResult"));
                Assert.Equal(__MeasMode.eMeasMode_Normal_Rn_Th, cFile.Log_File_Read(saved).INFOR.MeasMode);
                File.Delete(saved);
            });
        }

        [Fact]
        public void J14_Unit_And_Shape_Options_Redraw()
        {
            Ui.Run(line =>
            {
                frmMain f = Ui.Main(line);
                string unit = Write_Log(__MeasMode.eMeasMode_Normal_Rn_Only, "SN_UNIT", 2);
                frmViewer v = Open(f, unit);
                GraphPane pane = Ui.Get<ZedGraphControl>(v, "zg1").GraphPane;

                Ui.Get<ToolStripMenuItem>(v, "sel_Unit_pCi").PerformClick();
                // Index 2 is the second data row after the header; 110 Bq/m^3 divided by 37 is
                // 2.9729…, shown as 2.97.
                Assert.Equal("2\t26.12.01 10:00      2.97", Items(v, "listResult")[2]);
                // Index 6 is the peak line, and the peak here is 110, the second of two values,
                // converted the same way.
                Assert.Equal("Peak Value: 2.97 pCi/L", Items(v, "listFileInfor")[6]);
                Assert.Equal("pCi/L", pane.YAxis.Title.Text);
                // The plotted point is converted too, and it is compared to four decimal places.
                Assert.Equal(110 / 37.0, pane.CurveList[0].Points[1].Y, 4);

                Ui.Get<ToolStripMenuItem>(v, "sel_Unit_Bq").PerformClick();
                Assert.Equal("2\t26.12.01 10:00      110", Items(v, "listResult")[2]);
                // Switching back to Bq restores the whole-number value, and the default symbol is
                // a square.
                Assert.Equal(SymbolType.Square, ((LineItem)pane.CurveList[0]).Symbol.Type);

                Ui.Get<ToolStripMenuItem>(v, "chkShape2").PerformClick();
                Assert.Equal(SymbolType.None, ((LineItem)pane.CurveList[0]).Symbol.Type);
                v.Close();

                // a cut log whose count runs past its rows and the arrays opens empty beside a good one
                string cut = Write_Log(__MeasMode.eMeasMode_Normal_Rn_Only, "SN_CUT", 2);
                // Raising the stored count to 1500 leaves the file with only two rows.
                File.WriteAllText(cut, File.ReadAllText(cut).Replace("Data No:\t2", "Data No:\t1500"));
                v = Open(f, "\"" + cut + "\" \"" + unit + "\"");
                Ui.Get<ToolStripMenuItem>(v, "chkShape2").PerformClick();
                pane = Ui.Get<ZedGraphControl>(v, "zg1").GraphPane;
                // The cut log's curve has no points, while the good log keeps both of its two.
                Assert.Equal(new[] { 0, 2 }, pane.CurveList.Select(c => c.Points.Count));
            });
        }

        [Fact]
        public void J16_About_Shows_The_Title_And_Brings_The_Main_Window_Back()
        {
            Ui.Run(line =>
            {
                frmMain f = Ui.Main(line);
                Ui.Get<ToolStripMenuItem>(f, "aboutToolStripMenuItem").PerformClick();
                frmAbout about = Ui.Owned<frmAbout>(f);

                // While the about form is open the main form stays hidden, and pressing OK shows
                // it again.
                Assert.False(f.Visible);
                Assert.Equal(f.Text, Ui.Text(about, "labTitle"));
                Ui.Get<Button>(about, "btnOK").PerformClick();
                Assert.True(f.Visible);
            });
        }
    }
}
