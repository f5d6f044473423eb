/*
 * Creates, updates, looks up and deletes named occurrence patterns in a root assembly document on
 * behalf of rule code. Each Add method sets CurrentFunctionName, finds any existing pattern of
 * that name and kind, passes it to the assembly manager's duplicate check, and resolves the parent
 * components and geometry. These steps run before a transaction is opened, so a failure there
 * leaves the document unchanged. Inside the transaction, either a new pattern is created and
 * named, or only the properties that differ on the existing one are rewritten. The pattern is then
 * reported to the assembly manager, and any exception aborts the transaction and is rethrown.
 */
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Types;
using Inventor;
using iLogic;
using System;
using System.Globalization;
using Resources = Autodesk.iLogic.Core.Resources;
using TransactionUtil = iLogic.TransactionUtil;

namespace Autodesk.iLogic.Core.ForRuleCode
{
    internal class ManagedPatterns : IManagedPatterns
    {
        /// <summary>
        /// Prefix of VisibleCallerName: after AddCircular sets CurrentFunctionName, the caller name
        /// is "Patterns.AddCircular", which is used as the transaction name and in error messages.
        /// </summary>
        public static string ThisObjectName
        { get { return "Patterns"; } }
        public string VisibleCallerName
        { get { return ThisObjectName + "." + CurrentFunctionName; } }
        /// <summary>
        /// Shared state set at the start of every public method except the indexer, so its value
        /// reflects the most recent call.
        /// </summary>
        public string CurrentFunctionName
        { get; set; }

        //INTERNAL VARIABLES

        //Object for the components in the assembly that call the rule
        private AssemblyDocument _rootDoc = null;
        /// <summary>
        /// Used only to create the transient ObjectCollection that holds parent components.
        /// </summary>
        private InventorServerObject _thisApp;

        //Object that manages the creation of the occupations and restrictions
        private ManagedAssembly _managedAssembly;

        #region CONSTRUCTOR
        //PUBLIC
        public ManagedPatterns(AssemblyDocument rootDoc, InventorServerObject app
            , ManagedAssembly managedAssembly)
        {
            _rootDoc = rootDoc;
            _thisApp = app;
            _managedAssembly = managedAssembly;
        }
        #endregion

        public ManagedPattern AddCircular(string patternName, ComponentOrPattern parentComponents,
            int count, double angleOffset, ComponentArgument axisOwner, string axisName,
            bool axisNaturalDirection = true, bool lockRotation = false)
        {
            CurrentFunctionName = "AddCircular";

            AssemblyComponentDefinition compDef = _rootDoc.ComponentDefinition;
            // The "as" cast yields null when no pattern has this name or when the named pattern is
            // of another kind; in both cases the create path is taken.
            CircularOccurrencePattern circPatt =
                CadAssemblyUtil.FindComponentPattern(_rootDoc, patternName) as CircularOccurrencePattern;

            // Runs before the transaction starts, so if it throws, nothing in the document has
            // been touched.
            _managedAssembly.AssemblyManager.CheckDuplicateItemManage(circPatt, patternName);
            ObjectCollection parentComps = GetParentComponents(parentComponents, circPatt);
            object axisEntity = CadAssemblyUtil.FindComponentEntity(_rootDoc, axisOwner, axisName, VisibleCallerName);
            UnitsOfMeasure uom = _rootDoc.UnitsOfMeasure;
            // The caller gives the angle in the document's angle units; pattern creation needs
            // database units (radians), so 90 in a degree-based document becomes about 1.5708.
            // Only the create path uses the converted value.
            double angleOffsetValue = uom.ConvertUnits(angleOffset, uom.AngleUnits, UnitsTypeEnum.kDatabaseAngleUnits);

            // The catch aborts and rethrows, and the finally always calls EndTxn. On failure both
            // run, abort first.
            var txn = TransactionUtil.StartTxn(_rootDoc, VisibleCallerName);
            try
            {
                if (circPatt == null)
                {
                    //CREATE CIRCULAR
                    circPatt = compDef.OccurrencePatterns.AddCircularPattern(parentComps, axisEntity,
                        axisNaturalDirection, angleOffsetValue, count);
                    SetName(circPatt, patternName);
                    // Rotation locking is applied to a new pattern only when requested; on the
                    // modify path it is set to whatever value is requested.
                    if (lockRotation)
                        circPatt.LockRotation = true;
                }
                else
                {
                    //MODIFY CIRCULAR PATTERN
                    if (!global::iLogic.CadObjectsEquivalence.ObjectCollectionsAreEqual(circPatt.ParentComponents, parentComps))
                    {
                        circPatt.ParentComponents = parentComps;
                    }
                    if (circPatt.AxisEntity != axisEntity)
                    {
                        circPatt.AxisEntity = axisEntity;
                    }
                    if (circPatt.AxisEntityNaturalDirection != axisNaturalDirection)
                    {
                        circPatt.AxisEntityNaturalDirection = axisNaturalDirection;
                    }
                    if (circPatt.LockRotation != lockRotation)
                        circPatt.LockRotation = lockRotation;

                    // Count and angle are updated through the pattern's parameters rather than
                    // assigned directly, and the angle is passed in the caller's units, not the
                    // converted value.
                    ParamUtil.UpdateValueParameter(_rootDoc, count, circPatt.ElementCount, true, false, VisibleCallerName);
                    ParamUtil.UpdateValueParameter(_rootDoc, angleOffset, circPatt.AngleOffset, false, true, VisibleCallerName);
                }
                // Both newly created and modified patterns are reported to the assembly manager,
                // and the report happens inside the transaction.
                _managedAssembly.AssemblyManager.AddedPattern(circPatt);
            }
            catch
            {
                TransactionUtil.AbortTxn(ref txn);
                throw;
            }
            finally
            {
                TransactionUtil.EndTxn(ref txn);
            }

            return new ManagedPattern(circPatt);
        }

