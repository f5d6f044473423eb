using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// The sources that contribute to or implicitly define a selection, over the host's native list
    /// of selection paths (LcOpFindSelectionPath). Written from its callers: Selection.SelectionSources
    /// and the timeliner's task selections, which create and hand it on.
    /// </summary>
    public class SelectionSourceCollection : NativeHandle
    {
        protected SelectionSourceCollection(ref NativeHandleInit init) : base(ref init)
        {
        }

        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var collection = new SelectionSourceCollection(ref reserved);
            NativeHandleImpl.GetOwnership(collection);
            return collection;
        }

        public static unsafe SelectionSourceCollection InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            if (IntPtr.Zero == handleIn)
            {
                return null;
            }
            NativeHandleInit init;
            init.NativePtr = handleIn.ToPointer();
            init.Ownership = ownership;
            init.Source = parent;
            return (SelectionSourceCollection)InternalFactory(ref init);
        }

        public override bool IsReadOnly
        {
            get { return InternalIsReadOnlyByOwnership(); }
        }
    }
}
