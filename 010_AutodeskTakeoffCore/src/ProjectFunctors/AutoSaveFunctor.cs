/*
 * Writes periodic backup copies of the active project while it has unsaved changes, driven by a
 * one-shot thread-pool timer. ApplyTo stores the host and treats the calling thread as the main
 * thread. It also subscribes to project and viewer events, which maintain a blocking counter and a
 * dirty-since-last-backup flag. When the timer fires, the callback retries after 30 seconds while
 * blocked; otherwise it briefly suspends the main thread to capture its stack. Only if no frame's
 * method or reflected type carries DataOperationAttribute does it invoke saveBackupFile on the
 * form's thread under the project's sync lock, and success re-arms the timer.
 */
using System;
using System.Windows.Forms;

using System.Threading;
using System.Reflection;
using System.Diagnostics;
using System.IO;

using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Utilities.Diagnostics;

using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Core.Commands.UI;

namespace Autodesk.Takeoff.Core.ProjectFunctors
{
	class AutoSaveFunctor : IFunctor<ITakeoffCore>
	{
		/// <summary>
		/// Retry delay of 30 seconds, used when the project is busy instead of waiting a full
		/// AutoSaveInterval.
		/// </summary>
		static readonly TimeSpan BusyTryingInterval = new TimeSpan(0, 0, 0, 30, 0);

		private TimeSpan mAutoSaveInterval = TimeSpan.MaxValue;
		private string mOriginalFileName = string.Empty;
		private string mBackupFileName = string.Empty;
		/// <summary>
		/// Serializes the timer callback with the counter updates made by the data-operation
		/// events.
		/// </summary>
		private object LockObject = new object();

		/// <summary>
		/// Captured in ApplyTo; the callback suspends this thread to read its stack.
		/// </summary>
		private Thread mMainThread;
		private System.Threading.Timer mTimer;
		/// <summary>
		/// Count of activities currently blocking auto-save, and saving proceeds only at zero or
		/// below. Example: two data operations started and one completed leaves 1, so the callback
		/// retries after 30 seconds.
		/// </summary>
		private int mBlockingAutoSave;
		private TakeoffCore mTakeoffCore;
		/// <summary>
		/// Set by a dirtying event or when a timer is created on an already dirty project, and
		/// cleared after a backup. An unchanged project is therefore not backed up again.
		/// </summary>
		private bool mIsDirtyFromLastSave;

		public AutoSaveFunctor()
		{ }

		public string BackupFile
		{
			get { return mBackupFileName; }
			set { mBackupFileName = value; } 
		}

		public TimeSpan AutoSaveInterval
		{
			get { return mAutoSaveInterval; }
			// If a timer exists it is replaced, so the new interval applies at once rather than
			// after the pending tick. Without a timer, only the value is stored.
			set 
			{
				if (mAutoSaveInterval != value)
				{
					if (mTimer != null)
					{
						StopTimer();
						mAutoSaveInterval = value;

						StartTimer();
					}
					else
					{
						mAutoSaveInterval = value;
					}
				}
			}
		}

		/// <summary>
		/// True disposes the timer; false only disarms it, keeping the instance for later
		/// re-arming.
		/// </summary>
		private void StopTimer(bool isDisposeTimer)
		{
			if (isDisposeTimer)
			{
				StopTimer();
			}
			else
			{
				try
				{
					mTimer.Change(-1, -1);
				}
				catch (SystemException)
				{
				}
			}
		}

		/// <summary>
		/// False re-arms the existing timer as a one-shot for AutoSaveInterval without touching the
		/// dirty flag. True builds a new timer and re-reads that flag.
		/// </summary>
		private void StartTimer(bool isCreateNewTimer)
		{
			if (isCreateNewTimer)
			{
				StartTimer();
			}
			else
			{
				mTimer.Change(AutoSaveInterval, TimeSpan.Zero);
			}
		}
		
