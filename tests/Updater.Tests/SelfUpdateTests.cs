/*
 * Runs Updater.exe under mono from start to finish. The test compiles a tiny executable that
 * writes started.txt next to itself and packs it, with a text entry, into a password-protected
 * zip. It passes the zip as a file URL together with the target exe path. It then expects the
 * entry extracted into the target folder and the new exe started from there.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using Ionic.Zip;
using Microsoft.CSharp;
using Xunit;

public class SelfUpdateTests
{
    [Fact]
    public void Password_zip_from_a_file_url_is_extracted_into_the_target_folder_and_the_target_started()
    {
        string root = Path.Combine(Path.GetTempPath(), "updater-" + Guid.NewGuid().ToString("N"));
        string app = Directory.CreateDirectory(Path.Combine(root, "app")).FullName;
        Directory.CreateDirectory(Path.Combine(root, "tmp"));
        // The exe is compiled outside app, so App.exe can only reach app through the updater.
        string newExe = Path.Combine(root, "App.exe");
        var compiled = new CSharpCodeProvider().CompileAssemblyFromSource(
            new CompilerParameters { GenerateExecutable = true, OutputAssembly = newExe },
            "class P { static void Main() { System.IO.File.WriteAllText(System.AppDomain.CurrentDomain.BaseDirectory + \"/started.txt\", \"v2\"); } }");
        Assert.False(compiled.Errors.HasErrors);
        string package = Path.Combine(root, "update.zip");
        using (var zip = new ZipFile())
        {
            zip.Password = "ZIP_PASSWORD_PLACEHOLDER";
            // The empty directory name puts the exe at the zip's root, next to leggimi.txt.
            zip.AddFile(newExe, "");
            zip.AddEntry("leggimi.txt", "versione 2");
            zip.Save(package);
        }

        // The arguments are the package URI, the path of the exe to replace and start, and an
        // empty third argument.
        var start = new ProcessStartInfo("mono",
            $"\"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Updater.exe")}\" \"{new Uri(package).AbsoluteUri}\" \"{Path.Combine(app, "App.exe")}\" \"\"")
        { UseShellExecute = false };
        // Mono's Path.GetTempPath follows TMPDIR, so any temporary files the updater makes stay
        // under root.
        start.EnvironmentVariables["TMPDIR"] = Path.Combine(root, "tmp");
        using (var updater = Process.Start(start))
        {
            Assert.True(updater.WaitForExit(60000));
            Assert.Equal(0, updater.ExitCode);
        }

        Assert.Equal("versione 2", File.ReadAllText(Path.Combine(app, "leggimi.txt")));
        string marker = Path.Combine(app, "started.txt");
        // The started exe can still be running after the updater exits, so the loop waits up to
        // 100 × 100 ms = 10 s for its marker.
        for (int i = 0; i < 100 && !File.Exists(marker); i++) System.Threading.Thread.Sleep(100);
        Assert.True(File.Exists(marker));
        Directory.Delete(root, true);
    }
}
