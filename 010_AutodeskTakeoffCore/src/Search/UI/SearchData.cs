/*
 * Holds one search's results for the search UI, under an abstract base that exposes a display name
 * and the searched text. SearchResult is built only through Create, which copies the caller's
 * entity, document and comparison lists into lists it owns. It then sorts the entities into group,
 * item and object lists by the interfaces they implement. It also records which section documents
 * were visited and copies the root-node expansion flags. The UI afterwards reads these lists and
 * dictionaries, and reads and writes the expansion flags and the name.
 */
using System.Collections;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces.Data;

namespace Autodesk.Takeoff.Core.Search.UI
{
    public abstract class SearchData
    {
        /// <summary>
        /// A null argument gives false; otherwise the result is a plain runtime type test, so
        /// SearchResult passes for T = SearchData or T = SearchResult.
        /// </summary>
        public static bool IsType<T>(SearchData searchData) where T : SearchData
        {
            if (searchData == null)
                return false;
            else
                return searchData is T;
        }

        public abstract string Name
        {            
            get;
            set;
        }
        public abstract string SearchField
        {
            get;
        }
    }

    // searching reult data model
    public class SearchResult : SearchData
    {
        #region Filed
        /// <summary>
        /// Private copies of the caller's entities, so changes to the caller's list after
        /// construction do not reach this result.
        /// </summary>
        private IList<ITakeoffEntity> mSearchResultEntities;
        /// <summary>
        /// These three lists are filled from mSearchResultEntities by StoreSearchResultByType. An
        /// entity can sit in more than one of them.
        /// </summary>
        private IList<ITakeoffEntity> mSearchGroups;
        private IList<ITakeoffEntity> mSearchInstances;
        private IList<ITakeoffEntity> mSearchObjects;
        private IList<IDocumentElement> mSearchDocuments;
        private IList<IComparisonResult> mSearchComparisons;

        private bool mDocumentsExpanded;
        private bool mGroupsExpanded;
        private bool mObjectsExpanded;
        private bool mInstancesExpanded;
        private bool mComparisonsExpanded;

        /// <summary>
        /// Maps an entity or document to a visited flag. mBrowserNodeVistDictionary holds only
        /// ISection documents, with the Visited value they had at construction time.
        /// </summary>
        private IDictionary<ITakeoffEntity, bool> mVisitDictionary;
        private IDictionary<IDocumentElement, bool> mBrowserNodeVistDictionary;

        private string mName;
        private string mSearchField;
        #endregion // Field 

        #region  Interface

        /// <summary>
        /// The only public way to build a SearchResult, because the constructor is private.
        /// </summary>
        public static SearchResult Create(string SearchField, IList<ITakeoffEntity> searchResultEntities, IList<IDocumentElement> searchDocuments, IList<IComparisonResult> searchComparisons, SearchResultRootNodeExpanded searchResultRootNodeExpanded)
        {
            return new SearchResult(SearchField, searchResultEntities, searchDocuments, searchComparisons, searchResultRootNodeExpanded);
        }

        #endregion // Interface

        #region Constructor

        /// <summary>
        /// All list arguments and searchResultRootNodeExpanded must be non-null. A null list throws
        /// when BuildSearchResult enumerates it, and a null flags object throws on the first read.
        /// </summary>
        private SearchResult(string SearchField, IList<ITakeoffEntity> searchResultEntities, IList<IDocumentElement> searchDocuments, IList<IComparisonResult> searchComparisons, SearchResultRootNodeExpanded searchResultRootNodeExpanded)
        {
            mSearchResultEntities = new List<ITakeoffEntity>();
            mSearchGroups = new List<ITakeoffEntity>();
            mSearchInstances = new List<ITakeoffEntity>();
            mSearchObjects = new List<ITakeoffEntity>();
            mVisitDictionary = new Dictionary<ITakeoffEntity, bool>();
            mBrowserNodeVistDictionary = new Dictionary<IDocumentElement, bool>();
            mSearchDocuments = new List<IDocumentElement>();
            mSearchComparisons = new List<IComparisonResult>();

            mSearchField = SearchField;

            // The expansion flags are copied by value, so later changes to the
            // SearchResultRootNodeExpanded object do not affect this result.
            mDocumentsExpanded = searchResultRootNodeExpanded.DocumentsExpanded;
            mGroupsExpanded = searchResultRootNodeExpanded.GroupsExpanded;
            mObjectsExpanded = searchResultRootNodeExpanded.ObjectsExpanded;
            mInstancesExpanded = searchResultRootNodeExpanded.InstancesExpanded;
            mComparisonsExpanded = searchResultRootNodeExpanded.ComparisonsExpanded;

            // For SearchField "wall" the name is "\"wall\" " followed by the resource text and a
            // trailing space. A null SearchField concatenates as empty, which gives "\"\" ".
            mName = '"' + mSearchField + '"' + " " + Properties.Resources.STR_SEARCHRESULT + " ";

            // Order matters: StoreSearchResultByType and BuildContentBrowserVisitDictionary read
            // the lists that BuildSearchResult fills. Calling them earlier would leave the
            // per-type lists and the visit dictionary empty.
            BuildSearchResult(searchResultEntities, searchDocuments, searchComparisons);
            StoreSearchResultByType();
            BuildEntityVisitDictionary();
            BuildContentBrowserVisitDictionary();
        }

