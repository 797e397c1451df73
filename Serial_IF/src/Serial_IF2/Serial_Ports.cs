/*
 * Supplies a locked byte queue and two transports that fill it from background threads: a local
 * serial port and a networked serial device driven through a native library. CharBuffer is shared
 * by producer threads, which only Put, and by consumers, which test for a terminator, take
 * terminated strings or copy the content. RS232 starts its reader at construction; the thread
 * idles until Open raises _DoRead, and it closes the port itself when Close sets _DoClose,
 * answering through _ReadDone. IPSerial initialises the library once per process, starts its
 * polling thread in Open and stops it in Close. Alt_CharBuffer is a fixed ring buffer with similar
 * char operations.
 */
using System;
using System.Timers;
using System.Threading;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.IO.Ports;
using systemIO = System.IO;
using System.Collections;



namespace Serial_IF2
{





    /// <summary>
    /// Every method takes the Monitor on the queue, so a Put from a reader thread and a read from
    /// the caller thread never interleave inside one call.
    /// </summary>
    public class CharBuffer
    {
        private Queue Buffer;

        /// <summary>
        /// Size is not used; the Queue grows as needed.
        /// </summary>
        public CharBuffer(long Size)
        {
            Buffer = new Queue();
        }


        public bool Put(byte c)
        {
            Monitor.Enter(Buffer);
            // Bytes are stored boxed as chars 0 to 255 and turned back with Convert.ToByte on the
            // way out.
            Buffer.Enqueue((char)c);
            Monitor.Exit(Buffer);

            return true;

        }

        public void Clear()
        {
            Monitor.Enter(Buffer);
            Buffer.Clear();
            Monitor.Exit(Buffer);

        }

        /// <summary>
        /// Copies the queue while scanning and, after each byte, compares the last Term.Length
        /// bytes with Term, stopping at the first match. Example: a queue holding A B CR LF with
        /// Term CR LF fails at counts 2 and 3 and matches at 4. An empty Term matches as soon as
        /// one byte is queued, and an empty queue never matches.
        /// </summary>
        public bool TestTerm(byte[] Term)
        {
            bool found = false;
            Monitor.Enter(Buffer);
            byte[] Buff = new byte[Buffer.Count];
            long count = 0;
            IEnumerator en = Buffer.GetEnumerator();
            while (en.MoveNext() && !found)
            {
                Buff[count] = Convert.ToByte(en.Current);
                count++;
                if (count >= Term.Length)
                {
                    found = true;
                    for (int i = 0; i < Term.Length; i++)
                    {
                        found = found && (Term[i] == Buff[count - Term.Length + i]);
                    }
                }
            }
            Monitor.Exit(Buffer);
            return found;
        }
        /// <summary>
        /// On an empty queue it returns false and sets b to a space, since an out parameter must be
        /// assigned.
        /// </summary>
        public bool Get(out byte b)
        {
            bool returnvalue = false;

            Monitor.Enter(Buffer);
            if (Buffer.Count > 0)
            {
                b = Convert.ToByte(Buffer.Dequeue());
                returnvalue = true;
            }
            else
            {
                b = Convert.ToByte(' ');
                returnvalue = false;
            }
            Monitor.Exit(Buffer);
            return returnvalue;
        }

