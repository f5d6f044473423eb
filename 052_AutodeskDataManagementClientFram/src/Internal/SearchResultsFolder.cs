/*
 * Acts as an IEntity for a search-results folder node. It creates its own "SearchResults" entity
 * class on first access, with every flag false. It uses one generated ID as both its iteration and
 * master IDs. Its name comes from the display-name resource, and it supplies a fixed icon. Every
 * SearchResultsFolder compares equal to every other, while the hash code comes from the ID.
 */
using System;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.ExtensionMethods;
using static Autodesk.DataManagement.Client.Framework.Vault.Library;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal
{
    internal class SearchResultsFolder : IEntity, ICloneable, IEntityImageProvider
    {
        private long m_ID;
        private EntityClass m_eClass;
        private Connection m_vltConn;

        public SearchResultsFolder(Connection conn)
        {
            m_vltConn = conn;
            // Reading EntityClass here creates the lazy class during construction, and the ID is
            // generated from that class and the resource display name.
            m_ID = EntityIDGenerator.Generate(this.EntityClass, this.EntityName);

        }

        public EntityClass EntityClass
        {
            get
            {
                // Each instance builds its own EntityClass object on first use; only Clone shares
                // one between instances.
                if (m_eClass == null)
                {
                    // Create a special entity class.
                    m_eClass = new EntityClass(
                                "SearchResults",
                                "SearchResults",
                                Resource.SearchResultsClassDisplayName,
                                false,
                                false,
                                false,
                                false,
                                false,
                                false,
                                false,
                                false,
                                false,
                                false
                                );
                }
                return m_eClass;
            }
        }

        /// <summary>
        /// The iteration ID and master ID both return the same m_ID.
        /// </summary>
        public long EntityIterationId
        {
            get { return m_ID; }
        }

        public long EntityMasterId
        {
            get { return m_ID; }
        }

        public string EntityName
        {
            get { return Resource.SearchResultsClassDisplayName; }
        }
        public bool IsCloaked
        {
            get { return false; }
        }
        public Link LinkInfo
        {
            get { return null; }
            // The setter ignores its value, and the getter always returns null.
            set { }
        }

        public object Clone()
        {
            // The constructor generates an ID, which is then replaced with this folder's ID and
            // EntityClass instance.
            SearchResultsFolder folder = new SearchResultsFolder(m_vltConn);
            folder.m_ID = this.m_ID;
            folder.m_eClass = this.m_eClass;
            return folder;
        }

        public override bool Equals(object obj)
        {
            // Any other SearchResultsFolder counts as equal, whatever its ID or connection.
            if (!(obj is SearchResultsFolder)) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return m_ID.GetHashCode();
        }

        public override string ToString()
        {
            return this.EntityName;
        }

        public ImageInfo GetImage(ShellIconSize size)
        {
            // Builds a new ImageInfo on each call, and the requested size is not used.
            return new ImageInfo("SearchResults", (System.Drawing.Image)Resource.PropertyFind_16);
        }
    }
}
