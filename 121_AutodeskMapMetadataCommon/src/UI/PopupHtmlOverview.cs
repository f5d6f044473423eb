/*
 * A user control holding one WebBrowser, offered to a popup host through IPopupControl.
 * InnerControl returns the control itself, Result is always OK, and Browser exposes the inner
 * browser so that callers can load content into it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.Map.Metadata.Common.UI
{
    public class PopupHtmlOverview : UserControl, IPopupControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.WebBrowser _innerWebBrowser;
        public event EventHandler Closing;
     
		public PopupHtmlOverview()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

		}

        public Control InnerControl
        {
            get { return this; }
        }

        public PopupResult Result
        {
            get { return PopupResult.OK; }
        }

        public WebBrowser Browser
        {
            get
            { return _innerWebBrowser; }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components is checked for null because InitializeComponent never assigns it.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PopupHtmlOverview));
			this._innerWebBrowser = new System.Windows.Forms.WebBrowser();
			this.SuspendLayout();
			// 
			// _innerWebBrowser
			// 
			resources.ApplyResources(this._innerWebBrowser, "_innerWebBrowser");
			this._innerWebBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			this._innerWebBrowser.Name = "_innerWebBrowser";
			// 
			// PopupHtmlOverview
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this._innerWebBrowser);
			this.Name = "PopupHtmlOverview";
			this.ResumeLayout(false);
		}
	}
}
