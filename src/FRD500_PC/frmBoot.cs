/*
 * Sends a firmware image file to the device over the serial link through cRS232. Opening a file
 * loads it with cFile.FileOpen into cData and enables Upgrade. Upgrade then runs a fixed order of
 * DFU commands: enter the bootloader, announce the image size, send the image in 1024-byte blocks,
 * mark the end and query the size received. The first command that returns false ends the upgrade
 * with a message naming its step. The device is reset only when cMeas.DFU.ReceivedSize, read after
 * the query, equals the size sent.
 */
namespace FRD500_PC
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using nRS232;
    using nStruct;
    using nFile;

    public class frmBoot : Form
    {
        private Button btnFileOpen;
        private Button btnUpgrade;
        private Label labFile;
        private ProgressBar processUpgrade;
        private OpenFileDialog openDlg;

        // Blocks of 1024 bytes fit the 4096-byte frame buffer and go out within the 500 ms
        // write timeout at 57600 bps.
        const int BLOCK_SIZE = 1024;

        public frmBoot()
        {
            this.InitializeComponent();
        }

        private void btnFileOpen_Click(object sender, EventArgs e)
        {
            openDlg.Title = "F/W File Open ...";
            openDlg.Filter = "(*.bin)|*.bin|(*.*)|*.*";
            openDlg.FileName = "";

            // A cancelled dialog or an empty name leaves the previous file and the Upgrade button
            // as they were.
            if (openDlg.ShowDialog() == DialogResult.OK && openDlg.FileName != "")
            {
                cFile.FileOpen(openDlg.FileName);
                labFile.Text = string.Format("{0} ({1} bytes)", cData.FileName, cData.size);
                // Upgrade starts disabled, so it can run only after a file has been loaded into
                // cData.
                btnUpgrade.Enabled = true;
            }
        }

        private void btnUpgrade_Click(object sender, EventArgs e)
        {
            byte[] sndBuf = new byte[BLOCK_SIZE];

            // These are cleared before the first command, so that flags and sizes left from an
            // earlier upgrade cannot satisfy the checks below.
            cMeas.DFU.SendSize = (UInt32)cData.size;
            cMeas.DFU.ReceivedSize = 0;
            cData.IsDeviceReady = false;
            processUpgrade.Value = 0;

            // 1. bootloader; the device's ready reply sets IsDeviceReady
            if (cRS232.RS232Command_DFU(cRS232.CMD.CMD_BOOTLOADER_SET, 3000) == false || cData.IsDeviceReady == false)
            {
                Upgrade_Error("Bootloader Set");
                return;
            }

            // 2. image size
            if (cRS232.RS232Command_DFU(cRS232.CMD.CMD_BL_DataSize_Set, 4, BitConverter.GetBytes(cMeas.DFU.SendSize), 3000) == false)
            {
                Upgrade_Error("Data Size Set");
                return;
            }

            // 3. image
            for (int pos = 0; pos < cData.size; pos += BLOCK_SIZE)
            {
                // The last block may be short. With a 2500-byte image the blocks are 1024, 1024
                // and 452 bytes, and the bar shows 40, 81 and 100 percent. size goes with the
                // buffer because past a short block's end the reused buffer still holds the
                // previous block's bytes.
                int size = Math.Min(BLOCK_SIZE, cData.size - pos);
                Array.Copy(cData.rData, pos, sndBuf, 0, size);

                if (cRS232.RS232Command_DFU(cRS232.CMD.CMD_BL_DataSend, size, sndBuf, 3000) == false)
                {
                    Upgrade_Error("Data Send");
                    return;
                }
                processUpgrade.Value = ((pos + size) * 100) / cData.size;
            }

            // 4. end of image
            if (cRS232.RS232Command_DFU(cRS232.CMD.CMD_BL_DataSend_Done, 3000) == false)
            {
                Upgrade_Error("Data Send Done");
                return;
            }

            // 5. size the device received
            if (cRS232.RS232Command_DFU(cRS232.CMD.CMD_BL_DataSize_Query, 3000) == false)
            {
                Upgrade_Error("Data Size Query");
                return;
            }

            // 6. done only when the device received the whole image
            if (cMeas.DFU.ReceivedSize == cMeas.DFU.SendSize)
            {
                // The reset is sent only after a full match; a mismatch reports both sizes and
                // leaves the device without a reset.
                cRS232.RS232Command(cRS232.CMD.CMD_SYSTEM_RESET);
                MessageBox.Show("F/W Upgrade O.K.");
            }
            else
                MessageBox.Show(string.Format("F/W Upgrade Error : sent {0} bytes, device received {1} bytes", cMeas.DFU.SendSize, cMeas.DFU.ReceivedSize), "Error Message!");
        }

        private void Upgrade_Error(string step)
        {
            MessageBox.Show(string.Format("F/W Upgrade Error : no answer to {0}", step), "Error Message!");
        }

        /// <summary>
        /// Makes the owner visible again, so this form must be shown with a frmMain as its owner.
        /// </summary>
        private void frmBoot_FormClosed(object sender, FormClosedEventArgs e)
        {
            (this.Owner as frmMain).Visible = true;
        }

        private void InitializeComponent()
        {
            this.btnFileOpen = new System.Windows.Forms.Button();
            this.btnUpgrade = new System.Windows.Forms.Button();
            this.labFile = new System.Windows.Forms.Label();
            this.processUpgrade = new System.Windows.Forms.ProgressBar();
            this.openDlg = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // btnFileOpen
            // 
            this.btnFileOpen.Location = new System.Drawing.Point(12, 12);
            this.btnFileOpen.Name = "btnFileOpen";
            this.btnFileOpen.Size = new System.Drawing.Size(120, 40);
            this.btnFileOpen.TabIndex = 0;
            this.btnFileOpen.Text = "F/W File Open";
            this.btnFileOpen.UseVisualStyleBackColor = true;
            this.btnFileOpen.Click += new System.EventHandler(this.btnFileOpen_Click);
            // 
            // labFile
            // 
            this.labFile.Location = new System.Drawing.Point(140, 12);
            this.labFile.Name = "labFile";
            this.labFile.Size = new System.Drawing.Size(290, 40);
            this.labFile.TabIndex = 1;
            this.labFile.Text = "No file";
            this.labFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // processUpgrade
            // 
            this.processUpgrade.Location = new System.Drawing.Point(12, 62);
            this.processUpgrade.Name = "processUpgrade";
            this.processUpgrade.Size = new System.Drawing.Size(418, 21);
            this.processUpgrade.TabIndex = 2;
            // 
            // btnUpgrade
            // 
            this.btnUpgrade.Enabled = false;
            this.btnUpgrade.Location = new System.Drawing.Point(12, 93);
            this.btnUpgrade.Name = "btnUpgrade";
            this.btnUpgrade.Size = new System.Drawing.Size(418, 40);
            this.btnUpgrade.TabIndex = 3;
            this.btnUpgrade.Text = "Upgrade";
            this.btnUpgrade.UseVisualStyleBackColor = true;
            this.btnUpgrade.Click += new System.EventHandler(this.btnUpgrade_Click);
            // 
            // frmBoot
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(442, 145);
            this.Controls.Add(this.btnFileOpen);
            this.Controls.Add(this.labFile);
            this.Controls.Add(this.processUpgrade);
            this.Controls.Add(this.btnUpgrade);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frmBoot";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "F/W Upgrade";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmBoot_FormClosed);
            this.ResumeLayout(false);

        }
    }
}
