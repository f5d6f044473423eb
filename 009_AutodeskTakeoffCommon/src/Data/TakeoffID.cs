/*
 * Wraps a string identifier with value equality, so two instances holding the same string compare
 * equal and hash alike; new values come from CreateTakeoffID.
 */
using System;

namespace Autodesk.Takeoff.Common.Data
{
    [System.Serializable]
    public class TakeoffID
    {
        public static TakeoffID CreateTakeoffID()
        {
            // The value is a newly generated GUID, so each call yields a distinct ID
            // independent of the current culture.
            return new TakeoffID(Guid.NewGuid().ToString());
        }

        protected TakeoffID()
            : this(null)
        { }

        protected TakeoffID(string id)
        {
            this.mId = id;
        }

        public override bool Equals(object obj)
        {
            if( obj == null ) 
            {
                return false;
            }
            
            TakeoffID otherTakeoffId = obj as TakeoffID;

            if( otherTakeoffId == null ) 
            { 
                return false ;
            }
            
            // The comparison uses the other instance's ToString, which is its stored string, so
            // two instances whose id is null also compare equal, matching the zero hash below.
            if (this.mId == otherTakeoffId.ToString())
            {
                return true;
            }

            return false;
        }

        public override string ToString()
        {
            return this.mId;
        }

        public override int GetHashCode()
        {
            return this.mId == null ? 0 : this.mId.GetHashCode();
        }

        string mId;
    }
}
