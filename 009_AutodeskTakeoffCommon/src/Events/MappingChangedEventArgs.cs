/*
 * Event data mapping each takeoff object to its list of TeltaTro values, with helpers that return
 * null instead of throwing when the dictionary or a key is missing.
 */
#region

using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;

#endregion

namespace Autodesk.Takeoff.Common.Events
{
    public class MappingChangedEventArgs : EventArgs
    {
        #region public methods

        public MappingChangedEventArgs(Dictionary<ITakeoffObject, IList<TeltaTro>> teltaTroDictionary)
        {
            mTeltaTroDictionary = teltaTroDictionary;
        }

        #endregion

        #region private members

        private Dictionary<ITakeoffObject, IList<TeltaTro>> mTeltaTroDictionary;

        #endregion

        #region properties

        public Dictionary<ITakeoffObject, IList<TeltaTro>> TeltaTroDictionary
        {
            get { return mTeltaTroDictionary; }
        }

        public ICollection<ITakeoffObject> TakeoffObjects
        {
            get
            {
                if (mTeltaTroDictionary != null)
                {
                    // Returns the dictionary's live key collection, not a snapshot.
                    return mTeltaTroDictionary.Keys;
                }

                return null;
            }
        }

        #endregion

        #region operations

        public IList<TeltaTro> GetTeltaTro(ITakeoffObject takeoffObj)
        {
            // ContainsKey guards the indexer, so an absent key gives null instead of
            // KeyNotFoundException; a null takeoffObj still throws ArgumentNullException from
            // ContainsKey when the dictionary exists.
            if (mTeltaTroDictionary != null && mTeltaTroDictionary.ContainsKey(takeoffObj))
            {
                return mTeltaTroDictionary[takeoffObj];
            }

            return null;
        }

        #endregion
    }
}
