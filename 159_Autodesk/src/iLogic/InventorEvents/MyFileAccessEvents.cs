using Inventor;

namespace iLogic.InventorEvents
{
    /// <summary>
    /// Process events for add-in only.
    /// </summary>
    class MyFileAccessEvents
    {
        internal MyFileAccessEvents(InventorServerObject inventorServer)
        {            
        }

        #region Handlers

        /// <summary>
        /// InventorEventsConnector will call this when opening a file.
        /// </summary>
        /// <param name="fileName"></param>
        public void OpeningFileNameBefore(string fileName)
        {
        }

        /// <summary>
        /// The Inventor doc module will call this when handling an after file open.
        /// Returns true if the drawing views of the file were updated during the open,
        /// so that the rules hooked to that update can be run afterwards.
        /// </summary>
        /// <param name="fileName">Full name of the file being opened.</param>
        /// <returns>True if the drawing views were updated.</returns>
        public bool WasUpdatedWhileOpening(string fileName)
        {
            // Always false, so AfterOnOpenDocument never reruns drawing-view-update rules.
            return false;
        }

        public void Detach()
        {

        }

        #endregion
    }
}
