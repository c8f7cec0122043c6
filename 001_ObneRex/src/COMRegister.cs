/*
 * Registers or unregisters a DLL by running one of three command-line tools, chosen by the tool's
 * file name, and registers a fixed set of DLLs from the application folder. CpCOMRegister checks
 * the tool and the DLL, builds the tool's arguments, runs the tool hidden and turns a nonzero exit
 * code or a start failure into -1 with errMsg set. basicCADPakDLLRegistration calls it once per
 * DLL and appends one log line for each.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace ObneRex
{
    public class COMRegister
    {
        private enum RegMethod { regsrv32, regasm, gacutil };

        /// <summary>
        /// Returns 0 on success and -1 on any failure. errMsg is always overwritten: it first gets
        /// a success text, which is replaced when something fails.
        /// </summary>
        public Int32 CpCOMRegister(string dllFile, string exeFile, bool bRegister, ref string errMsg)
        {
            Int32 res = 0;
            errMsg = "No errors!";

            RegMethod method;
            var exeName = Path.GetFileName(exeFile);
            // The comparison uses only the file name and is case-sensitive, so "RegAsm.exe" falls
            // through to the unsupported branch.
            if (exeName == "regsvr32.exe")
                method = RegMethod.regsrv32;
            else if (exeName == "regasm.exe")
                method = RegMethod.regasm;
            else if (exeName == "gacutil.exe")
                method = RegMethod.gacutil;
            else
            {
                errMsg = string.Format("File '{0}' non supportato!", exeFile);
                return -1;
            }

            // regsvr32 skips the existence check because callers pass its bare name. That name is
            // found through the process search path, whereas File.Exists would look only in the
            // current directory.
            if ((method != RegMethod.regsrv32) && (!File.Exists(exeFile)))
            {
                errMsg = string.Format("File '{0}' non trovato!", exeFile);
                return -1;
            }

            if (!File.Exists(dllFile))
            {
                errMsg = string.Format("File '{0}' non trovato!", dllFile);
                return -1;
            }

            string strArg = string.Empty;
            Process p = new Process();
            switch (method)
            {
                case RegMethod.regsrv32:
                    // For example, unregistering C:\a\x.dll gives "\"C:\a\x.dll\" /s /u".
                    strArg = "\"" + dllFile + "\" /s";
                    if (!bRegister)
                        strArg += " /u";
                    break;
                case RegMethod.regasm:
                    if (bRegister)
                        strArg = "\"" + dllFile + "\" /codebase /silent";
                    else
                        strArg = "\"" + dllFile + "\" /unregister /silent";
                    break;
                case RegMethod.gacutil:
                    // gacutil takes its switch first; /u takes the assembly name, not the file.
                    if (bRegister)
                        strArg = "/i \"" + dllFile + "\" /silent";
                    else
                        strArg = "/u " + Path.GetFileNameWithoutExtension(dllFile) + " /silent";
                    break;
            }

            try
            {
                p.StartInfo.CreateNoWindow = true;
                // CreateNoWindow only takes effect when UseShellExecute is false.
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = false;
                p.StartInfo.FileName = exeFile;
                p.StartInfo.Arguments = strArg;
                p.Start();
                // Waits for the tool for at most 4000 ms.
                p.WaitForExit(4000);

                Int32 exitCode = p.ExitCode;
                // Any nonzero code counts as failure; the message names the tool and the code.
                if (exitCode != 0)
                {
                    switch (method)
                    {
                        case RegMethod.regsrv32:
                            errMsg = string.Format("Regsvr32 - Exit code = {0}", exitCode);
                            res = -1;
                            break;
                        case RegMethod.regasm:
                            errMsg = string.Format("Regasm - Exit code = {0}", exitCode);
                            res = -1;
                            break;
                        case RegMethod.gacutil:
                            errMsg = string.Format("Gacutil - Exit code = {0}", exitCode);
                            res = -1;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Includes the exception text and the full command line so the failed call can be
                // reproduced.
                errMsg = "*** Process.Start error! (" + ex.Message + ") - " + exeFile + " " + strArg;
                res = -1;
            }
            // Reached after both success and a caught failure, so the process resources are
            // released on both paths.
            p.Close();

            return res;
        }

        /// <summary>
        /// Registers every listed DLL (bRegister is true) with its paired tool. A failure does not
        /// stop later entries.
        /// </summary>
        public void basicCADPakDLLRegistration(bool IsSti, ref string logText)
        {
            string errMsg = string.Empty;
            Dictionary<string, string> dLLsToRegister = new Dictionary<string, string>
            {
                { "LicenseCheckerClientNET.dll", "regasm.exe" },
                { "LicenseCheckerCommon.dll", "regasm.exe" },
                { "LocaleSupport.dll", "regsvr32.exe" },
                { "MDBGrid.dll", "regasm.exe" }
            };

            // The fifth entry is added only when IsSti is true.
            if (IsSti)
                dLLsToRegister.Add("MDBDataBase.dll", "regsvr32.exe");

            // The DLLs and the non-regsvr32 tools are looked up in the running executable's
            // folder.
            string currPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            Int32 phase = 0;
            foreach (KeyValuePair<string, string> dllToReg in dLLsToRegister)
            {
                // Phase numbers 1, 2, … follow the dictionary's enumeration order.
                phase++;
                var dllPath = currPath + "\\" + dllToReg.Key;
                var exePath = dllToReg.Value;
                if (dllToReg.Value != "regsvr32.exe")
                    exePath = currPath + "\\" + dllToReg.Value;
                // errMsg from each call is not written to the log; only the phase number and the
                // outcome are recorded.
                if (CpCOMRegister(dllPath, exePath, true, ref errMsg) == -1)
                    logText += string.Format("Registrazione dll: errore nella fase: {0}\n", phase);
                else
                    logText += string.Format("Registrazione dll: fase {0} avvenuta con successo\n", phase);
            }
        }
    }
}
