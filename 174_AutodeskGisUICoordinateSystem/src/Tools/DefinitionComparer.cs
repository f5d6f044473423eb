/*
 * Orders coordinate system definitions for a sorted list by the column named in SortBy, with
 * SortDirection choosing ascending or descending. Compare dispatches on the SortBy string to one
 * helper per column. Most helpers fall back to CompareByDefault, which groups by definition type
 * and then orders by name, so ties still get a fixed order. In the EPSG, unit, category and
 * reference columns, missing or empty values go after filled ones in both directions. Those four
 * columns cast each item to CoordSysDefinitionBase, so every item being sorted must be of that
 * type.
 */
#pragma warning disable CA1416
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;

namespace Autodesk.Gis.UI.CoordinateSystem.Tools
{
    internal class DefinitionComparer : IComparer<ICoordinateSystemDefinition>
    {
        /// <summary>
        /// Column key matched exactly and case-sensitively by Compare; an unmatched or null value
        /// falls to the default type-then-name ordering.
        /// </summary>
        public string SortBy { get; set; }

        /// <summary>
        /// Most helpers apply it, but the placement of empty values and the name tie-break inside
        /// CompareByDefault ignore it.
        /// </summary>
        public ListSortDirection SortDirection { get; set; }

        /// <summary>
        /// Compare two coordinate system definitions.
        /// </summary>
        /// <param name="x"> The first coordinate system definition to compare.</param>
        /// <param name="y"> The second coordinate system definition to compare.</param>
        public int Compare(ICoordinateSystemDefinition x, ICoordinateSystemDefinition y)
        {
            string xStr = string.Empty;
            string yStr = string.Empty;
            switch (SortBy)
            {
                case "Status":
                    return this.CompareByStatus(x, y);
                case "Code":
                    xStr = x.DefinitionName;
                    yStr = y.DefinitionName;
                    return this.CompareBySimpleString(xStr, yStr, this.SortDirection);
                case "Description":
                    xStr = x.Description;
                    yStr = y.Description;
                    // Equal descriptions fall back to the code name in the same direction, so rows
                    // with identical descriptions still get a fixed order.
                    if (this.CompareBySimpleString(xStr, yStr, this.SortDirection) == 0)
                    {
                        return this.CompareBySimpleString(x.DefinitionName, y.DefinitionName, this.SortDirection);
                    }
                    return this.CompareBySimpleString(xStr, yStr, this.SortDirection);
                case "Type":
                    return this.CompareByDefault(x, y, this.SortDirection);
                case "EPSG":
                    return this.CompareByEPSGCode(x, y);
                case "Unit":
                    return this.CompareByUnit(x, y);
                case "Categories":
                    return this.CompareByCategories(x, y);
                case "Reference":
                    return this.CompareByReference(x, y);
                default:
                    return this.CompareByDefault(x, y, this.SortDirection);
            }
        }

        private int CompareByDefault(ICoordinateSystemDefinition x, ICoordinateSystemDefinition y, ListSortDirection direction)
        {
            // True only when both items have the CoordinateSystem flag, and then only names
            // decide. Otherwise types are compared by their enum values, so the lower value comes
            // first when ascending.
            bool xIsCoordSysdef = ((x.Type & DefinitionType.CoordinateSystem) != DefinitionType.None) && ((y.Type & DefinitionType.CoordinateSystem) != DefinitionType.None);

            if (!xIsCoordSysdef)
            {
                if (x.Type < y.Type)
                {
                    return direction == ListSortDirection.Ascending ? -1 : 1;
                }
                else if (x.Type > y.Type)
                {
                    return direction == ListSortDirection.Ascending ? 1 : -1;
                }
            }

            // This name tie-break is always ascending, whatever direction was passed.
            int res = CompareBySimpleString(x.DefinitionName, y.DefinitionName, ListSortDirection.Ascending);
            return res;
        }

        private int CompareBySimpleString(string x, string y, ListSortDirection direction)
        {
            // Uses invariant culture and ignores case, so "utm" and "UTM" compare equal;
            // descending only flips the sign.
            var result = String.Compare(x, y, StringComparison.InvariantCultureIgnoreCase);
            return direction == ListSortDirection.Ascending ? result : -result;
        }

        private int CompareByEPSGCode(ICoordinateSystemDefinition x, ICoordinateSystemDefinition y)
        {
            // These direct casts throw InvalidCastException for any other implementation of the
            // interface.
            var xEntity = (CoordSysDefinitionBase)x;
            var yEntity = (CoordSysDefinitionBase)y;

            // If comparing where one entity's EPSG code is null and the other is not, put the entity whose
            // EPSG code is not null at the head
            if (xEntity.EPSGCode is not null && yEntity.EPSGCode is null) return -1;

            else if (xEntity.EPSGCode is null && yEntity.EPSGCode is not null) return 1;

            // If comparing where the two EPSG codes are both null, default to using CompareByDefault()
            else if (xEntity.EPSGCode is null && yEntity.EPSGCode is null) return CompareByDefault(x, y, ListSortDirection.Ascending);

            // Otherwise, compare EPSG codes themselves
            else
            {
                int res = 0;
                // Both nullable codes are non-null at this point, so the numbers decide, e.g. 100
                // before 2000 when ascending.
                if (xEntity.EPSGCode < yEntity.EPSGCode) res = -1;
                else if (xEntity.EPSGCode > yEntity.EPSGCode) res = 1;
                else res = 0;

                return SortDirection == ListSortDirection.Ascending ? res : -res;
            }
        }