        /// <summary>
        /// Removes bytes up to and including the first occurrence of Term and returns how many
        /// bytes come before it. TestTerm runs first, so nothing is dequeued unless the terminator
        /// is present; it takes the lock separately, and because Put only appends, the match it saw
        /// is still ahead.
        /// </summary>
        public long GetString(out byte[] ba, byte[] Term)
        {
            long i;
            bool found;
            found = false;
            ba = new byte[Buffer.Count];

            if (!(TestTerm(Term)))
            {
                return 0;
            }
            Monitor.Enter(Buffer);
            // Sized for the whole queue, so ba is usually longer than the result; only the first
            // returned count entries hold the string, and the terminator bytes follow them.
            ba = new byte[Buffer.Count];
            ba[0] = 1;
            i = 0;
            while ((Buffer.Count > 0) && !found)
            {
                ba[i] = Convert.ToByte(Buffer.Dequeue());
                i++;
                if (i >= Term.Length)
                {
                    found = true;
                    for (int j = 0; j < Term.Length; j++)
                    {
                        found = found && (Term[j] == ba[i - Term.Length + j]);
                    }
                }
            }
            // Example: dequeuing O K CR LF leaves i at 4, and subtracting the 2 terminator bytes
            // returns 2.
            i -= Term.Length;
            Monitor.Exit(Buffer);
            return i;
        }
        /// <summary>
        /// Copies every queued byte in order without dequeuing any.
        /// </summary>
        public long GetBufferContent(out byte[] ba)
        {
            int count;
            int i = 0;
            Monitor.Enter(Buffer);
            count = Buffer.Count;
            ba = new byte[count];
            IEnumerator bufEnum = Buffer.GetEnumerator();
            while (bufEnum.MoveNext())
            {
                ba[i] = Convert.ToByte(bufEnum.Current);
                i++;
            }
            Monitor.Exit(Buffer);
            return count;
        }

        public long Length()
        {
            long c;
            Monitor.Enter(Buffer);
            c = Buffer.Count;
            Monitor.Exit(Buffer);
            return c;
        }
    }


    /// <summary>
    /// Fixed ring buffer: ptrRD marks the slot before the next unread char and ptrWR the next slot
    /// to write, so ptrRD + 1 == ptrWR (modulo size) means empty, and the start values 0 and 1 give
    /// an empty buffer. One slot always stays as a gap, so at most Size - 1 chars are held.
    /// </summary>
    public class Alt_CharBuffer
    {
        char[] Buffer;
        long ptrRD;
        long ptrWR = 1;
        long BufferSize;
        public Alt_CharBuffer(long Size)
        {
            // Sizes below 2 are raised to 2, which leaves room for one char beside the gap slot.
            if (Size < 2)
            {
                Size = 2;
            }
            BufferSize = Size;
            Buffer = new char[Size];
        }


        public bool Put(byte c)
        {
            //wenn puffer übergelaufen schreib zeiger und lese zeiger vorrücken

            if (ptrWR == ptrRD)
            {
                // The pointers meeting means the buffer is full: the oldest char is given up by
                // advancing ptrRD together with ptrWR, and false reports the overwrite. Example
                // with Size 4: after a, b and c are written, both pointers are at 0; writing d
                // moves both to 1, leaving b, c and d readable.
                Buffer[ptrWR] = (char)(c);
                ptrWR++;
                if (ptrWR >= BufferSize)
                {
                    ptrWR = 0;
                }
                ptrRD++;
                if (ptrRD >= BufferSize)
                {
                    ptrRD = 0;
                }
                return false;
            }

            Buffer[ptrWR] = (char)(c);
            ptrWR++;
            if (ptrWR >= BufferSize)
            {
                ptrWR = 0;
            }
            return true;

        }

        /// <summary>
        /// Resetting to 0 and 1 restores the empty state; old chars stay in the array but fall
        /// outside the readable range.
        /// </summary>
        public void Clear()
        {
            ptrRD = 0;
            ptrWR = 1;
        }

