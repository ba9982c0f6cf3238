/*
 * Runs the main window. It connects to the serial port chosen in the status strip, queries the
 * device's parameters, latest result and log directory, and shows them in the labels.
 * cConf.IsConnectOK records whether the program is connected, and the connect button uses it to
 * enable or disable every device control together. tmRS232 drives frame decoding; tmControl sends
 * a result query every other tick while AutoQuery is checked; tmStart blinks the RUN button while
 * the device reports it is measuring. Other menu items hide this form and open setup, log, about
 * or firmware forms owned by it, and the port list is rebuilt whenever a device is added or
 * removed.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using ZedGraph;

using nStruct;
using nRS232;
using nReg;
using nUtil;

namespace FRD500_PC
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Reader thread for the open port. A new one is created on each successful connect.
        /// </summary>
        Thread THREAD_RS232;
        /// <summary>
        /// Alternates between 0 and 1 so that tmControl sends a query on every second tick.
        /// </summary>
        public int Query_Step;

        /// <summary>
        /// Starts with ten empty names, but the Log File Open menu replaces the whole array with
        /// the dialog's selection, or with null if the dialog is cancelled.
        /// </summary>
        public string[] Log_File_Names = new string[10];

        public frmMain()
        {
            InitializeComponent();

            // The port list is filled here, before Load overwrites the combo text with the stored
            // port name.
            GetSerialPort();
        }

        /// <summary>
        /// Creates the ten log tables, so cMLOG.Table needs at least ten slots. After
        /// cReg.Registry_Read, any non-null cConf.COM_PORT_NAME triggers a connect attempt, and the
        /// connect handler reads its port from the combo text set just before.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            for (int i = 0; i < 10; i++)
            {
                cMLOG.Table[i] = new __LogTable();
                Log_File_Names[i] = "";
            }

            cReg.Registry_Read();

            cmbComPort.Text = cConf.COM_PORT_NAME;

            if (cConf.COM_PORT_NAME != null)
            {
                btnUartConnect_ButtonClick(null, null);
            }
        }

        /// <summary>
        /// Decoding happens on the UI thread so that the handlers can write labels directly. The
        /// tick count feeds the receive thread's 100-tick timeout for unfinished frames.
        /// </summary>
        private void tmRS232_Tick(object sender, EventArgs e)
        {
            if (cRS232.msc.IsOpen)
            {
                if (cRS232.RecFlag)
                {
                    RS232_RECEIVE_MESSAGE();
                }

                cTim.RS232++;
            }
        }

        /// <summary>
        /// The dialog's FileName stays empty when it is cancelled, so no viewer opens and
        /// Log_File_Names stays null. Mode 0 tells the viewer the data comes from files, and it
        /// receives the number of files chosen.
        /// </summary>
        private void mnuOpen_Click(object sender, EventArgs e)
        {
            // Read log message files.....
            Log_File_Names = null;

            openDlg.Multiselect = true;
            openDlg.Title = "BRASAVAN Radon Data(FRD500) File Open ...";
            openDlg.Filter = "(*.txt)|*.txt";
            openDlg.FileName = "";
            openDlg.ShowDialog();

            if (openDlg.FileName != "")
            {
                cViewLogData.mode = 0;
                Log_File_Names = openDlg.FileNames;
                frmViewer frm = new frmViewer(Log_File_Names.Length);

                frm.Show(this);
            }
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Refreshes the log directory, the parameters and the result before opening the setup
        /// form. Only the first two of these wait for a reply.
        /// </summary>
        private void setupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (mnuchkDeviceConnect.Checked)
            {
                this.Visible = false;
                RS232Command_Log_Infor_Query();
                RS232Command_Parameter_Query();
                RS232Command_Result_All_Query();

                frmSetup frm = new frmSetup();
                frm.Show(this);
            }
            else
                MessageBox.Show("Device is not connected");
        }

        /// <summary>
        /// Opens or closes the port and starts or stops the reader and the decode timer. Unlike
        /// btnUartConnect_ButtonClick, it leaves cConf.IsConnectOK and the enabled state of the
        /// controls unchanged.
        /// </summary>
        void RS232_Connect_Control(bool OnOff)
        {
            if (OnOff == true)
            {
                if (cRS232.Set_RS232(true, cConf.COM_PORT_NAME))
                {
                    labComStatus.Text = cConf.COM_PORT_NAME + " Connect O.K.";
                    tmRS232.Enabled = true;
                    THREAD_RS232 = new System.Threading.Thread(new System.Threading.ThreadStart(RS232_Receive_Thread_Process));
                    THREAD_RS232.Start();
                    chkDeviceConnect_CheckedChanged(null, null);
                }
                else
                {
                    labComStatus.Text = cConf.COM_PORT_NAME + "Error...";
                    tmRS232.Enabled = false;

                    if (THREAD_RS232 != null && THREAD_RS232.IsAlive)
                    {
                        THREAD_RS232.Abort();
                    }
                }
            }
            else
            {
                cRS232.Set_RS232(false, cConf.COM_PORT_NAME);
                tmRS232.Enabled = false;
                labComStatus.Text = cConf.COM_PORT_NAME + " DisConnect.";

                if (THREAD_RS232 != null && THREAD_RS232.IsAlive)
                {
                    THREAD_RS232.Abort();
                }
            }
        }

        /// <summary>
        /// Only while the port is open does it tell the device the PC is leaving, close the port
        /// and save settings. Closing the form while disconnected skips Registry_Write.
        /// </summary>
        private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (cRS232.msc.IsOpen)
            {
                RS232Command_Conntection(false);
                cRS232.Set_RS232(false, cConf.COM_PORT_NAME);

                if (THREAD_RS232 != null)
                {
                    THREAD_RS232.Abort();
                }

                cReg.Registry_Write();
            }
        }

        /// <summary>
        /// Hides the main form while the about form, which it owns, is shown.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Visible = false;
            frmAbout frm = new frmAbout();
            frm.Show(this);
        }

        private void fileViewerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            cViewLogData.mode = 0;
            Log_File_Names = null;
            frmViewer frm = new frmViewer(1);
            frm.Show(this);
        }

        /// <summary>
        /// tmControl has a 1000 interval, so a result query goes out on every second tick. Its
        /// reply is decoded later through tmRS232.
        /// </summary>
        private void tmControl_Tick(object sender, EventArgs e)
        {
            Query_Step++;
            Query_Step %= 2;

            if (Query_Step == 0) cRS232.RS232Command(cRS232.CMD.cmd_Result_All_Query);
        }

        /// <summary>
        /// The parameter and log directory queries wait for their replies; the result query in
        /// between does not.
        /// </summary>
        private void DeviceConnect_Control()
        {
            RS232Command_Parameter_Query();
            RS232Command_Result_All_Query();
            RS232Command_Log_Infor_Query();
        }

        public void RS232Command_Result_All_Query()
        {
            cRS232.RS232Command(cRS232.CMD.cmd_Result_All_Query);
        }

        private void chkDeviceConnect_CheckedChanged(object sender, EventArgs e)
        {
            DeviceConnect_Control();
        }

        private void mnuchkDeviceConnect_Click(object sender, EventArgs e)
        {
            DeviceConnect_Control();
        }

        private void btnResult_Click(object sender, EventArgs e)
        {
            RS232Command_Parameter_Query();
            RS232Command_Result_All_Query();
        }

        /// <summary>
        /// Starts or stops the periodic result query and, on enabling, refreshes once straight
        /// away.
        /// </summary>
        private void chkAutoQuery_CheckedChanged(object sender, EventArgs e)
        {
            tmControl.Enabled = chkAutoQuery.Checked;

            if (chkAutoQuery.Checked == true)
            {
                RS232Command_Parameter_Query();
                RS232Command_Result_All_Query();
            }
        }

        /// <summary>
        /// WM_DEVICECHANGE with DBT_DEVICEARRIVAL or DBT_DEVICEREMOVECOMPLETE rebuilds the port
        /// list whenever a serial adapter appears or goes away. The base handler runs for every
        /// message.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_DEVICECHANGE = 0x0219;
            const int DBT_DEVICEARRIVAL = 0x8000;
            const int DBT_DEVICEREMOVECOMPLETE = 0x8004;

            if (m.Msg == WM_DEVICECHANGE)
            {
                if (m.WParam.ToInt32() == DBT_DEVICEARRIVAL)
                {
                    try
                    {
                        GetSerialPort();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }

            }
            if (m.Msg == WM_DEVICECHANGE)
            {
                if (m.WParam.ToInt32() == DBT_DEVICEREMOVECOMPLETE)
                {
                    try
                    {
                        GetSerialPort();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }

            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Clears the list and refills it from the system's port names. When none are found, a
        /// placeholder text entry is added. Otherwise the last name is selected, so cmbComPort.Text
        /// shows that port.
        /// </summary>
        private void GetSerialPort()
        {
            cmbComPort.Items.Clear();

            try
            {
                foreach (string sPortName in SerialPort.GetPortNames())
                {
                    cmbComPort.Items.Add(sPortName);
                }

                if (cmbComPort.Items.Count <= 0)
                {
                    cmbComPort.Items.Add("연결 장치 없음");
                }
                else
                {
                    cmbComPort.SelectedIndex = (cmbComPort.Items.Count - 1);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        private void btnParameterQuery_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Toggles the connection based on cConf.IsConnectOK, using the port typed or selected in
        /// the combo. A successful connect locks the combo and runs the three device queries. The
        /// closing block sets every device control's Enabled state from IsConnectOK, so a failed
        /// open leaves them all disabled.
        /// </summary>
        private void btnUartConnect_ButtonClick(object sender, EventArgs e)
        {
            cConf.COM_PORT_NAME = cmbComPort.Text;

            if (cConf.IsConnectOK == false)
            {
                mnuchkDeviceConnect.Checked = true;
                chkAutoQuery.Enabled = true;

                if (cRS232.Set_RS232(true, cConf.COM_PORT_NAME))
                {
                    labComStatus.Text = cConf.COM_PORT_NAME + " Connect O.K.";
                    tmRS232.Enabled = true;
                    THREAD_RS232 = new System.Threading.Thread(new System.Threading.ThreadStart(RS232_Receive_Thread_Process));
                    THREAD_RS232.Start();
                    cmbComPort.Enabled = false;
                    chkDeviceConnect_CheckedChanged(null, null);
                    cConf.IsConnectOK = true;
                }
                else
                {
                    labComStatus.Text = cConf.COM_PORT_NAME + "Error...";
                    tmRS232.Enabled = false;

                    if (THREAD_RS232 != null && THREAD_RS232.IsAlive)
                    {
                        THREAD_RS232.Abort();
                    }
                    cConf.IsConnectOK = false;
                }
            }
            else
            {
                mnuchkDeviceConnect.Checked = false;
                // Unchecking fires chkAutoQuery_CheckedChanged, which stops tmControl before the
                // port is closed.
                chkAutoQuery.Checked = false;
                chkAutoQuery.Enabled = false;
                cmbComPort.Enabled = true;

                cRS232.Set_RS232(false, cConf.COM_PORT_NAME);
                tmRS232.Enabled = false;
                labComStatus.Text = cConf.COM_PORT_NAME + " DisConnect.";

                if (THREAD_RS232 != null && THREAD_RS232.IsAlive)
                {
                    THREAD_RS232.Abort();
                }
                cConf.IsConnectOK = false;
            }

            chkAutoQuery.Enabled = cConf.IsConnectOK;
            btnResult.Enabled = cConf.IsConnectOK;

            btnStart.Enabled = cConf.IsConnectOK;
            mnuControl.Enabled = cConf.IsConnectOK;
            mnuParameterSetup.Enabled = cConf.IsConnectOK;
            mnuLogViewer.Enabled = cConf.IsConnectOK;
        }

        private void btnFindPort_Click(object sender, EventArgs e)
        {
            try
            {
                GetSerialPort();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Mode values 0–5 choose the mode text. Any other value leaves the previous text in place.
        /// </summary>
        void Parameter_Update()
        {
            labDeviceFW.Text = string.Format("{0}({1})", cConf.Para.INFOR.ModelName, cConf.Para.INFOR.FW_Ver);
            labSerialNo.Text = "SN : " + cConf.Para.INFOR.SN;
            switch (cConf.Para.MeasMode)
            {
                case 0:
                    labMeasMode.Text = "Measurement (Rn222)";
                    break;
                case 1:
                    labMeasMode.Text = "Measurement (Rn222+Rn220)";
                    break;
                case 2:
                    labMeasMode.Text = "Sniffer (Rn222)";
                    break;
                case 3:
                    labMeasMode.Text = "Sniffer (Rn222+Rn220)";
                    break;
                case 4:
                    labMeasMode.Text = "Radon in Water";
                    break;
                case 5:
                    labMeasMode.Text = "Flushing";
                    break;
            }
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            int sndCnt = 0;
            byte[] sndBuf = new byte[64];

            // Status is queried first, and its reply waited for, so that OP_STATUS reflects the
            // device before the button chooses stop or start.
            cRS232.RS232Command(cRS232.CMD.cmd_Result_All_Query);
            cRS232.RS232_Receive_Wait(1000);

            // OP_STATUS comes from the reply just decoded. If the wait timed out, it keeps its
            // older value.
            if (cMeas.OP_STATUS == true)
            {
                if (MessageBox.Show(" FRD500 장비 구동을 멈추시겠습니까?", "YesOrNo", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    sndBuf[sndCnt++] = 0;
                    cRS232.RS232Command(cRS232.CMD.cmd_START_STOP, sndCnt, sndBuf);
                    // The pause gives the device time to act on the command before the follow-up
                    // query. That reply updates the display through tmRS232.
                    cUtil.mDelay_ms(500);
                    cRS232.RS232Command(cRS232.CMD.cmd_Result_All_Query);
                }
            }
            else
            {
                if (MessageBox.Show(" FRD500 장비 측정을 시작합니다.", "YesOrNo", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    sndBuf[sndCnt++] = 1;
                    cRS232.RS232Command(cRS232.CMD.cmd_START_STOP, sndCnt, sndBuf);
                    cUtil.mDelay_ms(500);
                    cRS232.RS232Command(cRS232.CMD.cmd_Result_All_Query);
                }
            }
        }

        /// <summary>
        /// Ticks every 1000. While the device is running, the button's text alternates between red
        /// and black; otherwise it is set to black.
        /// </summary>
        private void tmStart_Tick(object sender, EventArgs e)
        {
            if (cMeas.OP_STATUS == true)
            {

                if (btnStart.ForeColor != Color.Red)
                {
                    btnStart.ForeColor = Color.Red;
                }
                else
                {
                    btnStart.ForeColor = Color.Black;
                }
            }
            else
            {
                btnStart.ForeColor = Color.Black;
            }
        }

        private void rTCSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RTC_Setup();
        }

        /// <summary>
        /// Sends the PC's local time as six bytes, with the year offset from 2000 (2024 becomes
        /// 24). No reply is waited for.
        /// </summary>
        public void RTC_Setup()
        {
            int sndCnt = 0;
            byte[] sndBuf = new byte[64];

            DateTime now = DateTime.Now;

            sndBuf[sndCnt++] = (byte)(now.Year - 2000);
            sndBuf[sndCnt++] = (byte)(now.Month);
            sndBuf[sndCnt++] = (byte)(now.Day);
            sndBuf[sndCnt++] = (byte)(now.Hour);
            sndBuf[sndCnt++] = (byte)(now.Minute);
            sndBuf[sndCnt++] = (byte)(now.Second);

            cRS232.RS232Command(cRS232.CMD.cmd_Date_Time_Setup, sndCnt, sndBuf); // RTC Configure

        }


        /// <summary>
        /// Builds the multi-line labResult2 text from cMeas and, depending on mode and state, sets
        /// the large result label. When the device is stopped and RESULT_OK is false, labResult
        /// keeps its previous value.
        /// </summary>
        public void Result_View()
        {
            string strBuf = "";

            if (cMeas.OP_STATUS == true)
            {
                strBuf += string.Format("Proc. Time > {0}\n\n", cUtil.Display_Process_Time_from_Second(cMeas.CLOCK));
            }
            else
            {
                strBuf += "STOP\n\n";
            }

            if (cMeas.OP_STATUS == true)
            {
                switch (cMeas.RET.MeasMode)
                {
                    case __MeasMode.eMeasMode_Normal_Rn_Only:
                    case __MeasMode.eMeasMode_Normal_Rn_Th:
                        labResult.Text = cUtil.RADON_Result_View_from_Bq(cMeas.RESULT_OK, cConf.Para.Unit, cMeas.RET.Bq);
                        strBuf += "  Peak  : " + cUtil.RADON_Result_View_from_Bq(cMeas.RESULT_OK, cConf.Para.Unit, cMeas.RET.PEAK_Bq) + "\n\n";
                        strBuf += "  1 day : " + cUtil.RADON_Result_View_from_Bq(cMeas.MEDTERM1d_RESULT_OK, cConf.Para.Unit, cMeas.RET.MEDTERM1d_Bq) + "\n\n";
                        strBuf += "  2 day : " + cUtil.RADON_Result_View_from_Bq(cMeas.MEDTERM2d_RESULT_OK, cConf.Para.Unit, cMeas.RET.MEDTERM2d_Bq) + "\n\n";
                        break;
                    case __MeasMode.eMeasMode_Sniff_Rn_Only:
                    case __MeasMode.eMeasMode_Sniff_Rn_Th:
                        labResult.Text = cUtil.RADON_Result_View_from_Bq(cMeas.RESULT_OK, cConf.Para.Unit, cMeas.RET.Bq);
                        break;
                    case __MeasMode.eMeasMode_Radon_In_Water:
                        switch (cMeas.RET.MEAS_STATUS)
                        {
                            case __meas_seq.eMSTS_READY:
                                strBuf += "Measurement Ready";
                                break;
                            case __meas_seq.eMSTS_Pump:
                                strBuf += "Pumping";
                                break;
                            case __meas_seq.eMSTS_Wait:
                                strBuf += "Waiting";
                                break;
                            case __meas_seq.eMSTS_Measure:
                                strBuf += "Measuring";
                                break;
                        }
                        strBuf += "\n\n";

                        // 10분 결과값을 히스토리로 표시
                        for (int i = 0; i < cMeas.RET.RadonInWater_min10_count; i++)
                        {
                            strBuf += cUtil.RADON_Result_View_from_Bq(true, cConf.Para.Unit, cMeas.RET.RadonInWater_Bq[i]) + "\n";
                        }

                        labResult.Text = cUtil.RADON_Result_View_from_Bq(cMeas.RESULT_OK, cConf.Para.Unit, cMeas.RET.Bq);
                        break;
                    case __MeasMode.eMeasMode_Flusing:
                        // Shows the flushing minutes left: with FLUSH_Min 30 and an elapsed time
                        // of 0 h 12 min, it shows 18.
                        labResult.Text = string.Format("{0}", cConf.Para.FLUSH_Min - (cMeas.CLOCK.Hour * 60 + cMeas.CLOCK.Min));
                        break;
                }
            }
            else
            {
                if (cMeas.RESULT_OK == true)
                {
                    switch (cMeas.RET.MeasMode)
                    {
                        case __MeasMode.eMeasMode_Normal_Rn_Only:
                        case __MeasMode.eMeasMode_Normal_Rn_Th:
                            labResult.Text = cUtil.RADON_Result_View_from_Bq(cMeas.RESULT_OK, cConf.Para.Unit, cMeas.RET.Bq);
                            strBuf += "  Peak  : " + cUtil.RADON_Result_View_from_Bq(cMeas.RESULT_OK, cConf.Para.Unit, cMeas.RET.PEAK_Bq) + "\n\n";
                            strBuf += "  1 day : " + cUtil.RADON_Result_View_from_Bq(cMeas.MEDTERM1d_RESULT_OK, cConf.Para.Unit, cMeas.RET.MEDTERM1d_Bq) + "\n\n";
                            strBuf += "  2 day : " + cUtil.RADON_Result_View_from_Bq(cMeas.MEDTERM2d_RESULT_OK, cConf.Para.Unit, cMeas.RET.MEDTERM2d_Bq) + "\n\n";
                            break;
                        case __MeasMode.eMeasMode_Sniff_Rn_Only:
                        case __MeasMode.eMeasMode_Sniff_Rn_Th:
                            labResult.Text = cUtil.RADON_Result_View_from_Bq(cMeas.RESULT_OK, cConf.Para.Unit, cMeas.RET.Bq);
                            break;
                        case __MeasMode.eMeasMode_Radon_In_Water:
                            labResult.Text = cUtil.RADON_Result_View_from_Bq(cMeas.RESULT_OK, cConf.Para.Unit, cMeas.RET.Bq);
                            break;
                        case __MeasMode.eMeasMode_Flusing:
                            labResult.Text = string.Format("{0}", cConf.Para.FLUSH_Min - (cMeas.CLOCK.Hour * 60 + cMeas.CLOCK.Min));
                            break;
                    }
                }
            }

            // The sensor lines are appended in every state, after the mode-specific lines.
            strBuf += string.Format("Temp.:{0:0.0}oC, Humi.:{1}%\n", cMeas.SENSOR.Temperature, cMeas.SENSOR.Humi);
            strBuf += string.Format("Barometer:{0}hPa\n", cMeas.SENSOR.Barometer);

            labResult2.Text = strBuf;

            // Mode 5 shows minutes. Otherwise unit 0 selects pCi/l and any other unit selects
            // Bq/m3.
            if (cConf.Para.MeasMode == 5)
            {
                labUnit.Text = "Min.";
            }
            else
            {
                if (cConf.Para.Unit == 0) labUnit.Text = "pCi/l";
                else labUnit.Text = "Bq/m3";
            }
        }

        /// <summary>
        /// Refreshes the log directory before frmLog opens, so the form starts from the device's
        /// current tables.
        /// </summary>
        private void logViewerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Visible = false;
            RS232Command_Log_Infor_Query();
            frmLog frm = new frmLog();
            frm.Show(this);
        }

        /// <summary>
        /// The bootloader replies this form relies on are decoded by the shared handler, which sets
        /// Wait_DFU_Flag and the related fields.
        /// </summary>
        private void fWUpgradeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Visible = false;
            frmBoot frm = new frmBoot();
            frm.Show(this);
        }

    }
}