        public ManagedPattern AddRectangular(string patternName, ComponentOrPattern parentComponents,
            int columnCount, double columnOffset, ComponentArgument columnComponent, string columnEntityName,
            bool columnNaturalDirection = true, int? rowCount = null, double? rowOffset = null,
            ComponentArgument rowComponent = null, string rowEntityName = null, bool rowNaturalDirection = true)
        {
            CurrentFunctionName = "AddRectangular";

            AssemblyComponentDefinition compDef = _rootDoc.ComponentDefinition;
            RectangularOccurrencePattern rectPatt = CadAssemblyUtil.FindComponentPattern(_rootDoc, patternName) as RectangularOccurrencePattern;

            _managedAssembly.AssemblyManager.CheckDuplicateItemManage(rectPatt, patternName);
            ObjectCollection parentComps = GetParentComponents(parentComponents, rectPatt);
            object columnEntity = CadAssemblyUtil.FindComponentEntity(_rootDoc, columnComponent, columnEntityName, VisibleCallerName);
            // The row direction is optional: with a null or empty rowEntityName, rowComponent is
            // ignored and rowEntity is null.
            object rowEntity = (string.IsNullOrEmpty(rowEntityName)) ? null : CadAssemblyUtil.FindComponentEntity(_rootDoc, rowComponent, rowEntityName, VisibleCallerName);
            UnitsOfMeasure uom = _rootDoc.UnitsOfMeasure;
            double columnOffsetValue = uom.ConvertUnits(columnOffset, uom.LengthUnits, UnitsTypeEnum.kDatabaseLengthUnits);
            // A missing rowOffset stays null instead of being converted, so the create call
            // receives null for both row offset and row count.
            double? rowOffsetValue = (rowOffset == null) ? (double?)null : uom.ConvertUnits((double)rowOffset, uom.LengthUnits, UnitsTypeEnum.kDatabaseLengthUnits);

            var txn = TransactionUtil.StartTxn(_rootDoc, VisibleCallerName);
            try
            {
                if (rectPatt == null)
                {
                    //CREATE RECTANGULAR
                    rectPatt = compDef.OccurrencePatterns.AddRectangularPattern(parentComps,
                        columnEntity, columnNaturalDirection, columnOffsetValue, columnCount,
                        rowEntity, rowNaturalDirection, rowOffsetValue, rowCount);
                    SetName(rectPatt, patternName);
                }
                else
                {
                    //MODIFY RECTANGULAR PATTERN
                    if (!global::iLogic.CadObjectsEquivalence.ObjectCollectionsAreEqual(rectPatt.ParentComponents, parentComps))
                    {
                        rectPatt.ParentComponents = parentComps;
                    }
                    if (rectPatt.ColumnEntity != columnEntity)
                    {
                        rectPatt.ColumnEntity = columnEntity;
                    }
                    if (rectPatt.ColumnEntityNaturalDirection != columnNaturalDirection)
                    {
                        rectPatt.ColumnEntityNaturalDirection = columnNaturalDirection;
                    }
                    ParamUtil.UpdateValueParameter(_rootDoc, columnCount, rectPatt.ColumnCount, true, false, VisibleCallerName);
                    ParamUtil.UpdateValueParameter(_rootDoc, columnOffset, rectPatt.ColumnOffset, false, false, VisibleCallerName);

                    if (rectPatt.RowEntity != rowEntity)
                    {
                        rectPatt.RowEntity = rowEntity;
                    }
                    if (rectPatt.RowEntityNaturalDirection != rowNaturalDirection)
                    {
                        rectPatt.RowEntityNaturalDirection = rowNaturalDirection;
                    }
                    // On the modify path, omitting rowCount collapses the pattern to one row.
                    // Example: an existing 4 x 3 pattern called with columnCount 4 and no row
                    // arguments ends up 4 x 1.
                    if (rowCount == null)
                        rowCount = 1;
                    ParamUtil.UpdateValueParameter(_rootDoc, rowCount, rectPatt.RowCount, true, false, VisibleCallerName);
                    // A null rowOffset leaves the existing row offset as it is, unlike rowCount,
                    // which falls back to 1.
                    if (rowOffset != null)
                        ParamUtil.UpdateValueParameter(_rootDoc, rowOffset, rectPatt.RowOffset, false, false, VisibleCallerName);
                }
                _managedAssembly.AssemblyManager.AddedPattern(rectPatt);
            }
            catch
            {
                TransactionUtil.AbortTxn(ref txn);
                throw;
            }
            finally
            {
                TransactionUtil.EndTxn(ref txn);
            }

            return new ManagedPattern(rectPatt);
        }

