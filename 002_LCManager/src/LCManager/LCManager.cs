/*
 * Lets an administrator view and change the licence model stored as the LicenseModel value under
 * the software's HKLM key, through a form whose texts come from culture-specific resources. The
 * constructor picks the culture from the first command-line argument before the controls are built
 * and labelled. LoadForm checks admin rights, fills the dropdown and reads the stored model into
 * CurrentLCModel. Picking an entry sets SelectedLCModel, and the next button writes it to the
 * registry, first copying key and pwd files for the hardware-lock model. When the last argument is
 * /r, the next button first resets the model, extracts bundled archives, registers COM libraries,
 * writes an ini file and appends the outcome to a log.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;
using System.IO.Compression;
using System.Resources;
using System.Reflection;
using System.Threading;
using System.Globalization;
using System.IO;
using ObneRex;

namespace LCManager
{
    public partial class LCManager : Form
    {

        /// <summary>
        /// Local aliases of the LCModels codes (1000 to 1003), so the switch statements in this
        /// form can use them as case constants.
        /// </summary>
        const int CPAK_LICENSE_NONE = LCModels.CPAK_LICENSE_NONE;
        const int CPAK_LICENSE_HWLOCK = LCModels.CPAK_LICENSE_HWLOCK;
        const int CPAK_LICENSE_SW = LCModels.CPAK_LICENSE_SW;
        const int CPAK_LICENSE_INET = LCModels.CPAK_LICENSE_INET;

        /// <summary>
        /// Registry helper used for every read, write and delete below; m_swName is the key name
        /// under which LicenseModel and Path are read.
        /// </summary>
        RegManager m_regMan = new RegManager();
        private string m_swName = "CADPak";

        /// <summary>
        /// CurrentLCModel mirrors what the registry holds, and SelectedLCModel mirrors the
        /// dropdown. The next button only warns when the two are equal. Both start at the none
        /// code, 1000.
        /// </summary>
        private int CurrentLCModel = CPAK_LICENSE_NONE;
        private int SelectedLCModel = CPAK_LICENSE_NONE;

        /// <summary>
        /// Resolves strings from this assembly's LCManager.Language.LCManager resources using the
        /// thread's current UI culture, so it returns localised text only after SetLanguage has
        /// run.
        /// </summary>
        private ResourceManager rm = new ResourceManager("LCManager.Language.LCManager", typeof(LCManager).Assembly);

        public LCManager()
        {
            // The culture must be set before InitializeComponent and SetTextLable. That way the
            // resource lookups, which overwrite the designer's placeholder texts, resolve in the
            // chosen language.
            SetLanguage();
            InitializeComponent();
            SetTextLable();
        }

        private void btnChiudi_Click(object sender, EventArgs e)
        {
            Application.Exit();  
        }

        private void cbLicenceModels_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Indexes 0 and 1 follow the order in which LoadForm adds the hardware-lock and
            // internet entries. Any other index, such as -1 for no selection, leaves
            // SelectedLCModel unchanged.
            switch (cbLicenceModels.SelectedIndex)
            {
                case 0: 
                    SelectedLCModel = CPAK_LICENSE_HWLOCK; break;
                case 1:
                    SelectedLCModel = CPAK_LICENSE_INET; break;
            };
        }

        private void LoadForm(object sender, EventArgs e)
        {
            string strDisplay = "";

            //  check administrator role
            if (!m_regMan.IsUserAdmin())
            {
                // The license model lives under HKLM, so without admin rights the form closes
                // before loading anything. Application.Exit does not end this handler, hence the
                // return.
                MessageBox.Show(rm.GetString("exec_as_admin"));
                Application.Exit();
                return;
            }

            //  insert available models in dropdown list
            //
            cbLicenceModels.Items.Add(rm.GetString("cb_set_hwlock"));
            cbLicenceModels.Items.Add(rm.GetString("cb_set_inet"));
            // Setting SelectedIndex raises SelectedIndexChanged, which already picks the internet
            // model. The explicit assignment below keeps both in step either way.
            cbLicenceModels.SelectedIndex = 1; // default inet
            SelectedLCModel = CPAK_LICENSE_INET;

            //  read the last set license model    
            //
            if (!m_regMan.get(RegManager.RegEntries.localMachine,
                              m_swName, "", "LicenseModel", ref strDisplay, true))
            {
                // no license set
                txtCurrentModel.Text = rm.GetString("license_none");
                // With nothing stored, CurrentLCModel stays at the none code, so whichever model
                // is chosen counts as a change.
                return;
            }

            //  print last current license
            //
            txtCurrentModel.Text = LCCode2String(Convert.ToInt32(strDisplay));

            // set actual license value
            CurrentLCModel = Convert.ToInt32(strDisplay);
        }

        //  return string representation of license code
        //
        private string LCCode2String(int Code)
        {
            // Codes outside the four known ones fall to default and return an empty string, so the
            // text box shows nothing for them.
            string s = "";
            switch (Code)
            {
                case CPAK_LICENSE_NONE:
                    s = (rm.GetString("license_none")); break;
                case CPAK_LICENSE_HWLOCK:
                    s = (rm.GetString("license_hwlock")); break;
                case CPAK_LICENSE_SW:
                    s = (rm.GetString("license_sw")); break;
                case CPAK_LICENSE_INET:
                    s = (rm.GetString("license_inet")); break;
                default:
                    break;
            };
            return s;
        }

        private void btnAssegna_Click(object sender, EventArgs e)
        {
            // GetCommandLineArgs puts the executable path at index 0, so Length > 1 means at least
            // one real argument. Reset mode looks only at the last argument, so /r can follow a
            // language switch, as in /enu /r.
            string[] args = System.Environment.GetCommandLineArgs();

            //  if reset mode
            //  call reset function, if ok prossed with set license model
            //  or close LCManager
            if(args.Length > 1 && args[args.Length-1].Equals("/r", StringComparison.InvariantCultureIgnoreCase))
            {
                // In reset mode the stored model is first forced to none, and on failure the
                // handler stops with nothing else changed. On success the setup steps run under a
                // wait window. The normal assignment below then continues with CurrentLCModel
                // reread from the registry.
                if(resetLicense())
                {
                    WaitWndFun dlg = new ObneRex.WaitWndFun();
                    dlg.Show(this, rm.GetString("wait"));
                    finalizeSetUp();
                    dlg.Close();
                }
                else
                {
                    return;
                }
            }
            
            // Helper used below for the folder picker and the file existence checks.
            ObneRex.SyroBex syroBex = new ObneRex.SyroBex();

            //  if no modifies respect to curret license, do nothing and return
            //
            if (CurrentLCModel == SelectedLCModel)
            {
                // The comparison is against the registry-backed value, not the text box. For
                // example, stored 1003 with internet selected shows this message and writes
                // nothing.
                MessageBox.Show(rm.GetString("license_already_set"));
                return;
            }

            // The hardware-lock model needs its key and pwd files in the installation folder
            // before the model is recorded, so the copy comes before the registry write.
            if (SelectedLCModel == CPAK_LICENSE_HWLOCK)
            {
                //  can copy now license file key and pwd 
                //
                string sorgentLicFilePath = "";
                string destLicFilePath = "";
                // The destination folder is the Path value stored under the same software key.
                m_regMan.get(RegManager.RegEntries.localMachine,
                               m_swName, "", "Path", ref destLicFilePath, true);

                bool bCopied = false;
                string initialPath = @"C:";

                // Loops until both files are found in a chosen folder. Cancelling the folder
                // dialog leaves the handler before the registry is touched, so the stored model
                // stays as it was.
                while (!bCopied)
                {
                    //  choose sorgent file path
                    //
                    if (!syroBex.CpGetFolderPath(initialPath,
                                                     ref sorgentLicFilePath,
                                                     "Selezionare cartella dei file di licenza key/pwd"))
                    {
                        return;
                    }

                    string strKeyFile = System.IO.Path.Combine(sorgentLicFilePath, "CADPak.key");
                    string strPwdFile = System.IO.Path.Combine(sorgentLicFilePath, "CADPak.pwd");

                    //  check sorgent files all exist
                    //
                    if (syroBex.fileExist(strKeyFile) && syroBex.fileExist(strPwdFile))
                    {
                        //  copy now
                        System.IO.File.Copy(strKeyFile, System.IO.Path.Combine(destLicFilePath, "CADPak.key"), true);
                        System.IO.File.Copy(strPwdFile, System.IO.Path.Combine(destLicFilePath, "CADPak.pwd"), true);

                        // Both copies above pass overwrite = true, so existing files in the
                        // destination are replaced.
                        MessageBox.Show(rm.GetString("files_copied") + " " + sorgentLicFilePath + " --> " + destLicFilePath,
                                        "Copia file di licenza");

                        bCopied = true;
                    }
                    else
                    {
                        MessageBox.Show(rm.GetString("files_not_found1") + " " + sorgentLicFilePath,
                                        "Copia file di licenza");
                        // The next folder dialog starts from the folder just rejected, so the user
                        // can browse onward from there.
                        initialPath = sorgentLicFilePath;
                    }
                }
            }

            // set license model in registry
            if (!m_regMan.set(RegManager.RegEntries.localMachine,
                              m_swName, "", "LicenseModel", SelectedLCModel.ToString(),
                              Microsoft.Win32.RegistryValueKind.DWord))
            {
                //  print last current license
                //
                txtCurrentModel.Text = rm.GetString("unable_set_license") + " " + LCCode2String(SelectedLCModel);
                // On failure CurrentLCModel keeps its old value, so pressing next again retries
                // the same write.
                return;
            }

            //  print current license
            //
            txtCurrentModel.Text = LCCode2String(SelectedLCModel);

            //  set current license model
            //
            CurrentLCModel = SelectedLCModel;

            // The confirmation wraps the model name between two resource strings. For example,
            // code 1003 shows the localised internet name between them.
            MessageBox.Show(rm.GetString("modell") + " " + LCCode2String(SelectedLCModel) + " " + rm.GetString("set"));

            //  if reset mode close LCManager
            //
            if(args.Length > 1 && args[args.Length-1].Equals("/r", StringComparison.InvariantCultureIgnoreCase))
            {
                // In reset mode the program ends once the new model is stored. In normal mode the
                // form stays open for further changes.
                Application.Exit();
            }
        }

        private void debugButton_Click(object sender, EventArgs e)
        {
            
            // Shows the wait window owned by this form for five seconds, blocking the UI thread
            // meanwhile.
            WaitWndFun dlg = new ObneRex.WaitWndFun();
            dlg.Show(this, rm.GetString("wait"));
            Thread.Sleep(5000);
            dlg.Close();
        }

        /// <summary>
        /// Writes the none code (1000) as a DWORD, then reads it back so that CurrentLCModel
        /// reflects what the registry actually holds. Returns false after telling the user when
        /// either step fails, which makes btnAssegna_Click stop.
        /// </summary>
        private bool resetLicense()
        {
            // set dafult license
            if (!m_regMan.set(RegManager.RegEntries.localMachine,
                              m_swName, "", "LicenseModel", CPAK_LICENSE_NONE.ToString(),
                              Microsoft.Win32.RegistryValueKind.DWord))
            {
                MessageBox.Show(rm.GetString("unable_reset_license"), "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            //  get the actual license value
            string licenseCode = string.Empty;
            if (!m_regMan.get(RegManager.RegEntries.localMachine,
                              m_swName, "", "LicenseModel", ref licenseCode, true))
            {
                // no license set
                txtCurrentModel.Text = rm.GetString("license_none");
                return false;
            }
            // set actual license value
            CurrentLCModel = Convert.ToInt32(licenseCode);
            return true;
        }

        /// <summary>
        /// Function that extracts the archives, registers the libraries, creates the ini file
        /// and logs all the operations
        /// </summary>
        private void finalizeSetUp()
        {
            // IsSti becomes true only when STI.zip is present, and it is passed on to the COM
            // registration. errMsg gathers one line per step and is written to the log at the end.
            bool IsSti = false;
            string errMsg = string.Empty;
            var filePath = Application.ExecutablePath;
            // Archives are expected beside the executable and are extracted into folders there.
            // Every src and dest below starts with a backslash, so plain concatenation forms the
            // path.
            var zipPath = System.IO.Path.GetDirectoryName(filePath);

            // Counts every extraction call, including those whose archive is absent, so the phase
            // number in the log matches the call order.
            int nrFase = 0;

            // Returns true when the archive is absent or extracted, and false only on IOException.
            // The calls below ignore the result, so every archive is attempted whatever happened
            // to earlier ones.
            Func<string, string, bool> extractFile = (src, dest) =>
            {
                var zipFile = zipPath + src;
                nrFase++;
                try
                {
                    if (File.Exists(zipFile))
                    {
                        // The comparison is exact and case-sensitive against the source name as
                        // passed below.
                        if(src == @"\STI.zip")
                        {
                            IsSti = true;
                        }
                        var destZipFile = zipPath + dest;
                        if (!dest.Equals(""))
                        {
                            // An existing destination is not unpacked again, so a rerun does not
                            // fail on files already extracted; EXT alone is emptied and refilled
                            // when the marker DLL is missing from it.
                            if (!Directory.Exists(destZipFile))
                            {
                                ZipFile.ExtractToDirectory(zipFile, destZipFile);
                            }
                            else
                            {
                                if (dest == "\\EXT" && !File.Exists(destZipFile + "\\DevExpress.Charts.v21.1.Core.dll"))
                                {
                                    Directory.Delete(destZipFile, true);
                                    ZipFile.ExtractToDirectory(zipFile, destZipFile);
                                }
                            }
                        }
                        else
                        {
                            // An empty dest means extracting straight into the executable's
                            // folder. Unless the marker DLL is already there, the it, en, de and
                            // es subfolders are removed first. ExtractToDirectory throws when a
                            // target file already exists, so those folders could not be refilled
                            // otherwise.
                            if (!File.Exists(destZipFile + "\\DevExpress.Charts.v21.1.Core.dll"))
                            {
                                if (Directory.Exists(destZipFile + "\\it"))
                                {
                                    Directory.Delete(destZipFile + "\\it", true);
                                }
                                if (Directory.Exists(destZipFile + "\\en"))
                                {
                                    Directory.Delete(destZipFile + "\\en", true);
                                }
                                if (Directory.Exists(destZipFile + "\\de"))
                                {
                                    Directory.Delete(destZipFile + "\\de", true);
                                }
                                if (Directory.Exists(destZipFile + "\\es"))
                                {
                                    Directory.Delete(destZipFile + "\\es", true);
                                }
                                ZipFile.ExtractToDirectory(zipFile, destZipFile);
                            }
                        } 
                        errMsg += string.Format("Estrazione file: fase {0} avvenuta con successo\n", nrFase);
                    }
                }
                catch (IOException)
                {
                    errMsg += string.Format("Estrazione file: errore nella fase {0}\n", nrFase);
                    return false;
                }
                return true;
            };

            // The call order fixes phases 1 to 6 in the log. STI.zip is handled before the
            // registration call that reads IsSti.
            extractFile(@"\Ext.zip", @"\EXT");
            extractFile(@"\UserDataCache.zip", @"\UserDataCache_OEM");
            extractFile(@"\Esempi.zip", @"\Esempi");
            extractFile(@"\STI.zip", @"\STI");
            extractFile(@"\FDO.zip", @"\FDO");
            extractFile(@"\DevExpress21.1.zip", @"");

            //*******************************
            //Registrazione Dlll
            //*******************************
            ObneRex.COMRegister comRegister = new ObneRex.COMRegister();
            // The registration may add its own lines to errMsg through the ref parameter.
            comRegister.basicCADPakDLLRegistration(IsSti, ref errMsg);

            //*******************************
            //Creazione file ini
            //*******************************
            makeCADPakOEMini(zipPath, ref errMsg);

            //*******************************
            //Scrittura su log del risultato
            //*******************************
            writeLog(Path.GetDirectoryName(filePath), ref errMsg);

        }


        private void writeLog(string logPath, ref string errMsg)
        {
            // Nothing is written for an empty message. From finalizeSetUp this cannot happen,
            // because makeCADPakOEMini always adds a line.
            if (!errMsg.Equals(String.Empty))
            {
                var path = logPath + @"\LCManager.log";

       

                // The timestamp always uses Italian formatting, whatever UI language was chosen.
                CultureInfo culture = new CultureInfo("it-IT");

                DateTime time = DateTime.Now;

                string textLog = "----------------------------------------\n"
                               + time.ToString(culture) + "\n"
                               + "Finalizzazione dell'installazione\n"
                               + errMsg;


                // Appends, creating the file if it is absent, so each run adds a block that starts
                // with the dashed separator.
                File.AppendAllText(path, textLog);
            }
        }

        /// <summary>
        /// Funzione che allinea il linguaggio
        /// </summary>
        public void SetLanguage()
        {
            // Italian is the default. Only the first argument is examined: /enu or /deu, in any
            // case, switches to English or German, and any other value keeps Italian.
            string cultura = "it-IT";

            string[] args = System.Environment.GetCommandLineArgs();

            if (args.Length > 1)
            {
                if (args[1].Equals("/enu", StringComparison.InvariantCultureIgnoreCase))
                {
                    cultura = "en-US";
                }
                if (args[1].Equals("/deu", StringComparison.InvariantCultureIgnoreCase))
                {
                    cultura = "de-DE";
                }
            }

            CultureInfo newCulture = new CultureInfo(cultura);
            // Both cultures are set on the UI thread. rm resolves strings through
            // CurrentUICulture, while CurrentCulture governs number and date formatting.
            Thread.CurrentThread.CurrentCulture = newCulture;
            Thread.CurrentThread.CurrentUICulture = newCulture;
        }

        /// <summary>
        /// Funzione che setta le label al determinato linguaggio
        /// </summary>
        private void SetTextLable()
        {
            // Replaces the designer's placeholder texts with the localised strings stored under
            // the same keys.
            btnChiudi.Text = rm.GetString("close");
            label2.Text = rm.GetString("current_license_model");
            label1.Text = rm.GetString("new_license_model");
            btnAssegna.Text = rm.GetString("next");
            this.Text = rm.GetString("license_management");
        }

        private void makeCADPakOEMini(string iniFilePath, ref string logText)
        {
            // iniFilePath is the executable's folder. It is used for the CADPAK and ACPAK entries
            // and as the file's location, while the other paths are fixed.
            string iniName = "CADPak_OEM.ini";

            string fullFileText = ";;\n;; CADPak_OEM.ini\n;;\n\n[Environment]\n\nCADPAK=" + iniFilePath + "\nACPAK=" + iniFilePath + "\n\n"
                                + "LIBPAK=C:\\Program Files\\IxraRix\\Block Library\n"
                                + "COMMON=C:\\Program Files\\Common Files\\IxraRix\n\n"
                                + "VIEWDATACAT=C:\\Program Files\\IxraRix\\VDC\n\n"
                                + "[ViewDataCat]\nProject=Esempio\n\n;;; EOF ;;;\n";

            string fullPath = iniFilePath + @"\" + iniName;
            try
            {
                // WriteAllText replaces any existing file, so a rerun rewrites it with the current
                // folder.
                System.IO.File.WriteAllText(fullPath, fullFileText);
              
            }
            catch (Exception ex)
            {
                // The exception becomes log lines instead of propagating, so a write failure does
                // not prevent the log step that follows.
                logText += "Creazione file ini: errore nella fase 1\n";
                logText += "Error: " + ex.Message + "\n";
                return;
            }
            logText += "Creazione file ini: fase 1 andata a buon fine\n";
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            // After a Yes/No warning, reads the CLSID value of the ProgID key in HKCR and deletes
            // that key. It then deletes the matching subtree under HKLM SOFTWARE\Classes\CLSID.
            // Every outcome, answering No included, ends the program.
            string value = "";

            //  check if key exist
            //
            if (MessageBox.Show("Attenzione: L'utilizzo di questo comando è pericoloso\nNon utilizzarlo se non si è autorizzati!\nI&S non sarà responsabile di eventuali danni al software derivanti da un uso improprio!\n\nProseguire?", "MDBGrid clear", MessageBoxButtons.YesNo) == DialogResult.No)
            {
                Application.Exit();
                return;
            }

            if (!m_regMan.get(RegManager.RegEntries.classesRoot,
                            "MDBGrid.Manager", "CLSID", "", ref value, false))
            {
                MessageBox.Show("Chiave 'MDBGrid.Manager' non esistente!\nClear non necessario!");
                Application.Exit();
                return;
            }

            MessageBox.Show("Chiave di 'MDBGrid.Manager' -> 'CLSID' = '"+value+"'\ntrovata!");

            //  delete MDBGrid.Manager
            if (!m_regMan.deleteKey(RegManager.RegEntries.classesRoot,
                                    "MDBGrid.Manager"))
            {
                // The first deletion failed, so the CLSID subtree is left in place.
                MessageBox.Show("Errore eseguendo il clear di 'MDBGrid.Manager' (" + value + ")!");
                Application.Exit();
                return;
            }

            //  delete CLSID 
            if (!m_regMan.deleteKeyTree(RegManager.RegEntries.localMachine,
                                        @"SOFTWARE\Classes", "CLSID", value, false))
            {
                MessageBox.Show("Errore eseguendo il clear di 'MDBGrid.Manager'!");
                Application.Exit();
                return;
            }
            MessageBox.Show("Clear di 'MDBGrid.Manager' ("+ value + "), Ok!");
            Application.Exit();

        }

    }
}
