/*
 * Exposes animation operations on a native LcOpAnimation pointer as managed methods, extending the
 * LcOpAnimBase wrapper. Every public method follows one pattern: NativeHandleImpl.RuntimeChecks on
 * the wrapper, a read of the native pointer, one NativeFunctions or Module1 call, and GC.KeepAlive
 * calls that keep the wrapper and its arguments reachable until that call returns. Methods that
 * only return a value pass true to RuntimeChecks. Methods that change the animation, or hand it a
 * key frame or model, pass false. Handle arguments are checked for disposal and turned into raw
 * pointers, and a null argument is passed on as a null pointer.
 */
#pragma warning disable 1591
namespace Autodesk.Pelvotor.Api.Interop
{
   using System;
   using Autodesk.Internal;
   using Autodesk.Pelvotor.Internal.ApiImplementation;
   using System.Diagnostics.CodeAnalysis;

   public partial class LcOpAnimation : LcOpAnimBase
   {
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      protected LcOpAnimation (ref NativeHandleInit init) : base (ref init)
      {
      }

      /// <summary>
      /// The new modifier hides LcOpAnimBase.InternalFactory, so a factory looked up on this type
      /// builds an LcOpAnimation wrapper instead of the base type.
      /// </summary>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
      public static new NativeHandle InternalFactory (ref NativeHandleInit reserved)
      {
         LcOpAnimation handle = new LcOpAnimation(ref reserved);
         NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(handle);
         
         return handle;
      }

   /// <summary>
   /// Overrides again with false, matching the base class.
   /// </summary>
   public override System.Boolean IsReadOnly
   { 
   get 
   {
      return false;
   }
   }

      /// <summary>
      /// Performs the same read as the base GetNativePtr, typed as LcOpAnimation*. The pointer is
      /// unprotected once returned.
      /// </summary>
      internal unsafe global::LcOpAnimation* GetNativePtr()
      {
         global::LcOpAnimation* nativePtr = (global::LcOpAnimation*)NativeHandleImpl.GetHandle(this);
         System.GC.KeepAlive(this);
         return nativePtr;
      }

   /// <summary>
   /// Passes t unchanged to NativeFunctions.uco. No range check is made on the managed side, so any
   /// double, including a negative value or NaN, reaches native code.
   /// </summary>
   public unsafe void SetCurrentTime (System.Double t)
   {
      // Passes false here, as every mutating method in this class does; the value-returning
      // methods pass true.
      NativeHandleImpl.RuntimeChecks(this, false);   
      {
         global::LcOpAnimation* nativePtr = (global::LcOpAnimation*)NativeHandleImpl.GetHandle(this);
         System.GC.KeepAlive(this);
         NativeFunctions.uco(nativePtr, t);
         System.GC.KeepAlive(t);
         	
         System.GC.KeepAlive(this);
      }
   }

   /// <summary>
   /// Each call goes to NativeFunctions.ucn; no value is cached or converted on the managed side.
   /// </summary>
   public unsafe System.Double GetCurrentPosition ()
   {
      NativeHandleImpl.RuntimeChecks(this, true);   
      global::LcOpAnimation* nativePtr = (global::LcOpAnimation*)NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      System.Double result = NativeFunctions.ucn(nativePtr);
      System.GC.KeepAlive(this);

      return result;      
   }

   /// <summary>
   /// The counterpart of GetCurrentPosition. The value goes straight to NativeFunctions.ucm without
   /// clamping.
   /// </summary>
   public unsafe void SetCurrentPosition (System.Double t)
   {
      NativeHandleImpl.RuntimeChecks(this, false);   
      {
         global::LcOpAnimation* nativePtr = (global::LcOpAnimation*)NativeHandleImpl.GetHandle(this);
         System.GC.KeepAlive(this);
         NativeFunctions.ucm(nativePtr, t);
         System.GC.KeepAlive(t);
         	
         System.GC.KeepAlive(this);
      }
   }

   /// <summary>
   /// Returns the Int32 from NativeFunctions.ucl unchanged. It is not checked against
   /// GetNumKeyFrames here.
   /// </summary>
   public unsafe System.Int32 GetNextKeyFrame ()
   {
      NativeHandleImpl.RuntimeChecks(this, true);   
      global::LcOpAnimation* nativePtr = (global::LcOpAnimation*)NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      System.Int32 result = NativeFunctions.ucl(nativePtr);
      System.GC.KeepAlive(this);

      return result;      
   }

