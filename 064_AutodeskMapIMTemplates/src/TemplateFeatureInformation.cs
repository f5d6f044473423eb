using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Reference;
using Autodesk.Map.IM.Collections.Generic;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Templates
{
    /// <summary>
    /// Template feature information for use in dialogs in which a feature is displayed using path name.
    /// </summary>
    public class TemplateFeatureInformation
    {
        private Feature feature;
        private ReferenceRow newReferenceRow;
        private ReferenceRow selectedReferenceRow;

        /// <summary>
        /// Temporary reference rows of other new template features. These reference rows aren't persisted to the database yet.
        /// </summary>
        private ICollection<ReferenceRow> temporaryReferenceRowOfOtherTemplateFeatures;

        /// <summary>
        /// When skipReferenceRowCreation is true, newReferenceRow stays null.
        /// SetNewReferenceRecordName then throws, and IsReferenceRowInDatabase throws until
        /// ReferenceRow is set.
        /// </summary>
        private void CtorInit(Feature feature, bool skipReferenceRowCreation, string newReferenceRecordName,
            ICollection<ReferenceRow> temporaryReferenceRowOfOtherTemplateFeatures)
        {
            if (feature == null)
            {
                throw new ArgumentNullException("feature");
            }
            this.feature = feature;

            if (!skipReferenceRowCreation)
            {
                if (temporaryReferenceRowOfOtherTemplateFeatures == null)
                {
                    this.temporaryReferenceRowOfOtherTemplateFeatures = new List<ReferenceRow>();
                }
                else
                {
                    this.temporaryReferenceRowOfOtherTemplateFeatures = temporaryReferenceRowOfOtherTemplateFeatures;
                }
                ReferenceRow matchingExistingReferenceRow;
                // This must run after temporaryReferenceRowOfOtherTemplateFeatures is assigned,
                // because CreateReferenceRow searches that collection for a match.
                newReferenceRow = CreateReferenceRow(newReferenceRecordName, out matchingExistingReferenceRow);
                // The new row is added to the shared collection even when an existing match is
                // selected. That lets later template features built with the same collection find
                // and reuse it.
                this.temporaryReferenceRowOfOtherTemplateFeatures.Add(newReferenceRow);
                if (matchingExistingReferenceRow != null)
                {
                    selectedReferenceRow = matchingExistingReferenceRow;
                }
                else
                {
                    selectedReferenceRow = newReferenceRow;
                }
            }
            else
            {
                // A private empty list is used, so a caller's collection is never changed when no
                // row is created.
                this.temporaryReferenceRowOfOtherTemplateFeatures = new List<ReferenceRow>();
                selectedReferenceRow = null;
            }
        }

        /// <summary>
        /// Creates a template feature information whose reference row isn't in the database. It created
        /// a new reference with the specified name, adds it to the list of specified temporary reference rows,
        /// and sets it up as the selected reference record if it isn't equal to an existing reference record.
        /// </summary>
        /// <param name='feature'>The feature whose template feature information is to be constructed.</param>
        /// <param name='newReferenceRecordName'>The name for the new reference row if it's not equal to an existing reference row.</param>
        /// <param name='temporaryReferenceRowOfOtherTemplateFeatures'>The list of temporary reference rows that match the table
        ///      of the feature and haven't yet been committed to the database.</param>
        public TemplateFeatureInformation(Feature feature, string newReferenceRecordName,
            ICollection<ReferenceRow> temporaryReferenceRowOfOtherTemplateFeatures)
        {
            CtorInit(feature, false, newReferenceRecordName, temporaryReferenceRowOfOtherTemplateFeatures);
        }        

        /// <summary>
        /// Creates a template feature information whose reference row isn't in the database. It created
        /// a new reference and checks for an equal one in the database.
        /// </summary>
        /// <param name='feature'>The feature whose template feature information is to be constructed.</param>
        public TemplateFeatureInformation(Feature feature)
        {
            CtorInit(feature, false, null, null);
        }        

        /// <summary>
        /// Creates a template feature information with or without a new reference row.
        /// </summary>
        /// <param name='feature'>The feature whose template feature information is to be constructed.</param>
        /// <param name='skipReferenceRowCreation'><see langword="true"/> if no reference row is set up;
        ///     <see langword="false"/> if a new reference row is generated.</param>
        internal TemplateFeatureInformation(Feature feature, bool skipReferenceRowCreation)
        {
            CtorInit(feature, skipReferenceRowCreation, null, null);
        }

        /// <summary>
        /// The feature
        /// </summary>
        public Feature Feature
        {
            get
            {
                return feature;
            }
        }

        /// <summary>
        /// The selected reference row
        /// </summary>
        public ReferenceRow ReferenceRow
        {
            get
            {
                return selectedReferenceRow;
            }
            set
            {
                selectedReferenceRow = value;
            }
        }

        /// <summary>
        /// <see langword="true"/> if the selected reference row is in the database. <see langword="false"/>
        /// if it's a temporary new one.
        /// </summary>
        public bool IsReferenceRowInDatabase
        {
            get
            {
                // This throws a NullReferenceException when no reference row was created or when
                // ReferenceRow was set to null.
                return ReferenceRow.IsInDatabase;
            }
        }

        /// <summary>
        /// The reference rows that match the table of the feature. The rows are sorted ascending by name.
        /// </summary>
        public ICollection<ReferenceRow> AvailableReferenceRows
        {
            get
            {
                List<ReferenceRow> referenceRows = new List<ReferenceRow>();
                // The new row always comes first here, but the sort below moves it to its place by
                // name. Rows from the database and from other template features skip it, so it is
                // listed only once.
                referenceRows.Add(newReferenceRow);

                // Add all the public reference rows from the database that include the correct table.
                foreach (ReferenceRow reference in feature.FeatureClass.Connection.ReferenceRows[feature.Table])
                {
                    if (reference != newReferenceRow && reference.IsPublic)
                    {
                        referenceRows.Add(reference);
                    }
                }

                // And add the rows from other Template Features created in this connection but not yet committed to the database.
                foreach (ReferenceRow refRow in this.temporaryReferenceRowOfOtherTemplateFeatures)
                {
                    // This filter lets rows of other tables share one collection, because only
                    // rows of this feature's table are listed.
                    if (refRow.Table != null && refRow.Table == feature.Table && refRow != newReferenceRow && refRow.IsPublic)
                    {
                        referenceRows.Add(refRow);
                    }
                }

                referenceRows.Sort(new ReferenceRowByNameComparer());

                return referenceRows;
            }
        }

        private TBConnection Connection
        {
            get
            {
                return feature.FeatureClass.Connection;
            }
        }

        private bool instantiate = true;
        /// <summary>
        /// If a feature is not instantiated, then it is dropped.  Setting this to false means this
        /// feature will not be added to the connection.
        /// </summary>
        public bool Instantiate
        {
            get
            {
                return instantiate;
            }
            set
            {
                this.instantiate = value;
            }
        }

        /// <summary>
        /// A free text flag describing how this feature was created or handled.
        /// </summary>
        public string UserFlag { get; set; }

        /// <summary>
        /// Sets the name of the reference record which will be created after this template feature is added to the connection.
        /// </summary>
        public void SetNewReferenceRecordName(string name)
        {
            // This changes only the new row, even when an existing row is the selected one.
            newReferenceRow.Name = name;
        }

        /// <summary>
        /// Returns the feature name
        /// </summary>
        public override string ToString()
        {
            return Feature.GetStringForUser();
        }

        /// <summary>
        /// Used to sort TemplateFeatureInformation by name
        /// </summary>
        public class NameComparer : IComparer<TemplateFeatureInformation>
        {
            /// <summary>
            /// Compare the two objects returning less than, equal to, or greater than 0
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <returns></returns>
            public int Compare(TemplateFeatureInformation x, TemplateFeatureInformation y)
            {
                // Null sorts first, in the same way as ReferenceRowByNameComparer.
                if (x == null)
                {
                    if (y == null)
                    {
                        return 0;
                    }
                    return -1;
                }
                if (y == null)
                {
                    return 1;
                }

                return String.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
            }
        }

        internal class ReferenceRowByNameComparer : IComparer<ReferenceRow>
        {
            /// <summary>
            /// Null sorts before any row, and two nulls are equal. Names are compared in the
            /// current culture, so the order can differ between locales.
            /// </summary>
            public int Compare(ReferenceRow x, ReferenceRow y)
            {
                if (x == null)
                {
                    if (y == null)
                    {
                        return 0;
                    }
                    return -1;
                }
                if (y == null)
                {
                    return 1;
                }

                return String.Compare(x.Name, y.Name, StringComparison.CurrentCulture);
            }
        }


        /// <summary>
        /// Returns a reference row with a name and reference attrbutes and their values based on the feature.
        /// If a reference row matching the reference attrbiute values is pressent then existingReferenceRow
        /// is set to that reference row.
        /// </summary>
        /// <param name="name">The name of the new reference row</param>
        /// <param name="existingReferenceRow">The existing reference row that matches the new rederef row</param>
        /// <returns></returns>
        private ReferenceRow CreateReferenceRow(string name, out ReferenceRow existingReferenceRow)
        {
            // New rows start public so they can match, and be matched by, other public rows in
            // AreRefRowsEqual.
            ReferenceRow refRow = new ReferenceRow(feature.Table)
                                            {
                                                IsPublic = true 
                                            };

            // A null name leaves the name set by the ReferenceRow constructor unchanged.
            if (name != null)
            {
                refRow.Name = name;
            }
            MultiHashMap<Attribute, Relation, List<Relation>> relationsByAttribute =
                new MultiHashMap<Attribute, Relation, List<Relation>>(ContainerManipulators.ListManipulator<Relation>.Instance);
            // Only relations where this feature class is the child are kept, keyed by the
            // child-side attribute. One attribute may be driven by several relations.
            foreach (Relation relation in Connection.Relations[feature.FeatureClass.Name])
            {
                if (relation.ChildFeatureClass == feature.FeatureClass)
                {
                    relationsByAttribute.AddValue(feature.Attributes[relation.ChildColumnName], relation);
                }
            }

            Attribute orientationAttribute = feature.Attributes[AttributeNames.ATTR_ORIENTATION];
            foreach (Attribute attr in feature.Attributes)
            {
                // If the attribute is driven by a relation to a non-domain table do not add it to the reference row
                ICollection<Relation> relationsThatDrive;
                // An attribute is left out as soon as one of its relations has a parent table
                // outside Domains. An attribute driven only by domain relations stays a candidate.
                if (relationsByAttribute.TryGetValue(attr, out relationsThatDrive))
                {
                    bool nonDomainRelationFound = false;
                    foreach (Relation rel in relationsThatDrive)
                    {
                        if (!feature.FeatureClass.Connection.Domains.Contains(rel.ParentTableName))
                        {
                            nonDomainRelationFound = true;
                            break;
                        }
                    }
                    if (nonDomainRelationFound)
                    {
                        continue;
                    }
                }
                // The primary key, the geometry and the orientation attribute are never part of
                // the reference row.
                if (!attr.IsPrimaryKey                                              //if not primary key 
                     && attr != feature.Attributes.Geometry                         //and not the geometry field
                     && attr != orientationAttribute )                              //and not the Orientation attribute, which is maintained separately
                {
                    // System attributes are left out, except the label definition id of an
                    // annotation feature class.
                    if (!attr.IsSystemAttribute ||                                  //if not a system attribute 
                        (feature.FeatureClass.Type == FeatureClassType.Label && //or the label definition id of an annotation feature class
                         attr.Name == AttributeNames.LabelFeatureClass.ATTR_LABEL_DEF_ID)) 
                    {
                        //this makes the attribute a part of the refernce row
                        refRow.ReferenceAttributes.Add(attr);
                    }
                }
            }

            // This stays null when no public row with equal values exists. The caller then selects
            // the new row.
            existingReferenceRow = null;

            // Test to see if there is an existing ref with the same reference attribute values.
            foreach (ReferenceRow existReferencRow in Connection.ReferenceRows[feature.Table])
            {
                if (AreRefRowsEqual(refRow, existReferencRow))
                {
                    existingReferenceRow = existReferencRow;
                    break;
                }
            }

            if (existingReferenceRow == null)
            {
                // Look for a ref row of a temporary reference record from another TemplateFeatureInformation in this connection and that hasn't yet been
                // written to the database.
                foreach (ReferenceRow existReferencRow in temporaryReferenceRowOfOtherTemplateFeatures)
                {
                    // The table is checked here so rows of other tables in the shared collection
                    // are skipped. AreRefRowsEqual checks the table again.
                    if (existReferencRow.Table == feature.Table && AreRefRowsEqual(refRow, existReferencRow))
                    {
                        existingReferenceRow = existReferencRow;
                        break;
                    }
                }
            }

            return refRow;
        }

        /// <summary>
        /// Determines if the new ref row and the existing reference rows are the same based on table and
        /// reference attribute values.
        /// </summary>
        /// <param name="refRow">The new ref row</param>
        /// <param name="existReferencRow">The existing reference row</param>
        /// <returns></returns>
        private bool AreRefRowsEqual(ReferenceRow refRow, ReferenceRow existReferencRow)
        {
            // Private rows are never reused, even when their table and values are the same.
            if (!existReferencRow.IsPublic)
            {
                return false;
            }
            if (refRow.Table != existReferencRow.Table)
            {
                return false;
            }
            // Count check first, then the loop checks that every attribute of the new row is also
            // in the existing row. Together they mean both rows hold the same set of reference
            // attributes, so no reverse check is needed.
            if (refRow.ReferenceAttributes.Count != existReferencRow.ReferenceAttributes.Count)
            {
                return false;
            }

            foreach (Attribute attr in refRow.ReferenceAttributes)
            {
                if (!existReferencRow.ReferenceAttributes.Contains(attr))
                {
                    return false;
                }
                object existingValue = existReferencRow.ReferenceAttributes[attr.Name].Value;
                // A null or DBNull value on the existing row counts as equal only when the
                // feature's attribute is also DBNull. A stored null never matches a real value.
                if (existingValue == null || existingValue == DBNull.Value)
                {
                    if (attr.IsDBNull)
                    {
                        continue;
                    }
                    return false;
                }
                // Equals is called on the existing value, so the boxed types must agree. For
                // example, an Int32 5 does not equal an Int64 5, so such rows do not match.
                if (!existingValue.Equals(attr.Value))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
