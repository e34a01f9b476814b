using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the start (example/) as a user would: commands on standard input, the screen and the log on
// standard output, each run in a data folder of its own unless one is given.
static class Host
{
    public const string Accept = "click Canvas/PrivacyPolicy/Accept";
    public const string Main = "Canvas/Content/Main/";
    public const string Category = Main + "Categories/Downloaded(Clone)#";
    public const string Tile = Main + "Campaigns/Tile(Clone)#";
    public const string Placed = "Placed(Clone)/Model(Clone)/";

    public static string NewData() => Directory.CreateTempSubdirectory("campaigns").FullName;

    public static string Run(params string[] commands) => RunIn(NewData(), "", commands);

    // Accepts the policy and lets the data load; then the commands.
    public static string Menu(params string[] commands) => Run([Accept, "frames 5", .. commands]);

    public static string RunIn(string data, string options, params string[] commands)
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var start = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "Example.dll")}\" \"{data}\" --port {port} {options}")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        using Process host = Process.Start(start);
        foreach (string command in commands) host.StandardInput.WriteLine(command.Replace("$SERVER", "http://127.0.0.1:" + port));
        host.StandardInput.Close();
        string output = host.StandardOutput.ReadToEnd();
        host.WaitForExit();
        return output;
    }

    // The values that call and get printed, in order.
    public static string[] Values(string output) => output.Split('\n')
        .Where(l => l.Contains(" => ") || l.Contains(" = ")).Select(l => l.Substring(l.IndexOf('=') + 2).Trim().TrimStart(' ', '>')).ToArray();
}
