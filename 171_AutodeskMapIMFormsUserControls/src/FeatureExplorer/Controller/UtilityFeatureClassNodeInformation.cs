using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Collections.Generic;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller
{
	#region UtilityFeatureClassNodeInformation
	
	/// <summary>
	/// Node information holding information about a utility feature class.
	/// </summary>
	public class UtilityFeatureClassNodeInformation : FeatureClassCategoryNodeInformation
	{

		#region Private Fields

		/// <summary>
		/// Kept next to the attribute feature class that the base class receives, so the utility
		/// class can be read back.
		/// </summary>
		private readonly UtilityFeatureClass utilityFeatureClass;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="UtilityFeatureClassNodeInformation"/> class.
		/// </summary>
		/// <param name="utilityFeatureClass">A utility feature class to be represented by the node.</param>
		[BlameCallerForException(typeof(ArgumentNullException))]
		public UtilityFeatureClassNodeInformation([NotNull] UtilityFeatureClass utilityFeatureClass)
			: this(
			utilityFeatureClass: utilityFeatureClass,
			caption: NodeInformation.VerifyNotNull(utilityFeatureClass).AttrFeatureClass.Caption,
			showFcTypeImage:false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UtilityFeatureClassNodeInformation"/> class.
		/// </summary>
		/// <param name="utilityFeatureClass">A utility feature class to be represented by the node.</param>
		/// <param name="showFcTypeImage"><c>true</c> to show feature class type icon to be shown; otherwise, <c>false</c>.</param>
		[BlameCallerForException(typeof(ArgumentNullException))]
		public UtilityFeatureClassNodeInformation([NotNull] UtilityFeatureClass utilityFeatureClass, bool showFcTypeImage)
			: this(
			utilityFeatureClass: utilityFeatureClass,
			caption: NodeInformation.VerifyNotNull(utilityFeatureClass).AttrFeatureClass.Caption,
			showFcTypeImage: showFcTypeImage)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UtilityFeatureClassNodeInformation"/> class.
		/// </summary>
		/// <param name="utilityFeatureClass">A utility feature class to be represented by the node.</param>
		/// <param name="caption">Custom node caption.</param>
		[BlameCallerForException(typeof(ArgumentNullException))]
		public UtilityFeatureClassNodeInformation([NotNull] UtilityFeatureClass utilityFeatureClass, [CanBeNull] string caption)
			: this(utilityFeatureClass: utilityFeatureClass, caption: caption, showFcTypeImage: false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UtilityFeatureClassNodeInformation"/> class.
		/// </summary>
		/// <param name="utilityFeatureClass">A utility feature class to be represented by the node.</param>
		/// <param name="caption">Custom node caption.</param>
		/// <param name="showFcTypeImage"><c>true</c> to show feature class type icon to be shown; otherwise, <c>false</c>.</param>
		[BlameCallerForException(typeof(ArgumentNullException))]
		public UtilityFeatureClassNodeInformation([NotNull] UtilityFeatureClass utilityFeatureClass, [CanBeNull] string caption, bool showFcTypeImage)
			: base(fc: NodeInformation.VerifyNotNull(utilityFeatureClass).AttrFeatureClass, caption: caption, showFcTypeImage: showFcTypeImage)
		{
			// The base call has already checked for null through VerifyNotNull. This check guards
			// the field if that call is changed.
			if (utilityFeatureClass == null)
				throw new System.ArgumentNullException("utilityFeatureClass");

			this.utilityFeatureClass = utilityFeatureClass;
		}

		#endregion

		#region Public Methods
		
		/// <summary>
		/// Gets the utility feature class represented by the node.
		/// </summary>
		/// <value>A utility feature class to be represented by the node.</value>
		[NotNull]
		public UtilityFeatureClass UtilityFeatureClass
		{
			get { return this.utilityFeatureClass; }
		}

		/// <summary>
		/// Gets the utility features contained in this and child nodes to the specified list.
		/// </summary>
		/// <param name="list">List to get utility features to.</param>
		/// <exception cref="ArgumentNullException"><paramref name="list"/> is <c>null</c>.</exception>
		/// <seealso cref="NodeInformation.GetFcFidPairs"/>
		public virtual void GetUtilityFeatures([NotNull] IList<UtilityFeature> list)
		{

			if (list == null)
				throw new ArgumentNullException("list");

			// A node without subnodes contributes nothing and leaves the list unchanged.
			if (!this.HasSubnodes)
				return;

			foreach (INodeInformation subnode in this.GetSubnodes())
			{

				// Only utility feature nodes add features; other kinds of subnode are skipped.
				UtilityFeatureNodeInformation utilityFeature = subnode as UtilityFeatureNodeInformation;

				if (utilityFeature != null)
					utilityFeature.GetUtilityFeatures(list);

				// NOTE there's no need to handle utility feature class childs, as there are no
				// nested utility feature classes
			}

		}

		#endregion

	}

	#endregion
} // namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller
