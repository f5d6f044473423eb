using System;
using Autodesk.Map.IM.Update.Xml;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.ImportExport.Exceptions;
using Autodesk.Map.IM.Collections.Generic;

namespace Autodesk.Map.IM.ImportExport
{
    /// <summary>
    /// Dictionary handler for Topobase exports.
    /// </summary>
    public class DictionaryHandler : AbstractHandler
    {
        /// <summary>
        /// Caches whether the document has a TB_DICTIONARY table; null means not yet checked, so
        /// the table lookup happens at most once per handler.
        /// </summary>
        private bool? dictionaryInfoAvailable;

        internal DictionaryHandler(ExportRootNodeHandler rootHandler)
            : base(rootHandler)
        {
        }

        #region IExtendedDocumentHandler Members

        /// <summary>
        /// <see cref="IExtendedDocumentHandler.InformationAvailable"/>
        /// </summary>
        public override bool InformationAvailable
        {
            get
            {
                // Computed lazily on first access because the table handler is itself created
                // lazily by the root handler.
                if (!dictionaryInfoAvailable.HasValue)
                {
                    TableHandler tableHandler = RootHandler.TableHandler;
                    dictionaryInfoAvailable = tableHandler.ContainsTable("TB_DICTIONARY");
                }

                return dictionaryInfoAvailable.Value;
            }
        }

        #endregion IExtendedDocumentHandler Members

        /// <summary>
        /// Verifies if the source document contains an entry for a given XML foreign key.
        /// </summary>
        /// <param name="xmlForeignKeyNode">
        /// The xml foreign key node
        /// </param>
        /// <returns>
        /// true, if the source document internally references a database dictionary entry
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Parameter xmlForeignKeyNode was null.
        /// </exception>
        /// <exception cref="InvalidImportExportMetaInformationException">
        /// The foreign key does not contain a valid long value
        /// </exception>
        /// <exception cref="DuplicateRowException">
        /// The TB_DICTIONARY table contains more than one row matching the foreign key
        /// </exception>
        public bool ContainsDictionaryEntry(CellNode xmlForeignKeyNode)
        {
            if (xmlForeignKeyNode == null)
            {
                throw new ArgumentNullException("xmlForeignKeyNode");
            }

            // Without a TB_DICTIONARY table no key can be resolved, so the answer is false rather
            // than an exception.
            if (!InformationAvailable)
            {
                return false;
            }

            string fClassName;
            // The row lookup still throws for a null cell, a non-integer key or duplicate
            // dictionary rows; only "not found" yields false.
            RowNode xmlDictEntry = GetXmlDictionaryRow(xmlForeignKeyNode, out fClassName);
            return xmlDictEntry != null;
        }

        /// <summary>
        /// Gets the feature class definition of the target feature class
        /// </summary>
        /// <param name="xmlForeignKeyNode">The XML foreign key node.</param>
        /// <returns>the feature class or null, if the feature class with the given name does not exist.</returns>
        /// <exception cref="ArgumentNullException">
        /// xmlForeignKeyNode
        /// </exception>
        /// <exception cref="InvalidImportExportMetaInformationException">
        /// The foreign key does not contain a valid long value; The dictionary contains an invalid entry for the foreign key
        /// </exception>
        public FeatureClass GetFeatureClass(CellNode xmlForeignKeyNode)
        {
            if (xmlForeignKeyNode == null)
            {
                throw new ArgumentNullException("xmlForeignKeyNode");
            }

            // Empty and null names both mean there is no usable dictionary entry, so no feature
            // class is looked up.
            string featureClassName = GetFeatureClassName(xmlForeignKeyNode);
            if (string.IsNullOrEmpty(featureClassName))
            {
                return null;
            }

            TBConnection tbConnection = RootHandler.TBConnection;
            // Feature class names are looked up in upper case, so a dictionary entry such as
            // "road" resolves to the class "ROAD".
            return tbConnection.FeatureClasses[featureClassName.ToUpperInvariant()];
        }

