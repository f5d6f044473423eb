namespace Autodesk.Pelvotor.Internal.ApiImplementation {
					using System.Runtime.InteropServices;

					public partial class NativeHandleImpl {
						public static void RuntimeChecks (Autodesk.Pelvotor.Api.NativeHandle obj, [MarshalAs (UnmanagedType.U1)] bool check_read) {
							obj.RuntimeChecks (check_read);
						}
						public static System.IntPtr GetHandle (Autodesk.Pelvotor.Api.NativeHandle obj) {
							return obj.Handle;
						}
						public static void SetHandle (Autodesk.Pelvotor.Api.NativeHandle obj, System.IntPtr val) {
							obj.Handle = val;
						}
						public static NativeHandleOwnership GetOwnership (Autodesk.Pelvotor.Api.NativeHandle obj) {
							return obj.Ownership;
						}
						public unsafe static void SetWeakRef (Autodesk.Pelvotor.Api.NativeHandle obj, void* val) {
							obj.WeakRef = val;
						}
						public unsafe static void* GetWeakRef (Autodesk.Pelvotor.Api.NativeHandle obj) {
							return obj.WeakRef;
						}
						[return: MarshalAs (UnmanagedType.U1)]
						public static bool CleanupAnyWeakRef (Autodesk.Pelvotor.Api.NativeHandle obj) {
							return obj.CleanupAnyWeakRef ();
						}
						public static void CheckOwnership (Autodesk.Pelvotor.Api.NativeHandle obj) {
							Autodesk.Pelvotor.Api.NativeHandle.CheckOwnership (obj);
						}
						public static void ReleaseOwnership (Autodesk.Pelvotor.Api.NativeHandle obj) {
							Autodesk.Pelvotor.Api.NativeHandle.ReleaseOwnership (obj);
						}
						[return: MarshalAs (UnmanagedType.U1)]
						public static bool CanSafeTransferOwnershipFrom ([In] Autodesk.Pelvotor.Api.NativeHandle from) {
							return Autodesk.Pelvotor.Api.NativeHandle.CanSafeTransferOwnershipFrom (from);
						}
						[return: MarshalAs (UnmanagedType.U1)]
						public static bool CanSafeTransferOwnershipTo ([In] Autodesk.Pelvotor.Api.NativeHandle to) {
							return Autodesk.Pelvotor.Api.NativeHandle.CanSafeTransferOwnershipTo (to);
						}
						[return: MarshalAs (UnmanagedType.U1)]
						public static bool SafeTransferOwnership ([In, Out] Autodesk.Pelvotor.Api.NativeHandle to, [In, Out] Autodesk.Pelvotor.Api.NativeHandle from) {
							return Autodesk.Pelvotor.Api.NativeHandle.SafeTransferOwnership (to, from);
						}
						public static void SetDocumentObject (Autodesk.Pelvotor.Api.NativeHandle obj, Autodesk.Pelvotor.Api.Document val) {
							obj.DocumentObject = val;
						}
						public static Autodesk.Pelvotor.Api.Document GetDocumentObject (Autodesk.Pelvotor.Api.NativeHandle obj) {
							return obj.DocumentObject;
						}
						public static void SetParentObject (Autodesk.Pelvotor.Api.NativeHandle obj, Autodesk.Pelvotor.Api.NativeHandle val) {
							obj.ParentObject = val;
						}
						public static Autodesk.Pelvotor.Api.NativeHandle GetParentObject (Autodesk.Pelvotor.Api.NativeHandle obj) {
							return obj.ParentObject;
						}
						[return: MarshalAs (UnmanagedType.U1)]
						public static bool InitDocumentObject (Autodesk.Pelvotor.Api.NativeHandle that, Autodesk.Pelvotor.Api.NativeHandle source) {
							if ((object)source != null) {
								 if (source.DocumentObject != null) {
									if (that.DocumentObject != null) {
										// Compared as references, so an existing document is never
										// replaced, only matched.
										return ((object)that.DocumentObject == (object)source.DocumentObject);
									} else {
										if ((object)that.ParentObject != null) {
											// A failed parent link stops here, before 'that' is
											// assigned, so a conflict leaves this object's
											// document unset.
											if (!InitDocumentObject (that.ParentObject, source)) {
												return false;
											}
										}
										that.DocumentObject = source.DocumentObject;
									}
								}
							}

							return true;
						}
						/// <summary>
						/// Ticks always leave as UTC when Kind is Local; Utc and Unspecified values
						/// pass through unchanged, so an Unspecified time is taken to be UTC
						/// already. Example: 10:00 Local at UTC+2 yields the ticks of 08:00.
						/// </summary>
						public static long MarshalToDateTimeTicks (System.DateTime dt) {
							return (dt.Kind == System.DateTimeKind.Local ? dt.ToUniversalTime ().Ticks : dt.Ticks);
						}
					}
#pragma warning restore 1591
}
namespace Autodesk.Pelvotor.Api.Interop {
					using System.Runtime.InteropServices;
					using System.Diagnostics.CodeAnalysis;
					using System.ComponentModel;
					using System;
					using Autodesk.Pelvotor.Internal.ApiImplementation;

