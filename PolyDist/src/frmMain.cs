/*
 * Drives up to four distance-sensor modules over one serial port: it shows each module's reading,
 * compares the spread of the readings with a tolerance, and appends result lines to a text file.
 * Every exchange goes through GetAnswer, which sends "s" + module number + command text and waits
 * for one CRLF-terminated reply; EvalDist, EvalReadBufError and GetDistTracking turn that reply
 * into Cfg.distInfos entries, where index 0–3 stands for modules 1–4. Single readings and
 * references are started from the sensor panels through StartDistMeas and SetRef. Timed
 * measurement runs inside btStartTimedMeasurement_Click until btStopTimedMeasurement_Click clears
 * TimedMeas, either sampling on a timer or polling on a background thread in tracking mode. The
 * Startup flag blocks configuration saves while controls are being filled.
 */
using System;
using System.Drawing;
using System.IO;
using System.Security.Principal;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Serial_IF;
using System.Collections.Generic;
using System.Resources;
using System.Management;
using System.Reflection;
using System.Diagnostics;

namespace PolyDist
{
    public partial class frmMain :  System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds one serial port found by FindComPorts: Name is the bare port name cut from the
        /// device caption, e.g. "COM4", and Description is the whole caption.
        /// </summary>
        public class PortInfo
        {
            public string Name;
            public string Description;
        }
        const int DefActivePort = 1;
        const int DefActivePortSettings = 7;

        /// <summary>
        /// Number of the selected serial port, parsed from the combo box text after "COM"; -1 means
        /// no port is available or selected, and frmMain_Load then skips opening the port.
        /// </summary>
        public int ActivePort = DefActivePort;
        int ActivePortSettings = DefActivePortSettings;

        /// <summary>
        /// Stays true until frmMain_Load ends. While it is true, SaveConfigFile and the change
        /// handlers do not write the configuration, so filling the controls does not overwrite the
        /// saved settings. It also keeps SaveConfigFile from touching Cfg before the constructor
        /// has created it.
        /// </summary>
        bool Startup = true;
        /// <summary>
        /// Counts unrecognised tracking replies across all modules. GetDistTracking adds 10 for
        /// each reply that is neither a "q" answer nor an error, subtracts 1 for each "q" answer,
        /// and reports no answer once the count reaches 30. Three unrecognised replies in a row
        /// (10, 20, 30) trigger this; valid replies in between make the count decay by one each.
        /// </summary>
        static int CntEmptyStr = 0;
        /// <summary>
        /// Passed to GetAnswer as a number of 10 ms polling steps, so a reply is awaited for at
        /// least about 4 seconds (400 × 10 ms) before the call gives up.
        /// </summary>
        const int AnswerTimeOut = 400;
        const int AnswerTimeOutPortSet = 500;
        const int MaxIterTimeOut = 1000;
        static int MeasurementTime = 1;

        /// <summary>
        /// While true, the result-file size checks in both WriteResult overloads and in
        /// ReadTrackingValues are skipped.
        /// </summary>
        public bool sizeFileOff = true;

        /// <summary>
        /// Configuration and measurement state shared with the dialogs and sensor panels;
        /// distInfos[i] holds the offset, reference, inverse flag, last distance, result text,
        /// message and error flag of module i+1.
        /// </summary>
        public C_Cfg Cfg;
        public frmAbout formAbout;
        public frmConfig formConfig;

        /// <summary>
        /// The four sensor panels in module order, so gbSensor[i] shows Cfg.distInfos[i] and module
        /// i+1.
        /// </summary>
        private List<SensorControl> gbSensor;

        /// <summary>
        /// Created in the constructor before Init runs, because Init selects a port and the
        /// selection handler opens it on this object.
        /// </summary>
        public Serial_Class MyRS232;
        FormState formState;

        public long sizeFileKB;
        public long lineEntries;
        /// <summary>
        /// Incremented once for each line written by either WriteResult overload.
        /// </summary>
        public long lineEntriesInTextFile;

        string ReadBuf = "";
        /// <summary>
        /// Countdown of timer ticks to the next sampled reading, and the value it is reloaded with;
        /// tmrTimedMeasurement_Tick decrements the count and raises DoDistMeas when it reaches
        /// zero.
        /// </summary>
        int SampledReadOutCount = 0;
        int SampledReadOutReload = 0;
        /// <summary>
        /// Set by tmrTimeOut_Elapsed when the one-shot timeout timer fires.
        /// </summary>
        bool TimeOut = false;
        /// <summary>
        /// Raised by the sampling timer and cleared by the sampled loop in
        /// btStartTimedMeasurement_Click once that loop starts a round of readings.
        /// </summary>
        bool DoDistMeas = false;
        /// <summary>
        /// True while btStartTimedMeasurement_Click is inside its measurement loop.
        /// btStopTimedMeasurement_Click clears it to end the loop, and frmMain_FormClosing refuses
        /// to close the window while it is set.
        /// </summary>
        public bool TimedMeas = false;
        /// <summary>
        /// Kind of measurement behind the next line written by WriteResult, which prints it as " M
        /// ", " R " or " C ".
        /// </summary>
        enum EnMeasType
        {
            Meas,
            Ref,
            Cont
        }
        EnMeasType MeasType = EnMeasType.Meas;
        /// <summary>
        /// Set in the constructor from marker files next to the executable, to "Small" or "Modell";
        /// in the "Modell" variant ReadTrackingValues writes no result lines.
        /// </summary>
        public string ProgramTyp = "";
        /// <summary>
        /// Set once StartDOM has sent its command; from then on every change of the delta limit
        /// resets the digital output through SetDO1.
        /// </summary>
        bool DOM_Set = false;

        /// <summary>
        /// Serial line settings passed to every MyRS232.Open call; StopBit is never assigned in
        /// this class and keeps the default value of its enum.
        /// </summary>
        int BaudRate = 19200;
        int DataBit = 7;
        Serial_Class.Parity Parity = Serial_Class.Parity.even;
        Serial_Class.Stop StopBit;

        //Resourcefiles
        public System.Resources.ResourceManager ResErr;
        /// <summary>
        /// ResErr holds the error texts looked up by WriteErrorCode; this manager holds status
        /// messages, dialog texts and tooltips. The constructor loads both from the executing
        /// assembly.
        /// </summary>
        public System.Resources.ResourceManager ResMsg;

        /// <summary>
        /// Counts tracking replies with status 0, 1 and 2; StartTracking resets them and
        /// GetDistTracking increments them.
        /// </summary>
        int NrOfStatus0;
        int NrOfStatus1;
        int NrOfStatus2;

        /// <summary>
        /// Result-file writer for tracking mode, opened by btStartTimedMeasurement_Click and
        /// written from the background thread in ReadTrackingValues. Single and sampled
        /// measurements use their own writer in WriteResult.
        /// </summary>
        StreamWriter sw;

        /// <summary>
        /// Per-module column text for the next result line, filled by GetDist and SetRef. Each
        /// WriteResult clears it after writing, so a module that was not read gives an empty
        /// column.
        /// </summary>
        public string[] ResultLine = new string[4] {"", "", "", "" };

        /// <summary>
        /// Appended before each result column is cut to 28 characters, so short texts come out at a
        /// fixed width.
        /// </summary>
        const string space35 = "                                   ";

        [DebuggerStepThrough]
        private void mnuAbout_Click(System.Object sender, System.EventArgs e)
        {
            // Shows the about dialog modally and disposes it as soon as it closes.
            formAbout = new frmAbout();
            formAbout.SetMain(this);
            formAbout.ShowDialog(this);
            formAbout.Dispose();
        }

        [DebuggerStepThrough]
        private void mnuExit_Click(System.Object sender, System.EventArgs e)
        {
            Close();
        }

