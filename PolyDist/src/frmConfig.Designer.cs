using System;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Collections.Generic;

namespace PolyDist
{
    public class frmConfig : Form
    {
        private frmMain RefMain;
        private IContainer components;

        internal GroupBox GroupBox1;
        internal TextBox tbResultFile;
        internal Button btOpenResultFile;
        internal Label Label4;
        internal PictureBox PictureBox1;
        internal GroupBox gbReference;
        internal RadioButton rbFront;
        internal RadioButton rbBack;
        internal Button btSet;
        private SensorConfig sensorConfig2;
        private SensorConfig sensorConfig3;
        private SensorConfig sensorConfig4;
        private TextBox tbLineEntries;
        private TextBox tbFileSize;
        private CheckBox cbLineSize;
        private CheckBox cbFileSize;
        private SensorConfig sensorConfig1;
        private List<SensorConfig> sensorConfig = new List<SensorConfig>();

        public frmConfig()
        {
            InitializeComponent();
            sensorConfig1.gbSensorConfig.Text = "Sensor 1";
            sensorConfig2.gbSensorConfig.Text = "Sensor 2";
            sensorConfig3.gbSensorConfig.Text = "Sensor 3";
            sensorConfig4.gbSensorConfig.Text = "Sensor 4";
            sensorConfig.Add(sensorConfig1);
            sensorConfig.Add(sensorConfig2);
            sensorConfig.Add(sensorConfig3);
            sensorConfig.Add(sensorConfig4);
        }
        public void SetMain(frmMain FrmMain)
        {
            this.RefMain = FrmMain;
            sensorConfig1.SetMain(RefMain);
            sensorConfig2.SetMain(RefMain);
            sensorConfig3.SetMain(RefMain);
            sensorConfig4.SetMain(RefMain);
            if(RefMain.ProgramTyp == "Modell")
            {
                sensorConfig3.Visible = false;
                sensorConfig4.Visible = false;
            }
            if (RefMain.sizeFileKB == 0 && RefMain.lineEntries == 0)
            {
                this.cbFileSize.Checked = false;
                this.cbLineSize.Checked = false;
                this.tbLineEntries.Text = "0";
                this.tbFileSize.Text = "0";
                RefMain.sizeFileOff = true;
            }
            else
            {
                if (RefMain.sizeFileKB > 0L)
                {
                    this.cbFileSize.Checked = true;
                    this.cbLineSize.Checked = false;
                    this.tbFileSize.Text = (RefMain.sizeFileKB / 1000L).ToString();
                    this.tbLineEntries.Text = "0";
                    this.tbFileSize.Enabled = true;
                    this.tbLineEntries.Enabled = false;
                    RefMain.sizeFileOff = false;
                }
                else
                {
                    this.cbFileSize.Checked = false;
                    this.cbLineSize.Checked = true;
                    this.tbLineEntries.Text = RefMain.lineEntries.ToString();
                    this.tbFileSize.Text = "0";
                    this.tbLineEntries.Enabled = true;
                    this.tbFileSize.Enabled = false;
                    RefMain.sizeFileOff = false;
                }
            }
        }

