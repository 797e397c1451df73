/*
 * Runs a Windows Forms serial terminal. It opens a COM port, probes the device attached to it,
 * sends typed or stored commands, and shows received lines, optionally writing them to a text
 * file. It also shows a measuring rate for received lines. The constructor reads the command-line
 * arguments, loads the user-command buttons and lists the ports, but starts nothing. The connect
 * handler starts the background thread once, starts the rate timer and runs the handshake in
 * InitializeComm. From then on, SensDataThread polls the port every 4 ms, and ExecuteCmd switches
 * it between rate mode and plain reading through shared flags. The queue of rate samples is
 * guarded by locking the queue itself, and the log file and received-line list are guarded by the
 * static obj lock. Closing the form must end the thread before the port is closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.IO.Ports;
using global::Serial_IF;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

namespace TerminalProgramm
{
    public class Terminal : Form
    {
        #region Variable Declaration
        /// <summary>
        /// Static lock shared by every Terminal instance. It serialises log-file writes in
        /// AddInputHistoryLine and received-line list updates in AddItemThreadSafe, so the UI
        /// thread and the background thread never interleave in either.
        /// </summary>
        private static readonly object obj = new object();
        /// <summary>
        /// Static, and set by the constructor from the last argument containing ".bin". While it
        /// stays empty, the default user-command file UsrCmds.bin in the Documents folder is loaded
        /// instead.
        /// </summary>
        static string sDefButtonCfg = "";

        /// <summary>
        /// Flag to indicate if laserdistancemodule is connected.
        /// </summary>
        private bool moduleConnected = false;

        //Port-Settings
        private int ActivePort = DefActivePort;                 // Stores the active COM port, default is COM1
        /// <summary>
        /// Index 0 to 11 into the SetPortSettings table, matching the leading number of each
        /// cbPortSettings item. The default 7 selects 19200 baud, 7 data bits and even parity.
        /// </summary>
        private int ActivePortSettings = DefActivePortSettings; // Stores the level for COM-port settings
        /// <summary>
        /// These three initial values equal the case 7 entry of SetPortSettings, so they agree with
        /// DefActivePortSettings before the constructor applies it.
        /// </summary>
        private int BaudRate = 19200;                           // Stores the Baud rate for the current port-settings
        private int DataBit = 7;                                // Stores the number of data bits ...
        private Serial_Class.Parity Parity = Serial_Class.Parity.even; // Stores the parity setting ...
        #region Constants
        /// <summary>
        /// Constant for default active port-settings on startup of the program
        /// </summary>
        private const int DefActivePortSettings     = 7;
        /// <summary>
        /// Constant for default COM port on startup of the program
        /// </summary>
        private const int DefActivePort             = 1;
        /// <summary>
        /// Constant for default module identifier on startup of the program
        /// </summary>
        private const int DefModuleID               = 0;
        /// <summary>
        /// Constant for timeout to wait for an answer on a transmitted command.
        /// </summary>
        private const int AnswerTimeOut             = 4000;
        #endregion
        // IF-Frame  Class
        public Serial_Class MyRS232; // Object to handle serial communication via RS232
        /// <summary>
        /// Kept as a field because AddInputHistoryLine reopens FileDialog.FileName for every logged
        /// line. It is created in btCheckConnect_Click only when logging is checked.
        /// </summary>
        public SaveFileDialog FileDialog;
        /// <summary>
        /// Only InitializeComm reads this, and no code in this class assigns it, so the port is
        /// always opened with one stop bit.
        /// </summary>
        private Serial_Class.Stop StopBit = Serial_Class.Stop.stop_1; // Stores the stopbits ...
        /// <summary>
        /// Gates sending: the Enter key, the Send button and the ten user-command buttons all do
        /// nothing while this is false.
        /// </summary>
        private bool bConnected = false;                        // Flag, indicated that communication is established
        /// <summary>
        /// Set once the log file has been created. Disconnect checks it before disposing
        /// FileDialog.
        /// </summary>
        private bool fileReadeInit = false;
        /// <summary>
        /// Lets the background thread read one line per pass when rate mode is off. InitializeComm
        /// clears it during the handshake so the thread does not consume the replies the handshake
        /// reads itself, and sets it again afterwards.
        /// </summary>
        private bool generalReadOut = true;
        // Current device ID
        private int _ModuleID = DefModuleID;

        private string sReceivedText = "";                      // Buffers received text
        /// <summary>
        /// Holds the ten stored commands, indexed 0 to 9. Their names label the buttons and their
        /// text is sent by CopyUserCmd.
        /// </summary>
        public DLS_Utility.UserCommandsEditor usrCmdEditor;
        public frmAbout formAbout;
        /// <summary>
        /// Replaced by a new append-mode writer for each logged line and closed straight after, so
        /// no file handle stays open between lines.
        /// </summary>
        TextWriter tw;
        DateTime newTime;
        #region Speed exchange
        /// <summary>
        /// Loop condition of SensDataThread. The connect handler sets it to true, and only
        /// Terminal_FormClosing sets it back to false.
        /// </summary>
        private bool systemRunning = false;
        /// <summary>
        /// Cleared at the start of each connect and set only after a log file has been created.
        /// While it is false, AddInputHistoryLine writes nothing even if logging is checked.
        /// </summary>
        private bool twIsActiv = true;
        /// <summary>
        /// Chooses rate mode in SensDataThread. ExecuteCmd sets it when it sends a start command
        /// and clears it on a stop command; Disconnect also clears it.
        /// </summary>
        private bool speedReadOut = false;
        /// <summary>
        /// Number of lines received since the last rate sample. The background thread increments it
        /// and clears it after each sample, and ExecuteCmd resets it when rate mode starts.
        /// </summary>
        private long iReceivedMeas = 0;
        /// <summary>
        /// Last sent commands, oldest first, capped at commandHistoryLength by addStringQueue. The
        /// Up and Down keys browse it.
        /// </summary>
        private Queue<string> commandHistoryQueue;
        /// <summary>
        /// Queue that contains all measured values
        /// </summary>
        private Queue<double> speedQueue;
        /// <summary>
        /// Denotes the length of the measurement array, and therefore the maximum number of measurements used for average calculation
        /// </summary>
        private const int speedQueueSize = 250;                  // Constant for the size of the speedQueue
        /// <summary>
        /// Written only inside ComputeAverage under the speedQueue lock. It keeps its last value
        /// after the timer clears the queue, so a tick with no new samples shows the previous
        /// figure again.
        /// </summary>
        public double Average { get; private set; }              // Average of measurements in speedQueue
        /// <summary>
        /// Always equals the sum of the values currently in speedQueue. It is changed only while
        /// holding the speedQueue lock.
        /// </summary>
        private double sampleAccumulator = 0;                    // Accumulator for total sum of measurements in speedQueue
        /// <summary>
        /// Measures the time between drain passes that returned at least one line. It is stopped,
        /// read, reset and restarted by SensDataThread only.
        /// </summary>
        Stopwatch sw;                                            // Stopwatch for time measurement
        /// <summary>
        /// Created in the constructor and started on the first connect only, since a thread cannot
        /// be restarted. It keeps running across disconnects until the form closes.
        /// </summary>
        private Thread _SensorData;
        /// <summary>
        /// Also caps the number of entries in lvTrace, and is the upper bound at which indexUpDown
        /// wraps back to 0.
        /// </summary>
        private const int commandHistoryLength = 30; //number of commands tha can be saved in queue
        /// <summary>
        /// Number of steps back from the newest history entry while browsing with the Up and Down
        /// keys; 0 means not browsing. Sending a command resets it.
        /// </summary>
        private int indexUpDown = 0;
        #endregion
        #endregion


        #region Constructor
        /// <summary>
        /// Builds the controls first, because every later step reads or writes them. It then loads
        /// the user commands before labelling the buttons, and creates the background thread and
        /// stopwatch without starting them.
        /// </summary>
        public Terminal(String[] args)
        {
            InitializeComponent();
            // Created here but not opened until InitializeComm runs.
            MyRS232 = new Serial_Class(Serial_Class.ConnectionTypes.RS232);
            usrCmdEditor = new DLS_Utility.UserCommandsEditor(DefModuleID);
            usrCmdEditor.Init();
            #region command line arg
            String sLang = "";
            String sCurLang;
            String sFileName = "";
            String sAppPath;
            
            if (args.Length > 0)
            {
                // An argument containing ".bin" names the button file. One of length 2 or 5 is
                // taken as a culture code such as "de" or "en-US". For either kind, a later
                // argument overrides an earlier one.
                foreach (String currentArgument in args)
                {
                    if (currentArgument.Contains(".bin"))
                        sDefButtonCfg = currentArgument;
                    else if ((currentArgument.Length == 2) || (currentArgument.Length == 5))
                        sLang = currentArgument;
                }
            }

            if (sLang != "")
            {
                try
                {
                    // Only the UI culture follows the argument. sCurLang is read from
                    // CurrentCulture, so it does not reflect the code just applied.
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(sLang);
                    sCurLang = Thread.CurrentThread.CurrentCulture.ToString();
                }
                catch (CultureNotFoundException)
                {
                    // On an unknown culture name, the UI culture falls back to the thread's
                    // current culture, as in the branch without an argument.
                    MessageBox.Show("Given culture code " + sLang + " does not exist.");
                    sCurLang = Thread.CurrentThread.CurrentCulture.ToString();
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(sCurLang);
                }
            }
            else{ 
                sCurLang = Thread.CurrentThread.CurrentCulture.ToString();
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(sCurLang);
            }

            if (sDefButtonCfg != "")
            {
                // The path is the user's Documents folder, then "DistanceLaser", then the given
                // file name. A missing file only raises a warning; LoadData below is still called
                // with that path.
                sAppPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                sAppPath += "\\DistanceLaser\\";
                sAppPath += sDefButtonCfg;

                    if (!File.Exists(sAppPath))
                    {
                        MessageBox.Show("ManualInput::Init(): Given manual input command button configuration file \" "+sAppPath+" \" does not exist.",
                            "Error", MessageBoxButtons.OK, MessageBoxIcon.None);
                    }
            }
            else
            { 
                sAppPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                sAppPath += "\\DistanceLaser\\UsrCmds.bin";
            }           

            // Both branches end here, so LoadData always receives a path, whether or not the file
            // exists.
            usrCmdEditor.LoadData(sAppPath);
            FillUsrCmd();
            commandHistoryQueue = new Queue<string>();
            // The queue also serves as the lock object for the rate data, so it must exist before
            // Disconnect, ExecuteCmd or the thread can lock it.
            speedQueue = new Queue<double>();          // Set speedQueue to default size                                                   

            _SensorData = new Thread(SensDataThread);
            _SensorData.Name = "SensorDataAnalyze";
            // Runs at highest priority so the 4 ms polling loop is scheduled ahead of normal
            // threads.
            _SensorData.Priority = ThreadPriority.Highest;
            sw = new Stopwatch();
            #endregion
            #region COM ports
            try
            {
                // Names below 10 get a space after "COM", the array is sorted, and the space is
                // then removed again. For example, COM10 and COM2 sort as "COM10" and "COM 2",
                // which puts "COM 2" first, and it then becomes COM2 again. Int32.Parse accepts
                // the leading space left by Substring(3).
                string[] ArrComPortsNames = SerialPort.GetPortNames();

                if (ArrComPortsNames.Length != 0)
                {
                    for (int i = 0; i < ArrComPortsNames.Length; i++)
                    {
                        if (Int32.Parse(ArrComPortsNames[i].Substring(3)) < 10)
                        {
                            ArrComPortsNames[i] = "COM " + (Int32.Parse(ArrComPortsNames[i].Substring(3)));
                        }
                    }
                    Array.Sort(ArrComPortsNames);

                    for (int i = 0; i < ArrComPortsNames.Length; i++)
                    {
                        if (Int32.Parse(ArrComPortsNames[i].Substring(3)) < 10)
                        {
                            ArrComPortsNames[i] = "COM" + (Int32.Parse(ArrComPortsNames[i].Substring(3)));
                        }
                    }
                }

                if (ArrComPortsNames.Length >= 1)
                {
                    foreach (string port in ArrComPortsNames)
                    {
                        this.cbPort.Items.Add(port);
                    }

                    // Setting SelectedIndex raises cbPort_SelectedIndexChanged. That handler
                    // already parses the port and may call Disconnect before the next line assigns
                    // ActivePort.
                    this.cbPort.SelectedIndex = 0;
                    ActivePort = Int32.Parse(this.cbPort.Text.Substring(3));
                }
                else
                {
                    this.cbPort.Items.Add("No port");
                    // -1 marks that no port exists. InitializeComm then returns false without
                    // opening anything, and RefreshCom searches for "COM-1", which never matches.
                    ActivePort = -1;
                    this.cbPort.SelectedIndex = 0;
                    this.btCheckConnect.Enabled = false;
                    
                }

                ActivePortSettings = DefActivePortSettings;
                _ModuleID = DefModuleID;

                // Applies the default row of the table. Setting the combo index afterwards raises
                // cbPortSettings_SelectedIndexChanged, but that handler does nothing because the
                // index already equals ActivePortSettings.
                SetPortSettings(ActivePortSettings);
                this.cbPortSettings.SelectedIndex = ActivePortSettings;

            }
            catch (Exception)
            {
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// Button N is labelled with the name of command N-1 from the editor. This runs after every
        /// load and after the editor closes with OK.
        /// </summary>
        public void FillUsrCmd()
        {
            btUsrCmd1.Text = usrCmdEditor.GetCmdName(0);
            btUsrCmd2.Text = usrCmdEditor.GetCmdName(1);
            btUsrCmd3.Text = usrCmdEditor.GetCmdName(2);
            btUsrCmd4.Text = usrCmdEditor.GetCmdName(3);
            btUsrCmd5.Text = usrCmdEditor.GetCmdName(4);
            btUsrCmd6.Text = usrCmdEditor.GetCmdName(5);
            btUsrCmd7.Text = usrCmdEditor.GetCmdName(6);
            btUsrCmd8.Text = usrCmdEditor.GetCmdName(7);
            btUsrCmd9.Text = usrCmdEditor.GetCmdName(8);
            btUsrCmd10.Text = usrCmdEditor.GetCmdName(9);
        }

        #region Serial port interaction
        /// <summary>
        /// Bounded FIFO: when it already holds commandHistoryLength entries, the oldest is dropped
        /// before the new one is added, so the count never exceeds 30. Duplicates are kept.
        /// </summary>
        private void addStringQueue(string x)
        {
            if (commandHistoryQueue.Count == commandHistoryLength)
            {
                commandHistoryQueue.Dequeue();
            }
            commandHistoryQueue.Enqueue(x);
        }

        /// <summary>
        /// Maps a settings index to baud rate, data bits and parity, in the same order as the
        /// cbPortSettings items. For example, 10 gives 115200 baud, 8 bits and no parity. An index
        /// outside 0 to 11 changes nothing and keeps the previous values.
        /// </summary>
        private void SetPortSettings(int PortSettings)
        {
            switch (PortSettings)
            {
                case 0:
                    BaudRate = 1200;
                    DataBit = 8;
                    Parity = Serial_Class.Parity.none;
                    break;
                case 1:
                    BaudRate = 9600;
                    DataBit = 8;
                    Parity = Serial_Class.Parity.none;
                    break;
                case 2:
                    BaudRate = 19200;
                    DataBit = 8;
                    Parity = Serial_Class.Parity.none;
                    break;
                case 3:
                    BaudRate = 1200;
                    DataBit = 7;
                    Parity = Serial_Class.Parity.even;
                    break;
                case 4:
                    BaudRate = 2400;
                    DataBit = 7;
                    Parity = Serial_Class.Parity.even;
                    break;
                case 5:
                    BaudRate = 4800;
                    DataBit = 7;
                    Parity = Serial_Class.Parity.even;
                    break;
                case 6:
                    BaudRate = 9600;
                    DataBit = 7;
                    Parity = Serial_Class.Parity.even;
                    break;
                case 7:
                    BaudRate = 19200;
                    DataBit = 7;
                    Parity = Serial_Class.Parity.even;
                    break;
                case 8:
                    BaudRate = 38400;
                    DataBit = 8;
                    Parity = Serial_Class.Parity.none;
                    break;
                case 9:
                    BaudRate = 38400;
                    DataBit = 7;
                    Parity = Serial_Class.Parity.even;
                    break;
                case 10:
                    BaudRate = 115200;
                    DataBit = 8;
                    Parity = Serial_Class.Parity.none;
                    break;
                case 11:
                    BaudRate = 115200;
                    DataBit = 7;
                    Parity = Serial_Class.Parity.even;
                    break;
            }
        }

        private void btRefreshCom_Click(object sender, EventArgs e)
        {
            RefreshCom();
        }

        /// <summary>
        /// Rebuilds the port list with the same padded sort as the constructor. It then reselects
        /// the active port if it still exists, otherwise the first port, otherwise "No port" with
        /// connecting disabled. The connect button is only re-enabled while the disconnect button
        /// is disabled, that is while no session is open.
        /// </summary>
        private void RefreshCom()
        {
            int mIndex = 0;
            String cur;


            string[] ArrComPortsNames = SerialPort.GetPortNames();

            if (ArrComPortsNames.Length != 0)
            {
                for (int i = 0; i < ArrComPortsNames.Length; i++)
                {
                    if (Int32.Parse(ArrComPortsNames[i].Substring(3)) < 10)
                    {
                        ArrComPortsNames[i] = "COM " + (Int32.Parse(ArrComPortsNames[i].Substring(3)));
                    }
                }
                Array.Sort(ArrComPortsNames);

                for (int i = 0; i < ArrComPortsNames.Length; i++)
                {
                    if (Int32.Parse(ArrComPortsNames[i].Substring(3)) < 10)
                    {
                        ArrComPortsNames[i] = "COM" + (Int32.Parse(ArrComPortsNames[i].Substring(3)));
                    }
                }
            }

            // Clearing and refilling the items can raise cbPort_SelectedIndexChanged, which may
            // update ActivePort and call Disconnect before this method reaches its own selection.
            this.cbPort.Items.Clear();
            if (ArrComPortsNames.Length >= 1)
            {
                foreach (string port in ArrComPortsNames)
                {
                    this.cbPort.Items.Add(port);
                }
            }
            else
            {
                this.cbPort.Items.Add("No port");
            }

            mIndex = this.cbPort.FindStringExact("COM" + ActivePort.ToString());

            if (mIndex != -1)
            {
                this.cbPort.SelectedIndex = mIndex;
                if (!this.btDisconnect.Enabled)
                {
                    this.btCheckConnect.Enabled = true;
                }
            }
            else
            {
                if (this.cbPort.FindStringExact("No port") == -1)
                {
                    if (!this.btDisconnect.Enabled)
                    {
                        this.btCheckConnect.Enabled = true;
                    }
                    this.cbPort.SelectedIndex = 0;

                    // The first entry is a real port name here, so characters from index 3 on
                    // parse as its number; "COM12" gives 12.
                    cur = cbPort.Text;
                    cur = cur.Substring(3);
                    ActivePort = Int32.Parse(cur);
                }
                else
                {
                    ActivePort = -1;
                    this.cbPort.SelectedIndex = this.cbPort.FindStringExact("No port");
                    this.btCheckConnect.Enabled = false;
                }
            }
        }
        private void btDisconnect_Click(object sender, EventArgs e)
        {
            Disconnect();
        }

        /// <summary>
        /// Stops rate mode first, so the background thread's next pass no longer drains or times
        /// lines. It then empties the samples under the queue lock, stops the timer, blanks the
        /// rate box and closes the port. The background thread itself keeps running, because
        /// systemRunning stays true.
        /// </summary>
        private void Disconnect()
        {
            // Tell backround thread, that readput should be stoped
            speedReadOut = false;
            lock (speedQueue)
            {
                speedQueue.Clear();
                sampleAccumulator = 0;
            }
            tmSpeedCalc.Stop();
            tbM_s.Text = "";
            // now close connection
            CloseComm();

            // The dialog is disposed only when a log file was actually created during a session
            // with logging checked.
            if (cbLogging.Checked && fileReadeInit)
            {
                FileDialog.Dispose();
            }

            EnableConnect(true);
            bConnected = false;
            // Logging can be toggled again only while disconnected; the connect handler disables
            // it for the length of a session.
            cbLogging.Enabled = true;
        }
        /// <summary>
        /// The connect and disconnect buttons are always set opposite to each other.
        /// </summary>
        public void EnableConnect(bool bEnable)
        {
            btCheckConnect.Enabled = bEnable;
            this.btDisconnect.Enabled = !bEnable;
        }

        /// <summary>
        /// Closes the port and resets the three version labels to "-". DoEvents lets the labels
        /// repaint immediately. Any failure is rethrown as a plain Exception whose message is
        /// prefixed with "Connection::CloseComm: ".
        /// </summary>
        public void CloseComm()
        {
            try
            {
                MyRS232.Close();
                this.ClearFields();
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                throw new Exception("Connection::CloseComm: " + ex.Message);
            }
        }

        public void ClearFields()
        {
            this.txtVerSWModule.Text = "-";
            this.txtVerSWInterface.Text = "-";
            this.txtVerSerialNumber.Text = "-";
        }

        /// <summary>
        /// Order matters here. The flags are set before anything reads them, the thread is started
        /// only while still Unstarted because it cannot run twice, and the timer is started before
        /// the handshake. twIsActiv stays false unless a log file is created below, which keeps
        /// AddInputHistoryLine from writing when logging is off.
        /// </summary>
        private void btCheckConnect_Click(object sender, System.EventArgs e)
        {
            MyRS232.ClearBuffer();

            try
            {
                systemRunning = true;
                twIsActiv = false;
                
                if (_SensorData.ThreadState == System.Threading.ThreadState.Unstarted)
                {  
                    _SensorData.Start();
                }
                
                tmSpeedCalc.Start();
            
                // True whenever a port is selected, even if the device gave no reply; false only
                // when ActivePort is -1.
                if (InitializeComm())
                { 
                    this.EnableConnect(false);
                    bConnected = true;
                    cbLogging.Enabled = false;

                    if (cbLogging.Checked)
                    {
                        // Offers COMTrace.txt in the shared Documents folder under DistanceLaser.
                        // Opening a StreamWriter without append creates or empties the chosen
                        // file, and it is closed at once; every later line is appended by
                        // AddInputHistoryLine.
                        String szFileExt = "Textdateien";
                        try 
                        {
                            this.FileDialog = new SaveFileDialog();
                            this.FileDialog.Filter = szFileExt + " (*.txt)|*.txt";
                            this.FileDialog.FilterIndex = 0;
                            FileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
                            FileDialog.InitialDirectory += "\\DistanceLaser";
                            this.FileDialog.FileName = "COMTrace.txt";
                            this.FileDialog.RestoreDirectory = true;
                            var result = this.FileDialog.ShowDialog();                        
                            
                            if (result == DialogResult.OK)
                            {
                                tw = new StreamWriter(FileDialog.FileName);
                                fileReadeInit = true;
                                twIsActiv = true;
                                tw.Close();
                            }

                            else if (result == DialogResult.Cancel || result == DialogResult.Abort)
                            {
                                Disconnect();
                            }
						}
                        catch(Exception ex)
                        { 
                            MessageBox.Show(ex.Message, "Filestream error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // As on cancel, the session ends without a file to log to.
                            Disconnect();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures from InitializeComm, such as a non-numeric device ID or a port that
                // cannot be opened, end up here. The button states stay as they were before the
                // click.
                MessageBox.Show(ex.Message, "Connection error", MessageBoxButtons.OK, MessageBoxIcon.Warning);   
            }
        }

        /// <summary>
        /// Reads the device ID from tbID and applies the settings row, then opens the port and runs
        /// a fixed handshake with 100 ms pauses. It sends "c", discards the reply, then asks for
        /// the serial number with "s&lt;ID&gt;sn". A reply containing "@" sets moduleConnected and
        /// uses the short commands "sn" and "sv". Any other non-empty reply uses the addressed
        /// "s&lt;ID&gt;sv" form. generalReadOut is cleared for the whole exchange so the background
        /// thread leaves the replies to this method.
        /// </summary>
        public bool InitializeComm()
        {
            string sResponse = "";

            try
            {
                CloseComm();
                _ModuleID = Int32.Parse(tbID.Text);
                int iActivePortSettings = GetActivePortSettings();
                SetPortSettings(iActivePortSettings);
                int iActivePort = GetActivePort();

                string sParity = "";
                string sStop = "";

                // The parity and stop bits are turned into words for the one status line written
                // to the transmitted-data list; the port itself is opened with the enum values.
                switch (Parity)
                {
                    case Serial_Class.Parity.even:
                        sParity = "gerade";
                        break;
                    case Serial_Class.Parity.odd:
                        sParity = "ungerade";
                        break;
                    case Serial_Class.Parity.mark:
                    case Serial_Class.Parity.none:
                    case Serial_Class.Parity.space:
                        sParity = "keine";
                        break;
                }
                switch (StopBit)
                {
                    case Serial_Class.Stop.stop_1:
                        sStop = "1";
                        break;
                    case Serial_Class.Stop.stop_15:
                        sStop = "1.5";
                        break;
                    case Serial_Class.Stop.stop_2:
                        sStop = "2";
                        break;
                }

                if (ActivePort != -1)
                {
                    string sMessage = "Öffne COM" + ActivePort.ToString() + " @ " +
                                      BaudRate.ToString() + "-" +
                                      DataBit.ToString() + "-" +
                                      sParity + "-" +
                                      sStop;
                    WriteMessage(sMessage, true);

                    // The port is closed a second time directly before opening, so Open always
                    // starts from a closed port.
                    CloseComm();
                    MyRS232.Open(ActivePort, BaudRate, DataBit, Parity, StopBit);
                    System.Threading.Thread.Sleep(100);
                    MyRS232.ClearBuffer();
                    generalReadOut = false;
                    System.Threading.Thread.Sleep(100);
                    // The reply to this first command is read and overwritten by the next read
                    // without being inspected, which empties the line before the identity query.
                    WriteComm("c");
                    System.Threading.Thread.Sleep(100);
                    MyRS232.GetString(out sResponse, "\r\n");

                    System.Threading.Thread.Sleep(100);
                    WriteComm("s" + _ModuleID.ToString() + "sn");
                    System.Threading.Thread.Sleep(100);
                    MyRS232.GetString(out sResponse, "\r\n");

                    if (sResponse.Contains("@"))
                    {
                       moduleConnected = true;

                        //Get serial number
                        WriteComm("sn");
                        System.Threading.Thread.Sleep(100);
                        MyRS232.GetString(out sResponse, "\r\n");
                        // Takes the eight characters after the first three of the reply to "sn".
                        this.txtVerSerialNumber.Text = sResponse.Substring(3, 8);

                        //Get software version
                        
                        WriteComm("sv");
                        System.Threading.Thread.Sleep(100);
                        MyRS232.GetString(out sResponse, "\r\n");
                        // After a dot is inserted at index 10, Substring(9, 3) yields the old
                        // character at index 9, the dot, and the old character at index 10. If
                        // those two characters are '1' and '2', the label shows "1.2".
                        sResponse = sResponse.Insert(10, ".");
                        this.txtVerSWModule.Text = sResponse.Substring(9, 3);
                        
                    }
                    else if (sResponse.Length != 0)
                    {
                        moduleConnected = false;
                        //Get serial number
                        if (sResponse.Contains("sn"))
                        {
                            int pos = 0;
                            pos = sResponse.IndexOf("sn");
                            // Takes the eight characters starting three after "sn", skipping "sn"
                            // and the character that follows it.
                            string szBuffer = sResponse.Substring(pos + 3, 8);
                            this.txtVerSerialNumber.Text = szBuffer;
                        }


                        //Get software version
                        WriteComm("s" + _ModuleID.ToString() + "sv");

                        Thread.Sleep(100);
                        MyRS232.GetString(out sResponse, "\r\n");
                        if (sResponse.Contains("sv"))
                        {
                            int pos = 0;
                            pos = sResponse.IndexOf("sv");

                            // Eight characters after "sv" get dots at 3 and 7 and are split into
                            // two five-character parts with leading zeros trimmed. For example,
                            // "01203400" becomes "012.03400", then "012.034.00", giving "12.0" for
                            // the module label and "34.00" for the interface label.
                            string szBuffer = sResponse.Substring(pos + 3, 8);
                            szBuffer = szBuffer.Insert(3, ".");
                            szBuffer = szBuffer.Insert(7, ".");

                            string module = szBuffer.Substring(0, 5);
                            string hardware = szBuffer.Substring(5, 5);
                            module=module.TrimStart('0');
                            hardware = hardware.TrimStart('0');
                            this.txtVerSWModule.Text =module;
                            this.txtVerSWInterface.Text = hardware;
                        }
                    }
                    else
                    {
                        // With no reply at all the port stays open and the method still returns
                        // true, so commands can still be sent by hand with the addressed set.
                        moduleConnected = false;
                        this.txtVerSerialNumber.Text = "no device found";
                        this.txtVerSWModule.Text = "no device found";
                        this.txtVerSWInterface.Text = "no device found";
                    }
                    generalReadOut = true;
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                // Only the message survives; the original exception type and stack are replaced by
                // a plain Exception.
                throw new Exception(ex.Message);
            }
        }
        public int GetActivePortSettings()
        {
            return (ActivePortSettings);
        }
        public int GetActivePort()
        {
            return (ActivePort);
        }

        #endregion

        #region Event handling and write/read cmd to serial port
        /// <summary>
        /// Appends to the transmitted-data list in chunks of at most 80 characters. A 200-character
        /// message gives chunks of 80, 80 and 40. One old entry is removed first when the list
        /// holds more than 30, and another for each chunk while it holds more than 22. Any
        /// exception is swallowed, so a display failure never stops a send.
        /// </summary>
        public void WriteMessage(string message, bool linefeed)
        {
            try
            {
                //Limit the number of items in lvTrace
                if (lvTrace.Items.Count > commandHistoryLength)
                {
                    lvTrace.Items.RemoveAt(0);
                }

                //Get track of length of string and divide into a lines of 80
                while (message.Length > 80)
                {
				lvTrace.Items.Add(message.Substring(0, 80));
				message = message.Substring(80, message.Length - 80);
                    if(lvTrace.Items.Count > 22)
                        lvTrace.Items.RemoveAt(0);
                }
                //Add the remainder of the message
                lvTrace.Items.Add(message);
            }
            catch (Exception)
            {
            }
        }

        private void tBManCmdInput_KeyPress(object sender, KeyPressEventArgs arg)
        {
            if (bConnected == false)
                return;

            try
            {
                // 13 and 10 are carriage return and line feed. Marking the key handled keeps the
                // character out of the box and sends the text instead. An empty box sends nothing.
                if (arg.KeyChar == 13|| arg.KeyChar == 10)
                {
                    arg.Handled = true;

                    if (this.tBManCmdInput.Text != "")
                    {
                        ExecuteCmd(tBManCmdInput.Text);
                        indexUpDown = 0;
                        tBManCmdInput.Text = "";
                    }
                }
                else
                    arg.Handled = false;
            }
            catch (Exception ex)
            {
                throw new ApplicationException("tBManCmdInput_KeyPress: " + ex.Message);
            }
        }

        /// <summary>
        /// Shows and remembers the command before branching, so even unsent text stays in the
        /// history. The branch depends on which reply the handshake saw. Each matching command
        /// sends the text, and start commands reset the counters and switch on rate mode while stop
        /// commands switch it off. Matching uses Contains, so with ID 0 the text "s0h" starts rate
        /// mode.
        /// </summary>
        private void ExecuteCmd(String sText)
        {

            WriteMessage(sText, true);
            addStringQueue(sText);

            if (moduleConnected == false)
            {
                // Start commands for a device that answered without "@": "s<ID>h" or "s<ID>m+1".
                // The counters are reset and rate mode is switched on only after the command has
                // been written.
                if (sText.Contains("s" + _ModuleID.ToString() + "h") || sText.Contains("s" + _ModuleID.ToString() + "m+1"))
                {
                    AddInputHistoryLine(sText, false);
                    WriteComm(sText);
                    sReceivedText = "";
                    iReceivedMeas = 0;
                    speedReadOut = true;
                }
                else if (sText.Contains("s" + _ModuleID.ToString() + "id"))
                {
                    AddInputHistoryLine(sText, false);
                    WriteComm(sText);
                    string sIdPrefix = "s" + _ModuleID.ToString() + "id+";
                    int iNewID;
                    // Follows an ID change sent as "s<ID>id+N". With ID 0, "s0id+5" removes the
                    // five-character prefix "s0id+", parses 5, and stores it in _ModuleID and
                    // tbID. Text that does not parse leaves the ID unchanged.
                    if (sText.Length > sIdPrefix.Length && Int32.TryParse(sText.Remove(0, sIdPrefix.Length), out iNewID))
                    {
                        if (iNewID != _ModuleID)
                        {
                            _ModuleID = iNewID;
                            tbID.Text = _ModuleID.ToString();
                        }
                    }
                }
                else if (sText.Contains("s" + _ModuleID.ToString() + "c") || sText.Equals("c"))
                {
                    WriteComm(sText);
                    AddInputHistoryLine(sText, false);
                    speedReadOut = false;
                    // Locked so this clear cannot interleave with ComputeAverage on the background
                    // thread.
                    lock (speedQueue)
                    {
                        speedQueue.Clear();
                        sampleAccumulator = 0;
                    }
                }
                else
                {
                    AddInputHistoryLine(sText, false);
                    WriteComm(sText);
                }
            }
            else if(moduleConnected == true)
            { 
                // For a device that answered with "@", any text containing "td" or "ts" starts
                // rate mode. This test comes before the "c" test, so text containing both starts
                // rather than stops.
                if (sText.Contains("td") || sText.Contains("ts"))
                {
                    AddInputHistoryLine(sText, false);
                    WriteComm(sText);
                    sReceivedText = "";
                    iReceivedMeas = 0;
                    speedReadOut = true;
                }
                else if (sText.Contains("c"))
                {
                    WriteComm(sText);
                    AddInputHistoryLine(sText, false);
                    speedReadOut = false;
                    lock (speedQueue)
                    {
                        speedQueue.Clear();
                        sampleAccumulator = 0;
                    }
                }
                else
                {
                    AddInputHistoryLine(sText, false);
                    WriteComm(sText);
                }
            }

        }

        /// <summary>
        /// Received lines arrive from the background thread with showTrace true and go to the
        /// received list. Sent commands pass false, so they are only logged. Logging needs both the
        /// checkbox and twIsActiv, and twIsActiv is set only after FileDialog holds a created file.
        /// </summary>
        public void AddInputHistoryLine(string sLine, bool showTrace)
        {
            if (showTrace)
            { 
                AddItemThreadSafe(lbCom, sLine);
            }

            if (cbLogging.Checked == true && twIsActiv)
			{
				// The file is opened in append mode and closed for every line, so each line is
				// written out as soon as it is logged. This runs on the UI thread for sent
				// commands and on the background thread for received lines.
				// The lock keeps the two threads from opening the file at the same time.
				lock (obj)
				{
					tw = new StreamWriter(FileDialog.FileName, true);
                    if(cbTimeStamp.Checked)
                    { 
                        newTime = DateTime.Now;
                        // The time stamp has the form year/month/day
                        // hours:minutes:seconds.milliseconds, followed by a space and the line.
                        tw.WriteLine(newTime.ToString("yyyy/MM/dd HH:mm:ss.fff") + " " + sLine);
                    }
                    else
                    {
                        tw.WriteLine(sLine);
                    }
					tw.Close();
				}
			}
        }
        //delegate for thread safety
        public static void AddItemThreadSafe(ListBox lb, object item)
        {
            if (lb.InvokeRequired)
            {
                //create anonymous function as a callback for this control
                lb.Invoke(new MethodInvoker( 
                delegate()
                { 
                    //here we're back in the UI thread
                    lock (obj)
                    {
                        if (lb.Items.Count >= 14)
                            lb.Items.RemoveAt(0);

                        lb.Items.Add(item);
                        lb.TopIndex = Math.Max(lb.Items.Count - (lb.ClientSize.Height / lb.ItemHeight) + 1, 0);
                    }
                }));
                return;
            }
            lock (obj)
            {
                if (lb.Items.Count >= 14)
                    lb.Items.RemoveAt(0);

                lb.Items.Add(item);
                lb.TopIndex = Math.Max(lb.Items.Count - (lb.ClientSize.Height / lb.ItemHeight) + 1, 0);
            }
        }
        //delegate for thread safety
        private delegate void SetTextCallback(object obj, string text);
        /// <summary>
        /// Writes a TextBox from any thread by re-invoking itself on the form's thread. Its one
        /// caller, the timer tick, already runs on the UI thread, so the direct branch is taken
        /// there.
        /// </summary>
        private void SetText(object obj, string text)
        {
            if (((TextBox)obj).InvokeRequired)
            {
                SetTextCallback d = new SetTextCallback(SetText);
                this.Invoke(d, new object[] { obj, text });
            }
            else
            {
                ((TextBox)obj).Text = text;
            }
        }

        /// <summary>
        /// Every command is sent with a CR LF terminator. A send failure is rethrown with the
        /// prefix "WriteMessage: ".
        /// </summary>
        public void WriteComm(string Cmd)
        {
            try
            {
                MyRS232.SendString(Cmd, "\r\n");
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                throw new Exception("WriteMessage: " + ex.Message);
            }
        }

        private void btClearCOMTrace_Click(object sender, EventArgs e)
        {
            lbCom.Items.Clear();
        }

        /// <summary>
        /// Clears both the visible transmitted list and the history queue that the Up and Down keys
        /// browse.
        /// </summary>
        private void btnClearCmdHist_Click(object sender, EventArgs e)
        {
            lvTrace.Items.Clear();
            commandHistoryQueue.Clear();
        }
        /// <summary>
        /// Copies the selected entry back into the input box. Since long messages are split into
        /// 80-character chunks, only the chunk that was double-clicked is copied.
        /// </summary>
        private void lvTrace_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // Copy selected history entry to input 
                if (this.lvTrace.SelectedItems.Count == 1)
                {
                    string szInput = this.lvTrace.Items[lvTrace.SelectedIndices[0]].Text;
                    this.SetCmdInputTxt(szInput);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// DoEvents lets the box update before it takes focus; the caret then goes after the last
        /// character.
        /// </summary>
        public void SetCmdInputTxt(string sText)
        {
            this.tBManCmdInput.Text = sText;
            Application.DoEvents();
            this.tBManCmdInput.Select();
            this.tBManCmdInput.Select(sText.Length, 0);
        }

        /// <summary>
        /// Reads the index from the item text. "7: 19200 ..." gives "7:", and because the second
        /// character is ':' it is cut to "7". "10: 115200 ..." gives "10". Only a real change
        /// applies the new row and ends any open session.
        /// </summary>
        private void cbPortSettings_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                string Settings = this.cbPortSettings.Text;
                Settings = Settings.Substring(0, 2);
                if (Settings.Substring(1) == ":")
                {
                    Settings = Settings.Substring(0, 1);
                }
                int idx = Int32.Parse(Settings);

                if (ActivePortSettings != idx)
                {
                    ActivePortSettings = idx;
                    SetPortSettings(ActivePortSettings);
                    Disconnect();
                    EnableConnect(true);
                    bConnected = false;                    
                }                
            }
            catch (Exception ex)
            {
                throw new Exception("WriteMessage: " + ex.Message);
            }
        }
        #endregion
        #region UserCommands
        
        /// <summary>
        /// The dialog defaults to UsrCmds.bin in the Documents folder under DistanceLaser. The
        /// buttons are relabelled only when a file is actually chosen.
        /// </summary>
        private void menItLdUsrCmd_Click(object sender, EventArgs e)
        {
            String szFileExt = "Anwenderbefehlsdateien";
            try
            {
                OpenFileDialog FileDialog = new OpenFileDialog();
                FileDialog.Filter = szFileExt + " (*.bin)|*.bin";
                FileDialog.FilterIndex = 0;
                FileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                FileDialog.InitialDirectory += "\\DistanceLaser";
                FileDialog.FileName = "UsrCmds.bin";
                FileDialog.RestoreDirectory = true;

                if (FileDialog.ShowDialog() == DialogResult.OK)
                {
                    usrCmdEditor.LoadData(FileDialog.FileName);
                    FillUsrCmd();
                }

                FileDialog.Dispose();
            }
            catch (Exception ex)
            {
                throw new Exception("WriteMessage: " + ex.Message);
            }
        }

        /// <summary>
        /// Offers the same default file and folder as loading; nothing is written if the dialog is
        /// cancelled.
        /// </summary>
        private void menItSvUsrCmd_Click(object sender, EventArgs e)
        {
            String szFileExt = "Anwenderbefehlsdateien";
            try
            {
                SaveFileDialog FileDialog = new SaveFileDialog();
                FileDialog.Filter = szFileExt + " (*.bin)|*.bin";
                FileDialog.FilterIndex = 0;
                FileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                FileDialog.InitialDirectory += "\\DistanceLaser";
                FileDialog.FileName = "UsrCmds.bin";
                FileDialog.RestoreDirectory = true;

                if (FileDialog.ShowDialog() == DialogResult.OK)
                {
                    usrCmdEditor.SaveData(FileDialog.FileName);
                }

                FileDialog.Dispose();
            }
            catch (Exception ex)
            {
                throw new Exception("WriteMessage: " + ex.Message);
            }
        }

        private void menItConfUsrCmd_Click(object sender, EventArgs e)
        {
            ShowUserCmdEditor();
        }

        /// <summary>
        /// The same editor instance is shown modally each time and disposed only when the form
        /// closes. Button labels are refreshed only when it returns OK.
        /// </summary>
        public void ShowUserCmdEditor()
        {
            usrCmdEditor.Text = "Bearbeitung von Anwenderbefehlen";
            if (usrCmdEditor.ShowDialog() == DialogResult.OK)
            {
                FillUsrCmd();
            }
        }
        
        /// <summary>
        /// A new About form is created for each opening and disposed after it closes.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            formAbout = new frmAbout();
            formAbout.SetMain(this);
            formAbout.ShowDialog(this);
            formAbout.Dispose();
        }

        /// <summary>
        /// All ten button handlers share this shape: nothing happens unless a session is open, and
        /// button N passes index N-1 to CopyUserCmd.
        /// </summary>
        private void btUsrCmd1_Click(object sender, EventArgs e)
        {
            if (this.bConnected)
            {
                CopyUserCmd(0);
            }
        }

        private void btUsrCmd2_Click(object sender, EventArgs e)
        {
            if (this.bConnected)
            {
                CopyUserCmd(1);
            }
        }

        private void btUsrCmd3_Click(object sender, EventArgs e)
        {
            if (this.bConnected)
            {
                CopyUserCmd(2);
            }
        }

        private void btUsrCmd4_Click(object sender, EventArgs e)
        {
            if (this.bConnected)
            {
                CopyUserCmd(3);
            }
        }

        private void btUsrCmd5_Click(object sender, EventArgs e)
        {
            if (this.bConnected)
            {
                CopyUserCmd(4);
            }
        }

        private void btUsrCmd6_Click(object sender, EventArgs e)
        {
            if (this.bConnected)
            {
                CopyUserCmd(5);
            }
        }

        private void btUsrCmd7_Click(object sender, EventArgs e)
        {
            if (this.bConnected)
            {
                CopyUserCmd(6);
            }
        }

        private void btUsrCmd8_Click(object sender, EventArgs e)
        {
            if (this.bConnected)
            {
                CopyUserCmd(7);
            }
        }

        private void btUsrCmd9_Click(object sender, EventArgs e)
        {
            if (this.bConnected)
            {
                CopyUserCmd(8);
            }
        }

        private void btUsrCmd10_Click(object sender, EventArgs e)
        {
            if (this.bConnected)
            {
                CopyUserCmd(9);
            }
        }

        /// <summary>
        /// A stored command containing "&lt;exe&gt;" is cut at that marker and sent at once through
        /// ExecuteCmd; "s0h&lt;exe&gt;" sends "s0h". Without the marker, the whole text goes into
        /// the input box with the caret at the end, ready to edit and send.
        /// </summary>
        private void CopyUserCmd(int iCmd)
        {
            String szCmd = usrCmdEditor.GetCmdString(iCmd);
            int iIndex = szCmd.IndexOf("<exe>");
            if (iIndex != -1)
            {
                szCmd = szCmd.Substring(0, iIndex);
                ExecuteCmd(szCmd);
                tBManCmdInput.Focus();
            }
            else
            {
                tBManCmdInput.Text = szCmd;
                tBManCmdInput.Focus();
                tBManCmdInput.Select(tBManCmdInput.Text.Length, 0);
            }
            
        }

        private void Terminal_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Ends the background loop after its current pass and waits for that pass to end
            // before the port and the form go; pumping lets the lines it shows reach the list.
            systemRunning = false;
            // If the thread was never started, IsAlive is false and the wait is skipped. Otherwise
            // DoEvents lets a pending Invoke from AddItemThreadSafe run, since the thread cannot
            // end while it waits on the UI thread.
            while (_SensorData.IsAlive)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
            // Only after the thread has ended are the editor, the port and the serial object
            // released, since the thread reads from the port on every pass.
            usrCmdEditor.Close();
            usrCmdEditor.Dispose();
            CloseComm();
            MyRS232.Dispose();
            Dispose();
            Close();
        }

        private void cbPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // "No port" is in the list only when no real port was found. Otherwise the
                // selected text is parsed from index 3 as the port number.
                if (this.cbPort.FindStringExact("No port") == -1)
                {
                    int idx = Int32.Parse(this.cbPort.Text.Substring(3));
                    if (this.ActivePort != idx)
                    {
                        this.ActivePort = idx;
                        // Choosing a different port ends any open session; reselecting the same
                        // port does nothing.
                        Disconnect();
                    }
                }
                else
                {
                    ActivePort = -1;
                    Disconnect();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("WriteMessage: " + ex.Message);
            }

        }
        #endregion

        private void cbLogging_CheckedChanged(object sender, EventArgs e)
        {
            // The time-stamp option can only be changed while file logging is checked.
            if (this.cbLogging.Checked)
                cbTimeStamp.Enabled = true;
            else
                cbTimeStamp.Enabled = false;
        }

        /// <summary>
        /// Specifies the background thread that reads from serial port, analyzes each sample, puts result in output textBoxes
        /// </summary>
        private void SensDataThread()
        {
            string sMessurements = "";
            string szTemp = "";
            double nMeasurement = 0;
            long lElapsedTS = 0;
            long lTicksPerSec = 0;

            // Each pass sleeps 4 ms. In rate mode it drains every complete line waiting on the
            // port, shows and logs each one, and counts them. If any arrived, rate = count /
            // seconds since the last sample; 12 lines over 0.05 s give 240. The stopwatch restarts
            // only after passes that received lines, so empty passes fall inside the next
            // interval.
            while (systemRunning)
            {
                if (speedReadOut)
                {
                    do
                    {
                        this.MyRS232.GetString(out szTemp, "\r\n");
                        if (szTemp.Length >= 1)
                        {
                            AddInputHistoryLine(szTemp, true);
                            iReceivedMeas += 1;
                        }
                    } while (szTemp.Length >= 1);
                    szTemp = "";

                    if (iReceivedMeas != 0)
                    {
                        sw.Stop();
                        lElapsedTS = sw.ElapsedTicks;
                        lTicksPerSec = Stopwatch.Frequency;
                        // When the stopwatch reads zero ticks, as on the first pass before it was
                        // ever started, no sample is taken. The count is then carried over into
                        // the next interval.
                        if (lElapsedTS != 0)
                        {
                            nMeasurement = (iReceivedMeas) / (((double)lElapsedTS) / lTicksPerSec);
                            ComputeAverage(nMeasurement);
                            iReceivedMeas = 0;
                        }
                        sw.Reset();
                        sw.Start();
                    }
                }
                else if (generalReadOut)
                {
                    // Outside rate mode, one line is read per pass and passed to the received list
                    // and log only when it is not empty.
                    this.MyRS232.GetString(out sMessurements, "\r\n");
                    if (sMessurements.Length >= 1)
                    {
                        AddInputHistoryLine(sMessurements, true);
                    }
                }
                Thread.Sleep(4);
            }
        }

        public void ComputeAverage(double newSample)
        {
            // The accumulator always equals the sum of the queued samples, so the mean needs no
            // loop. The queue holds at most 250 samples. Because the queue is non-empty after the
            // enqueue, the division never divides by zero. Samples 200, 210 and 190 give 600 / 3 =
            // 200. The lock keeps the timer and the stop commands from clearing the queue
            // meanwhile.
            lock (speedQueue)
            {
                sampleAccumulator += newSample;
                speedQueue.Enqueue(newSample);
                if (speedQueue.Count > speedQueueSize)
                {
                    sampleAccumulator -= speedQueue.Dequeue();
                }
                Average = sampleAccumulator / speedQueue.Count;
            }
        }

        /// <summary>
        /// Does the same as pressing Enter in the input box: it is ignored while disconnected, and
        /// empty text is not sent.
        /// </summary>
        private void btSend_Click(object sender, EventArgs e)
        {
            if (bConnected == false) 
                return;

            try 
			{	        
				if (this.tBManCmdInput.Text != "")
				{
					ExecuteCmd(tBManCmdInput.Text);
                    indexUpDown = 0;
					tBManCmdInput.Text = "";
				}
                }
                catch (Exception ex)
                {
				throw new ApplicationException("tBManCmdInput_KeyPress: " + ex.Message);
                    }
		        }

        /// <summary>
        /// Browses the history newest first. With [a, b, c], Up steps show c, then b, then a; a
        /// fourth Up gives a negative index and shows nothing. Down from the first step brings the
        /// index to 0, which shows a, the oldest entry, and then resets browsing. Other keys change
        /// nothing.
        /// </summary>
        private void tBManCmdInput_KeyDown(object sender, KeyEventArgs e)
        {
            int countQue;
            string getCommand = "";
            countQue = commandHistoryQueue.Count;
            if (commandHistoryQueue.Count != 0)
            {
                object[] curArray = commandHistoryQueue.ToArray(); //creates an array from query items
                countQue = curArray.Length;

                switch (e.KeyCode)
                {
                    case Keys.Up:
                        {
                            indexUpDown += 1;
                            int getCount = countQue - indexUpDown;

                            if (getCount >= 0)
                            {
                                if (getCount <= countQue - 1)
                                {
                                    getCommand = curArray[getCount].ToString();
                                }
                                else
                                {
                                    getCommand = curArray[0].ToString();
                                }
                                SetCmdInputTxt(getCommand);
                            }
                            break;
                        }
                    case Keys.Down:
                        {
                            indexUpDown -= 1;
                            int getCount = countQue - indexUpDown;
                            if (getCount >= 0)
                            {
                                if (getCount <= countQue - 1)
                                {
                                    getCommand = curArray[getCount].ToString();
                                }
                                else
                                {
                                    getCommand = curArray[0].ToString();
                                }
                                SetCmdInputTxt(getCommand);
                            }
                            break;
                        }
                    default:
                        break;
                }
                // Keeps the step count between 1 and 29 while browsing; reaching 0 or 30 ends
                // browsing.
                if (indexUpDown <= 0 || indexUpDown >= commandHistoryLength)
                {
                    indexUpDown = 0;
                }

            }
        }

        /// <summary>
        /// Runs every 500 ms, only in rate mode. It shows the mean of the rate samples taken since
        /// the last tick with two decimals, then empties the samples so the next tick averages only
        /// new ones.
        /// </summary>
        private void tmSpeedCalc_Tick(object sender, EventArgs e)
        {
            if (systemRunning == true && speedReadOut == true)
            {
                SetText(this.tbM_s, (string.Format("{0:0.00}", this.Average)));
                lock (speedQueue)
                {
                    speedQueue.Clear();
                    sampleAccumulator = 0;
                }
            }
        }

        /// <summary>
        /// Non-numeric text is ignored, so the last valid ID stays in use until a number is typed.
        /// </summary>
        private void tbID_TextChanged(object sender, EventArgs e)
        {
            int tempCurModule;
            if (!Int32.TryParse(this.tbID.Text, out tempCurModule))
                return;
            if (tempCurModule != _ModuleID)
            {
                _ModuleID = tempCurModule;
            }
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.Label Label15;
        internal System.Windows.Forms.Label Label13;
        internal System.Windows.Forms.ComboBox cbPort;
        internal System.Windows.Forms.ComboBox cbPortSettings;
        private System.Windows.Forms.Button btRefreshCom;
        internal System.Windows.Forms.Button btCheckConnect;
        internal System.Windows.Forms.Button btDisconnect;
        private System.Windows.Forms.CheckBox cbLogging;
        internal System.Windows.Forms.Label label17;
        internal System.Windows.Forms.Label label12;
        internal System.Windows.Forms.Label Label;
        internal System.Windows.Forms.Label txtVerSWModule;
        internal System.Windows.Forms.Label txtVerSWInterface;
        internal System.Windows.Forms.Label txtVerSerialNumber;
        private System.Windows.Forms.TextBox tBManCmdInput;
        private System.Windows.Forms.Button btClearCOMTrace;
        private System.Windows.Forms.ListView lvTrace;
        private System.Windows.Forms.ColumnHeader lvtraceHeader;
        internal System.Windows.Forms.Button btnClearCmdHist;
        private System.Windows.Forms.Label lbDeviceID;
        private System.Windows.Forms.TextBox tbID;
        private System.Windows.Forms.Button btUsrCmd1;
        private System.Windows.Forms.Button btUsrCmd2;
        private System.Windows.Forms.Button btUsrCmd3;
        private System.Windows.Forms.Button btUsrCmd4;
        private System.Windows.Forms.Button btUsrCmd5;
        private System.Windows.Forms.Button btUsrCmd6;
        private System.Windows.Forms.Button btUsrCmd7;
        private System.Windows.Forms.Button btUsrCmd8;
        private System.Windows.Forms.Button btUsrCmd9;
        private System.Windows.Forms.Button btUsrCmd10;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem menItUsrCmd;
        private System.Windows.Forms.ToolStripMenuItem menItLdUsrCmd;
        private System.Windows.Forms.ToolStripMenuItem menItSvUsrCmd;
        private System.Windows.Forms.ToolStripMenuItem menItConfUsrCmd;
        private System.Windows.Forms.ListBox lbCom;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.CheckBox cbTimeStamp;
        private System.Windows.Forms.Label lbM_per_s;
        private System.Windows.Forms.TextBox tbM_s;
        internal System.Windows.Forms.PictureBox pbDormevo;
        private System.Windows.Forms.GroupBox gpReceive;
        internal System.Windows.Forms.Label lbSpeed;
        private System.Windows.Forms.GroupBox gbTransmittet;
        private System.Windows.Forms.GroupBox gbSettings;
        private System.Windows.Forms.GroupBox gbUserCommand;
        private System.Windows.Forms.GroupBox gbInputControl;
        private System.Windows.Forms.Button btSend;
        /// <summary>
        /// Created with the components container, so Dispose releases the timer along with the
        /// container.
        /// </summary>
        private System.Windows.Forms.Timer tmSpeedCalc;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places every control and wires every event handler used above. The
        /// cbPortSettings items must stay in the order of the SetPortSettings cases, because the
        /// handler reads the index from the item text. The timer interval of 500 ms sets how often
        /// the rate is shown.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Terminal));
            this.Label15 = new System.Windows.Forms.Label();
            this.Label13 = new System.Windows.Forms.Label();
            this.cbPort = new System.Windows.Forms.ComboBox();
            this.cbPortSettings = new System.Windows.Forms.ComboBox();
            this.btRefreshCom = new System.Windows.Forms.Button();
            this.btCheckConnect = new System.Windows.Forms.Button();
            this.btDisconnect = new System.Windows.Forms.Button();
            this.cbLogging = new System.Windows.Forms.CheckBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.Label = new System.Windows.Forms.Label();
            this.txtVerSWModule = new System.Windows.Forms.Label();
            this.txtVerSWInterface = new System.Windows.Forms.Label();
            this.txtVerSerialNumber = new System.Windows.Forms.Label();
            this.tBManCmdInput = new System.Windows.Forms.TextBox();
            this.btClearCOMTrace = new System.Windows.Forms.Button();
            this.lvTrace = new System.Windows.Forms.ListView();
            this.lvtraceHeader = new System.Windows.Forms.ColumnHeader();
            this.btnClearCmdHist = new System.Windows.Forms.Button();
            this.lbDeviceID = new System.Windows.Forms.Label();
            this.tbID = new System.Windows.Forms.TextBox();
            this.btUsrCmd1 = new System.Windows.Forms.Button();
            this.btUsrCmd2 = new System.Windows.Forms.Button();
            this.btUsrCmd3 = new System.Windows.Forms.Button();
            this.btUsrCmd4 = new System.Windows.Forms.Button();
            this.btUsrCmd5 = new System.Windows.Forms.Button();
            this.btUsrCmd6 = new System.Windows.Forms.Button();
            this.btUsrCmd7 = new System.Windows.Forms.Button();
            this.btUsrCmd8 = new System.Windows.Forms.Button();
            this.btUsrCmd9 = new System.Windows.Forms.Button();
            this.btUsrCmd10 = new System.Windows.Forms.Button();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.menItUsrCmd = new System.Windows.Forms.ToolStripMenuItem();
            this.menItLdUsrCmd = new System.Windows.Forms.ToolStripMenuItem();
            this.menItSvUsrCmd = new System.Windows.Forms.ToolStripMenuItem();
            this.menItConfUsrCmd = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lbCom = new System.Windows.Forms.ListBox();
            this.cbTimeStamp = new System.Windows.Forms.CheckBox();
            this.lbM_per_s = new System.Windows.Forms.Label();
            this.tbM_s = new System.Windows.Forms.TextBox();
            this.pbDormevo = new System.Windows.Forms.PictureBox();
            this.gpReceive = new System.Windows.Forms.GroupBox();
            this.lbSpeed = new System.Windows.Forms.Label();
            this.gbTransmittet = new System.Windows.Forms.GroupBox();
            this.gbSettings = new System.Windows.Forms.GroupBox();
            this.gbUserCommand = new System.Windows.Forms.GroupBox();
            this.gbInputControl = new System.Windows.Forms.GroupBox();
            this.btSend = new System.Windows.Forms.Button();
            this.tmSpeedCalc = new System.Windows.Forms.Timer(this.components);
            this.menuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDormevo)).BeginInit();
            this.gpReceive.SuspendLayout();
            this.gbTransmittet.SuspendLayout();
            this.gbSettings.SuspendLayout();
            this.gbUserCommand.SuspendLayout();
            this.gbInputControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // Label15
            // 
            this.Label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.Label15.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Label15.Location = new System.Drawing.Point(6, 23);
            this.Label15.Name = "Label15";
            this.Label15.Size = new System.Drawing.Size(67, 16);
            this.Label15.TabIndex = 13;
            this.Label15.Text = "Port:";
            // 
            // Label13
            // 
            this.Label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.Label13.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Label13.Location = new System.Drawing.Point(6, 53);
            this.Label13.Name = "Label13";
            this.Label13.Size = new System.Drawing.Size(67, 14);
            this.Label13.TabIndex = 14;
            this.Label13.Text = "Settings:";
            // 
            // cbPort
            // 
            this.cbPort.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbPort.ItemHeight = 13;
            this.cbPort.Location = new System.Drawing.Point(79, 20);
            this.cbPort.Name = "cbPort";
            this.cbPort.Size = new System.Drawing.Size(96, 21);
            this.cbPort.TabIndex = 15;
            this.cbPort.SelectedIndexChanged += new System.EventHandler(this.cbPort_SelectedIndexChanged);
            // 
            // cbPortSettings
            // 
            this.cbPortSettings.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPortSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbPortSettings.ItemHeight = 13;
            this.cbPortSettings.Items.AddRange(new object[] {
            "0: 1200 Baud, 8 Data bits, Parity None",
            "1: 9600 Baud, 8 Data bits, Parity None",
            "2: 19200 Baud, 8 Data bits, Parity None",
            "3: 1200 Baud, 7 Data bits, Parity Even",
            "4: 2400 Baud, 7 Data bits, Parity Even",
            "5: 4800 Baud, 7 Data bits, Parity Even",
            "6: 9600 Baud, 7 Data bits, Parity Even",
            "7: 19200 Baud, 7 Data bits, Parity Even",
            "8: 38400 Baud, 8 Data bits, Parity None",
            "9: 38400 Baud, 7 Data bits, Parity Even",
            "10: 115200 Baud, 8 Data bits, Parity None",
            "11: 115200 Baud, 7 Data bits, Parity Even"});
            this.cbPortSettings.Location = new System.Drawing.Point(79, 50);
            this.cbPortSettings.Name = "cbPortSettings";
            this.cbPortSettings.Size = new System.Drawing.Size(272, 21);
            this.cbPortSettings.TabIndex = 16;
            this.cbPortSettings.SelectedIndexChanged += new System.EventHandler(this.cbPortSettings_SelectedIndexChanged);
            // 
            // btRefreshCom
            // 
            this.btRefreshCom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btRefreshCom.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btRefreshCom.Location = new System.Drawing.Point(252, 20);
            this.btRefreshCom.Name = "btRefreshCom";
            this.btRefreshCom.Size = new System.Drawing.Size(99, 24);
            this.btRefreshCom.TabIndex = 31;
            this.btRefreshCom.Text = "Refresh port";
            this.btRefreshCom.UseVisualStyleBackColor = true;
            this.btRefreshCom.Click += new System.EventHandler(this.btRefreshCom_Click);
            // 
            // btCheckConnect
            // 
            this.btCheckConnect.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btCheckConnect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btCheckConnect.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btCheckConnect.Location = new System.Drawing.Point(315, 114);
            this.btCheckConnect.Name = "btCheckConnect";
            this.btCheckConnect.Size = new System.Drawing.Size(170, 24);
            this.btCheckConnect.TabIndex = 32;
            this.btCheckConnect.Text = "CHECK CONNECTION";
            this.btCheckConnect.Click += new System.EventHandler(this.btCheckConnect_Click);
            // 
            // btDisconnect
            // 
            this.btDisconnect.Enabled = false;
            this.btDisconnect.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btDisconnect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btDisconnect.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btDisconnect.Location = new System.Drawing.Point(497, 114);
            this.btDisconnect.Name = "btDisconnect";
            this.btDisconnect.Size = new System.Drawing.Size(166, 24);
            this.btDisconnect.TabIndex = 33;
            this.btDisconnect.Text = "DISCONNECT";
            this.btDisconnect.Click += new System.EventHandler(this.btDisconnect_Click);
            // 
            // cbLogging
            // 
            this.cbLogging.AutoSize = true;
            this.cbLogging.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbLogging.Location = new System.Drawing.Point(9, 114);
            this.cbLogging.Name = "cbLogging";
            this.cbLogging.Size = new System.Drawing.Size(116, 17);
            this.cbLogging.TabIndex = 34;
            this.cbLogging.Text = "Logging data to file";
            this.cbLogging.UseVisualStyleBackColor = true;
            this.cbLogging.CheckedChanged += new System.EventHandler(this.cbLogging_CheckedChanged);
            // 
            // label17
            // 
            this.label17.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label17.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label17.Location = new System.Drawing.Point(400, 21);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(106, 23);
            this.label17.TabIndex = 35;
            this.label17.Text = "Serial number sNsn:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label12
            // 
            this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label12.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label12.Location = new System.Drawing.Point(401, 50);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(169, 23);
            this.label12.TabIndex = 36;
            this.label12.Text = "Interface software version sNsv:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Label
            // 
            this.Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.Label.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Label.Location = new System.Drawing.Point(400, 82);
            this.Label.Name = "Label";
            this.Label.Size = new System.Drawing.Size(169, 23);
            this.Label.TabIndex = 37;
            this.Label.Text = "Module software version sNsv:";
            this.Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtVerSWModule
            // 
            this.txtVerSWModule.BackColor = System.Drawing.SystemColors.ControlLight;
            this.txtVerSWModule.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtVerSWModule.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtVerSWModule.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.txtVerSWModule.Location = new System.Drawing.Point(575, 82);
            this.txtVerSWModule.Name = "txtVerSWModule";
            this.txtVerSWModule.Size = new System.Drawing.Size(88, 23);
            this.txtVerSWModule.TabIndex = 39;
            this.txtVerSWModule.Text = "-";
            this.txtVerSWModule.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtVerSWInterface
            // 
            this.txtVerSWInterface.BackColor = System.Drawing.SystemColors.ControlLight;
            this.txtVerSWInterface.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtVerSWInterface.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtVerSWInterface.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.txtVerSWInterface.Location = new System.Drawing.Point(575, 50);
            this.txtVerSWInterface.Name = "txtVerSWInterface";
            this.txtVerSWInterface.Size = new System.Drawing.Size(88, 23);
            this.txtVerSWInterface.TabIndex = 38;
            this.txtVerSWInterface.Text = "-";
            this.txtVerSWInterface.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtVerSerialNumber
            // 
            this.txtVerSerialNumber.BackColor = System.Drawing.SystemColors.ControlLight;
            this.txtVerSerialNumber.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtVerSerialNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtVerSerialNumber.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.txtVerSerialNumber.Location = new System.Drawing.Point(575, 18);
            this.txtVerSerialNumber.Name = "txtVerSerialNumber";
            this.txtVerSerialNumber.Size = new System.Drawing.Size(88, 23);
            this.txtVerSerialNumber.TabIndex = 40;
            this.txtVerSerialNumber.Text = "-";
            this.txtVerSerialNumber.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tBManCmdInput
            // 
            this.tBManCmdInput.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tBManCmdInput.Location = new System.Drawing.Point(12, 19);
            this.tBManCmdInput.Name = "tBManCmdInput";
            this.tBManCmdInput.Size = new System.Drawing.Size(709, 20);
            this.tBManCmdInput.TabIndex = 44;
            this.tBManCmdInput.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tBManCmdInput_KeyDown);
            this.tBManCmdInput.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tBManCmdInput_KeyPress);
            // 
            // btClearCOMTrace
            // 
            this.btClearCOMTrace.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btClearCOMTrace.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btClearCOMTrace.Location = new System.Drawing.Point(419, 246);
            this.btClearCOMTrace.Name = "btClearCOMTrace";
            this.btClearCOMTrace.Size = new System.Drawing.Size(162, 24);
            this.btClearCOMTrace.TabIndex = 46;
            this.btClearCOMTrace.Text = "Clear received";
            this.btClearCOMTrace.Click += new System.EventHandler(this.btClearCOMTrace_Click);
            // 
            // lvTrace
            // 
            this.lvTrace.AutoArrange = false;
            this.lvTrace.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lvTrace.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lvtraceHeader});
            this.lvTrace.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lvTrace.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvTrace.Location = new System.Drawing.Point(12, 19);
            this.lvTrace.MultiSelect = false;
            this.lvTrace.Name = "lvTrace";
            this.lvTrace.Size = new System.Drawing.Size(174, 225);
            this.lvTrace.TabIndex = 48;
            this.lvTrace.UseCompatibleStateImageBehavior = false;
            this.lvTrace.View = System.Windows.Forms.View.Details;
            this.lvTrace.DoubleClick += new System.EventHandler(this.lvTrace_DoubleClick);
            // 
            // lvtraceHeader
            // 
            this.lvtraceHeader.Text = "";
            this.lvtraceHeader.Width = 170;
            // 
            // btnClearCmdHist
            // 
            this.btnClearCmdHist.AccessibleDescription = "";
            this.btnClearCmdHist.AccessibleName = "";
            this.btnClearCmdHist.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClearCmdHist.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnClearCmdHist.Location = new System.Drawing.Point(12, 247);
            this.btnClearCmdHist.Name = "btnClearCmdHist";
            this.btnClearCmdHist.Size = new System.Drawing.Size(174, 24);
            this.btnClearCmdHist.TabIndex = 50;
            this.btnClearCmdHist.Text = "Clear transmitted";
            this.btnClearCmdHist.Click += new System.EventHandler(this.btnClearCmdHist_Click);
            // 
            // lbDeviceID
            // 
            this.lbDeviceID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lbDeviceID.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbDeviceID.Location = new System.Drawing.Point(6, 85);
            this.lbDeviceID.Name = "lbDeviceID";
            this.lbDeviceID.Size = new System.Drawing.Size(67, 16);
            this.lbDeviceID.TabIndex = 51;
            this.lbDeviceID.Text = "Device ID:";
            // 
            // tbID
            // 
            this.tbID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbID.Location = new System.Drawing.Point(79, 82);
            this.tbID.Name = "tbID";
            this.tbID.Size = new System.Drawing.Size(100, 20);
            this.tbID.TabIndex = 52;
            this.tbID.Text = "0";
            this.tbID.TextChanged += new System.EventHandler(this.tbID_TextChanged);
            // 
            // btUsrCmd1
            // 
            this.btUsrCmd1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btUsrCmd1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btUsrCmd1.Location = new System.Drawing.Point(8, 19);
            this.btUsrCmd1.Name = "btUsrCmd1";
            this.btUsrCmd1.Size = new System.Drawing.Size(155, 24);
            this.btUsrCmd1.TabIndex = 53;
            this.btUsrCmd1.Text = "User command 1";
            this.btUsrCmd1.Click += new System.EventHandler(this.btUsrCmd1_Click);
            // 
            // btUsrCmd2
            // 
            this.btUsrCmd2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btUsrCmd2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btUsrCmd2.Location = new System.Drawing.Point(8, 50);
            this.btUsrCmd2.Name = "btUsrCmd2";
            this.btUsrCmd2.Size = new System.Drawing.Size(155, 24);
            this.btUsrCmd2.TabIndex = 54;
            this.btUsrCmd2.Text = "User command 2";
            this.btUsrCmd2.Click += new System.EventHandler(this.btUsrCmd2_Click);
            // 
            // btUsrCmd3
            // 
            this.btUsrCmd3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btUsrCmd3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btUsrCmd3.Location = new System.Drawing.Point(169, 19);
            this.btUsrCmd3.Name = "btUsrCmd3";
            this.btUsrCmd3.Size = new System.Drawing.Size(155, 24);
            this.btUsrCmd3.TabIndex = 55;
            this.btUsrCmd3.Text = "User command 3";
            this.btUsrCmd3.Click += new System.EventHandler(this.btUsrCmd3_Click);
            // 
            // btUsrCmd4
            // 
            this.btUsrCmd4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btUsrCmd4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btUsrCmd4.Location = new System.Drawing.Point(169, 50);
            this.btUsrCmd4.Name = "btUsrCmd4";
            this.btUsrCmd4.Size = new System.Drawing.Size(155, 24);
            this.btUsrCmd4.TabIndex = 56;
            this.btUsrCmd4.Text = "User command 4";
            this.btUsrCmd4.Click += new System.EventHandler(this.btUsrCmd4_Click);
            // 
            // btUsrCmd5
            // 
            this.btUsrCmd5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btUsrCmd5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btUsrCmd5.Location = new System.Drawing.Point(330, 19);
            this.btUsrCmd5.Name = "btUsrCmd5";
            this.btUsrCmd5.Size = new System.Drawing.Size(155, 24);
            this.btUsrCmd5.TabIndex = 57;
            this.btUsrCmd5.Text = "User command 5";
            this.btUsrCmd5.Click += new System.EventHandler(this.btUsrCmd5_Click);
            // 
            // btUsrCmd6
            // 
            this.btUsrCmd6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btUsrCmd6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btUsrCmd6.Location = new System.Drawing.Point(330, 50);
            this.btUsrCmd6.Name = "btUsrCmd6";
            this.btUsrCmd6.Size = new System.Drawing.Size(155, 24);
            this.btUsrCmd6.TabIndex = 58;
            this.btUsrCmd6.Text = "User command 6";
            this.btUsrCmd6.Click += new System.EventHandler(this.btUsrCmd6_Click);
            // 
            // btUsrCmd7
            // 
            this.btUsrCmd7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btUsrCmd7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btUsrCmd7.Location = new System.Drawing.Point(491, 19);
            this.btUsrCmd7.Name = "btUsrCmd7";
            this.btUsrCmd7.Size = new System.Drawing.Size(155, 24);
            this.btUsrCmd7.TabIndex = 59;
            this.btUsrCmd7.Text = "User command 7";
            this.btUsrCmd7.Click += new System.EventHandler(this.btUsrCmd7_Click);
            // 
            // btUsrCmd8
            // 
            this.btUsrCmd8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btUsrCmd8.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btUsrCmd8.Location = new System.Drawing.Point(491, 50);
            this.btUsrCmd8.Name = "btUsrCmd8";
            this.btUsrCmd8.Size = new System.Drawing.Size(155, 24);
            this.btUsrCmd8.TabIndex = 60;
            this.btUsrCmd8.Text = "User command 8";
            this.btUsrCmd8.Click += new System.EventHandler(this.btUsrCmd8_Click);
            // 
            // btUsrCmd9
            // 
            this.btUsrCmd9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btUsrCmd9.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btUsrCmd9.Location = new System.Drawing.Point(652, 19);
            this.btUsrCmd9.Name = "btUsrCmd9";
            this.btUsrCmd9.Size = new System.Drawing.Size(155, 24);
            this.btUsrCmd9.TabIndex = 61;
            this.btUsrCmd9.Text = "User command 9";
            this.btUsrCmd9.Click += new System.EventHandler(this.btUsrCmd9_Click);
            // 
            // btUsrCmd10
            // 
            this.btUsrCmd10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btUsrCmd10.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btUsrCmd10.Location = new System.Drawing.Point(652, 50);
            this.btUsrCmd10.Name = "btUsrCmd10";
            this.btUsrCmd10.Size = new System.Drawing.Size(155, 24);
            this.btUsrCmd10.TabIndex = 62;
            this.btUsrCmd10.Text = "User command 10";
            this.btUsrCmd10.Click += new System.EventHandler(this.btUsrCmd10_Click);
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menItUsrCmd,
            this.aboutToolStripMenuItem});
            this.menuStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.menuStrip.Size = new System.Drawing.Size(838, 24);
            this.menuStrip.TabIndex = 63;
            this.menuStrip.Text = "menuStrip";
            // 
            // menItUsrCmd
            // 
            this.menItUsrCmd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.menItUsrCmd.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menItLdUsrCmd,
            this.menItSvUsrCmd,
            this.menItConfUsrCmd});
            this.menItUsrCmd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.menItUsrCmd.Name = "menItUsrCmd";
            this.menItUsrCmd.Size = new System.Drawing.Size(95, 20);
            this.menItUsrCmd.Text = "User commands";
            this.menItUsrCmd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // menItLdUsrCmd
            // 
            this.menItLdUsrCmd.Name = "menItLdUsrCmd";
            this.menItLdUsrCmd.Size = new System.Drawing.Size(146, 22);
            this.menItLdUsrCmd.Text = "Load from file...";
            this.menItLdUsrCmd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.menItLdUsrCmd.Click += new System.EventHandler(this.menItLdUsrCmd_Click);
            // 
            // menItSvUsrCmd
            // 
            this.menItSvUsrCmd.Name = "menItSvUsrCmd";
            this.menItSvUsrCmd.Size = new System.Drawing.Size(146, 22);
            this.menItSvUsrCmd.Text = "Save to file...";
            this.menItSvUsrCmd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.menItSvUsrCmd.Click += new System.EventHandler(this.menItSvUsrCmd_Click);
            // 
            // menItConfUsrCmd
            // 
            this.menItConfUsrCmd.Name = "menItConfUsrCmd";
            this.menItConfUsrCmd.Size = new System.Drawing.Size(146, 22);
            this.menItConfUsrCmd.Text = "Configure...";
            this.menItConfUsrCmd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.menItConfUsrCmd.Click += new System.EventHandler(this.menItConfUsrCmd_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(47, 20);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // lbCom
            // 
            this.lbCom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbCom.FormattingEnabled = true;
            this.lbCom.HorizontalScrollbar = true;
            this.lbCom.Location = new System.Drawing.Point(12, 19);
            this.lbCom.Name = "lbCom";
            this.lbCom.ScrollAlwaysVisible = true;
            this.lbCom.Size = new System.Drawing.Size(569, 225);
            this.lbCom.TabIndex = 64;
            // 
            // cbTimeStamp
            // 
            this.cbTimeStamp.AutoSize = true;
            this.cbTimeStamp.Enabled = false;
            this.cbTimeStamp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbTimeStamp.Location = new System.Drawing.Point(142, 114);
            this.cbTimeStamp.Name = "cbTimeStamp";
            this.cbTimeStamp.Size = new System.Drawing.Size(80, 17);
            this.cbTimeStamp.TabIndex = 65;
            this.cbTimeStamp.Text = "Time stamp";
            this.cbTimeStamp.UseVisualStyleBackColor = true;
            // 
            // lbM_per_s
            // 
            this.lbM_per_s.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbM_per_s.Location = new System.Drawing.Point(182, 254);
            this.lbM_per_s.Name = "lbM_per_s";
            this.lbM_per_s.Size = new System.Drawing.Size(40, 16);
            this.lbM_per_s.TabIndex = 89;
            this.lbM_per_s.Text = "M/s";
            // 
            // tbM_s
            // 
            this.tbM_s.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbM_s.Location = new System.Drawing.Point(90, 250);
            this.tbM_s.Name = "tbM_s";
            this.tbM_s.ReadOnly = true;
            this.tbM_s.Size = new System.Drawing.Size(88, 20);
            this.tbM_s.TabIndex = 90;
            this.tbM_s.Text = "0.00";
            this.tbM_s.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // pbDormevo
            // 
            this.pbDormevo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.pbDormevo.Image = ((System.Drawing.Image)(resources.GetObject("pbDormevo.Image")));
            this.pbDormevo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbDormevo.Location = new System.Drawing.Point(744, 27);
            this.pbDormevo.Name = "pbDormevo";
            this.pbDormevo.Size = new System.Drawing.Size(85, 26);
            this.pbDormevo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbDormevo.TabIndex = 91;
            this.pbDormevo.TabStop = false;
            // 
            // gpReceive
            // 
            this.gpReceive.Controls.Add(this.lbSpeed);
            this.gpReceive.Controls.Add(this.tbM_s);
            this.gpReceive.Controls.Add(this.lbM_per_s);
            this.gpReceive.Controls.Add(this.lbCom);
            this.gpReceive.Controls.Add(this.btClearCOMTrace);
            this.gpReceive.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gpReceive.Location = new System.Drawing.Point(12, 294);
            this.gpReceive.Name = "gpReceive";
            this.gpReceive.Size = new System.Drawing.Size(597, 276);
            this.gpReceive.TabIndex = 92;
            this.gpReceive.TabStop = false;
            this.gpReceive.Text = "Received Data";
            // 
            // lbSpeed
            // 
            this.lbSpeed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lbSpeed.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbSpeed.Location = new System.Drawing.Point(10, 247);
            this.lbSpeed.Name = "lbSpeed";
            this.lbSpeed.Size = new System.Drawing.Size(81, 23);
            this.lbSpeed.TabIndex = 91;
            this.lbSpeed.Text = "Measuring rate:";
            this.lbSpeed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gbTransmittet
            // 
            this.gbTransmittet.Controls.Add(this.btnClearCmdHist);
            this.gbTransmittet.Controls.Add(this.lvTrace);
            this.gbTransmittet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbTransmittet.Location = new System.Drawing.Point(629, 294);
            this.gbTransmittet.Name = "gbTransmittet";
            this.gbTransmittet.Size = new System.Drawing.Size(200, 276);
            this.gbTransmittet.TabIndex = 93;
            this.gbTransmittet.TabStop = false;
            this.gbTransmittet.Text = "Transmitted data";
            // 
            // gbSettings
            // 
            this.gbSettings.Controls.Add(this.cbTimeStamp);
            this.gbSettings.Controls.Add(this.tbID);
            this.gbSettings.Controls.Add(this.lbDeviceID);
            this.gbSettings.Controls.Add(this.Label);
            this.gbSettings.Controls.Add(this.label12);
            this.gbSettings.Controls.Add(this.label17);
            this.gbSettings.Controls.Add(this.cbLogging);
            this.gbSettings.Controls.Add(this.btRefreshCom);
            this.gbSettings.Controls.Add(this.cbPortSettings);
            this.gbSettings.Controls.Add(this.cbPort);
            this.gbSettings.Controls.Add(this.Label13);
            this.gbSettings.Controls.Add(this.Label15);
            this.gbSettings.Controls.Add(this.btDisconnect);
            this.gbSettings.Controls.Add(this.btCheckConnect);
            this.gbSettings.Controls.Add(this.txtVerSWModule);
            this.gbSettings.Controls.Add(this.txtVerSWInterface);
            this.gbSettings.Controls.Add(this.txtVerSerialNumber);
            this.gbSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbSettings.Location = new System.Drawing.Point(12, 27);
            this.gbSettings.Name = "gbSettings";
            this.gbSettings.Size = new System.Drawing.Size(687, 148);
            this.gbSettings.TabIndex = 94;
            this.gbSettings.TabStop = false;
            this.gbSettings.Text = "Configuration and settings";
            // 
            // gbUserCommand
            // 
            this.gbUserCommand.Controls.Add(this.btUsrCmd10);
            this.gbUserCommand.Controls.Add(this.btUsrCmd9);
            this.gbUserCommand.Controls.Add(this.btUsrCmd8);
            this.gbUserCommand.Controls.Add(this.btUsrCmd7);
            this.gbUserCommand.Controls.Add(this.btUsrCmd6);
            this.gbUserCommand.Controls.Add(this.btUsrCmd5);
            this.gbUserCommand.Controls.Add(this.btUsrCmd4);
            this.gbUserCommand.Controls.Add(this.btUsrCmd3);
            this.gbUserCommand.Controls.Add(this.btUsrCmd2);
            this.gbUserCommand.Controls.Add(this.btUsrCmd1);
            this.gbUserCommand.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbUserCommand.Location = new System.Drawing.Point(12, 192);
            this.gbUserCommand.Name = "gbUserCommand";
            this.gbUserCommand.Size = new System.Drawing.Size(817, 83);
            this.gbUserCommand.TabIndex = 95;
            this.gbUserCommand.TabStop = false;
            this.gbUserCommand.Text = "User commands";
            // 
            // gbInputControl
            // 
            this.gbInputControl.Controls.Add(this.btSend);
            this.gbInputControl.Controls.Add(this.tBManCmdInput);
            this.gbInputControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbInputControl.Location = new System.Drawing.Point(13, 583);
            this.gbInputControl.Name = "gbInputControl";
            this.gbInputControl.Size = new System.Drawing.Size(816, 49);
            this.gbInputControl.TabIndex = 96;
            this.gbInputControl.TabStop = false;
            this.gbInputControl.Text = "Input control";
            // 
            // btSend
            // 
            this.btSend.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btSend.Location = new System.Drawing.Point(727, 16);
            this.btSend.Name = "btSend";
            this.btSend.Size = new System.Drawing.Size(75, 23);
            this.btSend.TabIndex = 45;
            this.btSend.Text = "Send";
            this.btSend.UseVisualStyleBackColor = true;
            this.btSend.Click += new System.EventHandler(this.btSend_Click);
            // 
            // tmSpeedCalc
            // 
            this.tmSpeedCalc.Interval = 500;
            this.tmSpeedCalc.Tick += new System.EventHandler(this.tmSpeedCalc_Tick);
            // 
            // Terminal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(838, 639);
            this.Controls.Add(this.gbInputControl);
            this.Controls.Add(this.gbUserCommand);
            this.Controls.Add(this.gbSettings);
            this.Controls.Add(this.gbTransmittet);
            this.Controls.Add(this.menuStrip);
            this.Controls.Add(this.gpReceive);
            this.Controls.Add(this.pbDormevo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Terminal";
            this.Text = "Terminal Program Dormevo";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Terminal_FormClosing);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDormevo)).EndInit();
            this.gpReceive.ResumeLayout(false);
            this.gpReceive.PerformLayout();
            this.gbTransmittet.ResumeLayout(false);
            this.gbSettings.ResumeLayout(false);
            this.gbSettings.PerformLayout();
            this.gbUserCommand.ResumeLayout(false);
            this.gbInputControl.ResumeLayout(false);
            this.gbInputControl.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
 
    }
}