        public ManagedPattern AddFeatureBased(string patternName, ComponentOrPattern parentComponents,
            ComponentArgument featureOwner, string featureName)
        {
            CurrentFunctionName = "AddFeatureBased";

            AssemblyComponentDefinition compDef = _rootDoc.ComponentDefinition;
            FeatureBasedOccurrencePattern featPatt =
                CadAssemblyUtil.FindComponentPattern(_rootDoc, patternName) as FeatureBasedOccurrencePattern;

            _managedAssembly.AssemblyManager.CheckDuplicateItemManage(featPatt, patternName);
            ObjectCollection parentComps = GetParentComponents(parentComponents, featPatt);
            // The feature is cast to PartFeature only when a pattern is created; the modify path
            // assigns the object as found.
            object feat = CadAssemblyUtil.FindPartComponentFeature(_rootDoc, featureOwner, featureName, VisibleCallerName);

            var txn = TransactionUtil.StartTxn(_rootDoc, VisibleCallerName);
            try
            {
                if (featPatt == null)
                {
                    //CREATE FEATURE BASED
                    featPatt = compDef.OccurrencePatterns.AddFeatureBasedPattern(parentComps, (PartFeature)feat);
                    SetName(featPatt, patternName);
                }
                else
                {
                    //MODIFY FEATURE BASED PATTERN
                    if (!global::iLogic.CadObjectsEquivalence.ObjectCollectionsAreEqual(featPatt.ParentComponents, parentComps))
                    {
                        featPatt.ParentComponents = parentComps;
                    }
                    if (featPatt.FeaturePattern != feat)
                    {
                        featPatt.FeaturePattern = feat;
                    }
                }
                _managedAssembly.AssemblyManager.AddedPattern(featPatt);
            }
            catch
            {
                TransactionUtil.AbortTxn(ref txn);
                throw;
            }
            finally
            {
                TransactionUtil.EndTxn(ref txn);
            }

            return new ManagedPattern(featPatt);
        }

