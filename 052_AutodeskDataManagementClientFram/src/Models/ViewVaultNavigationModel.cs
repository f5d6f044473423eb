using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Models
{
    /// <summary>
    /// This is a legacy implementation of the vault navigation model
    /// which is used to support the older <see cref="ViewVaultBrowser"/> control.
    /// </summary>
    public class ViewVaultNavigationModel : IVaultNavigationModel
    {
        /// <summary>
        /// Holds the listed entities. Selection is trimmed to this set, and focus is set only to a
        /// member of it. Both sets use the same comparer, so Contains and IntersectWith match
        /// entities the same way.
        /// </summary>
        HashSet<IEntity> m_content;
        IEntity m_focusedEntity;
        HashSet<IEntity> m_selectedEntities;

        /// <summary>
        /// Construct a new view vault navigation model with the given entity comparer.
        /// </summary>
        /// <param name="equalityComparer">
        /// A custom equality comparer to use when comparing entities.
        /// </param>
        public ViewVaultNavigationModel(
            IEqualityComparer<IEntity> equalityComparer = null)
        {
            // With no comparer given, both sets fall back to the default equality of IEntity.
            if (equalityComparer != null)
            {
                m_content = new HashSet<IEntity>(equalityComparer);
                m_selectedEntities = new HashSet<IEntity>(equalityComparer);
            }
            else
            {
                m_content = new HashSet<IEntity>();
                m_selectedEntities = new HashSet<IEntity>();
            }
        }

        /// <summary>
        /// Set the content of the model to empty and fire the <see cref="ParentChanged"/> event.
        /// </summary>
        public void SetContentLoading()
        {
            // Only the listed content is cleared. Selection and focus keep their entities until
            // they are set again.
            m_content.Clear();

            if (ParentChanged != null)
            {
                ParentChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Set the content of the model.
        /// </summary>
        /// <param name="entities">
        /// The entities which represent the new content of the model.
        /// </param>
        public void SetContent(IEnumerable<IEntity> entities)
        {
            if (m_content != null)
            {
                // ParentChanged is raised before the content is replaced, so handlers reading
                // Content still see the old list.
                if (ParentChanged != null)
                {
                    ParentChanged(this, EventArgs.Empty);
                }

                m_content.Clear();
                // Entities that are equal under the comparer collapse into one entry.
                m_content.UnionWith(entities);
            }

            if (ContentLoaded != null)
            {
                ContentLoaded(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Add a range of entities to the content model.
        /// </summary>
        /// <param name="entities">The entities to add.</param>
        public void AddContent(IEnumerable<IEntity> entities)
        {
            m_content.UnionWith(entities);

            if (ContentAdded != null)
            {
                // The event carries the entities as passed, including any that were already
                // present.
                ContentAdded(this, new EntitiesEventArgs(entities));
            }
        }

        /// <summary>
        /// Remove a range of entities from the content model.
        /// </summary>
        /// <param name="entities">The entities to remove.</param>
        public void RemoveContent(IEnumerable<IEntity> entities)
        {
            m_content.ExceptWith(entities);

            if (ContentRemoved != null)
            {
                // The event carries the entities as passed, including any that were not present.
                ContentRemoved(this, new EntitiesEventArgs(entities));
            }
        }

        /// <summary>
        /// Update a range of entities in the content model.
        /// </summary>
        /// <param name="entities">The entities to update.</param>
        public void UpdateContent(IEnumerable<IEntity> entities)
        {
            // Only entities already in the content are reported. Unknown ones are skipped, but
            // still refresh selection and focus.
            List<IEntity> updated = new List<IEntity>();

            foreach (IEntity entity in entities)
            {
                if (m_content.Contains(entity))
                {
                    // HashSet.Add keeps the existing element when an equal one is present.
                    // Removing first makes the new instance replace the stored one.
                    m_content.Remove(entity);
                    m_content.Add(entity);

                    updated.Add(entity);
                }

                if (m_selectedEntities.Contains(entity))
                {
                    m_selectedEntities.Remove(entity);
                    m_selectedEntities.Add(entity);
                }

                // Focus is matched with the content comparer rather than by reference, so an
                // updated instance takes its place.
                if (m_focusedEntity != null
                    && m_content.Comparer.Equals(m_focusedEntity, entity))
                {
                    m_focusedEntity = entity;
                }
            }

            if (ContentUpdated != null)
            {
                ContentUpdated(this, new EntitiesEventArgs(updated));
            }
        }

        #region Content
        /// <summary>
        /// Raised when the parent of the model changes.
        /// </summary>
        public event EventHandler ParentChanged;

        /// <summary>
        /// Raised when the content of the model has been loaded.
        /// </summary>
        public event EventHandler ContentLoaded;

        /// <summary>
        /// Never raised by this model.
        /// </summary>
        public event EventHandler NavigationPathLoaded
        {
            // Handlers are discarded, so subscribing has no effect.
            add { }
            remove { }
        }

        /// <summary>
        /// Raised when entities are added to the content of the model.
        /// </summary>
        public event EventHandler<EntitiesEventArgs> ContentAdded;

        /// <summary>
        /// Raised when entities are removed from the content of the model.
        /// </summary>
        public event EventHandler<EntitiesEventArgs> ContentRemoved;

        /// <summary>
        /// Raised when entities in the content of the model are updated.
        /// </summary>
        public event EventHandler<EntitiesEventArgs> ContentUpdated;

        /// <summary>
        /// The content of the model.
        /// </summary>
        public IEnumerable<IEntity> Content
        {
            // Returns a snapshot, so callers cannot change the model and later edits do not show
            // in it.
            get { return m_content != null ? m_content.ToList() : null; }
        }
        #endregion

        #region Focused Content
        /// <summary>
        /// Handle the focused content changed event.
        /// Triggered when the opened entity is changed in the view browser control.
        /// </summary>
        public event EventHandler<FocusChangedEventArgs> FocusedContentChanged;

        /// <summary>
        /// Sets the focused content that is currently opened in the Vault Browser control. 
        /// This is invoked when the opened entity is changed within the ViewVaultBrowser control.
        /// </summary>
        /// <param name="sender">The sender of the selection change event.</param>
        /// <param name="entity">The object being opened.</param>
        public void SetFocusedContent(object sender, IEntity entity)
        {
            // This check uses reference equality. An equal but distinct instance still goes
            // through and raises the event.
            if (m_focusedEntity == entity)
            {
                return;
            }

            // An entity that is not listed, or null, clears the focus. The event is still raised,
            // with a null entity.
            if (m_content.Contains(entity))
            {
                m_focusedEntity = entity;
            }
            else
            {
                m_focusedEntity = null;
            }

            if (FocusedContentChanged != null)
            {
                FocusedContentChanged(
                    this,
                    new FocusChangedEventArgs(
                        sender,
                        m_focusedEntity));
            }
        }
        #endregion

        #region Selected Content
        /// <summary>
        /// Handle the selected content changed event.
        /// Triggered when the selected rows in the table present in the vault browser control change.
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs> SelectedContentChanged;

        /// <summary>
        /// Sets the selected content that is selected in the ViewVaultBrowser control.
        /// This is invoked when entities are chosen in the flat table of the ViewVaultBrowser control.
        /// </summary>
        /// <param name="sender">The sender of the selection change event.</param>
        /// <param name="entities">The entities being selected.</param>
        public void SetSelectedContent(object sender, IEnumerable<IEntity> entities)
        {
            // The comparison runs before the list is limited to content. Passing unlisted entities
            // can therefore raise the event even when the resulting selection is unchanged.
            if (m_selectedEntities.SetEquals(entities))
            {
                return;
            }

            m_selectedEntities.Clear();
            m_selectedEntities.UnionWith(entities);
            // Entities that are not in the listed content are dropped from the selection.
            m_selectedEntities.IntersectWith(m_content);

            if (SelectedContentChanged != null)
            {
                SelectedContentChanged(
                    this,
                    new SelectionChangedEventArgs(
                        sender,
                        m_selectedEntities.ToList()));
            }
        }

        /// <summary>
        /// Gets the currently focused content.
        /// This is the content that is currently expanded as a tab view.
        /// </summary>
        public IEntity FocusedContent
        {
            get { return m_focusedEntity; }
        }

        /// <summary>
        /// Gets the content that is currently selected in the control.
        /// </summary>
        public IEnumerable<IEntity> SelectedContent
        {
            get { return m_selectedEntities.ToList(); }
        }
        #endregion

        /// <summary>
        /// Handle the exception event.
        /// </summary>
        public event EventHandler<ExceptionEventArgs> Exception
        {
            // Handlers are discarded. This model never reports exceptions through this event.
            add { }
            remove { }
        }

        /// <summary>
        /// Reload the model.
        /// </summary>
        /// <remarks>
        /// This is a legacy method for the UI tier.
        /// </remarks>
        public void Reload()
        {
            if (ContentLoaded != null)
            {
                ContentLoaded(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets the equality comparer this model is using.
        /// </summary>
        public IEqualityComparer<IEntity> EqualityComparer
        {
            get { return m_content.Comparer; }
        }

        #region IVaultNavigationModel
        /// <summary>
        /// This model is a flat list with no parent or path. All navigation members report that
        /// nothing can be done.
        /// </summary>
        IEntity IVaultNavigationModel.Parent
        {
            get { return null; }
        }

        IEnumerable<IEntity> IVaultNavigationModel.NavigationPath
        {
            get { return null; }
        }

        bool IVaultNavigationModel.CanNavigate(IEntity parent)
        {
            return false;
        }

        void IVaultNavigationModel.Navigate(
            IEntity parent,
            NavigationContext context)
        {
            // CanNavigate is always false here, so callers that check it first never reach this.
            throw new NotSupportedException();
        }

        void IVaultNavigationModel.Navigate(
            IEntity parent,
            IEnumerable<IEntity> content,
            NavigationContext context)
        {
            throw new NotSupportedException();
        }

        bool IVaultNavigationModel.CanMoveBack
        {
            get { return false; }
        }

        void IVaultNavigationModel.MoveBack()
        {
        }

        bool IVaultNavigationModel.CanMoveUp
        {
            get { return false; }
        }

        void IVaultNavigationModel.MoveUp()
        {
        }
        #endregion
    }
}
