/*
 * Tests a DefaultSelectionProvider subclass and an undo service derived from
 * AbstractMapUndoService. The provider adds one selection option in its constructor before calling
 * ValidateMemberVariables. The undo service answers every query with a fixed value and creates
 * Block instances whose CloseBlock only counts its calls. The undo test can therefore see how many
 * times disposing closes a block.
 */
using System;
using Autodesk.Map.IM.Data.Services;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Map.MapServices.MapUndoService;
using Autodesk.Map.IM.Tools;
using Xunit;

public class SelectionAndUndoTests
{
    private sealed class OptionsProvider : DefaultSelectionProvider
    {
        public OptionsProvider()
        {
            defaultSelectionOptions.Add(1, "all");
            // Validation runs after the option is added, and the first test shows the provider
            // still reports NoFilter.
            ValidateMemberVariables();
        }
    }

    private sealed class UndoService : AbstractMapUndoService
    {
        public override bool CreateUndoMarker() => true;
        public override IDisposable AcquireLock() => null;
        public override IDisposable AcquireLock(string globalCommandName, string localCommandName) => null;
        public override bool RecordingForUndo => true;
        public override IDisposable TemporarilyDisableUndoRecording() => null;
        public override bool IsUndoRecordingTemporarilyDisabled => false;
        public override bool IsUndoing => false;
        public override BoolFlag UndoRecordingEnabled => null;
        public override bool CanRecordUndo => true;
        protected override IUndoBlock CreateUndoBlock(string boundaryName) => new Block(this);
    }

    private sealed class Block : AbstractUndoBlock
    {
        public int Closed;
        public Block(AbstractMapUndoService service) : base(service) { }
        protected override void CloseBlock() => Closed++;
    }

    [Fact]
    public void AProviderWithOptionsThatStaysUnfilteredPassesItsOwnCheck()
    {
        var provider = new OptionsProvider();

        Assert.Equal(DefaultSelectionProvider.NoFilter, provider.Filter);
    }

    [Fact]
    public void DisposingAnUndoBlockTwiceClosesItOnce()
    {
        var service = new UndoService();
        // SetUndoBlock returns the block made by CreateUndoBlock, hence the cast to Block.
        var block = (Block)service.SetUndoBlock("move");

        block.Dispose();
        block.Dispose();

        // The second Dispose does not call CloseBlock again, and the service is left with no
        // active block.
        Assert.Equal(1, block.Closed);
        Assert.Null(service.ActiveUndoBlock);
    }
}
