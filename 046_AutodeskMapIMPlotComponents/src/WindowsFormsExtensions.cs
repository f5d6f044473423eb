using JetBrains.Annotations;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Extension methods for sizing controls by a logical size multiplied by scale factors.
    /// </summary>
    public static class WindowsFormsExtensions
    {
        /// <summary>
        /// Passes false for forceSizeByMinimum, so MinimumSize is never changed on this path.
        /// </summary>
        internal static void SetControlSizeScaled([NotNull] this Control control, Size logicalSize, SizeF scaleFactors)
        {
            SetControlSizeScaled(control, logicalSize, false, scaleFactors);
        }


        /// <summary>
        /// Sets the size and bounds of a control based on logical size and scale factors.
        /// </summary>
        /// <param name="control">The control to adjust.</param>
        /// <param name="logicalSize">The logical (unscaled) size of the control.</param>
        /// <param name="forceSizeByMinimum">Whether or not to set <see cref="Control.MinimumSize"/> in addition to size when Control.AutoSize is <c>true</c>.</param>
        /// <param name="scaleFactors">The scale factors to apply to <paramref name="logicalSize"/>.</param>
        /// <exception cref="ArgumentNullException"><para><paramref name="control"/> is <c>null</c>.</para></exception>
        internal static void SetControlSizeScaled([NotNull] this Control control, Size logicalSize, bool forceSizeByMinimum, SizeF scaleFactors)
        {
            if (control == null) throw new ArgumentNullException(nameof(control));
            // A 0 x 0 logical size leaves the control untouched instead of collapsing it.
            if (logicalSize.IsEmpty) return;
            // An empty SizeF means no scaling on either axis (factor 1).
            double widthScaleFactor = scaleFactors.IsEmpty ? 1 : scaleFactors.Width;
            double heightScaleFactor = scaleFactors.IsEmpty ? 1 : scaleFactors.Height;
            // The cast truncates toward zero: a width of 75 at factor 1.25 gives 93, not 94.
            int scaledWidth = (int)(logicalSize.Width * widthScaleFactor);
            int scaledHeight = (int)(logicalSize.Height * heightScaleFactor);
            if (forceSizeByMinimum && control.AutoSize) control.MinimumSize = new Size(scaledWidth, scaledHeight);
            // Only width and height are applied, so the control's location is kept.
            control.SetBounds(control.Location.X, control.Location.Y, scaledWidth, scaledHeight, BoundsSpecified.Width | BoundsSpecified.Height);
        }
    }
}
