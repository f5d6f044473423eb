/*
 * Represents a feature class as a category node in the feature explorer tree. Every constructor
 * delegates to the four-argument one, which checks the class and passes the caption, image name
 * and highlight/zoom flag to the base. The class object becomes the node's key and supplies the
 * text when no caption was given.
 */
using System;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;
using Api = Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller
{
	public class FeatureClassCategoryNodeInformation : CategoryNodeInformation
	{
		private readonly FeatureClass fc;

		#region Initialization

		[Api.DelegationMethod]
		public FeatureClassCategoryNodeInformation([NotNull]FeatureClass fc) : this(fc, fc.Caption, null, false) { }

		[Api.DelegationMethod]
		public FeatureClassCategoryNodeInformation([NotNull]FeatureClass fc, bool showFcTypeImage) : this(fc, fc.Caption, showFcTypeImage && fc != null ? FeatureNodeInformation.GetImageName(fc.Type) :  null, false) { }

		[Api.DelegationMethod]
		public FeatureClassCategoryNodeInformation([NotNull]FeatureClass fc, [CanBeNull]string caption) : this(fc, caption, null, false) { }

		[Api.DelegationMethod]
		public FeatureClassCategoryNodeInformation([NotNull]FeatureClass fc, [CanBeNull]string caption, bool showFcTypeImage) : this(fc, caption, showFcTypeImage && fc != null ? FeatureNodeInformation.GetImageName(fc.Type) : null, false) { }

		[Api.DelegationMethod]
		public FeatureClassCategoryNodeInformation([NotNull]FeatureClass fc, [CanBeNull]string caption, bool showFcTypeImage, bool disableHighlightZoom) : this(fc, caption, showFcTypeImage && fc != null ? FeatureNodeInformation.GetImageName(fc.Type) : null, disableHighlightZoom) { }

		[Api.DelegationMethod]
		public FeatureClassCategoryNodeInformation([NotNull]FeatureClass fc, [CanBeNull]string caption, [CanBeNull]string imageName) : this(fc, caption, imageName, false) { }
		
		/// <summary>
		/// All other constructors end here; a null fc is rejected with ArgumentNullException after
		/// the base constructor has run.
		/// </summary>
		public FeatureClassCategoryNodeInformation([NotNull]FeatureClass fc, [CanBeNull]string caption, [CanBeNull]string imageName, bool disableHighlightZoom) : base(caption, imageName, disableHighlightZoom)
		{
			if (fc == null) { throw new ArgumentNullException("fc"); }
			this.fc = fc;
		}

		#endregion
		
		public override string Text
		{
			// When the base text is null, for example because the caption argument was null, the
			// class's current Caption is read on every call.
			get { return base.Text ?? fc.Caption; }
		}

		public override object Key
		{
			// The key is the feature class object itself.
			get { return fc; }
		}

		[NotNull]
		public FeatureClass FeatureClass
		{
			get { return fc; }
		}
	}
}
