/*
 * Builds and refreshes a tree that shows the schema objects of one connection: topics with their
 * feature classes and label definitions, representations, domains, utilities, topologies,
 * intersections and LRS definitions. Setting Connection stores the connection and calls
 * UpdateTBTree. That call moves to the UI thread if needed, then clears the whole tree and
 * rebuilds it in UpdateTBTreePrivate, with PrintTopic, PrintFeatureClass and PrintUtility filling
 * their branches recursively. Every object node keeps its domain object in Tag. FindObject walks
 * the nodes depth-first, matches Tags by type and identity, then selects and expands the first
 * match through ExpandNode. The folder nodes are kept in fields and exposed through properties,
 * and a rebuild with an open connection replaces them with new nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Schematics;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Schematics.Core;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using SchemaPlan = Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaPlan;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.ImageResources.Tiff;
using TreeNode = System.Windows.Forms.TreeNode;
using TreeView = System.Windows.Forms.TreeView;

namespace Autodesk.Map.IM.Administrator
{
    // Autodesk.Map.IM.Utility (a static helper) would hide the utility model inside this namespace.
    using Utility = Autodesk.Map.IM.Data.Utility;
    /// <summary>
    /// Summary description for TBTreeForm.
    /// </summary>
    public class TBTreeForm : UserControl
    {
        /// <summary>
        /// The connection every rebuild reads from; when it is null or not open, the tree holds
        /// only one placeholder root node.
        /// </summary>
        private TBConnection _tbConnection = null;
        /// <summary>
        /// Replaced on every rebuild; with an open connection it holds the seven folder nodes as
        /// children, otherwise it has no children.
        /// </summary>
        private TreeNode _rootNode = null;        
        //the node that holds all topics            
        private TreeNode _topicsNode = null;        
        //the node that holds all feature class definitions  
        private TreeNode _representationNode = null;           
        //the node that holds all domains
        private TreeNode _domainsNode = null;          
        //the node that hold the topology definitions
        private TreeNode _topologiesNode = null;         
        //the node that hold the intersection definitions
        private TreeNode _intersectionNode = null;
        //the node that holds all utility network definitions
        private TreeNode _utilitiesNode = null;        
        // the node that hold the lrs defintions
        private TreeNode _lrsNode = null;

        /// <summary>
        /// Updates the TB tree.
        /// </summary>
        /// <param name="showLabelDefinitions">if set to <c>true</c> [show label definitions].</param>
        public void UpdateTBTree(bool showLabelDefinitions)
        {
            // TreeView is a control and hence cannot be used from a multiple threads so this jugglery to call from UI thread
            if (InvokeRequired)
            {
                // Invoke runs the rebuild on the thread that owns the tree view, and it blocks the
                // calling thread until the rebuild has finished, so on return the tree is already
                // up to date.
                TbtTreeView.Invoke(new UpdateTBTreeHandler(UpdateTBTreePrivate), new object[] {showLabelDefinitions});
            }
            else
            {
                // Already on the UI thread, so the rebuild runs directly.
                UpdateTBTreePrivate(showLabelDefinitions);
            }
        }

        /// <summary>
        /// Always starts from an empty tree, so any rebuild drops the old nodes, their expansion
        /// state and the current selection; node references that callers kept from an earlier call
        /// no longer belong to the tree.
        /// </summary>
        private void UpdateTBTreePrivate(bool showLabelDefinitions)
        {
            // BeginUpdate and the EndUpdate at the end surround all node changes, so the control
            // redraws once for the whole rebuild and not once per added node.
            TbtTreeView.BeginUpdate();
            TbtTreeView.Nodes.Clear();

            // A missing or closed connection gives one root node with a "not available" text and
            // no folders; the folder fields are not assigned on this path.
            if (_tbConnection == null || !_tbConnection.IsOpen)
            {
                int imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmDatabase);
                // The connection is null or is closed so no DB connection is available    
                _rootNode = new TreeNode(Administrator.Properties.Resources.NoTopobaseAvailable, imageIndex, imageIndex);
            }
            else
            {
                // The root node text comes from RootNodeName, the connection's short connection
                // string.
                int imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmDatabase);
                // Create the root node
                _rootNode = new TreeNode(RootNodeName, imageIndex, imageIndex);

                // Create the topic node   
                int topicsImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmTopicFolder);
                // _topicsNode must be assigned before PrintTopic runs below, because PrintTopic
                // compares its parent node with TopicsNode to decide whether to expand the new
                // topic node.
                _topicsNode = new TreeNode(Administrator.Properties.Resources.Topics, topicsImageIndex, topicsImageIndex);
                
                // Add topic folder to the root of the treeview 
                _rootNode.Nodes.Add(_topicsNode);

                // Create the representations node
                int representationsImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmMasterViews);
                // Filled further down from the location definitions, some shown as schema plans
                // and the rest as plain location definitions.
                _representationNode = new TreeNode(Administrator.Properties.Resources.Representations, representationsImageIndex, representationsImageIndex);

                // Add the representations folder to the root of the treeview 
                _rootNode.Nodes.Add(_representationNode);

                // Create the domains node
                int domainsImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmDomains);
                // Filled further down with one node per domain, sorted by caption.
                _domainsNode = new TreeNode(Administrator.Properties.Resources.Domains, domainsImageIndex, domainsImageIndex);
                // Add domains folder to the root of the treeview 
                _rootNode.Nodes.Add(_domainsNode);

                // Create the Utilities node
                int utilitiesImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmUtilityFolder);
                // Filled further down with the main utilities; each one brings its sub-utilities
                // along.
                _utilitiesNode = new TreeNode(Administrator.Properties.Resources.Utilities, utilitiesImageIndex, utilitiesImageIndex);
                // Add Utilities folder to the root of the treeview 
                _rootNode.Nodes.Add(_utilitiesNode);

                // Create the toplogies node
                int topologiesImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmAssociationClass);
                // Filled further down with one node per topology; logical topologies also get
                // Conditions and Propagations folders.
                _topologiesNode = new TreeNode(Administrator.Properties.Resources.Topologies, topologiesImageIndex, topologiesImageIndex);
                // Add topologies folder to the root of the treeview
                _rootNode.Nodes.Add(_topologiesNode);

                // Create the intersections node
                int intersectionsImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmIntersection);
                // Filled further down with one node per intersection, sorted by caption.
                _intersectionNode = new TreeNode(Administrator.Properties.Resources.Intersections, intersectionsImageIndex, intersectionsImageIndex);
                // Add intersections folder to the root of the treeview 
                _rootNode.Nodes.Add(_intersectionNode);

                // Create the lrs node
                int lrsImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmAssociations);
                // Filled further down with one node per LRS definition, sorted by caption.
                _lrsNode = new TreeNode(Administrator.Properties.Resources.Lrs, lrsImageIndex, lrsImageIndex);
                // Add lrs folder to the root of the treeview
                _rootNode.Nodes.Add(_lrsNode);

                // Retrieve the Topics from the database
                List<Topic> topics = new List<Topic>();
                // The topics are copied into a list so they can be sorted without changing the
                // connection's collection.
                foreach (Topic topic in _tbConnection.Topics)
                {
                    topics.Add(topic);
                }

                // Sort topics by caption
                topics.Sort(Topic.TopicByCaptionComparer.Instance);
                
                // Add all the topics first          
                //now print only the root topics, all subtopics will be printed by invoking the method recursively
                foreach (Topic topic in topics)
                {
                    // Only topics without a parent are added here. PrintTopic reaches the rest
                    // through ChildTopics, so each topic shows up once, under its own parent.
                    if (!topic.HasParentTopic)
                    {
                        PrintTopic(_topicsNode, topic);
                    }
                }

                //now the domains will be retrieved from the database and printed
                List<TreeNode> domainsNodes = new();
                // Domain nodes are gathered into a list first, so they can be sorted by their text
                // and added to the folder in a single AddRange.
                foreach (Domain domain in _tbConnection.Domains)
                {
                    // Each domain node gets the same icon and keeps the Domain in Tag, which
                    // FindObject matches by ID.
                    int domainImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmDomain);
                    TreeNode tnDomain = new TreeNode(domain.Caption, domainImageIndex, domainImageIndex);
                    tnDomain.Tag = domain;
                    domainsNodes.Add(tnDomain);
                }
                // Compares node text with an ordinal comparison, so an upper-case caption such as
                // "Zone" sorts before a lower-case one such as "area".
                DomainTreeNodeComparer comparer = new DomainTreeNodeComparer();
                domainsNodes.Sort(comparer);
                _domainsNode.Nodes.AddRange(domainsNodes.ToArray());

                //last but not least the _locationDefinitions will be printed
                LocationDef[] locs = new LocationDef[Connection.LocationDefs.Count];
                // The location definitions are copied into an array and sorted by default name;
                // they are read through the Connection property, which returns the same
                // _tbConnection.
                Connection.LocationDefs.CopyTo(locs, 0);
                Array.Sort(locs, new LocationDef.DefaultNameComparer());

                // Each location definition turns into a schema plan node or a plain location node,
                // depending on whether any schema plan refers to its ID.
                foreach (LocationDef loc in locs)
                {
                    // Linear search over all schema plans for one whose LocationDefID equals this
                    // definition's ID; the loop stops at the first hit.
                    bool schemaFound = false;
                    //CHeck whether the Default name is available in Schema Plans.If yes on GUI show Schema Plans Icons accordingly
                    foreach (Autodesk.Map.IM.Data.Doc.Schematics.SchemaPlan sc in Connection.SchemaPlans)
                    {
                        if (sc.LocationDefID.Equals(loc.ID))
                        {
                            schemaFound = true;
                            break;
                        }
                    }

                    if (schemaFound)
                    {
                        //Schema Plan List is being intialised and SchemaPlan names is being checked in it.If name matches the icons based on schemaplan type will get added to the _representationnodes.
                        SchemaPlanList<SchemaPlan> schemaPlanList = new SchemaPlanList<SchemaPlan>(Connection);

                        if (schemaPlanList.Count > 0)
                        {
                            // The plan is looked up by the location definition's name, not its ID.
                            // When the lookup returns null, the definition gets no node at all,
                            // even though a plan refers to it by ID.
                            SchemaPlan schemaPlan = schemaPlanList[loc.Name];
                            if (schemaPlan != null)
                            {
                                TreeNode treeNode;
                                // The icon depends on the plan type: geoschematic plans get the
                                // object view icon, orthogonal plans get the tabular plan icon,
                                // and any other type gets the attribute table icon.
                                if (schemaPlan.SchemaType == SchemaTypes.Geoschematic)
                                {
                                    int planImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmObjectView);
                                    treeNode = new TreeNode(schemaPlan.Name, planImageIndex, planImageIndex);
                                }
                                else if (schemaPlan.SchemaType == SchemaTypes.Orthogonal)
                                {
                                    int planImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmTabularSchemaPlan);
                                    treeNode = new TreeNode(schemaPlan.Name, planImageIndex, planImageIndex);
                                }
                                else
                                {
                                    int planImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmAttributeTable);
                                    treeNode = new TreeNode(schemaPlan.Name, planImageIndex, planImageIndex);
                                }

                                // The Tag holds the Schematics.Core SchemaPlan business object
                                // from the alias, not the Data.Doc.Schematics plan used in the
                                // search loop; FindObject matches against this business-object
                                // type.
                                treeNode.Tag = schemaPlan;
                                _representationNode.Nodes.Add(treeNode);
                            }
                        }
                    }
                    else
                    {
                        // Definitions that no schema plan refers to reuse the domain icon and keep
                        // the LocationDef in Tag.
                        int locationImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmDomain);
                        TreeNode locNode = new TreeNode(loc.Name, locationImageIndex, locationImageIndex);
                        locNode.Tag = loc;
                        _representationNode.Nodes.Add(locNode);
                    }
                }

                //Load utilities    
                foreach (Utility utility in _tbConnection.Utilities)
                {
                    // Only main utilities are added at the top level, because PrintUtility adds
                    // sub-utilities below their main utility. Utilities are not sorted, so they
                    // keep the collection's order.
                    if (null == utility.MainUtility)
                    {
                        //this will also print sub utilities recursively
                        PrintUtility(_utilitiesNode, utility);
                    }
                }

                // Copied into a list and sorted by caption with the topology's own comparer.
                List<Topology> topolgies = new List<Topology>(_tbConnection.Topologies);
                topolgies.Sort(new Topology.CaptionComparer());

                //print topologies
                foreach (Topology top in topolgies)
                {
                    // Topology types other than area and logical keep this default icon.
                    int topologyImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmAssociationClass);
                    // Area topologies get a planar icon and logical topologies get a network icon,
                    // each in an initialized or uninitialized variant taken from top.Initialized.
                    switch (top.Type)
                    {
                        case TopologyType.Area:
                            topologyImageIndex = top.Initialized
                                               ? TiffImageListProvider.GetImageIndex(TiffNames.CmPlanarTopology)
                                               : TiffImageListProvider.GetImageIndex(
                                                   TiffNames.CmPlanarTopologyUninitialized);
                            break;
                        case TopologyType.Logical:
                            topologyImageIndex = top.Initialized
                                               ? TiffImageListProvider.GetImageIndex(TiffNames.CmNetworkTopology)
                                               : TiffImageListProvider.GetImageIndex(
                                                   TiffNames.CmNetworkTopologyUninitialized);
                            break;
                    }

                    TreeNode topNode = new TreeNode(top.Caption, topologyImageIndex, topologyImageIndex);
                    topNode.Tag = top;
                    _topologiesNode.Nodes.Add(topNode);
                    // The node rule icon is used for both rule folders and all of their children.
                    int nodeRuleImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmNodeRule);
                    // Only logical topologies get the Conditions and Propagations child folders.
                    if (top.Type == TopologyType.Logical)
                    {
                        TreeNode conditionsNode = new TreeNode(Administrator.Properties.Resources.Conditions,
                                                               nodeRuleImageIndex, nodeRuleImageIndex);
                        // The string Tag marks this as the Conditions folder. FindObject compares
                        // string Tags with ==, so searching for "cmConditions" returns the
                        // Conditions folder of the first logical topology in tree order.
                        conditionsNode.Tag = "cmConditions";
                        topNode.Nodes.Add(conditionsNode);

                        //Add condition nodes
                        List<NetworkSearchCondition> conditions = new List<NetworkSearchCondition>(top.NetworkSearchConditions);
                        // Conditions are copied into a list and sorted by name before they are
                        // added.
                        conditions.Sort(new NetworkSearchCondition.NameComparer());
                        
                        foreach (NetworkSearchCondition condition in conditions)
                        {
                            TreeNode conditionNode = new TreeNode(condition.Name, nodeRuleImageIndex, nodeRuleImageIndex);
                            conditionNode.Tag = condition;
                            conditionsNode.Nodes.Add(conditionNode);
                        }

                        TreeNode templateNode = new TreeNode(Administrator.Properties.Resources.Propagations, nodeRuleImageIndex,
                                                             nodeRuleImageIndex);
                        // String Tag for the Propagations folder; the same first-match rule as for
                        // "cmConditions" applies when FindObject searches for it.
                        templateNode.Tag = "cmTemplates";
                        topNode.Nodes.Add(templateNode);

                        //Add template nodes
                        List<NetworkSearchTemplate> templates = new List<NetworkSearchTemplate>(top.NetworkSearchTemplates);
                        // Templates are copied into a list and sorted by name before they are
                        // added under Propagations.
                        templates.Sort(new NetworkSearchTemplate.NameComparer());
                        
                        foreach (NetworkSearchTemplate template in templates)
                        {
                            TreeNode templateNodeChild = new TreeNode(template.Name, nodeRuleImageIndex, nodeRuleImageIndex);
                            templateNodeChild.Tag = template;
                            templateNode.Nodes.Add(templateNodeChild);
                        }
                    }
                }

                // Intersections are copied into a list so they can be sorted by caption.
                List<Intersection> sortedIntersectionList = new List<Intersection>();
                
                foreach (Intersection intersection in _tbConnection.Intersections)
                {                    
                    sortedIntersectionList.Add(intersection);
                }
                //Sort by name

                sortedIntersectionList.Sort((a, b) => string.Compare(a.Caption, b.Caption, StringComparison.Ordinal));


                foreach (Intersection intersection in sortedIntersectionList)
                {
                    // The default intersection icon stays for any type not handled below. Point
                    // results get the point properties icon, line results get the line properties
                    // icon, and polygon-polygon gets the area properties icon.
                    int intersectionImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmIntersection);
                    if (intersection.Type == IntersectionType.PolygonPoint || intersection.Type == IntersectionType.LinePoint)
                    {
                        intersectionImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmDynamicSegmentationPointProperties);
                    }
                    else if (intersection.Type == IntersectionType.PolygonLine || intersection.Type == IntersectionType.LineLine)
                    {
                        intersectionImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmDynamicSegmentationLineProperties);
                    }
                    else if (intersection.Type == IntersectionType.PolygonPolygon)
                    {
                        intersectionImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmDynamicSegmentationAreaProperties);
                    }

                    TreeNode inNode = new TreeNode(intersection.Caption, intersectionImageIndex, intersectionImageIndex);
                    inNode.Tag = intersection;
                    _intersectionNode.Nodes.Add(inNode);
                }
                // LRS definitions are copied and sorted by caption with an ordinal comparison.
                var sortedLrsList = new List<Data.Doc.Lrs.Lrs>(_tbConnection.LrsDefinitions);
                sortedLrsList.Sort((l1, l2) => string.CompareOrdinal(l1.Caption, l2.Caption));

                foreach (var lrs in sortedLrsList)
                {
                    int measureImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmMeasure);

                    TreeNode innode = new TreeNode(lrs.Caption, measureImageIndex, measureImageIndex);
                    // The Tag holds the Lrs instance itself, and FindObject matches Lrs objects by
                    // reference, so only this exact instance is found until the next rebuild.
                    innode.Tag = lrs;
                    _lrsNode.Nodes.Add(innode);
                }

                // Only the root and the Topics folder are expanded; the other folders start
                // collapsed.
                _rootNode.Expand();
                _topicsNode.Expand();                
            }   
            // Runs on both paths, so the view always ends up with exactly one root node, then
            // EndUpdate lets it redraw.
            TbtTreeView.Nodes.Add(_rootNode);
            TbtTreeView.EndUpdate();
        }

        //this method adds a topic to the treeview
        private void PrintTopic(TreeNode parentNode, Topic topic)
        {
            // Add topic to folder in treeview
            int imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmTopicFolder);
            // Adds one topic node under parentNode, then its sorted child topics through
            // recursion, then its top-level feature classes. Child topic nodes therefore come
            // before feature class nodes under each topic.
            TreeNode tnTopic = new TreeNode(topic.Caption, imageIndex, imageIndex);
            tnTopic.Tag = topic;
            parentNode.Nodes.Add(tnTopic);
                
            // Topics placed directly in the Topics folder are not expanded here; nested topics are
            // expanded.
            if (parentNode != TopicsNode)
            {
                tnTopic.Expand();
            }

            // Add child topics
            List<Topic> childtopics = new List<Topic>();
            foreach(Topic childtopic in topic.ChildTopics)
            {
                childtopics.Add(childtopic);
            }

            // Child topics are sorted by caption, and each one is printed depth-first before the
            // next sibling.
            childtopics.Sort(Topic.TopicByCaptionComparer.Instance);

            foreach (Topic childtopic in childtopics)
            {
                PrintTopic(tnTopic, childtopic);
            }

            List<FeatureClass> featureClasses = new List<FeatureClass>(topic.FeatureClasses);
            // Feature classes are sorted by caption. Only those without a parent feature class are
            // printed here; the rest are added below their parent by PrintFeatureClass.
            featureClasses.Sort(FeatureClass.FeatureClassByCaptionComparer.Instance);
            // Add feature classes
            foreach (FeatureClass featureClass in featureClasses)
            {
                //print only top-level featureclasses, the others will be printed recursively
                if (!featureClass.HasParentFeatureClass)
                {
                    // Each top-level feature class brings its label definitions, its compound
                    // child and its other child feature classes along.
                    PrintFeatureClass(tnTopic, featureClass);
                }
            }
        }

        //adds a featureclass to the treeview, 
        //and its child featureclasses get printed directly beneath it
        private void PrintFeatureClass(TreeNode parentNode, FeatureClass featureClass)
        {                                                
            // The icon comes from the geometry type; see GetImageIndex for the mapping and its
            // default.
            int imageIndex = GetImageIndex(featureClass.Type);            
            
            // Add FeatureClass to topic node in treeview            
            TreeNode tnFeatureClass = new TreeNode(featureClass.Caption, imageIndex, imageIndex);
            // The Tag holds the FeatureClass, which FindObject matches by ID.
            tnFeatureClass.Tag = featureClass;
            parentNode.Nodes.Add(tnFeatureClass);

            // Add label definitions
            if (featureClass.Type == FeatureClassType.Label)
            {
                // Label definitions are listed only under label-type feature classes, sorted by
                // name, each with the label icon.
                List<LabelDef> labelDefs = new List<LabelDef>(featureClass.LabelDefinitions);
                labelDefs.Sort(LabelDef.LabelDefByNameComparer.Instance);
                    
                foreach (LabelDef labeldef in labelDefs)
                {
                    imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmLabel);
                    TreeNode tnLabelDef = new TreeNode(labeldef.Name, imageIndex, imageIndex);
                    tnLabelDef.Tag = labeldef;
                    tnFeatureClass.Nodes.Add(tnLabelDef);
                }
            }
            // The feature class node is expanded so that its label definitions and children are
            // visible.
            tnFeatureClass.Expand();
            
            // Add child compound feature class
            if (featureClass.CompoundChildFeatureClass != null)
            {
                // The compound child is printed first, so it always appears directly after the
                // label definitions and before the other children.
                PrintFeatureClass(tnFeatureClass, featureClass.CompoundChildFeatureClass);
            }

            List<FeatureClass> childFeatureClasses = new List<FeatureClass>(featureClass.ChildFeatureClasses);
            childFeatureClasses.Sort(FeatureClass.FeatureClassByCaptionComparer.Instance);
            // Add child feature classes
            foreach (FeatureClass childfc in childFeatureClasses)
            {
                // The compound child may also appear in ChildFeatureClasses; it is skipped here,
                // so it gets only one node.
                if (childfc != featureClass.CompoundChildFeatureClass)
                {
                    PrintFeatureClass(tnFeatureClass, childfc);
                }
            }
        }

        //this method prints all info of a utility and the utility network definitions beneath it
        private void PrintUtility(TreeNode parentNode, Utility utility)
        {
            // Main utilities get the utility folder icon, and sub-utilities get the node rule
            // icon.
            TreeNode parenttn;
            if (null == utility.MainUtility)
            {
                int utilityImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmUtilityFolder);
                parenttn = new TreeNode(utility.Name, utilityImageIndex, utilityImageIndex);
            }
            else
            {
                int utilityImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmNodeRule);
                parenttn = new TreeNode(utility.Name, utilityImageIndex, utilityImageIndex);
            }

            // The Tag holds the Utility, which FindObject matches by ID.
            parenttn.Tag = utility;
            parentNode.Nodes.Add(parenttn);

            //Load utilties beneath parent utility
            foreach (Utility subutility in utility.UtilitySchemas)
            {
                // Sub-utilities are added before this utility's point and line feature class
                // nodes, and each sub-utility recurses in turn through its own UtilitySchemas.
                PrintUtility(parenttn, subutility);
            }

            // These stay null when the utility has no point or line feature class; the dictionary
            // loop below depends on them.
            TreeNode linetn = null;
            TreeNode pointtn = null;

            // The point and line feature classes each get a node under the utility when present,
            // with icons from GetImageIndex.
            if (utility.PointFeatureClass != null)
            {
                int featureClassImageIndex = GetImageIndex(utility.PointFeatureClass.Type);
                pointtn = new TreeNode(utility.PointFeatureClass.Caption, featureClassImageIndex, featureClassImageIndex);
                pointtn.Tag = utility.PointFeatureClass;
                parenttn.Nodes.Add(pointtn);
            }

            if (utility.LineFeatureClass != null)
            {
                int featureClassImageIndex = GetImageIndex(utility.LineFeatureClass.Type);
                linetn = new TreeNode(utility.LineFeatureClass.Caption, featureClassImageIndex, featureClassImageIndex);
                linetn.Tag = utility.LineFeatureClass;
                parenttn.Nodes.Add(linetn);
            }

            //Add utilitynetwork definitions
            if (utility.MainUtility == null)
            {
                // For a main utility, each attribute feature class from the dictionary is placed
                // under the point node or the line node that matches its geometry type. An entity
                // of another geometry type, or one whose matching node is missing, gets no node.
                foreach (UtilityEntity utilityEntity in utility.Dictionary)
                {
                    if (utilityEntity.AttrFeatureClass != null)
                    {
                        int featureClassImageIndex = GetImageIndex(utilityEntity.AttrFeatureClass.Type);
                        TreeNode tnFeatureClass = new TreeNode(utilityEntity.AttrFeatureClass.Caption, featureClassImageIndex,
                                                               featureClassImageIndex);
                        tnFeatureClass.Tag = utilityEntity.AttrFeatureClass;
                        if (utilityEntity.GeometryType == FeatureClassType.Point && pointtn != null)
                        {
                            pointtn.Nodes.Add(tnFeatureClass);
                        }
                        else if (utilityEntity.GeometryType == FeatureClassType.LineString && linetn != null)
                        {
                            linetn.Nodes.Add(tnFeatureClass);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Orders domain nodes by text with an ordinal comparison. Null sorts first: Compare(null,
        /// node) is -1, Compare(node, null) is 1, and two nulls are equal.
        /// </summary>
        private class DomainTreeNodeComparer : IComparer<TreeNode>
        {
            public int Compare(TreeNode x, TreeNode y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }
                else if (x == null)
                {
                    return -1;
                }
                else if (y == null)
                {
                    return 1;
                }

                return String.Compare(x.Text, y.Text, StringComparison.Ordinal);
            }
        }

        /// <summary>
        /// Selects the node, expands it and scrolls it into view, then returns whether it is
        /// visible. Setting SelectedNode can raise the tree view's selection events. Returns false
        /// for null.
        /// </summary>
        protected bool ExpandNode(TreeNode node)
        {
            if (node != null)
            {
                TbtTreeView.SelectedNode = node;
                TbtTreeView.SelectedNode.Expand();
                TbtTreeView.SelectedNode.EnsureVisible();

                return TbtTreeView.SelectedNode.IsVisible;
            }
            return false;
        }

        //this method searches the object in the tree's nodes, if found the node in witch the object is located is expanded
        //it returns if the search has succeeded or not
        public bool FindObject(TreeNode startNode, Object obj)
        {
            // A null target never matches. startNode itself is dereferenced below, so it must not
            // be null.
            if (obj == null)
            {
                return false;
            }

            // Only one branch of this chain runs, chosen by the types of obj and Tag. Folder nodes
            // whose Tag is null match no branch and go straight to the child search. Feature
            // classes, label definitions, topics, domains, topologies, intersections, utilities,
            // templates and conditions are matched by ID.
            if (obj is Autodesk.Map.IM.Data.FeatureClass && startNode.Tag is Autodesk.Map.IM.Data.FeatureClass)
            {
                FeatureClass fc1 = (FeatureClass)obj;
                FeatureClass fc2 = (FeatureClass)startNode.Tag;
                if (fc2.ID == fc1.ID)
                {
                    // If the matching node is not visible after expanding, ExpandNode returns
                    // false. The search then skips this node's children and continues with the
                    // next sibling at the calling level.
                    return ExpandNode(startNode);
                }
            }
            else if (obj is Autodesk.Map.IM.Data.LabelDef && startNode.Tag is Autodesk.Map.IM.Data.LabelDef)
            {
                LabelDef ld1 = (LabelDef)obj;
                LabelDef ld2 = (LabelDef)startNode.Tag;
                if (ld2.ID == ld1.ID)
                {
                    return ExpandNode(startNode);
                }
            }
            else if (obj is Autodesk.Map.IM.Data.Topic && startNode.Tag is Autodesk.Map.IM.Data.Topic)
            {
                Topic tp1 = (Topic)obj;
                Topic tp2 = (Topic)startNode.Tag;
                if (tp2.ID == tp1.ID)
                {
                    return ExpandNode(startNode);
                }
            }
            else if (obj is Autodesk.Map.IM.Data.Domain && startNode.Tag is Autodesk.Map.IM.Data.Domain)
            {
                Domain d1 = (Domain)obj;
                Domain d2 = (Domain)startNode.Tag;
                if (d2.ID == d1.ID)
                {
                    return ExpandNode(startNode);
                }
            }
            else if (obj is Autodesk.Map.IM.Data.Doc.Topologies.Topology && startNode.Tag is Autodesk.Map.IM.Data.Doc.Topologies.Topology)
            {
                Autodesk.Map.IM.Data.Doc.Topologies.Topology t1 = (Autodesk.Map.IM.Data.Doc.Topologies.Topology)obj;
                Autodesk.Map.IM.Data.Doc.Topologies.Topology t2 = (Autodesk.Map.IM.Data.Doc.Topologies.Topology)startNode.Tag;
                if (t2.ID == t1.ID)
                {
                    return ExpandNode(startNode);
                }
            }
            else if (obj is Autodesk.Map.IM.Data.Intersection && startNode.Tag is Autodesk.Map.IM.Data.Intersection)
            {
                Intersection in1 = (Intersection)obj;
                Intersection in2 = (Intersection)startNode.Tag;
                if (in2.ID == in1.ID)
                {
                    return ExpandNode(startNode);
                }
            }
            else if (obj is Autodesk.Map.IM.Data.Utility && startNode.Tag is Autodesk.Map.IM.Data.Utility)
            {
                Utility u1 = (Utility)obj;
                Utility u2 = (Utility)startNode.Tag;
                if (u2.ID == u1.ID)
                {
                    return ExpandNode(startNode);
                }
            }
            else if (obj is Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchTemplate && startNode.Tag is Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchTemplate)
            {
                NetworkSearchTemplate nst1 = (NetworkSearchTemplate)obj;
                NetworkSearchTemplate nst2 = (NetworkSearchTemplate)startNode.Tag;
                if (nst2.ID == nst1.ID)
                {
                    return ExpandNode(startNode);
                }
            }
            else if (obj is Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchCondition && startNode.Tag is Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchCondition)
            {
                NetworkSearchCondition nsc1 = (NetworkSearchCondition)obj;
                NetworkSearchCondition nsc2 = (NetworkSearchCondition)startNode.Tag;
                if (nsc2.ID == nsc1.ID)
                {
                    return ExpandNode(startNode);
                }
            }

            else if (obj is Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaPlan && startNode.Tag is Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaPlan)
            {
                Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaPlan sp1 = (Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaPlan)obj;
                Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaPlan sp2 = (Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaPlan)startNode.Tag;

                // Schema plans and, below, location definitions are compared with Equals instead
                // of by ID.
                if (sp2.Equals(sp1))
                {
                    return ExpandNode(startNode);
                }
            }           

            else if (obj is Autodesk.Map.IM.Data.Doc.LocationDef && startNode.Tag is Autodesk.Map.IM.Data.Doc.LocationDef)
            {
                Autodesk.Map.IM.Data.Doc.LocationDef nsc1 = (Autodesk.Map.IM.Data.Doc.LocationDef)obj;
                Autodesk.Map.IM.Data.Doc.LocationDef nsc2 = (Autodesk.Map.IM.Data.Doc.LocationDef)startNode.Tag;

                if (nsc2.Equals(nsc1))
                {
                    return ExpandNode(startNode);
                }
            }

            else if (obj is String && startNode.Tag is String)
            {
                // String Tags are compared by value, which is how the "cmConditions" and
                // "cmTemplates" folders can be found.
                String str1 = (String)obj;
                String str2 = (String)startNode.Tag;
                if (str1 == str2)
                {
                    return ExpandNode(startNode);
                }
            }

            else if (obj is Autodesk.Map.IM.Data.Doc.Lrs.Lrs && startNode.Tag is Autodesk.Map.IM.Data.Doc.Lrs.Lrs)
            {
                Autodesk.Map.IM.Data.Doc.Lrs.Lrs lrs1 = (Autodesk.Map.IM.Data.Doc.Lrs.Lrs)obj;
                Autodesk.Map.IM.Data.Doc.Lrs.Lrs lrs2 = (Autodesk.Map.IM.Data.Doc.Lrs.Lrs)startNode.Tag;
                // LRS definitions are matched by reference, so an Lrs object loaded separately
                // does not match even if it describes the same definition.
                if (ReferenceEquals(lrs2, lrs1))
                {
                    return ExpandNode(startNode);
                }
            }



            // The search is depth-first in pre-order, and the first matching node in that order
            // wins. If a node matched by type but not by identity, the search still goes on into
            // its children.
            foreach (TreeNode subnode in startNode.Nodes)
            {
                if (FindObject(subnode, obj))
                {
                    return true;
                }
            }
            return false;
        }

        public TBTreeForm()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // The icon indices used throughout come from TiffImageListProvider, so the tree's
            // image list must come from the same provider.
            TbtTreeView.ImageList = TiffImageListProvider.GetImageList(false);
        }

        /// <summary>
        /// Has the same signature as UpdateTBTreePrivate, so Invoke can pass the flag through on
        /// the UI thread.
        /// </summary>
        private delegate void UpdateTBTreeHandler(bool showLabelDefinitions);
        /// <summary>
        /// The Topbase connection
        /// </summary>
        public TBConnection Connection
        {
            get 
            { 
                return _tbConnection; 
            }
            set
            {
                // Every assignment rebuilds the tree, including assigning the same connection
                // again or null, which shows the placeholder root.
                _tbConnection = value;
                this.UpdateTBTree(false);
            }
        }
        /// <summary>
        /// The treeview of the TBTreeForm
        /// </summary>
        public TreeView TBTreeView
        {
            get { return TbtTreeView; }
        }
        /// <summary>
        /// Root node of our tree
        /// </summary>
        public TreeNode RootNode
        {
            get
            {
                return _rootNode;
            }
        }
        /// <summary>
        /// Username + "at" + datasource 
        /// </summary>
        public string UsernameAndDatasource
        {
            get
            {
                if (_tbConnection != null)
                {
                    // Returns an empty string when no connection is set.
                    return _tbConnection.Identifier.SafeConnectionString;
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// Rootnode name => Username + @ + datasource 
        /// </summary>
        public string RootNodeName
        {
            get
            {
                if (_tbConnection != null)
                {
                    // This text becomes the root node label while the connection is open; it is
                    // empty when no connection is set.
                    return _tbConnection.Identifier.ShortConnectionString;
                }
                else
                {
                    return string.Empty;
                }                
            }
        }
        /// <summary>
        /// Node containing all topic information
        /// </summary>
        public TreeNode TopicsNode
        {
            // Set only by a rebuild with an open connection; PrintTopic compares against it.
            get { return _topicsNode; }
        }
        /// <summary>
        /// Node containing all domains
        /// </summary>
        public TreeNode DomainsNode
        {
           get { return _domainsNode; }
        }
        /// <summary>
        /// Node containing all Representation information
        /// </summary>
        public TreeNode RepresentationNode
        {
            get { return _representationNode; }
        }
        /// <summary>
        /// Node containing all topologies information
        /// </summary>
        public TreeNode TopologiesNode
        {
            get { return _topologiesNode; }
        }
        /// <summary>
        /// Node containing all intersection information
        /// </summary>
        public TreeNode IntersectionNode
        {
            get { return _intersectionNode; }
        }
        /// <summary>
        /// Node containing all utilities information
        /// </summary>
        public TreeNode UtilitiesNode
        {
            get { return _utilitiesNode; }
        }
        /// <summary>
        /// Node containing all lrs information
        /// </summary>
        public TreeNode LrsNode
        {
            get { return _lrsNode; }
        }
        /// <summary>
        /// Marked obsolete; the constructor sets the tree's image list directly.
        /// </summary>
        [Obsolete("Not used anymore. Set TbtTreeView.ImageList directly.")]
        protected ImageList TbtImageList;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        //the treeview containing all Topbase objects
        protected System.Windows.Forms.TreeView TbtTreeView;

        protected Document Document { get; set; }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Components are disposed only on an explicit Dispose (disposing true), then the base
            // class releases the control itself.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        
        /// <summary>
        /// Maps a feature class type to its icon. Point, line string, polygon, label and attribute
        /// types get their own icon; for example Polygon gives the area feature class icon, and any
        /// other type keeps the generic feature class icon.
        /// </summary>
        private int GetImageIndex(FeatureClassType type)
        {            
            int imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmFeatureClass);
 
            switch (type)
            {
                case FeatureClassType.Point:
                    imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmPointFC);
                    break;
                case FeatureClassType.LineString:
                    imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmLineFC);
                    break;
                case FeatureClassType.Polygon:
                    imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmAreaFC);
                    break;
                case FeatureClassType.Label:
                    imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmLabelFC);
                    break;
                case FeatureClassType.Attribute:
                    imageIndex = TiffImageListProvider.GetImageIndex(TiffNames.CmBusinessFeatureClass);
                    break;
            }
            return imageIndex;
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TBTreeForm));
            this.TbtTreeView = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // TbtTreeView
            // 
            resources.ApplyResources(this.TbtTreeView, "TbtTreeView");
            this.TbtTreeView.Name = "TbtTreeView";
            this.Controls.Add(this.TbtTreeView);
            this.Name = "TBTreeForm";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }
        #endregion
    }    
}
