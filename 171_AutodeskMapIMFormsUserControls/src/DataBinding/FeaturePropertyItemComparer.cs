/*
 * Orders feature items for data binding by trying a list of sort keys in order and stopping at the
 * first key that separates two items. For each key, both sides' values are fetched the same way:
 * from the feature's attributes (preferring a related parent table's value), else from the item's
 * property descriptors, else DBNull. Unmatched outer-join rows are ranked by feature ID alone, and
 * empty values are turned into blank text. Values without IComparable fall back to string or
 * hash-code ordering, and each key's direction flips the sign of its result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Forms.UserControls.DataBinding
{
    /// <summary>
    /// Comparer for comparing the feature row items
    /// </summary>
    class FeaturePropertyItemComparer : DynamicPropertyItemComparer
    {
        /// <summary>
        /// Set only by the constructor and exposed through CompareRelationParentValue.
        /// </summary>
        private bool _compareRelationParentValue = false;

        /// <summary>
        /// feature row items comparer
        /// </summary>
        public FeaturePropertyItemComparer(bool compareParentRelationValue)
        {
            _compareRelationParentValue = compareParentRelationValue;
        }

        /// <summary>
        /// Compare for two dynamic property items
        /// </summary>
        public override int Compare(DynamicPropertyItem x, DynamicPropertyItem y)
        {
            // Null items sort first: a null x gives -1, and a null y with a non-null x gives 1.
            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return 1;
            }
            
            FeaturePropertyItem firstItem = x as FeaturePropertyItem;
            FeaturePropertyItem secondItem = y as FeaturePropertyItem;

            // The same reference counts as equal, as does neither item being a
            // FeaturePropertyItem, since both casts then give null.
            if (firstItem == secondItem)
            {
                return 0;
            }

            // Only FeaturePropertyItem carries a Feature, so mixing it with another item type is
            // rejected.
            if (firstItem == null || secondItem == null)
            {
                throw new NotSupportedException();
            }
            // Stays 0 when there are no sort keys or no key tells the items apart, so such items
            // compare as equal.
            int result = 0;

            // Keys are tried in list order; the first non-zero result wins and ends the loop.
            foreach (PropertySortInfo propertySort in this.PropertySortInfos)
            {
                // A row from a left outer join with no match sorts before matched rows (after them
                // when Descending), and two such rows compare as equal.
                if (firstItem.Feature.FID == Int64.MinValue || secondItem.Feature.FID == Int64.MinValue) //Left outer join with no matching row.
                {
                    // Example: FIDs MinValue and 7 give -1, which becomes 1 under Descending. The
                    // loop ends here, so only the first key's direction counts for such rows.
                    result = firstItem.Feature.FID == secondItem.Feature.FID ? 0 : (firstItem.Feature.FID == Int64.MinValue ? -1 : 1);
                    if (propertySort.SortDirection == System.ComponentModel.ListSortDirection.Descending)
                    {
                        result = result * -1;
                    }
                    break;
                }
                object leftValue;
                // A name that is not a feature attribute is read through the item's property
                // descriptors; a name unknown to both gives DBNull.
                if (!firstItem.Feature.Attributes.Contains(propertySort.PropertyName))
                {
                    System.ComponentModel.PropertyDescriptor leftDescriptor = x.GetProperties()[propertySort.PropertyName];
                    if (leftDescriptor != null)
                    {
                        leftValue = leftDescriptor.GetValue(x);
                    }
                    else
                    {
                        leftValue = DBNull.Value;
                    }
                }
                else
                {
                    // For an attribute tied to a parent table, the parent's value is used when
                    // GetParentValue returns one, otherwise the raw attribute value.
                    if (firstItem.hasParentTable(propertySort.PropertyName))
                    {
                        leftValue = firstItem.GetParentValue(propertySort.PropertyName);
                        if (leftValue == null)
                        {
                            leftValue = firstItem.Feature.Attributes[propertySort.PropertyName].Value;
                        }
                    }
                    else
                    {
                        leftValue = firstItem.Feature.Attributes[propertySort.PropertyName].Value;
                    }
                }
                object rightValue;
                // Same lookup as for the left value, applied to the second item.
                if (!secondItem.Feature.Attributes.Contains(propertySort.PropertyName))
                {
                    System.ComponentModel.PropertyDescriptor rightDescriptor = y.GetProperties()[propertySort.PropertyName];
                    if (rightDescriptor != null)
                    {
                        rightValue = rightDescriptor.GetValue(y);
                    }
                    else
                    {
                        rightValue = DBNull.Value;
                    }
                }
                else
                {
                    if (secondItem.hasParentTable(propertySort.PropertyName))
                    {
                        rightValue = secondItem.GetParentValue(propertySort.PropertyName);
                        if (rightValue == null)
                        {
                            rightValue = secondItem.Feature.Attributes[propertySort.PropertyName].Value;
                        }
                    }
                    else
                    {
                        rightValue = secondItem.Feature.Attributes[propertySort.PropertyName].Value;
                    }
                }

                // This is reference comparison on object, so equal boxed values still go on to
                // CompareTo; only the same reference or two nulls skip the key with result 0.
                if (leftValue != rightValue)
                {
                    // Null or DBNull becomes an empty string so it can compare as blank text. Both
                    // sides are converted; against a value of another type the empty one sorts first.
                    bool leftEmpty = leftValue == null || leftValue == DBNull.Value;
                    bool rightEmpty = rightValue == null || rightValue == DBNull.Value;
                    if (leftEmpty)
                    {
                        leftValue = string.Empty;
                    }
                    if (rightEmpty)
                    {
                        rightValue = string.Empty;
                    }

                    // Example: DBNull against the int 5 becomes an empty string against 5; the
                    // types differ and only the left is empty, so result is -1. Two empty values
                    // compare as two empty strings and give 0.
                    if (leftValue is IComparable && rightValue is IComparable)
                    {
                        if (leftEmpty != rightEmpty && leftValue.GetType() != rightValue.GetType())
                        {
                            result = leftEmpty ? -1 : 1;
                        }
                        else
                        {
                            IComparable comparable = (IComparable)leftValue;
                            result = comparable.CompareTo(rightValue);
                        }
                    }
                    else
                    {
                        // Values without IComparable are ordered by the first item's attribute
                        // type when the name is an attribute: string types compare as text
                        // ignoring case, and all others by the ordinal order of each attribute's
                        // ValueString.
                        if (firstItem.Feature.Attributes.Contains(propertySort.PropertyName))
                        {
                            switch(firstItem.Feature.Attributes[propertySort.PropertyName].Type)
                            {
                                case DataType.String:
                                    result = string.Compare(leftValue.ToString(), rightValue.ToString(), StringComparison.CurrentCultureIgnoreCase);
                                    break;

                                default:
                                    {
                                        string strLeftValue = firstItem.Feature.Attributes[propertySort.PropertyName].ValueString;
                                        string strRightValue = secondItem.Feature.Attributes[propertySort.PropertyName].ValueString;
                                        result = string.Compare(strLeftValue, strRightValue, StringComparison.Ordinal);
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // For non-attribute values, images are ordered by hash code, which
                            // gives a fixed but arbitrary order; anything else counts as equal
                            // here, and the next key decides.
                            if (leftValue is Image)
                            {
                                result = leftValue.GetHashCode().CompareTo(rightValue.GetHashCode());
                            }
                            else
                            {
                                result = 0;
                            }
                        }                        
                    }
                    // A zero result leaves the loop running so the next key can break the tie.
                    if (result != 0)
                    {
                        // The sign is flipped for Descending, so a Descending column puts larger
                        // values first. For example, 3 against 5 gives -1, which becomes 1.
                        if (propertySort.SortDirection == System.ComponentModel.ListSortDirection.Descending)
                        {
                            result = result * - 1;
                        }
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the flag given to the constructor.
        /// </summary>
        public bool CompareRelationParentValue
        {
            get
            {
                return _compareRelationParentValue; 
            }
        }
    }
}
