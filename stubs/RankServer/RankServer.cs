// Stand-in for the game's score server: plain HTTP on a loopback port.
// GET /score?uid=&name=&score= keeps each uid's best score and name; GET /rank?uid= answers the top ten, best first,
// then the asking player's own row, one "uid<TAB>name<TAB>score" line a row.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class RankServer
{
    readonly TcpListener listener;
    readonly Dictionary<string, KeyValuePair<string, int>> best = new Dictionary<string, KeyValuePair<string, int>>();

    public RankServer(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }
    public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

    void Serve()
    {
        while (true)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            using (NetworkStream stream = client.GetStream())
            {
                var reader = new StreamReader(stream, Encoding.ASCII);
                string[] request = (reader.ReadLine() ?? "").Split(' ');
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                int status = 200;
                string body = request.Length > 1 ? Answer(request[1], ref status) : null;
                if (body == null) { status = 404; body = "not found"; }
                byte[] data = Encoding.UTF8.GetBytes(body);
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + (status == 200 ? " OK" : status == 400 ? " Bad Request" : " Not Found") +
                    "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + data.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(data, 0, data.Length);
            }
        }
    }

    string Answer(string target, ref int status)
    {
        int q = target.IndexOf('?');
        string path = q < 0 ? target : target.Substring(0, q);
        var query = (q < 0 ? "" : target.Substring(q + 1)).Split('&').Where(p => p.Contains('='))
            .ToDictionary(p => p.Substring(0, p.IndexOf('=')), p => Uri.UnescapeDataString(p.Substring(p.IndexOf('=') + 1)));
        query.TryGetValue("uid", out string uid);
        lock (best)
        {
            if (path == "/score" && uid != null && query.ContainsKey("name") && int.TryParse(query.GetValueOrDefault("score"), out int score))
            {
                if (!best.TryGetValue(uid, out var old) || old.Value < score) best[uid] = new KeyValuePair<string, int>(query["name"], score);
                return "ok";
            }
            if (path == "/rank")
            {
                var rows = best.OrderByDescending(p => p.Value.Value).Take(10).ToList();
                if (uid != null && best.ContainsKey(uid)) rows.Add(new KeyValuePair<string, KeyValuePair<string, int>>(uid, best[uid]));
                return string.Concat(rows.Select(p => p.Key + "\t" + p.Value.Key + "\t" + p.Value.Value + "\n"));
            }
        }
        status = 400;
        return path == "/score" ? "bad score" : null;
    }
}
