/*
 * Shows one or more radon log series in three panels: file details, a timestamped result table and
 * a ZedGraph time chart. Series live in cData, one entry per opened file. The result table reads
 * the shared static cViewLogData, which Log_Data_File_Open_Control overwrites with each file it
 * reads. On load the view is built from the configured unit and either a copy from nCalc.cCalc or
 * an empty series, then rebuilt from the owner's file names when there are any; File > Open takes
 * the same path. Unit, shape and averaging changes edit cData[0] and then call Information_View
 * and Graph_View_All, which clear and refill both lists and the chart from scratch.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;

using System.Collections.Generic;
using System.IO;

using nStruct;
using nFile;
using System.Resources;

namespace FRD500_PC
{
	public class frmViewer : System.Windows.Forms.Form
	{
        /// <summary>
        /// One entry per series. Index 0 also carries the unit, averaging step and metadata that
        /// the whole view reads, so it must exist before Load runs.
        /// </summary>
        __LogData[] cData;

        /// <summary>
        /// Averaging step index, kept in 0..3 by btnAverageStep_Click and reset to 0 on load.
        /// </summary>
        int count = 0;

    //=============================================================================
    // Designer Controls

    private System.ComponentModel.IContainer components;

        private System.Windows.Forms.SplitContainer splitMain;
        private System.Windows.Forms.MenuStrip mnu;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openDlg;
        private ZedGraph.ZedGraphControl zg1;
        private System.Windows.Forms.ToolStripMenuItem optionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem chkShape2;
        private System.Windows.Forms.ToolStripMenuItem unitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sel_Unit_pCi;
        private System.Windows.Forms.ToolStripMenuItem sel_Unit_Bq;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog saveDlg;
        private System.Windows.Forms.Button btnAverageStep;
        private System.Windows.Forms.ListBox listResult;
        private System.Windows.Forms.ListBox listFileInfor;

        public frmViewer()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Allocates size empty entries before the designer code runs, so Load can write
        /// cData[0].Unit; with size above 1, Load also disables Save As.
        /// </summary>
        public frmViewer(int size)
        {
            cData = new __LogData[size];
            for (int i = 0; i < size; i++)
            {
                cData[i] = new __LogData();
            }
            InitializeComponent();
        }
        private void frmViewer_Load(object sender, EventArgs e)
        {
            // F is null when the owner is not a frmMain; its only use sits inside the try below.
            frmMain F = this.Owner as frmMain;
            count = 0;
            chkShape2.Checked = true;

            // unit(0) bq(1)
            if (cConf.Para.Unit == 0) // pCi
            {
                cData[0].Unit = 0;
                sel_Unit_pCi.Checked = true;
                sel_Unit_Bq.Checked = false;
            }
            else
            {
                cData[0].Unit = 1;
                sel_Unit_pCi.Checked = false;
                sel_Unit_Bq.Checked = true;
            }

            // Same single-series rule for Save As as in mnuOpen_Click.
            if (cData.Length > 1)
            {
                saveAsToolStripMenuItem.Enabled = false;
            }

            // Mode 1 takes cData[0] from nCalc.cCalc's copy and fills both panels; any other mode
            // sets DataNo to 0, so only an empty chart is drawn and the lists are left untouched.
            if (cViewLogData.mode == 1)
            {
                cData[0] = nCalc.cCalc.Copy_Log_Data_for_Graphic_View2();
                Information_View();
                Graph_View_All();
            }
            else
            {
                cData[0].DataNo = 0;
                Graph_View_All();
            }

            // Runs after the view above, so files named by the owner replace it, while an empty
            // first name keeps it. Any exception here, including one from a null F, is discarded
            // by the empty catch.
            try
            {
                if (F.Log_File_Names[0] != "")
                {
                    // The new array replaces the one whose cData[0].Unit was just set from cConf,
                    // so the unit shown afterwards is the one stored in the first file read.
                    cData = new __LogData[F.Log_File_Names.Length];
                    Log_Data_File_Open_Control(F.Log_File_Names);
                }
            }
            catch { }
        }
        private void closeToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            Close();
        }
        private void mnuOpen_Click(object sender, System.EventArgs e)
        {
            string[] fNames = null;

            this.openDlg.Multiselect = true;
            this.openDlg.Title = "BRASAVAN FRD500 Radon Data File Open ...";
            this.openDlg.Filter = "(*.txt)|*.txt";
            this.openDlg.FileName = "";

            this.openDlg.ShowDialog();

            // The name was cleared before the dialog opened, so it is still empty when the user
            // cancels and nothing is reloaded.
            if (this.openDlg.FileName != "")
            {
                fNames = this.openDlg.FileNames;
                cData = new __LogData[fNames.Length];
                // Save As writes only cData[0], so it is on only while one file is open.
                saveAsToolStripMenuItem.Enabled = (cData.Length == 1);
                Log_Data_File_Open_Control(fNames);
            }
        }

        /// <summary>
        /// Precondition: cData has at least fNames.Length slots. Each file is read into its slot
        /// and its peak is found in place before the data is copied onward.
        /// </summary>
        private void Log_Data_File_Open_Control(string[] fNames)
        {
            for (int j = fNames.Length, i = 0; i < j; i++)
            {
                cData[i] = cFile.Log_File_Read(fNames[i]);
                nCalc.cCalc.Find_Peak_Value_from_File_for_Viewer(ref cData[i]);
                // Each pass overwrites the static cViewLogData, so after the loop it holds the
                // last file, and that file is the one Information_View lists row by row. Its Bq
                // and pCi arrays must hold DataNo values.
                cViewLogData.DataNo = cData[i].DataNo;
                cViewLogData.S_TIME = cData[i].S_TIME;
                cViewLogData.INFOR = cData[i].INFOR;
                for (int k = 0; k < cViewLogData.DataNo; k++)
                {
                    cViewLogData.Bq[k] = cData[i].Bq[k];
                    cViewLogData.pCi[k] = cData[i].pCi[k];
                }
            }

            // The unit menu follows the first file's stored unit, not the configured one.
            if (cData[0].Unit == 0) // pCi
            {
                sel_Unit_pCi.Checked = true;
                sel_Unit_Bq.Checked = false;
            }
            else
            {
                sel_Unit_pCi.Checked = false;
                sel_Unit_Bq.Checked = true;
            }

            Information_View();
            Graph_View_All();
        }

        /// <summary>
        /// Snaps the splitter back to its 290-pixel minimum once the form is wider than twice that.
        /// For example, at width 600 (above 580) the list panel returns to 290.
        /// </summary>
        private void frmViewer_Resize(object sender, EventArgs e)
        {
            if (this.Width > this.splitMain.Panel1MinSize * 2)
            {
                this.splitMain.SplitterDistance = this.splitMain.Panel1MinSize;
            }

            SetSize();
        }
        private void fileToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }
        private void btnTimeScale_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Rebuilds every curve from cData, using the unit and measurement mode of cData[0] for all
        /// series. In radon-in-water mode points are 10 minutes apart and DataNo - 1 are plotted:
        /// DataNo 7 gives 6 points at 0, 10 … 50 minutes. Otherwise there is one point per hour, so
        /// DataNo 25 spans S_TIME to S_TIME + 24 h.
        /// </summary>
        private void Graph_View_All()
        {
            GraphPane myPane = zg1.GraphPane;
            // There are 13 colours, indexed by series; from the 14th series on they repeat.
            Color[] sColor = {Color.Yellow, Color.Lime, Color.Orange,  Color.Green, Color.Blue, Color.Violet,
                                 Color.Purple, Color.Magenta,  Color.Black, Color.Cyan, Color.Salmon, Color.RosyBrown, Color.Aqua };
            myPane.CurveList.Clear();

            myPane.Title.Text = "";
            // Overwritten with "Time" below once the axis becomes a date axis.
            myPane.XAxis.Title.Text = "Time(Hour)";
            if (cData[0].Unit == 0)
                myPane.YAxis.Title.Text = "pCi/L";
            else
                myPane.YAxis.Title.Text = "Bq/m^3";

            myPane.XAxis.Title.FontSpec.Size = 11.0f;
            myPane.YAxis.Title.FontSpec.Size = 11.0f;
            myPane.XAxis.Scale.FontSpec.Size = 10.0f;
            myPane.YAxis.Scale.FontSpec.Size = 10.0f;


            List<double>[] listX = new List<double>[cData.Length];

            // A date axis reads X values as XDate numbers, which is why each time is converted
            // through XDate in the loop.
            myPane.XAxis.Type = AxisType.Date;
            myPane.XAxis.Title.Text = "Time";
            myPane.XAxis.Scale.Format = "yyyy-MM-dd HH:mm";
            myPane.Legend.IsVisible = false;


            for (int j = 0; j < cData.Length; j++)
            {
                listX[j] = new List<double>();
                // Hides the averaging button on every redraw that has at least one series.
                btnAverageStep.Visible = false;

                double[] listY = new double[cData[j].DataNo];

                int DataNo = cData[j].DataNo;
                if (cData[0].INFOR.MeasMode == __MeasMode.eMeasMode_Radon_In_Water)
                    DataNo = DataNo - 1;

                for (int i = 0; i < DataNo; i++)
                {
                    if (cData[0].INFOR.MeasMode == __MeasMode.eMeasMode_Radon_In_Water)
                        listX[j].Add((double)new XDate(cData[j].S_TIME.AddMinutes(10 * i)));
                    else
                        listX[j].Add((double)new XDate(cData[j].S_TIME.AddHours(i)));


                    if (cData[0].Unit == 0)
                        listY[i] = cData[j].pCi[i];
                    else
                        listY[i] = cData[j].Bq[i];

                }

                // Curves are labelled with serial numbers and added in cData order after the list
                // was cleared. A curve's CurveList index therefore equals its cData index, which
                // MyPointValueHandler depends on.
                if (chkShape2.Checked == true)
                    myPane.AddCurve(cData[j].INFOR.SN, listX[j].ToArray(), listY, sColor[j % sColor.Length], SymbolType.Square);
                else
                    myPane.AddCurve(cData[j].INFOR.SN, listX[j].ToArray(), listY, sColor[j % sColor.Length], SymbolType.None);
            }

            myPane.Fill = new Fill(Color.White);

            myPane.XAxis.MajorGrid.IsVisible = true;
            myPane.XAxis.MajorGrid.Color = Color.DarkGray;
            myPane.XAxis.MajorGrid.DashOff = 1f;	//줄무늬 굵기
            myPane.YAxis.MajorGrid.DashOff = 1.0f;	//줄무늬 굵기

            myPane.XAxis.MajorGrid.IsZeroLine = false;	//중심선
            myPane.YAxis.MajorGrid.IsZeroLine = false;

            myPane.XAxis.Scale.FontSpec.FontColor = Color.Black;	//폰트 색상

            myPane.XAxis.Title.FontSpec.FontColor = Color.Black;	//폰트 색상

            myPane.YAxis.Scale.FontSpec.FontColor = Color.Black;	//폰트 색상

            myPane.YAxis.Title.FontSpec.FontColor = Color.Black;	//폰트 색상

            myPane.YAxis.MajorTic.IsOpposite = false;
            myPane.YAxis.MinorTic.IsOpposite = false;

            myPane.YAxis.MajorGrid.IsVisible = true;
            myPane.YAxis.MajorGrid.Color = Color.DarkGray;
            myPane.YAxis.Scale.Align = AlignP.Inside;

            // Auto ranges let AxisChange fit both axes to the new curves.
            myPane.XAxis.Scale.MinAuto = true;
            myPane.XAxis.Scale.MaxAuto = true;
            myPane.YAxis.Scale.MinAuto = true;
            myPane.YAxis.Scale.MaxAuto = true;

            myPane.Chart.Fill = new Fill(Color.Black);

            zg1.IsShowHScrollBar = true;
            zg1.IsShowVScrollBar = true;
            zg1.IsAutoScrollRange = true;
            zg1.IsScrollY2 = false;
            zg1.IsEnableVZoom = true;
            zg1.IsShowPointValues = true;
            // Hover text comes from MyPointValueHandler; IsShowPointValues above turns the tooltip
            // on.
            zg1.PointValueEvent += new ZedGraphControl.PointValueHandler(MyPointValueHandler);
            zg1.ZoomEvent += new ZedGraphControl.ZoomEventHandler(MyZoomEvent);

            this.SetSize();
            // AxisChange must follow the curve and scale setup so the ranges are recomputed before
            // Invalidate repaints.
            zg1.AxisChange();
            zg1.Invalidate();
        }
        private void SetSize()
        {
            zg1.Location = new System.Drawing.Point(10, 10);
            // Leave a small margin around the outside of the control 가로세로바 10
            zg1.Size = new System.Drawing.Size(this.ClientRectangle.Width - 20,
                    this.ClientRectangle.Height - 20);
        }

        private string MyPointValueHandler(ZedGraphControl control, GraphPane pane, CurveItem curve, int iPt)
        {
            // Get the PointPair that is under the mouse
            PointPair pt = curve[iPt];
            // j selects the matching cData entry. Example: hovering the third point of the second
            // curve gives iPt 2 and j 1, so the text starts "[3] " and uses index 2 of cData[1].
            int j = pane.CurveList.IndexOf(curve);
            string Value;
            // The point number is 1-based. The value text comes from the hovered curve's series,
            // in the first series' unit.
            Value = String.Format("[{0}] ", iPt + 1);
            // The X value is an XDate, an OLE Automation date, so FromOADate turns it back into a
            // DateTime for the label.
            if (cData[0].Unit == 0)
                Value += String.Format("{0}, {1} [pCi/l]", nUtil.cUtil.DateTime_to_String_for_FileNameLabel(System.DateTime.FromOADate(pt.X)), nUtil.cUtil.RADON_Result_View_from_pCi(true, 0, cData[j].pCi[iPt]));
            else
                Value += String.Format("{0}, {1} [Bq/m^3]", nUtil.cUtil.DateTime_to_String_for_FileNameLabel(System.DateTime.FromOADate(pt.X)), cData[j].Bq[iPt]);

            return Value;
        }
        /// <summary>
        /// Adds one "Add a new Beta Point" item to the chart's context menu, wired to AddBetaPoint.
        /// </summary>
        private void MyContextMenuBuilder(ZedGraphControl control, ContextMenuStrip menuStrip,
       Point mousePt, ZedGraphControl.ContextMenuObjectState objState)
        {
            ToolStripMenuItem stateItem = new ToolStripMenuItem();
            stateItem.Name = "add-beta";
            stateItem.Tag = "add-beta";
            stateItem.Text = "Add a new Beta Point";
            stateItem.Click += new System.EventHandler(AddBetaPoint);

            menuStrip.Items.Add(stateItem);
        }

        private void AddBetaPoint(object sender, EventArgs args)
        {
            ZedGraph.IPointListEdit ip = zg1.GraphPane.CurveList["Beta"].Points as IPointListEdit;
            if (ip != null)
            {
                // A point is added only when the curve labelled "Beta" has editable points. x
                // steps by 5 per existing point, and y follows a sine of amplitude 216 (16 × 13.5)
                // with a period of 30 points; with 5 points, x = 25 and y = sin(π/3)·216 ≈ 187.1.
                double x = ip.Count * 5.0;
                double y = Math.Sin(ip.Count * Math.PI / 15.0) * 16.0 * 13.5;
                ip.Add(x, y);

                // Refresh repaints at once, after AxisChange has refitted the scales.
                zg1.AxisChange();
                zg1.Refresh();
            }
        }
        private void MyZoomEvent(ZedGraphControl control, ZoomState oldState, ZoomState newState)
        {
        }
        private void chkShape_CheckedChanged(object sender, System.EventArgs e)
        {
            Graph_View_All();
        }
        /// <summary>
        /// CheckOnClick has already flipped Checked by the time Click fires, so the redraw uses the
        /// new shape setting.
        /// </summary>
        private void chkShape2_Click(object sender, EventArgs e)
        {
            Graph_View_All();
        }
        // Option Unit
        private void sel_Unit_pCi_Click(object sender, EventArgs e)
        {
            // CheckOnClick toggles before this runs, and the code keeps the two items opposite:
            // clicking a checked pCi unchecks it and checks Bq. Only cData[0].Unit changes, but
            // both panels read that unit for every series.
            if (sel_Unit_pCi.Checked)
                sel_Unit_Bq.Checked = false;
            else
                sel_Unit_Bq.Checked = true;

            if (sel_Unit_pCi.Checked)
                cData[0].Unit = 0;
            else
                cData[0].Unit = 1;

            Information_View();
            Graph_View_All();
        }
        /// <summary>
        /// Mirror of sel_Unit_pCi_Click, with 1 meaning Bq.
        /// </summary>
        private void sel_Unit_Bq_Click(object sender, EventArgs e)
        {
            if (sel_Unit_Bq.Checked)
                sel_Unit_pCi.Checked = false;
            else
                sel_Unit_pCi.Checked = true;

            if (sel_Unit_Bq.Checked)
                cData[0].Unit = 1;
            else
                cData[0].Unit = 0;

            Information_View();
            Graph_View_All();
        }

        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {

        }

        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            saveDlg.Title = "BRASAVAN Radon Data File Save As ...";
            saveDlg.Filter = "(*.txt)|*.txt";
            // The default name is derived from cData[0], the only entry that is written.
            saveDlg.FileName = nUtil.cUtil.Making_Log_File_Name_from_log(cData[0]);

            DialogResult result = this.saveDlg.ShowDialog();

            // Nothing is written on Cancel or when the name is empty.
            if (result == DialogResult.OK && saveDlg.FileName != "")
                cFile.Log_File_Write(saveDlg.FileName, cData[0]);


        }

        private void btnAverageStep_Click(object sender, EventArgs e)
        {
            // count starts at 0 on load, so the first click gives step 1, and the steps then cycle
            // 1, 2, 3, 0. The step is stored in cData[0] before pCi_Average_for_Viewer recomputes
            // that entry in place, and both panels are redrawn from the result.
            count++;
            count = count % 4;

            cData[0].Avg_Step = count;
            AVERAGE_Icon_View(count);
            nCalc.cCalc.pCi_Average_for_Viewer(ref cData[0]);
            Information_View();
            Graph_View_All();
        }
        private void AVERAGE_Icon_View(int step)
        {
            // Maps steps 0–3 to button captions; any other value leaves the text unchanged.
            switch (step)
            {
                case 0: btnAverageStep.Text = "Average(10min)"; break;
                case 1: btnAverageStep.Text = "Average(20min)"; break;
                case 2: btnAverageStep.Text = "Average(30min)"; break;
                case 3: btnAverageStep.Text = "Average(60min)"; break;
            }
        }

        /// <summary>
        /// Refills both lists. The file panel shows details of cData[0] for one series, or a
        /// numbered serial list for several. The result table always reads cViewLogData, shown in
        /// the unit of cData[0].
        /// </summary>
        private void Information_View()
        {
            string temp;
            listFileInfor.Items.Clear();

            if (cData.Length == 1)
            {
                if (cData[0].fName != null)
                    listFileInfor.Items.Add(cData[0].fName);
                listFileInfor.Items.Add(string.Format("Model Name : {0}", cData[0].INFOR.ModelName));
                listFileInfor.Items.Add(string.Format("Serial No : {0}", cData[0].INFOR.SN));
                // The mode here comes from cViewLogData, not cData[0]; a mode outside the three
                // cases adds no line.
                switch (cViewLogData.INFOR.MeasMode)
                {
                    case __MeasMode.eMeasMode_Normal_Rn_Only:
                        listFileInfor.Items.Add(string.Format("Meas Mode : Rn222")); break;
                    case __MeasMode.eMeasMode_Normal_Rn_Th:
                        listFileInfor.Items.Add(string.Format("Meas Mode : Rn222 + Rn220")); break;
                    case __MeasMode.eMeasMode_Radon_In_Water:
                        listFileInfor.Items.Add(string.Format("Meas Mode : Radon in Water")); break;
                }
                listFileInfor.Items.Add(string.Format("Start Time : {0}", nUtil.cUtil.DateTime_to_FileName_Type_D(cData[0].S_TIME)));
                listFileInfor.Items.Add(string.Format("Last Time : {0}", nUtil.cUtil.DateTime_to_FileName_Type_D(cData[0].N_TIME)));
                // The peak is recomputed before display; in radon-in-water mode neither the peak
                // nor Data No is listed.
                nCalc.cCalc.Find_Peak_Value_from_File_for_Viewer(ref cData[0]);
                if (cViewLogData.INFOR.MeasMode != __MeasMode.eMeasMode_Radon_In_Water)
                {
                    if (cData[0].Unit == 0) // pCi
                        listFileInfor.Items.Add("Peak Value: " + nUtil.cUtil.RADON_Result_View_from_pCi(true, 0, cData[0].Peak_Value_pCi) + " pCi/L");
                    else
                        listFileInfor.Items.Add("Peak Value: " + cData[0].Peak_Value_Bq + " Bq/m^3");
                    listFileInfor.Items.Add(string.Format("Data No : {0}", cData[0].DataNo));
                }
            }
            else if (cData.Length > 1)
            {
                listFileInfor.Items.Add("Serial No");
                for (int i = 0; i < cData.Length; i++)
                {
                    listFileInfor.Items.Add(string.Format("{0} : {1}", (i + 1), cData[i].INFOR.SN));
                }
            }
            //=====================================================================// result List View
            listResult.Items.Clear();
            if (cData[0].Unit == 0)
                temp = "No\tDate Time\t\t [pCl/l]";
            else
                temp = "No\tDate Time\t\t [Bq/m^3]";
            listResult.Items.Add(temp);
            // Radon-in-water rows are 10 minutes apart and stop one short of DataNo. They are
            // followed by a blank line and the value stored at index 4 printed as the average, so
            // both arrays need at least five entries.
            if (cViewLogData.INFOR.MeasMode == __MeasMode.eMeasMode_Radon_In_Water)
            {
                for (int i = 0; i < (cViewLogData.DataNo - 1); i++)
                {
                    if (cData[0].Unit == 0) // pCi
                    { //pCi
                        // pCi values below 10 show two decimals, otherwise one: 3.456 prints 3.46
                        // and 12.34 prints 12.3. Bq values use default formatting.
                        if (cViewLogData.pCi[i] < 10.0f)
                            temp = string.Format("{0}\t{1}      {2:0.00}", i + 1, nUtil.cUtil.DateTime_to_String_for_FileNameLabel(cViewLogData.S_TIME.AddMinutes(10 * i)),
                                                   cViewLogData.pCi[i]);
                        else
                            temp = string.Format("{0}\t{1}      {2:0.0}", i + 1, nUtil.cUtil.DateTime_to_String_for_FileNameLabel(cViewLogData.S_TIME.AddMinutes(10 * i)),
                                                                       cViewLogData.pCi[i]);
                    }
                    else // Bq
                    {
                        temp = string.Format("{0}\t{1}      {2}", i + 1, nUtil.cUtil.DateTime_to_String_for_FileNameLabel(cViewLogData.S_TIME.AddMinutes(10 * i)),
                                                   cViewLogData.Bq[i]);
                    }
                    listResult.Items.Add(temp);

                }
                listResult.Items.Add("");
                if (cData[0].Unit == 0)
                {
                    if (cViewLogData.pCi[4] < 10.0f)
                        temp = string.Format("\t\t  Avgerage : {0:0.00}", cViewLogData.pCi[4]);
                    else
                        temp = string.Format("\t\t  Avgerage : {0:0.0}", cViewLogData.pCi[4]);
                }
                else
                {
                    temp = string.Format("\t\t  Avgerage : {0}", cViewLogData.Bq[4]);
                }
                listResult.Items.Add(temp);
            }
            else
            {
                // Other modes list all DataNo values at hourly steps from S_TIME.
                for (int i = 0; i < cViewLogData.DataNo; i++)
                {
                    if (cData[0].Unit == 0) // pCi
                    { //pCi
                        if (cViewLogData.pCi[i] < 10.0f)
                            temp = string.Format("{0}\t{1}      {2:0.00}", i + 1, nUtil.cUtil.DateTime_to_String_for_FileNameLabel(cViewLogData.S_TIME.AddHours(i)),
                                                   cViewLogData.pCi[i]);
                        else
                            temp = string.Format("{0}\t{1}      {2:0.0}", i + 1, nUtil.cUtil.DateTime_to_String_for_FileNameLabel(cViewLogData.S_TIME.AddHours(i)),
                                                                       cViewLogData.pCi[i]);
                    }
                    else // Bq
                    {
                        temp = string.Format("{0}\t{1}      {2}", i + 1, nUtil.cUtil.DateTime_to_String_for_FileNameLabel(cViewLogData.S_TIME.AddHours(i)),
                                                   cViewLogData.Bq[i]);
                    }
                    listResult.Items.Add(temp);
                }
            }
            // Index 0 is the header row, which both branches add.
            listResult.SelectedIndex = 0; // scroll to first row
        }

        /// <summary>
        /// 사용되는 모든 리소스를 정리합니다.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmViewer));
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.listResult = new System.Windows.Forms.ListBox();
            this.btnAverageStep = new System.Windows.Forms.Button();
            this.zg1 = new ZedGraph.ZedGraphControl();
            this.mnu = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chkShape2 = new System.Windows.Forms.ToolStripMenuItem();
            this.unitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sel_Unit_pCi = new System.Windows.Forms.ToolStripMenuItem();
            this.sel_Unit_Bq = new System.Windows.Forms.ToolStripMenuItem();
            this.openDlg = new System.Windows.Forms.OpenFileDialog();
            this.saveDlg = new System.Windows.Forms.SaveFileDialog();
            this.listFileInfor = new System.Windows.Forms.ListBox();
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).BeginInit();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            this.mnu.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitMain
            // 
            this.splitMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMain.Location = new System.Drawing.Point(0, 24);
            this.splitMain.Name = "splitMain";
            // 
            // splitMain.Panel1
            // 
            this.splitMain.Panel1.Controls.Add(this.listResult);
            this.splitMain.Panel1.Controls.Add(this.btnAverageStep);
            this.splitMain.Panel1.Controls.Add(this.listFileInfor);
            this.splitMain.Panel1MinSize = 290;
            // 
            // splitMain.Panel2
            // 
            this.splitMain.Panel2.Controls.Add(this.zg1);
            this.splitMain.Size = new System.Drawing.Size(1040, 577);
            this.splitMain.SplitterDistance = 290;
            this.splitMain.TabIndex = 0;
            // 
            // listResult
            // 
            this.listResult.BackColor = System.Drawing.Color.Black;
            this.listResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listResult.Font = new System.Drawing.Font("굴림", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.listResult.ForeColor = System.Drawing.Color.Lime;
            this.listResult.FormattingEnabled = true;
            this.listResult.Location = new System.Drawing.Point(0, 319);
            this.listResult.Name = "listResult";
            this.listResult.Size = new System.Drawing.Size(288, 203);
            this.listResult.TabIndex = 150;
            // 
            // btnAverageStep
            // 
            this.btnAverageStep.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnAverageStep.Location = new System.Drawing.Point(0, 522);
            this.btnAverageStep.Name = "btnAverageStep";
            this.btnAverageStep.Size = new System.Drawing.Size(288, 53);
            this.btnAverageStep.TabIndex = 149;
            this.btnAverageStep.Text = "Average(10min)";
            this.btnAverageStep.UseVisualStyleBackColor = true;
            this.btnAverageStep.Click += new System.EventHandler(this.btnAverageStep_Click);
            // 
            // zg1
            // 
            this.zg1.BackColor = System.Drawing.Color.Black;
            this.zg1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zg1.Location = new System.Drawing.Point(0, 0);
            this.zg1.Name = "zg1";
            this.zg1.ScrollGrace = 0D;
            this.zg1.ScrollMaxX = 0D;
            this.zg1.ScrollMaxY = 0D;
            this.zg1.ScrollMaxY2 = 0D;
            this.zg1.ScrollMinX = 0D;
            this.zg1.ScrollMinY = 0D;
            this.zg1.ScrollMinY2 = 0D;
            this.zg1.Size = new System.Drawing.Size(744, 575);
            this.zg1.TabIndex = 0;
            // 
            // mnu
            // 
            this.mnu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.optionToolStripMenuItem});
            this.mnu.Location = new System.Drawing.Point(0, 0);
            this.mnu.Name = "mnu";
            this.mnu.Size = new System.Drawing.Size(1040, 24);
            this.mnu.TabIndex = 1;
            this.mnu.Text = "mnu";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.toolStripMenuItem1,
            this.saveAsToolStripMenuItem,
            this.toolStripMenuItem2,
            this.closeToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            this.fileToolStripMenuItem.Click += new System.EventHandler(this.fileToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
            this.openToolStripMenuItem.Text = "&Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.mnuOpen_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(113, 6);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
            this.saveAsToolStripMenuItem.Text = "Save As";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(113, 6);
            this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
            this.closeToolStripMenuItem.Text = "&Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // optionToolStripMenuItem
            // 
            this.optionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.chkShape2,
            this.unitToolStripMenuItem});
            this.optionToolStripMenuItem.Name = "optionToolStripMenuItem";
            this.optionToolStripMenuItem.Size = new System.Drawing.Size(56, 20);
            this.optionToolStripMenuItem.Text = "&Option";
            // 
            // chkShape2
            // 
            this.chkShape2.Checked = true;
            this.chkShape2.CheckOnClick = true;
            this.chkShape2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShape2.Name = "chkShape2";
            this.chkShape2.Size = new System.Drawing.Size(107, 22);
            this.chkShape2.Text = "Shape";
            this.chkShape2.Click += new System.EventHandler(this.chkShape2_Click);
            // 
            // unitToolStripMenuItem
            // 
            this.unitToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sel_Unit_pCi,
            this.sel_Unit_Bq});
            this.unitToolStripMenuItem.Name = "unitToolStripMenuItem";
            this.unitToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.unitToolStripMenuItem.Text = "Unit";
            // 
            // sel_Unit_pCi
            // 
            this.sel_Unit_pCi.Checked = true;
            this.sel_Unit_pCi.CheckOnClick = true;
            this.sel_Unit_pCi.CheckState = System.Windows.Forms.CheckState.Checked;
            this.sel_Unit_pCi.Name = "sel_Unit_pCi";
            this.sel_Unit_pCi.Size = new System.Drawing.Size(119, 22);
            this.sel_Unit_pCi.Text = "pCi/L";
            this.sel_Unit_pCi.Click += new System.EventHandler(this.sel_Unit_pCi_Click);
            // 
            // sel_Unit_Bq
            // 
            this.sel_Unit_Bq.CheckOnClick = true;
            this.sel_Unit_Bq.Name = "sel_Unit_Bq";
            this.sel_Unit_Bq.Size = new System.Drawing.Size(119, 22);
            this.sel_Unit_Bq.Text = "Bq/m^3";
            this.sel_Unit_Bq.Click += new System.EventHandler(this.sel_Unit_Bq_Click);
            // 
            // openDlg
            // 
            this.openDlg.FileName = "openFileDialog1";
            // 
            // listFileInfor
            // 
            this.listFileInfor.BackColor = System.Drawing.Color.Black;
            this.listFileInfor.Dock = System.Windows.Forms.DockStyle.Top;
            this.listFileInfor.Font = new System.Drawing.Font("굴림", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.listFileInfor.ForeColor = System.Drawing.Color.Lime;
            this.listFileInfor.FormattingEnabled = true;
            this.listFileInfor.ItemHeight = 15;
            this.listFileInfor.Location = new System.Drawing.Point(0, 0);
            this.listFileInfor.Name = "listFileInfor";
            this.listFileInfor.Size = new System.Drawing.Size(288, 319);
            this.listFileInfor.TabIndex = 151;
            // 
            // frmViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1040, 601);
            this.Controls.Add(this.splitMain);
            this.Controls.Add(this.mnu);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.mnu;
            this.Name = "frmViewer";
            this.Text = "Log File Viewer";
            this.Load += new System.EventHandler(this.frmViewer_Load);
            this.Resize += new System.EventHandler(this.frmViewer_Resize);
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).EndInit();
            this.splitMain.ResumeLayout(false);
            this.mnu.ResumeLayout(false);
            this.mnu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
