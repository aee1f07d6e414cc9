/*
 * Runs MainForm on an STA thread with the command-line arguments.
 */
using System;
using System.Windows.Forms;

namespace Updater
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(new MainForm(args));
        }
    }
}