		/// <summary>
		/// Save File from the thread that does not have data operations happening
		/// </summary>
		/// <param name="state">Not used as of now</param>
		private void TimerCallBackMethod(object state)
		{
			// Runs on a thread-pool thread, and the lock keeps the blocking counter from changing
			// while it is checked.
			lock (LockObject)
			{
				if (mTakeoffCore.AutoSaveEnabled)
				{
					if (mTakeoffCore.TakeoffInstance.ActiveProject.IsDirty && mIsDirtyFromLastSave)
					{
						// A positive counter means a project load, item load or data operation is
						// in progress, so the else branch retries after BusyTryingInterval.
						if (mBlockingAutoSave <= 0)
						{
							//to avoid reentrance
							StopTimer(false);
							//we should wait until out of any lock 
							//then suspend main thread, check any DataOperation on stack
							//resume main thread, begin save file 

							try
							{
								//normally, thread.Suspend would not cause exception
								mMainThread.Suspend();
							}
							catch (SystemException)
							{
								// Suspension failed, so the main thread is resumed in case it was
								// left suspended, and this round waits a full interval.
								try
								{
									mMainThread.Resume(); //try to resume Mainthread  again
								}
								catch (SystemException )
								{}
								StopTimer(false);
								StartTimer(false); // and restart the timer
								return;
							}

							//we succeed in suspending mainthread, but not guaranteed to get stack
							StackTrace stack = null;
							// A stack of another thread is read only while that thread is
							// suspended. On failure the stack stays null, so nothing is saved this
							// round, but the timer is re-armed.
							try
							{
								//we get our stack after suspending main thread
								stack = new StackTrace(mMainThread, false);
							}
							catch (SystemException)
							{
								StopTimer(false);
								StartTimer(false);// and restart the timer
								stack = null;
							}

							try
							{
								// Resume happens before saving so the main thread is not left
								// frozen while the save waits on the form's thread through Invoke.
								mMainThread.Resume();
							}
							catch (SystemException)
							{
								//well, then we just stop auto save this time
								StopTimer(false);
								StartTimer(false);
								MetricMonitor.Instance.WriteInfo("we fail to resume main thread !!!!");

								return;
							}

							if (stack != null)
							{
								// A data operation found on the main thread's stack postpones the
								// save by BusyTryingInterval.
								bool bHasDataOperation = HasDataOperation(stack);
								if (!bHasDataOperation)
								{
									try
									{	
										// The sync lock is held across the synchronous Invoke, and
										// finally releases it even if the save throws.
										mTakeoffCore.TakeoffInstance.ActiveProject.SyncLock();
										mTakeoffCore.TakeoffInstance.TakeoffForm.Form.Invoke(new MethodInvoker(saveBackupFile));
									}
									finally
									{
										mTakeoffCore.TakeoffInstance.ActiveProject.SyncUnLock();
									}
								}
								else
								{
									mTimer.Change(BusyTryingInterval, TimeSpan.Zero);
								}
							}
						}
						else
						{
							mTimer.Change(BusyTryingInterval, TimeSpan.Zero);
						}
					}
					else
					{
						//not dirty from the last save
						StopTimer(false);
						// Re-arms for a full interval; the false overload leaves
						// mIsDirtyFromLastSave as it is.
						StartTimer(false);
					}

				}
			}
		}

		private void saveBackupFile()
		{
			// Re-checked on the form's thread because the flags can change between the callback
			// and this call.
			bool isDirty = mTakeoffCore.TakeoffInstance.ActiveProject.IsDirty;
			if (!(isDirty && mIsDirtyFromLastSave))
				return;

			try
			{
				BackupFile = BackupFileNameGenerator.GetBackupFileName(mOriginalFileName);
			
				bool isValidFile = true;
				// Probes the backup path by creating and deleting an empty file. On failure the
				// timer is disposed, and auto-save stays off until a load or a save under a new
				// path starts a new timer.
				try
				{
					StreamWriter fwrite = File.CreateText(BackupFile);
					if (fwrite != null)
						fwrite.Close();

					File.Delete(BackupFile);
				}
				catch (Exception)
				{
					isValidFile = false;
				}
				if (!isValidFile || string.IsNullOrEmpty(BackupFile))
				{
					StopTimer();
					return;
				}

				MetricMonitor.Instance.WriteInfo("Begin auto-save process");
				SaveBackupFileCommand command = new SaveBackupFileCommand(mTakeoffCore.TakeoffInstance);
				command.BackupFile = BackupFile;
				command.Execute();

				// Restores the dirty state read before the backup, so the project still counts as
				// unsaved; only the internal flag is cleared.
				mTakeoffCore.TakeoffInstance.ActiveProject.IsDirty = isDirty;
				mIsDirtyFromLastSave = false;
				StartTimer(false);
			}
			catch (SystemException fault)
			{
				// Failures are logged, and this path does not re-arm the timer.
				MetricMonitor.Instance.PushAndPop(new MonitorItemCallStack("Auto Save Fails", fault) );
			}
		}

