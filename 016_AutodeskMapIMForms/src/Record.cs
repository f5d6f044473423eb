/*
 * Keeps a cursor over the records of one dialog's table. Requery builds a SELECT that returns only
 * the key column. It stores the keys by 1-based position in mListIndexKey. Row objects are loaded
 * later, when Row is read, in blocks of up to 50 into the key-to-row cache mListKeyRow. The Move
 * methods clamp the position through SetIndex and raise the dialog's moved event. Delete, Update
 * and AddNew run checks and cancellable events, then write through either a DBTable or the
 * dialog's FeatureClass, chosen once by Init. Both maps are kept in step after each change. Init
 * must run before any query or edit, since it picks the table kind and the key column.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Services;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.My;
using Autodesk.Map.IM.Logging;
using log4net;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms
{
	/// <summary>
	/// Holds the record list and the current position for a single Dialog; every UI side effect
	/// goes through that dialog.
	/// </summary>
	public class Record
	{
		/// <summary>
		/// Makes Init run only once; later calls return at once.
		/// </summary>
		private bool mIsInit;

		private Dialog mDialog;

		/// <summary>
		/// Number of positions in mListIndexKey; it is the upper bound that SetIndex clamps to.
		/// </summary>
		private long mRecordCount;

		/// <summary>
		/// Current 1-based position. The constructor leaves it at 0; Reset sets it to 1; SetIndex
		/// keeps it within 1..Count, or 0 when Count is 0.
		/// </summary>
		private long mIndex;

		/// <summary>
		/// WHERE text without the keyword. The Filter setter and the OnRequerying handlers can
		/// change it, and AddNewUpdate can extend it.
		/// </summary>
		private string mFilter;

		private string mOrderBy;

		/// <summary>
		/// One-shot switch. Its private getter clears it, so it affects only the next PrepareSql.
		/// </summary>
		private bool mIsOrderByComboboxDisplayValue;

		private string mComboboxDetailTable;

		private string mComboboxColumnName;

		private string mComboboxDisplayValue;

		private string mComboboxDisplayID;

		/// <summary>
		/// True from AddNew until a successful AddNewUpdate or a CancelUpdate. While it is set, the
		/// unsaved row's key sits at position mRecordCount.
		/// </summary>
		private bool mAddNewMode;

		private bool mIsFirstRequery;

		/// <summary>
		/// Keys of the grid rows selected before a requery or delete. Keys, not positions, are
		/// saved because positions shift.
		/// </summary>
		private ArrayList mListBookmarks;

		/// <summary>
		/// Maps a position (long, 1..Count) to a key string. Requery, Delete, AddNew, Keys, Fids
		/// and DeleteAll change or read it under mListIndexKeyLock; the other members read it
		/// without the lock.
		/// </summary>
		private Hashtable mListIndexKey;

		/// <summary>
		/// Plain object used only as the Monitor lock for mListIndexKey.
		/// </summary>
		private object mListIndexKeyLock;

		/// <summary>
		/// Cache of loaded Row objects by key string. Refresh removes an entry to force a reload;
		/// GetRow fills it through ReadBlock.
		/// </summary>
		private Hashtable mListKeyRow;

		private DBTable mDbTable;

		/// <summary>
		/// 0 means rows go through mDbTable; 1 means they go through Dialog.FeatureClass. Init sets
		/// it from whether the table is a feature class.
		/// </summary>
		private int mTableType;

		/// <summary>
		/// When false, the next Row read fetches mRowBuffer again for position mIndex. SetIndex,
		/// Refresh and Delete clear it.
		/// </summary>
		private bool mRowBufferActive;

		/// <summary>
		/// Current row. In add-new mode it holds the unsaved new row, and Insert or Update may
		/// replace it by ref.
		/// </summary>
		private Row mRowBuffer;

		private bool mIsFeatureClass;

		/// <summary>
		/// Set to the current key at the start of Update. While it equals the current key, Refresh
		/// keeps that key's cached row instead of dropping it. StandardUpdate clears it on success.
		/// </summary>
		private string mUpdateKeyValue;

		/// <summary>
		/// Copied into mMovedArg.Manually on every move and refresh; only ManuallyMovedFlag changes
		/// it.
		/// </summary>
		private bool mMovedManuallyFlag;

		private RecordMovedEventArgs mMovedArg;

		/// <summary>
		/// When set, CancelUpdate deletes the current record after cancelling. Update clears it
		/// whatever the outcome.
		/// </summary>
		private bool mGhostAddNew;

		/// <summary>
		/// Passed to UpdateRow/UpdateFeature as the last argument. It is reset after a successful
		/// update, a successful insert or a cancel.
		/// </summary>
		private bool mForceGeometryUpdate;

		/// <summary>
		/// False while this class deletes or updates features itself, so its own Deleted/Updated
		/// handlers skip the requery.
		/// </summary>
		private bool mAllowFeatureClassEvent;

		/// <summary>
		/// When true, the Filter setter and Requery return without doing anything.
		/// </summary>
		private bool mLockQuery;

		/// <summary>
		/// Case id of the TB_GN_SELECTION rows written by the last large FilterBookmarked.
		/// FilterBookmarked deletes those rows on its next call.
		/// </summary>
		private string mLastBookmarkCaseId;

		/// <summary>
		/// Records that the last check set warning colors, so the next clean check repaints the
		/// controls once.
		/// </summary>
		private bool mClearWarnings;

		/// <summary>
		/// This value and mFilterMode apply to the next requery only; Requery resets both
		/// afterwards.
		/// </summary>
		private FilterExecutionSource mFilterExecutionSource;

		private FilterMode mFilterMode;

		private FeatureClass _mFeatureClass;

		private RecordModifyCancelEventArgs mEventArgsModifyCancel;

		private RecordModifyEventArgs mEventArgsModify;

		/// <summary>
		/// Upper-cased primary key column name set by Init, used in every WHERE clause built here.
		/// </summary>
		private string mKeyColumnName;

		/// <summary>
		/// Decides whether key values go into SQL bare (true) or quoted through Tools.ToSQLValue
		/// (false).
		/// </summary>
		private bool mIsKeyColumnNumeric;

		/// <summary>
		/// True only when there is at least one record and the current row can be resolved. Reading
		/// Row may load a block from the database.
		/// </summary>
		public bool Available
		{
			get
			{
				if (Count == 0L)
				{
					return false;
				}
				if (Row == null)
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Falls back to the dialog's FeatureClass when no DBTable was created, which is the
		/// feature-class case in Init.
		/// </summary>
		internal Autodesk.Map.IM.Data.Table Table
		{
			get
			{
				if (mDbTable == null)
				{
					return Dialog.FeatureClass;
				}
				return mDbTable;
			}
		}

		/// <summary>
		/// The setter moves the Deleted and Updated handlers from the old feature class to the new
		/// one, so only the current instance reports outside edits to RefreshOutSideEdit.
		/// </summary>
		private FeatureClass mFeatureClass
		{
			get
			{
				return _mFeatureClass;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				FidEventHandler deletedHandler = mFeatureClass_Deleted;
				FeatureEventHandler updatedHandler = mFeatureClass_Updated;
				FeatureClass temp = _mFeatureClass;
				if (temp != null)
				{
					temp.Deleted -= deletedHandler;
					temp.Updated -= updatedHandler;
				}
				_mFeatureClass = value;
				temp = _mFeatureClass;
				if (temp != null)
				{
					temp.Deleted += deletedHandler;
					temp.Updated += updatedHandler;
				}
			}
		}

		/// <summary>
		/// Stores only the dialog and defaults; the key column and the table kind stay unknown
		/// until Init.
		/// </summary>
		public Record(Dialog dialog)
		{
			mIsInit = false;
			mRecordCount = 0L;
			mIndex = 0L;
			mFilter = "";
			mOrderBy = "";
			mIsOrderByComboboxDisplayValue = false;
			mComboboxDetailTable = "";
			mComboboxColumnName = "";
			mComboboxDisplayValue = "";
			mComboboxDisplayID = "";
			mListBookmarks = new ArrayList();
			mListIndexKey = new Hashtable();
			mListIndexKeyLock = RuntimeHelpers.GetObjectValue(new object());
			mListKeyRow = new Hashtable();
			mTableType = 0;
			mEventArgsModifyCancel = new RecordModifyCancelEventArgs();
			mEventArgsModify = new RecordModifyEventArgs();
			mMovedManuallyFlag = true;
			mMovedArg = new RecordMovedEventArgs();
			mGhostAddNew = false;
			mForceGeometryUpdate = false;
			mAllowFeatureClassEvent = true;
			mLockQuery = false;
			mLastBookmarkCaseId = "";
			mClearWarnings = false;
			mFilterExecutionSource = FilterExecutionSource.Undefined;
			mFilterMode = FilterMode.SimpleFilter;
			mDialog = dialog;
			mIsFirstRequery = true;
			mAddNewMode = false;
			mRowBufferActive = false;
		}

		/// <summary>
		/// Empties both maps and sets count 0 and position 1. Requery calls it under the list lock
		/// before it reloads the keys.
		/// </summary>
		internal void Reset()
		{
			mIsFirstRequery = true;
			mAddNewMode = false;
			mIndex = 1L;
			mRecordCount = 0L;
			mRowBufferActive = false;
			mListIndexKey.Clear();
			mListKeyRow.Clear();
		}

		private Dialog Dialog
		{
			get
			{
				Dialog temp = mDialog;
				return temp;
			}
		}

		/// <summary>
		/// Relies on SetIndex clamping. With 5 records and Index 5, MoveTo(6) clamps back to 5, so
		/// the cursor stays on the last record.
		/// </summary>
		public void MoveNext()
		{
			MoveTo(checked(Index + 1L));
		}

		/// <summary>
		/// Also moves the grid control to its last row when the dialog is in grid mode outside
		/// AutoCAD.
		/// </summary>
		public void MoveLast()
		{
			MoveTo(Count);
			if (Dialog.GridMode && ProductInfo.CurrentlyRunning != Product.AutoCAD)
			{
				Dialog.Desktop.GridView.Grid.MoveLast();
			}
		}

		public void MovePrevious()
		{
			MoveTo(checked(Index - 1L));
		}

		public void MoveFirst()
		{
			MoveTo(1L);
		}

		/// <summary>
		/// Value may be negative. Index 3 with value -10 becomes -7, which SetIndex clamps to 1.
		/// </summary>
		public void MoveRelative(long value)
		{
			MoveTo(checked(Index + value));
		}

		/// <summary>
		/// Moves only when the dialog is in View mode; in any other mode the call is ignored and
		/// the index is unchanged. After the move it fires RecordMoved, refreshes status and
		/// details, and reruns the record checks. With debug logging on, the begin and end lines
		/// share one Guid for timing.
		/// </summary>
		public void MoveTo(long value)
		{
			Guid reference = Guid.Empty;
			ILog log = LogManager.GetLogger(PerformanceStrings.PerformanceLoggerName);
			try
			{
				if (log.IsDebugEnabled)
				{
					reference = Guid.NewGuid();
					log.DebugFormat(PerformanceStrings.BeginOperation, new object[2] { reference, string.Format("Move Record {0}", Dialog.Name) });
					if (PerformanceStrings.LogStackTrace)
					{
						log.DebugFormat(PerformanceStrings.StackTraceOutput, new object[1] { new StackTrace() });
					}
				}
				DialogMode test = Dialog.Mode;
				if (test != DialogMode.View)
				{
					return;
				}
				mMovedArg.Manually = mMovedManuallyFlag;
				SetIndex = value;
				Dialog.OnRecordMoved(mMovedArg);
				Dialog.RefreshStatusDisplay();
				Dialog.RefreshDetails();
				RecordChecking();
			}
			finally
			{
				log.DebugFormat(PerformanceStrings.EndOperation, new object[1] { reference });
			}
		}

		/// <summary>
		/// Clears every control's warning text and raises OnRecordChecking so handlers can set
		/// warnings. If any are reported it calls SetWarningColor on all controls and sets
		/// mClearWarnings. After a later clean check it makes the same call once more, so controls
		/// are repainted once after warnings go away.
		/// </summary>
		private void RecordChecking()
		{
			IEnumerator enumerator = default(IEnumerator);
			IEnumerator warningEnumerator = default(IEnumerator);
			IEnumerator restoreEnumerator = default(IEnumerator);
			Guid reference = Guid.Empty;
			ILog log = LogManager.GetLogger(PerformanceStrings.PerformanceLoggerName);
			try
			{
				if (log.IsDebugEnabled)
				{
					reference = Guid.NewGuid();
					log.DebugFormat(PerformanceStrings.BeginOperation, new object[2] { reference, string.Format("Check Record {0}", Dialog.Name) });
					if (PerformanceStrings.LogStackTrace)
					{
						log.DebugFormat(PerformanceStrings.StackTraceOutput, new object[1] { new StackTrace() });
					}
				}
				try
				{
					// Warnings from the previous record are cleared first so they do not carry
					// over to this one.
					enumerator = Dialog.Controls.GetEnumerator();
					while (enumerator.MoveNext())
					{
						((Autodesk.Map.IM.Forms.DialogControls.Control)enumerator.Current).WarningText = "";
					}
				}
				finally
				{
					if (enumerator is IDisposable)
					{
						(enumerator as IDisposable).Dispose();
					}
				}
				RecordCheckingEventArgs e = new RecordCheckingEventArgs();
				e.Dialog = Dialog;
				Dialog.OnRecordChecking(e);
				if (e.HasWarnings)
				{
					mClearWarnings = true;
					try
					{
						warningEnumerator = Dialog.Controls.GetEnumerator();
						while (warningEnumerator.MoveNext())
						{
							((Autodesk.Map.IM.Forms.DialogControls.Control)warningEnumerator.Current).SetWarningColor();
						}
					}
					finally
					{
						if (warningEnumerator is IDisposable)
						{
							(warningEnumerator as IDisposable).Dispose();
						}
					}
				}
				else if (mClearWarnings)
				{
					mClearWarnings = false;
					try
					{
						restoreEnumerator = Dialog.Controls.GetEnumerator();
						while (restoreEnumerator.MoveNext())
						{
							((Autodesk.Map.IM.Forms.DialogControls.Control)restoreEnumerator.Current).SetWarningColor();
						}
					}
					finally
					{
						if (restoreEnumerator is IDisposable)
						{
							(restoreEnumerator as IDisposable).Dispose();
						}
					}
				}
				e = null;
			}
			finally
			{
				log.DebugFormat(PerformanceStrings.EndOperation, new object[1] { reference });
			}
		}

		/// <summary>
		/// Same index change and moved event as MoveTo, but with no View-mode check, no status or
		/// detail refresh and no checks.
		/// </summary>
		internal void MoveSilentTo(long value)
		{
			mMovedArg.Manually = mMovedManuallyFlag;
			SetIndex = value;
			Dialog.OnRecordMoved(mMovedArg);
		}

		public long Index
		{
			get
			{
				long temp = mIndex;
				return temp;
			}
		}

		/// <summary>
		/// Clamps to 1..Count and invalidates the row buffer. With 10 records, 0 becomes 1 and 12
		/// becomes 10. With Count 0, the value first becomes 1 and then Count, so the result is 0.
		/// </summary>
		internal long SetIndex
		{
			set
			{
				mIndex = value;
				if (mIndex < 1)
				{
					mIndex = 1L;
				}
				if (mIndex > mRecordCount)
				{
					mIndex = Count;
				}
				mRowBufferActive = false;
			}
		}

		/// <summary>
		/// Deletes the current record. It returns false when there are no records, when the row is
		/// deleted in the job, when a handler cancels, or when the write fails. On success it
		/// removes the key from both maps, shifts later positions down, restores the grid
		/// selection, moves to the clamped position and refreshes the child dialogs.
		/// </summary>
		public bool Delete()
		{
			if (Count == 0L)
			{
				return false;
			}
			if (IsDeletedInJob)
			{
				return false;
			}
			// Grid selection is saved by key before positions shift, and restored after the shift.
			SaveBookmarks();
			long index = Index;
			string @string = Key();
			// Returns null for non-feature rows. For a feature it opens an undo lock that the
			// finally block disposes after the whole delete.
			object undoLock = AcquireUndoLock(mRowBuffer, AcquireUndoLockFor.Delete);
			try
			{
				mEventArgsModifyCancel.Key = @string;
				mEventArgsModifyCancel.Cancel = false;
				try
				{
					Dialog.OnRecordDeleting(mEventArgsModifyCancel);
					Dialog.Controls.OnTBRecordDeleting(mEventArgsModifyCancel);
				}
				catch (Autodesk.Map.IM.Exception.OperationCanceledException ex)
				{
					ProjectData.SetProjectError(ex);
					mEventArgsModifyCancel.Cancel = true;
					Dialog.ApplicationObject.MessageBox(ex.Message, ProductInfo.CurrentProductName, MessageBoxIcon.Error);
					ProjectData.ClearProjectError();
				}
				if (mEventArgsModifyCancel.Cancel)
				{
					mEventArgsModify.Key = @string;
					Dialog.Controls.OnTBRecordDeletingCanceled(mEventArgsModify);
					Dialog.OnRecordDeletingCanceled(mEventArgsModify);
					return false;
				}
				bool deleteFailed = false;
				try
				{
					string whereClause;
					// The clause is only used for plain tables. With a numeric key column ID and
					// key 42 it is "ID=42"; for a text key the value is quoted and escaped with
					// ToSQLValue.
					if (mIsKeyColumnNumeric)
					{
						whereClause = mKeyColumnName + "=" + @string;
					}
					else
					{
						whereClause = mKeyColumnName + "='" + Tools.ToSQLValue(@string) + "'";
					}
					switch (mTableType)
					{
					case 0:
						mDbTable.DeleteRow(whereClause);
						break;
					case 1:
					{
						// Turns off this class's own Deleted handler so the feature-class event
						// does not trigger a second requery; it is turned back on after
						// DeleteFeature.
						mAllowFeatureClassEvent = false;
						// In feature-class mode the key is taken as the FID.
						long fid = Conversions.ToLong(@string);
						Dialog.FeatureClass.DeleteFeature(fid);
						mAllowFeatureClassEvent = true;
						break;
					}
					}
				}
				catch (System.Exception ex)
				{
					ProjectData.SetProjectError(ex);
					deleteFailed = true;
					Dialog.ApplicationObject.MessageBox(ex.Message, ProductInfo.CurrentProductName, MessageBoxIcon.Error);
					ProjectData.ClearProjectError();
				}
				if (!deleteFailed)
				{
					// The count goes down only after a successful delete and is floored at 0.
					// Reaching 0 puts the dialog into NoRecord mode.
					mRecordCount = checked(mRecordCount - 1);
					if (mRecordCount < 0L)
					{
						mRecordCount = 0L;
					}
					if (mRecordCount == 0L)
					{
						Dialog.Mode = DialogMode.NoRecord;
					}
					object syncObject = mListIndexKeyLock;
					ObjectFlowControl.CheckForSyncLockOnValueType(syncObject);
					bool lockTaken = false;
					try
					{
						Monitor.Enter(syncObject, ref lockTaken);
						// Shifts each following key down by one and then drops the last slot.
						// Example: with 1:A, 2:B, 3:C, deleting position 2 sets the count to 2,
						// slot 2 becomes C and slot 3 is removed, leaving 1:A, 2:C.
						for (long i = index; i <= mRecordCount; i = checked(i + 1))
						{
							mListIndexKey[i] = RuntimeHelpers.GetObjectValue(mListIndexKey[checked(i + 1)]);
						}
						mListIndexKey.Remove(checked(mRecordCount + 1));
						mListKeyRow.Remove(@string);
					}
					finally
					{
						if (lockTaken)
						{
							Monitor.Exit(syncObject);
						}
					}
					RestoreBookmarks();
					mRowBufferActive = false;
					mEventArgsModify.Key = @string;
					Dialog.Controls.OnTBRecordDeleted(mEventArgsModify);
					Dialog.OnRecordDeleted(mEventArgsModify);
					// MoveTo(Index) clamps the position again in case the last record was deleted,
					// and it refreshes the details. It does nothing when the mode is no longer
					// View.
					MoveTo(Index);
					Refresh();
					if (ProductInfo.CurrentlyRunning != Product.AutoCAD)
					{
						Dialog.Desktop.RefreshGrid();
					}
					RefreshChildTables();
					return true;
				}
				mEventArgsModify.Key = @string;
				Dialog.Controls.OnTBRecordDeletingCanceled(mEventArgsModify);
				Dialog.OnRecordDeletingCanceled(mEventArgsModify);
				return false;
			}
			finally
			{
				if (undoLock != null)
				{
					((System.IDisposable)undoLock).Dispose();
				}
			}
		}

		/// <summary>
		/// Requeries, keeping the position, every open dialog of a child relation that is in View
		/// mode, then reactivates the desktop. It is skipped under AutoCAD and when the dialog has
		/// no feature class.
		/// </summary>
		private void RefreshChildTables()
		{
			if (ProductInfo.CurrentlyRunning != Product.AutoCAD && Dialog.FeatureClass != null)
			{
				foreach (Autodesk.Map.IM.Data.Relation rel in Dialog.FeatureClass.ChildRelations)
				{
					if (Dialog.Dialogs.Contains(rel.ChildTableName))
					{
						Dialog childDialog = Dialog.Dialogs.Item(rel.ChildTableName);
						if (childDialog.Mode == DialogMode.View)
						{
							childDialog.Requery(true);
						}
					}
				}
				Dialog.Desktop.Activate();
			}
		}

		/// <summary>
		/// Runs the checks in a fixed order: numeric, obligatory, rules, uniques. It stops at the
		/// first failing check; each check has shown its warning list. Then it calls AddNewUpdate
		/// in add-new mode and StandardUpdate otherwise, and saves the reference records' last
		/// values.
		/// </summary>
		public bool Update()
		{
			// Setting this first makes any Refresh during a cancelled update keep the edited
			// cached row.
			mUpdateKeyValue = Key();
			if (!CheckNumeric())
			{
				return false;
			}
			if (!CheckObligates())
			{
				return false;
			}
			if (!CheckRules())
			{
				return false;
			}
			if (!CheckUniques())
			{
				return false;
			}
			Cursor.Current = Cursors.WaitCursor;
			bool result = ((!mAddNewMode) ? StandardUpdate() : AddNewUpdate());
			Cursor.Current = Cursors.Default;
			mGhostAddNew = false;
			Dialog.ReferenceRecords.SaveLastValues();
			return result;
		}

		/// <summary>
		/// Writes the edited mRowBuffer. It raises updating events, which may cancel, then writes
		/// inside a map draw burst and an undo lock, both disposed in finally. On success it
		/// reloads the row, fires the updated events and returns to View mode.
		/// </summary>
		private bool StandardUpdate()
		{
			string @string = Key();
			mEventArgsModifyCancel.Key = @string;
			mEventArgsModifyCancel.Cancel = false;
			object undoLock = AcquireUndoLock(mRowBuffer, AcquireUndoLockFor.Update);
			try
			{
				try
				{
					Dialog.OnRecordUpdating(mEventArgsModifyCancel);
					Dialog.Controls.OnTBRecordUpdating(mEventArgsModifyCancel);
				}
				catch (Autodesk.Map.IM.Exception.OperationCanceledException ex)
				{
					ProjectData.SetProjectError(ex);
					mEventArgsModifyCancel.Cancel = true;
					Dialog.ApplicationObject.MessageBox(ex.Message, ProductInfo.CurrentProductName, MessageBoxIcon.Error);
					ProjectData.ClearProjectError();
				}
				if (mEventArgsModifyCancel.Cancel)
				{
					mEventArgsModify.Key = @string;
					Dialog.OnRecordUpdatingCanceled(mEventArgsModify);
					// On cancel, Refresh runs while mUpdateKeyValue still equals the key, so the
					// cached edited row is kept rather than reloaded.
					Refresh();
					return false;
				}
				Autodesk.Map.IM.Map.MapDrawBurst DRAW_BURST = Dialog.Document.Map.InitiateDrawBurst();
				try
				{
					bool updateFailed = false;
					try
					{
						switch (mTableType)
						{
						case 0:
							// The buffer is passed by ref and can be replaced. A null buffer
							// afterwards is treated as a failure below.
							mDbTable.UpdateRow(ref mRowBuffer, true, mForceGeometryUpdate);
							break;
						case 1:
						{
							mAllowFeatureClassEvent = false;
							FeatureClass featureClass = Dialog.FeatureClass;
							// The feature path needs a local Feature for the ref call, so the
							// result is copied back into mRowBuffer.
							Feature feature = (Feature)mRowBuffer;
							featureClass.UpdateFeature(ref feature, true, mForceGeometryUpdate);
							mRowBuffer = feature;
							mAllowFeatureClassEvent = true;
							break;
						}
						}
					}
					catch (System.Exception ex)
					{
						ProjectData.SetProjectError(ex);
						updateFailed = true;
						// A database message starting with that prefix is replaced by the
						// localized msgValueLargerThanAllowed text; any other error shows its own
						// message.
						if (ex.Message.StartsWith("ORA-01438", StringComparison.Ordinal))
						{
							Dialog.ApplicationObject.MessageBox(Autodesk.Map.IM.Forms.My.Resources.Resources.msgValueLargerThanAllowed, ProductInfo.CurrentProductName, MessageBoxIcon.Error);
						}
						else
						{
							Dialog.ApplicationObject.MessageBox(ex.Message, ProductInfo.CurrentProductName, MessageBoxIcon.Error);
						}
						ProjectData.ClearProjectError();
					}
					if (mRowBuffer == null)
					{
						updateFailed = true;
						Dialog.ApplicationObject.MessageBox("Fatal Error: Row is empty after Table.UpdateRow", ProductInfo.CurrentProductName, MessageBoxIcon.Error);
					}
					if (!updateFailed)
					{
						GridBlocking(value: false);
						// Clearing the update key lets the following Refresh calls drop the cached
						// row, so the next Row read reloads it from the database.
						mUpdateKeyValue = "";
						Dialog.Controls.OnTBRecordUpdated();
						Refresh();
						mEventArgsModify.Key = @string;
						Dialog.OnRecordUpdated(mEventArgsModify);
						Refresh();
						Dialog.Mode = DialogMode.View;
						Dialog.Record.Refresh();
						mForceGeometryUpdate = false;
						return true;
					}
					mEventArgsModify.Key = @string;
					Dialog.OnRecordUpdatingCanceled(mEventArgsModify);
					return false;
				}
				finally
				{
					if (DRAW_BURST != null)
					{
						((System.IDisposable)DRAW_BURST).Dispose();
					}
				}
			}
			finally
			{
				if (undoLock != null)
				{
					((System.IDisposable)undoLock).Dispose();
				}
			}
		}

		/// <summary>
		/// Inserts the row built by AddNew. Map auto-regeneration is off during the insert and then
		/// restored, followed by a regeneration from the modification log when the map allows it.
		/// On success it leaves add-new mode and widens the filter to keep the new record.
		/// </summary>
		private bool AddNewUpdate()
		{
			string @string = Key();
			mEventArgsModifyCancel.Key = @string;
			mEventArgsModifyCancel.Cancel = false;
			object undoLock = AcquireUndoLock(mRowBuffer, AcquireUndoLockFor.Insert);
			try
			{
				try
				{
					Dialog.OnRecordInserting(mEventArgsModifyCancel);
					Dialog.Controls.OnTBRecordInserting(mEventArgsModifyCancel);
				}
				catch (Autodesk.Map.IM.Exception.OperationCanceledException ex)
				{
					ProjectData.SetProjectError(ex);
					mEventArgsModifyCancel.Cancel = true;
					Dialog.ApplicationObject.MessageBox(ex.Message, ProductInfo.CurrentProductName, MessageBoxIcon.Error);
					ProjectData.ClearProjectError();
				}
				if (mEventArgsModifyCancel.Cancel)
				{
					mEventArgsModify.Key = @string;
					Dialog.Controls.OnTBRecordInsertingCanceled(mEventArgsModify);
					Dialog.OnRecordInsertingCanceled(mEventArgsModify);
					return false;
				}
				bool autoRegenerate = Dialog.Document.Map.AutoRegenerate;
				Dialog.Document.Map.AutoRegenerate = false;
				bool insertFailed = false;
				try
				{
					switch (mTableType)
					{
					case 0:
						mDbTable.InsertRow(ref mRowBuffer);
						break;
					case 1:
					{
						FeatureClass featureClass = Dialog.FeatureClass;
						Feature feature = (Feature)mRowBuffer;
						featureClass.InsertFeature(ref feature);
						mRowBuffer = feature;
						break;
					}
					}
				}
				catch (System.Exception ex)
				{
					ProjectData.SetProjectError(ex);
					insertFailed = true;
					Dialog.ApplicationObject.MessageBox(ex.Message, ProductInfo.CurrentProductName, MessageBoxIcon.Error);
					ProjectData.ClearProjectError();
				}
				Dialog.Document.Map.AutoRegenerate = autoRegenerate;
				if (Dialog.Document.Map.IsValid(Autodesk.Map.IM.Map.MapLogic.Members.RegenerateFeatures))
				{
					Dialog.Document.Map.RegenenerateFromModificationLog();
				}
				if (mRowBuffer == null)
				{
					insertFailed = true;
					Dialog.ApplicationObject.MessageBox("Fatal Error: Row is empty after Table.InsertRow", ProductInfo.CurrentProductName, MessageBoxIcon.Error);
				}
				if (!insertFailed)
				{
					// Resets the update key to the string "0" rather than empty.
					mUpdateKeyValue = Conversions.ToString(0);
					mAddNewMode = false;
					mEventArgsModify.Key = @string;
					Dialog.Controls.OnTBRecordInserted(mEventArgsModify);
					Dialog.OnRecordInserted(mEventArgsModify);
					Dialog.Mode = DialogMode.View;
					Refresh();
					if (ProductInfo.CurrentlyRunning != Product.AutoCAD)
					{
						Dialog.Desktop.RefreshGrid();
					}
					Refresh();
					mFilter = mFilter.Trim();
					// ORs the new key into a non-empty filter so later requeries keep the new
					// record. Example: filter "STATUS=1" with numeric key FID and new key 77
					// becomes "( STATUS=1 ) OR ( FID = 77 )". An empty filter stays empty.
					if (Operators.CompareString(mFilter, "", TextCompare: false) > 0)
					{
						mFilter = "( " + mFilter + " ) OR ( " + mKeyColumnName + " = ";
						if (mIsKeyColumnNumeric)
						{
							mFilter += @string;
						}
						else
						{
							mFilter = mFilter + "'" + Tools.ToSQLValue(@string) + "'";
						}
						mFilter += " )";
					}
					GridBlocking(value: false);
					mForceGeometryUpdate = false;
					// Clears relation values that the user changed away from during the insert.
					ResetRelationValues();
					return true;
				}
				mEventArgsModify.Key = @string;
				Dialog.Controls.OnTBRecordInsertingCanceled(mEventArgsModify);
				Dialog.OnRecordInsertingCanceled(mEventArgsModify);
				Refresh();
				return false;
			}
			finally
			{
				if (undoLock != null)
				{
					((System.IDisposable)undoLock).Dispose();
				}
			}
		}

		public long Count
		{
			get
			{
				long temp = mRecordCount;
				return temp;
			}
		}

		public bool LockQuery
		{
			get
			{
				bool temp = mLockQuery;
				return temp;
			}
			set
			{
				mLockQuery = value;
			}
		}

		/// <summary>
		/// The setter splits off a case-insensitive " ORDER BY " part into mOrderBy and then
		/// requeries. Example: "A=1 ORDER BY NAME" gives filter "A=1" and order "NAME". With no
		/// ORDER BY, mOrderBy is left unchanged. The whole setter is skipped while LockQuery is
		/// set.
		/// </summary>
		internal string Filter
		{
			get
			{
				string temp = mFilter;
				return temp;
			}
			set
			{
				if (!LockQuery)
				{
					// InStr is 1-based and points at the leading space. Mid from pos+10 takes the
					// text after the keyword; Left(pos-1) keeps the text before it.
					int pos = Strings.InStr(value.ToUpper(), " ORDER BY ", CompareMethod.Binary);
					if (pos > 0)
					{
						mOrderBy = Strings.Mid(value, checked(pos + Strings.Len(" ORDER BY ")));
						value = Strings.Left(value, checked(pos - 1));
					}
					mFilter = value;
					Requery();
				}
			}
		}

		public string OrderBy
		{
			get
			{
				string temp = mOrderBy;
				return temp;
			}
			set
			{
				mOrderBy = value;
			}
		}

		/// <summary>
		/// Read-once flag: the private getter returns the value and clears it, so PrepareSql uses
		/// the display-value ordering for a single query.
		/// </summary>
		public bool IsOrderByComboboxDisplayValue
		{
			private get
			{
				bool temp = mIsOrderByComboboxDisplayValue;
				mIsOrderByComboboxDisplayValue = false;
				return temp;
			}
			set
			{
				mIsOrderByComboboxDisplayValue = value;
			}
		}

		public string ComboboxDetailTable
		{
			get
			{
				string temp = mComboboxDetailTable;
				return temp;
			}
			set
			{
				mComboboxDetailTable = value;
			}
		}

		public string ComboboxColumnName
		{
			get
			{
				string temp = mComboboxColumnName;
				return temp;
			}
			set
			{
				mComboboxColumnName = value;
			}
		}

		public string ComboboxDisplayValue
		{
			get
			{
				string temp = mComboboxDisplayValue;
				return temp;
			}
			set
			{
				mComboboxDisplayValue = value;
			}
		}

		public string ComboboxDisplayID
		{
			get
			{
				string temp = mComboboxDisplayID;
				return temp;
			}
			set
			{
				mComboboxDisplayID = value;
			}
		}

		internal bool IsFeatureClass
		{
			get
			{
				bool temp = mIsFeatureClass;
				return temp;
			}
		}

		/// <summary>
		/// Decides once whether the dialog's table is a feature class and creates a DBTable if it
		/// is not. It throws when the table is not valid on the database or has no primary key. It
		/// records the key column in upper case and whether its values are numeric.
		/// </summary>
		internal void Init()
		{
			if (mIsInit)
			{
				return;
			}
			mIsInit = true;
			mIsFeatureClass = Dialog.Connection.FeatureClasses.Contains(Dialog.TableName);
			Autodesk.Map.IM.Data.Table table;
			if (mIsFeatureClass)
			{
				mFeatureClass = Dialog.FeatureClass;
				table = Dialog.FeatureClass;
				mTableType = 1;
			}
			else
			{
				mDbTable = new DBTable(Dialog.Connection, Dialog.TableName);
				table = mDbTable;
				mTableType = 0;
			}
			if (!table.IsValidOnDb())
			{
				throw new TableNotFoundException(table.Name);
			}
			if (table.Attributes.PrimaryKey == null)
			{
				throw new PrimaryKeyNotFoundException(table.Name);
			}
			mKeyColumnName = table.Attributes.PrimaryKey.Name.Trim().ToUpper();
			// Only the listed character types count as text keys. Every other type, dates
			// included, is treated as numeric and written into SQL unquoted.
			switch (table.Attributes.PrimaryKey.Type)
			{
			case DataType.Char:
			case DataType.Clob:
			case DataType.NClob:
			case DataType.NVarchar2:
			case DataType.Varchar2:
			case DataType.LongVarChar:
				mIsKeyColumnNumeric = false;
				break;
			default:
				mIsKeyColumnNumeric = true;
				break;
			}
		}

		internal void Requery()
		{
			Requery(keepRecordIndex: false);
		}

		/// <summary>
		/// These values reach the OnRequerying handlers of the next Requery only; Requery resets
		/// them afterwards.
		/// </summary>
		internal void SetFilterExecutionSource(FilterExecutionSource value, FilterMode filterMode)
		{
			mFilterExecutionSource = value;
			mFilterMode = filterMode;
		}

		/// <summary>
		/// Returns the table's column names from the schema, sorted, for QualifyWhereClause.
		/// </summary>
		private ArrayList GetTableCols(string tableName)
		{
			ArrayList lstCols = new ArrayList();
			Autodesk.Map.IM.Data.DAL.Schema.ITable tab = Autodesk.Map.IM.Data.DAL.Extensions.GetSchemaInfo(Dialog.Connection).GetTable(tableName);
			using (IEnumerator<Autodesk.Map.IM.Data.DAL.Schema.IAttribute> enumerator = tab.Attributes.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Autodesk.Map.IM.Data.DAL.Schema.IAttribute col = enumerator.Current;
					lstCols.Add(col.Name);
				}
			}
			lstCols.Sort();
			return lstCols;
		}

		private string[] Delimiters => new string[4] { "=", "<", ">", " " };

		/// <summary>
		/// Replaces the first case-insensitive match at or after startIndex only where it stands as
		/// a whole token. That means one of: at the start and followed by a delimiter; after a
		/// space or "(" and followed by a delimiter; at the end and preceded by a delimiter; or
		/// followed by a space or ")" and preceded by a delimiter. foundIdx is the match position,
		/// or the string length when nothing is found. "NAME='x'" becomes "r.NAME='x'", while
		/// "SURNAME=1" is left alone.
		/// </summary>
		private string ReplaceTokenOnce(string oriString, int startIndex, string oldPattern, string newPattern, ref int foundIdx)
		{
			int idx = oriString.IndexOf(oldPattern, startIndex, StringComparison.CurrentCultureIgnoreCase);
			foundIdx = ((idx >= 0) ? idx : oriString.Length);
			if (idx < 0)
			{
				return oriString;
			}
			int endIdx = checked(idx + oldPattern.Length);
			if (idx == 0 && endIdx < oriString.Length && Delimiters.Contains(oriString[endIdx].ToString()))
			{
				return newPattern + oriString.Substring(oldPattern.Length);
			}
			if (idx > 0 && (oriString[checked(idx - 1)] == ' ' || oriString[checked(idx - 1)] == '(') && endIdx < oriString.Length && Delimiters.Contains(oriString[endIdx].ToString()))
			{
				return oriString.Substring(0, idx) + newPattern + oriString.Substring(endIdx);
			}
			if (idx > 0 && idx == checked(oriString.Length - oldPattern.Length) && Delimiters.Contains(oriString[checked(oriString.Length - oldPattern.Length - 1)].ToString()))
			{
				return oriString.Substring(0, checked(oriString.Length - oldPattern.Length)) + newPattern;
			}
			if (endIdx < oriString.Length && (oriString[endIdx] == ' ' || oriString[endIdx] == ')') && idx > 0 && Delimiters.Contains(oriString[checked(idx - 1)].ToString()))
			{
				return oriString.Substring(0, idx) + newPattern + oriString.Substring(endIdx);
			}
			return oriString;
		}

		/// <summary>
		/// Applies ReplaceTokenOnce repeatedly, resuming past each match. A match found just after
		/// an inserted alias is rejected because "." is not a delimiter, so qualified names are not
		/// qualified twice. A miss sets foundIdx to the length, which ends the loop.
		/// </summary>
		private string ReplaceToken(string oriString, string oldPattern, string newPattern)
		{
			int fromIndex = 0;
			int foundIdx = 0;
			while (fromIndex < oriString.Length)
			{
				oriString = ReplaceTokenOnce(oriString, fromIndex, oldPattern, newPattern, ref foundIdx);
				fromIndex = checked(foundIdx + oldPattern.Length);
			}
			return oriString;
		}

		/// <summary>
		/// Prefixes column names of the table in a WHERE clause with tableAlias. Each parenthesised
		/// sub-select is first replaced by a numbered SUBQUERY-XXXX placeholder so its columns stay
		/// untouched. The placeholders are put back in the same order, and the result is padded
		/// with spaces. "STATUS=1 AND FID IN (select FID from X)" becomes " r.STATUS=1 AND r.FID IN
		/// (select FID from X) ".
		/// </summary>
		private string QualifyWhereClause(string tableName, string tableAlias, string oriWhereClause)
		{
			IEnumerator enumerator = default(IEnumerator);
			List<string>.Enumerator subSelectEnumerator = default(List<string>.Enumerator);
			string result = oriWhereClause.Trim();
			if (result.StartsWith("where", StringComparison.CurrentCultureIgnoreCase))
			{
				result = Strings.Mid(result, 5).Trim();
			}
			List<string> listSubSelect = new List<string>();
			int subSelectStartNumer = 0;
			string outStringTemp = result;
			bool subSelectsBalanced = true;
			while (outStringTemp.Contains("select", StringComparison.CurrentCultureIgnoreCase))
			{
				subSelectStartNumer = checked(subSelectStartNumer + 1);
				Stack<char> parenthesesRec = new Stack<char>();
				int idxSelect = outStringTemp.IndexOf("select", StringComparison.CurrentCultureIgnoreCase);
				// The sub-select starts at the last "(" before the next "select". When there is
				// none, or the brackets do not balance, the partly replaced text is dropped and
				// qualification runs on the clause as a whole.
				int idxParentheses = outStringTemp.LastIndexOf("(", idxSelect, StringComparison.Ordinal);
				if (idxParentheses == -1)
				{
					subSelectsBalanced = false;
					break;
				}
				int subSelectLength = 0;
				string subSelectOri;
				string subTmepString = outStringTemp.Substring(idxParentheses);
				// Counts characters from the opening "(" until the bracket depth returns to zero,
				// which gives the length of the sub-select.
				for (int i = 0; i < subTmepString.Length; i = checked(i + 1))
				{
					char ch = subTmepString[i];
					subSelectLength = checked(subSelectLength + 1);
					if (ch == '(')
					{
						parenthesesRec.Push(ch);
					}
					if (ch == ')')
					{
						if (parenthesesRec.Count == 0)
						{
							subSelectsBalanced = false;
							break;
						}
						parenthesesRec.Pop();
					}
					if (parenthesesRec.Count == 0)
					{
						break;
					}
				}
				if (!subSelectsBalanced)
				{
					break;
				}
				if (parenthesesRec.Count > 0)
				{
					subSelectsBalanced = false;
					break;
				}
				subSelectOri = outStringTemp.Substring(idxParentheses, subSelectLength);
				listSubSelect.Add(subSelectOri);
				outStringTemp = outStringTemp.Replace(subSelectOri, "SUBQUERY-XXXX" + Conversions.ToString(subSelectStartNumer));
			}
			if (subSelectsBalanced)
			{
				result = outStringTemp;
			}
			enumerator = GetTableCols(tableName).GetEnumerator();
			while (enumerator.MoveNext())
			{
				string column = Conversions.ToString(enumerator.Current);
				result = ReplaceToken(result, column, tableAlias + "." + column);
			}
			if (listSubSelect.Count > 0)
			{
				subSelectStartNumer = 0;
				try
				{
					subSelectEnumerator = listSubSelect.GetEnumerator();
					while (subSelectEnumerator.MoveNext())
					{
						string subSelectRestore = subSelectEnumerator.Current;
						subSelectStartNumer = checked(subSelectStartNumer + 1);
						result = result.Replace("SUBQUERY-XXXX" + Conversions.ToString(subSelectStartNumer), subSelectRestore);
					}
				}
				finally
				{
					subSelectEnumerator.Dispose();
				}
			}
			result = " " + result + " ";
			return result;
		}

		/// <summary>
		/// Builds a query that returns only the key column, in the wanted order; ReadBlock loads
		/// full rows later. In combobox display-value mode the table is left-joined to the detail
		/// table's display values and wrapped as r. The filter is then qualified with r. and
		/// ordering uses the display value, descending if mOrderBy ends with DESC. Otherwise the
		/// filter and order text are appended as given.
		/// </summary>
		private string PrepareSql()
		{
			StringBuilder sql = new StringBuilder();
			Autodesk.Map.IM.Data.DAL.ISqlBuilder builder = Autodesk.Map.IM.Data.DAL.Factory.GetInstance(Dialog.Connection).CreateSqlBuilder(Dialog.Connection);
			Autodesk.Map.IM.Data.DAL.Schema.ITable tab = Autodesk.Map.IM.Data.DAL.Extensions.GetSchemaInfo(Dialog.Connection).GetTable(Dialog.TableName);
			// Reading this property clears the flag, so it is read exactly once here.
			if (IsOrderByComboboxDisplayValue)
			{
				sql.Append("select r.FID_VIEW from ");
				sql.Append("(select a.");
				builder.AppendAttributeName(sql, tab.GetAttribute(mKeyColumnName));
				sql.Append(" as FID_VIEW, b.Value");
				sql.Append(" as Value_VIEW, a.* from ");
				builder.AppendTableName(sql, tab);
				sql.Append(" a left join ");
				sql.Append("( ");
				sql.Append("select ");
				sql.Append(ComboboxDisplayValue);
				sql.Append(" as Value, ");
				sql.Append(ComboboxDisplayID);
				sql.Append(" from ");
				sql.Append(ComboboxDetailTable);
				sql.Append(") b ");
				sql.Append(" on a.");
				sql.Append(ComboboxColumnName);
				sql.Append(" = b.");
				sql.Append(ComboboxDisplayID);
				sql.Append(") r ");
				if (Operators.CompareString(mFilter, "", TextCompare: false) > 0)
				{
					sql.Append(" where ");
					sql.Append(QualifyWhereClause(tab.Name, "r", mFilter));
				}
				if (Operators.CompareString(mOrderBy, "", TextCompare: false) > 0)
				{
					sql.Append(" order by r.Value_VIEW ");
					if (mOrderBy.TrimEnd().EndsWith("DESC", StringComparison.CurrentCultureIgnoreCase))
					{
						sql.Append("desc");
					}
				}
			}
			else
			{
				sql.Append("select ");
				builder.AppendAttributeName(sql, tab.GetAttribute(mKeyColumnName));
				sql.Append(" from ");
				builder.AppendTableName(sql, tab);
				sql.Append(" a");
				if (Operators.CompareString(mFilter, "", TextCompare: false) > 0)
				{
					sql.Append(" where ");
					sql.Append(mFilter);
				}
				if (Operators.CompareString(mOrderBy, "", TextCompare: false) > 0)
				{
					sql.Append(" order by ");
					sql.Append(mOrderBy);
				}
			}
			return sql.ToString();
		}

		/// <summary>
		/// Reloads the key list. OnRequerying handlers may rewrite the filter, which is copied
		/// back. Keys are read under the list lock into positions 1..n in query order. On a read
		/// error the count becomes 0 and the dialog goes to NoRecord without firing Requeried.
		/// Afterwards it moves to the previously current key if keepRecordIndex is true and that
		/// key still exists, and to the first record otherwise.
		/// </summary>
		internal void Requery(bool keepRecordIndex)
		{
			if (LockQuery)
			{
				return;
			}
			RecordFilteringEventArgs args = new RecordFilteringEventArgs();
			Cursor.Current = Cursors.WaitCursor;
			string refKey = "";
			if (keepRecordIndex)
			{
				// The current key has to be captured before Reset clears the maps.
				refKey = Key();
			}
			args.Filter = mFilter;
			args.FilterExecutionSource = mFilterExecutionSource;
			args.FilterMode = mFilterMode;
			Dialog.Controls.OnTBRecordsRequerying();
			Dialog.OnRequerying(args);
			mFilter = args.Filter;
			SaveBookmarks();
			object syncObject = mListIndexKeyLock;
			ObjectFlowControl.CheckForSyncLockOnValueType(syncObject);
			bool lockTaken = false;
			try
			{
				Monitor.Enter(syncObject, ref lockTaken);
				Reset();
				string sql = PrepareSql();
				RecordReader reader = new RecordReader(Dialog.Connection);
				mIsFirstRequery = false;
				// Rows deleted in the job are shown only during the read; the flag is switched off
				// again on both the error path and the normal path.
				if (Dialog.DisplayDeletedInJob)
				{
					Dialog.Connection.Jobs.ShowDeletedRows = true;
				}
				bool moreRecords = false;
				try
				{
					reader.Open(sql);
					moreRecords = reader.Read();
				}
				catch (System.Exception ex)
				{
					ProjectData.SetProjectError(ex);
					Cursor.Current = Cursors.Default;
					Dialog.ApplicationObject.MessageBox(ex.Message, ProductInfo.CurrentProductName, MessageBoxIcon.Error);
					mRecordCount = 0L;
					Dialog.Mode = DialogMode.NoRecord;
					RestoreBookmarks();
					if (Dialog.DisplayDeletedInJob)
					{
						Dialog.Connection.Jobs.ShowDeletedRows = false;
					}
					mFilterExecutionSource = FilterExecutionSource.Undefined;
					mFilterMode = FilterMode.SimpleFilter;
					ProjectData.ClearProjectError();
					return;
				}
				while (moreRecords)
				{
					// Positions follow the order in which the reader returns keys, so the ORDER BY
					// decides the numbering.
					mRecordCount = checked(mRecordCount + 1);
					string key = reader.StrValue(0);
					if (mListIndexKey.ContainsKey(key))
					{
						Dialog.ApplicationObject.MessageBox(Autodesk.Map.IM.Forms.My.Resources.Resources.NoUniqueKey, ProductInfo.CurrentProductName, MessageBoxIcon.Error);
						Dialog.ApplicationObject.SuddenDeath();
					}
					mListIndexKey.Add(mRecordCount, key);
					moreRecords = reader.Read();
				}
				reader.Close();
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(syncObject);
				}
			}
			if (Dialog.DisplayDeletedInJob)
			{
				Dialog.Connection.Jobs.ShowDeletedRows = false;
			}
			RestoreBookmarks();
			args.Filter = mFilter;
			Dialog.Controls.OnTBRecordsRequeried();
			Dialog.OnRequeried(args);
			mFilterExecutionSource = FilterExecutionSource.Undefined;
			mFilterMode = FilterMode.SimpleFilter;
			// The mode is set before moving because MoveTo is ignored unless the dialog is in View
			// mode.
			if (mRecordCount == 0)
			{
				Dialog.Mode = DialogMode.NoRecord;
			}
			else
			{
				Dialog.Mode = DialogMode.View;
			}
			if (mRecordCount > 0)
			{
				if (Operators.CompareString(refKey, "", TextCompare: false) > 0)
				{
					if (mListIndexKey.ContainsValue(refKey))
					{
						MoveToKey(refKey);
					}
					else
					{
						MoveFirst();
					}
				}
				else
				{
					MoveFirst();
				}
			}
			Dialog.RefreshStatusDisplay();
			Cursor.Current = Cursors.Default;
		}

		private void CancelRequery()
		{
		}

		/// <summary>
		/// Ends editing without saving. In add-new mode the provisional last position from AddNew
		/// is removed from both maps, the count and index step back to the new last record, and the
		/// grid is resized. After refreshing, a pending ghost add-new deletes the record the cursor
		/// is now on.
		/// </summary>
		internal void CancelUpdate()
		{
			mUpdateKeyValue = "";
			if (mAddNewMode)
			{
				mAddNewMode = false;
				mRowBufferActive = false;
				string newKey = Conversions.ToString(mListIndexKey[mRecordCount]);
				mListIndexKey.Remove(mRecordCount);
				mListKeyRow.Remove(newKey);
				mRecordCount = checked(mRecordCount - 1);
				mIndex = mRecordCount;
				if (ProductInfo.CurrentlyRunning != Product.AutoCAD)
				{
					Dialog.Desktop.GridView.Grid.Rows = mRecordCount;
					Dialog.Desktop.GridView.Grid.EditMode = false;
					Dialog.Desktop.GridView.Grid.Row = mRecordCount;
					Dialog.Desktop.RefreshRegisterControls();
				}
			}
			GridBlocking(value: false);
			Dialog.Mode = DialogMode.View;
			Refresh();
			if (mGhostAddNew)
			{
				mGhostAddNew = false;
				Delete();
			}
			mForceGeometryUpdate = false;
		}

		/// <summary>
		/// With no records only the details are redrawn. Otherwise, outside add-new mode, it drops
		/// the row buffer and the current key's cached row, unless that key is under update, so the
		/// next Row read reloads from the database. In add-new mode the unsaved buffer is kept. It
		/// then fires the moved event, refreshes details and reruns the checks.
		/// </summary>
		public void Refresh()
		{
			if (Count == 0L)
			{
				Dialog.RefreshDetails();
				return;
			}
			string key = Key();
			if (!mAddNewMode)
			{
				mRowBufferActive = false;
				if (Operators.CompareString(key, mUpdateKeyValue, TextCompare: false) != 0)
				{
					mListKeyRow.Remove(key);
				}
			}
			mMovedArg.Manually = mMovedManuallyFlag;
			Dialog.OnRecordMoved(mMovedArg);
			Dialog.RefreshDetails();
			RecordChecking();
		}

		/// <summary>
		/// Blocks grid reading while editing; outside grid mode the grid is also cleared.
		/// </summary>
		internal void Edit()
		{
			GridBlocking(value: true);
			if (!Dialog.GridMode && ProductInfo.CurrentlyRunning != Product.AutoCAD)
			{
				Dialog.Desktop.GridView.Grid.Clear();
			}
		}

		/// <summary>
		/// Starts a new record. It creates a row buffer, taking a FID from the connection for
		/// feature classes, and appends its key at a new last position. The buffer is cached under
		/// that key, so Row and Key work before the insert. It then applies defaults and reference
		/// or relation values and marks the control values as original.
		/// </summary>
		internal void AddNew()
		{
			mAddNewMode = true;
			if (ProductInfo.CurrentlyRunning == Product.AutoCAD)
			{
				ClearControlValues();
			}
			mRowBufferActive = true;
			if (mIsFeatureClass)
			{
				long newFID = Dialog.Connection.NextFID;
				switch (mTableType)
				{
				case 0:
					mRowBuffer = mDbTable.CreateRow(newFID);
					break;
				case 1:
					mRowBuffer = Dialog.FeatureClass.CreateFeature(newFID);
					break;
				}
			}
			else
			{
				switch (mTableType)
				{
				case 0:
					mRowBuffer = mDbTable.CreateRow();
					break;
				case 1:
					mRowBuffer = Dialog.FeatureClass.CreateFeature();
					break;
				}
			}
			if (mRowBuffer == null)
			{
				Dialog.ApplicationObject.MessageBox("Fatal Error: Row is empty after Table.CreateRow", ProductInfo.CurrentProductName, MessageBoxIcon.Error);
			}
			// For non-feature tables the key is whatever CreateRow put into the key attribute.
			string newKey = Conversions.ToString(Row.Attributes[mKeyColumnName].Value);
			object syncObject = mListIndexKeyLock;
			ObjectFlowControl.CheckForSyncLockOnValueType(syncObject);
			bool lockTaken = false;
			try
			{
				Monitor.Enter(syncObject, ref lockTaken);
				mRecordCount = checked(mRecordCount + 1);
				mListIndexKey.Add(mRecordCount, newKey);
				mListKeyRow.Add(newKey, mRowBuffer);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(syncObject);
				}
			}
			if (Dialog.GridMode && ProductInfo.CurrentlyRunning != Product.AutoCAD)
			{
				Dialog.Desktop.GridView.Grid.Rows = mRecordCount;
			}
			// SetIndex clears mRowBufferActive, but the next Row read finds the new key in
			// mListKeyRow and returns the same buffer.
			SetIndex = mRecordCount;
			Refresh();
			if (Dialog.GridMode)
			{
				if (ProductInfo.CurrentlyRunning != Product.AutoCAD)
				{
					Dialog.Desktop.GridView.Grid.DrawGrid();
					Dialog.Desktop.GridView.Grid.BlockReading = true;
					Dialog.Desktop.GridView.Grid.EditMode = true;
				}
			}
			else
			{
				GridBlocking(value: true);
				if (ProductInfo.CurrentlyRunning != Product.AutoCAD)
				{
					Dialog.Desktop.GridView.Grid.Clear();
				}
			}
			SetClientSidedDefaultValues();
			SetReferenceAndRelationValues();
			Dialog.Controls.SetOriginalValue();
		}

		private void ClearControlValues()
		{
			foreach (Autodesk.Map.IM.Forms.DialogControls.Control ctl in Dialog.Controls)
			{
				ctl.Value = string.Empty;
			}
		}

		/// <summary>
		/// For each valid control that supports defaults, it parses ValueDefault. Values of type
		/// None are skipped. The value is computed, written to the row attribute, and shown as text
		/// through the control's converter. A failure shows "#Error#" in the control and leaves the
		/// attribute unchanged.
		/// </summary>
		private void SetClientSidedDefaultValues()
		{
			foreach (Autodesk.Map.IM.Forms.DialogControls.Control ctl in Dialog.Controls)
			{
				if (!ctl.IsValid || !ctl.SupportsDefaultValue)
				{
					continue;
				}
				string d = ctl.ValueDefault;
				AttributeDefaultValue adv = new AttributeDefaultValue(d);
				if (adv.Type == AttributeDefaultValueType.None)
				{
					continue;
				}
				Autodesk.Map.IM.Data.Attribute attr = ctl.DataRowAttribute;
				try
				{
					object o = RuntimeHelpers.GetObjectValue(adv.Calculate(ctl));
					attr.Value = RuntimeHelpers.GetObjectValue(o);
					d = Conversions.ToString(ctl.ValueConverter.Convert(RuntimeHelpers.GetObjectValue(o), typeof(string), null, null));
				}
				catch (System.Exception ex)
				{
					ProjectData.SetProjectError(ex);
					d = "#Error#";
					ProjectData.ClearProjectError();
				}
				ctl.Value = d ?? "";
			}
		}

		/// <summary>
		/// Copies each non-empty ValueReference into the control's displayed value only; the row
		/// attribute is not touched.
		/// </summary>
		public void SetReferenceRecord()
		{
			foreach (Autodesk.Map.IM.Forms.DialogControls.Control ctl in Dialog.Controls)
			{
				if (Operators.CompareString(ctl.ValueReference, "", TextCompare: false) > 0)
				{
					ctl.Value = ctl.ValueReference;
				}
			}
		}

		/// <summary>
		/// For valid controls the reference value wins over the relation value. The chosen value is
		/// written to both the row attribute and the control.
		/// </summary>
		private void SetReferenceAndRelationValues()
		{
			foreach (Autodesk.Map.IM.Forms.DialogControls.Control ctl in Dialog.Controls)
			{
				if (ctl.IsValid)
				{
					string d = ctl.ValueReference;
					if (string.IsNullOrEmpty(d))
					{
						d = ctl.ValueRelation;
					}
					if (!string.IsNullOrEmpty(d))
					{
						ctl.DataRowAttribute.Value = d;
						ctl.Value = d;
					}
				}
			}
		}

		/// <summary>
		/// After an insert, drops the relation value of any valid control whose current value no
		/// longer equals it.
		/// </summary>
		private void ResetRelationValues()
		{
			foreach (Autodesk.Map.IM.Forms.DialogControls.Control ctl in Dialog.Controls)
			{
				if (Operators.CompareString(ctl.ValueRelation, "", TextCompare: false) > 0 && ctl.IsValid && Operators.CompareString(ctl.Value, ctl.ValueRelation, TextCompare: false) != 0)
				{
					ctl.ValueRelation = "";
				}
			}
		}

		/// <summary>
		/// Loads lazily: the buffer is fetched for mIndex when it is inactive, and fetched again if
		/// it is still null.
		/// </summary>
		internal Row Row
		{
			get
			{
				if (!mRowBufferActive)
				{
					mRowBuffer = GetRow(mIndex);
					mRowBufferActive = true;
				}
				if (mRowBuffer == null)
				{
					mRowBuffer = GetRow(mIndex);
					_ = mRowBuffer;
					mRowBufferActive = true;
				}
				Row temp = mRowBuffer;
				return temp;
			}
		}

		/// <summary>
		/// Loads up to 50 uncached rows from position index onwards, stopping at Count, with one OR
		/// query. Keys 10, 11 and 12 of numeric key FID give " (FID=10) OR (FID=11) OR (FID=12)"
		/// after Mid removes the leading " OR". It returns the cached row for index, or null when
		/// the query did not return it.
		/// </summary>
		private Row ReadBlock(long index)
		{
			string limitSql = "";
			long curBlockIndex = 0L;
			do
			{
				if (checked(index + curBlockIndex) > Count)
				{
					break;
				}
				string key = Conversions.ToString(mListIndexKey[checked(index + curBlockIndex)]);
				if (!mListKeyRow.ContainsKey(key))
				{
					limitSql = ((!mIsKeyColumnNumeric) ? (limitSql + " OR (" + KeyColumnName + "='" + Tools.ToSQLValue(key) + "')") : (limitSql + " OR (" + KeyColumnName + "=" + key + ")"));
				}
				checked
				{
					curBlockIndex++;
				}
			}
			while (curBlockIndex <= 49);
			if (Operators.CompareString(limitSql, "", TextCompare: false) > 0)
			{
				limitSql = Strings.Mid(limitSql, 4);
			}
			try
			{
				switch (mTableType)
				{
				case 0:
				{
					IEnumerator rowEnumerator = default(IEnumerator);
					try
					{
						rowEnumerator = mDbTable.GetRows(true, limitSql).GetEnumerator();
						while (rowEnumerator.MoveNext())
						{
							Row row = (Row)rowEnumerator.Current;
							string rowKey = Conversions.ToString(row.Attributes.PrimaryKey.Value);
							mListKeyRow.Add(rowKey, row);
						}
					}
					finally
					{
						if (rowEnumerator is IDisposable)
						{
							(rowEnumerator as IDisposable).Dispose();
						}
					}
					break;
				}
				case 1:
				{
					if (Dialog.DisplayDeletedInJob)
					{
						Dialog.Connection.Jobs.ShowDeletedRows = true;
					}
					// The first GetFeatures argument is true unless the dialog's feature class
					// type is View.
					bool keepRowLock = Dialog.FeatureClassType != FeatureClassType.View;
					foreach (Feature feature in Dialog.FeatureClass.GetFeatures(keepRowLock, limitSql))
					{
						string featureKey = Conversions.ToString(feature.Attributes.PrimaryKey.Value);
						mListKeyRow.Add(featureKey, feature);
					}
					if (Dialog.DisplayDeletedInJob)
					{
						Dialog.Connection.Jobs.ShowDeletedRows = false;
					}
					break;
				}
				}
			}
			catch (System.Exception ex)
			{
				ProjectData.SetProjectError(ex);
				string message = ex.Message;
				// A duplicate key in the cache makes Hashtable.Add throw with that text; the
				// message shown is then the primary-key-not-unique resource.
				if (ex.Message.Contains("Item has already been added."))
				{
					message = Autodesk.Map.IM.Forms.My.Resources.Resources.PrimaryKeyNotUnqiue;
				}
				Dialog.ApplicationObject.MessageBox(message, ProductInfo.CurrentProductName, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}
			string s = Conversions.ToString(mListIndexKey[index]);
			Row result = (Row)mListKeyRow[s];
			return result;
		}

		/// <summary>
		/// Only features can report read-only; the value is the current feature's Locked flag.
		/// </summary>
		public bool IsReadOnly
		{
			get
			{
				if (mIsFeatureClass && mRecordCount > 0 && Row != null)
				{
					return ((Feature)Row).Locked;
				}
				return false;
			}
		}

		/// <summary>
		/// Returns the cached row for a position, loading its block on a miss. If the block query
		/// does not return the key, it caches a placeholder row under that key so the key is not
		/// queried again. The placeholder has numbers set to 0 and text columns set to "#Deleted#";
		/// assignments that fail are ignored. It returns null when there are no keys.
		/// </summary>
		private Row GetRow(long index)
		{
			if (mListIndexKey.Count == 0)
			{
				return null;
			}
			string key = Conversions.ToString(mListIndexKey[index]);
			Row result;
			if (mListKeyRow.ContainsKey(key))
			{
				result = (Row)mListKeyRow[key];
			}
			else
			{
				Row results = null;
				results = ReadBlock(index);
				if (results != null)
				{
					result = results;
				}
				else
				{
					switch (mTableType)
					{
					case 0:
						results = mDbTable.CreateRow();
						break;
					case 1:
						results = Dialog.FeatureClass.CreateFeature();
						break;
					}
					using (IEnumerator<Autodesk.Map.IM.Data.Attribute> enumerator = results.Attributes.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							Autodesk.Map.IM.Data.Attribute col = enumerator.Current;
							try
							{
								switch (col.Type)
								{
								case DataType.Number:
									col.Value = 0;
									break;
								case DataType.Char:
								case DataType.Clob:
								case DataType.NClob:
								case DataType.NVarchar2:
								case DataType.Varchar2:
								case DataType.LongVarChar:
									col.Value = "#Deleted#";
									break;
								}
							}
							catch (System.Exception ex)
							{
								ProjectData.SetProjectError(ex);
								ProjectData.ClearProjectError();
							}
						}
					}
					mListKeyRow.Add(key, results);
					result = results;
				}
			}
			return result;
		}

		public bool NumericKeyColumn
		{
			get
			{
				bool temp = mIsKeyColumnNumeric;
				return temp;
			}
		}

		public string KeyColumnName
		{
			get
			{
				string temp = mKeyColumnName;
				return temp;
			}
		}

		/// <summary>
		/// Returns "" when there are no records. Otherwise it reads the key attribute of the
		/// current row, which may load a block.
		/// </summary>
		public string Key()
		{
			if (Count == 0L)
			{
				return "";
			}
			return Conversions.ToString(Row.Attributes[mKeyColumnName].Value);
		}

		/// <summary>
		/// Only meaningful when the key column is named FID; otherwise it returns 0. Fid(long)
		/// applies the same rule.
		/// </summary>
		public long Fid()
		{
			if (Operators.CompareString(mKeyColumnName, "FID", TextCompare: false) == 0)
			{
				return Conversions.ToLong(Row.Attributes["FID"].Value);
			}
			return 0L;
		}

		/// <summary>
		/// Reads the position map directly, without loading a row.
		/// </summary>
		public string Key(long index)
		{
			return Conversions.ToString(mListIndexKey[index]);
		}

		public long Fid(long index)
		{
			if (Operators.CompareString(mKeyColumnName, "FID", TextCompare: false) == 0)
			{
				return Conversions.ToLong(mListIndexKey[index]);
			}
			return 0L;
		}

		/// <summary>
		/// Builds an array of Count keys under the list lock. The values come in the Hashtable's
		/// enumeration order, which the Hashtable does not tie to position numbers.
		/// </summary>
		public string[] Keys
		{
			get
			{
				object syncObject = mListIndexKeyLock;
				ObjectFlowControl.CheckForSyncLockOnValueType(syncObject);
				bool lockTaken = false;
				try
				{
					Monitor.Enter(syncObject, ref lockTaken);
					string[] keys = new string[checked((int)(Count - 1) + 1)];
					long i = 0L;
					IEnumerator keyEnumerator = default(IEnumerator);
					try
					{
						keyEnumerator = mListIndexKey.Values.GetEnumerator();
						while (keyEnumerator.MoveNext())
						{
							string key = Conversions.ToString(keyEnumerator.Current);
							keys[checked((int)i)] = key;
							i = checked(i + 1);
						}
					}
					finally
					{
						if (keyEnumerator is IDisposable)
						{
							(keyEnumerator as IDisposable).Dispose();
						}
					}
					return keys;
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(syncObject);
					}
				}
			}
		}

		/// <summary>
		/// Returns null unless the key column is FID; otherwise it converts each stored key to long
		/// under the list lock.
		/// </summary>
		public long[] Fids
		{
			get
			{
				if (Operators.CompareString(mKeyColumnName, "FID", TextCompare: false) != 0)
				{
					return null;
				}
				object syncObject = mListIndexKeyLock;
				ObjectFlowControl.CheckForSyncLockOnValueType(syncObject);
				bool lockTaken = false;
				try
				{
					Monitor.Enter(syncObject, ref lockTaken);
					long[] fids = new long[checked((int)(Count - 1) + 1)];
					long i = 0L;
					IEnumerator keyEnumerator = default(IEnumerator);
					try
					{
						keyEnumerator = mListIndexKey.Values.GetEnumerator();
						while (keyEnumerator.MoveNext())
						{
							long fid = Conversions.ToLong(keyEnumerator.Current);
							fids[checked((int)i)] = fid;
							i = checked(i + 1);
						}
					}
					finally
					{
						if (keyEnumerator is IDisposable)
						{
							(keyEnumerator as IDisposable).Dispose();
						}
					}
					return fids;
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(syncObject);
					}
				}
			}
		}

		internal bool IsFirstRequery
		{
			get
			{
				bool temp = mIsFirstRequery;
				return temp;
			}
		}

		/// <summary>
		/// For database controls that have a client-side unique check and a changed value, it
		/// counts other rows (key not equal to the current key) that hold the same value. Text
		/// types are quoted; other types use ValueNumeric with "," replaced by ".", so 3,5 becomes
		/// 3.5. Each clash adds a warning; the list is shown at the end.
		/// </summary>
		private bool CheckUniques()
		{
			IEnumerator enumerator = default(IEnumerator);
			bool result = true;
			try
			{
				enumerator = Dialog.Controls.GetEnumerator();
				while (enumerator.MoveNext())
				{
					Autodesk.Map.IM.Forms.DialogControls.Control ctl = (Autodesk.Map.IM.Forms.DialogControls.Control)enumerator.Current;
					if (!(ctl is Autodesk.Map.IM.Forms.DialogControls.ControlBaseDb) || !((Autodesk.Map.IM.Forms.DialogControls.ControlBaseDb)ctl).ClientSideUniqueCheck || !ctl.ValueChanged)
					{
						continue;
					}
					string sqlKey = Dialog.Record.KeyColumnName + "!=";
					if (NumericKeyColumn)
					{
						sqlKey += this.Dialog.Record.Key();
					}
					else
					{
						sqlKey = sqlKey + "'" + Tools.ToSQLValue(this.Dialog.Record.Key()) + "'";
					}
					string sql;
					switch (ctl.ColumnDefinition.Type)
					{
					case DataType.NClob:
					case DataType.Varchar2:
					case DataType.NVarchar2:
						sql = "select count(*) from " + Dialog.TableName + " where " + ctl.ColumnName + "='" + Tools.ToSQLValue(ctl.Value) + "' and " + sqlKey;
						break;
					default:
						sql = "select count(*) from " + Dialog.TableName + " where " + ctl.ColumnName + "=" + ctl.ValueNumeric.ToString().Replace(",", ".") + " and " + sqlKey;
						break;
					}
					if (Dialog.ConnectionTools.LngValue(sql) > 0L)
					{
						Dialog.ApplicationObject.WarningList.Add(string.Format(Autodesk.Map.IM.Forms.My.Resources.Resources.msgValueForColumnNotUnique2, ctl.Name, ctl.Caption));
						result = false;
					}
				}
			}
			finally
			{
				if (enumerator is IDisposable)
				{
					(enumerator as IDisposable).Dispose();
				}
			}
			Dialog.ApplicationObject.WarningList.Show();
			return result;
		}

		/// <summary>
		/// Warns for each database control on a Number column whose trimmed value is non-empty and
		/// not numeric; a blank value passes.
		/// </summary>
		private bool CheckNumeric()
		{
			bool result = true;
			IEnumerator enumerator = default(IEnumerator);
			try
			{
				enumerator = Dialog.Controls.GetEnumerator();
				while (enumerator.MoveNext())
				{
					Autodesk.Map.IM.Forms.DialogControls.Control ctl = (Autodesk.Map.IM.Forms.DialogControls.Control)enumerator.Current;
					if (ctl.SupportsDatabase && ctl.ColumnDefinition != null && ctl.ColumnDefinition.Type == DataType.Number)
					{
						string v = ctl.Value ?? "";
						v = v.Trim();
						if (Operators.CompareString(v, "", TextCompare: false) > 0 && !Versioned.IsNumeric(v))
						{
							Dialog.ApplicationObject.WarningList.Add(string.Format(Autodesk.Map.IM.Forms.My.Resources.Resources.ValueForColumnIsNotNumeric, ctl.Name, ctl.Caption));
							result = false;
						}
					}
				}
			}
			finally
			{
				if (enumerator is IDisposable)
				{
					(enumerator as IDisposable).Dispose();
				}
			}
			Dialog.ApplicationObject.WarningList.Show();
			return result;
		}

		/// <summary>
		/// Warns for each obligatory control whose trimmed value is empty; a null value counts as
		/// empty.
		/// </summary>
		private bool CheckObligates()
		{
			bool result = true;
			IEnumerator enumerator = default(IEnumerator);
			try
			{
				enumerator = Dialog.Controls.GetEnumerator();
				while (enumerator.MoveNext())
				{
					Autodesk.Map.IM.Forms.DialogControls.Control ctl = (Autodesk.Map.IM.Forms.DialogControls.Control)enumerator.Current;
					if (ctl.SupportsObligation && ctl.IsObligate && Operators.CompareString((ctl.Value ?? "").Trim(), "", TextCompare: false) == 0)
					{
						Dialog.ApplicationObject.WarningList.Add(string.Format(Autodesk.Map.IM.Forms.My.Resources.Resources.msgFieldObligate2, ctl.Name, ctl.Caption));
						result = false;
					}
				}
			}
			finally
			{
				if (enumerator is IDisposable)
				{
					(enumerator as IDisposable).Dispose();
				}
			}
			Dialog.ApplicationObject.WarningList.Show();
			return result;
		}

		/// <summary>
		/// Passes at once when no record is available. Otherwise it runs each control's validation
		/// class that has non-empty validation code. A false result adds the control's message, or
		/// a default message that includes the rule code. An exception counts as a failure and is
		/// shown in a message box.
		/// </summary>
		private bool CheckRules()
		{
			bool result = true;
			if (!Available)
			{
				Dialog.ApplicationObject.WarningList.Show();
				return result;
			}
			IEnumerator enumerator = default(IEnumerator);
			try
			{
				enumerator = Dialog.Controls.GetEnumerator();
				while (enumerator.MoveNext())
				{
					Autodesk.Map.IM.Forms.DialogControls.Control ctl = (Autodesk.Map.IM.Forms.DialogControls.Control)enumerator.Current;
					if (!ctl.SupportsValidation || Operators.CompareString(ctl.ValidationCode, "", TextCompare: false) <= 0 || ctl.ValidationClass == null)
					{
						continue;
					}
					try
					{
						if (!ctl.ValidationClass.Result())
						{
							string message = ctl.ValidationMessage;
							if (Operators.CompareString(message, "", TextCompare: false) == 0)
							{
								message = string.Format(Autodesk.Map.IM.Forms.My.Resources.Resources.msgRuleviolationField, ctl.Name) + "\r\nRule:" + ctl.ValidationCode;
							}
							Dialog.ApplicationObject.WarningList.Add(message);
							result = false;
						}
					}
					catch (System.Exception ex)
					{
						ProjectData.SetProjectError(ex);
						Dialog.ApplicationObject.MessageBox(Autodesk.Map.IM.Forms.My.Resources.Resources.ErrorInValidationCode + "\r\n\r\n" + ex.Message, ProductInfo.CurrentProductName, MessageBoxIcon.Error);
						result = false;
						ProjectData.ClearProjectError();
					}
				}
			}
			finally
			{
				if (enumerator is IDisposable)
				{
					(enumerator as IDisposable).Dispose();
				}
			}
			Dialog.ApplicationObject.WarningList.Show();
			return result;
		}

		/// <summary>
		/// Converts the grid's selected row numbers into keys so the selection survives
		/// renumbering; skipped under AutoCAD.
		/// </summary>
		private void SaveBookmarks()
		{
			if (ProductInfo.CurrentlyRunning == Product.AutoCAD)
			{
				return;
			}
			mListBookmarks.Clear();
			IEnumerator enumerator = default(IEnumerator);
			try
			{
				enumerator = Dialog.Desktop.GridView.Grid.SelectedRows.Keys.GetEnumerator();
				while (enumerator.MoveNext())
				{
					long idx = Conversions.ToLong(enumerator.Current);
					mListBookmarks.Add(Dialog.Record.Key(idx));
				}
			}
			finally
			{
				if (enumerator is IDisposable)
				{
					(enumerator as IDisposable).Dispose();
				}
			}
		}

		/// <summary>
		/// Clears the grid selection, then reselects each saved key that still exists at its
		/// current position, found by a linear scan. After deleting position 2 of A, B, C, a saved
		/// key C is reselected as row 2.
		/// </summary>
		private void RestoreBookmarks()
		{
			if (ProductInfo.CurrentlyRunning != Product.AutoCAD)
			{
				Hashtable dict = Dialog.Desktop.GridView.Grid.SelectedRows;
				dict.Clear();
				IEnumerator enumerator = default(IEnumerator);
				try
				{
					enumerator = mListBookmarks.GetEnumerator();
					while (enumerator.MoveNext())
					{
						string key = Conversions.ToString(enumerator.Current);
						if (!mListIndexKey.ContainsValue(key))
						{
							continue;
						}
						IDictionaryEnumerator entryEnumerator = mListIndexKey.GetEnumerator();
						while (entryEnumerator.MoveNext())
						{
							object de = entryEnumerator.Current;
							DictionaryEntry entry = ((de == null) ? default(DictionaryEntry) : ((DictionaryEntry)de));
							if (Operators.ConditionalCompareObjectEqual(RuntimeHelpers.GetObjectValue(entry.Value), key, TextCompare: false))
							{
								long rowNumber = Conversions.ToLong(RuntimeHelpers.GetObjectValue(entry.Key));
								dict.Add(rowNumber, rowNumber);
								break;
							}
						}
					}
				}
				finally
				{
					if (enumerator is IDisposable)
					{
						(enumerator as IDisposable).Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Write-only; the value goes into the Manually flag of every later moved event.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool ManuallyMovedFlag
		{
			set
			{
				mMovedManuallyFlag = value;
			}
		}

		/// <summary>
		/// Finds the key's position by a linear scan and moves there. It returns false when the key
		/// is absent, and true even if MoveTo ignored the move because the dialog is not in View
		/// mode.
		/// </summary>
		public bool MoveToKey(string value)
		{
			if (mListIndexKey.ContainsValue(value))
			{
				long foundAt = -1L;
				IDictionaryEnumerator enumerator = mListIndexKey.GetEnumerator();
				while (enumerator.MoveNext())
				{
					object de = enumerator.Current;
					DictionaryEntry entry = ((de == null) ? default(DictionaryEntry) : ((DictionaryEntry)de));
					if (Operators.ConditionalCompareObjectEqual(RuntimeHelpers.GetObjectValue(entry.Value), value, TextCompare: false))
					{
						foundAt = Conversions.ToLong(RuntimeHelpers.GetObjectValue(entry.Key));
						break;
					}
				}
				if (foundAt == -1)
				{
					return false;
				}
				MoveTo(foundAt);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Deletes every record matching the current filter, only in View mode. LockQuery stays
		/// true until the end, so this class's Requery and Filter setter do nothing in between. A
		/// final requery and hiding the info box follow whether it succeeds or is cancelled.
		/// </summary>
		public void DeleteAll()
		{
			if (Dialog.Mode != DialogMode.View)
			{
				return;
			}
			LockQuery = true;
			Dialog.ApplicationObject.Info.Show(Autodesk.Map.IM.Forms.My.Resources.Resources.Delete);
			CancelEventArgs args = new CancelEventArgs();
			args.Cancel = false;
			try
			{
				Dialog.OnRecordGlobalDeleting(args);
			}
			catch (Autodesk.Map.IM.Exception.OperationCanceledException ex)
			{
				ProjectData.SetProjectError(ex);
				args.Cancel = true;
				Dialog.ApplicationObject.MessageBox(ex.Message, ProductInfo.CurrentProductName, MessageBoxIcon.Error);
				ProjectData.ClearProjectError();
			}
			if (args.Cancel)
			{
				Dialog.OnRecordGlobalDeletingCanceled();
			}
			else
			{
				Dialog.ApplicationObject.Info.Update(Autodesk.Map.IM.Forms.My.Resources.Resources.DeleteRecords);
				try
				{
					// Feature classes delete by FID in chunks of 100 with map regeneration off;
					// the dialog filter is set to "(1=0)" meanwhile and restored afterwards. With
					// 250 FIDs the chunks are 100, 100 and 50, and progress shows 0, 100 and 200
					// of 250.
					if (IsFeatureClass)
					{
						mAllowFeatureClassEvent = false;
						bool oldAutoRegenerataFlag = false;
						oldAutoRegenerataFlag = Dialog.Document.Map.AutoRegenerate;
						object syncObject = mListIndexKeyLock;
						ObjectFlowControl.CheckForSyncLockOnValueType(syncObject);
						bool lockTaken = false;
						List<long> curFids;
						try
						{
							Monitor.Enter(syncObject, ref lockTaken);
							curFids = new List<long>();
							foreach (object c in mListIndexKey.Values)
							{
								curFids.Add(Conversions.ToLong(c));
							}
						}
						finally
						{
							if (lockTaken)
							{
								Monitor.Exit(syncObject);
							}
						}
						string oldFilter = "";
						oldFilter = Dialog.Filter;
						Dialog.Filter = "(1=0)";
						Dialog.Document.Map.AutoRegenerate = false;
						List<long> fidChunk = new List<long>();
						long stati = 0L;
						// Fids needs the key column to be FID; otherwise it returns null.
						long[] fids = Fids;
						foreach (long fid in fids)
						{
							fidChunk.Add(fid);
							if (fidChunk.Count == 100)
							{
								Dialog.ApplicationObject.Info.Update(string.Format(Autodesk.Map.IM.Forms.My.Resources.Resources.DeletingXofY, stati, Fids.Count()));
								mFeatureClass.DeleteFeatures(fidChunk);
								stati = checked(stati + fidChunk.Count);
								fidChunk.Clear();
							}
						}
						if (fidChunk.Count != 0)
						{
							Dialog.ApplicationObject.Info.Update(string.Format(Autodesk.Map.IM.Forms.My.Resources.Resources.DeletingXofY, stati, Fids.Count()));
							mFeatureClass.DeleteFeatures(fidChunk);
							stati = checked(stati + fidChunk.Count);
							fidChunk.Clear();
						}
						Dialog.Filter = oldFilter;
						Dialog.Document.Map.AutoRegenerate = oldAutoRegenerataFlag;
						mAllowFeatureClassEvent = true;
					}
					else
					{
						// Plain tables get one DELETE with the dialog filter; an empty filter
						// becomes "(1=1)", which deletes every row.
						string deleteFilter = Dialog.Filter;
						if (Operators.CompareString(deleteFilter, "", TextCompare: false) == 0)
						{
							deleteFilter = "(1=1)";
						}
						Dialog.ConnectionTools.Execute("Delete from " + Dialog.TableName + " where " + deleteFilter);
					}
					Dialog.Requery();
					Dialog.OnRecordGlobalDeleted();
				}
				catch (System.Exception ex)
				{
					ProjectData.SetProjectError(ex);
					Dialog.OnRecordGlobalDeletingCanceled();
					Dialog.ApplicationObject.MessageBox(ex.Message, ProductInfo.CurrentProductName, MessageBoxIcon.Error);
					ProjectData.ClearProjectError();
				}
				if (Dialog.Document.Map.IsValid(Autodesk.Map.IM.Map.MapLogic.Members.RegenerateFeatures))
				{
					Dialog.Document.Map.RegenenerateFromModificationLog();
				}
			}
			LockQuery = false;
			Dialog.Requery();
			Dialog.ApplicationObject.Info.Hide();
		}

		/// <summary>
		/// Writes one TB_GN_SELECTION row per current key under a new case id and the user's id.
		/// Numeric keys go to KEYVALUE through Conversion.Val, others to CHARVALUE. Progress
		/// updates every 11th key. Remove the rows with DeleteSelectionEntries and the returned
		/// case id.
		/// </summary>
		public string CreateSelectionEntries()
		{
			string caseId = Guid.NewGuid().ToString();
			Dialog.ApplicationObject.Info.Show(Autodesk.Map.IM.Forms.My.Resources.Resources.PrepareFilter);
			string userId = Dialog.ApplicationObject.User.ID.ToString();
			RecordWriter writer = new RecordWriter(Dialog.Connection, "TB_GN_SELECTION");
			int totalCount = checked((int)Dialog.Record.Count);
			int counter = 0;
			int stateCounter = 0;
			foreach (string key in Dialog.Record.Keys)
			{
				counter = checked(counter + 1);
				stateCounter = checked(stateCounter + 1);
				if (stateCounter > 10)
				{
					stateCounter = 0;
					Dialog.ApplicationObject.Info.Update(string.Format(Autodesk.Map.IM.Forms.My.Resources.Resources.PrepareXofY, counter, totalCount));
				}
				writer.Clear();
				writer.Write("ID", Guid.NewGuid().ToString());
				writer.Write("USER_ID", userId);
				writer.Write("CASE_ID", caseId);
				if (mIsKeyColumnNumeric)
				{
					writer.Write("KEYVALUE", Conversion.Val(key));
				}
				else
				{
					writer.Write("CHARVALUE", key);
				}
				writer.Insert();
			}
			Dialog.ApplicationObject.Info.Hide();
			return caseId;
		}

		public void DeleteSelectionEntries(string caseId)
		{
			Dialog.ConnectionTools.ExecuteNonQuery("delete from TB_GN_SELECTION where CASE_ID=:p1", caseId);
		}

		/// <summary>
		/// Clears and refills the selection rows for caseId with the dialog's bookmark keys. It
		/// returns a filter such as "ID in (Select KEYVALUE from TB_GN_SELECTION where
		/// case_id='…')", which depends on those rows staying until the filter is no longer used.
		/// </summary>
		private string CreateBookmarkFilter(string caseId)
		{
			Dialog.ApplicationObject.Info.Show(Autodesk.Map.IM.Forms.My.Resources.Resources.PrepareBookmarkfilter);
			string userId = Dialog.ApplicationObject.User.ID.ToString();
			Dialog.ConnectionTools.ExecuteNonQuery("delete from TB_GN_SELECTION where CASE_ID=:p1", caseId);
			RecordWriter writer = new RecordWriter(Dialog.Connection, "TB_GN_SELECTION");
			int totalCount = Dialog.BookmarkKeys.Count;
			int counter = 0;
			int stateCounter = 0;
			foreach (object currKey in Dialog.BookmarkKeys)
			{
				string key = Conversions.ToString(currKey);
				counter = checked(counter + 1);
				stateCounter = checked(stateCounter + 1);
				if (stateCounter > 10)
				{
					stateCounter = 0;
					Dialog.ApplicationObject.Info.Update(string.Format(Autodesk.Map.IM.Forms.My.Resources.Resources.PrepareXofY, counter, totalCount));
				}
				writer.Clear();
				writer.Write("ID", Guid.NewGuid().ToString());
				writer.Write("USER_ID", userId);
				writer.Write("CASE_ID", caseId);
				if (mIsKeyColumnNumeric)
				{
					writer.Write("KEYVALUE", Conversion.Val(key));
				}
				else
				{
					writer.Write("CHARVALUE", key);
				}
				writer.Insert();
			}
			string r = "" + KeyColumnName + " in (Select ";
			if (mIsKeyColumnNumeric)
			{
				r += "KEYVALUE";
			}
			else
			{
				r += "CHARVALUE";
			}
			r = r + " from TB_GN_SELECTION where case_id='" + caseId + "')";
			Dialog.ApplicationObject.Info.Hide();
			return r;
		}

		/// <summary>
		/// Removes the previous case's selection rows first. Fewer than 100 bookmarks use the
		/// dialog's BookmarkFilter directly; more go through the selection table under a new case
		/// id, which is kept for the next call.
		/// </summary>
		public void FilterBookmarked()
		{
			if (Operators.CompareString(mLastBookmarkCaseId, "", TextCompare: false) > 0)
			{
				Dialog.ConnectionTools.ExecuteNonQuery("delete from TB_GN_SELECTION where CASE_ID=:p1", mLastBookmarkCaseId);
			}
			if (Dialog.BookmarkKeys.Count < 100)
			{
				Dialog.Filter = Dialog.BookmarkFilter;
				return;
			}
			mLastBookmarkCaseId = Guid.NewGuid().ToString();
			Dialog.Filter = CreateBookmarkFilter(mLastBookmarkCaseId);
		}

		/// <summary>
		/// Temporarily sets a bookmark filter, deletes through DeleteAll, then restores the old
		/// filter. Selection rows are written only for 100 or more bookmarks, and only those are
		/// deleted here.
		/// </summary>
		public void DeleteBookmarked()
		{
			if (Dialog.Mode != DialogMode.View || Dialog.BookmarkKeys.Count == 0)
			{
				return;
			}
			string deleteFilter = "";
			string caseId = "";
			if (Dialog.BookmarkKeys.Count < 100)
			{
				deleteFilter = Dialog.BookmarkFilter;
			}
			else
			{
				caseId = Guid.NewGuid().ToString();
				deleteFilter = CreateBookmarkFilter(caseId);
			}
			string oldFilter = Filter;
			Dialog.Filter = deleteFilter;
			DeleteAll();
			Dialog.Filter = oldFilter;
			if (Operators.CompareString(caseId, "", TextCompare: false) > 0)
			{
				Dialog.ApplicationObject.Info.Show(Autodesk.Map.IM.Forms.My.Resources.Resources.DeleteRecords);
				Dialog.ConnectionTools.ExecuteNonQuery("delete from TB_GN_SELECTION where CASE_ID=:p1", caseId);
				Dialog.ApplicationObject.Info.Hide();
			}
		}

		/// <summary>
		/// Saves each control's current value in its ValueClipboard.
		/// </summary>
		public void Copy()
		{
			IEnumerator enumerator = default(IEnumerator);
			try
			{
				enumerator = Dialog.Controls.GetEnumerator();
				while (enumerator.MoveNext())
				{
					Autodesk.Map.IM.Forms.DialogControls.Control ctl = (Autodesk.Map.IM.Forms.DialogControls.Control)enumerator.Current;
					ctl.ValueClipboard = ctl.Value;
				}
			}
			finally
			{
				if (enumerator is IDisposable)
				{
					(enumerator as IDisposable).Dispose();
				}
			}
			Dialog.OnRecordCopied();
		}

		/// <summary>
		/// Allowed only in Edit or AddNew mode; locked controls keep their values.
		/// </summary>
		public void Paste()
		{
			DialogMode mode = Dialog.Mode;
			if (mode == DialogMode.Edit || mode == DialogMode.AddNew)
			{
				Dialog.OnRecordPasting();
				IEnumerator enumerator = default(IEnumerator);
				try
				{
					enumerator = Dialog.Controls.GetEnumerator();
					while (enumerator.MoveNext())
					{
						Autodesk.Map.IM.Forms.DialogControls.Control ctl = (Autodesk.Map.IM.Forms.DialogControls.Control)enumerator.Current;
						if (!ctl.IsLocked)
						{
							ctl.Value = ctl.ValueClipboard;
						}
					}
				}
				finally
				{
					if (enumerator is IDisposable)
					{
						(enumerator as IDisposable).Dispose();
					}
				}
				Dialog.OnRecordPasted();
			}
			else
			{
				Dialog.ApplicationObject.MessageBox(Autodesk.Map.IM.Forms.My.Resources.Resources.msgPasteOnlyInEditOrAddNewMode, ProductInfo.CurrentProductName, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Copies from the current record before the mode switch, then pastes into the new one.
		/// </summary>
		public void CopyAddNewPaste()
		{
			Copy();
			Dialog.Mode = DialogMode.AddNew;
			Paste();
		}

		/// <summary>
		/// No grid exists under AutoCAD, so nothing is done there.
		/// </summary>
		public void GridBlocking(bool value)
		{
			if (ProductInfo.CurrentlyRunning != Product.AutoCAD)
			{
				Dialog.Desktop.GridView.Grid.BlockReading = value;
			}
		}

		public void ActivateGhostAddNew()
		{
			mGhostAddNew = true;
		}

		public void ForceGeometryUpdate()
		{
			mForceGeometryUpdate = true;
		}

		private void mFeatureClass_Deleted(object sender, FidEventArgs e)
		{
			RefreshOutSideEdit(e.FID);
		}

		private void mFeatureClass_Updated(object sender, FeatureEventArgs e)
		{
			RefreshOutSideEdit(e.FID);
		}

		/// <summary>
		/// Requeries, keeping the position, when events are not suppressed, the dialog is visible
		/// and the changed FID is in the current list. On a desktop whose control needs invoking,
		/// the requery is posted to the UI thread with BeginInvoke.
		/// </summary>
		private void RefreshOutSideEdit(long fid)
		{
			if (mAllowFeatureClassEvent && Dialog.Visible && Contains(fid))
			{
				if (Dialog.IsDesktop)
				{
					if (Dialog.Desktop.InvokeRequired)
					{
						RequeryDelegate _RequeryDelegate = Dialog.Requery;
						Dialog.Desktop.BeginInvoke(_RequeryDelegate, true);
					}
					else
					{
						Dialog.Requery(true);
					}
				}
				else
				{
					Dialog.Requery(true);
				}
			}
		}

		/// <summary>
		/// Keys are stored as strings, so the number is converted before the value lookup.
		/// </summary>
		public bool Contains(long key)
		{
			bool result = mListIndexKey.ContainsValue(Conversions.ToString(key) ?? "");
			return result;
		}

		public bool Contains(string key)
		{
			bool result = mListIndexKey.ContainsValue(key);
			return result;
		}

		/// <summary>
		/// Only for feature classes with deleted-in-job display on; it reads the job operation of
		/// the current feature.
		/// </summary>
		public bool IsDeletedInJob
		{
			get
			{
				bool result = false;
				if (Dialog.DisplayDeletedInJob && mIsFeatureClass)
				{
					result = ((Feature)Row).JobInfo.GetOperation() == Feature.JobFeatureInfo.JobInfoOperation.Deleted;
				}
				return result;
			}
		}

		/// <summary>
		/// Applies column values to every listed feature, with map auto-regeneration off. Under
		/// AutoCAD progress goes to the info box; elsewhere a status form runs the job on the GUI
		/// thread. Regeneration is switched back on and run only if it was on before.
		/// </summary>
		internal void GlobalUpdate(Dictionary<string, object> list)
		{
			if (!mIsFeatureClass)
			{
				return;
			}
			bool oldAutoRegenerate = Dialog.Document.Map.AutoRegenerate;
			Dialog.Document.Map.AutoRegenerate = false;
			try
			{
				if (ProductInfo.CurrentlyRunning == Product.AutoCAD)
				{
					try
					{
						Dialog.ApplicationObject.Info.Show(string.Format(Autodesk.Map.IM.Forms.My.Resources.Resources.UpdatingXofY, 0, Count));
						Action<long, long> update = delegate(long lastIndex, long currentIndex)
						{
							Dialog.ApplicationObject.Info.Update(string.Format(Autodesk.Map.IM.Forms.My.Resources.Resources.UpdatingXofY, currentIndex, Count));
						};
						GlobalUpdateFeatureClass(update, list);
					}
					finally
					{
						Dialog.ApplicationObject.Info.Hide();
					}
				}
				else
				{
					StatusForm<Dictionary<string, object>> form = new StatusForm<Dictionary<string, object>>(new Autodesk.Map.IM.Forms.Desktop.BackgroundJob<Dictionary<string, object>>(GlobalUpdateFeatureClass));
					form.SetParameters(new Dictionary<string, object>[1] { list });
					form.DoJobInGuiThread = true;
					form.ShowAndStartJobInGuiThread();
				}
			}
			finally
			{
				if (oldAutoRegenerate)
				{
					Dialog.Document.Map.AutoRegenerate = true;
					if (Dialog.Document.Map.IsValid(Autodesk.Map.IM.Map.MapLogic.Members.RegenerateFeatures))
					{
						Dialog.Document.Map.RegenenerateFromModificationLog();
					}
				}
			}
		}

		/// <summary>
		/// Adapts the status form callback: it sets the range to Count and forwards progress to the
		/// shared chunking method.
		/// </summary>
		private void GlobalUpdateFeatureClass(IStatusDisplay status, params Dictionary<string, object>[] parameters)
		{
			status.Minimum = 0;
			status.Maximum = checked((int)Count);
			Action<long, long> update = delegate(long lastIndex, long currentIndex)
			{
				status.Status = string.Format(Autodesk.Map.IM.Forms.My.Resources.Resources.UpdatingXofY, currentIndex, Count);
				status.Value = checked((int)lastIndex);
			};
			GlobalUpdateFeatureClass(update, parameters[0]);
		}

		/// <summary>
		/// Flushes FIDs whenever p is a positive multiple of 500, then once more at the end. With
		/// 1200 FIDs the batches are 501, 500 and 199. The final call can get an empty list.
		/// </summary>
		private void GlobalUpdateFeatureClass(Action<long, long> update, Dictionary<string, object> list)
		{
			List<long> curFids = new List<long>();
			foreach (object c in mListIndexKey.Values)
			{
				long fid = Conversions.ToLong(c);
				curFids.Add(fid);
			}
			List<long> copiedFids = new List<long>();
			long count = checked(curFids.Count - 1);
			long lastIndex = 0L;
			long p;
			for (p = 0L; p <= count; p = checked(p + 1))
			{
				copiedFids.Add(curFids[checked((int)p)]);
				if (p > 0L && p % 500 == 0L)
				{
					update(lastIndex, p);
					lastIndex = p;
					GlobalUpdate(list, copiedFids);
					copiedFids.Clear();
				}
			}
			update(lastIndex, p);
			GlobalUpdate(list, copiedFids);
		}

		/// <summary>
		/// Loads the features for fids and sets each named attribute; unknown names are skipped and
		/// null clears the value. A string starting with "=" runs as "select &lt;expr&gt; from
		/// &lt;table&gt; where fid=&lt;FID&gt;" per feature, so "=LEN_M*2" uses that feature's own
		/// LEN_M. Text containing ";", "\" or "--" throws. All features are saved in one
		/// UpdateFeatures call inside one undo lock.
		/// </summary>
		private void GlobalUpdate(Dictionary<string, object> list, List<long> fids)
		{
			if (!mIsFeatureClass)
			{
				return;
			}
			FeatureList rows = new FeatureList();
			rows = mFeatureClass.GetFeatures(false, fids);
			IEnumerator<Autodesk.Map.IM.Data.Feature> enumerator = default(IEnumerator<Autodesk.Map.IM.Data.Feature>);
			try
			{
				enumerator = rows.GetEnumerator();
				while (enumerator.MoveNext())
				{
					Autodesk.Map.IM.Data.Feature feature = enumerator.Current;
					foreach (KeyValuePair<string, object> kvp in list)
					{
						Autodesk.Map.IM.Data.Attribute attribute = ((Row)feature).Attributes[kvp.Key];
						if (attribute == null)
						{
							continue;
						}
						if (kvp.Value == null)
						{
							attribute.Value = null;
							continue;
						}
						if (kvp.Value is string)
						{
							string textValue = Conversions.ToString(kvp.Value);
							if (textValue.StartsWith("=", StringComparison.Ordinal))
							{
								textValue = "select " + textValue.Substring(1) + " from " + Dialog.TableName + " where fid=" + Conversions.ToString(feature.FID);
								if (textValue.Contains(";") | textValue.Contains("\\") | textValue.Contains("--"))
								{
									throw new System.Exception("Invalid Value");
								}
								// The result is read by attribute type; for types not listed here
								// the expression sets nothing.
								switch (attribute.Type)
								{
								case DataType.Char:
								case DataType.Clob:
								case DataType.LongVarChar:
								case DataType.NVarchar2:
									attribute.Value = Dialog.ConnectionTools.StrValue(textValue);
									break;
								case DataType.Number:
									attribute.Value = Dialog.ConnectionTools.DblValue(textValue);
									break;
								case DataType.TimeStamp:
								{
									RecordReader reader = new RecordReader(Dialog.Connection);
									reader.Open(textValue);
									if (reader.Read())
									{
										attribute.Value = reader.DateValue(0);
									}
									else
									{
										attribute.Value = null;
									}
									reader.Close();
									break;
								}
								}
							}
							else
							{
								attribute.Value = textValue;
							}
						}
						else
						{
							attribute.Value = RuntimeHelpers.GetObjectValue(kvp.Value);
						}
					}
				}
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
			using (AcquireUndoLockForGlobalUpdate(rows))
			{
				mFeatureClass.UpdateFeatures(rows, false);
			}
		}

		/// <summary>
		/// Returns null without a feature class or features; a using statement accepts null.
		/// </summary>
		private IDisposable AcquireUndoLockForGlobalUpdate(FeatureList features)
		{
			if (mFeatureClass == null)
			{
				return null;
			}
			if (((Rows)features).Count == 0)
			{
				return null;
			}
			string lockInfo = string.Format(Autodesk.Map.IM.Forms.My.Resources.Resources.FormModificationGlobalUpdateCommandName, mFeatureClass.Name);
			return AcquireUndoLock(lockInfo);
		}

		/// <summary>
		/// Opens an undo lock only for Feature rows. Its description names the operation, the
		/// feature class and the FID; other rows get null.
		/// </summary>
		private object AcquireUndoLock(Row row, AcquireUndoLockFor acquireUndoLockFor)
		{
			Feature feature = null;
			if (!TryGetFeatureForRow(row, ref feature))
			{
				return null;
			}
			string lockInfo;
			if (acquireUndoLockFor == AcquireUndoLockFor.Insert)
			{
				lockInfo = string.Format(Autodesk.Map.IM.Forms.My.Resources.Resources.FormModificationInsertFeatureCommandName, feature.FeatureClass.Name, feature.FID);
			}
			else if (acquireUndoLockFor == AcquireUndoLockFor.Update)
			{
				lockInfo = string.Format(Autodesk.Map.IM.Forms.My.Resources.Resources.FormModificationUpdateFeatureCommandName, feature.FeatureClass.Name, feature.FID);
			}
			else
			{
				lockInfo = string.Format(Autodesk.Map.IM.Forms.My.Resources.Resources.FormModificationDeleteFeatureCommandName, feature.FeatureClass.Name, feature.FID);
			}
			return AcquireUndoLock(lockInfo);
		}

		private bool TryGetFeatureForRow(Row row, ref Feature feature)
		{
			Feature tmpFeature = row as Feature;
			if (tmpFeature == null)
			{
				return false;
			}
			feature = tmpFeature;
			return true;
		}

		/// <summary>
		/// Returns null unless an undo service is registered and undo recording is enabled; the
		/// caller owns the lock and disposes it.
		/// </summary>
		private IDisposable AcquireUndoLock(string lockInfo)
		{
			IDisposable uL = null;
			IUndoService undoService = null;
			if (Autodesk.Map.IM.Services.ServiceRegistry.Active.TryGetUndoService(out undoService) && ((Autodesk.Map.IM.Tools.Flag<bool>)undoService.UndoRecordingEnabled).Value)
			{
				uL = undoService.AcquireLock(Autodesk.Map.IM.Forms.My.Resources.Resources.FormModificationCommandName, lockInfo);
			}
			return uL;
		}

		private enum AcquireUndoLockFor
		{
			Insert = 0,
			Update = 1,
			Delete = 2
		}

		/// <summary>
		/// Matches Dialog.Requery(bool) so it can be passed to BeginInvoke with the keepRecordIndex
		/// argument.
		/// </summary>
		private delegate void RequeryDelegate(bool keepRecordIndex);
	}
}
