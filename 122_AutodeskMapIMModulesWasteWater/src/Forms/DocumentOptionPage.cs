/*
 * Option page that shows the wastewater module's document options on general, elevation-priority
 * and observation tab pages. Outside the web product it also shows a classification tab. On Load
 * it builds a WasteWaterOptions from the document connection, hands it to the elevation tab, and
 * copies each option into its tab through ReadOptions. On Unload, unless the close is cancelled,
 * SaveOptions writes the tab values back into that same options object. ReadOptions and
 * SaveOptions both use the options field, so the Load handler must run before either of them.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Modules.WasteWater.Classification;
using log4net;
using JetBrains.Annotations;
using SuppressMessage = System.Diagnostics.CodeAnalysis.SuppressMessageAttribute;
using TabControl = Autodesk.Map.IM.Forms.TabControl;
using TabPage = Autodesk.Map.IM.Forms.TabPage;

namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
	/// <summary>	
	/// 
	/// Forms
	/// 
	/// WW-Modul DocumentOptionPage
	/// 
	/// DocumentOptionPage for the wastewater module 
	/// </summary>
	public partial class DocumentOptionPage : Autodesk.Map.IM.Forms.OptionPages.DocumentOptionPage
	{
		#region Fields

		/// <summary>
		/// Class-level log4net logger. It records why the classifier lookup fell back in
		/// ReadOptions.
		/// </summary>
		private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// The tab pages are created once in the constructor and live as long as the page. They
		/// carry values between ReadOptions and SaveOptions.
		/// </summary>
		private readonly GeneralTabPage generalTabPage;
		private readonly ElevationComputationPriorityTabPage elevationComputationPriorityTabPage;
		private readonly ClassificationTabPage classificationTabPage;
		private readonly ObservationTabPage observationTabPage;

		/// <summary>
		/// Assigned only in the Load handler. It stays null until the page has loaded.
		/// </summary>
		private WasteWaterOptions options;

		private System.ComponentModel.IContainer components;
		private Autodesk.Map.IM.Forms.GroupBox groupBoxOuter;
		private TabControl tabControlOptions;
		private Autodesk.Map.IM.Forms.Label label1;

		#endregion


		#region Constructors

		/// <summary>
		/// Default constructor. Initializes the DocumentOptionPage.
		/// </summary>
		public DocumentOptionPage()
		{
			InitializeComponent();

			// The Desktop wrapper of the tab control is only used when the product is not the web
			// product.
			if (ProductInfo.CurrentlyRunning != Product.Web)
			{
				tabControlOptions.Desktop.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
			}

			// ---------------------------------------------------------------------------------------------
			// create new tab page instances
			this.generalTabPage = new GeneralTabPage();
			this.elevationComputationPriorityTabPage = new ElevationComputationPriorityTabPage();
			this.classificationTabPage = new ClassificationTabPage();
			this.observationTabPage = new ObservationTabPage();

			// add new tab pages to the tab control
			this.tabControlOptions.TabPages.Add(this.generalTabPage);
			this.tabControlOptions.TabPages.Add(this.elevationComputationPriorityTabPage);
			this.tabControlOptions.TabPages.Add(this.observationTabPage);

			// add classification to the desktop tab control
			if (ProductInfo.CurrentlyRunning != Product.Web)
			{
				// On desktop the classification page is docked inside a plain WinForms TabPage
				// titled from the resources. That TabPage is added to the Desktop tab control, not
				// to tabControlOptions.TabPages, so the web product never gets a classification
				// tab.
				var classificationTabPageTitle = new System.Windows.Forms.TabPage(Properties.Resources.InspectionManagement);
				this.classificationTabPage.Dock = System.Windows.Forms.DockStyle.Fill;
				classificationTabPageTitle.Controls.Add(this.classificationTabPage);
				this.tabControlOptions.Desktop.TabPages.Add(classificationTabPageTitle);
			}
		}

		#endregion

		#region Event handler methods

		/// <summary>
		/// The Load-Event-Handler method of the page. 
		/// Reads the module options from the current map and fills in the dialog page.
		/// </summary>
		/// <param name="sender">the event sender</param>
		/// <param name="e">the event parameter</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Supress code analysis for parameter 1 that specifies the sender of the event."), 
		SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Supress code analysis for parameter 2 that specifies the event args."), 
		SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "No specific catch defined; will be handled by framework.")]
		private void DocumentOptionPageLoad([NotNull] object sender, [NotNull] EventArgs e)
		{
			// Adjusts the layout for high-DPI displays before the values are filled in.
			ReLayoutUnderHiPPI();

			this.options = new WasteWaterOptions(base.Document.Connection);
			// The elevation tab needs Options for its restore-default button. If Options is not
			// set there, btnRestoreDefault_Click throws InvalidOperationException.
			this.elevationComputationPriorityTabPage.Options = this.options;

			this.Text = Properties.Resources.ModuleNameOptionDialog;
			this.HelpContext = Properties.Resources.help_WasteWaterOptions;
			// Runs after the options object and the page text are set, because ReadOptions reads
			// this.options.
			ReadOptions();
		}

		/// <summary>
		/// The Unload-Event-Handler method of the page. Saves the options on unload.
		/// </summary>
		/// <param name="sender">the event sender</param>
		/// <param name="e">the event parameter</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Supress code analysis for parameter 1 that specifies the sender of the event."), 
		SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Supress code analysis for parameter 2 that specifies the event args.")]
		private void DocumentOptionPageUnload([NotNull] object sender, [NotNull] CancelEventArgs e)
		{
			// A cancelled unload keeps the stored options unchanged.
			if (!e.Cancel)
			{
				this.SaveOptions();
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Reads current options and displays values in fields of the TabPage.
		/// </summary>
		private void ReadOptions()
		{
			elevationComputationPriorityTabPage.AttributePriorities = this.options.ComputeSectionAttributePriorities;
			elevationComputationPriorityTabPage.CopyInputZtoStartZandOutputZtoEndZ = this.options.CopyInputZtoStartZandOutputZtoEndZ;

			// Formatted in the current culture, the same culture SaveOptions parses with.
			this.generalTabPage.ConnectPointToCoverSearchDistance = this.options.ConnectToCoverFunctionSearchDistance.ToString(CultureInfo.CurrentCulture);

			// ConnectToCoverFunctionSearchDistance unit
			MeasuringUnit distanceUnit = this.Document.Connection.GetUnit(MeasuringUnitType.Length);
			UnitDefinition distanceUnitDef = UnitDefinitions.UnitDef(distanceUnit);
			// The unit label comes from the connection's length unit. Its default symbol is
			// inserted into the UnitPattern resource.
			this.generalTabPage.ConnectPointToCoverSearchDistanceUnit = String.Format(Properties.Resources.UnitPattern, distanceUnitDef.DefaultSymbol);

			// Validate sections/covers against connection point
			this.generalTabPage.SectionManholeValidationEnabled = this.options.SectionManholeValidationEnabled;

			// Validate subdrain area against subdrain model
			this.generalTabPage.SubDrainAreaModelValidationEnabled = this.options.SubDrainAreaModelValidationEnabled;

			// Resolution order for the classifier name: the default classifier, then the first
			// registered name, then null.
			string selectedClassificationName;
			try
			{
				// try to get default classifier
				var defaultClassifier = ClassificationRegistry.GetDefaultClassifier(this.Document.Connection);
				selectedClassificationName = defaultClassifier.Name;
			}
			catch (RegistryException exc)
			{
				// A RegistryException means no default is set or the set default was not found.
				// The page falls back to the first registered classifier instead of failing.
				logger.Warn("No default classifier set in options or not found. Try to use the first registered classifier, if available.", exc);

				// no default classifier or set default classifier not found -> get first registered classifier
				selectedClassificationName = ClassificationRegistry.RegisteredClassifier.FirstOrDefault();
				// FirstOrDefault returns null when nothing is registered. The user is told, and
				// the null name is still passed to the classification tab.
				if (selectedClassificationName == null)
				{
					logger.Warn("Probably no wastewater classification plug-in installed.");

					// no classification plugin installed! -> no classification possible
					String caption =
						String.Format(Properties.Resources.MsgBoxTitleNoClassificationPlugInInstalled,
							Properties.Resources.TitleWWIndustryModelOptions);

					// show message box with instructions
					if (ProductInfo.CurrentlyRunning != Product.Web)
					{
						// Desktop shows a task dialog over the process window. The web product
						// uses the application's message box. Both show the exception message
						// under the formatted caption.
						TaskDialog.Show(
							Process.GetCurrentProcess().GetWin32Window(),
							exc.Message,
							caption,
							TaskDialogButtons.OK,
							TaskDialogIcons.Error,
							default(string),
							default(bool)
							);
					}
					else
					{
						this.Application.MessageBox(exc.Message, caption);
					}
				}
			}

			// Classification
			this.classificationTabPage.SelectedClassification = selectedClassificationName;

			// unit of the inspection length
			var inspectionFeatureclass = this.Document.Connection.FeatureClasses["WW_INSPECTION"];
			// The unit is copied only when both the WW_INSPECTION feature class and its
			// LENGTHOFINSPECTION attribute are found. Otherwise the tab keeps its current unit.
			if (inspectionFeatureclass != null)
			{
				var lengthOfInspectionAttribute = inspectionFeatureclass.Attributes["LENGTHOFINSPECTION"];
				if (lengthOfInspectionAttribute != null)
				{
					this.classificationTabPage.SelectedClassificationUnit = lengthOfInspectionAttribute.Unit;
				}
			}

			// InspectionLength Validation
			this.classificationTabPage.InspectionLengthCheckErrorToleranceEnabled = this.options.InspectionLengthCheckErrorToleranceEnabled;
			// The two enable flags and the two values are copied one to one. SaveOptions applies
			// range checks only to the values.
			this.classificationTabPage.InspectionLengthCheckMinSectionLengthEnabled = this.options.InspectionLengthCheckMinSectionLengthEnabled;
			this.classificationTabPage.InspectionLengthCheckErrorTolerance = this.options.InspectionLengthCheckErrorTolerance;
			this.classificationTabPage.InspectionLengthCheckMinSectionLength = this.options.InspectionLengthCheckMinSectionLength;

			// CreateObservationWithConnectionpoints
			this.observationTabPage.CreateConnectionPointsSearchDistance = this.options.ObservatioConnectionPointTolerance;
			// A null list of excluded function ids is shown as an empty string.
			this.observationTabPage.CreateConnectionPointsExcludedFunctionIds = this.options.ObservationConnectionPointExcludeFunctionIds ?? string.Empty;
		}

		/// <summary>
		/// Saves the options.
		/// </summary>
		private void SaveOptions()
		{
			// compute section/cover elevations
			this.options.ComputeSectionAttributePriorities = elevationComputationPriorityTabPage.AttributePriorities;
			// The priority array comes from the elevation tab's getter, which renumbers priorities
			// from list order.
			this.options.CopyInputZtoStartZandOutputZtoEndZ = elevationComputationPriorityTabPage.CopyInputZtoStartZandOutputZtoEndZ;

			double connectPointToCoverSearchDistance;
			// Text that does not parse, or a negative result, leaves the stored search distance
			// unchanged. Example: "-1" or "abc" keeps the old value, and "2.5" in a culture that
			// uses a dot is stored as 2.5.
			if (double.TryParse(this.generalTabPage.ConnectPointToCoverSearchDistance, NumberStyles.Number, CultureInfo.CurrentCulture, out connectPointToCoverSearchDistance) &&
				connectPointToCoverSearchDistance >= 0)
			{
				this.options.ConnectToCoverFunctionSearchDistance = connectPointToCoverSearchDistance;
			}

			// Validate sections/covers against connection point
			this.options.SectionManholeValidationEnabled = this.generalTabPage.SectionManholeValidationEnabled;

			// Validate subdrain area against subdrain model
			this.options.SubDrainAreaModelValidationEnabled = this.generalTabPage.SubDrainAreaModelValidationEnabled;

			// update selectedclassifier
			this.options.SelectedWWClassifier = this.classificationTabPage.SelectedClassification;

			// InspectionLength Validation
			this.options.InspectionLengthCheckErrorToleranceEnabled = this.classificationTabPage.InspectionLengthCheckErrorToleranceEnabled;
			this.options.InspectionLengthCheckMinSectionLengthEnabled = this.classificationTabPage.InspectionLengthCheckMinSectionLengthEnabled;
			var inspectionLengthCheckErrorTolerance = this.classificationTabPage.InspectionLengthCheckErrorTolerance;
			// A tolerance or minimum length is written only when the tab returns a value of zero
			// or more. An empty or negative entry keeps the stored setting.
			if (inspectionLengthCheckErrorTolerance.HasValue &&
				inspectionLengthCheckErrorTolerance.Value >= 0)
			{
				this.options.InspectionLengthCheckErrorTolerance = inspectionLengthCheckErrorTolerance.Value;
			}
			var inspectionLengthCheckMinSectionLength = this.classificationTabPage.InspectionLengthCheckMinSectionLength;
			if (inspectionLengthCheckMinSectionLength.HasValue &&
				inspectionLengthCheckMinSectionLength.Value >= 0)
			{
				this.options.InspectionLengthCheckMinSectionLength = inspectionLengthCheckMinSectionLength.Value;
			}

			// The search distance is written whenever it has a value. Unlike the other numbers, it
			// has no check for zero or more.
			if (this.observationTabPage.CreateConnectionPointsSearchDistance.HasValue)
			{
				this.options.ObservatioConnectionPointTolerance = this.observationTabPage.CreateConnectionPointsSearchDistance.Value;
			}

			// Written as given by the tab, including an empty string.
			this.options.ObservationConnectionPointExcludeFunctionIds = this.observationTabPage.CreateConnectionPointsExcludedFunctionIds;
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Disposes the resources.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container only on an explicit dispose. The base class then
			// releases its own resources.
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
	}
}
