using System;
using System.Windows.Forms;
using ObneRex;

namespace ConnStrExample
{
    static class Program
    {
        /// <summary>
        /// Apre ConnStrDialog con tutti i tab e stampa la stringa di connessione accettata e il suo dbType.
        /// </summary>
        [STAThread]
        static void Main()
        {
            ConnStrDialog dlg = new ConnStrDialog();
            dlg.SetdbTab(31, 0);
            dlg.ShowDialog();

            string sConn = "";
            if (dlg.GetConnectionString(ref sConn))
                Console.WriteLine(sConn + Environment.NewLine + "dbType: " + dlg.dbType());
            else
                Console.WriteLine("Nessuna stringa di connessione accettata.");
        }
    }
}
