using System;
using System.Globalization;
using JetBrains.Annotations;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Default converter. Convert turns any non-null value into its string form, and the other
    /// methods pass values through unchanged.
    /// </summary>
    public class ControlValueDefaultConverter : IControlValueConverter
    {
        private Autodesk.Map.IM.Forms.DialogControls.Control parentControlItem;

        /// <summary>
        /// Every converter is bound to the control that created it, and null is rejected at once.
        /// </summary>
        protected internal ControlValueDefaultConverter([NotNull] Autodesk.Map.IM.Forms.DialogControls.Control parentControl)
        {
            if (parentControl == null)
            {
                throw new ArgumentNullException("parentControl");
            }
            this.parentControlItem = parentControl;
        }

        /// <summary>
        /// Gets the parent control (the control that created this ControlValueConverter)
        /// </summary>
        /// <value>
        /// The parent control (the control that created this ControlValueConverter)
        /// </value>
        [NotNull]
        protected internal Autodesk.Map.IM.Forms.DialogControls.Control ParentControl
        {
            get
            {
                return this.parentControlItem;
            }
        }

        [CanBeNull]
        public virtual object Convert([CanBeNull] object objectValue, [CanBeNull] Type targetType, [CanBeNull] object parameter, [CanBeNull] CultureInfo culture)
        {
            object result;
            if (objectValue == null)
            {
                result = null;
            }
            else
            {
                // Concatenating with "" yields the value's string form.
                result = Operators.ConcatenateObject(objectValue, "");
            }
            return result;
        }

        [CanBeNull]
        public virtual object ConvertBack([CanBeNull] object stringValue, [CanBeNull] Type targetType, [CanBeNull] object parameter, [CanBeNull] CultureInfo culture)
        {
            // Text is returned unchanged here. TextBoxValueConverter overrides this to parse
            // dates.
            return stringValue;
        }

        /// <summary>
        /// Checks if the conversion to the type needed for the data base and from there back to string produce the same result.
        /// </summary>
        [CanBeNull]
        public virtual string RoundTripConvert(string stringValue, object parameter, CultureInfo culture)
        {
            // With no target type known, the text always round-trips unchanged.
            return stringValue;
        }
    }
}
