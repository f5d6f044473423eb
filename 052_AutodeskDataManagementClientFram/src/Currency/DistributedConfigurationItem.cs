using System;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency
{
    /// <summary>
    /// Holds information about an arbitrary option.
    /// </summary>
    public class DistributedConfigurationItem
    {
        #region Properties
        /// <summary>
        /// The id is computed on each read, e.g. Category "View" and Name "Size" give "View.Size",
        /// so changing either property changes the id.
        /// </summary>
        public string Id => Category + "." + Name;

        /// <summary>
        /// The category of the option.
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// The name of the option.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The value of the option.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// The type of the option.
        /// </summary>
        public Type Type { get; set; }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="category">The category of the option.</param>
        /// <param name="name">The name of the option.</param>
        /// <param name="value">The value of the option.</param>
        /// <param name="type">The type of the option.</param>
        public DistributedConfigurationItem(string category, string name, string value, Type type)
        {
            this.Category = category;
            this.Name = name;
            this.Value = value;
            this.Type = type;
        }
        #endregion Methods
    }
}
