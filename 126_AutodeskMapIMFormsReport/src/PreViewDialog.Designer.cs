using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Report
{
	internal class PreViewDialog : System.Windows.Forms.Form
	{

		//UserControl überschreibt den Löschvorgang, um die Komponentenliste zu bereinigen.
		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		public PreViewDialog()
		{
			//Dieser Aufruf ist für den Designer erforderlich.
			InitializeComponent();
		}

		//Für den Designer erforderlich.
		private System.ComponentModel.IContainer components;
		//HINWEIS: Die folgende Prozedur ist für den Windows Form-Designer erforderlich
		//Sie kann mit dem Windows Form-Designer modifiziert werden.  
		//Verwenden Sie nicht den Code-Editor zur Bearbeitung.
		internal Autodesk.Map.IM.Forms.Report.PreViewControl _PreViewControl;

		internal virtual Autodesk.Map.IM.Forms.Report.PreViewControl PreViewControl
		{
			get { return _PreViewControl; }
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			set
			{
				if (_PreViewControl != null)
				{
					_PreViewControl.CloseButtonClicked -= PreViewControl_CloseButtonClicked;
				}
				_PreViewControl = value;
				if (_PreViewControl != null)
				{
					_PreViewControl.CloseButtonClicked += PreViewControl_CloseButtonClicked;
				}
			}
		}

		//Hinweis: Die folgende Prozedur ist für den Windows Form-Designer erforderlich.
		//Sie kann mit dem Windows Form-Designer modifiziert werden.  
		//Verwenden Sie nicht den Code-Editor zur Bearbeitung.
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PreViewDialog));
			this.PreViewControl = new Autodesk.Map.IM.Forms.Report.PreViewControl();
			this.SuspendLayout();
			//
			//PreViewControl
			//
			resources.ApplyResources(this.PreViewControl, "PreViewControl");
			this.PreViewControl.Name = "PreViewControl";
			this.PreViewControl.ShowCloseButton = true;
			//
			//PreviewDialog
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new SizeF(Convert.ToSingle(Autodesk.Gis.Map.HiPPI.HiDpi.GetMonitorStandardDpiX()), Convert.ToSingle(Autodesk.Gis.Map.HiPPI.HiDpi.GetMonitorStandardDpiY()));
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.Controls.Add(this.PreViewControl);
			this.KeyPreview = true;
			this.Name = "PreViewDialog";
			this.ShowIcon = false;
			this.ResumeLayout(false);

		}

		private void PreViewControl_CloseButtonClicked()
		{
			this.Close();
		}
	}
}
