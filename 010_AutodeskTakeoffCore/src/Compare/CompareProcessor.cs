/*
 * Keeps sheet comparison results in memory, grouped by the href of their source section, and
 * controls which result's difference markups are drawn. Document and project events drive it.
 * Activating a section redraws that section's results hidden, and selecting a comparison picks it
 * and shows its differences. A modification refreshes draw properties, and closing the project
 * empties the store. The comparison work itself goes to an interop sheet-compare processor that
 * arrives only through the viewer mediator's SheetCompareReady event, so CanCompare, Compare,
 * CreateCompareGeometry and LazyCreateCompare depend on that event having fired.
 */
using System;
using System.Collections.Generic;

using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Events.Projects;

using Autodesk.Takeoff.DbService;

using Autodesk.Takeoff.Utilities.Common;

using Autodesk.Takeoff.Utilities.Controls;

using Autodesk.Takeoff.Core.Properties;

namespace Autodesk.Takeoff.Core.Compare
{
    public class CompareProcessor : ICompareProcessor
    {
        private ITakeoffInstance mTakeoffInstance;
        /// <summary>
        /// The result currently picked for display, compared by reference. Pick sets it, and
        /// RemoveResult clears it when that same result is removed.
        /// </summary>
        private IComparisonResult mSelectedResult;
        /// <summary>
        /// Results keyed by SourceSectionHref, with several results allowed per href. Only
        /// AddResult fills it, so a result with an empty href never gets in.
        /// </summary>
        private MultiMap<string, IComparisonResult> mResults = new MultiMap<string, IComparisonResult>();
        /// <summary>
        /// Null until SheetCompareReady fires. CanCompare and Compare check for null, but
        /// CreateCompareGeometry and LazyCreateCompare call it directly.
        /// </summary>
        private Autodesk.Takeoff.Interop.MSheetCompareProcessor mSheetCompareProcessor;
        public CompareProcessor(ITakeoffInstance takeoffInstance)
        {
            mTakeoffInstance = takeoffInstance;
            Autodesk.Takeoff.Interop.CompositeViewer viewer = takeoffInstance.TakeoffCore.ViewerControl as Autodesk.Takeoff.Interop.CompositeViewer;
            if (takeoffInstance == null) { return; }
            mTakeoffInstance.TakeoffCore.DocumentEventManager.SheetComparisonSelected += DocumentEventManager_SheetComparisonSelected;
            mTakeoffInstance.TakeoffCore.DocumentEventManager.SheetComparisonModified += DocumentEventManager_SheetComparisonModified;
            mTakeoffInstance.TakeoffCore.DocumentEventManager.SectionsAdded += DocumentEventManager_SectionsAdded;
            mTakeoffInstance.TakeoffCore.DocumentEventManager.SectionActivated += DocumentEventManager_SectionActivated;

            mTakeoffInstance.TakeoffCore.ProjectEventManager.Loaded += ProjectEventManager_Loaded;
            mTakeoffInstance.TakeoffCore.ProjectEventManager.Closed += ProjectEventManager_Closed;

            // With no mediator, SheetCompareReady is never handled, so the processor stays null
            // and CanCompare and Compare return false and null.
            if(viewer.SheetCompareMediator == null) { return; }
            viewer.SheetCompareMediator.SheetCompareReady += mSheetCompareMediator_SheetCompareReady; ;
        }

