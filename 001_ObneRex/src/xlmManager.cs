/*
 * Validates an XML file against XSD schemas, either those the document points to or one shipped
 * beside the executable. Every warning and error text is collected in ErrorMessage through a
 * callback. It can also check whether a URL can be opened.
 */
using System.Net;
using System.Reflection;
using System.IO;
using System.Security;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Schema;

namespace ObneRex
{
    public class XlmManager
    {
        /// <summary>
        /// Accumulates messages over one ValidateXml call and is reset at its start.
        /// </summary>
        public string ErrorMessage;  
        /// <summary>
        /// Cleared by the callback on the first reported event and read at the end of ValidateXml.
        /// </summary>
        private bool bValidateOk;

        public XlmManager()
        {
            ErrorMessage = "";
            bValidateOk = true;
        }

        public bool ValidateXml(string xmlFilename, bool bOnline, string xsdFilename = null)
        {
            ErrorMessage = "";
            bValidateOk = true;
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            XmlReader reader = null;

            if (bOnline)
            {
                readerSettings.ValidationType = ValidationType.Schema;
                // Online mode relies on the document's schemaLocation hints and also reports
                // warnings, so a document with no matching schema fails.
                readerSettings.ValidationFlags |= XmlSchemaValidationFlags.ProcessSchemaLocation;
                readerSettings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
                readerSettings.ValidationEventHandler += new ValidationEventHandler(ValidationCallBack);
            }
            else
            {
                // Offline mode looks for xsdFilename in the entry assembly's folder. A missing
                // name or file returns false before any reading.
                string path = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\" + xsdFilename;
                if (xsdFilename == null || xsdFilename == "" || !File.Exists(path))
                {
                    ErrorMessage += "File xsd non specificato!\n";
                    return false;
                }

                // Create the XmlSchemaSet class.
                XmlSchemaSet sc = new XmlSchemaSet();

                // Add the schema to the collection.
                sc.Add(null, path);

                XmlSchema xsd = null;
                // Only the last schema enumerated from the set is added to the reader.
                foreach (XmlSchema sch in sc.Schemas())
                {
                    xsd = sch;
                }
                readerSettings.Schemas.Add(xsd);
                readerSettings.ValidationEventHandler += new ValidationEventHandler(ValidationCallBack);
                readerSettings.ValidationType = ValidationType.Schema;

            }
            // With a handler attached, schema problems go to ValidationCallBack instead of
            // throwing. Malformed XML still throws out of this method after the reader is closed.
            reader = XmlReader.Create(xmlFilename, readerSettings);

            try
            {
                while (reader.Read()) ;
            }
            finally
            {
                reader.Close();
            }
            return bValidateOk; 
        }

        /// <summary>
        /// Any warning or error, whatever its severity, marks the validation as failed.
        /// </summary>
        private void ValidationCallBack(object sender, System.Xml.Schema.ValidationEventArgs args)
        {
            if (args.Severity == XmlSeverityType.Warning)
                 ErrorMessage +=  " Warning: Matching schema not found.  No validation occurred." + args.Message + "\n";
            else
                ErrorMessage += " Validation error: " + args.Message + "\n";
            bValidateOk = false;
        }

        public  bool CheckForInternetConnection(string Url)
        {
            try
            {
                // Returns true only when a stream to Url opens. The stream is disposed at once,
                // and any exception yields false.
                using (var client = new WebClient())
                using (client.OpenRead(Url))
                    return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