        /// <summary>
        /// Walks the unread chars from ptrRD + 1 up to ptrWR, appending each to a string and
        /// comparing its last Term.Length chars with Term; nothing is consumed.
        /// </summary>
        public bool TestTerm(string Term)
        {
            long tempptrRD;
            int LI = 0;
            int Lx;
            string tempString = "";
            bool found = false;



            tempptrRD = ptrRD;
            tempptrRD++;
            if (tempptrRD >= BufferSize)
            {
                tempptrRD = 0;
            }

            LI = Term.Length;
            while ((tempptrRD != ptrWR) && (!found))
            {
                tempString = tempString + Buffer[tempptrRD].ToString();
                LI = Term.Length;
                // While the string is shorter than Term, Lx is clamped to 0 and LI is cut to the
                // string length, so Term is compared with the whole shorter string, which cannot
                // match unless Term is empty. Example: Term CR LF with string A gives Lx 0 and LI
                // 1.
                Lx = tempString.Length - LI;
                if (Lx < 0)
                {
                    Lx = 0;
                }
                if ((Lx + LI) > tempString.Length)
                {
                    LI = tempString.Length - Lx;
                }

                if (Term == tempString.Substring(Lx, LI))
                {
                    return true;
                }
                // Wrapped before the loop test, so a write pointer of 0 still ends the scan.
                tempptrRD++;
                if (tempptrRD >= BufferSize)
                {
                    tempptrRD = 0;
                }
            }

            return false;
        }

        /// <summary>
        /// Advances ptrRD first and undoes the step if it would reach ptrWR, which means the buffer
        /// is empty; c is then 0 and the result is false.
        /// </summary>
        public bool Get(out char c)
        {
            long tempptrRD = ptrRD;
            ptrRD++;
            if (ptrRD >= BufferSize)
            {
                ptrRD = 0;
            }
            if (ptrRD == ptrWR)
            {
                ptrRD = tempptrRD;
                c = (char)0;
                return false;
            }
            c = Buffer[ptrRD];
            return true;
        }

        /// <summary>
        /// Works like CharBuffer.GetString but over chars: after TestTerm confirms that Term is
        /// present, chars are taken one at a time with Get until the tail equals Term, and s gets
        /// everything before it. It returns s.Length, so an empty string before the terminator and
        /// a missing terminator both give 0.
        /// </summary>
        public long GetString(out string s, string Term)
        {
            char c;
            int LI = 0;
            int Lx;
            string tempString = "";
            bool found = false;

            LI = Term.Length;
            s = "";
            if (!(TestTerm(Term))) { return 0; }

            while ((Length() > 0) & (!found))
            {

                Get(out c);
                tempString = tempString + c.ToString();

                LI = Term.Length;
                Lx = tempString.Length - LI;
                if (Lx < 0)
                {
                    Lx = 0;
                }
                if ((Lx + LI) > tempString.Length)
                {
                    LI = tempString.Length - Lx;
                }

                if (Term == tempString.Substring(Lx, LI))
                {
                    found = true;
                    s = tempString.Substring(0, tempString.Length - LI); //entfernt Terminierung und gibt ergebnis string zurück
                }

            }
            return s.Length;
        }



        /// <summary>
        /// Copies the unread chars in order without moving ptrRD; the return value equals Length().
        /// </summary>
        public long GetBufferContent(out string s)
        {
            long i;
            string buf;
            i = 0;
            buf = "";
            long tempptrRD = ptrRD;
            tempptrRD++;
            if (tempptrRD >= BufferSize)
            {
                tempptrRD = 0;
            }
            while (tempptrRD != ptrWR)
            {
                buf = buf + Buffer[tempptrRD].ToString();
                i++;
                tempptrRD++;
                if (tempptrRD >= BufferSize)
                {
                    tempptrRD = 0;
                }
            }
            s = buf;
            return i;
        }

        public long Length()
        {
            long c;


            // Example with Size 10: ptrRD 7 and ptrWR 2 have wrapped, which gives 2 + 10 - 7 - 1 =
            // 4 unread chars in slots 8, 9, 0 and 1.
            if (ptrWR > ptrRD)
            {
                c = ptrWR - ptrRD - 1;
            }
            else
            {
                c = ptrWR + BufferSize - ptrRD - 1;

            }
            return c;


        }
    }



