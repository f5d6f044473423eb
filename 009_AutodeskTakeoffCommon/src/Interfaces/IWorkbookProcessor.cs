using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// This Interface works as a workbook analyzer wrapper
    /// with the responsibility of encapsulate processing the detail/summary view
    /// </summary>
    public interface IWorkbookProcessor
    {
        /// <summary>
        /// Font used for workbook rows; display options elsewhere keep their own font family and
        /// size.
        /// </summary>
        Font RowFont { get; }

        Control Workbook { get; }

        bool SheetOnly { get; }

        /// <summary>
        /// Get the current selected & focused sheet
        /// </summary>
        /// <returns></returns>
        ITakeoffEntity SelectedSheet { get; }

        /// <summary>
        /// Determines the columns for the detail view.
        /// </summary>
        IList<ColumnInfo> DetailViewColumnsInfo { get; }

        /// <summary>
        /// Determines the summary view columns.
        /// </summary>
        IList<ColumnInfo> SummaryViewColumnsInfo { get; }

        /// <summary>
        /// Returns sheet groups in display order; tab order itself is kept in the project settings.
        /// </summary>
        IList<ITakeoffGroup> GetSortedSheets();

        /// <summary>
        /// Determines whether the column info is the property value of the type string.
        /// </summary>
        bool IsPropertyValueColumn(ColumnInfo info);

        /// <summary>
        /// Determines whether the column info is the property unit of the type string.
        /// </summary>
        bool IsPropertyUnitColumn(ColumnInfo info);
    }
}
