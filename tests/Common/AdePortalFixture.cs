// Test fixture for the tax agency portal stand-in (stubs/AdePortal, built by the solution). Link with
// <Compile Include="../Common/*.cs" /> and use as IClassFixture<AdePortalFixture>. API:
//   Url                   base address to give the Ade*Url settings (portal, services and password pages)
//   Cf, Password, Pin     the only credentials the portal accepts
//   Stato()               the portal's record as JSON: {login, sessioni[{Cf,Tipo,Piva}], documenti[{idtrx,progressivo,utenza,documento}]}
//   Scadi()               every session expires (info/me answers 401)
//   Dispose()             stops the portal
using System;
using System.Diagnostics;
using System.Net;

public sealed class AdePortalFixture : IDisposable
{
    public string Cf => "RSSMRA80A01H501U";
    public string Password => "Segreta1";
    public string Pin => "1234567890";
    public string Url { get; }
    readonly Process portal;

    public AdePortalFixture()
    {
        portal = StandIn.Avvia("AdePortal", $"--cf {Cf} --password {Password} --pin {Pin}", out var url);
        Url = url;
    }

    public string Stato() { using (var w = new WebClient()) return w.DownloadString(Url + "/_stub/stato"); }
    public void Scadi() { using (var w = new WebClient()) w.UploadString(Url + "/_stub/scadi", ""); }
    public void Dispose() { try { portal.Kill(); } catch (InvalidOperationException) { } portal.Dispose(); }
}
