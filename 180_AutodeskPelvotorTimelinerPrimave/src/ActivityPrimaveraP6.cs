namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    using System;
    using System.Collections.Generic;
    using Autodesk.Pelvotor.Timeliner.Api;
    using Primavera.Ws.P6.Activity;
    using Primavera.Ws.P6.Code;
    using Primavera.Ws.P6.Project;

    /// <summary>
    /// The activity class contains Project Database activity or WBS data,
    /// linking it to the hierachy
    /// </summary>
    internal class ActivityPrimaveraP6 : Autodesk.Pelvotor.Timeliner.Api.BaseProjectActivity
    {
        /// <summary>
        /// Null for a root node, and for any node whose parent ID was not in the map passed to
        /// AttachToParent.
        /// </summary>
        private ActivityPrimaveraP6 m_parent;
        private int m_outlineLevel;
        private SortedDictionary<Primavera.Ws.P6.Activity.ActivityFieldType, string> m_fieldValues =
            new SortedDictionary<Primavera.Ws.P6.Activity.ActivityFieldType, string>();
        private SortedDictionary<int, string> m_udfValues =
            new SortedDictionary<int, string>();
        private SortedDictionary<int, ActivityPrimaveraP6> m_children =
            new SortedDictionary<int, ActivityPrimaveraP6>();

        /// <summary>
        /// -1 means the ID has not been set. The constructors always overwrite both IDs.
        /// </summary>
        private int m_activityID = -1;
        private int m_parentID = -1;

        public ActivityPrimaveraP6(Primavera.Ws.P6.Project.WBS wbs)
            : base()
        {
            // Marks this node as one built from a WBS rather than from an activity.
            m_GUIDprefix = "WBS";
            m_fieldValues.Add(Primavera.Ws.P6.Activity.ActivityFieldType.Name, wbs.Name);
            // The WBS field holds this WBS's own ObjectId as text.
            m_fieldValues.Add(Primavera.Ws.P6.Activity.ActivityFieldType.WBS, wbs.ObjectId.ToString());
            // The WBS must have a parent ObjectId. Reading Value on an empty nullable throws.
            m_parentID = wbs.ParentObjectId.Value;
            m_activityID = wbs.ObjectId;
        }

        /// <summary>
        /// Create an activity from the activity data.
        /// For each field in the fields list, we check the value. 
        /// </summary>
        public ActivityPrimaveraP6(Primavera.Ws.P6.Activity.Activity act,
                             List<BaseProjectField> fields)
            : base()
        {
            // Marks this node as one built from an activity rather than from a WBS.
            m_GUIDprefix = "ACT";
            Dictionary<Primavera.Ws.P6.Activity.ActivityFieldType, ProjectProviderPrimaveraP6.ActivityProperties> properties =
                ProjectProviderPrimaveraP6.ActivityPropertyPairs;
            foreach (BaseProjectField bpf in fields)
            {
                ProjectFieldPrimaveraP6 f = bpf as ProjectFieldPrimaveraP6;
                if (f != null)
                {
                    Primavera.Ws.P6.Activity.ActivityFieldType fieldType = f.FieldTypeP6;
                    if (fieldType == ActivityFieldType.Name)
                        m_fieldValues.Add(Primavera.Ws.P6.Activity.ActivityFieldType.Name, act.Name);
                    if (fieldType == ActivityFieldType.GUID)
                        m_fieldValues.Add(Primavera.Ws.P6.Activity.ActivityFieldType.GUID, act.GUID);

                    ProjectProviderPrimaveraP6.ActivityProperties properties_for_field;
                    // Looks up the reflected property pair for this field. The specified flag is
                    // checked before the value is read. When either is missing, an empty string is
                    // stored so the key is still present.
                    if (properties.TryGetValue(fieldType, out properties_for_field))
                    {
                        bool dateIsSpecified =
                            (bool)properties_for_field.specifiedProperty.GetValue(act, null);
                        Object obj_value =
                            properties_for_field.valueProperty.GetValue(act, null);
                        if (dateIsSpecified && obj_value != null)
                        {
                            m_fieldValues.Add(fieldType, obj_value.ToString());
                        }
                        else
                        { m_fieldValues.Add(fieldType, string.Empty); }
                    }
                }
            }
            m_activityID = act.ObjectId;
            // An activity's parent is its WBS, so activities hang under WBS nodes in the same
            // tree.
            m_parentID = act.WBSObjectId.Value;
        }

        /// <summary>
        /// This is called when we have data for an activity value.
        /// We need to get the value of the UDF and put it in the dictionary
        /// </summary>
        /// <param name="type_map">A mapping from UDFType ID to UDFType used to set dictionary values</param>
        public void SetUDFValue(UDFValue udf, Dictionary<int, Primavera.Ws.P6.Code.UDFType> type_map)
        {
            Primavera.Ws.P6.Code.UDFType type;
            string val = string.Empty;
            // When the UDF type is unknown, or its DataType is not one of the cases below, the
            // stored value stays empty.
            if (type_map.TryGetValue(udf.UDFTypeObjectId, out type))
            {
                switch (type.DataType)
                {
                    case UDFTypeDataType.Integer:
                        // A null nullable value is stored as an empty string, not as "null".
                        val = udf.Integer != null ? udf.Integer.Value.ToString() : string.Empty;
                        break;
                    case UDFTypeDataType.Double:
                        val = udf.Double != null ? udf.Double.Value.ToString() : string.Empty;
                        break;
                    case UDFTypeDataType.FinishDate:
                        val = udf.FinishDate != null ? udf.FinishDate.Value.ToString() : string.Empty;
                        break;
                    case UDFTypeDataType.StartDate:
                        val = udf.StartDate != null ? udf.StartDate.Value.ToString() : string.Empty;
                        break;
                    case UDFTypeDataType.Text:
                        val = udf.Text;
                        break;
                    case UDFTypeDataType.Cost:
                        val = udf.Cost != null ? udf.Cost.Value.ToString() : string.Empty;
                        break;
                }
            }
            // The indexer assignment means a later value for the same UDF type replaces an earlier
            // one.
            m_udfValues[udf.UDFTypeObjectId] = val;
        }

        /// <summary>
        /// This function is primarily used to find the value for a given key.
        /// In the case of this plugin, keys are always specified as legal strings from the 
        /// ActivityFieldType enumeration, made up of all values of BaseProjectField.
        /// It's also used for Key Management, as that's a requirement of the basic animation interface.
        /// </summary>
        public override string this[string key]
        {
            get
            {
                string val;
                // An empty key returns an empty string without any parse.
                if (key.Length > 0)
                {
                    int udfKey;
                    // A numeric key, e.g. "42", is a UDF type ObjectId and is read from the UDF
                    // values.
                    if (int.TryParse(key, out udfKey))
                        val = m_udfValues.ContainsKey(udfKey) ? m_udfValues[udfKey] : string.Empty;
                    else
                    {
                        // A non-numeric key must name an ActivityFieldType member. Enum.Parse
                        // throws for any other string.
                        ActivityFieldType fieldType = (ActivityFieldType)Enum.Parse(typeof(ActivityFieldType), key);
                        val = m_fieldValues.ContainsKey(fieldType) ? m_fieldValues[fieldType] : string.Empty;
                    }
                }
                else
                    val = string.Empty;
                return val;
            }
        }

        /// <summary>
        /// Get the outline level for this WBS
        /// </summary>
        public override int OutlineLevel
        {
            get
            {
                return m_outlineLevel;
            }
        }

        /// <summary>
        /// Attach this WBS to its parent
        /// </summary>
        public bool AttachToParent(SortedDictionary<int, ActivityPrimaveraP6> mapParents)
        {
            bool attached = false;
            /* Clean up from previous conversion */
            if (m_parent != null)
                m_parent.Children.Remove(m_activityID);
            m_parent = null;
            // On a miss, TryGetValue sets m_parent to null, so the node becomes a root and false
            // is returned.
            if (mapParents.TryGetValue(m_parentID, out m_parent))
            {
                attached = true;
                // The guard keeps Add from throwing when the same node is attached twice.
                if (!m_parent.Children.ContainsKey(m_activityID))
                    m_parent.Children.Add(m_activityID, this);
            }
            return attached;
        }

        /// <summary>
        /// Call this on roots after every AttachToParent. Roots get level 1 and each child gets its
        /// parent's level plus 1, e.g. WBS 1, sub-WBS 2, activity 3.
        /// </summary>
        public void UpdateOutlineLevels()
        {
            m_outlineLevel = m_parent != null ? m_parent.OutlineLevel + 1 : 1;
            foreach (KeyValuePair<int, ActivityPrimaveraP6> kvp in this.Children)
                kvp.Value.UpdateOutlineLevels();
        }
        
        /// <summary>
        /// The ParentID from the project database
        /// </summary>
        public int PrimaveraParentID
        {
            get
            {
                return m_parentID;
            }
        }

        /// <summary>
        /// This activity ID from the project database
        /// </summary>
        public int PrimaveraActivityID
        {
            get
            {
                return m_activityID;
            }
        }

        /// <summary>
        /// The parent node of this WBS node
        /// </summary>
        public ActivityPrimaveraP6 Parent
        {
            get
            {
                return m_parent;
            }
        }

        /// <summary>
        /// THe children of this WBS node
        /// </summary>
        public SortedDictionary<int, ActivityPrimaveraP6> Children
        {
            get
            {
                return m_children;
            }
        }
    }
}
