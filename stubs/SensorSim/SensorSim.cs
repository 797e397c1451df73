// Stand-in for laser distance modules on one serial line. It reads CRLF-terminated commands on
// stdin and writes CRLF-terminated replies on stdout, so socat can put it behind a pty linked as
// COMn or behind a TCP port on 127.0.0.1.
//
// Usage: mono SensorSim.exe [-u] ID=VALUE ...
//   ID=1234.5  module ID measures 1234.5 mm
//   ID=E255    module ID answers every measurement with error E255
//   -u         the unaddressed kind: answers any s<N>... with an @ error line, and sn, sv,
//              td / ts (stream) and c without an address; it measures the first module's value.
// Modules not given stay silent. Every command received is logged on stderr.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

class Module
{
    public int ID;
    public double Distance;
    public string Error;
    public int Serial;
    public int Readings;
    public int ReadingsAtLastQuery;
    public bool Tracking;
    public long TrackingSince;
}

static class SensorSim
{
    static readonly object OutLock = new object();
    static readonly Stream Out = Console.OpenStandardOutput();
    static readonly List<Module> Modules = new List<Module>();
    static bool Unaddressed;
    static Module Streaming;
    static string StreamTag;

    static void Main(string[] args)
    {
        foreach (string arg in args)
        {
            if (arg == "-u") { Unaddressed = true; continue; }
            string[] part = arg.Split('=');
            Module m = new Module { ID = int.Parse(part[0]), Serial = 10240000 + int.Parse(part[0]) };
            if (part[1].StartsWith("E"))
                m.Error = part[1];
            else
                m.Distance = double.Parse(part[1], CultureInfo.InvariantCulture);
            Modules.Add(m);
        }
        new Thread(StreamLoop) { IsBackground = true }.Start();
        Stream input = Console.OpenStandardInput();
        StringBuilder line = new StringBuilder();
        int b;
        while ((b = input.ReadByte()) >= 0)
        {
            if (b == '\n')
            {
                Handle(line.ToString().TrimEnd('\r'));
                line.Length = 0;
            }
            else
                line.Append((char)b);
        }
    }

    static void Reply(string text)
    {
        byte[] data = Encoding.ASCII.GetBytes(text + "\r\n");
        lock (OutLock)
        {
            Out.Write(data, 0, data.Length);
            Out.Flush();
        }
    }

    /// <summary>Distance in tenths of a millimetre, signed, 8 digits.</summary>
    static string Reading(Module m)
    {
        long tenths = (long)Math.Round(m.Distance * 10);
        return (tenths < 0 ? "-" : "+") + Math.Abs(tenths).ToString("D8");
    }

    static Module Find(int id)
    {
        return Modules.Find(m => m.ID == id);
    }


    static void Handle(string cmd)
    {
        Console.Error.WriteLine("SensorSim received: " + cmd);
        if (cmd == "c")
        {
            Streaming = null;
            Modules.ForEach(m => m.Tracking = false);
            if (Unaddressed) Reply("?");
            return;
        }
        if (Unaddressed && Modules.Count > 0)
        {
            HandleUnaddressed(cmd, Modules[0]);
            return;
        }
        if (cmd.Length < 2 || cmd[0] != 's' || !char.IsDigit(cmd[1]))
            return;
        int pos = 1;
        while (pos < cmd.Length && char.IsDigit(cmd[pos])) pos++;
        Module mod = Find(int.Parse(cmd.Substring(1, pos - 1)));
        if (mod == null)
            return;
        string op = cmd.Substring(pos);
        string g = "g" + mod.ID;
        if ((op == "g" || op == "h" || op == "m+1" || op == "q") && mod.Error != null)
        {
            Reply(g + "@" + mod.Error);
            return;
        }
        switch (op)
        {
            case "g":
                mod.Readings++;
                Reply(g + "g" + Reading(mod));
                break;
            case "q":
                if (mod.Tracking)
                    mod.Readings = (int)((Environment.TickCount - mod.TrackingSince) / 100);
                bool isNew = mod.Readings != mod.ReadingsAtLastQuery;
                mod.ReadingsAtLastQuery = mod.Readings;
                Reply(g + "q" + Reading(mod) + "+" + (isNew ? "1" : "0"));
                break;
            case "f+000":
                mod.Tracking = true;
                mod.TrackingSince = Environment.TickCount;
                Reply(g + "?");
                break;
            case "h":
            case "m+1":
                StreamTag = g + op.Substring(0, 1);
                Streaming = mod;
                break;
            case "c":
                if (Streaming == mod) Streaming = null;
                mod.Tracking = false;
                Reply(g + "?");
                break;
            case "t":
                Reply(g + "t+00000235");
                break;
            case "sn":
                Reply(g + "sn+" + mod.Serial.ToString("D8"));
                break;
            case "sv":
                Reply(g + "sv+01020304");
                break;
            default:
                if (op.StartsWith("id+"))
                {
                    int newID;
                    if (!int.TryParse(op.Substring(3), out newID)) return;
                    Reply(g + "?");
                    mod.ID = newID;
                }
                else if (op == "o" || op == "DOM+1" || op == "DO11" || op == "DO12")
                    Reply(g + "?");
                else
                    Reply(g + "@E203");
                break;
        }
    }

    static void HandleUnaddressed(string cmd, Module mod)
    {
        if (cmd.StartsWith("s") && cmd.Length > 1 && char.IsDigit(cmd[1]))
            Reply("@E203");
        else if (cmd == "sn")
            Reply("sn+" + mod.Serial.ToString("D8"));
        else if (cmd == "sv")
            Reply("sv+00000012");
        else if (cmd == "td" || cmd == "ts")
        {
            StreamTag = cmd;
            Streaming = mod;
        }
        else if (cmd.Length > 0)
            Reply("@E203");
    }

    static void StreamLoop()
    {
        while (true)
        {
            Module mod = Streaming;
            if (mod != null)
            {
                mod.Readings++;
                Reply(StreamTag + Reading(mod));
            }
            Thread.Sleep(5);
        }
    }
}
