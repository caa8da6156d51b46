// Stand-in for the game's servers: starts the KBEngine server and the loopback HTTP server in process.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Server
{
    public static class GameServer
    {
        public static string WwwRoot => Environment.GetEnvironmentVariable("GAME_WWW") ?? Path.Combine(UnityEngine.EngineHost.ProjectRoot, "stubs", "Server", "www");

        // Starts both servers; returns the HTTP port to map "203.0.113.10:85" to.
        public static int Start()
        {
            Accounts.Load();
            KbeServer server = new KbeServer();
            KBEngine.KBEngineApp.server = server;
            UnityEngine.EngineHost.OnFrame += () =>
            {
                Battle.Now += UnityEngine.EngineHost.FrameStep;
                foreach (Session session in server.sessions.Values.Distinct().ToList()) session.Tick();
            };
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() => { while (true) Serve(listener.AcceptTcpClient()); }) { IsBackground = true }.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        /// <summary>
        /// Answers one HTTP/1.0 request per connection and then closes it. Headers are read and
        /// ignored, the query string is dropped, the path is read as a file under WwwRoot, and HEAD
        /// gets headers only.
        /// </summary>
        static void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string[] request = (reader.ReadLine() ?? "").Split(' ');
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                string path = request.Length > 1 ? Uri.UnescapeDataString(request[1].Split('?')[0]).TrimStart('/') : "";
                string file = Path.GetFullPath(Path.Combine(WwwRoot, path));
                bool found = File.Exists(file);
                byte[] body = found ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("not found");
                byte[] head = Encoding.ASCII.GetBytes((found ? "HTTP/1.0 200 OK" : "HTTP/1.0 404 Not Found") + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                if (request[0] != "HEAD") stream.Write(body, 0, body.Length);
            }
        }
    }
}
