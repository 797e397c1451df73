using System;
using System.Windows.Forms;

namespace TerminalProgramm
{
    static class Program
    {
        /// <summary>
        /// Entry point. The arguments go to Terminal, which takes a culture code and a .bin user
        /// command file from them.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Terminal(args));
        }
    }
}
