using System.Collections.Generic;
using System.Xml.Serialization;

namespace Autodesk.Map.IM.Plot.Data.Model
{
    /// <summary>
    /// A container class for crs info
    /// </summary>
    [System.Serializable]
    public class CsInfo
    {
        #region private fields

        /// <summary>
        /// Caches all Cs
        /// </summary>
        private IDictionary<long, CsArea> allAreas;

        /// <summary>
        /// container for Cs
        /// </summary>
        private List<CsArea> areas = new List<CsArea>();

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets Cs's
        /// </summary>
        public List<CsArea> CsAreas 
        {
            // This returns the live list. Adding to it afterwards does not refresh the SRID
            // lookup, because only the setter rebuilds the lookup.
            get => this.areas;
            set
            {
                // The XmlSerializer may assign the list through this setter. The lookup is
                // therefore rebuilt whenever the list is replaced, so a stale cache never outlives
                // the list it was built from.
                this.areas = value;
                this.InitializeAreaLookup();
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Gets the CSArea object with the specified SRID
        /// </summary>
        /// <param name="srid">The SRID to search for</param>
        /// <param name="csArea">The output instance of the matching CsArea</param>
        /// <returns>True, if the instance with the specified SRID was found, false if an instance with the specifid SRID
        /// could not be found.</returns>
        public bool TryGetBySrid(long srid, out CsArea csArea)
        {
            csArea = null;
            // If the list was never assigned through the setter, the lookup is built lazily on
            // first use. After that the field is never null, even when the list is null.
            if (this.allAreas == null)
                this.InitializeAreaLookup();
            return this.allAreas.TryGetValue(srid, out csArea);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Delivers all cs using the cache
        /// </summary>
        private void InitializeAreaLookup()
        {
            this.allAreas = new Dictionary<long, CsArea>();
            // A null list leaves an empty lookup, so every later TryGetBySrid returns false
            // instead of throwing.
            if (this.areas == null)
                return;
            foreach (CsArea csArea in this.areas)
            {
                // When an SRID appears more than once, the first entry wins and later duplicates
                // are ignored. Dictionary.Add would throw on a duplicate key.
                if (!this.allAreas.ContainsKey(csArea.Srid))
                    this.allAreas.Add(csArea.Srid, csArea);
            }
        }

        #endregion
    }
}
