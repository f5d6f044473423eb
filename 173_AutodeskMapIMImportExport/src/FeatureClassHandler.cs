using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using AcXml=Autodesk.Map.IM.Update.Xml;
using AcData=Autodesk.Map.IM.Data;
using AcImpEx = Autodesk.Map.IM.ImportExport;
using AcImpExEx = Autodesk.Map.IM.ImportExport.Exceptions;
using AcCollGen = Autodesk.Map.IM.Collections.Generic;

namespace Autodesk.Map.IM.ImportExport
{
    ///<summary>
    ///Provides methods to work with XML structure data, which contains information about FeatureClasses and Features.
    ///</summary>
    public class FeatureClassHandler : AbstractTableHandler<AcXml.FeatureClassNode>
    {
        /// <summary>
        /// Attribute name holding the xml feature id used for all row lookups.
        /// </summary>
        private const string FID = "FID";
        #region Constructor

        ///<summary>
        ///Constructor
        ///</summary>
        ///<param name="rootNodeHandler"></param>
        internal FeatureClassHandler(ExportRootNodeHandler rootNodeHandler) : base(rootNodeHandler)
        {
        }
        #endregion

        #region Methods

        ///<summary>
        ///Indexer to get an xml featureclass node from the root node with the given name.
        ///</summary>
        ///<param name="xmlFeatureClassNode"></param>
        ///<exception cref="ArgumentNullException">xmlFeatureClassNode is null</exception>
        ///<exception cref="ArgumentException">xmlFeatureClassNode is empty</exception>
        ///<returns>Returns the corresponding xml node</returns>
        public AcXml.FeatureClassNode this[string xmlFeatureClassNode]
        {
            get
            {
                if (null == xmlFeatureClassNode)
                {
                    throw new ArgumentNullException("xmlFeatureClassNode");
                }
                else if (0 == xmlFeatureClassNode.Length)
                {
                    throw new ArgumentException("Parameter must not be an empty string", "xmlFeatureClassNode");
                }
                else
                {
                    AcXml.FeatureClassNode featureClassNode;
                    if (ContainsStructureNode(xmlFeatureClassNode, out featureClassNode))
                    {
                        return featureClassNode;
                    }
                    else
                    {
                        // Null here means the xml has no such featureclass; callers turn that into
                        // TableNodeNotFoundException.
                        return null;
                    }
                }
            }
        }

        ///<summary>
        ///Returns true, if a featureclass with the given name exists.
        ///</summary>
        ///<param name="xmlFeatureClassName">The name of the featureclass to be checked.</param>
        ///<returns>true, if the featureclass exists.</returns>
        ///<exception cref="ArgumentNullException">xmlFeatureClassName is null</exception>
        ///<exception cref="ArgumentException">xmlFeatureClassName is empty</exception>
        public bool ContainsFeatureClass(string xmlFeatureClassName)
        {
            if (null == xmlFeatureClassName)
            {
                throw new ArgumentNullException("xmlFeatureClassName");
            }
            else if (0 == xmlFeatureClassName.Length)
            {
                throw new ArgumentException("Parameter must not be an empty string", "xmlFeatureClassName");
            }
            return null != this[xmlFeatureClassName];
        }

        ///<summary>
        ///Trys to find the actual featureclass corresponding to the featureclass in the xml.
        ///</summary>
        ///<param name="xmlFeatureClassName">The name of the featureclass as defined in the xml.</param>
        ///<exception cref="ArgumentNullException">xmlFeatureClassName is null</exception>
        ///<exception cref="ArgumentException">xmlFeatureClassName is empty</exception>
        ///<exception cref="ImportExport.TableNodeNotFoundException">No node with the given name exists in the loaded xml file.</exception>
        public AcData.FeatureClass GetMatchingFeatureClass(string xmlFeatureClassName)
        {
            if (null == xmlFeatureClassName)
            {
                throw new ArgumentNullException("xmlFeatureClassName");
            }
            else if (0 == xmlFeatureClassName.Length)
            {
                throw new ArgumentException("Parameter must not be an empty string", "xmlFeatureClassName");
            }
            AcXml.FeatureClassNode fcNode = this[xmlFeatureClassName];
            if (null == fcNode)
            {
                throw new ImportExport.Exceptions.TableNodeNotFoundException(xmlFeatureClassName);
            }
            else
            {
                AcData.Table table;
                if (!ContainsMatchingStructureNode(xmlFeatureClassName, out table))
                {
                    // Null when the xml node exists but the database has no matching table; a
                    // matching table that is not a featureclass also yields null.
                    return null;
                }
                return table as AcData.FeatureClass;
            }
        }

