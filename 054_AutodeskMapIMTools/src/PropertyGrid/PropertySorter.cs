/*
 * Supplies a type converter that lists an object's properties in a fixed order: first by the Order
 * value of a PropertyOrderAttribute, then by name. GetProperties ranks the descriptors with a
 * PropertyComparer that is built on first use, then hands the resulting name sequence to
 * PropertyDescriptorCollection.Sort, which reorders the collection to match.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tools.PropertyGrid
{
    public class PropertySorter : ExpandableObjectConverter
    {
        /// <summary>
        /// Built on the first read of Comparer and reused after that, so SortMode is read only
        /// once; changing it later does not change the order this instance produces.
        /// </summary>
        private PropertyComparer? comparer;

        public PropertySorter()
        {
            this.SortMode = StringComparison.CurrentCultureIgnoreCase;
        }

        public StringComparison SortMode{ get; set; }

        [NotNull]
        private PropertySorter.PropertyComparer Comparer
        {
            get
            {
                if (this.comparer == null)
                {
                    this.comparer = new PropertyComparer(SortMode);
                }
                return this.comparer;
            }
        }

        public override bool GetPropertiesSupported([CanBeNull] ITypeDescriptorContext? context)
        {
            return true;
        }

        [NotNull]
        public override PropertyDescriptorCollection GetProperties(
            [CanBeNull] ITypeDescriptorContext? context,
            [CanBeNull] object? value,
            [CanBeNull] Attribute[]? attributes)
        {
            // Descriptors are ranked as whole objects so the comparer can read their attributes.
            // Sort takes only names, so the ranked order is turned into a name array.
            var descriptors = TypeDescriptor.GetProperties(value, attributes);
            var names = descriptors
                        .Cast<PropertyDescriptor>()
                        .OrderBy(descriptor => descriptor, this.Comparer)
                        .Select(descriptor => descriptor.Name)
                        .ToArray();
            var result = descriptors.Sort(names);
            return result;
        }

        private class PropertyComparer : IComparer<PropertyDescriptor?>, System.Collections.IComparer
        {
            private readonly StringComparison comparisonType;

            internal PropertyComparer(StringComparison comparisonType)
            {
                this.comparisonType = comparisonType;
            }

            /// <summary>
            /// Nulls sort before any descriptor. A property without the attribute counts as Order
            /// 0, so it comes before positive orders and after negative ones. For example, Zeta
            /// with Order 1 and Alpha with Order 2 give 1.CompareTo(2) = -1, so Zeta comes first
            /// whatever the names.
            /// </summary>
            public int Compare([CanBeNull] PropertyDescriptor? x, [CanBeNull] PropertyDescriptor? y)
            {
                if (ReferenceEquals(x, y))
                    return 0;
                if (x == null)
                    return -1;
                if (y == null)
                    return 1;
                var xorder = x.Attributes[typeof(PropertyOrderAttribute)] as PropertyOrderAttribute;
                var yorder = y.Attributes[typeof(PropertyOrderAttribute)] as PropertyOrderAttribute;
                int xOrderNumeric = xorder != null ? xorder.Order : 0;
                int yOrderNumeric = yorder != null ? yorder.Order : 0;
                var result = xOrderNumeric.CompareTo(yOrderNumeric);
                if (result == 0)
                    result = String.Compare(x.Name, y.Name, comparisonType);
                return result;
            }

            int System.Collections.IComparer.Compare([CanBeNull] object? x, [CanBeNull] object? y)
            {
                if ((x == null) && (y == null))
                {
                    return 0;
                }
                PropertyDescriptor? propertyDescriptorX = x as PropertyDescriptor;
                PropertyDescriptor? propertyDescriptorY = y as PropertyDescriptor;
                // A non-descriptor argument becomes null through the as cast, which differs from
                // the non-null original, so it is rejected. A single null argument passes through
                // and sorts first.
                if (x != propertyDescriptorX)
                {
                    throw new ArgumentException("Only instances of PropertyDescriptor can be compared.", nameof(x));
                }
                if (y != propertyDescriptorY)
                {
                    throw new ArgumentException("Only instances of PropertyDescriptor can be compared.", nameof(y));
                }
                return Compare(propertyDescriptorX, propertyDescriptorY);
            }
        }
    }
}
