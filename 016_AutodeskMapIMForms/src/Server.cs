/*
 * Keeps a static registry of event senders, each stored under a string key and tagged with the
 * `Application.Active` that was current when it was added. `FireEvent` looks up a sender by key
 * and dispatches on its runtime type to click handlers, web events, input boxes and confirm boxes.
 * Handler delegates go through `RaiseEv`, which calls each one separately, writes performance log
 * entries and sends failures to the active application's log file. In web mode an interaction runs
 * on one background thread that the caller waits on by polling, with an optional continuation;
 * desktop mode calls it inline. Directory lookup, command-line options and opening help files or
 * documents are also handled here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using log4net;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.AutoCADHelp;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.DesignTime;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Interaction;
using Autodesk.Map.IM.Forms.Interfaces;
using Autodesk.Map.IM.Forms.My.Resources;
using WebInteraction = Autodesk.Map.IM.Forms.Web.Interaction;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Util;
using Autodesk.Map.IM.Util.Help;

namespace Autodesk.Map.IM.Forms
{
	internal class Server
	{
		internal static string MapName;
		internal static object DesktopApplication;
		/// <summary>
		/// The single background interaction thread used in web mode. It is null when no
		/// interaction has started, and the wait loop sets it back to null once the thread has
		/// stopped.
		/// </summary>
		internal static Thread ActiveInteractionThread;
		/// <summary>
		/// Continuation to run once after the interaction thread stops. The wait loop reads it
		/// together with `ActiveInteractionContinueArgs` and clears both before calling it.
		/// </summary>
		internal static InteractionEventHandler ActiveInteractionContinueAddress;
		internal static InteractionEventArgs ActiveInteractionContinueArgs;
		/// <summary>
		/// True while an interaction is meant to be running. The wait loop returns to its caller
		/// only when this is false and the thread is suspended or stopped.
		/// </summary>
		internal static bool ActiveInteractionRunning = false;

		/// <summary>
		/// ANSI `ShellExecute` entry point. `VBByRefStr` marshals each string by reference as a
		/// VB-style string buffer. A return value above 32 means success.
		/// </summary>
		[DllImport(
			"shell32.dll",
			EntryPoint = "ShellExecuteA",
			ExactSpelling = true,
			CharSet = CharSet.Ansi,
			SetLastError = true)]
		private static extern int ShellExecute(
			int hWnd,
			[MarshalAs(UnmanagedType.VBByRefStr)] ref string lpOperation,
			[MarshalAs(UnmanagedType.VBByRefStr)] ref string lpFile,
			[MarshalAs(UnmanagedType.VBByRefStr)] ref string lpParameters,
			[MarshalAs(UnmanagedType.VBByRefStr)] ref string lpDirectory,
			int nShowCmd);

		/// <summary>
		/// Maps a string key to the sender object that `FireEvent` dispatches on.
		/// </summary>
		private static Hashtable _mEventSender = new Hashtable();
		/// <summary>
		/// Set of keys counted as application-level. Only the keys matter; every value is an empty
		/// string.
		/// </summary>
		private static Hashtable _mApplicationEventSender = new Hashtable();
		/// <summary>
		/// Maps each key to the `Application.Active` of the moment it was registered, so senders
		/// can be cleared per application.
		/// </summary>
		private static Hashtable _mApplicationEventGuid = new Hashtable();
		/// <summary>
		/// When non-empty, replaces the process command line for `GetCommandLineOption`.
		/// </summary>
		private static string _mCommandLine = "";
		private static ILog _mLogger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		internal Server()
		{
		}

		/// <summary>
		/// Snapshots the current keys only while the set is empty, so only the first call that
		/// finds senders registered has any effect. Keys added after that snapshot count as
		/// document-level in `ClearDocumentEventSenders`.
		/// </summary>
		internal static void RegisterApplicationEventSenders()
		{
			if (_mApplicationEventSender.Count == 0)
			{
				foreach (object objects in _mEventSender)
				{
					DictionaryEntry dictionaryEntry = (DictionaryEntry)objects;
					_mApplicationEventSender.Add(RuntimeHelpers.GetObjectValue(dictionaryEntry.Key), "");
				}
			}
		}

		internal static void ClearDocumentEventSenders()
		{
			// Keys are gathered first and removed afterwards, because a `Hashtable` cannot be
			// changed while it is being enumerated.
			var keysToRemove = new List<string>();

			foreach (object objects in _mEventSender)
			{
				var dictionaryEntry = (DictionaryEntry)objects;
				// Only keys outside the application snapshot and owned by the currently active
				// application are removed. Senders of other applications are kept.
				if ((!_mApplicationEventSender.ContainsKey(RuntimeHelpers.GetObjectValue(dictionaryEntry.Key)))
				    && (object.ReferenceEquals(RuntimeHelpers.GetObjectValue(_mApplicationEventGuid[RuntimeHelpers.GetObjectValue(dictionaryEntry.Key)]), Application.Active)))
				{
					keysToRemove.Add(Conversions.ToString(dictionaryEntry.Key));
				}
			}

			foreach (string key in keysToRemove)
			{
				_mEventSender.Remove(key);
				_mApplicationEventGuid.Remove(key);
			}
		}

		/// <summary>
		/// Removes every sender owned by the active application, whether or not it is in the
		/// snapshot. It then drops the desktop application and the command-line override.
		/// </summary>
		internal static void ClearApplicationEventSenders()
		{
			var keysToRemove = new List<string>();

			foreach (object objects in _mEventSender)
			{
				var dictionaryEntry = (DictionaryEntry)objects;
				if ((object.ReferenceEquals(RuntimeHelpers.GetObjectValue(_mApplicationEventGuid[RuntimeHelpers.GetObjectValue(dictionaryEntry.Key)]), Application.Active)))
				{
					keysToRemove.Add(Conversions.ToString(dictionaryEntry.Key));
				}
			}

			foreach (string key in keysToRemove)
			{
				_mEventSender.Remove(key);
				_mApplicationEventGuid.Remove(key);
			}
			DesktopApplication = null;
			// Null compares equal to "" in `Operators.CompareString`, so `GetCommandLineOption`
			// falls back to the process command line after this.
			_mCommandLine = null;
		}

		public static long Version
		{
			get
			{
				return 11000011L;
			}
		}

		/// <summary>
		/// Marked with error=true, so any code that references this property fails to compile.
		/// </summary>
		[Obsolete("There can now be multiple Application instances or none at all. Change your architecture, e.g. to an ApplicationPlugIn. Also see the Application.Active property.", true)]
		public static Application Application => Application.Active;

		/// <summary>
		/// Splits the packed number into major, minor and build parts. For 11000011 the string is
		/// "11000011" (8 chars). `Left(8-6)` gives "11", the first 2 of the last 6 give "00", and
		/// the last 4 give "0011", so the result is "11.00.0011".
		/// </summary>
		public static string VersionString
		{
			get
			{
				string version = Conversions.ToString(Version);

				version = Strings.Left(version, Strings.Len(version) - 6) + "." + Strings.Left(Strings.Right(version, 6), 2) + "." + Strings.Right(version, 4);
				return version;
			}
		}

		internal static ApplicationMode Mode
		{
			get
			{
				ApplicationMode applicationMode = (!IsWeb() ? ApplicationMode.Desktop : ApplicationMode.Web);
				return applicationMode;
			}
		}

		internal static bool IsDesktop()
		{
			return !IsWeb();
		}

		private static bool _checkedIsWeb;
		private static bool _mIsWeb;
		/// <summary>
		/// The product check runs once; the result is cached in `_mIsWeb` for every later call.
		/// </summary>
		internal static bool IsWeb()
		{
			if (!_checkedIsWeb)
			{
				_mIsWeb = ProductInfo.CurrentlyRunning == Product.Web;
				_checkedIsWeb = true;
			}
			return _mIsWeb;
		}

		/// <summary>
		/// A non-empty `BinDirectory` command-line option is returned exactly as given, with no
		/// backslash appended. The installation fallback always ends in a backslash.
		/// </summary>
		internal static string BinDirectory()
		{
			string binDirectory;

			string optionValue = GetCommandLineOption("BinDirectory");
			if (Operators.CompareString(optionValue, "", false) != 0)
			{
				binDirectory = optionValue;
			}
			else
			{
				binDirectory = InstallationInfo.BinDirectory.FullName + "\\";
			}
			return binDirectory;
		}

		internal static string RootDirectory()
		{
			return InstallationInfo.RootDirectory.FullName + "\\";
		}

		/// <summary>
		/// Returns the parent folder of the design-time reference path when it holds exactly one
		/// path. For example, "C:\A\bin" gives "C:\A", with no trailing backslash. A list separated
		/// by ';' gives "", and an empty path stays "".
		/// </summary>
		internal static string DesignTimeRootDirectory()
		{
			var visualStudio = new VisualStudio();
			string referencePath = visualStudio.ReferencePath();
			if (Operators.CompareString(referencePath, "", false) > 0)
			{
				if (Strings.InStr(referencePath, ";", CompareMethod.Binary) == 0)
				{
					var directoryInfo = new DirectoryInfo(referencePath);
					referencePath = directoryInfo.Parent.FullName;
				}
				else
				{
					referencePath = "";
				}
			}

			return referencePath;
		}

		#region Events

		/// <summary>
		/// Replaces any existing entry under the same key and re-tags it with the application that
		/// is active now.
		/// </summary>
		public static void AddEvent(string guid, object sender)
		{
			if (_mEventSender.ContainsKey(guid))
			{
				_mEventSender.Remove(guid);
			}
			if (_mApplicationEventGuid.ContainsKey(guid))
			{
				_mApplicationEventGuid.Remove(guid);
			}
			_mEventSender.Add(guid, RuntimeHelpers.GetObjectValue(sender));
			_mApplicationEventGuid.Add(guid, Application.Active);
		}

		/// <summary>
		/// The first registration under a name wins; later calls change neither the sender nor its
		/// owning application. Each of the two tables is checked on its own.
		/// </summary>
		public static void AddNamedEvent(string name, object sender)
		{
			if (!_mEventSender.ContainsKey(name))
			{
				_mEventSender.Add(name, RuntimeHelpers.GetObjectValue(sender));
			}
			if (!_mApplicationEventGuid.ContainsKey(name))
			{
				_mApplicationEventGuid.Add(name, Application.Active);
			}
		}

		public static string AddEvent(object sender)
		{
			string eventGuid = Guid.NewGuid().ToString();

			// The key is "C" followed by the 32 hex digits of a new GUID with its dashes removed.
			// The caller keeps the returned key to fire or remove the event later.
			eventGuid = "C" + eventGuid.Replace("-", "");
			if (_mEventSender.ContainsKey(eventGuid))
			{
				_mEventSender.Remove(eventGuid);
			}
			if (_mApplicationEventGuid.ContainsKey(eventGuid))
			{
				_mApplicationEventGuid.Remove(eventGuid);
			}
			_mEventSender.Add(eventGuid, RuntimeHelpers.GetObjectValue(sender));
			_mApplicationEventGuid.Add(eventGuid, Application.Active);
			return eventGuid;
		}

		/// <summary>
		/// Removing a key that is not registered does nothing.
		/// </summary>
		public static void RemoveEvent(string guid)
		{
			if (_mEventSender.ContainsKey(guid))
			{
				_mEventSender.Remove(guid);
			}
			if (_mApplicationEventGuid.ContainsKey(guid))
			{
				_mApplicationEventGuid.Remove(guid);
			}
		}

		/// <summary>
		/// An unknown key gives null, because the `Hashtable` indexer returns null for missing
		/// keys.
		/// </summary>
		public static object GetEventSender(string guid)
		{
			object objectValue = RuntimeHelpers.GetObjectValue(_mEventSender[guid]);
			return objectValue;
		}

		/// <summary>
		/// An unknown key is ignored. The event object is passed as its own sender, with arguments
		/// that wrap the page.
		/// </summary>
		public static void FireWebCustomContentEvent(string guid, string value, Web.Page page)
		{
			if (_mEventSender.ContainsKey(guid))
			{
				WebCustomContentEvent item = (WebCustomContentEvent)RuntimeHelpers.GetObjectValue(_mEventSender[guid]);
				item.OnExecute(item, new WebCustomContentEventArgs(page));
			}
		}

		/// <summary>
		/// Dispatches on the runtime type of the registered sender. An unknown key, or a sender of
		/// a type not listed below, is ignored silently.
		/// </summary>
		public static void FireEvent(string guid, string value = "")
		{
			string typeName;
			if (_mEventSender.ContainsKey(guid))
			{
				object objectValue = RuntimeHelpers.GetObjectValue(_mEventSender[guid]);
				typeName = objectValue.GetType().FullName;

				if (objectValue is ToolBarButton)
				{
					var toolBarButton = (ToolBarButton)objectValue;
					Debug.WriteLine("Fire Event ToolBarButton " + toolBarButton._Internal.ItemName + ".Click");
					var application = Application.Active;
					try
					{
						// A disabled button does not fire its handler. The user sees the generic
						// message instead, or the button's own web message when running on the web
						// and that message is non-empty. No message is shown when no application
						// is active.
						if (!toolBarButton.Enabled)
						{
							string functionNotAvailableInThisContext = Resources.FunctionNotAvailableInThisContext;
							if (IsWeb() && Operators.CompareString(toolBarButton.Web.EnabledMessage, "", false) > 0)
							{
								functionNotAvailableInThisContext = toolBarButton.Web.EnabledMessage;
							}
							application?.MessageBox(functionNotAvailableInThisContext);
						}
						else
						{
							RaiseThreadableEv(toolBarButton.ClickEventHandler(), RuntimeHelpers.GetObjectValue(objectValue), null, "");
						}
					}
					catch (System.Exception exception)
					{
						ProjectData.SetProjectError(exception);
						try
						{
							if (application != null)
							{
								PlugIn plugIn = (PlugIn)NewLateBinding.LateGet(toolBarButton._Internal.Parent, null, "PlugIn", new object[0], null, null, null);
								string shortInfo = "\r\n";
								shortInfo = shortInfo + plugIn.ShortInfo;
								shortInfo = shortInfo + "ItemName: " + toolBarButton._Internal.ItemName + "\r\n";
								application.LogFile.WriteLine(exception.Message + "\r\n" + shortInfo);
							}
						}
						catch (System.Exception exception2)
						{
							ProjectData.SetProjectError(exception2);
							ProjectData.ClearProjectError();
						}
						throw;
					}
				}
				else if (objectValue is MenuItem)
				{
					var menuItem = (MenuItem)objectValue;
					Debug.WriteLine("Fire Event MenuItem " + menuItem._Internal.ItemName + ".Click");
					// A value such as "TreeView|treeKey|nodeKey" names a tree view and a node by
					// their registered keys. That node is selected before the click handler runs,
					// so the handler finds it as `SelectedNode`.
					if (Operators.CompareString(value, "", false) > 0)
					{
						string[] textArray = Strings.Split(value, "|", -1, CompareMethod.Binary);
						if (Operators.CompareString(textArray[0], "TreeView", false) == 0)
						{
							TreeView eventSender = (TreeView)RuntimeHelpers.GetObjectValue(GetEventSender(textArray[1]));
							var treeNode = (TreeNode)GetEventSender(textArray[2]);
							eventSender.SelectedNode = treeNode;
						}
					}
					var application = Application.Active;
					try
					{
						if (!menuItem.Enabled)
						{
							string functionNotAvailableInThisContext = Resources.FunctionNotAvailableInThisContext;
							if (IsWeb() && Operators.CompareString(menuItem.Web.EnabledMessage, "", false) > 0)
							{
								functionNotAvailableInThisContext = menuItem.Web.EnabledMessage;
							}
							application?.MessageBox(functionNotAvailableInThisContext);
						}
						else
						{
							RaiseThreadableEv(menuItem.ClickEventHandler(), RuntimeHelpers.GetObjectValue(objectValue), null, "");
						}
					}
					catch (System.Exception ex)
					{
						ProjectData.SetProjectError(ex);
						string description = Information.Err().Description;
						try
						{
							if (application != null)
							{
								PlugIn nullable = (PlugIn)NewLateBinding.LateGet(menuItem._Internal.Parent, null, "PlugIn", new object[0], null, null, null);
								description = "\r\n";
								description = description + nullable.ShortInfo;
								description = description + "ItemName: " + menuItem._Internal.ItemName + "\r\n";
								application.LogFile.WriteLine(ex.Message + "\r\n" + description);
							}
						}
						catch (System.Exception exception7)
						{
							ProjectData.SetProjectError(exception7);
							ProjectData.ClearProjectError();
						}
						throw;
					}
				}
				else if (objectValue is WebEvent)
				{
					var ev = new WebEventArgs();
					ev.Value = value;
					WebEvent webEvent = (WebEvent)objectValue;
					Debug.WriteLine("Fire Event WebEvent.Execute(" + guid + "," + value + ")");
					webEvent.OnExecute(RuntimeHelpers.GetObjectValue(objectValue), ev);
				}
				else if (objectValue is WebInteraction)
				{
					var ev = new WebEventArgs();
					ev.Value = value;
					WebInteraction webInteraction = (WebInteraction)objectValue;
					Debug.WriteLine("Fire WebInteraction (" + guid + "," + value + ")");
					webInteraction.OnExecute(RuntimeHelpers.GetObjectValue(objectValue), ev);
				}
				else if (objectValue is InputBoxEvent)
				{
					var ev = new InputBoxEventArgs();
					ev.Value = value;
					InputBoxEvent inputBoxEvent = (InputBoxEvent)objectValue;
					Debug.WriteLine("Fire Event InputBoxEvent.Execute(" + value + ")");
					inputBoxEvent.OnExecute(RuntimeHelpers.GetObjectValue(objectValue), ev);
				}
				else if (objectValue is ConfirmBoxEvent)
				{
					var ev = new ConfirmBoxEventArgs();
					// Binary, case-sensitive comparison: only the exact string "true" sets `Ok`,
					// so "True" or "" gives false.
					ev.Ok = Operators.CompareString(value, "true", false) == 0;
					ConfirmBoxEvent confirmBoxEvent = (ConfirmBoxEvent)objectValue;
					Debug.WriteLine("Fire Event ConfirmBoxEvent.Execute(" + value + ")");
					confirmBoxEvent.OnExecute(RuntimeHelpers.GetObjectValue(objectValue), ev);
				}
			}
		}

		/// <summary>
		/// A null handler is ignored. On desktop the call goes through `RaiseEv`, which invokes
		/// each delegate with logging and error handling. On the web the delegate's `Invoke` is
		/// called by late binding, so exceptions skip that handling.
		/// </summary>
		internal static void RaiseThreadableEv(object eventhdl, object sender, object e, string senderFormGuid)
		{
			if (eventhdl != null)
			{
				if (IsDesktop())
				{
					RaiseEv((Delegate)eventhdl, RuntimeHelpers.GetObjectValue(sender), RuntimeHelpers.GetObjectValue(e));
				}
				else
				{
					NewLateBinding.LateCall(eventhdl, null, "Invoke", new[] { sender, e }, null, null, null, true);
				}
			}
		}

		/// <summary>
		/// Desktop runs the interaction inline on the caller's thread. Web starts it on a new
		/// thread and blocks until that thread suspends or stops.
		/// </summary>
		internal static void RunInteractionThread(InteractionEventHandler functionAddress, SimpleEventHandler timeoutAddress, int timeout, InteractionEventArgs e)
		{
			if (IsDesktop())
			{
				functionAddress(null, e);
			}
			else
			{
				var interactionWrapper = new InteractionWrapper(functionAddress, e);
				// While an earlier interaction thread is alive and an application is active, the
				// user is asked to finish it and nothing new starts. With no active application,
				// the old thread is ended first.
				if (ActiveInteractionThread != null && ActiveInteractionThread.IsAlive)
				{
					dynamic application = Application.Active;
					if (application != null)
					{
						application.MessageBox(Resources.msgPleaseFinishAction);
						return;
					}
					ActiveInteractionRunning = false;
					try
					{
						// A suspended thread never finishes, so `Join` would wait forever unless
						// the thread is resumed first.
						if ((ActiveInteractionThread.ThreadState & System.Threading.ThreadState.Suspended) != 0) NewLateBinding.LateCall(ActiveInteractionThread, null, "Resume", new object[0], null, null, null, true);
						ActiveInteractionThread.Join();
					}
					catch (System.Exception ex)
					{
						ProjectData.SetProjectError(ex);
						ProjectData.ClearProjectError();
					}
				}
				Thread currentThread = Thread.CurrentThread;
				ActiveInteractionThread = new Thread(interactionWrapper.Run);
				// The new thread copies the caller's culture settings so it formats and localizes
				// text the same way as the caller.
				ActiveInteractionThread.CurrentCulture = currentThread.CurrentCulture;
				ActiveInteractionThread.CurrentUICulture = currentThread.CurrentUICulture;
				ActiveInteractionRunning = true;
				ActiveInteractionThread.Start();
				WaitForInteractionThreadInteruption();
			}
		}

		/// <summary>
		/// Returns false when there is no interaction thread. The flag is cleared before the
		/// suspend call: if the calling thread is the one being suspended, nothing after that call
		/// runs until the thread is resumed. The waiting thread then sees a suspended thread with
		/// the flag off and returns.
		/// </summary>
		internal static bool SuspendInteractionThread()
		{
			bool suspended;
			if (ActiveInteractionThread == null)
			{
				suspended = false;
			}
			else
			{
				suspended = true;
				ActiveInteractionRunning = false;
				NewLateBinding.LateCall(ActiveInteractionThread, null, "Suspend", new object[0], null, null, null, true);
			}
			return suspended;
		}

		/// <summary>
		/// The flag is set before resuming so the wait loop does not return on the suspended state
		/// it may still observe. The caller then blocks again until the next suspend or stop.
		/// </summary>
		internal static void ResumeInteractionThread()
		{
			if (ActiveInteractionThread != null)
			{
				ActiveInteractionRunning = true;
				NewLateBinding.LateCall(ActiveInteractionThread, null, "Resume", new object[0], null, null, null, true);
				WaitForInteractionThreadInteruption();
			}
		}

		/// <summary>
		/// The wait loop treats a stopped thread as finished only once this flag is false.
		/// </summary>
		internal static void EndInteractionThread()
		{
			ActiveInteractionRunning = false;
		}

		/// <summary>
		/// Polls the thread state every 100 ms. It returns on a suspended thread with the flag off,
		/// or on a stopped thread with the flag off after running any continuation. A null thread
		/// ends the wait at once.
		/// </summary>
		private static void WaitForInteractionThreadInteruption()
		{
			while (true)
			{
				if (ActiveInteractionThread != null)
				{
					if (ActiveInteractionThread.ThreadState == System.Threading.ThreadState.Suspended)
					{
						if (!ActiveInteractionRunning)
						{
							return;
						}
					}
					else if (ActiveInteractionThread.ThreadState == System.Threading.ThreadState.Stopped && !ActiveInteractionRunning)
					{
						// The field is cleared before the continuation runs, so a continuation
						// that starts a new interaction sees no active thread. The continuation
						// is dropped and then runs once.
						ActiveInteractionThread = null;
						if (ActiveInteractionContinueAddress == null)
						{
							break;
						}
						InteractionEventHandler continueAddress = ActiveInteractionContinueAddress;
						InteractionEventArgs continueArgs = ActiveInteractionContinueArgs;
						ActiveInteractionContinueAddress = null;
						ActiveInteractionContinueArgs = null;
						continueAddress(null, continueArgs);
						// Returns straight after the continuation. If the continuation starts
						// another interaction, `RunInteractionThread` does its own waiting.
						return;
					}
					// On the interaction thread itself the loop checks again without sleeping.
					if (!ReferenceEquals(ActiveInteractionThread, Thread.CurrentThread))
					{
						Thread.Sleep(100);
					}
				}
				else
				{
					break;
				}
			}
		}

		/// <summary>
		/// Clears the flag, then resumes and joins a live thread so it can finish. Errors are
		/// swallowed. The field still references the finished thread afterwards.
		/// </summary>
		internal static void StoppAllThreads()
		{
			ActiveInteractionRunning = false;
			if (ActiveInteractionThread != null && ActiveInteractionThread.IsAlive)
			{
				try
				{
					if ((ActiveInteractionThread.ThreadState & System.Threading.ThreadState.Suspended) != 0) NewLateBinding.LateCall(ActiveInteractionThread, null, "Resume", new object[0], null, null, null, true);
					ActiveInteractionThread.Join();
				}
				catch (System.Exception exception)
				{
					ProjectData.SetProjectError(exception);
					ProjectData.ClearProjectError();
				}
			}
		}

		internal static void RaiseEv(Delegate eventhdl, object sender, object e)
		{
			RaiseEv(eventhdl, false, RuntimeHelpers.GetObjectValue(sender), RuntimeHelpers.GetObjectValue(e));
		}

		/// <summary>
		/// `GetInvocationList` returns a new array, so reversing it leaves the delegate unchanged.
		/// </summary>
		internal static void RaiseEv(Delegate eventhdl, bool reverseOrder, object sender, object e)
		{
			if (eventhdl != null)
			{
				var invocationList = eventhdl.GetInvocationList();
				if (reverseOrder)
				{
					// Swaps pairs from both ends inward. For length 4, i=0 swaps 0 and 3, i=1
					// swaps 1 and 2, and at i=2 the test 2<1 fails. For length 1 nothing is
					// swapped.
					for (int i = 0; i < invocationList.Length - 1 - i; i = checked(i + 1))
					{
						Delegate @delegate = invocationList[i];
						invocationList[i] = invocationList[checked(invocationList.Length - 1) - i];
						invocationList[checked(invocationList.Length - 1) - i] = @delegate;
					}
				}

				// When debug output is enabled, one parent operation id brackets the whole raise,
				// and each delegate call gets its own begin and end pair.
				ILog eventsLog = LogManager.GetLogger(PerformanceStrings.PerformanceLoggerName);
				Guid parentOperationId = Guid.Empty;
				bool isDebugEnabled = eventsLog.IsDebugEnabled;
				try
				{
					if (isDebugEnabled)
					{
						parentOperationId = Guid.NewGuid();
						eventsLog.DebugFormat(PerformanceStrings.BeginOperation, parentOperationId, string.Format("Rais {0}.{1}", eventhdl.Method.ReflectedType.Name, eventhdl.Method.Name));
						if (PerformanceStrings.LogStackTrace)
						{
							eventsLog.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
						}
					}
					Guid singleCallOperationId = Guid.Empty;
					foreach (Delegate delegate1 in invocationList)
					{
						try
						{
							if (isDebugEnabled)
							{
								singleCallOperationId = Guid.NewGuid();
								eventsLog.DebugFormat(PerformanceStrings.BeginOperation, singleCallOperationId, "Call Delegate " + delegate1.Method.ReflectedType + "." + delegate1.Method.Name);
								if (PerformanceStrings.LogStackTrace)
								{
									eventsLog.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
								}
							}
							object[] args = new[] { sender, e };
							// Each delegate is called on its own, so a handler error is dealt with
							// before the next handler in the list runs.
							delegate1.Method.Invoke(delegate1.Target, args);
						}
						catch (Autodesk.Map.IM.Exception.OperationCanceledException exception)
						{
							ProjectData.SetProjectError(exception);
							// This exception type is rethrown at once with no log entry, so later
							// handlers in the list are not called.
							throw;
						}
						catch (System.Exception ex)
						{
							ProjectData.SetProjectError(ex);
							Application activeApplication = Application.Active;
							if (activeApplication != null)
							{
								// The log entry holds the method name plus either the plug-in
								// summary or the target's string form.
								string stringBuilder = "Event: " + delegate1.Method.Name + "\r\n";
								if (delegate1.Target is IPlugIn)
								{
									PlugIn plugIn = (PlugIn)NewLateBinding.LateGet(delegate1.Target, null, "plugin", new object[0], null, null, null);
									if (plugIn != null)
									{
										stringBuilder = stringBuilder + "\r\n" + plugIn.ShortInfo;
									}
								}
								else if (delegate1.Target != null)
								{
									stringBuilder = stringBuilder + "\r\n" + delegate1.Target;
								}

								activeApplication.LogFile.WriteLine(ex.Message + "\r\n" + stringBuilder);

								// When `HandleException` reports the error as handled, it is
								// cleared and the loop goes on to the next handler. Otherwise the
								// exception is rethrown. With no active application it is always
								// rethrown.
								if (!Extensions.HandleException(ex, activeApplication, null))
								{
                                    throw;
								}
							}
							else
							{
                                throw;
							}
							ProjectData.ClearProjectError();
						}
						finally
						{
							if (isDebugEnabled)
							{
								eventsLog.DebugFormat(PerformanceStrings.EndOperation, singleCallOperationId);
							}
						}
					}
				}
				finally
				{
					if (isDebugEnabled)
					{
						eventsLog.DebugFormat(PerformanceStrings.EndOperation, parentOperationId);
					}
				}
			}
		}
		#endregion Events

		#region command Line Option

		internal static void SetCommandLine(string value)
		{
			_mCommandLine = value;
		}

		/// <summary>
		/// Uses the override from `SetCommandLine` when it is non-empty, otherwise the process
		/// command line. Parsing is done by `CommandLine.GetParameter`.
		/// </summary>
		internal static string GetCommandLineOption(string name)
		{
			var commandLine = new CommandLine();
			string commandLineText = "";
			if (Operators.CompareString(_mCommandLine, "", false) > 0)
			{
				commandLineText = _mCommandLine;
			}
			else
			{
				commandLineText = commandLine.GetCommandLine();
			}

			return commandLine.GetParameter(commandLineText, name);
		}

		#endregion

		#region Help

		/// <summary>
		/// AutoCAD products use their own help systems. Otherwise the file is looked up under the
		/// root's help folder, defaulting to `AdministratorGuide.chm`. `lastHelpProcessId` carries
		/// the previous hh.exe process id between calls, with -1 meaning none.
		/// </summary>
		internal static void ShowHelp(ref int lastHelpProcessId, string filename, string helpContext)
		{
			if (ProductInfo.CurrentlyRunning == Product.AutoCAD)
			{
				AutoCADHelp.AutoCADHelp.ShowHelp(helpContext);
			}
			else if (ProductInfo.CurrentlyRunning == Product.AutoCADOnline)
			{
				HelpUtility.ShowAutoCADHelp(helpContext);
			}
			else
			{
				if (string.IsNullOrEmpty(filename))
				{
					filename = "AdministratorGuide.chm";
				}
				filename = RootDirectory() + "help\\" + filename.Trim();
				if (!File.Exists(filename))
				{
					dynamic application = Application.Active;
					if (application != null)
					{
						application.MessageBox(string.Format(Resources.msgFileNotFound1, filename));
					}
					else
					{
						System.Windows.Forms.MessageBox.Show(string.Format(Resources.msgFileNotFound1, filename), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
					}
				}
				else
				{
					string filenextensionUpperCase = Strings.Right(filename, 4).ToUpper();
					if (Operators.CompareString(filenextensionUpperCase, ".CHM", false) == 0)
					{
						int helpProcessId;
						if (Operators.CompareString(helpContext, "", false) == 0)
						{
							helpProcessId = Microsoft.VisualBasic.Interaction.Shell("hh.exe " + filename, AppWinStyle.NormalFocus);
						}
						else if (Versioned.IsNumeric(helpContext))
						{
							helpProcessId = Microsoft.VisualBasic.Interaction.Shell("hh.exe -mapid " + helpContext + " " + filename, AppWinStyle.NormalFocus);
						}
						else
						{
							helpProcessId = Microsoft.VisualBasic.Interaction.Shell("hh.exe \"" + filename + "::/" + helpContext + "\"", AppWinStyle.NormalFocus);
						}
						// The previous help window is closed only if its process is still running
						// and is named "hh", so a reused process id that now belongs to another
						// program is left alone.
						if (lastHelpProcessId > -1 & helpProcessId != lastHelpProcessId)
						{
							Process process = null;
							try
							{
								process = Process.GetProcessById(lastHelpProcessId);
								if (process != null && !process.HasExited && process.ProcessName.Equals("hh", StringComparison.Ordinal))
								{
									process.Kill();
								}
							}
							catch (System.Exception ex)
							{
								ProjectData.SetProjectError(ex);
								ProjectData.ClearProjectError();
							}
						}
						lastHelpProcessId = helpProcessId;
					}
					else
					{
						// Files other than .chm are opened through the shell.
						StaticShowDocument(filename);
					}
				}
			}
		}

		#endregion

		#region Genuine

		/// <summary>
		/// A filename starting with `CDROM:\\` is resolved to a removable or CD drive. The part
		/// before the next backslash must match the drive's volume label, and the rest is the path
		/// on that drive. Returns false when the user cancels or the shell call fails.
		/// </summary>
		public static bool StaticShowDocument(string filename)
		{
			string[] logicalDrives;
			int shellResult;

			if (filename.ToUpper().StartsWith("CDROM:\\\\", StringComparison.Ordinal))
			{
				bool driveFound = false;
				string pfad = filename.Substring("CDROM:\\\\".Length);
				string tmp = "";
				Tools.StrSplit(ref pfad, ref tmp, "\\");
				filename = tmp;
				// Rescans all drives on each retry. The loop only ends when the file exists on a
				// matching drive or the user picks Cancel.
				while (true)
				{
					driveFound = false;
					logicalDrives = Environment.GetLogicalDrives();

					for (int i = 0; i < logicalDrives.Length; i = checked(i + 1))
					{
						string driveName = logicalDrives[i];
						var drive = new DriveInfo(driveName);
						if (drive.DriveType == DriveType.CDRom || drive.DriveType == DriveType.Removable)
						{
							if (drive.IsReady && string.CompareOrdinal(drive.VolumeLabel, pfad) == 0)
							{
								filename = driveName + tmp;
								driveFound = true;
								break;
							}
						}
					}
					if (driveFound)
					{
						if (File.Exists(filename))
						{
							break;
						}
						if (System.Windows.Forms.MessageBox.Show(string.Format(Resources.FileNotFoundOnDisk,
							filename,
							pfad), Resources.FileNotFound, System.Windows.Forms.MessageBoxButtons.RetryCancel) == System.Windows.Forms.DialogResult.Cancel)
						{
							return false;
						}
					}
					else if (System.Windows.Forms.MessageBox.Show(string.Format(Resources.PleaseInsertDisc, pfad), Resources.FileNotFound, System.Windows.Forms.MessageBoxButtons.RetryCancel) == System.Windows.Forms.DialogResult.Cancel)
					{
						return false;
					}
				}
			}

			var previousDirectory = Environment.CurrentDirectory;
			string driveRoot = Environment.CurrentDirectory;
			// `InStr` is 1-based, so the length includes the first backslash. "C:\Work" gives 3,
			// which yields "C:\".
			driveRoot = driveRoot.Substring(0, Strings.InStr(driveRoot, "\\", CompareMethod.Binary));
			Environment.CurrentDirectory = driveRoot;
			int parentwindow = 0;
			string operation = "OPEN";
			string directory = Conversions.ToString(0);
			string parameters = Conversions.ToString(0);
			// `ShellExecute` runs with the drive root as the current directory, and the previous
			// directory is put back afterwards. 0x1 is the normal show-window state.
			shellResult = ShellExecute(parentwindow, ref operation, ref filename, ref directory, ref parameters, 0x1);
			Environment.CurrentDirectory = previousDirectory;
			return shellResult > 32;
		}

		#endregion
	}
}
