/*
 * Wraps a native CSV writer in a managed NativeHandle that exposes two operations, forcing a new
 * line and closing the file, both forwarded to ApiComInterop. Each operation calls
 * NativeHandleImpl.RuntimeChecks, converts the stored handle into a typed writer pointer, and
 * makes the interop call while GC.KeepAlive holds the wrapper reachable. CODE_ANALYSIS is defined
 * so the conditional SuppressMessage attributes on the constructor and factory remain in the
 * compiled assembly.
 */
#define CODE_ANALYSIS

using AsepPlugin = Autodesk.Pelvotor.Api.Plugins.Plugin;
using EditorBrowsableAttribute = System.ComponentModel.EditorBrowsableAttribute;
using EditorBrowsableState = System.ComponentModel.EditorBrowsableState;
using ClassInterfaceAttribute = System.Runtime.InteropServices.ClassInterfaceAttribute;
using GuidAttribute = System.Runtime.InteropServices.GuidAttribute;
using Identifier = Autodesk.Pelvotor.Api.Plugins.PluginAttribute;
using InteropServicesMarshal = System.Runtime.InteropServices.Marshal;
using ProgIdAttribute = System.Runtime.InteropServices.ProgIdAttribute;

namespace Autodesk.Pelvotor.Api.Interop {
	using System;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.InteropServices;
	using Autodesk.Pelvotor.Internal.ApiImplementation;
	using Autodesk.Pelvotor.Api.Interop.ComApi;



	public unsafe class LcUCsvWriter : global::Autodesk.Pelvotor.Api.NativeHandle {


		#region Constructors and factory


		/// <summary>
		/// Constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcUCsvWriter(ref NativeHandleInit init) : base(ref init) {}


		/// <summary>
		/// The InternalFactory Full signature is used when specifying a new instance can be constructed.
		/// INTERNAL Only! Do not use!
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved) {
			// The new wrapper is built directly from the init data the caller supplies; the
			// pointer is not checked for null here.
			NativeHandle wrapper = new LcUCsvWriter(ref reserved);
			NativeHandleImpl.GetOwnership(wrapper);
			return wrapper;
		}


		/// <summary>
		/// Property.
		/// </summary>
		public override bool IsReadOnly {
			// The getter result is marshalled to native code as a one-byte bool.
			[return: MarshalAs(UnmanagedType.U1)]
			get {
				// The writer is always reported as writable.
				return false;
			}
		}

		#endregion // Constructors and factory


		#region Member functions


		/// <summary>
		/// Returns the native pointer.
		/// </summary>
		internal global::LcUCsvWriter* GetNativePtr() {
			global::LcUCsvWriter* anon = (global::LcUCsvWriter*) NativeHandleImpl.GetHandle(this).ToPointer();
			// Prevents the wrapper from being collected before the handle read completes.
			GC.KeepAlive(this);
			return anon;
		}

		/// <summary>
		/// Force new line, before starting again
		/// </summary>
		public void ForceNewLine() {
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcUCsvWriter* nativeThis = (global::LcUCsvWriter*) NativeHandleImpl.GetHandle(this).ToPointer();
			// The wrapper must stay reachable once its pointer is taken, or a finalizer could
			// clear the handle before the native call runs.
			GC.KeepAlive(this);
			ApiComInterop.CsvWriterForceNewLine(nativeThis);
			GC.KeepAlive(this);
			// Each call returns nothing; any result of the native operation is not passed back to
			// the caller.
			return;
		}

		/// <summary>
		/// Close the file
		/// </summary>
		public void CloseFile() {
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcUCsvWriter* nativeThis = (global::LcUCsvWriter*) NativeHandleImpl.GetHandle(this).ToPointer();
			GC.KeepAlive(this);
			ApiComInterop.CsvWriterCloseFile(nativeThis);
			// Keeping the wrapper alive after CsvWriterCloseFile means it cannot be finalized
			// while the native close is still running.
			GC.KeepAlive(this);
			return;
		}


		#endregion // Member functions
	}
}
