/*
 * Drives ConnStrDialog through its tabs and buttons as a user would, then checks three things: the
 * accepted connection string and dbType, the messages raised during the run, and what ended up in
 * the registry under the test's key. NewDialog wipes that key before each dialog is made. History
 * reads back one stored slot. FillPostgreSql, Input and Prompt bundle repeated user steps. Each
 * Run starts ShowDialog and then applies the listed steps to the open dialog. Tests that leave the
 * dialog open after a refusal end with a step that closes it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using ObneRex;
using Xunit;
using static Tests.UI;

namespace Tests
{
    /// <summary>
    /// ConnStrDialog driven as a user would. The PostgreSQL role and database are the ones that
    /// .ci/run creates (obnerex / obnerex on 127.0.0.1). The OLE DB connection test goes through the
    /// stand-in stubs/OleDb, compiled into ObneRex off Windows.
    /// </summary>
    public class ConnStrDialogTests
    {
        /// <summary>
        /// Registry name passed to SetHKeyName, so the dialog keeps its history and saved
        /// configurations apart from those of other programs.
        /// </summary>
        const string HKeyName = "ObneRexTests";
        /// <summary>
        /// Ends with a backslash so a subkey name such as "Access", "ServerSQL" or "Config" can be
        /// appended directly, as History and the tests that preset values do.
        /// </summary>
        const string Prefix = @"Software\IxraRix\" + HKeyName + @"\ConnStrDialog\";

        /// <summary>
        /// The tabs argument is a bit mask, as these tests use it: 1 Access, 2 SQL Server, 4
        /// PostgreSQL, 8 UDL file or string, 16 saved configurations. current is the index among
        /// the pages actually shown. The whole test tree is deleted first, with no error if it is
        /// absent, so no history or configuration from an earlier test reaches this dialog.
        /// </summary>
        static ConnStrDialog NewDialog(int tabs, int current)
        {
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\IxraRix\" + HKeyName, false);
            var dlg = new ConnStrDialog();
            dlg.SetHKeyName(HKeyName);
            // Asserting here makes any mask that SetdbTab refuses fail at construction rather than
            // when the dialog is shown.
            Assert.True(dlg.SetdbTab(tabs, current));
            return dlg;
        }

        /// <summary>
        /// Checking rad_autPostgreSQL selects user and password authentication, which is why the
        /// accepted string in the first test carries User ID and Password.
        /// </summary>
        static void FillPostgreSql(ConnStrDialog dlg, string password)
        {
            Get<TextBox>(dlg, "txt_PostgreSQLServer").Text = "127.0.0.1";
            Get<TextBox>(dlg, "txt_PostgreSQLDatabase").Text = "obnerex";
            Get<RadioButton>(dlg, "rad_autPostgreSQL").Checked = true;
            Get<TextBox>(dlg, "txt_nome_PostgreSQLserver").Text = "obnerex";
            Get<TextBox>(dlg, "txt_password_PostgreSQLserver").Text = password;
        }

        /// <summary>
        /// Null when either the key or the slot is missing; the ?. keeps a missing key from
        /// throwing. Slot "0" is the entry the dialog wrote last.
        /// </summary>
        static object History(string key, string slot) => Registry.CurrentUser.OpenSubKey(Prefix + key)?.GetValue(slot);

        /// <summary>
        /// Single() fails the test if the input form has more or fewer than one text box, so a
        /// change in that form's layout shows up here.
        /// </summary>
        static Step Input(string title, string text) => On(title, f =>
        {
            f.Controls.OfType<TextBox>().Single().Text = text;
            f.AcceptButton.PerformClick();
        });

        [Fact]
        public void PostgreSqlTab_TestsTheStringOnTheServerAndKeepsHistory()
        {
            var dlg = NewDialog(4, 0);
            // The right password makes the dialog accept and close. The string is built in the
            // order Provider, Server, Database, User ID, Password, each entry ending with a
            // semicolon.
            Run(() => dlg.ShowDialog(), Do(() => { FillPostgreSql(dlg, "obnerex"); Click(dlg, "btn_OK"); }));

            string s = null;
            Assert.True(dlg.GetConnectionString(ref s));
            Assert.Equal("Provider=PostgreSQL;Server=127.0.0.1;Database=obnerex;User ID=obnerex;Password=obnerex;", s);
            Assert.Equal(ConnStrDialog.DbType.PostgreSQL, dlg.dbType());
            // History is written only after a successful connection; compare the refused case,
            // where slot "0" stays null.
            Assert.Equal("127.0.0.1", History("ServerPostgreSQL", "0"));
            Assert.Equal("obnerex", History("DatabasePostgreSQL", "0"));
        }

        [Fact]
        public void PostgreSqlTab_WrongPasswordIsRefusedAndNothingIsReported()
        {
            var dlg = NewDialog(4, 0);
            // After the refusal the dialog stays open, so a second step closes it.
            Run(() => dlg.ShowDialog(),
                Do(() => { FillPostgreSql(dlg, "wrong"); Click(dlg, "btn_OK"); }),
                Do(() => dlg.Close()));

            // PostgreSQL failures carry (2) in the message, while the Access failure in a later
            // test carries (1).
            Assert.Contains("Parametri di connessione errati. Connessione non riuscita (2).", Messages);
            // The ref argument starts as a marker value to show that GetConnectionString leaves it
            // untouched when no string was accepted.
            string s = "unchanged";
            Assert.False(dlg.GetConnectionString(ref s));
            Assert.Equal("unchanged", s);
            Assert.Null(History("ServerPostgreSQL", "0"));
        }

        [Fact]
        public void OleDbTabs_CheckFieldsAndFilesBeforeAnyConnection()
        {
            // With mask 1|2|8 the shown pages are Access, SQL Server and UDL, at indices 0, 1 and
            // 2. Each OK in the steps below must be stopped by a field or file check, in the order
            // of the expected messages.
            var dlg = NewDialog(1 | 2 | 8, 0);
            string missing = Path.Combine(Path.GetTempPath(), "missing.mdb");
            string udl = Path.Combine(TempDir(), "bad.udl");
            // The file has only the header and the comment line, with no init string after them,
            // so the UDL tab must call it invalid.
            File.WriteAllText(udl, "[oledb]\n; Everything after this line is an OLE DB initstring\n\n");
            // A history entry is preset that points at a file that does not exist. By the end of
            // the run it is gone both from the registry and from cmb_accessDB.
            Registry.CurrentUser.CreateSubKey(Prefix + "Access").SetValue("0", missing);
            TabControl tabs = null;
            Run(() => dlg.ShowDialog(),
                Do(() => { tabs = Get<TabControl>(dlg, "tabMainControl"); Click(dlg, "btn_OK"); }),
                Do(() => { Get<TextBox>(dlg, "txt_accessDB").Text = missing; Click(dlg, "btn_OK"); }),
                Do(() => { tabs.SelectedIndex = 1; Click(dlg, "btn_OK"); }),
                Do(() =>
                {
                    Get<TextBox>(dlg, "txt_server").Text = "srv";
                    Get<TextBox>(dlg, "txt_database").Text = "db";
                    Get<RadioButton>(dlg, "rad_autSQL").Checked = true;
                    Click(dlg, "btn_OK");
                }),
                Do(() => { tabs.SelectedIndex = 2; Click(dlg, "btn_OK"); }),
                Do(() => { Get<TextBox>(dlg, "txt_UDL").Text = udl; Click(dlg, "btn_OK"); }),
                Do(() => { Get<RadioButton>(dlg, "rad_stringaconn").Checked = true; Click(dlg, "btn_OK"); }),
                Do(() => dlg.Close()));

            // Seven messages from seven OK clicks, one per check. "File Access inesistente." has
            // no path in it, so it comes from the dialog's own check and not from
            // OleDbConnection.Open, whose message adds the path.
            Assert.Equal(new[]
            {
                "Selezionare il nome del database Access.",
                "File Access inesistente.",
                "Selezionare un server e un database.",
                "Inserire un nome utente.",
                "Scegliere un file UDL.",
                "File UDL non valido.",
                "Inserire una stringa di connessione.",
            }, Messages);
            Assert.Null(History("Access", "0"));
            Assert.Empty(Get<ComboBox>(dlg, "cmb_accessDB").Items);
            string s = null;
            Assert.False(dlg.GetConnectionString(ref s));
        }

        [Fact]
        public void OleDbTabs_AccessDatabaseSqlServerAndUdlFileAreAccepted()
        {
            // Covers three cases: an Access file that passes the signature check, a text file that
            // fails it, and a UDL file whose string is returned verbatim.
            string dir = TempDir();
            string mdb = Path.Combine(dir, "vendite.mdb");
            // Open reads the first 19 bytes and compares bytes 4 to 18 with the signature.
            // "Standard Jet DB" is 15 characters, so copying it at offset 4 fills exactly those
            // bytes. The 64-byte length only has to be at least 19.
            byte[] head = new byte[64];
            System.Text.Encoding.ASCII.GetBytes("Standard Jet DB").CopyTo(head, 4);
            File.WriteAllBytes(mdb, head);
            string text = Path.Combine(dir, "testo.mdb");
            // Long enough to be read, but bytes 4 to 18 do not hold an Access signature, so Open
            // throws and the dialog reports failure (1).
            File.WriteAllText(text, "solo testo, non un database Access");
            const string udlString = "Provider=SQLOLEDB.1;Data Source=srv1;User ID=sa;Password=pw;Initial Catalog=vendite";
            string udl = Path.Combine(dir, "vendite.udl");
            File.WriteAllText(udl, "[oledb]\n; Everything after this line is an OLE DB initstring\n" + udlString + "\n");
            string s = null;

            var access = NewDialog(1, 0);
            Run(() => access.ShowDialog(),
                Do(() => { Get<TextBox>(access, "txt_accessDB").Text = text; Click(access, "btn_OK"); }),
                Do(() => { Get<TextBox>(access, "txt_accessDB").Text = mdb; Click(access, "btn_OK"); }));
            // Only the text file is refused. The second attempt with the .mdb file is accepted and
            // closes the dialog.
            Assert.Equal(new[] { "Parametri di connessione errati. Connessione non riuscita (1)." }, Messages);
            Assert.True(access.GetConnectionString(ref s));
            // Provider and Persist Security Info are fixed by the Access tab; only Data Source
            // comes from the chosen file.
            Assert.Equal("Provider=Microsoft.Jet.OLEDB.4.0;Persist Security Info=False;Data Source=" + mdb + ";", s);
            Assert.Equal(ConnStrDialog.DbType.msAccess, access.dbType());
            Assert.Equal(mdb, History("Access", "0"));

            var sql = NewDialog(2, 0);
            // No SQL Server is reachable. Open still succeeds because, for a provider other than
            // Jet or ACE, it only requires Provider and Data Source to be present.
            Run(() => sql.ShowDialog(), Do(() =>
            {
                Get<TextBox>(sql, "txt_server").Text = "srv1";
                Get<TextBox>(sql, "txt_database").Text = "vendite";
                Get<RadioButton>(sql, "rad_autSQL").Checked = true;
                Get<TextBox>(sql, "txt_nome_SQLserver").Text = "sa";
                Get<TextBox>(sql, "txt_password_SQLserver").Text = "pw";
                Click(sql, "btn_OK");
            }));
            Assert.True(sql.GetConnectionString(ref s));
            Assert.Equal(ConnStrDialog.DbType.msSql, sql.dbType());

            var file = NewDialog(8, 0);
            // The string is taken from the line after the UDL header; the trailing newline written
            // to the file is not part of the result, as the exact match below shows.
            Run(() => file.ShowDialog(), Do(() => { Get<TextBox>(file, "txt_UDL").Text = udl; Click(file, "btn_OK"); }));
            Assert.Empty(Messages);
            Assert.True(file.GetConnectionString(ref s));
            Assert.Equal(udlString, s);
            Assert.Equal(udl, History("UDL", "0"));
        }

        [Fact]
        public void BuildButton_PromptsUntilTheStringHoldsEveryFieldThenEditsIt()
        {
            // Mask 8|16 shows the UDL/string page and the saved-configuration controls. btn_build
            // opens the DataLinksPrompt form built by DataLinksClass, first empty and later
            // prefilled with the current string.
            var dlg = NewDialog(8 | 16, 0);
            const string full = "Provider=SQLOLEDB.1;Data Source=srv;User ID=u;Password=p;Initial Catalog=db";
            TextBox box = null;
            string shown = null;
            Run(() => dlg.ShowDialog(),
                Do(() =>
                {
                    Get<RadioButton>(dlg, "rad_stringaconn").Checked = true;
                    box = Get<TextBox>(dlg, "txt_stringaconn");
                    Click(dlg, "btn_build");
                }),
                Prompt("Data Source=srv;User ID=u;Initial Catalog=db"),
                Prompt(full),
                Do(() => Click(dlg, "btn_build")),
                On("DataLinksPrompt", f => { shown = f.Controls["txtConnectionString"].Text; f.CancelButton.PerformClick(); }),
                Do(() => Click(dlg, "btn_build")),
                Prompt(full + ";Persist Security Info=True"),
                Do(() => dlg.Close()));

            // Exactly two messages over the whole run, with the empty-Password one first.
            Assert.Equal(new[] { "Campo Password vuoto, impossibile connettersi", "Consentire il salvataggio della password" }, Messages);
            Assert.Equal(full, shown);
            Assert.Equal(full + ";Persist Security Info=True", box.Text);
        }

        /// <summary>
        /// Targets the form whose Name is DataLinksPrompt and sets its txtConnectionString box.
        /// AcceptButton is btnOK there, so this accepts the typed text.
        /// </summary>
        static Step Prompt(string text) => On("DataLinksPrompt", f =>
        {
            f.Controls["txtConnectionString"].Text = text;
            f.AcceptButton.PerformClick();
        });

        [Fact]
        public void SavedConfigurations_NameIsCheckedAndStoredEncrypted()
        {
            // The first name is refused for its bar character and the name prompt returns. The
            // second save uses PROD, which differs from Prod only in case, and is refused as a
            // duplicate, so names are compared without regard to case.
            var dlg = NewDialog(4 | 16, 0);
            Run(() => dlg.ShowDialog(),
                Do(() => { FillPostgreSql(dlg, "obnerex"); Click(dlg, "btnSalva"); }),
                Input("Nome connessione", "Prod|x"),
                Input("Nome connessione", "Prod"),
                Do(() => Click(dlg, "btnSalva")),
                Input("Nome connessione", "PROD"),
                Do(() => dlg.Close()));

            Assert.Equal(new[] { "Carattere non valido nel nome della connessione: |", "Nome già presente, reinserire il nome della configurazione" }, Messages);
            RegistryKey config = Registry.CurrentUser.OpenSubKey(Prefix + "Config");
            // Only one value remains despite three attempts; refused names write nothing.
            Assert.Single(config.GetValueNames());
            string stored = (string)config.GetValue("0");
            // The stored value starts with the name followed by a bar, the same character refused
            // in names. The word Password does not appear in it, even though the filled form has
            // one.
            Assert.StartsWith("Prod|", stored);
            Assert.DoesNotContain("Password", stored);
            // Entries are listed as name, a dash, then the database kind.
            Assert.Equal(new[] { "Prod - PostgreSQL" }, Get<ComboBox>(dlg, "cmb_Config").Items.Cast<ConnStrDialog.ComboBoxValue>().Select(v => v.name));
        }

        [Fact]
        public void SavedConfigurations_ConnectRenameDeleteOneAndDeleteAll()
        {
            // Saves Uno and Due, then steps through the config page (index 1 with mask 4|16). It
            // connects twice, renames, deletes one entry and finally deletes all. listed takes a
            // snapshot of cmb_Config after each change.
            var dlg = NewDialog(4 | 16, 0);
            ComboBox list = null;
            var names = new List<string[]>();
            System.Action listed = () => names.Add(list.Items.Cast<ConnStrDialog.ComboBoxValue>().Select(v => v.name).ToArray());
            Run(() => dlg.ShowDialog(),
                Do(() => { list = Get<ComboBox>(dlg, "cmb_Config"); FillPostgreSql(dlg, "obnerex"); Click(dlg, "btnSalva"); }),
                Input("Nome connessione", "Uno"),
                Do(() => Click(dlg, "btnSalva")),
                Input("Nome connessione", "Due"),
                Do(() => { listed(); Get<TabControl>(dlg, "tabMainControl").SelectedIndex = 1; Click(dlg, "btnConfigConnect"); }),
                Do(() => { Assert.Equal(Color.GreenYellow, Get<Button>(dlg, "btnConfigConnect").BackColor); Click(dlg, "btnConfigConnect"); }),
                Do(() => Click(dlg, "btnModifica")),
                Input("Nuovo nome della connessione", "Tre"),
                Do(() => { listed(); Click(dlg, "btnDeleteConfig"); }),
                Do(() => { listed(); Click(dlg, "btnCancAll"); }),
                Do(() => { listed(); dlg.Close(); }));

            // Renaming Due to Tre keeps two entries. Deleting Tre leaves one, and deleting all
            // leaves none, after which btnCancAll is disabled.
            Assert.Equal(new[] { "Due - PostgreSQL", "Uno - PostgreSQL" }, names[0]);
            Assert.Equal(new[] { "Tre - PostgreSQL", "Uno - PostgreSQL" }, names[1]);
            Assert.Equal(new[] { "Uno - PostgreSQL" }, names[2]);
            Assert.Empty(names[3]);
            Assert.Equal(new[]
            {
                "Ora sei connesso al Due - PostgreSQL",
                "Sei già connesso alla Due - PostgreSQL",
                "Sei sicuro di voler eliminare Tre - PostgreSQL?",
                "Sei sicuro di voler eliminare TUTTE le configurazioni ?",
            }, Messages);
            Assert.False(Get<Button>(dlg, "btnCancAll").Enabled);
        }

        [Fact]
        public void Options_TabMaskCurrentTabRegistryNameAndResults()
        {
            // Mask 2|4 with current 1 shows the SQL Server and PostgreSQL pages and selects the
            // second one.
            var dlg = NewDialog(2 | 4, 1);
            // An empty mask is refused, and so is 33, which sets a bit above the five known ones
            // (16 is the highest). Neither call alters the valid setting made in NewDialog.
            Assert.False(dlg.SetdbTab(0, 0));
            Assert.False(dlg.SetdbTab(33, 0));
            // Preset after the dialog is built but before it is shown, yet it appears in
            // cmb_server, so the history is loaded when the dialog opens.
            Registry.CurrentUser.CreateSubKey(Prefix + "ServerSQL").SetValue("0", "srv-history");
            TabControl tabs = null;
            Run(() => dlg.ShowDialog(), Do(() => { tabs = Get<TabControl>(dlg, "tabMainControl"); dlg.Close(); }));

            Assert.Equal(new[] { "tabSQLServer", "tabPostgreSQLServer" }, tabs.TabPages.Cast<TabPage>().Select(t => t.Name));
            Assert.Equal("tabPostgreSQLServer", tabs.SelectedTab.Name);
            Assert.Equal(new object[] { "srv-history" }, Get<ComboBox>(dlg, "cmb_server").Items.Cast<object>());
            string s = null;
            // Closing without accepting leaves no string and DbType.none.
            Assert.False(dlg.GetConnectionString(ref s));
            Assert.Equal(ConnStrDialog.DbType.none, dlg.dbType());
            // dizionario splits on semicolons and the first equals sign. It keeps the case of keys
            // and values, and the trailing semicolon adds no empty entry.
            Assert.Equal(new Dictionary<string, string> { { "Provider", "SQLOLEDB.1" }, { "Data Source", "SRV" } },
                         dlg.dizionario("Provider=SQLOLEDB.1;Data Source=SRV;"));

            var only = NewDialog(4, 0);
            bool shown = false;
            // With a single page the PostgreSQL fields must still be visible.
            Run(() => only.ShowDialog(), Do(() => { shown = Get<TextBox>(only, "txt_PostgreSQLServer").Visible; only.Close(); }));
            Assert.True(shown);

            // SetdbTab accepts index 1 with only one page. The error shows up only when the dialog
            // is displayed and finds no page at that index.
            var bad = NewDialog(1, 1);
            Run(() => bad.ShowDialog());
            Assert.Equal("Impossibile rendere corrente il tab n. 1", Messages[0]);
        }

        [Fact]
        public void DbType_SqlServerProviderIsNotTakenForAccess()
        {
            // dbType needs no display; it reads the private connection_string directly, which
            // reflection sets here. Both providers contain OLEDB, so dbType has to tell SQLOLEDB.1
            // apart from an ACE provider by more than that.
            var dlg = new ConnStrDialog();
            var field = typeof(ConnStrDialog).GetField("connection_string", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            field.SetValue(dlg, "Provider=SQLOLEDB.1;Data Source=s;");
            Assert.Equal(ConnStrDialog.DbType.msSql, dlg.dbType());
            field.SetValue(dlg, "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=a.mdb;");
            Assert.Equal(ConnStrDialog.DbType.msAccess, dlg.dbType());
        }
    }
}
