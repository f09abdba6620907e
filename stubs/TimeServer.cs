// Stand-in for the daily-reward time server (the game's GetTime page): answers every HTTP GET with this machine's
// current time as d.m.yyyy/h:m:s, on 127.0.0.1 at a free port chosen when it starts.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Servers
{
    public static class TimeServer
    {
        static TcpListener listener;
        static readonly object gate = new object();

        // The page's address; the server starts on first use.
        public static string url
        {
            get
            {
                lock (gate)
                {
                    if (listener == null)
                    {
                        listener = new TcpListener(IPAddress.Loopback, 0);
                        listener.Start();
                        new Thread(Serve) { IsBackground = true, Name = "TimeServer" }.Start();
                    }
                    return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/GetTime.php";
                }
            }
        }

        static void Serve()
        {
            while (true)
            {
                using var client = listener.AcceptTcpClient();
                try
                {
                    var stream = client.GetStream();
                    var request = new StringBuilder();
                    var buffer = new byte[1024];
                    int n;
                    while (!request.ToString().Contains("\r\n\r\n") && (n = stream.Read(buffer, 0, buffer.Length)) > 0)
                        request.Append(Encoding.ASCII.GetString(buffer, 0, n));

                    var now = DateTime.Now;
                    string body = now.Day + "." + now.Month + "." + now.Year + "/" + now.Hour + ":" + now.Minute + ":" + now.Second;
                    var answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length
                        + "\r\nConnection: close\r\n\r\n" + body);
                    stream.Write(answer, 0, answer.Length);
                }
                catch (Exception) { }
            }
        }
    }
}
