/*
 * Wraps a takeoff entity as a search result for the UI, holding the entity, a display name and the
 * search field it matched; the search field can only be set through the constructor.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;



namespace Autodesk.Takeoff.Core.Search.UI
{
    public class EntityDetail : SearchData
    {
        private ITakeoffEntity mTakeoffEntity;
        private string mName;
        private string mSearchField;

        public EntityDetail(ITakeoffEntity takeoffEntity, string searchField)
        {
            mTakeoffEntity = takeoffEntity;
            if (mTakeoffEntity != null)
            {
                // Name is copied once here, so setting TakeoffEntity later leaves it unchanged; a
                // null entity leaves it null.
                mName = mTakeoffEntity.Name;
            }
           
            mSearchField = searchField;
        }

        public ITakeoffEntity TakeoffEntity
        {
            get { return mTakeoffEntity; }
            set { mTakeoffEntity = value; }
        }

        public override string Name
        {
            get { return mName; } 
            set { mName = value; }
        }

        public override string SearchField
        {
            get { return mSearchField; }
        }
    }
}
