/*
 * Keeps each control's validation result in its Tag. SetError shows or clears an ErrorProvider
 * message and stores true only when the message is null or empty. IsControlValueValidated reads
 * the Tag back and treats a null or non-bool Tag as false.
 */
using System.Windows.Forms;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Forms
{
    /// <summary>
    /// Parameterless validator that returns whether its field's current value is acceptable.
    /// </summary>
    internal delegate bool TextBoxValidationDelegate();

    internal static class ControlExtensions
    {
        public static bool SetError([NotNull] this Control control, [NotNull] ErrorProvider errorProvider, [CanBeNull] string errorMessage)
        {
            errorProvider.SetError(control, errorMessage);
            bool valid = string.IsNullOrEmpty(errorMessage);
            control.SetControlValidated(valid);
            return valid;
        }

        public static void SetControlValidated([NotNull] this Control control, bool valid)
        {
            control.Tag = valid;
        }

        public static bool IsControlValueValidated([NotNull] this Control control)
        {
            if (control.Tag == null)
                return false;
            if (!(control.Tag is bool))
                return false;
            return (bool)control.Tag;
        }
    }
}