		private bool HasDataOperation(StackTrace stack)
		{
			// Returns true on the first frame whose method, or that method's reflected type,
			// carries the attribute.
			for (int iIndex = 0; iIndex < stack.FrameCount; ++iIndex)
			{
				StackFrame frame = stack.GetFrame(iIndex);
				if (frame != null)
				{
					MethodBase method = frame.GetMethod();
					if (method != null)
					{
						try
						{
							if (HasDataOperationAttribute(method))
								return true;
						}
						catch (SystemException )
							//sometimes, it did happen that GetCustomAttribute of the method will throw exception
						{
							// If reading the method's attributes throws, the type check for that
							// frame is skipped too.
							continue;
						}

						try
						{
							//Note: another issue that we need takes care
							// If the method is implemented in DataOperation class, then the method 
							// not maybe a DataOperation, then we need search the DataOpertion class.
							if (HasDataOperationAttribute(method.ReflectedType))
								return true;
						}
						// sometimes it will throw exception too. 
						catch (SystemException )
						{}

					}
				}
			}
			return false;
		}

		private bool HasDataOperationAttribute(ICustomAttributeProvider type)
		{
			if (type == null) return false;

			object[] attributes = type.GetCustomAttributes(true);
			foreach (object attribute in attributes)
			{
				if (attribute is DataOperationAttribute)
					return true;
			}
			return false;
		}

		private void StopTimer()
		{
			if (mTimer != null)
			{
				try
				{
					// Disarming before disposal keeps the timer from firing while it is torn down.
					mTimer.Change(-1, -1); //disable it temporary
				}
				catch (SystemException)
				{}
				finally
				{
					mTimer.Dispose();
					mTimer = null;
				}
			}

		}

		private void StartTimer()
		{
			if (mTimer != null)
			{
				mTimer.Dispose();
				mTimer = null;
				//since we create a new one, there is no possibility that old timer is reentrant, so dispose it directly
			}
			// Snapshotting IsDirty lets a project that is already dirty when the timer starts
			// qualify at the first tick.
			mIsDirtyFromLastSave = mTakeoffCore.TakeoffInstance.ActiveProject.IsDirty;
			// A zero period makes the timer fire once, so every later tick depends on an explicit
			// re-arm.
			mTimer = new System.Threading.Timer(
				new TimerCallback(TimerCallBackMethod),
				null,
				AutoSaveInterval, //first time of calling
				TimeSpan.Zero	//periodicity
				);
		}

		private void TakeoffToolsMediator_OnDataOperationCompleteCommand(object sender, EventArgs e)
		{
			lock(LockObject)
			{
				mBlockingAutoSave --;
			}
		}

		private void TakeoffToolsMediator_OnDataOperationCommand(object sender, EventArgs e)
		{
			lock (LockObject)
			{
				mBlockingAutoSave ++;
			}
		}

		private void viewer_OnBeginLoadItem(object sender, LoadItemEventArgs e)
		{
			mBlockingAutoSave ++;
		}

		private void viewer_OnEndLoadItem(object sender, LoadItemEventArgs e)
		{
			mBlockingAutoSave --;
		}

		private void ProjectEventManager_Closed(object sender, ProjectEventArgs e)
		{
			BackupFileNameGenerator.Reset();
			StopTimer();
		}

		private void ProjectEventManager_Loading(object sender, ProjectCancelEventArgs e)
		{
			mBlockingAutoSave++;
		}

		private void ProjectEventManager_Loaded(object sender, ProjectEventArgs e)
		{
			// Resets the counter to zero, cancelling the Loading increment and any counts left
			// from the previous project.
			mBlockingAutoSave = 0;
			if (!e.Failed)
			{
				mOriginalFileName = mTakeoffCore.TakeoffInstance.ActiveProject.FilePath;
				StartTimer();
			}
		}

