/*
 * Keeps the program's settings and the per-sensor records for four sensors, persists them to a
 * line-based config file, and names and rotates the text result file. The constructor creates the
 * four records and a first timestamped result name. SetMain must be called before any method that
 * uses the main form's counters and limits, which are shared with frmMain. ReadConfigFile reads
 * the settings back in the exact order SaveConfigFile writes them. CheckFileSize starts a new
 * result file once the size or line limit is reached.
 */
namespace PolyDist {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Resources;
    using System.Threading;

    /// <summary>
    /// Settings and sensor state shared with frmMain through RefMain, which holds the file limits,
    /// line counters, port and program type.
    /// </summary>
    public  class C_Cfg {
        /// <summary>
        /// Null until SetMain runs, so CheckFileSize, MeasDataInit, ReadConfigFile, SaveConfigFile
        /// and WriteResultFileHeader throw a NullReferenceException before then.
        /// </summary>
        private  frmMain RefMain;
        public void SetMain(frmMain FrmMain) {
            this.RefMain = FrmMain;
        }
        
        private  string ActualCultureInfo;
        public  string CfgFileName = (Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\PolyDistCfg.pcg");
        private const string CfgFileVersion = "V2.0.4";
        /// <summary>
        /// The constructor creates exactly four entries, and every loop here indexes 0 to 3, so the
        /// list must keep that count.
        /// </summary>
        public  List<DistInfo> distInfos = new List<DistInfo>();
        private const double DLSA_Length = 150.0;
        public  bool HideLogo;
        public  string ResultFileFull;
        public  string ResultFileName = "ResultPolyDist";
        public  string ResultFilePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        public  int SampleTime;
        public  bool Tracking;
        public  double MaxDeltaValue;

        public C_Cfg(string ActualCultureInfoI) {
            this.ActualCultureInfo = ActualCultureInfoI;
            for (int i = 0; i < 4; i++) {
                this.distInfos.Add(new DistInfo());
            }
            // Combines path, backslash, base name, underscore, timestamp and ".txt", so the
            // defaults give "<Personal>\ResultPolyDist_<timestamp>.txt".
            this.ResultFileFull = (((this.ResultFilePath + @"\") + this.ResultFileName) + "_" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_sss")) + ".txt";
        }

        /// <summary>
        /// Uses the size limit only when lineEntries is zero, and otherwise the line limit;
        /// trackingSW tells the caller that sw was closed and must be reopened on the new
        /// ResultFileFull.
        /// </summary>
        public void CheckFileSize(StreamWriter sw, out bool trackingSW) {
            trackingSW = false;
            FileInfo info = new FileInfo(this.ResultFileFull);
            // FileInfo.Length throws FileNotFoundException when the file is missing, so the
            // current result file must already exist, for example from WriteResultFileHeader.
            long length = info.Length;
            if (this.RefMain.lineEntries == 0L) {
                if (length >= this.RefMain.sizeFileKB) {
                    // The caller's writer is closed only for a timed measurement with tracking
                    // checked; otherwise it stays open and trackingSW stays false.
                    if (this.RefMain.TimedMeas && this.RefMain.cbTracking.Checked && (sw != null)) {
                        sw.Close();
                        trackingSW = true;
                    }
                    // The new name carries the time to the second, so two rotations within one
                    // second produce the same name, and the StreamWriter below appends to that
                    // file rather than overwrite it.
                    this.ResultFileFull = (((this.ResultFilePath + @"\") + this.ResultFileName) + "_" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_sss")) + ".txt";
                    StreamWriter writer = new StreamWriter(this.ResultFileFull, true);
                    writer.WriteLine("                   Sensor1                       Sensor2                       Sensor3                       Sensor4");
                    writer.WriteLine("Type Date          Time        Dist     Ref      Time        Dist     Ref      Time        Dist     Ref      Time        Dist     Ref");
                    writer.Close();
                    // Resetting the counter restarts the line count for the new file.
                    this.RefMain.lineEntriesInTextFile = 0L;
                }
            } else if (this.RefMain.lineEntriesInTextFile >= this.RefMain.lineEntries) {
                if (this.RefMain.TimedMeas && this.RefMain.cbTracking.Checked && (sw != null)) {
                    sw.Close();
                    trackingSW = true;
                }
                this.ResultFileFull = (((this.ResultFilePath + @"\") + this.ResultFileName) + "_" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_sss")) + ".txt";
                StreamWriter writer2 = new StreamWriter(this.ResultFileFull, true);
                writer2.WriteLine("                   Sensor1                       Sensor2                       Sensor3                       Sensor4");
                writer2.WriteLine("Type Date          Time        Dist     Ref      Time        Dist     Ref      Time        Dist     Ref      Time        Dist     Ref");
                writer2.Close();
                this.RefMain.lineEntriesInTextFile = 0L;
            }
        }

        /// <summary>
        /// Restores defaults: under program type "Modell" only sensors 1 and 2 are enabled and
        /// sensors 3 and 4 are disabled; every other field is reset the same way for all four.
        /// </summary>
        public void MeasDataInit() {
            this.SampleTime = 1;
            this.Tracking = false;
            this.MaxDeltaValue = 0.0;
            if (this.RefMain.ProgramTyp != "Modell") {
                for (int i = 0; i < 4; i++) {
                    this.distInfos[i].SensorEnabled = true;
                    this.distInfos[i].Dist = 0.0;
                    this.distInfos[i].RefOffset = 0.0;
                    this.distInfos[i].Offset = 0.0;
                    this.distInfos[i].Inverse = false;
                    this.distInfos[i].Result = "";
                    this.distInfos[i].Msg = "";
                    this.distInfos[i].Err = false;
                    this.distInfos[i].DateTime = DateTime.Now;
                    this.distInfos[i].OutOfRange = false;
                }
            } else {
                for (int j = 0; j < 2; j++) {
                    this.distInfos[j].SensorEnabled = true;
                    this.distInfos[j].Dist = 0.0;
                    this.distInfos[j].RefOffset = 0.0;
                    this.distInfos[j].Offset = 0.0;
                    this.distInfos[j].Inverse = false;
                    this.distInfos[j].Result = "";
                    this.distInfos[j].Msg = "";
                    this.distInfos[j].Err = false;
                    this.distInfos[j].DateTime = DateTime.Now;
                    this.distInfos[j].OutOfRange = false;
                }
                for (int k = 2; k < 4; k++) {
                    this.distInfos[k].SensorEnabled = false;
                    this.distInfos[k].Dist = 0.0;
                    this.distInfos[k].RefOffset = 0.0;
                    this.distInfos[k].Offset = 0.0;
                    this.distInfos[k].Inverse = false;
                    this.distInfos[k].Result = "";
                    this.distInfos[k].Msg = "";
                    this.distInfos[k].Err = false;
                    this.distInfos[k].DateTime = DateTime.Now;
                    this.distInfos[k].OutOfRange = false;
                }
            }
        }

        /// <summary>
        /// Parses nothing unless the first line matches CfgFileVersion exactly; each ReadLine below
        /// must mirror a WriteLine in SaveConfigFile in the same position.
        /// </summary>
        public void ReadConfigFile() {
            bool configRead = false;
            if (File.Exists(this.CfgFileName)) {
                TextReader reader = new StreamReader(this.CfgFileName);
                // The caller's culture name is kept so the finally block can restore it.
                string name = Thread.CurrentThread.CurrentCulture.ToString();
                try {
                    if (reader.ReadLine() == CfgFileVersion) {
                        // The file is read under the same fixed culture SaveConfigFile writes it
                        // with, so numbers, booleans and dates parse regardless of the user's
                        // culture.
                        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-CH");
                        this.ResultFileFull = reader.ReadLine();
                        this.ResultFileName = reader.ReadLine();
                        // Only the directory of the stored full name is kept; the next line builds
                        // a fresh timestamped name, so each start writes to a new result file.
                        this.ResultFilePath = Path.GetDirectoryName(this.ResultFileFull);
                        this.ResultFileFull = (((this.ResultFilePath + @"\") + this.ResultFileName) + "_" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_sss")) + ".txt";
                        this.SampleTime = int.Parse(reader.ReadLine());
                        this.Tracking = bool.Parse(reader.ReadLine());
                        this.MaxDeltaValue = double.Parse(reader.ReadLine());
                        this.RefMain.ActivePort = int.Parse(reader.ReadLine());
                        for (int i = 0; i < 4; i++) {
                            this.distInfos[i].SensorEnabled = bool.Parse(reader.ReadLine());
                            this.distInfos[i].Dist = double.Parse(reader.ReadLine());
                            this.distInfos[i].RefOffset = double.Parse(reader.ReadLine());
                            this.distInfos[i].Offset = double.Parse(reader.ReadLine());
                            this.distInfos[i].Inverse = bool.Parse(reader.ReadLine());
                            this.distInfos[i].Result = reader.ReadLine();
                            this.distInfos[i].Msg = reader.ReadLine();
                            this.distInfos[i].DateTime = DateTime.Parse(reader.ReadLine());
                            // Normalizes Offset to one of two values, the same two that
                            // SetAllOffsetToBack and SetAllOffsetToFront set: a stored 37.5
                            // becomes 150.0, and 0 stays 0.
                            if (this.distInfos[i].Offset != 0.0) {
                                this.distInfos[i].Offset = DLSA_Length;
                            } else {
                                this.distInfos[i].Offset = 0.0;
                            }
                        }
                        // configRead is set before the last two fields are read, so a parse failure
                        // on them escapes as an exception instead of triggering the reset below.
                        configRead = true;
                        this.RefMain.sizeFileKB = long.Parse(reader.ReadLine());
                        this.RefMain.lineEntries = long.Parse(reader.ReadLine());
                        // sizeFileOff is only ever cleared here; when both limits are zero it
                        // keeps whatever value frmMain gave it.
                        if ((this.RefMain.sizeFileKB != 0L) || (this.RefMain.lineEntries != 0L)) {
                            this.RefMain.sizeFileOff = false;
                        }
                    }
                } finally {
                    // Runs even when a Parse call throws, so the thread's culture comes back and
                    // the reader is closed before the exception leaves this method.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
                    reader.Close();
                }
            }
            // The try has no catch, so this reset runs only when the file is missing or its
            // version line differs; the defaults are then written back over the old file.
            if (!configRead) {
                this.MeasDataInit();
                this.SaveConfigFile();
            }
        }

        /// <summary>
        /// Overwrites the config file in the order ReadConfigFile expects; Err and OutOfRange are
        /// not written, so after a read they keep their earlier values.
        /// </summary>
        public void SaveConfigFile() {
            TextWriter writer = new StreamWriter(this.CfgFileName);
            string name = Thread.CurrentThread.CurrentCulture.ToString();
            // Each value is turned into text during its WriteLine, so switching the culture back
            // before Close does not change what is written.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-CH");
            writer.WriteLine(CfgFileVersion);
            writer.WriteLine(this.ResultFileFull);
            writer.WriteLine(this.ResultFileName);
            writer.WriteLine(this.SampleTime);
            writer.WriteLine(this.Tracking);
            writer.WriteLine(this.MaxDeltaValue);
            writer.WriteLine(this.RefMain.ActivePort);
            for (int i = 0; i < 4; i++) {
                writer.WriteLine(this.distInfos[i].SensorEnabled);
                writer.WriteLine(this.distInfos[i].Dist);
                writer.WriteLine(this.distInfos[i].RefOffset);
                writer.WriteLine(this.distInfos[i].Offset);
                writer.WriteLine(this.distInfos[i].Inverse);
                writer.WriteLine(this.distInfos[i].Result);
                writer.WriteLine(this.distInfos[i].Msg);
                writer.WriteLine(this.distInfos[i].DateTime);
            }
            writer.WriteLine(this.RefMain.sizeFileKB);
            writer.WriteLine(this.RefMain.lineEntries);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
            writer.Close();
        }

        /// <summary>
        /// Puts every sensor's Offset at DLSA_Length, the nonzero value ReadConfigFile keeps for a
        /// nonzero stored offset.
        /// </summary>
        public void SetAllOffsetToBack() {
            for (int i = 0; i < 4; i++) {
                this.distInfos[i].Offset = DLSA_Length;
            }
        }

        /// <summary>
        /// Puts every sensor's Offset at zero, the value ReadConfigFile keeps for a zero stored
        /// offset.
        /// </summary>
        public void SetAllOffsetToFront() {
            for (int i = 0; i < 4; i++) {
                this.distInfos[i].Offset = 0.0;
            }
        }

        /// <summary>
        /// An existing file is left untouched and its line counter is not reset; only a new file
        /// gets the two header lines and a count of zero.
        /// </summary>
        public void WriteResultFileHeader() {
            if (!File.Exists(this.ResultFileFull)) {
                StreamWriter writer = new StreamWriter(this.ResultFileFull);
                writer.WriteLine("                   Sensor1                       Sensor2                       Sensor3                       Sensor4");
                writer.WriteLine("Type Date          Time        Dist     Ref      Time        Dist     Ref      Time        Dist     Ref      Time        Dist     Ref");
                writer.Close();
                this.RefMain.lineEntriesInTextFile = 0L;
            }
        }

        /// <summary>
        /// One sensor's state, persisted by SaveConfigFile except for Err and OutOfRange; the
        /// header lines give each sensor Time, Dist and Ref columns.
        /// </summary>
        public class DistInfo {
            public bool SensorEnabled;
            public double Dist;
            public double RefOffset;
            public double Offset;
            public bool Inverse;
            public string Result;
            public string Msg;
            public bool Err;
            public DateTime DateTime;
            public bool OutOfRange;
        }
    }
}
