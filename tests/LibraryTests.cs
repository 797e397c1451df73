/*
 * Tests the two byte buffers and Serial_Class of the serial library. The cases cover taking a line
 * up to a terminator, what stays buffered after it, overflow of the ring buffer, and sending and
 * receiving over a loopback TCP connection that the test accepts itself. The assembly attribute
 * turns off xUnit's parallel running for every test class in this assembly.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Serial_IF;
using Serial_IF2;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LibraryTests
{
    /// <summary>
    /// Each char is cast to one byte, so only characters below 256 keep their value; the tests use
    /// ASCII only.
    /// </summary>
    static void PutText(CharBuffer buffer, string text)
    {
        foreach (char c in text) buffer.Put((byte)c);
    }

    [Fact]
    public void CharBufferTakesALineWithoutItsTerminatorAndKeepsTheRest()
    {
        CharBuffer buffer = new CharBuffer(100);
        PutText(buffer, "g1g+00012345\r\nX");
        byte[] line;

        Assert.True(buffer.TestTerm(new byte[] { 13, 10 }));
        // The buffer holds 15 bytes. GetString gives 12, the length of g1g+00012345 without the
        // two terminator bytes, and consumes 14, so only X is left.
        Assert.Equal(12, buffer.GetString(out line, new byte[] { 13, 10 }));
        Assert.Equal("g1g+00012345", Encoding.ASCII.GetString(line, 0, 12));
        Assert.Equal(1, buffer.Length());

        byte[] content;
        Assert.Equal(1, buffer.GetBufferContent(out content));
        Assert.Equal((byte)'X', content[0]);
        byte b;
        // GetBufferContent copied without consuming, since Get still returns X afterwards. Get on
        // the emptied buffer then gives false.
        Assert.True(buffer.Get(out b));
        Assert.Equal((byte)'X', b);
        Assert.False(buffer.Get(out b));
    }

    [Fact]
    public void CharBufferWithoutTerminatorGivesZeroAndKeepsTheBuffer()
    {
        CharBuffer buffer = new CharBuffer(100);
        PutText(buffer, "g1g+0001");
        byte[] line;

        Assert.False(buffer.TestTerm(new byte[] { 13, 10 }));
        // With no terminator, GetString gives 0 and consumes nothing, so all 8 bytes stay until
        // Clear.
        Assert.Equal(0, buffer.GetString(out line, new byte[] { 13, 10 }));
        Assert.Equal(8, buffer.Length());
        buffer.Clear();
        Assert.Equal(0, buffer.Length());
    }

    [Fact]
    public void AltCharBufferDropsTheOldestCharOnOverflow()
    {
        // A ring of size 5 holds 4 bytes. The fifth Put returns false yet still stores e and drops
        // the oldest a, which leaves bcde.
        Alt_CharBuffer ring = new Alt_CharBuffer(5);
        foreach (char c in "abcd") Assert.True(ring.Put((byte)c));
        Assert.False(ring.Put((byte)'e'));
        Assert.Equal(4, ring.Length());

        string content;
        ring.GetBufferContent(out content);
        Assert.Equal("bcde", content);

        string line;
        // bcde holds no newline, so GetString finds no line and gives 0.
        Assert.Equal(0, ring.GetString(out line, "\n"));
        ring.Clear();
        foreach (char c in "ok\nr") ring.Put((byte)c);
        Assert.True(ring.TestTerm("\n"));
        // From ok, newline, r, the line ok comes back with length 2, and r stays buffered.
        Assert.Equal(2, ring.GetString(out line, "\n"));
        Assert.Equal("ok", line);
        Assert.Equal(1, ring.Length());

        // A write pointer that has wrapped to 0 ends the scan for a terminator.
        Alt_CharBuffer wrapped = new Alt_CharBuffer(4);
        foreach (char c in "abc") wrapped.Put((byte)c);
        // The scan runs on a task with a two-second wait, so a scan that never ended fails the
        // test instead of hanging it.
        Task<bool> scan = Task.Run(() => wrapped.TestTerm("\n"));
        Assert.True(scan.Wait(2000));
        Assert.False(scan.Result);
    }

    [Fact]
    public void SerialClassOverTcpSocketSendsAndReadsLines()
    {
        // Port 0 lets the system choose a free port, which is read back from LocalEndpoint.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        Serial_Class serial = new Serial_Class(Serial_Class.ConnectionTypes.TCPSocket);
        serial.Open("127.0.0.1", port);
        using (TcpClient peer = listener.AcceptTcpClient())
        {
            NetworkStream stream = peer.GetStream();
            serial.SendString("s1g", "\r\n");
            byte[] received = new byte[5];
            int count = 0;
            while (count < 5) count += stream.Read(received, count, 5 - count);
            Assert.Equal("s1g\r\n", Encoding.ASCII.GetString(received));

            byte[] reply = Encoding.ASCII.GetBytes("g1g+00012345\r\nrest");
            stream.Write(reply, 0, reply.Length);
            // The 18 reply bytes reach Serial_Class's buffer asynchronously, so the test waits up
            // to about two seconds for all of them.
            for (int i = 0; i < 200 && serial.Length() < reply.Length; i++) Thread.Sleep(10);

            Assert.Equal(reply.Length, serial.Length());
            Assert.True(serial.TestTerm("\r\n"));
            string line;
            Assert.Equal(12, serial.GetString(out line, "\r\n"));
            Assert.Equal("g1g+00012345", line);
            string content;
            // After the 14 bytes of the line and its terminator are taken, the 4 bytes of rest
            // remain.
            Assert.Equal(4, serial.GetBufferContent(out content));
            Assert.Equal("rest", content);
            serial.ClearBuffer();
            Assert.Equal(0, serial.Length());
            // After ClearBuffer there is no terminator left, so GetString gives 0.
            Assert.Equal(0, serial.GetString(out line, "\r\n"));
        }
        serial.Close();

        // A closed connection opens again.
        serial.Open("127.0.0.1", port);
        using (TcpClient peer = listener.AcceptTcpClient())
        {
            serial.SendString("s1g", "\r\n");
            byte[] received = new byte[5];
            int count = 0;
            while (count < 5) count += peer.GetStream().Read(received, count, 5 - count);
            Assert.Equal("s1g\r\n", Encoding.ASCII.GetString(received));
        }
        serial.Close();
        serial.Dispose();
        listener.Stop();
    }

    [Fact]
    public void SerialClassRefusesAnOpenThatDoesNotFitItsType()
    {
        Serial_Class tcp = new Serial_Class(Serial_Class.ConnectionTypes.TCPSocket);
        // Assert.Throws matches the exact type, so Open must throw a plain Exception, not a
        // subclass. Its message names the wrong connection type.
        Exception ex = Assert.Throws<Exception>(() => tcp.Open(1, 19200, 7, Serial_Class.Parity.even, Serial_Class.Stop.stop_1));
        Assert.Contains("Wrong Connection", ex.Message);
        Assert.Throws<Exception>(() => tcp.Open("127.0.0.1", 1, 19200, 7, Serial_Class.Parity.even, Serial_Class.Stop.stop_1));

        Serial_Class rs232 = new Serial_Class(Serial_Class.ConnectionTypes.RS232);
        // A port of type RS232 likewise refuses the host-and-port Open.
        Assert.Throws<Exception>(() => rs232.Open("127.0.0.1", 4000));
        rs232.Dispose();
    }
}
