#region Namespaces
using System;

using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;
#endregion

namespace Autodesk.Map.IM.Data
{
	/// <summary>
	/// Provides methods to find code values in the data model.
	/// </summary>
	/// <remarks>
	/// The several types of code number can be retrieved via this class.
    /// <para>
	/// Instances of <c>DMCode</c> are stored in the database processed by instances of <c>DBTable</c>.
    /// </para>
    /// <para>
	/// The "codes" that represents each type of code is given a unique <c>DMCodeNumber</c> 
	/// and an instance of this code is available via the Code property.
	/// </para>
	/// <para>
	/// This class assumes that there is only one unique <c>DMCode</c> type for any given <c>DMCodeNumber</c>.
	/// If there is more than one, only the first one when enumerating contents will be returned.
    /// </para>
	/// </remarks>
	public class DMCodes : MetaDataList<DMCode>
	{
        #region string statics Constants
        /// <summary>
        /// This is the table that holds the DMCode rows this list reads.
        /// </summary>
        internal const string tableName = "TB_DATAMODELCODE";
		#endregion

        #region Constructors
        /// <summary>
		/// Initializes a new instance of the <c>DMCodes</c> class.
		/// </summary>
		/// <param name="connection">Instance of <c>TBConnection</c> to use when querying for codes.</param>
		internal DMCodes(TBConnection connection) : base(() => new DMCode())
		{
            _tbConnection = connection;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets <c>DBTable</c> that stores <c>DMCode</c> instances.
		/// </summary>
        [NotNull]
        protected override Table Table
		{
			get
			{
				// The table is opened when it is first used rather than when this list is built,
				// so no database access happens in the constructor.
				if (_table == null)
				{
					// This throws TableMissingException if the table is not in the data model.
					// Creation is not synchronized between threads.
					_table = new DBTable(_tbConnection, tableName);
				}
				return _table;
			}
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Determines whether this <c>DMCodes</c> instance contains the specified code number.
        /// </summary>
        /// <param name="number">The code number to locate.</param>
        /// <returns>
        /// True if <c>DMCodes</c> instance contains an element with the specified code number; otherwise, false.
        /// </returns>
        public bool ContainsKey(DMCodeNumber number)
		{
            // This is a linear search through all entries, and the first match wins.
            foreach (DMCode code in this)
            {
                // An entry without a stored code has a null Code, and this call then throws
                // NullReferenceException. A null number never matches.
                if (code.Code.Equals(number))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the <c>DMCode</c> value that has the specified number.
        /// </summary>
        /// <param name="number">The code number to locate.</param>
        /// <param name="value">When this method returns, contains the DMCode, if the code number is found; otherwise, null.</param>
        /// <returns>True if <c>DMCodes</c> instance contains an element with the specified code number; otherwise, false.</returns>
        public bool TryGetValue(DMCodeNumber number, out DMCode value)
        {
            foreach (DMCode code in this)
            {
                // Same linear first-match search as ContainsKey, so duplicate code numbers return
                // only the first entry found.
                if (code.Code.Equals(number))
                {
                    value = code;
                    return true;
                }
            }
            value = null;
            return false;
        }
        #endregion

        #region Private fields

        private DBTable _table;
        private TBConnection _tbConnection;
        #endregion
	}
}
