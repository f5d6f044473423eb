using System;

using Autodesk.Map.Metadata.Common;
using Autodesk.Map.Metadata.Common.Collections;

namespace Autodesk.Map.Catalog.Resource
{
  /// <summary>
  /// Base node of the resource tree. Children live in Items; the item events set or clear each
  /// child's Parent and forward the change to the storage's handlers.
  /// </summary>
  public abstract class Resource : IComposite
  {

    protected string _name;
    protected string _displayName;
    protected IResourceStorage _storage;
    protected ResourceURI _identifer;
    protected ResourceType _type;

    protected bool _isInitialized = false;
    protected bool _isChanged = false;

    protected GenericCollection<IComposite> _items;
    protected IComposite _parent;
    protected ICompositeIterator _iterator;

    protected bool _isAvailable = true;

    /// <summary>
    /// Resource constructor
    /// </summary>
    /// <param name="storage"> reference to associated <see cref="IResourceStorage"/>.</param>
    ///<param name="identifer">describe the distinguish identifier, 
    /// which could be different from the name </param>
    /// <param name="type"> identify the type of this resource</param>
    protected Resource(IResourceStorage storage, ResourceURI identifer, 
        ResourceType type)
    {
      _identifer = identifer;
      _storage = storage;
      _type = type;

      // Initialize the children item collection
      _items = new GenericCollection<IComposite>();

      // Add event handler for item operation
      _items.ItemAdded +=
         new GenericCollectionChangeEventHandler<IComposite>(OnResourceAdded);
      _items.ItemAdding +=
         new GenericCollectionChangeEventHandler<IComposite>(OnResourceAdding);
      _items.ItemRemoved +=
        new GenericCollectionChangeEventHandler<IComposite>(OnResourceRemoved);
      _items.ItemRemoving +=
        new GenericCollectionChangeEventHandler<IComposite>(OnResourceRemoving);


      // Add composite iterator
      _iterator = new DefaultCompositeIterator(this);
    }

    /// <summary>
    /// Resource constructor
    /// </summary>
    ///<param path="path">resource path wich describes the location of this resource</param>
    /// <param path="localPath">local location described by path to the free version
    /// or site location to enterprise version.</param>
    /// <param name="type">The type of this resource.</param>
    protected Resource(IResourceStorage storage, String path, String localPath, ResourceType type)
    {
      // Needs storage.RootResource already set; the identifier takes the root's protocol and host.
      // This constructor subscribes to the Items events, so children added here get their
      // Parent and raise storage notifications.
      _identifer = new ResourceURI(storage.RootResource.Identifer.Protocol,
         storage.RootResource.Identifer.Host, path, localPath);
      _storage = storage;
      _type = type;

      // Initialize the children item collection
      _items = new GenericCollection<IComposite>();

      // Add event handler for item operation
      _items.ItemAdded +=
         new GenericCollectionChangeEventHandler<IComposite>(OnResourceAdded);
      _items.ItemAdding +=
         new GenericCollectionChangeEventHandler<IComposite>(OnResourceAdding);
      _items.ItemRemoved +=
        new GenericCollectionChangeEventHandler<IComposite>(OnResourceRemoved);
      _items.ItemRemoving +=
        new GenericCollectionChangeEventHandler<IComposite>(OnResourceRemoving);

      // Add composite iterator
      _iterator = new DefaultCompositeIterator(this);
    }

    #region IResource properties
    public virtual string Name
    {
      get
      {
        return _name;
      }

      set
      {
        _name = value;
      }
    }

    public virtual string DisplayName
    {
      get
      {
        return _displayName;
      }

      set
      {
        _displayName = value;
      }
    }

    public virtual IResourceStorage Storage
    {
      get { return _storage; }
    }

    public virtual ResourceURI Identifer
    {
      get { return _identifer; }
    }

    public virtual ResourceType Type
    {
      get { return _type; }
    }

