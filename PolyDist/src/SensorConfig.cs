/*
 * Holds one sensor's Enabled and Inverted boxes and a reference value inside a group box that
 * fills the control. The fields are public so the owning dialog can read and set them directly.
 */
using System.Windows.Forms;

namespace PolyDist
{
    /// <summary>
    /// Settings of one sensor in the settings dialog; frmConfig reads and writes its controls.
    /// </summary>
    public class SensorConfig : UserControl
    {
        private frmMain RefMain;

        public GroupBox gbSensorConfig;
        public CheckBox cbMod;
        public CheckBox cbInvert;
        public NumericUpDown nud;
        private Label lbRefOffset;

        public SensorConfig()
        {
            InitializeComponent();
        }

        public void SetMain(frmMain FrmMain)
        {
            this.RefMain = FrmMain;
        }

        /// <summary>
        /// The reference box runs from -100000000 to 100000000 with one decimal. The sign bit in
        /// the last int of Minimum makes that bound negative.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbSensorConfig = new System.Windows.Forms.GroupBox();
            this.cbMod = new System.Windows.Forms.CheckBox();
            this.cbInvert = new System.Windows.Forms.CheckBox();
            this.lbRefOffset = new System.Windows.Forms.Label();
            this.nud = new System.Windows.Forms.NumericUpDown();
            this.gbSensorConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud)).BeginInit();
            this.SuspendLayout();
            // 
            // gbSensorConfig
            // 
            this.gbSensorConfig.Controls.Add(this.cbMod);
            this.gbSensorConfig.Controls.Add(this.cbInvert);
            this.gbSensorConfig.Controls.Add(this.lbRefOffset);
            this.gbSensorConfig.Controls.Add(this.nud);
            this.gbSensorConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbSensorConfig.Name = "gbSensorConfig";
            this.gbSensorConfig.TabStop = false;
            // 
            // cbMod
            // 
            this.cbMod.Location = new System.Drawing.Point(10, 20);
            this.cbMod.Name = "cbMod";
            this.cbMod.Size = new System.Drawing.Size(160, 20);
            this.cbMod.Text = "Enabled";
            // 
            // cbInvert
            // 
            this.cbInvert.Location = new System.Drawing.Point(10, 42);
            this.cbInvert.Name = "cbInvert";
            this.cbInvert.Size = new System.Drawing.Size(160, 20);
            this.cbInvert.Text = "Inverted";
            // 
            // lbRefOffset
            // 
            this.lbRefOffset.Location = new System.Drawing.Point(10, 68);
            this.lbRefOffset.Name = "lbRefOffset";
            this.lbRefOffset.Size = new System.Drawing.Size(70, 20);
            this.lbRefOffset.Text = "Reference";
            // 
            // nud
            // 
            this.nud.DecimalPlaces = 1;
            this.nud.Location = new System.Drawing.Point(80, 66);
            this.nud.Maximum = new decimal(new int[] { 100000000, 0, 0, 0 });
            this.nud.Minimum = new decimal(new int[] { 100000000, 0, 0, -2147483648 });
            this.nud.Name = "nud";
            this.nud.Size = new System.Drawing.Size(90, 20);
            // 
            // SensorConfig
            // 
            this.Controls.Add(this.gbSensorConfig);
            this.Name = "SensorConfig";
            this.Size = new System.Drawing.Size(180, 100);
            this.gbSensorConfig.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nud)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
