using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;

#pragma warning disable 1591
namespace Autodesk.Pelvotor.Api.Interop
{
	public  class LcOpStandardElements : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void InternalCleanup(bool queue)
		{
			if (queue && NativeHandleOwnership.eEXTERNAL == Ownership)
			{
				throw new System.InvalidOperationException("Internal error: !Api::Interop::LcOpStandardElements should be supressed for eEXTERNAL");
			}
		
			unsafe
			{			
				if(null != (void*)(IntPtr)Handle)
				{
					switch(Ownership)
					{

			        case NativeHandleOwnership.eOWN:
						// Owned elements are handed back to native code as its own reference when
						// queued, or deleted outright on direct cleanup.
						if (queue)
						    module1.LcOpStandardElements_MakeOwnRef((global::LcOpStandardElements*)(void*)(IntPtr)Handle);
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
			        // eUNKNOWN follows the same path as eOWN.
			        case NativeHandleOwnership.eUNKNOWN:
						// Justification: The lifetime of representations with ownership eUNKNOWN should in principle
						//   be managed by the Pelvotor API. There are, however, cases for which GC takes also place
						//   (which seems to depend on the usage of the Api). Therefore, we apply here a heuristic only.
						if (queue)
						    module1.LcOpStandardElements_MakeOwnRef((global::LcOpStandardElements*)(void*)(IntPtr)Handle);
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
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpStandardElements(ref NativeHandleInit init) : base(ref init)
		{
		}

		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			return new LcOpStandardElements(ref reserved);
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
		static LcOpStandardElements 
		InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent) 
		{
			unsafe 
			{
				global::LcOpStandardElements* p = (global::LcOpStandardElements *)handleIn.ToPointer();
				if(null == p) return null;
				NativeHandleInit init;
				init.NativePtr = (void*) p;
				init.Ownership = ownership;
				init.Source = parent;
				return new LcOpStandardElements(ref init);
			}
		}   
   
		internal unsafe
		global::LcOpStandardElements*
		GetNativePtr()
		{
			return (global::LcOpStandardElements*)(void*)(IntPtr) Handle;
		}
		/// <summary>
		/// Initialise the library
		/// Call only from Application.Main
		/// </summary>
		public 
		static 
		unsafe
		void
		Initialise() 
		{
			// Static native initialisation; it must run before any instance of this type is used.
			module1.LcOpStandardElements___SWIG_0_Initialise();
		} //Initialise 

		/// <summary>
		/// Terminate the library    
		/// Call only from Application.Main
		/// Note LcOpStandardElements cannot (should not) be instantiated before this call
		/// </summary>
		public 
		static 
		unsafe
		void
		Terminate() 
		{
			// Ends the native library; wrappers still alive afterwards point into terminated
			// state.
			module1.LcOpStandardElements___SWIG_1_Terminate();
		} //Terminate 

		/// <summary>
		/// Has the library been initialised correctly? 
		/// Call only from Application.Main
		/// </summary>
		public 
		static 
		unsafe
		bool
		IsInitialised() 
		{
			// A nonzero native result means initialised.
			return (module1.LcOpStandardElements___SWIG_2_IsInitialised() == 0) ? false : true;
		} //IsInitialised 
	}
}
#pragma warning restore 1591
