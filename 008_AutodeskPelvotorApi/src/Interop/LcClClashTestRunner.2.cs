using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Clash;

namespace Autodesk.Pelvotor.Api.Interop {
	/// <summary>
	/// Type-specific class wrapping API representation of "LcClClashTestRunner" (see NativeHandle) - An object to manage running a series of clash tests<br/>
	/// Can be persuaded to compact all the results after running a batch of tests, freeing memory<br/>

	/// </summary>
	public class LcClClashTestRunner : Autodesk.Pelvotor.Api.NativeHandle {

		#region Static Methods
		/// <summary>
		/// Interpretes the object passed in as the handle of this class and
		/// creates a wrapper for the handle
		/// </summary>
		/// <param name="reserved">Indicates the native structure that should be bound to the wrapper</param>
		/// <returns>Returns the instance created to wrap the specified handle</returns>
		[EditorBrowsable(EditorBrowsableState.Never),
		SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static new NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
		{
			// Ownership is claimed straight after construction so the runner's lifetime follows
			// the init record.
			LcClClashTestRunner ret = new LcClClashTestRunner(ref reserved);
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
			return ret;
		}


		/// <summary>
		/// Interpretes the object passed in as the handle of this class and
		/// creates a wrapper for the handle
		/// </summary>
		/// <param name="handleIn">Indicates the handle to wrap</param>
		/// <param name="ownership">The ownreship/lifetime behaviour of the returned instance</param>
		/// <param name="parent">The object that will be set as the "parent" of this instance</param>
		/// <returns>Returns the instance created to wrap the specified handle</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static new unsafe LcClClashTestRunner InternalCreator(System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
		{
			// A zero handle gives null, never an empty runner.
			global::LcClClashTestRunner* internalHandle = (global::LcClClashTestRunner*)handleIn.ToPointer();
			if (internalHandle == null)
				return null;
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit((void*)internalHandle, ownership, parent);
			return (LcClClashTestRunner)InternalFactory(ref reserved);
		}


		#endregion Static Methods

		#region Constructors and Finalizer
		[EditorBrowsable(EditorBrowsableState.Never),
		SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcClClashTestRunner(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init): base(ref init)
		{
		}

		#endregion Constructors and Finalizer

		#region Non-virtual Methods
		/// <summary>
		/// The value indicating whether or not the object can be changed once constructed
		/// </summary>
		/// <value>Returns true if the object is read-only/immutable, false otherwise</value>
		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { unsafe { return false; } }
		}
		#endregion Non-virtual Methods

		#region Internal Methods
		internal unsafe global::LcClClashTestRunner* GetNativePtr()
		{
			unsafe { return (global::LcClClashTestRunner*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this); }
		}
		#endregion Internal Methods

		/// <summary>
		/// Initialise the LcClClashTestRunner module<br/>

		/// </summary>
		public static void Initialise()
		{
			// Module start-up for the test runner; Terminate releases it and IsInitialised reports
			// the state.
			global::Module1.bbf();
		}

		/// <summary>
		/// Uninitialise or release any resources the LcClClashTestRunner module<br/>

		/// </summary>
		public static void Terminate()
		{
			global::Module1.bbe();
		}

		/// <summary>
		/// Is the LcClClashTestRunner module initialised?<br/>

		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsInitialised()
		{
			return global::Module1.bbd();
		}
		/// <summary>
		/// Runs the one test.<br/>

		/// </summary>

		[return: MarshalAs(UnmanagedType.U1)]
		public bool RunOneTest(Autodesk.Pelvotor.Api.Clash.ClashTest test)
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this);
			unsafe {
				global::LcClClashTestRunner* thisHandle = this.GetNativePtr();
				// A disposed test throws; a null test is forwarded as a null native pointer rather
				// than rejected.
				if ((test != null) && (test.IsDisposed == true))
					throw new System.ArgumentException("Argument 'test' has been Disposed", "test");
				global::LcOclClashTest* testHandle = (test != null)? (global::LcOclClashTest*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(test): null;
				// The returned bool is the native result of the run, read back as a one-byte
				// value.
				bool ret = global::Module1.baz(thisHandle, testHandle);
				GC.KeepAlive(test);
				GC.KeepAlive(this);
				return ret;
			}
		}


		/// <summary>
		/// Runs the all tests.<br/>

		/// </summary>

		[return: MarshalAs(UnmanagedType.U1)]
		public bool RunAllTests()
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this);
			unsafe {
				// Runs every test from one native call; the result is a single bool for the whole
				// batch.
				bool ret = global::Module1.bay(GetNativePtr());
				GC.KeepAlive(this);
				return ret;
			}
		}


		/// <summary>
		/// Can run test.<br/>

		/// </summary>

		[return: MarshalAs(UnmanagedType.U1)]
		public bool CanRunTest(Autodesk.Pelvotor.Api.Clash.ClashTest test)
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this);
			unsafe {
				global::LcClClashTestRunner* thisHandle = this.GetNativePtr();
				if ((test != null) && (test.IsDisposed == true))
					throw new System.ArgumentException("Argument 'test' has been Disposed", "test");
				global::LcOclClashTest* testHandle = (test != null)? (global::LcOclClashTest*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(test): null;
				// Asks native code whether the test can run without running it; the test is kept
				// alive until the reply.
				bool ret = global::Module1.bax(thisHandle, testHandle);
				GC.KeepAlive(test);
				GC.KeepAlive(this);
				return ret;
			}
		}


		/// <summary>
		/// Compact one test.<br/>

		/// </summary>

		public void CompactOneTest(Autodesk.Pelvotor.Api.Clash.ClashTest test)
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this);
			unsafe {
				global::LcClClashTestRunner* thisHandle = this.GetNativePtr();
				if ((test != null) && (test.IsDisposed == true))
					throw new System.ArgumentException("Argument 'test' has been Disposed", "test");
				global::LcOclClashTest* testHandle = (test != null)? (global::LcOclClashTest*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(test): null;
				// Compaction frees result memory after tests have run; a null test is forwarded as
				// a null pointer.
				global::Module1.baw(thisHandle, testHandle);
			}
			GC.KeepAlive(test);
			GC.KeepAlive(this);
			GC.KeepAlive(this);
		}


		/// <summary>
		/// Compact all tests.<br/>

		/// </summary>

		public void CompactAllTests()
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this);
			unsafe {
				// Compacts every test in one native call, used after a batch run to free memory.
				global::Module1.bav(GetNativePtr());
			}
			GC.KeepAlive(this);
			GC.KeepAlive(this);
		}


		/// <summary>
		/// Sets the progress.<br/>

		/// </summary>

		public void SetProgress(Autodesk.Pelvotor.Api.Interop.LcClClashProgress progress_controller)
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this);
			unsafe {
				global::LcClClashTestRunner* thisHandle = this.GetNativePtr();
				if ((progress_controller != null) && (progress_controller.IsDisposed == true))
					throw new System.ArgumentException("Argument 'progress_controller' has been Disposed", "progress_controller");
				// A null controller is passed as a null native pointer, so native code gets no
				// progress controller.
				global::LcClClashProgress* progress_controllerHandle = (progress_controller != null)? (global::LcClClashProgress*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(progress_controller): null;
				global::Module1.bau(thisHandle, progress_controllerHandle);
			}
			GC.KeepAlive(progress_controller);
			GC.KeepAlive(this);
			GC.KeepAlive(this);
		}
	}
}
