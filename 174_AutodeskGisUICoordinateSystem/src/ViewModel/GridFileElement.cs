using System;
using Autodesk.Infrastructure.SpatialReferenceMgd;

namespace Autodesk.Gis.UI.CoordinateSystem.ViewModel
{
    /// <summary>
    /// One grid file of a grid-file transformation; two elements are equal when they name the same
    /// file (case ignored) in the same format and direction.
    /// </summary>
    internal class GridFileElement
    {
        public string FileName { get; set; }

        public GridFileFormat FileFormat { get; set; }

        public bool IsReverse { get; set; }

        public override bool Equals(object obj)
        {
            GridFileElement other = obj as GridFileElement;
            return other != null && string.Equals(FileName, other.FileName, StringComparison.InvariantCultureIgnoreCase)
                && FileFormat == other.FileFormat && IsReverse == other.IsReverse;
        }

        public override int GetHashCode()
        {
            return (FileName ?? string.Empty).ToUpperInvariant().GetHashCode() ^ FileFormat.GetHashCode() ^ IsReverse.GetHashCode();
        }
    }
}