    /// <summary>
    /// Bundles the port, the buffer and the flags that both the caller thread and the RS232 reader
    /// thread use; the reader loop polls the flags as plain fields.
    /// </summary>
    public class PortControlClass
    {
        public System.IO.Ports.SerialPort _serialPort;
        public CharBuffer _ReadBuffer;
        /// <summary>
        /// Keeps the reader loop alive; clearing it lets the thread end.
        /// </summary>
        public bool _RunRead;
        /// <summary>
        /// Switches the reader between reading bytes and the idle branch that handles close
        /// requests.
        /// </summary>
        public bool _DoRead;
        public bool _ReadDone; //rückmeldung das read closed wurde
        public bool _DoClose; //wird vom reader abgefragt wenn der schließ auftrag empfangen wurde zur synchronisierung

        public PortControlClass()
        {
            _serialPort = new System.IO.Ports.SerialPort();
        }
    }


    /// <summary>
    /// Owns one SerialPort and one reader thread for its whole lifetime; Open and Close only switch
    /// reading on and off, and only Dispose ends the thread.
    /// </summary>
    public class RS232
    {
        private Thread readThread;
        private PortControlClass PortControl;
        /// <summary>
        /// The reader sees _RunRead turn false at most one 500 ms read timeout later, because a
        /// blocked ReadByte then throws and the loop checks the flag again; Join waits for that
        /// before the port is closed here.
        /// </summary>
        public void Dispose()
        {
            // Allow the manager thread to exit.
            PortControl._RunRead = false;
            readThread.Join();


            PortControl._serialPort.Close();

        }

        public bool DtrEnable
        {
            get { return PortControl._serialPort.DtrEnable; }
            set { PortControl._serialPort.DtrEnable = value; }
        }

        /// <summary>
        /// The thread starts before any port is open; while _DoRead is false it idles in the
        /// close-handling branch, sleeping 1 ms per pass.
        /// </summary>
        public RS232(CharBuffer ReadBuffer)
        {
            PortControl = new PortControlClass();
            PortControl._ReadBuffer = ReadBuffer;

            // Create the thread object.  This does not start the thread.
            readThread = new Thread(new ParameterizedThreadStart(ReadF)); readThread.Name = "RS232_Read";


            // Start the thread.
            PortControl._DoClose = false;
            PortControl._RunRead = true;

            readThread.Start(PortControl);

        }

        public bool Open(int ComPort, int Baud, int DataBit, int Parity, int StopBit)
        {
            // A ComPort of 3 gives the port name COM3.
            PortControl._serialPort.PortName = string.Format("COM{0}", ComPort);
            PortControl._serialPort.BaudRate = Baud;
            // The int follows the Serial_Class.Parity order, which matches System.IO.Ports.Parity,
            // so a direct cast works.
            PortControl._serialPort.Parity = (System.IO.Ports.Parity)Parity;
            PortControl._serialPort.DataBits = DataBit;
            switch (StopBit)
            {
                case 0:
                    PortControl._serialPort.StopBits = StopBits.One;
                    break;
                case 1:
                    PortControl._serialPort.StopBits = StopBits.OnePointFive;
                    break;
                case 2:
                    PortControl._serialPort.StopBits = StopBits.Two;
                    break;
                default:
                    throw new Exception(string.Format("Invalid StopBit selected, use 0: 1 StopBit, 1: 1.5 StopBit, 2: 2 StopBit\n\n selected: \"{0}\". ", StopBit));
            }
            PortControl._serialPort.Handshake = Handshake.None;
            // The 500 ms read timeout makes a blocked ReadByte in the reader return at regular
            // intervals, so changes to _DoRead, _DoClose and _RunRead are noticed.
            PortControl._serialPort.ReadTimeout = 500;
            PortControl._serialPort.WriteTimeout = 500;

            // Clears any close request still pending, which would otherwise let the reader close
            // the newly opened port.
            PortControl._DoClose = false;
            PortControl._serialPort.Open();
            Thread.Sleep(10);
            // Reading is switched on only after the port opened; if Open throws, the reader stays
            // idle.
            PortControl._DoRead = true;
            return true;
        }


