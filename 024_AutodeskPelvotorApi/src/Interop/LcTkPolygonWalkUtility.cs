/*
 * Wraps a native polygon-walk utility pointer and publishes three values read from native code: a
 * default maximum point count per polygon and two option-name strings. Instances are created the
 * same way as the other wrappers, with InternalCreator feeding InternalFactory. The static
 * properties need no instance. They are resolved through NativeMethods on every read, and nothing
 * is cached on the managed side.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcTkPolygonWalkUtility : NativeHandle
    {
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcTkPolygonWalkUtility(ref NativeHandleInit init) : base(ref init)
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcTkPolygonWalkUtility utility = new LcTkPolygonWalkUtility(ref reserved);
            NativeHandleImpl.GetOwnership(utility);
            return utility;
        }

        public override bool IsReadOnly => false;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcTkPolygonWalkUtility InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcTkPolygonWalkUtility* native = (global::LcTkPolygonWalkUtility*)handleIn.ToPointer();
            if (native == null)
            {
                return null;
            }

            NativeHandleInit init = new NativeHandleInit(native, ownership, parent);
            return (LcTkPolygonWalkUtility)InternalFactory(ref init);
        }

        internal unsafe global::LcTkPolygonWalkUtility* GetNativePtr()
        {
            void* handle = NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            return (global::LcTkPolygonWalkUtility*)handle;
        }

        private static int GetDefaultMaxPointNumOfPolygon()
        {
            unsafe
            {
                return global::NativeMethods.PolygonWalkUtilityGetDefaultMaxPointNumOfPolygon();
            }
        }

        /// <summary>
        /// Computed on each access rather than stored, so it reflects whatever the native call
        /// returns at that moment.
        /// </summary>
        public static int DefaultMaxPointNumOfPolygon => GetDefaultMaxPointNumOfPolygon();

        private static string GetMaxPointNumOfPolygonOptionString()
        {
            unsafe
            {
                // The string constructor copies the native null-terminated characters into a new
                // managed string, so the result does not depend on the native buffer after this
                // returns.
                return new string(global::NativeMethods.PolygonWalkUtilityGetMaxPointNumOfPolygonOptionString());
            }
        }

        public static string MaxPointNumOfPolygonOptionString => GetMaxPointNumOfPolygonOptionString();

        private static string GetToleranceOptionString()
        {
            unsafe
            {
                return new string(global::NativeMethods.PolygonWalkUtilityGetToleranceOptionString());
            }
        }

        /// <summary>
        /// Like MaxPointNumOfPolygonOptionString, each read builds a fresh string instance, so
        /// compare results with string equality rather than by reference.
        /// </summary>
        public static string ToleranceOptionString => GetToleranceOptionString();
    }
}
