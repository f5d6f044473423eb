using System;
using System.Windows.Forms;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Extension methods for the panels created by <c>PltAdditionalPlotInfoControl.AddTextEntryField</c>.
    /// </summary>
    internal static class PlotInfoExtensions
    {
        /// <summary>
        /// The panel precicate with respect to the assumption that the literal structure of this panel instance hosts an input control (text box).
        /// </summary>
        /// <remarks>
        /// <para>
        /// The actual implementation makes useage of tag properties in this control providing flimsy, yet practical type checking that will ensure this method not
        /// to throw exceptions.
        /// </para>
        /// <para>
        /// If that precicate method evaluates to <c>false</c> you should not expect <c>GetFieldStringValue</c> to work reliable.
        /// </para>
        /// </remarks>
        public static bool IsFieldValuePanel([NotNull] this Panel panel)
        {
            // This uses the same test as the overload and discards the text box.
            TextBox dummy;
            return panel.IsFieldValuePanel(out dummy);
        }

        /// <summary>
        /// The panel precicate with respect to the assumption that the literal structure of this panel instance hosts an input control (text box).
        /// If <c>true</c> evaluates returns reference to that control instance on success else it is set to <c>null</c>
        /// </summary>
        /// <remarks>
        /// <para>
        /// The actual implementation makes useage of tag properties in this control providing flimsy, yet practical type checking that will ensure this method not
        /// to throw exceptions.
        /// </para>
        /// <para>
        /// If that precicate method evaluates to <c>false</c> you should not expect <c>GetFieldStringValue</c> to work reliable.
        /// </para>
        /// </remarks>
        public static bool IsFieldValuePanel([NotNull] this Panel panel, out TextBox targetTextBox)
        {
            // Type check only
            targetTextBox = null;
            // With `as`, a Tag of any other type yields null instead of a cast exception.
            var textBox = panel.Tag as TextBox;
            // The test needs three things: the Tag is a TextBox, that box has a key, and it is
            // still a child of this panel. A box removed from the panel fails even if the Tag
            // still refers to it.
            if (textBox != null && textBox.Tag != null && panel.Controls.Contains(textBox))
            {
                targetTextBox = textBox;
                return true;
            }
            return false; 
        }

        /// <summary>
        /// Reads the key and the current text of the input control hosted by a panel created via <c>AddTextEntryField</c>.
        /// Returns <c>false</c> if the panel hosts no such control.
        /// </summary>
        public static bool GetFieldStringValue([NotNull] this Panel panel, out object fieldKey, out string stringValue)
        {
            // Type check only
            stringValue = null;
            fieldKey = null;
            TextBox targetTextBox;
            // Foreign panels return false here, with both out values left null.
            if (!panel.IsFieldValuePanel(out targetTextBox))
            {
                return false;
            }

            // Skip orhans
            if (targetTextBox == null || targetTextBox.IsDisposed)
                return false; 

            if (!panel.Controls.Contains(targetTextBox))
            {
                return false;
            }
            // This is the key object passed to AddTextEntryField.
            fieldKey = targetTextBox.Tag;
            if (fieldKey == null)
                return false;
            
            // This is the text as currently entered, and it may be empty.
            stringValue = targetTextBox.Text;
            return true;
        }
    }
}
