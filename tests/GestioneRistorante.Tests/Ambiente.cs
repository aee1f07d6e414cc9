using System;
using System.Globalization;
using System.IO;
using System.Threading;

// Runs the program's settings file in a folder of its own and the it-IT culture the program sets at start.
static class Ambiente
{
    static Ambiente()
    {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "ristorante-" + Guid.NewGuid().ToString("N")));
    }

    public static void Prepara()
    {
        Thread.CurrentThread.CurrentCulture = new CultureInfo("it-IT");
        CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("it-IT");
    }
}
