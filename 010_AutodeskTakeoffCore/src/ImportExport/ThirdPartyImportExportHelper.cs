using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Autodesk.Takeoff.Core.Properties;

namespace Autodesk.Takeoff.Core.ImportExport
{
    /// <summary>
    /// The class is use for import and export with 3rd party design application
    /// </summary>
    public class ThirdPartyImportExportHelper
    {
        /// <summary>
        /// Define a constant for 3rd party application config xml file name
        /// </summary>
        private const string ThirdPartyAppConfig = "ThirdPartyAppConfig.xml";

        /// <summary>
        /// Define a constant for xml "API" node name
        /// </summary>
        private const string ApiNodeName = "API";

        /// <summary>
        /// Define a constant for xml "import" node name
        /// </summary>
        private const string ImportNodeName = "import";

        /// <summary>
        /// Define a constant for xml "export" node name
        /// </summary>
        private const string ExprotNodeName = "export";

        /// <summary>
        /// The string value indicate the third party application's name
        /// </summary>
        private string thirdPartyAppName;

        /// <summary>
        /// The property for third party application's name
        /// </summary>
        public string ThirdPartyAppName
        {
            get { return thirdPartyAppName; }
            set { thirdPartyAppName = value; }
        }

        /// <summary>
        /// The property for 3rd party application config xml file path
        /// </summary>
        private string ThirdPartyAppConfigFilePath
        {
            get
            {
                //This is the local settings folder
                string xmlFilePath = System.IO.Path.Combine(Application.LocalUserAppDataPath, ThirdPartyAppConfig);
                return xmlFilePath;
            }
        }

