using System;
using System.Collections.Generic;

using System.Text.RegularExpressions;
using System.Windows.Forms;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update.Xml.Properties;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
	/// <summary>
	/// Provides an <see cref="T:System.Drawing.Design.UITypeEditor" /> for <see cref="FeatureClassNode"/> enabling the user to select a feature class
	/// </summary>
	/// <remarks>This editor supports the notion of a <see cref="INodeFilterProvider"/> as implemented by the parently <see cref="IWin32Window"/> hosting
	/// the context in which this editor is used.</remarks>
	public class SelectFeatureClassEditor : GenericStructureNodeEditor<FeatureClassNode>
	{
		/// <summary>
		/// Gets a value indicating whether whether collections with multiple selected items are allowed or not.
		/// </summary>
		/// <value>
		/// The selection mode.
		/// </value>
		protected override SelectionMode SelectionMode => SelectionMode.One;

		/// <summary>
		/// Specifically gets only the <see cref="FeatureClassNode"/> instances of a given <paramref name="versionNode"/>
		/// </summary>
		/// <param name="editingValue">The editing value of the <paramref name="editingNode"/></param>
		/// <param name="editingNode">The <see cref="StructureNode"/> that is going to be edited and provides the current value.</param>
		/// <param name="versionNode">The root node within the <paramref name="editingNode"/> lives in.</param>
		/// <returns></returns>
		protected override List<FeatureClassNode> GetAllStructureNodes(object editingValue, StructureNode editingNode, [NotNull] UpdateVersionNode versionNode)
		{
			// A current value that is not a string is treated like an empty name.
			return FilterFeatureClasses(editingValue as string, versionNode.GetAllFeatureClassNodes());
		}
		
		/// <summary>
		/// Filtering based on provided <paramref name="inputFcName"/> which supports regular expressions
		/// </summary>
		/// <param name="inputFcName">The input feature class name.</param>
		/// <param name="featureClasses">The full list of feature class nodes</param>
		/// <returns>Subset of <paramref name="featureClasses"/> to be displayed in the selection dialog.</returns>
		[NotNull]
		protected virtual List<FeatureClassNode> FilterFeatureClasses([CanBeNull] string inputFcName, [NotNull] List<FeatureClassNode> featureClasses)
		{
			// A null name becomes "", whose pattern matches every name.
			string fcName = inputFcName ?? string.Empty;
			
			// If the current value names an existing class (ignoring case), the full list is
			// shown, so the user can pick another class. For example, "pipe" with classes Pipe and
			// PipeFitting shows both.
			bool exactMatch = featureClasses.Exists(fcNode => String.Equals(inputFcName, fcNode.Name, StringComparison.CurrentCultureIgnoreCase));
			if (exactMatch)
			{
				return featureClasses;
			}

			// try to filter based on pattern provided from node.
			fcName = fcName.Replace("*", ".*");

			// '*' acts as a wildcard and other characters keep their regular-expression meaning.
			// The pattern is unanchored, e.g. "Pi*" becomes "Pi.*" and matches both "Pipe" and
			// "WaterPipe". Text that is not a valid regular expression makes this constructor
			// throw ArgumentException.
			Regex regex = new Regex(fcName, RegexOptions.IgnoreCase);

			// Classes without a name never match a pattern.
			List<FeatureClassNode> result = featureClasses.FindAll(fcNode => fcNode.Name != null && regex.IsMatch(fcNode.Name));

			// If nothing matches, the full list is shown instead of an empty dialog.
			if (result.Count == 0)
			{
				// in case pattern was wrong...
				return featureClasses;
			}

			return result;
		}

		/// <summary>
		/// Transforms the <see cref="selectedNode"/> to a <see cref="string"/> to be returned from the editor.
		/// </summary>
		/// <param name="selectedNode">The selected node.</param>
		/// <returns>The name of the selected node;
		/// otherwise, <see cref="String.Empty"/>.</returns>
		[NotNull]
		protected override object TransformSelectedItemToReturnValue(FeatureClassNode selectedNode)
		{
			// A class without a name is returned as an empty string, never null.
			return selectedNode.Name ?? String.Empty;
		}
	}

	/// <summary>
	/// Provides an <see cref="T:System.Drawing.Design.UITypeEditor" /> for <see cref="FeatureClassNode" /> enabling the user to select feature class names being of type <see cref="FeatureClassType.LineString" />
	/// </summary>
	public class SelectLineFeatureClassEditor : SelectFeatureClassEditor
	{
		/// <summary>
		/// Filtering returning only feature classes of type <see cref="FeatureClassType.LineString" />
		/// </summary>
		/// <param name="inputFcName">The input feature class name.</param>
		/// <param name="featureClasses">The full list of feature class nodes</param>
		/// <returns>Subset of <paramref name="featureClasses" /> to be displayed in the selection dialog.</returns>
		protected override List<FeatureClassNode> FilterFeatureClasses(string inputFcName, List<FeatureClassNode> featureClasses)
		{
			// The type filter runs after the name filter and its fallback. A pattern that matches
			// only classes of other types therefore leaves an empty list.
			featureClasses = base.FilterFeatureClasses(inputFcName, featureClasses);
			return featureClasses.FindAll(node => node.Type == FeatureClassType.LineString);
		}
	}

	/// <summary>
	/// Provides an <see cref="T:System.Drawing.Design.UITypeEditor" /> for <see cref="FeatureClassNode" /> enabling the user to select feature class names being of type <see cref="FeatureClassType.Point" />
	/// </summary>
	public class SelectPointFeatureClassEditor : SelectFeatureClassEditor
	{
		/// <summary>
		/// Filtering returning only feature classes of type <see cref="FeatureClassType.Point" />
		/// </summary>
		/// <param name="inputFcName">The input feature class name.</param>
		/// <param name="featureClasses">The full list of feature class nodes</param>
		/// <returns>Subset of <paramref name="featureClasses" /> to be displayed in the selection dialog.</returns>
		protected override List<FeatureClassNode> FilterFeatureClasses(string inputFcName, List<FeatureClassNode> featureClasses)
		{
			// Name filter first, then only point classes are kept.
			featureClasses = base.FilterFeatureClasses(inputFcName, featureClasses);
			return featureClasses.FindAll(node => node.Type == FeatureClassType.Point);
		}
	}
	
	/// <summary>
	/// Provides an <see cref="T:System.Drawing.Design.UITypeEditor" /> for <see cref="FeatureClassNode" /> enabling the user to select feature class names being of type <see cref="FeatureClassType.Centroid" />
	/// </summary>
	public class SelectCentroidFeatureClassEditor : SelectFeatureClassEditor
	{
		/// <summary>
		/// Filtering returning only feature classes of type <see cref="FeatureClassType.Centroid" />
		/// </summary>
		/// <param name="inputFcName">The input feature class name.</param>
		/// <param name="featureClasses">The full list of feature class nodes</param>
		/// <returns>Subset of <paramref name="featureClasses" /> to be displayed in the selection dialog.</returns>
		protected override List<FeatureClassNode> FilterFeatureClasses(string inputFcName, List<FeatureClassNode> featureClasses)
		{
			// Name filter first, then only centroid classes are kept.
			featureClasses = base.FilterFeatureClasses(inputFcName, featureClasses);
			return featureClasses.FindAll(node => node.Type == FeatureClassType.Centroid);
		}
	}

	/// <summary>
	/// Provides an <see cref="T:System.Drawing.Design.UITypeEditor" /> for <see cref="FeatureClassNode" /> enabling the user to select feature class names being of type <see cref="FeatureClassType.Attribute" />
	/// </summary>
	public class ModelFeatureClassEditor : SelectFeatureClassEditor
	{
		/// <summary>
		/// Filtering returning only feature classes of type <see cref="FeatureClassType.Attribute" />
		/// </summary>
		/// <param name="inputFcName">The input feature class name.</param>
		/// <param name="featureClasses">The full list of feature class nodes</param>
		/// <returns>Subset of <paramref name="featureClasses" /> to be displayed in the selection dialog.</returns>
		protected override List<FeatureClassNode> FilterFeatureClasses(string inputFcName, List<FeatureClassNode> featureClasses)
		{
			// Name filter first, then only non-spatial classes are kept.
			featureClasses = base.FilterFeatureClasses(inputFcName, featureClasses);
			return featureClasses.FindAll(node => node.Type == FeatureClassType.Attribute);
		}
	}
}
