/*
 * Wraps two Windows Forms dialogs: a message box whose caption falls back to the application's
 * product name, and a small modal prompt that edits a string passed by reference. Both block until
 * the user closes them.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ObneRex
{
    public class DrareLia
    {
        /// <summary>
        /// A null title becomes Application.ProductName. With MessageBoxIcon.None the plain
        /// overload is used; otherwise an OK-only box with the given icon and the first button as
        /// default is shown.
        /// </summary>
        public void dlgMessage(string message, MessageBoxIcon icon, string title)
        {
            if (icon == MessageBoxIcon.None)
                System.Windows.Forms.MessageBox.Show(message, title ?? Application.ProductName);
            else
                System.Windows.Forms.MessageBox.Show(message, title ?? Application.ProductName, MessageBoxButtons.OK, icon,
                                                    MessageBoxDefaultButton.Button1);
        }

        public DialogResult ShowInputDialog(string title, ref string input)
        {
            // The client area is 300x70. The text box spans 290 pixels with 5-pixel margins, and
            // the two 75-pixel buttons sit at x=140 and x=220 on row 39, leaving a 5-pixel gap
            // between them.
            Size size = new Size(300, 70);
            Form inputBox = new Form();

            inputBox.MinimizeBox = false;
            inputBox.MaximizeBox = false;
            inputBox.FormBorderStyle = FormBorderStyle.FixedDialog;
            inputBox.ClientSize = size;
            inputBox.Text = title;

            TextBox textBox = new TextBox();
            textBox.Size = new Size(size.Width - 10, 50);
            textBox.Location = new Point(5, 5);
            textBox.Text = input;
            inputBox.Controls.Add(textBox);

            Button okButton = new Button();
            okButton.DialogResult = DialogResult.OK;
            okButton.Name = "okButton";
            okButton.Size = new Size(75, 23);
            okButton.Text = "&OK";
            okButton.Location = new Point(size.Width - 80 - 80, 39);
            inputBox.Controls.Add(okButton);

            Button cancelButton = new Button();
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(75, 23);
            cancelButton.Text = "&Annulla";
            cancelButton.Location = new Point(size.Width - 80, 39);
            inputBox.Controls.Add(cancelButton);

            // Enter triggers OK and Esc triggers Cancel, so the form closes with the matching
            // DialogResult without any click handlers.
            inputBox.AcceptButton = okButton;
            inputBox.CancelButton = cancelButton;
            inputBox.StartPosition = FormStartPosition.CenterScreen;

            DialogResult result = inputBox.ShowDialog();
            // The text is copied back even when the result is Cancel, so callers must check the
            // returned DialogResult before relying on input.
            input = textBox.Text;
            inputBox.Dispose();
            return result;
        }
    }
}
