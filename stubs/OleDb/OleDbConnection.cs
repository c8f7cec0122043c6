// STAND-IN: replaces System.Data.OleDb.OleDbConnection off Windows. Mono does not implement OLE DB
// (its Open() throws, and so does its finalizer, which ends the process), and the providers behind
// ConnStrDialog's Access, SQL Server and UDL / string tabs are Windows components. Compiled into
// ObneRex only when the build is not on Windows (ObneRex.csproj), where this type takes the place
// of the framework's. Only the members that ConnStrDialog calls are here.
using System.Data.Common;
using System.IO;
using System.Text;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        private readonly string connectionString;

        public OleDbConnection(string connectionString)
        {
            this.connectionString = connectionString;
        }

        /// <summary>
        /// Checks the string as a provider would: Provider and Data Source must be given. The Access
        /// engine (Jet, ACE) also needs Data Source to be an existing Access database; any other
        /// provider stands for a server that can't be had here and is taken as given.
        /// </summary>
        public void Open()
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            string provider = Value(builder, "Provider");
            string dataSource = Value(builder, "Data Source");
            if (provider == "" || dataSource == "")
                throw new InvalidOperationException("Provider o Data Source mancante nella stringa di connessione.");
            if (provider.StartsWith("Microsoft.Jet.OLEDB.", StringComparison.OrdinalIgnoreCase) ||
                provider.StartsWith("Microsoft.ACE.OLEDB.", StringComparison.OrdinalIgnoreCase))
            {
                if (!File.Exists(dataSource))
                    throw new InvalidOperationException("File Access inesistente: " + dataSource);
                byte[] head = new byte[19];
                int read;
                using (FileStream file = File.OpenRead(dataSource))
                    read = file.Read(head, 0, head.Length);
                string signature = read == head.Length ? Encoding.ASCII.GetString(head, 4, 15) : "";
                if (signature != "Standard Jet DB" && signature != "Standard ACE DB")
                    throw new InvalidOperationException("Il file non è un database Access: " + dataSource);
            }
        }

        public void Close()
        {
        }

        private static string Value(DbConnectionStringBuilder builder, string key)
        {
            object value;
            return builder.TryGetValue(key, out value) && value != null ? value.ToString().Trim() : "";
        }
    }
}
