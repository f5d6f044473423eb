using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionMethods;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.PropertyExtensions
{
    /// <summary>
    /// Property extension class to make calculated properties availabe to derived entities.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class DerivedEntityPropertyExtensions : IPropertyExtensionProvider
    {
        //-------------------------------------------------------------------------------
        //
        // Fields
        //
        //-------------------------------------------------------------------------------
        List<string> m_entityClassIdsToDeriveFrom = new List<string>();

        //-------------------------------------------------------------------------------
        //
        // Constructors
        //
        //-------------------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        public DerivedEntityPropertyExtensions(string[] entityClassIdsToDeriveFrom)
        {
            // A null or empty array leaves the list empty, which behaves the same as the
            // parameterless constructor.
            if (entityClassIdsToDeriveFrom != null
                && entityClassIdsToDeriveFrom.Length >0)
            {
                m_entityClassIdsToDeriveFrom.AddRange(entityClassIdsToDeriveFrom);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DerivedEntityPropertyExtensions(string entityClassIdToDeriveFrom)
        {
            // A null id is ignored, so the list stays empty.
            if (entityClassIdToDeriveFrom != null)
            {
                m_entityClassIdsToDeriveFrom.Add(entityClassIdToDeriveFrom);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DerivedEntityPropertyExtensions()
        {
        }

        //-------------------------------------------------------------------------------
        //
        // Public Methods
        //
        //-------------------------------------------------------------------------------
        /// <summary>
        /// The property extension supports the new DerivedEntity entity class.
        /// </summary>
        public string[] SupportedEntityClasses
        {
            get
            {
                // Only the derived entity class is extended, so values for ordinary entities never
                // pass through this provider.
                return new string[] { DerivedEntity.DerivedEntityClass.Id };
            }
        }


        /// <summary>
        /// This provider defines no properties of its own. It only reuses existing definitions.
        /// </summary>
        public IEnumerable<PropertyDefinition> GetCustomPropertyDefinitions(Currency.Connections.Connection vltConn, PropertyDefinitionDictionary existingPropDefs)
        {
            //just return an empty enumerable
            return Enumerable.Empty<PropertyDefinition>();
        }

        public void DecoratePropertyDefinitions(Currency.Connections.Connection vltConn, PropertyDefinitionDictionary existingPropDefs)
        {
            foreach (PropertyDefinition propdef in existingPropDefs.Values)
            {
                // These copies run before the derived class association is added, so the counts
                // cover only the classes the definition already had.
                copyRetrievalAlgorithm(propdef, PropertyDefinition.ERetrievalAlgorithm.ClientComputed);
                copyRetrievalAlgorithm(propdef, PropertyDefinition.ERetrievalAlgorithm.Expensive);
                copyRetrievalAlgorithm(propdef, PropertyDefinition.ERetrievalAlgorithm.RequiresOwnThread);

                //The retrieval algorithm can only be copied if at least one association already exists,
                //so the association to the derived entity class is always added here.
                propdef.AssociatedEntityClasses.Add(new PropertyDefinitionToEntityClassAssociation(DerivedEntity.DerivedEntityClass));
            }
        }

        public void PreGetPropertyValues(Currency.Connections.Connection vltConn, IEnumerable<IEntity> entities, PropertyDefinitionDictionary propDefs, PropertyValues resultValues, PropertyValueSettings settings)
        {
            //no-op
        }

        /// <summary>
        /// Retrieves the property values of the base entities of all derived entities
        /// and sets them to the derived entities.
        /// </summary>
        /// <param name="entities"></param>
        /// <param name="propDefs"></param>
        /// <param name="resultValues"></param>
        /// <param name="settings"></param>
        public void PostGetPropertyValues(Currency.Connections.Connection vltConn, IEnumerable<IEntity> entities, PropertyDefinitionDictionary propDefs, PropertyValues resultValues, PropertyValueSettings settings)
        {
            // Only IDerivedEntity instances are handled, and all other entities in the batch are
            // left untouched.
            var derivedEntities = entities
                .Where(e => e is IDerivedEntity)
                .Cast<IDerivedEntity>()
                .ToArray();

            // Return without any service call when the batch holds no derived entities.
            if (!derivedEntities.Any())
            {
                return;
            }

            //first, find out all unique base entities
            Dictionary<IEntity, List<IDerivedEntity>> allBaseEntities = new Dictionary<IEntity, List<IDerivedEntity>>();
            foreach ( IDerivedEntity der in derivedEntities)
            {
                // Several derived entities can share one base entity. They are grouped under it so
                // each base is fetched once and its values are fanned out afterwards.
                allBaseEntities.Add<IEntity, IDerivedEntity, List<IDerivedEntity>>(der.BaseEntity, der);
            }

            //then get the property values for the base entities:
            PropertyValues allRetrievedValues = new PropertyValues();
            //and after bucketting them by entity class names - that will cut down on the amount of service calls required.
            Dictionary<string, List<IEntity>> bucketted =
                allBaseEntities.Keys.BucketEntitiesByEntityClassName();

            // Each call carries only entities of one class, so the number of service calls equals
            // the number of distinct base classes, not the number of entities.
            foreach (string entityClasName in bucketted.Keys)
            {
                PropertyValues bucketValues = vltConn.PropertyManager.GetPropertyValues(bucketted[entityClasName], propDefs.Values, settings);
                // A bucket that returns null adds nothing, and its derived entities get no copied
                // values.
                if (bucketValues != null)
                {
                    allRetrievedValues.MergeValues(bucketValues);
                }                
            }

            //finally, copy those values for *each* derived entity (copy meaning *clone* if it is a reference value)
            foreach (IEntity baseEntity in allRetrievedValues.Entities)
            {
                foreach (var propValPair in allRetrievedValues.GetValues(baseEntity))
                {
                    // This is reset per property value, so each property hands its original
                    // instance to exactly one derived entity.
                    bool isFirstCopy = true;
                    foreach (DerivedEntity entity in allBaseEntities[baseEntity])
                    {
                        //make sure to clone the object, so no-one messes with shared references after this.
                        object valueObject = propValPair.Value != null ? propValPair.Value.Value : null;
                        // The first derived entity of a base gets the retrieved instance itself,
                        // and every later one gets a clone. For example, 3 derived entities
                        // sharing one base get the original plus 2 clones.
                        if (isFirstCopy == false
                            && valueObject is ICloneable
                            && valueObject is IDisposable)
                        {
                            //Since strings are ICloneable but not IDisposable, that check
                            //needs to be in there, too.
                            valueObject = ((ICloneable)valueObject).Clone();
                        }
                        isFirstCopy = false;

                        resultValues.SetValue(entity, propValPair.Key, valueObject);
                    }
                }
            }

            //then, copy direct values from the base entity back into the derived entities
            foreach ( DerivedEntity entity in derivedEntities)
            {                
                //check each property definition that's being processed right now
                foreach (PropertyDefinition propDef in propDefs.Values)
                {
                    //if the property definition supports the inheriting entity class,
                    //make sure to check if the slot is already occupied with another value.
                    if (propDef.SupportsEntityClass(entity.BaseEntity.EntityClass.Id)
                        || propDef.SupportsEntityClass(entity.EntityClass.Id))
                    {                        
                        object directValue;
                        // This runs after the base values were copied, so a value the derived
                        // entity holds itself overwrites the copied one for the same property.
                        if (entity.TryGetPropertyValue(propDef.SystemName, out directValue))
                        {
                            resultValues.SetValue(entity, propDef, directValue);
                        }
                    }
                }
            }
            

        }


        //-------------------------------------------------------------------------------
        // Implementation
        //-------------------------------------------------------------------------------
        void copyRetrievalAlgorithm(PropertyDefinition propDef, PropertyDefinition.ERetrievalAlgorithm alg)
        {
            // The derived class takes this algorithm only when the existing associations agree on
            // it. For example, 3 associations all ClientComputed gives 3 == 3, so the derived
            // class becomes ClientComputed.
            int numAssociations = 0;
            int numAssociationsWithAlg = 0;
            int numRelevantAssociations = 0;
            foreach (var assoc in propDef.AssociatedEntityClasses)
            {
                ++numAssociations;
                if (propDef.GetRetrievalAlgorithm(assoc.EntityClass.Id) == alg)
                {
                    ++numAssociationsWithAlg;
                    if (m_entityClassIdsToDeriveFrom.Contains(assoc.EntityClass.Id))
                    {
                        ++numRelevantAssociations;
                    }
                }
            }
            // The first test is contained in the second and adds no case of its own. The third
            // test holds when every configured class id carries this algorithm. With no class ids
            // configured, the third test does not apply.
            if ((numAssociations == 1 && numAssociationsWithAlg == 1)
                || (numAssociationsWithAlg == numAssociations)
                || (m_entityClassIdsToDeriveFrom.Count > 0
                    && numRelevantAssociations == m_entityClassIdsToDeriveFrom.Count))
            {
                propDef.SetRetrievalAlgorithm(alg, DerivedEntity.DerivedEntityClass.Id);
            }
        }
    }
}