   /// <summary>
   /// Reads the end time from NativeFunctions.uck on every call; it is not stored on the wrapper.
   /// </summary>
   public unsafe System.Double GetEndTime ()
   {
      NativeHandleImpl.RuntimeChecks(this, true);   
      global::LcOpAnimation* nativePtr = (global::LcOpAnimation*)NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      System.Double result = NativeFunctions.uck(nativePtr);
      System.GC.KeepAlive(this);

      return result;      
   }

   /// <summary>
   /// t is forwarded unchanged to NativeFunctions.ucj.
   /// </summary>
   public unsafe void SetTargetPosition (System.Double t)
   {
      NativeHandleImpl.RuntimeChecks(this, false);   
      {
         global::LcOpAnimation* nativePtr = (global::LcOpAnimation*)NativeHandleImpl.GetHandle(this);
         System.GC.KeepAlive(this);
         NativeFunctions.ucj(nativePtr, t);
         System.GC.KeepAlive(t);
         	
         System.GC.KeepAlive(this);
      }
   }

   /// <summary>
   /// Delegates to the same native call with -1.0 as the old duration. For example,
   /// AdjustDuration(5.0) reaches NativeFunctions.uci exactly as AdjustDuration(5.0, -1.0) would.
   /// </summary>
   public unsafe void AdjustDuration (System.Double new_duration)
   {
      NativeHandleImpl.RuntimeChecks(this, false);   
      {
         global::LcOpAnimation* nativePtr = (global::LcOpAnimation*)NativeHandleImpl.GetHandle(this);
         System.GC.KeepAlive(this);
         NativeFunctions.uci(nativePtr, new_duration, -1.0);
         System.GC.KeepAlive(new_duration);
         	
         System.GC.KeepAlive(this);
      }
   }

   /// <summary>
   /// Both durations reach native code as given. The one-argument overload makes this same call
   /// with old_duration fixed at -1.0.
   /// </summary>
   public unsafe void AdjustDuration (System.Double new_duration, System.Double old_duration)
   {
      NativeHandleImpl.RuntimeChecks(this, false);   
      {
         global::LcOpAnimation* nativePtr = (global::LcOpAnimation*)NativeHandleImpl.GetHandle(this);
         System.GC.KeepAlive(this);
         NativeFunctions.uci(nativePtr, new_duration, old_duration);
         System.GC.KeepAlive(new_duration);
         System.GC.KeepAlive(old_duration);
         	
         System.GC.KeepAlive(this);
      }
   }

   /// <summary>
   /// Reads the duration from NativeFunctions.uch on every call; AdjustDuration does not change
   /// anything on the managed side that this method reads.
   /// </summary>
   public unsafe System.Double GetNaturalDuration ()
   {
      NativeHandleImpl.RuntimeChecks(this, true);   
      global::LcOpAnimation* nativePtr = (global::LcOpAnimation*)NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      System.Double result = NativeFunctions.uch(nativePtr);
      System.GC.KeepAlive(this);

      return result;      
   }

   /// <summary>
   /// t is passed by value to NativeFunctions.ucg, and the Int32 result is returned without a
   /// bounds check against GetNumKeyFrames.
   /// </summary>
   public unsafe System.Int32 GetKeyFrameForTime (System.Double t)
   {
      NativeHandleImpl.RuntimeChecks(this, true);   
      global::LcOpAnimation* nativePtr = (global::LcOpAnimation*)NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      System.Int32 result = NativeFunctions.ucg(nativePtr, t);
      System.GC.KeepAlive(t);

      System.GC.KeepAlive(this);
      return result;      
   }

   /// <summary>
   /// The count comes from NativeFunctions.pqi on each call, not from a managed field, so it
   /// reflects any AddKeyFrameOwn or Clear made through native code.
   /// </summary>
   public unsafe System.Int32 GetNumKeyFrames ()
   {
      NativeHandleImpl.RuntimeChecks(this, true);   
      global::LcOpAnimation* nativePtr = (global::LcOpAnimation*)NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      System.Int32 result = NativeFunctions.pqi(nativePtr);
      System.GC.KeepAlive(this);

      return result;      
   }

