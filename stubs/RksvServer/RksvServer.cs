// Stand-in for the remote RKSV signing server, another program (not in this repository) that holds the
// signature cards of the cash registers. A TcpListener on 127.0.0.1 speaks its protocol with ManagedLib's
// own SCRksvSocketData and SocketDataSerialisation, one request per connection: CHECK_SERVER_RUNNING and
// GET_SEE_SNR. The signature cards are a device: their serial numbers are given on the command line.
// Start: mono RksvServer.exe PORT SERIENNUMMER [SERIENNUMMER ...]
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ManagedLib.CashReg;

namespace RksvServer
{
    public class Server
    {
        private readonly TcpListener listener;
        private readonly List<string> serials;

        public Server(int port, IEnumerable<string> serials)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            this.serials = serials.ToList();
        }

        public static void Main(string[] args)
        {
            new Server(int.Parse(args[0]), args.Skip(1)).Start();
            Console.WriteLine($"RKSV-Signaturserver-Stand-in auf 127.0.0.1:{args[0]}");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(Run) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void Run()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch { return; }

                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    SCRksvSocketData request = SocketDataSerialisation.StreamToObject(stream);
                    if (request == null)
                        continue;

                    SCRksvSocketData answer = new SCRksvSocketData { FunktionCode = request.FunktionCode };
                    if (request.FunktionCode == SCRksvSocketFunktionCode.CHECK_SERVER_RUNNING)
                        answer.Out_ServerRunOK = true;
                    else
                        answer.Out_SEE_SNR_Liste = serials;

                    byte[] payload = Encoding.UTF8.GetBytes(SocketDataSerialisation.ObjectToString(answer));
                    stream.Write(payload, 0, payload.Length);
                }
            }
        }
    }
}
