// Test fixture for the mail stand-ins (stubs/Mail; stubs/Mail/setup.sh must have run, as root). Link with
// <Compile Include="../Common/*.cs" /> and use as IClassFixture<MailFixture>. API:
//   Host                  "localhost" (the run-time certificate names localhost and 127.0.0.1, trusted by Mono)
//   SmtpPort              SMTP with STARTTLS (System.Net.Mail EnableSsl, MailKit StartTls); AUTH PLAIN/LOGIN, any credentials
//   SmtpsPort             SMTP on implicit TLS (465 style)
//   ImapsPort             IMAP on implicit TLS (993 style, dovecot); any user name, password ImapPassword
//   Received()            the messages received by SMTP so far, oldest first, each as it arrived (after a
//                         Return-Path and a Delivered-To line with the envelope sender and recipients)
//   MailDir               the folder of the received .eml files
//   PutInInbox(from, subject, fileName, content)  puts an unread message with that attachment into the IMAP INBOX
//   Mailbox(folder)       the raw messages now in an IMAP folder ("INBOX" or a folder name such as "ERRORI")
//   Dispose()             stops both servers
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public sealed class MailFixture : IDisposable
{
    public string Host => "localhost";
    public string ImapPassword => "secret";
    public int SmtpPort { get; }
    public int SmtpsPort { get; }
    public int ImapsPort { get; }
    public string MailDir => Path.Combine(root, "smtp");
    readonly string root = Path.Combine(Path.GetTempPath(), "mailstub-" + Guid.NewGuid().ToString("N"));
    readonly Process smtp, imap;
    int seq;

    public MailFixture()
    {
        var ls = new[] { 0, 1, 2 }.Select(_ => new TcpListener(IPAddress.Loopback, 0)).ToArray();
        foreach (var l in ls) l.Start();
        (SmtpPort, SmtpsPort, ImapsPort) = (Port(ls[0]), Port(ls[1]), Port(ls[2]));
        var dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Enterprise.sln"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
        var box = Path.Combine(root, "Maildir");
        foreach (var d in new[] { "tmp", "new", "cur" }) Directory.CreateDirectory(Path.Combine(box, d));
        Process.Start("chmod", $"-R 777 {box}").WaitForExit();
        File.WriteAllText(Path.Combine(root, "dovecot.conf"), $@"base_dir = {root}/run
state_dir = {root}/state
log_path = {root}/dovecot.log
protocols = imap
listen = 127.0.0.1
ssl = required
ssl_cert = </etc/ssl/mailstub/localhost.crt
ssl_key = </etc/ssl/mailstub/localhost.key
auth_mechanisms = plain login
auth_failure_delay = 0
passdb {{
  driver = static
  args = password={ImapPassword}
}}
userdb {{
  driver = static
  args = uid=nobody gid=nogroup home={root}
}}
mail_location = maildir:{box}
maildir_copy_with_hardlinks = no
service imap-login {{
  inet_listener imap {{
    port = 0
  }}
  inet_listener imaps {{
    port = {ImapsPort}
    ssl = yes
  }}
}}
");
        smtp = Start("dotnet", $"{dir}/stubs/Mail/bin/Debug/net10.0/MailServer.dll {MailDir} {SmtpPort} {SmtpsPort}", SmtpPort);
        try { imap = Start("dovecot", $"-F -c {root}/dovecot.conf", ImapsPort); }
        catch { smtp.Kill(); throw; }
    }

    static Process Start(string file, string args, int port)
    {
        var si = new ProcessStartInfo(file, args) { UseShellExecute = false };
        si.EnvironmentVariables["OPENSSL_CONF"] = "/etc/ssl/mailstub/openssl.cnf";
        var p = Process.Start(si);
        for (var i = 0; i < 200; i++, Thread.Sleep(100))
            try { using (new TcpClient("127.0.0.1", port)) return p; } catch (SocketException) { }
        p.Kill();
        throw new InvalidOperationException($"{file} {args} is not listening on {port}: was stubs/Mail/setup.sh run?");
    }

    static int Port(TcpListener l)
    {
        var port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    public string[] Received() =>
        Directory.GetFiles(MailDir, "*.eml").OrderBy(f => f, StringComparer.Ordinal).Select(File.ReadAllText).ToArray();

    public void PutInInbox(string from, string subject, string fileName, byte[] content)
    {
        var name = $"{DateTime.UtcNow.Ticks}.{Interlocked.Increment(ref seq)}.localhost";
        var tmp = Path.Combine(root, "Maildir", "tmp", name);
        File.WriteAllText(tmp, $"From: {from}\r\nTo: pec@localhost\r\nSubject: {subject}\r\nDate: {DateTime.UtcNow:R}\r\n" +
            $"Message-ID: <{name}>\r\nMIME-Version: 1.0\r\nContent-Type: multipart/mixed; boundary=\"b\"\r\n\r\n" +
            "--b\r\nContent-Type: text/plain\r\n\r\n" + subject + "\r\n--b\r\nContent-Type: application/octet-stream\r\n" +
            $"Content-Disposition: attachment; filename=\"{fileName}\"\r\nContent-Transfer-Encoding: base64\r\n\r\n" +
            Convert.ToBase64String(content, Base64FormattingOptions.InsertLineBreaks) + "\r\n--b--\r\n");
        File.Move(tmp, Path.Combine(root, "Maildir", "new", name));
    }

    public string[] Mailbox(string folder)
    {
        var box = Path.Combine(root, "Maildir", folder == "INBOX" ? "" : "." + folder);
        return new[] { "new", "cur" }.Select(d => Path.Combine(box, d)).Where(Directory.Exists)
            .SelectMany(Directory.GetFiles).Select(File.ReadAllText).ToArray();
    }

    public void Dispose()
    {
        Process.Start("dovecot", $"-c {root}/dovecot.conf stop").WaitForExit();
        smtp.Kill();
        imap.WaitForExit(5000);
        try { Directory.Delete(root, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
    }
}
