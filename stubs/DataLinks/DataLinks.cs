// STAND-IN: replaces the Windows COM components MSDASC (the Data Link Properties dialog,
// DataLinks / IDataSourceLocator) and ADODB (the ADO Connection), which do not exist under Mono.
// Only the members that ObneRex.ConnStrDialog calls are here; the "dialog" is a plain prompt in
// which the user types the connection string.
using System.Drawing;
using System.Windows.Forms;

namespace ADODB
{
    public class Connection
    {
        public string ConnectionString { get; set; }
    }
}

namespace MSDASC
{
    public interface IDataSourceLocator
    {
        /// <summary>A new ADODB.Connection holding the typed string, or null when cancelled.</summary>
        object PromptNew();

        /// <summary>Writes the accepted string into the given ADODB.Connection; false when cancelled.</summary>
        bool PromptEdit(ref object ppADOConnection);
    }

    public interface DataLinks : IDataSourceLocator
    {
    }

    public class DataLinksClass : DataLinks
    {
        public object PromptNew()
        {
            string text = "";
            if (!Prompt(ref text))
                return null;
            return new ADODB.Connection { ConnectionString = text };
        }

        public bool PromptEdit(ref object ppADOConnection)
        {
            ADODB.Connection connection = (ADODB.Connection)ppADOConnection;
            string text = connection.ConnectionString;
            if (!Prompt(ref text))
                return false;
            connection.ConnectionString = text;
            return true;
        }

        private static bool Prompt(ref string text)
        {
            using (Form form = new Form())
            {
                form.Name = "DataLinksPrompt";
                form.Text = "Proprietà di Data Link";
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.ClientSize = new Size(420, 70);
                form.StartPosition = FormStartPosition.CenterScreen;
                TextBox box = new TextBox { Name = "txtConnectionString", Text = text, Location = new Point(5, 5), Width = 410 };
                Button ok = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(255, 39) };
                Button cancel = new Button { Name = "btnAnnulla", Text = "Annulla", DialogResult = DialogResult.Cancel, Location = new Point(340, 39) };
                form.Controls.AddRange(new Control[] { box, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog() != DialogResult.OK)
                    return false;
                text = box.Text;
                return true;
            }
        }
    }
}
