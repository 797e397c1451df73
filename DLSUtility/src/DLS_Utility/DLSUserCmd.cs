/*
 * A dialog for editing ten named user commands, each a display name paired with a command string,
 * kept in two parallel arrays and shown as rows of a list view. Callers first call Init to
 * allocate the arrays, then LoadData to fill them from a file or from defaults built on the module
 * id. Showing the form copies the arrays into the rows, and OK copies them back and rebuilds the
 * packed string. SaveData then writes that string, with CPersistent handling the file.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace DLS_Utility
{
    public class UserCommandsEditor : System.Windows.Forms.Form
    {
        /// <summary>
        /// Command names, indexed 0 to icNbCmds-1. They stay null until Init runs.
        /// </summary>
        string[] sCmdNameList;
        string[] sCmdStringList;
        const int icNbCmds = 10;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.ColumnHeader UsrCmdHdrButton;
        private System.Windows.Forms.ColumnHeader UsrCmdHdrName;
        private System.Windows.Forms.ColumnHeader UsrCmdHdrCmd;
        private System.Windows.Forms.ListView lvUsrCmd;
        private System.Windows.Forms.TextBox  tBName;
        private System.Windows.Forms.Label    label1;
        private System.Windows.Forms.Label    label2;
        private System.Windows.Forms.TextBox  tBUsrCmd;
        /// <summary>
        /// All names and commands packed as name BEL command BEL for each row in order. This is the
        /// exact text SaveData writes and LoadData parses.
        /// </summary>
        private string sSaveString;
        private System.Windows.Forms.Label label3;
        private int    _ModuleID;

        private System.ComponentModel.Container components = null;

        public UserCommandsEditor(int id)
        {
            _ModuleID = id;

            InitializeComponent();
            try
            {
                for (int j = 0; j < icNbCmds; j++)
                {   // Add three additional subitems 				
                    // SubItems[0] is the item's own text, so these become indices 1 to 3, and
                    // InitCmds and the handlers use 1 for the name and 2 for the command. For row
                    // 0 the placeholders read 10, 20 and 30 until OnLoadUserCmd overwrites the
                    // first two.
                    this.lvUsrCmd.Items[j].SubItems.Add((j+icNbCmds).ToString());
                    this.lvUsrCmd.Items[j].SubItems.Add((j+20).ToString());
                    this.lvUsrCmd.Items[j].SubItems.Add((j+30).ToString());				
                }
            }
            catch (Exception)
            {}  
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void InitCmds()
        {
            try
            {
                for (int i = 0; i < icNbCmds; i++)
                {
                    // If Init was never called, this throws on the null arrays and the catch
                    // leaves the placeholder text in place.
                    lvUsrCmd.Items[i].SubItems[1].Text	= sCmdNameList[i];
                    lvUsrCmd.Items[i].SubItems[2].Text	= sCmdStringList[i];
                }
            }
            catch(Exception)
            {}
        }

        public void Init()
        {
            sCmdNameList = new string[icNbCmds];
            sCmdStringList = new string[icNbCmds];
        }

        public string GetCmdString(int iCmdNb)
        {
            // Only the upper bound is checked. A slot that was never loaded still returns null.
            if(iCmdNb >= icNbCmds)
            {
                return("");
            }
            return(sCmdStringList[iCmdNb]);
        }

        public string GetCmdName(int iCmdNb)
        {
            if(iCmdNb >= icNbCmds)
            {
                return("");
            }
            return(sCmdNameList[iCmdNb]);
        }

        private void SaveUserCmds()
        {
            sSaveString = "";
            for (int i = 0; i < icNbCmds; i++)
            {
                sCmdNameList[i]	 = lvUsrCmd.Items[i].SubItems[1].Text;
                sCmdStringList[i] = lvUsrCmd.Items[i].SubItems[2].Text;
                // With two rows named Clear and Temp, this would build
                // "Clear\x07cmdA\x07Temp\x07cmdB\x07…". Every field ends with its own BEL,
                // including the last.
                sSaveString		+= sCmdNameList[i] + "\x07";
                sSaveString		+= sCmdStringList[i] + "\x07";
            }
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserCommandsEditor));
            this.btOK = new System.Windows.Forms.Button();
            this.lvUsrCmd = new System.Windows.Forms.ListView();
            this.UsrCmdHdrButton = new System.Windows.Forms.ColumnHeader();
            this.UsrCmdHdrName = new System.Windows.Forms.ColumnHeader();
            this.UsrCmdHdrCmd = new System.Windows.Forms.ColumnHeader();
            this.tBName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tBUsrCmd = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btOK
            // 
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btOK, "btOK");
            this.btOK.Name = "btOK";
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // lvUsrCmd
            // 
            this.lvUsrCmd.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.UsrCmdHdrButton,
            this.UsrCmdHdrName,
            this.UsrCmdHdrCmd});
            this.lvUsrCmd.FullRowSelect = true;
            this.lvUsrCmd.GridLines = true;
            this.lvUsrCmd.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvUsrCmd.HideSelection = false;
            this.lvUsrCmd.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvUsrCmd.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvUsrCmd.Items1"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvUsrCmd.Items2"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvUsrCmd.Items3"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvUsrCmd.Items4"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvUsrCmd.Items5"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvUsrCmd.Items6"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvUsrCmd.Items7"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvUsrCmd.Items8"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvUsrCmd.Items9")))});
            resources.ApplyResources(this.lvUsrCmd, "lvUsrCmd");
            this.lvUsrCmd.MultiSelect = false;
            this.lvUsrCmd.Name = "lvUsrCmd";
            this.lvUsrCmd.Scrollable = false;
            this.lvUsrCmd.TabStop = false;
            this.lvUsrCmd.UseCompatibleStateImageBehavior = false;
            this.lvUsrCmd.View = System.Windows.Forms.View.Details;
            this.lvUsrCmd.Click += new System.EventHandler(this.ItemClick);
            // 
            // UsrCmdHdrButton
            // 
            resources.ApplyResources(this.UsrCmdHdrButton, "UsrCmdHdrButton");
            // 
            // UsrCmdHdrName
            // 
            resources.ApplyResources(this.UsrCmdHdrName, "UsrCmdHdrName");
            // 
            // UsrCmdHdrCmd
            // 
            resources.ApplyResources(this.UsrCmdHdrCmd, "UsrCmdHdrCmd");
            // 
            // tBName
            // 
            resources.ApplyResources(this.tBName, "tBName");
            this.tBName.Name = "tBName";
            this.tBName.TextChanged += new System.EventHandler(this.NameChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tBUsrCmd
            // 
            resources.ApplyResources(this.tBUsrCmd, "tBUsrCmd");
            this.tBUsrCmd.Name = "tBUsrCmd";
            this.tBUsrCmd.TextChanged += new System.EventHandler(this.UsrCmdChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // UserCommandsEditor
            // 
            this.AcceptButton = this.btOK;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ControlBox = false;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tBUsrCmd);
            this.Controls.Add(this.tBName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lvUsrCmd);
            this.Controls.Add(this.btOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserCommandsEditor";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.OnLoadUserCmd);
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        private void btOK_Click(object sender, System.EventArgs e)
        {
            // Saving must come before clearing the boxes, because clearing raises NameChanged and
            // UsrCmdChanged, which blank the selected row.
            SaveUserCmds();
            tBName.Text		= "";
            tBUsrCmd.Text	= "";
        }
		
        private void OnLoadUserCmd(object sender, System.EventArgs e)
        {
            InitCmds();
        }

        private void ItemClick(object sender, System.EventArgs e)
        {
            // The list is single-select, so index 0 is the clicked row. Setting these boxes raises
            // the change handlers, which write the same text back to the row.
            tBName.Text		= lvUsrCmd.SelectedItems[0].SubItems[1].Text;
            tBUsrCmd.Text	= lvUsrCmd.SelectedItems[0].SubItems[2].Text;

            this.tBName.Focus();
            this.tBName.Select(this.tBName.Text.Length, 0);
        }

        private void NameChanged(object sender, System.EventArgs e)
        {
            // The guard covers text changes made while no row is selected, such as when btOK_Click
            // clears the boxes.
            if(lvUsrCmd.SelectedItems.Count > 0)
            {
                lvUsrCmd.SelectedItems[0].SubItems[1].Text = tBName.Text;
            }
        }

        private void UsrCmdChanged(object sender, System.EventArgs e)
        {
            if(lvUsrCmd.SelectedItems.Count > 0)
            {
                lvUsrCmd.SelectedItems[0].SubItems[2].Text = tBUsrCmd.Text;
            }
        }

        public void LoadData(string sFileName)
        {
            int	index	= 0;
            string	s;

            sSaveString = "";
            try
            {
                // Any failure here, such as a missing file or a type rejected by StringOnlyBinder,
                // falls through to the defaults below.
                s = CPersistent.loadObject(sFileName);
                sSaveString = s; 
            }
            catch(Exception)
            {   //=========================
                // default data
                //=========================
                string	prefix= _ModuleID.ToString();
                sSaveString = "Clear\x07";															// CN 0 
                sSaveString += ("s"+prefix+"c"+"<exe>\x07");		//  "
                sSaveString += "Laser on\x07";													// CN 1 
                sSaveString += ("s"+prefix+"o"+"<exe>\x07");		//  "
                sSaveString += "Laser off\x07";													// CN 2 
                sSaveString += ("s"+prefix+"c"+"<exe>\x07");		//  "
                sSaveString += "Temp\x07";																			// CN 3 
                sSaveString += ("s"+prefix+"t"+"<exe>\x07");		//  "
                sSaveString += "Single measurement\x07";											// CN 4 
                sSaveString += ("s"+prefix+"g"+"<exe>\x07");		//  "
                sSaveString += "Tracking measurement\x07";										// CN 5 
                sSaveString += ("s"+prefix+"h"+"<exe>\x07");		//  "
                for(int i = 0; i < 12; i++)
                {
                    sSaveString += "\x07";															// CN 6 ...				
                }
            }
				
            s	= sSaveString;
            try
            {
                for (int i = 0; i < icNbCmds; i++)
                {
                    // Each IndexOf finds the BEL that ends the current field, and the Substring
                    // takes the text between index and that BEL. For "Clear\x07" it yields "Clear"
                    // and moves index to 6. If separators run out, IndexOf gives -1, Substring
                    // throws, and the catch leaves the later slots unchanged.
                    int n = s.IndexOf('\x07',index);
                    sCmdNameList[i]= s.Substring(index, n-index);
                    index=n+1;
		
                    n = s.IndexOf('\x07',index);
                    sCmdStringList[i]= s.Substring(index, n-index);
                    index=n+1;
                }
            }
            catch (Exception)
            {}
            sSaveString = s;
        }

        private void menItSvUsrCmd_Click(object sender, System.EventArgs e)
        {
            //Datensicherung
            try
            {
                //-----------------------------------------------------------------------
                string WorkingDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles );
                WorkingDirectory += "\\DistanceLaser\\UsrCmds.bin";
                //-----------------------------------------------------------------------
                SaveData(WorkingDirectory);

            }
            catch(Exception )
            {};
        }

        /// <summary>
        /// Writes the packed string as it stood after the last LoadData or OK. Edits made in the
        /// rows before OK are not included.
        /// </summary>
        public void SaveData(string sFileName)
        {
            //Datensicherung
            CPersistent.saveObject(sSaveString,sFileName);
        }
    }

    public class CPersistent
    {
        public static void saveObject(string s, string file)
        {
            // Removing the old file first means the new stream always starts from an empty file.
            // FileShare.None blocks other readers until Close.
            File.Delete(file);
            FileStream str=new FileStream(file,FileMode.Create,FileAccess.Write,FileShare.None);
            
            BinaryFormatter bf=new BinaryFormatter();
            bf.Serialize(str,s);
            str.Close();
        }
        public static string loadObject(string file)
        {
            // The using block closes the file also when Deserialize throws.
            using (FileStream str=new FileStream(file,FileMode.Open,FileAccess.Read,FileShare.Read))
            {
                BinaryFormatter bf=new BinaryFormatter();
                bf.Binder = new StringOnlyBinder();
                string s=(string)bf.Deserialize(str);
                str.Close();
                return s;
            }
        }

        /// <summary>
        /// Applied during deserialization, this allows only System.String. Any other type name in
        /// the stream ends loading with a SerializationException.
        /// </summary>
        private sealed class StringOnlyBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(string).FullName)
                {
                    return typeof(string);
                }
                throw new SerializationException("Unexpected type in file: " + typeName);
            }
        }
    }
}
