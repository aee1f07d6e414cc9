// Starts a stand-in server of stubs/ (built by the solution) on a free loopback port and waits until it listens; each
// line it prints goes to riga.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

static class StandIn
{
    public static Process Avvia(string nome, string argomenti, out string url, Action<string> riga = null)
    {
        var dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Enterprise.sln"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
        var l = new TcpListener(IPAddress.Loopback, 0); l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
        url = "http://127.0.0.1:" + port;
        var server = Process.Start(new ProcessStartInfo("dotnet", $"{dir}/stubs/{nome}/bin/Debug/net10.0/{nome}.dll --port {port} {argomenti}")
        { UseShellExecute = false, RedirectStandardOutput = true });
        server.OutputDataReceived += (s, e) => { if (e.Data != null) riga?.Invoke(e.Data); };
        server.BeginOutputReadLine();
        for (var i = 0; i < 200; i++, Thread.Sleep(100))
            try { using (new TcpClient("127.0.0.1", port)) return server; } catch (SocketException) { }
        throw new InvalidOperationException(nome + " is not listening on " + port);
    }
}