		private void ProjectEventManager_Saved(object sender, ProjectSavedEventArgs e)
		{
			// Inner saves are ignored. A save under a new path resets the backup names and, with
			// auto-save enabled, restarts the timer on the new path.
			if (!e.InnerSave)
			{
				if (e.Project.FilePath != mOriginalFileName)
				{
					BackupFileNameGenerator.Reset();
					mOriginalFileName = e.Project.FilePath;

					if (mTakeoffCore.AutoSaveEnabled)
					{
						StopTimer();
						StartTimer();
					}
				}
			}
		}

		private void ProjectEventManager_Dirtying(object sender, ProjectEventArgs e)
		{
			// Only true is copied; the flag is cleared solely after a backup.
			if (e.DirtyFlag == true)
			{
				mIsDirtyFromLastSave = e.DirtyFlag;
			}
		}

		#region IFunctor<ITakeoffCore> Members

		public void ApplyTo(ITakeoffCore host)
		{
			TakeoffCore takeoffCore = host as TakeoffCore;
			if (takeoffCore != null)
			{
				mTakeoffCore = takeoffCore;
				mTakeoffCore.ProjectEventManager.Loaded += new EventHandler<ProjectEventArgs>(ProjectEventManager_Loaded);
				mTakeoffCore.ProjectEventManager.Loading += new EventHandler<ProjectCancelEventArgs>(ProjectEventManager_Loading);
				mTakeoffCore.ProjectEventManager.Closed += new EventHandler<ProjectEventArgs>(ProjectEventManager_Closed);
				mTakeoffCore.ProjectEventManager.Saved += new EventHandler<ProjectSavedEventArgs>(ProjectEventManager_Saved);
				mTakeoffCore.ProjectEventManager.Dirtying += new EventHandler<ProjectEventArgs>(ProjectEventManager_Dirtying);
				
				mOriginalFileName = takeoffCore.TakeoffInstance.ActiveProject.FilePath;

				mBlockingAutoSave = 0;
				// Must run on the thread that the callback is meant to suspend and inspect.
				mMainThread = Thread.CurrentThread;

				// since we check in in method TimerCallBackMethod if data operation is running.
				CompositeViewer viewer = takeoffCore.ViewerControl as CompositeViewer;
				if (viewer != null)
				{
					if (viewer.TakeoffToolsMediator != null)
					{
						viewer.TakeoffToolsMediator.OnDataOperationCommand += new EventHandler(TakeoffToolsMediator_OnDataOperationCommand);
						viewer.TakeoffToolsMediator.OnDataOperationCompleteCommand += new EventHandler(TakeoffToolsMediator_OnDataOperationCompleteCommand);
						viewer.OnBeginLoadItem += new EventHandler<LoadItemEventArgs>(viewer_OnBeginLoadItem);
						viewer.OnEndLoadItem += new EventHandler<LoadItemEventArgs>(viewer_OnEndLoadItem);
					}
				}
				StartTimer();

			}
		}

		public void ReleaseFrom(ITakeoffCore host)
		{
			TakeoffCore takeoffCore = host as TakeoffCore;
			if (takeoffCore != null)
			{
				if (mTimer != null)
				{
					StopTimer();
				}
				takeoffCore.ProjectEventManager.Loaded -= new EventHandler<ProjectEventArgs>(ProjectEventManager_Loaded);
				takeoffCore.ProjectEventManager.Loading -= new EventHandler<ProjectCancelEventArgs>(ProjectEventManager_Loading);
				takeoffCore.ProjectEventManager.Closed -= new EventHandler<ProjectEventArgs>(ProjectEventManager_Closed);
				takeoffCore.ProjectEventManager.Saved -= new EventHandler<ProjectSavedEventArgs>(ProjectEventManager_Saved);
				
				CompositeViewer viewer = takeoffCore.ViewerControl as CompositeViewer;
				if (viewer != null)
				{
					if (viewer.TakeoffToolsMediator != null)
					{
						viewer.TakeoffToolsMediator.OnDataOperationCommand -= new EventHandler(TakeoffToolsMediator_OnDataOperationCommand);
						viewer.TakeoffToolsMediator.OnDataOperationCompleteCommand -= new EventHandler(TakeoffToolsMediator_OnDataOperationCompleteCommand);
						viewer.OnBeginLoadItem -= new EventHandler<LoadItemEventArgs>(viewer_OnBeginLoadItem);
						viewer.OnEndLoadItem -= new EventHandler<LoadItemEventArgs>(viewer_OnEndLoadItem);
					}
				}

			}
		}
		#endregion
	}
}
