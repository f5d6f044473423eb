/*
 * Wraps a native CSV reader in a managed NativeHandle so callers can set the assumed codepage and
 * close the file through ApiComInterop. SetCodepage and CloseFile follow one pattern: call
 * NativeHandleImpl.RuntimeChecks, turn the stored handle into a typed native pointer, pass that
 * pointer to the interop function, and keep the wrapper reachable until the call returns.
 * CODE_ANALYSIS is defined because SuppressMessage is a conditional attribute, and without this
 * symbol those attributes would be left out of the compiled assembly.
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



	public unsafe class LcUCsvReader : global::Autodesk.Pelvotor.Api.NativeHandle {


		#region Constructors and factory


		/// <summary>
		/// Constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcUCsvReader(ref NativeHandleInit init) : base(ref init) {}


		/// <summary>
		/// The InternalFactory Full signature is used when specifying a new instance can be constructed.
		/// INTERNAL Only! Do not use!
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved) {
			// The wrapper takes its native pointer, ownership and source straight from the
			// caller's init data, with no null check here.
			NativeHandle wrapper = new LcUCsvReader(ref reserved);
			NativeHandleImpl.GetOwnership(wrapper);
			return wrapper;
		}


		/// <summary>
		/// Property.
		/// </summary>
		public override bool IsReadOnly {
			// Marshals the bool as a single byte for native callers.
			[return: MarshalAs(UnmanagedType.U1)]
			get {
				// The reader always reports itself as writable.
				return false;
			}
		}

		#endregion // Constructors and factory


		#region Member functions


		/// <summary>
		/// Returns the native pointer.
		/// </summary>
		internal global::LcUCsvReader* GetNativePtr() {
			global::LcUCsvReader* anon = (global::LcUCsvReader*) NativeHandleImpl.GetHandle(this).ToPointer();
			// Keeps the wrapper reachable until the handle has been read, so finalization cannot
			// run between reading the handle and returning the pointer.
			GC.KeepAlive(this);
			return anon;
		}

		/// <summary>
		/// Set the assumed codepage
		/// </summary>
		public void SetCodepage(uint codepage) {
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcUCsvReader* nativeThis = (global::LcUCsvReader*) NativeHandleImpl.GetHandle(this).ToPointer();
			// Holding the wrapper here stops it from being finalized between reading the pointer
			// and entering the native call.
			GC.KeepAlive(this);
			ApiComInterop.CsvReaderSetCodepage(nativeThis, codepage);
			GC.KeepAlive(codepage);
			// Keeping the wrapper alive past the native call means the pointer handed to
			// CsvReaderSetCodepage stays backed by a live wrapper for the whole call.
			GC.KeepAlive(this);
			return;
		}

		/// <summary>
		/// Close the file
		/// </summary>
		public void CloseFile() {
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcUCsvReader* nativeThis = (global::LcUCsvReader*) NativeHandleImpl.GetHandle(this).ToPointer();
			GC.KeepAlive(this);
			// CloseFile uses the same pattern as SetCodepage: the wrapper is kept alive on both
			// sides of the interop call.
			ApiComInterop.CsvReaderCloseFile(nativeThis);
			GC.KeepAlive(this);
			return;
		}


		#endregion // Member functions
	}
}
