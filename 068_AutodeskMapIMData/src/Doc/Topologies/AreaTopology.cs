using System.Collections.Generic;

namespace Autodesk.Map.IM.Data.Doc.Topologies
{
    /// <summary>
    /// Implements the <see cref="TopologyType.Area"/> of <see cref="Topology"/>.
    /// </summary>
    public class AreaTopology : Topology
    {
        /// <summary>
        /// The topology type is fixed to Area at construction and is read-only after that.
        /// </summary>
        public AreaTopology(TBConnection connection) : base(connection)
        {
            SetReadOnlyValue(ATTR_TYPE, GetCharacter(TopologyType.Area));
        }

        /// <summary>
        /// Gets the line class feature class.
        /// </summary>
        /// <value>The area line feature class.</value>
        public FeatureClass LineClass
        {
            get
            {
                // Exactly one definition per role is expected; zero or several throw
                // InvalidTopologyDefinitionException. The other role properties below follow the
                // same rule.
                ICollection<TopologyDef> topologyDefs = GetTopologyDefs(TopologyDef.DefTypeEnum.Line);
                if (topologyDefs.Count != 1)
                {
                    throw new InvalidTopologyDefinitionException();
                }
                // ICollection has no indexer, so the loop is used to pick out its only element.
                TopologyDef def = null;
                // Get reference to a single topologyDef in the collection.
                foreach (TopologyDef td in topologyDefs)
                {
                    def = td;
                }
                // The definition's FeatureClassID is resolved through the connection's feature
                // class list.
                return Connection.FeatureClasses[def.FeatureClassID];
            }
        }

        /// <summary>
        /// Gets the area centroid class feature class.
        /// </summary>
        /// <value>The area centroid feature class.</value>
        public FeatureClass CentroidClass
        {
            get
            {
                ICollection<TopologyDef> topologyDefs = GetTopologyDefs(TopologyDef.DefTypeEnum.Centroid);
                if (topologyDefs.Count != 1)
                {
                    throw new InvalidTopologyDefinitionException();
                }
                TopologyDef def = null;
                // Get reference to a single topologyDef in the collection.
                foreach (TopologyDef td in topologyDefs)
                {
                    def = td;
                }
                return Connection.FeatureClasses[def.FeatureClassID];
            }
        }

        /// <summary>
        /// Gets the area polygon class feature class.
        /// </summary>
        /// <value>The area polygon feature class.</value>
        public FeatureClass PolygonClass
        {
            get
            {
                ICollection<TopologyDef> topologyDefs = GetTopologyDefs(TopologyDef.DefTypeEnum.Polygon);
                if (topologyDefs.Count != 1)
                {
                    throw new InvalidTopologyDefinitionException();
                }
                TopologyDef def = null;
                // Get reference to a single topologyDef in the collection.
                foreach (TopologyDef td in topologyDefs)
                {
                    def = td;
                }
                return Connection.FeatureClasses[def.FeatureClassID];
            }
        }

        /// <summary>
        /// Gets the area error polygon class feature class.
        /// </summary>
        /// <value>The area error polygon feature class.</value>
        public FeatureClass ErrorPolygonClass
        {
            get
            {
                ICollection<TopologyDef> topologyDefs = GetTopologyDefs(TopologyDef.DefTypeEnum.ErrorPolygon);
                if (topologyDefs.Count != 1)
                {
                    throw new InvalidTopologyDefinitionException();
                }
                TopologyDef def = null;
                // Get reference to a single topologyDef in the collection.
                foreach (TopologyDef td in topologyDefs)
                {
                    def = td;
                }
                return Connection.FeatureClasses[def.FeatureClassID];
            }
        }

        /// <summary>
        /// Gets the area edge class feature class.
        /// </summary>
        /// <value>The area edge feature class.</value>
        public FeatureClass EdgeClass
        {
            get
            {
                ICollection<TopologyDef> topologyDefs = GetTopologyDefs(TopologyDef.DefTypeEnum.Edge);
                if (topologyDefs.Count != 1)
                {
                    throw new InvalidTopologyDefinitionException();
                }
                TopologyDef def = null;
                // Get reference to a single topologyDef in the collection.
                foreach (TopologyDef td in topologyDefs)
                {
                    def = td;
                }
                return Connection.FeatureClasses[def.FeatureClassID];
            }
        }

