/*
 * Presents one connection over a local COM port, a TCPSocket transport or a networked serial
 * device behind a single API, and the transport type is fixed once in the constructor. Whichever
 * transport is created receives _ReadBuffer, so its incoming bytes land there, and the read
 * methods here only inspect or drain that buffer. Each reading method first calls BufferUpdate,
 * which pulls data only for TCPSocket; the other transports fill the buffer from their own
 * threads. Calls go in the order construct, the Open overload that matches the type, send and
 * read, Close, then Dispose.
 */
using System;
using System.IO.Ports;
using System.Text;

namespace Serial_IF
{
    public class Serial_Class
    {
        /// <summary>
        /// Only the field that matches _ConnectionType is created; the other two stay null for the
        /// object's lifetime.
        /// </summary>
        private Serial_IF2.RS232 RS232Port;
        private Serial_IF2.TCPSocket TCPPort;
        private Serial_IF2.IPSerial IPSerPort;
        /// <summary>
        /// Handed to the transport at construction and read by Length, GetString, TestTerm and
        /// GetBufferContent, so bytes queued by the transport stay visible here until they are
        /// consumed or cleared.
        /// </summary>
        private readonly Serial_IF2.CharBuffer _ReadBuffer = new Serial_IF2.CharBuffer(40000);
        private ConnectionTypes _ConnectionType = ConnectionTypes.RS232;
        private string _ErrorInfo = "";

        public enum ConnectionTypes { RS232 = 1, TCPSocket = 2, IPSerial = 3 };

        /// <summary>
        /// The type is fixed for the object's life; a cast value outside the enum, such as
        /// (ConnectionTypes)0, reaches the default branch and throws before any transport exists.
        /// </summary>
        public Serial_Class(ConnectionTypes ConnectionType)
        {
            _ConnectionType = ConnectionType;
            switch (_ConnectionType)
            {
                case ConnectionTypes.RS232:
                    RS232Port = new Serial_IF2.RS232(_ReadBuffer);
                    break;
                case ConnectionTypes.TCPSocket:
                    TCPPort = new Serial_IF2.TCPSocket(_ReadBuffer);
                    break;
                case ConnectionTypes.IPSerial:
                    IPSerPort = new Serial_IF2.IPSerial(_ReadBuffer);
                    break;
                default:
                    throw new Exception("Open Serial connection\n\r undefined type selected");
            }

        }


        /// <summary>
        /// Describes the parameters of the latest Open call; for example Open(3, 9600, 8,
        /// Parity.none, Stop.stop_1) gives the line Connection: RS232 COM Port: 3 followed by the
        /// line Baud: 9600 Data: 8 Parity: none Stop: stop_1.
        /// </summary>
        public string ErrorInfo { get { return _ErrorInfo; } }

        /// <summary>
        /// Disposes only the transport chosen in the constructor.
        /// </summary>
        public void Dispose()
        {
            switch (_ConnectionType)
            {
                case ConnectionTypes.RS232:
                    RS232Port.Dispose();
                    break;
                case ConnectionTypes.TCPSocket:
                    TCPPort.Dispose();
                    break;
                case ConnectionTypes.IPSerial:
                    IPSerPort.Dispose();
                    break;
                default:
                    throw new Exception("Dispose Serial connection\n\r undefined type selected");
            }
        }
        /// <summary>
        /// Always throws, so a failed type check in an Open overload stops before any field or port
        /// is touched.
        /// </summary>
        private void DoErr(string Msg)
        {
            throw new Exception("Error: Serial_Class\r\n " + Msg);
        }
        /// <summary>
        /// Passed on as ordinal ints: stop_1, stop_15 and stop_2 become 0, 1 and 2, which
        /// RS232.Open maps to SerialPort stop bits, while IPSerial.Open accepts only 0 and 2.
        /// </summary>
        public enum Stop { stop_1, stop_15, stop_2 };
        /// <summary>
        /// none, odd, even, mark and space are 0 to 4, the same order as System.IO.Ports.Parity,
        /// which RS232.Open casts them to; IPSerial.Open maps the same ints to its own mode bits.
        /// </summary>
        public enum Parity { none, odd, even, mark, space };
        public void Open(int ComPort, int Baud, int DataBit, Parity Parity, Stop StopBit)
        {

            if (_ConnectionType != ConnectionTypes.RS232)
            {
                DoErr("Wrong Connection sellected");
            }
            // ErrorInfo is rewritten before the port opens, so if the open throws, it still
            // describes the attempt that failed.
            _ErrorInfo = string.Format("Connection: RS232 COM Port: {0:D}\r\n", ComPort);
            // The enum arguments are appended through their ToString names, while the numbers go
            // through the D format.
            _ErrorInfo += string.Format("Baud: {0:D} Data: {1:D} Parity: " + Parity + " Stop: " + StopBit + "\r\n", Baud, DataBit);
            RS232Port.Open(ComPort, Baud, DataBit, (int)Parity, (int)StopBit);
        }
        public void OpenDTRDSR(int ComPort, int Baud, int DataBit, Parity Parity, Stop StopBit)
        {
            if (_ConnectionType != ConnectionTypes.RS232)
            {
                DoErr("Wrong Connection sellected");
            }
            _ErrorInfo = string.Format("Connection: RS232 DTR DSR COM Port: {0:D}\r\n", ComPort);
            _ErrorInfo += string.Format("Baud: {0:D} Data: {1:D} Parity: " + Parity + " Stop: " + StopBit + "\r\n", Baud, DataBit);
            // DTR is set on the SerialPort before it opens, so the line is already raised once the
            // port is open.
            RS232Port.DtrEnable = true;
            RS232Port.Open(ComPort, Baud, DataBit, (int)Parity, (int)StopBit);
        }

