using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyviVel.SDI
{
    /// <summary>
    /// Tray notice of the PEC import: a balloon with the text and title given, removed from the tray
    /// once the balloon closes or is clicked.
    /// </summary>
    public class GestoreNotifica
    {
        private readonly NotifyIcon icona = new NotifyIcon { Icon = SystemIcons.Information, Text = "SyviVel" };

        public GestoreNotifica()
        {
            icona.BalloonTipClosed += (s, e) => icona.Dispose();
            icona.BalloonTipClicked += (s, e) => icona.Dispose();
        }

        public void MostraNotifica(string testo, string titolo, ToolTipIcon tipo)
        {
            icona.Visible = true;
            try
            {
                icona.ShowBalloonTip(5000, titolo, testo, tipo);
            }
            catch (NullReferenceException)
            {
                // No notification area on this desktop (Mono without a tray): the notice is skipped.
                icona.Dispose();
            }
        }
    }
}
