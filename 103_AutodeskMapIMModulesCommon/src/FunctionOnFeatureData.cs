using System.Collections.Generic;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Common
{
	/// <summary>
	/// A class that contains all the data needed by each function on the explorer bar for each process of this type, so that this data can be passed in the <see cref="UtilityFunctionsOnFeature.InvokeFunctionOnFeature"/> method
	/// </summary>
	public class FunctionOnFeatureData
	{
		/// <summary>
		/// Feature class of the features that will be processed.
		/// </summary>
		[NotNull]
		public FeatureClass fc;

		/// <summary>
		/// List with the list of FID's of the features that will be processed. 
		/// </summary>
		[NotNull]
		public List<long> selectedFids;

		/// <summary>
		/// Contains a list (will only exist if there is any error) of all features for which a given process has failed, and also contains the error messages. 
		/// </summary>
		[NotNull]
		public Dictionary<long, StringBuilder> errorFids;

		/// <summary>
		/// Internal so that only this assembly reads it, when it shows the result message.
		/// </summary>
		[NotNull]
		internal string moduleName;
		[NotNull]
		internal Document document;

		/// <summary>
		/// If we have a specific feature, only that feature will be selected
		/// </summary>
		[CanBeNull]
		public Feature specificFeature;

		/// <summary>
		/// Creates a new instance of the <see cref="FunctionOnFeatureData"/> class.
		/// </summary>
		public FunctionOnFeatureData([NotNull] FeatureClass fc, [NotNull] string moduleName, [NotNull] List<long> selectedFids, [NotNull] Dictionary<long, StringBuilder> errorFids, [NotNull] Document document, [CanBeNull] Feature specificFeature)
		{
			// The references are stored as given; errorFids is the same dictionary the worker
			// fills and ShowSuccessOrError reads.
			this.fc = fc;
			this.selectedFids = selectedFids;
			this.errorFids = errorFids;
			this.specificFeature = specificFeature;
			this.moduleName = moduleName;
			this.document = document;
		}
	}
}