        #endregion // Constructor
        
        #region Private Method

        /// <summary>
        /// Each entity is tested against three interfaces independently. An entity that is both an
        /// ITakeoffGroup and an ITakeoffItem lands in both mSearchGroups and mSearchObjects.
        /// </summary>
        private void StoreSearchResultByType()
        {
            if(mSearchResultEntities == null)
                return;

            foreach (ITakeoffEntity searchEntity in mSearchResultEntities)
            {
                ITakeoffGroup group = searchEntity as ITakeoffGroup;
                if (group != null)
                {
                    mSearchGroups.Add(searchEntity);
                }
                ITakeoffItem takeoffItem = searchEntity as ITakeoffItem;
                if (takeoffItem != null)
                {
                    mSearchObjects.Add(searchEntity);
                }
                ITakeoffObject instance = searchEntity as ITakeoffObject;
                if (instance != null)
                {
                    mSearchInstances.Add(searchEntity);
                    continue;
                }
            }
        }

        private void BuildEntityVisitDictionary()
        {

        }

        /// <summary>
        /// Records the current Visited state of each ISection among the documents. Non-section
        /// documents get no entry, so callers must use TryGetValue or ContainsKey.
        /// </summary>
        private void BuildContentBrowserVisitDictionary()
        {
            foreach (IDocumentElement document in mSearchDocuments)
            {
                ISection section = document as ISection;
                // Dictionary.Add throws ArgumentException if the same section appears twice in the
                // search documents.
                if (section != null)
                    mBrowserNodeVistDictionary.Add(document, section.Visited);
            }
        }

        /// <summary>
        /// Copies element by element, so this result owns its lists. Order and duplicates from the
        /// inputs are kept.
        /// </summary>
        private void BuildSearchResult(IList<ITakeoffEntity> searchResultEntities, IList<IDocumentElement> searchDocuments, IList<IComparisonResult> searchComparisons)
        {
            foreach (ITakeoffEntity entity in searchResultEntities)
            {
                mSearchResultEntities.Add(entity);
            }

            foreach (IDocumentElement documentEntity in searchDocuments)
            {
                mSearchDocuments.Add(documentEntity);
            }

            foreach (IComparisonResult comparisonEntity in searchComparisons)
            {
                mSearchComparisons.Add(comparisonEntity);
            }            
        }

        #endregion // Private Method

        #region Property

        public override string SearchField
        {
            get { return mSearchField; }
        }

        /// <summary>
        /// These getters return the internal lists themselves, so a caller that adds or removes
        /// items changes this result.
        /// </summary>
        public IList<ITakeoffEntity> SearchResultEntities
        {
            get { return mSearchResultEntities; }
        }

        public IList<IComparisonResult> SearchComparisons
        {
            get { return mSearchComparisons; }
        }

        public IList<ITakeoffEntity> SearchGroups
        {
            get { return mSearchGroups; }
        }

        public IList<ITakeoffEntity> SearchObjects
        {
            get { return mSearchObjects; }
        }

        public IList<ITakeoffEntity> SearchInstances
        {
            get { return mSearchInstances; }
        }

        public IList<IDocumentElement> SearchDocuments
        {
            get { return mSearchDocuments; }
        }

        /// <summary>
        /// The setters let the UI store the current expanded state of each root node back on the
        /// result.
        /// </summary>
        public bool DocumentsExpands
        {
            get { return mDocumentsExpanded; }
            set { mDocumentsExpanded = value; }
        }

        public bool GroupExpands
        {
            get { return mGroupsExpanded; }
            set { mGroupsExpanded = value; }
        }

        public bool ObjectExpands
        {
            get { return mObjectsExpanded; }
            set { mObjectsExpanded = value; }
        }

        public bool InstanceExpands
        {
            get { return mInstancesExpanded; }
            set { mInstancesExpanded = value; }
        }

        public bool ComparisonsExpands
        {
            get { return mComparisonsExpanded; }
            set { mComparisonsExpanded = value; }
        }

        public IDictionary<ITakeoffEntity, bool> EntityVisitDictionary
        {
            get{return mVisitDictionary;}
        }

        public IDictionary<IDocumentElement, bool> ConntentBrowserDictionary
        {
            get { return mBrowserNodeVistDictionary; }
        }

        public override string Name
        {
            get { return mName; }
            set { mName = value; }
        }
        
        #endregion // Property
    }

}
