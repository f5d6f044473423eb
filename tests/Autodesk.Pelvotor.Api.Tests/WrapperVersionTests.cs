/*
 * Exercises a range of native wrappers, each built over a fresh block from the native allocator.
 * Most use eEXTERNAL ownership and a null source; the saved viewpoint and export tests pass the
 * main document's state instead. Tests write values through a wrapper and read them back, check
 * which exception a null or disposed argument raises, and walk static state such as the auto-save
 * flags through their begin and end pairs.
 */
extern alias native;

using System;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Xunit;

namespace Autodesk.Pelvotor.Api.Tests
{
    /// <summary>
    /// The wrappers brought to this version's wrapper base: lights, the current saved view, the redline pen,
    /// the kernel, gizmos, the presenter setting and saved viewpoints.
    /// </summary>
    public unsafe class WrapperVersionTests
    {
        /// <summary>
        /// Allocates a native block through operator new of the extern-aliased native assembly, so
        /// each wrapper points at its own memory.
        /// </summary>
        private static IntPtr Block()
        {
            return (IntPtr)native::UnsafeNativeMethods.@new(64);
        }

        [Fact]
        public void ALightKeepsItsSettingsRefusesANullColourAndRefusesReadsOnceDisposed()
        {
            var light = LcOpLightItem.InternalCreator(Block(), NativeHandleOwnership.eEXTERNAL, null);

            light.SetMultiplier(2.5);
            light.SetDecayType(LcOpLightItemLightDecayType.eDECAY_INVERSE);
            light.SetLightOn(true);

            Assert.Equal(2.5, light.GetMultiplier());
            Assert.Equal(LcOpLightItemLightDecayType.eDECAY_INVERSE, light.GetDecayType());
            Assert.True(light.GetLightOn());
            Assert.Throws<ArgumentNullException>(() => light.SetFilterColor(null));

            // Once the light is disposed, even a getter throws ObjectDisposedException, so every
            // read has to happen before Dispose.
            light.Dispose();
            Assert.Throws<ObjectDisposedException>(() => light.GetMultiplier());
        }

        [Fact]
        public void TheCurrentSavedViewHoldsTheViewItWasSetToUntilCleared()
        {
            var current = LcOpCurrentSavedView.InternalCreator(Block(), NativeHandleOwnership.eEXTERNAL, null);
            var view = SavedItem.InternalCreator(Block(), NativeHandleOwnership.eEXTERNAL, null);

            current.Set(view);
            // Comparing native handles checks that Get refers to the same native view, whichever
            // wrapper object it returns. Setting null then clears it.
            Assert.Equal(NativeHandleImpl.GetHandle(view), NativeHandleImpl.GetHandle(current.Get()));

            current.Set(null);
            Assert.Null(current.Get());
        }

        [Fact]
        public void TheRedlineToolKeepsItsPen()
        {
            var tool = LcOpRedlineTool.InternalCreator(Block(), NativeHandleOwnership.eEXTERNAL, null);

            // Thickness and pattern are stored and returned unchanged through the wrapper.
            tool.SetCurLineThickness(3);
            tool.SetCurLinePattern(0x0F0F);

            Assert.Equal(3, tool.GetCurLineThickness());
            Assert.Equal(0x0F0F, tool.GetCurLinePattern());
        }

        [Fact]
        public void TheKernelHandsOutCommentIdsOnlyWhenAskedToAdvanceAndHoldsItsUndoLock()
        {
            // The kernel is built through InternalFactory from an explicit NativeHandleInit and
            // then cast, rather than through InternalCreator.
            var init = new NativeHandleInit((void*)Block(), NativeHandleOwnership.eEXTERNAL, null);
            var kernel = (LcOpKernel)LcOpKernel.InternalFactory(ref init);

            // Passing false peeks at the next id without consuming it. Here false gives 1, then
            // true gives 1 and advances, so the next true gives 2.
            Assert.Equal(1ul, kernel.GetNextCommentId(false));
            Assert.Equal(1ul, kernel.GetNextCommentId(true));
            Assert.Equal(2ul, kernel.GetNextCommentId(true));

            // The undo/redo lock follows AcquireLockUndoRedo and ReleaseLockUndoRedo. A kernel
            // over a fresh block also reports itself empty.
            Assert.False(kernel.UndoRedoLocked());
            kernel.AcquireLockUndoRedo();
            Assert.True(kernel.UndoRedoLocked());
            kernel.ReleaseLockUndoRedo();
            Assert.False(kernel.UndoRedoLocked());
            Assert.True(kernel.IsEmpty());
        }