        #region Event Handling
        /// <summary>
        /// Every stored result for the activated section's href is redrawn hidden through
        /// ShowResult(result, false), the selected one included, so no difference shows until a
        /// result is picked again.
        /// </summary>
        private void DocumentEventManager_SectionActivated(object sender, SectionEventArgs e)
        {
            ISection section = e.Section as ISection;
            if (section != null)
            {
                if (!string.IsNullOrEmpty(section.Href))
                {
                    IList<IComparisonResult> results = mResults.ValueCollection(section.Href);
                    if (results != null && results.Count > 0)
                    {
                        foreach (IComparisonResult result in results)
                        {
                            ShowResult(result, false);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Re-announces stored results for the added sections, descending into folders, through
        /// ReAddResults.
        /// </summary>
        private void DocumentEventManager_SectionsAdded(object sender, SectionsEventArgs e)
        {
            ReAddResults(e.Sections);
        }

        private void DocumentEventManager_SheetComparisonSelected(object sender, ComparisonResultEventArgs e)
        {
            // Reference check that skips re-picking the already selected result, which would
            // otherwise hide it and show it again.
            if (e.ComparisonResult != mSelectedResult)
            {
                Pick(e.ComparisonResult);
            }
        }

        private void DocumentEventManager_SheetComparisonModified(object sender, ComparisonResultEventArgs e)
        {
            if(e.ComparisonResult != null )
            {
                IComparisonResult result = e.ComparisonResult;
                // A result outside the active section only has its Markups' draw properties
                // refreshed. One in the active section has each difference's visibility recomputed
                // and is shown only if it is the selected result.
                if (!InCurrentSection(result))
                {
                    mTakeoffInstance.TakeoffCore.GeometryProcessor.UpdateGeometryDrawProperties(result.Markups);
                }
                else
                {
                    UpdateResult(result, mSelectedResult == result);
                }
            }
        }

        private void ProjectEventManager_Loaded(object sender, ProjectEventArgs e)
        {
            if(!e.Failed)
            {
                // Calls ClearDangledData on the project's active connection, skipped when the load
                // failed.
                SheetCompareInterface.ClearDangledData(e.Project.ActiveDbConnection);
            }
        }

        private void ProjectEventManager_Closed(object sender, ProjectEventArgs e)
        {
            // Drops all stored results. mSelectedResult is not reset here.
            mResults.Clear();
        }
        private void mSheetCompareMediator_SheetCompareReady(object sender, Autodesk.Takeoff.Interop.SheetCompareReadyEventArgs e)
        {
            // The only place the processor is assigned.
            mSheetCompareProcessor = e.SheetCompareProcessor;
        }

        #endregion

        #region Interface: ICompareProcessor
        /// <summary>
        /// Returns false when the viewer is not a CompositeViewer or no processor is set. Otherwise
        /// it asks the processor for the section type: NotCompatible returns true. Model, Image,
        /// BOM and Report show a message box with the matching resource string and return false.
        /// Any other type returns false with no message.
        /// </summary>
        public bool CanCompare(System.Windows.Forms.UserControl viewer)
        {
            Autodesk.Takeoff.Interop.CompositeViewer cViewer = viewer as Autodesk.Takeoff.Interop.CompositeViewer;
            if (cViewer != null && mSheetCompareProcessor != null)
            {
                Autodesk.Takeoff.Interop.CompareSectionType type = (Autodesk.Takeoff.Interop.CompareSectionType)mSheetCompareProcessor.GetSectionType(cViewer);
                if (type == Autodesk.Takeoff.Interop.CompareSectionType.NotCompatible)
                {
                    return true;
                }
                else
                {
                    string message = "";
                    switch (type)
                    {
                        case Autodesk.Takeoff.Interop.CompareSectionType.Model:
                            message = Resources.STR_COMPARE_MODEL;
                            break;
                        case Autodesk.Takeoff.Interop.CompareSectionType.Image:
                            message = Resources.STR_COMPARE_IMAGE;
                            break;
                        case Autodesk.Takeoff.Interop.CompareSectionType.BOM:
                            message = Resources.STR_COMPARE_BOM;
                            break;
                        case Autodesk.Takeoff.Interop.CompareSectionType.Report:
                            message = Resources.STR_COMPARE_REPORT;
                            break;
                        default:
                            return false;
                    }
                    ErrMsgReporter.ShowExcliamMsgBox(message);
                }
            }
            return false;
        }

        public IList<DifferenceItem> Compare(System.Windows.Forms.UserControl viewer)
        {
            Autodesk.Takeoff.Interop.CompositeViewer cViewer = viewer as Autodesk.Takeoff.Interop.CompositeViewer;
            if (cViewer != null && mSheetCompareProcessor != null)
            {
                // The addition and deletion colors from settings are passed as ARGB integers along
                // with a fixed 3000 before the comparison runs.
                mSheetCompareProcessor.SetCompareOptions(mTakeoffInstance.TakeoffSettings.SheetCompareAdditionColor.ToArgb(),
                    mTakeoffInstance.TakeoffSettings.SheetCompareDeletionColor.ToArgb(),
                    3000);
                return mSheetCompareProcessor.Compare(cViewer);
            }
            // Null rather than an empty list when the viewer is not composite or the processor is
            // not ready.
            return null;
        }

        /// <summary>
        /// Builds geometry for each DifferenceItem and marks it hidden with IsVisibleChanged set,
        /// so the draw update applies the hidden state. Markups of other types are skipped in the
        /// loop but still passed to UpdateGeometryDrawProperties.
        /// </summary>
        public void CreateCompareGeometry(IList<IMarkup> results)
        {
            if(results == null )
            {
                return; 
            }
            foreach(IMarkup markup in results)
            {
                DifferenceItem difference = markup as DifferenceItem;
                if( difference != null )
                {
                    mSheetCompareProcessor.CreateCompareGeometry(difference);
                    difference.Property.Visible = false;
                    difference.Property.IsVisibleChanged = true;
                }
            }
            mTakeoffInstance.TakeoffCore.GeometryProcessor.UpdateGeometryDrawProperties(results);
        }

        public void LazyCreateCompare(IList<string> resourceGUIDs, string href)
        {
            // Straight delegation. It needs the processor to be set already.
            mSheetCompareProcessor.LazyCreateCompare(resourceGUIDs, href);

        }

        /// <summary>
        /// Null results and results with an empty SourceSectionHref are ignored silently.
        /// </summary>
        public void AddResult(IComparisonResult result)
        {
            if (result != null)
            {
                if (!string.IsNullOrEmpty(result.SourceSectionHref))
                {
                    mResults.Add(result.SourceSectionHref, result);
                }
            }
        }

        public void RemoveResult(IComparisonResult result)
        {
            if (result != null)
            {
                if (!string.IsNullOrEmpty(result.SourceSectionHref))
                {
                    mResults.Remove(result.SourceSectionHref, result);
                }
            }
            // Runs even when the result is null or had no href. The selection is cleared whenever
            // it matches, whether or not anything was removed from the store.
            if (mSelectedResult == result)
            {
                mSelectedResult = null;
            }
        }

        public void LoadResults(ITakeoffProject activeProject)
        {
            if (activeProject == null) { return; }
            IList<DbComparisonResult> dbResults = new List<DbComparisonResult>();
            SheetCompareInterface.GetComparisonResults(activeProject.ActiveDbConnection, dbResults);
            foreach (DbComparisonResult dbResult in dbResults)
            {
                // The database keeps the creation time as ticks, which the DateTime(long)
                // constructor takes directly.
                DateTime creationTime = new DateTime(dbResult.creationTime);
                SheetComparisonResult result = null;
                // An empty target file name picks the constructor without a file name; otherwise
                // the file name is included.
                if (dbResult.targetFileName == string.Empty)
                {
                    result = new SheetComparisonResult(dbResult.comparisonName, dbResult.sectionHref, dbResult.targetSectionName, creationTime);
                }
                else
                {
                    result = new SheetComparisonResult(dbResult.comparisonName, dbResult.sectionHref, dbResult.targetFileName, dbResult.targetSectionName, creationTime);
                }
                result.DatabaseId = dbResult.databaseId;
                IList<DifferenceItem> difference = new List<DifferenceItem>();
                // Loads the stored difference items for this result by the database id just
                // assigned, then files each under its DifferenceType.
                SheetCompareInterface.GetDifferenceItem(activeProject.ActiveDbConnection, result.DatabaseId, difference);
                foreach(DifferenceItem item in difference)
                {
                    result.Differences.Add(item.Type, item);
                }
                // AddResult drops a result whose sectionHref is empty, yet the notification below
                // is still raised for it.
                AddResult(result);
                //raise event for association of System's comparison
                mTakeoffInstance.TakeoffCore.DocumentEventManager.Notify<ComparisonResultEventArgs>("ComparisonResultCreated", new ComparisonResultEventArgs(result));
            }
        }

        public IComparisonResult GetResult(string href, int databaseID)
        {
            // Needs a non-empty href and a positive database id; zero or a negative id returns
            // null without a search.
            if (!string.IsNullOrEmpty(href) && databaseID > 0)
            {
                IList<IComparisonResult> results = mResults.ValueCollection(href);
                if (results != null && results.Count > 0)
                {
                    foreach (IComparisonResult result in results)
                    {
                        if (result.DatabaseId == databaseID)
                        {
                            return result;
                        }
                    }
                }
            }
            return null;
        }

        public IList<IComparisonResult> GetResults(string href)
        {
            // Returns a fresh list, empty for an empty or unknown href, so callers can change it
            // without touching the store.
            List<IComparisonResult> searchResults = new List<IComparisonResult>();
            if (!string.IsNullOrEmpty(href))
            {
                IList<IComparisonResult> results = mResults.ValueCollection(href);
                if (results != null)
                {
                    foreach (IComparisonResult result in results)
                    {
                        searchResults.Add(result);
                    }
                }
            }
            return searchResults;
        }

        public void SearchResultsByName(string searchString, IList<IComparisonResult> searchResults)
        {
            if (!string.IsNullOrEmpty(searchString) && searchResults != null)
            {
                foreach (IComparisonResult result in mResults.Values)
                {
                    // searchString is used as a regular expression, matched case-insensitively
                    // anywhere in the name across all sections. For example, "wall" matches "Level
                    // 2 Walls". A pattern Regex cannot parse makes Regex.Match throw.
                    System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(result.ComparisonName, searchString, System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.ExplicitCapture);
                    if (m.Success)
                    {
                        searchResults.Add(result);
                    }
                }
            }
        }

        /// <summary>
        /// An empty href or name throws ArgumentException. Names are compared exactly and
        /// case-sensitively within that href only.
        /// </summary>
        public bool ComparisonNameExists(string href, string name)
        {
            if (string.IsNullOrEmpty(href) || string.IsNullOrEmpty(name))
            {
                throw new ArgumentException();
            }
            IList<IComparisonResult> results = mResults.ValueCollection(href);
            if (results != null)
            {
                foreach (IComparisonResult result in results)
                {
                    if (result.ComparisonName == name)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns an empty string for empty input. Otherwise it appends _2, _3 and so on until the
        /// name is unused; the counter only grows. Trace with candidate "Cmp" and existing names
        /// "Cmp" and "Cmp_2": after the first, the name becomes "Cmp_2" and the counter 3; after
        /// the second adds "Cmp_2", the name becomes "Cmp_3". The reverse order also gives "Cmp_3".
        /// </summary>
        public string GetNameForComparison(string href, string candidateName)
        {
            if (string.IsNullOrEmpty(href) || string.IsNullOrEmpty(candidateName))
            {
                return String.Empty;
            }
            string name = candidateName;
            IList<IComparisonResult> compResultCollection = mResults.ValueCollection(href);
            Dictionary<string, bool> nameDictionary = new Dictionary<string, bool>();
            int currentCount = 2;
            foreach (IComparisonResult compResult in compResultCollection)
            {
                if (!nameDictionary.ContainsKey(compResult.ComparisonName))
                {
                    nameDictionary.Add(compResult.ComparisonName, true);
                }
                // Rechecked after each existing name is recorded, so a suffix chosen earlier is
                // replaced if a later result already uses it.
                while (nameDictionary.ContainsKey(name))
                {
                    name = candidateName + "_" + currentCount.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    currentCount++;
                }
            }
            return name;
        }

        public IComparisonResult CurrentResult
        {
            get { return mSelectedResult; }
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Walks the elements depth-first. A section re-raises ComparisonResultCreated for each
        /// result stored under its href, a folder recurses into its Children, and any other element
        /// is ignored.
        /// </summary>
        private void ReAddResults(IEnumerable<IDocumentElement> elements)
        {
            if (elements == null) { return; }
            foreach (IDocumentElement doc in elements)
            {
                ISection section = doc as ISection;
                //If it's a section, re-add its comparison results
                if (section != null)
                {
                    string href = section.Href;
                    if (mResults.ContainsKey(href))
                    {
                        IList<IComparisonResult> results = mResults.ValueCollection(href);
                        if (results != null && results.Count > 0)
                        {
                            foreach (IComparisonResult result in results)
                            {
                                //raise event for association of System's comparison
                                mTakeoffInstance.TakeoffCore.DocumentEventManager.Notify<ComparisonResultEventArgs>("ComparisonResultCreated", new ComparisonResultEventArgs(result));
                            }
                        }
                    }
                }
                else
                {
                    IFolder fd = doc as IFolder;
                    //Recursive call till all the leaf-node is retrieved
                    if (fd != null)
                    {
                        ReAddResults(fd.Children);
                    }
                }
            }
        }

        /// <summary>
        /// Activates the section found by href and waits. It does nothing when there is no active
        /// project or no section matches.
        /// </summary>
        private void NativateToSection(string href)
        {
            if (mTakeoffInstance.ActiveProject != null)
            {
                ISection findSection = mTakeoffInstance.ActiveProject.DocumentManager.FindSection(href);
                if (findSection != null)
                {
                    mTakeoffInstance.ActiveProject.DocumentManager.ActivateAndWait(findSection);
                }
            }
        }

        /// <summary>
        /// True only when the result's SourceSectionHref equals the active section's href. It is
        /// false for a null result, no active project, no document manager or no activated section.
        /// </summary>
        private bool InCurrentSection(IComparisonResult result)
        {
            if (result == null)
            {
                return false;
            }
            if (mTakeoffInstance.ActiveProject != null && mTakeoffInstance.ActiveProject.DocumentManager != null)
            {
                ISection section = mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection;
                if (section != null)
                {
                    string sourceHref = section.Href;
                    string thisSourceHref = result.SourceSectionHref;
                    if (thisSourceHref == sourceHref)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Order matters: the old selection is hidden first, then the section is activated if
        /// needed, then the new result is shown. Showing last keeps it visible in case activation
        /// triggers the SectionActivated handler, which hides all of that section's results.
        /// Passing null only hides the old selection and clears it.
        /// </summary>
        private void Pick(IComparisonResult result)
        {
            if (mSelectedResult != null)
            {
                ShowResult(mSelectedResult, false);
            }
            if (result != null)
            {
                if (!InCurrentSection(result))
                {
                    NativateToSection(result.SourceSectionHref);
                }
                ShowResult(result, true);
            }
            mSelectedResult = result;
        }

        /// <summary>
        /// Only differences whose drawn visibility actually changed are passed to the draw update.
        /// </summary>
        private void ShowResult(IComparisonResult result, bool show)
        {
            IList<IMarkup> visibleSectionCollection = new List<IMarkup>();
            foreach (KeyValuePair<DifferenceType, DifferenceItem> pair in result.Differences)
            {
                DifferenceItem difference = pair.Value;
                if (TryChangeVisibility(difference, show))
                {
                    visibleSectionCollection.Add(difference);
                }
            }
            mTakeoffInstance.TakeoffCore.GeometryProcessor.UpdateGeometryDrawProperties(visibleSectionCollection);
        }

        /// <summary>
        /// Unlike ShowResult, every difference is passed to the draw update, changed or not, so
        /// modified markups are redrawn.
        /// </summary>
        private void UpdateResult(IComparisonResult result, bool show)
        {
            IList<IMarkup> visibleSectionCollection = new List<IMarkup>();
            foreach (KeyValuePair<DifferenceType, DifferenceItem> pair in result.Differences)
            {
                DifferenceItem difference = pair.Value;
                TryChangeVisibility(difference, show);
                visibleSectionCollection.Add(difference);
            }
            mTakeoffInstance.TakeoffCore.GeometryProcessor.UpdateGeometryDrawProperties(visibleSectionCollection);
        }

        private bool TryChangeVisibility(DifferenceItem difference, bool show)
        {
            // A difference is drawn only when its own Visible flag and the requested show are both
            // true; Visible false with show true gives false. Property.Visible holds the drawn
            // state, and it changes only when it differs, with IsVisibleChanged flagged for the
            // draw update.
            bool resultState = difference.Visible && show;
            bool needsUpdate = resultState != difference.Property.Visible;
            if (needsUpdate)
            {
                difference.Property.Visible = resultState;
                difference.Property.IsVisibleChanged = true;
            }
            return needsUpdate;
        }
        #endregion
    }
}
