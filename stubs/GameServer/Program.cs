// Stand-in for the game's web server host: reads the settings and answers HTTP/1.1 GETs and form POSTs on 127.0.0.1 with GameSite.
// Usage: GameServer [port] [data.json]   (or --data data.json; 0 = any free port)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// Serves a single GameSite over HTTP on loopback: Main takes the port (first argument, default
/// 5055) and data file (second argument or --data) and runs each accepted connection in a task.
/// Serve reads one request, passes its path and form body to Answer, and replies 200 with the text,
/// or 404.
/// </summary>
static class Program
{
    const int DefaultPort = 5055;

    static int Main(string[] args)
    {
        string portText = null;
        string dataFile = null;
        List<string> positional = new List<string>();
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length) dataFile = args[++i];
            else positional.Add(args[i]);
        }
        if (positional.Count > 0) portText = positional[0];
        if (positional.Count > 1) dataFile = positional[1];
        int port = string.IsNullOrEmpty(portText) ? DefaultPort : int.Parse(portText, CultureInfo.InvariantCulture);

        GameSite site = new GameSite(dataFile);
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("listening on http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            _ = Task.Run(() => Serve(client, site));
        }
    }

    // One request a connection: the request line (any length), the headers, a form body (Content-Length), the answer.
    static async Task Serve(TcpClient client, GameSite site)
    {
        try
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream, Encoding.UTF8, false, 8192, true);
                string requestLine = await reader.ReadLineAsync();
                if (requestLine == null) return;
                string header;
                int length = 0;
                while (!string.IsNullOrEmpty(header = await reader.ReadLineAsync()))
                    if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(header.Substring(15).Trim());
                char[] form = new char[length];
                if (length > 0) await reader.ReadBlockAsync(form, 0, length);

                string[] parts = requestLine.Split(' ');
                string body = parts.Length == 3 ? site.Answer(parts[1], new string(form)) : null;
                int status = body != null ? 200 : 404;
                byte[] content = Encoding.UTF8.GetBytes(body ?? "not found");
                string head = "HTTP/1.1 " + (status == 200 ? "200 OK" : "404 Not Found") + "\r\n"
                    + "Content-Type: text/plain; charset=utf-8\r\n"
                    + "Content-Length: " + content.Length + "\r\n"
                    + "Connection: close\r\n\r\n";
                byte[] headBytes = Encoding.ASCII.GetBytes(head);
                await stream.WriteAsync(headBytes, 0, headBytes.Length);
                await stream.WriteAsync(content, 0, content.Length);
            }
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("request failed: " + e.Message);
        }
    }
}