        /// <summary>
        /// The port is closed by the reader thread rather than here, so Close never interrupts a
        /// ReadByte already running on that port. The caller waits up to 100 polls of 10 ms, about
        /// one second, for _ReadDone, then returns without error whether or not the reader
        /// answered.
        /// </summary>
        public void Close()
        {

            int ct = 100;

            PortControl._ReadDone = false;
            PortControl._DoRead = false;
            PortControl._DoClose = true; //anweisung so das  read den port schließen muss

            while ((!PortControl._ReadDone) && (ct > 0)) //entweder open am Read Thread oder timout
            {
                Thread.Sleep(10);
                ct--;

            }



        }

        /// <summary>
        /// Input and terminator are joined into one array and written in a single Write call, so
        /// they go out back to back. Example: ABC with terminator CR gives the four bytes A B C CR.
        /// Throws when the port is not open.
        /// </summary>
        public bool SendString(byte[] InputByteArray, byte[] Terminator)
        {
            if (!PortControl._serialPort.IsOpen)
            {
                throw new Exception("Port Not open");
            }
            int length = InputByteArray.Length + Terminator.Length;
            byte[] sendb = new byte[length];
            int i = 0;

            for (; i < InputByteArray.Length; i++)
            {
                sendb[i] = InputByteArray[i];
            }

            for (int j = 0; j < Terminator.Length; j++)
            {
                sendb[i + j] = Terminator[j];
            }
            PortControl._serialPort.Write(sendb, 0, sendb.Length);


            return true;
        }

        public void SendByte(byte b)
        {
            if (!PortControl._serialPort.IsOpen)
            {
                throw new Exception("Port Not open");
            }
            byte[] sendb = new byte[1];

            sendb[0] = b;
            PortControl._serialPort.Write(sendb, 0, 1);


        }

        public int baud { get; set; }

        /// <summary>
        /// Runs on the reader thread until _RunRead is false. While reading, each byte is queued at
        /// once and Sleep(0) yields; exceptions are swallowed so the loop keeps polling, including
        /// the TimeoutException raised when no byte arrives within 500 ms.
        /// </summary>
        private void ReadF(object ob)
        {
            PortControlClass PC = (PortControlClass)ob;
            byte b;
            while (PC._RunRead)
            {
                if (PC._DoRead)
                {
                    try
                    {
                        b = (byte)PC._serialPort.ReadByte();
                        PC._ReadBuffer.Put(b);
                        Thread.Sleep(0);
                    }
                    catch (Exception)
                    { }
                }
                else
                {
                    // Idle branch: closes the port if a close was requested, then answers with
                    // _ReadDone and clears _DoClose so that the request is carried out only once.
                    try
                    {
                        if (PC._DoClose)
                        {
                            if (PC._serialPort.IsOpen)
                            {
                                PC._serialPort.Close();
                            }
                        }
                        PC._ReadDone = true;
                        PC._DoClose = false;
                        Thread.Sleep(1);
                    }
                    catch (Exception)
                    { }
                }
            }
        }
    }

    public class IPSerial
    {
        /// <summary>
        /// Entry points of the native networked-serial library; each returns an int that callers
        /// pass to CheckErr.
        /// </summary>
        [DllImport("IPSerial.dll")]
        public static extern int nsio_init();

