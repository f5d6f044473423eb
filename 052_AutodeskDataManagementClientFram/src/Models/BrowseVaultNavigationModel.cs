using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using System.ComponentModel;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using System.Windows.Threading;
using System.Threading;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Currency;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Models
{
    /// <summary>
    /// Supports basic navigation of the Vault
    /// as well as multi-threaded access to the Vault file system.
    /// </summary>
    /// 
    /// <remarks>
    /// Content consists of entities whose parent is the current parent
    /// entity. NavigationPath consists of all the current parent's
    /// ancestors in order of oldest to newest.
    /// 
    /// Only two levels of parents are kept to support MoveUp.
    /// </remarks>  
    public class BrowseVaultNavigationModel : IProgressiveLoadingVaultNavigationModel
    {
        /// <summary>
        /// Helper class to track the current parent and previous parent.
        /// This entity allows the model to reconstruct the parent's ancestor
        /// path.
        /// </summary>
        private class StackData
        {
            public StackData( IEntity entity, IEntity parent)
            {
                Parent = parent;
                Entity = entity;
            }
        
            public IEntity Parent { get; private set;}
            public IEntity Entity { get; private set;}
            
        }

        /// <summary>
        /// Keeps track of directory stack for move up and back
        /// </summary>
        private Stack<StackData> m_backStack = new Stack<StackData>();
            

        /// <summary>
        /// Helper class that tracks the requested parent entity,
        /// UI context that the request is being made and the parent history
        /// that gets reconstructed into the nav
        /// </summary>
        private class NavigateThreadData
        {
            public NavigateThreadData(IEntity entity, IEntity contentSelection, Stack<StackData> navigationStack, NavigationContext context)
            {
                NavigationStack = navigationStack;
                Context = context;
                Entity = entity;
                ContentSelection = contentSelection;
            }
        
            public Stack<StackData> NavigationStack { get; private set; }
            public NavigationContext Context { get; private set; }
            public IEntity Entity { get; private set; }
            public IEntity ContentSelection { get; private set; }        
        }

        /// <summary>
        /// Helper class for passing results of navigate thread to the EntitiesFetched
        /// method
        /// </summary>
        private class NavigateThreadResults
        {
            public NavigateThreadResults(IEnumerable<IEntity> entities, NavigateThreadData request)
            {
                this.Results = entities;
                RequestData = request;
            }

            public NavigateThreadData RequestData { get; private set; }
            public IEnumerable<IEntity> Results { get; private set; }
        }

        private IEntity m_parent;
        private IEntity m_grandParent;
        private Connection m_conn;
        private BackgroundWorker m_contentWorker;
        private BackgroundWorker m_navPathWorker;
        private IEnumerable<IEntity> m_content;
        private IEnumerable<IEntity> m_navPath;
        private IEnumerable<IEntity> m_selectedEntities = new List<IEntity>();
        private IEntity m_focusedEntity;
        private bool m_enableContentLoading;
        private bool m_enableNavigationPathLoading;

        /// <summary>
        /// Occurs when content items have been loaded.
        /// </summary>
        public event EventHandler ContentLoaded;

        /// <summary>
        /// Occurs when navigation path items have been loaded.
        /// </summary>
        public event EventHandler NavigationPathLoaded;

        /// <summary>
        /// Occurs when more content is requested.
        /// </summary>
        public event EventHandler MoreContentRequested;

        /// <summary>
        /// Occurs when the content browser parent has changed.
        /// </summary>
        public event EventHandler ParentChanged;

        /// <summary>
        /// Occurs when focused items have changed.
        /// </summary>
        public event EventHandler<FocusChangedEventArgs> FocusedContentChanged;

        /// <summary>
        /// Occurs when selected items have changed.
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs> SelectedContentChanged;

        /// <summary>
        /// Occurs when content has been added.
        /// </summary>
        public event EventHandler<EntitiesEventArgs> ContentAdded;

        /// <summary>
        /// Occurs when content has been removed.
        /// </summary>
        public event EventHandler<EntitiesEventArgs> ContentRemoved
        {
            // Handlers are discarded, so this event never fires.
            add { }
            remove { }
        }

        /// <summary>
        /// Occurs when content has been updated.
        /// </summary>
        public event EventHandler<EntitiesEventArgs> ContentUpdated;

        /// <summary>
        /// Occurs if an exception is encountered while fetching
        /// content items or fetching navigation path items. If 
        /// the event is unhandled, the exception is rethrown
        /// from the background thread.
        /// </summary>
        public event EventHandler<ExceptionEventArgs> Exception;

        /// <summary>
        /// Constructs a new BrowseVaultNavigationModel.
        /// </summary>
        /// <param name="conn">The vault connection.</param>
        /// <param name="enableContentLoading">If true, content will be loaded.</param>
        /// <param name="enableNavigationPathLoading">If true, navigation path will be loaded.</param>
        public BrowseVaultNavigationModel(Connection conn, bool enableContentLoading, bool enableNavigationPathLoading)
        {
            m_conn = conn;
            m_enableContentLoading = enableContentLoading;
            m_enableNavigationPathLoading = enableNavigationPathLoading;
        }

        /// <summary>
        /// Gets and sets whether hidden children should be loaded.
        /// </summary>
        public bool LoadHiddenChildren { get; set; }

        /// <summary>
        /// Gets the current parent.
        /// </summary>
        public IEntity Parent { get { return m_parent; } }

        /// <summary>
        /// Gets the current content.
        /// </summary>
        public IEnumerable<IEntity> Content 
        { 
            get 
            {
                if ( m_content == null )
                {
                    return null;
                }

                // A copy is returned so callers cannot see content being replaced by the workers'
                // results.
                return m_content.ToList();
            }
        }

        /// <summary>
        /// Gets the current navigation path.
        /// </summary>
        public IEnumerable<IEntity> NavigationPath { 
            get 
            { 
                if( m_navPath == null )
                {
                    return null;
                }

                return m_navPath.ToList();
            }
        }

        /// <summary>
        /// Gets and sets whether to restrict navigation.
        /// </summary>
        public bool RestrictNavigation { get; set; }

        /// <summary>
        /// Sets the focused content.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="entity">The entity to focus.</param>
        public void SetFocusedContent(object sender, IEntity entity)
        {
            m_focusedEntity = entity;
            if (FocusedContentChanged != null)
            {
                FocusedContentChanged(this, new FocusChangedEventArgs(sender, m_focusedEntity));
            }
        }

        /// <summary>
        /// Sets the selected content.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="entities">The entities to select.</param>
        public void SetSelectedContent(object sender, IEnumerable<IEntity> entities)
        {
            if (entities == null)
            {
                throw new ArgumentNullException("entities");
            }

            m_selectedEntities = entities;
            if (SelectedContentChanged != null)
            {
                SelectedContentChanged(this, new SelectionChangedEventArgs(sender, m_selectedEntities));
            }
        }

        /// <summary>
        /// Gets the focused content.
        /// </summary>
        public IEntity FocusedContent { get { return m_focusedEntity; } }

        /// <summary>
        /// Gets the selected content.
        /// </summary>
        public IEnumerable<IEntity> SelectedContent { get { return m_selectedEntities; } }

        /// <summary>
        /// Adds entities to the content collection.
        /// </summary>
        /// <param name="entities">The entities to add to the collection.</param>
        public void AddEntitiesToContent(IEnumerable<IEntity> entities)
        {  
            // Throws if called before any content exists, because m_content is still null then.
            List<IEntity> newContent = new List<IEntity>(m_content);
            foreach (IEntity e in entities)
            {
                // Duplicates are skipped by the entity's Equals, but the event still reports every
                // entity passed in, including skipped ones.
                if (!newContent.Contains(e))
                {
                    newContent.Add(e);
                }
            }
            
            m_content = newContent;

            if (ContentAdded != null)
            {
                ContentAdded(this, new EntitiesEventArgs(entities));
            }
        }

        /// <summary>
        /// Requests that more content be loaded.
        /// </summary>
        public void LoadMoreContent()
        {
            if (MoreContentRequested != null)
            {
                MoreContentRequested(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns the matching Entities in the model that start with the provided text.
        /// </summary>
        /// <param name="searchText">The text to match</param>
        /// <returns>The list of matches</returns>
        public IEnumerable<IEntity> FindEntitiesNameStartsWith(string searchText)
        {
            List<IEntity> matches = new List<IEntity>();

            // Throws if no content has been set yet. A null searchText throws from StartsWith.
            foreach (IEntity entity in m_content)
            {
                if (entity.EntityName.StartsWith(searchText, StringComparison.InvariantCultureIgnoreCase))
                {
                    matches.Add(entity);
                }
            }

            return matches;
        }

        /// <summary>
        /// Selects the content whose name matches the names in the given list.
        /// </summary>
        /// <param name="names">The collection of names.</param>
        /// <param name="namesNotFound">Collection of names that did not match.</param>
        /// <returns>_True_ if all names were matched, otherwise _false_.</returns>
        public bool SetSelectedContentByName(object sender, IEnumerable<string> names, out IEnumerable<string> namesNotFound)
        {
            List<IEntity> selected = new List<IEntity>();
            List<string> namesNotSelected = new List<string>();
            bool foundMatch = false;
            // A name matching several entities selects all of them. A name repeated in the list
            // selects its entities more than once.
            foreach (string name in names)
            {
                foreach (IEntity entity in m_content)
                {
                    if (entity.EntityName.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        foundMatch = true;
                        selected.Add(entity);
                    }
                }

                if (!foundMatch)
                {
                    namesNotSelected.Add(name);
                }

                foundMatch = false;
            }

            SetSelectedContent(sender, selected);
            namesNotFound = namesNotSelected;
            // True also when names is empty, in which case the selection is set to an empty list.
            return namesNotSelected.Count == 0;
        }

        /// <summary>
        /// Determines whether the model can navigate to the specifified
        /// entity.
        /// </summary>
        /// <param name="entity">The entity the user is attempting to navigate to.</param>
        /// <returns>_True_ if the model can navigate to the entity, otherwise _false_.</returns>
        public bool CanNavigate(IEntity entity)
        {
            // When restricted, Navigate always takes the parent-and-select path.
            if (RestrictNavigation)
            {
                return false;
            }

            return m_conn.EntityOperations.CanBrowseChildren(entity);
        }

        /// <summary>
        /// Navigates to the specified entity. If navigation is not allowed,
        /// this will display the parent of the entity.
        /// </summary>
        /// <param name="entity">The entity to navigate to.</param>
        /// <param name="context">The context in which to navigate.</param>
        public void Navigate(IEntity entity, NavigationContext context)
        {
            IEntity contentSelection = null;
            if (!CanNavigate(entity))
            {
                // if we cannot navigate, then we load the parent of the entity
                // instead, and select the entity that the user requested
                IEntity parent = m_conn.EntityOperations.GetParent(entity);

                if (parent != null)
                {                
                    contentSelection = entity;
                    entity = parent;
                }
            }

            // Search result folders and a null parent are never pushed, so MoveBack cannot return
            // to them.
            if( isBackStackCandidate(m_parent) )
            {
                m_backStack.Push(new StackData(m_parent, m_grandParent));  
            }                    
            
            // On MoveUp the grandparent is set to the old parent. This relies on the caller
            // navigating upward; the entity's real parent is not queried.
            if (context == NavigationContext.MoveUp)
            {
                // if we're moving up, our grand parent equals our current parent
                m_grandParent = m_parent;
            }
            else
            {
                m_grandParent = retrieveParent(entity);
            }

            m_parent = entity;

            // kick off background thread to load content
            startLoadChildrenThread(entity, contentSelection, context);
        }

        /// <summary>
        /// Navigates to the specified parent with the supplied contents.
        /// If you need to interact with the backstack, 
        /// use the navigate method that takes an IEntity.
        /// </summary>
        /// <param name="parent">Parent to navigate to</param>
        /// <param name="content">Contents to override parent content with</param>
        /// <param name="context">The context in which to navigate</param>
        public void Navigate(IEntity parent, IEnumerable<IEntity> content, NavigationContext context)
        {
            // The back stack is pushed only when the parent actually changes. The events still
            // fire even if it is the same parent.
            if (m_parent != parent)
            {
                if (isBackStackCandidate(m_parent))
                {
                    m_backStack.Push(new StackData(m_parent, m_grandParent));
                }
                
                m_parent = parent;
            }
            
            if( ParentChanged != null)
            {
                ParentChanged(this, EventArgs.Empty);
            }
            
            if (m_enableContentLoading)
            {
                if (m_contentWorker != null)
                {
                    m_contentWorker.CancelAsync();
                    m_contentWorker = null;
                }

                m_content = content;

                if (ContentLoaded != null)
                {
                    ContentLoaded(this, EventArgs.Empty);
                }
            }

            if (m_enableNavigationPathLoading)
            {
                if (m_navPathWorker != null)
                {
                    m_navPathWorker.CancelAsync();
                    m_navPathWorker = null;
                }

                List<IEntity> path = new List<IEntity>();
                // Only the parent is placed in the path. No ancestor lookup or worker runs in this
                // overload.
                path.Add(parent);
                m_navPath = path;

                if (NavigationPathLoaded != null)
                {
                    NavigationPathLoaded(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Reloads the current parent.
        /// </summary>
        public void Reload()
        {
            // clear the cache so we actually get the updated children
            m_conn.ClearCache(CachedObjects.Entities);

            if (m_parent != null)
            {
                startLoadChildrenThread(m_parent, null, NavigationContext.DrillDown);
            }
            else
            {
                // if we don't have a current parent, just signal that
                // the current parent changed so the widget can restore
                // its own content
                if( ParentChanged != null)
                {
                    ParentChanged(this, EventArgs.Empty);
                }
            
                if (m_enableContentLoading)
                {
                    if (ContentLoaded != null)
                    {
                        ContentLoaded(this, EventArgs.Empty);
                    }
                }
            }
        }     

        /// <summary>
        /// Gets an equality comparer.
        /// </summary>
        public IEqualityComparer<IEntity> EqualityComparer { get { return null; } }

        /// <summary>
        /// Navigates back to the parent one level up. 
        /// Use call to CanMoveBack to determine where there is any data in the move back stack.
        /// </summary>
        public void MoveBack()
        {
            if( m_backStack.Count > 0 )
            {
                // The popped entry's parent becomes the grandparent, so MoveUp after MoveBack
                // needs no lookup.
                StackData data = m_backStack.Pop();
                m_parent = data.Entity;
                m_grandParent = data.Parent;
                startLoadChildrenThread(data.Entity, null, NavigationContext.DrillDown);
            }
        }

        /// <summary>
        /// Returns whether the move back stack contains any data.
        /// </summary>
        public bool CanMoveBack
        {
            // True even when the only entries were pushed by the content overload of Navigate.
            get { return m_backStack.Count > 0; }
        }

        /// <summary>
        /// Navigates up one level in the grand parent. Use CanMoveUp to determine where there is any data in the move up stack.
        /// </summary>
        public void MoveUp()
        {
            if ( m_grandParent == null )
            {
                return;
            }

            IEntity grandGrandParent = null;
            if( m_backStack.Count > 0 )
            {
                //check to see if move up and move back yield the same result
                StackData potentialGrandGrandParentData = m_backStack.Peek();
                // The Parent null check matters: a null there would fall through to retrieveParent
                // rather than end the chain.
                if( null != potentialGrandGrandParentData.Parent && m_grandParent.Equals(potentialGrandGrandParentData.Entity))
                {
                    grandGrandParent = potentialGrandGrandParentData.Parent;
                }
            }

            if( isBackStackCandidate(m_parent) )
            {                
                m_backStack.Push(new StackData(m_parent, m_grandParent));                
            }

            m_parent = m_grandParent;
            // Fallback to the connection when the back stack gives no matching ancestor. The
            // result may be null, which makes CanMoveUp false.
            m_grandParent = ( grandGrandParent != null ) ? grandGrandParent : retrieveParent(m_parent);

            startLoadChildrenThread(m_parent, null, NavigationContext.DrillDown);
        }

        /// <summary>
        /// Gets whether there is a method for loading more content.
        /// </summary>
        public bool CanLoadMoreContent 
        {
            get { return MoreContentRequested != null; } 
        }

        /// <summary>
        /// Gets whether the model can move up a level.
        /// </summary>
        public bool CanMoveUp { get { return m_grandParent != null; } }

        /// <summary>
        /// Updates entities in the content collection.
        /// </summary>
        /// <param name="entities"></param>
        public void Update(IEnumerable<IEntity> entities)
        {
            if (ContentUpdated != null)
            {
                ContentUpdated(this, new EntitiesEventArgs(entities));
            }
        }

        /// <summary>
        /// Clears all state from the model.
        /// </summary>
        public void Clear()
        {
            m_backStack.Clear();
            // m_parent and m_grandParent are left unchanged here, so a later Reload or MoveUp
            // still acts on them.
            m_content = new List<IEntity>();

            // cancel all worker threads
            if (m_contentWorker != null)
            {
                m_contentWorker.CancelAsync();
                // Setting the worker to null makes its completion handler ignore any result that
                // arrives later.
                m_contentWorker = null;
            }

            if (m_navPathWorker != null)
            {
                m_navPathWorker.CancelAsync();
                m_navPathWorker = null;
            }

            // fire events
             
            if (ParentChanged != null)
            {
                ParentChanged(this, EventArgs.Empty);
            }

            if (m_enableContentLoading)
            {
                if (ContentLoaded != null)
                {
                    ContentLoaded(this, EventArgs.Empty);
                }
            }
        }
        
        /// <summary>
        /// Gets and sets a function that can supply the children of a parent
        /// in place of the default retrieval.
        /// </summary>
        public Func<IEntity, List<IEntity>, bool> GetChildrenOverride { get; set; }

        private void startLoadChildrenThread(IEntity entity, IEntity contentSelection, NavigationContext context)
        {
            // cancel running workers
            // so that we don't act on tasks that have just been cancelled
            if( m_contentWorker != null )
            {
                // Cancellation is cooperative. The DoWork handlers never check
                // CancellationPending, so the fetch still runs; its result is discarded in the
                // completion handler.
                m_contentWorker.CancelAsync();
            }
            if( m_navPathWorker != null )
            {
                m_navPathWorker.CancelAsync();
            }

            // clear the current content
            m_content = new List<IEntity>(); 

            // fire events
            if( ParentChanged != null)
            {
                ParentChanged(this, EventArgs.Empty);
            }

            // The back stack enumerates newest first, so Reverse then re-push keeps the same top.
            // The current parent goes on top so the path walk can start from it.
            Stack<StackData> navStack = new Stack<StackData>(m_backStack.Reverse());
            if (m_parent != null)
            {
                navStack.Push(new StackData(m_parent, m_grandParent));
            }

            // BackgroundWorker raises RunWorkerCompleted through the current
            // SynchronizationContext. Without one, completion handlers would run on a pool thread,
            // not on the calling thread.
            if (SynchronizationContext.Current == null)
            {
                SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext());
            }

            if (m_enableContentLoading)
            {
                // start content retrieval thread
                m_contentWorker = new BackgroundWorker();
                m_contentWorker.WorkerReportsProgress = false;
                m_contentWorker.WorkerSupportsCancellation = true;
                m_contentWorker.DoWork += new DoWorkEventHandler(contentWorker_DoWork);
                m_contentWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(contentWorker_RunWorkerCompleted);

                // Each worker gets its own copy of the stack, because the path worker pops entries
                // and the two workers run at once.
                m_contentWorker.RunWorkerAsync(new NavigateThreadData(
                    m_parent, 
                    contentSelection,
                    new Stack<StackData>(navStack.Reverse()), 
                    context));
            }

            if (m_enableNavigationPathLoading)
            {
                // start navigation path thread
                m_navPathWorker = new BackgroundWorker();
                m_navPathWorker.WorkerReportsProgress = false;
                m_navPathWorker.WorkerSupportsCancellation = true;
                m_navPathWorker.DoWork += new DoWorkEventHandler(navPathWorker_DoWork);
                m_navPathWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(navPathWorker_RunWorkerCompleted);

                m_navPathWorker.RunWorkerAsync(new NavigateThreadData(
                    m_parent, 
                    null,
                    new Stack<StackData>(navStack.Reverse()), 
                    context));
            }
        }

        protected virtual IEnumerable<IEntity> getChildren(IEntity parent)
        {
            if (GetChildrenOverride != null)
            {
                List<IEntity> entities = new List<IEntity>();
                // The override fills the list and returns true to supply the children. If it
                // returns false, whatever it added is discarded and the connection is queried.
                if (GetChildrenOverride(parent, entities))
                {
                    return entities;
                }
            }

            return m_conn.EntityOperations.GetBrowseChildren(parent, LoadHiddenChildren);
        }
        
        private bool isBackStackCandidate( IEntity entity )
        {
            // don't add search results to the back stack
            return entity != null && !(entity is SearchResultsFolder);
        }

        private void contentWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Results from a cancelled worker, or from one replaced by a later navigation or by
            // Clear, are dropped. This keeps an older fetch from appending children to the current
            // parent's content.
            if (e.Cancelled || m_contentWorker == null || !m_contentWorker.Equals(sender))
            {
                return;
            }
                
            if (e.Error != null)
            {
                fireExceptionEventHandler(e.Error);
            }
            else
            {
                NavigateThreadResults results = e.Result as NavigateThreadResults;
                if (results == null)
                {
                    return;
                }

                IEnumerable<IEntity> fetchedEntities = results.Results;

                // The fetched children are appended to the existing content rather than replacing
                // it. Content added with AddEntitiesToContent during the fetch is kept, and the
                // same entity can appear twice.
                List<IEntity> newContent = new List<IEntity>(m_content);
                newContent.AddRange(fetchedEntities);
                m_content = newContent;

                if (ContentLoaded != null)
                {
                    ContentLoaded.Invoke(this, EventArgs.Empty);
                }

                // The requested entity is focused only if it arrived among the children, as when
                // Navigate fell back to the entity's parent.
                if (results.RequestData.ContentSelection != null &&
                    m_content.Contains(results.RequestData.ContentSelection))
                {
                    this.SetFocusedContent(this, results.RequestData.ContentSelection);
                }
            }
        }

        private void contentWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            NavigateThreadData reqData = e.Argument as NavigateThreadData;
            if (reqData == null)
            {
                return;
            }

            IEnumerable<IEntity> entities = getChildren(reqData.Entity);

            e.Result = new NavigateThreadResults(entities, reqData);
        }

        private void navPathWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled || m_navPathWorker == null || !m_navPathWorker.Equals(sender))
            {
                return;
            }

            if (e.Error != null)
            {
                fireExceptionEventHandler(e.Error);
            }
            else
            {
                // The stack is stored as is; enumerating it yields the root first.
                m_navPath = e.Result as Stack<IEntity>;
              
                if (NavigationPathLoaded != null)
                {
                    NavigationPathLoaded.Invoke(this, EventArgs.Empty);
                }
            }
        }

        private void navPathWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            NavigateThreadData reqData = e.Argument as NavigateThreadData;
            if (reqData == null)
            {
                return;
            }

            // Entities are pushed from the parent up to the root, so enumerating the stack gives
            // the root first and the parent last. That is the oldest-to-newest order of
            // NavigationPath.
            Stack<IEntity> ancestors = new Stack<IEntity>();
            IEntity entity = reqData.Entity;
            while (entity != null)
            {
                ancestors.Push(entity);

                StackData data = null; 
                // Popped entries are used only while they match the entity being walked. On a
                // mismatch the walk asks the connection for the parent, which costs a server call
                // per level.
                if (reqData.NavigationStack.Count > 0)
                {
                    data = reqData.NavigationStack.Pop();
                }
                // A stored parent shortcuts the walk only when the popped entry matches the
                // current entity. If that stored parent is null, the loop ends at this level,
                // treating the entity as the root.
                if( null != data && data.Entity.Equals( entity ) )
                {
                    entity = data.Parent;
                }
                else
                {    
                    entity = retrieveParent(entity);
                }
            }

            e.Result = ancestors;
        }

        // fires exception event
        // if not handled by any listeners, throws the exception
        private void fireExceptionEventHandler(Exception ex)
        {
            bool handled = false;
            EventHandler<ExceptionEventArgs> handler = Exception;
            if (handler != null)
            {
                ExceptionEventArgs args = new ExceptionEventArgs(ex);
                handler(this, args);
                handled = args.Handled;
            }

            if (!handled)
            {
                // Rethrowing in the completion handler raises the exception on the thread that
                // owns the synchronization context, not inside the worker.
                throw ex;
            }
        }

        private IEntity retrieveParent(IEntity entity)
        {
            return m_conn.EntityOperations.GetParent(entity);
        }
    }
}
