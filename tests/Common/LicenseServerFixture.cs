// Test fixture for the licence server stand-in (stubs/LicenseServer, built by the solution), which refuses
// every registration. API:
//   Url          base address to give the LicenzaServerUrl setting
//   Ricevuta()   the next registration it received, as it prints it ("licenza=… cliente=…"); null after 5 s
//   Dispose()    stops the server
using System;
using System.Collections.Concurrent;
using System.Diagnostics;

public sealed class LicenseServerFixture : IDisposable
{
    public string Url { get; }
    readonly BlockingCollection<string> ricevute = new BlockingCollection<string>();
    readonly Process server;

    public LicenseServerFixture()
    {
        server = StandIn.Avvia("LicenseServer", "", out var url, riga => { if (riga.StartsWith("licenza=")) ricevute.Add(riga); });
        Url = url;
    }

    public string Ricevuta() => ricevute.TryTake(out var r, 5000) ? r : null;
    public void Dispose() { try { server.Kill(); } catch (InvalidOperationException) { } server.Dispose(); }
}
