using System.Collections.Generic;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.Validators
{
	/// <summary>
	/// A topology error found by a validator.
	/// </summary>
	/// <seealso href="ITopologyValidator.html#RuleDescriptions">List of built-in validation rules</seealso>
	public class TopologyValidationResult
	{
		/// <summary>
		/// A topology result links two features of one feature class. The values are stored exactly
		/// as passed, with no validation.
		/// </summary>
		private long _FID1;
		private long _FID2;
		private string _FCName;

		/// <summary>
		/// Constructor of the class.
		/// </summary>
		/// <param name="FID1">Feature id of the first invalid topology feature.</param>
		/// <param name="FID2">Feature id of the second invalid topology feature.</param>
		/// <param name="FCName">Name of the feature class which contains these features.</param>
		public TopologyValidationResult(long FID1, long FID2, string FCName)
		{
			// The feature class name may be null, since it is not checked.
			_FID1 = FID1;
			_FID2 = FID2;
			_FCName = FCName;
		}

		/// <summary>
		/// Gets the feature id of the first invalid topology feature.
		/// </summary>
		public long FID1
		{
			get { return _FID1; }
		}

		/// <summary>
		/// Gets the feature id of the second invalid topology feature.
		/// </summary>
		public long FID2
		{
			get { return _FID2; }
		}

		/// <summary>
		/// Gets the name of the feature class which contains these features.
		/// </summary>
		public string FCName
		{
			get { return _FCName; }
		}
	}
}
