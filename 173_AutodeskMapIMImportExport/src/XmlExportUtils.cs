using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.ImportExport.Exceptions;

namespace Autodesk.Map.IM.ImportExport
{
    /// <summary>
    /// A class containing static utility methods used for export via Topobase XML Format.
    /// </summary>
    public sealed class XmlExportUtils
    {
        /// <summary>
        /// Guards the one-time read of the assembly file version in GetXmlExportVersion, so that
        /// concurrent first callers read the attribute only once.
        /// </summary>
        private static object lockObject = new object();
        /// <summary>
        /// Set to true only after xmlExportVersion has been assigned, so a reader that sees true
        /// outside the lock gets the stored version string.
        /// </summary>
        private static bool exportVersionAvailable = false;
        private static string xmlExportVersion = null;



        /// <summary>
        /// Exports a specific <see cref="Feature"/> and adds its XML representation to the passed
        /// <see cref="XmlTopobaseWriter.TopobaseXmlDocument"/> instance. The Feature is passed with its children, domain values and relation entries.
        /// </summary>
        /// <param name="feature">The <see cref="Feature"/> to export.</param>
        /// <param name="exportWriter">An <see cref="XmlTopobaseWriter&lt;T&gt;"/> instance used to collect all data
        /// that should be exported in Topobase XML format.</param>
        /// <typeparam name="T">The type of the root node to use. Must be a <see cref="IExportRootNode"/> compatible type and needs a default constructor.</typeparam>
        public static void ExportFeature<T>(Feature feature, XmlTopobaseWriter<T> exportWriter)
            where T : class, IExportRootNode, new()
        {
            // A null callback means every child feature, domain value and relation of the feature
            // is written.
            ExportFeature(feature, exportWriter, null);
        }

        /// <summary>
        /// Exports a specific <see cref="Feature"/> and adds its XML representation to the passed
        /// <see cref="XmlTopobaseWriter&lt;T&gt;"/> instance. The Feature is passed with its children, domain values and relation entries.
        /// </summary>
        /// <param name="feature">The <see cref="Feature"/> to export.</param>
        /// <param name="exportWriter">An <see cref="XmlTopobaseWriter&lt;T&gt;"/> instance used to collect all data
        /// that should be exported in Topobase XML format.</param>
        /// <param name="exportCallback">An optional callback handler. If available, it will be called for every exported child feature,
        /// for every DomainValue and Relation. If null, all children, all DomainValues and
        /// all Relations of the passed feature will be written to the exporterWriter.</param>
        /// <typeparam name="T">The type of the root node to use. Must be a <see cref="IExportRootNode"/> compatible type and needs a default constructor.</typeparam>
        public static void ExportFeature<T>(Feature feature, XmlTopobaseWriter<T> exportWriter, IExportCallbackHandler exportCallback)
            where T : class, IExportRootNode, new()
        {
            if (feature == null)
            {
                throw new ArgumentNullException("feature");
            }
            if (exportWriter == null)
            {
                throw new ArgumentNullException("exportWriter");
            }

            FeatureClass featureClass = feature.FeatureClass;
            TBConnection connection = featureClass.Connection;
            // The writer queries and resolves metadata through its own connection, so a feature
            // from another connection would mix rows of two databases in one document.
            if (!connection.Equals(exportWriter.TBConnection))
            {
                throw new ArgumentException("The TBConnection instances of the parameters passed are not equal");
            }

            // One set is shared across the whole recursive walk, so a feature reached again
            // through a parent-child cycle, or from two parents, is written only once.
            Autodesk.Map.IM.Collections.Generic.HashSet<long> exportedFeatureIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
            ExportFeature(feature, exportWriter, exportCallback, exportedFeatureIds);
        }

        /// <summary>
        /// Exports all <see cref="Data.DomainEntry"/> referenced by passed feature into the <see cref="XmlTopobaseWriter&lt;T&gt;.TopobaseXmlDocument"/> instance of the passed 
        /// <see cref="XmlTopobaseWriter&lt;T&gt;"/>. If the default domain entry attribute field in the parent relation contains <code>null</code> or
        /// <see cref="DBNull"/> for a given relation, no domain value entry is exported for the relation. 
        /// </summary>
        /// <param name="feature">The <see cref="Feature"/> for which all domain value entries should be exported.</param>
        /// <param name="exportWriter">An <see cref="XmlTopobaseWriter&lt;T&gt;"/> instance used to collect all data
        /// that should be exported in Topobase XML format.</param>
        /// <typeparam name="T">The type of the root node to use. Must be a <see cref="IExportRootNode"/> compatible type and needs a default constructor.</typeparam>
        public static void ExportDomainValues<T>(Feature feature, XmlTopobaseWriter<T> exportWriter)
            where T : class, IExportRootNode, new()
        {
            // A null callback means every domain entry the feature references is written.
            ExportDomainValues(feature, exportWriter, null);
        }

