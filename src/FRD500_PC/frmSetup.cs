/*
 * Edits the device parameters held in cConf.Para. Load copies cConf.Para into the controls. Setup
 * writes the controls back into cConf.Para, has the owning frmMain send them and, when the send
 * succeeds, queries them again. The owner must be a frmMain, which this form also makes visible
 * again on close. The controls are laid out in code, one row each, through Add_Row.
 */
namespace FRD500_PC
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using nStruct;

    public class frmSetup : Form
    {
        private ComboBox cmbUnit;
        private NumericUpDown numMIDTERM_STEP;
        private NumericUpDown numSNIFF_Rn_Pump;
        private NumericUpDown numSNIFF_Rn_Wait;
        private NumericUpDown numSNIFF_Rn_Meas;
        private NumericUpDown numSNIFF_Rn_Tn_Meas;
        private CheckBox chkBUZZER;
        private CheckBox chkPowerSave;
        private CheckBox chkEnable_RadonInWater;
        private Button btnSetup;

        public frmSetup()
        {
            this.InitializeComponent();
        }

        // The values that RS232Command_ParameterSetup sends, as the device last reported them.
        private void frmSetup_Load(object sender, EventArgs e)
        {
            // Unit indexes the two-item unit list, 0 for pCi/L and 1 for Bq/m3, the same codes
            // RADON_Result_View_from_pCi uses.
            cmbUnit.SelectedIndex = cConf.Para.Unit;
            numMIDTERM_STEP.Value = cConf.Para.MIDTERM_STEP;
            chkBUZZER.Checked = cConf.Para.BUZZER;
            chkPowerSave.Checked = cConf.Para.PowerSave;
            numSNIFF_Rn_Pump.Value = cConf.Para.SNIFF_Rn_Pump;
            numSNIFF_Rn_Wait.Value = cConf.Para.SNIFF_Rn_Wait;
            numSNIFF_Rn_Meas.Value = cConf.Para.SNIFF_Rn_Meas;
            numSNIFF_Rn_Tn_Meas.Value = cConf.Para.SNIFF_Rn_Tn_Meas;
            chkEnable_RadonInWater.Checked = cConf.Para.Enable_RadonInWater;
        }

        private void btnSetup_Click(object sender, EventArgs e)
        {
            frmMain pForm = this.Owner as frmMain;

            // cConf.Para is filled before the send because the send reads it; if the send fails,
            // cConf.Para still holds the edited values.
            cConf.Para.Unit = (byte)cmbUnit.SelectedIndex;
            cConf.Para.MIDTERM_STEP = (byte)numMIDTERM_STEP.Value;
            cConf.Para.BUZZER = chkBUZZER.Checked;
            cConf.Para.PowerSave = chkPowerSave.Checked;
            cConf.Para.SNIFF_Rn_Pump = (byte)numSNIFF_Rn_Pump.Value;
            cConf.Para.SNIFF_Rn_Wait = (byte)numSNIFF_Rn_Wait.Value;
            cConf.Para.SNIFF_Rn_Meas = (byte)numSNIFF_Rn_Meas.Value;
            cConf.Para.SNIFF_Rn_Tn_Meas = (byte)numSNIFF_Rn_Tn_Meas.Value;
            cConf.Para.Enable_RadonInWater = chkEnable_RadonInWater.Checked;

            if (pForm.RS232Command_ParameterSetup())
            {
                // Asking again makes the main window's labels follow the device.
                pForm.RS232Command_Parameter_Query();
                MessageBox.Show("Parameter Setup O.K.");
            }
            else
                MessageBox.Show("Parameter Setup Error : no answer from the device", "Error Message!");
        }

        private void frmSetup_FormClosed(object sender, FormClosedEventArgs e)
        {
            (this.Owner as frmMain).Visible = true;
        }

        // One row a value, 30 px apart: its name on the left, the control on the right.
        private T Add_Row<T>(T ctrl, string name, string text, int row) where T : Control
        {
            // Generic, so each caller gets its control back as its own type. Row 3, for example,
            // puts the label at y 110 and the control at y 108; TabIndex equals the row, so
            // tabbing follows the rows.
            Label lab = new Label();
            lab.Location = new Point(20, 20 + 30 * row);
            lab.Size = new Size(150, 20);
            lab.Text = text;
            this.Controls.Add(lab);

            ctrl.Location = new Point(180, 18 + 30 * row);
            ctrl.Name = name;
            ctrl.Size = new Size(120, 20);
            ctrl.TabIndex = row;
            this.Controls.Add(ctrl);
            return ctrl;
        }

        private NumericUpDown Add_Number(string name, string text, int row)
        {
            NumericUpDown num = Add_Row(new NumericUpDown(), name, text, row);
            // NumericUpDown's default maximum is 100. Raising it to 255 lets every byte value load
            // in frmSetup_Load and keeps the byte casts in btnSetup_Click in range, with the
            // minimum left at 0.
            num.Maximum = 255;
            return num;
        }

        /// <summary>
        /// Rows 0 to 8 end at y 278, so the Setup button at y 290 sits below them and takes
        /// TabIndex 9 after the last row.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.cmbUnit = Add_Row(new ComboBox(), "cmbUnit", "Unit", 0);
            this.cmbUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUnit.Items.AddRange(new object[] { "pCi/L", "Bq/m3" });
            this.numMIDTERM_STEP = Add_Number("numMIDTERM_STEP", "Midterm Step", 1);
            this.chkBUZZER = Add_Row(new CheckBox(), "chkBUZZER", "Buzzer", 2);
            this.chkPowerSave = Add_Row(new CheckBox(), "chkPowerSave", "Power Save", 3);
            this.numSNIFF_Rn_Pump = Add_Number("numSNIFF_Rn_Pump", "Sniffer Pump (min)", 4);
            this.numSNIFF_Rn_Wait = Add_Number("numSNIFF_Rn_Wait", "Sniffer Wait (min)", 5);
            this.numSNIFF_Rn_Meas = Add_Number("numSNIFF_Rn_Meas", "Sniffer Rn222 Meas (min)", 6);
            this.numSNIFF_Rn_Tn_Meas = Add_Number("numSNIFF_Rn_Tn_Meas", "Sniffer Rn220 Meas (min)", 7);
            this.chkEnable_RadonInWater = Add_Row(new CheckBox(), "chkEnable_RadonInWater", "Radon in Water", 8);
            // 
            // btnSetup
            // 
            this.btnSetup = new System.Windows.Forms.Button();
            this.btnSetup.Location = new System.Drawing.Point(20, 290);
            this.btnSetup.Name = "btnSetup";
            this.btnSetup.Size = new System.Drawing.Size(280, 40);
            this.btnSetup.TabIndex = 9;
            this.btnSetup.Text = "Setup";
            this.btnSetup.UseVisualStyleBackColor = true;
            this.btnSetup.Click += new System.EventHandler(this.btnSetup_Click);
            // 
            // frmSetup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(320, 345);
            this.Controls.Add(this.btnSetup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frmSetup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Parameter Setup";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmSetup_FormClosed);
            this.Load += new System.EventHandler(this.frmSetup_Load);
            this.ResumeLayout(false);

        }
    }
}
