/*
 * Makes derived entities, rows that wrap a base entity, show the base entity's properties plus
 * copy-design columns computed from a CopyDesignModel. DecoratePropertyDefinitions first
 * associates every existing property definition with the derived entity class, copying over a
 * retrieval algorithm where the definition's existing associations agree on it. When values are
 * fetched, PreGetPropertyValues fills the copy-design columns by finding each row's
 * CopyDesignReference, but only if a model was given. PostGetPropertyValues then retrieves the
 * base entities' values through the connection's property manager, copies them onto each derived
 * entity and finally writes the values the derived entity holds itself.
 * m_entityClassIdsToDeriveFrom affects only the algorithm copying.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SysImg = System.Drawing.Image;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Models;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Utils;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Restrictions;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign
{
   [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)][System.ComponentModel.Browsable(false)]
   public class DerivedEntityPropertyExtensions : IPropertyExtensionProvider
    {
        /// <summary>
        /// Entity class ids to derive from. The list stays empty unless a constructor received
        /// some, and only copyRetrievalAlgorithm reads it.
        /// </summary>
        private List<string> m_entityClassIdsToDeriveFrom = new List<string>();
        /// <summary>
        /// Set only by the model constructor; while it is null, PreGetPropertyValues does nothing
        /// and the status image stays blank.
        /// </summary>
        private CopyDesignModel m_model;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="entityClassIdsToDeriveFrom">List of entity class ids to extend. Only property definition which have all of these as
        /// associated entity classes are extendeded.</param>
        public DerivedEntityPropertyExtensions(string[] entityClassIdsToDeriveFrom)
        {
            // A null or empty array leaves the list empty, which disables the third test in
            // copyRetrievalAlgorithm.
            if(entityClassIdsToDeriveFrom != null && entityClassIdsToDeriveFrom.Length > 0)
            {
                m_entityClassIdsToDeriveFrom.AddRange(entityClassIdsToDeriveFrom);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="entityClassIdToDeriveFrom">Single entity class id to extend. Only property definition which have this as
        /// an associated entity class are extendeded.</param>
        public DerivedEntityPropertyExtensions(string entityClassIdToDeriveFrom)
        {
            if(entityClassIdToDeriveFrom != null)
            {
                m_entityClassIdsToDeriveFrom.Add(entityClassIdToDeriveFrom);
            }
        }

        public DerivedEntityPropertyExtensions(CopyDesignModel model, string[] entityClassIdsToDeriveFrom)
        {   
           m_model = model;
           if(entityClassIdsToDeriveFrom != null && entityClassIdsToDeriveFrom.Length > 0)
           {
               m_entityClassIdsToDeriveFrom.AddRange(entityClassIdsToDeriveFrom);
           }
        }

        public DerivedEntityPropertyExtensions()
        {
        }

        /// <summary>
        /// Provide actual entity class id here as derived entity class does not apply to instances retrieved
        /// from webservices. Webservice classes have ids that look like this:
        /// Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.DerivedEntity
        /// </summary>
        public string[] SupportedEntityClasses
        {
            get
            {
                return new string[] { DerivedEntity.DerivedEntityClass.Id };
            }
        }

        /// <summary>
        /// Contributes no definitions of its own; this provider only decorates and fills existing
        /// ones.
        /// </summary>
        public IEnumerable<PropertyDefinition> GetCustomPropertyDefinitions(Connection vltConn, PropertyDefinitionDictionary existingPropDefs)
        {
            return Enumerable.Empty<PropertyDefinition>();
        }

        public void DecoratePropertyDefinitions(Connection vltConn, PropertyDefinitionDictionary existingPropDefs)
        {
            // Every definition, whatever its classes, ends up associated with the derived entity
            // class.
            foreach(PropertyDefinition propDef in existingPropDefs.Values)
            {
                // Each algorithm value is tested separately, so a definition gains, for the
                // derived class, whichever algorithm its current associations agree on.
                foreach (PropertyDefinition.ERetrievalAlgorithm alg in Enum.GetValues(typeof(PropertyDefinition.ERetrievalAlgorithm)))
                {
                    copyRetrievalAlgorithm(propDef, alg);
                }

                // The association is added after the algorithm loop, so copyRetrievalAlgorithm
                // counts only the classes that were already there and not the derived class
                // itself.
                propDef.AssociatedEntityClasses.Add(new PropertyDefinitionToEntityClassAssociation(DerivedEntity.DerivedEntityClass));
            }
        }

        public void PreGetPropertyValues(Connection vltConn, IEnumerable<IEntity> entities, PropertyDefinitionDictionary propDefs, PropertyValues resultValues, PropertyValueSettings settings)
        {
            // Without a model there is nothing to compute from.
            if (m_model == null)
                return;
            // This version's model takes no read lock: its changes are made on the caller's thread.
            {
                // Every requested definition is checked against every entity; the key is the
                // definition's system name.
                foreach (var kvpPropDef in propDefs)
                {
                    foreach (var entity in entities)
                    {
                        // Compute properties that can be computed from m_model
                        DefinitionEntity defEntity = entity as DefinitionEntity;
                        // The numbering scheme applies to definition rows directly; a missing copy
                        // info or scheme yields a null value.
                        if (defEntity != null)
                        {
                            if (kvpPropDef.Key == "CopyDesign:NumberingScheme")
                            {
                                resultValues.SetValue(entity, kvpPropDef.Value, defEntity.Definition?.CopyInfo?.NumberingScheme?.Name);
                            }
                        }

                        // Looked up once per entity for each definition; non-derived entities, and
                        // entities whose base matches no reference, are skipped.
                        CopyDesignReference cdRef = GetReference(entity);
                        if (cdRef != null)
                            switch (kvpPropDef.Key)
                            {
                                case "CopyDesign:DefinitionId":
                                    resultValues.SetValue(entity, kvpPropDef.Value, cdRef.Child.Id);
                                    break;
                                case "CopyDesign:ReferenceCount":
                                    // Number of references that share this child definition; a
                                    // null result leaves the cell unset.
                                    var cdRefs = m_model.GetReferencesWithChildDefinition(cdRef.Child);
                                    if (cdRefs == null) break;
                                    resultValues.SetValue(entity, kvpPropDef.Value, cdRefs.Count());
                                    break;
                                case "CopyDesign:Action":
                                    resultValues.SetValue(entity, kvpPropDef.Value, getActionString(cdRef));
                                    break;
                                case "CopyDesign:ActionStatus":
                                    // The stored value is an ImageInfo, not a bare image.
                                    resultValues.SetValue(entity, kvpPropDef.Value, getActionStatusImage(cdRef));
                                    break;
                                case "CopyDesign:OriginalFileName":
                                    resultValues.SetValue(entity, kvpPropDef.Value, getOriginalFileName(cdRef));
                                    break;
                            }
                    }
                }
            }
        }

        public void PostGetPropertyValues(Connection vltConn, IEnumerable<IEntity> entities, PropertyDefinitionDictionary propDefs, PropertyValues resultValues, PropertyValueSettings settings)
        {
            // Only derived entities are handled here; non-derived entities are left untouched.
            IDerivedEntity[] derivedEntities = entities.Where<IEntity>(e => e is IDerivedEntity).Cast<IDerivedEntity>().ToArray();
            if (!derivedEntities.Any())
                return;  // nothing more to do

            // Determine base entities. Note that base entities do not need to be directly
            //  derived from Vault, a custom entity could be defined and set as base.
            Dictionary<IEntity, List<IDerivedEntity>> basesAndTheirDerived = new Dictionary<IEntity, List<IDerivedEntity>>();
            // Collects each derived entity under its base, so a base shared by several rows is
            // fetched once and its values fan out to each of them.
            foreach (IDerivedEntity derivedEntity in derivedEntities)
            {
                basesAndTheirDerived.Add(derivedEntity.BaseEntity, derivedEntity);
            }

            PropertyValues totalPropertyValues = new PropertyValues();
            // Build property values by entity class names: Derived entities will 
            //  retuen one of these names in RetrieveEntityClassName.
            var basesByEntityClass = basesAndTheirDerived.Keys.BucketEntitiesByEntityClassName();
            // Bases are bucketed by entity class name and fetched with one GetPropertyValues call
            // per bucket; the results are merged into one collection.
            foreach (var entityClassName in basesByEntityClass.Keys)
            {
                var pv = vltConn.PropertyManager.GetPropertyValues(basesByEntityClass[entityClassName],
                                                                propDefs.Values, settings);
                // A null result for a bucket is skipped, which leaves those bases without copied
                // values.
                if (pv != null)
                {
                    totalPropertyValues.MergeValues(pv);
                }
            }

            foreach (IEntity baseEntity in totalPropertyValues.Entities)
            {
                foreach (KeyValuePair<PropertyDefinition, PropertyValue> propVal in totalPropertyValues.GetValues(baseEntity))
                {
                    bool firstItem = true;
                    // Every derived entity of this base receives the same value.
                    foreach (IDerivedEntity derivedEntity in basesAndTheirDerived[baseEntity])
                    {
                        DerivedEntity dEnt = (DerivedEntity)derivedEntity;
                        object value = (propVal.Value != null) ? propVal.Value.Value : null;

                        // The first derived entity gets the original object and each later one
                        // gets a Clone, but only when the value implements both ICloneable and
                        // IDisposable, such as a System.Drawing.Image; other objects are shared by
                        // reference.
                        if (!firstItem)
                        {
                            //
                            // If value is cloneable we need to clone it to make
                            // sure each derived entity has a unique copy of the
                            // data.
                            //
                            if (value is ICloneable && value is IDisposable)
                            {
                                value = ((ICloneable)value).Clone();
                            }
                        }

                        firstItem = false;

                        resultValues.SetValue(dEnt, propVal.Key, value);
                    }
                }
            }

            // Derived entities also need to get the value of any orginal properties that have been
            // associated with them.
            foreach (IDerivedEntity derivedEntity in derivedEntities)
            {
                // These writes come after the copied base values, so where the derived entity
                // holds its own value for a definition, that value is the one set last.
                DerivedEntity dEnt = (DerivedEntity)derivedEntity;
                foreach (PropertyDefinition propDef in propDefs.Values)
                {
                    // A definition qualifies if it supports either the base's class or the derived
                    // class; only values the derived entity actually holds are written.
                    if(propDef.SupportsEntityClass(dEnt.BaseEntity.EntityClass.Id) ||
                       propDef.SupportsEntityClass(dEnt.EntityClass.Id))
                    {
                        object value;
                        if (dEnt.TryGetPropertyValue(propDef.SystemName, out value))
                        {
                            resultValues.SetValue(dEnt, propDef, value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether derived entities should use alg for this definition. It counts the
        /// definition's associations three ways: all of them, those using alg, and those using alg
        /// whose class is in m_entityClassIdsToDeriveFrom.
        /// </summary>
        private void copyRetrievalAlgorithm(PropertyDefinition propDef, PropertyDefinition.ERetrievalAlgorithm alg)
        {
            int assocEntityClassCount = 0;
            int retAlgCount = 0;
            int retAlgMatches = 0;
            foreach(PropertyDefinitionToEntityClassAssociation assoc in propDef.AssociatedEntityClasses)
            {
                assocEntityClassCount++;

                if(propDef.GetRetrievalAlgorithm(assoc.EntityClass.Id) == alg)
                {
                    retAlgCount++;
                    if (m_entityClassIdsToDeriveFrom.Contains(assoc.EntityClass.Id))
                    {
                        retAlgMatches++;
                    }
                }
            }
            
            // If the property def is ONLY used the id entity(There is an association to exactly one
            // entity class which one of the entity class ids we are deriving from) then the property
            // def can retrieve the same values we're specifying for it. Or is we match all the propdef
            // retrievals to all of the entity ids. Really the reason for this
            // is that a lot of the old column definitions only apply to FileIteration and not File, but
            // do return valid vaules for File when we access / copy from there.
            if ((assocEntityClassCount == 1 && retAlgCount == 1) ||
              (retAlgCount == assocEntityClassCount) ||
              (m_entityClassIdsToDeriveFrom.Count > 0 && retAlgMatches == m_entityClassIdsToDeriveFrom.Count))
          {
                propDef.SetRetrievalAlgorithm(alg, DerivedEntity.DerivedEntityClass.Id);
          }

        }

        /// <summary>
        /// Explicit Copy, Remove and Replace statuses map to their labels. Any other status falls
        /// back to the child's own state, checked in the order auto-copied, edited, do-not-edit, so
        /// the first that holds wins; an auto-copied child that is also edited shows the auto
        /// label, and none of them gives an empty string.
        /// </summary>
        private string getActionString(CopyDesignReference cdRef)
        {
            string act = String.Empty;
            switch (cdRef.Status)
            {
                case CopyDesignReference.StatusEnum.Copy:
                        act = Resource.CopyDesignStatusCopy;
                        break;
                    case CopyDesignReference.StatusEnum.Remove:
                        act = Resource.CopyDesignStatusRemove;
                        break;
                    case CopyDesignReference.StatusEnum.Replace:
                        act = Resource.CopyDesignStatusReplace;
                        break;

                    default:
                        if (cdRef.Child.IsAutoCopied())
                        {
                            act = Resource.CopyDesignStatusAuto;
                        }
                        else if (cdRef.Child.IsEdited())
                        {
                            act = Resource.CopyDesignStatusEdit;
                        }
                        else if (cdRef.Child.IsDoNotEdit)
                        {
                            act = Resource.CopyDesignStatusExclude;
                        }
                        else act = string.Empty;
                        break;

            }           

            return act;
        }

        /// <summary>
        /// Builds the status cell from the last action results. It is blank when there are no
        /// results or none apply, a tick for a successful copy, a warning for a success that
        /// carries a property write-back restriction, and a cross with the restriction text for a
        /// failure.
        /// </summary>
        private object getActionStatusImage(CopyDesignReference cdRef)
        {
            ImageInfo imageInfo = new ImageInfo();
            imageInfo.Image = Resource.BlankImage_16;
            imageInfo.Tag = string.Empty;

            if (m_model != null && m_model.CurrentActionResults != null)
            {
                // Update status column
                IEntity baseEntity;
                CopyDesignRestriction restriction;
                // Parsed as (uploaded entity found and non-null) || (removed or replaced with an
                // uploaded parent); either one counts as success.
                if (m_model.CurrentActionResults.OriginalDefinitionToUploadedEntity.TryGetValue(cdRef.Child, out baseEntity)
                    && baseEntity != null
                    || IsChildRemovedOrReplacedWithItsParentInActionResults(cdRef))
                {
                    // Successful copy, check for warnings
                    restriction = m_model.CurrentActionResults.Restrictions.FirstOrDefault(t => t.Definition == cdRef.Child);
                    var propWriteBackRestriction = restriction as CopyDesignPropertyWritebackRestriction;
                    if (propWriteBackRestriction != null)
                    {
                        // Treat written-back properties with rules as a warning
                        imageInfo.Image = FrameworkVaultImages.GetImage(FrameworkVaultImages.ImageIds16.Warning);
                        imageInfo.Tag = (propWriteBackRestriction).RestrictionReason;
                    }
                    else
                    {
                        imageInfo.Image = FrameworkVaultImages.GetImage(FrameworkVaultImages.ImageIds16.Tick);
                        imageInfo.Tag = Resource.CopyDesignSuccessMessage;
                    }
                }
                else if((restriction = m_model.CurrentActionResults.Restrictions.FirstOrDefault(t => t.Definition == cdRef.Child)) != null)
                {
                    imageInfo.Image = FrameworkVaultImages.GetImage(FrameworkVaultImages.ImageIds16.Cross);
                    imageInfo.Tag = (restriction).RestrictionText;
                }
            }

            // Description mirrors Tag, so it is empty unless a result applied.
            imageInfo.Description = imageInfo.Tag;

            return imageInfo;
        }

        /// <summary>
        /// Definitions without auto-copy info report their own Name; auto-copied ones report the
        /// entity's name instead.
        /// </summary>
        private string getOriginalFileName(CopyDesignReference cdRef)
        {
            if (cdRef.OriginalChild.AutoCopiedInfo == null)
                return cdRef.OriginalChild.Name;

            return cdRef.OriginalChild.Entity.EntityName;
        }

        /// <summary>
        /// For a Remove or Replace reference, success is judged by the parent: the result is true
        /// when the parent definition maps to a non-null uploaded entity. References without a
        /// parent, or with any other status, return false.
        /// </summary>
        private bool IsChildRemovedOrReplacedWithItsParentInActionResults(CopyDesignReference cdRef)
        {
            if (cdRef.Parent != null && 
                (cdRef.Status == CopyDesignReference.StatusEnum.Remove || cdRef.Status == CopyDesignReference.StatusEnum.Replace))
            {
                IEntity parentEntity = null;
                return m_model.CurrentActionResults.OriginalDefinitionToUploadedEntity.TryGetValue(cdRef.Parent, out parentEntity)
                        && parentEntity != null;
            }
            return false;
        }

        /// <summary>
        /// Only derived entities resolve. The method scans m_model.AllReferences on each call and
        /// returns the first reference whose child entity equals the base entity; callers must
        /// ensure m_model is set.
        /// </summary>
        private CopyDesignReference GetReference(IEntity entity)    
        {
            // Get the base entity so we gets its corresponding reference
            IEntity baseentity = (entity as DerivedEntity)?.BaseEntity;
            if (baseentity == null)
            {
                return null;
            }


            foreach (CopyDesignReference cdRef in m_model.AllReferences)
            {
                if (cdRef.Child.Entity.Equals(baseentity))
                    return cdRef;
            }

            return null;
        }
    }
}
