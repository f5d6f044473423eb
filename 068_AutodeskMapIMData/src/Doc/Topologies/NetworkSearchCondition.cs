using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.Doc.Topologies
{
    /// <summary>
    /// network search condition
    /// </summary>
    [Field("ID", typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field("IS_COST", typeof(bool))]
    [Field("TOPO_TYPE", typeof(NetworkSearchCondition.ConditionType))]
    [Field("TOPOLOGY_ID", typeof(long), IsReadOnly = true)]
    [Field("SQL_STMT", typeof(string))]
    [Field("ACTIVE", typeof(bool))]
    [Field("COMMENTARY", typeof(string), IsLazy = true)]
    [Field("NAME", typeof(string), IsLazy = true)]
    [DebuggerDisplay("{ID}, {Name}, Type: {Type}, Active: {Active}")]
    public class NetworkSearchCondition : MetaDataEntry, ICloneable, IEquatable<NetworkSearchCondition>
    {
        #region Constants
        /// <summary>
        /// Id of TB_NET_SCOND_DEF column ID
        /// </summary>
        public const String ATTR_ID = "ID";

        /// <summary>
        /// Id of TB_NET_SCOND_DEF column IS_COST
        /// </summary>
        public const String ATTR_IS_COST = "IS_COST";

        /// <summary>
        /// Id of TB_NET_SCOND_DEF column TOPO_TYPE
        /// </summary>
        public const String ATTR_TOPO_TYPE = "TOPO_TYPE";

        /// <summary>
        /// Id of TB_NET_SCOND_DEF column TOPOLOGY_ID
        /// </summary>
        public const String ATTR_TOPOLOGY_ID = "TOPOLOGY_ID";

        /// <summary>
        /// Id of TB_NET_SCOND_DEF column SQL_STMT
        /// </summary>
        public const String ATTR_SQL_STMT = "SQL_STMT";

        /// <summary>
        /// Id of TB_NET_SCOND_DEF column ACTIVE
        /// </summary>
        public const String ATTR_ACTIVE = "ACTIVE";

        /// <summary>
        /// Id of TB_NET_SCOND_DEF column COMMENTARY
        /// </summary>
        public const String ATTR_COMMENTARY = "COMMENTARY";

        /// <summary>
        /// Id of TB_NET_SCOND_DEF column NAME
        /// </summary>
        public const String ATTR_NAME = "NAME";

        /// <summary>
        /// Enumeration of possible NETWORK_CONDITIONS
        /// </summary>
        public enum ConditionType
        {
            /// <summary>
            /// Defines that this condition should be processed on nodes
            /// </summary>
            NodeCondition = 1,

            /// <summary>
            /// Defines that this condition should be processed on edges
            /// </summary>
            EdgeCondition = 2
        }
        #endregion

        #region Static readonly fields

        /// <summary>
        /// Built once when the type loads; the translations come from the resource language current
        /// at that moment.
        /// </summary>
        private static readonly Dictionary<ConditionType, string> conditionTypeDictionary = InitConditionTypeDictionary();

        #endregion

        #region Nested Exception Class
        /// <summary>
        /// Defines an exception that is thrown if a condition is deleted that is still used by at least one template.
        /// </summary>
        [Serializable]
        public sealed class ConditionStillUsedException : IndustryModelException
        {
            #region Private Fields

            private string templateName;
            #endregion

            #region Internal Constructors
            /// <summary>
            /// Initializes new instance of <see cref="ConditionStillUsedException"/>.
            /// </summary>
            /// <param name="template">template to be used during exception message</param>
            internal ConditionStillUsedException(
                NetworkSearchTemplate template)
                : base(template != null ? String.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextNetworkConditionInUse, template.Name) : string.Empty)
            {
                // The base constructor has already run with an empty message when template is
                // null, so the null check can only come after it.
                if (template == null)
                {
                    throw new ArgumentNullException("template");
                }
                this.templateName = template.Name;
            }
            #endregion

            #region Private Serialization Constructor
            /// <summary>
            /// Deserialization constructor for creating instances of <see cref="ConditionStillUsedException"/> class.
            /// </summary>
            /// <param name="info">Serialization info</param>
            /// <param name="context">Serialized context</param>
            private ConditionStillUsedException(
                SerializationInfo info,
                StreamingContext context)
                : base(info, context)
            {
                // Must use the same key that GetObjectData writes, or deserialization fails.
                this.templateName = info.GetString("templateName");
            }
            #endregion

            #region Public Methods
            /// <summary>
            /// Method to serialize instances of <see cref="ConditionStillUsedException"/> class.
            /// </summary>
            /// <param name="info">Serialization info</param>
            /// <param name="context">Serialized context</param>
            public override void GetObjectData(
                SerializationInfo info,
                StreamingContext context)
            {
                info.AddValue("templateName", this.templateName);
                base.GetObjectData(info, context);
            }
            #endregion

            #region Public Properties
            /// <summary>
            /// Gets the name of the template.
            /// </summary>
            /// <value>The name of the template.</value>
            public string TemplateName
            {
                get { return this.templateName; }
            }
            #endregion
        }
        #endregion

        #region Static Properties
        /// <summary>
        /// Gets a dictionary containing the translations for the condition types.
        /// </summary>
        public static IDictionary<ConditionType, string> ConditionTypeDictionary
        {
            get { return conditionTypeDictionary; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the translation for a <see cref="ConditionType"/> 
        /// </summary>
        /// <param name="type">condition type</param>
        /// <returns>The translation for the given <see cref="ConditionType"/>
        /// </returns>
        /// <exception cref="ArgumentException">
        /// <paramref name="type"/> must be an element of the <see cref="ConditionType"/> enumeration.
        /// </exception>
        public static string GetConditionTypeTranslation(ConditionType type)
        {
            // A cast integer outside the enum is rejected here, before the dictionary lookup would
            // throw KeyNotFoundException.
            if (!Enum.IsDefined(typeof(ConditionType), type))
            {
                throw new ArgumentException(Resources.ExceptionTextValueNotInEnum, "type");
            }
            return conditionTypeDictionary[type];
        }
        #endregion

        #region Static Private Methods
        private static Dictionary<ConditionType, string> InitConditionTypeDictionary()
        {
            Dictionary<ConditionType, string> dic = new Dictionary<ConditionType, string>();

            dic.Add(ConditionType.EdgeCondition, Resources.ConditionTypeEdge);
            dic.Add(ConditionType.NodeCondition, Resources.ConditionTypeNode);

            return dic;
        }
        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkSearchCondition"/> class.
        /// </summary>
        public NetworkSearchCondition()
        {
            // New conditions start as active, non-cost node conditions; Active has to be set
            // explicitly because its getter defaults to false when no value is stored.
            Type = ConditionType.NodeCondition;
            IsCost = false;
            Active = true;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// ID of search condition
        /// </summary>
        public long ID
        {
            // long.MinValue marks a condition that has no stored ID yet.
            get { return GetValueType<long>(ATTR_ID, long.MinValue); }
        }

        /// <summary>
        /// Name of search condition
        /// </summary>
        [AttributeValidationRule("TB_NET_SCOND_DEF", "NAME")]
        public string Name
        {
            get { return GetObject<string>(ATTR_NAME, string.Empty); }
            set { this[ATTR_NAME] = value; }
        }

        /// <summary>
        /// Specifies whether this condition is a cost condition or not
        /// Cost conditions are used in shortest path search.
        /// </summary>
        [AttributeValidationRule("TB_NET_SCOND_DEF", "IS_COST")]
        public bool IsCost
        {
            get { return GetValueType<bool>(ATTR_IS_COST, false); }
            set { this[ATTR_IS_COST] = value; }
        }

        /// <summary>
        /// Type of search condition (NODE_CONDITION or EDGE_CONDITION)
        /// </summary>
        [AttributeValidationRule("TB_NET_SCOND_DEF", "TOPO_TYPE")]
        public ConditionType Type
        {
            get { return GetValueType(ATTR_TOPO_TYPE, ConditionType.NodeCondition); }
            set { this[ATTR_TOPO_TYPE] = value; }
        }

        /// <summary>
        /// Statement to be used for SELECT statement on network view
        /// </summary>
        [AttributeValidationRule("TB_NET_SCOND_DEF", "SQL_STMT")]
        public string SqlStatement
        {
            // With no statement stored, the default "1" is returned in place of null.
            get { return GetObject<string>(ATTR_SQL_STMT, "1"); }
            set { this[ATTR_SQL_STMT] = value; }
        }

        /// <summary>
        /// indicates whether condition is active or not
        /// Only active conditions will be attached to network search engine
        /// </summary>
        [AttributeValidationRule("TB_NET_SCOND_DEF", "ACTIVE")]
        public bool Active
        {
            get { return GetValueType<bool>(ATTR_ACTIVE, false); }
            set { this[ATTR_ACTIVE] = value; }
        }

        /// <summary>
        /// Comment for internal purpose
        /// </summary>
        [AttributeValidationRule("TB_NET_SCOND_DEF", "COMMENTARY")]
        public string Comment
        {
            get { return GetObject(ATTR_COMMENTARY, string.Empty); }
            set { this[ATTR_COMMENTARY] = value; }
        }

        /// <summary>
        /// id of associated topology
        /// </summary>
        public long TopologyId
        {
            // long.MinValue until OnInserting copies the owning topology's ID.
            get { return GetValueType<long>(ATTR_TOPOLOGY_ID, long.MinValue); }
        }

        #endregion


        #region Insert/Delete Events
        /// <summary>
        /// event for pass through insert event
        /// </summary>
        public event EventHandler Inserted;
        #endregion

        #region Other methods

        /// <summary>
        /// Clones the condition.
        /// </summary>
        /// <returns>A new condition with the values of this one.</returns>
        public NetworkSearchCondition Clone()
        {
            // ID and TopologyId are not copied, so the clone counts as a new, uninserted condition
            // that takes its topology on insert.
            NetworkSearchCondition c = new NetworkSearchCondition();

            c.Name = this.Name;
            c.Comment = this.Comment;
            c.Active = this.Active;
            c.IsCost = this.IsCost;
            c.SqlStatement = this.SqlStatement;
            c.Type = this.Type;

            return c;

        }
        #endregion 

        #region MetaDataEntry Members

        /// <summary>
        /// Called internally when the this <see cref="MetaDataEntry"/>
        /// is about to be deleted. Checks if condition is still in use by templates.
        /// </summary>
        protected internal override void OnDeleting()
        {
            // A condition outside any list skips the template check and can be deleted directly.
            NetworkSearchConditionList networkSearchConditionList = (NetworkSearchConditionList)Collection;

            if (networkSearchConditionList != null)
            {
                foreach (NetworkSearchTemplate template in networkSearchConditionList.Topology.NetworkSearchTemplates)
                {
                    foreach (NetworkSearchTemplateCondition templateCondition in template.Conditions)
                    {
                        // One template using this condition by ID is enough to block deletion; the
                        // exception names that template.
                        if (templateCondition.SearchConditionID == this.ID)
                        {
                            throw new ConditionStillUsedException(template);
                        }
                    }
                }
            }

            base.OnDeleting();
        }

        /// <summary>
        /// Called internally when the <see cref="MetaDataEntry"/> 
        /// is about to be inserted
        /// </summary>
        protected internal override void OnInserting()
        {
            // The owning list supplies the topology ID, so a condition must be in a
            // NetworkSearchConditionList before it is inserted.
            NetworkSearchConditionList networkSearchConditionList = (NetworkSearchConditionList)Collection;
            SetReadOnlyValue(ATTR_TOPOLOGY_ID, networkSearchConditionList.Topology.ID);
        }

        /// <summary>
        /// Called internally when the <see cref="NetworkSearchCondition"/> 
        /// was inserted to fire <see cref="Inserted"/> event
        /// </summary>
        protected internal override void OnInserted()
        {
            // Base handling runs first, so Inserted handlers see the entry after it has been
            // inserted.
            base.OnInserted();
            if (Inserted != null)
            {
                Inserted(this, EventArgs.Empty);
            }
        }

        #endregion        

        #region Implementation of ICloneable
        object ICloneable.Clone()
        {
            return Clone();
        }
        #endregion

        #region Implementation of IEquatable<NetworkSearchCondition>

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(NetworkSearchCondition other)
        {
            if (other == null)
            {
                return false;
            }

            // Identity needs stored IDs on both sides and both conditions in lists, since equal
            // IDs count only within the same connection.
            long? id = GetNullable<long>(NetworkSearchCondition.ATTR_ID);
            long? otheri = other.GetNullable<long>(NetworkSearchCondition.ATTR_ID);

            if ((id != null) && (otheri != null) && (Collection != null))
            {
                TBConnection thisConnection = ((NetworkSearchConditionList)Collection).Topology.Connection;

                if (other.Collection != null)
                {
                    TBConnection thatConnection = ((NetworkSearchConditionList)other.Collection).Topology.Connection;
                    return id == otheri && thisConnection.Equals(thatConnection);
                }
            }
            return ReferenceEquals(this, other);
        }
        #endregion

        #region Overrides of Object
        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        public override bool Equals(object obj)
        {
            return Equals(obj as NetworkSearchCondition);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Unsaved conditions all share the hash of long.MinValue.
            return ID.GetHashCode();
        }
        #endregion

        #region Nested Classes
        #region NameComparer
        /// <summary>
        /// The possibiltiy to use alphabetical sorting, if a list of <see cref="NetworkSearchCondition"/> is used.
        /// </summary>
        /// <seealso cref="System.Collections.Generic.IComparer{T}"/>
        /// <seealso cref="Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchCondition"/>
        public class NameComparer : IComparer<NetworkSearchCondition>
        {
            #region public methods

            /// <summary>
            /// general compare
            /// </summary>
            /// <param name="x"> the first <see cref="NetworkSearchCondition"/></param>
            /// <param name="y"> the second <see cref="NetworkSearchCondition"/></param>
            /// <returns> the result of the comperasion</returns>
            /// <seealso cref="System.Collections.Generic.IComparer{T}"/>
            public int Compare(NetworkSearchCondition x, NetworkSearchCondition y)
            {
                int retVal;

                // Null sorts before any condition; names are compared with culture-aware rules.
                if (x == null)
                {
                    if (y == null)
                        return 0;
                    else
                        return -1;
                }
                else
                {
                    if (y == null)
                        return 1;
                    retVal = string.Compare(x.Name, y.Name, StringComparison.CurrentCulture);
                }

                return retVal;
            }
            #endregion
        }
        #endregion

        #endregion

    }
}
