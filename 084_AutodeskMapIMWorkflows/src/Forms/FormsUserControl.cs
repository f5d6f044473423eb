namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Logical base of the web workflow panels and containers (Autodesk.Map.IM.Forms.UserControl, which
    /// no part holds): a container control of the forms framework that keeps its size, position and
    /// children itself while no view is attached. It stands here, beside its only built callers, since in
    /// 016 the name would shadow System.Windows.Forms.UserControl in the files under that namespace.
    /// </summary>
    public class UserControl : ContainerControl
    {
        /// <summary>
        /// The running application the control belongs to.
        /// </summary>
        public Application Application => Application.Active;

        /// <summary>
        /// Redraws the attached view, if any; the workflow containers override it to refresh their panels.
        /// </summary>
        public virtual void Refresh()
        {
            Component?.Refresh();
        }
    }
}
