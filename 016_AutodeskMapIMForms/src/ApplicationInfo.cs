/*
 * Reports progress text through an optional status display, which gets the text plus one step per
 * call, or, when none is set, through a modeless info dialog. Show and Hide work as nested pairs:
 * each Show raises a counter and stores its text at that index, and the dialog closes only when
 * Hide brings the counter to zero. Every method does nothing while ResAuditor runs.
 */
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Util;
using JetBrains.Annotations;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms
{
	public class ApplicationInfo
	{
		private Application mApplication;

		private InfoDialog mInfoDialog;

		/// <summary>
		/// Nesting depth of Show calls on the dialog path, and the index of the current entry in
		/// mInfoValue.
		/// </summary>
		private long mInfoDialogCounter = 0L;

		private string[] mInfoValue;

		private IStatusDisplay mStatusDisplay;

		[CanBeNull]
		public IStatusDisplay StatusDisplay {
			get { return mStatusDisplay; }
			set { mStatusDisplay = value; }
		}

		private bool StatusDisplayAvailable()
		{
			return (object)mStatusDisplay == null ? false : true;
		}

		public ApplicationInfo(Application application)
			: base()
		{
			mApplication = application;
		}

		public void Show(string value)
		{
			if (ProductInfo.CurrentlyRunning != Product.ResAuditor) {
				if (StatusDisplayAvailable()) {
					mStatusDisplay.Status = value;
					mStatusDisplay.PerformStep();
				} else {
					mInfoDialogCounter = checked(mInfoDialogCounter + 1L);
					// Grows the array to counter + 1 entries, keeping earlier ones, so index
					// counter exists; the third nested Show gives length 4.
					mInfoValue = (string[])Utils.CopyArray(mInfoValue, new string[checked((int)mInfoDialogCounter + 1)]);
					if ((object)mInfoDialog == null || mInfoDialog.IsDisposed) {
						mInfoDialog = new InfoDialog();
					}

					mInfoValue[checked((int)mInfoDialogCounter)] = value;
					mInfoDialog.Lbl_Info.Text = " " + value;
					mInfoDialog.Show();
					// Processes pending window messages so the dialog paints the new text before
					// control returns.
					System.Windows.Forms.Application.DoEvents();
				}
			}
		}

		public void Update(string value)
		{
			if (ProductInfo.CurrentlyRunning != Product.ResAuditor) {
				if (StatusDisplayAvailable()) {
					mStatusDisplay.Status = value;
					mStatusDisplay.PerformStep();
				} else if ((object)mInfoDialog != null && !mInfoDialog.IsDisposed) {
					mInfoDialog.Lbl_Info.Text = " " + value;
					mInfoValue[checked((int)mInfoDialogCounter)] = value;
					System.Windows.Forms.Application.DoEvents();
				}
			}
		}

		public void Hide()
		{
			if (ProductInfo.CurrentlyRunning != Product.ResAuditor) {
				if (StatusDisplayAvailable()) {
					// Only drops the reference, so later calls fall back to the dialog.
					mStatusDisplay = null;
				} else {
					if (mInfoDialogCounter > 1L) {
						Update(mInfoValue[checked((int)mInfoDialogCounter)]);
					}

					mInfoDialogCounter = checked(mInfoDialogCounter - 1L);
					// An extra Hide cannot push the count below zero; Show, Show, Hide, Hide ends
					// at 0 and closes the dialog.
					if (mInfoDialogCounter < 0L) {
						mInfoDialogCounter = 0L;
					}

					if (mInfoDialogCounter == 0L && (object)mInfoDialog != null) {
						mInfoDialog.Close();
					}
				}
			}
		}
	}
}
