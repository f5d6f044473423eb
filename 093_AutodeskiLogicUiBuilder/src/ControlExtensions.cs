using System.Reflection;
using System.Windows.Forms;

namespace Autodesk.iLogic.UiBuilder;

internal static class ControlExtensions
{
    /// <summary>
    /// UserControl e.g. this gets its default sizes by having an hidden property named
    /// SizeableMinSize, so we use this to set the required and default sizes so the user can't
    /// accidentally delete them in a control pane by making them smaller than there.
    /// 
    /// If there's a better public way feel free to update, but I can't find either a (non-hidden)
    /// property that would work to display the user-settable size and our (hidden) required size.
    /// </summary>
    internal static System.Drawing.Size GetDefaultMinimumSize(this Control control)
    {
      try
      {
        // Reads a non-public property by reflection; a missing property makes pi null, and the
        // catch turns that into Size.Empty.
        PropertyInfo pi = control.GetType().GetProperty("SizeableMinSize", BindingFlags.Instance | BindingFlags.NonPublic);
        return (System.Drawing.Size)pi.GetValue(control, null);
      }
      catch
      {
        // Just in case. In case someone changes the property name? Or actually
        // doesn't exist, maybe just the first tested controls?
        return System.Drawing.Size.Empty;
        
      }
    }
}
