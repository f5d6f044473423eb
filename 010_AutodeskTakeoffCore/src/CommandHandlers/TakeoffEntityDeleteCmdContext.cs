using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// Takeoff Item Delete Cmd Context Implementation.
    /// </summary>
    class TakeoffEntityDeleteCmdContext : CmdContext
    {
        /// <summary>
        /// All three flags are fixed at construction and exposed read-only.
        /// </summary>
        private bool mIsOnlyDeleteOnCurrentSection;
        private bool mIsDeleteADRMarkup;
        private bool mIsShowDialog;

        /// <summary>
        /// Creates a new instance of TakeoffEntityDeleteCmdContext.
        /// </summary>
        public TakeoffEntityDeleteCmdContext(bool isOnlyDeleteOnCurrentSection, bool isDeleteADRMarkup, bool isShowDialog)
        {
            mIsOnlyDeleteOnCurrentSection = isOnlyDeleteOnCurrentSection;
            mIsDeleteADRMarkup = isDeleteADRMarkup;
            mIsShowDialog = isShowDialog;
        }

        /// <summary>
        /// Creates a new instance of TakeoffEntityDeleteCmdContext.
        /// </summary>
        public TakeoffEntityDeleteCmdContext(bool isOnlyDeleteOnCurrentSection, bool isDeleteADRMarkup)
        {
            mIsOnlyDeleteOnCurrentSection = isOnlyDeleteOnCurrentSection;
            mIsDeleteADRMarkup = isDeleteADRMarkup;
            // The dialog defaults to shown; only the three-argument constructor can suppress it.
            mIsShowDialog = true;
        }

        /// <summary>
        /// indicates if to delete the entity only on current section
        /// </summary>
        public bool IsOnlyDeleteOnCurrentSection { get { return mIsOnlyDeleteOnCurrentSection; } }

        /// <summary>
        /// Indicates when delete takeoff entity.If takeoff master found it's markup is exist on current section then these markup is removed on current section.
        /// true -delete new markup; otherwise -don't delete new markup.
        /// </summary>
        public bool IsDeleteADRMarkup { get { return mIsDeleteADRMarkup; } }

        /// <summary>
        /// Gets whether to show the delete annotation dialog.
        /// </summary>
        public bool IsShowDialog { get { return mIsShowDialog; } }
    }
}
