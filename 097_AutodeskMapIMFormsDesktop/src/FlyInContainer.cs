using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Desktop
{
    /// <summary>
    /// Hosts the strips of its fly-ins one below the other and lists them in its menu item.
    /// </summary>
    public class FlyInContainer : Panel
    {
        private readonly FlyInCollection mFlyIns;
        private readonly ToolStripMenuItem mMenuItem = new ToolStripMenuItem();

        public FlyInContainer()
        {
            mFlyIns = new FlyInCollection(this);
        }

        public FlyInCollection FlyIns
        {
            get { return mFlyIns; }
        }

        public ToolStripMenuItem MenuItem
        {
            get { return mMenuItem; }
        }

        public bool AutoHeight { get; set; }

        /// <summary>
        /// With AutoHeight, sets the height to the strips shown as fly-in.
        /// </summary>
        public void RefreshAutoHeight()
        {
            if (!AutoHeight) return;

            int height = 0;
            foreach (FlyIn flyIn in mFlyIns)
            {
                if (flyIn.FlyInMode != FlyInMode.FlyIn) continue;
                height += flyIn.FlyInHeight;
                if (flyIn.SplitterVisible && !flyIn.AutoSize) height += flyIn.FlyInSplitter.Height;
            }
            this.Height = height;
        }
    }

    /// <summary>
    /// The fly-ins of one container.
    /// </summary>
    public class FlyInCollection : IEnumerable<FlyIn>
    {
        private readonly FlyInContainer mContainer;
        private readonly List<FlyIn> mItems = new List<FlyIn>();

        internal FlyInCollection(FlyInContainer container)
        {
            mContainer = container;
        }

        public int Count
        {
            get { return mItems.Count; }
        }

        public FlyIn this[int index]
        {
            get { return mItems[index]; }
        }

        public void Add(FlyIn flyIn)
        {
            if (flyIn == null) throw new ArgumentNullException(nameof(flyIn));
            if (mItems.Contains(flyIn)) return;

            mItems.Add(flyIn);
            // The splitter goes in first so that the strip docks above it.
            mContainer.Controls.Add(flyIn.FlyInSplitter);
            mContainer.Controls.Add(flyIn.FlyInPanel);
            flyIn.FlyInContainer = mContainer;
        }

        public void Refresh()
        {
            mContainer.RefreshAutoHeight();
        }

        public IEnumerator<FlyIn> GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
