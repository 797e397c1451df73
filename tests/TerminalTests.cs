using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DLS_Utility;
using TerminalProgramm;
using Xunit;

/// <summary>The Terminal on COM1 of the test run folder.</summary>
sealed class TerminalRun : IDisposable
{
    public readonly SensorLine Line;
    public readonly Terminal Form;

    public TerminalRun(string modules)
    {
        // The COM1 link must exist before Connect opens the port; OnComPort polls for it up to 500
        // times 10 ms.
        Line = SensorLine.OnComPort(1, modules);
        Form = new Terminal(new string[0]);
        Form.Show();
        // Pumps messages so the shown form handles its pending work before the test acts on it.
        Ui.Wait(200);
    }

    public T Get<T>(string name) { return Ui.Get<T>(Form, name); }
    public TextBox Input { get { return Get<TextBox>("tBManCmdInput"); } }
    /// <summary>
    /// Every lvTrace row, including entries the form writes itself, such as the port-opening line
    /// checked in the port-settings test, not only typed commands.
    /// </summary>
    public string[] Sent { get { return Get<ListView>("lvTrace").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray(); } }
    public string[] Received { get { return Get<ListBox>("lbCom").Items.Cast<object>().Select(i => i.ToString()).ToArray(); } }

    public void Connect()
    {
        Get<Button>("btCheckConnect").PerformClick();
        Ui.Wait(200);
    }

    /// <summary>Types a command and presses Enter.</summary>
    public void Type(string command)
    {
        Input.Text = command;
        // Setting Text raises no key events, so the KeyPress handler is invoked directly with a
        // carriage return to act as Enter; the wait lets the reply reach the lists.
        Ui.Call(Form, "tBManCmdInput_KeyPress", Input, new KeyPressEventArgs('\r'));
        Ui.Wait(300);
    }

    public void Key(Keys key)
    {
        // No message pumping follows, so only what the KeyDown handler does synchronously is
        // visible to the caller.
        Ui.Call(Form, "tBManCmdInput_KeyDown", Input, new KeyEventArgs(key));
    }

    public void Dispose()
    {
        Form.Close();
        Line.Dispose();
    }
}

