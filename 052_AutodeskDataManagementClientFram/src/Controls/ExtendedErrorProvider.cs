namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Derives from the .NET ErrorProvider base class and provides additional functionality, such as allowing
    /// the control's or a child control's text to show red in case of error.
    /// </summary>
    [ProvideProperty("ColorChangeOnError", typeof(TextBox))]
    internal class ExtendedErrorProvider : System.Windows.Forms.ErrorProvider, IExtenderProvider
    {
        /// <summary>
        /// Container for the designer
        /// </summary>
        private System.ComponentModel.Container components;

        /// <summary>
        /// Private member variable that maps controls to whether or not text color should change on error.
        /// </summary>
        private Hashtable m_hashColorChange = new Hashtable();

        /// <summary>
        /// Private member variable that maps controls to their original foreground colors. This is used when
        /// changing the error text color to red so that the original color can be restored when the error
        /// goes away.
        /// </summary>
        private Hashtable m_hashOriginalColors = new Hashtable();

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ExtendedErrorProvider() : base()
        {
            //
            // Required for the designer.
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">bool indicating whether we are disposing.</param>
        protected override void Dispose(bool disposing)
        {
            // components is null only if InitializeComponent did not run; the check keeps a partly
            // built provider disposable.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Determine whether the control can be extended by this provider.
        /// </summary>
        /// <param name="extendee">the object to examine</param>
        /// <returns>bool indicating whether the object can be extended</returns>
        bool IExtenderProvider.CanExtend(Object extendee)
        {
            return CanExtend(extendee);
        }

        /// <summary>
        /// Returns a bool indicating whether the control's text should become red when the control is in error.
        /// </summary>
        /// <param name="control">The control that should be examined.</param>
        /// <returns>bool indicating whether the control's text should become red when the control is in error.</returns>
        [Category("Appearance")]
        [Description("Sets whether or not the control text becomes red on error")]
        [DefaultValue(true)]
        public bool GetColorChangeOnError(Control control)
        {
            bool result = true;

            // A control never set through SetColorChangeOnError has no entry, so the lookup yields
            // null and the default of true is kept.
            Object colorChange = m_hashColorChange[control];

            // Only a stored bool overrides the default; any other value in the table is ignored
            // and the result stays true.
            if ((colorChange != null) && (colorChange is bool))
            {
                result = (bool)colorChange;
            }

            return result;
        }

        /// <summary>
        /// Sets whether or not the control's text should become red when the control is in error.
        /// </summary>
        /// <param name="control">The control to be modified.</param>
        /// <param name="value">bool indicating whether or not the control's text should become red when
        /// the control is in error.</param>
        public void SetColorChangeOnError(Control control, bool value)
        {
            // Hashtable indexer assignment adds or overwrites, so setting the same control twice
            // keeps only the latest value.
            m_hashColorChange[control] = value;
        }

        /// <summary>
        /// This method iterates through all controls contained within the container control and checks if any
        /// of them are in error. Once an error has been encountered, this method displays an error message
        /// to the user indicating that there is a problem, giving the respective error message. After the first
        /// error is encountered, this method stops looking for errors on subsequent controls.
        /// </summary>
        /// <param name="bDisplayFirstError">bool indicating whether to display a error dialog for the first control encountered
        /// that is in error.</param>
        /// <returns>bool indicating whether any child control is in error.</returns>
        public bool CheckForErrors(bool bDisplayFirstError = true)
        {
            bool hasError = false;
            bool displayedFirstError = false;

            // Only top-level children are walked here; each one's subtree is searched by
            // recurseForErrors, and at most one error string is reported per top-level child.
            foreach (Control ctl in ContainerControl.Controls)
            {
                String error = recurseForErrors(ctl);

                if (!String.IsNullOrEmpty(error))
                {
                    // The dialog and focus happen for the first erroring child only, but the loop
                    // keeps going so hasError still reflects every child.
                    if (bDisplayFirstError && !displayedFirstError)
                    {
                        Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(error, ContainerControl.Text);
                        // Focus goes to the top-level child that holds the error, which may be a
                        // container rather than the nested control that owns the message.
                        ctl.Focus();
                        displayedFirstError = true;
                    }
                    hasError = true;
                }
            }

            return hasError;
        }

        /// <summary>
        /// Private method that recursively iterates down the control tree, looking for errors along the way.
        /// </summary>
        private String recurseForErrors(Control parent)
        {
            // A parent's own error wins over its children's; the search is depth-first and stops
            // at the first non-empty message.
            String error = GetError(parent);

            if (!String.IsNullOrEmpty(error))
            {
                return error;
            }
            else
            {
                foreach (Control child in parent.Controls)
                {
                    error = recurseForErrors(child);

                    if (!String.IsNullOrEmpty(error))
                    {
                        return error;
                    }
                }
            }

            // Null means neither this control nor any descendant has an error, which callers treat
            // the same as an empty string.
            return null;
        }

        /// <summary>
        /// This method is identical to the base class ErrorProvider implementation, but it optionally
        /// turns the text red on the control when the error is set, and back to its original color
        /// when the error is cleared.
        /// </summary>
        /// <param name="control">The control to set the error on.</param>
        /// <param name="value">The error message to display or null/empty to clear.</param>
        public new void SetError(Control control, string value)
        {
            // Checked before base.SetError so the colour tables below never get a null key.
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            base.SetError(control, value);

            if (!String.IsNullOrEmpty(value))
            {
                if (GetColorChangeOnError(control))
                {
                    // The colour is captured only on the first error; a second error while already
                    // red must not save red as the "original" colour.
                    if (!m_hashOriginalColors.ContainsKey(control))
                    {
                        // The entry is never removed, so later clears restore this first captured
                        // colour even if ForeColor was changed meanwhile.
                        m_hashOriginalColors[control] = control.ForeColor;
                    }
                    // The base call above shows the icon either way; only the text colour depends
                    // on the ColorChangeOnError setting.
                    control.ForeColor = Autodesk.DataManagement.Client.Framework.Forms.SkinUtils.ThemeState.vRedText;
                }
            }
            else
            {
                //
                // The error is being cleared, so set the foreground color back to its original color.
                //
                if (m_hashOriginalColors.Contains(control))
                {
                    // Controls that never went red have no saved colour and are left untouched
                    // when cleared.
                    control.ForeColor = (Color)m_hashOriginalColors[control];
                }
            }
        }
    }
}
