using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Clash;

namespace Autodesk.Pelvotor.Api.Interop {
	/// <summary>
	/// Type-specific class wrapping API representation of "LcClCurrentIssue" (see NativeHandle) - An object for storing the issue currently viewed in the current Review.<br/>
	/// Automatically takes opportunity to synchronise its Clash Test with the Gui clash runner
	/// </summary>
	public partial class LcClCurrentIssue : Autodesk.Pelvotor.Api.NativeHandle {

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
			// Construction and ownership claim happen together here, so every wrapper from this
			// factory has its ownership settled before it is returned.
			LcClCurrentIssue ret = new LcClCurrentIssue(ref reserved);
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
		public static new unsafe LcClCurrentIssue InternalCreator(System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
		{
			// A zero handle yields null rather than a wrapper around nothing, so callers must test
			// the result for null.
			global::LcClCurrentIssue* internalHandle = (global::LcClCurrentIssue*)handleIn.ToPointer();
			if (internalHandle == null)
				return null;
			// The parent passed in is recorded with the handle, tying the new wrapper to the
			// object it came from.
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit((void*)internalHandle, ownership, parent);
			return (LcClCurrentIssue)InternalFactory(ref reserved);
		}


		#endregion Static Methods

		#region Constructors and Finalizer
		[EditorBrowsable(EditorBrowsableState.Never),
		SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcClCurrentIssue(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init): base(ref init)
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
		internal unsafe global::LcClCurrentIssue* GetNativePtr()
		{
			unsafe { return (global::LcClCurrentIssue*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this); }
		}
		#endregion Internal Methods

		/// <summary>
		/// Initialise the LcClCurrentIssue module<br/>

		/// </summary>
		public static void Initialise()
		{
			// Module start-up; IsInitialised reports whether this has run, and Terminate undoes
			// it.
			global::Module1.bce();
		}

		/// <summary>
		/// Uninitialise or release any resources the LcClCurrentIssue module<br/>

		/// </summary>
		public static void Terminate()
		{
			global::Module1.bcd();
		}

		/// <summary>
		/// Is the LcClCurrentIssue module initialised?<br/>

		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsInitialised()
		{
			return global::Module1.bcc();
		}
		/// <summary>
		/// Called when the clash test has control of the current issue in the gui<br/>
		/// Usually triggers update of the clash status <br/>
		/// Called from gui commands<br/>

		/// </summary>

		public void OnGotFocus()
		{
			// Checks run before the native pointer is read, so a disposed or invalid wrapper is
			// rejected before any native call.
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this);
			unsafe {
				global::Module1.bby(GetNativePtr());
			}
			// Keeps the wrapper reachable until after the native call; otherwise it could be
			// collected mid-call and the pointer could dangle.
			GC.KeepAlive(this);
			GC.KeepAlive(this);
		}


		/// <summary>
		/// Gets the current issue, as a saved item<br/>

		/// </summary>

		public Autodesk.Pelvotor.Api.SavedItem GetCurrentIssueAsSavedItem()
		{
			// The extra true argument marks this as a read-style call, unlike the plain checks
			// used by the setters.
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
			unsafe {
				// The returned item is created as Owner with this object as parent; a zero native
				// result gives null rather than an empty item.
				Autodesk.Pelvotor.Api.SavedItem ret = Autodesk.Pelvotor.Api.SavedItem.InternalCreator((System.IntPtr)(global::Module1.bbx(GetNativePtr())), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.Owner, this);
				GC.KeepAlive(this);
				return ret;
			}
		}


		/// <summary>
		/// Sets the current issue.<br/>

		/// </summary>

		public void SetCurrentIssueFromSavedItem(Autodesk.Pelvotor.Api.SavedItem issue,
			int comment_index,
			[MarshalAs(UnmanagedType.U1)] bool force_take_comment_element)
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this);
			unsafe {
				global::LcClCurrentIssue* thisHandle = this.GetNativePtr();
				// A disposed argument is refused, but null is allowed and passed through as a null
				// native pointer.
				if ((issue != null) && (issue.IsDisposed == true))
					throw new System.ArgumentException("Argument 'issue' has been Disposed", "issue");
				global::LcOpSavedItem* issueHandle = (issue != null)? (global::LcOpSavedItem*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(issue): null;
				// The comment index and force flag go to native code unchanged; no range check on
				// the index is made here.
				global::Module1.bbw(thisHandle, issueHandle, comment_index, force_take_comment_element);
			}
			// Keeps the argument's wrapper alive until the native call has finished with its
			// handle.
			GC.KeepAlive(issue);
			GC.KeepAlive(comment_index);
			GC.KeepAlive(force_take_comment_element);
			GC.KeepAlive(this);
			GC.KeepAlive(this);
		}


