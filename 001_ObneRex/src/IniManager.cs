/*
 * Reads and writes one INI file through the Win32 private-profile API, with typed getters that
 * fall back to a default when parsing fails and setters that mirror them. The path is fixed at
 * construction and passed to every call; the class holds no values of its own. Doubles are read
 * and written with en-US formatting so the file does not depend on the machine's locale. Listing
 * sections, keys and whole sections uses a buffer that doubles until the result fits. UpdateIni
 * seeds a per-user copy of a shipped INI file.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;


namespace ObneRex
{
    public class IniManager
    {
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        static extern long WritePrivateProfileString(string Section, string Key, string Value, string FilePath);

        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        static extern int GetPrivateProfileString(string Section, string Key, string Default, StringBuilder RetVal, int Size, string FilePath);

        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        static extern int GetPrivateProfileString(string Section, string Key, string Default, char[] RetVal, int Size, string FilePath);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern int GetPrivateProfileSection(string section, IntPtr keyValue, int size, string filePath);


        /// <summary>
        /// Set only by the numeric Read overloads: cleared at the start of each and filled when
        /// parsing fails, so it describes only the most recent numeric read.
        /// </summary>
        public string errorMessage = string.Empty;

        private string path;
        /// <summary>
        /// Name of the calling assembly, used to form the default file name.
        /// </summary>
        private string EXE = Assembly.GetCallingAssembly().GetName().Name;

        /// <summary>
        /// Without a path the file is '&lt;assembly name&gt;.ini'. FullName resolves a relative
        /// path against the current working directory at construction time, not at each call.
        /// </summary>
        public IniManager(string IniPath = null)
        {
            path = new FileInfo(IniPath ?? EXE + ".ini").FullName;
        }


        public string Read(string Section, string Key, string Default)
        {
            // The 255-character buffer caps results at 254 characters plus the terminator. A
            // missing key yields Default.
            StringBuilder sReturnValue = new StringBuilder(255);
            GetPrivateProfileString(Section, Key, Default, sReturnValue, 255, path);
            return sReturnValue.ToString();
        }

        public double Read(string Section, string Key, double Default)
        {
            errorMessage = "";
            double rValue;
            StringBuilder sReadValue = new StringBuilder(255);
            // A missing key comes back as an empty string, which fails to parse, so the method
            // returns Default with errorMessage set.
            GetPrivateProfileString(Section, Key, "", sReadValue, 255, path);

            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            // Number plus AllowExponent in en-US accepts forms such as '1,234.5' (1234.5) and
            // '2.5e3' (2500).
            if (!Double.TryParse(sReadValue.ToString(), System.Globalization.NumberStyles.Number | System.Globalization.NumberStyles.AllowExponent, ci, out rValue))
            {
                errorMessage = "Sezione: " + Section + " chiave: " + Key + " valore non valido";
                return Default;
            }
            return rValue;
        }

        public int Read(string Section, string Key, int Default)
        {
            errorMessage = "";
            int rValue;
            StringBuilder sReadValue = new StringBuilder(255);
            GetPrivateProfileString(Section, Key, "", sReadValue, 255, path);

            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            // NumberStyles.Number permits thousands separators and a sign, so '1,000' reads as
            // 1000 and '-7' as -7. Anything unparsable returns Default.
            if (!Int32.TryParse(sReadValue.ToString(), System.Globalization.NumberStyles.Number, ci, out rValue))
            {
                errorMessage = "Sezione: " + Section + " chiave: " + Key + " valore non valido";
                return Default;
            }
            return rValue;
        }

        public void Write(string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, path);
        }

        public void Write(string Section, string Key, int Value)
        {
            WritePrivateProfileString(Section, Key, Value.ToString(), path);
        }

        public void Write(string Section, string Key, double Value)
        {
            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            // en-US formatting keeps '.' as the decimal separator, matching what Read(double)
            // parses regardless of the machine's locale.
            WritePrivateProfileString(Section, Key, Value.ToString(ci), path);
        }

        public void DeleteKey(string Section, string Key)
        {
            // Passing a null value makes WritePrivateProfileString remove the key.
            Write(Section, Key, null);
        }

        public void DeleteSection(string Section)
        {
            // A null key removes the whole section along with all its keys.
            Write(Section, null, null);
        }

        public bool KeyExists(string Section, string Key)
        {
            // A key that exists but holds an empty value is reported as absent.
            return Read(Section, Key).Length > 0;
        }

        private string Read(string Section, string Key)
        {
            StringBuilder sReturnValue = new StringBuilder(255);
            GetPrivateProfileString(Section, Key, "", sReturnValue, 255, path);
            return sReturnValue.ToString();
        }




        public string[] ReadSections()
        {
            // Note that the encoding is important for some languages so specify the encoding used is determined by your language
            // Normally ANSI for english/western european otherwise specify unicode.
            int MAX_BUFFER = 512;   // Whatever you need
            while (true)
            {
                char[] chars = new char[MAX_BUFFER];
                // With a null section and key, the API fills the buffer with every section name,
                // each null-terminated. When the buffer is too small it returns MAX_BUFFER - 2, so
                // any size at or above that retries with a doubled buffer (512, 1024, 2048, and so
                // on).
                int size = GetPrivateProfileString(null, null, "", chars, MAX_BUFFER, path);
                // Zero means no sections or no readable file; this is reported as null rather than
                // as an empty array.
                if (size == 0)
                {
                    return null;
                }

                if (size < MAX_BUFFER - 2)
                {
                    string selected = new string(chars, 0, size);
                    // Splitting on '\0' and dropping empty entries removes the terminators; for
                    // example, 'A\0B\0' becomes ['A','B'].
                    return selected.Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
                }

                MAX_BUFFER *= 2;
            }
        }
        /// <summary>
        /// Reads the key value pairs from the specified section in an INI file.
        /// </summary>
        /// <param name="section">Section name.</param>
        public string[] ReadKeyValuePairs(string section)
        {
            // Note that the encoding is important for some languages so specify the encoding used is determined by your language
            // Normally ANSI for english/western european otherwise specify unicode.
            int MAX_BUFFER = 512;   // Whatever you need
            while (true)
            {
                // An unmanaged buffer of MAX_BUFFER characters. It is freed on every path before
                // returning or retrying.
                IntPtr ptr = Marshal.AllocCoTaskMem(MAX_BUFFER * sizeof(char));
                int size = GetPrivateProfileSection(section, ptr, MAX_BUFFER, path);
                if (size == 0)
                {
                    Marshal.FreeCoTaskMem(ptr);
                    return null;
                }

                if (size < MAX_BUFFER - 2)
                {
                    // The block holds 'key=value' entries separated by null characters. size - 1
                    // characters are read, and Split keeps empty entries here.
                    string pairs = Marshal.PtrToStringAuto(ptr, size - 1);
                    Marshal.FreeCoTaskMem(ptr);
                    return pairs.Split(new char[] { '\0' });
                }

                Marshal.FreeCoTaskMem(ptr);
                MAX_BUFFER *= 2;
            }
        }
        /// <summary>
        /// Returns all the keys in a section as an array.
        /// </summary>
        /// <param name="section">Section name.</param>
        public string[] ReadKeys(string section)
        {
            int MAX_BUFFER = 512;
            while (true)
            {
                char[] chars = new char[MAX_BUFFER];
                // Naming the section but not the key makes the API return that section's key
                // names, null-separated. The same doubling retry as ReadSections applies.
                int size = GetPrivateProfileString(section, null, "", chars, MAX_BUFFER, path);
                if (size == 0)
                {
                    return null;
                }

                if (size < MAX_BUFFER - 2)
                {
                    string selected = new string(chars, 0, size);
                    return selected.Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
                }

                MAX_BUFFER *= 2;
            }
        }

        /// <summary>
        /// Copies '&lt;productName&gt;.ini' from exePath to the per-user folder only when no copy
        /// exists there yet, so later edits to that copy survive. It returns the target path for
        /// use as IniPath. File.Copy throws if the source file is absent.
        /// </summary>
        public static  string UpdateIni(string productName, string exePath)
        {
            string CommonPath = CommonAppDataPath(productName);

            string filePath = exePath + "\\" + productName + ".ini";
            string targetPath = CommonPath + productName + ".ini";
            if (!Directory.Exists(CommonPath))
                Directory.CreateDirectory(CommonPath);

            if (!File.Exists(targetPath))
            {
                File.Copy(filePath, targetPath, true);
                // Resets attributes carried over from the source, such as read-only, so the copy
                // can be written.
                File.SetAttributes(targetPath, FileAttributes.Normal);
            }

            return targetPath;
        }

        private static string CommonAppDataPath(string ProductName)
        {
            // The result lies under SpecialFolder.ApplicationData, inside a fixed vendor folder
            // and the product name. It ends with a backslash so callers can append a file name
            // directly.
            return System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) +
                    "\\ExampleSoft\\" + ProductName + "\\";
        }

    }
}