        [Fact]
        public void AGizmoRefusesANullTransform()
        {
            var gizmo = LcOpGizmo.InternalCreator(Block(), NativeHandleOwnership.eEXTERNAL, null);

            Assert.Throws<ArgumentNullException>(() => gizmo.SetTransform(null));
            // A gizmo over a fresh block has no target handler, so GetTargetHandler returns null
            // rather than throwing.
            Assert.Null(gizmo.GetTargetHandler());
        }

        [Fact]
        public void ThePresenterTextureSizeIsKept()
        {
            // The texture size is set and read on the type itself, not on a wrapper instance, so
            // the value is shared by every test.
            LcOwGlobalProps.SetPresenterMaxImageTextureSize(PresenterMaxImageTextureSize.Size64);
            Assert.Equal(PresenterMaxImageTextureSize.Size64, LcOwGlobalProps.GetPresenterMaxImageTextureSize());
        }

        [Fact]
        public void ASavedViewpointWithoutSavedAttributesHasNoOverrides()
        {
            // The saved viewpoint takes the main document's state as its source. With no saved
            // attributes, both override flags are false and both override getters return null, as
            // does Viewpoint.
            var view = SavedViewpoint.InternalCreator(Block(), NativeHandleOwnership.eEXTERNAL, Application.MainDocument.State);

            Assert.False(view.ContainsVisibilityOverrides);
            Assert.False(view.ContainsAppearanceOverrides);
            Assert.Null(view.GetVisibilityOverrides());
            Assert.Null(view.GetAppearanceOverrides());
            Assert.Null(view.Viewpoint);
        }

        [Fact]
        public void ASheetIsCheckedAgainstTheActiveDocumentAndRefusesANullItem()
        {
            var sheet = SheetInfo.InternalCreator(Block(), NativeHandleOwnership.eEXTERNAL, null);

            // Both conversion checks pass. An unrelated model item is not matched, and a null item
            // throws ArgumentNullException.
            Assert.True(sheet.CheckIsConvertedForSearch());
            Assert.True(sheet.CheckIsConvertedForLoad());
            Assert.False(sheet.ContainsMatchingItem(ModelItem.InternalCreator((IntPtr)0x40, NativeHandleOwnership.eEXTERNAL, null)));
            Assert.Throws<ArgumentNullException>(() => sheet.ContainsMatchingItem(null));
        }

        [Fact]
        public void AnAutoSaveIsRefusedWhileDisabledAndCannotBeginWhileSavesAreIgnored()
        {
            // Auto-save state lives on the type, so it is reset first so that earlier calls cannot
            // shift this sequence.
            LcOpAutoSave.ResetAutoSaveState();

            // A request is refused while auto-save is disabled and granted once EndDisableAutoSave
            // is called.
            LcOpAutoSave.BeginDisableAutoSave();
            Assert.False(LcOpAutoSave.RequestAutoSave());
            LcOpAutoSave.EndDisableAutoSave();
            Assert.True(LcOpAutoSave.RequestAutoSave());

            // A begin notice is refused while saves are ignored. Once a begin is accepted, further
            // requests are refused until NotifyAutoSaveComplete reports the save finished.
            LcOpAutoSave.BeginIgnoreSaves();
            Assert.False(LcOpAutoSave.NotifyAutoSaveBegin());
            LcOpAutoSave.EndIgnoreSaves();
            Assert.True(LcOpAutoSave.NotifyAutoSaveBegin());
            Assert.False(LcOpAutoSave.RequestAutoSave());
            LcOpAutoSave.NotifyAutoSaveComplete(true);
            Assert.True(LcOpAutoSave.RequestAutoSave());
        }

        [Fact]
        public void AnExportPluginRefusesADisposedStateAndAnswersItsStatus()
        {
            var init = new NativeHandleInit((void*)Block(), NativeHandleOwnership.eEXTERNAL, null);
            var exporter = (LcOpExportPlugin)LcOpExportPlugin.InternalFactory(ref init);
            var stateInit = new NativeHandleInit((void*)Block(), NativeHandleOwnership.eEXTERNAL, null);
            var closed = (LcOpState)LcOpState.InternalFactory(ref stateInit);
            closed.Dispose();

            // For a live state, CanExport answers false and Export returns eEXPORT_UNIMPLEMENTED.
            // A disposed state instead makes Export throw ArgumentException, so no status comes
            // back.
            Assert.False(exporter.CanExport(native::LcOpPluginCaps.eCAP_SAVE, Application.MainDocument.State));
            Assert.Equal(LcOpPluginExportStatus.eEXPORT_UNIMPLEMENTED, exporter.Export(native::LcOpPluginCaps.eCAP_SAVE, Application.MainDocument.State));
            Assert.Throws<ArgumentException>(() => exporter.Export(native::LcOpPluginCaps.eCAP_SAVE, closed));
        }
    }
}
