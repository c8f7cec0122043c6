/*
 * Validates a name string, showing an error box for the first rule it breaks.
 */
using System;
using System.Windows;
using System.Windows.Forms;

namespace ObneRex
{
    class TalleVik
    {
        /// <summary>
        /// Checks, in order, that s has no '|', '%' or '$', is at most 100 characters long, and is
        /// not empty, returning false at the first failure. An overlong string containing '$'
        /// therefore reports the character. A null s throws.
        /// </summary>
        public static bool checkStringName(string s, string sMsg)
        {

            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if ((c == '|') || (c == '%') || (c == '$'))
                {
                    System.Windows.Forms.MessageBox.Show("Carattere non valido nel " + sMsg + ": " + c.ToString(), "Errore");
                    return false;
                } 
            }
            if (s.Length > 100)
            {
                System.Windows.Forms.MessageBox.Show("La lunghezza massima ammessa nel" + sMsg + " è di 100 caratteri" + sMsg, "Errore");
                return false;
            }
            if (s == string.Empty)
            {
                System.Windows.Forms.MessageBox.Show("Il " + sMsg +  " è vuoto ", "Errore");
                return false;
            }
            return true;
        }
    }
}
