using System.ComponentModel;

namespace Autodesk.DataManagement.Client.Framework.Forms.Currency
{
    /// <summary>
    /// An option that be displayed in any options control such as toggle button or dropdown button.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public class Option
    {
        /// <summary>
        /// Constructor of Option.
        /// </summary>
        public Option(object identifier, string displayName, bool defaultValue = false)
        {
            // Identifier and display name are fixed once built; only DefaultValue can change
            // later.
            this.Identifier = identifier;
            this.DisplayName = displayName;
            this.DefaultValue = defaultValue;
        }

        /// <summary>
        /// Constructor of Option.
        /// </summary>
        public Option(string displayName, bool defaultValue = false)
            : this(displayName, displayName, defaultValue)
        {
        }

        /// <summary>
        /// Identifier of the option
        /// </summary>
        public object Identifier
        {
            get;
            private set;
        }

        /// <summary>
        /// Display name of the option
        /// </summary>
        public string DisplayName
        {
            get;
            private set;
        }

        /// <summary>
        /// Default value of the option
        /// </summary>
        public bool DefaultValue
        {
            get;
            set;
        }

        /// <summary>
        /// Converts to string
        /// </summary>
        public override string ToString()
        {
            return this.DisplayName;
        }
    }
}
