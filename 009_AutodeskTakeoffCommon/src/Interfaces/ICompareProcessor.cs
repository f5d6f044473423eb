/*
 * Compares against a target viewer and keeps the comparison results. Results are added, removed,
 * loaded from a project, found by Href and database ID, listed per Href or searched by name.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces.Projects;

namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface ICompareProcessor
    {
        bool CanCompare(UserControl targetViewer);

        IList<DifferenceItem> Compare(UserControl targetViewer);

        void CreateCompareGeometry(IList<IMarkup> result);

        void LazyCreateCompare(IList<string> resourceGUID, string href);

        void AddResult(IComparisonResult result);

        void RemoveResult(IComparisonResult result);

        void LoadResults(ITakeoffProject connection);

        IComparisonResult GetResult(string href, int databaseID);

        IList<IComparisonResult> GetResults(string href);

        /// <summary>
        /// Fills the caller's list instead of returning a new one.
        /// </summary>
        void SearchResultsByName(string searchString, IList<IComparisonResult> searchResults);

        /// <summary>
        /// Name checks and name suggestions both take an Href, so names are handled per Href.
        /// </summary>
        bool ComparisonNameExists(string href, string name);

        string GetNameForComparison(string href, string candidate);

        IComparisonResult CurrentResult { get; }
    }
}
