/*
 * Runs Form1 on an STA thread with the command-line arguments.
 */
namespace EseguiSQL {
    using System;
    using System.Windows.Forms;

    static class Program {
        [STAThread]
        static void Main(string[] args) {
            Application.Run(new Form1(args));
        }
    }
}
