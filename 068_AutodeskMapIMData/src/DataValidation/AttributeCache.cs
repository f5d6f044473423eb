using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;
using JetBrains.Annotations;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Data.DataValidation
{
    /// <summary>
    /// Provides methods for caching <see cref="Attribute"/> objects reading from
    /// a <see cref="Autodesk.Map.IM.Data.Provider.Connection"/>.
    /// </summary>
    public static class AttributeCache
    {
        /// <summary>
        /// Keyed weakly by connection, so a connection that is collected takes its table and
        /// attribute maps with it.
        /// </summary>
        private static readonly WeakReferenceHashMap<Provider.Connection, HashMap<string, HashMap<string, Attribute>>> attributeCache = new WeakReferenceHashMap<Provider.Connection, HashMap<string, HashMap<string, Attribute>>>();
        private static readonly object attributeCacheLock = new object();

        /// <summary>
        /// Maps a type and property name to the table and attribute named on the property; it holds
        /// no connection, so one entry serves every connection.
        /// </summary>
        private static readonly HashMap<Type, HashMap<string, KeyValuePair<string, string>>> tableAttributeCache = new HashMap<Type, HashMap<string, KeyValuePair<string, string>>>();
        private static readonly object tableAttributeCacheLock = new object();

        /// <summary>
        /// Provides a cache which helps to load <see cref="Attribute">attributes</see> only once from a
        /// <see cref="TBConnection"/> and references them later instead of reloading them. 
        /// </summary>
        /// <param name="connection">The connection to get the attributes from.</param>
        /// <param name="tableName">The table to get the attribute from.</param>
        /// <param name="attributeName">The name of the attribute to get.</param>
        /// <returns></returns>
        /// <exception cref="AttributeNotFoundException">Is thrown if the desired table or attribute cannot be found.</exception>
        [NotNull]
        public static Attribute GetAttribute([NotNull] Provider.Connection connection, [NotNull] string tableName, [NotNull] string attributeName)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            if (tableName == null)
            {
                throw new ArgumentNullException("tableName");
            }
            if (attributeName == null)
            {
                throw new ArgumentNullException("attributeName");
            }

            Attribute attribute;

            // One lock guards all three levels of the map, so lookups on different connections
            // also run one after the other.
            lock (attributeCacheLock)
            {
                if (!attributeCache.TryGetValue(connection, out HashMap<string, HashMap<string, Attribute>> tableMap))
                {
                    tableMap = new HashMap<string, HashMap<string, Attribute>>();

                    // Only a TBConnection raises MetaTablesCleared; for other connections the
                    // cached attributes are never dropped while the connection lives.
                    if (connection is TBConnection)
                    {
                        // Normally we would unsubscribe this handler if the connection is disposed.
                        // However, the weak hashmap will clean up the collections itself if the connection is disposed
                        // because they are only referenced by their weak references.
                        // In this case the cleanup will spawn all the attribute maps to be cleaned up, too.
                        ((TBConnection)connection).MetaTablesCleared += connection_MetaTablesCleared;
                    }

                    attributeCache.Add(connection, tableMap);
                }

                if (!tableMap.TryGetValue(tableName, out HashMap<string, Attribute> attributeMap))
                {
                    attributeMap = new HashMap<string, Attribute>();
                    tableMap.Add(tableName, attributeMap);
                }

                // A failed lookup throws before the add below, so misses are never cached and are
                // retried on each call.
                if (!attributeMap.TryGetValue(attributeName, out attribute))
                {
                    if (connection is TBConnection)
                    {
                        // Feature classes are tried first; metadata tables that are not feature
                        // classes fall through to the direct table read.
                        FeatureClass clazz = ((TBConnection)connection).FeatureClasses[tableName];
                        if (clazz != null)
                        {
                            attribute = clazz.Attributes[attributeName];
                        }
                    }

                    if (null == attribute)
                    {
                        // Try to load the metadata table attributes directly from the database...
                        DBTable table = new DBTable(connection, tableName);
                        attribute = table.Attributes[attributeName];
                    }

                    // A second table object is built only to tell a missing table apart from a
                    // missing attribute in the exception.
                    if (null == attribute)
                    {
                        // Look if the table does even exist...
                        var dbTable = new DBTable(connection, tableName);
                        if (!dbTable.Exists())
                        {
                            throw new TableNotFoundException(tableName);
                        }
                        else
                        {
                            throw new AttributeNotFoundException(tableName, attributeName);
                        }
                    }

                    attributeMap.Add(attributeName, attribute);
                }
            }

            return attribute;
        }


        /// <summary>
        /// Returns the <see cref="Attribute"/> referenced by the given <paramref name="propertyName"/> for
        /// the given <paramref name="type"/>. The type is expected to be decorated accordingly.
        /// </summary>
        /// <param name="connection">The connection to get the attributes from.</param>
        /// <param name="type">The type to get the attribute for.</param>
        /// <param name="propertyName">The name of the property to get the attribute for.</param>
        /// <returns></returns>
        /// <exception cref="AttributeNotFoundException">Is thrown if the desired table or attribute cannot be found.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Is thrown if the given <paramref name="type"/> or
        /// <paramref name="propertyName"/> doesn't reference a valid member for <see cref="Attribute"/> caching.</exception>
        [NotNull]
        public static Attribute GetAttribute([NotNull] this Provider.Connection connection, [NotNull] Type type, [NotNull] string propertyName)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            if (propertyName == null)
            {
                throw new ArgumentNullException("propertyName");
            }

            KeyValuePair<string, string> reference;
            lock (tableAttributeCacheLock)
            {
                if (!tableAttributeCache.TryGetValue(type, out HashMap<string, KeyValuePair<string, string>> typeMap))
                {
                    typeMap = new HashMap<string, KeyValuePair<string, string>>();
                    tableAttributeCache.Add(type, typeMap);
                }

                if (!typeMap.TryGetValue(propertyName, out reference))
                {
                    // Only public instance properties are found by this overload.
                    PropertyInfo property = type.GetProperty(propertyName);
                    if (null == property)
                    {
                        throw new ArgumentOutOfRangeException("propertyName", string.Format("The type {0} doesn't contain a property called {1}.", type.FullName, propertyName));
                    }

                    var ruleAttributes = property.GetCustomAttributes(typeof(AttributeValidationRuleAttribute), true);
                    if (ruleAttributes.Length == 0)
                    {
                        throw new ArgumentOutOfRangeException("propertyName", string.Format("The property {0} on the type {1} is expected to have a custom attribute of type {2}.", propertyName, type.FullName, typeof(AttributeValidationRuleAttribute).FullName));
                    }

                    // AllowMultiple is false on the rule attribute, so the first entry is the only
                    // one.
                    AttributeValidationRuleAttribute rule = (AttributeValidationRuleAttribute)ruleAttributes[0];
                    reference = new KeyValuePair<string, string>(rule.TableName, rule.AttributeName);
                    typeMap.Add(propertyName, reference);
                }
            }

            // Called outside the type lock; this overload takes the attribute lock itself.
            return GetAttribute(connection, reference.Key, reference.Value);
        }

        /// <summary>
        /// Drops this connection's cached attributes so they are reloaded from the fresh metadata
        /// on next use.
        /// </summary>
        private static void connection_MetaTablesCleared(object sender, EventArgs e)
        {
            TBConnection connection = (TBConnection)sender;
            lock (attributeCacheLock)
            {
                // All referenced table attributes are cleared...

                // The weak hashmap will clean up the collections itself if the connection is disposed
                // because they are only referenced by their weak references.
                // However, we need to unsubscribe the event...
                connection.MetaTablesCleared -= connection_MetaTablesCleared;

                if (attributeCache.ContainsKey(connection))
                {
                    attributeCache.Remove(connection);
                }

                // The attribute lock is taken before the type lock here; taking them in the
                // opposite order anywhere else could deadlock.
                lock (tableAttributeCacheLock)
                {
                    // Clears the type map for every connection, although it holds only table and
                    // attribute names.
                    tableAttributeCache.Clear();
                }
            }
        }
    }
}
