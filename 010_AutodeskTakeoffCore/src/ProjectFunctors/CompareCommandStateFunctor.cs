/*
 * Keeps the enabled and checked states of the COMPARE, ADDITIONS, DELETIONS and COMPARE_OPTIONS
 * commands in step with events from the host. ApplyTo stores the host and subscribes handlers to
 * sheet-comparison, section-activation, project-close and application-start events. Every handler
 * then works through that stored host. Application start and project close turn all four commands
 * off. Section activation switches COMPARE by section type, and comparison events pass the chosen
 * result to UpdateCurrentResult, which sets the three result commands from it.
 */
using System;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Common.Interfaces.Projects;

namespace Autodesk.Takeoff.Core.ProjectFunctors
{
    internal class CompareCommandStateFunctor : IFunctor<ITakeoffCore>
    {
        #region IFunctor<ITakeoffCore>
        
        /// <summary>
        /// Set by ApplyTo and read by every handler; it stays null if ApplyTo only ever received
        /// null, and in that case no handler is subscribed.
        /// </summary>
        private ITakeoffCore mTakeoffCore = null;
        /// <summary>
        /// A null result in the event arguments passes straight through, and UpdateCurrentResult
        /// then disables and unchecks the three result commands.
        /// </summary>
        void DocumentEventManager_SheetComparisonSelected(object sender, Common.Events.Documents.ComparisonResultEventArgs e)
        {
            UpdateCurrentResult(e.ComparisonResult);
        }

        /// <summary>
        /// The == test compares references, because the operands are interface-typed. A
        /// modification to a result other than the current one leaves every command state alone.
        /// </summary>
        void DocumentEventManager_SheetComparisonModified(object sender, Common.Events.Documents.ComparisonResultEventArgs e)
        {
            // Make sure to update only if the event is raised for current result
            if (mTakeoffCore.CompareProcessor.CurrentResult == e.ComparisonResult)
            {
                UpdateCurrentResult(e.ComparisonResult);
            }
        }

        /// <summary>
        /// At start-up COMPARE and the result commands begin disabled, with ADDITIONS and DELETIONS
        /// unchecked; ProjectEventManager_Closed performs this same reset.
        /// </summary>
        void TakeoffApplication_TakeoffApplicationStarted(object sender, EventArgs e)
        {
            mTakeoffCore.EnableCommand("COMPARE", false);
            mTakeoffCore.EnableCommand("ADDITIONS", false);
            mTakeoffCore.EnableCommand("DELETIONS", false);
            mTakeoffCore.CheckCommand("ADDITIONS", false);
            mTakeoffCore.CheckCommand("DELETIONS", false);
            mTakeoffCore.EnableCommand("COMPARE_OPTIONS", false);
        }

        /// <summary>
        /// An activation with a null section leaves every command state as it was.
        /// </summary>
        void DocumentEventManager_SectionActivated(object sender, Common.Events.Documents.SectionEventArgs e)
        {
            if (e.Section != null)
            {
                // Compare is offered only for sheet and raster sections; activating any
                // section resets the result commands, since no comparison is selected at that
                // point.
                if (e.Section.SectionType == SectionType.Sheet || e.Section.SectionType == SectionType.Raster)
                {
                    mTakeoffCore.EnableCommand("COMPARE", true);
                }
                else
                {
                    mTakeoffCore.EnableCommand("COMPARE", false);
                }

                mTakeoffCore.EnableCommand("ADDITIONS", false);
                mTakeoffCore.EnableCommand("DELETIONS", false);
                mTakeoffCore.EnableCommand("COMPARE_OPTIONS", false);
                mTakeoffCore.CheckCommand("ADDITIONS", false);
                mTakeoffCore.CheckCommand("DELETIONS", false);
            }
        }

        void ProjectEventManager_Closed(object sender, Autodesk.Takeoff.Common.Events.Projects.ProjectEventArgs e)
        {
            mTakeoffCore.EnableCommand("COMPARE", false);
            mTakeoffCore.EnableCommand("ADDITIONS", false);
            mTakeoffCore.EnableCommand("DELETIONS", false);
            mTakeoffCore.CheckCommand("ADDITIONS", false);
            mTakeoffCore.CheckCommand("DELETIONS", false);
            mTakeoffCore.EnableCommand("COMPARE_OPTIONS", false);
        }

        /// <summary>
        /// A null host is ignored. Each call with a non-null host adds one more subscription to
        /// each of the five events.
        /// </summary>
        public void ApplyTo(ITakeoffCore host)
        {
            if (host != null)
            {
                mTakeoffCore = host;
                mTakeoffCore.DocumentEventManager.SheetComparisonSelected += new EventHandler<Common.Events.Documents.ComparisonResultEventArgs>(DocumentEventManager_SheetComparisonSelected);
                mTakeoffCore.DocumentEventManager.SheetComparisonModified += new EventHandler<Common.Events.Documents.ComparisonResultEventArgs>(DocumentEventManager_SheetComparisonModified);
                mTakeoffCore.DocumentEventManager.SectionActivated += new EventHandler<Common.Events.Documents.SectionEventArgs>(DocumentEventManager_SectionActivated);
                mTakeoffCore.ProjectEventManager.Closed += new EventHandler<Autodesk.Takeoff.Common.Events.Projects.ProjectEventArgs>(ProjectEventManager_Closed);
                mTakeoffCore.TakeoffInstance.TakeoffApplication.TakeoffApplicationStarted +=new EventHandler(TakeoffApplication_TakeoffApplicationStarted);
            }
        }

        public void ReleaseFrom(ITakeoffCore host)
        { }

        /// <summary>
        /// Example: if Differences holds only a visible Addition entry, this ends with ADDITIONS
        /// enabled and checked, DELETIONS disabled and unchecked, and COMPARE_OPTIONS enabled. A
        /// null result leaves all three disabled and both checks cleared.
        /// </summary>
        private void UpdateCurrentResult(Common.Interfaces.Data.IComparisonResult iComparisonResult)
        {
            bool enable = (iComparisonResult != null);
            mTakeoffCore.EnableCommand("ADDITIONS", enable);
            // Additions stays enabled only when the result holds Addition differences, and its check
            // mark follows whether they are visible; Deletions does the same for Deletion
            // differences.
            if (enable && iComparisonResult.Differences.ContainsKey(Common.Data.DifferenceType.Addition))
            {
                // The enable test short-circuits before Differences is read, so a null result
                // never reaches this lookup.
                bool check = iComparisonResult.Differences[Common.Data.DifferenceType.Addition].Visible;
                mTakeoffCore.CheckCommand("ADDITIONS", check);
            }
            else
            {
                mTakeoffCore.EnableCommand("ADDITIONS", false);
                mTakeoffCore.CheckCommand("ADDITIONS", false);
            }

            mTakeoffCore.EnableCommand("DELETIONS", enable);
            if (enable && iComparisonResult.Differences.ContainsKey(Common.Data.DifferenceType.Deletion))
            {
                bool check = iComparisonResult.Differences[Common.Data.DifferenceType.Deletion].Visible;
                mTakeoffCore.CheckCommand("DELETIONS", check);
            }
            else
            {
                mTakeoffCore.EnableCommand("DELETIONS", false);
                mTakeoffCore.CheckCommand("DELETIONS", false);
            }

            // COMPARE_OPTIONS depends only on whether a result exists, not on which differences it
            // holds.
            mTakeoffCore.EnableCommand("COMPARE_OPTIONS", enable);
        }
        #endregion
    }
}
