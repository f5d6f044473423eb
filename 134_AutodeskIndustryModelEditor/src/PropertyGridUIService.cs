/*
 * Replaces a property grid's site with one whose only service is this IUIService. Editors that ask
 * the site for it then show their dialogs and message boxes over the form holding the grid, and
 * errors and plain messages take the given title as caption. Component editors and tool windows
 * are reported as not shown.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using JetBrains.Annotations;

namespace Autodesk.IndustryModelEditor
{
    /// <summary>
    /// Gives a property grid a site whose UI service shows the editors' dialogs and messages over
    /// the grid's form, with the program's title as caption.
    /// </summary>
    internal static class PropertyGridUIService
    {
        /// <summary>Sites the grid with a UI service that uses the title as caption.</summary>
        public static void AttachService([NotNull] this PropertyGrid grid, [NotNull] string title)
        {
            // Only the grid is checked; a null title becomes an empty caption.
            if (grid == null)
                throw new ArgumentNullException(nameof(grid));

            // Any site the grid had before is replaced.
            grid.Site = new UIService(grid, title ?? string.Empty);
        }

    private class UIService : IUIService, ISite
    {
        private readonly PropertyGrid grid;
        private readonly string title;
        /// <summary>
        /// Styles starts empty, and nothing in this class reads it.
        /// </summary>
        private readonly Hashtable styles = new Hashtable();

        public UIService([NotNull] PropertyGrid grid, [NotNull] string title)
        {
            this.grid = grid;
            this.title = title;
        }

        public IComponent Component => this.grid;
        public IContainer Container => null;
        public bool DesignMode => false;
        public string Name { get; set; }

        public object GetService(Type serviceType)
        {
            // Any other service type gets null.
            return serviceType == typeof(IUIService) ? this : null;
        }

        public IDictionary Styles => this.styles;

        public bool CanShowComponentEditor(object component) => false;

        /// <summary>
        /// FindForm gives null while the grid sits on no form.
        /// </summary>
        public IWin32Window GetDialogOwnerWindow() => this.grid.FindForm();

        /// <summary>
        /// Nothing needs refreshing, so this does nothing.
        /// </summary>
        public void SetUIDirty()
        {
        }

        public bool ShowComponentEditor(object component, IWin32Window parent) => false;

        public DialogResult ShowDialog(Form form) => form.ShowDialog(this.GetDialogOwnerWindow());

        public void ShowError(string message) => this.ShowMessage(message, this.title, MessageBoxButtons.OK, MessageBoxIcon.Error);

        public void ShowError(Exception ex) => this.ShowError(ex.Message);

        /// <summary>
        /// The caller's message comes first, and the exception's message follows on the next line.
        /// </summary>
        public void ShowError(Exception ex, string message) => this.ShowError(message + Environment.NewLine + ex.Message);

        public void ShowMessage(string message) => this.ShowMessage(message, this.title, MessageBoxButtons.OK, MessageBoxIcon.Information);

        public void ShowMessage(string message, string caption) => this.ShowMessage(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);

        /// <summary>
        /// Returns the button the user pressed and shows no icon.
        /// </summary>
        public DialogResult ShowMessage(string message, string caption, MessageBoxButtons buttons) => this.ShowMessage(message, caption, buttons, MessageBoxIcon.None);

        /// <summary>
        /// Every message and error ends here, owned by the grid's form.
        /// </summary>
        private DialogResult ShowMessage(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
            => MessageBox.Show(this.GetDialogOwnerWindow(), message, caption, buttons, icon);

        public bool ShowToolWindow(Guid toolWindow) => false;
    }
    }
}