        private void btOpenResultFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            openFileDialog.Filter = RefMain.ResMsg.GetString("ResultatFile") + " (*.txt)|*.txt";
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;
            openFileDialog.AddExtension = true;
            openFileDialog.CheckFileExists = false;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                RefMain.Cfg.ResultFilePath = System.IO.Path.GetDirectoryName(openFileDialog.FileName);
                RefMain.Cfg.ResultFileName = System.IO.Path.GetFileNameWithoutExtension(openFileDialog.FileName);
                RefMain.Cfg.ResultFileFull = RefMain.Cfg.ResultFilePath + @"\" + RefMain.Cfg.ResultFileName + "_" + System.DateTime.Now.ToString("yyyy_MM_dd_HH_mm_sss") + ".txt";

            }
            tbResultFile.Text = RefMain.Cfg.ResultFileFull;
            RefMain.Cfg.WriteResultFileHeader();
        }
        private void btSet_Click(object sender, EventArgs e)
        {
            RefMain.Cfg.ResultFileFull = this.tbResultFile.Text;
            RefMain.Cfg.distInfos[0].SensorEnabled = this.sensorConfig[0].cbMod.Checked;
            RefMain.Cfg.distInfos[1].SensorEnabled = this.sensorConfig[1].cbMod.Checked;
            RefMain.Cfg.distInfos[2].SensorEnabled = this.sensorConfig[2].cbMod.Checked;
            RefMain.Cfg.distInfos[3].SensorEnabled = this.sensorConfig[3].cbMod.Checked;

            RefMain.Cfg.distInfos[0].Inverse = this.sensorConfig[0].cbInvert.Checked;
            RefMain.Cfg.distInfos[1].Inverse = this.sensorConfig[1].cbInvert.Checked;
            RefMain.Cfg.distInfos[2].Inverse = this.sensorConfig[2].cbInvert.Checked;
            RefMain.Cfg.distInfos[3].Inverse = this.sensorConfig[3].cbInvert.Checked;

            RefMain.Cfg.distInfos[0].RefOffset = (double)this.sensorConfig[0].nud.Value;
            RefMain.Cfg.distInfos[1].RefOffset = (double)this.sensorConfig[1].nud.Value;
            RefMain.Cfg.distInfos[2].RefOffset = (double)this.sensorConfig[2].nud.Value;
            RefMain.Cfg.distInfos[3].RefOffset = (double)this.sensorConfig[3].nud.Value;

            if (this.rbFront.Checked)
                {
                    RefMain.Cfg.SetAllOffsetToFront();
                }
                else
                {
                    RefMain.Cfg.SetAllOffsetToBack();
                }
                if (!this.cbFileSize.Checked && !this.cbLineSize.Checked)
                {
                    this.cbFileSize.Checked = false;
                    this.cbLineSize.Checked = false;
                    RefMain.sizeFileOff = true;
                }
                else
                {
                    long Limit;
                    if (this.cbFileSize.Checked)
                    {
                        if (long.TryParse(this.tbFileSize.Text, out Limit))
                        {
                            RefMain.sizeFileOff = false;
                            RefMain.sizeFileKB = Limit * 1000L;
                            RefMain.lineEntries = 0L;
                            this.tbLineEntries.Text = "0";
                        }
                        else
                        {
                            RefMain.sizeFileOff = true;
                            this.cbFileSize.Checked = false;
                            this.cbLineSize.Checked = false;
                        }
                    }
                    else
                    {
                        if (long.TryParse(this.tbLineEntries.Text, out Limit))
                        {
                            RefMain.sizeFileOff = false;
                            RefMain.lineEntries = Limit;
                            RefMain.sizeFileKB = 0L;
                            this.tbFileSize.Text = "0";
                        }
                        else
                        {
                            RefMain.sizeFileOff = true;
                            this.cbFileSize.Checked = false;
                            this.cbLineSize.Checked = false;
                        }
                    }
                }
                RefMain.Cfg.SaveConfigFile();
                Close();
        }
        private void UpdateDisplay()
        {
            this.tbResultFile.Text = RefMain.Cfg.ResultFileFull;
            this.sensorConfig[0].cbMod.Checked = RefMain.Cfg.distInfos[0].SensorEnabled;
            this.sensorConfig[1].cbMod.Checked = RefMain.Cfg.distInfos[1].SensorEnabled;
            this.sensorConfig[2].cbMod.Checked = RefMain.Cfg.distInfos[2].SensorEnabled;
            this.sensorConfig[3].cbMod.Checked = RefMain.Cfg.distInfos[3].SensorEnabled;

            this.sensorConfig[0].cbInvert.Checked = RefMain.Cfg.distInfos[0].Inverse;
            this.sensorConfig[1].cbInvert.Checked = RefMain.Cfg.distInfos[1].Inverse;
            this.sensorConfig[2].cbInvert.Checked = RefMain.Cfg.distInfos[2].Inverse;
            this.sensorConfig[3].cbInvert.Checked = RefMain.Cfg.distInfos[3].Inverse;

            this.sensorConfig[0].nud.Value = (decimal)RefMain.Cfg.distInfos[0].RefOffset;
            this.sensorConfig[1].nud.Value = (decimal)RefMain.Cfg.distInfos[1].RefOffset;
            this.sensorConfig[2].nud.Value = (decimal)RefMain.Cfg.distInfos[2].RefOffset;
            this.sensorConfig[3].nud.Value = (decimal)RefMain.Cfg.distInfos[3].RefOffset;

            if (RefMain.Cfg.distInfos[0].Offset == 0.0)
            {
                rbFront.Checked = true;
            }
            else
            {
                rbBack.Checked = true;
            }
        }
        private void frmConfig_Load(object sender, EventArgs e)
        {
            ToolTip toolTip = new ToolTip
            {
                AutoPopDelay = 5000,
                InitialDelay = 1000,
                ReshowDelay = 500,
                ShowAlways = true
            };
            toolTip.SetToolTip(this.tbResultFile, RefMain.ResMsg.GetString("ResultFile"));

            if (RefMain.Cfg.HideLogo)
            {
                PictureBox1.Visible = false ;
            }
            else
            {
                PictureBox1.Visible = true;
            }

            UpdateDisplay();
        }

        private void cbFileSize_CheckedChanged(object sender, EventArgs e)
        {
            if(cbFileSize.Checked)
            {
                cbFileSize.Checked = true;
                cbLineSize.Checked = false;
                this.tbFileSize.Enabled = true;
                this.tbLineEntries.Enabled = false;
                this.tbLineEntries.Text = "0";
            }
            else if (!cbFileSize.Checked && !cbLineSize.Checked)
            {
                cbFileSize.Checked = false;
                cbLineSize.Checked = false;
                this.tbFileSize.Enabled = false;
                this.tbLineEntries.Enabled = false;
                this.tbLineEntries.Text = "0";
                this.tbFileSize.Text = "0";
            }
        }

        private void cbLineSize_CheckedChanged(object sender, EventArgs e)
        {
            if (cbLineSize.Checked)
            {
                cbLineSize.Checked = true;
                cbFileSize.Checked = false;
                this.tbFileSize.Enabled = false;
                this.tbLineEntries.Enabled = true;
                this.tbFileSize.Text = "0";
            }
            else if (!cbFileSize.Checked && !cbLineSize.Checked)
            {
                cbFileSize.Checked = false;
                cbLineSize.Checked = false;
                this.tbFileSize.Enabled = false;
                this.tbLineEntries.Enabled = false;
                this.tbLineEntries.Text = "0";
                this.tbFileSize.Text = "0";
            }
        }

        protected override void Dispose(bool disposing)
        {
            if ((disposing && this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConfig));
            this.GroupBox1 = new System.Windows.Forms.GroupBox();
            this.cbLineSize = new System.Windows.Forms.CheckBox();
            this.cbFileSize = new System.Windows.Forms.CheckBox();
            this.tbLineEntries = new System.Windows.Forms.TextBox();
            this.tbFileSize = new System.Windows.Forms.TextBox();
            this.tbResultFile = new System.Windows.Forms.TextBox();
            this.btOpenResultFile = new System.Windows.Forms.Button();
            this.Label4 = new System.Windows.Forms.Label();
            this.PictureBox1 = new System.Windows.Forms.PictureBox();
            this.gbReference = new System.Windows.Forms.GroupBox();
            this.rbFront = new System.Windows.Forms.RadioButton();
            this.rbBack = new System.Windows.Forms.RadioButton();
            this.btSet = new System.Windows.Forms.Button();
            this.sensorConfig4 = new PolyDist.SensorConfig();
            this.sensorConfig3 = new PolyDist.SensorConfig();
            this.sensorConfig2 = new PolyDist.SensorConfig();
            this.sensorConfig1 = new PolyDist.SensorConfig();
            this.GroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).BeginInit();
            this.gbReference.SuspendLayout();
            this.SuspendLayout();
            // 
            // GroupBox1
            // 
            this.GroupBox1.Controls.Add(this.cbLineSize);
            this.GroupBox1.Controls.Add(this.cbFileSize);
            this.GroupBox1.Controls.Add(this.tbLineEntries);
            this.GroupBox1.Controls.Add(this.tbFileSize);
            this.GroupBox1.Controls.Add(this.tbResultFile);
            this.GroupBox1.Controls.Add(this.btOpenResultFile);
            resources.ApplyResources(this.GroupBox1, "GroupBox1");
            this.GroupBox1.Name = "GroupBox1";
            this.GroupBox1.TabStop = false;
            // 
            // cbLineSize
            // 
            resources.ApplyResources(this.cbLineSize, "cbLineSize");
            this.cbLineSize.Name = "cbLineSize";
            this.cbLineSize.UseVisualStyleBackColor = true;
            this.cbLineSize.CheckedChanged += new System.EventHandler(this.cbLineSize_CheckedChanged);
            // 
            // cbFileSize
            // 
            resources.ApplyResources(this.cbFileSize, "cbFileSize");
            this.cbFileSize.Name = "cbFileSize";
            this.cbFileSize.UseVisualStyleBackColor = true;
            this.cbFileSize.CheckedChanged += new System.EventHandler(this.cbFileSize_CheckedChanged);
            // 
            // tbLineEntries
            // 
            resources.ApplyResources(this.tbLineEntries, "tbLineEntries");
            this.tbLineEntries.Name = "tbLineEntries";
            // 
            // tbFileSize
            // 
            resources.ApplyResources(this.tbFileSize, "tbFileSize");
            this.tbFileSize.Name = "tbFileSize";
            // 
            // tbResultFile
            // 
            resources.ApplyResources(this.tbResultFile, "tbResultFile");
            this.tbResultFile.Name = "tbResultFile";
            this.tbResultFile.ReadOnly = true;
            // 
            // btOpenResultFile
            // 
            resources.ApplyResources(this.btOpenResultFile, "btOpenResultFile");
            this.btOpenResultFile.Name = "btOpenResultFile";
            this.btOpenResultFile.Click += new System.EventHandler(this.btOpenResultFile_Click);
            // 
            // Label4
            // 
            resources.ApplyResources(this.Label4, "Label4");
            this.Label4.Name = "Label4";
            // 
            // PictureBox1
            // 
            resources.ApplyResources(this.PictureBox1, "PictureBox1");
            this.PictureBox1.Name = "PictureBox1";
            this.PictureBox1.TabStop = false;
            // 
            // gbReference
            // 
            this.gbReference.Controls.Add(this.rbFront);
            this.gbReference.Controls.Add(this.rbBack);
            resources.ApplyResources(this.gbReference, "gbReference");
            this.gbReference.Name = "gbReference";
            this.gbReference.TabStop = false;
            // 
            // rbFront
            // 
            resources.ApplyResources(this.rbFront, "rbFront");
            this.rbFront.Name = "rbFront";
            // 
            // rbBack
            // 
            resources.ApplyResources(this.rbBack, "rbBack");
            this.rbBack.Name = "rbBack";
            // 
            // btSet
            // 
            resources.ApplyResources(this.btSet, "btSet");
            this.btSet.Name = "btSet";
            this.btSet.Click += new System.EventHandler(this.btSet_Click);
            // 
            // sensorConfig4
            // 
            resources.ApplyResources(this.sensorConfig4, "sensorConfig4");
            this.sensorConfig4.Name = "sensorConfig4";
            // 
            // sensorConfig3
            // 
            resources.ApplyResources(this.sensorConfig3, "sensorConfig3");
            this.sensorConfig3.Name = "sensorConfig3";
            // 
            // sensorConfig2
            // 
            resources.ApplyResources(this.sensorConfig2, "sensorConfig2");
            this.sensorConfig2.Name = "sensorConfig2";
            // 
            // sensorConfig1
            // 
            resources.ApplyResources(this.sensorConfig1, "sensorConfig1");
            this.sensorConfig1.Name = "sensorConfig1";
            // 
            // frmConfig
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sensorConfig4);
            this.Controls.Add(this.sensorConfig3);
            this.Controls.Add(this.sensorConfig2);
            this.Controls.Add(this.sensorConfig1);
            this.Controls.Add(this.GroupBox1);
            this.Controls.Add(this.Label4);
            this.Controls.Add(this.PictureBox1);
            this.Controls.Add(this.gbReference);
            this.Controls.Add(this.btSet);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmConfig";
            this.Load += new System.EventHandler(this.frmConfig_Load);
            this.GroupBox1.ResumeLayout(false);
            this.GroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).EndInit();
            this.gbReference.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
