/*
 * Presents a copy-design model's references as a flat list of ReferenceEntity items, one per
 * distinct child, for a navigation view that cannot navigate. The constructor loads the first
 * content and then subscribes to the model's events. Change events compare the held set with the
 * model's current references and raise ContentAdded, ContentRemoved and ContentUpdated.
 * BeginEvents and EndEvents bracket a batch: the selection is saved at the start, additions and
 * removals are recorded during the batch, and at the end the selection is rebuilt. Navigation
 * members return null or false, do nothing, or throw NotSupportedException.
 */
using System;

using System.Collections.Generic;
using System.Linq;

using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Models;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;


namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Models {
    internal class CopyDesignFlatViewModel : IVaultNavigationModel {

        #region IVaultNavigationModel Events
        public event System.EventHandler ParentChanged;
        public event EventHandler ContentLoaded;
        /// <summary>
        /// The add and remove accessors are empty, so handlers attached here are discarded and this
        /// event never fires; Exception below works the same way.
        /// </summary>
        public event EventHandler NavigationPathLoaded {
            add { }
            remove { }
        }


        public event System.EventHandler<EntitiesEventArgs> ContentAdded;
        public event System.EventHandler<EntitiesEventArgs> ContentRemoved;
        public event System.EventHandler<EntitiesEventArgs> ContentUpdated;


        public event System.EventHandler<FocusChangedEventArgs> FocusedContentChanged;
        public event System.EventHandler<SelectionChangedEventArgs> SelectedContentChanged;
        public event System.EventHandler<ExceptionEventArgs> Exception {
            add { }
            remove { }
        }
        #endregion


        #region IVaultNavigationModel Properties

        /// <summary>
        /// Returns a new list on each call, so callers can iterate it while the underlying set
        /// changes.
        /// </summary>
        public IEnumerable<IEntity> Content {
            get {
                if (m_content != null)
                    return m_content.ToList();
                return null;
            }
        }


        #endregion

        #region IVaultNavigationModel Methods


        /// <summary>
        /// The focus is kept only when the entity is found in the current content; otherwise it is
        /// cleared to null. FocusedContentChanged is raised in both cases.
        /// </summary>
        public void SetFocusedContent(object sender, IEntity entity) {
            if (m_content.Contains(entity)) {
                m_focusedEntity = entity;
            } else {
                m_focusedEntity = null;

            }

            if (FocusedContentChanged != null) {
                FocusedContentChanged(this, new FocusChangedEventArgs(sender, m_focusedEntity));
            }
        }


        /// <summary>
        /// Replaces the whole selection, then trims it to entities present in content. For example,
        /// passing {A, X} when only A is in content leaves {A}. The event carries a copy of the
        /// trimmed set.
        /// </summary>
        public void SetSelectedContent(object sender, IEnumerable<IEntity> entities) {
            m_selectedEntities.Clear();
            m_selectedEntities.UnionWith(entities);
            m_selectedEntities.IntersectWith(m_content);

            if (SelectedContentChanged != null) {
                SelectedContentChanged(this, new SelectionChangedEventArgs(sender,
                                                                           m_selectedEntities.ToList()));
            }
        }


        public void FocusAddedContent(object sender, IEntity entity) {
            // Picks the last content entry whose BaseEntity equals the given entity, or null when
            // none matches; the event is raised even when the result is null.
            m_focusedEntity = m_content.Where(x => x.BaseEntity.Equals(entity)).LastOrDefault();
            FocusedContentChanged?.Invoke(this, new FocusChangedEventArgs(sender, m_focusedEntity));
        }


        public IEntity FocusedContent {
            get { return m_focusedEntity; }
        }

        public IEnumerable<IEntity> SelectedContent {
            get { return m_selectedEntities.ToList(); }
        }


        public void Reload() {
            // Rebuilds the content from scratch through SetContent, which raises ParentChanged and
            // ContentLoaded rather than per-item add and remove events.
            SetContent(ModelFilteredReferences);

        }
        #endregion


        public IEqualityComparer<IEntity> EqualityComparer {
            get { return null; }
        }




        IEntity IVaultNavigationModel.Parent {
            get { return null; }
        }


        IEnumerable<IEntity> IVaultNavigationModel.NavigationPath {
            get { return null; }
        }

        bool IVaultNavigationModel.CanNavigate(IEntity parent) {
            return false;
        }

        void IVaultNavigationModel.Navigate(IEntity parent, NavigationContext context) {
            throw new NotSupportedException();
        }

        void IVaultNavigationModel.Navigate(IEntity parent, IEnumerable<IEntity> content, NavigationContext context) {
            throw new NotSupportedException();
        }

        bool IVaultNavigationModel.CanMoveBack {
            get { return false; }
        }

        void IVaultNavigationModel.MoveBack() {

        }

        bool IVaultNavigationModel.CanMoveUp {
            get { return false; }
        }

        void IVaultNavigationModel.MoveUp() {
        }

        #region Private Methods
        private readonly Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection m_conn;
        private CopyDesignModel m_model;
        /// <summary>
        /// The displayed entries, holding at most one entry per child, as AddContent enforces.
        /// </summary>
        private HashSet<ReferenceEntity> m_content;
        private IEntity m_focusedEntity;
        private HashSet<IEntity> m_selectedEntities;
        /// <summary>
        /// Snapshot of the selection taken at BeginEvents, used by EndEvents to restore the
        /// selection after a batch.
        /// </summary>
        private HashSet<IEntity> m_lastSelectedEntities = new HashSet<IEntity>();

        /// <summary>
        /// These two lists collect the entries added and removed between BeginEvents and EndEvents.
        /// BeginEvents clears them; the initial load in the constructor also appends to the added
        /// list.
        /// </summary>
        private List<ReferenceEntity> m_referencesAdded = new List<ReferenceEntity>();
        private List<ReferenceEntity> m_referencesRemoved = new List<ReferenceEntity>();

        public CopyDesignFlatViewModel(Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection conn, CopyDesignModel model) {
            m_conn = conn;
            m_model = model;
            m_content = new HashSet<ReferenceEntity>();
            m_selectedEntities = new HashSet<IEntity>();

            // Content is filled before any model handler is attached, so model events cannot act
            // on an empty set during construction.
            AddContent(ModelFilteredReferences);
            m_model.Reset += new EventHandler(model_ReferencesReset);
            m_model.ReferencesAndDefinitionsChanged += new EventHandler<ReferencesAndDefinitionChangesEventArgs>(model_ReferencesAndDefinitionsChanged);
            m_model.DefinitionsNameChanged += new EventHandler<CopyDesignDefinitionsEventArgs>(model_PropertyChanged);
            m_model.DefinitionsDestinationFolderChanged += new EventHandler<CopyDesignDefinitionsEventArgs>(model_PropertyChanged);
            m_model.ActionCompleted += new EventHandler<CopyDesignDefinitionsEventArgs>(model_PropertyChanged);

            m_model.BeginEvents += new EventHandler(model_BeginEvents);
            m_model.EndEvents += new EventHandler(model_EndEvents);

        }

        private IEnumerable<ReferenceEntity> ModelFilteredReferences {
            get {
                // Groups the model's references by child and keeps the first of each group. For
                // example, P1→C and P2→C become a single entry built from P1→C. The query is lazy
                // and is re-evaluated on each enumeration.
                return m_model.AllReferences.GroupBy(x => x.Child).Select(x => x.First()).Select(x => new ReferenceEntity(x));
            }
        }

        private void SetContent(IEnumerable<IEntity> entities) {

            // m_content is assigned in the constructor and never set to null afterwards, so in
            // practice ParentChanged is raised before every reload.
            if (m_content != null) {
                if (ParentChanged != null) {
                    ParentChanged(this, new EventArgs());
                }
            }

            m_content.Clear();

            // Items that are not ReferenceEntity are dropped by OfType.
            m_content.UnionWith(entities == null ? null : entities.OfType<ReferenceEntity>());

            if (ContentLoaded != null)
                ContentLoaded(this, new EventArgs());
        }
        /// <summary>
        /// Skips entries whose child is already shown and keeps only the first entry per child
        /// within the input. For example, if content holds child C and the input is P2→C, P3→D,
        /// P4→D, only P3→D is added. ContentAdded is raised even when nothing new was added.
        /// </summary>
        private void AddContent(IEnumerable<ReferenceEntity> entities) {
            if (entities == null || !entities.Any()) {
                return;
            }

            var definitions = m_content.Select(x => x.Reference.Child).ToArray();
            var newContent = entities.Where(x => !definitions.Contains(x.Reference.Child))
                                    .GroupBy(x => x.Reference.Child)
                                    .Select(x => x.First()).ToArray();
            m_content.UnionWith(newContent);

            m_referencesAdded.AddRange(newContent);

            if (ContentAdded != null) {
                ContentAdded(this, new EntitiesEventArgs(newContent));
            }
        }
        private void RemoveContent(IEnumerable<ReferenceEntity> entities) {
            if (entities == null || !entities.Any()) {
                return;
            }

            m_content.ExceptWith(entities);
            // The removed items are recorded for EndEvents. They and the event arguments contain
            // everything passed in, whether or not it was present in content.
            m_referencesRemoved.AddRange(entities);

            if (ContentRemoved != null) {
                ContentRemoved(this, new EntitiesEventArgs(entities));
            }
        }

        private void model_ReferencesReset(object sender, EventArgs e) {
            this.Reload();
        }

        private void model_BeginEvents(object sender, EventArgs e) {
            // Saves the current selection and clears the batch records, so EndEvents only sees
            // changes made during this batch.
            m_lastSelectedEntities.Clear();
            m_lastSelectedEntities.UnionWith(m_selectedEntities);
            m_referencesAdded.Clear();
            m_referencesRemoved.Clear();
        }
        private void model_EndEvents(object sender, EventArgs e) {
            // For each previously selected entry: keep it if it is still in content. If it was
            // removed during the batch, select instead the first added entry with the same
            // OriginalChild. Otherwise it is dropped. SetSelectedContent then raises
            // SelectedContentChanged even when the selection did not change.
            var newSelection = new HashSet<IEntity>();
            foreach (ReferenceEntity selectedEntities in m_lastSelectedEntities) {
                if (m_content.Contains(selectedEntities)) {
                    newSelection.Add(selectedEntities);
                } else {
                    foreach (var item in m_referencesRemoved) {
                        if (selectedEntities.Equals(item)) {
                            var replacementEntity = m_referencesAdded.Where(x => (x.Reference.OriginalChild == selectedEntities.Reference.OriginalChild)).FirstOrDefault();
                            if (replacementEntity != null) {
                                newSelection.Add(replacementEntity);
                                break;
                            }
                        }
                    }
                }
            }

            SetSelectedContent(this, newSelection);
        }

        private void model_ReferencesAndDefinitionsChanged(object sender, ReferencesAndDefinitionChangesEventArgs e) {
            // Removals are computed and applied before additions. This way AddContent's check for
            // an existing child does not block a replacement for a reference that has just been
            // removed. A new reference whose child is still shown through another parent is not
            // added.
            var newReferences = ModelFilteredReferences.ToArray();
            var removedReferences = m_content.Except(newReferences).ToArray();
            RemoveContent(removedReferences);

            var addedReferences = newReferences.Except(m_content).ToArray();
            AddContent(addedReferences);

            // Modified references and definitions are reported only as updates, after the add and
            // remove pass.
            if (e.ReferencesModified.Any()) {
                UpdateContent(e.ReferencesModified);
            }

            if (e.DefinitionsModified.Any()) {
                processModifiedDefinitions(e.DefinitionsModified);
            }
        }


        private void UpdateContent(IEnumerable<ReferencesAndDefinitionChangesEventArgs.ModifiedReference> modifiedReferences) {
            // Each modified reference is wrapped in a new ReferenceEntity and reported without
            // checking whether it is in content, unlike getRelatedEntites.
            var updatedEntities = modifiedReferences.Select(x => new ReferenceEntity(x.Reference));

            if (ContentUpdated != null) {
                ContentUpdated(this, new EntitiesEventArgs(updatedEntities));
            }
        }

        private void processModifiedDefinitions(IEnumerable<CopyDesignEntityDefinition> modifiedDefs) {
            // Gathers an entity for every reference whose child uses a modified definition. It
            // does not filter by content and raises the event only when something was found.
            var affectedEntities = new HashSet<IEntity>();
            foreach (var def in modifiedDefs) {
                foreach (var reference in m_model.GetReferencesWithChildDefinition(def)) {
                    var item = new ReferenceEntity(reference);
                    affectedEntities.Add(item);
                }
            }

            if (affectedEntities.Any()  && ContentUpdated != null) {
                ContentUpdated(this,
                               new EntitiesEventArgs(affectedEntities));
            }
        }

        private void model_PropertyChanged(object sender, CopyDesignDefinitionsEventArgs e) {
            // Returns early when nobody listens, which avoids querying the model. When there are
            // listeners, the event is raised even if no related entity is in content.
            if (ContentUpdated == null)
                return;

            var args = new EntitiesEventArgs(getRelatedEntites(e.Definitions));
            ContentUpdated(this, args);
        }




        /// <summary>
        /// Keeps only references present in content. Because content holds one entry per child,
        /// other references to the same child are left out.
        /// </summary>
        private IEnumerable<IEntity> getRelatedEntites(IEnumerable<CopyDesignEntityDefinition> defs) {
            var relatedEntities = new HashSet<IEntity>();

            foreach (var def in defs) {
                foreach (var reference in m_model.GetReferencesWithChildDefinition(def)) {
                    var item = new ReferenceEntity(reference);
                    if (m_content.Contains(item)) {
                        relatedEntities.Add(item);
                    }
                }
            }

            return relatedEntities;
        }
        #endregion

    }
}
