// Stand-in for the mail hosts' SMTP servers (company SMTP and PEC SMTP): a loopback SMTP server with STARTTLS,
// implicit TLS (465 style) and AUTH PLAIN/LOGIN that stores each message it receives, as it arrived, as an .eml file.
// OPENSSL_CONF=/etc/ssl/mailstub/openssl.cnf dotnet MailServer.dll <folder> [smtpPort=2525] [smtpsPort=4650] [user:password]  (no user:password: any credentials)
// The certificate is the one stubs/Mail/setup.sh makes in /etc/ssl/mailstub.
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;

var dir = Directory.CreateDirectory(args[0]).FullName;
int smtp = args.Length > 1 ? int.Parse(args[1]) : 2525, smtps = args.Length > 2 ? int.Parse(args[2]) : 4650, seq = 0;
string login = args.Length > 3 ? args[3] : null;
var cert = X509Certificate2.CreateFromPemFile("/etc/ssl/mailstub/localhost.crt", "/etc/ssl/mailstub/localhost.key");
var listeners = new[] { new TcpListener(IPAddress.Loopback, smtp), new TcpListener(IPAddress.Loopback, smtps) };
foreach (var l in listeners) l.Start();
Console.WriteLine($"SMTP on 127.0.0.1:{smtp} (STARTTLS) and :{smtps} (TLS), messages in {dir}");
await Task.WhenAll(Accept(listeners[0], false), Accept(listeners[1], true));

async Task Accept(TcpListener l, bool tls)
{
    while (true)
    {
        var c = await l.AcceptTcpClientAsync();
        _ = Task.Run(async () =>
        {
            try { using (c) await Session(c.GetStream(), tls); }
            catch (Exception e) { Console.Error.WriteLine(e.Message); }
        });
    }
}

async Task<Stream> Tls(Stream s)
{
    var ssl = new SslStream(s);
    // Mono's System.Net.Mail asks for TLS 1.0 on STARTTLS: offer it too (OPENSSL_CONF=/etc/ssl/mailstub/openssl.cnf allows it).
#pragma warning disable SYSLIB0039
    await ssl.AuthenticateAsServerAsync(cert, false, SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12 | SslProtocols.Tls13, false);
    return ssl;
}

async Task Session(Stream s, bool secure)
{
    if (secure) s = await Tls(s);
    var r = new StreamReader(s, Encoding.Latin1);
    var w = new StreamWriter(s, Encoding.Latin1) { NewLine = "\r\n", AutoFlush = true };
    // Without a user:password argument a session counts as authenticated from the greeting on, so
    // MAIL is accepted with no AUTH at all; a real submission server that requires authentication
    // answers 530 instead.
    bool authed = login == null;
    string from = null;
    var rcpt = new List<string>();
    string B64(string v) => Encoding.UTF8.GetString(Convert.FromBase64String(v));
    async Task<string> Ask(string prompt) { await w.WriteLineAsync("334 " + prompt); return await r.ReadLineAsync(); }
    string Addr(string v) { var m = Regex.Match(v, "<([^>]*)>"); return m.Success ? m.Groups[1].Value : v[(v.IndexOf(':') + 1)..].Trim(); }
    await w.WriteLineAsync("220 localhost ESMTP mail stand-in");
    while (await r.ReadLineAsync() is string line)
    {
        var p = line.Split(' ', 2);
        string arg = p.Length > 1 ? p[1] : "", reply = "250 OK";
        switch (p[0].ToUpperInvariant())
        {
            case "EHLO": reply = "250-localhost\r\n" + (secure ? "" : "250-STARTTLS\r\n") + "250 AUTH PLAIN LOGIN"; break;
            case "HELO": reply = "250 localhost"; break;
            case "STARTTLS":
                await w.WriteLineAsync("220 Ready to start TLS");
                s = await Tls(s);
                r = new StreamReader(s, Encoding.Latin1);
                w = new StreamWriter(s, Encoding.Latin1) { NewLine = "\r\n", AutoFlush = true };
                secure = true;
                continue;
            case "AUTH":
                var a = arg.Split(' ');
                string user, pass;
                if (a[0].ToUpperInvariant() == "PLAIN")
                {
                    var up = B64(a.Length > 1 ? a[1] : await Ask("")).Split('\0');
                    (user, pass) = (up[1], up[2]);
                }
                else
                {
                    user = B64(a.Length > 1 ? a[1] : await Ask("VXNlcm5hbWU6"));
                    pass = B64(await Ask("UGFzc3dvcmQ6"));
                }
                authed = login == null || login == user + ":" + pass;
                reply = authed ? "235 2.7.0 Authentication successful" : "535 5.7.8 Authentication credentials invalid";
                break;
            case "MAIL":
                if (!authed) { reply = "530 5.7.0 Authentication required"; break; }
                from = Addr(arg);
                rcpt.Clear();
                break;
            // RCPT takes any address and needs neither AUTH nor an earlier MAIL; only DATA checks
            // that both came, where a real server answers 503 to RCPT before MAIL.
            case "RCPT": rcpt.Add(Addr(arg)); break;
            case "DATA":
                if (from == null || rcpt.Count == 0) { reply = "503 5.5.1 MAIL and RCPT first"; break; }
                await w.WriteLineAsync("354 End data with <CR><LF>.<CR><LF>");
                // Nothing is relayed: however many RCPT commands came, one file holds the message,
                // with Return-Path and a single Delivered-To naming every recipient put in front
                // of the data the client sent.
                var msg = new StringBuilder($"Return-Path: <{from}>\r\nDelivered-To: {string.Join(", ", rcpt)}\r\n");
                while (await r.ReadLineAsync() is string d && d != ".")
                    msg.Append(d.StartsWith('.') ? d[1..] : d).Append("\r\n");
                var file = Path.Combine(dir, $"{DateTime.Now:yyyyMMdd-HHmmss-fff}-{Interlocked.Increment(ref seq):D4}.eml");
                await File.WriteAllTextAsync(file + ".tmp", msg.ToString(), Encoding.Latin1);
                File.Move(file + ".tmp", file);
                Console.WriteLine("stored " + file);
                from = null;
                break;
            case "RSET": from = null; rcpt.Clear(); break;
            case "NOOP": break;
            case "QUIT": await w.WriteLineAsync("221 Bye"); return;
            default: reply = "502 5.5.2 Command not implemented"; break;
        }
        await w.WriteLineAsync(reply);
    }
}
