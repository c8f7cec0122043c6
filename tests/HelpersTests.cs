/*
 * Checks ObneRex's helper classes one by one. RegManager covers registry keys, value lookup and a
 * capped history. COMRegister launches registration tools, which the tests fake with scripts.
 * IniManager and INISerializer cover INI files, and XlmManager covers schema validation and a
 * reachability check. DrareLia covers message and input dialogs, and SyroBex covers file checks,
 * opening an editor and pickers. Files live in fresh temporary folders, and registry work sits
 * under one test name that each registry test deletes first. The scripts and the colon-separated
 * PATH assume a Unix-like system.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using ObneRex;
using Xunit;
using static Tests.UI;

namespace Tests
{
    public class HelpersTests
    {
        /// <summary>
        /// Short software name. RegManager places it under a fixed vendor folder in SOFTWARE, as
        /// the full paths given to deleteKey show.
        /// </summary>
        const string Sw = "ObneRexTests";
        static readonly RegManager.RegEntries CU = RegManager.RegEntries.currentUser;

        [Fact]
        public void RegManager_SetGetDeleteValuesAndKeys()
        {
            var reg = new RegManager();
            // Starts from an empty key whether or not an earlier run left one; the result is not
            // checked, since the key may be absent.
            reg.deleteKey(CU, @"SOFTWARE\ExampleSoft\" + Sw);
            string v = "";
            Assert.True(reg.set(CU, Sw, "Sub", "Nome", "valore"));
            Assert.True(reg.get(CU, Sw, "Sub", "Nome", ref v));
            Assert.Equal("valore", v);
            // Passing the full path with the last argument false reads the same value, so that
            // flag turns off the automatic SOFTWARE prefix.
            Assert.True(reg.get(CU, @"SOFTWARE\ExampleSoft\" + Sw, "Sub", "Nome", ref v, false));
            // A missing value and a missing key both give false rather than throwing.
            Assert.False(reg.get(CU, Sw, "Sub", "Assente", ref v));
            Assert.False(reg.get(CU, Sw, "Nessuna", "Nome", ref v));

            Assert.True(reg.deleteValue(CU, Sw, "Sub", "Nome"));
            Assert.False(reg.get(CU, Sw, "Sub", "Nome", ref v));
            // A second delete of the same value reports false.
            Assert.False(reg.deleteValue(CU, Sw, "Sub", "Nome"));

            reg.set(CU, Sw, @"Sub\Figlio", "a", "1");
            Assert.True(reg.deleteKey(CU, Sw, "Sub", "Figlio"));
            Assert.False(reg.get(CU, Sw, @"Sub\Figlio", "a", ref v));
            reg.set(CU, Sw, @"Sub\Albero\Foglia", "a", "1");
            // Albero has a subkey, Foglia, which deleteKeyTree removes together with it.
            Assert.True(reg.deleteKeyTree(CU, Sw, "Sub", "Albero"));
            Assert.False(reg.get(CU, Sw, @"Sub\Albero\Foglia", "a", ref v));

            Assert.True(reg.deleteKey(CU, @"SOFTWARE\ExampleSoft\" + Sw));
            Assert.Null(Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ExampleSoft\" + Sw));
            // Deleting a key that is already gone reports false.
            Assert.False(reg.deleteKey(CU, @"SOFTWARE\ExampleSoft\" + Sw));
        }

        [Fact]
        public void RegManager_FindKeyValueAndHistory()
        {
            var reg = new RegManager();
            reg.deleteKey(CU, @"SOFTWARE\ExampleSoft\" + Sw);
            reg.set(CU, Sw, "Lista", "0", "a");
            reg.set(CU, Sw, "Lista", "1", "b");
            string name = "";
            Assert.True(reg.findKeyValue(CU, Sw, "Lista", "b", ref name));
            Assert.Equal("1", name);
            Assert.False(reg.findKeyValue(CU, Sw, "Lista", "z", ref name));

            // Eleven distinct entries s1 to s11, then s5 again. At most ten slots are kept, newest
            // in slot 0: s11 ends in slot 0 and s2 in slot 9, while s1 is dropped. Re-adding s5
            // succeeds but neither duplicates it nor moves it.
            for (int i = 1; i <= 11; i++)
                Assert.True(reg.updateHistory(CU, Sw, "Storia", "Server", "s" + i));
            Assert.True(reg.updateHistory(CU, Sw, "Storia", "Server", "s5"));
            RegistryKey hist = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ExampleSoft\" + Sw + @"\Storia\Server");
            Assert.Equal(Enumerable.Range(0, 10).Select(i => "s" + (11 - i)),
                         Enumerable.Range(0, 10).Select(i => (string)hist.GetValue(i.ToString())));
        }

        [Fact]
        public void COMRegister_RunsTheToolAndReportsEveryFailure()
        {
            var com = new COMRegister();
            string dir = TempDir(), err = "";
            string dll = Path.Combine(dir, "Componente.dll");
            File.WriteAllText(dll, "");
            string regasm = OnPath("regasm.exe");

            // A tool given by bare name regsvr32.exe is accepted and reports No errors!. regasm is
            // passed as the full path found on PATH and used to unregister.
            Assert.Equal(0, com.CpCOMRegister(dll, "regsvr32.exe", true, ref err));
            Assert.Equal("No errors!", err);
            Assert.Equal(0, com.CpCOMRegister(dll, regasm, false, ref err));

            // RegAsm.exe by bare name is refused as unsupported. A tool path or DLL that does not
            // exist is reported as not found, quoting the path as given.
            Assert.Equal(-1, com.CpCOMRegister(dll, "RegAsm.exe", true, ref err));
            Assert.Equal("File 'RegAsm.exe' non supportato!", err);
            Assert.Equal(-1, com.CpCOMRegister(dll, "/nessuna/gacutil.exe", true, ref err));
            Assert.Equal("File '/nessuna/gacutil.exe' non trovato!", err);
            Assert.Equal(-1, com.CpCOMRegister(dir + "/Assente.dll", "regsvr32.exe", true, ref err));
            Assert.Equal("File '" + dir + "/Assente.dll' non trovato!", err);
            // The fake gacutil appends its arguments to a file and exits with 3. Both the install
            // and the uninstall therefore return -1, and the exit code appears in err.
            string args = Path.Combine(dir, "args"), gacutil = Script(dir, "gacutil.exe", "echo \"$*\" >> " + args + "\nexit 3");
            Assert.Equal(-1, com.CpCOMRegister(dll, gacutil, true, ref err));
            Assert.Equal("Gacutil - Exit code = 3", err);
            Assert.Equal(-1, com.CpCOMRegister(dll, gacutil, false, ref err));
            // Install passes the full DLL path with /i; uninstall passes /u with the file name
            // stripped of folder and extension. Both add /silent.
            Assert.Equal(new[] { "/i " + dll + " /silent", "/u Componente /silent" }, File.ReadAllLines(args));
        }

        [Fact]
        public void IniManager_WritesReadsListsAndDeletes()
        {
            var ini = new IniManager(Path.Combine(TempDir(), "prova.ini"));
            // The file does not exist yet, so there are no sections and the result is null, not an
            // empty array.
            Assert.Null(ini.ReadSections());
            ini.Write("Generale", "Nome", "CADPak");
            ini.Write("Generale", "Numero", 42);
            ini.Write("Misure", "Scala", 1.5);

            // Section and key names match regardless of case. The default's type picks the
            // overload: a string default returns text, 0 returns an int, and 0.0 returns a double.
            Assert.Equal("CADPak", ini.Read("GENERALE", "nome", "x"));
            Assert.Equal("x", ini.Read("Generale", "Assente", "x"));
            Assert.Equal(42, ini.Read("Generale", "Numero", 0));
            Assert.Equal(1.5, ini.Read("Misure", "Scala", 0.0));
            Assert.Equal("", ini.errorMessage);
            Assert.Equal(new[] { "Generale", "Misure" }, ini.ReadSections());
            Assert.Equal(new[] { "Nome", "Numero" }, ini.ReadKeys("Generale"));
            // Pairs come back as key=value, in the order the keys were written.
            Assert.Equal(new[] { "Nome=CADPak", "Numero=42" }, ini.ReadKeyValuePairs("Generale"));

            Assert.True(ini.KeyExists("Generale", "Nome"));
            ini.DeleteKey("Generale", "Nome");
            Assert.False(ini.KeyExists("Generale", "Nome"));
            ini.DeleteSection("Misure");
            Assert.Equal(new[] { "Generale" }, ini.ReadSections());
            // After DeleteSection the pairs of that section are null, as with a file that has
            // none.
            Assert.Null(ini.ReadKeyValuePairs("Misure"));
        }

        [Fact]
        public void IniManager_NotANumberGivesTheDefaultAndAnError()
        {
            var ini = new IniManager(Path.Combine(TempDir(), "prova.ini"));
            ini.Write("S", "K", "abc");
            // Text that is not a number gives the default back and sets errorMessage naming the
            // section and key. The int and double reads behave the same.
            Assert.Equal(7, ini.Read("S", "K", 7));
            Assert.Equal("Sezione: S chiave: K valore non valido", ini.errorMessage);
            Assert.Equal(2.5, ini.Read("S", "K", 2.5));
            Assert.Equal("Sezione: S chiave: K valore non valido", ini.errorMessage);
        }

        [Fact]
        public void IniManager_ListsLongerThanTheFirstBufferAreReadWhole()
        {
            var ini = new IniManager(Path.Combine(TempDir(), "prova.ini"));
            // Sixty 10-character section names need 660 characters with separators. The sixty
            // 16-character keys need over 1000, and the key=value pairs of 23 characters need more
            // still. Each list must come back complete and in writing order.
            var names = Enumerable.Range(0, 60).Select(i => "Sezione" + i.ToString("000")).ToArray();
            foreach (string n in names)
                ini.Write(n, "Chiave" + n, "valore");
            Assert.Equal(names, ini.ReadSections());
            foreach (string n in names)
                ini.Write("Tutto", "Chiave" + n, "valore");
            Assert.Equal(60, ini.ReadKeys("Tutto").Length);
            Assert.Equal(60, ini.ReadKeyValuePairs("Tutto").Length);
        }

        [Fact]
        public void IniManager_UpdateIniCopiesTheProductIniOnlyOnce()
        {
            // A unique product name keeps this run's copy apart from copies left by other runs,
            // because the target lies outside exeDir.
            string exeDir = TempDir(), product = "ObneRexTest" + Guid.NewGuid().ToString("N");
            File.WriteAllText(Path.Combine(exeDir, product + ".ini"), "[A]\nk=1\n");
            string target = IniManager.UpdateIni(product, exeDir);
            // The source changes after the first call, yet the second call returns the same path
            // and the copy still holds k=1, so an existing copy is not overwritten.
            File.WriteAllText(Path.Combine(exeDir, product + ".ini"), "[A]\nk=2\n");
            Assert.Equal(target, IniManager.UpdateIni(product, exeDir));
            Assert.Equal("[A]\nk=1\n", File.ReadAllText(target));
            // Backslashes are turned into slashes so GetDirectoryName finds the folder on this
            // system; that folder is then removed with everything in it.
            Directory.Delete(Path.GetDirectoryName(target.Replace('\\', '/')), true);
        }

        public class Cfg
        {
            /// <summary>
            /// A=1 and B="x" have defaults and C stays null, so one object shows numbers, text and
            /// a null in the output.
            /// </summary>
            public int A { get; set; } = 1;
            public string B { get; set; } = "x";
            public string C { get; set; }
        }

        [Fact]
        public void INISerializer_WritesOneSectionOfProperties()
        {
            // Properties are written in declaration order, one per line with \n endings, and null
            // becomes an empty value. Without a section name the section is the type's full name,
            // with + before the nested class. A null object gives null.
            Assert.Equal("[S]\nA=1\nB=x\nC=\n", INISerializer.SerializeObject(new Cfg(), "S"));
            Assert.StartsWith("[Tests.HelpersTests+Cfg]\n", INISerializer.SerializeObject(new Cfg()));
            Assert.Null(INISerializer.SerializeObject(null));
        }

        /// <summary>
        /// Accepts a root cfg holding exactly one n element of type int, so text in n makes a
        /// document invalid.
        /// </summary>
        const string Xsd = "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'><xs:element name='cfg'><xs:complexType>"
                         + "<xs:sequence><xs:element name='n' type='xs:int'/></xs:sequence></xs:complexType></xs:element></xs:schema>";

        [Fact]
        public void XlmManager_ValidatesAgainstTheSchemaBesideTheProgram()
        {
            // Written beside the test assembly, where ValidateXml looks for a schema named by file
            // name when the second argument is false.
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(typeof(HelpersTests).Assembly.Location), "obnerex-test.xsd"), Xsd);
            string dir = TempDir(), good = Path.Combine(dir, "good.xml"), bad = Path.Combine(dir, "bad.xml");
            File.WriteAllText(good, "<cfg><n>1</n></cfg>");
            File.WriteAllText(bad, "<cfg><n>x</n></cfg>");
            var xml = new XlmManager();

            Assert.False(xml.ValidateXml(bad, false, "obnerex-test.xsd"));
            Assert.Contains("Validation error", xml.ErrorMessage);
            Assert.True(xml.ValidateXml(good, false, "obnerex-test.xsd"));
            // A successful validation resets ErrorMessage to an empty string.
            Assert.Equal("", xml.ErrorMessage);

            Assert.False(xml.ValidateXml(good, false, "assente.xsd"));
            // An xsd name that is not found beside the program gives this message, with a trailing
            // newline. Leaving the name out also fails.
            Assert.Equal("File xsd non specificato!\n", xml.ErrorMessage);
            Assert.False(xml.ValidateXml(good, false));
        }

        [Fact]
        public void XlmManager_ValidatesAgainstTheSchemaTheDocumentNames()
        {
            // With the second argument true, the schema named in xsi:noNamespaceSchemaLocation is
            // used, found beside the document itself.
            string dir = TempDir(), doc = Path.Combine(dir, "doc.xml");
            File.WriteAllText(Path.Combine(dir, "own.xsd"), Xsd);
            const string head = "<cfg xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xsi:noNamespaceSchemaLocation='own.xsd'>";
            var xml = new XlmManager();
            File.WriteAllText(doc, head + "<n>x</n></cfg>");
            Assert.False(xml.ValidateXml(doc, true));
            File.WriteAllText(doc, head + "<n>3</n></cfg>");
            Assert.True(xml.ValidateXml(doc, true));
        }

        [Fact]
        public void XlmManager_CheckForInternetConnection()
        {
            // Binding to port 0 picks a free port. Stopping the listener leaves nothing on it, so
            // the first check finds no server there.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var xml = new XlmManager();
            Assert.False(xml.CheckForInternetConnection("http://127.0.0.1:" + port + "/"));

            using (var server = new HttpListener())
            {
                server.Prefixes.Add("http://127.0.0.1:" + port + "/");
                server.Start();
                // Serves a single request with a two-byte body and closes it. Join waits for that
                // request to finish before the listener is disposed.
                var answer = new Thread(() =>
                {
                    var ctx = server.GetContext();
                    ctx.Response.OutputStream.Write(new byte[] { 79, 75 }, 0, 2);
                    ctx.Response.Close();
                });
                answer.Start();
                Assert.True(xml.CheckForInternetConnection("http://127.0.0.1:" + port + "/"));
                answer.Join();
            }
        }

        [Fact]
        public void DrareLia_MessageAndInputDialog()
        {
            var d = new DrareLia();
            // The message with a title and the one with a null title each show their text; each
            // Run's assertion sees only its own message.
            Run(() => d.dlgMessage("Messaggio", MessageBoxIcon.None, "Titolo"));
            Assert.Equal(new[] { "Messaggio" }, Messages);
            Run(() => d.dlgMessage("Errore", MessageBoxIcon.Error, null));
            Assert.Equal(new[] { "Errore" }, Messages);

            string input = "iniziale", seen = null;
            DialogResult result = DialogResult.None;
            Run(() => result = d.ShowInputDialog("Nome", ref input),
                On("Nome", f => { seen = f.Controls[0].Text; f.Controls[0].Text = "nuovo"; f.AcceptButton.PerformClick(); }));
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("iniziale", seen);
            Assert.Equal("nuovo", input);
            Run(() => result = d.ShowInputDialog("Nome", ref input), On("Nome", f => f.CancelButton.PerformClick()));
            Assert.Equal(DialogResult.Cancel, result);
        }

        [Fact]
        public void SyroBex_FileExistAndFileEdit()
        {
            var s = new SyroBex();
            string dir = TempDir(), file = Path.Combine(dir, "a.txt"), marker = Path.Combine(dir, "opened");
            File.WriteAllText(file, "");
            Assert.True(s.fileExist(file));
            Assert.False(s.fileExist(Path.Combine(dir, "b.txt")));
            // Empty file and editor paths give false.
            Assert.False(s.fileEdit("", ""));

            // The editor script writes the path it received into a marker file. fileEdit returns
            // before that happens, so WaitFor is needed.
            string editor = Script(dir, "editor", "echo \"$1\" > " + marker);
            Assert.True(s.fileEdit(file, editor));
            WaitFor(marker);
            Assert.Equal(file + "\n", File.ReadAllText(marker));

            File.Delete(marker);
            string bin = TempDir();
            Script(bin, "notepad.exe", "echo notepad \"$1\" > " + marker);
            string path = Environment.GetEnvironmentVariable("PATH");
            // A script named notepad.exe is put first on PATH. When the given editor does not
            // exist, fileEdit is expected to fall back to it. PATH is restored in finally so later
            // tests see the usual one.
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                Assert.True(s.fileEdit(file, Path.Combine(dir, "nessuno")));
                WaitFor(marker);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
            Assert.Equal("notepad " + file + "\n", File.ReadAllText(marker));
        }

        static void WaitFor(string file)
        {
            // Polls every 100 ms for at most about ten seconds. It does not fail on timeout; the
            // read that follows does. The extra 100 ms lets the script finish writing.
            for (int i = 0; i < 100 && !File.Exists(file); i++)
                Thread.Sleep(100);
            Thread.Sleep(100);
        }

        [Fact]
        public void SyroBex_FileAndFolderPickers()
        {
            var s = new SyroBex();
            string dir = TempDir(), a = Path.Combine(dir, "a.txt"), b = Path.Combine(dir, "b.txt");
            File.WriteAllText(a, "");
            File.WriteAllText(b, "");
            bool ok = false;

            var files = new List<string>();
            // CpGetFilePath fills a list and allows several files; two quoted names yield both
            // paths. Their order is not fixed, so they are sorted before comparing.
            Run(() => ok = s.CpGetFilePath(dir, "Testo (*.txt)|*.txt", 1, ref files), Pick("\"" + a + "\" \"" + b + "\""));
            Assert.True(ok);
            Assert.Equal(new[] { a, b }, files.OrderBy(f => f));

            string one = null;
            // CpGetFilesPath returns a single path through a string. A null pick cancels, and the
            // call returns false.
            Run(() => ok = s.CpGetFilesPath(dir, "Testo (*.txt)|*.txt", 1, ref one), Pick(b));
            Assert.True(ok);
            Assert.Equal(b, one);
            Run(() => ok = s.CpGetFilesPath(dir, "Testo (*.txt)|*.txt", 1, ref one), Pick(null));
            Assert.False(ok);

            string folder = null;
            // Starts at the root and picks dir. A cancelled pick returns false.
            Run(() => ok = s.CpGetFolderPath("/", ref folder), Pick(dir));
            Assert.True(ok);
            Assert.Equal(dir, folder);
            Run(() => ok = s.CpGetFolderPath(dir, ref folder), Pick(null));
            Assert.False(ok);
        }
    }
}