        ///<summary>
        ///Returns true, if a feature with the given unique id exists.
        ///</summary>
        ///<param name="xmlFeatureClassName">The name of the featureclass as defined in the xml.</param>
        ///<param name="featureId">The featureid to be checked.</param>
        ///<param name="featureRow">Receives the feature with the given id.</param>
        ///<exception cref="ArgumentNullException">xmlFeatureClassName is null</exception>
        ///<exception cref="ArgumentException">xmlFeatureClassName is empty</exception>
        ///<exception cref="ImportExport.TableNodeNotFoundException">No node with the given name exists in the loaded xml file.</exception>
        ///<returns>true, if the featureclass exists.</returns>
        public bool ContainsFeature(string xmlFeatureClassName, long featureId, out AcXml.RowNode featureRow)
        {
            if (null == xmlFeatureClassName)
            {
                throw new ArgumentNullException("xmlFeatureClassName");
            }
            else if (0 == xmlFeatureClassName.Length)
            {
                throw new ArgumentException("Parameter must not be an empty string", "xmlFeatureClassName");
            }

            AcXml.FeatureClassNode fcNode = this[xmlFeatureClassName];
            if (null == fcNode)
            {
                throw new ImportExport.Exceptions.TableNodeNotFoundException(xmlFeatureClassName);
            }

            featureRow = GetRow(xmlFeatureClassName, FID, featureId);
            return null != featureRow;
        }

        ///<summary>
        ///Extracts the feature with a given name and a given Xml-Id from the Xml file and inserts the feature
        ///into the featureclass matching the featurename.
        ///</summary>
        ///<param name="xmlFeatureClassName">The name of the featureclass in the xml file.</param>
        ///<param name="xmlFeatureId">The id of the feature in the xml file.</param>
        ///<param name="followChildRelations">A value indicating wether to follow child relations AFTER inserting the feature.</param>
        ///<param name="creatingCallback">A callback that is called while creating a feature. The parameters of this callback are: The Xml featureid of the parent feature, the name of the parent featureclass found in xml, a value indicating wether the parent featureclass exists in this instance, the parent feature and the new feature.</param>
        ///<param name="insertingCallback">A callback that is called while inserting a feature. The parameters of this callback are: The parent feature and the new feature to be inserted.</param>
        ///<exception cref="ArgumentNullException">xmlFeatureClassName is null</exception>
        ///<exception cref="ArgumentException">xmlFeatureClassName is empty</exception>
        ///<exception cref="ImportExport.TableNodeNotFoundException">No node with the given name exists in the loaded xml file.</exception>
        ///<exception cref="ImportExport.DataRowNotFoundException">No data row with the given FeatureId exists in the loaded xml file.</exception>
        ///<exception cref="ImportExport.NoTableMatchFoundException">No matching table to the featureclass in the xml file exists.</exception>
        ///<exception cref="ImportExport.NoAttributeMatchException">A specific attribute was not found.</exception>
        ///<exception cref="ImportExport.NoRelationMatchException">No matching relation was found for a specific relation in the xml file.</exception>
        ///<returns>Returns the new feature.</returns>
        public AcData.Feature CreateFeature(string xmlFeatureClassName, long xmlFeatureId, bool followChildRelations, FeatureCreatingCallback creatingCallback, FeatureInsertingCallback insertingCallback)
        {
            return CreateFeature(null, xmlFeatureClassName, xmlFeatureId, followChildRelations, creatingCallback, insertingCallback);
        }