public class TerminalTests
{
    static readonly string CmdDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "DistanceLaser");
    static readonly string CmdFile = Path.Combine(CmdDir, "UsrCmds.bin");

    static string Commands(params string[] nameAndCommand)
    {
        // Each entry gets a \x07 after it, then \x07 pads to 20 fields, i.e. ten name/command
        // pairs for the ten buttons. Commands("Go", "s0g<exe>") yields "Go\x07s0g<exe>\x07" plus
        // 18 more \x07. More than 20 arguments make the padding count negative and the string
        // constructor throws.
        return string.Concat(nameAndCommand.Select(s => s + "\x07")) + new string('\x07', 20 - nameAndCommand.Length);
    }

    /// <summary>Runs test with the user's UsrCmds.bin put aside, and puts it back after.</summary>
    static void WithoutUserCommands(Action test)
    {
        Directory.CreateDirectory(CmdDir);
        string kept = CmdFile + ".kept-by-test";
        if (File.Exists(CmdFile)) File.Move(CmdFile, kept);
        try { test(); }
        finally
        {
            // Whatever the test wrote is removed even if it failed; the original comes back only
            // if one was moved aside.
            File.Delete(CmdFile);
            if (File.Exists(kept)) File.Move(kept, CmdFile);
        }
    }

    static string[] ButtonNames(Terminal form)
    {
        return Enumerable.Range(1, 10).Select(i => Ui.Get<Button>(form, "btUsrCmd" + i).Text).ToArray();
    }

    [Fact]
    public void StartReadsTheUserCommandsAndTakesACulture()
    {
        // The "de-CH" argument below changes the thread's UI culture, so it is saved here and
        // restored at the end.
        CultureInfo ui = Thread.CurrentThread.CurrentUICulture;
        WithoutUserCommands(() =>
        {
            Terminal form = new Terminal(new string[0]);
            // With no UsrCmds.bin the form uses built-in defaults: six named buttons and four
            // empty ones.
            Assert.Equal(new[] { "Clear", "Laser on", "Laser off", "Temp", "Single measurement", "Tracking measurement", "", "", "", "" }, ButtonNames(form));
            // GetCmdString is zero-based, so index 5 is the sixth button, "Tracking measurement".
            Assert.Equal("s0h<exe>", form.usrCmdEditor.GetCmdString(5));
            form.Dispose();

            CPersistent.saveObject(Commands("Go", "s0g<exe>"), CmdFile);
            form = new Terminal(new string[0]);
            Assert.Equal("Go", ButtonNames(form)[0]);
            form.Dispose();

            string other = Path.Combine(CmdDir, "TerminalTest.bin");
            CPersistent.saveObject(Commands("A", "s0a", "B", "s0b"), other);
            // Only the file name is passed; it is looked up in CmdDir. Deleting it right after
            // construction shows the constructor has already read it.
            form = new Terminal(new[] { "TerminalTest.bin", "de-CH" });
            File.Delete(other);
            Assert.Equal(new[] { "A", "B" }, ButtonNames(form).Take(2).ToArray());
            Assert.Equal("de-CH", Thread.CurrentThread.CurrentUICulture.Name);
            form.Dispose();
            // The file name from the arguments is kept for the process; later starts have none.
            typeof(Terminal).GetField("sDefButtonCfg", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "");
        });
        Thread.CurrentThread.CurrentUICulture = ui;
    }

    [Fact]
    public void CheckConnectionShowsTheModuleForBothKindsAndDisconnectClears()
    {
        // Two modules, ids 0 and 1, with different distances.
        using (TerminalRun run = new TerminalRun("0=1234.5 1=2000.0"))
        {
            run.Connect();
            Assert.Equal("10240000", run.Get<Label>("txtVerSerialNumber").Text);
            Assert.Equal("10.2", run.Get<Label>("txtVerSWModule").Text);
            Assert.Equal("3.04", run.Get<Label>("txtVerSWInterface").Text);
            Assert.False(run.Get<Button>("btCheckConnect").Enabled);

            run.Get<Button>("btDisconnect").PerformClick();
            Assert.Equal("-", run.Get<Label>("txtVerSerialNumber").Text);
            Assert.True(run.Get<Button>("btCheckConnect").Enabled);

            run.Get<TextBox>("tbID").Text = "1";
            run.Connect();
            Assert.Equal("10240001", run.Get<Label>("txtVerSerialNumber").Text);
            Assert.Contains("received: s1sn", run.Line.Commands);
        }
        using (TerminalRun run = new TerminalRun("-u 0=1500"))
        {
            run.Connect();
            Assert.Equal("10240000", run.Get<Label>("txtVerSerialNumber").Text);
            Assert.Equal("1.2", run.Get<Label>("txtVerSWModule").Text);
            run.Type("td");
            Ui.Wait(1500);
            // 1500 becomes +00015000, the distance times ten in eight digits, as with 1234.5
            // giving +00012345 elsewhere.
            Assert.Contains("td+00015000", run.Received);
            run.Type("c");
            Assert.False(Ui.Get<bool>(run.Form, "speedReadOut"));
        }
    }

    [Fact]
    public void TypedCommandsGoOutAndTheHistoryBringsThemBack()
    {
        using (TerminalRun run = new TerminalRun("0=1234.5"))
        {
            run.Connect();
            run.Type("s0g");
            run.Input.Text = "s0t";
            run.Get<Button>("btSend").PerformClick();
            Ui.Wait(300);
            // Skip(1) drops the row written on connecting. Enter and the Send button both send the
            // text and clear the input.
            Assert.Equal(new[] { "s0g", "s0t" }, run.Sent.Skip(1).ToArray());
            Assert.Equal("", run.Input.Text);

            // The history goes back from the newest command with Up and forward again with Down.
            run.Key(Keys.Up);
            Assert.Equal("s0t", run.Input.Text);
            run.Key(Keys.Up);
            Assert.Equal("s0g", run.Input.Text);
            run.Key(Keys.Down);
            Assert.Equal("s0t", run.Input.Text);

            run.Input.Text = "";
            // Row 1 is "s0g" because row 0 is the connect entry; double-clicking copies the row's
            // text into the input.
            run.Get<ListView>("lvTrace").Items[1].Selected = true;
            Ui.Call(run.Form, "lvTrace_DoubleClick", run.Form, EventArgs.Empty);
            Assert.Equal("s0g", run.Input.Text);

            run.Get<Button>("btClearCOMTrace").PerformClick();
            run.Get<Button>("btnClearCmdHist").PerformClick();
            Assert.Empty(run.Sent);
            Assert.Empty(run.Received);
        }
    }

    [Fact]
    public void ReceivedLinesAreShownAndTrackingShowsTheMeasuringRate()
    {
        using (TerminalRun run = new TerminalRun("0=1234.5"))
        {
            run.Connect();
            run.Type("s0g");
            Assert.Contains("g0g+00012345", run.Received);

            run.Type("s0h");
            // Tracking keeps answering, so the extra wait lets replies arrive and the rate box
            // fill.
            Ui.Wait(1500);
            Assert.Contains("g0h+00012345", run.Received);
            double rate = double.Parse(run.Get<TextBox>("tbM_s").Text);
            // A wide bound, since the measured rate depends on machine timing.
            Assert.InRange(rate, 10, 1000);
            run.Type("s0c");
            // "s0c" stops tracking and clears the read-out flag.
            Assert.False(Ui.Get<bool>(run.Form, "speedReadOut"));
        }
    }

    [Fact]
    public void LoggingWritesSentAndReceivedLinesAndCancelDisconnects()
    {
        string log = Path.Combine(SensorLine.RunDir, "COMTrace-test.txt");
        using (TerminalRun run = new TerminalRun("0=1234.5"))
        {
            run.Get<CheckBox>("cbLogging").Checked = true;
            run.Get<CheckBox>("cbTimeStamp").Checked = true;
            // With logging on, Connect asks for a log file; Answering types the path into that
            // dialog.
            Ui.Answering(dialog => Ui.ChooseFile(dialog, log), run.Connect);
            run.Type("s0g");
            string[] lines = File.ReadAllLines(log);
            // The dots in the pattern match any separator, so the culture's date and time
            // separators both pass. The sent command comes first, then the reply.
            Assert.Matches(@"^\d{4}.\d\d.\d\d \d\d.\d\d.\d\d\.\d{3} s0g$", lines[0]);
            Assert.EndsWith(" g0g+00012345", lines[1]);

            run.Get<Button>("btDisconnect").PerformClick();
            // Cancelling the log file dialog leaves the form disconnected with the connect button
            // enabled again.
            Ui.Answering(Ui.Cancel, run.Connect);
            Assert.True(run.Get<Button>("btCheckConnect").Enabled);
            Assert.False(Ui.Get<bool>(run.Form, "bConnected"));
        }
    }

    [Fact]
    public void UserCommandButtonsSendOrFillTheInput()
    {
        string file = Path.Combine(SensorLine.RunDir, "buttons.bin");
        // "Track" and "Stop" end in <exe>, "Serial" does not.
        CPersistent.saveObject(Commands("Track", "s0h<exe>", "Stop", "s0c<exe>", "Serial", "s0sn"), file);
        using (TerminalRun run = new TerminalRun("0=1234.5"))
        {
            run.Form.usrCmdEditor.LoadData(file);
            // Loading alone does not relabel the buttons; FillUsrCmd refreshes them from the
            // editor.
            run.Form.FillUsrCmd();
            run.Connect();
            run.Get<Button>("btUsrCmd1").PerformClick();
            Ui.Wait(500);
            // A command ending in <exe> is sent on click, shown by tracking having started.
            Assert.True(Ui.Get<bool>(run.Form, "speedReadOut"));
            run.Get<Button>("btUsrCmd2").PerformClick();
            Assert.Contains("received: s0c", run.Line.Commands);
            run.Get<Button>("btUsrCmd3").PerformClick();
            // Without <exe> the command is only put into the input box and not sent.
            Assert.Equal("s0sn", run.Input.Text);
            Assert.DoesNotContain("s0sn", run.Sent);
        }
    }

    [Fact]
    public void UserCommandsAreConfiguredSavedAndLoaded()
    {
        string file = Path.Combine(SensorLine.RunDir, "saved.bin");
        File.Delete(file);
        using (TerminalRun run = new TerminalRun("0=1234.5"))
        {
            // Opens the editor from the menu, picks row 6 (the seventh command), invokes ItemClick
            // so the row loads into the edit fields, then confirms with OK.
            Action<string> configure = name => Ui.Answering(editor =>
            {
                ListView list = Ui.Get<ListView>(editor, "lvUsrCmd");
                list.Items[6].Selected = true;
                Ui.Call(editor, "ItemClick", list, EventArgs.Empty);
                Ui.Get<TextBox>(editor, "tBName").Text = name;
                Ui.Get<TextBox>(editor, "tBUsrCmd").Text = "s0sn";
                Ui.Get<Button>(editor, "btOK").PerformClick();
            }, () => run.Get<ToolStripMenuItem>("menItConfUsrCmd").PerformClick());

            configure("Serial");
            Assert.Equal("Serial", run.Get<Button>("btUsrCmd7").Text);
            Assert.Equal("s0sn", run.Form.usrCmdEditor.GetCmdString(6));

            Ui.Answering(dialog => Ui.ChooseFile(dialog, file), () => run.Get<ToolStripMenuItem>("menItSvUsrCmd").PerformClick());
            // The saved file uses the same \x07-separated name/command layout that Commands
            // builds.
            Assert.Contains("Serial\x07s0sn\x07", CPersistent.loadObject(file));

            configure("Other");
            Assert.Equal("Other", run.Get<Button>("btUsrCmd7").Text);
            Ui.Answering(dialog => Ui.ChooseFile(dialog, file), () => run.Get<ToolStripMenuItem>("menItLdUsrCmd").PerformClick());
            // Loading replaces the unsaved "Other" and relabels the button.
            Assert.Equal("Serial", run.Get<Button>("btUsrCmd7").Text);
        }
    }

    [Fact]
    public void PortSettingsAndModuleIdApplyToTheNextConnection()
    {
        using (TerminalRun run = new TerminalRun("0=1234.5"))
        {
            run.Connect();
            // Changing port settings while connected disconnects at once.
            run.Get<ComboBox>("cbPortSettings").SelectedIndex = 1;
            Assert.True(run.Get<Button>("btCheckConnect").Enabled);
            Assert.False(Ui.Get<bool>(run.Form, "bConnected"));
            run.Connect();
            // Index 1 gives 9600 baud, 8 data bits, no parity, 1 stop bit, logged in German in the
            // trace.
            Assert.Contains("Öffne COM1 @ 9600-8-keine-1", run.Sent);

            run.Type("s0id+5");
            // Typing an id change updates tbID to match.
            Assert.Equal("5", run.Get<TextBox>("tbID").Text);
            run.Type("s5g");
            Assert.Contains("g5g+00012345", run.Received);
        }
    }

    [Fact]
    public void AboutShowsTitleAndVersion()
    {
        using (TerminalRun run = new TerminalRun("0=1234.5"))
        {
            string about = null;
            // The About box is handed over once visible; closing it after reading lets the menu
            // click finish.
            Ui.Answering(form => { about = Ui.Get<Label>(form, "lbInfo").Text; form.Close(); },
                () => run.Get<ToolStripMenuItem>("aboutToolStripMenuItem").PerformClick());
            Assert.Equal("Terminal Program Dormevo\r\nDLS Utility Version 1.0.0", about);
        }
    }
}
