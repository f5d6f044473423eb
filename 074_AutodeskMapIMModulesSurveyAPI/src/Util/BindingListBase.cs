using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

using Autodesk.Map.IM.Collections.Generic.Comparers;

namespace Autodesk.Map.IM.Modules.Survey.API.Util
{
    /// <summary>
    /// Base class for making sortable, bindable lists.
    /// </summary>
    public class BindingListBase<T> : CollectionBase<T>, IBindingList
    {
        /// <summary>
        /// The OnListChanged event uses this field.
        /// </summary>
        private ListChangedEventHandler onListChanged;

        /// <summary>
        /// Whether the list is sorted.
        /// </summary>
        private bool isSorted;

        /// <summary>
        /// Creates a binding list similar to <see cref="T:System.ComponentModel.BindingList`1"/> but using operations Insert as insert and not IList insert which replaced the item instead.
        /// </summary>
        public BindingListBase() { }

        /// <summary>
        /// Creates a binding list similar to <see cref="T:System.ComponentModel.BindingList`1"/> but using operations Insert as insert and not IList insert which replaced the item instead.
        /// </summary>
        public BindingListBase(int capacity) : base(capacity) { }

        /// <summary>
        /// Raises the <see cref="E:System.ComponentModel.BindingList`1.ListChanged">ListChanged
        /// 		</see>
        /// event.
        /// </summary>
        /// <param name="ev">The <see cref="T:System.ComponentModel.ListChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnListChanged(ListChangedEventArgs ev)
        {
            // Handlers are raised only on STA threads. A change made on a thread-pool (MTA) thread
            // raises no ListChanged event, so bound controls are not told about it.
            if (this.onListChanged != null && Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
            {
                // CurrentThread != AppThread when called on threadpool thread.
                this.onListChanged(this, ev);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the list supports editing.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// true if the list allows editing; otherwise, false.
        /// </returns>
        public virtual bool AllowEdit
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether new items can be added to the list using <see cref="M:System.ComponentModel.IBindingList.AddNew"/>.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// true if you can add items to the list using <see cref="M:System.ComponentModel.IBindingList.AddNew"/>; otherwise, false.
        /// </returns>
        public virtual bool AllowNew
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether items can be removed from the list.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// true if you can remove items from the list; otherwise, false.
        /// </returns>
        public virtual bool AllowRemove
        {
            get { return true; }
        }

        /// <summary>
        /// Occurs when the list changes or an item in the list changes.
        /// </summary>
        public event ListChangedEventHandler ListChanged
        {
            // Handlers are kept in one private delegate, which OnListChanged reads.
            add { this.onListChanged += value; }
            remove { this.onListChanged -= value; }
        }

        /// <summary>
        /// Gets a value indicating whether list change notifications are supported.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// true if list change notifications are supported; otherwise, false.
        /// </returns>
        public virtual bool SupportsChangeNotification
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether the list supports searching using the <see cref="M:System.ComponentModel.IBindingList.Find(System.ComponentModel.PropertyDescriptor,System.Object)"/> method.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// true if the list supports searching using the <see cref="M:System.ComponentModel.IBindingList.Find(System.ComponentModel.PropertyDescriptor,System.Object)"/> method; otherwise, false.
        /// </returns>
        public virtual bool SupportsSearching
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the list supports sorting.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// true if the list supports sorting; otherwise, false.
        /// </returns>
        public virtual bool SupportsSorting
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether the list is sorted.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// true if the list is sorted; otherwise, false.
        /// </returns>
        public virtual bool IsSorted
        {
            get { return this.isSorted; }
        }

        /// <summary>
        /// Gets the direction of the sort.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// One of the <see cref="T:System.ComponentModel.ListSortDirection"/> values.
        /// </returns>
        public virtual ListSortDirection SortDirection
        {
            get { return this.listSortDirection; }
        }

        /// <summary>
        /// Gets the property descriptor that is used for sorting the list if sorting is implemented in a derived class; otherwise, returns null.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// The <see cref="T:System.ComponentModel.PropertyDescriptor"/> used for sorting the list.
        /// </returns>
        public virtual PropertyDescriptor SortProperty
        {
            get { return this.sortProperty; }
        }

        /// <summary>
        /// Sorts the list based on a <see cref="T:System.ComponentModel.PropertyDescriptor"/> and a <see cref="T:System.ComponentModel.ListSortDirection"/>.
        /// </summary>
        /// <param name="property">The <see cref="T:System.ComponentModel.PropertyDescriptor"/> to sort by.</param>
        /// <param name="direction">One of the <see cref="T:System.ComponentModel.ListSortDirection"/> values.</param>
        public virtual void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            // The previous sort property is kept so that it serves as the tie-breaker for the new
            // sort.
            var oldPropertyDescriptor = this.sortProperty;

            this.isSorted = true;
            this.sortProperty = property;
            this.listSortDirection = direction;

            // The new property comes first and the old one breaks ties. A null old property is
            // dropped by the comparer, and if both are the same only one is kept. Nulls sort last
            // and numeric strings compare as numbers.
            InnerList.Sort(new DataGridValueComparer<T>(new[] { property, oldPropertyDescriptor }, true, true, false));
            if (direction == ListSortDirection.Descending)
            {
                // Descending is done by reversing the ascending result, so nulls, placed last by
                // the comparer, end up first.
                InnerList.Reverse();
            }

            this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// Removes any sort applied using <see cref="M:System.ComponentModel.IBindingList.ApplySort(System.ComponentModel.PropertyDescriptor,System.ComponentModel.ListSortDirection)"/>.
        /// </summary>
        public virtual void RemoveSort()
        {
            // The current order of the items is kept. Only the flag and property are reset, and
            // SortDirection keeps its last value.
            this.isSorted = false;
            this.sortProperty = null;
        }

        /// <summary>
        /// The direction the list is sorted.
        /// </summary>
        private ListSortDirection listSortDirection;

        /// <summary>
        /// The property descriptor that the list is sorted by.
        /// </summary>
        private PropertyDescriptor sortProperty;

        /// <summary>
        /// Adds a new item to the list.
        /// </summary>
        /// <returns>
        /// The item added to the list.
        /// </returns>
        /// <exception cref="T:System.NotSupportedException">
        /// 	<see cref="P:System.ComponentModel.IBindingList.AllowNew"/>
        /// is false.
        /// </exception>
        protected virtual T AddNew()
        {
            // AllowNew is false, so this throws unless a subclass overrides both.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Adds a <see cref="T:System.ComponentModel.PropertyDescriptor"/> to the indexes used for searching.
        /// </summary>
        /// <param name="property">The <see cref="T:System.ComponentModel.PropertyDescriptor"/> to add to the indexes used for searching.</param>
        protected virtual void AddIndex(PropertyDescriptor property)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Searches the list for an item based on the given property and key.
        /// </summary>
        /// <param name="property">The <see cref="T:System.ComponentModel.PropertyDescriptor"/> to search.</param>
        /// <param name="key">The key for searching.</param>
        /// <returns>The index of the item.</returns>
        /// <exception cref="T:System.NotSupportedException">subclass does not override, and we don't support searching.</exception>
        protected virtual int Find(PropertyDescriptor property, object key)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Removes a <see cref="T:System.ComponentModel.PropertyDescriptor"/> from the indexes used for searching.
        /// </summary>
        /// <param name="property">The <see cref="T:System.ComponentModel.PropertyDescriptor"/> to remove from the indexes used for searching.</param>
        protected virtual void RemoveIndex(PropertyDescriptor property)
        {
            throw new NotSupportedException();
        }

        #region IBindingList

        /// <summary>
        /// Adds a new item to the list.
        /// </summary>
        /// <returns>
        /// The item added to the list.
        /// </returns>
        /// <exception cref="T:System.NotSupportedException">
        /// 	<see cref="P:System.ComponentModel.IBindingList.AllowNew"/>
        /// is false.
        /// </exception>
        object IBindingList.AddNew()
        {
            return AddNew();
        }

        /// <summary>
        /// Adds a <see cref="T:System.ComponentModel.PropertyDescriptor"/> to the indexes used for searching.
        /// </summary>
        /// <param name="property">The <see cref="T:System.ComponentModel.PropertyDescriptor"/> to add to the indexes used for searching.</param>
        void IBindingList.AddIndex(PropertyDescriptor property)
        {
            AddIndex(property);
        }

        /// <summary>
        /// Searches the list for an item based on the given property and key.
        /// </summary>
        /// <param name="property">The <see cref="T:System.ComponentModel.PropertyDescriptor"/> to search.</param>
        /// <param name="key">The key for searching.</param>
        /// <returns>
        /// The index of the item.
        /// </returns>
        /// <exception cref="T:System.NotSupportedException">subclass does not override, and we don't support searching.</exception>
        int IBindingList.Find(PropertyDescriptor property, object key)
        {
            return Find(property, key);
        }

        /// <summary>
        /// Removes a <see cref="T:System.ComponentModel.PropertyDescriptor"/> from the indexes used for searching.
        /// </summary>
        /// <param name="property">The <see cref="T:System.ComponentModel.PropertyDescriptor"/> to remove from the indexes used for searching.</param>
        void IBindingList.RemoveIndex(PropertyDescriptor property)
        {
            RemoveIndex(property);
        }

        #endregion

        #region List

        /// <summary>
        /// Clears the items after the clear has been completed.
        /// </summary>
        protected override void OnClearComplete()
        {
            // A clear is reported as a Reset with index -1, so bound controls reload the whole
            // list.
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// Inserts the item after the insert has been completed.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="value">The value.</param>
        protected override void OnInsertComplete(int index, T value)
        {
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }

        /// <summary>
        /// Check whether it is possible to remove an item.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="value">The value.</param>
        protected override void OnRemove(int index, T value)
        {
            // Throwing here, before the removal, leaves the list unchanged when AllowRemove is
            // false.
            if (!this.AllowRemove)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Removes the complete.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="value">The value.</param>
        protected override void OnRemoveComplete(int index, T value)
        {
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }

        /// <summary>
        /// Sets the complete.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        protected override void OnSetComplete(int index, T oldValue, T newValue)
        {
            // Nothing is raised when an item is replaced by an equal item. Any null on either side
            // always raises ItemChanged.
            if (oldValue == null || newValue == null || !oldValue.Equals(newValue))
            {
                this.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
            }
        }

        #endregion
    }

    /// <summary>
    /// Compare two DataGrid values which are based on <see cref="PropertyDescriptor"/>s.
    /// <para>Tries to handle nulls and some different types. But if no property descriptors are given nothing but an assumtion that the elements inherit from IComparer, in most cases this will result in a value of 0.</para>
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal class DataGridValueComparer<T> : IComparer<T>
    {
        /// <summary>
        /// Whether to try and compare strings.
        /// </summary>
        private bool tryParseStrings;

        /// <summary>
        /// Whether nulls should be first or last in the results.
        /// </summary>
        private bool nullsLast;
        
        /// <summary>
        /// Whether the absolute value should be used in the comparisons for all supported types.
        /// <list type="type">
        /// <item>double</item>
        /// </list>
        /// </summary>
        private bool absoluteValue;

        /// <summary>
        /// When true the order is inverted. Default is false. Only used when invoked with sort criterias.
        /// </summary>
        private bool invertedOrder;

        /// <summary>
        /// The sorts scriterias.
        /// </summary>
        private List<PropertyDescriptor> sortCriteriaProperties = new List<PropertyDescriptor>();

        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridValueComparer&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="sortCriteriaProperty">The sort criteria property.</param>
        /// <param name="tryParseStrings">if set to <c>true</c> tries to parse values that are <see cref="string"/>s. TryParse allows white space, sign, decimal point, thousands separators and exponent.</param>
        /// <param name="nullsLast">if set to <c>true</c> [<c>nulls</c> last].</param>
        internal DataGridValueComparer(PropertyDescriptor sortCriteriaProperty, bool tryParseStrings, bool nullsLast)
        {
            // The single-property constructor rejects null, whereas the array form skips null
            // entries.
            if (sortCriteriaProperty == null)
            {
                throw new ArgumentNullException("sortCriteriaProperty");
            }

            this.sortCriteriaProperties.Add(sortCriteriaProperty);

            this.tryParseStrings = tryParseStrings;
            this.nullsLast = nullsLast;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridValueComparer&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="sortCriteriaProperties">List of properties to compare. Compares, if not equal, properties at index 0, if they are equal the next is compared.</param>
        /// <param name="tryParseStrings">if set to <c>true</c> tries to parse values that are <see cref="string"/>s. TryParse allows white space, sign, decimal point, thousands separators and exponent.</param>
        /// <param name="nullsLast">if set to <c>true</c> [<c>nulls</c> last].</param>
        /// <param name="absoluteValue">If true, the absolute value is used for all supported types. See <see cref="absoluteValue"/> for types.</param>
        internal DataGridValueComparer(PropertyDescriptor[] sortCriteriaProperties, bool tryParseStrings, bool nullsLast, bool absoluteValue)
            : this(sortCriteriaProperties, tryParseStrings, nullsLast, absoluteValue, false)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridValueComparer&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="sortCriteriaProperties">List of properties to compare. Compares, if not equal, properties at index 0, if they are equal the next is compared.</param>
        /// <param name="tryParseStrings">if set to <c>true</c> tries to parse values that are <see cref="string"/>s. TryParse allows white space, sign, decimal point, thousands separators and exponent.</param>
        /// <param name="nullsLast">if set to <c>true</c> [<c>nulls</c> last].</param>
        /// <param name="absoluteValue">If true, the absolute value is used for all supported types. See <see cref="absoluteValue"/> for types.</param>
        /// <param name="invertedOrder">When true the order is inverted. Default is false.</param>
        internal DataGridValueComparer(PropertyDescriptor[] sortCriteriaProperties, bool tryParseStrings, bool nullsLast, bool absoluteValue, bool invertedOrder)
        {
            if (sortCriteriaProperties == null)
            {
                throw new ArgumentNullException("sortCriteriaProperties");
            }

            foreach (PropertyDescriptor prop in sortCriteriaProperties)
            {
                // Null and duplicate properties are dropped, keeping the first occurrence, so { p,
                // null } or { p, p } compare by p alone.
                if (prop != null && !this.sortCriteriaProperties.Contains(prop))
                {
                    this.sortCriteriaProperties.Add(prop);
                }
            }

            this.tryParseStrings = tryParseStrings;
            this.nullsLast = nullsLast;
            this.absoluteValue = absoluteValue;
            this.invertedOrder = invertedOrder;
        }

        #region IComparer<T> Members

        /// <summary>
        /// Compares if x is less than, equal to or greater than y.
        /// </summary>
        /// <param name="x">Element to compare.</param>
        /// <param name="y">Element to compare.</param>
        /// <returns>
        ///     <para>Less than 0, if x &lt; y;</para>
        ///     <para>0, if x == y;</para>
        ///     <para>Greater than 0, if x &gt; y.</para>
        /// </returns>
        public int Compare(T x, T y)
        {
            System.Collections.IEnumerator propertyEnumerator = this.sortCriteriaProperties.GetEnumerator();
            // Reset restarts the criteria at index 0 for every pair of elements.
            propertyEnumerator.Reset();
            int result = Compare(x, y, propertyEnumerator);

            // Only a nonzero result is negated.
            return invertedOrder && result != 0 ? -result : result;
        }

        /// <summary>
        /// Compares if x is less than, equal to or greater than y.
        /// </summary>
        /// <param name="x">Element to compare.</param>
        /// <param name="y">Element to compare.</param>
        /// <param name="propertyEnumerator">The property enumerator. The values to compare.</param>
        /// <returns>
        ///     <para>Less than 0, if x &lt; y;</para>
        ///     <para>0, if x == y;</para>
        ///     <para>Greater than 0, if x &gt; y.</para>
        /// </returns>
        private int Compare(T x, T y, IEnumerator propertyEnumerator)
        {
            // When every criterion is used up the elements count as equal.
            if (!propertyEnumerator.MoveNext())
            {
                return 0;
            }

            PropertyDescriptor sortCriteriaProperty = propertyEnumerator.Current as PropertyDescriptor;
            if (sortCriteriaProperty == null)
            {
                return 0;
            }

            object xValue = sortCriteriaProperty.GetValue(x);
            object yValue = sortCriteriaProperty.GetValue(y);

            // Nulls
            if (xValue == null)
            {
                if (yValue == null)
                {
                    // Both values null means a tie on this property, so the next criterion
                    // decides.
                    return this.Compare(x, y, propertyEnumerator);
                }

                // Null x goes after any value when nullsLast is true, and before it otherwise.
                return this.nullsLast ? 1 : -1;
            }

            if (yValue == null)
            {
                return this.nullsLast ? -1 : 1;
            }

            // TryParse strings
            string xAsStr = xValue as string;
            string yAsStr = yValue as string;
            if (xValue.GetType() != yValue.GetType())
            {
                // Values of different types whose string forms are both null, meaning neither is a
                // string, count as tied on this property.
                if (xAsStr == yAsStr)
                {
                    return this.Compare(x, y, propertyEnumerator);
                }

                // An empty string compared with a value of another type is placed like a null.
                if (xAsStr != null && xAsStr.Length == 0)
                {
                    return this.nullsLast ? 1 : -1;
                }

                if (yAsStr != null && yAsStr.Length == 0)
                {
                    return this.nullsLast ? -1 : 1;
                }
            }

            const System.Globalization.NumberStyles parseNumberStyles = System.Globalization.NumberStyles.AllowLeadingWhite
                                                                        | System.Globalization.NumberStyles.AllowTrailingWhite
                                                                        | System.Globalization.NumberStyles.AllowLeadingSign
                                                                        | System.Globalization.NumberStyles.AllowDecimalPoint
                                                                        | System.Globalization.NumberStyles.AllowThousands
                                                                        | System.Globalization.NumberStyles.AllowExponent;

            double xDouble, yDouble;
            // Both strings parsed as numbers are compared by value, so "10" sorts after "9".
            // Parsing uses the current culture because the format provider is null.
            if (this.tryParseStrings
                && xAsStr != null && yAsStr != null
                && xAsStr.Length > 0 && yAsStr.Length > 0
                && double.TryParse(xAsStr, parseNumberStyles, null, out xDouble)
                && double.TryParse(yAsStr, parseNumberStyles, null, out yDouble))
            {
                int parseReturn = xDouble.CompareTo(yDouble);
                // Equal numbers such as "1.0" and "1" go on to the next criterion.
                return parseReturn != 0 ? parseReturn : this.Compare(x, y, propertyEnumerator); 
            }

            if (xValue.GetType() != yValue.GetType())
            {
                // With mixed types, the value whose type matches the property's declared type
                // sorts after the other one.
                if (xValue.GetType() == sortCriteriaProperty.PropertyType)
                {
                    return 1;
                }

                if (yValue.GetType() == sortCriteriaProperty.PropertyType)
                {
                    return -1;
                }
            }

            if (this.absoluteValue)
            {
                // Both values must share one numeric type to be made absolute, so -5 and 3 compare
                // as 5 and 3. Math.Abs throws OverflowException for int.MinValue or long.MinValue,
                // which includes NullInt and NullLong.
                if (xValue is double && yValue is double)
                {
                    xValue = Math.Abs((double)xValue);
                    yValue = Math.Abs((double)yValue);
                }
                else if (xValue is int && yValue is int)
                {
                    xValue = Math.Abs((int)xValue);
                    yValue = Math.Abs((int)yValue);
                }
                else if (xValue is long && yValue is long)
                {
                    xValue = Math.Abs((long)xValue);
                    yValue = Math.Abs((long)yValue);
                }
                else if (xValue is decimal && yValue is decimal)
                {
                    xValue = Math.Abs((decimal)xValue);
                    yValue = Math.Abs((decimal)yValue);
                }
            }

            int result = 0;
            if (xAsStr != null && yAsStr != null)
            {
                // Strings that did not parse as numbers are compared case-insensitively with
                // numeric awareness in the current culture.
                result = StringNumericComparer.CurrentCultureIgnoreCase.Compare(xAsStr, yAsStr);
            }
            else
            {
                // Values that are not IComparable leave the result at 0, so they tie and the next
                // criterion decides.
                if (xValue is IComparable)
                {
                    result = ((IComparable)xValue).CompareTo(yValue);
                }
            }

            return result != 0 ? result : this.Compare(x, y, propertyEnumerator);
        }

        #endregion
    }
}