        ///<summary>
        ///Extracts the feature with a given name and a given Xml-Id from the Xml file and inserts the feature
        ///into the featureclass matching the featurename.
        ///</summary>
        ///<param name="parentFeature">The parent feature. If not null, the feature to be inserted is a child feature of the parent.</param>
        ///<param name="xmlFeatureClassName">The name of the featureclass in the xml file.</param>
        ///<param name="xmlFeatureId">The id of the feature in the xml file.</param>
        ///<param name="followChildRelations">A value indicating wether to follow child relations AFTER inserting the feature.</param>
        ///<param name="creatingCallback">A callback that is called while creating a feature. The parameters of this callback are: The Xml featureid of the parent feature, the name of the parent featureclass found in xml, a value indicating wether the parent featureclass exists in this instance, the parent feature and the new feature.</param>
        ///<param name="insertingCallback">A callback that is called while inserting a feature. The parameters of this callback are: The parent feature and the new feature to be inserted.</param>
        ///<exception cref="ArgumentNullException">xmlFeatureClassName is null</exception>
        ///<exception cref="ArgumentException">xmlFeatureClassName is empty</exception>
        ///<exception cref="ImportExport.TableNodeNotFoundException">No node with the given name exists in the loaded xml file.</exception>
        ///<exception cref="ImportExport.DataRowNotFoundException">No data row with the given FeatureId exists in the loaded xml file.</exception>
        ///<exception cref="ImportExport.NoTableMatchFoundException">No matching table to the featureclass in the xml file exists.</exception>
        ///<exception cref="ImportExport.NoAttributeMatchException">A specific attribute was not found.</exception>
        ///<exception cref="ImportExport.NoRelationMatchException">No matching relation was found for a specific relation in the xml file.</exception>
        ///<returns>Returns the new feature.</returns>
        public AcData.Feature CreateFeature(AcData.Feature parentFeature, string xmlFeatureClassName, long xmlFeatureId, bool followChildRelations, FeatureCreatingCallback creatingCallback, FeatureInsertingCallback insertingCallback)
        {
            return CreateFeature(parentFeature, xmlFeatureClassName, xmlFeatureId, followChildRelations, creatingCallback, insertingCallback, new AcCollGen.HashMap<long, AcData.Feature>());
        }

