/*
 * Provides static helpers for the native host: pinned per-domain state, imported Windows and C
 * runtime calls, an export driver, a registrar for native export plugins, and raw pointer readers.
 * ExecuteExport picks interactive or scripted mode, checks CanExport, brackets the work with
 * BeginActive and EndActive, optionally prompts for options and a file, runs Export, and maps its
 * status to a message. RegisterExportPlugin wraps a qualifying plugin in NativeExportPluginAdaptor
 * and adds it once per id.
 */
using System.Runtime.InteropServices;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Internal.ApiImplementation;

internal partial class Module1 {
	/// <summary>
	/// FixedAddressValueType keeps each of these statics at one address for its whole lifetime, so
	/// native code can hold pointers to them.
	/// </summary>
	[FixedAddressValueType]
	internal static int domainUnloaded;
	[FixedAddressValueType]
	internal static k.Progress firstInitializationState;
	[FixedAddressValueType]
	internal static k.Progress secondInitializationState;
	[FixedAddressValueType]
	internal static int appDomainInitialized;
	[FixedAddressValueType]
	internal static bool moduleInitialized;
	[FixedAddressValueType]
	internal static k.Progress thirdInitializationState;
	[FixedAddressValueType]
	internal static k.Progress fourthInitializationState;
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitend_app_domain;
	[FixedAddressValueType]
	internal static unsafe void* lockHandle;
	[FixedAddressValueType]
	internal static int lockReferenceCount;
	[FixedAddressValueType]
	internal static ulong __exit_list_size_app_domain;
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitbegin_app_domain;
	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	public extern unsafe static void* EncodePointer(void* _Ptr);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static void delete(void* pointer, ulong size);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static void* GetDocumentAt(LcOwDocumentPtrVec* documents, uint index);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IsDebuggerPresent", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static int IsDebuggerPresent();

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "UnhandledExceptionFilter", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static int UnhandledExceptionFilter(_EXCEPTION_POINTERS* exceptionPointers);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DebugBreak", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void BreakIntoDebugger();

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_cexit", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void _cexit();