        /// <summary>
        /// Gets the centroid mapping class feature class.
        /// </summary>
        /// <value>The centroid mapping feature class.</value>
        public FeatureClass CentroidMappingClass
        {
            get
            {
                ICollection<TopologyDef> topologyDefs = GetTopologyDefs(TopologyDef.DefTypeEnum.CentroidMapping);
                if (topologyDefs.Count != 1)
                {
                    throw new InvalidTopologyDefinitionException();
                }
                TopologyDef def = null;
                // Get reference to a single topologyDef in the collection.
                foreach (TopologyDef td in topologyDefs)
                {
                    def = td;
                }
                return Connection.FeatureClasses[def.FeatureClassID];
            }
        }

        /// <summary>
        /// Gets the area island class feature class.
        /// </summary>
        /// <value>The island feature class.</value>
        public FeatureClass IslandClass
        {
            get
            {
                ICollection<TopologyDef> topologyDefs = GetTopologyDefs(TopologyDef.DefTypeEnum.Island);
                if (topologyDefs.Count != 1)
                {
                    throw new InvalidTopologyDefinitionException();
                }
                TopologyDef def = null;
                // Get reference to a single topologyDef in the collection.
                foreach (TopologyDef td in topologyDefs)
                {
                    def = td;
                }
                return Connection.FeatureClasses[def.FeatureClassID];
            }
        }

        /// <summary>
        /// Gets the filter expression that is applied to the area line class feature class.
        /// </summary>
        public string LineFilterExpression
        {
            get
            {
                ICollection<TopologyDef> topologyDefs = GetTopologyDefs(TopologyDef.DefTypeEnum.Line);
                if (topologyDefs.Count != 1)
                {
                    throw new InvalidTopologyDefinitionException();
                }
                // Get reference to a single topologyDef in the collection.
                TopologyDef def = null;
                foreach (TopologyDef td in topologyDefs)
                {
                    def = td;
                }
                // A missing statement comes back as an empty string, so callers never receive
                // null.
                return def.AddSqlStatement ?? "";
            }
        }

        /// <summary>
        /// Gets the filter expression that is applied to the area centroid class feature class.
        /// </summary>
        public string CentroidFilterExpression
        {
            get
            {
                ICollection<TopologyDef> topologyDefs = GetTopologyDefs(TopologyDef.DefTypeEnum.Centroid);
                if (topologyDefs.Count != 1)
                {
                    throw new InvalidTopologyDefinitionException();
                }
                // Get reference to a single topologyDef in the collection.
                TopologyDef def = null;
                foreach (TopologyDef td in topologyDefs)
                {
                    def = td;
                }
                // As for the line filter, null is returned as an empty string.
                return def.AddSqlStatement ?? "";
            }
        }

        /// <summary>
        /// Feature classes defining faces
        /// </summary>
        public override IList<FeatureClass> DefiningFeatureClasses
        {
            get
            {
                List<FeatureClass> fClasses = new List<FeatureClass>();
                foreach (TopologyDef topoDef in TopologyDefs)
                {
                    // Only Centroid and Line definitions define faces. Unlike the single-role
                    // properties, this does not check how many there are.
                    if (topoDef.DefType == TopologyDef.DefTypeEnum.Centroid ||
                        topoDef.DefType == TopologyDef.DefTypeEnum.Line)
                    {
                        fClasses.Add(Connection.FeatureClasses[topoDef.FeatureClassID]);
                    }
                }
                return fClasses;
            }
        }

        /// <summary>
        /// Holds every definition that is neither Centroid nor Line. Together with
        /// DefiningFeatureClasses it covers each definition exactly once.
        /// </summary>
        public override IList<FeatureClass> SupportFeatureClasses
        {
            get
            {
                List<FeatureClass> fClasses = new List<FeatureClass>();
                foreach (TopologyDef topoDef in TopologyDefs)
                {
                    if (topoDef.DefType != TopologyDef.DefTypeEnum.Centroid &&
                        topoDef.DefType != TopologyDef.DefTypeEnum.Line)
                    {
                        fClasses.Add(Connection.FeatureClasses[topoDef.FeatureClassID]);
                    }
                }
                return fClasses;
            }
        }
    }
}