        /// <summary>
        /// Resolves the parent description into an ObjectCollection, checking in order: Name, then
        /// Occurrence, then Pattern, then Items. The first one set decides the result. If none is
        /// set, the collection comes back empty.
        /// </summary>
        private ObjectCollection GetParentComponents(ComponentOrPattern parentComponents, OccurrencePattern thisPattern)
        {
            ObjectCollection parentComps = _thisApp.TransientObjects.CreateObjectCollection();

            if (!string.IsNullOrEmpty(parentComponents.Name))
            {
                // A name is tried first as a component occurrence and then as a pattern of the
                // same name, so an occurrence wins when both exist and are usable.
                ComponentOccurrence occ = CadAssemblyUtil.FindComponent(_rootDoc, parentComponents.Name);
                if (occ != null && IsOccurrenceUsableAsParentComponent(occ, thisPattern))
                {
                    parentComps.Add(occ);
                    return parentComps;
                }
                OccurrencePattern occPatt = CadAssemblyUtil.FindComponentPattern(_rootDoc, parentComponents.Name);
                if (occPatt != null && IsPatternUsableAsParentComponent(occPatt, thisPattern))
                {
                    parentComps.Add(occPatt);
                    return parentComps;
                }
                // Reached when the name matches nothing, or matches only items that cannot be used
                // as parents of this pattern.
                throw new System.ArgumentException(
                    string.Format(CultureInfo.CurrentCulture,
                    Resources.ExceptionMsgs.UsableComponentNotFound,
                    VisibleCallerName, parentComponents.Name));
            }

            else if (parentComponents.Occurrence != null)
            {
                if (IsOccurrenceUsableAsParentComponent(parentComponents.Occurrence.Occurrence, thisPattern))
                {
                    parentComps.Add(parentComponents.Occurrence.Occurrence);
                }
                else
                {
                    throw new System.ArgumentException(
                        string.Format(CultureInfo.CurrentCulture,
                        Resources.ExceptionMsgs.ParentComponentUsedInAnotherPattern,
                        VisibleCallerName, parentComponents.Name));
                }
            }

            else if (parentComponents.Pattern != null)
            {
                if (IsPatternUsableAsParentComponent(parentComponents.Pattern.Pattern, thisPattern))
                {
                    parentComps.Add(parentComponents.Pattern.Pattern);
                }
                else
                {
                    throw new System.ArgumentException(
                        string.Format(CultureInfo.CurrentCulture,
                        Resources.ExceptionMsgs.ParentComponentUsedInAnotherPattern,
                        VisibleCallerName, parentComponents.Name));
                }
            }

            else if (parentComponents.Items != null)
            {
                // Each item is resolved recursively and must yield a collection of one element.
                // Inventor collections are 1-based, so [1] is that element.
                foreach (ComponentOrPattern item in parentComponents.Items)
                {
                    ObjectCollection itemParent = GetParentComponents(item, thisPattern);

                    //The list should contain only one element
                    parentComps.Add(itemParent[1]);
                }
            }

            return parentComps;
        }

        /// <summary>
        /// An occurrence that is not a pattern element is always usable. A pattern element is
        /// usable only as an element of the pattern being modified, so it is rejected when a
        /// pattern is being created (parent null).
        /// </summary>
        private bool IsOccurrenceUsableAsParentComponent(ComponentOccurrence occ, OccurrencePattern parent)
        {

            if (occ.IsPatternElement)
            {
                if (parent == null || occ.PatternElement?.Parent != parent)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Same rule as for occurrences, plus a top-level pattern cannot be used as a parent of
        /// itself.
        /// </summary>
        private bool IsPatternUsableAsParentComponent(OccurrencePattern patt, OccurrencePattern parent)
        {
            if (patt.IsPatternElement)
            {
                if (parent == null || patt.PatternElement?.Parent != parent)
                {
                    return false;
                }
            }
            else if (patt == parent)
            {
                return false;
            }

            return true;
        }

        private void SetName(OccurrencePattern occPatt, string patternName)
        {
            // The comparison ignores case, so a pattern named "Bolts" is not renamed to "bolts".
            if (occPatt != null && !string.Equals(occPatt.Name, patternName, StringComparison.OrdinalIgnoreCase))
            {
                occPatt.Name = patternName;
            }
        }

        public ManagedPattern this[string patternName]
        {
            get
            {
                // Unlike the Add methods, the lookup does not check the pattern's kind, and
                // CurrentFunctionName is not changed.
                OccurrencePattern occPatt = CadAssemblyUtil.FindComponentPattern(_rootDoc, patternName, false);
                if (occPatt != null)
                {
                    return new ManagedPattern(occPatt);
                }

                throw new System.ArgumentException(
                    string.Format(CultureInfo.CurrentCulture,
                    Resources.ExceptionMsgs.OccurrencePatternNotFound,
                    _rootDoc.DisplayName, patternName));
            }
        }

        public void Delete(string pattName)
        {
            CurrentFunctionName = "Delete";

            // A blank name, or a name that matches no pattern, returns silently without opening a
            // transaction.
            if (string.IsNullOrWhiteSpace(pattName))
                return;

            OccurrencePattern occPatt =
                CadAssemblyUtil.FindComponentPattern(_rootDoc, pattName, isNameStrict: true);
            if (occPatt == null)
                return;

            var txn = TransactionUtil.StartTxn(_rootDoc, VisibleCallerName);
            try
            {
                // The assembly manager is told of the removal before the pattern is deleted,
                // inside the same transaction, so a failure in either step aborts both.
                _managedAssembly.AssemblyManager.RemovedPattern(occPatt);
                occPatt.Delete();
            }
            catch
            {
                TransactionUtil.AbortTxn(ref txn);
                throw;
            }
            finally
            {
                TransactionUtil.EndTxn(ref txn);
            }
        }
    }

}
