/*
 * Hosts the document-level option plug-ins in the shared options dialog. While it is shown, it
 * keeps one transaction open on the application connection and one on the document connection.
 * Load opens both and passes Document.OptionPlugIns to Init.
 */
using Autodesk.Map.IM.Data.Provider;
using System;
using System.Drawing;

namespace Autodesk.Map.IM.Forms {
	internal class DocumentOptionsDialog : OptionsDialog {
		private Transaction transactionApplication;
		private Transaction transactionDocument;
		private Document mDocument;
		/// <summary>
		/// A null document gives the base a null application instead of throwing here.
		/// </summary>
		public DocumentOptionsDialog(Document document) : base(ReferenceEquals(null, document) ? null : document.ApplicationObject) {
			Load += new EventHandler(DocumentOptionsDialog_Load);
			mDocument = document;
		}
		public Document Document {
			get {
				Document document = mDocument;
				return document;
			}
		}
		private void DocumentOptionsDialog_Load(object sender, EventArgs e) {
			transactionApplication = Application.Connection.BeginTransaction();
			transactionDocument = Document.Connection.BeginTransaction();
			Init(Document.OptionPlugIns);
			Text = My.Resources.Resources.sDocumentOptions;
		}
		/// <summary>
		/// The application transaction is committed or rolled back before the document transaction.
		/// </summary>
		internal override void CloseTransaction(bool commit) {
			if (commit) {
				transactionApplication.Commit();
				transactionDocument.Commit();
			}
			else {
				transactionApplication.Rollback();
				transactionDocument.Rollback();
			}
		}
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocumentOptionsDialog));
			AutoScaleBaseSize = new Size(6, 15);
			ClientSize = new Size(632, 512);
			ContainerName = "DocumentOptionsDialog";
			resources.ApplyResources(this, "$this");
		}
	}
}
