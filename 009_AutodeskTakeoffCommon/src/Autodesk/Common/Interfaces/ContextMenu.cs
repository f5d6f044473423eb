/*
 * Computes the enabled, visible and checked state of a context menu entry from selection counts
 * and flags that the caller sets beforehand. The abstract base only stores that state through
 * plain properties. Each subclass derives the three answers from that state when they are read, so
 * the counts and SectionType must be assigned first. The hide-instances helper enables itself on
 * Sheet or Raster sections that have a selection, is always visible, and shows as checked when the
 * whole selection is already hidden.
 */
using Autodesk.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Common.Interfaces
{
    public abstract class ContextMenuStateHelper
    {
        protected int mSelectedCount; 
        protected int mLockedCount;
        protected int mInVisibleCount;
        protected bool mPasteEnabled;
        protected bool mChecked;
        protected SectionType mSectionType;

        /// <summary>
        /// Subclasses answer these three from the protected fields above, which the caller fills
        /// through the public setters below.
        /// </summary>
        public abstract bool Enabled {get;}
        public abstract bool Visible {get;}
        public abstract bool Checked { get; }

        /// <summary>
        /// SelectedCount is a property
        /// </summary>
        public int SelectedCount 
        {
            get { return this.mSelectedCount; }
            set { this.mSelectedCount = value; }
        }

        /// <summary>
        /// LockedCount is a property
        /// </summary>
        public int LockedCount
        {
            get { return this.mLockedCount; }
            set { this.mLockedCount = value; }
        }

        /// <summary>
        /// InVisibleCount is a property
        /// </summary>
        public int InVisibleCount
        {
            get { return this.mInVisibleCount ; }
            set { this.mInVisibleCount = value ; }
        }

        /// <summary>
        /// SectionType is a property
        /// </summary>
        public SectionType SectionType
        {
            get { return this.mSectionType; }
            set { this.mSectionType = value; }
        }

        /// <summary>
        /// PasteEnabled is a property
        /// </summary>
        public bool PasteEnabled 
        {
            get { return this.mPasteEnabled; }
            set { this.mPasteEnabled = value; }
        }

        /// <summary>
        /// SetCheck is a property
        /// </summary>
        public bool SetCheck
        {
            get { return this.mChecked; }
            set { this.mChecked = value; }
        }
    }

    public class HideInstancesContextMenuStateHelper : ContextMenuStateHelper
    {
        #region ContextMenuStateHelper Members
        public override bool Enabled
        {
            get
            {
                // Any other section type yields false whatever the selection; e.g. Sheet with 2
                // selected gives true, and Sheet with 0 selected gives false.
                if (SectionType == SectionType.Sheet || SectionType == SectionType.Raster)
                {
                    if (SelectedCount >= 1)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public override bool Visible
        {
            get
            {
                return true;
            }
        }

        public override bool Checked
        {
            get
            {
                // The nonzero test keeps an empty selection unchecked: 0 invisible of 0 selected
                // gives false, 3 of 3 gives true, 2 of 3 gives false. The mChecked value set
                // through SetCheck is not read here.
                if (this.mInVisibleCount > 0 && this.mInVisibleCount == this.mSelectedCount)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        #endregion   
    }
}
