/*
 * Main window tests, each run by Ui.Run against a fresh simulated line. They cover restoring the
 * saved port and connecting at start-up, finding ports, connect and disconnect, results for
 * several measurement modes, automatic status polling, start and stop, setting the clock, and
 * exit. Reply bodies in line.Replies are swapped between clicks, and the reader answers the next
 * request with whatever is there. Assertions wait with Ui.Until where the reply or the UI update
 * comes in later.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using nReg;
using nRS232;
using nStruct;
using Xunit;

namespace FRD500_PC.Tests
{
    public class MainTests
    {
        [Fact]
        public void J1_Start_Puts_Back_The_Saved_Port_And_Connects()
        {
            Ui.Run(line =>
            {
                frmMain f = Ui.Main(line);

                Assert.Equal(line.Port, Ui.Get<ToolStripComboBox>(f, "cmbComPort").Text);
                Assert.Equal(line.Port + " Connect O.K.", Ui.Get<ToolStripStatusLabel>(f, "labComStatus").Text);
            });
        }

        [Fact]
        public void J2_Find_Port_Lists_A_New_Serial_Device()
        {
            // Run's line is not used here; the test makes its own line at a /dev/ttyUSB path so
            // the port search can find it. Next(50, 99) gives 50 to 98.
            Ui.Run(unused =>
            {
                frmMain f = new frmMain();
                f.Show();
                ToolStripComboBox ports = Ui.Get<ToolStripComboBox>(f, "cmbComPort");
                using (Line line = new Line("/dev/ttyUSB" + new Random().Next(50, 99)))
                {
                    Assert.DoesNotContain(line.Port, ports.Items.Cast<string>());
                    Ui.Get<ToolStripButton>(f, "btnFindPort").PerformClick();

                    Assert.Contains(line.Port, ports.Items.Cast<string>());
                }
            });
        }

        [Fact]
        public void J3_Connect_Shows_The_Device_And_Disconnect_Closes()
        {
            Ui.Run(line =>
            {
                // Mode 1 should give the Rn222+Rn220 label.
                line.Replies[0x12] = Line.Para(1, 0);
                frmMain f = Ui.Main(line);
                ToolStripSplitButton connect = Ui.Get<ToolStripSplitButton>(f, "btnUartConnect");

                Assert.Equal("FRD500(V1.02 )", Ui.Text(f, "labDeviceFW"));
                Assert.Equal("SN : SN0000000042", Ui.Text(f, "labSerialNo"));
                Assert.Equal("Measurement (Rn222+Rn220)", Ui.Text(f, "labMeasMode"));
                Assert.True(Ui.Get<Button>(f, "btnStart").Enabled);

                // A click while connected disconnects, closing the port and disabling Start.
                connect.PerformButtonClick();
                Assert.False(cRS232.msc.IsOpen);
                Assert.False(Ui.Get<Button>(f, "btnStart").Enabled);

                // A path that cannot be opened; the status text puts the name and "Error..."
                // together with no space.
                Ui.Get<ToolStripComboBox>(f, "cmbComPort").Text = "/dev/null/none";
                connect.PerformButtonClick();
                Assert.Equal("/dev/null/none" + "Error...", Ui.Get<ToolStripStatusLabel>(f, "labComStatus").Text);
                Assert.False(Ui.Get<ToolStripMenuItem>(f, "mnuLogViewer").Enabled);
            });
        }

        [Fact]
        public void J4_Result_Query_Shows_Normal_And_Radon_In_Water_Results()
        {
            Ui.Run(line =>
            {
                frmMain f = Ui.Main(line);
                Button result = Ui.Get<Button>(f, "btnResult");

                line.Replies[0x12] = Line.Para(0, 0);
                // Unit 0 shows pCi/l: 370 Bq / 37 = 10.0.
                line.Replies[0x15] = Line.Status(0, Line.Normal(370));
                result.PerformClick();
                Assert.True(Ui.Until(() => Ui.Text(f, "labResult") == "10.0"));
                Assert.Contains("Proc. Time > 0d 01:02:03", Ui.Text(f, "labResult2"));
                Assert.Contains("Peak  : 10.0", Ui.Text(f, "labResult2"));
                Assert.Equal("pCi/l", Ui.Text(f, "labUnit"));

                // radon in water: measuring, two 10-minute values, final 370 Bq
                line.Replies[0x12] = Line.Para(4, 1);
                // Mode 4 body: two bytes, the two 10-minute values 74 and 111, then the final 370;
                // with unit 1 the result shows 370 unconverted.
                line.Replies[0x15] = Line.Status(4, Line.Bytes((byte)3, (byte)2, 74u, 111u, 370u));
                result.PerformClick();
                Assert.True(Ui.Until(() => Ui.Text(f, "labResult") == "370"));
                Assert.Equal("Radon in Water", Ui.Text(f, "labMeasMode"));
                Assert.Contains("Measuring\n\n74\n111\n", Ui.Text(f, "labResult2"));
                Assert.Equal("Bq/m3", Ui.Text(f, "labUnit"));

                line.Replies[0x12] = Line.Para(5, 0);
                line.Replies[0x15] = Line.Status(5, Line.Normal(0));
                result.PerformClick();
                Assert.True(Ui.Until(() => Ui.Text(f, "labResult") == "58"));
                Assert.Equal("Min.", Ui.Text(f, "labUnit"));

                // a frame whose size doesn't fit the receive buffer; the next reply still comes in
                byte[] bad = new byte[65540];
                // A size field of 0xFFFF claims 65535 data bytes, so 1 + 1 + 2 + 65535 + 1 = 65540
                // bytes form exactly one frame of zeros with a zero checksum byte. It is written
                // straight to tx, without Write's pacing.
                bad[0] = 0x02; bad[1] = 0x15; bad[2] = 0xFF; bad[3] = 0xFF;
                Ui.Get<System.IO.FileStream>(line, "tx").Write(bad, 0, bad.Length);
                line.Replies[0x12] = Line.Para(0, 0);
                line.Replies[0x15] = Line.Status(0, Line.Normal(74));
                result.PerformClick();
                // 74 / 37 = 2.00 confirms that the reply after the oversized frame was parsed.
                Assert.True(Ui.Until(() => Ui.Text(f, "labResult") == "2.00"));
            });
        }

        [Fact]
        public void J5_Auto_Query_Polls_Status_Every_Two_Seconds()
        {
            Ui.Run(line =>
            {
                frmMain f = Ui.Main(line);
                line.Replies[0x15] = Line.Status(0, Line.Normal(74));
                Ui.Get<CheckBox>(f, "chkAutoQuery").Checked = true;
                Assert.True(Ui.Until(() => Ui.Text(f, "labResult") == "2.00"));

                int polls = line.Sent(0x15).Length;
                line.Replies[0x15] = Line.Status(0, Line.Normal(111));
                Ui.Pump(4500);
                // At one poll every two seconds, 4.5 s allows two or three polls; 111 / 37 shows
                // as 3.00.
                Assert.InRange(line.Sent(0x15).Length - polls, 2, 3);
                Assert.Equal("3.00", Ui.Text(f, "labResult"));

                Ui.Get<CheckBox>(f, "chkAutoQuery").Checked = false;
                polls = line.Sent(0x15).Length;
                Ui.Pump(2500);
                // With polling off, no 0x15 request is sent in 2.5 s.
                Assert.Equal(polls, line.Sent(0x15).Length);
            });
        }

        [Fact]
        public void J6_Run_Starts_And_Stops_And_The_Button_Blinks()
        {
            Ui.Run(line =>
            {
                // A run byte of 0 reports the device as stopped.
                line.Replies[0x15] = Line.Status(0, Line.Normal(37), 0);
                frmMain f = Ui.Main(line);
                Button run = Ui.Get<Button>(f, "btnStart");

                run.PerformClick();
                Assert.Equal(new byte[] { 1 }, line.Sent(0x10).Single());
                // After Start, status polling follows without any more clicks.
                Assert.True(Ui.Until(() => line.Sent(0x15).Length >= 3));

                // The default run byte of 1 reports the device as running, and the button should
                // then turn red and back to black.
                line.Replies[0x15] = Line.Status(0, Line.Normal(37));
                Ui.Get<Button>(f, "btnResult").PerformClick();
                Assert.True(Ui.Until(() => run.ForeColor == Color.Red, 3000));
                Assert.True(Ui.Until(() => run.ForeColor == Color.Black, 2000));

                run.PerformClick();
                Assert.Equal(new byte[] { 0 }, line.Sent(0x10).Last());
                // Two message boxes came up during the test, and the timer answered each with Yes.
                Assert.Equal(2, Ui.Messages.Count);
            });
        }

        [Fact]
        public void J7_RTC_Setup_Sends_The_PC_Time()
        {
            Ui.Run(line =>
            {
                frmMain f = Ui.Main(line);
                Ui.Get<ToolStripMenuItem>(f, "rTCSetupToolStripMenuItem").PerformClick();

                Assert.True(Ui.Until(() => line.Sent(0x13).Length == 1));
                byte[] t = line.Sent(0x13)[0];
                // Bytes 0–5 are the year after 2000, month, day, hour, minute and second; the time
                // must be within 3 s of now.
                DateTime sent = new DateTime(2000 + t[0], t[1], t[2], t[3], t[4], t[5]);
                Assert.InRange((DateTime.Now - sent).TotalSeconds, 0, 3);
            });
        }

        [Fact]
        public void J17_Exit_Disconnects_And_Saves_The_Port()
        {
            Ui.Run(line =>
            {
                frmMain f = Ui.Main(line);
                // A different port is saved first, so the read at the end shows that exit saved
                // line.Port again; the in-memory name is then put back.
                cConf.COM_PORT_NAME = "COM9";
                cReg.Registry_Write();
                cConf.COM_PORT_NAME = line.Port;

                Ui.Get<ToolStripMenuItem>(f, "exitToolStripMenuItem").PerformClick();

                Assert.True(Ui.Until(() => line.Sent(0x02).Length == 1));
                Assert.Equal(new byte[] { 0 }, line.Sent(0x02)[0]);
                Assert.False(cRS232.msc.IsOpen);
                cConf.COM_PORT_NAME = "";
                cReg.Registry_Read();
                Assert.Equal(line.Port, cConf.COM_PORT_NAME);
            });
        }
    }
}
