// Stand-in for the game's update and tournament servers (not the servers): on a loopback port it
// serves /packs.xml and /news.xml from the files in ServerFiles/, and the server's UTC time as
// ticks. Run it with `dotnet run --project stubs/UpdateServer [port]` (8780 by default, the
// game's default address); tests start it on a free port.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class UpdateServer : IDisposable
{
    public const string TimePath = "/TournamentService.svc/Tournament/GetServerUtcDateTimeTicks";

    private readonly TcpListener listener;

    // Path to body, loaded from ServerFiles/; a test may replace one.
    public readonly Dictionary<string, string> Files = new Dictionary<string, string>();

    // The server's clock; null is the real time. A test may set it.
    public DateTime? Time;

    public string Url { get; private set; }

    public UpdateServer(int port = 0)
    {
        foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "ServerFiles")))
            Files["/" + Path.GetFileName(file)] = File.ReadAllText(file);
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
        new Thread(Serve) { IsBackground = true }.Start();
    }

    private void Serve()
    {
        try
        {
            while (true)
                using (var client = listener.AcceptTcpClient())
                {
                    try { Answer(client.GetStream()); }
                    catch (IOException) { }
                }
        }
        catch (SocketException) { }
        catch (ObjectDisposedException) { }
    }

    private void Answer(NetworkStream stream)
    {
        var reader = new StreamReader(stream, Encoding.ASCII);
        string[] request = (reader.ReadLine() ?? "").Split(' ');
        while (!string.IsNullOrEmpty(reader.ReadLine())) { }
        string path = request.Length > 1 ? request[1] : "";
        string body;
        bool found = true;
        if (path == TimePath)
            body = (Time ?? DateTime.UtcNow).Ticks.ToString();
        else if (!Files.TryGetValue(path, out body))
        {
            found = false;
            body = "Not found";
        }
        byte[] data = Encoding.UTF8.GetBytes(body);
        string head = "HTTP/1.1 " + (found ? "200 OK" : "404 Not Found") + "\r\nContent-Type: text/plain; charset=utf-8\r\n"
            + "Content-Length: " + data.Length + "\r\nConnection: close\r\n\r\n";
        stream.Write(Encoding.ASCII.GetBytes(head));
        stream.Write(data);
    }

    public void Dispose()
    {
        listener.Stop();
    }

    public static void Main(string[] args)
    {
        var server = new UpdateServer(args.Length > 0 ? int.Parse(args[0]) : 8780);
        Console.WriteLine("Serving on " + server.Url);
        Thread.Sleep(Timeout.Infinite);
    }
}
