#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;


namespace Autodesk.Pelvotor.Api
{
		///<summary>  This class wraps a native 3D unit vector</summary>
		/// <see cref="Autodesk.Pelvotor.Api.Vector3D"/>
		public partial class UnitVector3D : NativeHandle
		{
				public override string ToString()
				{
						// A disposed instance never touches its freed native memory; it prints
						// "Disposed".
						return (((bool)this.IsDisposed)) ? "Disposed" : ToStringImpl();
				}

				public override int GetHashCode()
				{
						// A disposed instance hashes to 0. Otherwise the uint is reinterpreted as
						// an int, so in an unchecked context 4294967295 becomes -1.
						return (((bool)this.IsDisposed)) ? 0 : ((int)(((uint)this.CalcHashCode())));
				}

				///<summary>The indexer (C# specific), or item operator (VB specific) is provided as a convenient way of accessing co-ordinates by index. Note that no bounds checking is performed: indices outside the range [0,3) will result in undefined behaviour.</summary>
				/// <exception cref="NullReferenceException">if underlying object has been invalidated</exception>
				/// <value>Requested value</value>
				public double this[int index]
				{
							// Passes the index through unchecked, as the summary warns.
							get { return  this.GetIndexedValue( index ); }
				}///<summary>Converts an instance of UnitVector3D into an instance of Vector3D using the implicit cast</summary>
				/// <param name="vector">UnitVector3D to convert</param>
				/// <returns>Vector3D that was converted</returns>
				public static implicit operator Vector3D (UnitVector3D vector)
				{
						// A null vector throws NullReferenceException here, because ToVector3D is
						// an instance call.
						return vector.ToVector3D();
				}

				///<summary>Perform arithmetic operations via operators instead of their methods (legacy,  use PointD operators instead)</summary>
				public static Vector3D operator + (double value, UnitVector3D vector)
				{
						// Results are Vector3D because arithmetic rarely keeps unit length: UnitX
						// + UnitY has length √2 ≈ 1.414.
						return vector.Add(value);
				}

				///<summary>Perform arithmetic operations via operators instead of their methods (legacy,  use PointD operators instead)</summary>
				public static Vector3D operator + (UnitVector3D vector, double value)
				{
						return vector.Add(value);
				}

				///<summary>Perform arithmetic operations via operators instead of their methods (legacy,  use PointD operators instead)</summary>
				public static Vector3D operator + (UnitVector3D value1, UnitVector3D value2)
				{
						// The second unit vector is widened to Vector3D so the Add(Vector3D)
						// overload is used.
						var value2Vector = value2.ToVector3D();
						return value1.Add(value2Vector);
				}

				///<summary>Perform arithmetic operations via operators instead of their methods (legacy,  use PointD operators instead)</summary>
				public static Vector3D operator + (Vector3D value1, UnitVector3D value2)
				{
						var value2Vector = value2.ToVector3D();
						return value1.Add(value2Vector);
				}

				///<summary>Perform arithmetic operations via operators instead of their methods (legacy,  use PointD operators instead)</summary>
				public static Vector3D operator + (UnitVector3D value1, Vector3D value2)
				{
						return value1.Add(value2);
				}

				///<summary>Perform arithmetic operations via operators instead of their methods (legacy,  use PointD operators instead)</summary>
				public static Vector3D operator - (UnitVector3D vector, double value)
				{
						return vector.Subtract(value);
				}

				///<summary>Perform arithmetic operations via operators instead of their methods (legacy,  use PointD operators instead)</summary>
				public static Vector3D operator - (UnitVector3D value1, UnitVector3D value2)
				{
						// The second operand is converted, so the result is value1 minus value2 in
						// that order.
						var value2Vector = value2.ToVector3D();
						return value1.Subtract(value2Vector);
				}

				///<summary>Perform arithmetic operations via operators instead of their methods (legacy,  use PointD operators instead)</summary>
				public static Vector3D operator - (Vector3D value1, UnitVector3D value2)
				{
						// The left operand stays a Vector3D, and only the unit vector is
						// converted.
						var value2Vector = value2.ToVector3D();
						return value1.Subtract(value2Vector);
				}

