using System.Drawing;
using System.Windows.Forms;

namespace ObneRex
{
    /// <summary>
    /// Finestra di attesa senza pulsanti, non modale, mostrata sopra il chiamante mentre questo
    /// esegue un lavoro lungo sullo stesso thread; si chiude con Close().
    /// </summary>
    public class WaitWndFun : Form
    {
        private Label lblMessage = new Label();

        public WaitWndFun()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 70);
            lblMessage.Dock = DockStyle.Fill;
            lblMessage.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(lblMessage);
        }

        public void Show(IWin32Window owner, string message)
        {
            Text = message;
            lblMessage.Text = message;
            base.Show(owner);
            // Il chiamante non torna al ciclo dei messaggi finché non chiude la finestra: la si
            // disegna subito.
            Application.DoEvents();
        }
    }
}
