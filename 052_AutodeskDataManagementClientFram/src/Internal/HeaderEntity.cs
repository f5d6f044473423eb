/*
 * Supplies a placeholder IEntity for tree header rows that have no Vault counterpart. Every
 * instance shares one static "Header" entity class whose flags are all false. Each construction
 * takes a fresh iteration ID from EntityIDGenerator, keyed by a new GUID, so two headers with the
 * same name still get different IDs. The optional ImageInfo is only ever handed out as a clone.
 */
using System;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using static Autodesk.DataManagement.Client.Framework.Vault.Library;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal
{
    internal class HeaderEntity : IEntity, ICloneable
    {
        /// <summary>
        /// Set once by the static constructor and shared by all headers, so EntityClass returns the
        /// same object for each instance.
        /// </summary>
        private static EntityClass m_entityClass;
        public const string EntityClassId = "Header";
        
        internal static EntityClass GetEntityClass()
        {
            return m_entityClass;
        }
        
        static HeaderEntity()
        {
            // The id and the display name are both "Header", the second argument is empty, and
            // every boolean capability is false.
            m_entityClass = new EntityClass(EntityClassId, string.Empty, EntityClassId, false, false, false, false, false, false, false, false, false, false  );
        }        

        public HeaderEntity(string name)
        {
            EntityName = name;

            // ID generator must have a counter for each of the IDs it generates, 
            // we can do that via passing in a new EntityClass for our empty class.
            EntityIterationId = EntityIDGenerator.Generate(m_entityClass, Guid.NewGuid().ToString());
        }
        
        public HeaderEntity(string name, ImageInfo imgInfo) : this(name)
        {
            m_imageInfo = imgInfo;
        }
        
        public EntityClass EntityClass
        {
            get { return m_entityClass; }
        }

        public long EntityIterationId { get; private set; }

        /// <summary>
        /// The constructors never assign this, so it keeps its default of 0; only Clone copies it
        /// across.
        /// </summary>
        public long EntityMasterId { get; private set; }

        public string EntityName { get; private set; }

        public bool IsCloaked
        {
            get { return false; }
        }

        public Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.Link LinkInfo
        {
            // Headers carry no link, and the setter discards any value it is given.
            get { return null; }
            set { }
        }
        
        private ImageInfo m_imageInfo;

        /// <summary>
        /// Returns null when the one-argument constructor was used; otherwise it returns a clone of
        /// the stored image instead of the stored instance.
        /// </summary>
        public ImageInfo GetImage()
        {
            if (null == m_imageInfo)
            {
                return null;
            }

            return m_imageInfo.Clone() as ImageInfo;
        }

        public object Clone()
        {
            // The constructor generates a new ID, which is then overwritten so the clone carries
            // the same iteration and master IDs as the original.
            HeaderEntity newEntity = new HeaderEntity(this.EntityName);
            newEntity.EntityIterationId = this.EntityIterationId;
            newEntity.EntityMasterId = this.EntityMasterId;

            if (null != m_imageInfo)
            {
                newEntity.m_imageInfo = m_imageInfo.Clone() as ImageInfo;
            }

            return newEntity;
        }
    }
}