	/// <summary>
	/// Expects either no parameters, which means interactive unless the application is automated,
	/// or exactly one parameter holding the target file name. Any other count throws
	/// ArgumentException before the exporter is touched.
	/// </summary>
	internal static LcOpPluginExportStatus ExecuteExport(LcOpExportPlugin exporter, LcOpPluginCaps exportType, params string[] parameters)
	{
		string fileName = string.Empty;
		bool interactive = !Autodesk.Pelvotor.Api.Application.IsAutomated;
		int parameterCount = parameters.Length;
		if (parameterCount != 0)
		{
			interactive = false;
		}
		if (!interactive)
		{
			if (1 != parameterCount)
			{
				throw new ArgumentException("Must have a single parameter 'Filename'", "parameters");
			}
			fileName = parameters[0];
		}
		LcOwDocument state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
		if (!exporter.CanExport(exportType, state))
		{
			throw new InvalidOperationException("Export not allowed");
		}
		exporter.BeginActive();
		// Capability bit 9 (value 512) asks for an options dialog first. Cancelling that dialog
		// ends with eEXPORT_CANCELED before any file is chosen.
		if (interactive && ((((int)exporter.GetCapBits() >> 9) & 1) != 0) && !exporter.Dialog(LcOpPluginCaps.eCAP_SAVE, state))
		{
			exporter.EndActive();
			return LcOpPluginExportStatus.eEXPORT_CANCELED;
		}
		string progressKey = "RoamerGUI_TitleWorking";
		if (interactive)
		{
			// Bit 7 (value 128) means the host picks the file; otherwise the plugin names it. The
			// code treats eCAP_SAVE_PROGRESS as import, which gets an open dialog requiring an
			// existing file; other types get a save dialog seeded with the suggested name.
			if ((((int)exporter.GetCapBits() >> 7) & 1) != 0)
			{
				FileDialog fileDialog;
				if (LcOpPluginCaps.eCAP_SAVE_PROGRESS == exportType)
				{
					OpenFileDialog openFileDialog = new OpenFileDialog();
					openFileDialog.CheckFileExists = true;
					openFileDialog.ShowReadOnly = false;
					openFileDialog.Title = Autodesk.Pelvotor.Api.Application.Resources.GetString("RoamerGUI_FileDialogImport");
					fileDialog = openFileDialog;
					progressKey = "RoamerGUI_ProgressImporting";
				}
				else
				{
					SaveFileDialog saveFileDialog = new SaveFileDialog();
					saveFileDialog.OverwritePrompt = true;
					saveFileDialog.Title = Autodesk.Pelvotor.Api.Application.Resources.GetString("RoamerGUI_FileDialogExport");
					fileDialog = saveFileDialog;
					progressKey = "RoamerGUI_ProgressExporting";
					fileName = Autodesk.Pelvotor.Api.Application.MainDocument.SuggestedFileName;
				}
				string formatName = string.Empty;
				exporter.GetFormatName(out formatName);
				string formatSuffix = string.Empty;
				exporter.GetFormatSuffix(out formatSuffix);
				// Names and suffixes are parallel ';'-separated lists paired by index. The suffix
				// list needs at least as many entries as the name list, or the filter loop throws
				// IndexOutOfRangeException.
				string[] formatNames = formatName.Split(new char[] { ';' });
				string[] formatSuffixes = formatSuffix.Split(new char[] { ';' });
				if (!string.IsNullOrEmpty(fileName))
				{
					if (Path.IsPathRooted(fileName))
					{
						fileDialog.InitialDirectory = Path.GetDirectoryName(fileName);
					}
					fileDialog.FileName = Path.GetFileNameWithoutExtension(fileName) + formatSuffixes[0];
				}
				// With names "A;B" and suffixes ".a;.b" the filter becomes A (*.a)|*.a|B
				// (*.b)|*.b, one entry per pair.
				string filter = formatNames[0] + " (*" + formatSuffixes[0] + ")|*" + formatSuffixes[0];
				for (int index = 1; index < formatNames.Length; index++)
				{
					filter = filter + "|" + formatNames[index] + " (*" + formatSuffixes[index] + ")|*" + formatSuffixes[index];
				}
				fileDialog.Filter = filter;
				fileDialog.AddExtension = true;
				// The dialog is shown through AbortOnException.CallFunc and owned by the main
				// window. Any result other than OK counts as a cancel.
				if (DialogResult.OK != AbortOnException.CallFunc<IWin32Window, DialogResult>(fileDialog.ShowDialog, Autodesk.Pelvotor.Api.Application.Gui.MainWindow))
				{
					exporter.EndActive();
					return LcOpPluginExportStatus.eEXPORT_CANCELED;
				}
				fileName = fileDialog.FileName;
			}
			else
			{
				exporter.GetExportedFileName(out fileName);
			}
		}
		Cursor.Current = Cursors.WaitCursor;
		LcOpPluginExportStatus status;
		// Bit 0 (value 1) means the exporter reports progress, so a progress object labelled with
		// the mode-specific key is opened before Export and closed after it. Otherwise Export gets
		// null.
		if (((int)exporter.GetCapBits() & 1) != 0)
		{
			string progressLabel = Autodesk.Pelvotor.Api.Application.Resources.GetString(progressKey);
			string userString = string.Empty;
			exporter.GetUserString(out userString);
			Autodesk.Pelvotor.Api.Progress progress = state.BeginProgress(LcOpStateProgressEnd.eEND_EXPLICIT, userString, progressLabel);
			status = exporter.Export(exportType, state, progress, fileName);
			state.EndProgress();
		}
		else
		{
			status = exporter.Export(exportType, state, null, fileName);
		}
		Cursor.Current = Cursors.Default;
		string messageKey = string.Empty;
		switch (status)
		{
		case LcOpPluginExportStatus.eEXPORT_OK:
			break;
		// Open and no-room failures are reported through sgp with the file name and mode, not
		// through messageKey.
		case LcOpPluginExportStatus.eEXPORT_CANT_OPEN:
			if (LcOpPluginCaps.eCAP_SAVE_PROGRESS == exportType)
			{
				sgp("RoamerGUI_LoadCantOpen", fileName, interactive);
			}
			else
			{
				sgp("RoamerGUI_SaveCantOpen", fileName, interactive);
			}
			break;
		case LcOpPluginExportStatus.eEXPORT_NO_ROOM:
			sgp("RoamerGUI_SaveNoRoom", fileName, interactive);
			break;
		// The keys below depend on bit 7 and on direction: host-chosen files get import or export
		// wording, while other files get generic operation wording.
		case LcOpPluginExportStatus.eEXPORT_NA:
			if ((((int)exporter.GetCapBits() >> 7) & 1) != 0)
			{
				if (exportType == LcOpPluginCaps.eCAP_SAVE_PROGRESS)
				{
					messageKey = "RoamerGUI_ImportNA";
					break;
				}
				messageKey = "RoamerGUI_ExportNA";
			}
			else
			{
				messageKey = "RoamerGUI_OperationNA";
			}
			break;
		case LcOpPluginExportStatus.eEXPORT_OUTPUT_TOO_LARGE:
			messageKey = "RoamerGUI_ExportOutputTooLarge";
			break;
		case LcOpPluginExportStatus.eEXPORT_RESAVE_DISALLOWED:
			messageKey = "RoamerGUI_ExportResaveDisallowed";
			break;
		// A cancel from inside Export deletes the partly written output for exports, but leaves an
		// import's source file alone. The message key is set, and later shown, only in interactive
		// mode, so scripted callers learn the outcome only from the returned status.
		case LcOpPluginExportStatus.eEXPORT_CANCELED:
			if (interactive)
			{
				if ((((int)exporter.GetCapBits() >> 7) & 1) != 0)
				{
					if (LcOpPluginCaps.eCAP_SAVE_PROGRESS == exportType)
					{
						messageKey = "RoamerGUI_ImportCanceled";
					}
					else
					{
						messageKey = "RoamerGUI_ExportCanceled";
					}
				}
				else
				{
					messageKey = "RoamerGUI_OperationCanceled";
				}
			}
			if (!string.IsNullOrEmpty(fileName) && LcOpPluginCaps.eCAP_SAVE_PROGRESS != exportType)
			{
				File.Delete(fileName);
			}
			break;
		case LcOpPluginExportStatus.eEXPORT_FAIL:
		case LcOpPluginExportStatus.eEXPORT_UNIMPLEMENTED:
		default:
			if ((((int)exporter.GetCapBits() >> 7) & 1) != 0)
			{
				if (LcOpPluginCaps.eCAP_SAVE_PROGRESS == exportType)
				{
					messageKey = "RoamerGUI_ImportFailed";
				}
				else
				{
					messageKey = "RoamerGUI_ExportFailed";
				}
			}
			else
			{
				messageKey = "RoamerGUI_OperationFailed";
			}
			break;
		}
		if (!string.IsNullOrEmpty(messageKey))
		{
			string message = Autodesk.Pelvotor.Api.Application.Resources.GetString(messageKey);
			if (interactive)
			{
				MessageBox.Show(message, Autodesk.Pelvotor.Api.Application.Title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
		exporter.EndActive();
		return status;
	}

	/// <summary>
	/// Registers only when the plugin's capability bits contain every bit of export_type. With
	/// export_type 4 and caps 6, 6 &amp; 4 = 4 and registration proceeds; with caps 2 the result is
	/// 0 and nothing is registered.
	/// </summary>
	internal static void RegisterExportPlugin(LcOpExportPlugin export_plugin, LcOpPluginCaps export_type, AddInLocation requested_location)
	{
		if ((int)export_type == ((int)export_plugin.GetCapBits() & (int)export_type))
		{
			AddInLocation addInLocation = requested_location;
			// If any of bits 1, 3 or 8 is set, the requested location is kept only when bit 11 is
			// also set. Otherwise the add-in is registered with AddInLocation.None.
			if ((((int)export_plugin.GetCapBits() >> 1) & 1) != 0 || (((int)export_plugin.GetCapBits() >> 3) & 1) != 0 || (((int)export_plugin.GetCapBits() >> 8) & 1) != 0)
			{
				addInLocation = ((((int)export_plugin.GetCapBits() >> 11) & 1) != 0) ? addInLocation : AddInLocation.None;
			}
			// The id uses requested_location, not the adjusted one, so a plugin registered for two
			// locations gets two distinct ids of the form
			// NativeExportPluginAdaptor_<name>_<location>.Pelvotor. Existing ids are skipped, so
			// repeated registration adds nothing.
			string name = "NativeExportPluginAdaptor_" + export_plugin.GetName() + "_" + requested_location.ToString();
			string developerId = "Pelvotor";
			string pluginId = name + "." + developerId;
			if (!Autodesk.Pelvotor.Api.Application.Plugins.ContainsPluginWithId(pluginId))
			{
				string userString = null;
				export_plugin.GetUserString(out userString);
				string displayName = userString;
				NativeExportPluginAdaptor native_plugin = new NativeExportPluginAdaptor(export_plugin, export_type);
				PluginRecord record = new AddInPluginRecord(name, developerId, userString, displayName, PluginOptions.None, native_plugin, addInLocation);
				Autodesk.Pelvotor.Api.Application.Plugins.AddRecord(record);
			}
		}
	}

	/// <summary>
	/// Reinterprets the start of the GUID structure as its first 32-bit field; GuidData1 reads that
	/// field by value.
	/// </summary>
	internal unsafe static uint* GuidData1Pointer(LcUGuid* guid)
	{
		return (uint*)guid;
	}

	internal unsafe static uint GuidData1(LcUGuid* guid)
	{
		return *(uint*)guid;
	}

	/// <summary>
	/// With a debugger attached, execution stops there first. The exception is then still passed to
	/// the Windows filter, and that filter's verdict is returned.
	/// </summary>
	internal unsafe static int FilterUnhandledException(_EXCEPTION_POINTERS* pExceptionInfo)
	{
		if (IsDebuggerPresent() != 0)
		{
			BreakIntoDebugger();
		}
		return UnhandledExceptionFilter(pExceptionInfo);
	}

	/// <summary>
	/// Reads the first eight bytes of the structure as a double, taking the X component to be
	/// stored first; Data2fX does the same for the 2D type.
	/// </summary>
	internal unsafe static double Data3fX(LcVwData3f* data)
	{
		return *(double*)data;
	}

	internal unsafe static double Data2fX(LcVwData2f* data)
	{
		return *(double*)data;
	}

	/// <summary>
	/// These primitive callbacks have empty bodies, so any triangles, lines or points passed to
	/// them are ignored.
	/// </summary>
	internal unsafe static void BeginPrimitives(LcVwISimplePrimitives* primitives)
	{
	}

	internal unsafe static void EndPrimitives(LcVwISimplePrimitives* primitives)
	{
	}

	internal unsafe static void Triangle(LcVwISimplePrimitives* primitives, LcVwData3f vertex1, LcVwData3f vertex2, LcVwData3f vertex3)
	{
	}

	internal unsafe static void Line(LcVwISimplePrimitives* primitives, LcVwData3f vertex1, LcVwData3f vertex2)
	{
	}

	internal unsafe static void Point(LcVwISimplePrimitives* primitives, LcVwData3f vertex1)
	{
	}

	/// <summary>
	/// Array bracketing and the indexed variants are likewise empty, and start, end and the vertex
	/// indexes are neither checked nor used.
	/// </summary>
	internal unsafe static void BeginArray(LcVwISimplePrimitives* primitives, LcVwIArrayContext* array_context, int start, int end)
	{
	}

	internal unsafe static void EndArray(LcVwISimplePrimitives* primitives)
	{
	}

	internal unsafe static void IndexedTriangle(LcVwISimplePrimitives* primitives, int vertex1, int vertex2, int vertex3)
	{
	}

	internal unsafe static void IndexedLine(LcVwISimplePrimitives* primitives, int vertex1, int vertex2)
	{
	}

	internal unsafe static void IndexedPoint(LcVwISimplePrimitives* primitives, int vertex1)
	{
	}

	internal unsafe static void delete(void* pointer, void* place, av.__clr_placement_new_t tag)
	{
	}

	/// <summary>
	/// Placement new returns the caller's storage unchanged and ignores size, so the object is
	/// built in memory the caller already owns; the matching placement delete does nothing.
	/// </summary>
	internal unsafe static void* @new(ulong size, void* _Where, av.__clr_placement_new_t tag)
	{
		return _Where;
	}
}
