/*
 * Tests for the parameter setup and firmware upgrade windows, each opened from the main window's
 * menu. The setup test edits controls, checks the 0x11 request bytes and the message shown, then
 * makes the simulated device ignore 0x11 to check the no-answer message. The upgrade test replaces
 * Answer with a small device model that collects 0xF1 data and reports its count on 0xF3, so a
 * short count can be injected through lost.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace FRD500_PC.Tests
{
    public class SetupBootTests
    {
        [Fact]
        public void J8_Parameter_Setup_Sends_The_Edited_Values()
        {
            Ui.Run(line =>
            {
                frmMain f = Ui.Main(line);
                Ui.Get<ToolStripMenuItem>(f, "mnuParameterSetup").PerformClick();
                frmSetup setup = Ui.Owned<frmSetup>(f);
                // The pause lets the form fill its controls from the device parameters, so the
                // pump value shows the 3 from Para.
                Ui.Pump(300);
                Assert.Equal(3, Ui.Get<NumericUpDown>(setup, "numSNIFF_Rn_Pump").Value);

                Ui.Get<ComboBox>(setup, "cmbUnit").SelectedIndex = 1;
                Ui.Get<NumericUpDown>(setup, "numSNIFF_Rn_Pump").Value = 7;
                Ui.Get<CheckBox>(setup, "chkBUZZER").Checked = false;
                // The count taken before the click shows that setup queries 0x12 once more
                // afterwards.
                int queries = line.Sent(0x12).Length;
                Ui.Get<Button>(setup, "btnSetup").PerformClick();

                // The whole 0x11 data layout is fixed here, including the edited pump value 7.
                Assert.Equal(new byte[] { 1, 1, 0, 0, 7, 5, 5, 5, 1 }, line.Sent(0x11).Single());
                Assert.Equal(queries + 1, line.Sent(0x12).Length);
                Assert.Equal("Parameter Setup O.K.", Ui.Messages.Last());

                // a device that does not answer
                Ui.Pump(300);
                // Null means the reader writes no reply to 0x11, while other commands are still
                // answered.
                line.Answer = (cmd, data) => cmd == 0x11 ? null : line.Reply(cmd, data);
                Ui.Get<Button>(setup, "btnSetup").PerformClick();
                Assert.Equal("Parameter Setup Error : no answer from the device", Ui.Messages.Last());

                setup.Close();
                Assert.True(f.Visible);
            });
        }

        [Fact]
        public void J15_Firmware_Upgrade_Sends_The_Image_And_Checks_The_Size()
        {
            Ui.Run(line =>
            {
                // 2500 bytes of i × 7 mod 256, so a wrong order or a lost chunk changes the
                // content.
                byte[] image = Enumerable.Range(0, 2500).Select(i => (byte)(i * 7)).ToArray();
                string file = Path.Combine(Path.GetTempPath(), "frd_fw.bin");
                File.WriteAllBytes(file, image);
                List<byte> received = new List<byte>();
                int lost = 0;
                // The model acknowledges 0xFB with 0xF5 and 0xF0, 0xF1 and 0xF2 with 0xF4. 0xF0
                // clears the collected data, and 0xF3 returns the collected count minus lost as a
                // uint.
                line.Answer = (cmd, data) =>
                {
                    switch (cmd)
                    {
                        case 0xFB: return Line.Frame(0xF5, new byte[0]);
                        case 0xF0: received.Clear(); return Line.Frame(0xF4, new byte[0]);
                        case 0xF1: received.AddRange(data); return Line.Frame(0xF4, new byte[0]);
                        case 0xF2: return Line.Frame(0xF4, new byte[0]);
                        case 0xF3: return Line.Frame(0xF3, BitConverter.GetBytes((uint)(received.Count - lost)));
                    }
                    return line.Reply(cmd, data);
                };
                frmMain f = Ui.Main(line);
                Ui.Get<ToolStripMenuItem>(f, "fWUpgradeToolStripMenuItem").PerformClick();
                frmBoot boot = Ui.Owned<frmBoot>(f);

                // The queued name is typed into the file dialog by Ui's timer.
                Ui.Files.Enqueue(file);
                Ui.Get<Button>(boot, "btnFileOpen").PerformClick();
                Assert.Equal("frd_fw.bin (2500 bytes)", Ui.Text(boot, "labFile"));
                Ui.Get<Button>(boot, "btnUpgrade").PerformClick();

                // 2500 = 0x09C4, sent as a little-endian uint.
                Assert.Equal(new byte[] { 0xC4, 0x09, 0, 0 }, line.Sent(0xF0).Single());
                // 1024 + 1024 + 452 = 2500, so the image goes in 1024-byte chunks.
                Assert.Equal(new[] { 1024, 1024, 452 }, line.Sent(0xF1).Select(d => d.Length));
                Assert.Equal(image, received);
                Assert.Equal("F/W Upgrade O.K.", Ui.Messages.Last());
                // After a successful upgrade, 0xFD is sent once.
                Assert.True(Ui.Until(() => line.Sent(0xFD).Length == 1));

                // The device now reports 2499 bytes, one fewer than were sent.
                lost = 1;
                Ui.Get<Button>(boot, "btnUpgrade").PerformClick();
                Assert.Equal("F/W Upgrade Error : sent 2500 bytes, device received 2499 bytes", Ui.Messages.Last());
                // Still one 0xFD request, so the failed upgrade sends none.
                Assert.Single(line.Sent(0xFD));

                boot.Close();
                Assert.True(f.Visible);
            });
        }
    }
}
