/*
 * Holds a markup zone: its id, href, name, entity database ids, color, hatch and markup. Identity
 * rests on href and id alone, so Equals and GetHashCode ignore name, color and entity ids. The id
 * and href setters ignore one sentinel value each, so a blank assignment leaves the earlier value
 * in place.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;
using System.Drawing;

namespace Autodesk.Takeoff.DataModel.Entities
{
    [System.Serializable]
    public class Zone : Observable, IZone, IADRMarkup
    {
        private int mID;
        private string mHref;
        private string mName;
        private IEnumerable<int> mEntityDBIds;
        private Color mClr;
        private ITakeoffHatch mHatch;
        private Markup mMarkup;

        /// <summary>
        /// Defaults to id -1, empty href and name, and an empty id list.
        /// </summary>
        public Zone() : this(-1, string.Empty, string.Empty, new List<int>(0) )
        {
        }

        public Zone(int id, string href, string name, IEnumerable<int> instanceIds)
        {
            mID = id;
            mHref = href;
            mName = name;
            // Copying into a new list means later changes to the caller's sequence do not reach
            // this zone; a null sequence makes the List constructor throw ArgumentNullException.
            mEntityDBIds = new List<int>(instanceIds);
            mHatch = null;
            mMarkup = null;
        }

        /// <summary>
        /// Assigning 0 is ignored, so a zone created with -1 keeps -1 after MarkupID = 0.
        /// </summary>
        public int MarkupID { get { return mID; } set { if (value != 0) mID = value; } }
        /// <summary>
        /// Only String.Empty is ignored; null is still stored.
        /// </summary>
        public string Href { get { return mHref; } set { if (value != String.Empty) mHref = value; } }
        public string Name { get { return mName; } set { mName = value; } }
        public IEnumerable<int> EntityDBIds { get { return mEntityDBIds; } }
        public Color Color { get { return mClr; } set { mClr = value; } }
        public ITakeoffHatch Hatch { get { return mHatch; } set { mHatch = value; } }
        public Markup Markup { get { return mMarkup; } set { mMarkup = value; } }

        public void UpdateEntitiesId(IEnumerable<int> entities)
        {
            mEntityDBIds = new List<int>(entities);
        }

        public override bool Equals(object obj)
        {
            Zone zone = obj as Zone;

            // Anything that is not a Zone falls back to the base comparison.
            if (zone == null)
                return base.Equals(obj);

            if (String.Equals(mHref, zone.mHref) &&
                mID == zone.mID)
                return true;

            return false;
        }

        public override int GetHashCode()
        {
            // Hashes the same two fields Equals compares, e.g. href "a" and id 12 hash the string
            // "a12", so equal zones always hash alike; a null href concatenates as empty.
            return (mHref + mID.ToString()).GetHashCode();
        }

        public override string ToString()
        {
            return mName.ToString();
        }
    }
}
