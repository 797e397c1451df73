/*
 * Wraps an IPv4 TCP stream socket for text-style exchange with a remote endpoint. Callers pass in
 * a shared CharBuffer, connect with Open, send byte strings with a terminator appended, and poll
 * for incoming bytes, which are copied one at a time into that buffer. Close discards the socket
 * and makes a fresh one, so Open can be called again.
 */
using System;

namespace Serial_IF2
{
    public class TCPSocket
    {
        #region field and constructor
        private System.Net.Sockets.Socket _ComSocket;
        /// <summary>
        /// Owned by the caller, who reads received bytes from it; this class only writes into it
        /// with Put.
        /// </summary>
        private CharBuffer _ReadBuffer;

        public TCPSocket(CharBuffer ReadBuffer)
        {
            _ReadBuffer = ReadBuffer;
            try
            {
                _ComSocket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork,
                                                   System.Net.Sockets.SocketType.Stream,
                                                   System.Net.Sockets.ProtocolType.IP);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            } 
        }
        #endregion
        
        public void Dispose()
        {
        }

        #region Open/Close

        /// <summary>
        /// IPAddress.Parse throws on a malformed address string. Connect runs only when the socket
        /// is not already connected. The result is true whenever no exception occurs.
        /// </summary>
        public bool Open(string IPAdrStr, int Port)
        {
            System.Net.IPEndPoint RemEndPoint = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(IPAdrStr), Port);

            if (!_ComSocket.Connected)
            {
                _ComSocket.Connect(RemEndPoint);
            }
            return (true);
        }

        /// <summary>
        /// Closes the socket whether or not it is still connected. A closed socket cannot connect
        /// again, so a new one is made for the next Open.
        /// </summary>
        public void Close()
        {
            _ComSocket.Close();
            _ComSocket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork,
                                               System.Net.Sockets.SocketType.Stream,
                                               System.Net.Sockets.ProtocolType.IP);
        }

        #endregion
              
        #region Interface Members

        /// <summary>
        /// Builds one buffer with the input followed by the terminator. For example, a 3-byte input
        /// and a 2-byte terminator give 5 bytes, with the terminator at indexes 3 and 4, because i
        /// ends at the input length.
        /// </summary>
        public void SendString(Byte[] InputString, byte[] Terminator )
        {
            Byte[] WriteBuff = new Byte[InputString.Length + Terminator.Length];
            int i = 0;
            for (; i < InputString.Length; i++)
            {
                WriteBuff[i] = InputString[i];
            }
            for (int j = 0; j< Terminator.Length;j++ )
            {
                WriteBuff[i+j] = Terminator[j];
            }
            _ComSocket.Send(WriteBuff, WriteBuff.Length, System.Net.Sockets.SocketFlags.None);
        }

        public void OnRx()
        {
            int bytesleft;
            byte[] data = new byte[5000];
            // Checking Available first keeps Receive from blocking when nothing has arrived.
            bytesleft = _ComSocket.Available;
            if (bytesleft > 0)
            {
               // Reads at most 5000 bytes per call; anything beyond stays queued for the next
               // poll.
               bytesleft = _ComSocket.Receive(data);
               {
                    byte ch;
                    for (int b = 0; b < bytesleft; b++)
                    {
                        ch = data[b];
                        _ReadBuffer.Put(ch);
                    }
               }
            }
        }

        /// <summary>
        /// Same body as the public OnRx, with the signature of a System.Timers Elapsed handler.
        /// </summary>
        private void OnRx(Object source, System.Timers.ElapsedEventArgs e)
        {
            int bytesleft;
            byte[] data = new byte[5000];
            bytesleft = _ComSocket.Available;
            if (bytesleft > 0)
            {
                bytesleft = _ComSocket.Receive(data);

                {
                    byte ch;
                    for (int b = 0; b < bytesleft; b++)
                    {
                        ch = data[b];
                        _ReadBuffer.Put(ch);
                    }
                }
            }

        }


        #endregion
    }
}
