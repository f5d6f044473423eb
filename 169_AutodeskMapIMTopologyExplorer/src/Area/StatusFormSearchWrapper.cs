/*
 * Runs the area topology error search behind a modal status dialog. FindErrors shows the dialog,
 * whose callback stores the status display and starts the search. Each progress report then either
 * updates that display or, once cancel is requested, answers false.
 */
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Data.Util;

namespace Autodesk.Map.IM.TopologyExplorer.Area
{
    internal class StatusFormSearchWrapper
    {
        private IStatusDisplay _form;
        private AreaTopologyCheckerData _data;
        private bool _enableAbort;

        public StatusFormSearchWrapper(AreaTopologyCheckerData data, bool enableAbort)
        {
            this._data = data;
            _enableAbort = enableAbort;
        }

        #region Public Methods
        public bool FindErrors()
        {
            StatusForm<object> form = new StatusForm<object>(BackgroundCallback);
            form.CancelButtonEnabled = _enableAbort;
            form.SetParameters();
            form.ShowDialog();

            // True when no cancel was requested; this reads the display that BackgroundCallback
            // stored while the dialog ran.
            return !_form.CancelRequested;
        }
        #endregion

        #region Private Methods

        private void BackgroundCallback(IStatusDisplay form, params object[] parameters)
        {
            this._form = form;
            this._data.FindErrors(UpdateCallback);
        }

        /// <summary>
        /// Returns false on a cancel request without touching the display; otherwise it shows the
        /// progress and returns true.
        /// </summary>
        private bool UpdateCallback(string text, int current, int max)
        {
            //Check for cancel request.
            if (_form.CancelRequested) return false;

            //Update the status display.
            _form.Status = text;
            _form.Maximum = max;
            _form.Value = current;

            return true;
        }

        #endregion
    }
}
