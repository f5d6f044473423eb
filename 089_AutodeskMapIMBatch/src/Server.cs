/*
 * Runs a batch job: it reads settings from command-line options of the form Name=Value or from an
 * XML config file, loads a client class by reflection from an assembly in the installation bin
 * directory, opens a TBConnection with feature rules started, fills the client's public properties
 * and calls its Run. Command-line values always take precedence, because GetCmdLineOrString and
 * LoadConfig both query GetCommandLineOption first and only then read attributes of
 * /Batch/Assembly, /Batch/Connection or /Batch/Data. mConfigFile is the state shared by these
 * steps. Run must load it before any lookup, and it stays an empty document when no ConfigFile
 * option is given, so every XML lookup then yields an empty string.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using Autodesk.Map.IM.Batch.My.Resources;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;


namespace Autodesk.Map.IM.Batch
{
    /// <summary>
    /// Keeps the loaded configuration document between Run and the lookup helpers that Run calls.
    /// </summary>
    public class Server
    {

        /// <summary>
        /// Setting names. Each is used both as a command-line key and as an attribute name under
        /// /Batch/Assembly or /Batch/Connection, and is printed in the missing-parameter and usage
        /// messages.
        /// </summary>
        private const string cAssemblyName = "AssemblyName";
        private const string cNamespace = "Namespace";
        private const string cClassName = "ClassName";
        private const string cUsername = "Username";
        private const string cPassword = "Password";
        private const string cDatasource = "Datasource";
        private const string cTbsysUsername = "tbsysUsername";
        private const string cTbsysPassword = "tbsysPassword";
        private const string cTbsysDataSource = "tbsysDataSource";

        /// <summary>
        /// GetCmdLineOrString reads this document, so Run assigns it before the first lookup.
        /// </summary>
        private XmlDocument mConfigFile;

        public Server()
        {
        }

        public void Run()
        {
            string strFile;
            // The option is matched case-insensitively across all arguments, e.g.
            // ConfigFile=batch.xml; the result is an empty string when the option is absent.
            strFile = GetCommandLineOption("ConfigFile");

            mConfigFile = new XmlDocument();

            // CompareTo against the empty string is positive for any non-empty string, so this
            // branch means a config file was named; without one, every setting must come from the
            // command line.
            if (strFile.CompareTo(string.Empty) > 0)
            {
                if (!File.Exists(strFile))
                {
                    Console.WriteLine(Resources.ErrorMessageFileNotFound, strFile);
                    return;
                }

                try
                {
                    // Malformed XML is reported and Run stops; other load errors are not caught
                    // here.
                    mConfigFile.Load(strFile);
                }
                catch (XmlException)
                {
                    Console.WriteLine(string.Format(Resources.ErrorMessageXmlFileCorrupt, strFile));
                    return;
                }
            }

            // Each value comes from the command-line option of the same name if present, else from
            // that attribute on the first matching XML node, and is empty if neither exists.
            var strAssemblyName = GetCmdLineOrString("/Batch/Assembly", cAssemblyName);
            var strNamespace = GetCmdLineOrString("/Batch/Assembly", cNamespace);
            var strClassName = GetCmdLineOrString("/Batch/Assembly", cClassName);
            var strUsername = GetCmdLineOrString("/Batch/Connection", cUsername);
            var strPassword = GetCmdLineOrString("/Batch/Connection", cPassword);
            var strDatasource = GetCmdLineOrString("/Batch/Connection", cDatasource);
            var tbsysUsername = GetCmdLineOrString("/Batch/Connection", cTbsysUsername);
            var tbsysPassword = GetCmdLineOrString("/Batch/Connection", cTbsysPassword);
            var tbsysDataSource = GetCmdLineOrString("/Batch/Connection", cTbsysDataSource);
            // Every missing setting is reported before the decision, so one run lists all of them;
            // all nine are required.
            var isValid = true;
            if (strAssemblyName.CompareTo(string.Empty) == 0)
            {
                Console.WriteLine(Resources.CommandLineParameterMissing, cAssemblyName);
                isValid = false;
            }

            if (strNamespace.CompareTo(string.Empty) == 0)
            {
                Console.WriteLine(Resources.CommandLineParameterMissing, cNamespace);
                isValid = false;
            }

            if (strClassName.CompareTo(string.Empty) == 0)
            {
                Console.WriteLine(Resources.CommandLineParameterMissing, cClassName);
                isValid = false;
            }

            if (strUsername.CompareTo(string.Empty) == 0)
            {
                Console.WriteLine(Resources.CommandLineParameterMissing, cUsername);
                isValid = false;
            }

            if (strPassword.CompareTo(string.Empty) == 0)
            {
                Console.WriteLine(Resources.CommandLineParameterMissing, cPassword);
                isValid = false;
            }

            if (strDatasource.CompareTo(string.Empty) == 0)
            {
                Console.WriteLine(Resources.CommandLineParameterMissing, cDatasource);
                isValid = false;
            }

            if (tbsysUsername.CompareTo(string.Empty) == 0)
            {
                Console.WriteLine(Resources.CommandLineParameterMissing, cTbsysUsername);
                isValid = false;
            }

            if (tbsysPassword.CompareTo(string.Empty) == 0)
            {
                Console.WriteLine(Resources.CommandLineParameterMissing, cTbsysPassword);
                isValid = false;
            }

            if (tbsysDataSource.CompareTo(string.Empty) == 0)
            {
                Console.WriteLine(Resources.CommandLineParameterMissing, cTbsysDataSource);
                isValid = false;
            }


            // Assembly loading and the type lookup (throwOnError true, ignoring case) come before
            // the try, so their exceptions leave Run instead of being printed by the catch below.
            if (isValid)
            {
                Type classItem;
                string strClassPath;
                Client client = null;
                Assembly assembly = Assembly.LoadFrom(Path.Combine(BinDirectory(), strAssemblyName));
                // For example, Namespace=My.Jobs and ClassName=Export give My.Jobs.Export.
                strClassPath = strNamespace + "." + strClassName;
                classItem = assembly.GetType(strClassPath, true, true);
                // This is the single constructor argument, so the class needs a public constructor
                // taking one argument; it receives null when no connection is opened.
                var pars = new object[1];
                TBConnection tbcon = null;
                try
                {
                    // This is always true after validation, so a connection is opened on every
                    // valid run. Two Oracle identifiers are built, one for the working data source
                    // and one for tbsys, and both are passed to TBConnection.
                    if (strUsername.CompareTo(string.Empty) > 0)
                    {
                        var con = ConnectionIdentifier.Create<ConnectionIdentifier.Oracle>();
                        con.UserName = strUsername;
                        con.Password = strPassword;
                        con.ServiceName = strDatasource;
                        var tbsysCon = ConnectionIdentifier.Create<ConnectionIdentifier.Oracle>();
                        tbsysCon.UserName = tbsysUsername;
                        tbsysCon.Password = tbsysPassword;
                        tbsysCon.ServiceName = tbsysDataSource;
                        tbcon = new TBConnection(con, true, tbsysCon);
                        tbcon.Open();
                        // The handler is subscribed before LoadAndStartFeatureRules so messages
                        // raised while the rules load are printed too.
                        var frrh = new Autodesk.Map.IM.FeatureRules.FeatureRulePlugInHandler(tbcon, null);
                        frrh.MessageOccurred += OnFeatureRuleHandlerMessage;
                        frrh.LoadAndStartFeatureRules();
                    }

                    // Order of steps: construct with the connection, fill properties from command
                    // line and XML, set batch mode and the bin directory, then call Run.
                    pars[0] = tbcon;
                    client = (Client)Activator.CreateInstance(classItem, pars);
                    LoadConfig(client, mConfigFile, true);
                    client.SetIsBatchMode = true;
                    client.SetBinDirectory = BinDirectory();
                    client.Run();
                    return;
                }
                catch (System.Exception ex)
                {
                    // Prints the exception message plus the inner exception's stack trace when
                    // there is one, otherwise the outer one; the exception is not rethrown.
                    Console.WriteLine(Resources.ErrorMessageErrorInBatch, ex.Message, ex.InnerException == null ? ex.StackTrace.ToString() : ex.InnerException.StackTrace.ToString());
                    return;
                }
                finally
                {
                    // Runs after either return above; errors from Close and Dispose are swallowed.
                    if (tbcon != null)
                    {
                        try
                        {
                            tbcon.Close();
                            tbcon.Dispose();
                            tbcon = null;
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                }
            }

            // Reached only when validation failed, because both paths inside the try return.
            Console.WriteLine(Resources.CommandLineUsingStatement, cAssemblyName, cClassName);
        }


        /// <summary>
        /// Prints each feature-rule log message to the console; Run wires it up.
        /// </summary>
        private void OnFeatureRuleHandlerMessage(object sender, Logging.LogEventArgs e)
        {
            Console.WriteLine(Resources.ErrorMessageErrorOccurredInFeatureRule, e.Message);
        }

        /// <summary>
        /// Loads a config from a file path and applies it with batchMode false; errors from
        /// XmlDocument.Load reach the caller.
        /// </summary>
        internal void LoadConfig(Client client, string filename)
        {
            var xmlDocument = new XmlDocument();
            xmlDocument.Load(filename);
            LoadConfig(client, xmlDocument, false);
        }

        /// <summary>
        /// Sets each public property of the client's runtime type by name. For each property the
        /// value comes from the command-line option named like the property, then from a same-named
        /// attribute on the first /Batch/Data node, then, for the three collection types only, from
        /// child elements of that node. Properties that end up with an empty value are left
        /// untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        internal void LoadConfig(Client pItem, XmlDocument xmlDocument, bool batchMode)
        {
            // Item(0) returns null when there is no /Batch/Data node. GetNamedItem tolerates null,
            // and the collection cases are then skipped.
            var node = xmlDocument.SelectNodes("/Batch/Data").Item(0);
            DataNodes dataNodes = null;
            PropertyInfo[] properties = pItem.GetType().GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                PropertyInfo propertyInfo = properties[i];
                string propertyValue = GetCommandLineOption(propertyInfo.Name);
                if (propertyValue.CompareTo(string.Empty) == 0)
                {
                    XmlNode namedItem = GetNamedItem(node, propertyInfo.Name);
                    if (namedItem != null)
                    {
                        // An attribute that is present but empty gives an empty value, and the
                        // property is then skipped.
                        propertyValue = namedItem.Value ?? string.Empty;
                    }
                    else
                    {
                        string fullName = propertyInfo.PropertyType.FullName;
                        switch (node == null ? string.Empty : string.Copy(fullName))
                        {
                        // Child elements named like the property supply one DataNode per
                        // grandchild, holding all its attributes as name/value pairs; nodes with
                        // no attribute collection, such as text or comments, are skipped.
                        case "Autodesk.Map.IM.Batch.DataNodes":
                        {
                            dataNodes = new DataNodes();
                            foreach (XmlNode xmlNode in node.ChildNodes)
                            {
                                if ((xmlNode.Name.CompareTo(propertyInfo.Name) == 0))
                                {
                                    foreach (XmlNode xmlNode2 in xmlNode.ChildNodes)
                                    {
                                        if (xmlNode2.Attributes == null)
                                        {
                                            continue;
                                        }

                                        var dataNode = new DataNode();
                                        dataNodes.Add(dataNode);
                                        foreach (XmlAttribute xmlAttribute in xmlNode2.Attributes)
                                        {
                                            dataNode.Add(xmlAttribute.Name, xmlAttribute.Value);
                                        }
                                    }
                                }
                            }

                            // This marker stops the empty-value check below from skipping the
                            // property; the DataNodes assignment uses the dataNodes object, not
                            // this text.
                            propertyValue = "GO";
                            break;
                        }
                        // Collects the Value attribute of each child of the matching element,
                        // joined by |. For example, F elements with Value a and Value b give a|b|,
                        // then a|b once the last character is cut.
                        case "Autodesk.Map.IM.Batch.StringCollection":
                        {
                            foreach (XmlNode xmlNode3 in node.ChildNodes)
                            {
                                if ((xmlNode3.Name.CompareTo(propertyInfo.Name) == 0))
                                {
                                    foreach (XmlNode xmlNode4 in xmlNode3.ChildNodes)
                                    {
                                        namedItem = GetNamedItem(xmlNode4, "Value");
                                        if (namedItem != null)
                                        {
                                            propertyValue = propertyValue + namedItem.Value + "|";
                                        }
                                    }

                                    if (propertyValue.CompareTo(string.Empty) > 0)
                                    {
                                        propertyValue = propertyValue.Substring(0, checked(propertyValue.Length - 1));
                                    }
                                }
                            }

                            break;
                        }
                        // Each child contributes its Key and then its Value attribute, with
                        // missing ones as empty strings, so the positions stay paired: Key x Value
                        // 1 and Key y Value 2 give x|1|y|2.
                        case "Autodesk.Map.IM.Batch.KeyValueCollection":
                        {
                            foreach (XmlNode xmlNode5 in node.ChildNodes)
                            {
                                if ((xmlNode5.Name.CompareTo(propertyInfo.Name) == 0))
                                {
                                    foreach (XmlNode xmlNode6 in xmlNode5.ChildNodes)
                                    {
                                        if (xmlNode6.Attributes == null)
                                        {
                                            continue;
                                        }

                                        propertyValue = propertyValue + GetNamedItemValue(xmlNode6, "Key") + "|";
                                        propertyValue = propertyValue + GetNamedItemValue(xmlNode6, "Value") + "|";
                                    }

                                    if (propertyValue.CompareTo(string.Empty) > 0)
                                    {
                                        propertyValue = propertyValue.Substring(0, checked(propertyValue.Length - 1));
                                    }
                                }
                            }

                            break;
                        }
                        }
                    }
                }

                // Only the empty string compares at or below empty, so an empty value skips
                // assignment and leaves the property's current value.
                if (propertyValue.CompareTo(string.Empty) <= 0)
                {
                    continue;
                }

                string propertyTypeName = propertyInfo.PropertyType.FullName;
                // The conversion is chosen by the property type's full name, and every value is
                // assigned through VB CallByName with CallType.Let, which is a property set by
                // name.
                switch (string.Copy(propertyTypeName))
                {
                case "System.String":
                    Microsoft.VisualBasic.CompilerServices.Versioned.CallByName(pItem, propertyInfo.Name, Microsoft.VisualBasic.CallType.Let, propertyValue);
                    break;
                case "System.Int16":
                case "System.Int32":
                case "System.Int64":
                case "System.Long":
                    // Val parses the leading numeric part, so 42abc gives 42 and text with no
                    // number gives 0; the late-bound set then converts the Double to the property
                    // type.
                    Microsoft.VisualBasic.CompilerServices.Versioned.CallByName(pItem, propertyInfo.Name, Microsoft.VisualBasic.CallType.Let, Microsoft.VisualBasic.Conversion.Val(propertyValue));
                    break;
                case "System.Double":
                    Microsoft.VisualBasic.CompilerServices.Versioned.CallByName(pItem, propertyInfo.Name, Microsoft.VisualBasic.CallType.Let, Microsoft.VisualBasic.Conversion.Val(propertyValue));
                    break;
                case "System.Boolean":
                    // Convert.ToBoolean accepts True or False in any letter case and throws
                    // FormatException for anything else, such as 1 or yes.
                    Microsoft.VisualBasic.CompilerServices.Versioned.CallByName(pItem, propertyInfo.Name, Microsoft.VisualBasic.CallType.Let, Convert.ToBoolean(propertyValue));
                    break;
                case "Autodesk.Map.IM.Batch.StringCollection":
                {
                    var value = new StringCollection(propertyValue);
                    Microsoft.VisualBasic.CompilerServices.Versioned.CallByName(pItem, propertyInfo.Name, Microsoft.VisualBasic.CallType.Let, value);
                    break;
                }
                case "Autodesk.Map.IM.Batch.DataNodes":
                    // The object array is passed as the argument list, so the property receives
                    // dataNodes itself; only the DataNodes case of the first switch builds it.
                    Microsoft.VisualBasic.CompilerServices.Versioned.CallByName(pItem, propertyInfo.Name, Microsoft.VisualBasic.CallType.Let, new object[]{ dataNodes });
                    break;
                case "Autodesk.Map.IM.Batch.KeyValueCollection":
                {
                    var value = new KeyValueCollection(propertyValue);
                    Microsoft.VisualBasic.CompilerServices.Versioned.CallByName(pItem, propertyInfo.Name, Microsoft.VisualBasic.CallType.Let, value);
                    break;
                }
                // Enums are set from their numeric value through Val, so member names are not
                // parsed. Any other type, including one without a base type such as an interface,
                // raises an error that throws out of this method and stops the remaining
                // properties.
                default:
                    if (propertyInfo.PropertyType.BaseType == null)
                    {
                        Microsoft.VisualBasic.Information.Err().Raise(-2147221503, null, "Can not deserialize Type " + propertyInfo.PropertyType.FullName + " for " + pItem.GetType().FullName + " -> " + propertyInfo.Name);
                    }
                    else if (propertyInfo.PropertyType.BaseType.FullName.CompareTo("System.Enum") == 0)
                    {
                        Microsoft.VisualBasic.CompilerServices.Versioned.CallByName(pItem, propertyInfo.Name, Microsoft.VisualBasic.CallType.Let, Microsoft.VisualBasic.Conversion.Val(propertyValue));
                    }
                    else
                    {
                        Microsoft.VisualBasic.Information.Err().Raise(-2147221503, null, "Can not deserialize Type " + propertyInfo.PropertyType.FullName + " for " + pItem.GetType().FullName + " -> " + propertyInfo.Name);
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Returns the attribute's value, or an empty string when the node, its attribute
        /// collection or the attribute is missing.
        /// </summary>
        private string GetNamedItemValue(XmlNode node, string name)
        {
            var innerText = GetNamedItem(node, name);
            return innerText == null ? string.Empty : innerText.Value ?? string.Empty;
        }

        /// <summary>
        /// Looks up an attribute by exact name first, then falls back to a case-insensitive match
        /// on the trimmed name and returns the first hit. Returns null when the node is null, has
        /// no attributes or nothing matches.
        /// </summary>
        private XmlNode GetNamedItem(XmlNode node, string name)
        {
            if (node != null && node.Attributes != null)
            {
                var xmlNode = node.Attributes.GetNamedItem(name);
                if (xmlNode == null)
                {
                    name = name.Trim().ToUpper();
                    if (xmlNode == null)
                    {
                        foreach (XmlAttribute xmlAttribute in node.Attributes)
                        {
                            if ((xmlAttribute.Name.ToUpper().CompareTo(name) == 0))
                            {
                                xmlNode = xmlAttribute;
                                break;
                            }
                        }
                    }
                }

                return xmlNode;
            }

            return null;
        }

        /// <summary>
        /// Returns the installation bin directory with a trailing backslash; Run uses it to load
        /// the job assembly and passes it to the client.
        /// </summary>
        private string BinDirectory()
        {
            return Config.InstallationInfo.BinDirectory.FullName + @"\";
        }

        /// <summary>
        /// A non-empty command-line option is returned as it is. Otherwise the result is the
        /// itemName attribute on the first node matching the XPath nodeName, or an empty string
        /// when the node or attribute is missing.
        /// </summary>
        private string GetCmdLineOrString(string nodeName, string itemName)
        {
            var text = GetCommandLineOption(itemName);
            if (text.CompareTo(string.Empty) > 0)
            {
                return text;
            }

            var node = mConfigFile.SelectNodes(nodeName).Item(0);
            return GetNamedItemValue(node, itemName);
        }

        /// <summary>
        /// Scans the arguments after the program path at index 0. Each argument may hold several
        /// Name=Value pairs separated by semicolons; names are compared ignoring case and the first
        /// match wins, e.g. Username=u1;Datasource=db yields db for Datasource.
        /// </summary>
        private string GetCommandLineOption(string name)
        {
            var index = 0;
            name = name.Trim().ToUpper();
            string[] commandLineArgs = Environment.GetCommandLineArgs();
            int upperBound = checked(commandLineArgs.Length - 1);
            for (index = 1; index <= upperBound; ++index)
            {
                string[] strArray = ((string)commandLineArgs.GetValue(index)).Split(';');
                foreach (string strPair in strArray)
                {
                    if (strPair.IndexOf("=") > -1)
                    {
                        var strPairParts = strPair.Split('=');
                        if (string.Compare((string)strPairParts.GetValue(0), name, true) == 0)
                        {
                            // Only the text between the first and second = is returned, so
                            // Password=a=b yields a. Keys are not trimmed, so one with a leading
                            // space does not match.
                            return (string)strPairParts.GetValue(1);
                        }
                    }
                }
            }

            // Returns an empty string rather than null when no argument matches; callers test for
            // it with CompareTo.
            return string.Empty;
        }
    }
}