    public virtual Int32 Capabilities
    {
      get { return 0; }
    }

    public virtual bool IsAvailable
    {
      get { return _isAvailable; }
      set { _isAvailable = value; }
    }

    public virtual bool IsInitialized
    {
      get
      {
        return _isInitialized;
      }
      set
      {
        _isInitialized = value;
      }
    }

    public virtual bool IsChanged
    {
      get { return _isChanged; }
    }
    #endregion IResource properties

    #region IComposite properties

    /// <summary>
    /// Indicate if this resource has child resources
    /// </summary>
    public virtual bool HasChildren
    {
      get
      {
        return (Items.Count == 0) ? false : true;
      }
    }

    /// <summary>
    /// Gets the collection of IComposite instances immediately contained
    /// in the Composite.
    /// </summary>
    public virtual GenericCollection<IComposite> Items
    {
      get {
        return _items;
      }
    }


    /// <summary>
    /// Gets the IComposite instance that contains this Composite instance.
    /// </summary>
    public virtual IComposite Parent
    {
      set
      {
        _parent = value;
      }

      get
      {
        return _parent;
      }
    }

    public virtual ICompositeIterator Iterator
    {
      get { return _iterator; }
    }
        #endregion IComposite properties

        #region IResource operations
        /// <summary>
        /// OnInitialize runs at most once unless IsInitialized is set back to false. The flag is
        /// set afterwards, so an exception in OnInitialize leaves the resource uninitialized.
        /// </summary>
        public void Initialize()
    {
      if (!_isInitialized)
      {
        OnInitialize();
      }

      _isInitialized = true;
    }
    #endregion IResource operations

		#region IResource operations
		protected virtual void OnInitialize()
		{
		}

		#endregion IResource operations

		#region Other Operations
		/// <summary>
		/// Gets the Alias System Coordinate Information.
		/// </summary>
		public virtual string GetCIPType()
		{
			return ( string.Empty );
		}
    #endregion Other Operations

    #region Container item handler

    protected virtual void OnResourceAdding(object sender,
        GenericCollectionChangeEventArgs<IComposite> e)
    {
      // We forward the notification to the containing Provider.
      if (_storage.ResourceAddingHandler != null)
      {
        // The element is passed as a Resource, so a child that is only an IComposite arrives as
        // null.
        _storage.ResourceAddingHandler(_storage, new ResourceEventArgs(
            e.Element as Resource, ResourceModifyAction.Adding));
      }
    }

    protected virtual void OnResourceAdded(object sender,
        GenericCollectionChangeEventArgs<IComposite> e)
    {
      // set the parent information on each item added
      Resource resource = e.Element as Resource;
      // Children are expected to be Resource instances. The parent is set before the storage
      // handler runs, so handlers see the new parent.
      resource.Parent = this;

      if (_storage.ResourceAddedHandler != null)
      {
        _storage.ResourceAddedHandler(_storage, new ResourceEventArgs(
            e.Element as Resource, ResourceModifyAction.Added));
      }
    }

    protected virtual void OnResourceRemoving(object sender,
        GenericCollectionChangeEventArgs<IComposite> e)
    {
      // We forward the notification to the containing Provider.
      if (_storage.ResourceRemovingHandler != null)
      {
        _storage.ResourceRemovingHandler(_storage, new ResourceEventArgs(
            e.Element as Resource, ResourceModifyAction.Removing));
      }
    }

    protected virtual void OnResourceRemoved(object sender,
        GenericCollectionChangeEventArgs<IComposite> e)
    {
      // reset the parent to null
      Resource resource = e.Element as Resource;
      // The parent is cleared before the Removed handler runs.
      resource.Parent = null;

      if (_storage.ResourceRemovedHandler != null)
      {
        _storage.ResourceRemovedHandler(_storage, new ResourceEventArgs(
            e.Element as Resource, ResourceModifyAction.Removed));
      }
    }

    #endregion // Container item handler

  } // class Resource

}
