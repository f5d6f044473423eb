using System;
using System.Diagnostics;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.MetaData;
using System.Globalization;

namespace Autodesk.Map.IM.Data.Doc.Topologies
{
    /// <summary>
    /// This class represents an entry of a topolgy feature class
    /// </summary>
    [DebuggerDisplay("ID = {ID}, TopoDefId = {TopoDefID}, Caption = {Caption}")]
    [Field(TopologyFcSplit.ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(TopologyFcSplit.ATTR_TOPOLOGY_DEF_ID, typeof(long))]
    [Field(TopologyFcSplit.ATTR_CAPTION, typeof(string))]
    [Field(TopologyFcSplit.ATTR_ATTR_VALUE, typeof(string), HasIndex = true, IndexIsUnique = true)]
    public class TopologyFcSplit : MetaDataEntry, IEquatable<TopologyFcSplit>
    {
        /// <summary>
        /// ID attribute name of the database table.  This value must be a number that gets incremented by 1 for every new record.
        /// </summary>
        public const string ATTR_ID = "ID";

        /// <summary>
        /// TOPOLOGY_DEF_ID attribute name of the database table.  This value is associated with the database table
        /// TB_TOPOLOGY_DEF. It references the topology element id of the topology element in the topology definition of the collection this 
        /// instance is associated with.
        /// </summary>
        public const string ATTR_TOPOLOGY_DEF_ID = "TOPOLOGY_DEF_ID";

        /// <summary>
        /// CAPTION attribute name of the database table.  This value is a short description of the
        /// fc_split semantics, that can be displayed to the end user.
        /// </summary>
        public const string ATTR_CAPTION = "CAPTION";


        /// <summary>
        /// ATTR_VALUE attribute name of the database table. This value is a value of the attribute defined in the topology element.
        /// The value contains valid values for the definition in topology element. The value is stored in the database as string
        /// if the attribute in the element has a number type with scale and if so, the number is formatted in the invariant culture.
        /// </summary>
        public const string ATTR_ATTR_VALUE = "ATTR_VALUE";

        /// <summary>
        /// Gets the 'ID' value, a unique value that identifies this entry in the table
        /// </summary>
        public Int64? ID
        {
            get
            {
                return GetNullable<Int64>(ATTR_ID);
            }
        }

        /// <summary>
        /// Gets or sets the ID of the topology element associated with the ID of the topology element in the
        /// passed topology list
        /// </summary>
        [AttributeValidationRule("TB_TOPOLOGY_FC_SPLIT", "TOPOLOGY_DEF_ID")]
        public Int64 TopoDefID
        {
            get
            {
                return GetValueType<Int64>(ATTR_TOPOLOGY_DEF_ID, -1);
            }
            set
            {
                this[ATTR_TOPOLOGY_DEF_ID] = value;
            }
        }

        /// <summary>
        /// Gets or sets the topology element description.  This is a property that gets filled in by the person at design
        /// time to make it easier for the end user to understand what each topology element corresponds to.
        /// for example "Water valves".  In the second topology element from which to which feature classes
        /// are allowed, a caption my be "Hydrants to valves".
        /// </summary>
        [AttributeValidationRule("TB_TOPOLOGY_FC_SPLIT", "CAPTION")]
        public String Caption
        {
            get
            {
                return GetObject<string>(ATTR_CAPTION);
            }
            set
            {
                this[ATTR_CAPTION] = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of the attribute defined in the topology element.  If the attribute of the topology element as
        /// defined in the TopologyDef corresponds to a character attribute, then the value may be the
        /// actual value of an enumerated data type, or it can be *NULL* to indicate that this topology element
        /// corresponds to any value.
        /// </summary>
        [AttributeValidationRule("TB_TOPOLOGY_FC_SPLIT", "ATTR_VALUE")]
        public String AttributeValue
        {
            get
            {
                return GetObject<string>(ATTR_ATTR_VALUE);
            }
            set
            {
                this[ATTR_ATTR_VALUE] = value;
            }
        }


        /// <summary>
        /// Event that fires as soon as the topologyFcSplit is entered in the database.
        /// </summary>
        public event EventHandler Inserted;

        /// <inheritdoc  cref="BaseFeature.OnInserting" />
        protected internal override void OnInserting()
        {            
            //This is to ensure that the assigned Topology Def is always assigned to the underlying topology
            TopologyFcSplitList list = (TopologyFcSplitList)Collection;
            // With no owning list the TOPOLOGY_DEF_ID keeps whatever value was set before. With a
            // list, the list's definition always wins.
            if (list != null)
            {
                // This needs the owning TopologyDef to be stored already. If its ID is null, Value
                // throws and the insert stops.
                TopoDefID = list.TopologyDef.ID.Value;
            }
        }

        /// <inheritdoc />
        protected internal override void OnInserted()
        {
            // Base handling runs before subscribers are told, so they see the entry after base
            // processing is done.
            base.OnInserted();

            // A TopologyMatrix built from an unstored split listens to this event to pick up the
            // split's new ID.
            if (Inserted != null)
            {
                Inserted(this, EventArgs.Empty);
            }
        }

        #region Equals

        /// <summary>
        /// Determines wether the parameter TopologyFCSplit is equal to this one.  The comparision is based on the unique key of the ID number in the
        /// database table.
        /// </summary>
        /// <param name="other">The object to compare with</param>
        /// <returns>true, if the given object is a feature that references the same database entry, false if not</returns>
        public bool Equals(TopologyFcSplit other)
        {
            if (other == null)
            {
                return false;
            }

            long? myId = GetNullable<long>(ATTR_ID);
            long? otherId = other.GetNullable<long>(ATTR_ID);
            // Two splits are equal only when both have an ID and both belong to a list. Their IDs
            // must match and their lists must hang off equal TopologyDefs, because the same ID
            // under different definitions is a different split.
            if (myId != null && otherId != null && Collection != null)
            {
                TopologyDef myTopologyDef = ((TopologyFcSplitList)Collection).TopologyDef;
                if (other.Collection != null)
                {
                    TopologyDef otherTopologyDef = ((TopologyFcSplitList)other.Collection).TopologyDef;

                    return myId.Value == otherId.Value && myTopologyDef.Equals(otherTopologyDef);
                }
            }

            // Here other is known to be non-null, so any entry that is unstored or detached
            // compares equal only to itself.
            return ReferenceEquals(this, other);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as TopologyFcSplit);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The hash uses only the ID. Unstored entries all share the hash of a null ID.
            return ID.GetHashCode();
        }
        #endregion Equals

        /// <summary>
        /// Converts an attributes value to a string representation.
        /// </summary>
        /// <param name="attribute">Attribute instance</param>
        /// <returns>String representation of the attributes value.</returns>
        public static string GetValueAsString(Attribute attribute)
        {
            return GetValueAsString(attribute, attribute.Value);
        }

        /// <summary>
        /// Converts an attributes value to a string representation.
        /// </summary>
        /// <param name="attribute">Attribute instance</param>
        /// <param name="value">Value</param>
        /// <returns>String representation of the attributes value.</returns>
        public static string GetValueAsString(Attribute attribute, object value)
        {
            // Null and DBNull both give a null string. A null ATTR_VALUE is the split that matches
            // any value of the attribute.
            if (value == null || DBNull.Value == value)
            {
                return null;
            }

            switch (attribute.Type)
            {
                case DataType.Number:
                    // A number with a scale, or one with no declared length, is written as a
                    // double, so 2.5 gives "2.5". Any other number is cut to a whole value, so 7.0
                    // gives "7". Both use the invariant culture, so the text matches the stored
                    // ATTR_VALUE whatever the user's locale is.
                    return (attribute.Scale != 0 || attribute.Length == 0) ?
                            Convert.ToDouble(value).ToString(CultureInfo.InvariantCulture) : Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture);

                case DataType.Char:
                    return value.ToString();
                case DataType.Varchar2:
                    return value.ToString();
                default:
                    // Only Number, Char and Varchar2 attributes can be turned into a split value.
                    // Any other type throws here.
                    throw new NotImplementedException();
            }
        }
        
        /// <summary>
        /// Determines, whether the given value is a valid input for this attribute.
        /// </summary>
        /// <param name="attribute">Attribute instance</param>
        /// <param name="value">value</param>
        /// <returns>true, if value instance valid, false if not.</returns>
        public static bool IsPossibleStringValue(Attribute attribute, string value)
        {
            switch (attribute.Type)
            {
                case DataType.Number:
                    {
                        double res;
                        // Only a leading sign and a decimal point are accepted, in the invariant
                        // culture. Thousands separators and exponents do not parse here, so such
                        // input goes on to the attribute's own string check below.
                        if (Double.TryParse(value, 
                                System.Globalization.NumberStyles.AllowLeadingSign | 
                                System.Globalization.NumberStyles.AllowDecimalPoint, 
                                CultureInfo.InvariantCulture, out res))
                        {
                            return attribute.IsValid(res) == AttributeValidationResult.Succeed;
                        }
                        
                        //last resort: we did not succeed converting the value,
                        //let the Attribute class handle it now...
                        return attribute.IsValid(value) == AttributeValidationResult.Succeed;
                    }
                default:
                    return attribute.IsValid(value) == AttributeValidationResult.Succeed;
            }
        }

    }
}