		/// <summary>
		/// Clear the current issue.<br/>

		/// </summary>

		public void ClearCurrentIssue()
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this);
			unsafe {
				global::Module1.axp(GetNativePtr());
			}
			GC.KeepAlive(this);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Gets the current test.<br/>

		/// </summary>

		public Autodesk.Pelvotor.Api.Clash.ClashTest GetCurrentTest()
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
			unsafe {
				// The test returned is owned by the new wrapper and parented to this object; a
				// zero native result yields null.
				Autodesk.Pelvotor.Api.Clash.ClashTest ret = Autodesk.Pelvotor.Api.Clash.ClashTest.InternalCreator((System.IntPtr)(global::Module1.bbv(GetNativePtr())), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.Owner, this);
				GC.KeepAlive(this);
				return ret;
			}
		}


		/// <summary>
		/// Sets the current test.<br/>

		/// </summary>

		public void SetCurrentTest(Autodesk.Pelvotor.Api.Clash.ClashTest test)
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this);
			unsafe {
				global::LcClCurrentIssue* thisHandle = this.GetNativePtr();
				// Null is accepted here and forwarded as a null native test pointer; only a
				// disposed test throws.
				if ((test != null) && (test.IsDisposed == true))
					throw new System.ArgumentException("Argument 'test' has been Disposed", "test");
				global::LcOclClashTest* testHandle = (test != null)? (global::LcOclClashTest*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(test): null;
				global::Module1.bfh(thisHandle, testHandle);
			}
			GC.KeepAlive(test);
			GC.KeepAlive(this);
			GC.KeepAlive(this);
		}


		/// <summary>
		/// Clear the current test.<br/>

		/// </summary>

		public void ClearCurrentTest()
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this);
			unsafe {
				global::Module1.axq(GetNativePtr());
			}
			GC.KeepAlive(this);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Adds the notify.<br/>

		/// </summary>

		public void AddNotify(Autodesk.Pelvotor.Api.Interop.LcClCurrentIssueNotify notify)
		{
			// Notify objects are registered with the native object, so a registered notify should
			// be kept alive until removed with DelNotify.
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this);
			unsafe {
				global::LcClCurrentIssue* thisHandle = this.GetNativePtr();
				// A null notify is not rejected here and goes to native code as a null pointer.
				if ((notify != null) && (notify.IsDisposed == true))
					throw new System.ArgumentException("Argument 'notify' has been Disposed", "notify");
				global::LcClCurrentIssueNotify* notifyHandle = (notify != null)? (global::LcClCurrentIssueNotify*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(notify): null;
				global::Module1.bbu(thisHandle, notifyHandle);
			}
			GC.KeepAlive(notify);
			GC.KeepAlive(this);
			GC.KeepAlive(this);
		}


		/// <summary>
		/// Deletes the notify.<br/>

		/// </summary>

		public void DelNotify(Autodesk.Pelvotor.Api.Interop.LcClCurrentIssueNotify notify)
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this);
			unsafe {
				global::LcClCurrentIssue* thisHandle = this.GetNativePtr();
				if ((notify != null) && (notify.IsDisposed == true))
					throw new System.ArgumentException("Argument 'notify' has been Disposed", "notify");
				global::LcClCurrentIssueNotify* notifyHandle = (notify != null)? (global::LcClCurrentIssueNotify*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(notify): null;
				// Removal uses the same handle lookup as AddNotify, so the same notify wrapper
				// must be passed to undo a registration.
				global::Module1.bbt(thisHandle, notifyHandle);
			}
			GC.KeepAlive(notify);
			GC.KeepAlive(this);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Updates the GUI<br/>
		/// This can be used to update the GUI to show a link within the comment<br/>

		/// </summary>

		public void RefreshComment()
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this);
			unsafe {
				global::Module1.axr(GetNativePtr());
			}
			GC.KeepAlive(this);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Push evaluation disable, any watch request changes are ignored<br/>

		/// </summary>

		public void PushDisable()
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this);
			unsafe {
				// Pushes one level of disable; each call should be matched by one PopDisable, or
				// watch request changes stay ignored.
				global::Module1.bbs(GetNativePtr());
			}
			GC.KeepAlive(this);
			GC.KeepAlive(this);
		}


		/// <summary>
		/// Pop evaluation disable, watch request changes are acted upon again<br/>

		/// </summary>

		public void PopDisable()
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this);
			unsafe {
				// Pops one level pushed by PushDisable; calls should stay balanced with the
				// pushes.
				global::Module1.bbr(GetNativePtr());
			}
			GC.KeepAlive(this);
			GC.KeepAlive(this);
		}


		/// <summary>
		/// Check if an issue has changed.<br/>

		/// </summary>

		[return: MarshalAs(UnmanagedType.U1)]
		internal bool ValidateCurrentIssue()
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
			unsafe {
				bool ret = global::Module1.bbq(GetNativePtr());
				GC.KeepAlive(this);
				return ret;
			}
		}


		/// <summary>
		/// Check if an issue will change if it is set as the current one.<br/>

		/// </summary>

		internal ValidateIssueResult ValidateIssue(Autodesk.Pelvotor.Api.SavedItem Issue)
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
			unsafe {
				global::LcClCurrentIssue* thisHandle = this.GetNativePtr();
				if ((Issue != null) && (Issue.IsDisposed == true))
					throw new System.ArgumentException("Argument 'Issue' has been Disposed", "Issue");
				global::LcOpSavedItem* issueHandle = (Issue != null)? (global::LcOpSavedItem*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(Issue): null;
				// The native integer result is cast straight to ValidateIssueResult, so the enum
				// values must match the native codes.
				ValidateIssueResult ret = (ValidateIssueResult)global::Module1.bbp(thisHandle, issueHandle);
				GC.KeepAlive(Issue);
				GC.KeepAlive(this);
				return ret;
			}
		}


		/// <summary>
		/// Check if a test has changed.<br/>

		/// </summary>

		[return: MarshalAs(UnmanagedType.U1)]
		internal bool ValidateCurrentTest()
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
			unsafe {
				bool ret = global::Module1.bbo(GetNativePtr());
				GC.KeepAlive(this);
				return ret;
			}
		}


		/// <summary>
		/// Check if a test will change if it is set as the current one.<br/>

		/// </summary>

		[return: MarshalAs(UnmanagedType.U1)]
		internal bool ValidateTest(Autodesk.Pelvotor.Api.Clash.ClashTest Issue)
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
			unsafe {
				global::LcClCurrentIssue* thisHandle = this.GetNativePtr();
				if ((Issue != null) && (Issue.IsDisposed == true))
					throw new System.ArgumentException("Argument 'Issue' has been Disposed", "Issue");
				global::LcOclClashTest* issueHandle = (Issue != null)? (global::LcOclClashTest*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(Issue): null;
				// The parameter holds a test though it is named Issue; a null test is passed
				// through as a null pointer.
				bool ret = global::Module1.bbn(thisHandle, issueHandle);
				GC.KeepAlive(Issue);
				GC.KeepAlive(this);
				return ret;
			}
		}
	}
}
