using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Autodesk.Map.IM.Forms.WpfControls
{
    /// <summary>
    /// Clears the data bindings of a wizard page and everything below it, so a page that was left
    /// stops reacting to the shared import data object. No part held it; written from the document
    /// plug-in's call.
    /// </summary>
    internal static class UIHelper
    {
        public static void ClearAllBindingsDescendant(DependencyObject element)
        {
            if (element == null)
            {
                return;
            }

            BindingOperations.ClearAllBindings(element);
            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
                {
                    ClearAllBindingsDescendant(VisualTreeHelper.GetChild(element, i));
                }
            }
            else
            {
                foreach (object child in LogicalTreeHelper.GetChildren(element))
                {
                    ClearAllBindingsDescendant(child as DependencyObject);
                }
            }
        }
    }
}
