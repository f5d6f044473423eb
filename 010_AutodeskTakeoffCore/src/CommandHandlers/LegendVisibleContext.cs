/*
 * Command context for a legend visibility request. It holds a map from string keys to visibility
 * flags, a list of section hrefs and the target visibility, all set at construction and read
 * through getters.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class LegendVisibleContext : CmdContext
    {
        private Dictionary<string, bool> mlegendVisibility;
        private IList<string> mSecHrefs;
        /// <summary>
        /// The initializer value is always replaced by the constructor argument.
        /// </summary>
        private bool mTargetVisible = true;

        /// <summary>
        /// The dictionary and list are kept as the caller's own references, so changes the caller
        /// makes to them later show through the properties.
        /// </summary>
        public LegendVisibleContext(Dictionary<string, bool> legendVisibility, IList<string> secHrefs, bool targetVisible)
        {
            mlegendVisibility = legendVisibility;
            mSecHrefs = secHrefs;
            mTargetVisible = targetVisible;
        }

        public Dictionary<string, bool> legendVisibility
        {
            get
            {
                return mlegendVisibility;
            }
        }

        public IList<string> SecHrefs
        {
            get
            {
                return mSecHrefs;
            }
        }

        public bool Visible
        {
            get
            {
                return mTargetVisible;
            }
        }
    }
}
