using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Data;
using DialogResult=System.Windows.Forms.DialogResult;

namespace Autodesk.Map.IM.Plot.Components
{
	/// <summary>
	/// A form listing all errors found in a batch plot
	/// </summary>
	internal partial class PltBatchPlotErrorForm : Form
	{
		/// <summary>
		/// List of erroneous items
		/// </summary>
		private List<PltBatchPlotErrorItem> errorItems;

		/// <summary>
		/// The multi line text box
		/// </summary>
		private TextBox txtErrorItems;

		/// <summary>
		/// Closes the form
		/// </summary>
		private Button button1;

		/// <summary>
		/// C-Tor
		/// </summary>
		internal PltBatchPlotErrorForm()
		{
			InitializeComponent();
		}

		internal PltBatchPlotErrorForm(List<PltBatchPlotErrorItem> errorItems)
		{
			InitializeComponent();
			// The list is kept by reference, so items added to it before Load still appear.
			this.errorItems = errorItems;
		}

		/// <summary>
		/// On load, update the text of the text box
		/// </summary>
		private void PltBatchPlotErrorForm_Load(object sender, System.EventArgs e)
		{
			System.Text.StringBuilder errorItemMessage = new System.Text.StringBuilder();
			errorItemMessage.AppendLine(Resources.msg_BatchPlotComplete);
			errorItemMessage.AppendLine();
			errorItemMessage.AppendLine(Resources.msg_PlotsNotConfiguredCorrectly);
			errorItemMessage.AppendLine();

			// Items without any messages are skipped entirely.
			foreach(PltBatchPlotErrorItem errorItem in errorItems)
			{
				ICollection<string> errorMessages = errorItem.ErrorMessages;
				if ((null == errorMessages) || (0 == errorMessages.Count))
				{
					continue;
				}
				string pltName;
				// An item without a plot or template is listed under a placeholder name.
				if (null != errorItem.PlotBase)
				  pltName = errorItem.PlotBase.Name;
				else
					pltName = Resources.txt_PlotOrTemplateUnknown;

				System.Text.StringBuilder errors = new System.Text.StringBuilder();
				foreach(string message in errorMessages)
				{
					// Empty messages are dropped. An item whose messages are all empty gets no
					// heading, only a blank line.
					if (!string.IsNullOrEmpty(message))
					{
						errors.Append("\t").AppendLine(message);
					}
				}
				if (errors.Length > 0)
				{
					errorItemMessage.AppendLine(pltName);
					errorItemMessage.AppendLine(errors.ToString());
				}
				errorItemMessage.AppendLine();
			}
		
			txtErrorItems.Text = errorItemMessage.ToString();
			// The caret goes to the start with nothing selected, so the dialog opens showing the
			// top of the text.
			txtErrorItems.SelectionStart = 0;
			txtErrorItems.SelectionLength = 0;
		}
	}

	
	/// <summary>
	/// This class is used to collect plot errors while doing a batch plot
	/// </summary>
	internal class PltBatchPlotErrorHandler : Autodesk.Map.IM.ImportExport.Exceptions.IExceptionHandler
	{
		/// <summary>
		/// Display exceptions
		/// </summary>
		private PltGlobalExceptionHandler globalHandler;

		/// <summary>
		/// The plot that is currently being processed
		/// </summary>
		private IPlotBase currentPlot;

		/// <summary>
		/// List of erroneous objects
		/// </summary>
		private List<PltBatchPlotErrorItem> errorItems = new List<PltBatchPlotErrorItem>();
		
		/// <summary>
		/// CTOR
		/// </summary>
		internal PltBatchPlotErrorHandler()
		{
			// Messages are collected rather than shown one by one. Handle copies
			// globalHandler.Errors into an item shown later by ShowErrors.
			this.globalHandler = new PltGlobalExceptionHandler(true,true);
			this.globalHandler.DirectOutput = false;
		}

		/// <summary>
		/// Sets the current plot
		/// </summary>
		internal IPlotBase CurrentPlot
		{
			set
			{
				// Errors are attributed to the plot set here until it changes. Null is allowed and
				// is listed as unknown.
				currentPlot = value;
			}
		}

		/// <summary>
		/// Add an error message to the list
		/// </summary>
		/// <param name="errorMessage">A human readable description of whats going wrong</param>
		internal void AddError(string errorMessage)
		{
			List<string> errorMessageList = new List<string>();
			errorMessageList.Add(errorMessage);
			AddError(errorMessageList);
		}

		/// <summary>
		/// Add an error message to the list
		/// </summary>
		/// <param name="errorMessage">A set of human readable description of what's going wrong</param>
		internal void AddError(ICollection<string> errorMessage)
		{
			// The collection is stored by reference, not copied.
			errorItems.Add(new PltBatchPlotErrorItem(currentPlot, errorMessage));
		}

		/// <summary>
		/// Present the caught errors to the user
		/// </summary>
		internal void ShowErrors()
		{
			// No dialog appears when the batch produced no errors.
			if (0 == errorItems.Count)
			{
				return;
			}
			using (PltBatchPlotErrorForm form = new PltBatchPlotErrorForm(errorItems))
			{
				// Owning the dialog with the AutoCAD main window keeps it modal to that window.
				form.ShowDialog(new AutoCadWindowWrapper(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle));
			}
			return;
		}

		#region IExceptionHandler Members
		/// <summary>
		/// Test whether the exception is thrown
		/// </summary>
		/// <param name="sysEx"></param>
		/// <returns>Whether the exception is thrown</returns>
		public bool Handle(System.Exception sysEx)
		{
			// An error is recorded only when the global handler reports the exception as handled.
			if (this.globalHandler.Handle(sysEx))
			{
				errorItems.Add(new PltBatchPlotErrorItem(currentPlot, globalHandler.Errors));
				return true;
			}
			return false;
		}

		public void AddToHandlerChain(Autodesk.Map.IM.ImportExport.Exceptions.IExceptionHandler nextHandler)
		{
			// Chaining is delegated, so later handlers follow the global handler.
			globalHandler.AddToHandlerChain(nextHandler);
		}
		#endregion
		
		public bool InitiateCER
		{
			get
			{
				return globalHandler.InitiateCER;
			}
		}
	}

	/// <summary>
	/// This class stores information about every failed Plot attempt in a batch plot
	/// </summary>
	internal class PltBatchPlotErrorItem
	{
		/// <summary>
		/// The error messages / exceptions , which occured
		/// </summary>
		private ICollection<string> errorMessages;

		/// <summary>
		/// The plot or template for which the error has occured
		/// </summary>
		private IPlotBase plotBase;

		/// <summary>
		/// CTOR
		/// </summary>
		/// <param name="plotBase">Template, undefined or plot object</param>
		/// <param name="errorMessages">Set of associated errors</param>
		internal PltBatchPlotErrorItem(IPlotBase plotBase, ICollection<string> errorMessages)
		{
			this.plotBase = plotBase;
			this.errorMessages = errorMessages;
		}

		/// <summary>
		/// Gets the associated error objects
		/// </summary>
		internal ICollection<string> ErrorMessages
		{
			get
			{
				return errorMessages;
			}
		}

		/// <summary>
		/// Get the originating template
		/// </summary>
		internal IPlotBase PlotBase
		{
			get
			{
				return plotBase;
			}
		}
	}
}