        public void Open(string IPAdrStr, int Port)
        {
            if (_ConnectionType != ConnectionTypes.TCPSocket)
            {
                DoErr("Wrong Connection sellected");
            }
            _ErrorInfo = string.Format("Connection: TCPSocket IP: " + IPAdrStr + " Port: {0:D}\r\n", Port);
            TCPPort.Open(IPAdrStr, Port);
        }

        /// <summary>
        /// IPSerial.Open takes the port number before the address, so the arguments are reordered
        /// when passed on.
        /// </summary>
        public void Open(string IPAdr, int PortNo, int Baud, int DataBit, Parity Parity, Stop Stop)
        {
            if (_ConnectionType != ConnectionTypes.IPSerial)
            {
                DoErr("Wrong Connection sellected");
            }

            _ErrorInfo = string.Format("Connection: IPSerial IP: " + IPAdr + " PortNo: {0:D}\r\n", PortNo);
            _ErrorInfo += string.Format("Baud: {0:D} Data: {1:D} Parity: " + Parity + " Stop: " + Stop + "\r\n", Baud, DataBit);
            IPSerPort.Open(PortNo, IPAdr, Baud, DataBit, (int)Parity, (int)Stop);
        }

        public void OpenDTRDSR(string IPAdr, int PortNo, int Baud, int DataBit, Parity Parity, Stop Stop)
        {
            if (_ConnectionType != ConnectionTypes.IPSerial)
            {
                DoErr("Wrong Connection sellected");
            }

            _ErrorInfo = string.Format("Connection: IPSerial IP: " + IPAdr + " PortNo: {0:D}\r\n", PortNo);
            _ErrorInfo += string.Format("Baud: {0:D} Data: {1:D} Parity: " + Parity + " Stop: " + Stop + "\r\n", Baud, DataBit);
            IPSerPort.Open(PortNo, IPAdr, Baud, DataBit, (int)Parity, (int)Stop);
            // DTR needs the port id that IPSerial.Open obtains, so it is raised only after the
            // open has succeeded.
            IPSerPort.DTR(true);
        }
        /// <summary>
        /// closes an open Socket or serial connection
        /// </summary>
        public void Close()
        {
            // The default branch runs only for an undefined cast value, and DoErr then throws.
            switch (_ConnectionType)
            {
                case ConnectionTypes.RS232:
                    RS232Port.Close();
                    break;
                case ConnectionTypes.IPSerial:
                    IPSerPort.Close();
                    break;
                case ConnectionTypes.TCPSocket:
                    TCPPort.Close();
                    break;
                default:
                    DoErr("SendString: Connection Type not set");
                    break;
            }

        }
        /// <summary>
        /// Only TCPSocket needs an explicit pull before reading; RS232 and IPSerial run background
        /// threads that fill _ReadBuffer on their own, so their cases do nothing.
        /// </summary>
        private void BufferUpdate()
        {
            switch (_ConnectionType)
            {
                case ConnectionTypes.TCPSocket:
                    TCPPort.OnRx();
                    break;
                case ConnectionTypes.RS232:
                    break;
                case ConnectionTypes.IPSerial:
                    break;
                default:
                    DoErr("SendString: Connection Type not set");
                    break;
            }
        }
        public ConnectionTypes GetConnectionType()
        {
            return _ConnectionType;
        }
        /// <summary>
        /// length of content in bytes
        /// </summary>
        /// <returns>
        /// length of content in bytes
        /// </returns>
        public long Length()
        {
            // Counts the bytes currently queued, after the TCP pull, without removing any.
            BufferUpdate();
            return _ReadBuffer.Length();
        }
        /// <summary>
        /// clear the buffer contents entirly
        /// </summary>
        public void ClearBuffer()
        {
            // For IPSerial the device side is drained first, which blocks until its receive thread
            // reads nothing more; clearing _ReadBuffer afterwards also removes bytes that thread
            // queued before the drain started.
            BufferUpdate();
            switch (_ConnectionType)
            {
                case ConnectionTypes.IPSerial:
                    IPSerPort.Clear();
                    break;
            }
            _ReadBuffer.Clear();
        }

