// Stand-in for the vendor's licence server as SyviVel uses it: the registration
// (GET .../register_client.php?licenza=PCID&cliente=NAME) sent by the licence button of Impostazioni > Varie.
// Every request is refused (403, "Licenza rifiutata"), whatever it carries; each prints the licenza and
// cliente received. SyviVel's appSetting LicenzaServerUrl points here.
// dotnet LicenseServer.dll [--port 14390]
using System.Net;
using System.Text;

int port = args.Length > 1 && args[0] == "--port" ? int.Parse(args[1]) : 14390;
var http = new HttpListener();
http.Prefixes.Add($"http://127.0.0.1:{port}/");
http.Start();
Console.WriteLine($"LicenseServer on http://127.0.0.1:{port}/");
while (true)
{
    var ctx = await http.GetContextAsync();
    Console.WriteLine($"licenza={ctx.Request.QueryString["licenza"]} cliente={ctx.Request.QueryString["cliente"]}");
    var testo = Encoding.UTF8.GetBytes("Licenza rifiutata");
    ctx.Response.StatusCode = 403;
    ctx.Response.OutputStream.Write(testo);
    ctx.Response.Close();
}
