/*
 * Reads module 1 over the RS232, TCPSocket and IPSerial transports of Serial_Class in turn. For
 * each it sends one command and prints the CRLF-terminated reply. Each port is opened, read,
 * closed and disposed before the next one opens.
 */
using System;
using System.Threading;
using Serial_IF;

/// <summary>
/// Reads one distance from module 1 over each transport of Serial_Class.
/// Usage: SerialIFExample COMPORT HOST TCPPORT IPSERIALPORTNO
/// </summary>
static class Example
{
    static void Main(string[] args)
    {
        // Four arguments are required. Fewer throw IndexOutOfRangeException, and a non-number
        // throws FormatException, before any port opens.
        int comPort = int.Parse(args[0]);
        string host = args[1];
        int tcpPort = int.Parse(args[2]);
        int ipSerialPortNo = int.Parse(args[3]);

        Serial_Class rs232 = new Serial_Class(Serial_Class.ConnectionTypes.RS232);
        rs232.Open(comPort, 19200, 7, Serial_Class.Parity.even, Serial_Class.Stop.stop_1);
        ReadDistance("RS232", rs232);

        Serial_Class tcp = new Serial_Class(Serial_Class.ConnectionTypes.TCPSocket);
        tcp.Open(host, tcpPort);
        ReadDistance("TCPSocket", tcp);

        Serial_Class ipSerial = new Serial_Class(Serial_Class.ConnectionTypes.IPSerial);
        ipSerial.Open(host, ipSerialPortNo, 19200, 7, Serial_Class.Parity.even, Serial_Class.Stop.stop_1);
        ReadDistance("IPSerial", ipSerial);
    }

    static void ReadDistance(string name, Serial_Class port)
    {
        string answer = "";
        port.SendString("s1g", "\r\n");
        // Polls up to 200 times at 10 ms, about two seconds, for a complete line. GetString runs
        // even when no terminator arrived.
        for (int i = 0; i < 200 && !port.TestTerm("\r\n"); i++)
        {
            Thread.Sleep(10);
        }
        port.GetString(out answer, "\r\n");
        Console.WriteLine(name + ": " + answer);
        port.Close();
        port.Dispose();
    }
}
