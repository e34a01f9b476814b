// Stand-in for the campaign backend: a static file server on loopback for the files under its
// folder; in JSON files $SERVER stands for the server's own address.
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public static class BackendServer
{
    public static HttpListener Start(string folder, int port)
    {
        string root = "http://127.0.0.1:" + port;
        var listener = new HttpListener();
        listener.Prefixes.Add(root + "/");
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); } catch (HttpListenerException) { return; }
                string path = Path.Combine(folder, context.Request.Url.AbsolutePath.TrimStart('/'));
                if (!File.Exists(path)) context.Response.StatusCode = 404;
                else if (path.EndsWith(".json")) context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(File.ReadAllText(path).Replace("$SERVER", root)));
                else context.Response.OutputStream.Write(File.ReadAllBytes(path));
                context.Response.Close();
            }
        }) { IsBackground = true }.Start();
        return listener;
    }
}
