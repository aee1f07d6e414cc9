/*
 * Supplies the window icon: a value assigned through the setter wins, otherwise the running
 * executable's associated icon, falling back to the generic application icon if extraction throws.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SyviVel
{
    /// <summary>
    /// Icona standard delle finestre.
    /// </summary>
    public static class AspettoFinestre
    {
        private static Icon icona;

        public static Icon Icona
        {
            get
            {
                if (icona != null) return icona;
                try { return Icon.ExtractAssociatedIcon(Application.ExecutablePath); }
                catch { return SystemIcons.Application; }
            }
            set { icona = value; }
        }
    }
}