				///<summary>Perform arithmetic operations via operators instead of their methods (legacy,  use PointD operators instead)</summary>
				public static Vector3D operator - (UnitVector3D value1, Vector3D value2)
				{
						return value1.Subtract(value2);
				}

				///<summary>Perform arithmetic operations via operators instead of their methods (legacy,  use PointD operators instead)</summary>
				public static Vector3D operator * (double value, UnitVector3D vector)
				{
						return vector.Multiply(value);
				}

				///<summary>Perform arithmetic operations via operators instead of their methods (legacy,  use PointD operators instead)</summary>
				public static Vector3D operator * (UnitVector3D vector, double value)
				{
						return vector.Multiply(value);
				}

				///<summary>Perform arithmetic operations via operators instead of their methods (legacy,  use PointD operators instead)</summary>
				public static Vector3D operator / (UnitVector3D vector, double value)
				{
						return vector.Divide(value);
				}
				[global::System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
				unsafe protected override void InternalCleanup([MarshalAs(UnmanagedType.U1)]bool queue)
				{
						// With queue set, cleanup comes from the finalizer path. An eEXTERNAL
						// wrapper must never get there, because InternalFactory turns every
						// external pointer into eWRAPPER.
						if ( queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership( this ) )
						{
							throw new System.InvalidOperationException("Internal error: !Api::UnitVector3D should be supressed for eEXTERNAL");
						}

						// GC.KeepAlive after each GetHandle keeps the wrapper reachable, so its
						// finalizer cannot free the native block while the raw pointer is still in
						// use.
						LcLUnitVec3f* thisPtr = (LcLUnitVec3f*)(void*)NativeHandleImpl.GetHandle( this );
						GC.KeepAlive( this );

						// For eEXTERNAL with queue clear, neither branch below runs. The native
						// memory belongs to someone else, so only the handle is cleared.
						if (thisPtr != null) 
						{
							NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership( this );
							if (ownership == NativeHandleOwnership.eWRAPPER || ownership == NativeHandleOwnership.eREF_COUNTED)
							{
								// If being finalized on the finalizer thread no other references exist
								// so the automatic clean can be skipped to speed up finalization which
								// is a key performance criterion.
								if (queue == true) 
								{
									// Quicker release - virtual Release skipped for .NET
									LcLUnitVec3f* thisPtr2 = (LcLUnitVec3f*)(void*)NativeHandleImpl.GetHandle( this );
									GC.KeepAlive( this );
									Managed_UnitVector3D_Cleanup_LcLUnitVec3f( thisPtr2 ); 
								}
								else // !queue
								{	// Take standard cleanup path when on CLR main thread
									// Clean up the the handle we're shadowing
									LcLUnitVec3f* thisPtr1 = (LcLUnitVec3f*)(void*)NativeHandleImpl.GetHandle( this );
									GC.KeepAlive( this );
									if (thisPtr1 != null)
									{
										LcLUnitVec3f_Destructor( thisPtr1 , 1u );
									}
								}
							} // end basic pointer shadow wrapper

							else if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
							{
								if (queue == true) 
								{
									LcUWeakReferenceHandle* referenceHandle
										= (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef( this );
									if ( referenceHandle != null )
									{
										// The weak reference is detached before it is destroyed,
										// so this wrapper never keeps a pointer to a freed handle.
										NativeHandleImpl.SetWeakRef( this , 0 );
										// Quicker release - virtual Release skipped for .NET
										LcUWeakReferenceHandle_Destructor( referenceHandle );
									}
								} 
								else 
								{
									// Noop to avoid calling virtual on CLR finalizer thread
									NativeHandleImpl.CleanupAnyWeakRef( this );
								}
							} // end weak reference shadow case
						}
						// Important for security, ensures that IntPtr is zeroed out so that the unmanaged
						// code can't be tricked into releasing unmanaged memory again
						IntPtr dummySetPInvokeArgIntPtr0 = IntPtr.Zero;
						NativeHandleImpl.SetHandle( this , dummySetPInvokeArgIntPtr0 );
						GC.KeepAlive( this );

				
				}

				[global::System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#")]
				protected UnitVector3D(ref NativeHandleInit init)
				: base (ref init)
				{ 
				}

				/// <summary>Create a new instance of UnitVector3D from a native pointer (LcLUnitVec3f*)</summary>
				/// <param name="reserved">Struct containing pointer and other init data</param>
				[global::System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#")]
				unsafe public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
				{
						// An externally owned pointer is never wrapped directly. Its value is
						// copied into memory this wrapper allocates, so the wrapper's lifetime
						// does not depend on whoever owns the source.
						if( NativeHandleOwnership.eEXTERNAL == reserved.Ownership )
						{
							// 24 bytes hold three 8-byte doubles, the X, Y and Z that GetX reads
							// through a double pointer. The native copy is placed in this block,
							// so its size must match the native layout.
							LcLUnitVec3f * myptr = (LcLUnitVec3f *)LcUMemory.New( 24UL );
							LcLUnitVec3f * retval = null;
							bool isGood = false;
							try
							{
								if ( myptr != null )
								{
									retval = Managed_UnitVector3D_InternalFactory_LcLUnitVec3f( myptr , (LcLUnitVec3f*)reserved.NativePtr );
									isGood = true;
								}
								else // allocation failed
								{
									retval = null;
									// A failed allocation still counts as handled, so the finally
									// block does not delete a null block. The wrapper is then
									// built around a null native pointer.
									isGood = true;
								}
							}
							finally
							{
								// Reached only when the native copy throws. The new block is freed
								// before the exception propagates, so nothing leaks.
								if ( !isGood )
								{
									// ...but also need to clean up memory we just allocated
									LcUMemory.Delete( (void *) myptr , 24UL );
								}
							}
							reserved.NativePtr = retval;
							// After the copy the wrapper owns its memory as eWRAPPER, so
							// InternalCleanup destroys it. An eEXTERNAL instance would reach the
							// throw in InternalCleanup when cleaned up with queue set.
							reserved.Ownership = NativeHandleOwnership.eWRAPPER;
						}

						// Create new, code-generated wrapper for it
						UnitVector3D newif = new UnitVector3D( ref reserved );
						NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership( newif );
						return newif;
				}
				public override bool IsReadOnly {
					[return: MarshalAs(UnmanagedType.U1)]get {
				// Instances are immutable; no setter exists for X, Y, Z or the indexer.
				return true;
				}
				}
				/// <summary>Creates an instance of UnitVector3D from its native representation.</summary>
				/// <param name="handleIn">Native handle to an instance of UnitVector3D .</param>
				/// <param name="ownership">Specifies what sort of NativeHandleOwnership to take.</param>
				/// <param name="parent">The parent object if this is a child-object.</param>
				[global::System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
				public static new unsafe UnitVector3D InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
				{
						LcLUnitVec3f * ptr = (LcLUnitVec3f *)(void*)(handleIn);
						// A null native handle yields null rather than a wrapper around nothing.
						if( ptr == null ) 
						{ 
							return null; 
						}
						var init = new NativeHandleInit { NativePtr = (void *)ptr, Ownership = ownership, Source = parent };
						// InternalFactory always builds a UnitVector3D, so this cast holds.
						return (UnitVector3D)InternalFactory( ref init );
				}
				[return: MarshalAs(UnmanagedType.U1)]
				public unsafe override bool Equals(object obj)
				{
						if( null == obj )
						{
							return false;
						}
						var that = obj as UnitVector3D;
						if( (object)that == null ) 
						{ 
							GC.KeepAlive( this );
							return false; 
						}

						// This runs before the reference test, so a disposed instance is unequal
						// even to itself.
						if( IsDisposed ) { return false; }
						if( that.IsDisposed ) { GC.KeepAlive( this ); return false; }
						// The same wrapper is equal to itself without touching native memory.
						if( Object.ReferenceEquals( this, that ) ) { return true; }
						LcLUnitVec3f* nativeThat = (LcLUnitVec3f*)(void*)NativeHandleImpl.GetHandle( that );
						// Two wrappers over the same native block are equal without a native call.
						if( GetNativePtr() == nativeThat ) { return true; }
						bool retval = Managed_UnitVector3D_Equals_LcLUnitVec3f( GetNativePtr() , nativeThat );
						GC.KeepAlive( that );
						GC.KeepAlive( this );
						return retval; 
				}
				// Subclass can access base native ptr via this accessor
				unsafe internal  LcLUnitVec3f * GetNativePtr() 
				{ 
						// After InternalCleanup this returns null, since the handle is zeroed
						// there.
						var retval = (LcLUnitVec3f*)(void*)NativeHandleImpl.GetHandle( this );
						GC.KeepAlive( this );
						return retval;
				}
				#region Managed extensions related to access to native pointer

				unsafe private double GetX()
				{
						NativeHandleImpl.RuntimeChecks( this , true );
						double* selfPtr = (double*)(void*)NativeHandleImpl.GetHandle( this );
						// selfPtr[0] is the first double of the native block, which is the X
						// coordinate.
						GC.KeepAlive( this );
						// Actual Request Implementation
						double retval =  selfPtr[0] ;

						// This keeps the wrapper alive until the raw read has finished.
						GC.KeepAlive( this );
						return retval ;
				}///<summary>Returns the X-coordinate of this vector.</summary>
				public double X 
				{ 
						get { return GetX(); }
				}
				///<summary>Returns the Y-coordinate of this vector.</summary>
				public double Y 
				{ 
						get { return GetY(); }
				}
				///<summary>Returns the Z-coordinate of this vector.</summary>
				public double Z 
				{ 
						get { return GetZ(); }
				}
				#endregion
				///<summary>returns true if the specified vectors are equal within tolerance</summary>
				/// <param name="vector0">The unit vector to compare on one side.</param>
				/// <param name="vector1">The unit vector to compare on the other side.</param>
				/// <returns> true if the vectors are equal, false otherwise</returns>
				/// <exception cref="ArgumentNullException">Thrown if either of the arguments is null.</exception>
				[return: MarshalAs(UnmanagedType.U1)]
				public unsafe static Boolean TolerantEquals(UnitVector3D vector0, UnitVector3D vector1)
				{
						// Checks...
						if ((NativeHandle)null == (NativeHandle)vector0)
						{
								throw new System.ArgumentNullException("vector0" ,@"Argument 'vector0' is null");
						}
						if( (Vector3D)vector0 != null && vector0.IsDisposed )
						{
								throw new System.ArgumentException(@"Argument 'vector0' has been Disposed","vector0");
						}
						if ((NativeHandle)null == (NativeHandle)vector1)
						{
								throw new System.ArgumentNullException("vector1" ,@"Argument 'vector1' is null");
						}
						if( (Vector3D)vector1 != null && vector1.IsDisposed )
						{
								throw new System.ArgumentException(@"Argument 'vector1' has been Disposed","vector1");
						}
						// Invoking method...
						Boolean retval = Managed_UnitVector3D_TolerantEquals_LcLUnitVec3f_LcLUnitVec3f_double( (LcLUnitVec3f*)(void*)NativeHandleImpl.GetHandle( vector0 ), (LcLUnitVec3f*)(void*)NativeHandleImpl.GetHandle( vector1 ), Managed_UnitVector3D_DefaultTolerance() );
						// These keep both wrappers alive until the native comparison returns, so
						// neither block is freed mid-call.
						GC.KeepAlive( vector0 ) ;
						GC.KeepAlive( vector1 ) ;
						return retval;
				}
				///<summary>returns true if the specified vectors are equal within tolerance (tolerance overriden by argument)</summary>
				/// <param name="vector0">The unit vector to compare on one side.</param>
				/// <param name="vector1">The unit vector to compare on the other side.</param>
				/// <param name="tolerance">The tolerance within which the vectors are to be equal. </param>
				/// <returns> true if the vectors are equal, false otherwise</returns>
				/// <exception cref="ArgumentNullException">Thrown if either of the arguments is null.</exception>
				[return: MarshalAs(UnmanagedType.U1)]
				public unsafe static Boolean TolerantEquals(UnitVector3D vector0, UnitVector3D vector1, Double tolerance)
				{
						// Checks...
						if ((NativeHandle)null == (NativeHandle)vector0)
						{
								throw new System.ArgumentNullException("vector0" ,@"Argument 'vector0' is null");
						}
						if( (Vector3D)vector0 != null && vector0.IsDisposed )
						{
								throw new System.ArgumentException(@"Argument 'vector0' has been Disposed","vector0");
						}
						if ((NativeHandle)null == (NativeHandle)vector1)
						{
								throw new System.ArgumentNullException("vector1" ,@"Argument 'vector1' is null");
						}
						if( (Vector3D)vector1 != null && vector1.IsDisposed )
						{
								throw new System.ArgumentException(@"Argument 'vector1' has been Disposed","vector1");
						}
						// Invoking method...
						Boolean retval = Managed_UnitVector3D_TolerantEquals_LcLUnitVec3f_LcLUnitVec3f_double( (LcLUnitVec3f*)(void*)NativeHandleImpl.GetHandle( vector0 ), (LcLUnitVec3f*)(void*)NativeHandleImpl.GetHandle( vector1 ), tolerance );
						GC.KeepAlive( vector0 ) ;
						GC.KeepAlive( vector1 ) ;
						GC.KeepAlive( tolerance ) ;
						return retval;
				}
				///<summary>returns true if the vectors are equal within tolerance </summary>
				/// <param name="vector">vector to compare with </param>
				/// <returns> true if the vectors are equal</returns>
				/// <exception cref="NullReferenceException">Thrown if the reference object is not available.</exception>
				[return: MarshalAs(UnmanagedType.U1)]
				unsafe public  Boolean TolerantEquals(UnitVector3D vector)
				{
						// Checks...
						NativeHandleImpl.RuntimeChecks( this , true );
						LcLUnitVec3f * selfPtr = (LcLUnitVec3f*)(void*)NativeHandleImpl.GetHandle( this );
						GC.KeepAlive( this );
						if ((NativeHandle)null == (NativeHandle)vector)
						{
								throw new System.ArgumentNullException("vector" ,@"Argument 'vector' is null");
						}
						if( (Vector3D)vector != null && vector.IsDisposed )
						{
								throw new System.ArgumentException(@"Argument 'vector' has been Disposed","vector");
						}
						// Invoking method...
						Boolean retval = Managed_UnitVector3D_TolerantEquals_LcLUnitVec3f_LcLUnitVec3f_double( selfPtr , (LcLUnitVec3f*)(void*)NativeHandleImpl.GetHandle( vector ) , Managed_UnitVector3D_DefaultTolerance() );
						GC.KeepAlive( vector ) ;
						GC.KeepAlive( this ) ;
						return retval;
				}
				///<summary>returns true if the vectors are equal within the specified tolerance </summary>
				/// <param name="vector">vector to compare with </param>
				/// <param name="tolerance">is the toleranec used during comparison </param>
				/// <returns> true if the vectors are equal</returns>
				/// <exception cref="NullReferenceException">Thrown if the reference object is not available.</exception>
				[return: MarshalAs(UnmanagedType.U1)]
				unsafe public  Boolean TolerantEquals(UnitVector3D vector, Double tolerance)
				{
						// Checks...
						NativeHandleImpl.RuntimeChecks( this , true );
						LcLUnitVec3f * selfPtr = (LcLUnitVec3f*)(void*)NativeHandleImpl.GetHandle( this );
						GC.KeepAlive( this );
						if ((NativeHandle)null == (NativeHandle)vector)
						{
								throw new System.ArgumentNullException("vector" ,@"Argument 'vector' is null");
						}
						if( (Vector3D)vector != null && vector.IsDisposed )
						{
								throw new System.ArgumentException(@"Argument 'vector' has been Disposed","vector");
						}
						// Invoking method...
						Boolean retval = Managed_UnitVector3D_TolerantEquals_LcLUnitVec3f_LcLUnitVec3f_double( selfPtr , (LcLUnitVec3f*)(void*)NativeHandleImpl.GetHandle( vector ) , tolerance );
						GC.KeepAlive( vector ) ;
						GC.KeepAlive( tolerance ) ;
						GC.KeepAlive( this ) ;
						return retval;
				}
				#region Managed extensions related to access to native pointer

				[return: MarshalAs(UnmanagedType.U1)]
				unsafe private Boolean GetIsZero()
				{
						NativeHandleImpl.RuntimeChecks( this , true );
						LcLUnitVec3f * selfPtr = (LcLUnitVec3f*)(void*)NativeHandleImpl.GetHandle( this );
						GC.KeepAlive( this );
						// Actual Request Implementation
						Boolean retval =  Managed_UnitVector3D_get_IsZero_LcLUnitVec3f( selfPtr );

						GC.KeepAlive( this );
						return retval ;
				}///<summary>Returns true if all coordinates are 0.0 within the current tolerance.</summary>
				public  Boolean IsZero 
				{ 
						[return: MarshalAs(UnmanagedType.U1)]
						get	
						{
							return GetIsZero();
						}
				}
				#endregion
				#region Conversions to other related pelvotor.api types
				///<summary>  returns a Vector3D from a UnitVector3D </summary>
				/// <returns>Vector3D from this UnitVector3D</returns>
				/// <exception cref="NullReferenceException">if underlying object has been invalidated</exception>
				unsafe public Vector3D ToVector3D()
				{
						// Checks...
						NativeHandleImpl.RuntimeChecks( this , true );
						LcLUnitVec3f * selfPtr = (LcLUnitVec3f*)(void*)NativeHandleImpl.GetHandle( this );
						GC.KeepAlive( this );
					// Actual Request Implementation
					Autodesk.Pelvotor.Api.Vector3D retval = Autodesk.Pelvotor.Api.Vector3D.InternalCreator( (IntPtr)selfPtr , NativeHandleOwnership.eEXTERNAL , this );

					return retval;
				}
				#endregion

				/// This is a factory method that returns a new instance of a unit vector pointing in the x-direction.  
				public static UnitVector3D UnitX
				{
						get
						{
								return CreateX();
						}
				}

				/// This is a factory method that returns a new instance of a unit vector pointing in the y-direction.  
				public static UnitVector3D UnitY
				{
						get
						{
								return CreateY();
						}
				}

				/// This is a factory method that returns a new instance of a unit vector pointing in the z-direction.  
				public static UnitVector3D UnitZ
				{
						get
						{
								return CreateZ();
						}
				}

				/// <summary>
				/// Returns the angle, in radians, between two vectors.
				/// </summary>
				/// <param name="vector">The second vector.</param>
				/// <exception cref="NullReferenceException">if underlying object has been invalidated</exception>
				/// <exception cref="ArgumentNullException"> Declared in dependant types. </exception>
				/// <exception cref="ArgumentException"> Declared in dependant types. </exception>
				/// <returns>The angle formed between the two vectors.</returns>
				unsafe public double Angle(UnitVector3D vector)
				{
						// Checks...
						NativeHandleImpl.RuntimeChecks( this , true );
						LcLUnitVec3f * selfPtr = (LcLUnitVec3f*)(void*)NativeHandleImpl.GetHandle( this );
						GC.KeepAlive( this );
						if ((NativeHandle)null == (NativeHandle)vector)
						{
								throw new System.ArgumentNullException("vector" ,@"Argument 'vector' is null");
						}
						if( (Vector3D)vector != null && vector.IsDisposed )
						{
								throw new System.ArgumentException(@"Argument 'vector' has been Disposed","vector");
						}
						// Invoking method...
						double retval = Managed_UnitVector3D_Angle_LcLUnitVec3f_LcLUnitVec3f( selfPtr , (LcLUnitVec3f*)(void*)NativeHandleImpl.GetHandle( vector ) );
						GC.KeepAlive( vector ) ;
						GC.KeepAlive( this ) ;
						return retval;
				}

				/// <summary>
				/// Returns the signed angle, in radians, measured from the first vector to the second vector i.e. the first vector is this instance and the second vector is the vector parameter.
				/// The 'reference' normal parameter is used to help determine the 'direction' of the angular measurement.
				/// </summary>
				/// <param name="vector">The second vector.</param>
				/// <param name="reference">The 'reference' vector.</param>
				/// <exception cref="NullReferenceException">if underlying object has been invalidated</exception>
				/// <exception cref="ArgumentNullException"> Declared in dependant types. </exception>
				/// <exception cref="ArgumentException"> Declared in dependant types. </exception>
				/// <returns>The angle formed between the two vectors with the reference normal direction is taken into account.</returns>
				unsafe public double AngleWithReference(UnitVector3D vector, UnitVector3D reference)
				{
						// Checks...
						NativeHandleImpl.RuntimeChecks( this , true );
						LcLUnitVec3f * selfPtr = (LcLUnitVec3f*)(void*)NativeHandleImpl.GetHandle( this );
						GC.KeepAlive( this );
						if ((NativeHandle)null == (NativeHandle)vector)
						{
								throw new System.ArgumentNullException("vector" ,@"Argument 'vector' is null");
						}
						if( (Vector3D)vector != null && vector.IsDisposed )
						{
								throw new System.ArgumentException(@"Argument 'vector' has been Disposed","vector");
						}
						if ((NativeHandle)null == (NativeHandle)reference)
						{
								throw new System.ArgumentNullException("reference" ,@"Argument 'reference' is null");
						}
						if( (Vector3D)reference != null && reference.IsDisposed )
						{
								throw new System.ArgumentException(@"Argument 'reference' has been Disposed","reference");
						}
						// Invoking method...
						double retval = Managed_UnitVector3D_AngleWithReference_LcLUnitVec3f_LcLUnitVec3f_LcLUnitVec3f( selfPtr , (LcLUnitVec3f*)(void*)NativeHandleImpl.GetHandle( vector ) , (LcLUnitVec3f*)(void*)NativeHandleImpl.GetHandle( reference ) );
						GC.KeepAlive( vector ) ;
						GC.KeepAlive( reference ) ;
						GC.KeepAlive( this ) ;
						return retval;
				}

				/// <summary>
				/// Dot product of two vectors.
				/// see <see cref="M:Autodesk.Pelvotor.Api.UnitVector3D.AngleWithReference(Autodesk.Pelvotor.Api.UnitVector3D,Autodesk.Pelvotor.Api.UnitVector3D)"/>
				/// </summary>
				/// <param name="vector">The vector.</param>
				/// <exception cref="NullReferenceException">if underlying object has been invalidated</exception>
				/// <exception cref="ArgumentNullException"> Declared in dependant types. </exception>
				/// <exception cref="ArgumentException"> Declared in dependant types. </exception>
				/// <returns>The dot product of this and the given instances.</returns>
				unsafe public double Dot(Vector3D vector)
				{
						// Checks...
						NativeHandleImpl.RuntimeChecks( this , true );
						LcLUnitVec3f * selfPtr = (LcLUnitVec3f*)(void*)NativeHandleImpl.GetHandle( this );
						GC.KeepAlive( this );
						if ((NativeHandle)null == (NativeHandle)vector)
						{
								throw new System.ArgumentNullException("vector" ,@"Argument 'vector' is null");
						}
						if( (Vector3D)vector != null && vector.IsDisposed )
						{
								throw new System.ArgumentException(@"Argument 'vector' has been Disposed","vector");
						}
						// Invoking method...
						double retval = Managed_UnitVector3D_Dot_LcLVec3f_LcLVec3f( (LcLVec3f*)selfPtr , (LcLVec3f*)(void*)NativeHandleImpl.GetHandle( vector ) );
						GC.KeepAlive( vector ) ;
						GC.KeepAlive( this ) ;
						return retval;
				}
				#region Managed extensions to support IComparable

				/// <summary>Legacy method kept to support garage samples; proper .NET equality comparison+hashing is provided via various baseclasses Framework provides</summary>
				/// <exception cref="NullReferenceException">if underlying object has been invalidated</exception>
				/// <exception cref="ArgumentNullException"> Declared in dependant types. </exception>
				/// <exception cref="ArgumentException"> Declared in dependant types. </exception>
				/// <exception cref="InvalidCastException"> Declared in dependant types. </exception>
				unsafe internal  uint CalcHashCode()
				{
						// Checks...
						NativeHandleImpl.RuntimeChecks( this , true );
						// The handle is read as the base vector type, which is the type the native
						// hash routine takes.
						LcLBaseVec3f * unitVector1Ptr = (LcLBaseVec3f*)(void*)NativeHandleImpl.GetHandle( this );
						GC.KeepAlive( this );
						// Invoking method...
						uint retval = Managed_UnitVector3D_CalculateHashCode_LcLBaseVec3f( unitVector1Ptr );
						GC.KeepAlive( this ) ;
						return retval;
				}
				#endregion

		}
}