        /// <summary>
        /// returns the buffer content
        /// </summary>
        /// <param name="strInhalt">output String</param>
        /// <returns>
        /// number of chars returned, exclusive terminator
        /// </returns>
        public long GetBufferContent(out string strInhalt)
        {
            byte[] ba; long bal;
            string s;

            s = "";
            BufferUpdate();
            // The buffer is copied, not drained, so the same bytes come back on the next call
            // until GetString or ClearBuffer removes them.
            bal = _ReadBuffer.GetBufferContent(out ba);
            for (long i = 0; i < bal; i++)
            {
                // Each byte becomes the char with the same code, 0 to 255; no text decoding is
                // applied.
                s = (s + ((char)ba[i]).ToString());
            }
            strInhalt = s;
            return bal;
        }
        /// <summary>
        /// returns the buffer content
        /// </summary>
        /// <param name="byteInhalt">byte[] output</param>
        /// <returns>
        /// number of chars returned, exclusive terminator
        /// </returns>
        public long GetBufferContent(out byte[] byteInhalt)
        {
            BufferUpdate();
            return (_ReadBuffer.GetBufferContent(out byteInhalt));
        }
        /// <summary>
        /// reads a string from buffer until Term is detected
        /// remaining buffer content is moved forward
        /// </summary>
        /// <param name="strInhalt">resulting string, exclusive Term</param>
        /// <param name="Term">terminating string</param>
        /// <returns>
        /// number of chars returned exclusive Term
        /// </returns>
        public long GetString(out string strInhalt, string Term)
        {
            byte[] ba;
            byte[] tba;
            char[] ca;
            long bal;
            string s;
            s = "";
            tba = new byte[Term.Length];
            ca = Term.ToCharArray();
            for (int i = 0; i < Term.Length; i++)
            {
                // Convert.ToByte throws an OverflowException for any character above 255, so the
                // terminator must be single-byte text.
                tba[i] = Convert.ToByte(ca[i]);
            }
            BufferUpdate();
            // Example: a buffer holding O K CR LF X with Term CR LF returns 2 and strInhalt OK,
            // and X stays queued. A result of 0 means either that the terminator is absent and
            // nothing was removed, or that it came first and was removed; TestTerm tells the two
            // apart.
            bal = _ReadBuffer.GetString(out ba, tba);
            for (long i = 0; i < bal; i++)
            {
                s = (s + ((char)ba[i]).ToString());
            }
            strInhalt = s;
            return bal;
        }
        /// <summary>
        /// checks if a string Term is detected in the buffer
        /// </summary>
        /// <param name="Term">string to find</param>
        /// <returns>
        /// true if string found
        /// </returns>
        public bool TestTerm(string Term)
        {
            BufferUpdate();
            byte[] bTerm = new byte[Term.Length];
            char[] ca = Term.ToCharArray();
            for (int i = 0; i < Term.Length; i++)
            {
                bTerm[i] = Convert.ToByte(ca[i]);
            }
            // Only looks and removes nothing, so a later GetString with the same Term finds the
            // same match.
            return (_ReadBuffer.TestTerm(bTerm));
        }
        /// <summary>
        /// Sends a string with following Terminator
        /// </summary>
        /// <param name="InputString">string to be sent</param>
        /// <param name="Terminator">Terminating characters</param>
        public void SendString(string InputString, string Terminator)
        {
            // Unlike the Convert.ToByte used for terminators on the read side, this cast does not
            // throw; in the default unchecked context it keeps only the low 8 bits of characters
            // above 255.
            byte[] ba = new byte[InputString.Length]; for (int i = 0; i < InputString.Length; i++) ba[i] = (byte)InputString[i];
            byte[] tba; tba = new byte[Terminator.Length]; for (int i = 0; i < Terminator.Length; i++) tba[i] = (byte)Terminator[i];

            switch (_ConnectionType)
            {

                case ConnectionTypes.RS232:
                    RS232Port.SendString(ba, tba);
                    break;
                case ConnectionTypes.IPSerial:
                    IPSerPort.SendString(ba, tba);
                    break;
                case ConnectionTypes.TCPSocket:
                    TCPPort.SendString(ba, tba);
                    break;
                default:
                    DoErr("SendString: Connection Type not set");
                    break;
            }
        }
        /// <summary>
        /// Only RS232 sends; for TCPSocket and IPSerial the byte is dropped without error.
        /// </summary>
        public void SendByteRS232(byte b)
        {

            switch (_ConnectionType)
            {

                case ConnectionTypes.RS232:
                    RS232Port.SendByte(b);
                    break;
                case ConnectionTypes.TCPSocket:
                    break;
                case ConnectionTypes.IPSerial:
                    break;
                default:
                    DoErr("SendString: Connection Type not set");
                    break;
            }
        }

        /// <summary>
        /// The bytes go to the transport unchanged, and each transport sends the terminator right
        /// after the input.
        /// </summary>
        public  void SendString(byte[] InputByteArray, byte[] Terminator)
        {

            switch (_ConnectionType)
            {

                case ConnectionTypes.RS232:
                    RS232Port.SendString(InputByteArray, Terminator);
                    break;
                case ConnectionTypes.IPSerial:
                    IPSerPort.SendString(InputByteArray, Terminator);
                    break;
                case ConnectionTypes.TCPSocket:
                    TCPPort.SendString(InputByteArray, Terminator);
                    break;
                default:
                    DoErr("SendString: Connection Type not set");
                    break;
            }
        }
    }
}
