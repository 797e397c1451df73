/*
 * Drives PolyDist's main form through its buttons, menus and settings dialog against modules given
 * as ID=VALUE pairs on a COM line. The tests check the displayed values, the status line, the
 * commands logged by the line, and the settings and result files. PolyDistRun pairs one line on
 * COM1 with a form whose files live in a fresh folder, so tests share no files. Its Restart closes
 * the form and opens a new one on the same settings file, which shows what is read back. Its
 * Dispose clears TimedMeas, closes the form and only then disposes the line.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using PolyDist;
using Xunit;

/// <summary>PolyDist on COM1 of the test run folder, its settings and results in a folder of its own.</summary>
sealed class PolyDistRun : IDisposable
{
    public readonly SensorLine Line;
    public readonly string Dir;
    public frmMain Form;

    /// <summary>
    /// The line is opened before the form, so the form finds COM1 when it lists and opens ports at
    /// start.
    /// </summary>
    public PolyDistRun(string modules)
    {
        Line = SensorLine.OnComPort(1, modules);
        // A new GUID-named folder under the run folder keeps each test's settings and results
        // apart.
        Dir = Path.Combine(SensorLine.RunDir, Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Dir);
        Form = Open();
    }

    /// <summary>A new start of the program on the same settings file.</summary>
    public frmMain Open()
    {
        frmMain form = new frmMain();
        form.Cfg.CfgFileName = Path.Combine(Dir, "PolyDistCfg.pcg");
        form.Cfg.ResultFilePath = Dir;
        form.Cfg.ResultFileFull = Path.Combine(Dir, "ResultPolyDist.txt");
        form.Show();
        Ui.Wait(200);
        return form;
    }

    public void Restart()
    {
        Form.Close();
        Form.Dispose();
        Form = Open();
    }

    /// <summary>
    /// Controls are looked up by the name sensorControlN, the same name SensorControl.SetMain takes
    /// the sensor number from.
    /// </summary>
    public SensorControl Sensor(int id) { return Ui.Get<SensorControl>(Form, "sensorControl" + id); }
    public string Status { get { return Ui.Get<Label>(Form, "lbStatusLine").Text; } }
    /// <summary>
    /// Both properties read the file again on each use, so they see what the form saved last.
    /// </summary>
    public string[] ConfigLines { get { return File.ReadAllLines(Form.Cfg.CfgFileName); } }
    public string Results { get { return File.ReadAllText(Form.Cfg.ResultFileFull); } }

    /// <summary>Only sensors 1 and 2 stay enabled, as the settings dialog would leave them.</summary>
    public void TwoSensors()
    {
        // distInfos is zero-based, so indexes 2 and 3 are sensors 3 and 4.
        Form.Cfg.distInfos[2].SensorEnabled = false;
        Form.Cfg.distInfos[3].SensorEnabled = false;
    }

    /// <summary>Clicks Start, and Stop after ms; the run's loop pumps the messages meanwhile.</summary>
    public void Run(int ms)
    {
        // Stop is scheduled before Start is clicked, because Start's click runs the measuring loop
        // inside PerformClick, and the scheduled Stop is what ends it.
        Ui.After(ms, () => Ui.Get<Button>(Form, "btStopTimedMeasurement").PerformClick());
        Ui.Get<Button>(Form, "btStartTimedMeasurement").PerformClick();
    }

    public void Dispose()
    {
        // TimedMeas is cleared before Close, since while it is set the form refuses to exit, as
        // the last test shows for the exit menu.
        Form.TimedMeas = false;
        Form.Close();
        Form.Dispose();
        Line.Dispose();
    }
}

public class PolyDistTests
{
    static bool PortOpen(frmMain form)
    {
        // The strings RS232Port, PortControl and _serialPort name the path from MyRS232 down to
        // the SerialPort checked here, so renaming any of them in the library breaks this check.
        object rs232 = Ui.Get<object>(form.MyRS232, "RS232Port");
        return Ui.Get<SerialPort>(Ui.Get<object>(rs232, "PortControl"), "_serialPort").IsOpen;
    }

    [Fact]
    public void StartCreatesTheSettingsListsThePortsAndReadsTheSettingsBack()
    {
        using (PolyDistRun run = new PolyDistRun("1=1000.0"))
        {
            // The folder starts empty, so this checks that the first start wrote a settings file
            // whose first line is the version string.
            Assert.Equal("V2.0.4", run.ConfigLines[0]);
            ComboBox ports = Ui.Get<ComboBox>(run.Form, "cbPort");
            // With only COM1's line up, the list has one entry, and the form picks port 1 and
            // opens it.
            Assert.Equal(new object[] { "COM1" }, ports.Items.Cast<object>().ToArray());
            Assert.Equal(1, run.Form.ActivePort);
            Assert.True(PortOpen(run.Form));

            Ui.Get<CheckBox>(run.Form, "cbTracking").Checked = true;
            // Checking the box alone must save the choice, since Restart builds a new form that
            // reads the file.
            run.Restart();
            Assert.True(run.Form.Cfg.Tracking);
            Assert.True(Ui.Get<CheckBox>(run.Form, "cbTracking").Checked);

            // The Modell variant's defaults keep sensors 1 and 2 only.
            run.Form.ProgramTyp = "Modell";
            run.Form.Cfg.MeasDataInit();
            Assert.Equal(new[] { true, true, false, false }, run.Form.Cfg.distInfos.Select(d => d.SensorEnabled).ToArray());
        }
    }

    [Fact]
    public void AnUnknownCultureArgumentIsAnsweredBeforeTheProgramStarts()
    {
        CultureInfo ui = Thread.CurrentThread.CurrentUICulture;
        using (SensorLine line = SensorLine.OnComPort(1, "1=1000.0"))
        {
            // Program.Main is private and static, so it is called by reflection with the culture
            // code as its only argument.
            MethodInfo main = typeof(frmMain).Assembly.GetType("PolyDist.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            foreach (string culture in new[] { "qq-QQ", "de" })
            {
                string message = null;
                bool started = false;
                Ui.Answering(form =>
                {
                    // For qq-QQ, the main form counts as started only after the error box was
                    // seen. For de, it must start with no box at all. Any other form is taken as
                    // the message box.
                    if (form is frmMain) { started = message != null || culture == "de"; form.Close(); }
                    else { message = Ui.MessageText(form); form.Close(); }
                }, () => main.Invoke(null, new object[] { new[] { culture } }));
                Assert.True(started);
                Assert.Equal(culture == "de" ? null : "Given culture code qq-QQ does not exist.", message);
            }
        }
        // The UI culture saved at the start is put back, so later tests are not left with the one
        // the run under de may have set.
        Thread.CurrentThread.CurrentUICulture = ui;
    }

    [Fact]
    public void SingleMeasurementShowsTheValueAndWritesAnMLine()
    {
        using (PolyDistRun run = new PolyDistRun("1=1000.0 2=1002.5"))
        {
            run.Sensor(1).btStartDist.PerformClick();
            run.Sensor(2).btStartDist.PerformClick();
            // The display uses the {0:##,##0} format of the current culture, whereas Dist keeps
            // the raw 1002.5.
            Assert.Equal(string.Format("{0:##,##0}", 1000.0), run.Sensor(1).lbDist.Text);
            Assert.Equal(1002.5, run.Form.Cfg.distInfos[1].Dist);
            // An M line holds the date, the time, the value 1000.0 and a reference offset of 0.0.
            Assert.Matches(@" M   \d\d\.\d\d\.\d{4}    \d\d:\d\d:\d\d  1000\.0     0\.0  ", run.Results);
            Assert.Contains("1002.5     0.0", run.Results);
        }
    }

    [Fact]
    public void MeasurementErrorsShowTheModuleAndTheErrorText()
    {
        using (PolyDistRun run = new PolyDistRun("1=E255 2=E265 3=E301"))
        {
            run.Sensor(1).btStartDist.PerformClick();
            Assert.Equal("Module Ref. :1: E255 - Unknown error", run.Status);
            Assert.Equal("-", run.Sensor(1).lbDist.Text);
            run.Sensor(2).btStartDist.PerformClick();
            Assert.Equal("Module Ref. :2: E265 - Measurement error of the module", run.Status);
            run.Sensor(3).btStartDist.PerformClick();
            Assert.Equal("Module Ref. :3: E301 - Hardware error of the module", run.Status);
            Assert.Contains("E301", run.Results);
            // No module 4 was given, so it stays silent, and only the status reports No Answer.
            run.Sensor(4).btStartDist.PerformClick();
            Assert.Equal("Module Ref. :4: No Answer", run.Status);
        }
    }

    [Fact]
    public void SetAndClearReferenceAreShownSavedAndLogged()
    {
        using (PolyDistRun run = new PolyDistRun("1=1000.0"))
        {
            SensorControl sensor = run.Sensor(1);
            // Setting the reference takes the current 1000.0 as the offset, so the display reads 0
            // and ConfigLines[9] holds 1000. The R line logs 0.0 measured against the offset
            // 1000.0.
            sensor.btSetRef.PerformClick();
            Assert.Equal("0", sensor.lbDist.Text);
            Assert.Equal("1000", run.ConfigLines[9]);
            Assert.Matches(@" R   \d\d\.\d\d\.\d{4}    \d\d:\d\d:\d\d     0\.0  1000\.0", run.Results);
            Assert.False(sensor.btSetRef.Enabled);
            Assert.True(sensor.btClrRef.Enabled);

            // Clearing resets the offset to 0, saves it at once and swaps which of the two buttons
            // is usable.
            sensor.btClrRef.PerformClick();
            Assert.Equal(0, run.Form.Cfg.distInfos[0].RefOffset);
            Assert.Equal("0", run.ConfigLines[9]);
            Assert.True(sensor.btSetRef.Enabled);
            Assert.False(sensor.btClrRef.Enabled);
        }
    }

    [Fact]
    public void LaserPointingGoesToItsOwnSensor()
    {
        using (PolyDistRun run = new PolyDistRun("1=1000.0 2=1002.5"))
        {
            run.Sensor(2).btPointingON.PerformClick();
            run.Sensor(2).btPointingOFF.PerformClick();
            // Laser on sends o and laser off sends c, each addressed with s2. A successful command
            // leaves the status empty.
            Assert.Contains("received: s2o", run.Line.Commands);
            Assert.Contains("received: s2c", run.Line.Commands);
            Assert.Equal("", run.Status);
            // Sensor 3 has no module, so its pointing command gets No Answer.
            run.Sensor(3).btPointingON.PerformClick();
            Assert.Equal("No Answer", run.Status);
        }
    }

    [Fact]
    public void TimedMeasurementWritesCLinesAtTheSampleTime()
    {
        using (PolyDistRun run = new PolyDistRun("1=1000.0 2=1002.5"))
        {
            run.TwoSensors();
            // One step up from the default gives a sample time of 2, which is saved at once in
            // ConfigLines[3].
            Ui.Get<NumericUpDown>(run.Form, "nUDSampleTime").UpButton();
            Assert.Equal(2, run.Form.Cfg.SampleTime);
            Assert.Equal("2", run.ConfigLines[3]);
            // A run of 4.5 s at a 2 s sample time gives one or two C lines, depending on where the
            // samples fall.
            run.Run(4500);
            int lines = Regex.Matches(run.Results, @" C   .*1000\.0.*1002\.5").Count;
            Assert.InRange(lines, 1, 2);
            Assert.Contains("received: s1DOM+1", run.Line.Commands);
            Assert.True(Ui.Get<Button>(run.Form, "btStartTimedMeasurement").Enabled);
        }
    }

    [Fact]
    public void TrackingWritesTLinesAndStartsANewFileAtTheLineLimit()
    {
        using (PolyDistRun run = new PolyDistRun("1=1000.0 2=1002.5"))
        {
            run.TwoSensors();
            string first = run.Form.Cfg.ResultFileFull;
            // A limit of 4 lines, with rotation on because sizeFileOff is false, makes the form
            // start a new result file after four T lines. The first file therefore holds exactly
            // 4, and ResultFileFull moves to a new name.
            run.Form.lineEntries = 4;
            run.Form.sizeFileOff = false;
            Ui.Get<CheckBox>(run.Form, "cbTracking").Checked = true;
            run.Run(2500);
            Assert.Contains("received: s1f+000", run.Line.Commands);
            Assert.Equal(4, Regex.Matches(File.ReadAllText(first), @" T   .*1000\.0.*1002\.5").Count);
            Assert.NotEqual(first, run.Form.Cfg.ResultFileFull);
            Assert.Contains(" T ", run.Results);

            // Sensor 2, enabled once the run has started, is not tracking and has no new value
            // (status 0); the new values of sensor 1 are still logged.
            run.Form.sizeFileOff = true;
            // Sensor 2 is disabled when the run starts and enabled 500 ms into it. The range 5 to
            // 30 allows for the uneven timing of a 2.5 s run.
            run.Form.Cfg.distInfos[1].SensorEnabled = false;
            Ui.After(500, () => run.Form.Cfg.distInfos[1].SensorEnabled = true);
            run.Run(2500);
            Assert.InRange(Regex.Matches(run.Results, @" T   .*1000\.0     0\.0 +\d\d:\d\d:\d\d +0\.0 +0\.0").Count, 5, 30);
        }
    }

    [Fact]
    public void ToleranceSignalFollowsTheSpreadAndSwitchesTheOutput()
    {
        using (PolyDistRun run = new PolyDistRun("1=1000.0 2=1002.5"))
        {
            run.TwoSensors();
            TextBox signal = Ui.Get<TextBox>(run.Form, "tbSignal");
            NumericUpDown max = Ui.Get<NumericUpDown>(run.Form, "nudMaxDeltaDistance");
            // A limit of 1, below the 2.5 spread between 1000.0 and 1002.5, gives red and sends
            // DO11 to module 1. A limit of 5 then gives green, sends DO12 and is saved in
            // ConfigLines[5].
            max.Value = 1;
            run.Run(1500);
            Assert.Equal(System.Drawing.Color.Red, signal.BackColor);
            Assert.Contains("received: s1DO11", run.Line.Commands);

            max.Value = 5;
            run.Run(1500);
            Assert.Equal(System.Drawing.Color.Green, signal.BackColor);
            Assert.Contains("received: s1DO12", run.Line.Commands);
            Assert.Equal("5", run.ConfigLines[5]);

            // Tracking checks the tolerance on the form's thread.
            max.Value = 1;
            Ui.Get<CheckBox>(run.Form, "cbTracking").Checked = true;
            // With the check on, any control access off the form's thread throws during this run,
            // and finally turns the check off again for the other tests.
            Control.CheckForIllegalCrossThreadCalls = true;
            try { run.Run(1500); }
            finally { Control.CheckForIllegalCrossThreadCalls = false; }
            Assert.Equal(System.Drawing.Color.Red, signal.BackColor);
            // Two DO11 commands in total, one from each red run.
            Assert.Equal(2, Regex.Matches(run.Line.Commands, "received: s1DO11").Count);
        }
    }

    [Fact]
    public void RefreshListsANewPortAndChoosingItOpensIt()
    {
        using (PolyDistRun run = new PolyDistRun("1=1000.0"))
        using (SensorLine second = SensorLine.OnComPort(2, "1=777.7"))
        {
            ComboBox ports = Ui.Get<ComboBox>(run.Form, "cbPort");
            // Refresh lists COM2, whose line was opened after the form started.
            Ui.Get<Button>(run.Form, "btRefreshCom").PerformClick();
            Assert.Equal(new object[] { "COM1", "COM2" }, ports.Items.Cast<object>().ToArray());
            // Choosing the second entry switches to COM2, so sensor 1 now reads that line's 777.7,
            // and port 2 is saved in ConfigLines[6].
            ports.SelectedIndex = 1;
            run.Sensor(1).btStartDist.PerformClick();
            Assert.Equal(777.7, run.Form.Cfg.distInfos[0].Dist);
            Assert.Equal("2", run.ConfigLines[6]);
        }
    }

    [Fact]
    public void SettingsDialogIsSavedAndReadBackOnTheNextStart()
    {
        using (PolyDistRun run = new PolyDistRun("1=1000.0"))
        {
            // Inside the dialog, sensor 3 is disabled, sensor 2 inverted, sensor 1 given the
            // reference -12.5, rbBack and the line limit of 7 chosen, and Set pressed. The Restart
            // that follows checks what the settings file kept.
            Ui.Answering(form =>
            {
                var sensors = Ui.Get<System.Collections.Generic.List<SensorConfig>>(form, "sensorConfig");
                sensors[2].cbMod.Checked = false;
                sensors[1].cbInvert.Checked = true;
                sensors[0].nud.Value = -12.5m;
                Ui.Get<RadioButton>(form, "rbBack").Checked = true;
                Ui.Get<CheckBox>(form, "cbLineSize").Checked = true;
                Ui.Get<TextBox>(form, "tbLineEntries").Text = "7";
                Ui.Get<Button>(form, "btSet").PerformClick();
            }, () => Ui.Get<MenuItem>(run.Form, "mnuCfg").PerformClick());

            run.Restart();
            Assert.False(run.Form.Cfg.distInfos[2].SensorEnabled);
            Assert.False(run.Sensor(3).Enabled);
            Assert.True(run.Form.Cfg.distInfos[1].Inverse);
            Assert.Equal(-12.5, run.Form.Cfg.distInfos[0].RefOffset);
            Assert.Equal(150.0, run.Form.Cfg.distInfos[0].Offset);
            // A line limit of 7 is read back, and sizeFileOff false means rotation is on.
            Assert.Equal(7, run.Form.lineEntries);
            Assert.False(run.Form.sizeFileOff);

            // A limit that is not a number turns rotation off, as an empty one does.
            foreach (string limit in new[] { "FileSize", "LineSize" })
            {
                Ui.Answering(form =>
                {
                    Ui.Get<CheckBox>(form, "cb" + limit).Checked = true;
                    // The line limit's box is tbLineEntries, not tbLineSize, hence the
                    // conditional.
                    Ui.Get<TextBox>(form, limit == "FileSize" ? "tbFileSize" : "tbLineEntries").Text = "7x";
                    Ui.Get<Button>(form, "btSet").PerformClick();
                }, () => Ui.Get<MenuItem>(run.Form, "mnuCfg").PerformClick());
                Assert.True(run.Form.sizeFileOff);
            }
        }
    }

    [Fact]
    public void AboutShowsTheAssemblyInfoAndExitIsRefusedDuringARun()
    {
        using (PolyDistRun run = new PolyDistRun("1=1000.0"))
        {
            string about = null;
            Ui.Answering(form => { about = Ui.Get<Label>(form, "lbInfo").Text; form.Close(); },
                () => Ui.Get<MenuItem>(run.Form, "mnuHelp").PerformClick());
            Assert.Equal("PolyDist\r\nVersion 2.0.4.0\r\nPolyDist\r\nCopyright © 2026", about);

            string refusal = null;
            // Setting TimedMeas stands for a running measurement without starting one, so exit is
            // refused with a message and the form stays visible.
            run.Form.TimedMeas = true;
            Ui.Answering(form => { refusal = Ui.MessageText(form); form.Close(); },
                () => Ui.Get<MenuItem>(run.Form, "mnuExit").PerformClick());
            Assert.Equal("Error close Application", refusal);
            Assert.True(run.Form.Visible);
            // Once the flag is cleared, the same menu item closes the form.
            run.Form.TimedMeas = false;
            Ui.Get<MenuItem>(run.Form, "mnuExit").PerformClick();
            Assert.False(run.Form.Visible);
        }
    }
}
