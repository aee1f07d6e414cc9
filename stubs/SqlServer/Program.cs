// Stand-in for SQL Server: a loopback TDS server that hands T-SQL on to SQLite files (one per database).
// Usage: dotnet SqlServer.dll --port 14330 --data <folder> [--parent <pid>: exit when that process ends]
using System.Net;
using System.Net.Sockets;

namespace SqlServerStandIn;

static class Program
{
    public static string DataDir = ".";
    static void WatchParent(int pid) => new Thread(() =>
    {
        while (true)
        {
            try { if (System.Diagnostics.Process.GetProcessById(pid).HasExited) break; } catch (ArgumentException) { break; }
            Thread.Sleep(2000);
        }
        Environment.Exit(0);
    }) { IsBackground = true }.Start();

    static void Main(string[] args)
    {
        int port = 14330;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            if (args[i] == "--data") DataDir = Path.GetFullPath(args[i + 1]);
            if (args[i] == "--parent") WatchParent(int.Parse(args[i + 1]));
        }
        Directory.CreateDirectory(DataDir);
        System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        var l = new TcpListener(IPAddress.Loopback, port);
        l.Start();
        Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}, data in {DataDir}");
        while (true)
        {
            var c = l.AcceptTcpClient();
            c.NoDelay = true;
            new Thread(() => new Conn(c).Run()) { IsBackground = true }.Start();
        }
    }
}
