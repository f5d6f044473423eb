/*
 * Builds a C# class at run time for each reference row, compiles it in memory, caches the
 * resulting Type and returns a new instance bound to the given connection and row. The generated
 * class exposes the row's attributes as typed properties. The overload that takes names resolves
 * the feature class and reference row, then hands off to the overload that takes a row, which does
 * all the work. Each property's shape comes from an embedded XML definition when one matches the
 * row, and otherwise from the attribute's data type and database schema; the Code*Property helpers
 * emit the source text. The static type cache is shared by all callers and guarded by a lock, so a
 * row key that has been compiled and stored is not compiled again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Reference;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util.Layers;
using Autodesk.Map.IM.Modules.Survey.API.BusinessLayer;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Autodesk.Map.IM.Modules.Survey.API.Util;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
    /// <summary>
    /// Helper util to manage Generic layers.
    /// </summary>
    public class SurveyGenericLayer
    {
        /// <summary>
        /// Generic Exception to throw when a compilation problme occured for Generic Layer.
        /// </summary>
        public class GenericLayerCompilationException : SurveyException
        {
            /// <summary>
            /// Initializes a new instance of GenericLayerCompilationException exception.
            /// </summary>
            /// <param name="name">Name of the Generic layer class.</param>
            /// <param name="compilationError">Compilation Errors.</param>
            public GenericLayerCompilationException(string name, string compilationError)
                : base(Resources.CompileGenericLayerErrorsOccured + compilationError, name)
            {
            }
        }

        /// <summary>
        /// Dictionary filled up with the Type of Layers.
        /// </summary>
        static Dictionary<string, Type> typeDictionary = new Dictionary<string, Type>();

        /// <summary>
        /// Get object a new instance of the generic layer.
        /// </summary>
        /// <param name="connection">Database connexion, not null, connexion has to be opened.</param>
        /// <param name="featureClassName">Name of the feature class.</param>
        /// <param name="referenceRowName">Reference row in the database.</param>
        /// <returns>An object - Instance of the layer - it can be cast. Can not be null.</returns>
        public static object GetGenericReferenceRow(TBConnection connection, string featureClassName, string referenceRowName)
        {
            // A closed connection is rejected with the same exception as a null one, because the
            // feature class and reference row lookups below need an open connection.
            if (connection == null  || connection.State != System.Data.ConnectionState.Open)
            {
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }
            if (featureClassName == null)
            {
                throw new ArgumentNullException("featureClassName");
            }
            if (referenceRowName == null)
            {
                throw new ArgumentNullException("referenceRowName");
            }
            // A missing feature class gives null here; it is reported as
            // FeatureClassNotFoundException instead of failing later with a null reference.
            FeatureClass fClass = connection.FeatureClasses[featureClassName];
            if (fClass == null)
            {
                throw new FeatureClassNotFoundException(featureClassName);
            }

            // The row is looked up against the feature class just resolved, and a null result is
            // reported with both the row name and the class.
            ReferenceRow referenceRow = connection.ReferenceRows.GetReferenceRow(fClass, referenceRowName);
            if (referenceRow == null)
            {
                throw new NoReferenceRowFoundException(referenceRowName, fClass);
            }

            // All validation of the connection and the row is repeated by the overload that does
            // the generation and caching.
            return GetGenericReferenceRow(connection, referenceRow);
        }


        /// <summary>
        /// Get a new instance of the generic layer or retrieve it from the cache.
        /// </summary>
        /// <param name="connection">Database connexion, not null, connexion has to be opened.</param>
        /// <param name="referenceRow">Reference row in the database, not null.</param>
        /// <returns>An object - Instance of the layer - it can be cast. Can not be null.</returns>
        public static object GetGenericReferenceRow(TBConnection connection, ReferenceRow referenceRow)
        {
            if (connection == null || connection.State != System.Data.ConnectionState.Open)
            {
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }
            if (referenceRow == null)
            {
                throw new ArgumentNullException("referenceRow");
            }

            // This is both the cache key and the name of the generated class. For example, ID 12
            // and Name "Status" give "Layer12Status". Because it becomes an identifier in the
            // generated source, a Name with characters not allowed in a C# identifier makes the
            // compile report diagnostics.
            string uniqueRowType = "Layer" + referenceRow.ID.ToString() + referenceRow.Name;

            try
            {
                // This is a double-checked lookup. The first check holds the lock only briefly, so
                // after the first build, reads do not have to compile anything.
                bool isCached;
                lock (typeDictionary)
                {
                    isCached = typeDictionary.ContainsKey(uniqueRowType);
                }
                if (!isCached)
                {
                    // The key is checked again under the lock, so two threads that both missed the
                    // cache do not both compile, and the Add below never meets a key that is
                    // already present.
                    lock (typeDictionary)
                    {
                        if (!typeDictionary.ContainsKey(uniqueRowType))
                        {
                            // The generated class is placed in this namespace. The same value also
                            // forms the embedded resource name and the full type name passed to
                            // GetType later.
                            string ns = typeof(SurveyGenericLayer).Namespace;
                            // The XML definition is matched on "Layer" plus the row name without
                            // the ID, so rows with the same name share one definition. For
                            // example, "Status" looks for "LayerStatus".
                            string referenceRowDefinitionName = "Layer" + referenceRow.Name;

                            XmlDocument doc = new XmlDocument();
                            // The definition file is an embedded resource of this assembly. If it
                            // is absent, nothing can be generated and an UnexpectedException is
                            // thrown.
                            Stream stream = typeof(SurveyGenericLayer).Assembly.GetManifestResourceStream(ns + ".GenericLayer.ReferenceRowDefinition.xml");
                            if (stream == null)
                            {
                                throw new UnexpectedException(Resources.ExceptionMsgNoReferenceRowDefinitionFoundInResources);
                            }

                            doc.Load(stream);

                            #region load reference row definition
                            // This selects the definition under the version 1.0.0 root whose Name
                            // child equals the key. With no match, definitionNode stays null and
                            // every attribute falls through to the schema-based branches below.
                            XmlNode definitionNode = doc.SelectSingleNode("//ReferenceRowDefinitions[@Version='1.0.0']/ReferenceRowDefinition[Name='" + referenceRowDefinitionName + "']");

                            // This starts as null. Appending to a null string gives just the
                            // appended text, and a null left in the template concatenation becomes
                            // an empty method body.
                            string constrColumnDefinition = null;
                            Dictionary<string, XmlNode> refRowAttributes = new Dictionary<string, XmlNode>();
                            if (definitionNode != null)
                            {
                                XmlNodeList constrColumnDefNodes = definitionNode.SelectNodes("ConstrColumnDefType");
                                foreach (XmlNode constrColumnDefNode in constrColumnDefNodes)
                                {
                                    // Each ConstrColumnDefType value becomes one statement in the
                                    // generated static initializer. For example, "Foo" yields
                                    // LightDataRowWrapper<Foo.DataColumnDefinition>.SetDataColumnDefinitionPerType(connection);.
                                    constrColumnDefinition += "\t\t\tLightDataRowWrapper<" + constrColumnDefNode.InnerText + ".DataColumnDefinition>.SetDataColumnDefinitionPerType(connection);" + Environment.NewLine;
                                }
                                XmlNodeList attributeNodeList = definitionNode.SelectNodes("Attributes/Attribute");
                                foreach (XmlNode attributeNode in attributeNodeList)
                                {
                                    // Every Attribute entry must have a Name, and a name may
                                    // appear only once per definition. Both errors quote the
                                    // definition's own Name in the message.
                                    XmlNode attributeNameNode = attributeNode.SelectSingleNode("Name");
                                    if (attributeNameNode == null)
                                    {
                                        throw new UnexpectedException(String.Format(Resources.ExceptionMsgMissingNodeNameInAttributeDefinition, definitionNode.SelectSingleNode("Name").InnerText));
                                    }
                                    if (refRowAttributes.ContainsKey(attributeNameNode.InnerText))
                                    {
                                        throw new UnexpectedException(String.Format(Resources.ExceptionMsgAttributeIsAlreadyDefinedInReferenceRowDefinition, attributeNameNode.InnerText, definitionNode.SelectSingleNode("Name").InnerText));
                                    }
                                    // This maps the database attribute name to its XML node, which
                                    // the generation loop looks up for each row attribute.
                                    refRowAttributes.Add(attributeNameNode.InnerText, attributeNode);
                                }
                            }
                            #endregion

                            #region write code as string
                            StringBuilder builder = new StringBuilder();

                            // In the template, the generated class derives from
                            // ValidationNotifyWithConnectionBase and keeps the row in refRow,
                            // which every generated property reads and writes. Its constructor
                            // signature (TBConnection, ReferenceRow) is the one
                            // Activator.CreateInstance targets further down.
                            builder.Append(
@"using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Reference;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.BusinessLayer;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.API.Util.Layers;
using " + typeof(UnderlyingLayerValidationRuleAttribute).Namespace + @";
namespace " + ns + @"
{
    public class " + uniqueRowType + @" : ValidationNotifyWithConnectionBase
    {
        static public void SetUnderlyingDataColumnDefinition(TBConnection connection)
        {
" + constrColumnDefinition + @"        }
        private ReferenceRow refRow;
        [BlameCallerForException(typeof(ArgumentNullException))]
        public " + uniqueRowType + @"(TBConnection connection, ReferenceRow referenceRow)
            : base(connection)
        {
            if (referenceRow == null)
                throw new ArgumentNullException();
            this.refRow = referenceRow;
        }
        protected ReferenceRow ReferenceRow
        {
            set { refRow = value;}
        }");
                            // One property is emitted per attribute of the row. XML attributes
                            // that the row does not have are never emitted.
                            foreach (Autodesk.Map.IM.Data.Attribute attribute in referenceRow.ReferenceAttributes)
                            {
                                if (refRowAttributes.ContainsKey(attribute.Name))
                                {
                                    XmlNode attributeNode = refRowAttributes[attribute.Name];
                                    XmlNode validationRuleNode = attributeNode.SelectSingleNode("PropertyValidationRule");
                                    if (validationRuleNode != null)
                                    {
                                        // The rule text is copied verbatim just above the property
                                        // it belongs to, so it must be valid C# at that position.
                                        builder.Append(Environment.NewLine + "\t\t" + validationRuleNode.InnerText);
                                    }
                                    XmlNode propertyNameNode = attributeNode.SelectSingleNode("PropertyName");
                                    // PropertyName is optional and defaults to the attribute name.
                                    // The generated indexer always uses the database attribute
                                    // name, so the two may differ.
                                    string propertyName = (propertyNameNode != null ? propertyNameNode.InnerText : attribute.Name);
                                    XmlNode propertyTypeNode = attributeNode.SelectSingleNode("PropertyType");
                                    if (propertyTypeNode == null)
                                    {
                                        throw new NotImplementedException(string.Format("Missing type of Property[{0}]", attribute.Name));
                                    }
                                    // The type is upper-cased so that "double" and "Double" match
                                    // alike. Any unrecognised value, including "STRING", falls to
                                    // the string property.
                                    string generatedType = propertyTypeNode.InnerText.ToUpperInvariant();

                                    // case generate implementation for a specific .net type property.
                                    if (generatedType.Equals("DOUBLE"))
                                    {
                                        builder.Append(CodeDoubleProperty(propertyName, attribute.Name));
                                    }
                                    else if (generatedType.Equals("BOOL"))
                                    {
                                        builder.Append(CodeBoolProperty(propertyName, attribute.Name));
                                    }
                                    else if (generatedType.Equals("LONG"))
                                    {
                                        builder.Append(CodeLongProperty(propertyName, attribute.Name));
                                    }
                                    else if (generatedType.Equals("INT"))
                                    {
                                        builder.Append(CodeIntProperty(propertyName, attribute.Name));
                                    }
                                    else if (generatedType.Equals("DECIMAL"))
                                    {
                                        builder.Append(CodeDecimalProperty(propertyName, attribute.Name));
                                    }
                                    else 
                                    {
                                        builder.Append(CodeStringProperty(propertyName, attribute.Name));
                                    }
                                }
                                else if (attribute.Type == DataType.Integer)
                                {
                                    // if no xml definition generate a numeric property definition from the database schema.
                                    ISchemaInfo schemaInfo = connection.GetSchemaInfo();
                                    // With no XML entry, an integer column's schema attribute is
                                    // read to learn its .NET type.
                                    Autodesk.Map.IM.Data.DAL.Schema.IAttribute schemaAttribute = schemaInfo.GetTable(attribute.Table.Name).GetAttribute(attribute.Name);
                                    Type dotNetType = schemaAttribute.DotNetType;
                                    // For example, precision 1 with scale 0 gives a bool,
                                    // precision 10 with scale 0 gives a long, and scale 2 gives a
                                    // decimal unless the schema type is bool or short.
                                    if ((attribute.Precision == 1 && attribute.Scale == 0) || typeof(bool).Equals(dotNetType) || typeof(short).Equals(dotNetType))
                                    {
                                        builder.Append(CodeBoolProperty(attribute.Name, attribute.Name));
                                    }
                                    else if (attribute.Precision > 1 && attribute.Scale == 0)
                                    {
                                        builder.Append(CodeLongProperty(attribute.Name, attribute.Name));
                                    }
                                    else
                                    {
                                        builder.Append(CodeDecimalProperty(attribute.Name, attribute.Name));
                                    }
                                }
                                else
                                {
                                    // if no xml definition generate a String property definition from attribute name.
                                    builder.Append(CodeStringProperty(attribute.Name, attribute.Name));
                                }
                            }

                            // This closes the generated class and namespace opened by the
                            // template.
                            builder.Append(@"
    }
}");
                            #endregion

                            #region run compilation on code
                            // The sibling assemblies referenced below are taken from the folder
                            // this assembly was loaded from.
                            string binDir = Path.GetDirectoryName(typeof(SurveyGenericLayer).Assembly.Location);

                            // The generated source uses the base class, TBConnection, ReferenceRow
                            // and the exception types, so it is compiled against framework
                            // assemblies, the four sibling assemblies and this assembly itself.
                            List<PortableExecutableReference> listOfReferencedAssemblies = new List<PortableExecutableReference>
                            {
                                AssemblyGenerator.GetPortableRef(AssemblyGenerator.SysAssembly),                                
                                AssemblyGenerator.GetPortableRef(AssemblyGenerator.SysDataAssembly),
                                AssemblyGenerator.GetPortableRef(AssemblyGenerator.SysPriCoreAssembly),
                                AssemblyGenerator.GetPortableRef(AssemblyGenerator.SysRuntimeAssembly),

                                AssemblyGenerator.GetPortableRef(Path.Combine(binDir, "Autodesk.Map.IM.Data.dll")),
                                AssemblyGenerator.GetPortableRef(Path.Combine(binDir, "Autodesk.Map.IM.Data.UnitSupport.dll")),
                                AssemblyGenerator.GetPortableRef(Path.Combine(binDir, "Autodesk.Map.IM.Tools.dll")),
                                AssemblyGenerator.GetPortableRef(Path.Combine(binDir, "Autodesk.Map.IM.Exception.dll")),

                                AssemblyGenerator.GetPortableRef(typeof(SurveyGenericLayer).Assembly.Location),
                            };

                            CSharpCompilation compilation = AssemblyGenerator.CompileCSharp(builder.ToString(), listOfReferencedAssemblies, null);
                            List<Diagnostic> diagnostics;
                            Assembly assembly = AssemblyGenerator.CreateAssembly(compilation, out diagnostics);
                            // Any returned diagnostic aborts. All of them are joined one per line
                            // into the exception message, and the type is not cached, so a later
                            // call attempts the compile again.
                            if (diagnostics.Count > 0)
                            {
                                StringBuilder sb = new StringBuilder();
                                foreach (Diagnostic diagnostic in diagnostics)
                                {
                                    sb.AppendLine(diagnostic.ToString());
                                }
                                throw new GenericLayerCompilationException(uniqueRowType, sb.ToString());
                            }
                            AppDomain domain = AppDomain.CurrentDomain;
                            // While the new type is fetched and its static initializer runs, this
                            // handler resolves requests for this assembly or its direct references
                            // from this assembly's folder. The handler is detached afterwards.
                            domain.AssemblyResolve += new ResolveEventHandler(AssemblyResolveEventHandler);                            

                            Type type = assembly.GetType(ns + "." + uniqueRowType);
                            if (type == null)
                            {
                                throw new GenericLayerCompilationException(uniqueRowType, Resources.UnexpectedProblemToGetTheNewType);
                            }

                            // The type is cached before its static initializer runs. If the Invoke
                            // below throws, the type is already in the cache and the initializer
                            // is not run again on later calls.
                            typeDictionary.Add(uniqueRowType, type);

                            MethodInfo method = type.GetMethod("SetUnderlyingDataColumnDefinition", new Type[] {typeof(TBConnection)});
                            // The generated static method is invoked with a null target, passing
                            // the connection, and registers each configured column definition.
                            method.Invoke(null, new Object[] { connection });
                            domain.AssemblyResolve -= new ResolveEventHandler(AssemblyResolveEventHandler);
                            #endregion

                        }
                    }
                }
                Type layerType;
                lock (typeDictionary)
                {
                    layerType = typeDictionary[uniqueRowType];
                }
                // Each call returns a fresh instance, even when the type came from the cache,
                // using the generated two-argument constructor.
                object layerInstance = Activator.CreateInstance(layerType, connection, referenceRow);
                return layerInstance;
            }
            catch (System.Exception ex)
            {
                // SurveyExceptionUtil.IsNoCritical decides the path: critical exceptions are
                // rethrown unchanged, and all others, including compile failures, are wrapped with
                // the row key.
                if (!SurveyExceptionUtil.IsNoCritical(ex))
                {
                    throw;
                }
                else
                {
                    throw new LoadLayerObjectsException(ex, uniqueRowType);
                }
            }
        }

        /// <summary>
        /// assembly resolve event handler.
        /// </summary>
        /// <param name="sender">class that trigger the event.</param>
        /// <param name="args">arguments of the events.</param>
        /// <returns>important only when the event is asking to load assembly from the "probing context" or not.</returns>
        private static Assembly AssemblyResolveEventHandler(object sender, ResolveEventArgs args)
        {
            // A null result lets the runtime's normal resolution failure proceed.
            Assembly result = null;

            Assembly currentAsm = Assembly.GetExecutingAssembly();
            // The short name is the text before the first comma. For example, "Foo.Bar,
            // Version=..." gives "Foo.Bar".
            string assemblyShortName = args.Name.Substring(0, args.Name.IndexOf(",", StringComparison.Ordinal));

            // wanted name is trying to load the current assembly 
            if (currentAsm.FullName.Substring(0, currentAsm.FullName.IndexOf(",", StringComparison.Ordinal)) == assemblyShortName)
            {
                // A request for this assembly, as made by the in-memory generated code, is
                // answered with the already loaded instance.
                return currentAsm;
            }

            string currentAsmPath = currentAsm.Location;
            // The directory keeps its trailing backslash because LastIndexOf + 1 includes it.
            string currentAsmDirectory = currentAsmPath.Substring(0, currentAsmPath.LastIndexOf("\\", StringComparison.Ordinal) + 1);
            AssemblyName[] tabCurrentAsmRefAsmNames = currentAsm.GetReferencedAssemblies();
            string assemblyFullPath = null;
            // Only direct references of this assembly are served. Any other name leaves
            // assemblyFullPath null.
            foreach (AssemblyName currentAsmReferencedAssemblyName in tabCurrentAsmRefAsmNames)
            {
                // if the assembly is one of the current assembly dependence
                if (currentAsmReferencedAssemblyName.FullName.Substring(0, currentAsmReferencedAssemblyName.FullName.IndexOf(",", StringComparison.Ordinal)) == assemblyShortName)
                {
                    assemblyFullPath = currentAsmDirectory;
                    if (!assemblyFullPath.EndsWith("\\", StringComparison.Ordinal))
                    {
                        assemblyFullPath += "\\";
                    }
                    // The file is expected to be named after the short name, for example
                    // "Foo.Bar.dll", in this assembly's folder.
                    assemblyFullPath = assemblyFullPath + args.Name.Substring(0, args.Name.IndexOf(",", StringComparison.Ordinal)) + ".dll";
                    break;
                }
            }
            if (assemblyFullPath != null)
            {
                // The file is loaded by path, because the generated assembly has no location of
                // its own to probe from.
                result = Assembly.LoadFrom(assemblyFullPath);                
            }
            return result;
        }

 
        /// <summary>
        /// Code the annotation for a string.
        /// </summary>
        /// <param name="name">Property name.</param>
        /// <param name="attributeName">Attribute name.</param>
        /// <returns></returns>
        static private string CodeStringProperty(string name, string attributeName)
        {
            // The property name is quoted for NotifyAndValidate and the attribute name is quoted
            // for the indexer. Every setter stores the value, notifies, validates and then calls
            // refRow.Update(), so each assignment is written back immediately.
            string nameInQuote = "\"" + name + "\"";
            string attributeNameInQuote = "\"" + attributeName + "\"";
            return @"
        public string " + name + @"
        {
            get { return Convert.ToString(refRow.ReferenceAttributes[" + attributeNameInQuote + @"].Value);}
            set { refRow.ReferenceAttributes[" + attributeNameInQuote + @"].Value = value;  NotifyAndValidate(" + nameInQuote + @"); refRow.Update();}
        }";
        }

        /// <summary>
        /// Code the annotation for a double.
        /// </summary>
        /// <param name="name">Property name.</param>
        /// <param name="attributeName">Attribute name.</param>
        /// <returns></returns>
        static private string CodeDoubleProperty(string name, string attributeName)
        {
            string nameInQuote = "\"" + name + "\"";
            string attributeNameInQuote = "\"" + attributeName + "\"";
            return @"
        public double " + name + @"
        {
            get { return Convert.ToDouble(refRow.ReferenceAttributes[" + attributeNameInQuote + @"].Value);}
            set { refRow.ReferenceAttributes[" + attributeNameInQuote + @"].Value = value;  NotifyAndValidate(" + nameInQuote + @"); refRow.Update();}
        }";
        }

        /// <summary>
        /// Code the annotation for a decimal.
        /// </summary>
        /// <param name="name">Property name.</param>
        /// <param name="attributeName">Attribute name.</param>
        /// <returns></returns>
        static private string CodeDecimalProperty(string name, string attributeName)
        {
            // This is the fallback for integer columns that are neither bool nor long, and for
            // DECIMAL in the XML.
            string nameInQuote = "\"" + name + "\"";
            string attributeNameInQuote = "\"" + attributeName + "\"";
            return @"
        public decimal " + name + @"
        {
            get { return Convert.ToDecimal(refRow.ReferenceAttributes[" + attributeNameInQuote + @"].Value);}
            set { refRow.ReferenceAttributes[" + attributeNameInQuote + @"].Value = value;  NotifyAndValidate(" + nameInQuote + @"); refRow.Update();}
        }";
        }

        /// <summary>
        /// Code the annotation for a bool.
        /// </summary>
        /// <param name="name">Property name.</param>
        /// <param name="attributeName">Attribute name.</param>
        /// <returns></returns>
        static private string CodeBoolProperty(string name, string attributeName)
        {
            // The value is stored as 1 or 0. The getter returns true only when the value converts
            // to exactly 1, so a stored 2 reads as false.
            string nameInQuote = "\"" + name + "\"";
            string attributeNameInQuote = "\"" + attributeName + "\"";
            return @"
        public bool " + name + @"
        {
            get { return (Convert.ToInt32(refRow.ReferenceAttributes[" + attributeNameInQuote + @"].Value) == 1)? true: false;}
            set { refRow.ReferenceAttributes[" + attributeNameInQuote + @"].Value = (value)? 1 : 0;  NotifyAndValidate(" + nameInQuote + @"); refRow.Update();}
        }";
        }

        /// <summary>
        /// Code the annotation for a long.
        /// </summary>
        /// <param name="name">Property name.</param>
        /// <param name="attributeName">Attribute name.</param>
        /// <returns></returns>
        static private string CodeLongProperty(string name, string attributeName)
        {
            // This is chosen for integer columns with precision above 1 and scale 0, or for LONG
            // in the XML.
            string nameInQuote = "\"" + name + "\"";
            string attributeNameInQuote = "\"" + attributeName + "\"";
            return @"
        public long " + name + @"
        {
            get { return Convert.ToInt64(refRow.ReferenceAttributes[" + attributeNameInQuote + @"].Value);}
            set { refRow.ReferenceAttributes[" + attributeNameInQuote + @"].Value = value;  NotifyAndValidate(" + nameInQuote + @"); refRow.Update();}
        }";
        }

        /// <summary>
        /// Code the annotation for a int.
        /// </summary>
        /// <param name="name">Property name.</param>
        /// <param name="attributeName">Attribute name.</param>
        /// <returns></returns>
        static private string CodeIntProperty(string name, string attributeName)
        {
            // This is reached only through INT in the XML definition; the schema-based path never
            // yields int.
            string nameInQuote = "\"" + name + "\"";
            string attributeNameInQuote = "\"" + attributeName + "\"";
            return @"
        public int " + name + @"
        {
            get { return Convert.ToInt32(refRow.ReferenceAttributes[" + attributeNameInQuote + @"].Value);}
            set { refRow.ReferenceAttributes[" + attributeNameInQuote + @"].Value = value;  NotifyAndValidate(" + nameInQuote + @"); refRow.Update();}
        }";
        }



    }
}
