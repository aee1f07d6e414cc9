// Test fixture for the licence server stand-in (stubs/LicenseServer, built by the solution), which refuses
// every registration. API:
//   Url          base address to give the LicenzaServerUrl setting
//   Ricevuta()   the next registration it received, as it prints it ("licenza=… cliente=…"); null after 5 s
//   Dispose()    stops the server
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public sealed class LicenseServerFixture : IDisposable
{
    public string Url { get; }
    readonly BlockingCollection<string> ricevute = new BlockingCollection<string>();
    readonly Process server;

    public LicenseServerFixture()
    {
        var dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Enterprise.sln"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
        var l = new TcpListener(IPAddress.Loopback, 0); l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
        Url = "http://127.0.0.1:" + port;
        server = Process.Start(new ProcessStartInfo("dotnet", $"{dir}/stubs/LicenseServer/bin/Debug/net10.0/LicenseServer.dll --port {port}")
        { UseShellExecute = false, RedirectStandardOutput = true });
        server.OutputDataReceived += (s, e) => { if (e.Data != null && e.Data.StartsWith("licenza=")) ricevute.Add(e.Data); };
        server.BeginOutputReadLine();
        for (var i = 0; i < 200; i++, Thread.Sleep(100))
            try { using (new TcpClient("127.0.0.1", port)) return; } catch (SocketException) { }
        throw new InvalidOperationException("LicenseServer is not listening on " + port);
    }

    public string Ricevuta() => ricevute.TryTake(out var r, 5000) ? r : null;
    public void Dispose() { try { server.Kill(); } catch (InvalidOperationException) { } server.Dispose(); }
}
