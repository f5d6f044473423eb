/*
 * Represents a saved item reference as a managed wrapper over a native LcOpElementItemPath and
 * gives it text, hash and equality behaviour. The text joins the element string and the path, with
 * the path's newlines turned into backslashes. The hash code is the hash of that text, and
 * equality ends in a native path comparison. For an externally owned path, InternalFactory first
 * copies it into memory the wrapper owns, so InternalCleanup can later delete or queue that copy.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api.Interop;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Autodesk.Pelvotor.Api
{
	/// <summary>
	/// Reference to a saved item by its path.
	/// </summary>
	public partial class SavedItemReference : NativeHandle
	{
		/// <summary>
		/// Returns a string made of the element and the display path
		/// of the saved item reference.
		/// </summary>
		/// <returns>String format of SavedItemReference path</returns>
		public override string ToString()
		{
			if (IsDisposed)
			{
				return "Disposed";
			}
			else
			{
				// For element "E" and path "a\nb" the result is "E:a\b".
				string result = GetElement() + ":" + DisplayString;
				GC.KeepAlive(this);
				return result;
			}
		}

		/// <summary>
		/// Returns the hash code for this object.
		/// </summary>
		/// <returns>int representing the hashcode</returns>
		public override int GetHashCode()
		{
			if (IsDisposed)
			{
				// Disposed wrappers all hash to 0. Live ones hash their ToString text, so two
				// wrappers with the same element and display path share a hash.
				return 0;
			}

			int result = ToString().GetHashCode();
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Path of the saved item reference for display, with its '\n' delimiters replaced by '\'.
		/// </summary>
		public string DisplayString
		{
			get
			{
				if (IsDisposed)
				{
					return "Disposed";
				}
				// Only the newline delimiters change, so a path without any is returned exactly as
				// GetPath gives it.
				string result = GetPath().Replace("\n", "\\"); ;
				GC.KeepAlive(this);
				return result;
			}
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
		{
			if (queue)
			{
				if (NativeHandleOwnership.eEXTERNAL == (NativeHandleImpl.GetOwnership(this)))
				{
					throw new InvalidOperationException("Internal error: !Api::SavedItemReference should be supressed for eEXTERNAL");
				}
			}

			LcOpElementItemPath* p = (LcOpElementItemPath*)(((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer());
			GC.KeepAlive(this);
			if (null != p)
			{
				NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
				// Owned or ref-counted paths are deleted on Dispose and queued from the finalizer,
				// and weak references are detached before being queued.
				if (ownership == NativeHandleOwnership.eWRAPPER ||
					ownership == NativeHandleOwnership.eREF_COUNTED)
				{
					// C++ object is ref-counted
					if (queue)
					{
						NativeMethods.QueueReleaseElementItemPath(p);
					}
					else
					{
						NativeMethods.DeleteElementItemPath(p, 1u);
					}
				}
				else if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
				{
					if (queue)
					{
						// C# finalizer - so have to go into the deferred cleanup queue
						LcUWeakReferenceHandle* weakref = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
						if (null != weakref)
						{
							NativeHandleImpl.SetWeakRef(this, 0);
							NativeMethods.QueueWeakReferenceCleanup(weakref);
						}
					}
					else
					{
						// called from C# Dispose()
						NativeHandleImpl.CleanupAnyWeakRef(this);
					}
				}
			}
			NativeHandleImpl.SetHandle(this, IntPtr.Zero);
			GC.KeepAlive(this);
		}

		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected SavedItemReference(ref NativeHandleInit init)
			: base(ref init)
		{
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static new unsafe NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			// An externally owned path is not wrapped as is: a 16-byte block is allocated and the
			// native copy constructor fills it from the given path, so the wrapper owns its own
			// copy.
			if (NativeHandleOwnership.eEXTERNAL == reserved.Ownership)
			{
				LcOpElementItemPath* memory = (LcOpElementItemPath*)NativeMethods.Allocate(16ul);
				LcOpElementItemPath* copy = null;
				bool constructed = false;
				try
				{
					if (null != memory)
					{
						copy = NativeMethods.CopyConstructElementItemPath(memory, (LcOpElementItemPath*)reserved.NativePtr);
					}
					constructed = true;
				}
				finally
				{
					// The flag is set only after the copy call returns, so the block is freed only
					// if the copy constructor throws. A null allocation skips the copy and leaves
					// the pointer null.
					if (!constructed)
					{
						NativeMethods.Free(memory, 16ul);
					}
				}
				reserved.NativePtr = copy;
				// Marking the copy eWRAPPER sends it through the delete-or-queue branch of
				// InternalCleanup and keeps the finalizer's eEXTERNAL check from throwing for it.
				reserved.Ownership = NativeHandleOwnership.eWRAPPER;
			}
			SavedItemReference result = new SavedItemReference(ref reserved);
			NativeHandleImpl.GetOwnership(result);
			return result;
		}

		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				// Unlike the interop wrappers, this type reports itself read-only.
				return true;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public static unsafe new SavedItemReference InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			LcOpElementItemPath* p = (LcOpElementItemPath*)(handleIn.ToPointer());

			if (null == p)
			{
				return null;
			}

			NativeHandleInit init;
			init.NativePtr = p;
			init.Ownership = ownership;
			init.Source = parent;
			// Going through InternalFactory rather than the constructor means an eEXTERNAL pointer
			// passed here is copied before it is wrapped.
			return (SavedItemReference)InternalFactory(ref init);
		}

	[return: MarshalAs(UnmanagedType.U1)]
		public override unsafe bool Equals(object obj)
		{
			if (null == obj)
			{
				return false;
			}
			SavedItemReference other = obj as SavedItemReference;
			if ((object)other == null)
			{
				return false;
			}
			// A disposed wrapper is unequal to everything, itself included, because this check
			// comes before the reference test.
			if (IsDisposed)
			{
				return false;
			}
			if (other.IsDisposed)
			{
				GC.KeepAlive(this);
				return false;
			}
			if (object.ReferenceEquals(this, other))
			{
				return true;
			}
			LcOpElementItemPath* l = (LcOpElementItemPath*)(((IntPtr)NativeHandleImpl.GetHandle(other)).ToPointer());
			// Two wrappers over the same native path are equal without a native call; otherwise
			// the native comparison decides.
			if (GetNativePtr() == l)
			{
				return true;
			}
			bool result = NativeMethods.ElementItemPathEquals(GetNativePtr(), l);
			GC.KeepAlive(this);
			return result;
		}

		internal unsafe LcOpElementItemPath* GetNativePtr()
		{
			void* p = ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
			GC.KeepAlive(this);
			return (LcOpElementItemPath*)p;

		}

		/// <summary>
		/// True if no item in path.
		/// </summary>
		public bool IsNull
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return IsNullImpl();
			}
		}

		/// <summary>
		/// Returns the path of the saved item reference.
		/// </summary>
		public string SavedItemId
		{
			get
			{
				return GetPath();
			}
		}

		private unsafe string GetElement()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			void* p = ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
			GC.KeepAlive(this);
			// The element string comes from the first 64-bit field of the native path, converted
			// as the address of an ASCII string.
			string result = NativeHandleImpl.MarshalFromAscii(*((long*)p));
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Returns the element string of the saved item reference.
		/// </summary>
		public string DocumentPartId
		{
			get
			{
				return GetElement();
			}
		}
	}
}
