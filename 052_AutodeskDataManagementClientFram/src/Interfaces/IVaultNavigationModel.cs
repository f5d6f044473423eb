/*
 * Declares the model behind a browser control and its navigation view. It covers a current Parent
 * with its Content and NavigationPath, focus, selection, and moving back or up. Views learn of
 * changes through events rather than return values. As IProgressiveLoadingVaultNavigationModel
 * describes, ContentLoaded marks the initial load and ContentAdded reports content added later.
 */
using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using System;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces
{
    /// <summary>
    /// Implements the traversal and content management infrastructure for a browser control,
    /// as well as its navigation view.
    /// </summary>
    public interface IVaultNavigationModel
    {
        event System.EventHandler ParentChanged;
        event System.EventHandler ContentLoaded;
        event System.EventHandler NavigationPathLoaded;
        event System.EventHandler<EntitiesEventArgs> ContentAdded;
        event System.EventHandler<EntitiesEventArgs> ContentRemoved;
        event System.EventHandler<EntitiesEventArgs> ContentUpdated;
        event System.EventHandler<FocusChangedEventArgs> FocusedContentChanged;
        event System.EventHandler<SelectionChangedEventArgs> SelectedContentChanged;
        event System.EventHandler<ExceptionEventArgs> Exception;

        IEntity Parent { get; }
        IEnumerable<IEntity> Content { get; }
        IEnumerable<IEntity> NavigationPath { get; }
        bool CanNavigate(IEntity parent);
        /// <summary>
        /// The context sets the history: DrillDown keeps the back and forward stacks, NewContext
        /// clears them, and MoveUp goes to the parent.
        /// </summary>
        void Navigate(IEntity parent, NavigationContext context);
        /// <summary>
        /// This overload receives the content from the caller instead of loading it.
        /// </summary>
        void Navigate(IEntity parent, IEnumerable<IEntity> content, NavigationContext context);
        bool CanMoveBack { get; }
        void MoveBack();
        bool CanMoveUp { get; }
        void MoveUp();
        void SetFocusedContent(object sender, IEntity entity);
        void SetSelectedContent(object sender, IEnumerable<IEntity> entities);
        IEntity FocusedContent { get; }
        IEnumerable<IEntity> SelectedContent { get; }
        void Reload();
        IEqualityComparer<IEntity> EqualityComparer { get; }
    }
}
