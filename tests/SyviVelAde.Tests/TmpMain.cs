using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
public class TmpMainCheck : IDisposable
{
    readonly CredenzialiAdeTests t = new CredenzialiAdeTests();
    [Fact]
    public void TmpMain()
    {
        var rs = new SyviVel.Classi.RegSettings { EnableDC = false, ConnettiAuto = true };
        string visti = "";
        using (var timer = new Timer { Interval = 300 })
        {
            timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) { visti += f.GetType().Name + ";"; f.Close(); } };
            timer.Start();
            using (var main = new SyviVel.frmMain())
            {
                main.Show();
                for (int i = 0; i < 20; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
                visti += "|";
                main.MainMenuStrip.Items.Cast<ToolStripMenuItem>().SelectMany(v => v.DropDownItems.Find("mnuCredenzialiAde", false)).Single().PerformClick();
                visti += "|";
                main.MainMenuStrip.Items.Cast<ToolStripMenuItem>().SelectMany(v => v.DropDownItems.Find("mnuAccessoAde", false)).Single().PerformClick();
            }
        }
        rs.ConnettiAuto = false;
        File.WriteAllText("/tmp/tmpmain.txt", visti);
    }
    public void Dispose() => t.Dispose();
}
