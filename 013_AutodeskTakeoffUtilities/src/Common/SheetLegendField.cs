/*
 * Holds a section href string, an item database id and a command type string, all set together by
 * the constructor and each readable and replaceable afterwards through its own property, with no
 * checks on any of them.
 */
using System;

namespace Autodesk.Takeoff.Utilities.Common
{
    public class SheetLegendField
    {
        /// <summary>
        /// Any string, null included, is stored as given, both here and through the SectionHref
        /// setter.
        /// </summary>
        private string mSectionHref;
        /// <summary>
        /// Any int is kept unchanged, zero and negative values included; no range is enforced.
        /// </summary>
        private int mItemDatabaseId;
        private string mCommandType;

        /// <summary>
        /// Constructor for SheetLegendField
        /// </summary>
        public SheetLegendField(string secHref, int itemDatabaseId, string commandType)
        {
            mSectionHref = secHref;
            mItemDatabaseId = itemDatabaseId;
            mCommandType = commandType;
        }

        /// <summary>
        /// Section HRef string property
        /// </summary>
        public string SectionHref
        {
            get
            {
                return mSectionHref;
            }

            set
            {
                // The setter only replaces the field; no other member is updated or notified.
                mSectionHref = value;
            }
        }
        /// <summary>
        /// Command Type property
        /// </summary>
        public string CommandType
        {
            get
            {
                return mCommandType;
            }

            set
            {
                mCommandType = value;
            }
        }


        /// <summary>
        /// Item Database Id integer property
        /// </summary>
        public int ItemDatabaseId
        {
            get
            {
                return mItemDatabaseId;
            }

            set
            {
                mItemDatabaseId = value;
            }
        }
    
    }
}
