namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces
{
    /// <summary>
    /// This interface extends on the <see cref="IVaultNavigationModel"/>
    /// interface to provide progressive loading support for navigation views. The
    /// <see cref="IVaultNavigationModel"/> interface provides for initial and consistent
    /// loading of browser content. This interface provides support for
    /// incrementally loading additional browser content after the
    /// <see cref="IVaultNavigationModel.ContentLoaded"/> event has been raised.
    /// </summary>
    /// <remarks>
    /// Some views, such as  grids and tile pages, can be extended to
    /// allow the user to incrementally load additional browser content if they
    /// are implemented with a view model that implements this interface.
    /// When <see cref="CanLoadMoreContent"/> returns true, the UI presents
    /// the user with a 'LOAD MORE' button. The user can repeatedly request
    /// additional content until no content is available. The UI will prevent the
    /// user from attempting to load more content if <see cref="CanLoadMoreContent"/>
    /// does not return true.
    /// </remarks>
    public interface IProgressiveLoadingVaultNavigationModel : IVaultNavigationModel
    {
        /// <summary>
        /// Gets a value indicating whether or not more browser content is available
        /// to be loaded.
        /// </summary>
        bool CanLoadMoreContent { get; }

        /// <summary>
        /// Request additional browsing content. Before calling, <see cref="CanLoadMoreContent"/>
        /// will be checked to ensure that additional content is available.
        /// </summary>
        /// <remarks>
        /// Once the viewmodel has successfully added any additional content, it
        /// must raise the <see cref="IVaultNavigationModel.ContentAdded"/> event.
        /// Once additional content is added, if he client no longer wishes to
        /// load additional content, it can raise the <see cref="IVaultNavigationModel.ContentLoaded"/>
        /// event. If loading additional content does not present a visual reconfiguration,
        /// the <see cref="IVaultNavigationModel.ContentLoaded"/> event may be omitted.
        /// </remarks>
        void LoadMoreContent();
    }
}
