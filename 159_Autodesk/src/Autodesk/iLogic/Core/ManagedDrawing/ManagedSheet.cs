/*
 * Wraps one native sheet for both the managed and the CAD sheet interfaces. Managed collections of
 * dimensions, views, balloons, centerlines, centermarks and notes are built on first access, each
 * with this sheet as parent, and then reused. Size, border, title block and the CAD view lookup
 * are delegated to a CadDrawingSheet created in the constructor.
 */
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Runtime;
using Inventor;

namespace Autodesk.iLogic.Core.ManagedDrawing
{
    /// <summary>
    /// Managed wrapper around Inventor.Sheet.
    /// Scope: Drawing level.
    /// </summary>
    internal class ManagedSheet : IManagedSheet, ICadDrawingSheet
    {
        private readonly Sheet _sheet;
        private readonly ManagedDrawing _parentDrawing;
        private readonly CadDrawingSheet _cadSheet;
        
        internal ManagedSheet(Sheet sheet, ManagedDrawing parentDrawing)
        {
            _sheet = sheet;
            _parentDrawing = parentDrawing;
            // Built once from the parent drawing's CadDrawing, the native sheet and the server
            // object; every size, border and title-block member goes through it.
            _cadSheet = new CadDrawingSheet(parentDrawing.CadDrawing, sheet, iLogicCentral.Instance.InventorServerObject);
        }

        public string Name => _sheet.Name;

        public Sheet NativeEntity => _sheet;

        /// <summary>
        /// Child collections reach the drawing's named entities, document, drawing manager and
        /// position tolerance through this property.
        /// </summary>
        internal ManagedDrawing ParentDrawing => _parentDrawing;

        private ManagedDrawingDimensions _drawingDimensions;
        public IManagedDrawingDimensions DrawingDimensions
        {
            get
            {
                // Created on first access and kept, so repeated reads return the same collection
                // object along with its name cache.
                if (_drawingDimensions is null)
                {
                    _drawingDimensions = new ManagedDrawingDimensions(_sheet.DrawingDimensions, this);
                }

                return _drawingDimensions;
            }
        }

        private ManagedDrawingViews _drawingViews;
        public IManagedDrawingViews DrawingViews
        {
            get
            {
                if (_drawingViews is null)
                {
                    _drawingViews = new ManagedDrawingViews(_sheet.DrawingViews, this);
                }

                return _drawingViews;
            }
        }

        /// <summary>
        /// The IManagedSheet view lookup returns a managed view through DrawingViews, while the
        /// public get_View below serves ICadDrawingSheet from the CadDrawingSheet.
        /// </summary>
        IManagedDrawingView IManagedSheet.get_View(string viewName) => DrawingViews.ItemByName(viewName);

        private ManagedBalloons _balloons;
        public IManagedBalloons Balloons
        {
            get
            {
                if (_balloons is null)
                {
                    _balloons = new ManagedBalloons(_sheet.Balloons, this);
                }

                return _balloons;
            }
        }

        private ManagedCenterlines _centerlines;
        public IManagedCenterlines Centerlines
        {
            get
            {
                if (_centerlines is null)
                {
                    _centerlines = new ManagedCenterlines(_sheet.Centerlines, this);
                }

                return _centerlines;
            }
        }


        private ManagedCentermarks _centermarks;
        public IManagedCentermarks Centermarks
        {
            get
            {
                if (_centermarks is null)
                {
                    _centermarks = new ManagedCentermarks(_sheet.Centermarks, this);
                }

                return _centermarks;
            }
        }

        private ManagedDrawingNotes _drawingNotes;
        public IManagedDrawingNotes DrawingNotes
        {
            get
            {
                if (_drawingNotes is null)
                {
                    _drawingNotes = new ManagedDrawingNotes(_sheet.DrawingNotes, this);
                }

                return _drawingNotes;
            }
        }

        /// <summary>
        /// Exposes the same CadDrawingSheet instance that the delegating members below use.
        /// </summary>
        internal CadDrawingSheet CadDrawingSheet => _cadSheet;

        /// <summary>
        /// Both Name members read the native sheet's name, not the CadDrawingSheet's.
        /// </summary>
        string ICadDrawingSheet.Name => this._sheet.Name;

        public string Size => _cadSheet.Size;

        public double Height => _cadSheet.Height;

        public double Width => _cadSheet.Width;

        /// <summary>
        /// Returns the same native sheet as NativeEntity.
        /// </summary>
        public Sheet Sheet => _sheet;

        public string TitleBlock
        {
            get => _cadSheet.TitleBlock;
            set => _cadSheet.TitleBlock = value;
        }

        public string Border
        {
            get => _cadSheet.Border;
            set => _cadSheet.Border = value;
        }

        /// <summary>
        /// Both overloads pass moveBorderItems on unchanged; it defaults to true.
        /// </summary>
        public void ChangeSize(string size, bool moveBorderItems = true)
        {
            _cadSheet.ChangeSize(size, moveBorderItems);
        }

        public void ChangeSize(double customHeight, double customWidth, bool moveBorderItems = true)
        {
            _cadSheet.ChangeSize(customHeight, customWidth, moveBorderItems);
        }

        public ICadDrawingView get_View(string viewName) => _cadSheet.get_View(viewName);


        public void SetBorder(string borderName, params string[] promptedEntries)
        {
            _cadSheet.SetBorder(borderName, promptedEntries);
        }

        public void SetTitleBlock(string titleBlockName, params string[] promptedEntries)
        {
            _cadSheet.SetTitleBlock(titleBlockName, promptedEntries);
        }
    }
}
