// Replacement for the URL shortener service the game posts its share links to (Google's
// urlshortener/v1 API): a small HTTP program on this machine's loopback. POST
// /urlshortener/v1/url with {"longUrl": ...} stores the long URL under a new code and answers
// {"id": short link}; GET of the short link redirects to the long one.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

public sealed class Shortener : IDisposable
{
    readonly HttpListener m_Listener = new HttpListener();
    readonly ConcurrentDictionary<string, string> m_Links = new ConcurrentDictionary<string, string>();
    int m_Next;

    public string BaseUrl { get; }

    public Shortener(int port)
    {
        BaseUrl = "http://127.0.0.1:" + port + "/";
        m_Listener.Prefixes.Add(BaseUrl);
        m_Listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
        while (m_Listener.IsListening)
        {
            HttpListenerContext context;
            try { context = m_Listener.GetContext(); }
            catch (Exception) { return; }
            try { Answer(context); }
            catch (Exception e) { Reply(context.Response, 500, "{\"error\": \"" + e.Message.Replace("\"", "'") + "\"}"); }
        }
    }

    void Answer(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string path = request.Url.AbsolutePath.Trim('/');
        if (request.HttpMethod == "POST" && path == "urlshortener/v1/url")
        {
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            string longUrl = JsonSerializer.Deserialize<Dictionary<string, string>>(body)["longUrl"];
            // Unlike the public service, links live only in memory and are lost with this process.
            // Codes are a hex counter, with 3e9 (1001) first.
            string code = Convert.ToString(Interlocked.Increment(ref m_Next) + 1000, 16);
            m_Links[code] = longUrl;
            string json = JsonSerializer.Serialize(new Dictionary<string, string>
            {
                { "kind", "urlshortener#url" }, { "id", BaseUrl + code }, { "longUrl", longUrl },
            });
            Reply(context.Response, 200, json);
        }
        else if (request.HttpMethod == "GET" && m_Links.TryGetValue(path, out string target))
        {
            context.Response.Redirect(target);
            context.Response.StatusCode = 301;
            context.Response.Close();
        }
        else
        {
            Reply(context.Response, 404, "{\"error\": \"not found\"}");
        }
    }

    static void Reply(HttpListenerResponse response, int status, string json)
    {
        byte[] data = Encoding.UTF8.GetBytes(json);
        response.StatusCode = status;
        response.ContentType = "application/json";
        response.OutputStream.Write(data, 0, data.Length);
        response.Close();
    }

    public void Dispose() => m_Listener.Close();
}

public static class Program
{
    /// <summary>Serves on the port given (default 8089) until stopped.</summary>
    public static int Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8089;
        using (Shortener shortener = new Shortener(port))
        {
            Console.WriteLine("URL shortener on " + shortener.BaseUrl);
            Thread.Sleep(Timeout.Infinite);
        }
        return 0;
    }
}
