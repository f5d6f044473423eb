/*
 * Wraps one feature source on the site connection: it loads the source's class list once at
 * construction, then fills in each class's properties only when they are needed, by parsing the
 * schema the server returns. Initialize sets isValid and errorMessage and builds featureClasses
 * with only the schema and name of each class set. GetFeatureSchemas later copies parsed
 * properties onto the matching entries, and GetFeatureClass, InitializeFeatureProperties and the
 * property filters all go through that path before they read properties. Provider capabilities are
 * fetched and deserialized on first access, then cached. Aggregate and select queries have the
 * server write into a memory stream, which this class parses or hands back to the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Fdo;
using OSGeo.FDO.Schema;
using FeatureClass = Autodesk.MisaLor.Studio.Feature.FeatureClass;

namespace Autodesk.MisaLor.Studio.UI
{
    /// <summary>
    /// Represents a helper class that can be used to handle feature related operations
    /// </summary>
    public class FeatureSourceHelper : DataSourceHelper
    {
        /// <summary>
        /// Used for every server request (schema, capabilities, select and aggregate); stays null
        /// when the resource id is empty or when resolving it fails.
        /// </summary>
        private FeatureSourceInfo featureSourceInfo; 
        /// <summary>
        /// Opened feature source document; supplies the provider name, the connection parameters
        /// and the extensions used below.
        /// </summary>
        private FeatureSource featureSource;
        /// <summary>
        /// Holds one entry per class name reported by the server, in the server's order; each entry
        /// starts with no properties until GetFeatureSchemas copies them in.
        /// </summary>
        private List<FeatureClass> featureClasses = new List<FeatureClass>();
        /// <summary>
        /// Filled once by ProviderCapabilities and reused on later reads.
        /// </summary>
        private Autodesk.MisaLor.Studio.Feature.Xml.FdoProviderCapabilities fpc;

        /// <summary>
        /// Passes true to the base constructor, so errors are shown to the user by default.
        /// </summary>
        public FeatureSourceHelper(string resourceId, string featureName)
            : base(true)
        {
            Initialize(resourceId, featureName);
        }

        public FeatureSourceHelper(string resourceId, string featureName, bool displayError)
            : base(displayError)
        {
            Initialize(resourceId, featureName);
        }

        /// <summary>
        /// Has three outcomes: a non-empty id is resolved and opened; an empty string is accepted
        /// as valid with no resource; null leaves the helper invalid with an error message. Any
        /// exception raised while resolving or loading also leaves isValid false.
        /// </summary>
        private void Initialize(string resourceId, string featureName)
        {
            if (resourceId != null && resourceId.Length > 0)
            {
                try
                {
                    // The resolved info must be a FeatureSourceInfo that exists on the server; any
                    // other resource type fails the cast and is reported as an invalid id.
                    ResourceInfo info = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(resourceId);
                    featureSourceInfo = info as FeatureSourceInfo;

                    if (featureSourceInfo == null || !featureSourceInfo.Exists)
                    {
                        this.errorMessage = LocalizedStrings.GetString("FeatureSourceHelper.InvalidResourceId");

                        if (DisplayError == true)
                        {
                            MisaLorStudio.GetInstance().SiteExplorer.HandleError(null,
                                new Exception(LocalizedStrings.GetString("FeatureSourceHelper.InvalidResourceId")));
                        }
                    }
                    else
                    {
                        this.featureSource = FeatureSource.Open(featureSourceInfo,
                            MisaLorStudio.GetInstance().SiteConnection);

                        if (this.featureSource == null)
                        {
                            this.errorMessage = LocalizedStrings.GetString("FeatureSourceHelper.InvalidResourceId");

                            if (DisplayError == true)
                            {
                                MisaLorStudio.GetInstance().SiteExplorer.HandleError(null,
                                    new Exception(LocalizedStrings.GetString("FeatureSourceHelper.InvalidResourceId")));
                            }
                        }
                        else
                        {
                            // Class names come back qualified, and FeatureClass.GetSchema and
                            // GetName split each name into its schema part and its class part.
                            string[] classNames = featureSourceInfo.GetClassNames(null);

                            if (classNames != null)
                            {
                                FeatureClass theFeatureClass;
                                foreach (string className in classNames)
                                {
                                    theFeatureClass = new FeatureClass();
                                    theFeatureClass.SchemaName = FeatureClass.GetSchema(className);
                                    theFeatureClass.Name = FeatureClass.GetName(className);
                                    featureClasses.Add(theFeatureClass);
                                }
                            }

                            // Only the requested class and the first class have schemas requested
                            // here; every other class waits until a caller asks for it.
                            if (featureClasses.Count > 0)
                            {
                                if (featureName != null && featureName.Trim().Length > 0)
                                {
                                    // Loads the requested class's properties, so a caller that
                                    // named a class can use it at once.
                                    GetFeatureSchemas(featureName);
                                }

                                // When featureName is null or names a different class, the first
                                // class is also initialized. InitializeFeatureProperties still
                                // skips the request if that class already received properties.
                                if (featureName == null || featureName != featureClasses[0].QualifiedName)
                                {
                                    InitializeFeatureProperties(featureClasses[0]);
                                }
                            }

                            // Reached even when the source reports no classes, so validity means
                            // the resource opened, not that it holds any classes.
                            this.isValid = true;
                        }
                    }
                }
                catch (Exception exc)
                {
                    this.errorMessage = LocalizedStrings.GetString("FeatureSourceHelper.InvalidResourceId");

                    if (DisplayError == true)
                    {
                        MisaLorStudio.GetInstance().SiteExplorer.HandleError(null, exc);
                    }
                }
            }
            else
            {
                // Only an empty string takes this path; a null id falls through and is reported as
                // invalid.
                if (resourceId != null && resourceId.Length == 0)
                {
                    this.isValid = true; // This is a provider that doesn't require
                    // a feature source resource id. So it is valid
                    return;
                }

                // A null resource id ends here with isValid still false.
                this.errorMessage = LocalizedStrings.GetString("FeatureSourceHelper.InvalidResourceId");
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy, so changes made by callers affect later
        /// lookups.
        /// </summary>
        public List<FeatureClass> FeatureClasses
        {
            get { return featureClasses; }
        }

        public Autodesk.MisaLor.Studio.Feature.Xml.FdoProviderCapabilities ProviderCapabilities
        {
            get
            {
                // The request and deserialization run only on the first read; later reads return
                // the cached object.
                if (fpc == null)
                {
                    string capabilityXML;
                    if (featureSource.Provider.Equals("OSGeo.WFS") || featureSource.Provider.Equals("OSGeo.WMS"))
                    {
                        // Need to pass additional information
                        // in order to retrieve json capabilities
                        string configurationContent = "";
                        // Keeps a separator out of the first pair. Parameters with null values are
                        // skipped, and the rest are joined as Name=Value with semicolons between
                        // them; for example, A=1, B=null and C=2 give "A=1;C=2".
                        bool first = true;
                        List<NameValuePair> nvps = featureSource.GetParameters();
                        foreach (NameValuePair nvp in nvps)
                        {
                            if (nvp.Value != null)
                            {
                                if (!first)
                                {
                                    configurationContent += ";";
                                }
                                else
                                {
                                    first = false;
                                }

                                configurationContent = configurationContent + nvp.Name + "=" + nvp.Value;
                            }
                        }
                        capabilityXML = featureSourceInfo.GetProviderCapabilities(featureSource.Provider, configurationContent);
                    }
                    else
                    {
                        // Every other provider is asked for its capabilities with an empty
                        // configuration string.
                        capabilityXML = featureSourceInfo.GetProviderCapabilities(featureSource.Provider, "");
                    }

                    XmlSerializer serializer = new XmlSerializer(typeof(Autodesk.MisaLor.Studio.Feature.Xml.FdoProviderCapabilities));

                    using (XmlTextReader reader = new XmlTextReader(new StringReader(capabilityXML)))
                    {
                        // With no resolver, the reader does not fetch external DTDs or entities
                        // that the returned XML refers to.
                        reader.XmlResolver = null;
                        fpc = (Autodesk.MisaLor.Studio.Feature.Xml.FdoProviderCapabilities)serializer.Deserialize(reader);
                    }
                }

                return fpc;
            }
        }

        /// <summary>
        /// Requests the schema only while the class has no properties, so repeated calls normally
        /// cost one request. A class whose schema yields no properties is requested again on each
        /// call.
        /// </summary>
        public void InitializeFeatureProperties(FeatureClass featureClass)
        {
            if (featureClass != null && featureClass.FeatureProperties.Count == 0)
            {
                GetFeatureSchemas(featureClass.QualifiedName);
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when no class matches the name.
        /// </summary>
        public ArrayList GetFeatureProperties(string featureName)
        {
            ArrayList properties = null;

            FeatureClass featureClass = GetFeatureClass(featureName);

            if (featureClass != null)
            {
                properties = featureClass.FeatureProperties;
            }

            return properties;
        }

        /// <summary>
        /// Matches on the full qualified name with an exact, case-sensitive comparison; a null or
        /// blank name returns null without searching. A found class has its properties loaded
        /// before it is returned.
        /// </summary>
        public FeatureClass GetFeatureClass(string featureName)
        {
            FeatureClass featureClass = null;

            if (featureName != null && featureName.Trim().Length > 0)
            {
                foreach (FeatureClass fc in this.featureClasses)
                {
                    if (fc.QualifiedName == featureName)
                    {
                        InitializeFeatureProperties(fc);
                        featureClass = fc;
                        break;
                    }
                }
            }

            return featureClass;
        }

        /// <summary>
        /// Fetches the schema for one class and parses it with FdoUtil.ReadSchema, which also fills
        /// classList. Each parsed class's property list is then copied onto the featureClasses
        /// entry with the same qualified name; parsed classes with no matching entry are dropped.
        /// Returns null when the server wrote nothing.
        /// </summary>
        private FeatureSchemaCollection GetFeatureSchemas(string featureName)
        {
            FeatureSchemaCollection fsc = null;

            MemoryStream stream = new MemoryStream();
            featureSourceInfo.GetFeatureSchema(featureName, stream);

            ArrayList classList = new ArrayList();
            // An empty stream leaves fsc null and classList empty, so no properties are copied.
            if (stream.Length > 0)
            {
                fsc = FdoUtil.ReadSchema(stream, classList);
            }

            stream.Close();

            foreach (MisaLor.Studio.Feature.FeatureClass fc in classList)
            {
                foreach (MisaLor.Studio.Feature.FeatureClass temp in this.featureClasses)
                {
                    if (temp.QualifiedName == fc.QualifiedName)
                    {
                        // Replaces the list reference rather than merging, so the latest parse
                        // overwrites properties loaded earlier.
                        temp.FeatureProperties = fc.FeatureProperties;
                        break;
                    }
                }
            }

            return fsc;
        }

        /// <summary>
        /// Requests the schema from the server on every call instead of using cached properties.
        /// The qualified name is split into schema and class names, which index the returned
        /// collections.
        /// </summary>
        public ClassDefinition GetClassDefinition(string featureName)
        {
            ClassDefinition classDef = null;

            if (featureName != null && featureName.Trim().Length > 0)
            {
                string schemaName = FeatureClass.GetSchema(featureName);
                string className = FeatureClass.GetName(featureName);

                FeatureSchemaCollection schemas = GetFeatureSchemas(featureName);
                FeatureSchema schema = schemas[schemaName];
                ClassCollection classes = schema.Classes;

                classDef = classes[className];
            }

            return classDef;
        }

        //Get properties whose data types are listed in types
        public List<FeatureProperty> GetPropertiesInclusive(string featureClassName, FeatureDataType[] types)
        {
            List<FeatureProperty> featureProperties = new List<FeatureProperty>();

            // GetFeatureProperties loads the class's properties if needed; an unknown class name
            // gives an empty result.
            ArrayList properties = GetFeatureProperties(featureClassName);
            if (properties != null)
            {
                foreach (FeatureProperty featureProperty in properties)
                {
                    // Adds the property once for each entry in types that equals its data type, so
                    // a type listed twice adds the property twice.
                    foreach (FeatureDataType type in types)
                    {
                        if (featureProperty.DataType == type)
                        {
                            featureProperties.Add(featureProperty);
                        }
                    }
                }
            }
            // Orders the result by FeatureProperty's default comparison.
            featureProperties.Sort();

            return featureProperties;
        }

        //Get properties whose data types are NOT listed in types
        public List<FeatureProperty> GetPropertiesExclusive(string featureClassName, FeatureDataType[] types)
        {
            List<FeatureProperty> featureProperties = new List<FeatureProperty>();

            ArrayList properties = GetFeatureProperties(featureClassName);
            if (properties != null)
            {
                bool shouldAdd;
                foreach (FeatureProperty featureProperty in properties)
                {
                    shouldAdd = true;
                    // The first matching type is enough to exclude the property, so the inner loop
                    // stops there.
                    foreach (FeatureDataType type in types)
                    {
                        if (featureProperty.DataType == type)
                        {
                            shouldAdd = false;
                            break;
                        }
                    }
                    if (shouldAdd)
                    {
                        featureProperties.Add(featureProperty);
                    }
                }
            }
            featureProperties.Sort();

            return featureProperties;
        }

        //If extension exists, find the primary class and then return properties
        //whose data types are listed in types
        public List<FeatureProperty> GetPrimaryPropertiesInclusive(string featureClassName, FeatureDataType[] types)
        {
            List<FeatureProperty> featureProperties = new List<FeatureProperty>();

            // For the named class, looks for an extension whose Name equals the class's short name
            // and takes the properties of the primary class that the extension points to. If more
            // than one extension matches, the last match's result is kept.
            foreach (FeatureClass featureClass in this.featureClasses)
            {
                if (featureClass.QualifiedName == featureClassName)
                {
                    InitializeFeatureProperties(featureClass);

                    List<Extension> extensions = featureSource.GetExtensions();

                    foreach (Extension extension in extensions)
                    {
                        if (extension.Name == featureClass.Name)
                        {
                            string primaryFeatureClass = extension.FeatureClass;
                            featureProperties = GetPropertiesInclusive(primaryFeatureClass, types);
                        }
                    }
                    break;
                }
            }


            // Falls back to the class's own properties when no extension matched or the primary
            // class gave nothing. For example, with no extensions and types {Int32}, only the
            // class's Int32 properties are returned, sorted.
            if (featureProperties.Count == 0)
            {
                foreach (FeatureClass featureClass in this.featureClasses)
                {
                    if (featureClass.QualifiedName == featureClassName)
                    {
                        foreach (FeatureProperty featureProperty in featureClass.FeatureProperties)
                        {
                            foreach (FeatureDataType type in types)
                            {
                                if (featureProperty.DataType == type)
                                {
                                    featureProperties.Add(featureProperty);
                                }
                            }
                        }
                        break;
                    }
                }
                featureProperties.Sort();
            }

            return featureProperties;
        }

        //If extension exists, find the primary class and then return properties
        //whose data types are NOT listed in types
        public List<FeatureProperty> GetPrimaryPropertiesExclusive(string featureClassName, FeatureDataType[] types)
        {
            List<FeatureProperty> featureProperties = new List<FeatureProperty>();

            foreach (FeatureClass featureClass in this.featureClasses)
            {
                if (featureClass.QualifiedName == featureClassName)
                {
                    InitializeFeatureProperties(featureClass);

                    List<Extension> extensions = featureSource.GetExtensions();

                    // Uses the same extension matching as the inclusive version, but filters the
                    // primary class's properties through GetPropertiesExclusive.
                    foreach (Extension extension in extensions)
                    {
                        if (extension.Name == featureClass.Name)
                        {
                            string primaryFeatureClass = extension.FeatureClass;
                            featureProperties = GetPropertiesExclusive(primaryFeatureClass, types);
                        }
                    }
                }
            }

            // Mirrors the inclusive fallback, but keeps the class's own properties whose type
            // appears nowhere in types.
            if (featureProperties.Count == 0)
            {
                foreach (FeatureClass featureClass in this.featureClasses)
                {
                    if (featureClass.QualifiedName == featureClassName)
                    {
                        bool shouldAdd;
                        foreach (FeatureProperty featureProperty in featureClass.FeatureProperties)
                        {
                            shouldAdd = true;
                            foreach (FeatureDataType type in types)
                            {
                                if (featureProperty.DataType == type)
                                {
                                    shouldAdd = false;
                                    break;
                                }
                            }
                            if (shouldAdd)
                            {
                                featureProperties.Add(featureProperty);
                            }
                        }
                        break;
                    }
                }

                featureProperties.Sort();
            }

            return featureProperties;
        }

        /// <summary>
        /// Runs one aggregate expression under the alias "value" against the class with the given
        /// filter. It returns the parsed property set, or null when parsing fails or the set has no
        /// properties. A wait cursor is shown on the control's top-level window during the request.
        /// A web exception is reported through the site explorer and also gives null.
        /// </summary>
        public PropertySetType SelectAggregates(Control control, string featureClassName, string property, string filter)
        {
            // Change the current cursor to the default static wait cursor, which appears as an hourglass.
            control.TopLevelControl.Cursor = Cursors.WaitCursor;
            PropertySetType propSet = null;

            string[] aliases = new string[1];
            aliases[0] = "value";

            string[] expressions = new string[1];
            expressions[0] = property; // e.g. "MAX(MakeNumeric(Yr))";

            try
            {
                MemoryStream stream = new MemoryStream();
                featureSourceInfo.SelectAggregates(featureClassName, aliases, expressions, filter, stream);
                // Rewinds the stream so the parser reads from the start of what the server wrote.
                stream.Position = 0;

                try
                {
                    propSet = PropertySetType.Parse(stream);
                    stream.Close();
                }
                catch (Exception)
                {
                    // Parse failures are swallowed and treated as having no result.
                    propSet = null;
                }

                if (propSet != null)
                {
                    // A set with no property collection is treated like a failed parse, so callers
                    // only need to check for null.
                    if ((propSet.Properties == null) || (propSet.Properties.PropertyCollection == null))
                    {
                        propSet = null;
                    }
                }
            }
            catch (System.Net.WebException exc)
            {
                MisaLorStudio.GetInstance().SiteExplorer.HandleError(control, exc);
            }

            control.TopLevelControl.Cursor = Cursors.Arrow;

            return propSet;
        }

        /// <summary>
        /// Runs several aggregate expressions with no filter and converts each returned value to
        /// double using the invariant culture; a value that doesn't parse becomes 0. For example,
        /// "12.5" gives 12.5 and "abc" gives 0. Values keep the order in which the server returns
        /// the properties. Exceptions from the request or the parser reach the caller.
        /// </summary>
        public List<double> SelectAggregates(string featureClassName, string[] aliases, string[] expressions)
        {
            PropertySetType propSet = null;
            List<double> propertyValues = new List<double>();

                MemoryStream stream = new MemoryStream();

                featureSourceInfo.SelectAggregates(featureClassName, aliases, expressions, null, stream); 

                // The server leaves the position at the end of what it wrote, so the stream is
                // rewound before parsing.
                stream.Position = 0;

                propSet = PropertySetType.Parse(stream);
                stream.Close();

            for (int i = 0, n = propSet.Properties.PropertyCollection.Length; i < n; i++)
            {
                PropertyType property = propSet.Properties.PropertyCollection[i].Property;

                double convertedValue;
                if (double.TryParse(property.Value,
                                    NumberStyles.Float,
                                    NumberFormatInfo.InvariantInfo,
                                    out convertedValue) == true)
                {
                    propertyValues.Add(convertedValue);
                }
                else
                {
                    propertyValues.Add(0);
                }
            }

            return propertyValues;
        }

        /// <summary>
        /// Selects the given properties of every feature in the class, with no filter, and returns
        /// the stream rewound to its start. The caller owns the returned stream and must dispose of
        /// it.
        /// </summary>
        public Stream SelectAll(string featureClassName, string[] propertyNames)
        {
            MemoryStream stream = new MemoryStream();
            try
            {
                featureSourceInfo.SelectFeature(propertyNames, featureClassName, null, null, string.Empty, stream); 
                stream.Position = 0;
            }
            catch (System.Net.WebException exc)
            {
                // The error is reported, and the stream is still returned as it stands rather than
                // null.
                MisaLorStudio.GetInstance().SiteExplorer.HandleError(null, exc);
            }

            return stream;
        }

        // Helper function for Feature Source
        public static bool IsNumericalProperty(FeatureProperty property)
        {
            // Covers Byte, Int16, Int32, Int64, Single, Double and Decimal; every other data type
            // returns false.
            return (property.DataType == FeatureDataType.DataType_Int32 ||
                property.DataType == FeatureDataType.DataType_Single ||
                property.DataType == FeatureDataType.DataType_Double ||
                property.DataType == FeatureDataType.DataType_Decimal ||
                property.DataType == FeatureDataType.DataType_Int64 ||
                property.DataType == FeatureDataType.DataType_Int16 ||
                property.DataType == FeatureDataType.DataType_Byte);
        }
    }
}