        /// <summary>
        /// Gets the feature class definition of the target feature class
        /// </summary>
        /// <param name="xmlForeignKey">The XML foreign key.</param>
        /// <returns>the feature class or null, if the feature class with the given name does not exist.</returns>
        /// <exception cref="ArgumentNullException">
        /// xmlForeignKeyNode
        /// </exception>
        /// <exception cref="InvalidImportExportMetaInformationException">
        /// The foreign key does not contain a valid long value; The dictionary contains an invalid entry for the foreign key
        /// </exception>
        public FeatureClass GetFeatureClass(long xmlForeignKey)
        {
            string featureClassName = GetFeatureClassName(xmlForeignKey);
            if (string.IsNullOrEmpty(featureClassName))
            {
                return null;
            }

            TBConnection tbConnection = RootHandler.TBConnection;
            // Same upper-case lookup as the node overload, so both overloads resolve a name the
            // same way.
            return tbConnection.FeatureClasses[featureClassName.ToUpperInvariant()];
        }

        /// <summary>
        /// Gets the name of the feature class of the target feature class. The value is read from
        /// the xml foreign key and a dictionary entry, if provided.
        /// </summary>
        /// <param name="xmlForeignKeyNode">The XML foreign key.</param>
        /// <returns>the name of the feature class or null, if the dictionary does not contain an entry
        /// for the foreign key</returns>
        /// <exception cref="ArgumentNullException">
        /// xmlForeignKeyNode
        /// </exception>
        /// <exception cref="InvalidImportExportMetaInformationException">
        /// The foreign key does not contain a valid long value; The dictionary contains an invalid entry for the foreign key
        /// </exception>
        public string GetFeatureClassName(CellNode xmlForeignKeyNode)
        {
            if (xmlForeignKeyNode == null)
            {
                throw new ArgumentNullException("xmlForeignKeyNode");
            }

            // Unlike ContainsDictionaryEntry, the null check comes first, so a null node throws
            // even when the document has no dictionary.
            if (!InformationAvailable)
            {
                return null;
            }

            string fClassName;
            RowNode xmlDictEntry = GetXmlDictionaryRow(xmlForeignKeyNode, out fClassName);
            // A key with no dictionary row returns null, the same result as a document without a
            // dictionary.
            if (xmlDictEntry == null)
            {
                return null;
            }

            return fClassName;
        }

        /// <summary>
        /// Gets the name of the feature class of the target feature class. The value is read from
        /// the xml foreign key and a dictionary entry, if provided.
        /// </summary>
        /// <param name="xmlForeignKey">The XML foreign key.</param>
        /// <returns>
        /// the name of the feature class or null, if the dictionary does not contain an entry
        /// for the foreign key
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// xmlForeignKeyNode
        /// </exception>
        /// <exception cref="InvalidImportExportMetaInformationException">
        /// The foreign key does not contain a valid long value; The dictionary contains an invalid entry for the foreign key
        /// </exception>
        public string GetFeatureClassName(long xmlForeignKey)
        {
            if (!InformationAvailable)
            {
                return null;
            }

            string fClassName;
            RowNode xmlDictEntry = GetXmlDictionaryRow(xmlForeignKey, out fClassName);
            if (xmlDictEntry == null)
            {
                return null;
            }

            return fClassName;
        }

