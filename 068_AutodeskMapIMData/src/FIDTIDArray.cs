/*
 * Holds a growable list of FID/TID pairs and answers queries over it; when built from a
 * FeatureList, each TID is the feature's class ID. Pairs come in from parallel arrays, a
 * FeatureList or Add calls. The list is its own comparer: Sort stores a flag in _sortFIDs, and
 * Compare reads it to order by FID or by TID. RemoveDuplicateFIDs depends on sorting by FID first.
 * GetFidsAndTidsWithGeometry builds a filtered copy, sorts it by TID and flattens it through
 * GetFidsAndTids. The query methods return null arrays, not empty ones, when nothing is found.
 */
using System;
using System.Collections;
using System.Globalization;
using log4net;

namespace Autodesk.Map.IM.Data
{

	/// <summary>
	/// Immutable pair: both values are set once in the constructor and only exposed through
	/// getters.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("FC Id = {TID}; FID = {FID}")]
	public class FidTidPair
	{
		readonly long _fid;
		readonly long _tid;

		public FidTidPair(long fid, long tid)
		{
			_fid = fid;
			_tid = tid;
		}
		public long FID {get{ return _fid;}}
		public long TID {get{ return _tid;}}
	}

	[System.Diagnostics.DebuggerDisplay("FidTidArray Count={_arr.Count}")]
	public class FidTidArray :IComparer
	{
		/// <summary>
		/// Untyped storage; every read casts an element to FidTidPair, so only pairs should go in
		/// through Add or the constructors.
		/// </summary>
		readonly ArrayList _arr;
		/// <summary>
		/// Shared with Compare: true orders by FID, false by TID. Sort overwrites it on every call.
		/// </summary>
		bool _sortFIDs = true;
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		public FidTidArray()
		{
            _arr = new ArrayList();
        }

		public FidTidArray(int count)
		{
			if(count < 0)
			{
    			throw new ArgumentOutOfRangeException("count", count, "The count argument is negative.");
			}
            _arr = new ArrayList(count);
		}

		public FidTidArray(long[] fidArr, long[] tidArr)
		{
			if(fidArr == null)
			{
				throw new ArgumentNullException("fidArr");
			}
			if(tidArr == null)
			{
				throw new ArgumentNullException("tidArr");
			}
			int count;
			// Pairs are built by position, e.g. fidArr {10, 11} and tidArr {3, 4} give (10,3) and
			// (11,4).
			if((count = fidArr.Length) != tidArr.Length)
			{
				throw new ArgumentException("Arrays not of equal size.");
			}
            _arr = new ArrayList(count);
            for (int i = 0; i < count; i++)
            {
                _arr.Add(new FidTidPair(fidArr[i], tidArr[i]));
            }
        }

		public FidTidArray(FeatureList featureList)
		{
			if (featureList == null) throw new ArgumentNullException("featureList");
			int count = featureList.Count;
            _arr = new ArrayList(count);
            for (int i = 0; i < count; i++)
            {
                Feature fe = featureList[i];
                _arr.Add(new FidTidPair(fe.FID, fe.FeatureClass.ID));
            }
        }

		public int Add(FidTidPair ftp)
		{
			// Returns the index the pair was stored at; duplicates are not checked, so the same
			// FID can appear more than once.
			return _arr.Add(ftp);
		}

		public int Add(long fid, long tid)
		{
			return Add(new FidTidPair(fid, tid));
		}

		public void Sort(bool sortFIDs)
		{
			_sortFIDs = sortFIDs;
            // Passes this instance as the comparer, so Compare sees the flag set on the line
            // above. ArrayList.Sort is unstable, so pairs with equal keys may change their
            // relative order.
            _arr.Sort(this);
        }

		public FidTidPair[] ToArray()
		{
			return (FidTidPair[])_arr.ToArray(typeof(FidTidPair));
		}

		/// <summary>
		/// Linear scan. When no pair has the TID, it returns 0 and FIDs is null, so callers should
		/// check the count before using the array.
		/// </summary>
		public int GetFidsOfTid(long TID, out long[] FIDs)
		{
			ArrayList fidsList = new ArrayList();
			int count = _arr.Count;
			for(int i=0; i < count; i++)
			{
				FidTidPair pair = (FidTidPair)_arr[i];
				if(pair.TID == TID)
				{
					fidsList.Add(pair.FID);
				}
			}
			if(fidsList.Count == 0)
			{
				FIDs = null;
			}
			else
			{
				FIDs = (long[])fidsList.ToArray(typeof(long));
			}
			return fidsList.Count;
		}