        /// <summary>
        /// Exports all <see cref="Data.DomainEntry"/> referenced by passed feature into the <see cref="XmlTopobaseWriter&lt;T&gt;.TopobaseXmlDocument"/> instance of the passed 
        /// <see cref="XmlTopobaseWriter&lt;T&gt;"/>. If the default domain entry attribute field in the parent relation contains <code>null</code> or
        /// <see cref="DBNull"/> for a given relation, no domain value entry is exported for the relation. 
        /// </summary>
        /// <param name="feature">The <see cref="Feature"/> for which all domain value entries should be exported.</param>
        /// <param name="exportWriter">An <see cref="XmlTopobaseWriter&lt;T&gt;"/> instance used to collect all data
        /// that should be exported in Topobase XML format.</param>
        /// <param name="exportCallback">An optional callback handler. If available, it will be called for every exported
        /// <see cref="DomainEntry"/>. If null, all all domain values (referenced by the given feature) will be written to the exporterWriter.</param>
        /// <typeparam name="T">The type of the root node to use. Must be a <see cref="IExportRootNode"/> compatible type and needs a default constructor.</typeparam>
        public static void ExportDomainValues<T>(Feature feature, XmlTopobaseWriter<T> exportWriter, IExportCallbackHandler exportCallback)
            where T : class, IExportRootNode, new()
        {
            if (feature == null)
            {
                throw new ArgumentNullException("feature");
            }
            if (exportWriter == null)
            {
                throw new ArgumentNullException("exportWriter");
            }

            FeatureClass featureClass = feature.FeatureClass;
            TBConnection connection = featureClass.Connection;
            // The domain lookup below runs its SQL on the feature's connection and adds the
            // entries to the writer, so both must be the same connection.
            if (!connection.Equals(exportWriter.TBConnection))
            {
                throw new ArgumentException("The TBConnection instances of the parameters passed are not equal");
            }

            // Evaluated once so the loop only asks the handler when one was passed.
            bool callback = exportCallback != null;
            foreach (Relation relation in featureClass.ParentRelations)
            {
                Domain domain = relation.ParentDomain;
                // Only parent relations that point to a domain table count here; a parent table
                // that is also a feature class is a real feature relation and is left to
                // ExportRelations.
                if (domain != null && connection.FeatureClasses[relation.ParentTableName] == null)
                {
                    string childAttributeName = relation.ChildColumnName;
                    Autodesk.Map.IM.Data.Attribute childAttribute = feature.Attributes[childAttributeName];
                    // A missing attribute, a null or a DBNull value means the feature does not
                    // reference any domain entry through this relation, so no query is issued.
                    if (null != childAttribute && childAttribute.Value != null && !(childAttribute.Value is DBNull))
                    {
                        // The domain and column names come from relation metadata and are
                        // formatted into the SQL text; only the referenced value is bound as a
                        // parameter.
                        string sql = string.Format("SELECT ID FROM {0} WHERE {1} = :domainReference", domain.Name,
                            relation.ParentColumnName);
                        using (Command domainCmd = new Command(sql, connection))
                        {
                            // The parameter uses the child attribute's own database type, so the
                            // comparison with the parent column is made on the stored type rather
                            // than on a string.
                            domainCmd.Parameters.Add(new DataParameter("domainReference", childAttribute.DbDataType, childAttribute.Value, ParameterDirection.Input));
                            using (DataReader domainSet = domainCmd.ExecuteReader())
                            {
                                // Every matching row is offered; when the parent column is not
                                // unique, several domain entries can be written for one reference.
                                while (domainSet.Read())
                                {
                                    long id = domainSet.GetInt64(0);
                                    // The ID read from the domain table is resolved through the
                                    // domain's entry cache, which supplies the object handed to
                                    // the callback and the writer.
                                    DomainEntry entry = domain.Entries[id];
                                    if (!callback || exportCallback.IncludeDomainValue(feature, domain, entry))
                                    {
                                        exportWriter.AddDomainValue(domain, entry);
                                    }
                                }
                                // Closing here is redundant with the using block and harmless; the
                                // reader is disposed either way.
                                domainSet.Close();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Exports all <see cref="Data.Relation"/> referencing the    passed feature into the <see cref="XmlTopobaseWriter&lt;T&gt;.TopobaseXmlDocument"/> instance of the passed 
        /// <see cref="XmlTopobaseWriter&lt;T&gt;"/>.
        /// </summary>
        /// <param name="feature">The <see cref="Feature"/> for which all relations should be exported.</param>
        /// <param name="exportWriter">An <see cref="XmlTopobaseWriter&lt;T&gt;"/> instance used to collect all data
        /// that should be exported in Topobase XML format.</param>
        /// <param name="exportCallback">An optional callback handler. If available, it will be called for every exported
        /// <see cref="Relation"/>. If null, all relations referencing the passed feature will be written to the exporterWriter.</param>
        /// <typeparam name="T">The type of the root node to use. Must be a <see cref="IExportRootNode"/> compatible type and needs a default constructor.</typeparam>
        public static void ExportRelations<T>(Feature feature, XmlTopobaseWriter<T> exportWriter, IExportCallbackHandler exportCallback)
            where T : class, IExportRootNode, new()
        {
            if (feature == null)
            {
                throw new ArgumentNullException("feature");
            }
            if (exportWriter == null)
            {
                throw new ArgumentNullException("exportWriter");
            }

            FeatureClass featureClass = feature.FeatureClass;
            TBConnection connection = featureClass.Connection;
            if (!connection.Equals(exportWriter.TBConnection))
            {
                throw new ArgumentException("The TBConnection instances of the parameters passed are not equal");
            }

            // Child relations are collected first, then parent relations, so a relation seen from
            // both sides is offered to the callback twice and added once per side.
            bool callback = exportCallback != null;
            List<Relation> relations = new List<Relation>();
            // A feature class without child or parent relations may report null instead of an
            // empty collection, so both are checked.
            if (featureClass.ChildRelations != null)
            {
                foreach (Relation childRelation in featureClass.ChildRelations)
                {
                    if (!callback || exportCallback.IncludeRelation(feature, childRelation))
                    {
                        relations.Add(childRelation);
                    }
                }
            }
            if (featureClass.ParentRelations != null)
            {
                foreach (Relation parentRelation in featureClass.ParentRelations)
                {
                    if (!callback || exportCallback.IncludeRelation(feature, parentRelation))
                    {
                        relations.Add(parentRelation);
                    }
                }
            }

            // All accepted relations go into one table export; an empty list still adds a relation
            // table to the writer.
            XmlRelationExport relationExport = new XmlRelationExport(connection, relations);
            exportWriter.AddTable(relationExport);
        }

        /// <summary>
        /// Recursive worker shared by the public overloads. Order per feature: mark it visited,
        /// write the feature, then its domain values, its relations and finally its accepted
        /// children, depth first.
        /// </summary>
        private static void ExportFeature<T>(Feature feature, XmlTopobaseWriter<T> exportWriter,
            IExportCallbackHandler exportCallback, Autodesk.Map.IM.Collections.Generic.HashSet<long> exportedFeatureIds)
            where T : class, IExportRootNode, new()
        {
            //Put current feature ID and check for occurrence so that we won't end in endless loops due to feature.getParent().getChild() etc.
            if (!exportedFeatureIds.Put(feature.FID))
            {
                // A feature already written is skipped before anything else, which also keeps the
                // walk from looping on cyclic parent-child links.
                return;
            }

            //Add the feature to the writer
            exportWriter.AddFeature(feature);

            //Export domain values
            ExportDomainValues(feature, exportWriter, exportCallback);
            //Export relations
            ExportRelations(feature, exportWriter, exportCallback);

            // The callback only decides whether a child is followed; a rejected child is not
            // visited, so its own children are not reached through it.
            bool callback = exportCallback != null;
            //Export children
            foreach (Feature child in feature.ChildFeatures)
            {
                if (!callback || exportCallback.IncludeChildFeature(feature, child))
                {
                    ExportFeature(child, exportWriter, exportCallback, exportedFeatureIds);
                }
            }
        }

        /// <summary>
        /// Gets all module code - version number pairs of the passed root node, where the entry is missing in the versions of the
        /// target connection or has a different version number there. The key is the <see cref="DMCodeNumber"/>
        /// of the module. The value is the <see cref="VersionNumber"/> stored in the target connection, or null if the module
        /// is missing there. If a module code occurs more than once among the mismatching entries, an
        /// <see cref="InvalidImportExportMetaInformationException"/> is thrown.
        /// </summary>
        /// <param name="rootNode">The <see cref="IExportRootNode"/> to export meta information from.</param>
        /// <param name="tbConnection">The target <see cref="TBConnection" /> which should be compared to the key value pairs of the
        /// module registry of the import root node.</param>
        /// <returns>A <see cref="IDictionary{TKey,TValue}"/> instance, which is empty if for no module code of <paramref name="tbConnection" /> a version
        /// missmatch occurred.</returns>
        public static IDictionary<DMCodeNumber, VersionNumber> GetMissingOrNotMatchingModuleCodes(IExportRootNode rootNode,
            TBConnection tbConnection)
        {
            if (rootNode == null)
            {
                throw new ArgumentNullException("rootNode");
            }
            // Empty when every module version in the file matches the target database.
            HashMap<DMCodeNumber, VersionNumber> result = new HashMap<DMCodeNumber, VersionNumber>();

            // The target connection is not checked for null; a null connection fails here with a
            // NullReferenceException.
            Versions connectionVersions = tbConnection.Versions;
            try
            {
                foreach (KeyValuePair<string, string> moduleRegistryEntry in rootNode.ModuleCodes)
                {
                    string moduleCode = moduleRegistryEntry.Key;
                    string version = moduleRegistryEntry.Value;
                    // Parsing happens before the lookup, so a malformed version string is reported
                    // even for a module the target database lacks.
                    VersionNumber fileVersion = new VersionNumber(version);

                    DMCodeNumber dmCode = new DMCodeNumber(moduleCode);
                    // Null means the module is not installed in the target database.
                    Data.Version targetVersion = connectionVersions[dmCode];

                    if (targetVersion == null)
                    {
                        // A module code that appears twice among the mismatching entries makes the
                        // meta information ambiguous, so the whole comparison is rejected instead
                        // of keeping either value.
                        if (result.ContainsKey(dmCode))
                        {
                            throw new InvalidImportExportMetaInformationException();
                        }
                        // A null value marks a missing module, unlike a mismatch, which stores the
                        // target's version.
                        result.Add(dmCode, null);
                    }
                    else if (!fileVersion.Equals(targetVersion.VersionNumber))
                    {
                        if (result.ContainsKey(dmCode))
                        {
                            throw new InvalidImportExportMetaInformationException();
                        }
                        // The stored value is the target database's version, not the file's. For
                        // example, file 2.1 against database 2.0 stores 2.0.
                        result.Add(dmCode, targetVersion.VersionNumber);
                    }
                }
            }
            catch (DataModelCodeMalformedException)
            {
                throw new InvalidImportExportMetaInformationException();
            }
            catch (VersionNumberMalformedException)
            {
                throw new InvalidImportExportMetaInformationException();
            }
            return result;
        }

        /// <summary>
        /// Gets the current version of the <see cref="Autodesk.Map.IM.ImportExport.XmlExportUtils"/> class used in the 
        /// Topobase Data Exchange Format. This version will also be stored in exported xml files.
        /// </summary>
        /// <returns>The current export version.</returns>
        public static string GetXmlExportVersion()
        {
            // Double-checked: the common path reads the cached value without taking the lock, and
            // the check is repeated inside the lock so only the first caller reads the attribute.
            if (!exportVersionAvailable)
            {
                lock (lockObject)
                {
                    if (!exportVersionAvailable)
                    {
                        //Get AssemblyVersion and make sure that it's not null
                        object[] attributes = typeof(XmlExportUtils).Assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
                        // Without the file version attribute there is no version to write into
                        // export files, so calling this is an error rather than returning null.
                        if (attributes == null || attributes.Length == 0)
                            throw new System.InvalidOperationException("Method must not be called, if no attribute of type AssemblyFileVersionAttribute " +
                                "is assigned to the assembly");
                        // The attribute can occur only once on an assembly, so the first element
                        // is the whole result.
                        AssemblyFileVersionAttribute attribute = (AssemblyFileVersionAttribute)attributes[0];
                        xmlExportVersion = attribute.Version;
                        exportVersionAvailable = true;
                    }
                }
            }
            return xmlExportVersion;
        }

        /// <summary>
        /// Gets all custom attributes of the passed <paramref name="rootNode"/> instance and adds them into a 
        /// <see cref="IDictionary&lt;K,V&gt;"/> instance, with the key being of type <see cref="Type"/> and the value being an <see cref="ICollection&lt;T&gt;"/>.
        /// The value collection consists of all attributes of the one and the same type.
        /// </summary>
        /// <param name="rootNode">The root node to get the custom attributes from.</param>
        /// <returns>A <see cref="IDictionary&lt;K,V&gt;"/> instance storing all custom attributes. Will never be null.</returns>
        public static IDictionary<Type, IList<object>> GetCustomAttributes(IExportRootNode rootNode)
        {
            if (rootNode == null)
            {
                throw new ArgumentNullException("rootNode");
            }

            IDictionary<Type, IList<object>> result = new Dictionary<Type, IList<object>>();
            // Inherited attributes are included, so attributes declared on a base root node class
            // count for the derived class as well.
            object[] customAttributes = rootNode.GetType().GetCustomAttributes(true);
            if (customAttributes != null && customAttributes.Length > 0)
            {
                foreach (object customAttribute in customAttributes)
                {
                    // Grouped by the attribute's exact runtime type, so a subclass of an attribute
                    // is listed under its own type, not under its base type.
                    Type key = customAttribute.GetType();
                    IList<object> customAttributesPerType;
                    if (!result.TryGetValue(key, out customAttributesPerType))
                    {
                        customAttributesPerType = new List<object>();
                        result.Add(key, customAttributesPerType);
                    }
                    customAttributesPerType.Add(customAttribute);
                }
            }
            return result;
        }

        /// <summary>
        /// Checks if the <see cref="IDictionary&lt;K,V&gt;"/> instance returned by <see cref="GetCustomAttributes"/> contains any
        /// attributes of <see cref="Type"/> <typeparamref name="U"/>.
        /// </summary>
        /// <typeparam name="U">The attribute type to check for.</typeparam>
        /// <param name="customAttributes">A <see cref="IDictionary&lt;K,V&gt;"/> instance retrieved from <see cref="GetCustomAttributes"/>, containing all custom attributes
        /// of a specified <see cref="IExportRootNode"/>.</param>
        /// <param name="attributes">A <see cref="ICollection&lt;T&gt;"/> of specified type containing all attributes that are in the given container.</param>
        /// <returns>Returns true, if there are attributes of required type. In this case the passed <see cref="ICollection&lt;T&gt;"/> instance is not null.
        /// False is returned if there are no attributes.</returns>
        public static bool HasAttributes<U>(IDictionary<Type, IList<object>> customAttributes, out ICollection<U> attributes) where U : System.Attribute
        {
            // The out collection is always created, so callers get an empty list instead of null
            // when nothing is found.
            attributes = new List<U>();
            IList<object> customAttributesPerType;
            // Lookup is by exact type; attributes that only derive from U are stored under their
            // own type and are not found here.
            if (customAttributes.TryGetValue(typeof(U), out customAttributesPerType))
            {
                if (customAttributesPerType != null)
                {
                    foreach (object attribute in customAttributesPerType)
                    {
                        // Entries that are not of type U are skipped instead of failing the cast.
                        U u = attribute as U;
                        if (u != null)
                        {
                            attributes.Add(u);
                        }
                    }
                }
            }
            return attributes.Count != 0;
        }

        /// <summary>
        /// Checks if the <see cref="IDictionary&lt;K,V&gt;"/> instance returned by <see cref="GetCustomAttributes"/> contains any
        /// attributes of <see cref="Type"/> <typeparamref name="U"/>.
        /// </summary>
        /// <typeparam name="U">The attribute type to check for.</typeparam>
        /// <param name="customAttributes">A <see cref="IDictionary&lt;K,V&gt;"/> instance retrieved from <see cref="GetCustomAttributes"/>, containing all custom attributes
        /// of a specified <see cref="IExportRootNode"/>.</param>
        /// <param name="attribute">The attribute instance returned from the internal collection. There will only be one occurrence, even if the collection contains more
        /// than one element.</param>
        /// <returns>Returns true, if there are attributes of required type. In this case the passed <see cref="U"/> instance is not null.
        /// False is returned if there are no attributes.</returns>
        public static bool HasAttribute<U>(IDictionary<Type, IList<object>> customAttributes, out U attribute) where U : System.Attribute
        {
            attribute = default(U);
            IList<object> customAttributesPerType;
            if (customAttributes.TryGetValue(typeof(U), out customAttributesPerType))
            {
                // Only the first stored attribute of the type is returned, even when several are
                // present.
                attribute = customAttributesPerType != null && customAttributesPerType.Count != 0 ? (customAttributesPerType[0] as U) : null;
                return attribute != null;
            }
            return false;
        }
    }
}
