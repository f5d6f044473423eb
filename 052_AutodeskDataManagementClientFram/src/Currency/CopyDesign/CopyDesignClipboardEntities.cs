/*
 * Wraps copy-design references and definitions as entities for the copy-design forms, and carries
 * selections of them through the Windows Forms clipboard. ReferenceEntity walks a reference tree
 * lazily, building a fresh wrapper for each child reference. DefinitionEntity answers a few
 * copy-design property names itself and hands every other name to its base class. The two
 * clipboard classes filter a mixed entity list down to their own wrapper type and read it back
 * only when the matching format is present.
 */
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.CopyDesign
{
    internal class ReferenceEntity : DerivedEntity
    {
        /// <summary>
        /// The base key is built from the reference id, so two wrappers of the same reference share
        /// a key, e.g. id 42 gives "CDRef:42".
        /// </summary>
        public ReferenceEntity(CopyDesignReference cdRef) : base($"CDRef:{cdRef.ReferenceId}")
        {
            Reference = cdRef;
        }

        public CopyDesignReference Reference { get; private set; }

        /// <summary>
        /// A null child list and an empty one both count as having no children.
        /// </summary>
        public bool HasChildren => Reference.Child.ChildReferences != null && Reference.Child.ChildReferences.Any();

        /// <summary>
        /// Builds the list eagerly, and each call makes new wrappers. Callers that compare results
        /// must use Equals, which matches on reference id, rather than identity.
        /// </summary>
        public IEnumerable<ReferenceEntity> GetChildren()
        {
            if (!HasChildren)
                return Enumerable.Empty<ReferenceEntity>();

            var children = new List<ReferenceEntity>();
            foreach(var childRef in Reference.Child.ChildReferences)
            {
                children.Add(new ReferenceEntity(childRef));
            }
            return children;
        }

        /// <summary>
        /// Unlike GetChildren, this returns a deferred query. Wrappers are created again on every
        /// enumeration, and only child references flagged IsAttachment are kept.
        /// </summary>
        public IEnumerable<ReferenceEntity> GetAttachments()
        {
            if (!HasChildren)
                return Enumerable.Empty<ReferenceEntity>();

            return Reference.Child.ChildReferences.Where(x => x.IsAttachment).Select(x => new ReferenceEntity(x));
        }

        public override IEntity BaseEntity => Reference.Child.Entity;

        public override string EntityName => Reference.Child.Name;

        /// <summary>
        /// Casting the long id to int keeps equal ids hashing equal, in step with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)Reference.ReferenceId;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is ReferenceEntity otherEntity))
                return false;

            return otherEntity.Reference.ReferenceId == Reference.ReferenceId;
        }
    }

    /// <summary>
    /// Marks a reference whose target cannot be resolved. It is labelled with the name of the given
    /// entity.
    /// </summary>
    internal class BrokenReferenceEntity : Internal.HeaderEntity
    {
        internal BrokenReferenceEntity(IEntity entity) : base(entity.EntityName)
        {
        }

        /// <summary>
        /// Only the font changes: it derives italic plus strikeout from the style's original font
        /// and leaves the colours as they are.
        /// </summary>
        internal void SetAppearanceStyle(Style style)
        {
            style.Font = new System.Drawing.Font(style.Original_Font, System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Strikeout);
        }
    }

    internal class DefinitionEntity : DerivedEntity
    {
        public const string SourceNamePropDefId = "CopyDesignSourceName";

        /// <summary>
        /// Holds the same text as DefinitionEntitiesClipboardData.ClipboardFormat.
        /// </summary>
        public static string DefinitionEntitiesClipboardFormat = "CopyDesignDefinitionEntities";
        public static PropertyDefinition SourceNamePropDef { get; set; } = new PropertyDefinition(0, null, SourceNamePropDefId, Resource.CopyDesignSourceNamePropDefDisplayName, PropertyDefinition.PropertyDataType.String);

        /// <summary>
        /// Runs once before the type is first used, so the source-name property is tied to the
        /// derived entity class before any definition is queried.
        /// </summary>
        static DefinitionEntity()
        {
            SourceNamePropDef.AssociatedEntityClasses.Add(new PropertyDefinitionToEntityClassAssociation(DerivedEntityClass));
        }

        /// <summary>
        /// The key comes from the definition id. The displayed name is the definition's name, which
        /// can differ from the underlying entity's name.
        /// </summary>
        public DefinitionEntity(CopyDesignEntityDefinition def) : base(def.Entity, $"Def:{def.Id}")
        {
            Definition = def;
            EntityName = def.Name;
        }

        public CopyDesignEntityDefinition Definition { get; private set; }

        public override bool TryGetPropertyValue(string propDefSystemName, out object value)
        {
            // The source name is the underlying entity's name, not the definition's possibly
            // renamed EntityName.
            if (propDefSystemName == SourceNamePropDefId)
            {
                value = BaseEntity.EntityName;
                return true;
            }
            if(propDefSystemName == "CopyDesign:DefinitionId")
            {
                value = Definition.Id;
                return true;
            }
            if(propDefSystemName == "CopyDesign:HasDestinationPath")
            {
                // Looks only at CopyInfo, so a path that comes from AutoCopiedInfo alone still
                // reports false here.
                value = (Definition.CopyInfo != null) && Definition.CopyInfo.DestinationFolderPath != null;
                return true;
            }
            if (propDefSystemName == "CopyDesign:DestinationPath")
            {
                // Prefers CopyInfo, then AutoCopiedInfo, and falls back to an empty string. It
                // reports success even when neither has a path.
                value = string.Empty;
                if(Definition.CopyInfo != null && Definition.CopyInfo.DestinationFolderPath != null)
                {
                    value = Definition.CopyInfo.DestinationFolderPath;
                }
                else if (Definition.AutoCopiedInfo != null && Definition.AutoCopiedInfo.DestinationFolderPath != null)
                {
                    value = Definition.AutoCopiedInfo.DestinationFolderPath;
                }
                return true;
            }
            return base.TryGetPropertyValue(propDefSystemName, out value);
        }

        /// <summary>
        /// Hashes the entity iteration id, while Equals compares definition ids.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)Definition.Entity.EntityIterationId;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is DefinitionEntity otherEntity))
                return false;

            return otherEntity.Definition.Id == Definition.Id;
        }
    }

    /// <summary>
    /// A stand-alone navigation entity for pending data. Its name and class come from resources,
    /// and its id is generated from them.
    /// </summary>
    internal class PendingDataMasterEntity : IEntity, ICloneable, IEntityImageProvider
    {
        private long m_ID;

        public PendingDataMasterEntity()
        {
            EntityClass = new EntityClass("PendingDataMasterEntity", "PendingDataMasterEntity", Resource.PendingDataNavigationItemText, false, false, false, false, false, false, false, false, false, false);
            EntityName = Resource.PendingDataNavigationItemText;
            // The same generated value serves as both iteration id and master id.
            m_ID = Vault.Library.EntityIDGenerator.Generate(this.EntityClass, this.EntityName);
        }

        public EntityClass EntityClass { get; private set; }

        public long EntityIterationId 
        {
            get { return m_ID; }
        }

        public long EntityMasterId
        {
            get { return m_ID; }
        }

        public string EntityName { get; private set; }

        public bool IsCloaked 
        {
            get { return false; }
        }

        /// <summary>
        /// There is never a link: the getter returns null and the setter discards its value.
        /// </summary>
        public Link LinkInfo
        {
            get
            {
                return null;
            }

            set
            {
            }
        }

        /// <summary>
        /// Builds a new instance instead of copying fields, so the clone's id comes from a fresh
        /// generator call.
        /// </summary>
        public object Clone()
        {
            return new PendingDataMasterEntity();
        }

        public ImageInfo GetImage(Client.Framework.Currency.ShellIconSize size)
        {
            // Small_16 gets the 16-pixel icon, and every other size gets the 128-pixel image.
            if( size == Client.Framework.Currency.ShellIconSize.Small_16)
            {
                return new ImageInfo("Pending Data Master", Vault.Resource.Library_16);
            }
            else
            {
                return new ImageInfo("Pending Data Master", Vault.Resource.LargeLibraryFolder128);
            }
        }
    }

    /// <summary>
    /// A clipboard item for copy design reference entities.
    /// </summary>
    internal class ReferenceEntitiesClipboardData
    {
        public static string ClipboardFormat = "CopyDesignReferenceEntities";

        public ReferenceEntitiesClipboardData(IEnumerable<IEntity> entities, bool isReferenceOperationIntent)
        {
            IsReferenceOperationIntent = isReferenceOperationIntent;
            // The filter is deferred and runs against the caller's sequence each time
            // ReferenceEntities is enumerated. The cast after the type test never yields null.
            ReferenceEntities = entities.Where(e => e is ReferenceEntity)
                .Select(e => e as ReferenceEntity);
        }

        public IEnumerable<ReferenceEntity> ReferenceEntities { get; private set; }

        public bool IsReferenceOperationIntent { get; private set; }

        /// <summary>
        /// Returns null when the format is absent or the stored object is of another type.
        /// </summary>
        public static ReferenceEntitiesClipboardData GetClipboardData(IDataObject dataObject)
        {
            ReferenceEntitiesClipboardData clipboardData = null;
            if (dataObject.GetDataPresent(ClipboardFormat))
            {
                clipboardData = dataObject.GetData(ClipboardFormat) as ReferenceEntitiesClipboardData;
            }
            return clipboardData;
        }
    }

    /// <summary>
    /// A clipboard item for copy design definition entities.
    /// </summary>
    internal class DefinitionEntitiesClipboardData
    {
        public static string ClipboardFormat = "CopyDesignDefinitionEntities";

        public DefinitionEntitiesClipboardData(IEnumerable<IEntity> entities)
        {
            // Deferred like the reference variant: it re-reads the source sequence on each
            // enumeration.
            DefinitionEntities = entities.Where(e => e is DefinitionEntity)
                .Select(e => e as DefinitionEntity);
        }

        public IEnumerable<DefinitionEntity> DefinitionEntities { get; private set; }

        /// <summary>
        /// Returns null when the format is absent or the stored object is not this type.
        /// </summary>
        public static DefinitionEntitiesClipboardData GetClipboardData(IDataObject dataObject)
        {
            DefinitionEntitiesClipboardData clipboardData = null;
            if (dataObject.GetDataPresent(ClipboardFormat))
            {
                clipboardData = dataObject.GetData(ClipboardFormat) as DefinitionEntitiesClipboardData;
            }
            return clipboardData;
        }
    }
}
