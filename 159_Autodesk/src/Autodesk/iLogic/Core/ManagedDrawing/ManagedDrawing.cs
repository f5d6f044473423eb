using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Runtime;
using Inventor;
using System;
using System.Globalization;
using iLogic;
using System.Reflection;
using EntityNameStorage = iLogic.EntityNameStorage;

namespace Autodesk.iLogic.Core.ManagedDrawing
{
    /// <summary>
    /// Wraps a drawing document for rules, adding named-entity management and groups on top of a
    /// CadDrawing that holds the shared sheet and model access.
    /// </summary>
    internal class ManagedDrawing : IManagedDrawing, IManagedItem<DrawingDocument>, ICadDrawing
    {
        readonly Document _doc = null;
        readonly DrawingDocument _drawingDoc = null;
        readonly InventorServer _server = null;
        readonly CadDrawing _cadDrawing;
        readonly string _ruleInternalName;

        readonly NamedEntitiesImplementation _namedEntities = null;

        readonly ManagedSheets _sheets;
        IGeometry m_geometry = null;

        DrawingManager _drawingManager;

        internal ManagedDrawing(Document doc, InventorServer server, string ruleInternalName)
        {
            _doc = doc;
            // Null when the document is not a drawing; then the named entities and sheets stay
            // null and only the CadDrawing-backed members are usable.
            _drawingDoc = _doc as DrawingDocument;
            _server = server;
            _ruleInternalName = ruleInternalName;

            _cadDrawing = new CadDrawing(doc, server);

            if (_drawingDoc != null)
            {
                _namedEntities = new NamedEntitiesImplementation(doc);
                _sheets = new ManagedSheets(_drawingDoc.Sheets, this);
                // Runs on every construction, so each wrapper opens its own transaction to purge
                // names whose entities no longer exist.
                CleanDeletedNames();
            }
        }

        public IManagedSheets Sheets { get { return _sheets; } }
        public IManagedSheet get_Sheet(string sheetName)
        {
            _cadDrawing.DocumentCheck();
            return _sheets.ItemByName(sheetName);
        }

        string IManagedItem<DrawingDocument>.Name { get { return _drawingDoc.DisplayName; } }
        public DrawingDocument NativeEntity { get { return _drawingDoc; } }

        // Read-only property.
        internal NamedEntities NamedEntities { get { return _namedEntities; } }

        /// <summary>
        /// Fixed tolerance; nothing in this class reads it.
        /// </summary>
        internal double PositionTolerance { get { return 0.01; } }

        // Adds a named entity to the drawing and manages it. An exception is thrown if the name is empty or the factory function does not return an object.
        public IManagedEntity AddManagedEntity(string name, Func<object> factoryFunction) { return AddManagedEntity(name, null, factoryFunction); }
        /// <summary>
        /// The edit function keeps an existing entity only when it is this same object, so adding
        /// an entity under its current name is an update rather than a delete and recreate.
        /// </summary>
        public IManagedEntity AddManagedEntity(string name, object entity) { return AddManagedEntity(name, (existingEnt) => { return existingEnt == entity; }, () => { return entity; }); }
        public IManagedEntity AddManagedEntity(string name, Func<object, bool> editFunction, Func<object> factoryFunction)
        {
            _cadDrawing.DocumentCheck();

            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentException(Resources.DrawingExceptionMessages.NoEntityNameToAddManagedEntity);
            // Recorded so the transaction below is labelled with the caller, for example
            // "ThisDrawing.AddManagedEntity".
            CurrentFunctionName = MethodInfo.GetCurrentMethod().Name;

            EntityNameStorage.EntityNameUtil nameUtil = new EntityNameStorage.EntityNameUtil(_doc);

            dynamic existingEnt = nameUtil.FindEntity(name);

            // Check for duplicate managed items.
            this.DrawingManager.CheckDuplicateItemManage(existingEnt, name);

            // Start a transaction.
            Inventor.Transaction txn = TransactionUtil.StartTxn(_doc, VisibleCallerName, false);

            object nativeEntity = null;
            try
            {
                bool isUpdate = false;

                // Check for an existing managed entity
                if (existingEnt != null)
                {
                    // Keep the existing entity if the edit function accepts it; otherwise delete it.
                    if (editFunction != null && editFunction(existingEnt))
                        isUpdate = true;
                    else
                        this.DeleteManagedEntity(existingEnt, name);
                }

                // On an update the kept entity is returned; otherwise this is replaced below by
                // the new one.
                nativeEntity = existingEnt;

                // Create a new entity unless the existing one was kept.
                if (!isUpdate)
                {
                    // Create an entity to represent this thing.
                    object newEnt = factoryFunction();
                    // The old entity may already be deleted at this point; the catch aborts the
                    // transaction, which rolls that delete back too.
                    if (newEnt == null)
                        throw new System.InvalidOperationException(string.Format(Resources.DrawingExceptionMessages.FactoryFunctionReturnedNoObject0, name));

                    // Name the new entity
                    nameUtil.NameEntity(newEnt, name);
                    nativeEntity = newEnt;
                }

                // Add the managed item.
                this.DrawingManager.AddedItem(nativeEntity, name);
            }
            catch
            {
                // Roll back on error
                TransactionUtil.AbortTxn(ref txn);
                // The abort runs before the finally block, so EndTxn receives the transaction as
                // AbortTxn left it through the ref.
                throw;
            }
            finally
            {
                // Always close the transaction.
                TransactionUtil.EndTxn(ref txn, true);
            }

            // Construct wrapper.
            return new ManagedEntity(name, nativeEntity);
        }

