using System;
using System.Windows.Forms;

namespace JaldaLix
{
    static class Program
    {
        /// <summary>
        /// Starts the runtime: the main form asks for a project file when it loads.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
