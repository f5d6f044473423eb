using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller
{
	// The web client's constructors, moved out of UniversalController.cs so that they stay out of
	// the build with the web control set they take (WebFeatureExplorerUserControl).
	public partial class UniversalController
	{
		#region Constructor (web)

		/// <summary>
		/// Initializes a new instance of the <see cref="UniversalController"/> class.
		/// </summary>
		/// <param name="document">Document / control that is associated with the control.</param>
		/// <param name="control">Control operated by the controller.</param>
		/// <exception cref="ArgumentNullException"><paramref name="document"/> is <c>null</c>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="control"/> is <c>null</c>.</exception>
		public UniversalController([NotNull] Document document, [NotNull] WebFeatureExplorerUserControl control)
			: this(document, control, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UniversalController"/> class.
		/// </summary>
		/// <param name="document">Document / control that is associated with the control.</param>
		/// <param name="control">Control operated by the controller.</param>
		/// <param name="actionToPerformFirst">Action to perform before calling any other controller action.</param>
		/// <exception cref="ArgumentNullException"><paramref name="document"/> is <c>null</c>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="control"/> is <c>null</c>.</exception>
		public UniversalController([NotNull] Document document, [NotNull] WebFeatureExplorerUserControl control, [CanBeNull] GenericDelegate<UniversalController> actionToPerformFirst)
		{

			if (document == null)
				throw new ArgumentNullException("document");
			if (control == null)
				throw new ArgumentNullException("control");

			this.document = document;
			// Web counterpart of the desktop constructor: same order of steps, without the theme
			// flag.
			WebFeatureExplorerController controller = new WebFeatureExplorerController(this, document);
			this.featureExplorerController = controller;
			this.nodes = new List<INodeInformation>();

			if (actionToPerformFirst != null)
				actionToPerformFirst(this);

			control.Controller = controller;

			controller.AfterSelect += controller_AfterSelect;
		}

		#endregion
	}
}