		public int GetTids(out long[] TIDs)
		{
			ArrayList tidsList = new ArrayList();
			int count = _arr.Count;
            for (int i = 0; i < count; i++)
            {
                FidTidPair pair = (FidTidPair)_arr[i];
                // Keeps the first-seen order of distinct TIDs, e.g. pairs with TIDs 5, 3, 5 give
                // {5, 3}; Contains makes each check a scan of the list built so far.
                if (!tidsList.Contains(pair.TID))
                {
                    tidsList.Add(pair.TID);
                }
            }
            if(tidsList.Count == 0)
			{
				TIDs = null;
			}
			else
			{
				TIDs = (long[])tidsList.ToArray(typeof(long));
			}
			return tidsList.Count;
		}

		public int GetFidsAndTids(out long[] FIDs, out long[] TIDs)
		{
			// With an empty list, both outputs stay null and 0 is returned.
			FIDs = TIDs = null;
			int count = _arr.Count;
			if(count > 0)
			{
                FIDs = new long[count];
                TIDs = new long[count];
                for (int i = 0; i < count; i++)
                {
                    FidTidPair pair = (FidTidPair)_arr[i];
                    FIDs[i] = pair.FID;
                    TIDs[i] = pair.TID;
                }
            }
            return count;
		}

		public int GetFidsAndTidsWithGeometry(TBConnection tbConnection, out long[] FIDs, out long[] TIDs)
		{
			if(tbConnection == null)
			{
				throw new ArgumentNullException("tbConnection");
			}
			// Filters into a new array, so this instance's contents and order are left unchanged.
			FidTidArray fidTidArrayWithGeometry = new FidTidArray(_arr.Count);
            foreach (FidTidPair fidTid in _arr)
			{
				// A pair is dropped, with a warning, when no feature class is found for its TID;
				// pairs of attribute-table classes are dropped silently.
				FeatureClass fc = tbConnection.FeatureClasses[fidTid.TID];
                if (fc == null)
                {
                    logger.WarnFormat(CultureInfo.InvariantCulture,
                                      "No feature class can be found for FC Id = {0}",
                                      fidTid.TID);
                }
                else
                {
                    if (!fc.IsAttributeTable)
                    {
                        fidTidArrayWithGeometry.Add(fidTid);
                    }
                }
            }
            // Sorts the copy by TID, so the returned arrays are ordered by feature class.
            fidTidArrayWithGeometry.Sort(false);
            return fidTidArrayWithGeometry.GetFidsAndTids(out FIDs, out TIDs);
        }

        public void RemoveDuplicateFIDs()
		{
			int count = Count;
			if(count < 1) return;
			// After sorting by FID, duplicates sit next to each other. The loop runs backwards so
			// that RemoveAt never shifts indices still to be visited. In each run of equal FIDs,
			// the element at the highest sorted index is kept.
			Sort(true);
			long prevFid = -1;
			for(int i=count-1; i>-1; i--)
			{
				FidTidPair ftp = (FidTidPair)_arr[i];
				if(ftp.FID == prevFid)
				{
					_arr.RemoveAt(i);
				}
				else
				{
					prevFid = ftp.FID;
				}
			}
		}

		/// <summary>
		/// Builds a new array on each get and returns null for an empty list.
		/// </summary>
		public long[] FIDs
		{
			get
			{
				long[] fids = null;
				int count = _arr.Count;
				if(count > 0)
				{
                    fids = new long[count];
                    for (int i = 0; i < count; i++)
                    {
                        FidTidPair pair = (FidTidPair)_arr[i];
                        fids[i] = pair.FID;
                    }
                }
                return fids;
            }
		}

		public int Count
		{
			get
			{
				return _arr != null ? _arr.Count : 0;
			}
		}

        // IComparer Members
		public int Compare(object x, object y)
		{
			// Orders nulls before pairs, and two nulls count as equal; any non-null object that is
			// not a FidTidPair throws.
			if(x == null && y == null){ return 0; }
			FidTidPair xFTP = x as FidTidPair;
			FidTidPair yFTP = y as FidTidPair;
			if(x != null && xFTP == null)
			{
				throw new ArgumentException("parameter is not null and not of the FidTidPair type", "x");
			}
			if(y != null && yFTP == null)
			{
				throw new ArgumentException("parameter is not null and not of the FidTidPair type", "y");
			}
			if(x == null){ return -1; }
			if(y == null){ return 1; }
			// Compares only the selected key, so (7,1) and (7,2) compare as 0 when sorting by FID.
			if(_sortFIDs)
			{
				return xFTP.FID.CompareTo(yFTP.FID);
			}
			return xFTP.TID.CompareTo(yFTP.TID);
        }
	}
}