        /// <summary>
        /// Create a 3rd party application config xml file based on the file path
        /// </summary>
        /// <param name="thirdPartyAppXMLPath">3rd party app xml file path</param>
        /// <returns>If the Create operation successfully return true,otherwie return false</returns>
        private bool Create3rdPartyAppConfigXML(string thirdPartyAppXMLPath)
        {
            bool bRes = false;
            XmlDocument doc = new XmlDocument();
            #region Create root node

            // The file always starts with a UTF-8 declaration and one API root holding empty
            // import and export elements, the layout the readers below look for.
            XmlNode rootDec = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(rootDec);

            //create API node
            XmlNode theAPINode = doc.CreateElement(ApiNodeName);
            doc.AppendChild(theAPINode);

            XmlNode importXxXmlNode = doc.CreateElement(ImportNodeName);
            importXxXmlNode.InnerText = string.Empty;
            theAPINode.AppendChild(importXxXmlNode);

            XmlNode exportXxXmlNode = doc.CreateElement(ExprotNodeName);
            exportXxXmlNode.InnerText = string.Empty;
            theAPINode.AppendChild(exportXxXmlNode);
            #endregion

            try
            {
                //save the config xml file into a specific location
                doc.Save(thirdPartyAppXMLPath);
                bRes = true;
            }
            catch
            {
                // The warning names the config path property, not the argument, so it matches the
                // failing path only when callers pass that same path, as
                // Initialize3rdPartyAppConfig does.
                string strErr = string.Format(Autodesk.Takeoff.Core.Properties.Resources.STR_THIRDPARTY_CANNOTCREATEFILE, ThirdPartyAppConfigFilePath);
                MessageBox.Show(strErr, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                bRes = false;
            }

            return bRes;
        }

        /// <summary>
        /// Get the first element's inner text based on the element's tag name
        /// </summary>
        /// <param name="tagName">element's tag name</param>
        /// <param name="value">If operation successful, value indicates the element's inner text</param>
        /// <returns>If operation successful, return true, otherwise return false</returns>
        private bool GetFirstElementValueByTagName(string tagName, out string value)
        {
            bool bRes = false;
            value = string.Empty;
            if (File.Exists(ThirdPartyAppConfigFilePath))
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, a DOCTYPE or external entity in the file is not fetched from
                // disk or network while loading, so a file written by another application cannot
                // make the load reach outside it.
                doc.XmlResolver = null;
                try
                {
                    //load the xml file
                    doc.Load(ThirdPartyAppConfigFilePath);
                    XmlNodeList nodeLst = doc.GetElementsByTagName(tagName);
                    if (nodeLst.Count > 0)
                    {
                        value = nodeLst[0].InnerText;
                        // An element that exists but is empty counts as failure, so a cleared
                        // import value reads the same as a missing file or tag; value is still
                        // empty in that case.
                        if (!string.IsNullOrEmpty(value))
                        {
                            bRes = true;
                        }
                    }
                }
                catch
                {
                    string strErr = string.Format(Autodesk.Takeoff.Core.Properties.Resources.STR_THIRDPARTY_XMLNOTSUP, ThirdPartyAppName);
                    MessageBox.Show(strErr, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Load or parse errors warn and return false; a file that is missing returns
                    // false silently.
                    return bRes;
                }
            }
            return bRes;
        }

        /// <summary>
        /// Initialize the 3rd party application config file
        /// </summary>
        public bool Initialize3rdPartyAppConfig()
        {
            bool bRes = false;
            // An existing file is never overwritten or checked, so the result is true only when
            // this call created the file; false means it already existed or could not be written.
            if (!File.Exists(ThirdPartyAppConfigFilePath))
            {
                try
                {
                    bRes = Create3rdPartyAppConfigXML(ThirdPartyAppConfigFilePath);
                }
                catch
                {
                    return bRes;
                }
            }
            return bRes;
        }

        /// <summary>
        /// Clear 3rd party application config file's value
        /// </summary>
         public bool ClearThirdPartyAppImportValue()
        {
            bool bRes = false;
            if (File.Exists(ThirdPartyAppConfigFilePath))
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, any external reference in the shared file is not followed
                // during the load that comes before the save.
                doc.XmlResolver = null;
                try
                {
                    //load the xml file
                    doc.Load(ThirdPartyAppConfigFilePath);
                    XmlNodeList nodeLst = doc.GetElementsByTagName(ImportNodeName);
                    // A file without an import tag is left untouched and reported as false with no
                    // warning.
                    if (nodeLst.Count > 0)
                    {
                        // Only the import value is emptied; the export value stays for the next
                        // export. Read and then clear so a single import path is taken only once.
                        nodeLst[0].InnerText = string.Empty;
                        doc.Save(ThirdPartyAppConfigFilePath);
                        bRes = true;
                    }
                }
                catch (Exception)
                {
                    string strErr = string.Format(Autodesk.Takeoff.Core.Properties.Resources.STR_THIRDPARTY_CANNOTCLEAR, ThirdPartyAppConfigFilePath);
                    MessageBox.Show(strErr, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return bRes;
                }
            }
            return bRes;
        }

        /// <summary>
        /// Get the import att file path from config xml file
        /// </summary>
        /// <returns>
        /// If operation successful, return att file path; otherwise return string.empty
        /// </returns>
        public string GetThirdPartyAppImportPath()
        {
            // Every failure after reading returns an empty string once a warning is shown; an
            // empty or missing import value returns empty with no warning.
            string strAttFilePath = string.Empty;

            if (GetFirstElementValueByTagName(ImportNodeName, out strAttFilePath))
            {
                string extension = string.Empty;
                string fileNameWithoutExtension = string.Empty;

                try
                {
                    // GetFullPath resolves a relative value against the current working directory,
                    // e.g. "data\a.att" with working directory C:\work gives C:\work\data\a.att.
                    // Invalid characters or an unsupported format throw here and are reported as
                    // an unsupported path.
                    strAttFilePath = System.IO.Path.GetFullPath(strAttFilePath);
                    extension = Path.GetExtension(strAttFilePath);
                    fileNameWithoutExtension = Path.GetDirectoryName(strAttFilePath) + "\\" + Path.GetFileNameWithoutExtension(strAttFilePath);
                }
                catch
                {
                    string strErr = string.Format(Autodesk.Takeoff.Core.Properties.Resources.STR_THIRDPARTY_PATHNOTSUP, ThirdPartyAppName);
                    MessageBox.Show(strErr, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return string.Empty;
                }

                // Case-insensitive, so ".ATT" is accepted; a path with no extension gives an empty
                // string and is rejected.
                if (string.Compare(extension, ".att", true) != 0)
                {
                    string strErr = string.Format(Autodesk.Takeoff.Core.Properties.Resources.STR_THIRDPARTY_EXTNOTATT, ThirdPartyAppName, fileNameWithoutExtension);
                    MessageBox.Show(strErr, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return string.Empty;
                }

                // The import file must already exist, unlike export, where only its folder is
                // created.
                if (File.Exists(strAttFilePath))
                {
                    return strAttFilePath;
                }
                else
                {
                    string strErr = string.Format(Autodesk.Takeoff.Core.Properties.Resources.STR_THIRDPARTY_IMPORTFILENOTEXIST, ThirdPartyAppName);
                    MessageBox.Show(strErr, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return string.Empty;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Get the export att file path from config xml file
        /// </summary>
        /// <returns>
        /// If operation successful, return att file path; otherwise return string.empty
        /// </returns>
        public string GetThirdPartyAppExportPath()
        {
            string strAttFilePath = string.Empty;
            string filePath = string.Empty;
            string extension = string.Empty;
            string fileNameWithoutExtension = string.Empty;

            if (GetFirstElementValueByTagName(ExprotNodeName, out strAttFilePath))
            {
                try
                {
                    strAttFilePath = System.IO.Path.GetFullPath(strAttFilePath);
                    filePath = Path.GetDirectoryName(strAttFilePath);
                    extension = Path.GetExtension(strAttFilePath);
                    fileNameWithoutExtension = filePath + "\\" + Path.GetFileNameWithoutExtension(strAttFilePath);
                }
                catch (Exception)
                {
                    string strErr = string.Format(Autodesk.Takeoff.Core.Properties.Resources.STR_THIRDPARTY_PATHNOTSUP, ThirdPartyAppName);
                    MessageBox.Show(strErr, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return string.Empty;
                }

                // Export accepts only ".atq", case-insensitive; the file itself is not checked,
                // since it is written later.
                if (string.Compare(extension, ".atq", true) == 0)
                {
                    // A missing output folder is created, including any missing parents, so the
                    // returned path can be written at once.
                    if (!Directory.Exists(filePath))
                    {
                        try
                        {
                            Directory.CreateDirectory(filePath);
                        }
                        catch (Exception)
                        {
                            string strErr = string.Format(Autodesk.Takeoff.Core.Properties.Resources.STR_THIRDPARTY_CANNOTCREATEDIR, filePath);
                            MessageBox.Show(strErr, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return string.Empty;
                        }
                    }
                    return strAttFilePath;
                }
                else
                {
                    // The arguments are in the reverse order of the import warning, matching the
                    // order this resource expects.
                    string strErr = string.Format(Autodesk.Takeoff.Core.Properties.Resources.STR_THIRDPARTY_EXTNOTATQ, fileNameWithoutExtension, ThirdPartyAppName);
                    MessageBox.Show(strErr, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return string.Empty;
                }
            }
            return string.Empty;
        }
    }
}
