namespace PolyDist
{
    partial class frmMain
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.mnuMain = new System.Windows.Forms.MainMenu(this.components);
            this.mnuFile = new System.Windows.Forms.MenuItem();
            this.mnuExit = new System.Windows.Forms.MenuItem();
            this.mnuCfg = new System.Windows.Forms.MenuItem();
            this.mnuHelp = new System.Windows.Forms.MenuItem();
            this.tmrTimedMeasurement = new System.Windows.Forms.Timer(this.components);
            this.tmrTimeOut = new System.Timers.Timer();
            this.PictureBox1 = new System.Windows.Forms.PictureBox();
            this.gbDeltaDistance = new System.Windows.Forms.GroupBox();
            this.nudMaxDeltaDistance = new System.Windows.Forms.NumericUpDown();
            this.lbUnitDeltaDist = new System.Windows.Forms.Label();
            this.tbSignal = new System.Windows.Forms.TextBox();
            this.Label4 = new System.Windows.Forms.Label();
            this.gbTimedMeasurement = new System.Windows.Forms.GroupBox();
            this.nUDSampleTime = new System.Windows.Forms.NumericUpDown();
            this.Label2 = new System.Windows.Forms.Label();
            this.cbTracking = new System.Windows.Forms.CheckBox();
            this.btStopTimedMeasurement = new System.Windows.Forms.Button();
            this.btStartTimedMeasurement = new System.Windows.Forms.Button();
            this.lbSampleTimeReadOutUnit = new System.Windows.Forms.Label();
            this.gbInterface = new System.Windows.Forms.GroupBox();
            this.btRefreshCom = new System.Windows.Forms.Button();
            this.cbPort = new System.Windows.Forms.ComboBox();
            this.Label15 = new System.Windows.Forms.Label();
            this.btClearStatus = new System.Windows.Forms.Button();
            this.lbStatusLine = new System.Windows.Forms.Label();
            this.lbStatus = new System.Windows.Forms.Label();
            this.gbFrmMain = new System.Windows.Forms.GroupBox();
            this.sensorControl4 = new SensorControl();
            this.sensorControl3 = new SensorControl();
            this.sensorControl2 = new SensorControl();
            this.sensorControl1 = new SensorControl();
            ((System.ComponentModel.ISupportInitialize)(this.tmrTimeOut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).BeginInit();
            this.gbDeltaDistance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxDeltaDistance)).BeginInit();
            this.gbTimedMeasurement.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nUDSampleTime)).BeginInit();
            this.gbInterface.SuspendLayout();
            this.gbFrmMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // mnuMain
            // 
            this.mnuMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuFile,
            this.mnuCfg,
            this.mnuHelp});
            // 
            // mnuFile
            // 
            this.mnuFile.Index = 0;
            this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuExit});
            resources.ApplyResources(this.mnuFile, "mnuFile");
            // 
            // mnuExit
            // 
            this.mnuExit.Index = 0;
            resources.ApplyResources(this.mnuExit, "mnuExit");
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // mnuCfg
            // 
            this.mnuCfg.Index = 1;
            resources.ApplyResources(this.mnuCfg, "mnuCfg");
            this.mnuCfg.Click += new System.EventHandler(this.mnuCfg_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.Index = 2;
            resources.ApplyResources(this.mnuHelp, "mnuHelp");
            this.mnuHelp.Click += new System.EventHandler(this.mnuAbout_Click);
            // 
            // tmrTimedMeasurement
            // 
            this.tmrTimedMeasurement.Tick += new System.EventHandler(this.tmrTimedMeasurement_Tick);
            // 
            // tmrTimeOut
            // 
            this.tmrTimeOut.AutoReset = false;
            this.tmrTimeOut.SynchronizingObject = this;
            this.tmrTimeOut.Elapsed += new System.Timers.ElapsedEventHandler(this.tmrTimeOut_Elapsed);
            // 
            // PictureBox1
            // 
            resources.ApplyResources(this.PictureBox1, "PictureBox1");
            this.PictureBox1.Name = "PictureBox1";
            this.PictureBox1.TabStop = false;
            // 
            // gbDeltaDistance
            // 
            this.gbDeltaDistance.Controls.Add(this.nudMaxDeltaDistance);
            this.gbDeltaDistance.Controls.Add(this.lbUnitDeltaDist);
            this.gbDeltaDistance.Controls.Add(this.tbSignal);
            this.gbDeltaDistance.Controls.Add(this.Label4);
            resources.ApplyResources(this.gbDeltaDistance, "gbDeltaDistance");
            this.gbDeltaDistance.Name = "gbDeltaDistance";
            this.gbDeltaDistance.TabStop = false;
            // 
            // nudMaxDeltaDistance
            // 
            this.nudMaxDeltaDistance.DecimalPlaces = 1;
            this.nudMaxDeltaDistance.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            resources.ApplyResources(this.nudMaxDeltaDistance, "nudMaxDeltaDistance");
            this.nudMaxDeltaDistance.Maximum = new decimal(new int[] {
            500000,
            0,
            0,
            0});
            this.nudMaxDeltaDistance.Name = "nudMaxDeltaDistance";
            this.nudMaxDeltaDistance.Value = new decimal(new int[] {
            500000,
            0,
            0,
            0});
            this.nudMaxDeltaDistance.ValueChanged += new System.EventHandler(this.nudMaxDeltaDistance_ValueChanged);
            this.nudMaxDeltaDistance.Validated += new System.EventHandler(this.nudMaxDeltaDistance_Validated);
            // 
            // lbUnitDeltaDist
            // 
            resources.ApplyResources(this.lbUnitDeltaDist, "lbUnitDeltaDist");
            this.lbUnitDeltaDist.Name = "lbUnitDeltaDist";
            // 
            // tbSignal
            // 
            this.tbSignal.BackColor = System.Drawing.SystemColors.ControlDark;
            this.tbSignal.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tbSignal, "tbSignal");
            this.tbSignal.Name = "tbSignal";
            // 
            // Label4
            // 
            resources.ApplyResources(this.Label4, "Label4");
            this.Label4.Name = "Label4";
            // 
            // gbTimedMeasurement
            // 
            this.gbTimedMeasurement.Controls.Add(this.nUDSampleTime);
            this.gbTimedMeasurement.Controls.Add(this.Label2);
            this.gbTimedMeasurement.Controls.Add(this.cbTracking);
            this.gbTimedMeasurement.Controls.Add(this.btStopTimedMeasurement);
            this.gbTimedMeasurement.Controls.Add(this.btStartTimedMeasurement);
            this.gbTimedMeasurement.Controls.Add(this.lbSampleTimeReadOutUnit);
            resources.ApplyResources(this.gbTimedMeasurement, "gbTimedMeasurement");
            this.gbTimedMeasurement.Name = "gbTimedMeasurement";
            this.gbTimedMeasurement.TabStop = false;
            // 
            // nUDSampleTime
            // 
            resources.ApplyResources(this.nUDSampleTime, "nUDSampleTime");
            this.nUDSampleTime.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nUDSampleTime.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.nUDSampleTime.Name = "nUDSampleTime";
            this.nUDSampleTime.Value = new decimal(new int[] {
            10,
            0,
            0,
            65536});
            this.nUDSampleTime.ValueChanged += new System.EventHandler(this.nUDSampleTime_ValueChanged);
            // 
            // Label2
            // 
            resources.ApplyResources(this.Label2, "Label2");
            this.Label2.Name = "Label2";
            // 
            // cbTracking
            // 
            resources.ApplyResources(this.cbTracking, "cbTracking");
            this.cbTracking.Name = "cbTracking";
            this.cbTracking.CheckedChanged += new System.EventHandler(this.cbTracking_CheckedChanged);
            // 
            // btStopTimedMeasurement
            // 
            resources.ApplyResources(this.btStopTimedMeasurement, "btStopTimedMeasurement");
            this.btStopTimedMeasurement.Name = "btStopTimedMeasurement";
            this.btStopTimedMeasurement.Click += new System.EventHandler(this.btStopTimedMeasurement_Click);
            // 
            // btStartTimedMeasurement
            // 
            resources.ApplyResources(this.btStartTimedMeasurement, "btStartTimedMeasurement");
            this.btStartTimedMeasurement.Name = "btStartTimedMeasurement";
            this.btStartTimedMeasurement.Click += new System.EventHandler(this.btStartTimedMeasurement_Click);
            // 
            // lbSampleTimeReadOutUnit
            // 
            resources.ApplyResources(this.lbSampleTimeReadOutUnit, "lbSampleTimeReadOutUnit");
            this.lbSampleTimeReadOutUnit.Name = "lbSampleTimeReadOutUnit";
            this.lbSampleTimeReadOutUnit.UseMnemonic = false;
            // 
            // gbInterface
            // 
            this.gbInterface.Controls.Add(this.btRefreshCom);
            this.gbInterface.Controls.Add(this.cbPort);
            this.gbInterface.Controls.Add(this.Label15);
            resources.ApplyResources(this.gbInterface, "gbInterface");
            this.gbInterface.Name = "gbInterface";
            this.gbInterface.TabStop = false;
            // 
            // btRefreshCom
            // 
            resources.ApplyResources(this.btRefreshCom, "btRefreshCom");
            this.btRefreshCom.Name = "btRefreshCom";
            this.btRefreshCom.UseVisualStyleBackColor = true;
            this.btRefreshCom.Click += new System.EventHandler(this.btRefreshCom_Click);
            // 
            // cbPort
            // 
            resources.ApplyResources(this.cbPort, "cbPort");
            this.cbPort.Name = "cbPort";
            this.cbPort.SelectedIndexChanged += new System.EventHandler(this.cbPort_SelectedIndexChanged);
            // 
            // Label15
            // 
            resources.ApplyResources(this.Label15, "Label15");
            this.Label15.Name = "Label15";
            // 
            // btClearStatus
            // 
            resources.ApplyResources(this.btClearStatus, "btClearStatus");
            this.btClearStatus.Name = "btClearStatus";
            this.btClearStatus.Click += new System.EventHandler(this.btClearStatus_Click);
            // 
            // lbStatusLine
            // 
            this.lbStatusLine.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lbStatusLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.lbStatusLine, "lbStatusLine");
            this.lbStatusLine.Name = "lbStatusLine";
            // 
            // lbStatus
            // 
            resources.ApplyResources(this.lbStatus, "lbStatus");
            this.lbStatus.Name = "lbStatus";
            // 
            // gbFrmMain
            // 
            this.gbFrmMain.Controls.Add(this.gbTimedMeasurement);
            this.gbFrmMain.Controls.Add(this.btClearStatus);
            this.gbFrmMain.Controls.Add(this.lbStatus);
            this.gbFrmMain.Controls.Add(this.PictureBox1);
            this.gbFrmMain.Controls.Add(this.gbDeltaDistance);
            this.gbFrmMain.Controls.Add(this.sensorControl4);
            this.gbFrmMain.Controls.Add(this.lbStatusLine);
            this.gbFrmMain.Controls.Add(this.gbInterface);
            this.gbFrmMain.Controls.Add(this.sensorControl3);
            this.gbFrmMain.Controls.Add(this.sensorControl2);
            this.gbFrmMain.Controls.Add(this.sensorControl1);
            resources.ApplyResources(this.gbFrmMain, "gbFrmMain");
            this.gbFrmMain.Name = "gbFrmMain";
            this.gbFrmMain.TabStop = false;
            // 
            // sensorControl4
            // 
            resources.ApplyResources(this.sensorControl4, "sensorControl4");
            this.sensorControl4.Name = "sensorControl4";
            // 
            // sensorControl3
            // 
            resources.ApplyResources(this.sensorControl3, "sensorControl3");
            this.sensorControl3.Name = "sensorControl3";
            // 
            // sensorControl2
            // 
            resources.ApplyResources(this.sensorControl2, "sensorControl2");
            this.sensorControl2.Name = "sensorControl2";
            // 
            // sensorControl1
            // 
            resources.ApplyResources(this.sensorControl1, "sensorControl1");
            this.sensorControl1.Name = "sensorControl1";
            // 
            // frmMain
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.gbFrmMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Menu = this.mnuMain;
            this.Name = "frmMain";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            ((System.ComponentModel.ISupportInitialize)(this.tmrTimeOut)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).EndInit();
            this.gbDeltaDistance.ResumeLayout(false);
            this.gbDeltaDistance.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxDeltaDistance)).EndInit();
            this.gbTimedMeasurement.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nUDSampleTime)).EndInit();
            this.gbInterface.ResumeLayout(false);
            this.gbFrmMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        internal System.Windows.Forms.MainMenu mnuMain;
        internal System.Windows.Forms.MenuItem mnuFile;
        internal System.Windows.Forms.MenuItem mnuExit;
        internal System.Windows.Forms.MenuItem mnuCfg;
        internal System.Windows.Forms.MenuItem mnuHelp;
        internal System.Windows.Forms.Timer tmrTimedMeasurement;
        internal System.Timers.Timer tmrTimeOut;
        internal System.Windows.Forms.PictureBox PictureBox1;
        internal System.Windows.Forms.GroupBox gbDeltaDistance;
        internal System.Windows.Forms.NumericUpDown nudMaxDeltaDistance;
        internal System.Windows.Forms.Label lbUnitDeltaDist;
        internal System.Windows.Forms.TextBox tbSignal;
        internal System.Windows.Forms.Label Label4;
        internal System.Windows.Forms.GroupBox gbTimedMeasurement;
        internal System.Windows.Forms.Label Label2;
        internal System.Windows.Forms.CheckBox cbTracking;
        internal System.Windows.Forms.Button btStopTimedMeasurement;
        internal System.Windows.Forms.Button btStartTimedMeasurement;
        internal System.Windows.Forms.Label lbSampleTimeReadOutUnit;
        internal System.Windows.Forms.GroupBox gbInterface;
        internal System.Windows.Forms.ComboBox cbPort;
        internal System.Windows.Forms.Label Label15;
        internal System.Windows.Forms.Button btClearStatus;
        internal System.Windows.Forms.Label lbStatusLine;
        private SensorControl sensorControl1;
        private SensorControl sensorControl2;
        private SensorControl sensorControl4;
        private SensorControl sensorControl3;
        private System.Windows.Forms.Button btRefreshCom;
        internal System.Windows.Forms.Label lbStatus;
        private System.Windows.Forms.GroupBox gbFrmMain;
        public System.Windows.Forms.NumericUpDown nUDSampleTime;
    }
}
