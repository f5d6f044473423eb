using System.Collections.Generic;

namespace Autodesk.iLogic.Common.Utility
{
    /// <summary>
    /// Display names of the host's built-in document properties and property sets; names with no
    /// entry show as they are.
    /// </summary>
    public static class PropertyLocalizedNames
    {
        private static readonly Dictionary<string, string> names = new Dictionary<string, string>
        {
            { "Part Number", "Part Number" },
            { "Stock Number", "Stock Number" },
            { "Description", "Description" },
            { "Revision Number", "Revision Number" },
            { "Project", "Project" },
            { "Designer", "Designer" },
            { "Engineer", "Engineer" },
            { "Authority", "Authority" },
            { "Cost Center", "Cost Center" },
            { "Estimated Cost", "Estimated Cost" },
            { "Creation Time", "Creation Date" },
            { "Vendor", "Vendor" },
            { "Title", "Title" },
            { "Subject", "Subject" },
            { "Author", "Author" },
            { "Keywords", "Keywords" },
            { "Comments", "Comments" },
            { "Company", "Company" },
            { "Manager", "Manager" },
            { "Category", "Category" },
        };

        private static readonly Dictionary<string, string> setNames = new Dictionary<string, string>
        {
            { "Summary", "Summary" },
            { "Project", "Project" },
            { "Status", "Status" },
            { "Custom", "Custom" },
        };

        public static string GetLocalizedName(string propertyName)
        {
            string name;
            return propertyName != null && names.TryGetValue(propertyName, out name) ? name : propertyName;
        }

        public static string GetLocalizedSetName(string setName)
        {
            string name;
            return setName != null && setNames.TryGetValue(setName, out name) ? name : setName;
        }
    }

    /// <summary>Rules about the names of model parameters.</summary>
    public static class ParameterUtil
    {
        /// <summary>
        /// True when the user gave the parameter a name of its own: the host names new
        /// parameters "d" and a number (d0, d12).
        /// </summary>
        public static bool IsParameterNameRenamed(string name)
        {
            if (string.IsNullOrEmpty(name) || name.Length < 2 || name[0] != 'd')
                return !string.IsNullOrEmpty(name);
            for (int i = 1; i < name.Length; i++)
            {
                if (!char.IsDigit(name[i]))
                    return true;
            }
            return false;
        }
    }

    /// <summary>Keeps forms where the user can reach them.</summary>
    public static class FormUtilities
    {
        /// <summary>Moves a form that lies off every screen back onto the nearest one.</summary>
        public static void EnsureFormVisible(System.Windows.Forms.Form form)
        {
            System.Drawing.Rectangle bounds = form.Bounds;
            foreach (System.Windows.Forms.Screen screen in System.Windows.Forms.Screen.AllScreens)
            {
                if (screen.WorkingArea.IntersectsWith(bounds))
                    return;
            }
            System.Drawing.Rectangle area = System.Windows.Forms.Screen.FromRectangle(bounds).WorkingArea;
            int x = System.Math.Max(area.Left, System.Math.Min(bounds.Left, area.Right - bounds.Width));
            int y = System.Math.Max(area.Top, System.Math.Min(bounds.Top, area.Bottom - bounds.Height));
            form.Location = new System.Drawing.Point(x, y);
        }
    }
}
