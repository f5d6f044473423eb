/*
 * Exercises a small list of named points built on PersistentListBase. The tests sort it through
 * IBindingList, using property descriptors taken from the list itself, and check the ListChanged
 * event a sort raises. They also check the record of replaced and deleted items, which is kept
 * until Save or Clear. NullableValue is tested separately as the converter between cell text and
 * typed values, where the minimum value of a type marks an empty cell.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Xunit;

namespace Autodesk.Map.IM.Modules.Survey.API.Tests
{
    /// <summary>
    /// The survey grids' lists and values: sorting a bound list, tracking deletions, reading cell text.
    /// </summary>
    public class SurveyListsTests
    {
        public class Point
        {
            public string Name { get; set; }
            public double Easting { get; set; }
        }

        /// <summary>
        /// Lets each test decide through TrackRemovals whether a removal counts as a deletion, and
        /// exposes how many items the base list holds as removed.
        /// </summary>
        private class Points : PersistentListBase<Point>
        {
            public bool TrackRemovals;

            protected override bool MarkItemAsDeleted(Point item)
            {
                return TrackRemovals;
            }

            public int RemovedCount
            {
                get { return RemovedItems.Count; }
            }
        }

        /// <summary>
        /// The insertion order matches neither sorted order, and the names are chosen so that an
        /// ordinal text sort would put P10 before P2.
        /// </summary>
        private static Points MakePoints()
        {
            var points = new Points();
            points.Add(new Point { Name = "P2", Easting = 200.5 });
            points.Add(new Point { Name = "P10", Easting = 50.0 });
            points.Add(new Point { Name = "P1", Easting = 120.0 });
            return points;
        }

        [Fact]
        public void ApplySort_SortsTheBoundListByAColumnBothWays()
        {
            Points points = MakePoints();
            IBindingList list = points;
            PropertyDescriptor easting = points.GetItemProperties(null).Find("Easting", false);

            list.ApplySort(easting, ListSortDirection.Ascending);
            Assert.Equal(new[] { 50.0, 120.0, 200.5 }, points.Select(p => p.Easting));
            Assert.True(list.IsSorted);

            list.ApplySort(easting, ListSortDirection.Descending);
            Assert.Equal(new[] { 200.5, 120.0, 50.0 }, points.Select(p => p.Easting));

            list.RemoveSort();
            Assert.False(list.IsSorted);
            Assert.Null(list.SortProperty);
        }

        [Fact]
        public void Sorting_ByName_ComparesNumbersInNamesAsNumbers()
        {
            Points points = MakePoints();
            PropertyDescriptor name = points.GetItemProperties(null).Find("Name", false);

            ((IBindingList)points).ApplySort(name, ListSortDirection.Ascending);

            // An ordinal comparison would give P1, P10, P2, so this order shows that the digits
            // are compared as numbers.
            Assert.Equal(new[] { "P1", "P2", "P10" }, points.Select(p => p.Name));
        }

        [Fact]
        public void PersistentList_TracksReplacedItemsUntilSaved_AndRemovedItemsOnlyWhenMarked()
        {
            Points points = MakePoints();
            Point old = points[0];

            // Removing an item with TrackRemovals false records nothing, but replacing an item
            // through the indexer records the old one whatever the flag says.
            points.RemoveAt(2);
            Assert.False(points.Removed);

            points[0] = new Point { Name = "P3", Easting = 1.0 };
            Assert.True(points.Removed);
            Assert.Equal(1, points.RemovedCount);

            points.TrackRemovals = true;
            points.RemoveAt(0);
            Assert.Equal(2, points.RemovedCount);

            // Save empties the record, so Removed turns false again.
            points.Save();
            Assert.False(points.Removed);
        }

        [Fact]
        public void ApplySort_TellsBoundControlsToRereadTheList()
        {
            Points points = MakePoints();
            IBindingList list = points;
            var changes = new List<ListChangedType>();
            list.ListChanged += (sender, e) => changes.Add(e.ListChangedType);

            // the list raises ListChanged only on an STA thread, as a grid's UI thread is
            var sort = new Thread(() => list.ApplySort(points.GetItemProperties(null).Find("Easting", false), ListSortDirection.Ascending));
            // The apartment state must be set before Start, and Join makes the handler's additions
            // visible before the assertion.
            sort.SetApartmentState(ApartmentState.STA);
            sort.Start();
            sort.Join();

            // A sort reports a single Reset rather than one event for each moved item.
            Assert.Equal(ListChangedType.Reset, Assert.Single(changes));
        }

        [Fact]
        public void Clear_DiscardsASingleTrackedDeletion()
        {
            Points points = MakePoints();
            points.TrackRemovals = true;
            points.RemoveAt(0);

            points.Clear();

            Assert.False(points.Removed);
        }

        [Fact]
        public void NullableValue_ReadsCellTextAsTypedValuesWithNullAndInfinityMarkers()
        {
            // The invariant culture makes the dot the decimal separator on any machine.
            var number = new NullableValue("12.5", typeof(double), CultureInfo.InvariantCulture);
            Assert.Equal(12.5, number.Value);
            Assert.False(number.IsNull);

            // Whitespace-only text counts as empty, and an empty value reads as the minimum of its
            // type: double.MinValue here and long.MinValue for long.
            var empty = new NullableValue("  ", typeof(double));
            Assert.True(empty.IsNull);
            Assert.Equal(double.MinValue, empty.Value);

            var emptyLong = new NullableValue(string.Empty, typeof(long));
            Assert.Equal(long.MinValue, emptyLong.Value);

            // Infinity survives the round trip from value to display text and back, whatever that
            // text is.
            string infiniteText = new NullableValue(double.PositiveInfinity).DisplayValue;
            var infinite = new NullableValue(infiniteText, typeof(double));
            Assert.True(infinite.IsInfinity);
            Assert.Equal(double.PositiveInfinity, infinite.Value);

            Assert.True(new NullableValue(long.MinValue).IsNull);
            Assert.Equal("7", new NullableValue(7).DisplayValue);
        }

        [Fact]
        public void NullableValue_RejectsTypesItDoesNotKnow()
        {
            // An unknown type fails with NotSupportedException whether it is given as a target
            // type or as a value. A null type and text that does not parse fail with the usual
            // framework exceptions.
            Assert.Throws<NotSupportedException>(() => new NullableValue("1", typeof(decimal)));
            Assert.Throws<ArgumentNullException>(() => new NullableValue("1", null));
            Assert.Throws<NotSupportedException>(() => new NullableValue(1.5m));
            Assert.Throws<FormatException>(() => new NullableValue("abc", typeof(int)));
        }
    }
}
