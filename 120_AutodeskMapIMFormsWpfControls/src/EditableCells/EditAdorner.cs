/*
 * Shows a second element on top of an adorned element and switches it on or off. UpdateVisibilty
 * stores a flag and invalidates measure. MeasureOverride then enables or disables the overlay and
 * sizes the adorner: either the adorned width by the overlay's desired height, or zero.
 * ArrangeOverride centres the overlay vertically when the adorned element is taller. While
 * visible, every layout pass of the overlay gives it focus again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Autodesk.Map.IM.Forms.WpfControls.EditableCells
{
    internal sealed class EditAdorner : Adorner
    {
        /// <summary>
        /// Holds the overlay as the adorner's only visual child. VisualChildrenCount and
        /// GetVisualChild read from it so that WPF renders and hit-tests the overlay.
        /// </summary>
        private VisualCollection visualChildren;
        private UIElement adorningElement;
        /// <summary>
        /// False by default, so the adorner measures to zero until UpdateVisibilty(true) is called.
        /// </summary>
        private bool isVisible;

        public EditAdorner(UIElement adornedElement, UIElement adorningElement) 
            :base(adornedElement)
        {
            this.adorningElement = adorningElement;
            visualChildren = new VisualCollection(this);
            visualChildren.Add(this.adorningElement);

            // ===============
            // Workaround for issues with the checkbox control.
            // =====================
            adorningElement.LayoutUpdated += OnAdorningElementLayoutUpdated;
        }

        public void UpdateVisibilty(bool isVisible)
        {
            this.isVisible = isVisible;
            // The flag takes effect only in the measure pass this schedules.
            InvalidateMeasure();
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // A hidden overlay is also disabled, so it cannot take input while it is collapsed to
            // zero size.
            adorningElement.IsEnabled = isVisible;
            if (isVisible)
            {
                AdornedElement.Measure(constraint);
                adorningElement.Measure(constraint);
                // Example: adorned cell 120 wide, overlay wanting 22 high, gives a size of 120x22.
                return new Size(AdornedElement.RenderSize.Width, adorningElement.DesiredSize.Height);
            }
            return new Size(0, 0);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (isVisible)
            {
                if (AdornedElement.RenderSize.Height > finalSize.Height)
                {
                    // Example: adorned height 30 and final height 22 give an offset of 4, which
                    // centres the overlay.
                    double adJust = (AdornedElement.RenderSize.Height - finalSize.Height) / 2;
                    adorningElement.Arrange(new Rect(0, adJust, finalSize.Width, finalSize.Height));
                }
                else
                {
                    adorningElement.Arrange(new Rect(0, 0, finalSize.Width, finalSize.Height));
                }
            }
            else
            {
                adorningElement.Arrange(new Rect(0, 0, 0, 0));
            }
            return finalSize;
        }

        protected override int VisualChildrenCount
        {
            get
            {
                return visualChildren.Count;
            }
        }

        protected override Visual GetVisualChild(int index)
        {
            return visualChildren[index];
        }

        // ===============
        // Workaround for issues with the checkbox control.
        // =====================
        private void OnAdorningElementLayoutUpdated(object sender, EventArgs e)
        {
            if (isVisible)
            {
                // LayoutUpdated fires after every layout pass, so focus is taken back repeatedly
                // while the overlay is visible.
                adorningElement.Focus();
            }
        }
    }
}
