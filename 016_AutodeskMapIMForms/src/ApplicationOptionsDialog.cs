/*
 * Hosts the application-level option plug-ins in the shared options dialog and wraps all edits in
 * one transaction on the application connection. Load opens that transaction, hands
 * Application.OptionPlugIns to Init and sets the caption; CloseTransaction then commits or rolls
 * it back.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Data.Provider;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.DialogControls;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Forms {
	internal class ApplicationOptionsDialog : OptionsDialog {
		private Transaction transaction;

		[Obsolete("Use Constructor New(application)! This Constructor is only for Designtime behavior.", true)]
		public ApplicationOptionsDialog() : this(Application.Active) {
		}

		public ApplicationOptionsDialog(Application application) : base(application) {
			Load += new EventHandler(ApplicationOptionsDialog_Load);
		}

		private void ApplicationOptionsDialog_Load(object sender, EventArgs e) {
			transaction = Application.Connection.BeginTransaction();
			Init(Application.OptionPlugIns);
			Text = My.Resources.Resources.sApplicationOptions;
		}

		/// <summary>
		/// The transaction field is set only in Load, so this must not run before the form has
		/// loaded.
		/// </summary>
		internal override void CloseTransaction(bool commit) {
			if (commit) {
				transaction.Commit();
			}
			else {
				transaction.Rollback();
			}
		}

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationOptionsDialog));
			AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			ClientSize = new System.Drawing.Size(640, 600);
			ContainerName = "ApplicationOptionsDialog";
			resources.ApplyResources(this, "$this");
		}
	}
}