					public class LcUSysError : Autodesk.Pelvotor.Api.NativeHandle {
						[EditorBrowsable (EditorBrowsableState.Never)]
						protected override void InternalCleanup (
							[MarshalAs (UnmanagedType.U1)] bool queue) {
							unsafe {
								// Throws before any native state is touched, leaving the handle
								// intact.
								if (queue && (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership (this))) {
									throw new System.InvalidOperationException ("Internal error: !Api::Interop::LcUSysError should be supressed for eEXTERNAL");
								}

								global::LcUSysError* nPtr = (global::LcUSysError*)NativeHandleImpl.GetHandle (this);
								// Keeps the wrapper alive until the handle has been read, so
								// finalisation cannot run in the middle of cleanup.
								System.GC.KeepAlive (this);
								if (nPtr != null) {
									NativeHandleOwnership o = NativeHandleImpl.GetOwnership (this);
									// Only wrapper-owned and ref-counted handles free the native
									// object; an external handle is left alone and only the
									// pointer is cleared below.
									if (o == NativeHandleOwnership.eWRAPPER || o == NativeHandleOwnership.eREF_COUNTED) {
										if (queue) {
											global::LcUSysError.Delete (nPtr);
										} else {
											global::LcUSysError.delete (nPtr);
										}
									} else if (o == NativeHandleOwnership.eWEAK_REFERENCE) {
										if (queue) {
											global::LcUWeakReferenceHandle* wr = (global::LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef (this);
											if (wr != null) {
												// The stored weak reference is cleared before it is
												// deleted, so a repeated cleanup finds null and does
												// not delete it twice.
												NativeHandleImpl.SetWeakRef (this, (global::LcUWeakReferenceHandle*)0);
												global::LcUWeakReferenceHandle.Delete (wr);
											}
										} else {
											NativeHandleImpl.CleanupAnyWeakRef (this);
										}
									}
								}
								// The handle is always reset to null, whatever the ownership, so
								// later use sees a released object.
								nPtr = null;
								NativeHandleImpl.SetHandle (this, (System.IntPtr)nPtr);
								System.GC.KeepAlive (this);
							}
						}

						[EditorBrowsable (EditorBrowsableState.Never)]

						[SuppressMessage (category: "Microsoft.Design", checkId: "CA1045:DoNotPassTypesByReference")]
						protected LcUSysError (ref NativeHandleInit init)
							: base (ref init) {
						}
						[EditorBrowsable (EditorBrowsableState.Never)]

						[SuppressMessage (category: "Microsoft.Design", checkId: "CA1045:DoNotPassTypesByReference")]
						public static NativeHandle InternalFactory (ref NativeHandleInit reserved) {
							LcUSysError retval = new LcUSysError (ref reserved);
							// The ownership is read and the result discarded.
							NativeHandleImpl.GetOwnership (retval);
							return retval;
						}

						public override bool IsReadOnly {
							[return: MarshalAs (UnmanagedType.U1)]
							get {
								return false;
							}
						}
						[EditorBrowsable (EditorBrowsableState.Never)]
						public static unsafe LcUSysError InternalCreator (IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent) {
							global::LcUSysError* nativePtr = (global::LcUSysError*)handleIn.ToPointer ();
							if (nativePtr == null) {
								return null;
							}
							NativeHandleInit init;
							init.NativePtr = nativePtr;
							init.Ownership = ownership;
							init.Source = parent;
							LcUSysError retval = new LcUSysError (ref init);
							NativeHandleImpl.GetOwnership (retval);
							return retval;
						}
						internal unsafe global::LcUSysError* GetNativePtr () {
							// Handle is copied before KeepAlive so the wrapper cannot be collected
							// between the read and the cast.
							var n = this.Handle;
							GC.KeepAlive (this);
							return (global::LcUSysError*)n;
						}

						/// <summary>
						/// <para> Initializes the API. </para>
						/// </summary>
						public static void Initialise () {
							global::LcUSysError.Initialise ();
						}

						/// <summary>
						/// <para> Clean up the API. </para>
						/// </summary>
						public static void Terminate () {
							global::LcUSysError.Terminate ();
						}

						/// <summary>
						/// <para> Determines whether the API is initialised. </para>
						/// </summary>
						///
						/// <returns>
						/// <para> true if the API is initialised. </para>
						/// </returns>
						[return: MarshalAs (UnmanagedType.U1)]
						public static bool IsInitialised () {
							return global::LcUSysError.IsInitialised ();
						}

						/// <summary>
						/// <para> Logs out all internal data and then terminates the application, returns to caller will throw an exception. </para>
						/// </summary>
						public static void Abort () {
							global::LcUSysError.Abort ();
						}

						/// <summary>
						/// <para> Logs out all internal data and then forcefully exits application with a status code. </para>
						/// </summary>
						///
						/// <param name="exit_code">
						/// <para> non-zero value. </para>
						/// </param>
						public static void ForceExit (int exit_code) {
							global::LcUSysError.ForceExit (exit_code);
						// Keeps the argument reachable across the native call; for an int this has
						// no further effect.
						GC.KeepAlive (exit_code);
						}

						/// <summary>
						/// <para> Cleanly terminates the application with a exit status code. </para>
						/// </summary>
						///
						/// <param name="exit_code">
						/// <para> non-zero value. </para>
						/// </param>
						public static void ForceCleanExit (int exit_code) {
							global::LcUSysError.ForceCleanExit (exit_code);
						GC.KeepAlive (exit_code);
						}

						/// <summary>
						/// <para> Returns the current tracing flag value. </para>
						/// </summary>
						///
						/// <returns>
						/// <para> the value. </para>
						/// <para> @note 0 indicates disabled, &gt;= 1 indicates higher levels of tracing. </para>
						/// </returns>
						public static int GetTraceFlag () {
							return global::LcUSysError.GetTraceFlag ();
						}

						/// <summary>
						/// <para> Determines whether this tracing level should be processed. </para>
						/// </summary>
						///
						/// <param name="level">
						/// <para> The level to be tested where, &gt;=1 indicates increaing levels of tracing. </para>
						/// </param>
						///
						/// <returns>
						/// <para> true if tracing should be processed at given level. </para>
						/// </returns>
						[return: MarshalAs (UnmanagedType.U1)]
						public static bool ShouldTrace (int level) {
							bool retval = global::LcUSysError.ShouldTrace (level);
							GC.KeepAlive (level);
							return retval;
						}

						/// <summary>
						/// This delegate is used by SDK users to intercept error reports.
						/// If the return value is TRUE, the error will be ignored.
						/// </summary>
						///
						/// <returns>
						/// True if error should be ignored, else false.
						/// </returns>
						[return: MarshalAs (UnmanagedType.U1)]
						public delegate bool GlobalErrorHandler(LcUSysErrorSeverity severity, LcUComponent component, int error_id, String msg);
					}
#pragma warning restore 1591
}
