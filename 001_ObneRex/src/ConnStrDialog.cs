/*
 * Windows Forms dialog that lets the user build, test and return a database connection string for
 * MS Access, SQL Server, PostgreSQL, a UDL file or a typed string, and keep named connections. The
 * fields on each data tab feed checkConnectionTestAndSaveReg. It writes the candidate into
 * connection_string, opens and closes a test connection, and on success records the field values
 * as per-user registry history. Any failure resets connection_string to empty, which
 * GetConnectionString reports as false. History lives under key_prefix as numbered values, newest
 * at "0", and is read back into the combo boxes at load. Named configurations are stored the same
 * way as "name|" plus the string passed through ixrarixC.EncryptText; callers set SetdbTab and
 * SetHKeyName before the form loads and read the result with GetConnectionString afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ObneRex
{
    /// <summary>
    /// State is shared through connection_string: every path that builds or picks a connection
    /// writes it, and every failure path resets it to empty. A non-empty value left there has
    /// therefore passed a test open in this dialog.
    /// </summary>
    public class ConnStrDialog : Form
    {
        /// <summary>
        /// Names of the registry subkeys, appended to key_prefix, that hold each combo box's
        /// history; the server and database fields of SQL Server and PostgreSQL each get their own
        /// list.
        /// </summary>
        const string key_access = "Access";
        const string key_server = "ServerSQL";
        const string key_database = "DatabaseSQL";
        const string key_PostgreSQLserver = "ServerPostgreSQL";
        const string key_PostgreSQLdatabase = "DatabasePostgreSQL";
        const string key_UDL = "UDL";
        const string key_stringaconn = "Stringa";

        /// <summary>
        /// Suffixes that Provider appends to a configuration's display name and that setConfigName
        /// strips again to recover the stored name, so "db1 - srv" is shown as "db1 - srv - SQL
        /// SERVER".
        /// </summary>
        const string m_SQLSERVER = " - SQL SERVER";
        const string m_MSACCESS = " - MS ACCESS";
        const string m_PostgreSQL = " - PostgreSQL";
        /// <summary>
        /// Subkey for named configurations, whose values are "name|" followed by the encrypted
        /// connection string rather than plain history text.
        /// </summary>
        const string m_key_Config = "Config";
        /// <summary>
        /// Result of the dialog; empty means no tested connection, and GetConnectionString then
        /// returns false.
        /// </summary>
        private string connection_string = "";
        /// <summary>
        /// Root of every history and configuration subkey under HKEY_CURRENT_USER; SetHKeyName
        /// swaps the middle segment.
        /// </summary>
        private string key_prefix = "Software\\IxraRix\\IxraRixConnections\\ConnStrDialog\\";
        /// <summary>
        /// Used only for EncryptText and DecryptText on configuration values, always with the same
        /// key argument.
        /// </summary>
        private RendaVex ixrarixC = new RendaVex();
        /// <summary>
        /// Bitmask of tabs to keep at load: 1 Access, 2 SQL Server, 4 PostgreSQL, 8 UDL/string, 16
        /// configurations; the default 3 keeps Access and SQL Server only.
        /// </summary>
        private int m_dbTab = 3;
        /// <summary>
        /// Index into the tabs that remain after removal, not into the full set; it is checked
        /// against the tab count only at load.
        /// </summary>
        private int m_dbTabCurrent;
        /// <summary>
        /// Returned by dbType; none means connection_string matched no known provider text, and
        /// btnSalva then saves nothing.
        /// </summary>
        public enum DbType
        {
            none, msAccess, msSql, PostgreSQL
        };

        /// <summary>
        /// CreateEditableComboBoxes copies bounds from controls that InitializeComponent creates,
        /// so it must run second.
        /// </summary>
        public ConnStrDialog()
        {
            InitializeComponent();
            CreateEditableComboBoxes();
        }

        /// <summary>
        /// Stores the tab mask and the start tab for ConnStrDialog_Load; call it before the form
        /// loads. A mask outside 1..32 is rejected and both fields keep their old values.
        /// </summary>
        public bool SetdbTab(int dbTab, int dbTabCurrent)
        {
            if (dbTab < 1 || dbTab > 32) return false;

            m_dbTabCurrent = dbTabCurrent;
            m_dbTab = dbTab;

            return true;
        }

        // metodo per definire il nome dell'applicativo associato, 
        // in modo che abilita un determinato nome di registry
        public void SetHKeyName(string HKeyName)
        {
            // A null or empty name keeps the current prefix. History is read at load with whatever
            // prefix is current then, so the call must come before the form loads to change what
            // the combo boxes show.
            if (HKeyName != null && HKeyName != "")
                key_prefix = "Software\\IxraRix\\" + HKeyName + "\\ConnStrDialog\\";
        }

        /// <summary>
        /// Copies the result into sConn only when one exists; on false, sConn is left as the caller
        /// passed it.
        /// </summary>
        public bool GetConnectionString(ref string sConn)
        {
            if (connection_string == "" || connection_string == null)
                return false;

            sConn = connection_string;

            return true;
        }

        /// <summary>
        /// Lays each text box over its combo box so the user can type freely yet still pick from
        /// the history list. The text box is the field that is actually read.
        /// </summary>
        private void CreateEditableComboBoxes()
        {
            // Each text box is made inArrow pixels narrower than its combo box so the right end,
            // where the drop-down arrow is drawn, stays uncovered and clickable.
            int inArrow = 18;
            txt_accessDB.Bounds = cmb_accessDB.Bounds;
            txt_accessDB.Width -= inArrow;
            txt_server.Bounds = cmb_server.Bounds;
            txt_server.Width -= inArrow;
            txt_database.Bounds = cmb_database.Bounds;
            txt_database.Width -= inArrow;
            txt_UDL.Bounds = cmb_UDL.Bounds;
            txt_UDL.Width -= inArrow;
            txt_stringaconn.Bounds = cmb_stringaconn.Bounds;
            txt_stringaconn.Width -= inArrow;
        }

        /// <summary>
        /// Tests a PostgreSQL string by opening and closing an Npgsql connection. Any exception
        /// shows its message and returns false, and the caller then shows its own message as well.
        /// </summary>
        private bool verify_PostgreSQLconnection()
        {
            try
            {
                // The "Provider=PostgreSQL;" marker exists only so this class can tell the
                // provider apart (dbType, Provider, the config tab). It is removed before the
                // string reaches Npgsql.
                string c = connection_string.Replace("Provider=PostgreSQL;", "");
                DbConnection conn = new Npgsql.NpgsqlConnection(c);
                conn.Open();
                conn.Close();
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Opens and closes an OleDbConnection on connection_string; any exception becomes a silent
        /// false, leaving the message to the caller.
        /// </summary>
        private bool verify_connection()
        {
            try
            {
                OleDbConnection conn = new OleDbConnection(connection_string);
                conn.Open();
                conn.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Builds connection_string from the selected tab's fields, tests it, and only after a
        /// successful test saves those fields to history. Every early return empties
        /// connection_string first, so a false result never leaves a partial string behind.
        /// </summary>
        private bool checkConnectionTestAndSaveReg()
        {
            // The configurations tab matches no case and falls through to return true with
            // connection_string unchanged, which is how OK returns a string connected through
            // btnConfigConnect.
            string tabName = tabMainControl.SelectedTab.Name;
            switch (tabName)
            {
                case "tabAccess":
                    // The provider is chosen from the PROCESSOR_ARCHITECTURE environment variable:
                    // "AMD64" selects the ACE 12.0 OLE DB provider, any other value the Jet 4.0
                    // provider.
                    if (Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE") == "AMD64")
                        connection_string = "Provider=Microsoft.ACE.OLEDB.12.0;Persist Security Info=False;";
                    else
                        connection_string = "Provider=Microsoft.Jet.OLEDB.4.0;Persist Security Info=False;";
                    if (txt_accessDB.Text == "")
                    {
                        MessageBox.Show("Selezionare il nome del database Access.", "Campi Mancanti");
                        connection_string = "";
                        return false;
                    }
                    // A path that no longer exists is removed from history and the combo box is
                    // reloaded, so the stale entry disappears from the list at once.
                    if (!File.Exists(txt_accessDB.Text))
                    {
                        MessageBox.Show("File Access inesistente.", "Errore di connessione");
                        connection_string = "";
                        delete_from_history(key_access, txt_accessDB);
                        txt_accessDB.Text = "";
                        read_history(key_access, cmb_accessDB);
                        return false;
                    }
                    // For example, on AMD64 with C:\dati\a.mdb and no login, the result is
                    // "Provider=Microsoft.ACE.OLEDB.12.0;Persist Security Info=False;Data
                    // Source=C:\dati\a.mdb;".
                    connection_string = connection_string + "Data Source=" + txt_accessDB.Text + ";";
                    // With the login box checked, a user name is required; the password is added
                    // only when not empty.
                    if (chk_login.Checked == true)
                    {
                        if (txt_nome_access.Text == "")
                        {
                            MessageBox.Show("Inserire un nome utente.", "Campi Mancanti");
                            connection_string = "";
                            return false;
                        }
                        connection_string = connection_string + "User ID=" + txt_nome_access.Text + ";";
                        if (txt_password_access.Text != "")
                            connection_string = connection_string + "Password=" + txt_password_access.Text + ";";
                    }
                    // Testing comes before update_history, so only paths that actually opened are
                    // recorded.
                    if (verify_connection() != true)
                    {
                        MessageBox.Show("Parametri di connessione errati. Connessione non riuscita (1).", "Errore di connessione");
                        connection_string = "";
                        return false;
                    }
                    update_history(key_access, txt_accessDB);
                    break;
                case "tabSQLServer":
                    connection_string = "Provider=SQLOLEDB.1;Persist Security Info=True;";
                    if (txt_server.Text == "" || txt_database.Text == "")
                    {
                        MessageBox.Show("Selezionare un server e un database.", "Campi Mancanti");
                        connection_string = "";
                        return false;
                    }
                    // For example, server "srv" and database "db1" with Windows authentication
                    // give "Provider=SQLOLEDB.1;Persist Security Info=True;Data Source=srv;Initial
                    // Catalog=db1;Integrated Security=SSPI;".
                    connection_string = connection_string + "Data Source=" + txt_server.Text + ";";
                    connection_string = connection_string + "Initial Catalog=" + txt_database.Text + ";";
                    if (rad_autSQL.Checked == true)
                    {
                        if (txt_nome_SQLserver.Text == "")
                        {
                            MessageBox.Show("Inserire un nome utente.", "Campi Mancanti");
                            connection_string = "";
                            return false;
                        }
                        connection_string = connection_string + "User ID=" + txt_nome_SQLserver.Text + ";";
                        if (txt_password_SQLserver.Text != "")
                            connection_string = connection_string + "Password=" + txt_password_SQLserver.Text + ";";
                    }
                    else
                        connection_string += "Integrated Security=SSPI;";
                    if (verify_connection() != true)
                    {
                        MessageBox.Show("Parametri di connessione errati. Connessione non riuscita (2).", "Errore di connessione");
                        connection_string = "";
                        return false;
                    }
                    // Server and database are saved to separate lists, so each combo box offers
                    // any earlier value independently of the other.
                    update_history(key_server, txt_server);
                    update_history(key_database, txt_database);
                    break;
                case "tabPostgreSQLServer":
                    // The marker is written first so dbType and Provider recognise the string;
                    // verify_PostgreSQLconnection strips it again before connecting.
                    connection_string = "Provider=PostgreSQL;";
                    if (txt_PostgreSQLServer.Text == "" || txt_PostgreSQLDatabase.Text == "")
                    {
                        MessageBox.Show("Selezionare un server e un database.", "Campi Mancanti");
                        connection_string = "";
                        return false;
                    }
                    // Npgsql keywords Server and Database are used here instead of Data Source and
                    // Initial Catalog, and dizionario callers read these keys for PostgreSQL.
                    connection_string = connection_string + "Server=" + txt_PostgreSQLServer.Text + ";";
                    connection_string = connection_string + "Database=" + txt_PostgreSQLDatabase.Text + ";";
                    if (rad_autPostgreSQL.Checked == true)
                    {
                        if (txt_nome_PostgreSQLserver.Text == "")
                        {
                            MessageBox.Show("Inserire un nome utente.", "Campi Mancanti");
                            connection_string = "";
                            return false;
                        }
                        connection_string = connection_string + "User ID=" + txt_nome_PostgreSQLserver.Text + ";";
                        if (txt_password_PostgreSQLserver.Text != "")
                            connection_string = connection_string + "Password=" + txt_password_PostgreSQLserver.Text + ";";
                    }
                    else
                        connection_string += "Integrated Security=SSPI;";
                    if (verify_PostgreSQLconnection() != true)
                    {
                        MessageBox.Show("Parametri di connessione errati. Connessione non riuscita (2).", "Errore di connessione");
                        connection_string = "";
                        return false;
                    }
                    update_history(key_PostgreSQLserver, txt_PostgreSQLServer);
                    update_history(key_PostgreSQLdatabase, txt_PostgreSQLDatabase);
                    break;
                case "tabUDLStringa":
                    // The radio buttons select between a UDL file and a typed string; only the
                    // chosen field is checked and recorded.
                    if (rad_UDL.Checked == true)
                    {
                        if (txt_UDL.Text == "")
                        {
                            MessageBox.Show("Scegliere un file UDL.", "Campi Mancanti");
                            connection_string = "";
                            return false;
                        }
                        if (!File.Exists(txt_UDL.Text))
                        {
                            MessageBox.Show("File UDL inesistente.", "Errore di connessione");
                            connection_string = "";
                            delete_from_history(key_UDL, txt_UDL);
                            txt_UDL.Text = "";
                            read_history(key_UDL, cmb_UDL);
                            return false;
                        }
                        // The string is read from the third line of the file, after the two header
                        // lines a UDL file starts with.
                        TextReader udl = null;
                        try
                        {
                            udl = new StreamReader(txt_UDL.Text);
                            udl.ReadLine();
                            udl.ReadLine();
                            connection_string = udl.ReadLine();
                            // An empty third line is turned into an exception so it shares the
                            // invalid-file message; a file ending early leaves null, which then
                            // fails in verify_connection.
                            if (connection_string == "")
                                throw new Exception();
                        }
                        catch
                        {
                            MessageBox.Show("File UDL non valido.", "Campi Mancanti");
                            connection_string = "";
                            return false;
                        }
                        finally
                        {
                            // Runs on every exit from the try, including the return from the catch
                            // block, so the file is never left open.
                            if (udl != null) udl.Close();
                        }
                        if (verify_connection() != true)
                        {
                            MessageBox.Show("Parametri di connessione errati. Connessione non riuscita (3).", "Errore di connessione");
                            connection_string = "";
                            return false;
                        }
                        update_history(key_UDL, txt_UDL);
                    }
                    else
                    {
                        if (txt_stringaconn.Text == "")
                        {
                            MessageBox.Show("Inserire una stringa di connessione.", "Campi Mancanti");
                            connection_string = "";
                            return false;
                        }
                        // A typed string is used exactly as entered, with no provider marker
                        // added, so dbType classifies it only by the provider text it happens to
                        // contain.
                        connection_string = txt_stringaconn.Text;
                        if (verify_connection() != true)
                        {
                            MessageBox.Show("Parametri di connessione errati. Connessione non riuscita (3).", "Errore di connessione");
                            connection_string = "";
                            return false;
                        }
                        update_history(key_stringaconn, txt_stringaconn);
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// The dialog stays open after a failed test so the user can correct the fields; the test
        /// already showed its own message.
        /// </summary>
        private void btn_OK_Click(object sender, EventArgs e)
        {
            if (!checkConnectionTestAndSaveReg())
                return;
            Close();
        }

        /// <summary>
        /// Clearing the result makes GetConnectionString return false after a cancel, even if an
        /// earlier test had succeeded.
        /// </summary>
        private void btn_Annulla_Click(object sender, EventArgs e)
        {
            connection_string = "";
            Close();
        }

        /// <summary>
        /// User name and password are editable only while the login box is checked; their contents
        /// are read only in that state.
        /// </summary>
        private void chk_login_CheckedChanged(object sender, EventArgs e)
        {
            if (chk_login.Checked == true)
            {
                txt_nome_access.Enabled = true;
                txt_password_access.Enabled = true;
            }
            else
            {
                txt_nome_access.Enabled = false;
                txt_password_access.Enabled = false;
            }
        }

        /// <summary>
        /// Only the Windows-authentication radio is wired, but checking the other radio in the same
        /// group unchecks this one and fires this handler too.
        /// </summary>
        private void rad_autwindows_CheckedChanged(object sender, EventArgs e)
        {
            if (rad_autwindows.Checked == true)
            {
                txt_nome_SQLserver.Enabled = false;
                txt_password_SQLserver.Enabled = false;
            }
            else
            {
                txt_nome_SQLserver.Enabled = true;
                txt_password_SQLserver.Enabled = true;
            }
        }

        private void rad_autWindowsPostgreSQL_CheckedChanged(object sender, EventArgs e)
        {
            if (rad_autWindowsPostgreSQL.Checked == true)
            {
                txt_nome_PostgreSQLserver.Enabled = false;
                txt_password_PostgreSQLserver.Enabled = false;
            }
            else
            {
                txt_nome_PostgreSQLserver.Enabled = true;
                txt_password_PostgreSQLserver.Enabled = true;
            }
        }

        /// <summary>
        /// UDL controls and string controls are enabled in opposite states, matching the single
        /// branch checkConnectionTestAndSaveReg will read.
        /// </summary>
        private void rad_UDL_CheckedChanged(object sender, EventArgs e)
        {
            if (rad_UDL.Checked == true)
            {
                txt_UDL.Enabled = true;
                cmb_UDL.Enabled = true;
                btn_sfogliaUDL.Enabled = true;
                txt_stringaconn.Enabled = false;
                cmb_stringaconn.Enabled = false;
                btn_build.Enabled = false;
            }
            else
            {
                txt_UDL.Enabled = false;
                cmb_UDL.Enabled = false;
                btn_sfogliaUDL.Enabled = false;
                txt_stringaconn.Enabled = true;
                cmb_stringaconn.Enabled = true;
                btn_build.Enabled = true;
            }
        }

        /// <summary>
        /// Lets the user pick a .mdb file. A cancelled dialog leaves FileName empty, so the text
        /// box keeps its previous value.
        /// </summary>
        private void btn_sfogliaMDB_Click(object sender, EventArgs e)
        {
            OpenFileDialog openfilediag = new OpenFileDialog();
            openfilediag.FileName = "";
            openfilediag.DefaultExt = "mdb";
            openfilediag.Filter = "MS-Access database files (*.mdb)|*.mdb";
            openfilediag.InitialDirectory = "c:\\";
            openfilediag.Multiselect = false;
            openfilediag.ShowDialog();
            if (openfilediag.FileName != "")
                txt_accessDB.Text = openfilediag.FileName;
        }

        private void btn_sfogliaUDL_Click(object sender, EventArgs e)
        {
            OpenFileDialog openfilediag = new OpenFileDialog();
            openfilediag.FileName = "";
            openfilediag.DefaultExt = "udl";
            openfilediag.Filter = "Universal Data Link files (*.udl)|*.udl";
            openfilediag.InitialDirectory = "c:\\";
            openfilediag.Multiselect = false;
            openfilediag.ShowDialog();
            if (openfilediag.FileName != "")
                txt_UDL.Text = openfilediag.FileName;
        }

        /// <summary>
        /// Uses the OLE DB Data Links dialog to build or edit the typed connection string. The
        /// result is written only to txt_stringaconn; connection_string is set later when the tab
        /// is tested.
        /// </summary>
        private void btn_build_Click(object sender, EventArgs e)
        {
            MSDASC.DataLinks dataLinks = new MSDASC.DataLinksClass();
            ADODB.Connection connection;

            if (txt_stringaconn.Text == string.Empty)
            {
                // Each new string that fails checkConnectionString reopens an empty dialog; the
                // loop ends on an accepted string or when the user cancels.
                do
                {
                    connection = (ADODB.Connection)((MSDASC.IDataSourceLocator)dataLinks).PromptNew();
                    if (connection == null) return;
                }
                while (!checkConnectionString(connection.ConnectionString));
                txt_stringaconn.Text = connection.ConnectionString;
            }
            else
            {
                connection = new ADODB.Connection
                {
                    ConnectionString = txt_stringaconn.Text
                };
                // PromptEdit takes the connection as a ref object and edits it in place, so the
                // updated ConnectionString is read back from the same connection variable.
                object ptr = connection;
                // The loop repeats while the user confirms the dialog with a string that fails the
                // check, and stops on cancel or on an accepted string.
                while (((MSDASC.IDataSourceLocator)dataLinks).PromptEdit(ref ptr))
                {
                    if (connection != null)
                    {
                        if (!checkConnectionString(connection.ConnectionString))
                            continue;
                        txt_stringaconn.Text = connection.ConnectionString;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Requires the four keyword substrings, compared case-sensitively. A Windows-authenticated
        /// string without "User ID", or one whose password was not saved, is rejected with a
        /// message naming the first missing keyword.
        /// </summary>
        private bool checkConnectionString(string connessione)
        {
            string[] control = {"Data Source", "User ID", "Password", "Initial Catalog" };
            foreach(string c in control)
            {
                if (!connessione.Contains(c))
                {
                    MessageBox.Show("Campo " + c + " vuoto, impossibile connettersi", "ERRORE");
                    if (c == "Password")
                    {
                        MessageBox.Show("Consentire il salvataggio della password", "ATTENZIONE");
                    }
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Each combo box's SelectedIndexChanged handler copies the picked history entry into the
        /// text box laid over it, which is the field the build code reads.
        /// </summary>
        private void cmb_accessDB_SelectedIndexChanged(object sender, EventArgs e)
        {
            txt_accessDB.Text = cmb_accessDB.Text;
        }

        private void cmb_server_SelectedIndexChanged(object sender, EventArgs e)
        {
            txt_server.Text = cmb_server.Text;
        }

        private void cmb_database_SelectedIndexChanged(object sender, EventArgs e)
        {
            txt_database.Text = cmb_database.Text;
        }

        private void cmb_serverPostgreSQL_SelectedIndexChanged(object sender, EventArgs e)
        {
            txt_PostgreSQLServer.Text = cmb_PostgreSQLServer.Text;
        }

        private void cmb_databasePostgreSQL_SelectedIndexChanged(object sender, EventArgs e)
        {
            txt_PostgreSQLDatabase.Text = cmb_PostgreSQLDatabase.Text;
        }

        private void cmb_UDL_SelectedIndexChanged(object sender, EventArgs e)
        {
            txt_UDL.Text = cmb_UDL.Text;
        }

        private void cmb_stringaconn_SelectedIndexChanged(object sender, EventArgs e)
        {
            txt_stringaconn.Text = cmb_stringaconn.Text;
        }

        /// <summary>
        /// Number of history slots, named "0" to "199"; update_history drops the entry that would
        /// move past the last slot.
        /// </summary>
        const int HISTORY_MAX = 200;

        /// <summary>
        /// Refills a combo box from values "0" upward in slot order, so the newest entry is listed
        /// first. Any registry error is shown and leaves the list partly filled or empty.
        /// </summary>
        private void read_history(string key_to_read, ComboBox cmb_source)
        {
            cmb_source.Items.Clear();
            try
            {
                // CreateSubKey makes the key and any missing parents. Running it for every list at
                // load ensures key_prefix exists when update_history later opens it for writing.
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(key_prefix + key_to_read);
                for (int i = 0; i < HISTORY_MAX; i++)
                {
                    // Missing slots, left behind by delete_from_history, are skipped rather than
                    // ending the scan.
                    object read_value = rk.GetValue(Convert.ToString(i));
                    if (read_value != null) cmb_source.Items.Add(read_value.ToString());
                }
                rk.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void delete_from_history(string key, TextBox txt_source)
        {
            delete_from_history(key, txt_source.Text);
        }

        /// <summary>
        /// Deletes every value in the subkey that matches txt, so duplicates go too. GetValueNames
        /// returns an array taken before the loop, so deleting while iterating does not disturb it.
        /// </summary>
        private void delete_from_history(string key, string txt)
        {
            try
            {
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(key_prefix + key);

                foreach (string subkey in rk.GetValueNames())
                {
                    string valore = rk.GetValue(subkey).ToString();
                    string connStr = string.Empty;
                    string[] arrayStringa = valore.Split('|');
                    // A value without '|' is plain history such as a path or server name and is
                    // compared as stored.
                    if (arrayStringa.Length < 2)
                    {
                        if (valore == txt)
                            rk.DeleteValue(subkey);
                        continue;
                    }
                    // A value with '|' is a configuration: its second part is decrypted and
                    // "name|plain string" is compared with txt, so callers must pass the
                    // undecorated name and the plaintext string.
                    ixrarixC.DecryptText(arrayStringa[1], "xxx", ref connStr);
                    if (arrayStringa[0] + "|" + connStr == txt)
                    {
                        rk.DeleteValue(subkey);
                    }
                }
                rk.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        // metodo per creazione o aggiornamento di un percorso registry
        private void update_history(string key_to_save, TextBox txt_source)
        {
            update_history(key_to_save, txt_source.Text);
        }

        /// <summary>
        /// Puts txt_source at slot "0" and moves every existing entry one slot down, then rewrites
        /// the whole subkey. For example, {"0":"a","1":"b"} plus "c" becomes
        /// {"0":"c","1":"a","2":"b"}.
        /// </summary>
        private void update_history(string key_to_save, string txt_source)
        {
            try
            {
                // Opened read-only; rk is null when this list has no history yet, and the table
                // then starts empty.
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key_prefix + key_to_save, false);
                Hashtable registry_items = new Hashtable();
                if (rk != null)
                {
                    foreach (string item in rk.GetValueNames())
                    {
                        int serial = 0;
                        try
                        {
                            // Value names are parsed as 16-bit integers; a name that does not
                            // parse is reported and skipped, not copied.
                            serial = Convert.ToInt16(item) + 1;
                        }
                        catch
                        {
                            MessageBox.Show("Convert to int fallita!!");
                            continue;
                        }
                        // An entry already in the last slot, "199", would move to 200 and is
                        // dropped here, which keeps the list at HISTORY_MAX.
                        if (serial <= HISTORY_MAX - 1)
                        {
                            registry_items[Convert.ToString(serial)] = rk.GetValue(item).ToString();
                        }
                    }
                    rk.Close();
                }
                // An existing equal value leaves the registry untouched, so reusing an entry does
                // not move it to the top.
                if (!registry_items.ContainsValue(txt_source))
                {
                    registry_items["0"] = txt_source;
                    //riscrivo le chiavi del percorso registry
                    rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key_prefix, true);//apro con permesso di write
                    rk.DeleteSubKey(key_to_save, false);
                    rk.Close();
                    rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(key_prefix + key_to_save);
                    foreach (string key in registry_items.Keys)
                    {
                        rk.SetValue(key, registry_items[key].ToString(), Microsoft.Win32.RegistryValueKind.String);
                    }
                    rk.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Fills the history lists and configurations, then removes the tabs excluded by m_dbTab
        /// and selects the requested one.
        /// </summary>
        private void ConnStrDialog_Load(object sender, EventArgs e)
        {
            // Shows and centres the form before the registry reads and message boxes below, so
            // those appear over a visible dialog.
            Show();
            CenterToScreen();
            txtDb.Visible = true;
            
            read_history(key_access, cmb_accessDB);
            read_history(key_server, cmb_server);
            read_history(key_database, cmb_database);
            read_history(key_PostgreSQLserver, cmb_PostgreSQLServer);
            read_history(key_PostgreSQLdatabase, cmb_PostgreSQLDatabase);
            read_history(key_UDL, cmb_UDL);
            read_history(key_stringaconn, cmb_stringaconn);
            
            // The configuration combo box is filled before tab removal, whether or not the
            // configurations tab is kept.
            UpdateConfig();

            try
            {
                // Each bit of m_dbTab keeps one tab; for example, mask 5 (1+4) removes SQL Server,
                // UDL/string and configurations, leaving Access and PostgreSQL.
                if ((m_dbTab & 1) == 0)
                    if (!RemoveTab("tabAccess"))
                        MessageBox.Show("Impossibile rimuovere il tab di MS Access!");
                if ((m_dbTab & 2) == 0)
                    if (!RemoveTab("tabSQLServer"))
                        MessageBox.Show("Impossibile rimuovere il tab di MS Access!");
                if ((m_dbTab & 4) == 0)
                    if (!RemoveTab("tabPostgreSQLServer"))
                        MessageBox.Show("Impossibile rimuovere il tab di MS Access!");
                if ((m_dbTab & 8) == 0)
                    if (!RemoveTab("tabUDLStringa"))
                        MessageBox.Show("Impossibile rimuovere il tab di MS Access!");
                if ((m_dbTab & 16) == 0)
                    if (!RemoveTab("tabConfig"))
                        MessageBox.Show("Impossibile rimuovere il tab di configurazione!");

                // With every tab removed there is nothing to connect with, so the application
                // itself is shut down.
                if (tabMainControl.TabPages.Count == 0)
                {
                    MessageBox.Show("Nessun provider per database disponibile!\n" +
                        "Controllare i parametri di inizializzazione.");
                    Application.Exit();
                }

                // m_dbTabCurrent counts remaining tabs: with mask 5, index 1 is PostgreSQL and
                // index 2 fails this check and closes the dialog.
                if (m_dbTabCurrent >= tabMainControl.TabCount)
                {
                    MessageBox.Show("Impossibile rendere corrente il tab n. " + m_dbTabCurrent);
                    Close();
                    return;
                }

                tabMainControl.SelectedIndex = m_dbTabCurrent;
                tabMainControl.SelectedTab.Show();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }
        /// <summary>
        /// Rebuilds the configuration combo box from the registry. It runs after every save, rename
        /// or delete so the list and the enabled state of the buttons match the stored entries.
        /// </summary>
        public void UpdateConfig()
        {
            List<string> cfgString = listaConfig(m_key_Config);
            // Sorting the "name|string" texts orders the list by configuration name.
            cfgString.Sort();
            if (cfgString.Count == 0)
            {
                btnConfigConnect.BackColor = Color.Empty;
                btnDeleteConfig.Enabled = false;
                btnCancAll.Enabled = false;
                btnConfigConnect.Enabled = false;
            }
            else
            {
                btnDeleteConfig.Enabled = true;
                btnCancAll.Enabled = true;
                btnConfigConnect.Enabled = true;
            }

            List<ComboBoxValue> comboBoxValues = new List<ComboBoxValue>();
            for (int i = 0; i < cfgString.Count; i++)
            {
                string item = cfgString[i];
                // Only the first two '|' parts are used: the stored name and the plaintext string
                // returned by listaConfig.
                string[] v = item.Split('|');
                string name = v[0];
                string value = v[1];

                // The display name gets a provider suffix; setConfigName must strip it again
                // before the registry can be matched.
                name = Provider(value, name);
                comboBoxValues.Add(
                new ComboBoxValue()
                {
                    name = name,
                    connStr = value
                });

            }
            // The ComboBoxValue list is bound so SelectedValue yields the plaintext string and the
            // box shows the decorated name.
            cmb_Config.DataSource = comboBoxValues;
            cmb_Config.ValueMember = "ConnStr";
            cmb_Config.DisplayMember = "Name";
            if (cfgString.Count != 0)
            {
                // Selecting the first entry fills txtIstanza and txtDb through
                // cmb_Config_SelectedIndexChanged; with no entries those boxes are cleared
                // instead.
                cmb_Config.SelectedIndex = 0;
                btnModifica.Enabled = true;
            }
            else
            {
                txtIstanza.Text = null;
                txtDb.Text = null;
                btnModifica.Enabled = false;
            }

        }

        /// <summary>
        /// Only the SQLOLEDB.1, Jet 4.0 and PostgreSQL provider texts add a suffix; any other
        /// string, including the ACE provider, leaves the name unchanged.
        /// </summary>
        private string Provider(string connStr, string name)
        {
            // verifica a che database stiamo connettendoci
            if (connStr.Contains("Provider=SQLOLEDB.1"))
            {
                name += m_SQLSERVER;
            }
            else if (connStr.Contains("Provider=Microsoft.Jet.OLEDB.4.0"))
            {
                name += m_MSACCESS;
            }
            else if (connStr.Contains("Provider=PostgreSQL"))
            {
                name += m_PostgreSQL;
            }
            return name;
        }

        /// <summary>
        /// Tabs are found by Name, not by position, because each removal shifts the indices of the
        /// tabs after it.
        /// </summary>
        private bool RemoveTab(string tabName)
        {
            int numTabs = tabMainControl.TabPages.Count;
            for (int i = 0; i < numTabs; i++)
            {
                if (tabMainControl.TabPages[i].Name == tabName)
                {
                    tabMainControl.TabPages.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Tests the current tab like OK, then asks for a name and stores the tested string as a
        /// new configuration without closing the dialog.
        /// </summary>
        public void btnSalva_Click(object sender, EventArgs e)
        {
            // A new string may replace the one connected through the configurations tab, so the
            // connected colour is cleared.
            btnConfigConnect.ResetBackColor();
            if (!checkConnectionTestAndSaveReg())
                return;

            string nome = "";
            Dictionary<string, string> dict = dizionario(connection_string);

            // The suggested name comes from the parsed string: "db1 - srv" for SQL Server, "db -
            // server" for PostgreSQL, and the file name for Access, as in C:\dati\a.mdb giving
            // "a.mdb".
            if (dbType() == DbType.msSql)
                nome = dict["Initial Catalog"] + " - " +  dict["Data Source"];
            else if(dbType() == DbType.msAccess)
            {
                string[] path = dict["Data Source"].Split('\\');
                nome = path[path.Length - 1];
            }
            else if(dbType() == DbType.PostgreSQL)
                nome = dict["Database"] + " - " +  dict["Server"]; 
            else
                return;

            string nomeConnessione = "";
            DrareLia inputDialog = new DrareLia();

            // The name prompt repeats until TalleVik.checkStringName accepts the text; Cancel
            // abandons the save.
            do
            {
                if (inputDialog.ShowInputDialog("Nome connessione", ref nome) == DialogResult.Cancel)
                    return;
            } while (!TalleVik.checkStringName(nome, "nome della connessione"));

            List<string> cfgString = listaConfig(m_key_Config);
            // Names are compared case-insensitively against the stored ones, so "Prod" is refused
            // when "PROD" exists.
            for(int i=0; i < cfgString.Count; i++)
            {
                if(cfgString[i].Split('|')[0].ToUpper() == nome.ToUpper())
                {
                    MessageBox.Show("Nome già presente, reinserire il nome della configurazione", "Errore");
                    return;
                }
            }

            string cryptedConnStr = string.Empty;
            // Only the encrypted string reaches the registry; update_history places the entry at
            // slot "0".
            ixrarixC.EncryptText(connection_string, "xxx", ref cryptedConnStr);
            nomeConnessione = nome + "|" + cryptedConnStr;
            update_history(m_key_Config, nomeConnessione);

            // dopo che abbiamo salvato la nuova configurazione, effettua il refresh della combobox
            UpdateConfig();
        }

        #region "Configurazioni"
        /// <summary>
        /// Save is disabled on the configurations tab, where checkConnectionTestAndSaveReg builds
        /// no new string.
        /// </summary>
        private void tabChanged(object sender, EventArgs e)
        {
            if (tabMainControl.SelectedTab.Name == "tabConfig")
            {
                btnSalvaEnable(false);
            }
            else
            {
                btnSalvaEnable(true);
            }
        }
        private void btnSalvaEnable(bool enable)
        {
            btnSalva.Enabled = enable;
        }
        /// <summary>
        /// Tests the selected configuration and, on success, leaves its string in connection_string
        /// so OK returns it. The button colour records the outcome: GreenYellow connected, Red
        /// failed or not yet tried.
        /// </summary>
        private void btnConfigConnect_Click(object sender, EventArgs e)
        {
            // A green button means the shown entry is already connected; cmb_Config_TextChanged
            // turns it red whenever the selection changes.
            if (btnConfigConnect.BackColor == Color.GreenYellow)
            {
                MessageBox.Show("Sei già connesso alla " + cmb_Config.Text, "Errore");
                return;
            }
            connection_string = cmb_Config.SelectedValue.ToString();
            // Strings without "OLEDB" are tested with Npgsql, the rest through OLE DB.
            if (!connection_string.Contains("OLEDB"))
            {
                if (verify_PostgreSQLconnection())
                {
                    btnConfigConnect.BackColor = Color.GreenYellow;
                    MessageBox.Show("Ora sei connesso al " + cmb_Config.Text);
                }
                else
                {
                    btnConfigConnect.BackColor = Color.Red;
                    connection_string = "";
                    MessageBox.Show("La connessione non è andata a buon fine " + cmb_Config.Text);
                }
            }
            else
            {
                if (verify_connection())
                {
                    btnConfigConnect.BackColor = Color.GreenYellow;
                    MessageBox.Show("Ora sei connesso al " + cmb_Config.Text);
                }
                else
                {
                    btnConfigConnect.BackColor = Color.Red;
                    connection_string = "";
                    MessageBox.Show("La connessione non è andata a buon fine " + cmb_Config.Text);
                }
            }
        }
        /// <summary>
        /// Deletes the selected configuration after confirmation, matching the registry value by
        /// stored name plus plaintext string.
        /// </summary>
        private void btnDeleteConfig_Click(object sender, EventArgs e)
        {
            var result = MessageBox.Show("Sei sicuro di voler eliminare " + cmb_Config.Text + "?", "ATTENZIONE", MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
            {
                ComboBoxValue cV = (ComboBoxValue)cmb_Config.SelectedItem;
                string nome = "";
                // Recovers the stored name by removing the display suffix that UpdateConfig added.
                setConfigName(true, ref nome);
                delete_from_history(m_key_Config, nome + "|" + cV.connStr);
                UpdateConfig();
            }
        }
        private void cmb_Config_TextChanged(object sender, EventArgs e)
        {
            btnConfigConnect.BackColor = Color.Red;
        }
        /// <summary>
        /// Reads configuration values with the same slot parsing and limit as update_history and
        /// returns them as "name|plaintext string"; a missing subkey gives an empty list.
        /// </summary>
        private List<string> listaConfig(string key_to_save)
        {
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key_prefix + key_to_save, false);
            List<string> cfgString = new List<string>();
            if (rk != null)
            {
                foreach (string item in rk.GetValueNames())
                {
                    int serial = 0;
                    try
                    {
                        serial = Convert.ToInt16(item) + 1;
                    }
                    catch
                    {
                        MessageBox.Show("Convert to int fallita!!");
                        continue;
                    }
                    if (serial <= HISTORY_MAX - 1)
                    {
                        string connStr = string.Empty;
                        // Each stored value is split on '|' and its second part decrypted, so the
                        // returned text matches what delete_from_history rebuilds.
                        string[] v = rk.GetValue(item).ToString().Split('|');
                        ixrarixC.DecryptText(v[1], "xxx", ref connStr);
                        cfgString.Add(v[0] + "|" + connStr);
                    }
                }
                rk.Close();
            }
            return cfgString;
        }
        /// <summary>
        /// Shows where the selected configuration points: Data Source for OLE DB strings, Server
        /// and Database for PostgreSQL. Strings without a Provider key leave the boxes unchanged.
        /// </summary>
        private void cmb_Config_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmb_Config.SelectedIndex > -1)
            {
                ComboBoxValue cV = (ComboBoxValue)cmb_Config.SelectedItem;

                Dictionary<string, string> dict = dizionario(cV.connStr);

                if (dict.ContainsKey("Provider"))
                {
                    if (dict["Provider"] == "Microsoft.Jet.OLEDB.4.0")
                    {
                        txtIstanza.Text = dict["Data Source"];

                        // controlla se ci sono password o username
                        if (!dict.ContainsValue("Password") && !dict.ContainsValue("User ID"))
                        {
                            txtDb.Visible = false;
                            label13.Visible = false;
                            return;
                        }
                        var user = dict["User ID "];
                    }
                    else if (dict["Provider"] == "SQLOLEDB.1")
                    {
                        txtIstanza.Text = dict["Data Source"];
                        txtDb.Text = dict["Initial Catalog"];
                    }
                    else if (dict["Provider"] == "PostgreSQL")
                    {
                        txtIstanza.Text = dict["Server"];
                        txtDb.Text = dict["Database"];
                    }
                    txtDb.Visible = true;
                    label13.Visible = true;
                }
            }
        }
        /// <summary>
        /// Parses "key=value;" pairs into a dictionary. For example, "Provider=SQLOLEDB.1;Data
        /// Source=srv;" gives Provider → SQLOLEDB.1 and Data Source → srv. The trailing ';' is
        /// trimmed first so no empty pair is produced; a part without '=' or a repeated key throws.
        /// </summary>
        public Dictionary<string, string> dizionario(string connessione)
        {
            connessione = connessione.TrimEnd(';');
            Dictionary<string, string> dict = new Dictionary<string, string>();
            string[] array = connessione.Split(';');
            foreach (string s in array)
            {
                string[] x = s.Split('=');
                dict.Add(x[0], x[1]);
            }
            return dict;
        }
        /// <summary>
        /// Deletes the selected entry and rebuilds the list, which reselects the first entry, until
        /// the combo box is empty.
        /// </summary>
        private void btnCancAll_Click(object sender, EventArgs e)
        {
            var result = MessageBox.Show("Sei sicuro di voler eliminare TUTTE le configurazioni ?", "ATTENZIONE", MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
            {
                do
                {
                    ComboBoxValue cV = (ComboBoxValue)cmb_Config.SelectedItem;
                    string nome = "";
                    setConfigName(true, ref nome);
                    delete_from_history(m_key_Config, nome + "|" + cV.connStr);

                    UpdateConfig();
                } while (cmb_Config.Items.Count != 0);
            }
        }
        /// <summary>
        /// With bSplit true, removes the display suffix from the selected name, so "db1 - srv - SQL
        /// SERVER" becomes "db1 - srv". With false, adds the suffix matching the connection string.
        /// When no case applies, sOutput keeps the caller's value.
        /// </summary>
        private void setConfigName(bool bSplit, ref string sOutput)
        {
            ComboBoxValue cV = (ComboBoxValue)cmb_Config.SelectedItem;

            if(bSplit)
            {
                if (cV.name.Contains(m_SQLSERVER))
                {
                    sOutput = cV.name.Replace(m_SQLSERVER, "");
                }
                else if (cV.name.Contains(m_MSACCESS))
                {
                    sOutput = cV.name.Replace(m_MSACCESS, "");
                }
                else if (cV.name.Contains(m_PostgreSQL))
                {
                    sOutput = cV.name.Replace(m_PostgreSQL, "");
                }
            }
            else
            {
                // SQLOLEDB is tested before the broader OLEDB because "SQLOLEDB" contains "OLEDB".
                if (cV.connStr.Contains("SQLOLEDB"))
                {
                    sOutput = cV.name + m_SQLSERVER;
                } 
                else if (cV.connStr.Contains("OLEDB"))
                {
                    sOutput = cV.name + m_MSACCESS;
                }
                else if (cV.connStr.Contains("PostgreSQL"))
                {
                    sOutput = cV.name + m_PostgreSQL;
                }
            }
        }
        /// <summary>
        /// Renames the selected configuration: the prompt starts with the stored name, and on an
        /// accepted name the old entry is deleted and the same string is stored again under the new
        /// name.
        /// </summary>
        private void btnModifica_Click(object sender, EventArgs e)
        {
            ComboBoxValue cV = (ComboBoxValue)cmb_Config.SelectedItem;
            bool bNameOk = false;
            string nome = "";
            setConfigName(true, ref nome);
            DrareLia inputDialog = new DrareLia();

            while (!bNameOk)
            {
                if (inputDialog.ShowInputDialog("Nuovo nome della connessione", ref nome) == DialogResult.Cancel)
                    return;
                bNameOk = TalleVik.checkStringName(nome, "nuovo nome della connessione");
                if (bNameOk)
                {
                    // salvataggio config con nuovo nome 
                    string sOutput2 = "";
                    // The old stored name is recovered again here, because the prompt has
                    // overwritten nome with the new one.
                    setConfigName(true, ref sOutput2);
                    cV.name = sOutput2;
                    // Deletion needs the old name and the plaintext string, which
                    // delete_from_history compares after decrypting each stored value.
                    delete_from_history(m_key_Config, cV.name + "|" + cV.connStr);
                    string cryptedConnStr = string.Empty;
                    ixrarixC.EncryptText(cV.connStr, "xxx", ref cryptedConnStr);
                    string nomeConnessione = nome + "|" + cryptedConnStr;
                    update_history(m_key_Config, nomeConnessione);
                    UpdateConfig();
                    break;
                }
            }
        }
        /// <summary>
        /// Classifies connection_string by provider text. SQLOLEDB must be checked before OLEDB,
        /// since an OLE DB string that is not SQLOLEDB, such as Jet or ACE, counts as Access.
        /// </summary>
        public DbType dbType()
        {
            if (connection_string.Contains("SQLOLEDB"))
                return DbType.msSql;
            else if (connection_string.Contains("OLEDB"))
                return DbType.msAccess;
            else if (connection_string.Contains("PostgreSQL"))
                return DbType.PostgreSQL;

            return DbType.none;
        }
        /// <summary>
        /// Item bound to cmb_Config: name is the display name with its provider suffix, connStr the
        /// plaintext connection string.
        /// </summary>
        public class ComboBoxValue
        {
            public string name { get; set; }
            public string connStr { get; set; }
        }
        #endregion "Configurazioni"

        #region Codice generato da Progettazione Windows Form
        /// <summary>
        /// Releases the components container when present, then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out every control and wires its handlers. Each history text box shares
        /// its combo box's position and is added to its tab first, which keeps it on top. btn_OK is
        /// the AcceptButton, so Enter runs the same test as clicking OK.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnStrDialog));
            this.btn_Annulla = new System.Windows.Forms.Button();
            this.btn_OK = new System.Windows.Forms.Button();
            this.tabMainControl = new System.Windows.Forms.TabControl();
            this.tabAccess = new System.Windows.Forms.TabPage();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txt_password_access = new System.Windows.Forms.TextBox();
            this.txt_nome_access = new System.Windows.Forms.TextBox();
            this.chk_login = new System.Windows.Forms.CheckBox();
            this.btn_sfogliaMDB = new System.Windows.Forms.Button();
            this.txt_accessDB = new System.Windows.Forms.TextBox();
            this.cmb_accessDB = new System.Windows.Forms.ComboBox();
            this.tabSQLServer = new System.Windows.Forms.TabPage();
            this.txt_password_SQLserver = new System.Windows.Forms.TextBox();
            this.txt_nome_SQLserver = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.rad_autSQL = new System.Windows.Forms.RadioButton();
            this.rad_autwindows = new System.Windows.Forms.RadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this.txt_database = new System.Windows.Forms.TextBox();
            this.cmb_database = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txt_server = new System.Windows.Forms.TextBox();
            this.cmb_server = new System.Windows.Forms.ComboBox();
            this.tabPostgreSQLServer = new System.Windows.Forms.TabPage();
            this.txt_password_PostgreSQLserver = new System.Windows.Forms.TextBox();
            this.txt_nome_PostgreSQLserver = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.rad_autPostgreSQL = new System.Windows.Forms.RadioButton();
            this.rad_autWindowsPostgreSQL = new System.Windows.Forms.RadioButton();
            this.label9 = new System.Windows.Forms.Label();
            this.txt_PostgreSQLDatabase = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txt_PostgreSQLServer = new System.Windows.Forms.TextBox();
            this.cmb_PostgreSQLServer = new System.Windows.Forms.ComboBox();
            this.cmb_PostgreSQLDatabase = new System.Windows.Forms.ComboBox();
            this.tabUDLStringa = new System.Windows.Forms.TabPage();
            this.btn_sfogliaUDL = new System.Windows.Forms.Button();
            this.rad_stringaconn = new System.Windows.Forms.RadioButton();
            this.rad_UDL = new System.Windows.Forms.RadioButton();
            this.txt_UDL = new System.Windows.Forms.TextBox();
            this.cmb_UDL = new System.Windows.Forms.ComboBox();
            this.txt_stringaconn = new System.Windows.Forms.TextBox();
            this.cmb_stringaconn = new System.Windows.Forms.ComboBox();
            this.btn_build = new System.Windows.Forms.Button();
            this.tabConfig = new System.Windows.Forms.TabPage();
            this.btnModifica = new System.Windows.Forms.Button();
            this.btnCancAll = new System.Windows.Forms.Button();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.txtDb = new System.Windows.Forms.TextBox();
            this.txtIstanza = new System.Windows.Forms.TextBox();
            this.btnDeleteConfig = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.btnConfigConnect = new System.Windows.Forms.Button();
            this.cmb_Config = new System.Windows.Forms.ComboBox();
            this.btnSalva = new System.Windows.Forms.Button();
            this.tabMainControl.SuspendLayout();
            this.tabAccess.SuspendLayout();
            this.tabSQLServer.SuspendLayout();
            this.tabPostgreSQLServer.SuspendLayout();
            this.tabUDLStringa.SuspendLayout();
            this.tabConfig.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_Annulla
            // 
            this.btn_Annulla.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Annulla.Location = new System.Drawing.Point(447, 267);
            this.btn_Annulla.Name = "btn_Annulla";
            this.btn_Annulla.Size = new System.Drawing.Size(75, 23);
            this.btn_Annulla.TabIndex = 5;
            this.btn_Annulla.Text = "Annulla";
            this.btn_Annulla.UseVisualStyleBackColor = true;
            this.btn_Annulla.Click += new System.EventHandler(this.btn_Annulla_Click);
            // 
            // btn_OK
            // 
            this.btn_OK.Location = new System.Drawing.Point(363, 267);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(75, 23);
            this.btn_OK.TabIndex = 4;
            this.btn_OK.Text = "OK";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // tabMainControl
            // 
            this.tabMainControl.Controls.Add(this.tabAccess);
            this.tabMainControl.Controls.Add(this.tabSQLServer);
            this.tabMainControl.Controls.Add(this.tabPostgreSQLServer);
            this.tabMainControl.Controls.Add(this.tabUDLStringa);
            this.tabMainControl.Controls.Add(this.tabConfig);
            this.tabMainControl.Location = new System.Drawing.Point(12, 12);
            this.tabMainControl.Name = "tabMainControl";
            this.tabMainControl.SelectedIndex = 0;
            this.tabMainControl.Size = new System.Drawing.Size(533, 247);
            this.tabMainControl.TabIndex = 3;
            this.tabMainControl.SelectedIndexChanged += new System.EventHandler(this.tabChanged);
            // 
            // tabAccess
            // 
            this.tabAccess.Controls.Add(this.label2);
            this.tabAccess.Controls.Add(this.label1);
            this.tabAccess.Controls.Add(this.txt_password_access);
            this.tabAccess.Controls.Add(this.txt_nome_access);
            this.tabAccess.Controls.Add(this.chk_login);
            this.tabAccess.Controls.Add(this.btn_sfogliaMDB);
            this.tabAccess.Controls.Add(this.txt_accessDB);
            this.tabAccess.Controls.Add(this.cmb_accessDB);
            this.tabAccess.Location = new System.Drawing.Point(4, 22);
            this.tabAccess.Name = "tabAccess";
            this.tabAccess.Padding = new System.Windows.Forms.Padding(3);
            this.tabAccess.Size = new System.Drawing.Size(525, 221);
            this.tabAccess.TabIndex = 0;
            this.tabAccess.Text = "MS Access";
            this.tabAccess.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(32, 166);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Password";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(32, 131);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Nome";
            // 
            // txt_password_access
            // 
            this.txt_password_access.Enabled = false;
            this.txt_password_access.Location = new System.Drawing.Point(135, 163);
            this.txt_password_access.Name = "txt_password_access";
            this.txt_password_access.PasswordChar = '*';
            this.txt_password_access.Size = new System.Drawing.Size(180, 20);
            this.txt_password_access.TabIndex = 5;
            // 
            // txt_nome_access
            // 
            this.txt_nome_access.Enabled = false;
            this.txt_nome_access.Location = new System.Drawing.Point(135, 128);
            this.txt_nome_access.Name = "txt_nome_access";
            this.txt_nome_access.Size = new System.Drawing.Size(180, 20);
            this.txt_nome_access.TabIndex = 4;
            // 
            // chk_login
            // 
            this.chk_login.AutoSize = true;
            this.chk_login.Location = new System.Drawing.Point(17, 98);
            this.chk_login.Name = "chk_login";
            this.chk_login.Size = new System.Drawing.Size(144, 17);
            this.chk_login.TabIndex = 3;
            this.chk_login.Text = "Nome utente e password";
            this.chk_login.UseVisualStyleBackColor = true;
            this.chk_login.CheckedChanged += new System.EventHandler(this.chk_login_CheckedChanged);
            // 
            // btn_sfogliaMDB
            // 
            this.btn_sfogliaMDB.Location = new System.Drawing.Point(431, 55);
            this.btn_sfogliaMDB.Name = "btn_sfogliaMDB";
            this.btn_sfogliaMDB.Size = new System.Drawing.Size(75, 23);
            this.btn_sfogliaMDB.TabIndex = 2;
            this.btn_sfogliaMDB.Text = "Sfoglia";
            this.btn_sfogliaMDB.UseVisualStyleBackColor = true;
            this.btn_sfogliaMDB.Click += new System.EventHandler(this.btn_sfogliaMDB_Click);
            // 
            // txt_accessDB
            // 
            this.txt_accessDB.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.txt_accessDB.Location = new System.Drawing.Point(17, 19);
            this.txt_accessDB.Multiline = true;
            this.txt_accessDB.Name = "txt_accessDB";
            this.txt_accessDB.Size = new System.Drawing.Size(471, 21);
            this.txt_accessDB.TabIndex = 1;
            this.txt_accessDB.WordWrap = false;
            // 
            // cmb_accessDB
            // 
            this.cmb_accessDB.FormattingEnabled = true;
            this.cmb_accessDB.Location = new System.Drawing.Point(17, 19);
            this.cmb_accessDB.Name = "cmb_accessDB";
            this.cmb_accessDB.Size = new System.Drawing.Size(489, 21);
            this.cmb_accessDB.TabIndex = 0;
            this.cmb_accessDB.SelectedIndexChanged += new System.EventHandler(this.cmb_accessDB_SelectedIndexChanged);
            // 
            // tabSQLServer
            // 
            this.tabSQLServer.Controls.Add(this.txt_password_SQLserver);
            this.tabSQLServer.Controls.Add(this.txt_nome_SQLserver);
            this.tabSQLServer.Controls.Add(this.label6);
            this.tabSQLServer.Controls.Add(this.label5);
            this.tabSQLServer.Controls.Add(this.rad_autSQL);
            this.tabSQLServer.Controls.Add(this.rad_autwindows);
            this.tabSQLServer.Controls.Add(this.label4);
            this.tabSQLServer.Controls.Add(this.txt_database);
            this.tabSQLServer.Controls.Add(this.cmb_database);
            this.tabSQLServer.Controls.Add(this.label3);
            this.tabSQLServer.Controls.Add(this.txt_server);
            this.tabSQLServer.Controls.Add(this.cmb_server);
            this.tabSQLServer.Location = new System.Drawing.Point(4, 22);
            this.tabSQLServer.Name = "tabSQLServer";
            this.tabSQLServer.Padding = new System.Windows.Forms.Padding(3);
            this.tabSQLServer.Size = new System.Drawing.Size(525, 221);
            this.tabSQLServer.TabIndex = 1;
            this.tabSQLServer.Text = "SQL Server";
            this.tabSQLServer.UseVisualStyleBackColor = true;
            // 
            // txt_password_SQLserver
            // 
            this.txt_password_SQLserver.Enabled = false;
            this.txt_password_SQLserver.Location = new System.Drawing.Point(151, 183);
            this.txt_password_SQLserver.Name = "txt_password_SQLserver";
            this.txt_password_SQLserver.PasswordChar = '*';
            this.txt_password_SQLserver.Size = new System.Drawing.Size(179, 20);
            this.txt_password_SQLserver.TabIndex = 13;
            // 
            // txt_nome_SQLserver
            // 
            this.txt_nome_SQLserver.Enabled = false;
            this.txt_nome_SQLserver.Location = new System.Drawing.Point(151, 155);
            this.txt_nome_SQLserver.Name = "txt_nome_SQLserver";
            this.txt_nome_SQLserver.Size = new System.Drawing.Size(179, 20);
            this.txt_nome_SQLserver.TabIndex = 12;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(36, 186);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 13);
            this.label6.TabIndex = 11;
            this.label6.Text = "Password";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(36, 158);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(35, 13);
            this.label5.TabIndex = 10;
            this.label5.Text = "Nome";
            // 
            // rad_autSQL
            // 
            this.rad_autSQL.AutoSize = true;
            this.rad_autSQL.Location = new System.Drawing.Point(21, 124);
            this.rad_autSQL.Name = "rad_autSQL";
            this.rad_autSQL.Size = new System.Drawing.Size(164, 17);
            this.rad_autSQL.TabIndex = 9;
            this.rad_autSQL.TabStop = true;
            this.rad_autSQL.Text = "Autenticazione di SQL Server";
            this.rad_autSQL.UseVisualStyleBackColor = true;
            // 
            // rad_autwindows
            // 
            this.rad_autwindows.AutoSize = true;
            this.rad_autwindows.Checked = true;
            this.rad_autwindows.Location = new System.Drawing.Point(21, 101);
            this.rad_autwindows.Name = "rad_autwindows";
            this.rad_autwindows.Size = new System.Drawing.Size(153, 17);
            this.rad_autwindows.TabIndex = 8;
            this.rad_autwindows.TabStop = true;
            this.rad_autwindows.Text = "Autenticazione di Windows";
            this.rad_autwindows.UseVisualStyleBackColor = true;
            this.rad_autwindows.CheckedChanged += new System.EventHandler(this.rad_autwindows_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(18, 61);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Database";
            // 
            // txt_database
            // 
            this.txt_database.Location = new System.Drawing.Point(151, 58);
            this.txt_database.Multiline = true;
            this.txt_database.Name = "txt_database";
            this.txt_database.Size = new System.Drawing.Size(250, 20);
            this.txt_database.TabIndex = 6;
            this.txt_database.WordWrap = false;
            // 
            // cmb_database
            // 
            this.cmb_database.FormattingEnabled = true;
            this.cmb_database.Location = new System.Drawing.Point(151, 57);
            this.cmb_database.Name = "cmb_database";
            this.cmb_database.Size = new System.Drawing.Size(269, 21);
            this.cmb_database.TabIndex = 5;
            this.cmb_database.SelectedIndexChanged += new System.EventHandler(this.cmb_database_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(18, 23);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(77, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Server\\Istanza";
            // 
            // txt_server
            // 
            this.txt_server.Location = new System.Drawing.Point(151, 20);
            this.txt_server.Multiline = true;
            this.txt_server.Name = "txt_server";
            this.txt_server.Size = new System.Drawing.Size(250, 20);
            this.txt_server.TabIndex = 3;
            this.txt_server.WordWrap = false;
            // 
            // cmb_server
            // 
            this.cmb_server.FormattingEnabled = true;
            this.cmb_server.Location = new System.Drawing.Point(151, 19);
            this.cmb_server.Name = "cmb_server";
            this.cmb_server.Size = new System.Drawing.Size(269, 21);
            this.cmb_server.TabIndex = 2;
            this.cmb_server.SelectedIndexChanged += new System.EventHandler(this.cmb_server_SelectedIndexChanged);
            // 
            // tabPostgreSQLServer
            // 
            this.tabPostgreSQLServer.Controls.Add(this.txt_password_PostgreSQLserver);
            this.tabPostgreSQLServer.Controls.Add(this.txt_nome_PostgreSQLserver);
            this.tabPostgreSQLServer.Controls.Add(this.label7);
            this.tabPostgreSQLServer.Controls.Add(this.label8);
            this.tabPostgreSQLServer.Controls.Add(this.rad_autPostgreSQL);
            this.tabPostgreSQLServer.Controls.Add(this.rad_autWindowsPostgreSQL);
            this.tabPostgreSQLServer.Controls.Add(this.label9);
            this.tabPostgreSQLServer.Controls.Add(this.txt_PostgreSQLDatabase);
            this.tabPostgreSQLServer.Controls.Add(this.label10);
            this.tabPostgreSQLServer.Controls.Add(this.txt_PostgreSQLServer);
            this.tabPostgreSQLServer.Controls.Add(this.cmb_PostgreSQLServer);
            this.tabPostgreSQLServer.Controls.Add(this.cmb_PostgreSQLDatabase);
            this.tabPostgreSQLServer.Location = new System.Drawing.Point(4, 22);
            this.tabPostgreSQLServer.Name = "tabPostgreSQLServer";
            this.tabPostgreSQLServer.Padding = new System.Windows.Forms.Padding(3);
            this.tabPostgreSQLServer.Size = new System.Drawing.Size(525, 221);
            this.tabPostgreSQLServer.TabIndex = 3;
            this.tabPostgreSQLServer.Text = "PostgreSQL";
            this.tabPostgreSQLServer.UseVisualStyleBackColor = true;
            // 
            // txt_password_PostgreSQLserver
            // 
            this.txt_password_PostgreSQLserver.Enabled = false;
            this.txt_password_PostgreSQLserver.Location = new System.Drawing.Point(151, 183);
            this.txt_password_PostgreSQLserver.Name = "txt_password_PostgreSQLserver";
            this.txt_password_PostgreSQLserver.PasswordChar = '*';
            this.txt_password_PostgreSQLserver.Size = new System.Drawing.Size(179, 20);
            this.txt_password_PostgreSQLserver.TabIndex = 23;
            // 
            // txt_nome_PostgreSQLserver
            // 
            this.txt_nome_PostgreSQLserver.Enabled = false;
            this.txt_nome_PostgreSQLserver.Location = new System.Drawing.Point(151, 155);
            this.txt_nome_PostgreSQLserver.Name = "txt_nome_PostgreSQLserver";
            this.txt_nome_PostgreSQLserver.Size = new System.Drawing.Size(179, 20);
            this.txt_nome_PostgreSQLserver.TabIndex = 22;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(36, 186);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(53, 13);
            this.label7.TabIndex = 21;
            this.label7.Text = "Password";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(36, 158);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(35, 13);
            this.label8.TabIndex = 20;
            this.label8.Text = "Nome";
            // 
            // rad_autPostgreSQL
            // 
            this.rad_autPostgreSQL.AutoSize = true;
            this.rad_autPostgreSQL.Location = new System.Drawing.Point(21, 124);
            this.rad_autPostgreSQL.Name = "rad_autPostgreSQL";
            this.rad_autPostgreSQL.Size = new System.Drawing.Size(200, 17);
            this.rad_autPostgreSQL.TabIndex = 19;
            this.rad_autPostgreSQL.TabStop = true;
            this.rad_autPostgreSQL.Text = "Autenticazione di PostgreSQL Server";
            this.rad_autPostgreSQL.UseVisualStyleBackColor = true;
            // 
            // rad_autWindowsPostgreSQL
            // 
            this.rad_autWindowsPostgreSQL.AutoSize = true;
            this.rad_autWindowsPostgreSQL.Checked = true;
            this.rad_autWindowsPostgreSQL.Location = new System.Drawing.Point(21, 101);
            this.rad_autWindowsPostgreSQL.Name = "rad_autWindowsPostgreSQL";
            this.rad_autWindowsPostgreSQL.Size = new System.Drawing.Size(153, 17);
            this.rad_autWindowsPostgreSQL.TabIndex = 18;
            this.rad_autWindowsPostgreSQL.TabStop = true;
            this.rad_autWindowsPostgreSQL.Text = "Autenticazione di Windows";
            this.rad_autWindowsPostgreSQL.UseVisualStyleBackColor = true;
            this.rad_autWindowsPostgreSQL.CheckedChanged += new System.EventHandler(this.rad_autWindowsPostgreSQL_CheckedChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(18, 61);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(53, 13);
            this.label9.TabIndex = 17;
            this.label9.Text = "Database";
            // 
            // txt_PostgreSQLDatabase
            // 
            this.txt_PostgreSQLDatabase.Location = new System.Drawing.Point(151, 58);
            this.txt_PostgreSQLDatabase.Multiline = true;
            this.txt_PostgreSQLDatabase.Name = "txt_PostgreSQLDatabase";
            this.txt_PostgreSQLDatabase.Size = new System.Drawing.Size(250, 20);
            this.txt_PostgreSQLDatabase.TabIndex = 16;
            this.txt_PostgreSQLDatabase.WordWrap = false;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(18, 23);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(77, 13);
            this.label10.TabIndex = 15;
            this.label10.Text = "Server\\Istanza";
            // 
            // txt_PostgreSQLServer
            // 
            this.txt_PostgreSQLServer.Location = new System.Drawing.Point(151, 20);
            this.txt_PostgreSQLServer.Multiline = true;
            this.txt_PostgreSQLServer.Name = "txt_PostgreSQLServer";
            this.txt_PostgreSQLServer.Size = new System.Drawing.Size(250, 20);
            this.txt_PostgreSQLServer.TabIndex = 14;
            this.txt_PostgreSQLServer.WordWrap = false;
            // 
            // cmb_PostgreSQLServer
            // 
            this.cmb_PostgreSQLServer.FormattingEnabled = true;
            this.cmb_PostgreSQLServer.Location = new System.Drawing.Point(151, 19);
            this.cmb_PostgreSQLServer.Name = "cmb_PostgreSQLServer";
            this.cmb_PostgreSQLServer.Size = new System.Drawing.Size(269, 21);
            this.cmb_PostgreSQLServer.TabIndex = 24;
            this.cmb_PostgreSQLServer.SelectedIndexChanged += new System.EventHandler(this.cmb_serverPostgreSQL_SelectedIndexChanged);
            // 
            // cmb_PostgreSQLDatabase
            // 
            this.cmb_PostgreSQLDatabase.FormattingEnabled = true;
            this.cmb_PostgreSQLDatabase.Location = new System.Drawing.Point(151, 57);
            this.cmb_PostgreSQLDatabase.Name = "cmb_PostgreSQLDatabase";
            this.cmb_PostgreSQLDatabase.Size = new System.Drawing.Size(269, 21);
            this.cmb_PostgreSQLDatabase.TabIndex = 25;
            this.cmb_PostgreSQLDatabase.SelectedIndexChanged += new System.EventHandler(this.cmb_databasePostgreSQL_SelectedIndexChanged);
            // 
            // tabUDLStringa
            // 
            this.tabUDLStringa.Controls.Add(this.btn_sfogliaUDL);
            this.tabUDLStringa.Controls.Add(this.rad_stringaconn);
            this.tabUDLStringa.Controls.Add(this.rad_UDL);
            this.tabUDLStringa.Controls.Add(this.txt_UDL);
            this.tabUDLStringa.Controls.Add(this.cmb_UDL);
            this.tabUDLStringa.Controls.Add(this.txt_stringaconn);
            this.tabUDLStringa.Controls.Add(this.cmb_stringaconn);
            this.tabUDLStringa.Controls.Add(this.btn_build);
            this.tabUDLStringa.Location = new System.Drawing.Point(4, 22);
            this.tabUDLStringa.Name = "tabUDLStringa";
            this.tabUDLStringa.Padding = new System.Windows.Forms.Padding(3);
            this.tabUDLStringa.Size = new System.Drawing.Size(525, 221);
            this.tabUDLStringa.TabIndex = 2;
            this.tabUDLStringa.Text = "UDL / Stringa di Connessione";
            this.tabUDLStringa.UseVisualStyleBackColor = true;
            // 
            // btn_sfogliaUDL
            // 
            this.btn_sfogliaUDL.Location = new System.Drawing.Point(427, 79);
            this.btn_sfogliaUDL.Name = "btn_sfogliaUDL";
            this.btn_sfogliaUDL.Size = new System.Drawing.Size(75, 23);
            this.btn_sfogliaUDL.TabIndex = 10;
            this.btn_sfogliaUDL.Text = "Sfoglia";
            this.btn_sfogliaUDL.UseVisualStyleBackColor = true;
            this.btn_sfogliaUDL.Click += new System.EventHandler(this.btn_sfogliaUDL_Click);
            // 
            // rad_stringaconn
            // 
            this.rad_stringaconn.AutoSize = true;
            this.rad_stringaconn.Location = new System.Drawing.Point(18, 124);
            this.rad_stringaconn.Name = "rad_stringaconn";
            this.rad_stringaconn.Size = new System.Drawing.Size(166, 17);
            this.rad_stringaconn.TabIndex = 9;
            this.rad_stringaconn.TabStop = true;
            this.rad_stringaconn.Text = "Utilizza stringa di connessione";
            this.rad_stringaconn.UseVisualStyleBackColor = true;
            // 
            // rad_UDL
            // 
            this.rad_UDL.AutoSize = true;
            this.rad_UDL.Checked = true;
            this.rad_UDL.Location = new System.Drawing.Point(18, 18);
            this.rad_UDL.Name = "rad_UDL";
            this.rad_UDL.Size = new System.Drawing.Size(99, 17);
            this.rad_UDL.TabIndex = 8;
            this.rad_UDL.TabStop = true;
            this.rad_UDL.Text = "Utilizza file UDL";
            this.rad_UDL.UseVisualStyleBackColor = true;
            this.rad_UDL.CheckedChanged += new System.EventHandler(this.rad_UDL_CheckedChanged);
            // 
            // txt_UDL
            // 
            this.txt_UDL.Location = new System.Drawing.Point(18, 42);
            this.txt_UDL.Multiline = true;
            this.txt_UDL.Name = "txt_UDL";
            this.txt_UDL.Size = new System.Drawing.Size(465, 20);
            this.txt_UDL.TabIndex = 7;
            this.txt_UDL.WordWrap = false;
            // 
            // cmb_UDL
            // 
            this.cmb_UDL.FormattingEnabled = true;
            this.cmb_UDL.Location = new System.Drawing.Point(18, 41);
            this.cmb_UDL.Name = "cmb_UDL";
            this.cmb_UDL.Size = new System.Drawing.Size(484, 21);
            this.cmb_UDL.TabIndex = 6;
            this.cmb_UDL.SelectedIndexChanged += new System.EventHandler(this.cmb_UDL_SelectedIndexChanged);
            // 
            // txt_stringaconn
            // 
            this.txt_stringaconn.Enabled = false;
            this.txt_stringaconn.Location = new System.Drawing.Point(18, 148);
            this.txt_stringaconn.Multiline = true;
            this.txt_stringaconn.Name = "txt_stringaconn";
            this.txt_stringaconn.Size = new System.Drawing.Size(465, 20);
            this.txt_stringaconn.TabIndex = 5;
            this.txt_stringaconn.WordWrap = false;
            // 
            // cmb_stringaconn
            // 
            this.cmb_stringaconn.FormattingEnabled = true;
            this.cmb_stringaconn.Location = new System.Drawing.Point(18, 147);
            this.cmb_stringaconn.Name = "cmb_stringaconn";
            this.cmb_stringaconn.Size = new System.Drawing.Size(484, 21);
            this.cmb_stringaconn.TabIndex = 4;
            this.cmb_stringaconn.SelectedIndexChanged += new System.EventHandler(this.cmb_stringaconn_SelectedIndexChanged);
            // 
            // btn_build
            // 
            this.btn_build.Enabled = false;
            this.btn_build.Location = new System.Drawing.Point(427, 183);
            this.btn_build.Name = "btn_build";
            this.btn_build.Size = new System.Drawing.Size(75, 23);
            this.btn_build.TabIndex = 0;
            this.btn_build.Text = "Costruisci";
            this.btn_build.UseVisualStyleBackColor = true;
            this.btn_build.Click += new System.EventHandler(this.btn_build_Click);
            // 
            // tabConfig
            // 
            this.tabConfig.Controls.Add(this.btnModifica);
            this.tabConfig.Controls.Add(this.btnCancAll);
            this.tabConfig.Controls.Add(this.label13);
            this.tabConfig.Controls.Add(this.label12);
            this.tabConfig.Controls.Add(this.txtDb);
            this.tabConfig.Controls.Add(this.txtIstanza);
            this.tabConfig.Controls.Add(this.btnDeleteConfig);
            this.tabConfig.Controls.Add(this.label11);
            this.tabConfig.Controls.Add(this.btnConfigConnect);
            this.tabConfig.Controls.Add(this.cmb_Config);
            this.tabConfig.Location = new System.Drawing.Point(4, 22);
            this.tabConfig.Name = "tabConfig";
            this.tabConfig.Padding = new System.Windows.Forms.Padding(3);
            this.tabConfig.Size = new System.Drawing.Size(525, 221);
            this.tabConfig.TabIndex = 4;
            this.tabConfig.Text = "Configurazioni";
            this.tabConfig.UseVisualStyleBackColor = true;
            // 
            // btnModifica
            // 
            this.btnModifica.Location = new System.Drawing.Point(417, 68);
            this.btnModifica.Name = "btnModifica";
            this.btnModifica.Size = new System.Drawing.Size(89, 31);
            this.btnModifica.TabIndex = 16;
            this.btnModifica.Text = "Modifica";
            this.btnModifica.UseVisualStyleBackColor = true;
            this.btnModifica.Click += new System.EventHandler(this.btnModifica_Click);
            // 
            // btnCancAll
            // 
            this.btnCancAll.Location = new System.Drawing.Point(21, 68);
            this.btnCancAll.Name = "btnCancAll";
            this.btnCancAll.Size = new System.Drawing.Size(181, 31);
            this.btnCancAll.TabIndex = 15;
            this.btnCancAll.Text = "Cancella tutte le configurazioni";
            this.btnCancAll.UseVisualStyleBackColor = true;
            this.btnCancAll.Click += new System.EventHandler(this.btnCancAll_Click);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(18, 171);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(53, 13);
            this.label13.TabIndex = 14;
            this.label13.Text = "Database";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label12.Location = new System.Drawing.Point(18, 132);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(41, 13);
            this.label12.TabIndex = 13;
            this.label12.Text = "Istanza";
            // 
            // txtDb
            // 
            this.txtDb.Location = new System.Drawing.Point(21, 187);
            this.txtDb.Name = "txtDb";
            this.txtDb.ReadOnly = true;
            this.txtDb.Size = new System.Drawing.Size(170, 20);
            this.txtDb.TabIndex = 11;
            // 
            // txtIstanza
            // 
            this.txtIstanza.Location = new System.Drawing.Point(21, 148);
            this.txtIstanza.Name = "txtIstanza";
            this.txtIstanza.ReadOnly = true;
            this.txtIstanza.Size = new System.Drawing.Size(485, 20);
            this.txtIstanza.TabIndex = 10;
            // 
            // btnDeleteConfig
            // 
            this.btnDeleteConfig.Location = new System.Drawing.Point(226, 68);
            this.btnDeleteConfig.Name = "btnDeleteConfig";
            this.btnDeleteConfig.Size = new System.Drawing.Size(172, 31);
            this.btnDeleteConfig.TabIndex = 9;
            this.btnDeleteConfig.Text = "Elimina la configurazione attuale";
            this.btnDeleteConfig.UseVisualStyleBackColor = true;
            this.btnDeleteConfig.Click += new System.EventHandler(this.btnDeleteConfig_Click);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(18, 12);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(76, 13);
            this.label11.TabIndex = 8;
            this.label11.Text = "Configurazioni:";
            // 
            // btnConfigConnect
            // 
            this.btnConfigConnect.Location = new System.Drawing.Point(347, 176);
            this.btnConfigConnect.Name = "btnConfigConnect";
            this.btnConfigConnect.Size = new System.Drawing.Size(159, 31);
            this.btnConfigConnect.TabIndex = 7;
            this.btnConfigConnect.Text = "Connessione";
            this.btnConfigConnect.UseVisualStyleBackColor = true;
            this.btnConfigConnect.Click += new System.EventHandler(this.btnConfigConnect_Click);
            // 
            // cmb_Config
            // 
            this.cmb_Config.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_Config.FormattingEnabled = true;
            this.cmb_Config.Location = new System.Drawing.Point(21, 30);
            this.cmb_Config.Name = "cmb_Config";
            this.cmb_Config.Size = new System.Drawing.Size(485, 21);
            this.cmb_Config.TabIndex = 0;
            this.cmb_Config.SelectedIndexChanged += new System.EventHandler(this.cmb_Config_SelectedIndexChanged);
            this.cmb_Config.TextChanged += new System.EventHandler(this.cmb_Config_TextChanged);
            // 
            // btnSalva
            // 
            this.btnSalva.Location = new System.Drawing.Point(37, 267);
            this.btnSalva.Name = "btnSalva";
            this.btnSalva.Size = new System.Drawing.Size(170, 23);
            this.btnSalva.TabIndex = 6;
            this.btnSalva.Text = "Salva configurazione e continua";
            this.btnSalva.UseVisualStyleBackColor = true;
            this.btnSalva.Click += new System.EventHandler(this.btnSalva_Click);
            // 
            // ConnStrDialog
            // 
            this.AcceptButton = this.btn_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(558, 302);
            this.Controls.Add(this.btnSalva);
            this.Controls.Add(this.btn_Annulla);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.tabMainControl);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ConnStrDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Apri DataBase";
            this.Load += new System.EventHandler(this.ConnStrDialog_Load);
            this.tabMainControl.ResumeLayout(false);
            this.tabAccess.ResumeLayout(false);
            this.tabAccess.PerformLayout();
            this.tabSQLServer.ResumeLayout(false);
            this.tabSQLServer.PerformLayout();
            this.tabPostgreSQLServer.ResumeLayout(false);
            this.tabPostgreSQLServer.PerformLayout();
            this.tabUDLStringa.ResumeLayout(false);
            this.tabUDLStringa.PerformLayout();
            this.tabConfig.ResumeLayout(false);
            this.tabConfig.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// No component is ever added to this container, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btn_Annulla;
        private System.Windows.Forms.Button btn_OK;
        private System.Windows.Forms.TabControl tabMainControl;
        private System.Windows.Forms.TabPage tabAccess;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txt_password_access;
        private System.Windows.Forms.TextBox txt_nome_access;
        private System.Windows.Forms.CheckBox chk_login;
        private System.Windows.Forms.Button btn_sfogliaMDB;
        private System.Windows.Forms.TextBox txt_accessDB;
        private System.Windows.Forms.ComboBox cmb_accessDB;
        private System.Windows.Forms.TabPage tabSQLServer;
        private System.Windows.Forms.TextBox txt_password_SQLserver;
        private System.Windows.Forms.TextBox txt_nome_SQLserver;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.RadioButton rad_autSQL;
        private System.Windows.Forms.RadioButton rad_autwindows;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txt_database;
        private System.Windows.Forms.ComboBox cmb_database;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txt_server;
        private System.Windows.Forms.ComboBox cmb_server;
        private System.Windows.Forms.TabPage tabUDLStringa;
        private System.Windows.Forms.Button btn_sfogliaUDL;
        private System.Windows.Forms.RadioButton rad_stringaconn;
        private System.Windows.Forms.RadioButton rad_UDL;
        private System.Windows.Forms.TextBox txt_UDL;
        private System.Windows.Forms.ComboBox cmb_UDL;
        private System.Windows.Forms.TextBox txt_stringaconn;
        private System.Windows.Forms.ComboBox cmb_stringaconn;
        private System.Windows.Forms.Button btn_build;
        private System.Windows.Forms.TabPage tabPostgreSQLServer;
        private System.Windows.Forms.TextBox txt_password_PostgreSQLserver;
        private System.Windows.Forms.TextBox txt_nome_PostgreSQLserver;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.RadioButton rad_autPostgreSQL;
        private System.Windows.Forms.RadioButton rad_autWindowsPostgreSQL;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txt_PostgreSQLDatabase;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txt_PostgreSQLServer;
        private System.Windows.Forms.ComboBox cmb_PostgreSQLDatabase;
        private System.Windows.Forms.ComboBox cmb_PostgreSQLServer;
        private System.Windows.Forms.Button btnSalva;
        private System.Windows.Forms.TabPage tabConfig;
        private System.Windows.Forms.ComboBox cmb_Config;
        private System.Windows.Forms.Button btnConfigConnect;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button btnDeleteConfig;
        private System.Windows.Forms.TextBox txtIstanza;
        private System.Windows.Forms.TextBox txtDb;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Button btnCancAll;
        private System.Windows.Forms.Button btnModifica;
        #endregion Codice generato da Progettazione Windows Form
    }
}
