/*
 * Holds a TBConnection together with two initially empty lists, FIDs and TIDs; DeleteErases finds
 * a record by that connection's data source.
 */
using System.Collections;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Map
{
	/// <summary>
	/// Records marking Features as deleted.
	/// </summary>
	internal class DeleteErase
	{
        #region Constructors & Destructor
        internal DeleteErase(TBConnection tbc)
		{
			_tbc = tbc;
		}
        #endregion
    
		#region internal properties

		internal TBConnection TBC {get {return _tbc;}}
		/// <summary>
		/// The properties return the lists themselves, so callers add entries to them directly.
		/// </summary>
		internal ArrayList FIDs {get {return _fids;}}
		internal ArrayList TIDs {get {return _tids;}}

		#endregion

        #region Private Members
        private ArrayList _fids = new ArrayList();
		private ArrayList _tids = new ArrayList();
		private TBConnection _tbc;
	    #endregion
   }
}
