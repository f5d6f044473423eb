using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
	/// <summary>
	/// Editor that filters for <see cref="FeatureNode"/>s.
	/// </summary>
	public class SelectFeatureClassEditor : GenericStructureNodeEditor<FeatureClassNode>
	{
		/// <summary>
		/// The selection mode.
		/// </summary>
		/// <returns>Only one <see cref="FeatureNode"/> can be selected.</returns>
		protected override SelectionMode SelectionMode
		{
			get
			{
				return SelectionMode.One;
			}
		}

		/// <summary>
		/// Gets all structure nodes out of the <see cref="UpdateVersionNode"/> or from child nodes of the editing node.
		/// </summary>
		/// <param name="editingValue">The editing value.</param>
		/// <param name="editingNode">The editing node.</param>
		/// <param name="versionNode">The version node.</param>
		/// <returns>
		/// The <see cref="ICollection{FeatureClassNode}" />, from which an user can select a new node.
		/// </returns>
		protected override List<FeatureClassNode> GetAllStructureNodes(
			object editingValue,
			StructureNode editingNode,
			UpdateVersionNode versionNode)
		{
			return FilterFeatureClasses(editingValue as string, versionNode.GetAllFeatureClassNodes());
		}

		/// <summary>
		/// Filters the feature classes.
		/// </summary>
		/// <param name="inputFcName">Name pattern that can be used for find the desired FC.</param>
		/// <param name="featureClasses">The feature classes.</param>
		/// <returns>List of feature classes, the user should select.</returns>
		[NotNull]
		protected virtual List<FeatureClassNode> FilterFeatureClasses(
			[CanBeNull] string inputFcName,
			[NotNull] List<FeatureClassNode> featureClasses)
		{
			// A null pattern counts as empty, which turns into a regex that matches every name.
			string pattern = inputFcName ?? string.Empty;

			bool featureClassWasFound = featureClasses.Exists(fcNode =>
				string.Equals(inputFcName, fcNode.Name, StringComparison.CurrentCultureIgnoreCase));

			// An exact name match, ignoring case, returns the whole list so the user can still
			// pick any class.
			if (featureClassWasFound)
				return featureClasses;

			// Only '*' is treated as a wildcard; any other regex metacharacters in the input keep
			// their regex meaning, and the pattern is not anchored, so "ab" also matches "xaby".
			pattern = pattern.Replace("*", ".*");
			var regex = new Regex(pattern, RegexOptions.IgnoreCase);

			List<FeatureClassNode> filteredFeatureClassList = featureClasses.FindAll(
				fcNode =>
				fcNode.Name != null && regex.IsMatch(fcNode.Name));

			// When nothing matches, the full list is shown instead of an empty picker.
			if (filteredFeatureClassList.Count == 0)
			{
				return featureClasses;
			}

			return filteredFeatureClassList;
		}

		/// <summary>
		/// Transforms the selected <see cref="FeatureClassNode"/> into the appropriate return class.
		/// </summary>
		/// <param name="selectedNode">The selected node.</param>
		/// <returns>
		/// The value that should return this <see cref="T:System.Drawing.Design.UITypeEditor" />.
		/// </returns>
		protected override object TransformSelectedItemToReturnValue(FeatureClassNode selectedNode)
		{
			return selectedNode.Name ?? string.Empty;
		}
	}

	/// <summary>
	/// Editor that filters for Line-<see cref="FeatureNode"/>s.
	/// </summary>
	public class SelectLineFeatureClassEditor : SelectFeatureClassEditor
	{
		/// <summary>
		/// Filters the feature classes.
		/// </summary>
		/// <param name="inputFcName">Name pattern that can be used for find the desired FC.</param>
		/// <param name="featureClasses">The feature classes.</param>
		/// <returns>list of feature classes, the user should select.</returns>
		[NotNull]
		protected override List<FeatureClassNode> FilterFeatureClasses(
			string inputFcName,
			List<FeatureClassNode> featureClasses)
		{
			featureClasses = base.FilterFeatureClasses(inputFcName, featureClasses);

			// lrs definitions are only valid on line featureclass
			featureClasses = featureClasses.FindAll(node => node.Type == FeatureClassType.Line);
			// Type filtering runs after name filtering, so a name that matched only classes of
			// another type gives an empty result, not the full list.
			return featureClasses;
		}
	}

	/// <summary>
	/// Editor that filters for Point-<see cref="FeatureNode"/>s.
	/// </summary>
	public class SelectPointFeatureClassEditor : SelectFeatureClassEditor
	{
		/// <summary>
		/// Filters the feature classes.
		/// </summary>
		/// <param name="inputFcName">Name pattern that can be used for find the desired FC.</param>
		/// <param name="featureClasses">The feature classes.</param>
		/// <returns>list of feature classes, the user should select.</returns>
		[NotNull]
		protected override List<FeatureClassNode> FilterFeatureClasses(
			string inputFcName,
			List<FeatureClassNode> featureClasses)
		{
			featureClasses = base.FilterFeatureClasses(inputFcName, featureClasses);

			featureClasses = featureClasses.FindAll(node => node.Type == FeatureClassType.Point);
			return featureClasses;
		}
	}

	/// <summary>
	/// Editor that filters for Centroid-<see cref="FeatureNode"/>s.
	/// </summary>
	public class SelectCentroidFeatureClassEditor : SelectFeatureClassEditor
	{
		/// <summary>
		/// Filters the feature classes.
		/// </summary>
		/// <param name="inputFcName">Name pattern that can be used for find the desired FC.</param>
		/// <param name="featureClasses">The feature classes.</param>
		/// <returns>list of feature classes, the user should select.</returns>
		[NotNull]
		protected override List<FeatureClassNode> FilterFeatureClasses(
			string inputFcName,
			List<FeatureClassNode> featureClasses)
		{
			featureClasses = base.FilterFeatureClasses(inputFcName, featureClasses);

			featureClasses = featureClasses.FindAll(node => node.Type == FeatureClassType.Centroid);
			return featureClasses;
		}
	}

	/// <summary>
	/// Editor, that filters for model feature classes.
	/// </summary>
	public class ModelFeatureClassEditor : SelectFeatureClassEditor
	{
		/// <summary>
		/// Filters the feature classes.
		/// </summary>
		/// <param name="inputFcName">Name pattern that can be used for find the desired FC.</param>
		/// <param name="featureClasses">The feature classes.</param>
		/// <returns>list of feature classes, the user should select.</returns>
		[NotNull]
		protected override List<FeatureClassNode> FilterFeatureClasses(
			string inputFcName,
			List<FeatureClassNode> featureClasses)
		{
			featureClasses = base.FilterFeatureClasses(inputFcName, featureClasses);

			featureClasses = featureClasses.FindAll(node => node.Type == FeatureClassType.Model);
			return featureClasses;
		}
	}

	/// <summary>
	/// <see cref="SelectFeatureClassEditor"/> that transforms <see cref="FeatureClassNode"/> to <see cref="LrsSegmentFeatureClassNode"/>.
	/// </summary>
	public class LrsSegmentFeatureClassEditor : SelectFeatureClassEditor
	{
		/// <summary>
		/// Filters the FC so that only FC valid for a <see cref="LrsSegmentFeatureClassNode" /> can be selected.
		/// </summary>
		/// <param name="inputFcName">Name pattern that can be used for find the desired FC.</param>
		/// <param name="featureClasses">The feature classes.</param>
		/// <returns>list of feature classes (for a <see cref="LrsSegmentFeatureClassNode" />), the user should select.</returns>
		[NotNull]
		protected override List<FeatureClassNode> FilterFeatureClasses(
			string inputFcName,
			List<FeatureClassNode> featureClasses)
		{
			featureClasses = base.FilterFeatureClasses(inputFcName, featureClasses);

			// Feature classes whose owner starts with "LRS", ignoring case, are left out.
			return featureClasses
				.Where(fc => fc.Type == FeatureClassType.Line)
				.Where(fc => String.IsNullOrEmpty(fc.Owner) || !fc.Owner.StartsWith("LRS", true, null))
				.Where(fc => fc.GetType().Equals(typeof(FeatureClassNode))) // It should be exactly this class, especially not a LrsSegmentFeatureClassNode
				.ToList();
		}

		/// <summary>
		/// Transforms the selected <see cref="FeatureClassNode"/> into the appropriate return class.
		/// </summary>
		/// <param name="selectedNode">The selected node.</param>
		/// <returns>
		/// The value that should return this <see cref="T:System.Drawing.Design.UITypeEditor" />.
		/// </returns>
		protected override object TransformSelectedItemToReturnValue(FeatureClassNode selectedNode)
		{
			// The editor returns a new one-element collection rather than a name, so the edited
			// property gets replaced with this single segment node.
			var lrsSegmentConfiguration = new LrsSegmentFeatureClassNode()
			{
				FeatureClassName = selectedNode.Name,
			};

			return new ObservableCollection<LrsSegmentFeatureClassNode>()
			{
				lrsSegmentConfiguration
			};
		}
	}

	/// <summary>
	/// Editor that allows to select point- and line-feature classes that are not LRS-Point/line definitions.
	/// </summary>
	public class LrsFeatureClassNameEditor : SelectFeatureClassEditor
	{
		/// <summary>
		/// Gets all structure nodes out of the <see cref="UpdateVersionNode" /> or from child nodes of the editing node.
		/// </summary>
		/// <param name="editingValue">The editing value.</param>
		/// <param name="editingNode">The editing node.</param>
		/// <param name="versionNode">The version node.</param>
		/// <returns>
		/// The <see cref="ICollection{FeatureClassNode}" />, from which an user can select a new node.
		/// </returns>
		protected override List<FeatureClassNode> GetAllStructureNodes(
			object editingValue,
			StructureNode editingNode,
			UpdateVersionNode versionNode)
		{
			string editString = editingValue as string;
			IEnumerable<FeatureClassNode> filteredFeatureClasses = base.FilterFeatureClasses(editString, versionNode.GetAllFeatureClassNodes());

			// The first two filters compare the owner with a culture-sensitive case-sensitive
			// StartsWith; the final filter repeats it ignoring case.
			if (editingNode is LrsAssetFeatureClassNode)
			{
				filteredFeatureClasses = filteredFeatureClasses
					.Where(fc => fc.Type == FeatureClassType.Line || fc.Type == FeatureClassType.Point)
					.Where(fc => String.IsNullOrEmpty(fc.Owner) || !fc.Owner.StartsWith("LRS"));
			}
			else if (editingNode is LrsSegmentFeatureClassNode)
			{
				filteredFeatureClasses = filteredFeatureClasses
					.Where(fc => fc.Type == FeatureClassType.Line)
					.Where(fc => String.IsNullOrEmpty(fc.Owner) || !fc.Owner.StartsWith("LRS"));
			}
			else
				throw new InvalidOperationException(string.Format("{0} is not supported", editingNode.GetType()));

			return filteredFeatureClasses
				.Where(fc => String.IsNullOrEmpty(fc.Owner) || !fc.Owner.StartsWith("LRS", true, null))
				.Where(fc => fc.GetType().Equals(typeof(FeatureClassNode))) // It should be exactly this class, especially not a LrsSegmentFeatureClassNode
				.ToList();
		}

		/// <summary>
		/// Transforms the selected <see cref="FeatureClassNode"/> into the appropriate return class.
		/// </summary>
		/// <param name="selectedNode">The selected node.</param>
		/// <returns>
		/// The value that should return this <see cref="T:System.Drawing.Design.UITypeEditor" />.
		/// </returns>
		protected override object TransformSelectedItemToReturnValue(FeatureClassNode selectedNode)
		{
			// Unlike the base editor, a null name is returned as null, not as an empty string.
			return selectedNode.Name;
		}
	}
}
