/*
 * A tool strip button that asks for a repaint of itself after the standard hover handling runs, so
 * it is redrawn while the pointer rests on it.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls
{
    /// <summary>
    /// AcMapThemedHistoryToolstripButton
    /// </summary>
    public class AcMapThemedHistoryToolstripButton : ToolStripButton
    {
        #region --- Constructor ---

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="text">Text</param>
        public AcMapThemedHistoryToolstripButton(string text) : base(text)
        {
        }
        #endregion

        #region --- Event ---

        ///<inheritdoc/>
        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            // Invalidate runs after the base call, so the repaint it queues sees whatever state
            // the base hover handling set.
            Invalidate();
        }
        #endregion
    }
}
