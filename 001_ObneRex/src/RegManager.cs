/*
 * Reads, writes and deletes registry values in a chosen hive, by default beneath a fixed vendor
 * subkey of SOFTWARE followed by a product name and a subkey. Most operations rebuild the path
 * into m_fullPath, open the key for that call only, close it, and report success as a bool while
 * catching exceptions. Where an ies flag exists, it decides whether the vendor prefix is added.
 * updateHistory keeps a most-recent-first list of up to ten string values named '0' to '9', and
 * getErrMessage exposes the reason for its last failure.
 */
using System;
using System.Security.Principal;
using Microsoft.Win32;


namespace ObneRex
{

    public class RegManager
    {
        /// <summary>
        /// Selects the hive: HKEY_CURRENT_USER, HKEY_LOCAL_MACHINE or HKEY_CLASSES_ROOT.
        /// </summary>
        public enum RegEntries
        {
            currentUser,
            localMachine,
            classesRoot
        }
        /// <summary>
        /// Written only by updateHistory, on a name-conversion failure or a caught exception. It is
        /// not cleared on success.
        /// </summary>
        private string m_errMessage;
        /// <summary>
        /// The last path built by set, get, delete, deleteKeyTree or findKeyValue, returned by
        /// getKey.
        /// </summary>
        private string m_fullPath;
        private string m_companyEntry;

        public RegManager()
        {
            // Relative to the hive root. The trailing backslash lets swName be appended directly.
            m_companyEntry = @"SOFTWARE\ExampleSoft\";
        }

        public string getErrMessage()
        {
            return  m_errMessage;
        }
        public string getKey()
        {
            return m_fullPath;
        }
       
