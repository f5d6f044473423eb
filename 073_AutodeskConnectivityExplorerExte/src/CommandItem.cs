using System;
using System.Drawing;
using System.ComponentModel;

namespace Autodesk.Connectivity.Explorer.Extensibility
{
    /// <summary>
    /// One command: fixed id and label, display settings, visibility rules and the Execute event
    /// raised for it.
    /// </summary>
    public sealed class CommandItem
    {
        public event EventHandler<CommandItemEventArgs> Execute;

        [EditorBrowsable(EditorBrowsableState.Never), CLSCompliant(false)]
        public void RaiseExecute(ICommandContext commandContext)
        {
            if (this.Execute != null)
            {
                // Does nothing with no handler attached. A null commandContext throws only when
                // one is.
                this.Execute(this, new CommandItemEventArgs(commandContext));
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never), CLSCompliant(false)]
        public event Func<bool> CheckedStateUpdated;

        [EditorBrowsable(EditorBrowsableState.Never), CLSCompliant(false)]
        public bool RaiseUpdateCheckedState()
        {
            // With no subscriber the state is unchecked. With several, only the last handler's
            // return value counts.
            return this.CheckedStateUpdated?.Invoke() ?? false;
        }

        private string m_label;

        private string m_uniqueId;

        private SelectionTypeId[] m_navigationTypes;

        private bool m_multiSelectEnabled;

        private string m_description;

        private string m_hint;

        private PaintStyle m_paintStyle;

        private System.Drawing.Image m_image;

        public CommandItem(string uniqueId, string label)
        {
            // Empty strings are rejected like null, both with ArgumentNullException. uniqueId is
            // checked first, so its error wins when both are bad.
            if ((string.IsNullOrEmpty(uniqueId)))
            {
                throw new System.ArgumentNullException("uniqueId");
            }

            this.m_uniqueId = uniqueId;
            if ((string.IsNullOrEmpty(label)))
            {
                throw new System.ArgumentNullException("label");
            }

            this.m_label = label;
            // Defaults are single selection only, text plus glyph on toolbars, and no image.
            // NavigationTypes stays null until set.
            this.MultiSelectEnabled = false;
            this.ToolbarPaintStyle = PaintStyle.TextAndGlyph;
            this.Image = null;
        }

        public string Label
        {
            get
            {
                return this.m_label;
            }
        }

        /// <summary>
        /// Id and Label have no setters and are fixed after construction.
        /// </summary>
        public string Id
        {
            get
            {
                return this.m_uniqueId;
            }
        }

        public PaintStyle ToolbarPaintStyle
        {
            get
            {
                return this.m_paintStyle;
            }
            set
            {
                this.m_paintStyle = value;
            }
        }

        public string Hint
        {
            get
            {
                return this.m_hint;
            }
            set
            {
                this.m_hint = value;
            }
        }

        public string Description
        {
            get
            {
                return this.m_description;
            }
            set
            {
                this.m_description = value;
            }
        }

        public System.Drawing.Image Image
        {
            get
            {
                return this.m_image;
            }
            set
            {
                this.m_image = value;
            }
        }

        #region navigation types
        /// <summary>
        /// Defines the selection type for which the command item is visible when the command site it is a
        /// member of is visible.
        /// </summary>
        /// <remarks>
        /// Visiblity is controlled by setting one or more SelectionTypeIds. This element must be defined
        /// if the command is not hidden.
        /// </remarks>
        public SelectionTypeId[] NavigationTypes
        {
            get
            {
                return this.m_navigationTypes;
            }

            set
            {
                // The array is kept by reference, so later changes to its elements show through
                // this property.
                this.m_navigationTypes = value;
            }
        }
		#endregion navigation types
		#region multi select enabled
		/// <summary>
		/// Enables or disables the feature that when multiple objects are selected, the command item should
		/// be visible if applicable on at least one selected item.
		/// </summary>
		/// <remarks>
		/// The multiselect feature is explicitly enabled on a per command item basis. Evaluating the
		/// command visibility for every selected item can decrease performance. The default value is false.
		/// </remarks>
		public bool MultiSelectEnabled
		{
			get
			{
				return this.m_multiSelectEnabled;
			}

			set
			{
				this.m_multiSelectEnabled = value;
			}
        }
		#endregion multi select enabled
    }
}
