using System.Windows.Forms;
using Autodesk.Map.IM.Data.Util;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.Desktop
{
    /// <summary>
    /// Callback run as a background job; receives the status display for reporting progress plus
    /// any number of parameters, possibly none.
    /// </summary>
    public delegate void BackgroundJob<T>(
        [NotNull] IStatusDisplay status, [NotNull] params T[] parameters);

#if IDOCKABLE_REPEAT // a repeat of IDockable in DockInContainer.cs, which is built
    /// <summary>
    /// Contract for a window that docks into a host container.
    /// </summary>
    public interface IDockable
    {
        Form DockInForm { get; }
        Control DockInControl { get; set; }
        DockInContainer DockInContainer { get; set; }

        void OnDockIn();
        void OnDockOut();
        void OnDockInClosed();
        void OnDockInActivated();
    }
#endif
}
