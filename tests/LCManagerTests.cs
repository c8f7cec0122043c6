/*
 * Exercises the license manager against the real registry, running as root. Tests in this process
 * build the form directly and drive it through UI.Run steps. The language and reset-mode tests
 * instead launch LCManager.exe under mono, then find and click its windows with xdotool. SetModel
 * writes the LicenseModel value under Key before a test, and Model reads it back afterwards, so
 * each test starts from a known registry state. Message boxes shown along the way are collected in
 * order into Messages and compared as whole lists.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using ObneRex;
using Xunit;
using static Tests.UI;
using LCManagerForm = LCManager.LCManager;

namespace Tests
{
    /// <summary>
    /// LCManager as root (it writes HKEY_LOCAL_MACHINE). In this process the command line is the
    /// runner's, so the form is Italian and not in reset mode; /enu, /deu and /r start LCManager.exe
    /// as its own process, driven with xdotool.
    /// </summary>
    public class LCManagerTests
    {
        /// <summary>
        /// SetModel removes this whole key, so a test that starts from model 0 also loses Path and
        /// every other value stored under it.
        /// </summary>
        const string Key = @"SOFTWARE\ExampleSoft\CADPak";
        static readonly RegManager Reg = new RegManager();
        static readonly RegManager.RegEntries LM = RegManager.RegEntries.localMachine;

        /// <summary>
        /// Returns the LicenseModel value as text, or null when Reg.get reports it missing; tests
        /// compare it with "1001" or "1003".
        /// </summary>
        static string Model()
        {
            string v = null;
            return Reg.get(LM, "CADPak", "", "LicenseModel", ref v) ? v : null;
        }

        /// <summary>
        /// Deleting the key first clears values left by earlier tests, such as Path. Model 0 writes
        /// nothing, and the form shows that as "nessuna".
        /// </summary>
        static void SetModel(int model)
        {
            Reg.deleteKey(LM, Key);
            if (model != 0)
                Reg.set(LM, "CADPak", "", "LicenseModel", model.ToString(), RegistryValueKind.DWord);
        }

        /// <summary>
        /// The same assign button sets the internet model, or starts the hardware-key flow when the
        /// hardware entry is selected.
        /// </summary>
        static Step Next(LCManagerForm form) => Do(() => Click(form, "btnAssegna"));

        [Fact]
        public void Start_ShowsItalianTextsAndTheCurrentModel()
        {
            SetModel(1001);
            var form = new LCManagerForm();
            string model = null;
            // The form reads its field and closes itself from inside its own modal loop; the
            // labels are checked only after ShowDialog has returned.
            Run(() => form.ShowDialog(), Do(() => { model = Get<TextBox>(form, "txtCurrentModel").Text; form.Close(); }));
            Assert.Equal("chiave hardware", model);
            Assert.Equal("Gestione licenza", form.Text);
            Assert.Equal("Modello di licenza attuale", Get<Label>(form, "label2").Text);
            Assert.Equal(new object[] { "Imposta licenza con chiave hardware", "Imposta licenza internet" },
                         Get<ComboBox>(form, "cbLicenceModels").Items.Cast<object>());

            // With no key at all, a freshly built form must report "nessuna" as the current model.
            SetModel(0);
            form = new LCManagerForm();
            Run(() => form.ShowDialog(), Do(() => { model = Get<TextBox>(form, "txtCurrentModel").Text; form.Close(); }));
            Assert.Equal("nessuna", model);
        }

        /// <summary>
        /// Only the effective user id changes, so seteuid(0) can bring root back afterwards.
        /// </summary>
        [DllImport("libc")]
        static extern int seteuid(uint uid);

        [Fact]
        public void AdminCheck_AUserWhoIsNotAnAdministratorIsSentAway()
        {
            // The check must pass as root first, so the false result below comes from the uid
            // change alone.
            Assert.True(Reg.IsUserAdmin());
            var form = new LCManagerForm();
            // The form is already built as root; zero from seteuid means the uid switch succeeded.
            Assert.Equal(0, seteuid(65534));
            try
            {
                Assert.False(Reg.IsUserAdmin());
                // Application.Run returns once the form has closed itself after the admin warning,
                // which UI.Run answers with OK.
                Run(() => Application.Run(form));
            }
            finally
            {
                // Restoring root in finally keeps the HKEY_LOCAL_MACHINE writes of later tests
                // working even when an assertion above fails.
                seteuid(0);
            }
            Assert.Equal(new[] { "Eseguire il programma come amministratore" }, Messages);
            // The empty list shows the form stopped before filling in its license models.
            Assert.Empty(Get<ComboBox>(form, "cbLicenceModels").Items);
        }

        [Fact]
        public void NewModel_SetsTheInternetModelOnceThenSaysItIsAlreadySet()
        {
            SetModel(0);
            var form = new LCManagerForm();
            string shown = null;
            // The first click sets 1003 and announces it; the second finds the model already set.
            // btnChiudi then hides the form, which ends ShowDialog.
            Run(() => form.ShowDialog(), Next(form), Next(form),
                Do(() => { shown = Get<TextBox>(form, "txtCurrentModel").Text; Click(form, "btnChiudi"); }));
            Assert.Equal(new[] { "Modello di licenza internet impostato", "Modello di licenza già impostato" }, Messages);
            Assert.Equal("internet", shown);
            Assert.Equal("1003", Model());
            Assert.False(form.Visible);
        }

        [Fact]
        public void HardwareLock_CopiesKeyAndPasswordFiles()
        {
            // Starting from the internet model makes choosing the hardware entry a real change.
            SetModel(1003);
            // dest receives the copied files; onlyKey lacks CADPak.pwd and must be refused; both
            // holds the complete pair.
            string dest = TempDir(), onlyKey = TempDir(), both = TempDir();
            // Path is written after SetModel has cleared the key, and the assertions below expect
            // the files copied into it.
            Reg.set(LM, "CADPak", "", "Path", dest);
            File.WriteAllText(Path.Combine(onlyKey, "CADPak.key"), "k1");
            File.WriteAllText(Path.Combine(both, "CADPak.key"), "k2");
            File.WriteAllText(Path.Combine(both, "CADPak.pwd"), "p2");

            var form = new LCManagerForm();
            // Pick(null) cancels the first folder dialog without any message. The next click
            // reopens it. onlyKey is then refused with a message and the dialog opens again, and
            // the pair from both is copied before the model is set.
            Run(() => form.ShowDialog(),
                Do(() => { Get<ComboBox>(form, "cbLicenceModels").SelectedIndex = 0; Click(form, "btnAssegna"); }),
                Pick(null),
                Next(form),
                Pick(onlyKey),
                Pick(both),
                Do(() => form.Close()));

            Assert.Equal(new[]
            {
                "File CADPak.key e CADPak.pwd non trovati nella cartella " + onlyKey,
                "File di licenza copiati: " + both + " --> " + dest,
                "Modello di licenza chiave hardware impostato",
            }, Messages);
            Assert.Equal("k2", File.ReadAllText(Path.Combine(dest, "CADPak.key")));
            Assert.Equal("p2", File.ReadAllText(Path.Combine(dest, "CADPak.pwd")));
            Assert.Equal("1001", Model());
        }

        [Fact]
        public void PictureClick_DeletesMDBGridManagerAndItsClsid()
        {
            // The same CLSID links the MDBGrid.Manager entry to its class key under
            // HKEY_LOCAL_MACHINE, and both must be gone after a confirmed clear.
            const string clsid = "{0D2F5A6E-1111-2222-3333-444455556666}";
            Registry.ClassesRoot.CreateSubKey(@"MDBGrid.Manager\CLSID").SetValue("", clsid);
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Classes\CLSID\" + clsid + @"\InprocServer32").SetValue("", "MDBGrid.dll");
            // Each call uses a fresh form and answers every message box with answer. It then
            // restores OK so that later tests get the default.
            Action<DialogResult> clickPicture = answer =>
            {
                var form = new LCManagerForm();
                Answer = answer;
                try
                {
                    // PictureBox offers no PerformClick, so the protected Control.OnClick is
                    // invoked by reflection to raise Click.
                    Run(() => form.ShowDialog(), Do(() =>
                        typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic)
                                       .Invoke(Get<PictureBox>(form, "pictureBox1"), new object[] { EventArgs.Empty })));
                }
                finally
                {
                    Answer = DialogResult.OK;
                }
            };

            // Answering No to the confirmation leaves the registry entries in place.
            clickPicture(DialogResult.No);
            Assert.NotNull(Registry.ClassesRoot.OpenSubKey("MDBGrid.Manager"));

            // UI.Run turns OK into Yes on a Yes/No box, so this confirms the deletion of both
            // keys.
            clickPicture(DialogResult.OK);
            Assert.Equal("Clear di 'MDBGrid.Manager' (" + clsid + "), Ok!", Messages.Last());
            Assert.Null(Registry.ClassesRoot.OpenSubKey("MDBGrid.Manager"));
            Assert.Null(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Classes\CLSID\" + clsid));

            // A second clear finds no key and reports that nothing is needed.
            clickPicture(DialogResult.OK);
            Assert.Equal("Chiave 'MDBGrid.Manager' non esistente!\nClear non necessario!", Messages.Last());
        }

        // ---- LCManager.exe as its own process ----

        static string Xdo(string args)
        {
            // Reading standard output to the end before WaitForExit keeps a full pipe from
            // stalling xdotool.
            var p = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false, RedirectStandardOutput = true });
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output.Trim();
        }

        /// <summary>
        /// The name is anchored as a regular expression, so only exact titles match. With no match
        /// the output is empty, the first split item is "", and callers test for that.
        /// </summary>
        static string Window(string name) => Xdo("search --onlyvisible --name \"^" + name + "$\"").Split('\n')[0];

        static string WaitWindow(string name)
        {
            // Polls every 100 ms for up to 300 tries, about 30 seconds plus xdotool's own run
            // time, then throws with the window name.
            for (int i = 0; i < 300; i++)
            {
                string id = Window(name);
                if (id != "")
                    return id;
                Thread.Sleep(100);
            }
            throw new TimeoutException(name);
        }

        static void ClickWindow(string name)
        {
            string id = WaitWindow(name);
            Thread.Sleep(500);
            // After a half-second pause the click lands 5 pixels in from the found window's
            // top-left corner.
            Xdo("mousemove --window " + id + " 5 5 click 1");
        }

        static Process StartLCManager(string dir, string args)
        {
            // dir becomes the working directory, and the relative name LCManager.exe is resolved
            // inside it.
            return Process.Start(new ProcessStartInfo("mono", "LCManager.exe " + args) { WorkingDirectory = dir, UseShellExecute = false });
        }

        static string ProgramDir => Path.GetDirectoryName(typeof(LCManagerForm).Assembly.Location);

        /// <summary>
        /// The German close text is a pattern: Window anchors it as a regular expression, and .*
        /// matches the sharp s however it appears in the title.
        /// </summary>
        [Theory]
        [InlineData("/enu", "License management", "Current license model", "Close")]
        [InlineData("/deu", "Lizenzverwaltung", "Aktuelles Lizenzmodell", "Schlie.*en")]
        public void Start_InEnglishOrGerman(string language, string title, string label, string close)
        {
            Process lc = StartLCManager(ProgramDir, language);
            try
            {
                WaitWindow(title);
                Assert.NotEqual("", Window(label));
                ClickWindow(close);
                // The close button must end the process within 10 seconds; otherwise finally kills
                // it, so no window is left for later tests.
                Assert.True(lc.WaitForExit(10000));
            }
            finally
            {
                if (!lc.HasExited)
                    lc.Kill();
            }
        }

        [Fact]
        public void ResetMode_FinalisesTheInstallationThenSetsTheModel()
        {
            // Starts from the hardware model; the reset run must leave 1003 behind.
            SetModel(1001);
            string dir = TempDir();
            // A private copy of the program is used, because the reset run extracts archives and
            // writes files beside it.
            foreach (string f in Directory.GetFiles(ProgramDir, "*.dll").Concat(new[] { Path.Combine(ProgramDir, "LCManager.exe") }))
                File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
            // regasm.exe beside the program, slowed down so that the wait window can be seen
            Script(dir, "regasm.exe", "sleep 1\nexec " + OnPath("regasm.exe") + " \"$@\"");
            // Empty files overwrite any copies with these names, so what regasm does with them
            // decides the registration results asserted below.
            foreach (string dll in new[] { "LicenseCheckerClientNET.dll", "LicenseCheckerCommon.dll", "MDBGrid.dll", "MDBDataBase.dll" })
                File.WriteAllText(Path.Combine(dir, dll), "");
            // Each archive holds one entry whose text is the archive's own name. DevExpress21.1
            // holds a DLL instead, which must end up directly in dir.
            foreach (string zip in new[] { "Ext", "UserDataCache", "Esempi", "STI", "DevExpress21.1" })
                using (var archive = ZipFile.Open(Path.Combine(dir, zip + ".zip"), ZipArchiveMode.Create))
                using (var writer = new StreamWriter(archive.CreateEntry(zip == "DevExpress21.1" ? "DevExpress.Charts.v21.1.Core.dll" : zip + ".txt").Open()))
                    writer.Write(zip);
            // Existing log content must be kept and then followed by a separator line.
            File.WriteAllText(Path.Combine(dir, "LCManager.log"), "precedente\n");
            // EXT left half filled by an earlier run, without the marker DLL
            Directory.CreateDirectory(Path.Combine(dir, "EXT"));
            // Old content that extraction of Ext.zip must overwrite with "Ext".
            File.WriteAllText(Path.Combine(dir, "EXT", "Ext.txt"), "vecchio");

            Process lc = StartLCManager(dir, "/r");
            bool waitShown = false;
            try
            {
                ClickWindow("Avanti");
                // Until the final OK box appears, with up to 300 polls, the loop records whether
                // the wait window was ever seen; |= keeps a sighting once made.
                for (int i = 0; i < 300 && Window("OK") == ""; i++)
                    waitShown |= Window("Attendere prego...") != "";
                ClickWindow("OK");
                Assert.True(lc.WaitForExit(10000));
            }
            finally
            {
                if (!lc.HasExited)
                    lc.Kill();
            }

            Assert.True(waitShown);
            Assert.Equal("Ext", File.ReadAllText(Path.Combine(dir, "EXT", "Ext.txt")));
            Assert.True(File.Exists(Path.Combine(dir, "UserDataCache_OEM", "UserDataCache.txt")));
            Assert.True(File.Exists(Path.Combine(dir, "Esempi", "Esempi.txt")));
            Assert.True(File.Exists(Path.Combine(dir, "STI", "STI.txt")));
            Assert.True(File.Exists(Path.Combine(dir, "DevExpress.Charts.v21.1.Core.dll")));
            // The ini must name the program's own directory under CADPAK.
            Assert.Contains("CADPAK=" + dir + "\n", File.ReadAllText(Path.Combine(dir, "CADPak_OEM.ini")));
            string log = File.ReadAllText(Path.Combine(dir, "LCManager.log"));
            Assert.StartsWith("precedente\n----------------------------------------\n", log);
            foreach (int phase in new[] { 1, 2, 3, 4, 6 })
                Assert.Contains("Estrazione file: fase " + phase + " avvenuta con successo\n", log);
            // Only the text before the first "Registrazione" is searched, because registration has
            // its own successful phase 5; extraction phase 5 must not report success.
            Assert.DoesNotContain("fase 5 avvenuta", log.Split(new[] { "Registrazione" }, 2, StringSplitOptions.None)[0]);
            Assert.Contains("Registrazione dll: fase 2 avvenuta con successo\n", log);
            // Registration phase 3 must fail while phases 2 and 5 succeed.
            Assert.Contains("Registrazione dll: errore nella fase: 3\n", log);
            Assert.Contains("Registrazione dll: fase 5 avvenuta con successo\n", log);
            Assert.Contains("Creazione file ini: fase 1 andata a buon fine\n", log);
            Assert.Equal("1003", Model());
        }
    }
}
