using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;

#pragma warning disable 1591
namespace Autodesk.Pelvotor.Api.Interop
{
	public  class LcOwSpeedProps : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void InternalCleanup(bool queue)
		{
			if (queue && NativeHandleOwnership.eEXTERNAL == Ownership)
			{
				throw new System.InvalidOperationException("Internal error: !Api::Interop::LcOwSpeedProps should be supressed for eEXTERNAL");
			}
		
			unsafe
			{			
				if(null != (void*)(IntPtr)Handle)
				{
					switch(Ownership)
					{

			        case NativeHandleOwnership.eOWN:
						// Queued cleanup converts the object into a native-owned reference instead
						// of deleting it from this side.
						if (queue)
						    module1.LcOwSpeedProps_MakeOwnRef((global::LcOwSpeedProps*)(void*)(IntPtr)Handle);
						else
						    module1.delete((void *)(IntPtr)Handle);
						break;
			        case NativeHandleOwnership.eWEAK_REFERENCE:
						if (queue)
						{
							LcUWeakReferenceHandle* handle = (LcUWeakReferenceHandle*)WeakRef;
							if (null != handle)
						    {
								WeakRef = null; module1.InternalDeleteWeakRefHandle(handle);
						    }
						}
						else CleanupAnyWeakRef();
						break;
			        case NativeHandleOwnership.eUNKNOWN:
						// Justification: The lifetime of representations with ownership eUNKNOWN should in principle
						//   be managed by the Pelvotor API. There are, however, cases for which GC takes also place
						//   (which seems to depend on the usage of the Api). Therefore, we apply here a heuristic only.
						if (queue)
						    module1.LcOwSpeedProps_MakeOwnRef((global::LcOwSpeedProps*)(void*)(IntPtr)Handle);
						else
						    module1.delete((void *)(IntPtr)Handle);
						break;
			        case NativeHandleOwnership.eEXTERNAL:
					default:
				        // Supressed for performance
				        break;
				    } // switch(Ownership)
  			    }
  			    // Set invariant
  			    Handle = (IntPtr) 0;
			} // unsafe
		}  //InternalCleanup
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected LcOwSpeedProps(ref NativeHandleInit init) : base(ref init)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			return new LcOwSpeedProps(ref reserved);
		}
        /// <summary>
        /// Indicates if the instance is "read-only" 
        /// Attempts to "write" to a read-only instance result in System.InvalidOperationException
        /// </summary>
        public override bool IsReadOnly
        {

            get
            {
                return false;
            }
        }
		/// <summary>
		/// Create a representation handle around an existing unmanaged object
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public 
		static LcOwSpeedProps 
		InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent) 
		{
			unsafe 
			{
				global::LcOwSpeedProps* p = (global::LcOwSpeedProps *)handleIn.ToPointer();
				// A null pointer returns a null wrapper.
				if(null == p) return null;
				NativeHandleInit init;
				init.NativePtr = (void*) p;
				init.Ownership = ownership;
				init.Source = parent;
				return new LcOwSpeedProps(ref init);
			}
		}   
   
		internal unsafe
		global::LcOwSpeedProps*
		GetNativePtr()
		{
			return (global::LcOwSpeedProps*)(void*)(IntPtr) Handle;
		}
	}
}
#pragma warning restore 1591
