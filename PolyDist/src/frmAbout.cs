using System.Windows.Forms;

namespace PolyDist
{
    /// <summary>
    /// About dialog with the title, version, company and copyright from AssemblyInfo.
    /// </summary>
    public class frmAbout : Form
    {
        private frmMain RefMain;
        private Label lbInfo;
        private Button btOK;

        public frmAbout()
        {
            InitializeComponent();
        }

        public void SetMain(frmMain FrmMain)
        {
            this.RefMain = FrmMain;
            AssemblyInfo ai = new AssemblyInfo();
            this.Text = ai.Title;
            lbInfo.Text = ai.Title + "\r\nVersion " + ai.Version + "\r\n" + ai.Company + "\r\n" + ai.Copyright;
        }

        private void InitializeComponent()
        {
            this.lbInfo = new System.Windows.Forms.Label();
            this.btOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbInfo
            // 
            this.lbInfo.Location = new System.Drawing.Point(12, 12);
            this.lbInfo.Name = "lbInfo";
            this.lbInfo.Size = new System.Drawing.Size(266, 70);
            // 
            // btOK
            // 
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOK.Location = new System.Drawing.Point(203, 88);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(75, 24);
            this.btOK.Text = "OK";
            // 
            // frmAbout
            // 
            this.AcceptButton = this.btOK;
            this.ClientSize = new System.Drawing.Size(290, 122);
            this.Controls.Add(this.lbInfo);
            this.Controls.Add(this.btOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAbout";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
