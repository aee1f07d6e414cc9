// Test fixture for the tax agency portal stand-in (stubs/AdePortal, built by the solution). Link with
// <Compile Include="../Common/*.cs" /> and use as IClassFixture<AdePortalFixture>. API:
//   Url                   base address to give the Ade*Url settings (portal, services and password pages)
//   Cf, Password, Pin     the only credentials the portal accepts
//   Stato()               the portal's record as JSON: {login, sessioni[{Cf,Tipo,Piva}], documenti[{idtrx,progressivo,utenza,documento}]}
//   Scadi()               every session expires (info/me answers 401)
//   Dispose()             stops the portal
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public sealed class AdePortalFixture : IDisposable
{
    public string Cf => "RSSMRA80A01H501U";
    public string Password => "Segreta1";
    public string Pin => "1234567890";
    public string Url { get; }
    readonly Process portal;

    public AdePortalFixture()
    {
        var dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Enterprise.sln"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
        var l = new TcpListener(IPAddress.Loopback, 0); l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
        Url = "http://127.0.0.1:" + port;
        portal = Process.Start(new ProcessStartInfo("dotnet", $"{dir}/stubs/AdePortal/bin/Debug/net10.0/AdePortal.dll --port {port} --cf {Cf} --password {Password} --pin {Pin}")
        { UseShellExecute = false, RedirectStandardOutput = true });
        portal.OutputDataReceived += (s, e) => { };
        portal.BeginOutputReadLine();
        for (var i = 0; i < 200; i++, Thread.Sleep(100))
            try { using (new TcpClient("127.0.0.1", port)) return; } catch (SocketException) { }
        throw new InvalidOperationException("AdePortal is not listening on " + port);
    }

    public string Stato() { using (var w = new WebClient()) return w.DownloadString(Url + "/_stub/stato"); }
    public void Scadi() { using (var w = new WebClient()) w.UploadString(Url + "/_stub/scadi", ""); }
    public void Dispose() { try { portal.Kill(); } catch (InvalidOperationException) { } portal.Dispose(); }
}
