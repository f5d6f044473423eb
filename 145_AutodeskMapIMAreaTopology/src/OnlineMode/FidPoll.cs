/*
 * Collects votes that pair an old fid with a candidate new fid, then picks a one-to-one assignment
 * from them. Vote increments a counter for each (old, new) pair. Evaluate ranks the pairs by vote
 * count, highest first, and greedily keeps a pair only if its old fid has no assignment yet, its
 * new fid is in the allowed set and no other old fid has taken that new fid yet.
 */
using System;
using Autodesk.Map.IM.Collections.Generic;

namespace Autodesk.Map.IM.AreaTopology.OnlineMode
{
    /// <summary>
    /// This class is used to delay the assignment of virtual fids
    /// as much as possible. 
    /// </summary>
    internal class FidPoll
    {
        /// <summary>
        /// Key of the ballot: one pair of old and new fid. Equality compares both fids.
        /// </summary>
        struct FidPair
        {
            long _old;
            long _new;
            public FidPair(long oldFid, long newFid)
            {
                _old = oldFid; _new = newFid;
            }
            public long OldFid { get { return _old; } }
            public long NewFid { get { return _new; } }

            #region Equality/Comparison Reimplementation
            public override bool Equals(object obj)
            {
                return obj is FidPair && Equals((FidPair)obj);
            }
            public bool Equals(FidPair pair)
            {
                return _old == pair._old && _new == pair._new;
            }
            public static bool operator ==(FidPair x, FidPair y) { return x.Equals(y); }
            public static bool operator !=(FidPair x, FidPair y) { return !x.Equals(y); }
            public override int GetHashCode()
            {
                uint hc = (uint)_new.GetHashCode();
                // The new fid's hash is rotated by 16 bits before the XOR, so swapping the two
                // fids usually gives a different hash; for example a hash of 1 becomes 0x00010000.
                return _old.GetHashCode() ^ (int)((hc << 16) | (hc >> 16));
            }
            #endregion
        }

        /// <summary>
        /// Vote count for each distinct (old, new) pair.
        /// </summary>
        HashMap<FidPair, int> _ballot;

        internal FidPoll()
        {
            _ballot = new HashMap<FidPair, int>();
        }

        /// <summary>
        /// One vote for using 'newFid' for virtual fid 'oldFid'.
        /// </summary>
        internal void Vote(long oldFid, long newFid)
        {
            FidPair pair = new FidPair(oldFid, newFid);
            // The first vote for a pair stores 1; later votes raise the stored count by one.
            if (_ballot.TryGetValue(pair, out int votes))
            {
                _ballot[pair] = votes + 1;
            }
            else
            {
                _ballot.Put(pair, 1);
            }
        }

        /// <summary>
        /// Evaluate the voting results.
        /// </summary>
        /// <param name="allowedNewFids">The set of fids that are usable</param>
        /// <returns>A dictionary[oldFid] = newFid</returns>
        internal HashMap<long, long> Evaluate(HashSet<long> allowedNewFids)
        {
            FidPair[] keys = new FidPair[_ballot.Count];
            int[] votes = new int[_ballot.Count];
            int p = 0;
            foreach (var kvp in _ballot)
            {
                keys[p] = kvp.Key;
                votes[p++] = kvp.Value;
            }
            // Sorts the counts in ascending order and moves the pair keys the same way; Array.Sort
            // is not stable, so the order among pairs with equal counts is not fixed.
            Array.Sort(votes, keys);
            HashSet<long> assignedNewFids = new HashSet<long>();
            HashMap<long, long> result = new HashMap<long, long>();
            for (int i = keys.Length - 1; i >= 0; i--)
            {
                var pair = keys[i];
                // The conditions short-circuit, so a new fid is marked as taken only when the pair
                // is actually used; a pair that loses to an earlier old fid leaves its new fid
                // free for others.
                if (!result.ContainsKey(pair.OldFid)
                    && allowedNewFids.Contains(pair.NewFid)
                    && assignedNewFids.Put(pair.NewFid))
                {
                    result.Add(pair.OldFid, pair.NewFid);
                }
            }
            return result;
        }
    }
}