        // Deletes a named entity and stops managing it in drawings
        public void DeleteManagedEntity(string entityName)
        {
            // No document check and no transaction here, unlike AddManagedEntity; an unknown name
            // does nothing.
            EntityNameStorage.EntityNameUtil nameUtil = new EntityNameStorage.EntityNameUtil(_doc);

            dynamic existingEnt = nameUtil.FindEntity(entityName);
            if (existingEnt != null)
            {
                // Detach stuff added by manage
                this.DeleteManagedEntity(existingEnt, entityName);
            }
        }

        public IGeometry Geometry
        {
            get
            {
                // Created on first use and then reused by every later caller.
                if (m_geometry == null)
                    m_geometry = new Runtime.Geometry(_doc, (InventorServerObject)_server);
                return m_geometry;
            }
        }

        // Begins management of a group to update it from usage of the Manage function.
        // ExceptionMsg ManageNotNested
        // ExceptionMsg ManageNameEmpty
        // ExceptionMsg ManageNameDuplicate
        public void BeginManage(string groupName = "")
        {
            _cadDrawing.DocumentCheck();

            // Ensure no nesting.
            if (this.DrawingManager.IsManageActive)
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionMsgs.ManageNotNested));

            // Ensure a valid group name.
            if (groupName == null)
                groupName = string.Empty;
            else
                groupName = groupName.Trim();
            // External rules have no internal name, so they must give a group name; other rules
            // may leave it empty.
            if (this.IsExternalRule && groupName == string.Empty)
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionMsgs.ManageNameEmpty));

            // Ensure unique group name.
            if (this.DrawingManager.IsUniqueManageGroupName(groupName))
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionMsgs.ManageNameDuplicate, groupName));

            // Set the flag to start a manage.
            this.DrawingManager.BeginManage(groupName);
        }

        // Terminates management of a group, which must be begun with BeginManage.
        // ExceptionMsg ManageMissingBegin
        // ExceptionMsg ManageNameInconsistency
        public void EndManage(string groupName = "")
        {
            _cadDrawing.DocumentCheck();

            // Ensure that a corresponding BeginManage has occurred.
            if (!this.DrawingManager.IsManageActive)
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionMsgs.ManageMissingBegin, groupName));

            // Ensure a valid group name.
            if (groupName == null)
                groupName = string.Empty;
            else
                groupName = groupName.Trim();
            // An empty name ends whatever group is active; a non-empty one must match it, ignoring
            // case.
            if ((string.Empty != groupName) && (!string.Equals(groupName, this.DrawingManager.ActiveManageGroupName, StringComparison.OrdinalIgnoreCase)))
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionMsgs.ManageNameInconsistency, groupName, this.DrawingManager.ActiveManageGroupName));

            // Clear the flag to end the manage.
            this.DrawingManager.EndManage();
        }

        #region ICadDrawing members
        public IManagedSheet ActiveSheet
        {
            get
            {
                _cadDrawing.DocumentCheck();
                // The native active sheet is mapped to its managed wrapper through the sheet
                // collection.
                return _sheets.ManagedItem(_drawingDoc.ActiveSheet);
            }
        }

        internal CadDrawing CadDrawing { get { return _cadDrawing; } }
        ICadDrawingSheet ICadDrawing.ActiveSheet { get { return _cadDrawing.ActiveSheet; ; } }

        public string ResourceFileName { get { return _cadDrawing.ResourceFileName; } set { _cadDrawing.ResourceFileName = value; } }

        public bool KeepExtraResources { get { return _cadDrawing.KeepExtraResources; } set { _cadDrawing.KeepExtraResources = value; } }

        public DrawingDocument Document { get { return _drawingDoc; } }
        public Document ModelDocument { get { return _cadDrawing.ModelDocument; } }
        public Document ModelFactoryDocument { get { return _cadDrawing.ModelFactoryDocument; } }

        ICadDrawingSheet ICadDrawing.get_Sheet(string sheetName) { return _cadDrawing.get_Sheet(sheetName); }
        #endregion

        internal static string ThisObjectName { get { return "ThisDrawing"; } }

        // Name of the object and function that called the visibly reported operation
        internal string VisibleCallerName { get { return ThisObjectName + "." + CurrentFunctionName; } }

        // Track the current called function name
        internal string CurrentFunctionName { get; set; }

        // Drawing manager.
        internal DrawingManager DrawingManager
        {
            get
            {
                // Created lazily, so a document check or argument check can fail before any
                // manager exists.
                if (_drawingManager == null)
                    _drawingManager = new DrawingManager(_ruleInternalName, _doc);
                return _drawingManager;
            }
        }

        bool IsExternalRule
        {
            get
            {
                // A null internal name marks an external rule.
                return (_ruleInternalName == null);
            }
        }

        internal bool IsValid
        {
            get
            {
                try
                {
                    // Reading Open can throw for a closed or released COM document, and that case
                    // also counts as invalid.
                    return (_drawingDoc != null) && _drawingDoc.Open;
                }
                catch { return false; }
            }
        }

        internal void CleanManagedItems()
        {
            // Start a transaction so all changes roll back if this fails.
            Inventor.Transaction txn = TransactionUtil.StartTxn((Inventor.Document)Document, Resources.TransactionNames.ManagedDrawingCleanManagedItems, false);

            try
            {
                this.DrawingManager.CleanManagedItems(_drawingDoc);
            }
            catch
            {
                // Roll back on error
                TransactionUtil.AbortTxn(ref txn);
                throw;
            }
            finally
            {
                // Always close the transaction.
                TransactionUtil.EndTxn(ref txn, true);
            }
        }

        /// <summary>
        /// Attributes and the name are removed before Delete; if Delete fails, those removals stand
        /// unless a surrounding transaction is aborted.
        /// </summary>
        internal void DeleteManagedEntity(dynamic existingEnt, string name)
        {
            // Detach Managed Components info from the entity
            ManagedComponentsUtil.DeleteManageAttributes(existingEnt);

            // Remove the name
            _namedEntities.DeleteName(existingEnt);

            try
            {
                ((dynamic)existingEnt).Delete();
            }
            catch
            {
                // Any failure from the native Delete becomes this exception, with the entity name
                // and without the original exception.
                throw new System.InvalidOperationException(string.Format(Resources.DrawingExceptionMessages.CannotDeleteNamedEntity0, name));
            }
        }

        #region Private methods
        // Removes the names of deleted entities.
        private void CleanDeletedNames()
        {
            // One transaction covers both purges, so if either fails both are rolled back.
            Transaction txn = (Transaction)TransactionUtil.StartTxn((Inventor.Document)Document, TransactionUtil.MethodTransactionName(
                                this, System.Reflection.MethodBase.GetCurrentMethod().Name), false);

            try
            {
                // Remove bogus names.
                var list = new EntityNameStorage.EntityNameListAttributeSet(_doc, null, null);
                list.PurgeAllLeakedNames();

                // Remove managed components bogus names.
                ManagedComponentsUtil.PurgeAllLeakedNames(_doc);
            }
            catch
            {
                TransactionUtil.AbortTxn(ref txn);
                throw;
            }
            finally
            {
                TransactionUtil.EndTxn(ref txn, true);
            }
        }
        #endregion
    }
}
