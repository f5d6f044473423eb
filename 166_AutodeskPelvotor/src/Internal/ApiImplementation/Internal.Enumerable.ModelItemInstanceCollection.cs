/*
 * Supplies the lazily walked ModelItem sequences for one item (its instances, itself, its
 * ancestors and its descendants, with or without the item) and for a ModelItemCollection, along
 * with enumerators over collection indexes, path iterators, property categories and find results.
 * Each collection stores only its source item or collection and builds a fresh enumerator on every
 * GetEnumerator call, so nothing is walked until a caller iterates. Condition filters are handed
 * to ModelItemCollectionImpl.Where with a SearchLocations value, and guid filters are either
 * answered at once or wrapped in a guid-restricted enumerable. Calls that reach interop objects
 * end with GC.KeepAlive(this), which keeps the wrapper reachable until the call has returned.
 */
using System;
using System.Collections.Generic;

using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    using Autodesk.Pelvotor.Api.Interop;

    /// <summary>
    /// Sequence of the instances linked to one item; the walk starts at the item's first instance
    /// and is carried out by the path-link instance enumerator.
    /// </summary>
    class ModelItemInstanceCollection : ModelItemEnumerableCollection
    {
        #region Private fields

        private ModelItem m_item;
        public ModelItemInstanceCollection(ModelItem item) { m_item = item; }

        #endregion

        #region Public methods

        /// <summary>
        /// A new enumerator is built per call, so every foreach restarts from the first instance.
        /// </summary>
        public override IEnumerator<ModelItem> GetEnumerator()
        {
            var result = new LcOaPathLinkInstanceEnumerator(m_item.GetFirstInstance());
            GC.KeepAlive((object) this);
            return result;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Read straight from GetFirstInstance, without creating an enumerator.
        /// </summary>
        public override ModelItem First
        {
            get
            {
                var result = m_item.GetFirstInstance();
                GC.KeepAlive((object) this);
                return result;
            }
        }

        #endregion

        #region Public operators

        /// <summary>
        /// The search runs over this sequence's own members (SearchLocations.Self), not over the
        /// subtree of m_item.
        /// </summary>
        public override IEnumerable<ModelItem> Where(SearchConditionCollection conditions)
        {
            return ModelItemCollectionImpl.Where(this, conditions, SearchLocations.Self, true);
        }

        public override IEnumerable<ModelItem> Where(SearchCondition condition)
        {
            return ModelItemCollectionImpl.Where(this, condition, SearchLocations.Self, true);
        }

        /// <summary>
        /// Only m_item's guid is compared: on a match the whole instance sequence is returned
        /// unfiltered, otherwise the inherited Empty is returned.
        /// </summary>
        public override IEnumerable<ModelItem> WhereInstanceGuid(Guid value)
        {
            if (m_item.InstanceGuid == value)
            {
                GC.KeepAlive((object) this);
                return this;
            }
            else
            {
                var result = Empty;
                GC.KeepAlive((object) this);
                return result;
            }
        }

        #endregion

        #region Object

        public override String ToString()
        {
            return "ModelItemEnumerableCollection (ModelItem.Instances)";
        }

        #endregion
    }

    /// <summary>
    /// Lazily walks the path-link nodes of m_item that carry the given guid, starting from
    /// GetPathLinkNodeGuidBegin; the fields are internal so the Descendants subclass can read them.
    /// </summary>
    class ModelItemDescendantsAndSelfWhereInstanceGuidEnumerable : IEnumerable<ModelItem>
    {
        #region Internal fields

        internal ModelItem m_item;
        internal Guid m_guid;

        #endregion

        #region Public methods

        /// <summary>
        /// The non-generic enumerator is routed through this virtual method to the virtual generic
        /// GetEnumerator, so a subclass that overrides GetEnumerator changes both forms of
        /// iteration.
        /// </summary>
        public virtual System.Collections.IEnumerator InternalGetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region IEnumerable

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return InternalGetEnumerator();
        }

        #endregion

        #region Public methods [NativeObjectInnerImplementation]

        /// <summary>
        /// Each call asks for a new guid iterator, so repeated enumeration sees the model as it is
        /// at that moment.
        /// </summary>
        public virtual IEnumerator<ModelItem> GetEnumerator()
        {
            var result = new LcOaPathLinkGuidItEnumerator(m_item.GetPathLinkNodeGuidBegin(m_guid));
            GC.KeepAlive((object) this);
            return result;
        }

        #endregion

        #region Construction & Destruction

        internal ModelItemDescendantsAndSelfWhereInstanceGuidEnumerable(ModelItem item, Guid guid)
        {
            m_item = item;
            m_guid = guid;
        }

        #endregion
    }

    /// <summary>
    /// Item plus everything below it, walked with the path-link iterator that begins at m_item.
    /// </summary>
    class ModelItemDescendantsAndSelfCollection : ModelItemEnumerableCollection
    {
        #region Private fields

        private ModelItem m_item;
        public ModelItemDescendantsAndSelfCollection(ModelItem item) { m_item = item; }

        #endregion

        #region Public methods

        public override IEnumerator<ModelItem> GetEnumerator()
        {
            var result = new LcOaPathLinkItEnumerator(m_item.GetPathLinkBegin());
            GC.KeepAlive((object) this);
            return result;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Returns m_item itself, with no native call, because the item heads this sequence.
        /// </summary>
        public override ModelItem First
        {
            get
            {
                return m_item;
            }
        }

        #endregion

        #region Public operators

        /// <summary>
        /// Unlike the Self-based forms, the search is given m_item as its root together with the
        /// DescendantsAndSelf location, so it can cover the subtree and not only items already
        /// enumerated.
        /// </summary>
        public override IEnumerable<ModelItem> Where(SearchConditionCollection conditions)
        {
            var result = ModelItemCollectionImpl.Where(m_item, conditions, SearchLocations.DescendantsAndSelf, false);
            GC.KeepAlive((object) this);
            return result;
        }

        public override IEnumerable<ModelItem> Where(SearchCondition condition)
        {
            var result = ModelItemCollectionImpl.Where(m_item, condition, SearchLocations.DescendantsAndSelf, false);
            GC.KeepAlive((object) this);
            return result;
        }

        /// <summary>
        /// The guid filter is deferred: no native iterator exists until the returned object is
        /// enumerated.
        /// </summary>
        public override IEnumerable<ModelItem> WhereInstanceGuid(Guid value)
        {
            return new ModelItemDescendantsAndSelfWhereInstanceGuidEnumerable(m_item, value);
        }

        #endregion

        #region Object

        public override String ToString()
        {
            return "ModelItemEnumerableCollection (ModelItem.DescendantsAndSelf)";
        }

        #endregion
    }

    partial class ModelItemDescendantsWhereInstanceGuidEnumerable : ModelItemDescendantsAndSelfWhereInstanceGuidEnumerable
    {
        /// <summary>
        /// Takes the same item and guid as the base; only the start of the walk differs.
        /// </summary>
        internal ModelItemDescendantsWhereInstanceGuidEnumerable(ModelItem item, Guid guid) : base(item, guid) { }

        #region Public methods [NativeObjectInnerImplementation]

        /// <summary>
        /// Starts from the same guid iterator as the base but drops m_item when it is the first
        /// match.
        /// </summary>
        public override IEnumerator<ModelItem> GetEnumerator()
        {
            var it = m_item.GetPathLinkNodeGuidBegin(m_guid);
            if (it.IsValid())
            {
                var self = m_item;
                // Only the first position is compared with m_item; if the item is not the first
                // match, nothing is skipped, and an invalid iterator (no match) is passed on
                // unchanged.
                if (it.Current() == self)
                    it.Next();
            }
            GC.KeepAlive((object) this);
            return new LcOaPathLinkGuidItEnumerator(it);
        }

        #endregion
    }

    /// <summary>
    /// Descendants of one item, excluding the item: the same path-link walk as DescendantsAndSelf,
    /// advanced once before it is handed out.
    /// </summary>
    class ModelItemDescendantsCollection : ModelItemEnumerableCollection
    {
        #region Private fields

        private ModelItem m_item;
        public ModelItemDescendantsCollection(ModelItem item) { m_item = item; }

        #endregion

        #region Public methods

        public override IEnumerator<ModelItem> GetEnumerator()
        {
            var it = m_item.GetPathLinkBegin();
            // The start position is skipped unconditionally, without comparing it with m_item; the
            // validity test keeps Next from being called on an iterator that has no position.
            if (it.IsValid())
                it.Next();
            GC.KeepAlive((object) this);
            return new LcOaPathLinkItEnumerator(it);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Taken from GetFirstChild instead of from a walk, so First and the first item produced by
        /// the enumerator come from different native calls.
        /// </summary>
        public override ModelItem First
        {
            get
            {
                var result = m_item.GetFirstChild();
                GC.KeepAlive((object) this);
                return result;
            }
        }

        #endregion

        #region Public operators

        /// <summary>
        /// The search is rooted at m_item with the Descendants location, so the item itself is
        /// excluded by the search rather than by this class.
        /// </summary>
        public override IEnumerable<ModelItem> Where(SearchConditionCollection conditions)
        {
            var result = ModelItemCollectionImpl.Where(m_item, conditions, SearchLocations.Descendants, false);
            GC.KeepAlive((object) this);
            return result;
        }

        public override IEnumerable<ModelItem> Where(SearchCondition condition)
        {
            var result = ModelItemCollectionImpl.Where(m_item, condition, SearchLocations.Descendants, false);
            GC.KeepAlive((object) this);
            return result;
        }

        /// <summary>
        /// Deferred like the DescendantsAndSelf form; the subclass performs the skipping of m_item.
        /// </summary>
        public override IEnumerable<ModelItem> WhereInstanceGuid(Guid value)
        {
            return new ModelItemDescendantsWhereInstanceGuidEnumerable(m_item, value);
        }

        #endregion

        #region Object

        public override String ToString()
        {
            return "ModelItemEnumerableCollection (ModelItem.Descendants)";
        }

        #endregion
    }

    /// <summary>
    /// The item followed by its parents, produced by ModelItemParentEnumerator starting at m_item.
    /// </summary>
    class ModelItemAncestorsAndSelfCollection : ModelItemEnumerableCollection
    {
        #region Private fields

        private ModelItem m_item;
        public ModelItemAncestorsAndSelfCollection(ModelItem item) { m_item = item; }

        #endregion

        #region Public methods

        /// <summary>
        /// No KeepAlive is needed here because no member of this object is called after m_item has
        /// been read.
        /// </summary>
        public override IEnumerator<ModelItem> GetEnumerator()
        {
            return new ModelItemParentEnumerator(m_item);
        }

        #endregion

        #region Public properties

        public override ModelItem First
        {
            get
            {
                return m_item;
            }
        }

        #endregion

        #region Public operators

        /// <summary>
        /// Ancestors form a short list, so filtering is done over this sequence itself with the
        /// Self location instead of via a rooted search.
        /// </summary>
        public override IEnumerable<ModelItem> Where(SearchConditionCollection conditions)
        {
            return ModelItemCollectionImpl.Where(this, conditions, SearchLocations.Self, true);
        }

        public override IEnumerable<ModelItem> Where(SearchCondition condition)
        {
            return ModelItemCollectionImpl.Where(this, condition, SearchLocations.Self, true);
        }

        /// <summary>
        /// Guid filtering is delegated to the shared helper and applied to this sequence.
        /// </summary>
        public override IEnumerable<ModelItem> WhereInstanceGuid(Guid value)
        {
            return ModelItemCollectionImpl.WhereInstanceGuid(this, value);
        }

        #endregion

        #region Object

        public override String ToString()
        {
            return "ModelItemEnumerableCollection (ModelItem.AncestorsAndSelf)";
        }

        #endregion
    }

    /// <summary>
    /// Parents of the item, excluding the item, obtained by starting the parent enumerator at
    /// m_item.Parent.
    /// </summary>
    class ModelItemAncestorsCollection : ModelItemEnumerableCollection
    {
        #region Private fields

        private ModelItem m_item;
        public ModelItemAncestorsCollection(ModelItem item) { m_item = item; }

        #endregion

        #region Public methods

        public override IEnumerator<ModelItem> GetEnumerator()
        {
            var result = new ModelItemParentEnumerator(m_item.Parent);
            GC.KeepAlive((object) this);
            return result;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Same value the enumerator produces first: the direct parent.
        /// </summary>
        public override ModelItem First
        {
            get
            {
                var result = m_item.Parent;
                GC.KeepAlive((object) this);
                return result;
            }
        }

        #endregion

        #region Public operators

        public override IEnumerable<ModelItem> Where(SearchConditionCollection conditions)
        {
            return ModelItemCollectionImpl.Where(this, conditions, SearchLocations.Self, true);
        }

        public override IEnumerable<ModelItem> Where(SearchCondition condition)
        {
            return ModelItemCollectionImpl.Where(this, condition, SearchLocations.Self, true);
        }

        public override IEnumerable<ModelItem> WhereInstanceGuid(Guid value)
        {
            return ModelItemCollectionImpl.WhereInstanceGuid(this, value);
        }

        #endregion

        #region Object

        public override String ToString()
        {
            return "ModelItemEnumerableCollection (ModelItem.Ancestors)";
        }

        #endregion
    }

    /// <summary>
    /// One-element sequence that holds only m_item.
    /// </summary>
    class ModelItemSelfCollection : ModelItemEnumerableCollection
    {
        #region Private fields

        private ModelItem m_item;
        public ModelItemSelfCollection(ModelItem item) { m_item = item; }

        #endregion

        #region Public methods

        public override IEnumerator<ModelItem> GetEnumerator()
        {
            return new ModelItemSelfEnumerator(m_item);
        }

        #endregion

        #region Public properties

        public override ModelItem First
        {
            get
            {
                return m_item;
            }
        }

        #endregion

        #region Public operators

        public override IEnumerable<ModelItem> Where(SearchConditionCollection conditions)
        {
            return ModelItemCollectionImpl.Where(this, conditions, SearchLocations.Self, true);
        }

        public override IEnumerable<ModelItem> Where(SearchCondition condition)
        {
            return ModelItemCollectionImpl.Where(this, condition, SearchLocations.Self, true);
        }

        /// <summary>
        /// Compared directly: this same one-item sequence on a match, otherwise the inherited
        /// Empty.
        /// </summary>
        public override IEnumerable<ModelItem> WhereInstanceGuid(Guid value)
        {
            if (m_item.InstanceGuid == value)
            {
                GC.KeepAlive((object) this);
                return this;
            }
            else
            {
                var result = Empty;
                GC.KeepAlive((object) this);
                return result;
            }
        }

        #endregion

        #region Object

        public override String ToString()
        {
            return "ModelItemEnumerableCollection (ModelItem.Self)";
        }

        #endregion
    }

    /// <summary>
    /// Index-based enumerator over a ModelItemCollection; each step re-reads the path count, so the
    /// current size of the collection is always what bounds the walk.
    /// </summary>
    class ModelItemCollectionEnumerator : IEnumerator<ModelItem>
    {
        #region Internal construction & destruction

        /// <summary>
        /// Reset puts the index at -1, so the first MoveNext lands on index 0.
        /// </summary>
        internal ModelItemCollectionEnumerator(ModelItemCollection p)
        {
            m_p = p;
            Reset();
        }

        #endregion

        #region Destruction

        protected virtual void Dispose(Boolean disposing)
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The index goes up on every call, even past the end, and the result is recomputed against
        /// GetNumPaths; with 2 paths, calls return true, true, false, false.
        /// </summary>
        public virtual Boolean MoveNext()
        {
            m_index++;
            var result = m_index < m_p.GetNumPaths();
            GC.KeepAlive((object) this);
            return result;
        }

        public virtual void Reset()
        {
            m_index = -1;
        }

        #endregion

        #region IEnumerator

        Object System.Collections.IEnumerator.Current
        {
            get
            {
                var index = m_index;
                if (index >= 0 && index < m_p.GetNumPaths())
                {
                    var result = m_p.GetPath(index);
                    GC.KeepAlive((object) this);
                    return result;
                }
                throw new InvalidOperationException();
            }
        }

        #endregion

        #region IEnumerator(Of ModelItem)

        /// <summary>
        /// Bounds are checked on every read, so reading before the first MoveNext (index -1) or
        /// after the end throws InvalidOperationException instead of passing a bad index to
        /// GetPath.
        /// </summary>
        public virtual ModelItem Current
        {
            get
            {
                var index = m_index;
                if (index >= 0 && index < m_p.GetNumPaths())
                {
                    var result = m_p.GetPath(index);
                    GC.KeepAlive((object) this);
                    return result;
                }
                throw new InvalidOperationException();
            }
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        #endregion

        #region Private fields

        private ModelItemCollection m_p;
        private Int32 m_index;

        #endregion
    }

    /// <summary>
    /// Wraps an LcOpSelectPathIt: a working iterator is created from m_start on the first MoveNext
    /// and disposed once it runs out, so m_start itself is never advanced or disposed here.
    /// </summary>
    class LcOpSelectPathItEnumerator : IEnumerator<ModelItem>
    {
        #region Public methods

        /// <summary>
        /// Three states: before start (make the iterator), active (advance it) and finished (m_item
        /// null, which keeps returning false until Reset).
        /// </summary>
        public virtual Boolean MoveNext()
        {
            if (m_before_start)
            {
                // A new iterator copied from m_start lets Reset restart the walk; the
                // DocumentObject is passed on to the copy as well.
                m_item = new LcOpSelectPathIt(m_start)
                {
                    DocumentObject = m_start.DocumentObject
                };
                m_before_start = false;
            }
            else if (m_item != null)
                m_item.Next();

            // An exhausted iterator is released right away, and the null that remains marks the
            // enumerator as finished for later calls to MoveNext and Current.
            if (m_item != null && !m_item.IsValid())
            {
                if (m_item != null)
                    ((IDisposable) m_item).Dispose();
                m_item = null;
            }
            var result = m_item != null;
            GC.KeepAlive((object) this);
            return result;
        }

        /// <summary>
        /// Releases any working iterator and goes back to the before-start state; the next MoveNext
        /// copies m_start again.
        /// </summary>
        public virtual void Reset()
        {
            if (m_item != null)
                ((IDisposable) m_item).Dispose();
            m_item = null;
            m_before_start = true;
        }

        #endregion

        #region IEnumerator

        Object System.Collections.IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        #endregion

        #region IEnumerator(Of ModelItem)

        /// <summary>
        /// Throws both before the first MoveNext and after the end, because m_item is null in both
        /// states.
        /// </summary>
        public virtual ModelItem Current
        {
            get
            {
                if (m_item != null)
                {
                    var result = m_item.Current();
                    GC.KeepAlive((object) this);
                    return result;
                }
                throw new InvalidOperationException();
            }
        }

        #endregion

        #region Internal construction & destruction

        /// <summary>
        /// Stores the start iterator, then Reset sets up the before-start state; this must not call
        /// MoveNext, because subclasses assign their own fields only after this constructor has
        /// run.
        /// </summary>
        internal LcOpSelectPathItEnumerator(LcOpSelectPathIt start)
        {
            m_start = start;
            Reset();
        }

        #endregion

        #region Destruction

        protected virtual void Dispose(Boolean disposing)
        {
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        #endregion

        #region Private fields

        private Boolean m_before_start;
        private LcOpSelectPathIt m_item;
        private LcOpSelectPathIt m_start;

        #endregion
    }

    partial class LcOpSelectPathItNotSelfEnumerator : LcOpSelectPathItEnumerator
    {
        #region Public methods [NativeObjectInnerImplementation]

        /// <summary>
        /// Skips every item that is a member of m_p itself. For example, if the base yields A, B, C
        /// and m_p contains A and C, the first call moves past A and returns B, and the next one
        /// moves past C and returns false.
        /// </summary>
        public override Boolean MoveNext()
        {
            if (base.MoveNext())
            {
                // Loops rather than skipping once, because several collection members can come in
                // a row.
                while (m_p.Contains(Current))
                {
                    if (!base.MoveNext())
                        return false;
                }
                return true;
            }
            return false;
        }

        #endregion

        #region Private fields

        private ModelItemCollection m_p;
        /// <summary>
        /// The base constructor receives p.BeginPathContained() and runs before m_p is assigned,
        /// which is safe only while the base constructor never calls MoveNext.
        /// </summary>
        internal LcOpSelectPathItNotSelfEnumerator(ModelItemCollection p) : base(p.BeginPathContained()) { m_p = p; }

        #endregion
    }

    /// <summary>
    /// Everything the collection's paths contain, including its own members, walked by an
    /// LcOpSelectPathItEnumerator started at BeginPathContained.
    /// </summary>
    class ModelItemCollectionDescendantsAndSelfCollection : ModelItemEnumerableCollection
    {
        #region Public methods

        public override IEnumerator<ModelItem> GetEnumerator()
        {
            var result = new LcOpSelectPathItEnumerator(m_p.BeginPathContained());
            GC.KeepAlive((object) this);
            return result;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Taken as the collection's own First, without starting a walk.
        /// </summary>
        public override ModelItem First
        {
            get
            {
                var result = m_p.First;
                GC.KeepAlive((object) this);
                return result;
            }
        }

        #endregion

        #region Public operators

        public override IEnumerable<ModelItem> Where(SearchConditionCollection conditions)
        {
            var result = ModelItemCollectionImpl.Where(m_p, conditions, SearchLocations.DescendantsAndSelf, false);
            GC.KeepAlive((object) this);
            return result;
        }

        public override IEnumerable<ModelItem> Where(SearchCondition condition)
        {
            var result = ModelItemCollectionImpl.Where(m_p, condition, SearchLocations.DescendantsAndSelf, false);
            GC.KeepAlive((object) this);
            return result;
        }

        /// <summary>
        /// Guid filtering is done by the shared helper over this sequence.
        /// </summary>
        public override IEnumerable<ModelItem> WhereInstanceGuid(Guid value)
        {
            return ModelItemCollectionImpl.WhereInstanceGuid(this, value);
        }

        #endregion

        #region Object

        public override String ToString()
        {
            return "ModelItemEnumerableCollection (ModelItemCollection.DescendantsAndSelf)";
        }

        #endregion

        #region Private fields

        private ModelItemCollection m_p;
        public ModelItemCollectionDescendantsAndSelfCollection(ModelItemCollection p) { m_p = p; }

        #endregion
    }

    /// <summary>
    /// Descendants of the collection's members, excluding the members themselves, as filtered by
    /// LcOpSelectPathItNotSelfEnumerator.
    /// </summary>
    class ModelItemCollectionDescendantsCollection : ModelItemEnumerableCollection
    {
        #region Public methods

        public override IEnumerator<ModelItem> GetEnumerator()
        {
            return new LcOpSelectPathItNotSelfEnumerator(m_p);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// There is no direct native call for the first non-member item, so a full enumerator is
        /// built and advanced once; an empty result gives null.
        /// </summary>
        public override ModelItem First
        {
            get
            {
                var enumerator = GetEnumerator();
                ModelItem result;
                if (enumerator.MoveNext())
                {
                    var e = enumerator.Current;
                    result = e;
                }
                else
                {
                    result = null;
                }
                GC.KeepAlive((object) this);
                return result;
            }
        }

        #endregion

        #region Public operators

        public override IEnumerable<ModelItem> Where(SearchConditionCollection conditions)
        {
            var result = ModelItemCollectionImpl.Where(m_p, conditions, SearchLocations.Descendants, false);
            GC.KeepAlive((object) this);
            return result;
        }

        public override IEnumerable<ModelItem> Where(SearchCondition condition)
        {
            var result = ModelItemCollectionImpl.Where(m_p, condition, SearchLocations.Descendants, false);
            GC.KeepAlive((object) this);
            return result;
        }

        public override IEnumerable<ModelItem> WhereInstanceGuid(Guid value)
        {
            return ModelItemCollectionImpl.WhereInstanceGuid(this, value);
        }

        #endregion

        #region Object

        public override String ToString()
        {
            return "ModelItemEnumerableCollection (ModelItemCollection.Descendants)";
        }

        #endregion

        #region Private fields

        private ModelItemCollection m_p;
        public ModelItemCollectionDescendantsCollection(ModelItemCollection p) { m_p = p; }

        #endregion
    }

    /// <summary>
    /// Sequence with nothing in it: MoveNext always returns false and Current always throws,
    /// whatever the call order.
    /// </summary>
    class ModelItemEmptyEnumerator : IEnumerator<ModelItem>
    {
        #region Public methods

        public virtual Boolean MoveNext()
        {
            return false;
        }

        public virtual void Reset()
        {
        }

        #endregion

        #region IEnumerator

        Object System.Collections.IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        #endregion

        #region IEnumerator(Of ModelItem)

        public virtual ModelItem Current
        {
            get
            {
                throw new InvalidOperationException();
            }
        }

        #endregion

        #region Internal construction & destruction

        internal ModelItemEmptyEnumerator()
        {
        }

        #endregion

        #region Destruction

        protected virtual void Dispose(Boolean disposing)
        {
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }

    /// <summary>
    /// Collection that is always empty; every filter returns this same object, since filtering
    /// nothing still gives nothing.
    /// </summary>
    class ModelItemEmptyCollection : ModelItemEnumerableCollection
    {
        #region Public methods

        public override IEnumerator<ModelItem> GetEnumerator()
        {
            return new ModelItemEmptyEnumerator();
        }

        #endregion

        #region Public properties

        public override ModelItem First
        {
            get
            {
                return null;
            }
        }

        #endregion

        #region Public operators

        public override IEnumerable<ModelItem> Where(SearchConditionCollection conditions)
        {
            return this;
        }

        public override IEnumerable<ModelItem> Where(SearchCondition condition)
        {
            return this;
        }

        public override IEnumerable<ModelItem> WhereInstanceGuid(Guid value)
        {
            return this;
        }

        #endregion

        #region Object

        public override String ToString()
        {
            return "ModelItemEnumerableCollection (Empty)";
        }

        #endregion
    }

    /// <summary>
    /// Walks a PropertyCategoryCollection by index and skips the categories it reports as hidden.
    /// </summary>
    class PropertyCategoryEnumerator : IEnumerator<PropertyCategory>
    {
        #region Internal construction & destruction

        internal PropertyCategoryEnumerator(PropertyCategoryCollection categories)
        {
            m_categories = categories;
            // The count is read only once, so categories added after construction are not seen by
            // this enumerator.
            m_num = categories.GetNumAttribs();
            Reset();
        }

        #endregion

        #region Destruction

        protected virtual void Dispose(Boolean disposing)
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Example with 3 categories where index 1 is hidden: from index 0 the call moves to 1,
        /// finds it hidden and stops at 2, returning true; the call after that reaches 3 and
        /// returns false.
        /// </summary>
        public virtual Boolean MoveNext()
        {
            var nextIndex = m_index + 1;
            m_index = nextIndex;
            if (nextIndex < m_num)
            {
                // The loop recomputes nextIndex from m_index so the hidden test always checks the
                // index just stored; it stops at m_num so IsAttribHidden is never asked about an
                // index past the end.
                while (m_categories.IsAttribHidden(nextIndex))
                {
                    nextIndex = m_index + 1;
                    m_index = nextIndex;
                    if (nextIndex >= m_num)
                        break;
                }
            }

            return m_index < m_num;
        }

        public virtual void Reset()
        {
            m_index = -1;
        }

        #endregion

        #region IEnumerator

        Object System.Collections.IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        #endregion

        #region IEnumerator(Of PropertyCategory)

        /// <summary>
        /// A new PropertyCategory is built on each read from the collection and the current index;
        /// only indexes at or past the count are rejected.
        /// </summary>
        public virtual PropertyCategory Current
        {
            get
            {
                var index = m_index;
                if (index < m_num)
                    return new PropertyCategory(m_categories, index);
                throw new InvalidOperationException();
            }
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        #endregion

        #region Private fields

        private PropertyCategoryCollection m_categories;
        private Int32 m_num;
        private Int32 m_index;

        #endregion
    }

    /// <summary>
    /// Enumerates the results of one LcOpFind, created in the constructor; m_result holds the last
    /// native result, and both MoveNext and Current depend on it.
    /// </summary>
    class LcOpFindEnumerator : IEnumerator<ModelItem>
    {
        #region Public methods

        /// <summary>
        /// The first call runs FindFirst, later calls run FindNext only while the last result was
        /// OK, so after the first non-OK result the enumerator stays finished until Reset.
        /// </summary>
        public virtual Boolean MoveNext()
        {
            if (m_before_start)
            {
                m_result = m_find.FindFirst();
                m_before_start = false;
            }
            else if (m_result == LcOpFindResult.eRESULT_OK)
            {
                m_result = m_find.FindNext();
            }
            var result = m_result == LcOpFindResult.eRESULT_OK;
            GC.KeepAlive((object) this);
            return result;
        }

        /// <summary>
        /// Resets the native find and sets m_result to NONE, so Current throws until the next
        /// MoveNext runs FindFirst again.
        /// </summary>
        public virtual void Reset()
        {
            m_find.Reset();
            m_before_start = true;
            m_result = LcOpFindResult.eRESULT_NONE;
        }

        #endregion

        #region IEnumerator

        Object System.Collections.IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        #endregion

        #region IEnumerator(Of ModelItem)

        /// <summary>
        /// Only an OK result means a current path exists; any other stored result makes this throw.
        /// </summary>
        public virtual ModelItem Current
        {
            get
            {
                if (m_result == LcOpFindResult.eRESULT_OK)
                {
                    var result = m_find.GetCurrentPath();
                    GC.KeepAlive((object) this);
                    return result;
                }
                throw new InvalidOperationException();
            }
        }

        #endregion

        #region Public construction & destruction

        /// <summary>
        /// Every enumerator owns its own LcOpFind, made from the document state and the search,
        /// with the document and the progress flag set on it.
        /// </summary>
        public LcOpFindEnumerator(Document doc, Search search, Boolean progress)
        {
            m_find = new LcOpFind((LcOpState) doc.State, search) {DocumentObject = doc, DisplayProgress = progress};
            Reset();
        }

        #endregion

        #region Destruction

        /// <summary>
        /// The owned find object is released only on an explicit Dispose (disposing is true), not
        /// during finalization.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                var find = m_find;
                if (find != null)
                    ((IDisposable) find).Dispose();
                GC.KeepAlive(this);
            }
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        #endregion

        #region Private fields

        private Boolean m_before_start;
        private LcOpFind m_find;
        private LcOpFindResult m_result;

        #endregion
    }

    /// <summary>
    /// Holds a document, a search and a progress flag; nothing is searched until iteration starts.
    /// </summary>
    class LcOpFindEnumerable : IEnumerable<ModelItem>
    {
        #region Public methods

        public virtual System.Collections.IEnumerator InternalGetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region IEnumerable

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return InternalGetEnumerator();
        }

        #endregion

        #region IEnumerable(Of ModelItem)

        /// <summary>
        /// Each call creates a new LcOpFindEnumerator, so each foreach over this object runs the
        /// search again from the start.
        /// </summary>
        public virtual IEnumerator<ModelItem> GetEnumerator()
        {
            return new LcOpFindEnumerator(m_doc, m_search, m_progress);
        }

        #endregion

        #region Public construction & destruction

        public LcOpFindEnumerable(Document doc, Search search, Boolean reportProgress)
        {
            m_doc = doc;
            m_search = search;
            m_progress = reportProgress;
        }

        #endregion

        #region Private fields

        private Document m_doc;
        private Search m_search;
        private Boolean m_progress;

        #endregion
    }
}
