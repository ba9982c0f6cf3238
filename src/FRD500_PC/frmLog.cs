/*
 * Shows a fixed dialog that lists up to ten log tables from cMLOG, one row each, with a small
 * delete button beside each row. Loading the form builds the rows. The update button sends a
 * log-info query over RS232, waits a fixed time and rebuilds them. Clicking a row downloads that
 * table through the owner form while a 200 ms timer moves the progress bar, then opens a viewer.
 * Deleting sends the row index to the device and refreshes the list through the update handler.
 * The owner is used as a frmMain both when downloading and when closing.
 */
namespace FRD500_PC
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using nRS232;
    using nStruct;
    using nUtil;
    using nCalc;

    public class frmLog : Form
    {
        private IContainer components = null;
        private Label label6;
        private Label label5;
        private Button btnLogUpdate;
        private ProgressBar processDownload;
        private Timer tmTimer;
        private Timer timer1;

        /// <summary>
        /// Fixed arrays of ten rows: index i in both arrays stands for log table i, so a row and
        /// its delete button share an index.
        /// </summary>
        public Button[] btnLogList = new Button[10];
        public Button[] btnLogListDelete = new Button[10];

        public frmLog()
        {
            this.InitializeComponent();
        }

        private void btnLogUpdate_Click(object sender, EventArgs e)
        {
            // Hides the old rows before querying, so stale entries are not shown during the waits
            // below.
            for (int i = 0; i < 10; i++)
            {
                if (btnLogList[i] != null) btnLogList[i].Visible = false;
                if (btnLogListDelete[i] != null) btnLogListDelete[i].Visible = false;
            }

            cUtil.mDelay_ms(200);
            Application.DoEvents();

            cRS232.RS232Command(cRS232.CMD.cmd_LOG_INFOR_QUERY);
            Application.DoEvents();
            // Log_List_Generate reads cMLOG.Table and Table_no next, and this fixed delay is the
            // only wait before that read.
            cUtil.mDelay_ms(1000);

            this.Log_List_Generate();
        }

        private void frmLog_Load(object sender, EventArgs e)
        {
            this.Log_List_Generate();
        }

        public void Log_List_Generate()
        {
            int x, y, y_size, x_size;
            int plus;
            int y_pos;

            // Row i is placed at y = 50 + (40 + 10) * i. Row 0 sits at 50 and row 9 at 500, above
            // the update button docked at 556.
            x_size = 485;   x = 74;        //  한줄 싸이즈
            y_size = 40; 

            y_pos = 50;
            plus = 10;

            for (int i = 0; i < 10; i++)
            {
                // Disposing the old button also removes it from the form's Controls, so rebuilding
                // does not pile up controls.
                if (btnLogList[i] != null) btnLogList[i].Dispose();
                y = y_pos + (y_size + plus) * i;
                btnLogList[i] = new Button();
                btnLogList[i].Location = new Point(x, y);
                // Both click handlers pass this name and '_' to cUtil.String_Convert_to_mInteger
                // to get the index back, so this format must stay in step with them.
                btnLogList[i].Name = String.Format("btnLogList_{0}", i);
                btnLogList[i].Size = new Size(x_size, y_size);
                btnLogList[i].Font = new Font("굴림", 10, FontStyle.Bold, GraphicsUnit.Point, 129);
                btnLogList[i].Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
                btnLogList[i].TextAlign = ContentAlignment.MiddleLeft;
                btnLogList[i].TabIndex = 18;
                // Text is built for all ten rows, including hidden ones, so cMLOG.Table must hold
                // at least ten entries.
                btnLogList[i].Text = LogInfor_View(i);
                btnLogList[i].Click += new System.EventHandler(this.Log_Download_and_View);

                // Only rows below Table_no are shown. With Table_no 3, rows 0 to 2 are visible.
                if (i < cMLOG.Table_no) btnLogList[i].Visible = true;
                else btnLogList[i].Visible = false;

                this.Controls.Add(btnLogList[i]);
            }

            x = 24;
            y_pos = 50;

            for (int i = 0; i < 10; i++)
            {
                if (btnLogListDelete[i] != null) btnLogListDelete[i].Dispose();
                y = y_pos + (y_size + plus) * i;
                btnLogListDelete[i] = new Button();
                // The 20×20 button sits at x 34, 10 pixels down, which centres it in the 40-pixel
                // row.
                btnLogListDelete[i].Location = new Point(x + 10, y + 10);
                btnLogListDelete[i].Name = String.Format("btnLogListDelete_{0}", i);
                btnLogListDelete[i].Size = new Size(20, y_size/2);
                btnLogListDelete[i].TabIndex = 18;
                btnLogListDelete[i].Text = "X";
                btnLogListDelete[i].Font = new Font("굴림", 10, FontStyle.Bold, GraphicsUnit.Point, 129);
                btnLogListDelete[i].Click += new System.EventHandler(this.LogList_Delete);

                if (i < cMLOG.Table_no) btnLogListDelete[i].Visible = true;
                else btnLogListDelete[i].Visible = false;

                this.Controls.Add(btnLogListDelete[i]);

                y = y_pos + (y_size + plus) * i;
            }
        }

        private void LogList_Delete(object sender, EventArgs e)
        {
            if (MessageBox.Show("선택한 Log를 삭제하시겠습니까?", "Log Data Delete", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                int n, idx = 0;
                byte[] msg = new byte[256];
                Button b_name = (Button)sender;

                // The row index goes out as a single byte, which is the whole payload (idx ends at
                // 1).
                n = cUtil.String_Convert_to_mInteger(1, '_', b_name.Name);
                msg[idx++] = (byte)(n);

                cRS232.RS232Command(cRS232.CMD.cmd_LOG_TABLE_DELETE, idx, msg);
                // Waits up to 5000 ms for the reply, then reuses the update handler to query again
                // and rebuild the list.
                cRS232.RS232_Receive_Wait(5000);

                this.btnLogUpdate_Click(null, null);
            }
        }

        /// <summary>
        /// Builds the row text: a 1-based number, the start time as year.month.day hour:minute, and
        /// a mode label. Radon-in-water rows leave out the "No:" field, so index 0 text begins "1.
        /// ".
        /// </summary>
        private string LogInfor_View(int no)
        {
            String result = "";
            String mode="";

            // Any other mode leaves the label empty.
            switch (cMLOG.Table[no].MeasMode)
            {
                case __MeasMode.eMeasMode_Normal_Rn_Only: mode = "(Rn222)"; break;
                case __MeasMode.eMeasMode_Normal_Rn_Th: mode = "(Rn222 + Rn220)"; break;
                case __MeasMode.eMeasMode_Radon_In_Water: mode = "(Radon In Water)"; break;
            }
           
            if( cMLOG.Table[no].MeasMode == __MeasMode.eMeasMode_Radon_In_Water)
                result = String.Format("{0}. {1:D4}.{2:D2}.{3:D2} {4:D2}:{5:D2}   {6}", 
                    no + 1, cMLOG.Table[no].S_TIME.Year, cMLOG.Table[no].S_TIME.Month, cMLOG.Table[no].S_TIME.Day,
                    cMLOG.Table[no].S_TIME.Hour, cMLOG.Table[no].S_TIME.Minute, mode);
            else
            result = String.Format("{0}. {1:D4}.{2:D2}.{3:D2} {4:D2}:{5:D2}   No:{6} {7}",
                    no + 1, cMLOG.Table[no].S_TIME.Year, cMLOG.Table[no].S_TIME.Month, cMLOG.Table[no].S_TIME.Day, 
                    cMLOG.Table[no].S_TIME.Hour, cMLOG.Table[no].S_TIME.Minute, cMLOG.Table[no].no, mode);
            return result;
        }

        
        private void Log_Download_and_View(object sender, EventArgs e)
        {
            int n;

            Button b_name = (Button)sender;

            n = cUtil.String_Convert_to_mInteger(1,'_', b_name.Name);

            Log_Download_Control(n);
        }

        private void frmLog_FormClosed(object sender, FormClosedEventArgs e)
        {
            (this.Owner as frmMain).Visible = true;
        }


        private void Log_Download_Control(int idx)
        {
            bool ret;
            frmMain pForm = this.Owner as frmMain;

            processDownload.Maximum = 100;
            processDownload.Visible = true;
            processDownload.Value = 0;

            // IsProcView lets tmTimer_Tick copy procValue into the bar during the query. It is
            // cleared afterwards whether or not the download succeeded.
            cMLOG.IsProcView = true;

            ret = pForm.RS232Command_Log_Data_Query(idx);
            cMLOG.IsProcView = false;
            processDownload.Visible = false;

            if (ret == false)
            {
                MessageBox.Show("Data Download Error", "Error Message!");
                return;
            }

            // Copies the configured serial number and model name into the log information before
            // the viewer opens.
            cMLOG.INFOR.SN = cConf.Para.INFOR.SN;
            cMLOG.INFOR.ModelName = cConf.Para.INFOR.ModelName;

            cViewLogData.mode = 1;

            cCalc.Copy_Log_Data_for_Graphic_View(idx);

            // Clears the owner's file-name list to ten empty strings before the viewer is created.
            pForm.Log_File_Names = new string[10];
            for (int i = 0; i < 10; i++) pForm.Log_File_Names[i] = "";

            frmViewer frmViewer = new frmViewer(1);
            frmViewer.Show(this);
        }

        /// <summary>
        /// Runs every 200 ms while the form is open, but only touches the bar during a download.
        /// procValue must stay within 0 to 100, because Value outside Minimum to Maximum throws.
        /// </summary>
        private void tmTimer_Tick(object sender, EventArgs e)
        {
            if (cMLOG.IsProcView == true)
            {
                processDownload.Value = cMLOG.procValue;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLog));
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.btnLogUpdate = new System.Windows.Forms.Button();
            this.processDownload = new System.Windows.Forms.ProgressBar();
            this.tmTimer = new System.Windows.Forms.Timer(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(88, 23);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(103, 12);
            this.label6.TabIndex = 25;
            this.label6.Text = "LOG TABLE LIST";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(28, 23);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(28, 12);
            this.label5.TabIndex = 24;
            this.label5.Text = "DEL";
            // 
            // btnLogUpdate
            // 
            this.btnLogUpdate.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnLogUpdate.Location = new System.Drawing.Point(0, 556);
            this.btnLogUpdate.Name = "btnLogUpdate";
            this.btnLogUpdate.Size = new System.Drawing.Size(604, 69);
            this.btnLogUpdate.TabIndex = 23;
            this.btnLogUpdate.Text = "Log Update";
            this.btnLogUpdate.UseVisualStyleBackColor = true;
            this.btnLogUpdate.Click += new System.EventHandler(this.btnLogUpdate_Click);
            // 
            // processDownload
            // 
            this.processDownload.Location = new System.Drawing.Point(445, 17);
            this.processDownload.Name = "processDownload";
            this.processDownload.Size = new System.Drawing.Size(151, 21);
            this.processDownload.TabIndex = 26;
            this.processDownload.Visible = false;
            // 
            // tmTimer
            // 
            this.tmTimer.Enabled = true;
            this.tmTimer.Interval = 200;
            this.tmTimer.Tick += new System.EventHandler(this.tmTimer_Tick);
            // 
            // frmLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(604, 625);
            this.Controls.Add(this.processDownload);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.btnLogUpdate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmLog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Log Download";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmLog_FormClosed);
            this.Load += new System.EventHandler(this.frmLog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
