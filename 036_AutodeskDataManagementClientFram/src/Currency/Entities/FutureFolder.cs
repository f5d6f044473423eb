/*
 * Gives a folder that does not exist yet an entity identity built only from its path and name. The
 * constructor joins them into a full name, feeds it with the shared entity class to the id
 * generator, and Init stores the result as both iteration and master id. Equality and hashing
 * compare that id alone. Clone goes through a private copy constructor that reuses the stored id
 * instead of generating it again. The folder never reports as cloaked and has no link info.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities
{
    /// <summary>
    /// Represents a Vault folder that will eventually exist but doesn't exist yet.
    /// This class is intended for internal use by the Framework. Add-ins should not
    /// use it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public sealed class FutureFolder : IEntity, ICloneable
    {
        /// <summary>
        /// Every instance and FutureFolderEntityClass return this one object, so all future-folder
        /// ids are generated under the same class.
        /// </summary>
        public static EntityClass m_futureFolderEntityClass = new EntityClass(  "FutureFolders", //id
                                                    null, //baseid
                                                    "FutureFolders", //displayname
                                                    false, //hasRevisions
                                                    false, //hasWorkFlows
                                                    false, //Numbering Schemes
                                                    false, //canhaverelationships
                                                    false, //canbecategorized
                                                    false, //special events received
                                                    false, //is definition read only
                                                    false, //is category read only
                                                    false, //is this entity class hidden
                                                    false);//is this entity class a file

        public FutureFolder(string folderPath, string name)
        {
            // "$/Designs" and "Part" give "$/Designs/Part"; nothing is trimmed, so a path ending
            // in "/" yields "$/Designs//Part", a different full name.
            string fullName = folderPath + "/" + name;
            long id = Library.EntityIDGenerator.Generate(m_futureFolderEntityClass, fullName);
            Init(folderPath, name, fullName, id);
        }

        public static EntityClass FutureFolderEntityClass
        {
            get { return m_futureFolderEntityClass; }
        }

        public string FolderPath { get; private set; }

        public string FullName { get; private set; }

        public EntityClass EntityClass
        {
            get { return m_futureFolderEntityClass; }
        }

        public long EntityIterationId { get; private set; }

        public long EntityMasterId { get; private set; }

        public string EntityName { get; private set; }

        public bool IsCloaked
        {
            get { return false;  }
        }

        public Link LinkInfo
        {
            get { return null; }
            // Reads always return null; any attempt to set link info throws.
            set { throw new NotSupportedException(); }
        }

        public object Clone()
        {
            // Copies the stored id, so the clone is equal to this instance without calling the
            // generator.
            return new FutureFolder(this);
        }

        /// <summary>
        /// Folder path and name are not compared, only the id; a null argument throws.
        /// </summary>
        public bool Equals(FutureFolder futureFolder)
        {
            if (this.EntityIterationId != futureFolder.EntityIterationId)
                return false;
            return true;
        }

        public override bool Equals(object obj)
        {
            // Requires the exact runtime type, and the class is sealed, so only another
            // FutureFolder can be equal.
            if (obj == null
                || obj.GetType() != this.GetType())
                return false;
            return this.Equals((FutureFolder)obj);
        }

        public override int GetHashCode()
        {
            return this.EntityIterationId.GetHashCode();
        }

        private FutureFolder(FutureFolder other)
        {
            Init(other.FolderPath, other.EntityName, other.FullName, other.EntityIterationId);
        }

        /// <summary>
        /// Both ids take the same value, keeping master and iteration id equal for every instance.
        /// </summary>
        private void Init(string folderPath, string name, string fullName, long id)
        {
            this.FolderPath = folderPath;
            this.EntityName = name;
            this.FullName = fullName;
            this.EntityIterationId = id;
            this.EntityMasterId = id;
        }
    }
}
