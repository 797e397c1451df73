using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// The sensor stand-in behind socat, on a pty linked as COMn in the test run folder or on a TCP
/// port of 127.0.0.1. Commands the modules received are collected from its stderr.
/// </summary>
public sealed class SensorLine : IDisposable
{
    public static readonly string RunDir = MakeRunDir();
    readonly Process socat;
    string link;
    readonly StringBuilder commands = new StringBuilder();
    public readonly int Port;

    static string MakeRunDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "distlaser-tests-" + Process.GetCurrentProcess().Id);
        Directory.CreateDirectory(dir);
        Directory.SetCurrentDirectory(dir);
        return dir;
    }

    public static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    SensorLine(string address, string modules, int port)
    {
        Port = port;
        string sim = "mono " + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SensorSim.exe") + " " + modules;
        ProcessStartInfo start = new ProcessStartInfo("socat", address + " EXEC:\"" + sim + "\"");
        start.UseShellExecute = false;
        start.RedirectStandardError = true;
        start.WorkingDirectory = RunDir;
        socat = Process.Start(start);
        socat.ErrorDataReceived += (s, e) => { lock (commands) commands.AppendLine(e.Data); };
        socat.BeginErrorReadLine();
    }

    /// <summary>Serves the modules on a pty linked as COMn in the run folder.</summary>
    public static SensorLine OnComPort(int comPort, string modules)
    {
        string link = Path.Combine(RunDir, "COM" + comPort);
        File.Delete(link);
        SensorLine line = new SensorLine("PTY,link=" + link + ",raw,echo=0", modules, 0);
        line.link = link;
        for (int i = 0; i < 500 && !File.Exists(link); i++) Thread.Sleep(10);
        return line;
    }

    /// <summary>Serves the modules on a TCP port of 127.0.0.1, a new stand-in per connection.</summary>
    public static SensorLine OnTcp(string modules)
    {
        int port = FreePort();
        SensorLine line = new SensorLine("TCP-LISTEN:" + port + ",bind=127.0.0.1,reuseaddr,fork", modules, port);
        for (int i = 0; i < 500; i++)
        {
            try { new TcpClient("127.0.0.1", port).Close(); break; }
            catch (SocketException) { Thread.Sleep(10); }
        }
        return line;
    }

    public string Commands
    {
        get { lock (commands) return commands.ToString(); }
    }

    public void Dispose()
    {
        if (!socat.HasExited) socat.Kill();
        socat.WaitForExit();
        if (link != null) File.Delete(link);
    }
}
