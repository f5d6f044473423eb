using System.Collections.Generic;
using System.Linq;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency
{
    /// <summary>
    /// A group of distributed configuration items bundled together for submission to/retrieval from the options framework.
    /// </summary>
    public class DistributedConfigurationGroup : IEnumerable<DistributedConfigurationItem>
    {
        #region Members

        /// <summary>
        /// Our <see cref="DistributedConfigurationItem"/> instances.
        /// </summary>
        private Dictionary<string, DistributedConfigurationItem> m_configurations = new Dictionary<string, DistributedConfigurationItem>();
        #endregion Members

        #region Properties

        /// <summary>
        /// The id of the option group with which to associate the <see cref="DistributedConfigurationItem"/> instances.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The version of the option group with which to associate the <see cref="DistributedConfigurationItem"/> instances.
        /// </summary>
        public string VersionId { get; set; }

        /// <summary>
        /// Thee <see cref="DistributedConfigurationItem"/> instances available in this group.
        /// </summary>
        public DistributedConfigurationItem this[string key]
        {
            // A missing key returns null instead of throwing.
            get
            {
                if (this.m_configurations.ContainsKey(key))
                    return this.m_configurations[key];

                return null;
            }
            set
            {
                // Setting a key replaces any existing item for it; null values are stored too, and
                // enumeration then yields them.
                this.m_configurations[key] = value;
            }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">The id of the option group to which the configurations created from this will be bundled.</param>
        public DistributedConfigurationGroup(string id)
        {
            this.Id = id;
        }

        /// <summary>
        /// Gets an enumerator for the <see cref="DistributedConfigurationItem"/> instances.
        /// </summary>
        /// <returns>The enumerator.</returns>
        public IEnumerator<DistributedConfigurationItem> GetEnumerator()
        {
            // Items come back in the dictionary's order, not by key and not in any guaranteed
            // insertion order.
            var configurations = this.m_configurations.Values;
            return configurations.GetEnumerator();
        }

        /// <summary>
        /// Gets an enumerator.
        /// </summary>
        /// <returns>The enumerator.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        #endregion Methods
    }
}