        // Set  
        public bool set(RegEntries ra, string swName, string regKey, string prop, string value, RegistryValueKind type = RegistryValueKind.String)
        {
            try
            {
                // Example: swName 'App' and regKey 'Opt' give 'SOFTWARE\<vendor>\App\Opt'.
                m_fullPath = m_companyEntry + swName + @"\" + regKey;
                RegistryKey rk;
                // Scegli una base
                if (ra == RegEntries.currentUser)
                    rk = Registry.CurrentUser.CreateSubKey(m_fullPath);
                else if (ra == RegEntries.localMachine)
                    rk = Registry.LocalMachine.CreateSubKey(m_fullPath);
                else if (ra == RegEntries.classesRoot)
                    rk = Registry.ClassesRoot.CreateSubKey(m_fullPath);
                else
                    return false;

                // CreateSubKey opens the key for writing and creates any missing levels. Writing
                // under LocalMachine or ClassesRoot usually needs administrator rights, and the
                // resulting exception turns into false.
                rk.SetValue(prop, value, type);
                rk.Close();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        // Get  
       public bool get(RegEntries ra, string swName, string regKey, string prop, ref string value, bool ies = true)
        {
            // With ies false, swName is taken as a full path from the hive root, for example
            // 'SOFTWARE\Other', and regKey is appended to it.
            if (ies)
                m_fullPath = m_companyEntry + swName + @"\" + regKey;
            else
                m_fullPath = swName + @"\" + regKey;
            RegistryKey rk = null;
            try
            {
                // Scegli una base
                if (ra == RegEntries.currentUser)
                {
                    // Opened read-only. A missing key returns false without touching value.
                    rk = Registry.CurrentUser.OpenSubKey(m_fullPath);
                    if (rk == null)
                        return false;
                }
                else if (ra == RegEntries.localMachine)
                {
                    rk = Registry.LocalMachine.OpenSubKey(m_fullPath);
                    if (rk == null)
                        return false;
                }
                else if (ra == RegEntries.classesRoot)
                {
                    rk = Registry.ClassesRoot.OpenSubKey(m_fullPath);
                    if (rk == null)
                        return false;
                }
                else
                    return false;

                // A missing value makes GetValue return null, so ToString throws and the catch
                // returns false, leaving value unchanged. Values of other kinds are converted with
                // ToString.
                value = rk.GetValue(prop).ToString();
                 rk.Close();
            }
            catch (Exception)
            {
                if (rk != null) rk.Close();
                return false;
            }

            return true;
        }

        public bool delete(RegEntries ra, string swName, string regKey, string prop, bool isKey, bool ies = true)
        {
            if (ies)
                m_fullPath = m_companyEntry + swName + @"\" + regKey;
            else
                m_fullPath = swName + @"\" + regKey;
            RegistryKey rk = null;
            try
            {
                // Scegli una base
                if (ra == RegEntries.currentUser)
                {
                    // Opened writable because a subkey tree or a value is deleted below it.
                    rk =Registry.CurrentUser.OpenSubKey(m_fullPath, true);
                    if (rk == null)
                        return false;
                }
                else if (ra == RegEntries.localMachine)
                {
                    rk = Registry.LocalMachine.OpenSubKey(m_fullPath, true);
                    if (rk == null)
                        return false;
                }
                else if (ra == RegEntries.classesRoot)
                {
                    rk = Registry.ClassesRoot.OpenSubKey(m_fullPath, true);
                    if (rk == null)
                        return false;
                }
                else
                    return false;

                // isKey chooses between removing the subkey named prop with everything under it
                // and removing just the value named prop. Either call throws when the target is
                // absent, which gives false.
                if (isKey)
                    rk.DeleteSubKeyTree(prop);
                else
                    rk.DeleteValue(prop);

                rk.Close();
            }
            catch (Exception)
            {
                if (rk != null) rk.Close();
                return false;
            }

            return true;
        }

        /// <summary>
        /// regKey is a path from the hive root; no vendor prefix is added here.
        /// </summary>
        public bool deleteKey(RegEntries ra, string regKey)
        {
            try
            {
                // Scegli una base
                if (ra == RegEntries.currentUser)
                    Registry.CurrentUser.DeleteSubKeyTree(regKey);
                else if (ra == RegEntries.localMachine)
                    Registry.LocalMachine.DeleteSubKeyTree(regKey);
                else if (ra == RegEntries.classesRoot)
                    Registry.ClassesRoot.DeleteSubKeyTree(regKey);

            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }



        public bool deleteKeyTree(RegEntries ra, string swName, string regKey, string prop, bool ies = true)
        {
            // Unlike get and delete, an empty regKey with ies false uses swName alone, so no
            // trailing backslash is added.
            if (ies)
                m_fullPath = m_companyEntry + swName + @"\" + regKey;
            else if (regKey == "")
                m_fullPath = swName;
            else
                m_fullPath = swName + @"\" + regKey;

            RegistryKey rk = null;
            try
            {
                // Scegli una base
                if (ra == RegEntries.currentUser)
                {
                    rk = Registry.CurrentUser.OpenSubKey(m_fullPath, true);
                    if (rk == null)
                        return false;
                }
                else if (ra == RegEntries.localMachine)
                {
                    rk = Registry.LocalMachine.OpenSubKey(m_fullPath, true);
                    if (rk == null)
                        return false;
                }
                else if (ra == RegEntries.classesRoot)
                {
                    rk = Registry.ClassesRoot.OpenSubKey(m_fullPath, true);
                    if (rk == null)
                        return false;
                }
                else
                    return false;

                // Removes the subkey prop and its whole tree under the opened key.
                rk.DeleteSubKeyTree(prop);
                rk.Close();
            }
            catch (Exception)
            {
                if (rk != null) rk.Close();
                return false;
            }

            return true;
        }

        public bool deleteKey(RegEntries ra, string swName, string regKey, string prop)
        {
            // Shorthand for delete with isKey true and the vendor prefix.
            return (delete(ra, swName, regKey, prop, true, true));
        }

        public bool deleteValue(RegEntries ra, string swName, string regKey, string prop)
        {
            // Same as deleteKey, but removes a single value.
            return (delete(ra, swName, regKey, prop, false,true));
         }

        /// <summary>
        /// Searches for value among entries named '0' to '9', the layout written by updateHistory,
        /// and returns the first matching name in keyName.
        /// </summary>
        public bool findKeyValue(RegEntries ra, string swName, string regKey, string value, ref string keyName, bool ies = true)
        {
            if (ies)
                m_fullPath = m_companyEntry + swName + @"\" + regKey;
            else
                m_fullPath = swName + @"\" + regKey;
            RegistryKey rk = null;
            try
            {
                // Scegli una base
                if (ra == RegEntries.currentUser)
                    rk = Registry.CurrentUser.OpenSubKey(m_fullPath, true);
                else if (ra == RegEntries.localMachine)
                    rk = Registry.LocalMachine.OpenSubKey(m_fullPath, true);
                else if (ra == RegEntries.classesRoot)
                    rk = Registry.ClassesRoot.OpenSubKey(m_fullPath, true);
                else
                    return false;

                // Trova index su value
                for (int i = 0; i < 10; i++)
                {
                    // Equals compares the stored object with the string, so only string values can
                    // match. Any exception during the scan ends in false.
                    if (rk.GetValue(i.ToString()).Equals(value))
                    {
                        keyName = i.ToString();
                        rk.Close();
                        return true;
                    }
                }
                rk.Close();
                return false;

            }
            catch (Exception)
            {
                if (rk != null) rk.Close();
                return false;
            }
        }

        /// <summary>
        /// Adds keyValue as entry '0' of a list stored under HKEY_CURRENT_USER, whatever ra holds,
        /// shifting older entries up by one and keeping at most ten.
        /// </summary>
        public bool updateHistory(RegEntries ra, string swName, string regKey, string keyToSave, string keyValue)
        {
            int MaxItemInHistory = 10;
            string fullPathHistory = m_companyEntry + swName + @"\" + regKey + @"\" + keyToSave;
            try
            {
                RegistryKey rk;

                // Cerca e crea se non esiste chiave di sistema
                rk = Registry.CurrentUser.OpenSubKey(fullPathHistory, false);
                if (rk == null)
                    // Create key
                    rk = Registry.CurrentUser.CreateSubKey(fullPathHistory);

                System.Collections.Hashtable hashTpaths = new System.Collections.Hashtable();

                foreach (string keyName in rk.GetValueNames())
                {
                    // read
                    int serial = 0;
                    try
                    {
                        // Each existing name n moves to n+1, and a name that is not an integer
                        // aborts with an error message. Example: '0'=A, '1'=B become '1'=A, '2'=B.
                        serial = Convert.ToInt32(keyName) + 1;
                    }
                    catch
                    {
                        m_errMessage = $"Conversione di {rk.Name} intero fallita" ;
                        rk.Close();
                        return false;
                    }
                    // Only shifted indexes up to 9 are kept, so the old entry '9' drops off.
                    if (serial <= MaxItemInHistory - 1)
                        hashTpaths[Convert.ToString(serial)] = rk.GetValue(keyName).ToString();
                }
                rk.Close();

                // se il valore è gia presente allora non richiare
                if (hashTpaths.ContainsValue(keyValue))
                    return true;

                //write
                hashTpaths["0"] = keyValue;

                //pulisci  
                rk = Registry.CurrentUser.OpenSubKey(m_companyEntry + swName + @"\" + regKey, true);
                // The old subkey is deleted and rebuilt from the table so no stale names remain. A
                // failed delete is ignored, and CreateSubKey below then reuses the existing key.
                try
                {
                    rk.DeleteSubKey(keyToSave, true);
                } catch (Exception) { };
                rk.Close();

                // Create key
                rk = Registry.CurrentUser.CreateSubKey(fullPathHistory);

                // Hashtable order is unspecified, but the value names carry the order, so the
                // write order does not matter.
                foreach (var key in hashTpaths.Keys)
                {
                    rk.SetValue((string)key, hashTpaths[key].ToString(), RegistryValueKind.String);
                }
                rk.Close();
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, becomes the error message.
                m_errMessage = ex.ToString();
                return false;
            }

            return true;
        }

        /// <summary>
        /// True when the current Windows identity is in the built-in Administrators role.
        /// </summary>
        public bool IsUserAdmin()
        {
            var identity = WindowsIdentity.GetCurrent();
            return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