        [DllImport("IPSerial.dll")]
        public static extern int nsio_end();
        [DllImport("IPSerial.dll")]
        public static extern int nsio_open(string server_ip, int port_index, int timeout);
        [DllImport("IPSerial.dll")]
        public static extern int nsio_close(int port_id);
        [DllImport("IPSerial.dll")]
        public static extern int nsio_ioctl(int port_id, int baud, int mode);
        [DllImport("IPSerial.dll")]
        public static extern int nsio_flowctrl(int port_id, int mode);
        [DllImport("IPSerial.dll")]
        public static extern int nsio_baud(int port_id, int speed);
        [DllImport("IPSerial.dll")]
        public static extern int nsio_write(int port_id, byte[] buf, int len);
        [DllImport("IPSerial.dll")]
        public static extern int nsio_read(int port_id, byte[] Buf, int len);
        [DllImport("IPSerial.dll")]
        public static extern int nsio_checkalive(string server_ip, int timeout);
        [DllImport("IPSerial.dll")]
        public static extern int nsio_SetWriteTimeouts(int port_id, int timeout);
        [DllImport("IPSerial.dll")]
        public static extern int nsio_RTS(int port_id, int mode);
        [DllImport("IPSerial.dll")]
        public static extern int nsio_DTR(int port_id, int mode);
        [DllImport("IPSerial.dll")]
        public static extern int nsio_lstatus(int port_id);

        /// <summary>
        /// Zero and every positive value count as success, because nsio_open returns a port id and
        /// nsio_read a byte count. Each listed negative code gets its own message, any other
        /// negative becomes Unknown Error, and all of them are thrown through ThrowErr.
        /// </summary>
        private void CheckErr(int Err) //rückgabewert von ipserial dll muss >=0 sein sonst ist ein Fehler aufgetreten
        {
            string msg;
            bool noerror = false;
            switch (Err)
            {
                case 0:
                    msg = "OK";
                    noerror = true;
                    break;
                case -1:
                    msg = "No such port or port not opened";
                    noerror = false;
                    break;
                case -2:
                    msg = "Bad parameter";
                    noerror = false;
                    break;
                case -3:
                    msg = "Create background thread fail";
                    noerror = false;
                    break;
                case -4:
                    msg = "memory allocate error";
                    noerror = false;
                    break;
                case -100:
                    msg = "Invalid NPort console password";
                    noerror = false;
                    break;
                case -101:
                    msg = "Reset NPort timeout. Maybe the NPort is power down or network cable is disconnected";
                    noerror = false;
                    break;
                case -102:
                    msg = "NPort is not alive. Maybe the NPort is power down or network cable is disconnected";
                    noerror = false;
                    break;
                case -200:
                    msg = "Connect to NPort fail. Maybe the NPortis power down or network cable is disconnected";
                    noerror = false;
                    break;
                case -201:
                    msg = "Socket initialize error";
                    noerror = false;
                    break;
                case -202:
                    msg = "Communication with NPort error";
                    noerror = false;
                    break;
                case -203:
                    msg = "Communication with NPort timeout";
                    noerror = false;
                    break;
                default:
                    if (Err < 0) { msg = "Unknown Error"; noerror = false; }
                    else { msg = "OK"; noerror = true; }
                    break;
            }
            if (!noerror)
            {
                ThrowErr(msg);
            }

        }
        private void ThrowErr(string Msg)
        {
            // _IPName is set only when a host name was resolved, so for a dotted address that part
            // of the message is empty.
            string em = "NPort Error (IP: " + _IPAdr + " PortNr: " + _PortNo + " NPort Name: " + _IPName + ")\r\n" + Msg;
            throw new Exception(em);
        }
        private bool _PortOpen = false;
        /// <summary>
        /// Static, so the library is initialised once per process; Dispose of any instance resets
        /// the flag and calls nsio_end, and the next constructor initialises the library again.
        /// </summary>
        private static bool _InitDone = false;
        private int _PortID = 0;
        private int _PortNo = 0;
        private int _Baud;
        private int _Data;
        private int _Parity;
        private int _Stop;
        private string _IPAdr;
        private string _IPName;

        private CharBuffer _ReadBuffer;

        private System.Threading.Thread RxThread;

