using System.Collections;

namespace Autodesk.Map.IM.Forms.Report.Content
{
    /// <summary>
    /// Create Area
    /// </summary>
    public class Zone
	{
        /// <summary>
        /// Elements
        /// </summary>
		private Elements mElements;

		/// <summary>
		/// Parent Record
		/// </summary>
		private Record mParentRecord;

		/// <summary>
		/// Area Height
		/// </summary>
		private int mAreaHeight;

		/// <summary>
		/// Definition Zone
		/// </summary>
		private Definition.Zone mDefinition;

        /// <summary>
        /// Initialize New Instance Zone
        /// </summary>
		internal Zone(Record parentRecord, Definition.Zone definition)
		{
			// The element list is created with this zone as its owner, so it is never null.
			mElements = new Elements(this);

			// Height starts at zero until layout assigns it.
			mAreaHeight = 0;

			mParentRecord = parentRecord;

			mDefinition = definition;
		}

        /// <summary>
        /// Definition
        /// </summary>
		public Definition.Zone Definition
		{
			get
			{
				return mDefinition;
			}
		}

        /// <summary>
        /// Elements
        /// </summary>
		public Elements Elements
		{
			get
			{
				return mElements;
			}
		}

        /// <summary>
        /// Area Height
        /// </summary>
		public int AreaHeight
		{
			get
			{
				return mAreaHeight;
			}
			set
			{
				mAreaHeight = value;
			}
		}
    }

    /// <summary>
    /// Zones
    /// </summary>
    internal class Zones : IEnumerable
    {
        /// <summary>
        /// Items
        /// </summary>
        ArrayList mItems;

        /// <summary>
        /// Parent Record
        /// </summary>
        Record mParentRecord;

        /// <summary>
        /// Zone
        /// </summary>
        public Zones(Record parentRecord)
        {
            mItems = new ArrayList();
            mParentRecord = parentRecord;
        }

        /// <summary>
        /// Parent Record
        /// </summary>
        public Record ParentRecord
        {
            get {
                return mParentRecord;
            }
        }

        /// <summary>
        /// Get Enumerator
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            // The enumerator yields untyped objects, so callers cast each item to Zone.
            return mItems.GetEnumerator();
        }

        /// <summary>
        /// Add Zone
        /// </summary>
        public Zone Add(Zone zone)
        {
            // No check for duplicates or null; the same zone may be added twice. The passed zone
            // is returned so the call can be chained.
            mItems.Add(zone);
            return zone;
        }

        /// <summary>
        /// Item
        /// </summary>
        public Zone Item(int index)
        {
            // Throws ArgumentOutOfRangeException outside 0 to Count-1. Also throws
            // InvalidCastException if a non-Zone item was ever stored.
            return (Zone)mItems[index];
        }

        /// <summary>
        /// Count
        /// </summary>
        public int Count
        {
            get {
                return mItems.Count;
            }
        }
    }
}
