/*
 * Checks that the database's data model matches the data model its installed structure update
 * plug-ins define. Analyze first rebuilds the live schema as an update tree. It then builds a
 * reference tree from the DocumentUser genx resource and merges in each data model code's plug-in
 * graph. It diffs the two trees and walks the diff. The enumerator callback turns delete
 * operations into results, so it must run only after the diff has been built. Status steps,
 * cancellation and missing plug-ins are handled inside the per-code loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DataModel.DocumentUser;
using Autodesk.Map.IM.DBMaintenance.Checks;
using Autodesk.Map.IM.DBMaintenance.Extension.Properties;
using Autodesk.Map.IM.Genuine;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Update.Xml;
using Autodesk.Map.IM.Update.Xml.Utils;

namespace Autodesk.Map.IM.DBMaintenance.Extension
{
    /// <summary>
    /// Each result carries one column, the object name, as set up in the constructor. The Issue
    /// attribute keys select the localized description for each result kind.
    /// </summary>
    public class DataModel : DatabaseCheck
    {
        public enum Issue
        {
            [LRKeyDescription("DataModelAttributeMissing")] AttributeMissing,
            [LRKeyDescription("DataModelFeatureClassMissing")] FeatureClassMissing,
            [LRKeyDescription("DataModelFeatureClassMoved")] FeatureClassMoved,
            [LRKeyDescription("DataModelTableMissing")] TableMissing,
            [LRKeyDescription("DataModelTopicMissing")] TopicMissing,
            [LRKeyDescription("DataModelDomainTableMissing")] DomainTableMissing,
            [LRKeyDescription("DataModelPlugInNotFound")] CouldNotFindPlugIn
        }

        /// <summary>
        /// This is the exact manifest resource name looked up in the DocumentUser assembly; the
        /// match ignores case.
        /// </summary>
        private const string DocumentUserGenxFile = "Autodesk.Map.IM.DataModel.DocumentUser.DocumentUser.genx";

        public DataModel()
        {
            ResultsTitle = new[] { nameof(Resources.ResultColumnObjectName) };
        }

        public override string Title => Resources.DataModelTitle;

        public override string Description => Resources.DataModelDescription;

        public override void Analyze(IStatusDisplay statusDisplay)
        {
            // Steps: 1) read complete datamodel, 
            //        2) get all plugins, 
            //        3) get all genx files from plugins,
            //        4) merge in one big xml,
            //        5) call xml derived from db c'tor and do diff
            //        6) enumerate xml XmlUpdateNodes with delete operation
            statusDisplay.Maximum = Connection.DataModelCodes.Count + 4;
            // The maximum is one step per data model code plus four fixed steps: this one, the
            // genx parse, the diff and the delete walk. With three codes the bar runs to 7.
            statusDisplay.PerformStep();

            statusDisplay.Status = Resources.DataModelStatusReverseEng;

            // The pattern ".*" includes every table in the reverse-engineered tree, and skipping
            // table data keeps the tree to structure only.
            TBConnectionToUpdateVersionNode tbConnectionToUpdateVersionNode =
                new TBConnectionToUpdateVersionNode(Document.Connection)
                    {
                        TableFilterPattern = @".*", // we want all tables
                        LoadTableData = false
                    };

            UpdateVersionNode reverseEngineered;
            UpdateVersionNode dataModelNodes;
            try
            {
                // Only these two exception types are caught; each is logged as an error and ends
                // the check with no results.
                reverseEngineered = tbConnectionToUpdateVersionNode.GetUpdateVersionNode(null);
            }
            catch (InvalidCastException exception)
            {
                // the user probably tried to DBMaintenance a file geodatabase (for examle while importing it into a seperate misalor enviroment)
                Messages.Add(new Error(exception));
                return;
            }
            catch (TableNotFoundException exception)
            {
                Messages.Add(new Error(exception));
                return;
            }

            // The reference tree starts empty, so plug-in graphs can still be merged when the
            // DocumentUser genx can't be found or loaded.
            dataModelNodes = new UpdateVersionNode();

            statusDisplay.PerformStep();
            statusDisplay.Status = string.Format(Resources.DataModelStatusParsingFile, DocumentUserGenxFile);
            Assembly documentUserAssembly = Assembly.GetAssembly(typeof (DocumentUserDataModel));
            if (documentUserAssembly != null)
            {
                VersionGraph documentUserVersionGraph = getVersionFromAssembly(documentUserAssembly, DocumentUserGenxFile);
                if (documentUserVersionGraph != null)
                {
                    // The same three flags are used for every graph in this method, so the
                    // DocumentUser and plug-in versions are built the same way before merging.
                    UpdateVersionNode fullVersion = documentUserVersionGraph.GetFullVersion(true, false, false);
                    if (fullVersion != null)
                    {
                        dataModelNodes = fullVersion;
                    }
                }
            }

            // Plug-ins of this type must be loaded before the handler is asked for them. The
            // handler is disposed when the using block ends, including on the early cancel return.
            PlugInSupport.EnsurePlugInsLoaded(PlugInType.DocumentStructureUpdatePlugIn);
            using (UpdatePlugInHandler pluginHandler = new UpdatePlugInHandler(Document.Connection, Document.ApplicationObject.Workspace))
            {
                var structureUpdatePlugins = pluginHandler.AllStructureUpdatePlugIns;

                // Cancellation is checked before each code. Returning here leaves any
                // CouldNotFindPlugIn results already added and skips the diff.
                foreach (DMCode dmCode in Connection.DataModelCodes)
                {
                    if (statusDisplay.CancelRequested)
                    {
                        return;
                    }
                    statusDisplay.PerformStep();

                    DocumentStructureUpdatePlugIn currentStructurePlugIn = getPlugInFromDMCode(structureUpdatePlugins, dmCode);
                    if (currentStructurePlugIn == null)
                    {
                        // A code with no matching plug-in is reported as a result, not a message,
                        // and adds nothing to the reference tree.
                        Results.Add(new Result(Issue.CouldNotFindPlugIn, dmCode.Code));
                        continue;
                    }

                    statusDisplay.Status = string.Format(Resources.DataModelStatusParsingFile, currentStructurePlugIn.DataModelCodeText);

                    VersionGraph currentVersionGraph;
                    // XML-based plug-ins supply their graph directly. Any other plug-in is
                    // searched for the first loadable genx resource in its own assembly.
                    if (currentStructurePlugIn is XmlBasedDocumentStructureUpdatePlugIn)
                    {
                        currentVersionGraph = ((XmlBasedDocumentStructureUpdatePlugIn)currentStructurePlugIn).DataModelInfo.GetVersionGraph();
                    }
                    else
                    {
                        Assembly currentPlugInAssembly = Assembly.GetAssembly(currentStructurePlugIn.GetType());

                        if (currentPlugInAssembly == null)
                        {
                            Messages.Add(new Message(string.Format(Resources.DataModelCouldNotLoadAssembly, currentStructurePlugIn.DataModelCodeText), Status.Warning));
                            continue;
                        }

                        currentVersionGraph = getVersionFromAssembly(currentPlugInAssembly);

                        if (currentVersionGraph == null)
                        {
                            Messages.Add(new Message(string.Format(Resources.DataModelCouldNotLoadGenxFile, currentPlugInAssembly.FullName), Status.Warning));
                            continue;
                        }
                    }

                    UpdateVersionNode currentVersion = currentVersionGraph.GetFullVersion(true, false, false);
                    if (currentVersion != null)
                    {
                        // Each plug-in's full version is merged into the running reference tree,
                        // in the order of Connection.DataModelCodes.
                        dataModelNodes.MergeWith(currentVersion);
                    }
                }

                // Common classes and tables are cleared at the root and, below, in every feature
                // class and table node. They are left out of the diff, so they never show up as
                // deletions.
                dataModelNodes.CommonClasses.Clear();
                dataModelNodes.CommonTables.Clear();

                RecursiveHelper.EnumerateOverItem(dataModelNodes,
                                                  delegate(FeatureClassNode fcNode, object[] parameters)
                                                      { fcNode.CommonClasses.Clear(); });
                RecursiveHelper.EnumerateOverItem(dataModelNodes,
                                                  delegate(TableNode tableNode, object[] parameters)
                                                      { tableNode.CommonTables.Clear(); });

                statusDisplay.PerformStep();
                statusDisplay.Status = Resources.DataModelStatusMakingDiff;

                // The live schema is diffed against the merged reference. A null diff means no
                // differences, and the check ends with no further results.
                StructureNode diffNode = reverseEngineered.Diff(dataModelNodes);
                if (diffNode == null)
                {
                    return;
                }

                statusDisplay.PerformStep();
                statusDisplay.Status = Resources.DataModelStatusFindDeleted;

                // Every XmlUpdateNode in the diff is passed to enumerator, which adds the results.
                RecursiveHelper.EnumerateOverItem<XmlUpdateNode>(diffNode, enumerator, null);
            }
        }

        /// <summary>
        /// Reports one result per node whose operation is Delete, choosing the issue by node type.
        /// Type checks run in the order written, and the first match decides.
        /// </summary>
        private void enumerator(XmlUpdateNode xmlNode, params object[] args)
        {
            IOperation operationNode = xmlNode as IOperation;
            // A node whose parent is itself deleted is skipped. A deleted table is reported once,
            // not once more for each of its attributes.
            if (xmlNode is IWithParent && checkParentNode(operationNode as IWithParent))
            {
                return;
            }

            if (operationNode != null && operationNode.Operation == StructureOperation.Delete)
            {
                if (xmlNode is TableAttributeNode)
                {
                    TableAttributeNode attrNode = xmlNode as TableAttributeNode;
                    Results.Add(new Result(Issue.AttributeMissing, attrNode.GetFullName()));
                }
                else if (xmlNode is FeatureClassNode)
                {
                    FeatureClassNode fcNode = xmlNode as FeatureClassNode;
                    // A feature class with no name gives no result. If the connection still has a
                    // feature class of that name, it is reported as moved, otherwise as missing.
                    if (fcNode.Name != null)
                    {
                        if (Connection.FeatureClasses.Contains(fcNode.Name))
                        {
                            Results.Add(new Result(Issue.FeatureClassMoved, fcNode.Name));
                        }
                        else
                        {
                            Results.Add(new Result(Issue.FeatureClassMissing, fcNode.Name));
                        }
                    }
                }
                else if (xmlNode is TableNode)
                {
                    TableNode tNode = xmlNode as TableNode;
                    Results.Add(new Result(Issue.TableMissing, tNode.Name));
                }
                else if (xmlNode is DomainTableNode)
                {
                    DomainTableNode tNode = xmlNode as DomainTableNode;
                    Results.Add(new Result(Issue.DomainTableMissing, tNode.Name));
                }
                else if (xmlNode is TopicNode)
                {
                    TopicNode tNode = xmlNode as TopicNode;
                    Results.Add(new Result(Issue.TopicMissing, tNode.Name));
                }
            }
        }

        /// <summary>
        /// True only when the parent implements IOperation and its operation is Delete.
        /// </summary>
        private static bool checkParentNode(IWithParent node)
        {
            return (node.Parent as IOperation) != null && (node.Parent as IOperation).Operation == StructureOperation.Delete;
        }

        /// <summary>
        /// Returns the first plug-in whose DataModelCode equals the code, skipping plug-ins with a
        /// null code. Returns null when none match.
        /// </summary>
        private static DocumentStructureUpdatePlugIn getPlugInFromDMCode(IEnumerable<DocumentStructureUpdatePlugIn> structureUpdatePlugins, DMCode dmCode)
        {
            foreach (DocumentStructureUpdatePlugIn currentPlugIn in structureUpdatePlugins) //scan through all plugins
            {
                if (currentPlugIn.DataModelCode != null &&
                    currentPlugIn.DataModelCode.Equals(dmCode.Code))
                {
                    return currentPlugIn;
                }
            }
            return null;
        }

        private static VersionGraph getVersionFromAssembly(Assembly assembly)
        {
            return getVersionFromAssembly(assembly, null);
        }

        /// <summary>
        /// With a null name, returns the first manifest resource that loads as a VersionGraph.
        /// Otherwise it returns only a resource whose name matches case-insensitively. Returns null
        /// when nothing qualifies.
        /// </summary>
        private static VersionGraph getVersionFromAssembly(Assembly assembly, string genxFileName)
        {
            foreach (string resource in assembly.GetManifestResourceNames())
            {
                //Stop on first found genx file if genxFileName is not set else stop when a matching found was found
                if (genxFileName == null ||
                    string.Equals(resource, genxFileName, StringComparison.InvariantCultureIgnoreCase))
                {
                    using (Stream resourceStream = assembly.GetManifestResourceStream(resource))
                    {
                        // A resource with no stream, or one that throws
                        // InvalidXmlDataModelException, is skipped, and the search goes on with
                        // the next resource name.
                        if (resourceStream == null)
                        {
                            continue;
                        }
                        try
                        {
                            VersionGraph currentVersionGraph = VersionGraph.Load(resourceStream);
                            return currentVersionGraph;
                        }
                        catch (InvalidXmlDataModelException)
                        {
                            continue;
                        }
                    }
                }
            }
            return null;
        }
    }
}
