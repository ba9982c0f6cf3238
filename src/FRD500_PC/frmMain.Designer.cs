namespace FRD500_PC
{
    partial class frmMain
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.mnu = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuLogViewer = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuParameterSetup = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuControl = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuchkDeviceConnect = new System.Windows.Forms.ToolStripMenuItem();
            this.rTCSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.fWUpgradeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.labComStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.cmbComPort = new System.Windows.Forms.ToolStripComboBox();
            this.btnFindPort = new System.Windows.Forms.ToolStripButton();
            this.btnUartConnect = new System.Windows.Forms.ToolStripSplitButton();
            this.processDownload = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.labUnit = new System.Windows.Forms.Label();
            this.labDeviceFW = new System.Windows.Forms.Label();
            this.btnStart = new System.Windows.Forms.Button();
            this.chkAutoQuery = new System.Windows.Forms.CheckBox();
            this.btnResult = new System.Windows.Forms.Button();
            this.labSerialNo = new System.Windows.Forms.Label();
            this.labResult2 = new System.Windows.Forms.Label();
            this.labMeasMode = new System.Windows.Forms.Label();
            this.labResult = new System.Windows.Forms.Label();
            this.openDlg = new System.Windows.Forms.OpenFileDialog();
            this.saveDlg = new System.Windows.Forms.SaveFileDialog();
            this.tmRS232 = new System.Windows.Forms.Timer(this.components);
            this.tmControl = new System.Windows.Forms.Timer(this.components);
            this.tmStart = new System.Windows.Forms.Timer(this.components);
            this.mnu.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mnu
            // 
            this.mnu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.mnuLogViewer,
            this.mnuParameterSetup,
            this.aboutToolStripMenuItem,
            this.mnuControl});
            this.mnu.Location = new System.Drawing.Point(0, 0);
            this.mnu.Name = "mnu";
            this.mnu.Size = new System.Drawing.Size(610, 24);
            this.mnu.TabIndex = 1;
            this.mnu.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuOpen,
            this.toolStripMenuItem1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // mnuOpen
            // 
            this.mnuOpen.Name = "mnuOpen";
            this.mnuOpen.Size = new System.Drawing.Size(149, 22);
            this.mnuOpen.Text = "Log File &Open";
            this.mnuOpen.Click += new System.EventHandler(this.mnuOpen_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(146, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // mnuLogViewer
            // 
            this.mnuLogViewer.Enabled = false;
            this.mnuLogViewer.Name = "mnuLogViewer";
            this.mnuLogViewer.Size = new System.Drawing.Size(79, 20);
            this.mnuLogViewer.Text = "&Log Viewer";
            this.mnuLogViewer.Click += new System.EventHandler(this.logViewerToolStripMenuItem_Click);
            // 
            // mnuParameterSetup
            // 
            this.mnuParameterSetup.Enabled = false;
            this.mnuParameterSetup.Name = "mnuParameterSetup";
            this.mnuParameterSetup.Size = new System.Drawing.Size(108, 20);
            this.mnuParameterSetup.Text = "&Parameter Setup";
            this.mnuParameterSetup.Click += new System.EventHandler(this.setupToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(52, 20);
            this.aboutToolStripMenuItem.Text = "&About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // mnuControl
            // 
            this.mnuControl.Checked = true;
            this.mnuControl.CheckOnClick = true;
            this.mnuControl.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuControl.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuchkDeviceConnect,
            this.rTCSetupToolStripMenuItem,
            this.toolStripMenuItem2,
            this.fWUpgradeToolStripMenuItem});
            this.mnuControl.Enabled = false;
            this.mnuControl.Name = "mnuControl";
            this.mnuControl.Size = new System.Drawing.Size(59, 20);
            this.mnuControl.Text = "Control";
            // 
            // mnuchkDeviceConnect
            // 
            this.mnuchkDeviceConnect.Checked = true;
            this.mnuchkDeviceConnect.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuchkDeviceConnect.Name = "mnuchkDeviceConnect";
            this.mnuchkDeviceConnect.Size = new System.Drawing.Size(159, 22);
            this.mnuchkDeviceConnect.Text = "Device Connect";
            this.mnuchkDeviceConnect.Click += new System.EventHandler(this.mnuchkDeviceConnect_Click);
            // 
            // rTCSetupToolStripMenuItem
            // 
            this.rTCSetupToolStripMenuItem.Name = "rTCSetupToolStripMenuItem";
            this.rTCSetupToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.rTCSetupToolStripMenuItem.Text = "RTC Setup";
            this.rTCSetupToolStripMenuItem.Click += new System.EventHandler(this.rTCSetupToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(156, 6);
            // 
            // fWUpgradeToolStripMenuItem
            // 
            this.fWUpgradeToolStripMenuItem.Name = "fWUpgradeToolStripMenuItem";
            this.fWUpgradeToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.fWUpgradeToolStripMenuItem.Text = "F/W Upgrade";
            this.fWUpgradeToolStripMenuItem.Click += new System.EventHandler(this.fWUpgradeToolStripMenuItem_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.labComStatus,
            this.cmbComPort,
            this.btnFindPort,
            this.btnUartConnect,
            this.processDownload,
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 459);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(610, 23);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // labComStatus
            // 
            this.labComStatus.Name = "labComStatus";
            this.labComStatus.Size = new System.Drawing.Size(35, 18);
            this.labComStatus.Text = "COM";
            // 
            // cmbComPort
            // 
            this.cmbComPort.Name = "cmbComPort";
            this.cmbComPort.Size = new System.Drawing.Size(121, 23);
            // 
            // btnFindPort
            // 
            this.btnFindPort.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnFindPort.Image = ((System.Drawing.Image)(resources.GetObject("btnFindPort.Image")));
            this.btnFindPort.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFindPort.Name = "btnFindPort";
            this.btnFindPort.Size = new System.Drawing.Size(60, 21);
            this.btnFindPort.Text = "Find Port";
            this.btnFindPort.Click += new System.EventHandler(this.btnFindPort_Click);
            // 
            // btnUartConnect
            // 
            this.btnUartConnect.AutoSize = false;
            this.btnUartConnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnUartConnect.Image = ((System.Drawing.Image)(resources.GetObject("btnUartConnect.Image")));
            this.btnUartConnect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnUartConnect.Name = "btnUartConnect";
            this.btnUartConnect.Size = new System.Drawing.Size(80, 21);
            this.btnUartConnect.Text = "Connect";
            this.btnUartConnect.ButtonClick += new System.EventHandler(this.btnUartConnect_ButtonClick);
            // 
            // processDownload
            // 
            this.processDownload.Name = "processDownload";
            this.processDownload.Size = new System.Drawing.Size(100, 17);
            this.processDownload.Visible = false;
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Overflow = System.Windows.Forms.ToolStripItemOverflow.Always;
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(297, 18);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.Text = "2020@Copyright DaltaNex";
            this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labUnit
            // 
            this.labUnit.BackColor = System.Drawing.Color.Black;
            this.labUnit.Font = new System.Drawing.Font("굴림", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.labUnit.ForeColor = System.Drawing.Color.Yellow;
            this.labUnit.Location = new System.Drawing.Point(522, 97);
            this.labUnit.Name = "labUnit";
            this.labUnit.Size = new System.Drawing.Size(82, 96);
            this.labUnit.TabIndex = 160;
            this.labUnit.Text = "Unit";
            this.labUnit.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labDeviceFW
            // 
            this.labDeviceFW.BackColor = System.Drawing.Color.Black;
            this.labDeviceFW.Font = new System.Drawing.Font("굴림", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.labDeviceFW.ForeColor = System.Drawing.Color.Lime;
            this.labDeviceFW.Location = new System.Drawing.Point(6, 24);
            this.labDeviceFW.Name = "labDeviceFW";
            this.labDeviceFW.Size = new System.Drawing.Size(295, 66);
            this.labDeviceFW.TabIndex = 159;
            this.labDeviceFW.Text = "FRD500V1";
            this.labDeviceFW.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnStart
            // 
            this.btnStart.Enabled = false;
            this.btnStart.Font = new System.Drawing.Font("굴림", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.btnStart.Location = new System.Drawing.Point(432, 385);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(171, 66);
            this.btnStart.TabIndex = 155;
            this.btnStart.Text = "RUN";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // chkAutoQuery
            // 
            this.chkAutoQuery.AutoSize = true;
            this.chkAutoQuery.Enabled = false;
            this.chkAutoQuery.Location = new System.Drawing.Point(312, 435);
            this.chkAutoQuery.Name = "chkAutoQuery";
            this.chkAutoQuery.Size = new System.Drawing.Size(83, 16);
            this.chkAutoQuery.TabIndex = 144;
            this.chkAutoQuery.Text = "AutoQuery";
            this.chkAutoQuery.UseVisualStyleBackColor = true;
            this.chkAutoQuery.CheckedChanged += new System.EventHandler(this.chkAutoQuery_CheckedChanged);
            // 
            // btnResult
            // 
            this.btnResult.Enabled = false;
            this.btnResult.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.btnResult.Location = new System.Drawing.Point(433, 314);
            this.btnResult.Name = "btnResult";
            this.btnResult.Size = new System.Drawing.Size(171, 66);
            this.btnResult.TabIndex = 143;
            this.btnResult.Text = "Result Query";
            this.btnResult.UseVisualStyleBackColor = true;
            this.btnResult.Click += new System.EventHandler(this.btnResult_Click);
            // 
            // labSerialNo
            // 
            this.labSerialNo.BackColor = System.Drawing.Color.Black;
            this.labSerialNo.Font = new System.Drawing.Font("굴림", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.labSerialNo.ForeColor = System.Drawing.Color.Lime;
            this.labSerialNo.Location = new System.Drawing.Point(308, 24);
            this.labSerialNo.Name = "labSerialNo";
            this.labSerialNo.Size = new System.Drawing.Size(295, 66);
            this.labSerialNo.TabIndex = 1;
            this.labSerialNo.Text = "Serial No";
            this.labSerialNo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labResult2
            // 
            this.labResult2.BackColor = System.Drawing.Color.Black;
            this.labResult2.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.labResult2.ForeColor = System.Drawing.Color.Lime;
            this.labResult2.Location = new System.Drawing.Point(5, 199);
            this.labResult2.Name = "labResult2";
            this.labResult2.Padding = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.labResult2.Size = new System.Drawing.Size(295, 252);
            this.labResult2.TabIndex = 2;
            this.labResult2.Text = "Results";
            // 
            // labMeasMode
            // 
            this.labMeasMode.BackColor = System.Drawing.Color.Black;
            this.labMeasMode.Font = new System.Drawing.Font("굴림", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.labMeasMode.ForeColor = System.Drawing.Color.Lime;
            this.labMeasMode.Location = new System.Drawing.Point(5, 97);
            this.labMeasMode.Name = "labMeasMode";
            this.labMeasMode.Size = new System.Drawing.Size(295, 96);
            this.labMeasMode.TabIndex = 3;
            this.labMeasMode.Text = "Measurement Mode";
            this.labMeasMode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labResult
            // 
            this.labResult.BackColor = System.Drawing.Color.Black;
            this.labResult.Font = new System.Drawing.Font("굴림", 36F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.labResult.ForeColor = System.Drawing.Color.Yellow;
            this.labResult.Location = new System.Drawing.Point(308, 97);
            this.labResult.Name = "labResult";
            this.labResult.Size = new System.Drawing.Size(208, 96);
            this.labResult.TabIndex = 5;
            this.labResult.Text = "----";
            this.labResult.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // openDlg
            // 
            this.openDlg.FileName = "openFileDialog1";
            // 
            // tmRS232
            // 
            this.tmRS232.Interval = 1;
            this.tmRS232.Tick += new System.EventHandler(this.tmRS232_Tick);
            // 
            // tmControl
            // 
            this.tmControl.Interval = 1000;
            this.tmControl.Tick += new System.EventHandler(this.tmControl_Tick);
            // 
            // tmStart
            // 
            this.tmStart.Enabled = true;
            this.tmStart.Interval = 1000;
            this.tmStart.Tick += new System.EventHandler(this.tmStart_Tick);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(610, 482);
            this.Controls.Add(this.labUnit);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.labDeviceFW);
            this.Controls.Add(this.labResult);
            this.Controls.Add(this.mnu);
            this.Controls.Add(this.labMeasMode);
            this.Controls.Add(this.btnResult);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.labSerialNo);
            this.Controls.Add(this.labResult2);
            this.Controls.Add(this.chkAutoQuery);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.mnu;
            this.Name = "frmMain";
            this.Text = "BRASAVAN Radon Detector FRD500 Control Program V0.74(2020.07.31)";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMain_FormClosed);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.mnu.ResumeLayout(false);
            this.mnu.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.MenuStrip mnu;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuOpen;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuParameterSetup;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel labComStatus;
        private System.Windows.Forms.Label labSerialNo;
        private System.Windows.Forms.Label labResult;
        private System.Windows.Forms.Label labMeasMode;
        private System.Windows.Forms.Label labResult2;
        private System.Windows.Forms.OpenFileDialog openDlg;
        private System.Windows.Forms.SaveFileDialog saveDlg;
        private System.Windows.Forms.Timer tmRS232;
        private System.Windows.Forms.Timer tmControl;
        private System.Windows.Forms.ToolStripMenuItem mnuControl;
        private System.Windows.Forms.ToolStripMenuItem mnuchkDeviceConnect;
        private System.Windows.Forms.Button btnResult;
        private System.Windows.Forms.CheckBox chkAutoQuery;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.ToolStripComboBox cmbComPort;
        private System.Windows.Forms.ToolStripButton btnFindPort;
        private System.Windows.Forms.ToolStripSplitButton btnUartConnect;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripProgressBar processDownload;
        private System.Windows.Forms.Label labDeviceFW;
        private System.Windows.Forms.Timer tmStart;
        private System.Windows.Forms.Label labUnit;
        private System.Windows.Forms.ToolStripMenuItem rTCSetupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuLogViewer;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem fWUpgradeToolStripMenuItem;
    }
}
