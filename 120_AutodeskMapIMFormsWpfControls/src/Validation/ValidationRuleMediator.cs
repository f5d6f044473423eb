using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.WpfControls.Validation
{
    /// <summary>
    /// Validates, on demand, the bound controls of the tree it stands in: placed in a page
    /// template (found there as "valRuleMediator") or in a window's resources, it runs the
    /// validation of every binding of those controls and tells whether all of them pass.
    /// </summary>
    public class ValidationRuleMediator : FrameworkElement
    {
        public ValidationRuleMediator()
        {
            Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Validates the bindings of all observed controls, so each shows its own error state.
        /// </summary>
        /// <returns>true if no observed control has a validation error; otherwise false.</returns>
        public bool ValidateObservedControls()
        {
            DependencyObject root = FindRoot();
            if (root == null)
            {
                return true;
            }

            bool valid = true;
            var visited = new HashSet<DependencyObject>();
            var pending = new Stack<DependencyObject>();
            pending.Push(root);
            while (pending.Count > 0)
            {
                DependencyObject current = pending.Pop();
                if (!visited.Add(current))
                {
                    continue;
                }

                if (!ValidateBindings(current))
                {
                    valid = false;
                }

                foreach (object child in LogicalTreeHelper.GetChildren(current))
                {
                    if (child is DependencyObject dependencyChild)
                    {
                        pending.Push(dependencyChild);
                    }
                }

                if (current is Visual || current is System.Windows.Media.Media3D.Visual3D)
                {
                    for (int index = 0; index < VisualTreeHelper.GetChildrenCount(current); index++)
                    {
                        pending.Push(VisualTreeHelper.GetChild(current, index));
                    }
                }
            }

            return valid;
        }

        /// <summary>
        /// The top of the tree the mediator stands in; a mediator held only as a resource
        /// observes the window the user works in.
        /// </summary>
        [CanBeNull]
        private DependencyObject FindRoot()
        {
            DependencyObject current = this;
            DependencyObject root = null;
            while (current != null)
            {
                root = current;
                DependencyObject parent = LogicalTreeHelper.GetParent(current);
                if (parent == null && current is Visual)
                {
                    parent = VisualTreeHelper.GetParent(current);
                }

                if (parent == null && current is FrameworkElement element)
                {
                    parent = element.TemplatedParent;
                }

                current = parent;
            }

            if (root != this)
            {
                return root;
            }

            System.Windows.Application application = System.Windows.Application.Current;
            if (application == null)
            {
                return null;
            }

            return application.Windows.OfType<Window>().FirstOrDefault(window => window.IsActive);
        }

        /// <summary>
        /// Runs the validation rules of each binding set on <paramref name="element"/>.
        /// </summary>
        private static bool ValidateBindings([NotNull] DependencyObject element)
        {
            LocalValueEnumerator localValues = element.GetLocalValueEnumerator();
            while (localValues.MoveNext())
            {
                BindingExpressionBase expression =
                    BindingOperations.GetBindingExpressionBase(element, localValues.Current.Property);
                if (expression != null)
                {
                    expression.ValidateWithoutUpdate();
                }
            }

            return !System.Windows.Controls.Validation.GetHasError(element);
        }
    }
}