        public IPSerial(CharBuffer ReadBuffer)
        {
            _ReadBuffer = ReadBuffer;
            if (!_InitDone)
            {
                CheckErr(nsio_init());
                _InitDone = true;
            }
        }
        public void Dispose()
        {
            if (RxThread != null)
            {
                RxThread.Abort();
                RxThread.Join();
            }
            if (_InitDone)
            {
                _InitDone = false;
                CheckErr(nsio_end());
            }

        }
        private void SetConfig()
        {
            // The three settings are separate bit fields combined with OR into one mode word.
            // Example: 8 data bits, even parity and 1 stop bit give 3 | 8 | 0 = 11.
            int Mode = _Data | _Parity | _Stop;
            CheckErr(nsio_ioctl(_PortID, 13, Mode));
            // The baud rate is set in its own call after the mode.
            CheckErr(nsio_baud(_PortID, _Baud));
        }
        public void DTR(bool ON)
        {
            int Mode;
            if (ON) { Mode = 1; } else { Mode = 0; }

            CheckErr(nsio_DTR(_PortID, Mode));
        }
        public void Open(int PortNo, string NetName, int Baud, int Data, int Parity, int Stop)
        {
            // A second Open while a port is already open is ignored without error.
            if (!_PortOpen)
            {
                _PortNo = PortNo;
                _Baud = Baud;
                if ((Data < 5) | (Data > 8)) { ThrowErr("Invalid number of DataBit"); }
                // Data bits 5 to 8 become the values 0 to 3 in the mode word.
                _Data = Data - 5;
                // The Serial_Class.Parity ordinals map to mode bits as follows: none 0, odd 16,
                // even 8, mark 24, space 32.
                switch (Parity)
                {
                    case 0:
                        _Parity = 0; break;
                    case 2:
                        _Parity = 8; break;
                    case 1:
                        _Parity = 16; break;
                    case 3:
                        _Parity = 24; break;
                    case 4:
                        _Parity = 32; break;
                    default:
                        ThrowErr("Invalid Parity selection"); break;
                }

                // Only 1 stop bit (0) and 2 stop bits (2, giving 4) are accepted; 1.5 stop bits
                // (1) throws.
                switch (Stop)
                {
                    case 0:
                        _Stop = 0; break;
                    case 2:
                        _Stop = 4; break;
                    default:
                        ThrowErr("Invalid Stop Bit selection"); break;
                }


                // A name with four dot-separated parts is used as the address unchanged; any other
                // name is resolved through DNS, its first address is used, and the name is kept
                // for error messages.
                string[] iplist=NetName.Split('.');
                if (iplist.Length == 4) 
                {
                    _IPAdr = NetName;
                }
                else {
                    System.Net.IPHostEntry serverHost =  System.Net.Dns.GetHostEntry(NetName.Trim());
                
                    _IPAdr = serverHost.AddressList[0].ToString();
                    _IPName = NetName;
                }

                // A non-negative result is the port id used by every later call; a negative one
                // throws in CheckErr before the thread starts.
                _PortID = nsio_open(_IPAdr, _PortNo, 1000);
                CheckErr(_PortID);
                SetConfig();
                // The receive thread starts only after configuration succeeds, and _PortOpen is
                // set last, so a throw at any earlier step leaves _PortOpen false and a later Open
                // tries again.
                ThreadStart ThStart = new ThreadStart(OnRxThreadFnc);
                RxThread = new Thread(ThStart);
                RxThread.Priority = ThreadPriority.AboveNormal;
                RxThread.Start();
                _PortOpen = true;

            }

        }

        /// <summary>
        /// The receive thread is aborted and joined before nsio_close, so it is no longer reading
        /// from the port id when that port is closed.
        /// </summary>
        public void Close()
        {
            if (_PortOpen)
            {
                RxThread.Abort();
                RxThread.Join();
                CheckErr(nsio_close(_PortID));

                _PortOpen = false;
            }

        }

