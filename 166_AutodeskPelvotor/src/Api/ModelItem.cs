/*
 * Exposes a node of the model tree as a managed wrapper over a native model-item pointer. Tree
 * navigation properties return new collection objects seeded with this item. Hidden, required and
 * frozen state and the property categories are answered by the owning Document's State, and these
 * queries throw when the item has no document. Type tests, class names, and the model, geometry
 * and instance lookups call straight into the native object, and any item, model or geometry
 * pointer that comes back is wrapped as eEXTERNAL with this item as its source. Creation, cleanup
 * and weak-reference support follow the same ownership cases as the other handle wrappers.
 */
#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
	public partial class ModelItem : NativeHandle
	{
		/// <summary>
		/// Returns the native parent, except that inside a document a parent the document state
		/// marks as internal is reported as null. Walking up from a top-level item therefore stops
		/// without exposing internal nodes. Outside a document the parent is returned unfiltered.
		/// </summary>
		public ModelItem Parent
		{
			get
			{
				ModelItem parent = GetParent();

				// If inside a Document filter out internal items
				if (DocumentObject != null && DocumentObject.State.IsInternalItem(parent))
					return null;

				GC.KeepAlive(this);
				return parent;
			}
		}

		/// <summary>
		/// Each access checks the handle and builds a new collection over this item; the same
		/// pattern holds for every navigation property below.
		/// </summary>
		public ModelItemEnumerableCollection Children
		{
			get
			{
				RuntimeChecks(true);
				return new ModelItemChildCollection(this);
			}
		}
		public ModelItemEnumerableCollection DescendantsAndSelf
		{
			get
			{
				RuntimeChecks(true);
				return new ModelItemDescendantsAndSelfCollection(this);
			}
		}

		public ModelItemEnumerableCollection Descendants
		{
			get
			{
				RuntimeChecks(true);
				return new ModelItemDescendantsCollection(this);
			}
		}

		public ModelItemEnumerableCollection AncestorsAndSelf
		{
			get
			{
				RuntimeChecks(true);
				return new ModelItemAncestorsAndSelfCollection(this);
			}
		}
		public ModelItemEnumerableCollection Ancestors
		{
			get
			{
				RuntimeChecks(true);
				return new ModelItemAncestorsCollection(this);
			}
		}

		public ModelItemEnumerableCollection Self
		{
			get
			{
				RuntimeChecks(true);
				return new ModelItemSelfCollection(this);
			}
		}
		public ModelItemEnumerableCollection Instances
		{
			get
			{
				RuntimeChecks(true);
				return new ModelItemInstanceCollection(this);
			}
		}

		/// <summary>
		/// Built from the document state. A detached item raises NotSupportedException here,
		/// whereas IsHidden, IsRequired and IsFrozen raise InvalidOperationException for the same
		/// condition.
		/// </summary>
		public PropertyCategoryCollection PropertyCategories
		{
			get
			{
				RuntimeChecks(true);
				if (DocumentObject == null)
				{
					throw new NotSupportedException("Only valid for ModelItem in a document");
				}
				return PropertyCategoryCollection.CreateForModelItem(DocumentObject.State, this);
			}
		}

		/// <summary>
		/// Same as PropertyCategories, but built through CreateFilteredForModelItem to give the
		/// user-filtered set.
		/// </summary>
		public PropertyCategoryCollection GetUserFilteredPropertyCategories()
		{
			RuntimeChecks(true);
			if (DocumentObject == null)
			{
				throw new NotSupportedException("Only valid for ModelItem in a document");
			}
			return PropertyCategoryCollection.CreateFilteredForModelItem(DocumentObject.State, this);
		}

		// Internal customised factory
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static ModelItem InternalCustomCreator(IntPtr handleIn, NativeHandle source)
		{
			// Wrapping as eEXTERNAL means the native item is not owned by this wrapper. A null
			// handle yields null, which the check before clearing ParentObject allows for.
			ModelItem resultWrp = InternalCreator(handleIn, NativeHandleOwnership.eEXTERNAL, source);

			// Set wrapper parent to null
			if ((object)resultWrp != null)
			{
				resultWrp.ParentObject = null;
			}
			return resultWrp;
		}

		/// <summary>
		/// Answered by the document state's hide-render override for this item, not by the native
		/// object.
		/// </summary>
		public unsafe bool IsHidden
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				RuntimeChecks(true);
				Document m_document = this.DocumentObject;
				if (m_document == null)
				{
					throw new InvalidOperationException("Only valid for ModelItem in a document");
				}

				GetNativePtr();
				return m_document.State.IsOverrideHideRender(this);
			}
		}

		/// <summary>
		/// Answered by the document state's force-render override for this item.
		/// </summary>
		public unsafe bool IsRequired
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				RuntimeChecks(true);
				Document m_document = this.DocumentObject;
				if (m_document == null)
				{
					throw new InvalidOperationException("Only valid for ModelItem in a document");
				}

				GetNativePtr();
				return m_document.State.IsOverrideForceRender(this);
			}
		}

		/// <summary>
		/// Answered by the document state's ignore-pick override for this item.
		/// </summary>
		public unsafe bool IsFrozen
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				RuntimeChecks(true);
				Document m_document = this.DocumentObject;
				if (m_document == null)
				{
					throw new InvalidOperationException("Only valid for ModelItem in a document");
				}

				GetNativePtr();
				return m_document.State.IsOverrideIgnorePick(this);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
		{
			// A queued cleanup of an eEXTERNAL item is rejected; a direct one clears only the
			// handle, since no branch below acts on that ownership.
			if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
			{
				throw new InvalidOperationException("Internal error: !Api::ModelItem should be supressed for eEXTERNAL");
			}

			LcOaModelItem* thisObj = (LcOaModelItem*)NativeHandleImpl.GetHandle(this).ToPointer();
			GC.KeepAlive(this);

			if (thisObj != null)
			{
				NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
				// For owned or ref-counted items only the queued path calls the native Release;
				// the direct path reads the handle and calls nothing else.
				if ((ownership == NativeHandleOwnership.eWRAPPER) || (ownership == NativeHandleOwnership.eREF_COUNTED))
				{
					if (queue)
					{
						thisObj = (LcOaModelItem*)NativeHandleImpl.GetHandle(this).ToPointer();
						GC.KeepAlive(this);
						LcOaModelItem.Release(thisObj);
					}
					else
					{
						NativeHandleImpl.GetHandle(this);
						GC.KeepAlive(this);
					}
				}
				else if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
				{
					if (queue)
					{
						// For a weak reference, the stored handle is cleared before it is
						// released, so later reads from this wrapper cannot see a released handle.
						LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
						if (null != weakRef)
						{
							NativeHandleImpl.SetWeakRef(this, null);
							LcUWeakReferenceHandle.Release(weakRef);
						}
					}
					else
					{
						NativeHandleImpl.CleanupAnyWeakRef(this);
					}
				}
			}

			// Clearing the handle leaves later GetHandle reads on this wrapper with a null
			// pointer.
			NativeHandleImpl.SetHandle(this, IntPtr.Zero);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Overrides the base hook to return a native weak reference to this item. It is of the
		/// same handle type that InternalCleanup releases for eWEAK_REFERENCE ownership.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override unsafe void* InternalWR()
		{
			LcUWeakReferenceHandle* ret = LcOaModelItem.GetWeakReference(GetNativePtr());
			GC.KeepAlive(this);
			return ret;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected ModelItem(ref NativeHandleInit init) : base(ref init) {}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			ModelItem wrapper = new ModelItem(ref reserved);
			NativeHandleImpl.GetOwnership(wrapper); //sync ownership, may force the transfer
			return wrapper;
		}

		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				// Unlike the interop wrappers, which always report writable, read-only status here
				// depends on the recorded ownership.
				return InternalIsReadOnlyByOwnership();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static unsafe ModelItem InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			LcOaModelItem* handleObj = (LcOaModelItem*)handleIn.ToPointer();
			// A null native pointer gives a null wrapper, so the callers that wrap lookup results,
			// such as FindFirstObjectAncestor and GetFirstInstance, return null when nothing is
			// found.
			if (handleObj == null)
				return null;

			NativeHandleInit init;
			init.NativePtr = handleObj;
			init.Ownership = ownership;
			init.Source = parent;
			ModelItem wrapperObj = new ModelItem(ref init);
			NativeHandleImpl.GetOwnership(wrapperObj); //sync ownership, may force the transfer
			return wrapperObj;
		}

		internal unsafe LcOaModelItem* GetNativePtr()
		{
			LcOaModelItem* retVal = (LcOaModelItem*)NativeHandleImpl.GetHandle(this).ToPointer();
			GC.KeepAlive(this);
			return retVal;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsSameInstance(ModelItem item)
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			LcOaModelItem* thisObj = (LcOaModelItem*)NativeHandleImpl.GetHandle(this).ToPointer();
			GC.KeepAlive(this);

			if ((NativeHandle)null == (NativeHandle)item)
			{
				throw new ArgumentNullException("item", "Argument 'item' is null");
			}
			if ((object)item != null && item.IsDisposed)
			{
				throw new ArgumentException("Argument 'item' has been Disposed", "item");
			}
			bool retVal;
			LcOaModelItem* param_item = (LcOaModelItem*)NativeHandleImpl.GetHandle(item).ToPointer();
			retVal = LcOaModelItem.IsSameInstance(thisObj, param_item);
			GC.KeepAlive(item);

			GC.KeepAlive(this);
			return retVal;
		}

		public int InstanceHashCode
		{
			get
			{
				return GetInstanceHashCode();
			}
		}

		public Guid InstanceGuid
		{
			get
			{
				return GetInstanceGuid();
			}
		}
		/// <summary>
		/// Each of the four type tests runs RuntimeChecks and queries the native object on every
		/// access; no result is cached.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		private unsafe bool GetIsComposite()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			LcOaModelItem* thisObj = (LcOaModelItem*)NativeHandleImpl.GetHandle(this).ToPointer();
			GC.KeepAlive(this);

			bool retVal = thisObj->IsComposite();

			GC.KeepAlive(this);
			return retVal;
		}
		public bool IsComposite
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return GetIsComposite();
			}
		}
		[return: MarshalAs(UnmanagedType.U1)]
		private unsafe bool GetIsInsert()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			LcOaModelItem* thisObj = (LcOaModelItem*)NativeHandleImpl.GetHandle(this).ToPointer();
			GC.KeepAlive(this);

			bool retVal = thisObj->IsInsert();

			GC.KeepAlive(this);
			return retVal;
		}
		public bool IsInsert
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return GetIsInsert();
			}
		}
		[return: MarshalAs(UnmanagedType.U1)]
		private unsafe bool GetIsLayer()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			LcOaModelItem* thisObj = (LcOaModelItem*)NativeHandleImpl.GetHandle(this).ToPointer();
			GC.KeepAlive(this);

			bool retVal = thisObj->IsLayer();

			GC.KeepAlive(this);
			return retVal;
		}
		public bool IsLayer
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return GetIsLayer();
			}
		}
		[return: MarshalAs(UnmanagedType.U1)]
		private unsafe bool GetIsCollection()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			LcOaModelItem* thisObj = (LcOaModelItem*)NativeHandleImpl.GetHandle(this).ToPointer();
			GC.KeepAlive(this);

			bool retVal = thisObj->IsCollection();

			GC.KeepAlive(this);
			return retVal;
		}
		public bool IsCollection
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return GetIsCollection();
			}
		}
		/// <summary>
		/// The native search result is wrapped as eEXTERNAL under this item.
		/// </summary>
		public unsafe ModelItem FindFirstObjectAncestor()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			LcOaModelItem* thisObj = (LcOaModelItem*)NativeHandleImpl.GetHandle(this).ToPointer();
			GC.KeepAlive(this);

			LcOaModelItem* objRet = thisObj->FindFirstObjectAncestor();
			return ModelItem.InternalCreator((IntPtr)objRet, NativeHandleOwnership.eEXTERNAL, this);
		}
		public bool HasModel
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return GetHasModel();
			}
		}

		public Model Model
		{
			get
			{
				return GetModel();
			}
		}
		/// <summary>
		/// Calls the native GetModelNoGeometry variant and wraps its result as eEXTERNAL with this
		/// item as the source.
		/// </summary>
		private unsafe Model GetModel()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			LcOaModelItem* thisObj = (LcOaModelItem*)NativeHandleImpl.GetHandle(this).ToPointer();
			GC.KeepAlive(this);

			LcOaModel* objRet = thisObj->GetModelNoGeometry();
			return Autodesk.Pelvotor.Api.Model.InternalCreator((IntPtr)objRet, NativeHandleOwnership.eEXTERNAL, this);
		}

		public bool HasGeometry
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return GetHasGeometry();
			}
		}

		/// <summary>
		/// The native geometry is wrapped as eEXTERNAL with this item as its source, so this
		/// wrapper does not take ownership of it.
		/// </summary>
		private unsafe ModelGeometry GetGeometry()
		{
			NativeHandleImpl.RuntimeChecks(this, true);

			LcOaModelItem* thisObj = (LcOaModelItem*)NativeHandleImpl.GetHandle(this).ToPointer();
			GC.KeepAlive(this);

			LcOaModelGeometry* objRet = thisObj->GetGeometry();
			return ModelGeometry.InternalCreator((IntPtr)objRet, NativeHandleOwnership.eEXTERNAL, this);
		}
		public ModelGeometry Geometry
		{
			get
			{
				return GetGeometry();
			}
		}

		public Transform3D Transform
		{
			get
			{
				return GetTransform();
			}
		}

		public string DisplayName
		{
			get
			{
				return GetUserNameW();
			}
		}

		/// <summary>
		/// The native class name is decoded with MarshalFromUtf8, while ClassDisplayName builds its
		/// string directly from a native character pointer.
		/// </summary>
		private unsafe string GetClassNameA()
		{
			NativeHandleImpl.RuntimeChecks(this, true);

			LcOaModelItem* thisObj = (LcOaModelItem*)NativeHandleImpl.GetHandle(this).ToPointer();
			GC.KeepAlive(this);

			string retVal = NativeHandleImpl.MarshalFromUtf8(thisObj->GetClassNameA());
			GC.KeepAlive(this);
			return retVal;
		}

		public string ClassName
		{
			get
			{
				return GetClassNameA();
			}
		}
		private unsafe string GetClassUserName()
		{
			NativeHandleImpl.RuntimeChecks(this, true);

			LcOaModelItem* thisObj = (LcOaModelItem*)NativeHandleImpl.GetHandle(this).ToPointer();
			GC.KeepAlive(this);

			// new string over a native char pointer reads up to the first null character, so the
			// native class user name must be null-terminated.
			string retVal = new string(thisObj->GetClassUserName());
			GC.KeepAlive(this);
			return retVal;
		}

		public string ClassDisplayName
		{
			get
			{
				return GetClassUserName();
			}
		}

		/// <summary>
		/// Internal helper that wraps the native first instance as eEXTERNAL; it returns null when
		/// the native pointer is null.
		/// </summary>
		internal unsafe ModelItem GetFirstInstance()
		{
			NativeHandleImpl.RuntimeChecks(this, true);

			LcOaModelItem* thisObj = (LcOaModelItem*)NativeHandleImpl.GetHandle(this).ToPointer();
			GC.KeepAlive(this);

			LcOaModelItem* objRet = thisObj->GetFirstInstance();
			return ModelItem.InternalCreator((IntPtr)objRet, NativeHandleOwnership.eEXTERNAL, this);
		}
	}
}
