using System;

namespace Autodesk.Takeoff.Common.Data
{
    /// <summary>
    /// Identity is a string held as-is; equality and hashing both compare that string only, so two
    /// instances with the same text are interchangeable as dictionary keys.
    /// </summary>
    [System.Serializable]
    public class TakeoffID
    {
        public static TakeoffID CreateTakeoffID()
        {
            // The value is the current UTC time formatted with the current culture's default
            // pattern, so two calls within the same second yield equal IDs.
            return new TakeoffID(DateTime.UtcNow.ToString());
        }

        protected TakeoffID()
            : this(null)
        { }

        protected TakeoffID(string id)
        {
            this.mId = id;
        }

        /// <summary>
        /// Compares against the other instance's ToString, which returns its stored string; two IDs
        /// that both hold null compare equal.
        /// </summary>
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
            // Null maps to 0 so an ID built through the parameterless constructor can still be
            // hashed.
            return this.mId == null ? 0 : this.mId.GetHashCode();
        }

        string mId;
    }
}
