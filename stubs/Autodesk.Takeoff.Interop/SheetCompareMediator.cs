// Stand-in for the drawing viewer's sheet comparison (Autodesk.Takeoff.Interop): the viewer hands its
// compare processor over through SheetCompareReady, and the processor compares the sheet loaded in a
// second viewer with the active one, drawing each difference as a markup. There is no drawing here:
// the processor is ready from the start, so a subscriber gets it at once; the loaded sheet is a plain
// sheet (none of the model, image, bill-of-materials or report kinds), two sheets show no difference
// and no difference geometry is drawn.
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Interop
{
    public class SheetCompareMediator
    {
        private readonly MSheetCompareProcessor mProcessor = new MSheetCompareProcessor();

        public event EventHandler<SheetCompareReadyEventArgs> SheetCompareReady
        {
            add { value(this, new SheetCompareReadyEventArgs(mProcessor)); }
            remove { }
        }
    }

    public class SheetCompareReadyEventArgs : EventArgs
    {
        public SheetCompareReadyEventArgs(MSheetCompareProcessor processor)
        {
            SheetCompareProcessor = processor;
        }

        public MSheetCompareProcessor SheetCompareProcessor { get; private set; }
    }

    public enum CompareSectionType
    {
        NotCompatible,
        Model,
        Image,
        BOM,
        Report
    }

    public class MSheetCompareProcessor
    {
        public int AdditionColor { get; private set; }

        public int DeletionColor { get; private set; }

        public int Tolerance { get; private set; }

        public int GetSectionType(CompositeViewer viewer)
        {
            return (int)CompareSectionType.NotCompatible;
        }

        public void SetCompareOptions(int additionColor, int deletionColor, int tolerance)
        {
            AdditionColor = additionColor;
            DeletionColor = deletionColor;
            Tolerance = tolerance;
        }

        public IList<DifferenceItem> Compare(CompositeViewer viewer)
        {
            return new List<DifferenceItem>();
        }

        public void CreateCompareGeometry(DifferenceItem difference)
        {
        }

        public void LazyCreateCompare(IList<string> resourceGUIDs, string href)
        {
        }
    }
}
