/*
 * Defines the XML update node for an area topology, which holds the source line and centroid
 * feature classes, their filter expressions and two numeric tolerances. Each setter passes its own
 * property name to ReplaceValue from the base node. Instances compare and test equal by
 * case-insensitive Name only. When compared with a LogicalTopologyNode, an area node sorts first.
 * InitWithValidatingValues gives the node a generated name unless it is marked for deletion.
 */
using System;
using System.Drawing.Design;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Tools.Localization;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    [Serializable]
    public class AreaTopologyNode : TopologyNode
    {
    	/// <summary>
    	/// Sets the numeric defaults for nodes built in code; the string properties start as null.
    	/// </summary>
    	public AreaTopologyNode()
    	{
    		arcLinearize = 0.08;
    		areaModificationTolerance = 1.0;
    		AreaModificationTolerance = 1.0;
    	}

    	/// <summary>
    	/// Deserialization path keeps the values that the base constructor restored, and sets no
    	/// field defaults over them.
    	/// </summary>
    	protected AreaTopologyNode([NotNull]SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The base constructor has restored the stored values, and every value-type property
            // is stored, so no default is set here: it would overwrite them.
        }

        [XmlAttribute]
        [CanBeNull]
        public string LineFeatureClass
        {
            get { return lineFeatureClass; }
            // The setter's method name is "set_LineFeatureClass", so Substring(4) drops "set_" and
            // passes "LineFeatureClass" as the property name. The same pattern is used by every
            // setter in this file.
            set { ReplaceValue(ref lineFeatureClass, value, MethodInfo.GetCurrentMethod().Name.Substring(4), NormalizeToUpper); }
        }

        [XmlAttribute]
        [CanBeNull]
        public string LineFilterExpression
        {
            get { return lineFilterExpression; }
            // Unlike the feature class names, no NormalizeToUpper step is passed here, so the
            // expression goes to ReplaceValue as given.
            set { ReplaceValue(ref lineFilterExpression, value, MethodInfo.GetCurrentMethod().Name.Substring(4)); }
        }

        [XmlAttribute]
        [CanBeNull]
        public string CentroidFeatureClass
        {
            get { return centroidFeatureClass; }
            set { ReplaceValue(ref centroidFeatureClass, value, MethodInfo.GetCurrentMethod().Name.Substring(4), NormalizeToUpper); }
        }

        [XmlAttribute]
        [CanBeNull]
        public string CentroidFilterExpression
        {
            get { return centroidFilterExpression; }
            set { ReplaceValue(ref centroidFilterExpression, value, MethodInfo.GetCurrentMethod().Name.Substring(4)); }
        }

        [XmlAttribute]
        public double ArcLinearize
        {
            get { return arcLinearize; }
            set { ReplaceValue(ref arcLinearize, value, MethodInfo.GetCurrentMethod().Name.Substring(4)); }
        }

        [XmlAttribute]
        public double AreaModificationTolerance
        {
            get { return areaModificationTolerance; }
            set { ReplaceValue(ref areaModificationTolerance, value, MethodInfo.GetCurrentMethod().Name.Substring(4)); }
        }

    	/// <summary>
    	/// Any other node type gets -1, a LogicalTopologyNode included. LogicalTopologyNode answers
    	/// 1 against an area node, so the two orders agree and area nodes sort first.
    	/// </summary>
    	public override int CompareTo(StructureNode other)
        {
            AreaTopologyNode typed = other as AreaTopologyNode;

            if (typed == null)
            {
                if (other is LogicalTopologyNode)
                {
                    return -1;
                }

                return -1;
            }

            return CompareTo(typed);
        }

        public override int GetHashCode()
        {
            // XORs in a constant for this type, so an area node and a logical node with the same
            // base hash still hash differently.
            return base.GetHashCode() ^ "AreaTopologyNode".GetHashCode();
        }

        public bool Equals([CanBeNull]AreaTopologyNode other)
        {
            // Equality is a case-insensitive Name match, so "Topo1" equals "TOPO1". A null
            // argument gives -1 and therefore false.
            return CompareTo(other) == 0;
        }

        public int CompareTo([CanBeNull]AreaTopologyNode other)
        {
            if (other == null)
            {
                return -1;
            }

            // String.Compare orders a null Name before any non-null one.
            return String.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            // A node marked for deletion keeps its current name, because it must still identify
            // the existing topology.
            if (Operation == StructureOperation.Delete)
                return;

            // Produces names such as "AREA_TOPO_4711", which replace any name already set.
            Name = "AREA_TOPO_" + randomGeneratorForDefaultValues.Next(1, 999999);
        }
    }

}