        private AcData.Feature CreateFeature(AcData.Feature parentFeature, string xmlFeatureClassName, long xmlFeatureId, bool followChildRelations, FeatureCreatingCallback creatingCallback, FeatureInsertingCallback insertingCallback, AcCollGen.HashMap<long, AcData.Feature> handledXmlIds)
        {
            // Check the parameters.
            if (null == xmlFeatureClassName)
            {
                throw new ArgumentNullException("xmlFeatureClassName");
            }
            else if (0 == xmlFeatureClassName.Length)
            {
                throw new ArgumentException("Parameter must not be an empty string", "xmlFeatureClassName");
            }

            // Extract the featureclass and the feature from the xml file and check that these tables really exist.
            AcXml.RowNode featureRow;
            if (!ContainsFeature(xmlFeatureClassName, xmlFeatureId, out featureRow))
            {
                throw new ImportExport.Exceptions.DataRowNotFoundException(xmlFeatureClassName, xmlFeatureId);
            }

            AcData.FeatureClass featureClass = GetMatchingFeatureClass(xmlFeatureClassName);
            if (null == featureClass)
            {
                // No matching featurelcass in this instance.
                throw new ImportExport.Exceptions.NoTableMatchFoundException(xmlFeatureClassName);
            }

            RelationHandler xmlRelationHandler = RootHandler.RelationHandler;

            AcData.Feature parentXmlFeature;
            // A key mapped to null means this id is being created further up the recursion, so
            // reaching it again indicates a circular relation.
            bool circularRelation = (handledXmlIds.TryGetValue(xmlFeatureId, out parentXmlFeature) && null == parentXmlFeature);
            
            // -1 passed to CreateFeature stands for no caller-chosen FID; it stays -1 when there
            // is no callback or the callback leaves the id null.
            long creatingCallbackResult = -1;
            bool hasCreatingCallback = (null != creatingCallback);
            if (hasCreatingCallback)
            {
                long? creatingCallbackFid;
                // A false return from the creating callback drops this feature and its whole
                // subtree; null is returned and nothing is inserted.
                if (!creatingCallback(xmlFeatureId, featureRow, featureClass, out creatingCallbackFid))
                {
                    return null;
                }
                // A returned FID of 0 is treated like -1, so 0 never reaches CreateFeature as a
                // real id.
                if (null != creatingCallbackFid && 0 == creatingCallbackFid)
                {
                    creatingCallbackFid = -1;
                }
                if (null != creatingCallbackFid)
                {
                    creatingCallbackResult = creatingCallbackFid.Value;
                }
            }

            // Collects, per child foreign-key attribute name, the child rows found for this
            // feature; they are created or updated only after this feature is inserted, because
            // their key value is read back from the inserted feature.
            AcCollGen.MultiHashMap<string, ChildFeatureInfo, List<ChildFeatureInfo>> foreignKeys
                = new AcCollGen.MultiHashMap<string, ChildFeatureInfo, List<ChildFeatureInfo>>(AcCollGen.ContainerManipulators.ListManipulator<ChildFeatureInfo>.Instance);

            AcData.Feature newFeature = featureClass.CreateFeature(creatingCallbackResult);
            // Active xml relations with no active matching relation in the database, keyed by
            // child table and column; checked lazily so a missing relation only fails when a child
            // row actually uses it.
            AcCollGen.MultiHashMap<KeyValuePair<string, string>, XmlRelation, List<XmlRelation>> foundNotExisting
                 = new AcCollGen.MultiHashMap<KeyValuePair<string, string>, XmlRelation, List<XmlRelation>>(AcCollGen.ContainerManipulators.ListManipulator<XmlRelation>.Instance);
            foreach (AcXml.CellNode cell in featureRow.Cells)
            {
                string attributeName = cell.AttributeName;
                AcData.Attribute featureAttribute = newFeature.Attributes[attributeName];
                if(null == featureAttribute)
                {
                    throw new AcImpExEx.NoAttributeMatchException(xmlFeatureClassName, attributeName);
                }
                // DBNull and null are both turned into null so that empty cells never trigger a
                // child lookup and are written as null.
                object cellObject = null == cell.Value || cell.Value is DBNull ? null : cell.Value;
                if ((null != cellObject) && followChildRelations)
                {
                    System.Collections.Generic.IEnumerable<XmlRelation> childRelations
                        = xmlRelationHandler.GetChildRelations(xmlFeatureClassName, attributeName);
                    foreach (XmlRelation relation in childRelations)
                    {
                        AcData.Relation matchingRelation = null;
                        // Inactive relations are still followed, but without a matching database
                        // relation; the child class is then resolved by name below.
                        if (relation.Active)
                        {
                            matchingRelation = relation.GetMatchingRelation();
                            if ((null == matchingRelation) || !matchingRelation.Active)
                            {
                                foundNotExisting.AddValue(new KeyValuePair<string, string>(relation.ChildTableName, relation.ChildColumnName), relation);
                            }
                        }
                        string childTableName = relation.ChildTableName;
                        string childColumnName = relation.ChildColumnName;
                        if (ContainsFeatureClass(childTableName))
                        {
                            // Builds a lookup on the child column before GetRows searches it by
                            // value.
                            CreateIndex(relation.ChildTableName, relation.ChildColumnName);

                            bool hasMatchingAttributeInChildFeatureClass = false;
                            AcData.FeatureClass childFeatureClass = null;
                            AcData.Attribute childFeatureAttribute = null;
                            bool setChildFeatureInformation = false;

                            foreach (AcXml.RowNode childFeatureRow in GetRows(childTableName, childColumnName, cellObject))
                            {
                                if (!hasMatchingAttributeInChildFeatureClass)
                                {
                                    ICollection<XmlRelation> relationsLeft;
                                    // The first child row found raises NoRelationMatchException
                                    // for a missing relation; with no child rows the missing
                                    // relation is ignored.
                                    if (foundNotExisting.TryGetValue(new KeyValuePair<string, string>(childTableName, childColumnName), out relationsLeft))
                                    {
                                        // Throw an exception, when one of the corresponding relations does not exists.
                                        foreach (XmlRelation xmlRelation in relationsLeft)
                                        {
                                            throw new AcImpExEx.NoRelationMatchException(xmlRelation);
                                        }
                                    }

                                    hasMatchingAttributeInChildFeatureClass = true;
                                }

                                // The child's FID from the xml row; it keys handledXmlIds and the
                                // recursive CreateFeature call.
                                long childFeatureId = GetCellAsKey(childFeatureRow, FID);

                                // The child class and attribute are resolved once per relation, on
                                // the first row, since every row of this relation shares them.
                                if (!setChildFeatureInformation)
                                {
                                    if(null != matchingRelation)
                                    {
                                        childFeatureClass = matchingRelation.ChildFeatureClass;
                                    }
                                    else
                                    {
                                        childFeatureClass = GetMatchingFeatureClass(childTableName);
                                    }

                                    if (null == childFeatureClass)
                                    {
                                        throw new AcImpExEx.NoTableMatchFoundException(childTableName);
                                    }

                                    childFeatureAttribute = childFeatureClass.Attributes[childColumnName];
                                    if (null == childFeatureAttribute)
                                    {
                                        throw new AcImpExEx.NoAttributeMatchException(childTableName, childColumnName);
                                    }
                                    setChildFeatureInformation = true;
                                }

                                ChildFeatureInfo childFeatureInfo = new ChildFeatureInfo()
                                {
                                    ParentFeature = newFeature,
                                    ParentAttribute = attributeName,
                                    FeatureClass = childFeatureClass,
                                    XmlFeatureId = childFeatureId
                                };
                                foreignKeys.AddValue(childFeatureAttribute.Name, childFeatureInfo);
                            }
                        }
                    }
                }
                // Primary key cells are skipped so the key comes from the database or the creating
                // callback rather than the xml.
                if (!featureAttribute.IsPrimaryKey)
                {
                    featureAttribute.Value = cellObject;
                }

            }

            bool hasInsertingCallback = (null != insertingCallback);

            // A false return from the inserting callback leaves the feature uninserted, but it is
            // still returned and no children are processed.
            if (!hasInsertingCallback || insertingCallback(parentFeature, newFeature))
            {
                // Insertion must happen before the foreign keys are handled, because parentKey is
                // read from the inserted feature's attributes.
                featureClass.InsertFeature(ref newFeature, true, true);

                // The id may already hold a null placeholder set by the caller before recursing,
                // so it is overwritten rather than added.
                if (handledXmlIds.ContainsKey(xmlFeatureId))
                {
                    handledXmlIds[xmlFeatureId] = newFeature;
                }
                else
                {
                    handledXmlIds.Add(xmlFeatureId, newFeature);
                }

                foreach (KeyValuePair<string, ICollection<ChildFeatureInfo>> foreignKeyEnum in foreignKeys)
                {
                    string foreignKeyName = foreignKeyEnum.Key;
                    ICollection<ChildFeatureInfo> childFeatures = foreignKeyEnum.Value;
                    foreach(ChildFeatureInfo childFeatureInfo in childFeatures)
                    {
                        string parentAttribute = childFeatureInfo.ParentAttribute;
                        // Captured per child so the delegate below writes the key of this parent,
                        // not of a later loop iteration.
                        object parentKey = newFeature.Attributes[parentAttribute].Value;
                        FeatureInsertingCallback actInsertingCallback = delegate(AcData.Feature newParentFeature, AcData.Feature toBeInserted)
                        {
                            if (null != insertingCallback)
                            {
                                if (!insertingCallback(newParentFeature, toBeInserted))
                                {
                                    return false;
                                }
                            }
                            // The foreign key is set only for direct children of this feature;
                            // deeper descendants get the same delegate but a different parent.
                            if (object.ReferenceEquals(newFeature, newParentFeature))
                            {
                                AcData.Attribute foreignKeyAttribute = toBeInserted.Attributes[foreignKeyName];
                                foreignKeyAttribute.Value = parentKey;
                            }
                            return true;
                        };
                        long xmlFeatureForeignId = childFeatureInfo.XmlFeatureId;
                        AcData.Feature xmlForeignFeature;
                        // A child already created, for example through a circular relation, is
                        // updated in place with the new parent key instead of being created twice.
                        if (handledXmlIds.TryGetValue(xmlFeatureForeignId, out xmlForeignFeature))
                        {
                            // A null entry is a child still being created further up the recursion (a
                            // circular relation) or one a callback declined; nothing to update.
                            if (null != xmlForeignFeature)
                            {
                                AcData.Attribute foreignKeyAttribute = xmlForeignFeature.Attributes[foreignKeyName];
                                foreignKeyAttribute.Value = parentKey;
                                xmlForeignFeature.FeatureClass.UpdateFeature(ref xmlForeignFeature, false, true, true);
                                handledXmlIds[xmlFeatureForeignId] = xmlForeignFeature;
                            }
                        }
                        else
                        {
                            // Mark this id as already handled, because we're going into the recursive call right now
                            // and if it contains a loop to the id we want to handle, we have a circular reference.
                            handledXmlIds.Add(xmlFeatureForeignId, null);
                            // Children are always created with followChildRelations true, so the
                            // whole subtree is imported regardless of the caller's flag.
                            AcData.Feature newChild = CreateFeature(newFeature, childFeatureInfo.FeatureClass.Name, xmlFeatureForeignId, true, creatingCallback, actInsertingCallback, handledXmlIds);
                            // Stores null if a callback declined the child, which later marks it
                            // as part of a circular relation.
                            handledXmlIds[xmlFeatureForeignId] = newChild;
                        }
                    }
                }
            }
            return newFeature;
        }
        #endregion