        public void SendString(byte[] InputString, byte[] Terminator)
        {
            int length = InputString.Length + Terminator.Length;
            byte[] sendb = new byte[length];
            int i = 0;
            for (; i < InputString.Length; i++)
            {
                sendb[i] = InputString[i];
            }
            for (int j = 0; j < Terminator.Length; j++)
            {
                sendb[i + j] = Terminator[j];
            }
            // Only a negative return throws; a positive count is accepted as it is.
            CheckErr(nsio_write(_PortID, sendb, InputString.Length + Terminator.Length));


        }

        /// <summary>
        /// Fills the read buffer with a fixed text line ending in CR LF about every 300 ms without
        /// touching the device; CheckErr(1) passes because positive values count as success.
        /// </summary>
        private void OnRxThreadFncTest()
        {
            int Err;
            System.Text.StringBuilder messageData = new System.Text.StringBuilder(16);
            while (true)
            {
                Err = 1;
                if (Err != 0)
                {
                    System.Threading.Thread.Sleep(300);
                    CheckErr(Err);
                    messageData.ToString();
                    string instr = "31..06+00015438 40....+00000269 100...+00000000 800...+00019215 801...+00000000 802...+00054295 803...+00012451 804...+00007511 805...+00006650 806...+00006195 807...+00005970 820...+01759251 821...+00000000 822...+01701186 823...+01719514 824...+01665794 825...+01388188 826...+01472323 827...+01560803 840...+00212115 841...+00000000 842...+00228073 843...+00249245 844...+00251141 845...+00190311 846...+00211325 847...+00232576 890...+00000552 891...+00000527 892...+00000524 893...+00000531 894...+00000531 895...+00000527 896...+00000527 897...+00000530 942...+00122508 944...+00000888 946...+00000552 954...+00001290 955...+00052536 960...+00123006 964...+00000630 979...+00000120 980...+00000182 981...+00000068 982...-00000001 983...+00000000 993...+00000005   " + "\r\n";
                    for (int i = 0; i < instr.Length; i++)
                    {
                        char c = instr[i];
                        _ReadBuffer.Put((byte)c);
                    }
                }
                System.Threading.Thread.Sleep(1);
            }
        }


        /// <summary>
        /// Hands the drain to the receive thread and polls every 10 ms until that thread resets
        /// _ClearFlag, so it returns only while a receive thread is running.
        /// </summary>
        public void Clear()
        {
            _ClearFlag = true;
            while (_ClearFlag)
            {
                System.Threading.Thread.Sleep(10);
            }            
        }
        /// <summary>
        /// Set by Clear on the caller thread and reset by the receive thread once a read returns 0.
        /// </summary>
        bool _ClearFlag=false;

        /// <summary>
        /// Polls the device every 10 ms; each read asks for up to 16000 bytes, placed into a
        /// 50000-byte array.
        /// </summary>
        private void OnRxThreadFnc()
        {
            int x;
            byte[] Rxbuf;
            int size;
            size = 50000;
            Rxbuf = new byte[size];
            size = 16000;
            System.Text.StringBuilder messageData = new System.Text.StringBuilder(size);
            while (true)
            {
                messageData.Remove(0, messageData.Length);
                // While a clear is pending, data read is discarded until a read returns 0; only
                // then is the flag reset, which ends the wait in Clear.
                if (_ClearFlag)
                {
                    x = nsio_read(_PortID, Rxbuf, size);
                    if (x != 0)
                    {
                        messageData.ToString();
                    }
                    else
                    {
                        _ClearFlag = false;
                    }
                }
                else
                {
                    x = nsio_read(_PortID, Rxbuf, size);
                    if (x != 0)
                    {
                        // A negative result throws on this thread; a positive one is the byte
                        // count, and that many bytes are queued one at a time.
                        CheckErr(x);
                        for (int i = 0; i < x; i++)
                        {
                            _ReadBuffer.Put(Rxbuf[i]);
                        }
                    }
                }



                System.Threading.Thread.Sleep(10);
            }
        }


    }

}
