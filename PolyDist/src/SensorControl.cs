/*
 * Shows one sensor's reading, lamp and buttons on the main form and passes each click to frmMain
 * together with the sensor number. SetMain must run before any click, since it stores the form and
 * parses the number. The handlers use that number as it is for commands and less one as an index
 * into the form's ResultLine and Cfg.distInfos arrays.
 */
using System;
using System.Windows.Forms;

namespace PolyDist
{
    /// <summary>
    /// Display and buttons of one sensor on the main form. The sensor number is the last digit of
    /// the control's name, so sensorControl1 is sensor 1.
    /// </summary>
    public class SensorControl : UserControl
    {
        private frmMain RefMain;
        private int ID;

        public GroupBox gbSensorControl;
        public Panel Lamp;
        public Label lbDist;
        public Label lbInverted;
        public Button btStartDist;
        public Button btSetRef;
        public Button btClrRef;
        public Button btPointingON;
        public Button btPointingOFF;

        public SensorControl()
        {
            InitializeComponent();
        }

        public void SetMain(frmMain FrmMain)
        {
            this.RefMain = FrmMain;
            // Only the last character counts: sensorControl12 would give 2, and a name ending in a
            // non-digit throws FormatException.
            ID = int.Parse(Name.Substring(Name.Length - 1));
        }

        private void btStartDist_Click(object sender, EventArgs e)
        {
            RefMain.StartDistMeas(btStartDist, Lamp, lbDist, ID);
        }

        private void btSetRef_Click(object sender, EventArgs e)
        {
            RefMain.SetRef(lbDist, btClrRef, btSetRef, ref RefMain.ResultLine[ID - 1], ID);
        }

        private void btClrRef_Click(object sender, EventArgs e)
        {
            // Clearing writes the zero offset to the settings file at once and makes Set ref.
            // usable again in place of Clear ref.
            RefMain.Cfg.distInfos[ID - 1].RefOffset = 0;
            RefMain.SaveConfigFile();
            btClrRef.Enabled = false;
            btSetRef.Enabled = true;
        }

        private void btPointingON_Click(object sender, EventArgs e)
        {
            RefMain.Pointing(ID, "ON");
        }

        private void btPointingOFF_Click(object sender, EventArgs e)
        {
            RefMain.Pointing(ID, "OFF");
        }

        private void InitializeComponent()
        {
            this.gbSensorControl = new System.Windows.Forms.GroupBox();
            this.Lamp = new System.Windows.Forms.Panel();
            this.lbDist = new System.Windows.Forms.Label();
            this.lbInverted = new System.Windows.Forms.Label();
            this.btStartDist = new System.Windows.Forms.Button();
            this.btSetRef = new System.Windows.Forms.Button();
            this.btClrRef = new System.Windows.Forms.Button();
            this.btPointingON = new System.Windows.Forms.Button();
            this.btPointingOFF = new System.Windows.Forms.Button();
            this.gbSensorControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbSensorControl
            // 
            this.gbSensorControl.Controls.Add(this.Lamp);
            this.gbSensorControl.Controls.Add(this.lbDist);
            this.gbSensorControl.Controls.Add(this.lbInverted);
            this.gbSensorControl.Controls.Add(this.btStartDist);
            this.gbSensorControl.Controls.Add(this.btSetRef);
            this.gbSensorControl.Controls.Add(this.btClrRef);
            this.gbSensorControl.Controls.Add(this.btPointingON);
            this.gbSensorControl.Controls.Add(this.btPointingOFF);
            this.gbSensorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbSensorControl.Name = "gbSensorControl";
            this.gbSensorControl.TabStop = false;
            // 
            // Lamp
            // 
            this.Lamp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Lamp.Location = new System.Drawing.Point(150, 24);
            this.Lamp.Name = "Lamp";
            this.Lamp.Size = new System.Drawing.Size(18, 18);
            // 
            // lbDist
            // 
            this.lbDist.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbDist.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lbDist.Location = new System.Drawing.Point(10, 20);
            this.lbDist.Name = "lbDist";
            this.lbDist.Size = new System.Drawing.Size(132, 26);
            this.lbDist.Text = "-";
            this.lbDist.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbInverted
            // 
            this.lbInverted.Location = new System.Drawing.Point(10, 50);
            this.lbInverted.Name = "lbInverted";
            this.lbInverted.Size = new System.Drawing.Size(160, 16);
            this.lbInverted.Text = "inverted";
            this.lbInverted.Visible = false;
            // 
            // btStartDist
            // 
            this.btStartDist.Location = new System.Drawing.Point(10, 70);
            this.btStartDist.Name = "btStartDist";
            this.btStartDist.Size = new System.Drawing.Size(160, 24);
            this.btStartDist.Text = "Measure";
            this.btStartDist.Click += new System.EventHandler(this.btStartDist_Click);
            // 
            // btSetRef
            // 
            this.btSetRef.Location = new System.Drawing.Point(10, 98);
            this.btSetRef.Name = "btSetRef";
            this.btSetRef.Size = new System.Drawing.Size(78, 24);
            this.btSetRef.Text = "Set ref.";
            this.btSetRef.Click += new System.EventHandler(this.btSetRef_Click);
            // 
            // btClrRef
            // 
            this.btClrRef.Location = new System.Drawing.Point(92, 98);
            this.btClrRef.Name = "btClrRef";
            this.btClrRef.Size = new System.Drawing.Size(78, 24);
            this.btClrRef.Text = "Clear ref.";
            this.btClrRef.Click += new System.EventHandler(this.btClrRef_Click);
            // 
            // btPointingON
            // 
            this.btPointingON.Location = new System.Drawing.Point(10, 126);
            this.btPointingON.Name = "btPointingON";
            this.btPointingON.Size = new System.Drawing.Size(78, 24);
            this.btPointingON.Text = "Laser on";
            this.btPointingON.Click += new System.EventHandler(this.btPointingON_Click);
            // 
            // btPointingOFF
            // 
            this.btPointingOFF.Location = new System.Drawing.Point(92, 126);
            this.btPointingOFF.Name = "btPointingOFF";
            this.btPointingOFF.Size = new System.Drawing.Size(78, 24);
            this.btPointingOFF.Text = "Laser off";
            this.btPointingOFF.Click += new System.EventHandler(this.btPointingOFF_Click);
            // 
            // SensorControl
            // 
            this.Controls.Add(this.gbSensorControl);
            this.Name = "SensorControl";
            this.Size = new System.Drawing.Size(180, 160);
            this.gbSensorControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