   /// <summary>
   /// A disposed frame is rejected with ArgumentException before any native call. A null frame is
   /// allowed and reaches Module1.ucf as a null pointer.
   /// </summary>
   public unsafe void AddKeyFrameOwn (Autodesk.Pelvotor.Api.Interop.LcOpKeyFrame frame)
   {
      NativeHandleImpl.RuntimeChecks(this, false);   
      {
         global::LcOpAnimation* nativePtr = (global::LcOpAnimation*)NativeHandleImpl.GetHandle(this);
         System.GC.KeepAlive(this);
         if (frame != null && frame.IsDisposed)
         {
            throw new System.ArgumentException("Argument 'frame' has been Disposed", "frame");
         }   
         global::LcOpKeyFrame* frame_0 = null;
         if ((NativeHandle)frame != null)
         {
            frame_0 = (global::LcOpKeyFrame*)NativeHandleImpl.GetHandle(frame);
         }
         global::Module1.ucf(nativePtr, frame_0);
         // Keeps the frame wrapper reachable until Module1.ucf returns, so its cleanup cannot run
         // while the native call is using the raw pointer.
         System.GC.KeepAlive(frame);
         	
         System.GC.KeepAlive(this);
      }
   }

   /// <summary>
   /// Only the animation pointer is passed; the managed side keeps no key frame list to reset.
   /// </summary>
   public unsafe void Clear ()
   {
      NativeHandleImpl.RuntimeChecks(this, false);   
      {
         global::LcOpAnimation* nativePtr = (global::LcOpAnimation*)NativeHandleImpl.GetHandle(this);
         System.GC.KeepAlive(this);
         NativeFunctions.uce(nativePtr);
         
         System.GC.KeepAlive(this);
      }
   }

   /// <summary>
   /// Takes no arguments. The repeat setup depends only on the native function called: ucd here,
   /// and ucc in SetupInfiniteLoop.
   /// </summary>
   public unsafe void SetupSingleRepeat ()
   {
      NativeHandleImpl.RuntimeChecks(this, false);   
      {
         global::LcOpAnimation* nativePtr = (global::LcOpAnimation*)NativeHandleImpl.GetHandle(this);
         System.GC.KeepAlive(this);
         NativeFunctions.ucd(nativePtr);
         
         System.GC.KeepAlive(this);
      }
   }

   public unsafe void SetupInfiniteLoop ()
   {
      NativeHandleImpl.RuntimeChecks(this, false);   
      {
         global::LcOpAnimation* nativePtr = (global::LcOpAnimation*)NativeHandleImpl.GetHandle(this);
         System.GC.KeepAlive(this);
         NativeFunctions.ucc(nativePtr);
         
         System.GC.KeepAlive(this);
      }
   }

   /// <summary>
   /// A disposed model throws ArgumentException. A null model reaches NativeFunctions.ucb as a null
   /// pointer. KeepAlive(model) after the call keeps the model wrapper reachable until the call
   /// returns.
   /// </summary>
   public unsafe void Start (Autodesk.Pelvotor.Api.Interop.LcOpModelInterface model)
   {
      NativeHandleImpl.RuntimeChecks(this, false);   
      {
         global::LcOpAnimation* nativePtr = (global::LcOpAnimation*)NativeHandleImpl.GetHandle(this);
         System.GC.KeepAlive(this);
         if (model != null && model.IsDisposed)
         {
            throw new System.ArgumentException("Argument 'model' has been Disposed", "model");
         }   
         global::LcOpModelInterface* modelPtr = null;
         if ((NativeHandle)model != null)
         {
            modelPtr = (global::LcOpModelInterface*)NativeHandleImpl.GetHandle(model);
         }
         NativeFunctions.ucb(nativePtr, modelPtr);
         System.GC.KeepAlive(model);
         	
         System.GC.KeepAlive(this);
      }
   }

   /// <summary>
   /// Mirrors Start with the same disposal check and null handling, but calls NativeFunctions.uca.
   /// </summary>
   public unsafe void End (Autodesk.Pelvotor.Api.Interop.LcOpModelInterface model)
   {
      NativeHandleImpl.RuntimeChecks(this, false);   
      {
         global::LcOpAnimation* nativePtr = (global::LcOpAnimation*)NativeHandleImpl.GetHandle(this);
         System.GC.KeepAlive(this);
         if (model != null && model.IsDisposed)
         {
            throw new System.ArgumentException("Argument 'model' has been Disposed", "model");
         }   
         global::LcOpModelInterface* modelPtr = null;
         if ((NativeHandle)model != null)
         {
            modelPtr = (global::LcOpModelInterface*)NativeHandleImpl.GetHandle(model);
         }
         NativeFunctions.uca(nativePtr, modelPtr);
         System.GC.KeepAlive(model);
         	
         System.GC.KeepAlive(this);
      }
   }
   }
}
#pragma warning restore 1591