        private int CompareByCategories(ICoordinateSystemDefinition x, ICoordinateSystemDefinition y)
        {
            var xEntity = (CoordSysDefinitionBase)x;
            var yEntity = (CoordSysDefinitionBase)y;

            // An empty or null category string always sorts after a filled one, regardless of
            // SortDirection.
            if (string.IsNullOrEmpty(xEntity.Categories) && !string.IsNullOrEmpty(yEntity.Categories)) return 1;
            if (!string.IsNullOrEmpty(xEntity.Categories) && string.IsNullOrEmpty(yEntity.Categories)) return -1;
            // When both are empty, the default ordering is used in ascending direction.
            if (string.IsNullOrEmpty(xEntity.Categories) && string.IsNullOrEmpty(yEntity.Categories)) return CompareByDefault(x, y, ListSortDirection.Ascending);

            int res = string.Compare(xEntity.Categories, yEntity.Categories, StringComparison.InvariantCultureIgnoreCase);
            if (res == 0)
            {
                // Equal categories return CompareByDefault's result without the sign flip below;
                // SortDirection affects only its type grouping, not the name order.
                res = CompareByDefault(x, y, this.SortDirection);
                return res;
            }
            return SortDirection == ListSortDirection.Ascending ? res : -res;
        }

        private int CompareByUnit(ICoordinateSystemDefinition x, ICoordinateSystemDefinition y)
        {
            var xEntity = (CoordSysDefinitionBase)x;
            var yEntity = (CoordSysDefinitionBase)y;

            // Same scheme as categories: empty units go last, and equal units are broken by type
            // and then name.
            if (string.IsNullOrEmpty(xEntity.Unit) && !string.IsNullOrEmpty(yEntity.Unit)) return 1;
            if (!string.IsNullOrEmpty(xEntity.Unit) && string.IsNullOrEmpty(yEntity.Unit)) return -1;
            if (string.IsNullOrEmpty(xEntity.Unit) && string.IsNullOrEmpty(yEntity.Unit)) return CompareByDefault(x, y, ListSortDirection.Ascending);

            int res = string.Compare(xEntity.Unit, yEntity.Unit, StringComparison.InvariantCultureIgnoreCase);
            if (res == 0)
            {
                res = CompareByDefault(x, y, this.SortDirection);
                return res;
            }
            return SortDirection == ListSortDirection.Ascending ? res : -res;
        }

        private int CompareByReference(ICoordinateSystemDefinition x, ICoordinateSystemDefinition y)
        {
            var xEntity = (CoordSysDefinitionBase)x;
            var yEntity = (CoordSysDefinitionBase)y;

            string xStr = string.Empty;
            string yStr = string.Empty;

            // Keys of the reference definitions are joined in enumeration order into one string,
            // e.g. keys "A" and "BC" give "ABC"; that string is what gets compared.
            foreach (var kvp in xEntity.ReferenceDefinitions)
            {
                xStr += kvp.Key;
            }

            foreach (var kvp in yEntity.ReferenceDefinitions)
            {
                yStr += kvp.Key;
            }

            // A definition with no references gives an empty string and so sorts last.
            if (string.IsNullOrEmpty(xStr) && !string.IsNullOrEmpty(yStr)) return 1;
            if (!string.IsNullOrEmpty(xStr) && string.IsNullOrEmpty(yStr)) return -1;            
            if (string.IsNullOrEmpty(xStr) && string.IsNullOrEmpty(yStr)) return CompareByDefault(x, y, ListSortDirection.Ascending);

            int res = string.Compare(xStr, yStr, StringComparison.InvariantCultureIgnoreCase);
            if (res == 0)
            {
                res = CompareByDefault(x, y, this.SortDirection);
                return res;
            }
            return SortDirection == ListSortDirection.Ascending ? res : -res;
        }

        private int CompareByStatus(ICoordinateSystemDefinition x, ICoordinateSystemDefinition y)
        {
            // Statuses are compared with their ordering operators; equal statuses fall to
            // ascending name order.
            if (x.Status < y.Status) return SortDirection == ListSortDirection.Ascending ? -1 : 1;
            if (x.Status > y.Status) return SortDirection == ListSortDirection.Ascending ? 1 : -1;

            return CompareBySimpleString(x.DefinitionName, y.DefinitionName, ListSortDirection.Ascending);
        }
    }
}
