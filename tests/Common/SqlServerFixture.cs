// Test fixture: starts the SQL Server stand-in (stubs/SqlServer, built by the solution) for database tests.
// API (kept stable; link with <Compile Include="../Common/*.cs" />):
//   public sealed class SqlServerFixture : IDisposable      — use as IClassFixture<SqlServerFixture> or ICollectionFixture
//     string ConnectionString                               — SQL login (sa) to a fresh empty catalog on the stand-in
//     string NewDatabase(string name)                       — connection string to another fresh empty catalog (name + unique suffix)
//     int Port                                              — the loopback port it listens on
//     Dispose()                                             — stops the stand-in and deletes its data folder
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public sealed class SqlServerFixture : IDisposable
{
    readonly Process process;
    readonly string dataDir;
    public int Port { get; }
    public string ConnectionString { get; }

    public SqlServerFixture()
    {
        var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
        string dll = null;
        for (; dir != null && dll == null; dir = dir.Parent)
        {
            var p = Path.Combine(dir.FullName, "stubs", "SqlServer", "bin", "Debug", "net10.0", "SqlServer.dll");
            if (File.Exists(p)) dll = p;
        }
        if (dll == null) throw new InvalidOperationException("stubs/SqlServer is not built: run dotnet build Enterprise.sln");
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start(); Port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
        dataDir = Path.Combine(Path.GetTempPath(), "sqlstandin-" + Guid.NewGuid().ToString("N"));
        process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --port {Port} --data \"{dataDir}\" --parent {Process.GetCurrentProcess().Id}") { UseShellExecute = false, RedirectStandardOutput = true });
        process.BeginOutputReadLine();
        for (int i = 0; ; i++)
        {
            try { using (var c = new TcpClient()) { c.Connect(IPAddress.Loopback, Port); break; } }
            catch (SocketException) when (i < 300 && !process.HasExited) { Thread.Sleep(100); }
        }
        ConnectionString = NewDatabase("Test");
    }

    public string NewDatabase(string name) =>
        $"Data Source=127.0.0.1,{Port};Initial Catalog={name}_{Guid.NewGuid():N};User ID=sa;Password=StandIn1!";

    public void Dispose()
    {
        try { if (!process.HasExited) { process.Kill(); process.WaitForExit(5000); } } catch (InvalidOperationException) { }
        try { Directory.Delete(dataDir, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
    }
}
