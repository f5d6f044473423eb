using System;
using System.Data.Common;
using Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper;

namespace Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper
{
	/// <summary>
	/// Represents an exception from the ADO.Net provider wrapper layer for Feature Service.
	/// </summary>
	[Serializable]
	public class AdoNetWrapperException : FeatureServiceWrapperException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AdoNetWrapperException"/> class.
		/// </summary>
		internal AdoNetWrapperException(string commandText, string providerName, string message) : base (commandText, providerName, message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AdoNetWrapperException"/> class.
		/// </summary>
		internal AdoNetWrapperException(string commandText, string providerName, string message, System.Exception innerException) : base (commandText, providerName, message, innerException)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AdoNetWrapperException"/> class.
		/// </summary>
		internal AdoNetWrapperException(long nativeErrorCode, string commandText, string providerName, string message, System.Exception innerException) : base (nativeErrorCode, commandText, providerName, message, innerException)
		{
		}
	}
}