        /// <summary>
        /// Gets the XML dictionary row and the feature class name for the given foreign key node.
        /// </summary>
        /// <param name="xmlForeignKeyNode">The XML foreign key node.</param>
        /// <param name="fClassName">Name of the f class.</param>
        /// <returns>the dictionary row matching the foreign key or null, if the TB_DICTIONARY table contains no matching row</returns>
        /// <exception cref="InvalidImportExportMetaInformationException">
        /// the xml foreign key is not a valid integer number; the TB_DICTIONARY table contains
        /// more than one row matching the foreign key; the TB_DICTIONARY table contains
        /// an invalid F_CLASS_NAME attribute for the foreign key
        /// </exception>
        private RowNode GetXmlDictionaryRow(CellNode xmlForeignKeyNode, out string fClassName)
        {
            fClassName = null;
            TableHandler tableHandler = RootHandler.TableHandler;

            // A null-valued key cell is reported as an invalid key rather than treated as "no
            // entry".
            if (tableHandler.IsNullValueCell(xmlForeignKeyNode))
            {
                throw new InvalidKeyException("TB_DICTIONARY");
            }

            long xmlKey;
            try
            {
                object xmlValue = xmlForeignKeyNode.Value;
                // Convert.ToInt64 accepts any convertible value, so the string "42" and the double
                // 42.0 both become 42; values outside the long range overflow.
                xmlKey = Convert.ToInt64(xmlValue);
            }
            catch (OverflowException)
            {
                throw new InvalidKeyException("TB_DICTIONARY");
            }
            catch (InvalidCastException)
            {
                throw new InvalidKeyException("TB_DICTIONARY");
            }
            catch (FormatException)
            {
                throw new InvalidKeyException("TB_DICTIONARY");
            }

            // The parsed key goes through the same lookup as the long overload, so both overloads
            // share one duplicate and name check.
            return GetXmlDictionaryRow(xmlKey, out fClassName);
        }

        /// <summary>
        /// Gets the XML dictionary row and the feature class name for the given foreign key.
        /// </summary>
        /// <param name="xmlKey">The xml key.</param>
        /// <param name="fClassName">Name of the f class.</param>
        /// <returns>
        /// the dictionary row matching the foreign key or null, if the TB_DICTIONARY table contains no matching row
        /// </returns>
        /// <exception cref="InvalidImportExportMetaInformationException">
        /// the foreign key is not a valid integer number; the TB_DICTIONARY table contains
        /// more than one row matching the foreign key; the TB_DICTIONARY table contains
        /// an invalid F_CLASS_NAME attribute for the foreign key
        /// </exception>
        private RowNode GetXmlDictionaryRow(long xmlKey, out string fClassName)
        {
            // Stays null when no row matches, which callers read as "no dictionary entry".
            fClassName = null;
            RowNode xmlDictEntry = null;
            bool foundFirst = false;
            TableHandler tableHandler = RootHandler.TableHandler;

            foreach (RowNode rowNode in tableHandler.GetRows("TB_DICTIONARY", "F_CLASS_ID", xmlKey))
            {
                // The key must match at most one row; a second match throws instead of picking one
                // of the two.
                if (foundFirst)
                {
                    throw new DuplicateRowException("TB_DICTIONARY");
                }
                foundFirst = true;

                CellNode classNameValueCell = tableHandler.GetRowAttribute(rowNode, "F_CLASS_NAME");

                object classNameValue = classNameValueCell.Value;
                // A null value, DBNull or an empty string are all rejected as an invalid
                // F_CLASS_NAME.
                if (classNameValue == null)
                {
                    throw new InvalidAttributeValueException("TB_DICTIONARY", "F_CLASS_NAME");
                }
                else if (classNameValue is DBNull)
                {
                    throw new InvalidAttributeValueException("TB_DICTIONARY", "F_CLASS_NAME");
                }
                else if (classNameValue is string)
                {
                    fClassName = (string)classNameValue;
                    if (fClassName.Length == 0)
                    {
                        throw new InvalidAttributeValueException("TB_DICTIONARY", "F_CLASS_NAME");
                    }
                }
                else
                {
                    try
                    {
                        // Non-string values are accepted through their string form; a number 7
                        // would yield the class name "7".
                        fClassName = Convert.ToString(classNameValue);
                    }
                    catch (InvalidCastException)
                    {
                        throw new InvalidAttributeValueException("TB_DICTIONARY", "F_CLASS_NAME");
                    }
                }
                xmlDictEntry = rowNode;
            }
            return xmlDictEntry;
        }
    }
}
