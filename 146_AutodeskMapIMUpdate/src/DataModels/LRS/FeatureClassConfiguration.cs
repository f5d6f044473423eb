using System;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Lrs;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.DataModels.LRS
{
    /// <summary>
    /// Base class for a LRS FeatureClass configuration
    /// </summary>
    public abstract class FeatureClassConfiguration : ICloneable
    {
        /// <summary>
        /// Gets or sets the current LrsDefinition!<br/>
        /// Should only be set internat!
        /// </summary>
        [CanBeNull]
        public LrsDefinition LrsDefinition { get; internal set; }

        /// <summary>
        /// Gets or sets the Lrs feature class id.
        /// </summary>
        /// <remarks>Makes only sense for the connection this features class is added to.</remarks>
        public long FeatureClassId { get; internal set; }

        /// <summary>
        /// Gets or sets the feature class.
        /// </summary>
        [CanBeNull]
        public Data.FeatureClass FeatureClass { get; internal set; }
        /// <summary>
        /// Gets or sets the current operation for this configuration.<br/>
        /// Automatically set to <see cref="SyncOperation.Update"/> if a change is recognized.
        /// </summary>
        internal virtual SyncOperation Operation { get; set; }

        /// <summary>
        /// Applys all changesType to FeatureClassConfiguration and all feature rules.<br/>
        /// Reset<see cref="FeatureClassConfiguration.Operation"/> afterwards.
        /// </summary>
        /// <param name="lrs">the parent lrs</param>
        /// <returns>the new feature class config if no relation was changed or null if a relation was applied.<br/>
        /// When a relation was applied it is important to refresh all editor objects of the parent classes!</returns>
        internal abstract LrsFeatureClass ApplyChanges([NotNull] Autodesk.Map.IM.Data.Doc.Lrs.Lrs lrs);

        /// <summary>
        /// Sets the current LrsFeatureClass of this configuration to the given LrsFeatureClass
        /// <para>Should ONLY be used if a new instance got added to LrsDefinitions!</para>
        /// </summary>
        /// <param name="lrsFeatureClass">lrs feature class</param>
        internal abstract void Reset(LrsFeatureClass lrsFeatureClass);

        /// <summary>
        /// The current <see cref="LrsFeatureClass"/> for this configuration
        /// </summary>
        [CanBeNull]
        protected LrsFeatureClass LrsFeatureClass { get; set; }

        /// <summary>
        /// Inserts or updates a role relation of the given parent class
        /// </summary>
        /// <param name="operation">the current operation for the Lrs feature class</param>
        /// <param name="childTableName">Table name of the child class</param>
        /// <param name="childColumnName">Column name of the child class</param>
        /// <param name="relation">the created or updated relation</param>
        /// <returns>flag indicating wether a relation was changed or not</returns>
        /// <exception cref="ArgumentOutOfRangeException">thrown if the operation is not valid</exception>
        protected bool UpdateRelation(SyncOperation operation, string childTableName, string childColumnName, out Relation relation)
        {
            // The configuration's own feature class is the parent side of the relation; the child
            // is the table and column passed in.
            var parentFC = FeatureClass;

            switch (operation)
            {
                // No relation work is done for None, and the relation is returned as null.
                case SyncOperation.None:
                    relation = null;
                    return false;
                case SyncOperation.Delete:
                    // Delete and insert look a relation up by the same four keys: child table,
                    // child column, parent name and parent primary key.
                    relation = LrsDefinition.Connection.Relations[childTableName, childColumnName, parentFC.Name,
                        parentFC.Attributes.PrimaryKey.Name];

                    // A relation that is already gone is not an error; false reports that nothing
                    // changed.
                    if (relation == null)
                    {
                        return false;
                    }

                    relation.Remove();
                    return true;
                case SyncOperation.Insert:
                    return InsertRelation(childTableName, childColumnName, parentFC, out relation);
                // An Update is handled as an insert; InsertRelation adds nothing if the relation
                // exists.
                case SyncOperation.Update:
                    // should not happen, so I think inserting is ok in most cases.
                    return InsertRelation(childTableName, childColumnName, parentFC, out relation);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Inserts a relation for the given params, if it does not already exist.
        /// </summary>
        /// <param name="childTableName">Table name of the child class</param>
        /// <param name="childColumnName">Column name of the child class</param>
        /// <param name="parentFC">the parent class</param>
        /// <param name="relation">the created relation</param>
        /// <returns>relation changed or not</returns>
        private bool InsertRelation(string childTableName, string childColumnName, FeatureClass parentFC, out Relation relation)
        {
            relation = LrsDefinition.Connection.Relations[childTableName, childColumnName, parentFC.Name, parentFC.Attributes.PrimaryKey.Name];
            // When the relation already exists it is returned and false is reported, so calling
            // this twice adds no duplicate.
            if (relation != null)
            {
                return false;
            }

            relation = LrsDefinition.Connection.Relations.Add(childTableName,
                                                              childColumnName,
                                                              parentFC.Name,
                                                              parentFC.Attributes.PrimaryKey.Name, "D");
            return true;
        }

        /// <summary>
        /// Creates a new configuration that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public virtual object Clone()
        {
            var config = (FeatureClassConfiguration)MemberwiseClone();
            // The copy would otherwise share the original's LrsDefinition, so changes applied
            // through the copy would reach the definition the original belongs to.
            config.LrsDefinition = null; // otherwise weird behaviour of cloned configuration is applied to original configuration!

            return config;
        }

        /// <summary>
        /// Removes the feature rule belonging to the given feature rule name if it is not needed anymore.
        /// </summary>
        /// <param name="featureRuleName">name of the feature rule</param>
        /// <param name="featureClassID">id of the lrs feature class</param>
        /// <param name="role">role of the lrs feature class</param>
        protected void RemoveFeatureRuleIfNoMoreNeeded(string featureRuleName, long featureClassID,Data.Doc.Lrs.Role role)
        {
            // The rules are looked up through the connection of the LrsDefinition, so this cannot
            // run without one.
            if (LrsDefinition == null)
            {
                throw new LrsInvalidOperationException("No LrsDefinition set for this segment configuration");
            }            

            var connection = LrsDefinition.Connection;
            var ruleDef = connection.RuleDefs[featureRuleName,
                "Autodesk.Map.IM.LRS.BusinessLogic.dll",
                "Autodesk.Map.IM.LRS.BusinessLogic.LrsFeatureRules"];

            // If the rule definition is not installed there is nothing to remove and no error is
            // raised.
            if (ruleDef != null)
            {
                // Definitions are compared by Equals and the current one is excluded, so only
                // other definitions that use this feature class with the same role keep the rule.
                var isReferenced = connection.LrsDefinitions.Where(ld => !ld.Equals(LrsDefinition))
                    .Any(ld => ld.FeatureClasses.Where(f => f.FeatureClassId == featureClassID && f.LrsRole == role).Any());
                if (!isReferenced)
                {
                    // ToList copies the matches before any are removed, so the loop does not
                    // enumerate a collection while it changes.
                    var toRemoveRuleBases = connection.RuleBases[ruleDef].OfType<RuleBase>().Where(rb => rb.FeatureClass.ID == featureClassID).ToList();
                    toRemoveRuleBases.ForEach(rb => connection.RuleBases.Remove(rb));
                }
            }
        }
    }
}
