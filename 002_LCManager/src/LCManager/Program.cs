/*
 * Starts the Windows Forms message loop on an STA thread with the licence form as main window; the
 * form reads command-line arguments itself.
 */
using System;
using System.Windows.Forms;
using System.Resources;

namespace LCManager
{
    static class Program
    {
        /// <summary>
        /// Punto di ingresso principale dell'applicazione.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new LCManager());
        }
    }
}