        public frmMain()
        {
            // The designer controls must exist before Init fills cbPort.
            InitializeComponent();

            MyRS232 = new Serial_Class(Serial_Class.ConnectionTypes.RS232);
            formState = new FormState();

            // Setting cbPort.SelectedIndex inside Init fires cbPort_SelectedIndexChanged, which
            // may open the port on MyRS232 and calls SaveConfigFile. Startup is still true at that
            // point, so no save happens and the not-yet-created Cfg is not used.
            Init();

            ResErr = new System.Resources.ResourceManager("PolyDist.ErrorStrings", System.Reflection.Assembly.GetExecutingAssembly());
            ResMsg = new System.Resources.ResourceManager("PolyDist.MessageStrings", System.Reflection.Assembly.GetExecutingAssembly());

            string culturename = Thread.CurrentThread.CurrentCulture.ToString();
            string cultureui = Thread.CurrentThread.CurrentUICulture.ToString();

            // Sets the UI culture from the regional culture, so lookups through ResErr and ResMsg
            // follow the regional setting.
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(culturename);

            // Cfg gets the culture name and a back reference to this form, as each sensor panel
            // does below.
            Cfg = new C_Cfg(culturename);
            Cfg.SetMain(this);
            sensorControl1.SetMain(this);
            sensorControl2.SetMain(this);
            sensorControl3.SetMain(this);
            sensorControl4.SetMain(this);

            sensorControl1.gbSensorControl.Text = "Sensor 1";
            sensorControl2.gbSensorControl.Text = "Sensor 2";
            sensorControl3.gbSensorControl.Text = "Sensor 3";
            sensorControl4.gbSensorControl.Text = "Sensor 4";

            // The list order fixes the mapping from panel index i to module i+1 that the rest of
            // the class relies on.
            gbSensor = new List<SensorControl>();
            gbSensor.Add(sensorControl1);
            gbSensor.Add(sensorControl2);
            gbSensor.Add(sensorControl3);
            gbSensor.Add(sensorControl4);

            String AppFolder;
            AppFolder = System.Windows.Forms.Application.ExecutablePath;
            AppFolder = Path.GetDirectoryName(AppFolder);
            // Adds a trailing backslash so the marker file names can be appended directly.
            if (AppFolder.Substring(AppFolder.Length - 1, 1) != @"\") AppFolder += @"\";

            // Marker files beside the executable choose the program variant; "Small" shows only
            // sensors 1 and 2. If both markers exist, the "Modell" block runs last and its
            // settings win.
            if (System.IO.File.Exists(AppFolder + "PolyDist_Small.ico"))
            {
                ProgramTyp = "Small";
                gbSensor[2].Visible = false;
                gbSensor[3].Visible = false;
            }

            // The "Modell" variant also hides sensors 3 and 4, moves the status row up into the
            // smaller group box, and enlarges and maximises the window.
            if (System.IO.File.Exists(AppFolder + "PolyDist_Modell.ico"))
            {
                ProgramTyp = "Modell";
                gbSensor[2].Visible = false;
                gbSensor[3].Visible = false;

                lbStatus.Location = new Point (34, 322);
                lbStatusLine.Location = new Point(96, 320);
                btClearStatus.Location = new Point(606, 319);

                this.Size = new System.Drawing.Size(1920, 1280);
                gbFrmMain.Size = new Size(756, 360);
                gbFrmMain.Location = new Point(100, 125);
                formState.Maximize(this);
            }

            // A third marker file hides the logo; Cfg.HideLogo is set in both branches, so Cfg
            // always records whether the logo is shown.
            if (System.IO.File.Exists(AppFolder + "IconN.ico"))
            {
                Cfg.HideLogo = true;
                PictureBox1.Visible = !Cfg.HideLogo;
            }
            else
            {
                Cfg.HideLogo = false;
                PictureBox1.Visible = !Cfg.HideLogo;
            }

            AssemblyInfo ai = new AssemblyInfo();
        }

        /// <summary>
        /// Fills the port list at start-up. Single-digit port names are padded and sorted so they
        /// come out in numeric order: {"COM10","COM3"} becomes {"COM10","COM 3"}, which sorts to
        /// {"COM 3","COM10"} because a space sorts before a digit, and the padding is then removed.
        /// The first port becomes ActivePort; with no ports the list holds only "No port" and
        /// ActivePort is -1.
        /// </summary>
        public void Init()
        {
            try
            {
                List<PortInfo> ports = FindComPorts();

                string[] ArrPorts = new string[ports.Count];
                int pos = 0;
                foreach (var item in ports)
                {
                    ArrPorts[pos] = item.Name;
                    pos++;
                }

                if (ArrPorts.Length != 0)
                {
                    for (int i = 0; i < ArrPorts.Length; i++)
                    {
                        // Substring(3) skips "COM". int.Parse also accepts the leading space of
                        // the padded form "COM 3", which is why the second loop can parse the
                        // padded names.
                        if (int.Parse(ArrPorts[i].Substring(3)) < 10)
                        {
                            ArrPorts[i] = "COM " + int.Parse(ArrPorts[i].Substring(3));
                        }
                    }
                    Array.Sort(ArrPorts);
                    for (int i2 = 0; i2 < ArrPorts.Length; i2++)
                    {
                        if (int.Parse(ArrPorts[i2].Substring(3)) < 10)
                        {
                            ArrPorts[i2] = "COM" + int.Parse(ArrPorts[i2].Substring(3));
                        }
                    }
                }

                if (ArrPorts.Length >= 1)
                {
                    foreach (string Port in ArrPorts)
                    {
                        cbPort.Items.Add(Port);
                    }
                    // Selecting index 0 fires cbPort_SelectedIndexChanged before ActivePort is
                    // parsed below; both arrive at the same value.
                    cbPort.SelectedIndex = 0;
                    string zwPort;

                    zwPort = cbPort.Text;
                    zwPort = zwPort.Substring(3);
                    ActivePort = int.Parse(zwPort);
                }
                else
                {
                    // cbPort_SelectedIndexChanged and btRefreshCom_Click look for this placeholder
                    // entry to recognise an empty port list.
                    cbPort.Items.Add("No port");
                    ActivePort = -1;
                    cbPort.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Queries WMI on the local machine for Plug and Play devices and keeps those whose caption
        /// contains "(COM". The name is cut from the last "(COM" with all parentheses removed, so a
        /// caption ending in "(COM4)" yields "COM4". The list comes back in WMI order, and the
        /// callers sort it.
        /// </summary>
        public static List<PortInfo> FindComPorts()
        {
            var portCollection = new List<PortInfo>();

            var options = PrepareOptions();
            var scope = PrepareScope(Environment.MachineName, options, @"\root\CIMV2");

            // ConfigManagerErrorCode = 0 keeps only devices whose configuration manager reports no
            // error.
            var queryString = "SELECT * FROM Win32_PnPEntity WHERE ConfigManagerErrorCode = 0";
            var query = new ObjectQuery(queryString);
            var searcher = new ManagementObjectSearcher(scope, query);
            using (searcher)
            {
                string caption = null;

                foreach (ManagementObject process in searcher.Get())
                {
                    if (process != null)
                    {
                        object captionObj = process["Caption"];
                        if (captionObj != null)
                        {
                            caption = captionObj.ToString();
                            if (caption.Contains("(COM"))
                            {
                                var port = new PortInfo();
                                // Because the cut starts at the last "(COM", earlier parentheses
                                // in the caption are dropped: "Port (X) (COM12)" gives "COM12".
                                port.Name = caption.Substring(caption.LastIndexOf("(COM")).Replace("(", string.Empty).Replace(")", string.Empty);
                                port.Description = caption;
                                portCollection.Add(port);
                            }
                        }
                    }
                }
            }

            return portCollection;
        }

        /// <summary>
        /// Connection options for the WMI query: impersonate the caller, with default
        /// authentication and privileges enabled.
        /// </summary>
        public static ConnectionOptions PrepareOptions()
        {
            var conOp = new ConnectionOptions { Impersonation = ImpersonationLevel.Impersonate, Authentication = AuthenticationLevel.Default, EnablePrivileges = true };
            return conOp;
        }

        /// <summary>
        /// Builds the path "\\" + machine name + path, e.g. \\HOST\root\CIMV2, and connects at
        /// once, so a connection failure throws here rather than at the query.
        /// </summary>
        public static ManagementScope PrepareScope(string machineName, ConnectionOptions options, string path)
        {
            var scope = new ManagementScope
            {
                Path = new ManagementPath(@"\\" + machineName + path),
                Options = options
            };

            scope.Connect();
            return scope;
        }

        private void frmMain_FormClosing(System.Object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Timed measurement runs inside the start button's handler, which keeps pumping
            // messages; closing is refused until Stop clears TimedMeas and that loop has ended.
            if (TimedMeas)
            {
                MessageBox.Show(ResMsg.GetString("Status_CloseAppError"), "PolyDist", MessageBoxButtons.OK);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Sets the tooltips, loads the configuration into the controls, and opens the selected
        /// port if there is one. Startup is cleared last, so only changes made after loading are
        /// saved to the configuration.
        /// </summary>
        private void frmMain_Load(System.Object sender, System.EventArgs e)
        {
            ToolTip toolTip1 = new ToolTip();

            toolTip1.AutoPopDelay = 5000;
            toolTip1.InitialDelay = 1000;
            toolTip1.ReshowDelay = 500;
            // Force the ToolTip text to be displayed whether or not the form is active.
            toolTip1.ShowAlways = true;

            // Set up the ToolTip text for the Button and Checkbox.
            toolTip1.SetToolTip(this.gbSensor[0].Lamp, ResMsg.GetString("Lamp"));
            toolTip1.SetToolTip(this.gbSensor[1].Lamp, ResMsg.GetString("Lamp"));
            toolTip1.SetToolTip(this.gbSensor[2].Lamp, ResMsg.GetString("Lamp"));
            toolTip1.SetToolTip(this.gbSensor[3].Lamp, ResMsg.GetString("Lamp"));
            toolTip1.SetToolTip(this.tbSignal, ResMsg.GetString("tbSignal"));
            toolTip1.SetToolTip(this.nudMaxDeltaDistance, ResMsg.GetString("nudMaxDeltaDistance"));
            toolTip1.SetToolTip(this.gbDeltaDistance, ResMsg.GetString("nudMaxDeltaDistance"));
            toolTip1.SetToolTip(this.gbSensor[0].lbInverted, ResMsg.GetString("lbInverted"));
            toolTip1.SetToolTip(this.gbSensor[1].lbInverted, ResMsg.GetString("lbInverted"));
            toolTip1.SetToolTip(this.gbSensor[2].lbInverted, ResMsg.GetString("lbInverted"));
            toolTip1.SetToolTip(this.gbSensor[3].lbInverted, ResMsg.GetString("lbInverted"));

            Cfg.MeasDataInit();
            GetConfiguration();

            if (ActivePort != -1)
            {
                MyRS232.Open(ActivePort, BaudRate, DataBit, Parity, StopBit);
            }
            // Discards anything already received, so the first reply is read from an empty buffer.
            MyRS232.ClearBuffer();

            Startup = false;
        }

        /// <summary>
        /// Runs on the UI thread because the designer sets SynchronizingObject to this form;
        /// AutoReset is false, so it fires once per Start.
        /// </summary>
        private void tmrTimeOut_Elapsed(System.Object sender, System.Timers.ElapsedEventArgs e)
        {
            TimeOut = true;
            tmrTimeOut.Stop();
        }

        /// <summary>
        /// Parses a distance reply. Character 0 must be "g", character 1 is the module digit,
        /// character 2 is another "g", and characters 4 to 11 hold the reading in tenths. For
        /// example, characters 4–11 "00012345" from module 1 give 12345 × 0.1 = 1234.5 plus
        /// distInfos[0].Offset, and the sum is negated when that module is set to inverse. Any
        /// other start returns false and leaves both ref values untouched. The string must not be
        /// empty, the fields must be numeric, and the module digit must be 1–4, or Substring,
        /// Convert or the distInfos index throws.
        /// </summary>
        private bool EvalDist(string StrBuf, ref double Distance, ref int ModuleID)
        {
            if (StrBuf.Substring(0, 1) == "g")
            {
                if (StrBuf.Substring(2, 1) == "g")
                {
                    ModuleID = Convert.ToInt32(StrBuf.Substring(1, 1));
                    Distance = (Convert.ToDouble(StrBuf.Substring(4, 8)) * 0.1) + Cfg.distInfos[ModuleID - 1].Offset;
                    if (Cfg.distInfos[ModuleID - 1].Inverse)
                    {
                        Distance *= -1;
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Recognises error replies in two forms. At 7 or more characters the reply is "g", any
        /// module character and "@", followed by a four-character code in characters 3–6. At 5 or 6
        /// characters it is "@" followed by the code in characters 1–4. On a match the code is
        /// written to ErrorCode and true is returned; shorter strings and any other form return
        /// false and leave ErrorCode as it was.
        /// </summary>
        private bool EvalReadBufError(string StrBuffer, ref string ErrorCode)
        {
            bool EvalError = false;

            if (StrBuffer.Length >= 7)
            {
                if ((StrBuffer.Substring(0, 1)) == "g" & StrBuffer.Substring(2, 1) == "@")
                {
                    ErrorCode = StrBuffer.Substring(3, 4);
                    EvalError = true;
                }
                else
                {
                    WriteErrorCode("", 0);
                }
            }
            else if (StrBuffer.Length >= 5)
            {
                if ((StrBuffer.Substring(0, 1)) == "@")
                {
                    ErrorCode = StrBuffer.Substring(1, 4);
                    EvalError = true;
                }
                else
                {
                    WriteErrorCode("", 0);
                }
            }

            return EvalError;
        }

        /// <summary>
        /// Turns a four-character error code into "code - text". Characters 1–3 are parsed as a
        /// number: 200–259 look up their own entry "Error_" plus those digits, 260–299 and 300–399
        /// each share one entry, and any other number, or a resource that is not found, uses
        /// "Error_Else". For example, "x215" gives "x215 - " followed by the Error_215 text. An
        /// empty code returns an empty string. A code shorter than four characters, or with
        /// non-digits in positions 1–3, makes Substring or int.Parse throw.
        /// </summary>
        private string WriteErrorCode(string ErrorCode, int ModuleID)
        {
            string Msg = "";

            if (ErrorCode == "")
                return Msg;

            Msg = null;
            int ErrorCodeInt;

            ErrorCodeInt = int.Parse(ErrorCode.Substring(1, 3));

            if (ErrorCodeInt >= 200 && ErrorCodeInt <= 259)
                Msg = ResErr.GetString("Error_"+ ErrorCode.Substring(1, 3));
            if (ErrorCodeInt >= 260 && ErrorCodeInt <= 299)
                Msg = ResErr.GetString("Error_260_299");
            if (ErrorCodeInt >= 300 && ErrorCodeInt <= 399)
                Msg = ResErr.GetString("Error_300_399");

            if (Msg == null)
                Msg = ResErr.GetString("Error_Else");

            Msg = ErrorCode +" - "+  Msg;

            return Msg;
        }

        /// <summary>
        /// Reacts to a new port selection. If the list holds the "No port" placeholder there are no
        /// ports, so ActivePort becomes -1 and the port is closed. Otherwise the number after "COM"
        /// is parsed, and only if it differs from ActivePort is the port closed, reopened with the
        /// current line settings, emptied and saved; the save is skipped while Startup is true.
        /// Reselecting the same port leaves the connection as it is.
        /// </summary>
        private void cbPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.cbPort.FindStringExact("No port") == -1)
                {
                    int NewActivePort = int.Parse(cbPort.Text.Substring(3));
                    if (NewActivePort != ActivePort)
                    {
                        ActivePort = NewActivePort;
                        MyRS232.Close();
                        MyRS232.Open(ActivePort, BaudRate, DataBit, Parity, StopBit);
                        MyRS232.ClearBuffer();
                        SaveConfigFile();
                    }
                }
                else
                {
                    ActivePort = -1;
                    MyRS232.Close();
                }
            } 
            catch (Exception ex)
            {}
        }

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

                default:
                    break;
            }
        }

        /// <summary>
        /// Takes one reading from a module: sends "s&lt;ID&gt;g", checks the reply for an error
        /// code, then parses it as a distance. On success Distance gets the parsed value. No reply,
        /// an error reply, or a reply carrying another module's number sets Distance to 0 and Msg
        /// to a readable text, and returns false.
        /// </summary>
        private bool GetDistance(int ModuleID, ref double Distance, ref string Msg)
        {
            string Answer = "";
            string AnswerError = "";
            double Dist = 0;
            int ModuleIDReceived = 0;

            // GetAnswer returns 0 when no CRLF-terminated line arrived within AnswerTimeOut polls,
            // or when sending or reading failed.
            if (GetAnswer("s" + Convert.ToString(ModuleID) + "g", out Answer, AnswerTimeOut) == 0)
            {
                Distance = 0;
                Msg = ResMsg.GetString("NoAnswer");
                return false;
            }

            // The error form is tested first, so an "@" reply is reported with its code instead of
            // just failing the distance parse.
            if (EvalReadBufError(Answer, ref AnswerError))
            {
                Distance = 0;
                Msg = WriteErrorCode(AnswerError, ModuleID);
                return false;
            }
            else
            {
                if (EvalDist(Answer, ref Dist, ref ModuleIDReceived) == true)
                {
                    // Rejects a reply that names a different module than the one queried, since
                    // all modules share the one serial line.
                    if (ModuleIDReceived != ModuleID)
                    {
                        Distance = 0;
                        Msg = ResMsg.GetString("Status_WrongAnswer");
                        return false;
                    }
                    else
                    {
                        Distance = Dist;
                    }

                    return true;
                }
                else
                {
                    return false;
                }
            }

        }

        /// <summary>
        /// Reads one module and shows the result. The lamp is red during the query. The reading and
        /// message go straight into Cfg.distInfos[ID-1] through the ref arguments, so
        /// CheckMaxDeltaDistance and WriteResult can use them. The label shows the reading minus
        /// the reference offset: Dist 1234.7 with RefOffset 200 shows "1,035", with the group
        /// symbol set by the culture. On failure the label shows "-", Err is set, and the status
        /// line names the module and the message.
        /// </summary>
        private void GetDist(Panel Lamp, Label Result, int ID)
        {
            Lamp.BackColor = System.Drawing.Color.Red;

            if (GetDistance(ID, ref Cfg.distInfos[ID - 1].Dist, ref Cfg.distInfos[ID - 1].Msg))
            {
                Cfg.distInfos[ID - 1].Err = false;
                string formatstring = "{0:##,##0}";
                Result.Text = string.Format(formatstring, Cfg.distInfos[ID - 1].Dist - Cfg.distInfos[ID - 1].RefOffset);
                // Queues the result column for the next WriteResult call.
                ResultLine[ID - 1] = FormatLine(DateTime.Now, Cfg.distInfos[ID - 1].Dist, Cfg.distInfos[ID - 1].RefOffset);
            }
            else
            {
                Result.Text = "-";
                Cfg.distInfos[ID - 1].Err = true;
                lbStatusLine.Text = ResMsg.GetString("ModuleText") + ID + ": " + Cfg.distInfos[ID - 1].Msg;
                ResultLine[ID - 1] = FormatMsg(DateTime.Now, Cfg.distInfos[ID - 1].Msg);
            }

            Lamp.BackColor = System.Drawing.Color.Transparent;
            
        }

        /// <summary>
        /// Single measurement started from a sensor panel: locks the measurement buttons, reads
        /// module ID, appends one " M " line to the result file and unlocks the buttons. If
        /// anything throws, the buttons, including bt, are enabled again and the exception text is
        /// shown, so a failed read does not leave the panel locked.
        /// </summary>
        public void StartDistMeas(Button bt, Panel Lamp, Label Result, int ID)
        {         
            try
            {
                EnDisableMeasurementButtons(false);
                MeasType = EnMeasType.Meas;

                GetDist(Lamp, Result, ID);
                WriteResult();

                EnDisableMeasurementButtons(true);
            } 
            catch (Exception exp)
            {
                bt.Enabled = true;
                EnDisableMeasurementButtons(true);
                MessageBox.Show(exp.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Enables or disables the measurement controls of all four panels. When enabling, each
        /// panel's Set and Clear reference buttons are exclusive. A RefOffset of exactly 0 counts
        /// as "no reference", so Set is enabled and Clear disabled; any other value reverses this.
        /// A reference taken at a reading of exactly 0 therefore looks unset.
        /// </summary>
        private void EnDisableMeasurementButtons(Boolean Enable)
        {
            this.nudMaxDeltaDistance.Enabled = Enable;
            this.btStartTimedMeasurement.Enabled = Enable;

            for (int i=0; i<4;i++)
            {
                gbSensor[i].btStartDist.Enabled = Enable;
                gbSensor[i].btPointingON.Enabled = Enable;
                gbSensor[i].btPointingOFF.Enabled = Enable;
            }
            
            // Set References 
            if (Enable)
            {
                if (Cfg.distInfos[0].RefOffset == 0)
                {
                    gbSensor[0].btSetRef.Enabled = true;
                    gbSensor[0].btClrRef.Enabled = false;
                }
                else
                {
                    gbSensor[0].btSetRef.Enabled = false;
                    gbSensor[0].btClrRef.Enabled = true;
                }

                if (Cfg.distInfos[1].RefOffset == 0)
                {
                    gbSensor[1].btSetRef.Enabled = true;
                    gbSensor[1].btClrRef.Enabled = false;
                }
                else
                {
                    gbSensor[1].btSetRef.Enabled = false;
                    gbSensor[1].btClrRef.Enabled = true;
                }

                if (Cfg.distInfos[2].RefOffset == 0)
                {
                    gbSensor[2].btSetRef.Enabled = true;
                    gbSensor[2].btClrRef.Enabled = false;
                }
                else
                {
                    gbSensor[2].btSetRef.Enabled = false;
                    gbSensor[2].btClrRef.Enabled = true;
                }

                if (Cfg.distInfos[3].RefOffset == 0)
                {
                    gbSensor[3].btSetRef.Enabled = true;
                    gbSensor[3].btClrRef.Enabled = false;
                }
                else
                {
                    gbSensor[3].btSetRef.Enabled = false;
                    gbSensor[3].btClrRef.Enabled = true;
                }
            }
            else
            {
                gbSensor[0].btSetRef.Enabled = false;
                gbSensor[0].btClrRef.Enabled = false;
                gbSensor[1].btSetRef.Enabled = false;
                gbSensor[1].btClrRef.Enabled = false;
                gbSensor[2].btSetRef.Enabled = false;
                gbSensor[2].btClrRef.Enabled = false;
                gbSensor[3].btSetRef.Enabled = false;
                gbSensor[3].btClrRef.Enabled = false;
            } 
        }

        /// <summary>
        /// Prepares the output before a timed measurement: sends the clear command, then "DOM+1",
        /// and sets DOM_Set so that later limit changes reset the output. It acts only when sensor
        /// 1 is enabled, the module it is called for. It throws when no reply comes, and
        /// btStartTimedMeasurement_Click shows that in a message box.
        /// </summary>
        private void StartDOM(int ModuleID)
        {
            string Answer = "";

            if (Cfg.distInfos[0].SensorEnabled)
            {

                ClearDLS(ModuleID);

                if (GetAnswer("s" + Convert.ToString(ModuleID) + "DOM+1", out Answer, AnswerTimeOut) == 0 & ReadBuf.Length < 1)
                {
                    throw new System.Exception(string.Format("Module {0} NoAnswer", ModuleID));
                }

                DOM_Set = true;
            }
        }

        /// <summary>
        /// Switches a module's digital output: sends the clear command, then "DO11" when DO1 is
        /// true or "DO12" when false. As in StartDOM, it acts only when sensor 1 is enabled and
        /// throws when no reply comes. CheckMaxDeltaDistance calls it with true when the spread
        /// leaves tolerance and with false when it returns.
        /// </summary>
        private void SetDO1(int ModuleID, bool DO1)
        {
            int NrBytes;
            string Answer = "";

            if (Cfg.distInfos[0].SensorEnabled)
            {
                GetAnswer("s" + Convert.ToString(ModuleID) + "c", out Answer, AnswerTimeOut);

                if (DO1)
                    NrBytes = GetAnswer("s" + Convert.ToString(ModuleID) + "DO11", out Answer, AnswerTimeOut);
                else
                    NrBytes = GetAnswer("s" + Convert.ToString(ModuleID) + "DO12", out Answer, AnswerTimeOut);

                if (NrBytes == 0 & ReadBuf.Length < 1)
                {
                    throw new System.Exception(string.Format("Module {0} NoAnswer", ModuleID));
                }
            }
        }

        /// <summary>
        /// Starts continuous tracking on a module: resets the three status counters, sends the
        /// clear command and then "f+000", and throws when no reply comes. CheckMaxDeltaDistance
        /// also calls it for module 1 after each output change in tracking mode, which resets the
        /// counters again.
        /// </summary>
        private void StartTracking(int ModuleID)
        {
                string Answer = "";

                NrOfStatus0 = 0;
                NrOfStatus1 = 0;
                NrOfStatus2 = 0;

                GetAnswer("s" + Convert.ToString(ModuleID) + "c", out Answer, AnswerTimeOut);
                
                if (GetAnswer("s" + Convert.ToString(ModuleID) + "f+000", out Answer, AnswerTimeOut) == 0 & ReadBuf.Length < 1)
                {
                    throw new System.Exception(string.Format("Module {0} NoAnswer", ModuleID));
                }
        }

        /// <summary>
        /// Sends the clear command "s&lt;ID&gt;c", then reads and discards one line through
        /// GetString, without the polling loop that GetAnswer uses.
        /// </summary>
        private void ClearDLS(int ModuleID)
        {
            WriteComm("s" + Convert.ToString(ModuleID) + "c", true);
            string Answer;

            MyRS232.GetString(out Answer, "\r\n");

        }

        /// <summary>
        /// Runs a whole timed measurement and returns only when it ends. It prepares the modules
        /// and locks the controls. It then either starts the background tracking thread and
        /// refreshes the labels every 10 ms, or waits for timer-driven sampling; both loops call
        /// Application.DoEvents so that the Stop button can clear TimedMeas. Afterwards every
        /// enabled module gets the clear command and the controls are unlocked.
        /// </summary>
        private void btStartTimedMeasurement_Click(System.Object sender, System.EventArgs e)
        {
            // Takes the current delta limit before the run, because its control is disabled during
            // the run.
            UpdateMaxDeltaDistance();

            try
            {
                StartDOM(1);

                if (cbTracking.Checked)
                {
                    for (int i = 0; i <= 3; i++)
                    {
                        if (Cfg.distInfos[i].SensorEnabled)
                        {
                            StartTracking(i + 1);
                        }
                    }
                }
                else
                {
                    // Sample time converted to ticks of tmrTimedMeasurement, which runs at the
                    // WinForms default interval of 100 ms: 1.5 s gives 15 ticks. Fewer than 10
                    // ticks (under 1 s) raises ArgumentOutOfRangeException before any control is
                    // locked.
                    SampledReadOutReload = Convert.ToInt32(Convert.ToSingle(nUDSampleTime.Text) * 10);
                    if (SampledReadOutReload < 10)
                    {
                        throw new System.ArgumentOutOfRangeException();
                    }
                    MeasType = EnMeasType.Cont;
                    SampledReadOutCount = SampledReadOutReload;
                    tmrTimedMeasurement.Enabled = true;
                }
                Thread.Sleep(100);

                // Locks everything that could change the port, the configuration or a module's
                // state while the loop below runs; only Stop stays usable.
                mnuCfg.Enabled = false;
                nudMaxDeltaDistance.Enabled = false;
                cbPort.Enabled = false;
                btStartTimedMeasurement.Enabled = false;
                nUDSampleTime.Enabled = false;
                cbTracking.Enabled = false;

                for (int i = 0; i <= 3; i++)
                {
                    gbSensor[i].btStartDist.Enabled = false;
                    gbSensor[i].btSetRef.Enabled = false;
                    gbSensor[i].btClrRef.Enabled = false;
                    gbSensor[i].btPointingON.Enabled = false;
                    gbSensor[i].btPointingOFF.Enabled = false;
                }

                int Zaehler = 300;
                TimedMeas = true;

                // Tracking starts from cleared readings, writes the file header, and keeps one
                // appending writer open in the sw field for ReadTrackingValues.
                if (cbTracking.Checked)
                {
                    for (int i2 = 0; i2 <= 3; i2++)
                    {
                        Cfg.distInfos[i2].Dist = 0;
                        Cfg.distInfos[i2].Result = "-";
                        Cfg.distInfos[i2].Msg = "";
                    }

                    Cfg.WriteResultFileHeader();
                    sw = new StreamWriter(Cfg.ResultFileFull, true);

                    Thread.Sleep(300);
                    // The reader thread does all the module polling; the UI loop below only copies
                    // Cfg.distInfos[i].Result into the labels. Because it is a background thread,
                    // it does not keep the process alive.
                    Thread TimedMeasThread = new Thread(ReadTrackingValues);
                    TimedMeasThread.Priority = ThreadPriority.AboveNormal;
                    TimedMeasThread.IsBackground = true;

                    TimedMeasThread.Start();

                    // Ends when Stop clears TimedMeas; cbTracking is disabled during the run, so
                    // it does not change while the loop runs.
                    while (TimedMeas & cbTracking.Checked & Zaehler > 0)
                    {
                        UpdateDisplay();
                        Thread.Sleep(10);
                        Application.DoEvents();
                    }

                    // The reader loops without end, so it is ended here before its writer is
                    // closed.
                    TimedMeasThread.Abort();
                    sw.Close();
                }
                else
                {
                    while (TimedMeas & !cbTracking.Checked)   // TimedMeas will be set to false by button
                    {
                        Thread.Sleep(50);
                        Application.DoEvents();
                        // tmrTimedMeasurement_Tick raises DoDistMeas once per sample period. Each
                        // round reads every enabled module in order and rechecks the tolerance
                        // after each reading, so the signal colour and output follow every new
                        // value.
                        if (DoDistMeas | cbTracking.Checked)
                        {
                            DoDistMeas = false;

                            if (Cfg.distInfos[0].SensorEnabled)
                            {
                                GetDist(gbSensor[0].Lamp, gbSensor[0].lbDist, 1);
                            }
                            CheckMaxDeltaDistance();

                            if (Cfg.distInfos[1].SensorEnabled)
                            {
                                GetDist(gbSensor[1].Lamp, gbSensor[1].lbDist, 2);
                            }
                            CheckMaxDeltaDistance();

                            if (Cfg.distInfos[2].SensorEnabled)
                            {
                                GetDist(gbSensor[2].Lamp, gbSensor[2].lbDist, 3);
                            }
                            CheckMaxDeltaDistance();

                            if (Cfg.distInfos[3].SensorEnabled)
                            {
                                GetDist(gbSensor[3].Lamp, gbSensor[3].lbDist, 4);
                            }
                            CheckMaxDeltaDistance();

                            // Writes one " C " line per round, built from the ResultLine columns
                            // that GetDist filled.
                            WriteResult();
                        }
                    }
                }

                // Sends the clear command to every enabled module, whichever mode ran.
                for (int i = 0; i <= 3; i++)
                {
                    if (Cfg.distInfos[i].SensorEnabled)
                    {
                        ClearDLS(i + 1);
                    }
                }
                tmrTimedMeasurement.Enabled = false;

                mnuCfg.Enabled = true;
                nudMaxDeltaDistance.Enabled = true;
                cbPort.Enabled = true;
                btStartTimedMeasurement.Enabled = true;
                nUDSampleTime.Enabled = true;
                cbTracking.Enabled = true;

                gbSensor[0].btStartDist.Enabled = true;
                gbSensor[1].btStartDist.Enabled = true;
                gbSensor[2].btStartDist.Enabled = true;
                gbSensor[3].btStartDist.Enabled = true;

                // The reference buttons follow the same rule as in EnDisableMeasurementButtons:
                // Set is enabled only when RefOffset is 0.
                bool RefOffsetIsNull;
                RefOffsetIsNull = Cfg.distInfos[0].RefOffset == 0;
                gbSensor[0].btSetRef.Enabled = RefOffsetIsNull;
                gbSensor[0].btClrRef.Enabled = !RefOffsetIsNull;
                RefOffsetIsNull = Cfg.distInfos[1].RefOffset == 0;
                gbSensor[1].btSetRef.Enabled = RefOffsetIsNull;
                gbSensor[1].btClrRef.Enabled = !RefOffsetIsNull;
                RefOffsetIsNull = Cfg.distInfos[2].RefOffset == 0;
                gbSensor[2].btSetRef.Enabled = RefOffsetIsNull;
                gbSensor[2].btClrRef.Enabled = !RefOffsetIsNull;
                RefOffsetIsNull = Cfg.distInfos[3].RefOffset == 0;
                gbSensor[3].btSetRef.Enabled = RefOffsetIsNull;
                gbSensor[3].btClrRef.Enabled = !RefOffsetIsNull;

                for (int i = 0; i < 4; i++)
                {
                    gbSensor[i].btPointingON.Enabled = true;
                    gbSensor[i].btPointingOFF.Enabled = true;
                    gbSensor[i].Lamp.BackColor = System.Drawing.Color.Transparent;
                }
            }
            catch (InvalidCastException ex)
            {
                MessageBox.Show(ResMsg.GetString("FormatCheck_Line1"), ResMsg.GetString("FormatCheck_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                // Reached for a sample time under 1 s; at that point StartDOM has already run but
                // no control has been locked.
                MessageBox.Show(ResMsg.GetString("SampleTimeCheck_Line1"), ResMsg.GetString("SampleTimeCheck_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception exp) 
            {
                // Any other failure is shown with its own message, such as a module that does not
                // answer in StartDOM or StartTracking.
                MessageBox.Show(exp.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Compares the spread of the current readings with Cfg.MaxDeltaValue and sets the signal
        /// box and module 1's output from the result. The spread is max minus min of Dist −
        /// RefOffset over the enabled modules: 1034.7 and 1036.2 with a limit of 1.0 give 1.5,
        /// which is out of tolerance. Fewer than two enabled modules, or an Err flag on any of the
        /// four entries, also count as out of tolerance. A limit of 0 turns the check off. Output
        /// commands are sent only when the colour changes.
        /// </summary>
        private void CheckMaxDeltaDistance()
        {
            double Min = Double.MaxValue;
            double Max = Double.MinValue;
            bool TolOK = true;
            int NrOfEnabled = 0;
            bool RestartMeas = false;

            if (Cfg.MaxDeltaValue == 0)
                return;

            for (int i = 0; i <= 3; i++)
            {
                if (Cfg.distInfos[i].SensorEnabled)
                {
                    NrOfEnabled += 1;
                    try
                    {
                        if (Cfg.distInfos[i].Dist - Cfg.distInfos[i].RefOffset > Max)
                        {
                            Max = Cfg.distInfos[i].Dist - Cfg.distInfos[i].RefOffset;
                        }
                        if (Cfg.distInfos[i].Dist - Cfg.distInfos[i].RefOffset < Min)
                        {
                            Min = Cfg.distInfos[i].Dist - Cfg.distInfos[i].RefOffset;
                        }
                    }
                    catch (Exception e)
                    {
                    }
                }

                // The Err flag is tested for all four entries, enabled or not. The break only
                // stops the scan, since TolOK is already false.
                if (Cfg.distInfos[i].Err)
                {
                    TolOK = false;
                    break;
                }
            }


            if (NrOfEnabled < 2 | (Max - Min) > Cfg.MaxDeltaValue)
            {
                TolOK = false;
            }

            //Set Colors and Digital Output
            if (!TolOK & !tbSignal.BackColor.Equals(System.Drawing.Color.Red))
            {
                // Red means out of tolerance. tbSignal starts in neither red nor green, so the
                // first check after start always sends one of the two output commands.
                tbSignal.BackColor = System.Drawing.Color.Red;
                SetDO1(1, true);
                RestartMeas = true;
            }
            if (TolOK & !tbSignal.BackColor.Equals(System.Drawing.Color.Green))
            {
                tbSignal.BackColor = System.Drawing.Color.Green;
                SetDO1(1, false);
                RestartMeas = true;
            }

            // In tracking mode, module 1 is restarted after each output change. This runs on the
            // UI thread through Invoke while the reader thread waits in that call, so the two
            // threads do not use the serial port at the same time.
            if (RestartMeas & cbTracking.Checked)
            {
                // Restart Tracking 
                StartTracking(1);
                RestartMeas = false;
            }
        }

        private void CheckMaxDistance1(int ID, ref System.Windows.Forms.Label lbResult)
        {
            if ((Cfg.MaxDeltaValue != 0) & Math.Abs(Cfg.distInfos[ID - 1].Dist - Cfg.distInfos[ID - 1].RefOffset) < (Cfg.MaxDeltaValue))
            {
                Cfg.distInfos[ID - 1].OutOfRange = false;
                lbResult.ForeColor = System.Drawing.Color.Black;
            }
            else
            {
                Cfg.distInfos[ID - 1].OutOfRange = true;
                lbResult.ForeColor = System.Drawing.Color.Red;
            }

            bool NoneOutOfRange = true;
            for (int i = 0; i <= 3; i++)
            {
                if (Cfg.distInfos[i].OutOfRange)
                {
                    NoneOutOfRange = false;
                    break;
                }
            }

            if (NoneOutOfRange & !tbSignal.BackColor.Equals(System.Drawing.Color.Green))
            {
                tbSignal.BackColor = System.Drawing.Color.Green;
            }
            if (!NoneOutOfRange & !tbSignal.BackColor.Equals(System.Drawing.Color.Red))
            {
                tbSignal.BackColor = System.Drawing.Color.Red;
            }
        }

        /// <summary>
        /// Copies each module's latest result text, which GetDistTracking sets on the reader
        /// thread, into its label; called from the UI loop in tracking mode.
        /// </summary>
        private void UpdateDisplay()
        {
            for (int i = 0; i < 4; i++)
            {
                gbSensor[i].lbDist.Text = Cfg.distInfos[i].Result;
            }
        }

        /// <summary>
        /// Polls one module in tracking mode with "s&lt;ID&gt;q" and stores the outcome in
        /// Cfg.distInfos[ID-1]. In a reply whose character 2 is "q", character 13 is a status
        /// digit. Status 1 and 2 bring a new reading in characters 4–11: tenths, plus Offset,
        /// negated for inverse modules. Status 0 means no new reading and clears the error. Any
        /// other reply is checked for an error code, and otherwise counts toward CntEmptyStr.
        /// Returns true, with NewValue true, only when a new reading arrived.
        /// </summary>
        public bool GetDistTracking(int ModuleID, ref bool NewValue)
        {
            string Answer = "";
            int Status;
            string AnswerError = "";

            if (GetAnswer("s" + Convert.ToString(ModuleID) + "q", out Answer, AnswerTimeOut) == 0)
            {
                Cfg.distInfos[ModuleID - 1].Dist = 0;
                Cfg.distInfos[ModuleID - 1].Msg = ResMsg.GetString("NoAnswer");
                Cfg.distInfos[ModuleID - 1].Err = true;
                return false;
            }

            // The 18 spaces let the Substring calls below run on short replies without going out
            // of range. They also make every reply at least 7 characters long, so the error check
            // further down recognises only the "g", module, "@" form.
            Answer += "                  ";
            //ErrorHandling
            if (Answer.Substring(2, 1) == "q")
            {
                Status = Convert.ToInt32(Answer.Substring(13, 1));

                // Each recognised reply makes the unrecognised-reply counter decay by one.
                if (CntEmptyStr > 0)
                {
                    CntEmptyStr -= 1;
                }

                if (Status == 1)
                {
                    NewValue = true;
                    if (Cfg.distInfos[ModuleID - 1].Inverse)
                        Cfg.distInfos[ModuleID - 1].Dist = -(Convert.ToDouble(Answer.Substring(4, 8)) * 0.1 + Cfg.distInfos[ModuleID - 1].Offset);
                    else
                        Cfg.distInfos[ModuleID - 1].Dist = Convert.ToDouble(Answer.Substring(4, 8)) * 0.1 + Cfg.distInfos[ModuleID - 1].Offset;
                    
                    // Result is the display text for UpdateDisplay, the reading minus the
                    // reference: 1034.7 − 0 is shown as "1,035".
                    Cfg.distInfos[ModuleID - 1].Result = FormatDistValue(Cfg.distInfos[ModuleID - 1].Dist - Cfg.distInfos[ModuleID - 1].RefOffset);
                    Cfg.distInfos[ModuleID - 1].DateTime = DateTime.Now;
                    Cfg.distInfos[ModuleID - 1].Msg = "";
                    NrOfStatus1 += 1;
                    Cfg.distInfos[ModuleID - 1].Err = false;
                    return true;
                }
                else if (Status == 0)
                {
                    NewValue = false;
                    NrOfStatus0 += 1;
                    Cfg.distInfos[ModuleID - 1].Msg = "";
                    Cfg.distInfos[ModuleID - 1].Err = false;
                    return false;
                }
                else if (Status == 2)
                {
                    NewValue = true;
                    if (Cfg.distInfos[ModuleID - 1].Inverse)
                        Cfg.distInfos[ModuleID - 1].Dist = -(Convert.ToDouble(Answer.Substring(4, 8)) * 0.1 + Cfg.distInfos[ModuleID - 1].Offset);
                    else
                        Cfg.distInfos[ModuleID - 1].Dist = Convert.ToDouble(Answer.Substring(4, 8)) * 0.1 + Cfg.distInfos[ModuleID - 1].Offset;
                    Cfg.distInfos[ModuleID - 1].Result = FormatDistValue(Cfg.distInfos[ModuleID - 1].Dist - Cfg.distInfos[ModuleID - 1].RefOffset);
                    Cfg.distInfos[ModuleID - 1].DateTime = DateTime.Now;
                    Cfg.distInfos[ModuleID - 1].Msg = "";
                    Cfg.distInfos[ModuleID - 1].Err = false;
                    NrOfStatus2 += 1;
                    return true;
                }
            }

            // The raw error code is kept in Msg so that FormatMsg can copy it into the result
            // line. The status line gets the readable text through SetStatusLine, which passes it
            // to the UI thread.
            if (EvalReadBufError(Answer, ref AnswerError))
            {
                Cfg.distInfos[ModuleID - 1].Dist = 0;
                Cfg.distInfos[ModuleID - 1].Result = "-";
                Cfg.distInfos[ModuleID - 1].Msg = AnswerError;
                Cfg.distInfos[ModuleID - 1].Err = true;
                SetStatusLine(ResMsg.GetString("ModuleText") + Convert.ToString(ModuleID) + ": " + WriteErrorCode(Cfg.distInfos[ModuleID - 1].Msg, ModuleID));
                return false;
            } 
            else
            {
                // A reply that is neither a tracking answer nor an error adds 10; see CntEmptyStr
                // for the threshold.
                CntEmptyStr += 10;

                if (CntEmptyStr >= 30)
                {
                    CntEmptyStr = 0;
                    Cfg.distInfos[ModuleID - 1].Dist = 0;
                    Cfg.distInfos[ModuleID - 1].Result = "-";
                    Cfg.distInfos[ModuleID - 1].Msg = ResMsg.GetString("NoAnswer");
                    Cfg.distInfos[ModuleID - 1].Err = true;
                    SetStatusLine(ResMsg.GetString("ModuleText") + Convert.ToString(ModuleID) + ": " + ResMsg.GetString("NoAnswer"));
                    return false;
                }
                return false;
            }
        }

        /// <summary>
        /// Background loop of tracking mode. Each pass polls every enabled module with
        /// GetDistTracking, sleeping 20 ms after each of the four slots and 20 ms after the pass,
        /// so one pass takes at least 100 ms plus reply times. When any module delivered a new
        /// value, one " T " line is written, except in the "Modell" variant, and the tolerance
        /// check runs on the UI thread. The loop has no exit of its own;
        /// btStartTimedMeasurement_Click ends the thread.
        /// </summary>
        private void ReadTrackingValues()
        {
            bool NewValue;
            bool SizeFileChanged = false;

            while (true)
            {
                NewValue = false;
                for (int i = 0; i <= 3; i++)
                {
                    if (Cfg.distInfos[i].SensorEnabled)
                    {
                        bool SensorNewValue = false;
                        GetDistTracking(i + 1, ref SensorNewValue);
                        NewValue |= SensorNewValue;
                    }
                    Thread.Sleep(20);
                }

                if (NewValue)
                {
                    // CheckFileSize is disabled
                    if (!sizeFileOff)
                    {
                        Cfg.CheckFileSize(sw, out SizeFileChanged);
                    }

                    // When CheckFileSize reports a changed result file, a new appending writer on
                    // Cfg.ResultFileFull replaces sw.
                    if (SizeFileChanged)
                    {
                        sw = new StreamWriter(Cfg.ResultFileFull, true);
                        SizeFileChanged = false;
                    }

                    if (ProgramTyp != "Modell")
                    {
                        WriteResult(ref sw);
                    }
                    // The check reads and sets form controls and pumps messages, so it runs on
                    // the UI thread.
                    this.Invoke(new MethodInvoker(CheckMaxDeltaDistance));
                }
                Thread.Sleep(20);



            }
        }

        /// <summary>
        /// Stops timed measurement. While btStartTimedMeasurement_Click is looping, clearing
        /// TimedMeas ends its loop, and the clean-up then runs there. When nothing is running, the
        /// clear command is sent to each enabled module directly. Both sampling counters are zeroed
        /// in either case, and the button is enabled again afterwards, also after an exception.
        /// </summary>
        private void btStopTimedMeasurement_Click(System.Object sender, System.EventArgs e)
        {
            btStopTimedMeasurement.Enabled = false;
            try
            {
                SampledReadOutReload = 0;
                SampledReadOutCount = 0;

                if (!TimedMeas)
                {
                    for (int i = 0; i <= 3; i++)
                    {
                        if (Cfg.distInfos[i].SensorEnabled)
                        {
                            ClearDLS(i + 1);
                        }
                    }
                }
                else
                {
                    TimedMeas = false;
                }
                btStopTimedMeasurement.Enabled = true;
            } 
            catch (Exception exc)
            {
                btStopTimedMeasurement.Enabled = true;
            }
        }

        /// <summary>
        /// Counts down the sampling ticks. At 0, DoDistMeas asks the sampled loop for a round of
        /// readings and the count restarts; with a reload of 15, a round is requested every 15th
        /// tick.
        /// </summary>
        private void tmrTimedMeasurement_Tick(System.Object sender, System.EventArgs e)
        {
            SampledReadOutCount--;
            if (SampledReadOutCount <= 0)
            {
                DoDistMeas = true;
                SampledReadOutCount = SampledReadOutReload;
            }
        }

        private void SetDefault()
        {
            ActivePort = DefActivePort;
            cbPort.SelectedIndex = ActivePort - 1;
            ActivePortSettings = DefActivePortSettings;
            SetPortSettings(ActivePortSettings);
        }

        /// <summary>
        /// Takes a reading as GetDistance does and, on success, stores it as the module's RefOffset
        /// and saves the configuration. The stored value already includes Offset and inversion, so
        /// Dist − RefOffset reads 0 at the reference position. No reply, an error reply or a wrong
        /// module leaves RefOffset unchanged and puts a readable text in Msg.
        /// </summary>
        private bool SetReference(int ModuleID, ref string Msg)
        {
            string Answer = "";
            string AnswerError = "";
            double Dist = 0;
            int ModuleIDReceived = 0;

            if (GetAnswer("s" + Convert.ToString(ModuleID) + "g", out Answer, AnswerTimeOut) == 0)
            {
                Msg = ResMsg.GetString("NoAnswer");
                return false;
            }

            if (EvalReadBufError(Answer, ref AnswerError))
            {
                Msg = WriteErrorCode(AnswerError, ModuleID);
                return false;
            }
            else
            {
                if (EvalDist(Answer, ref Dist, ref ModuleIDReceived) == true)
                {
                    if (ModuleIDReceived != ModuleID)
                    {
                        Msg = ResMsg.GetString("Status_WrongAnswer");
                        return false;
                    }
                    else
                    {
                        Cfg.distInfos[ModuleID - 1].RefOffset = Dist;
                        SaveConfigFile();
                    }

                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Reference action from a sensor panel: locks the buttons, takes and stores the reference,
        /// shows 0 on the label, and writes one " R " line. On failure the label shows "-", and the
        /// status line and the result column carry the message. The final
        /// EnDisableMeasurementButtons(true) sets the Set/Clear pair again from RefOffset.
        /// </summary>
        public void SetRef(Label lbDist, Button btClear, Button btSet, ref string ResultLine, int ID)
        {
            string Msg = "";

            EnDisableMeasurementButtons(false);
            MeasType = EnMeasType.Ref;

            if (SetReference(ID, ref Msg))
            {
                WriteDist(ref lbDist, 0);
                // Passing RefOffset as both arguments makes FormatLine print 0.0 followed by the
                // reference: " 12:00:05     0.0  1234.7".
                ResultLine = FormatLine(DateTime.Now, Cfg.distInfos[ID - 1].RefOffset, Cfg.distInfos[ID - 1].RefOffset);

                btClear.Enabled = true;
                btSet.Enabled = false;
            }
            else
            {
                lbDist.Text = "-";
                lbStatusLine.Text = ResMsg.GetString("ModuleText") + ID + ": " + Msg;
                ResultLine = FormatMsg(DateTime.Now, Msg);

            }
            WriteResult();
            EnDisableMeasurementButtons(true);
        }

        /// <summary>
        /// Formats with "##,##0", a whole number with the current culture's group separators:
        /// 12345.6 becomes "12,346" under an English culture.
        /// </summary>
        public void WriteDist(ref Label lb, double Dist)
        {
            string formatstring = "{0:##,##0}";
            lb.Text = string.Format(formatstring, Dist);
        }

        /// <summary>
        /// Same "##,##0" format as WriteDist, returned as text for the tracking display.
        /// </summary>
        private string FormatDistValue(double Dist)
        {
            string formatstring = "{0:##,##0}";
            return string.Format(formatstring, Dist);
        }

        /// <summary>
        /// Sends "o" for "ON" or "c" for "OFF" to module ID. Any other value sends nothing, leaves
        /// NumRx at 0, and so shows the no-answer message. An error reply is shown in the status
        /// line; other replies are not examined.
        /// </summary>
        public void Pointing(int ID, string OnOff)
        {
            string Answer = "";
            int NumRx = 0;
            string AnswerError = "";

            if (OnOff == "ON")
            {
                NumRx = GetAnswer("s" + Convert.ToString(ID) + "o", out Answer, AnswerTimeOut);
            }

            if (OnOff == "OFF")
            {
                NumRx = GetAnswer("s" + Convert.ToString(ID) + "c", out Answer, AnswerTimeOut);
            }

            if ((NumRx) == 0)
            {
                lbStatusLine.Text = ResMsg.GetString("NoAnswer");
                return;
            }
            else if (NumRx == 1)
            {
                if (EvalReadBufError(Answer, ref AnswerError))
                {
                    lbStatusLine.Text = WriteErrorCode(AnswerError, ID);
                    return;
                }
            }
        }

        private void btClearStatus_Click(System.Object sender, System.EventArgs e)
        {
            this.lbStatusLine.Text = ("");
        }

        private void WriteConfigFile(string FileName)
        {
            try
            {
                StreamWriter sw = new StreamWriter(FileName, true);

            }
            catch (InvalidCastException ex)
            {
                MessageBox.Show(ResMsg.GetString("FormatCheck_Line1"), ResMsg.GetString("FormatCheck_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Reads the configuration file into Cfg, then shows it in the controls.
        /// </summary>
        private void GetConfiguration()
        {
            Cfg.ReadConfigFile();
            UpdateDisplayConfig();
        }

        /// <summary>
        /// Copies the configuration into the controls. Startup is forced to true meanwhile, so the
        /// change events fired by setting the controls do not save the configuration back, and its
        /// previous value is restored at the end. The saved port is selected if it is still listed;
        /// otherwise the first entry is selected, and ActivePort follows it or becomes -1 for the
        /// placeholder.
        /// </summary>
        private void UpdateDisplayConfig()
        {
            bool RefOffsetIsNull;
            bool Startup_bak = Startup;
            Startup = true;

            nUDSampleTime.Text = Cfg.SampleTime.ToString();
            cbTracking.Checked = Cfg.Tracking;
            // The NumericUpDown Value setter throws if the stored limit is outside the control's
            // range, whose Maximum the designer sets to 500000.
            nudMaxDeltaDistance.Value = Convert.ToDecimal(Cfg.MaxDeltaValue);
            // "COM" plus -1 is never in the list, so with no port the first entry is chosen.
            int PortIndex = cbPort.FindStringExact("COM" + ActivePort);
            if (PortIndex == -1)
            {
                this.cbPort.SelectedIndex = 0;
                if (cbPort.Text == "No port")
                {
                    ActivePort = (-1);
                }
                else
                {
                    string zwPort = cbPort.Text;
                    ActivePort = int.Parse(zwPort.Substring(3));
                }
            }
            else
            {
                this.cbPort.SelectedIndex = PortIndex;
            }
            
            gbSensor[0].Enabled = Cfg.distInfos[0].SensorEnabled;
            gbSensor[1].Enabled = Cfg.distInfos[1].SensorEnabled;
            gbSensor[2].Enabled = Cfg.distInfos[2].SensorEnabled;
            gbSensor[3].Enabled = Cfg.distInfos[3].SensorEnabled;

            gbSensor[0].lbInverted.Visible = Cfg.distInfos[0].Inverse;
            gbSensor[1].lbInverted.Visible = Cfg.distInfos[1].Inverse;
            gbSensor[2].lbInverted.Visible = Cfg.distInfos[2].Inverse;
            gbSensor[3].lbInverted.Visible = Cfg.distInfos[3].Inverse;
            
            RefOffsetIsNull = Cfg.distInfos[0].RefOffset == 0;
            gbSensor[0].btSetRef.Enabled = RefOffsetIsNull;
            gbSensor[0].btClrRef.Enabled = !RefOffsetIsNull;
            RefOffsetIsNull = Cfg.distInfos[1].RefOffset == 0;
            gbSensor[1].btSetRef.Enabled = RefOffsetIsNull;
            gbSensor[1].btClrRef.Enabled = !RefOffsetIsNull;
            RefOffsetIsNull = Cfg.distInfos[2].RefOffset == 0;
            gbSensor[2].btSetRef.Enabled = RefOffsetIsNull;
            gbSensor[2].btClrRef.Enabled = !RefOffsetIsNull;
            RefOffsetIsNull = Cfg.distInfos[3].RefOffset == 0;
            gbSensor[3].btSetRef.Enabled = RefOffsetIsNull;
            gbSensor[3].btClrRef.Enabled = !RefOffsetIsNull;

            Startup = Startup_bak;
        }

        /// <summary>
        /// Central guard against saving during start-up; the handlers that call Cfg.SaveConfigFile
        /// directly test Startup themselves.
        /// </summary>
        public void SaveConfigFile()
        {
            if (!Startup)
                Cfg.SaveConfigFile();
        }

        /// <summary>
        /// Writes one tracking line through the open writer sw. The line is " T ", then "r" when
        /// module 1 has a nonzero Offset, then the date of module 1's last reading as " dd.MM.yyyy
        /// ", then four columns of two spaces plus 28 characters: 3 + 1 + 12 + 4 × 30 = 136
        /// characters. Enabled modules are written from their stored reading or message, each with
        /// its own time; disabled ones use ResultLine, which is normally empty and so gives blank
        /// columns.
        /// </summary>
        private void WriteResult(ref StreamWriter sw)
        {
            string buf;
            short Points = 28;

            buf = " T ";

            if (Cfg.distInfos[0].Offset != 0)
                buf += "r";
            else
                buf += " ";

            buf += Cfg.distInfos[0].DateTime.ToString(" dd.MM.yyyy ");

            for (int i = 0; i <= 3; i++)
            {
                if (Cfg.distInfos[i].SensorEnabled)
                {
                    if (Cfg.distInfos[i].Msg == "")
                    {
                        // Padding with space35 and cutting at 28 fixes the column width: the 25
                        // characters of " 12:00:05  1034.7   200.0" get three trailing spaces.
                        buf += "  " + (FormatLine(Cfg.distInfos[i].DateTime, Cfg.distInfos[i].Dist, Cfg.distInfos[i].RefOffset) + space35).Substring(0, Points);
                    }
                    else
                    {
                        buf += "  " + (FormatMsg(Cfg.distInfos[i].DateTime, Cfg.distInfos[i].Msg) + space35).Substring(0, Points);
                    }
                }
                else
                {
                    buf += "  " + (ResultLine[i] + space35).Substring(0, Points);
                }
            }

            ResultLine[0] = "";
            ResultLine[1] = "";
            ResultLine[2] = "";
            ResultLine[3] = "";

            sw.WriteLine(buf);
            lineEntriesInTextFile++;
        }

        /// <summary>
        /// Appends one line for a single, reference or sampled measurement to Cfg.ResultFileFull,
        /// opening and closing a writer for that line. The layout matches the tracking line, with "
        /// M ", " R " or " C " taken from MeasType and today's date. All four columns come from
        /// ResultLine, which is then cleared so the next line starts blank.
        /// </summary>
        private void WriteResult()
        {
            bool SizeFileChanged = false;
            string ModeMeas = "";
            short Points = 28;

            Cfg.WriteResultFileHeader();
            // CheckFileSize is disabled
            if (!sizeFileOff)
            {
                Cfg.CheckFileSize(null, out SizeFileChanged);
            }

            switch (MeasType)
            {
                case EnMeasType.Meas:
                    ModeMeas = " M ";
                    break;

                case EnMeasType.Ref:
                    ModeMeas = " R ";
                    break;

                case EnMeasType.Cont:
                    ModeMeas = " C ";
                    break;
            }

            if (Cfg.distInfos[0].Offset != 0)
                ModeMeas += "r";
            else
                ModeMeas += " ";

            ModeMeas += DateTime.Now.ToString(" dd.MM.yyyy ");

            ModeMeas += "  " + (ResultLine[0] + space35).Substring(0, Points);
            ModeMeas += "  " + (ResultLine[1] + space35).Substring(0, Points);
            ModeMeas += "  " + (ResultLine[2] + space35).Substring(0, Points);
            ModeMeas += "  " + (ResultLine[3] + space35).Substring(0, Points);

            ResultLine[0] = "";
            ResultLine[1] = "";
            ResultLine[2] = "";
            ResultLine[3] = "";

            StreamWriter sw2 = new StreamWriter(Cfg.ResultFileFull, true);
            sw2.WriteLine(ModeMeas);
            lineEntriesInTextFile++;
            sw2.Close();

        }

        /// <summary>
        /// Builds a short column from a message: the time, followed by the four characters starting
        /// at the first "E" if the message contains one, or by "   E999" if it contains "Keine";
        /// otherwise the time alone. The three appended spaces keep Substring in range when the "E"
        /// is near the end. "E234" at 12:00:05 gives " 12:00:05   E234".
        /// </summary>
        private string FormatMsg(DateTime DT, string Msg)
        {
            string Result;

            Result = DT.ToString(" HH:mm:ss");
            Msg += "   ";

            if (Msg.IndexOf("E") >= 0)
            {
                Result += "   " + Msg.Substring(Msg.IndexOf("E"), 4);
            }
            else if (Msg.IndexOf("Keine") >= 0)
            {
                Result += "   E999";
            }

            return Result;
        }

        /// <summary>
        /// Time, then the difference and the reference, each right-aligned in 7 characters with one
        /// decimal: Dist 1234.7 and Ref 200 at 12:00:05 give " 12:00:05  1034.7   200.0", 25
        /// characters, with the decimal symbol set by the culture.
        /// </summary>
        private string FormatLine(DateTime DT, double Dist, double Ref)
        {
            return DT.ToString(" HH:mm:ss") + string.Format(" {0,7:0.0} {1,7:0.0}", (Dist - Ref), (Ref));
        }

        /// <summary>
        /// Shows the configuration dialog modally, disposes it, then refreshes the controls from
        /// Cfg.
        /// </summary>
        private void mnuCfg_Click(System.Object sender, System.EventArgs e)
        {
            formConfig = new frmConfig();
            formConfig.SetMain(this);
            formConfig.ShowDialog(this);
            formConfig.Dispose();
            UpdateDisplayConfig();
        }
        
        /// <summary>
        /// Both Validated and ValueChanged lead here, so the limit is picked up whether it was
        /// changed with the arrows or by typing. Once DOM_Set is true, each change also resets the
        /// output with SetDO1(1, false).
        /// </summary>
        private void nudMaxDeltaDistance_Validated(System.Object sender, System.EventArgs e)
        {
            UpdateMaxDeltaDistance();
            if (DOM_Set)
                SetDO1(1, false);
        }

        /// <summary>
        /// Also fires when UpdateDisplayConfig sets the value while loading; Startup is true then,
        /// so nothing is saved.
        /// </summary>
        private void nudMaxDeltaDistance_ValueChanged(System.Object sender, System.EventArgs e)
        {
            UpdateMaxDeltaDistance();
            if (DOM_Set)
                SetDO1(1, false);
        }

        /// <summary>
        /// During start-up the signal box is set to gray. Later, a changed control value is copied
        /// into Cfg.MaxDeltaValue, and a limit of 0, which makes CheckMaxDeltaDistance return at
        /// once, also turns the box gray. The final save is skipped while Startup is true.
        /// </summary>
        private void UpdateMaxDeltaDistance()
        {
            if (Startup)
            {
                this.tbSignal.BackColor = System.Drawing.Color.Gray;
            }
            else
            {
                if (Cfg.MaxDeltaValue != (double)nudMaxDeltaDistance.Value)
                {
                    Cfg.MaxDeltaValue = (double)nudMaxDeltaDistance.Value;
                    if (nudMaxDeltaDistance.Value == 0)
                        this.tbSignal.BackColor = System.Drawing.Color.Gray;
                }
            }
            SaveConfigFile();
        }

        /// <summary>
        /// Tracking mode does not use the sample time, so that control is disabled while tracking
        /// is checked. The mode is stored in Cfg and saved, except during start-up.
        /// </summary>
        private void cbTracking_CheckedChanged(object sender, EventArgs e)
        {
            this.nUDSampleTime.Enabled = !this.cbTracking.Checked;
            Cfg.Tracking = this.cbTracking.Checked;
            if (!Startup)
            {
                Cfg.SaveConfigFile();
            }
        }

        private delegate void SetTextCallback(string text);
        /// <summary>
        /// Sets the status text from any thread. When called from the tracking reader thread, it
        /// calls itself again on the UI thread through Invoke, which waits until the label has been
        /// set.
        /// </summary>
        private void SetStatusLine(string text)
        {
            if (this.lbStatusLine.InvokeRequired)
            {
                SetTextCallback d = new SetTextCallback(SetStatusLine);
                this.Invoke(d, new object[] { text });
            }
            else
            {
                this.lbStatusLine.Text = text;
            }
        }

        /// <summary>
        /// Sends Command and waits for one CRLF-terminated reply, polling MyRS232.TestTerm every 10
        /// ms for up to TimeOut steps; with TimeOut 400 that is at least about 4 seconds. On
        /// success Answer holds the line, the receive buffer is emptied, and 1 is returned. On
        /// timeout, an empty line or any exception it returns 0 with Answer empty.
        /// </summary>
        public int GetAnswer(string Command, out string Answer, int TimeOut)
        {
            int AnswerLength = 0;
            Answer = "";

            try
            {
                WriteComm(Command, true);

                //-------Rx from PolyDist
                string zw;
                string zw2;
                int Cnt = 0;
                // Application.DoEvents handles button clicks and timer ticks inside this wait, so
                // other handlers can run while a reply is pending.
                while (Cnt < TimeOut && !MyRS232.TestTerm("\r\n"))
                {
                    Thread.Sleep(10);
                    Application.DoEvents();
                    Cnt++;
                }

                if (Cnt >= TimeOut)
                {
                    AnswerLength = 0;
                }
                else
                {
                    MyRS232.GetBufferContent(out zw2);
                    MyRS232.GetString(out zw, "\r\n");
                    if (zw != "")
                    {
                        AnswerLength = 1;
                        Answer = zw;
                        MyRS232.ClearBuffer();
                    }
                }
            }
            catch (Exception ex)
            {

            }
            return AnswerLength;
        }

        /// <summary>
        /// Empties the receive buffer before sending so that a leftover line is not read as the
        /// reply to this command, then sends Cmd with a CRLF terminator.
        /// </summary>
        public void WriteComm(string Cmd, bool WriteStatusSent)
        {
            try
            {
                MyRS232.ClearBuffer();
                MyRS232.SendString(Cmd, "\r\n");
                Application.DoEvents();
            }
            catch (Exception ex)
            {

            }

        }

        private void tmrReadCommPort_Tick(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Rebuilds the port list with the same numeric-order padding as Init. After the items are
        /// cleared no entry is selected, so setting SelectedIndex fires
        /// cbPort_SelectedIndexChanged. If the current port is still listed it is reselected and
        /// the handler sees no change. Otherwise the first port is selected and the handler opens
        /// it; with no ports, the placeholder is selected and the port is closed.
        /// </summary>
        private void btRefreshCom_Click(object sender, EventArgs e)
        {
            List<PortInfo> ports = FindComPorts();

            string[] ArrPorts = new string[ports.Count];
            int pos = 0;
            foreach (var item in ports)
            {
                ArrPorts[pos] = item.Name;
                pos++;
            }

            int PortIndex;
            string zwPort;

            PortIndex = 0;

            if (ArrPorts.Length != 0)
            {
                for (int i = 0; i < ArrPorts.Length; i++)
                {
                    if (int.Parse(ArrPorts[i].Substring(3)) < 10)
                    {
                        ArrPorts[i] = "COM " + int.Parse(ArrPorts[i].Substring(3));
                    }
                }
                Array.Sort(ArrPorts);
                for (int i = 0; i < ArrPorts.Length; i++)
                {
                    if (int.Parse(ArrPorts[i].Substring(3)) < 10)
                    {
                        ArrPorts[i] = "COM" + int.Parse(ArrPorts[i].Substring(3));
                    }
                }
            }

            cbPort.Items.Clear();

            if (ArrPorts.Length >= 1)
            {
                foreach (string Port in ArrPorts)
                {
                    cbPort.Items.Add(Port);
                }
            }
            else
            {
                cbPort.Items.Add("No port");
            }

            PortIndex = cbPort.FindStringExact("COM" + ActivePort);
            if (PortIndex != -1)
            {
                cbPort.SelectedIndex = PortIndex;
            }
            else
            {

                if (cbPort.FindStringExact("No port") == -1)
                {
                    cbPort.SelectedIndex = 0;
                    zwPort = cbPort.Text;
                    zwPort = zwPort.Substring(3);
                    ActivePort = int.Parse(zwPort);
                }
                else
                {
                    ActivePort = -1;
                    cbPort.SelectedIndex = cbPort.FindStringExact("No port");
                    MyRS232.Close();
                }
            }
        }

        /// <summary>
        /// Stores the sample time in Cfg as a whole number and saves it, except during start-up.
        /// Convert.ToInt32 on a decimal rounds to the nearest integer with ties to even, so 1.4 is
        /// stored as 1 and 2.5 as 2. btStartTimedMeasurement_Click reads the control's text, not
        /// this stored value.
        /// </summary>
        private void nUDSampleTime_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                int TmpValue = Convert.ToInt32(nUDSampleTime.Value);
                if (!Startup)
                {
                    Cfg.SampleTime = TmpValue;
                    Cfg.SaveConfigFile();
                }
            }
            catch (InvalidCastException ex)
            {}
        }
        protected override void Dispose(bool disposing)
        {
            MyRS232.Dispose();
            MyRS232.Close();
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
