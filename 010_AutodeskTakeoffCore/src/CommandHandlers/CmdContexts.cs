/*
 * Three command contexts carry arguments from a caller to a command handler. The first holds a
 * comparison result, a difference type and a visibility flag. The second adds a settable Canceled
 * flag, and the third builds on it to carry a comparison result and a new name. Every value except
 * Canceled is fixed in the constructor and exposed read-only.
 */
using System;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Common.Interfaces.Data;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// Carries the comparison result, the difference type and the visibility value as given to the
    /// constructor, with no null checks.
    /// </summary>
    public class ModifyComparisonVisibleCmdContext : CmdContext
    {
        private IComparisonResult mResult;
        private DifferenceType mType;
        private bool mValue;

        public ModifyComparisonVisibleCmdContext(IComparisonResult result,  DifferenceType type, bool visible)
        {
            mResult = result;
            mType = type;
            mValue = visible;
        }

        public IComparisonResult ComparisonResult
        {
            get { return mResult; }
        }

        public DifferenceType Type
        {
            get { return mType; }
        }

        public bool Visible
        {
            get { return mValue; }
        }
    }
}

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// The command context used for cancel a command.
    /// </summary>
    public class CancelContext : CmdContext
    {
        /// <summary>
        /// Determines whether to cancel the command.
        /// </summary>
        private bool mCanceled;

        /// <summary>
        /// Gets or sets a flag value to determines whether to cancel the command.
        /// </summary>
        public bool Canceled
        {
            get { return mCanceled; }
            set { mCanceled = value; }
        }

        /// <summary>
        /// Canceled starts false, the bool default, until a receiver sets it.
        /// </summary>
        public CancelContext() : base() { }
    }
}

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// Inherits the settable Canceled flag, so whoever handles the rename can mark this context
    /// canceled.
    /// </summary>
    public class ModifyComparisonNameCmdContext : CancelContext
    {
        private IComparisonResult mResult;
        private string mNewName;

        public ModifyComparisonNameCmdContext(IComparisonResult result, string newName)
        {
            mResult = result;
            mNewName = newName;
        }

        public IComparisonResult ComparisonResult
        {
            get { return mResult; }
        }

        public string NewName
        {
            get { return mNewName; }
        }
    }
}
