/*
 * Declares a comparison between a source section and a target, with its time, differences, markups
 * and database storage. The database calls take the caller's IDbConnection and return a bool
 * outcome.
 */
using System;
using System.Collections.Generic;

using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Common.Interfaces.Data
{
    public interface IComparisonResult
    {
        /// <summary>
        /// ComparisonName and DatabaseId are the only settable members; every other member is
        /// read-only to callers.
        /// </summary>
        string ComparisonName
        {
            get;
            set;
        }

        string SourceSectionHref
        {
            get;
        }

        string TargetPath
        {
            get;
        }

        string TargetSectionName
        {
            get;
        }

        DateTime CompareTime
        {
            get;
        }

        bool IsProjectInternalComparison
        {
            get;
        }
        
        /// <summary>
        /// Keyed by DifferenceType, so it holds at most one DifferenceItem per kind of difference.
        /// </summary>
        Dictionary<DifferenceType, DifferenceItem> Differences
        {
            get;
        }

        IList<IMarkup> Markups
        {
            get;
        }

        /// <summary>
        /// The primary key of the comparison result in the database
        /// </summary>
        int DatabaseId
        {
            get;
            set;
        }

        bool StoreInDatabase(IDbConnection connection);

        bool RemoveFromDatabase(IDbConnection connection);
    }
}
