/*
 * Represents one topology definition row, which ties a feature class to a topology under a
 * definition type and carries optional extra SQL, a split attribute and flow-direction settings.
 * The feature class, the type and the topology ID are read-only fields: the constructor sets the
 * first two, and OnInserting copies the topology ID from the owning list's topology. Each of the
 * three flow-value lists is stored as one escaped, comma-separated string.
 * ConvertCollectionToString and ConvertStringToCollection translate between the two forms; each
 * public list is parsed on first read and cached, and ValueToFlowCache merges the three into a
 * value-to-direction map. Reading flow values requires FlowAttributeName, and clearing that name
 * clears the lists.
 */
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data.Doc.Topologies
{
    [DebuggerDisplay("ID = {ID}, TopologyId = {TopologyID}")]
    [Field(ATTR_ID, typeof(Int64), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_TOPOLOGY_ID, typeof(Int64), IsReadOnly = true)]
    [Field(ATTR_F_CLASS_ID, typeof(Int64), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_DEF_TYPE, typeof(Char), HasIndex = true, IsReadOnly = true)]
    [Field(ATTR_ADD_SQL_STATEMENT, typeof(String))]
    [Field(ATTR_SPLIT_ATTR_NAME, typeof(String))]
    [Field(ATTR_FLOW_ATTR_NAME, typeof(String))]
    [Field(ATTR_FLOW_VALUES_FORWARD, typeof(String))]
    [Field(ATTR_FLOW_VALUES_BACKWARD, typeof(String))]
    [Field(ATTR_FLOW_VALUES_BOTH, typeof(String))]
    public class TopologyDef : MetaDataEntry, IEquatable<TopologyDef>
    {
        public const String ATTR_ID = "ID";
        public const String ATTR_F_CLASS_ID = "F_CLASS_ID";
        public const String ATTR_ADD_SQL_STATEMENT = "ADD_SQL_STATEMENT";
        public const String ATTR_TOPOLOGY_ID = "TOPOLOGY_ID";
        public const String ATTR_DEF_TYPE = "DEF_TYPE";
        public const String ATTR_SPLIT_ATTR_NAME = "SPLIT_ATTR_NAME";
        public const String ATTR_FLOW_ATTR_NAME = "FLOW_ATTR_NAME";
        public const String ATTR_FLOW_VALUES_FORWARD = "FLOW_VALUES_FORWARD";
        public const String ATTR_FLOW_VALUES_BACKWARD = "FLOW_VALUES_BACKWARD";
        public const String ATTR_FLOW_VALUES_BOTH = "FLOW_VALUES_BOTH";
        #region Attributes

        /// <summary>
        /// Created on first read of TopologyFcSplitList; while it is null, OnInserted has no split
        /// entries to insert.
        /// </summary>
        private TopologyFcSplitList topologyFcSplitList;

        /// <summary>
        /// Separates stored values; a comma inside a value is written as the escape character
        /// followed by the comma.
        /// </summary>
        private const Char VALUES_SEPARATOR = ',';

        /// <summary>
        /// Makes the next character literal; a backslash inside a value is stored doubled.
        /// </summary>
        private const Char VALUES_ESCAPE = '\\';

        /// <summary>
        /// Parsed caches of the stored strings; each list cache is reset by its setter, and the map
        /// is reset whenever any list or an empty flow attribute name is assigned.
        /// </summary>
        private HashMap<String, LogicalTopology.Flow> valueToFlowCache;
        private List<String> flowValuesForward;
        private List<String> flowValuesBackward;
        private List<String> flowValuesBoth;

        #endregion

        #region Constructor
        public TopologyDef() { }

        public TopologyDef(long featureClassId, DefTypeEnum type)
        {
            // The read-only fields are set through SetReadOnlyValue rather than the indexer; the
            // enum is narrowed to its character, so DefTypeEnum.Line stores 'E'.
            SetReadOnlyValue(ATTR_F_CLASS_ID, featureClassId);
            SetReadOnlyValue(ATTR_DEF_TYPE, (Char)(type));
        }
        #endregion

        #region Properties

        #region System Attributes

        /// <summary>
        /// Read-only, ID of the topology definition.    
        /// </summary>
        public long? ID
        {
            // Null when no ID value is present, unlike Topology.ID, which substitutes a default.
            get { return GetNullable<long>(ATTR_ID); }
        }

        /// <summary>
        /// The FeatureClassId of the feature class where the topology definition belongs to.
        /// </summary>
        [AttributeValidationRule("TB_TOPOLOGY_DEF", "F_CLASS_ID")]
        public long FeatureClassID
        {
            // Reports -1 when no feature class ID is stored.
            get { return GetValueType(ATTR_F_CLASS_ID, -1L); }
        }

        [AttributeValidationRule("TB_TOPOLOGY_DEF", "TOPOLOGY_ID")]
        public long TopologyID
        {
            get
            {
                return GetValueType(ATTR_TOPOLOGY_ID, -1L);
            }
        }

        [AttributeValidationRule("TB_TOPOLOGY_DEF", "ADD_SQL_STATEMENT")]
        public String AddSqlStatement
        {
            get { return GetObject<String>(ATTR_ADD_SQL_STATEMENT); }
            set { this[ATTR_ADD_SQL_STATEMENT] = value; }
        }

        [AttributeValidationRule("TB_TOPOLOGY_DEF", "DEF_TYPE")]
        public DefTypeEnum DefType
        {
            // The stored character is cast straight to the enum, so 'S' yields Polygon; a
            // character not listed gives an unnamed enum value, and a missing one gives the space
            // code.
            get { return (DefTypeEnum)(GetValueType<Char>(ATTR_DEF_TYPE, ' ')); }
        }

        #endregion

        #region Default Split
        [AttributeValidationRule("TB_TOPOLOGY_DEF", "SPLIT_ATTR_NAME")]
        public String SplitAttributeName
        {
            get { return GetObject<String>(ATTR_SPLIT_ATTR_NAME); }
            set { this[ATTR_SPLIT_ATTR_NAME] = value; }
        }
        #endregion

        #region Partition Network Fields
        /// <summary>
        /// Holds the name of the attribute that carries the flow direction information.
        /// </summary>
        [AttributeValidationRule("TB_TOPOLOGY_DEF", "FLOW_ATTR_NAME")]
        public String FlowAttributeName
        {
            get { return GetObject<String>(ATTR_FLOW_ATTR_NAME); }
            set
            {
                // An empty or null name also wipes the three stored value strings and the
                // direction map; the list setters accept null without a name, so this runs before
                // the name is written. A non-empty name leaves existing values untouched.
                if (String.IsNullOrEmpty(value))
                {
                    FlowValuesForward = null;
                    FlowValuesBackward = null;
                    FlowValuesBoth = null;
                    valueToFlowCache = null;
                }
                this[ATTR_FLOW_ATTR_NAME] = value;
            }
        }

        [AttributeValidationRule("TB_TOPOLOGY_DEF", "FLOW_VALUES_FORWARD")]
        private String FlowValuesForwardString
        {
            get { return GetObject<String>(ATTR_FLOW_VALUES_FORWARD); }
            set { this[ATTR_FLOW_VALUES_FORWARD] = value; }
        }

        public IList<String> FlowValuesForward
        {
            get
            {
                // Throws InvalidOperationException when no flow attribute name is set. Otherwise
                // the stored string is parsed once and the list cached, so edits to the returned
                // list change the cache but not the stored string.
                if (String.IsNullOrEmpty(FlowAttributeName))
                    throw new InvalidOperationException(Properties.Resources.ExceptionTextFlowAttributeNameNotSet);

                if (flowValuesForward == null)
                    flowValuesForward = ConvertStringToCollection(FlowValuesForwardString);

                return flowValuesForward;
            }
            set
            {
                // Null is accepted even without a flow attribute name, which lets
                // FlowAttributeName clear the lists; a non-null list requires the name. The list
                // is encoded and stored, and both caches are dropped so the next read reparses the
                // stored form.
                if (value != null && String.IsNullOrEmpty(FlowAttributeName))
                    throw new InvalidOperationException(Properties.Resources.ExceptionTextFlowAttributeNameNotSet);

                FlowValuesForwardString = ConvertCollectionToString(value);
                flowValuesForward = null;
                valueToFlowCache = null;
            }
        }

        [AttributeValidationRule("TB_TOPOLOGY_DEF", "FLOW_VALUES_BACKWARD")]
        private String FlowValuesBackwardString
        {
            get { return GetObject<String>(ATTR_FLOW_VALUES_BACKWARD); }
            set { this[ATTR_FLOW_VALUES_BACKWARD] = value; }
        }

        public IList<String> FlowValuesBackward
        {
            get
            {
                // Same rules as FlowValuesForward, applied to the backward values string.
                if (String.IsNullOrEmpty(FlowAttributeName))
                    throw new InvalidOperationException(Properties.Resources.ExceptionTextFlowAttributeNameNotSet);

                if (flowValuesBackward == null)
                    flowValuesBackward = ConvertStringToCollection(FlowValuesBackwardString);

                return flowValuesBackward;
            }
            set
            {
                // Same rules as the FlowValuesForward setter, for the backward values.
                if (value != null && String.IsNullOrEmpty(FlowAttributeName))
                    throw new InvalidOperationException(Properties.Resources.ExceptionTextFlowAttributeNameNotSet);

                FlowValuesBackwardString = ConvertCollectionToString(value);
                flowValuesBackward = null;
                valueToFlowCache = null;
            }
        }

        [AttributeValidationRule("TB_TOPOLOGY_DEF", "FLOW_VALUES_BOTH")]
        private String FlowValuesBothString
        {
            get { return GetObject<String>(ATTR_FLOW_VALUES_BOTH); }
            set { this[ATTR_FLOW_VALUES_BOTH] = value; }
        }

        public IList<String> FlowValuesBoth
        {
            get
            {
                // Same rules as FlowValuesForward, applied to the values flowing both ways.
                if (String.IsNullOrEmpty(FlowAttributeName))
                    throw new InvalidOperationException(Properties.Resources.ExceptionTextFlowAttributeNameNotSet);

                if (flowValuesBoth == null)
                    flowValuesBoth = ConvertStringToCollection(FlowValuesBothString);

                return flowValuesBoth;
            }
            set
            {
                // Same rules as the FlowValuesForward setter, for the values flowing both ways.
                if (value != null && String.IsNullOrEmpty(FlowAttributeName))
                    throw new InvalidOperationException(Properties.Resources.ExceptionTextFlowAttributeNameNotSet);

                FlowValuesBothString = ConvertCollectionToString(value);
                flowValuesBoth = null;
                valueToFlowCache = null;
            }
        }

        public HashMap<String, LogicalTopology.Flow> ValueToFlowCache
        {
            get
            {
                if (valueToFlowCache == null)
                {
                    // Built once from the forward, backward and both lists, in that order, with
                    // keys compared by StringEqualityComparer.Instance; with no flow attribute
                    // name the map stays empty.
                    valueToFlowCache = new HashMap<string, LogicalTopology.Flow>(EqualityComparers.StringEqualityComparer.Instance);
                    if (!String.IsNullOrEmpty(FlowAttributeName))
                    {
                        foreach (var s in FlowValuesForward)
                        {
                            valueToFlowCache.Put(s, LogicalTopology.Flow.Forward);
                        }
                        foreach (var s in FlowValuesBackward)
                        {
                            valueToFlowCache.Put(s, LogicalTopology.Flow.Backward);
                        }
                        foreach (var s in FlowValuesBoth)
                        {
                            valueToFlowCache.Put(s, LogicalTopology.Flow.Both);
                        }
                    }
                }
                return valueToFlowCache.Clone();
            }
        }
        #endregion

        #region Feature Class Split Views
        public TopologyFcSplitList TopologyFcSplitList
        {
            get
            {
                if (topologyFcSplitList == null)
                {
                    topologyFcSplitList = new TopologyFcSplitList(this);
                }
                return topologyFcSplitList;
            }
        }

        #endregion

        #endregion

        #region Lifecycle methods called from base class
        protected internal override void OnInserting()
        {
            // Copies the owning topology's ID into TOPOLOGY_ID before insertion; with no
            // collection the field stays empty and TopologyID reports -1.
            TopologyDefList collection = (TopologyDefList)(this.Collection);
            if (collection != null)
                this.SetReadOnlyValue(ATTR_TOPOLOGY_ID, collection.Topology.ID);
        }

        protected internal override void OnInserted()
        {
            // Inserts split entries collected before this definition was stored; a split list that
            // was never read is skipped.
            if (topologyFcSplitList != null)
            {
                foreach (TopologyFcSplit topologyFcSplit in topologyFcSplitList)
                {
                    topologyFcSplitList.Insert(topologyFcSplit);
                }
            }
        }

        protected internal override void OnDeleting()
        {
            // Uses the property, so the split list is created if needed and then cleared before
            // the definition is deleted.
            TopologyFcSplitList.Clear();
        }

        #endregion

        #region Implementation of IEquatable<TopologyDef>

        public bool Equals(TopologyDef other)
        {
            if (other == null)
                return false;

            // Compares by value only when both sides have an ID and both belong to a collection.
            // Then the IDs must match and the owning topologies must be equal by Topology.Equals;
            // in every other case only the same instance is equal.
            long? id = GetNullable<long>(ATTR_ID);
            long? oid = other.GetNullable<long>(ATTR_ID);
            if (id.HasValue && oid.HasValue && this.Collection != null)
            {
                var topology = ((TopologyDefList)(this.Collection)).Topology;
                if (other.Collection != null)
                {
                    var otherTopology = ((TopologyDefList)(other.Collection)).Topology;
                    return id.Value == oid.Value && topology.Equals(otherTopology);
                }
            }

            return ReferenceEquals(this, other);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as TopologyDef);
        }

        public override int GetHashCode()
        {
            // ID is nullable, and a null long? hashes to 0, so all definitions without an ID share
            // that hash code.
            return ID.GetHashCode();
        }

        #endregion

        #region Feature Split Views Helpers

        /// <summary>
        /// Each member's value is the character code stored in DEF_TYPE, so the field converts by a
        /// plain cast; for example Connectivity is 'T', which is 84.
        /// </summary>
        public enum DefTypeEnum : int
        {
            Centroid = (int)'C',

            Line = (int)'E',

            Polygon = (int)'S',

            ErrorPolygon = (int)'R',

            Island = (int)'I',

            CentroidMapping = (int)'M',

            Edge = (int)'H',

            Feature = (int)'F',

            Connectivity = (int)'T',
        }
        /// <summary>
        /// Retrieves the string value out of the attribute value.
        /// Makes call to <see cref="GetValueAsString(Autodesk.Map.IM.Data.Doc.Attribute, object)"/>.
        /// </summary>
        /// <param name="attribute">Defines which attribute is taken.</param>
        /// <returns>The string representation.</returns>
        public static String GetValueAsString(Attribute attribute)
        {
            return GetValueAsString(attribute, attribute.Value);
        }

        /// <summary>
        /// Retrieves the string value out of the attribute value.
        /// </summary>
        /// <param name="attribute">Defines the attribute.</param>
        /// <param name="value">The value to convert, must be fitting to this attribute.</param>
        /// <returns>The string representation.</returns>
        public static string GetValueAsString(Attribute attribute, object value)
        {
            // Both overloads delegate to TopologyFcSplit, so definitions and splits format
            // attribute values the same way.
            return TopologyFcSplit.GetValueAsString(attribute, value);
        }

        public static bool IsPossibleStringValue(Attribute attribute, String value)
        {
            // Delegates to TopologyFcSplit, keeping the value check the same as for splits.
            return TopologyFcSplit.IsPossibleStringValue(attribute, value);
        }

        public static String ConvertCollectionToString(ICollection<String> value)
        {
            // Writes each distinct non-empty value with commas and backslashes escaped, followed
            // by a comma; null and empty values together produce one empty entry. Example: a,b
            // then c then null gives a\,b,c,, and trimming the last comma leaves a\,b,c, as the
            // result.
            var sb = new StringBuilder();
            var set = new Autodesk.Map.IM.Collections.Generic.HashSet<String>(EqualityComparers.StringEqualityComparer.Instance);
            if (value != null)
            {
                foreach (String s in value)
                {
                    if (!String.IsNullOrEmpty(s))
                    {
                        // Only add non-empty flow types
                        if (set.Put(s))
                        {
                            var sub = new StringBuilder(s.Length);
                            foreach (Char c in s)
                            {
                                switch (c)
                                {
                                    case VALUES_SEPARATOR:
                                        sub.Append(VALUES_ESCAPE);
                                        sub.Append(VALUES_SEPARATOR);
                                        break;
                                    case VALUES_ESCAPE:
                                        sub.Append(VALUES_ESCAPE);
                                        sub.Append(VALUES_ESCAPE);
                                        break;
                                    default:
                                        sub.Append(c);
                                        break;

                                }
                            }
                            sb.Append(sub);
                            sb.Append(VALUES_SEPARATOR);
                        }
                    }
                    else
                    {
                        if (set.Put(String.Empty))
                        {
                            // The empty entry represents null and empty values
                            sb.Append(VALUES_SEPARATOR);
                        }
                    }
                }
                // The condition is > 1, so a lone comma is kept: a list holding only null or empty
                // values encodes as a single comma, which parses back to an empty string and null.
                if (sb.Length > 1)
                {
                    // Remove separator after last entry
                    sb.Length--;
                }
            }
            // Null input, an empty list, or a list that produced nothing returns null rather than
            // an empty string.
            if (sb.Length == 0)
                return null;

            return sb.ToString();
        }

        public static List<String> ConvertStringToCollection(String values)
        {
            // Parses the stored form: a backslash makes the next character literal and a comma
            // ends a value. Each distinct non-empty value is added once, in first-seen order. An
            // empty entry, whether at the start, between two commas or after a trailing comma,
            // adds an empty string and null once each. For example, a\,b,c, gives a,b then c, then
            // an empty string and null.
            var result = new List<String>();
            var set = new Autodesk.Map.IM.Collections.Generic.HashSet<String>(EqualityComparers.StringEqualityComparer.Instance);
            if (!String.IsNullOrEmpty(values))
            {
                var sb = new StringBuilder();
                bool escaping = false;
                foreach (Char c in values)
                {
                    if (escaping)
                    {
                        // append char as it is (maybe another VALUES_ESCAPE).
                        sb.Append(c);
                        // The escaped character, even a comma or another backslash, has now been
                        // appended, so escaping stops.
                        escaping = false;
                    }
                    else
                    {
                        switch (c)
                        {
                            case VALUES_ESCAPE:
                                escaping = true;
                                break;
                            case VALUES_SEPARATOR:
                                if (sb.Length > 0)
                                {
                                    String s = sb.ToString();
                                    if (set.Put(s))
                                    {
                                        result.Add(s);
                                    }
                                }
                                else
                                {
                                    // Don't trim. the value is taken as it is!!!          

                                    // Empty entry stands for both the empty value and null
                                    if (set.Put(String.Empty))
                                    {
                                        result.Add(String.Empty);
                                    }
                                    if (set.Put((String)null))
                                    {
                                        result.Add(null);
                                    }
                                }
                                // Clearing the buffer starts the next value; escaped commas never
                                // reach this branch, so they stay inside their value.
                                sb.Length = 0;
                                break;
                            default:
                                sb.Append(c);
                                break;
                        }
                    }
                }

                // The last value has no comma after it; an empty buffer here means the input ended
                // with a comma, which counts as an empty entry.
                if (sb.Length > 0)
                {
                    String s = sb.ToString();
                    if (set.Put(s))
                    {
                        result.Add(s);
                    }
                }
                else
                {
                    // Add empty value and null value for a trailing empty entry.
                    if (set.Put(String.Empty))
                    {
                        result.Add(String.Empty);
                    }
                    if (set.Put((String)null))
                    {
                        result.Add(null);
                    }
                }
            }
            return result;
        }
        #endregion
    }
}
