using System;

namespace Autodesk.Takeoff.DataModel.Entities
{
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Common.Interfaces.Data;
    using Autodesk.Takeoff.Common.Data;

    #region NativeObject
    /// <summary>
    /// This is an implementation of the INativeObject interface.
    /// </summary>
    [Serializable]
    public class NativeObject : Observable, INativeObject
    {
        #region Variables and other Consts
        private int mID;
        private string mHref = null;        
        #endregion

        #region ID, Href
        /// <summary>
        /// ID of the Autodesk.NativeObject (from the database)
        /// </summary>
        public int ID
        {
            set
            {
                // Zero is ignored, so an ID once set cannot be reset to zero through this setter.
                if (value != 0)
                {
                    mID = value;
                }
            }

            get
            {
                return mID;
            }
        }

        /// <summary>
        /// Href of the Autodesk.NativeObject (from the database)
        /// </summary>
        public string Href
        {
            get
            {
                return mHref;
            }

            set
            {
                // An empty string is ignored and the previous Href is kept; null is still stored.
                if (value != String.Empty)
                {
                    mHref = value;
                }
            }
        }

        #endregion        
    }
    #endregion
}
