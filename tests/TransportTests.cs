using System;
using System.Threading;
using Serial_IF;
using Xunit;

public class TransportTests
{
    static string ReadDistance(Serial_Class port)
    {
        port.SendString("s1g", "\r\n");
        // Polls up to 300 times 10 ms, about three seconds, for a CRLF before reading.
        for (int i = 0; i < 300 && !port.TestTerm("\r\n"); i++) Thread.Sleep(10);
        string answer;
        port.GetString(out answer, "\r\n");
        return answer;
    }

    [Fact]
    public void Rs232ReadsTheSensorStandInOnAPty()
    {
        using (SensorLine line = SensorLine.OnComPort(7, "1=1234.5"))
        {
            Serial_Class port = new Serial_Class(Serial_Class.ConnectionTypes.RS232);
            port.Open(7, 19200, 7, Serial_Class.Parity.even, Serial_Class.Stop.stop_1);
            Assert.Equal("g1g+00012345", ReadDistance(port));
            port.Close();
            port.Dispose();
        }
    }

    [Fact]
    public void IpSerialReadsTheSensorStandInThroughTheDriver()
    {
        using (SensorLine line = SensorLine.OnTcp("1=2000.0"))
        {
            Environment.SetEnvironmentVariable("IPSERIAL_BASE_PORT", (line.Port - 1).ToString());
            Serial_Class port = new Serial_Class(Serial_Class.ConnectionTypes.IPSerial);
            port.OpenDTRDSR("127.0.0.1", 1, 19200, 7, Serial_Class.Parity.even, Serial_Class.Stop.stop_1);
            Assert.Equal("g1g+00020000", ReadDistance(port));
            port.ClearBuffer();
            // After ClearBuffer nothing is left in the receive buffer.
            Assert.Equal(0, port.Length());
            port.Close();
            port.Dispose();
        }
    }

    [Fact]
    public void IpSerialRefusesBadSettingsAndFailedDriverCalls()
    {
        Serial_Class port = new Serial_Class(Serial_Class.ConnectionTypes.IPSerial);
        Exception ex = Assert.Throws<Exception>(() => port.Open("127.0.0.1", 1, 19200, 9, Serial_Class.Parity.even, Serial_Class.Stop.stop_1));
        Assert.Contains("Invalid number of DataBit", ex.Message);
        ex = Assert.Throws<Exception>(() => port.Open("127.0.0.1", 1, 19200, 8, Serial_Class.Parity.none, Serial_Class.Stop.stop_15));
        Assert.Contains("Invalid Stop Bit selection", ex.Message);

        // FreePort's listener is already stopped, so nothing accepts on base plus 1 and the
        // connect fails.
        Environment.SetEnvironmentVariable("IPSERIAL_BASE_PORT", (SensorLine.FreePort() - 1).ToString());
        ex = Assert.Throws<Exception>(() => port.Open("127.0.0.1", 1, 19200, 8, Serial_Class.Parity.none, Serial_Class.Stop.stop_1));
        Assert.Contains("Connect to NPort fail", ex.Message);
        port.Dispose();
    }
}
