using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Map.IM.Forms.WpfControls.Validation
{
    /// <summary>
    /// Wraps the content of a window and tells which of the controls inside it have a validation
    /// error: <see cref="InvalidControls"/> walks the content each time it is read, so it always
    /// reflects the current error state of every binding.
    /// </summary>
    public class ValidationErrorCollector : ContentControl
    {
        /// <summary>
        /// The controls inside the collector whose bindings currently have a validation error.
        /// </summary>
        public IList<DependencyObject> InvalidControls
        {
            get
            {
                var invalid = new List<DependencyObject>();
                var pending = new Stack<DependencyObject>();
                if (Content is DependencyObject content)
                {
                    pending.Push(content);
                }
                while (pending.Count > 0)
                {
                    DependencyObject current = pending.Pop();
                    if (System.Windows.Controls.Validation.GetHasError(current))
                    {
                        invalid.Add(current);
                    }
                    foreach (object child in LogicalTreeHelper.GetChildren(current))
                    {
                        if (child is DependencyObject dependencyObject)
                        {
                            pending.Push(dependencyObject);
                        }
                    }
                }
                return invalid;
            }
        }
    }
}
