using System;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.UserControls.Utils
{
    public static class PropertyGridExtensions
    {
        public static ToolStrip GetTopToolStrip(this PropertyGrid propertyGrid)
        {
            try
            {
                // Reads PropertyGrid's private _toolStrip field by reflection. Any type without
                // that field yields null instead of throwing.
                var fieldinfo = propertyGrid.GetType().GetField("_toolStrip",
                        BindingFlags.GetField | BindingFlags.NonPublic | BindingFlags.Instance);
                if (fieldinfo != null)
                {
                    ToolStrip toolstrip = (ToolStrip)fieldinfo.GetValue(propertyGrid);
                    return toolstrip;
                }
                return null;
            }
            catch
            {
                // Any reflection or cast failure is swallowed and also yields null.
                return null;
            }
        }
        /// <summary>
        /// Removes (hides) the PropertyBag button from the property grid's toolstrip. The "require
        /// the 'propertyGrid' <c>ReflectionPermission</c> when calling this method." is besides a
        /// good one. It is "possible to unintentionally expose some aspects of the security of the
        /// .NET Framework." Right :-)
        /// </summary>
        /// <param name="propertyGrid">The PropertyGrind instance to call this extension on.</param>
        public static void HidePropertyBag([NotNull] this PropertyGrid propertyGrid)
        {
            if (propertyGrid == null)
            {
                throw new ArgumentNullException("propertyGrid");
            }
            // If the toolstrip cannot be found, nothing is hidden and no error is raised.
            var toolStrip = propertyGrid.GetTopToolStrip();
            if (toolStrip != null)
            {
                // Items 3 and 4 are hidden by position in the toolstrip's item order. Fewer than
                // five items throws ArgumentOutOfRangeException.
                toolStrip.Items[3].Visible = false;
                toolStrip.Items[4].Visible = false;
            }
        }
    }
}