        #region AbstractTableHandler implementation

        ///<inheritDoc/>
        protected override AcData.Table StructureTableNodeRead(AcXml.FeatureClassNode structureNode)
        {
            string name = structureNode.Name;
            // Resolves the xml node by name against the connected database's featureclasses.
            return base.RootHandler.TBConnection.FeatureClasses[name];
        }

        ///<inheritDoc/>
        protected override AcXml.ObservableCollection<AcXml.TableAttributeNode> ReadAttributeNodes(AcXml.FeatureClassNode structureNode)
        {
            return (AcXml.ObservableCollection<AcXml.TableAttributeNode>)structureNode.Attributes;
        }

        ///<inheritDoc/>
        protected override AcXml.ObservableCollection<AcXml.RowNode> ReadDataRows(AcXml.FeatureClassNode structureNode)
        {
            return (AcXml.ObservableCollection<AcXml.RowNode>)structureNode.DataRows;
        }

        ///<inheritDoc/>
        protected override string ReadXmlName(AcXml.FeatureClassNode structureNode)
        {
            string name = structureNode.Name;
            // A nameless node cannot be matched to a table, so the structure is rejected.
            if (string.IsNullOrEmpty(name))
            {
                throw new AcImpExEx.InvalidXmlStructureException(AcImpEx.Properties.Resources.ErrorFeatureClassNodeWithoutName);
            }
            return name;
        }
        #endregion
    }
}
