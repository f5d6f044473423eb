using System;
using System.Globalization;
using Autodesk.iLogic.Core.Resources;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Types;
using Inventor;

namespace Autodesk.iLogic.Runtime
{
    /// <summary>
    /// A drawing as the drawing functions of rules see it: its sheets, the model it shows, and the
    /// drawing whose borders and title blocks it takes (ResourceFileName).
    /// </summary>
    public class CadDrawing : ICadDrawing
    {
        private readonly Document _doc;
        private readonly InventorServerObject _server;

        public CadDrawing(Document doc, InventorServerObject server)
        {
            _doc = doc;
            _server = server;
        }

        internal DrawingDocument DrawingDocument { get { return _doc as DrawingDocument; } }

        internal InventorServerObject Server { get { return _server; } }

        /// <summary>
        /// The drawing whose border and title block definitions SetBorder and SetTitleBlock copy
        /// in when this drawing has none of that name.
        /// </summary>
        public string ResourceFileName { get; set; }

        /// <summary>
        /// Whether definitions copied from the resource drawing stay when they are replaced.
        /// </summary>
        public bool KeepExtraResources { get; set; }

        /// <summary>
        /// Throws when the rule's document is no drawing.
        /// </summary>
        public void DocumentCheck()
        {
            if (DrawingDocument == null)
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "ThisDrawing: {0} is not a drawing.", _doc.DisplayName));
        }

        public ICadDrawingSheet ActiveSheet
        {
            get
            {
                DocumentCheck();
                return new CadDrawingSheet(this, DrawingDocument.ActiveSheet, _server);
            }
        }

        public ICadDrawingSheet get_Sheet(string sheetName)
        {
            DocumentCheck();
            foreach (Sheet sheet in DrawingDocument.Sheets)
            {
                if (string.Equals(sheet.Name, sheetName, StringComparison.OrdinalIgnoreCase))
                    return new CadDrawingSheet(this, sheet, _server);
            }
            throw new ArgumentException(string.Format(DrawingExceptionMessages.SheetNotFound, sheetName));
        }

        /// <summary>
        /// The document that the first view of the drawing shows; null for a drawing without views.
        /// </summary>
        public Document ModelDocument
        {
            get
            {
                DocumentCheck();
                foreach (Sheet sheet in DrawingDocument.Sheets)
                {
                    foreach (DrawingView view in sheet.DrawingViews)
                        return CadDrawingView.ViewDocument(view);
                }
                return null;
            }
        }

        /// <summary>
        /// The document that holds the model states of the model document: its factory, or the
        /// model document itself.
        /// </summary>
        public Document ModelFactoryDocument
        {
            get { return CadDrawingView.FactoryOf(ModelDocument); }
        }

        /// <summary>
        /// The drawing's border or title block definition of that name; when the drawing has none,
        /// the one of the resource drawing, copied in.
        /// </summary>
        internal T FindDefinition<T>(Func<DrawingDocument, System.Collections.IEnumerable> definitions, string name) where T : class
        {
            T found = FindIn<T>(definitions(DrawingDocument), name);
            if (found != null || string.IsNullOrEmpty(ResourceFileName))
                return found;

            var resource = (DrawingDocument)_server.Documents.Open(ResourceFileName, false);
            try
            {
                T fromResource = FindIn<T>(definitions(resource), name);
                return fromResource == null ? null : (T)((dynamic)fromResource).CopyTo(DrawingDocument);
            }
            finally
            {
                ((Document)resource).Close(true);
            }
        }

        private static T FindIn<T>(System.Collections.IEnumerable definitions, string name) where T : class
        {
            foreach (object definition in definitions)
            {
                if (string.Equals(((dynamic)definition).Name, name, StringComparison.OrdinalIgnoreCase))
                    return (T)definition;
            }
            return null;
        }
    }

    /// <summary>
    /// A sheet of a drawing: its size (in the drawing's length units), border and title block.
    /// </summary>
    public class CadDrawingSheet : ICadDrawingSheet
    {
        private readonly CadDrawing _drawing;
        private readonly Sheet _sheet;
        private readonly InventorServerObject _server;

        public CadDrawingSheet(CadDrawing drawing, Sheet sheet, InventorServerObject server)
        {
            _drawing = drawing;
            _sheet = sheet;
            _server = server;
        }

        internal Sheet Sheet { get { return _sheet; } }

        internal CadDrawing Drawing { get { return _drawing; } }

        public string Name { get { return _sheet.Name; } }

        /// <summary>
        /// The size's name without its "k" and "DrawingSheetSize" parts: "A3", "Custom".
        /// </summary>
        public string Size
        {
            get { return _sheet.Size.ToString().Replace("DrawingSheetSize", string.Empty).TrimStart('k'); }
        }

        public double Height { get { return ToDocumentUnits(_sheet.Height); } }

        public double Width { get { return ToDocumentUnits(_sheet.Width); } }

        public string TitleBlock
        {
            get { return _sheet.TitleBlock == null ? string.Empty : _sheet.TitleBlock.Name; }
            set { SetTitleBlock(value); }
        }

        public string Border
        {
            get { return _sheet.Border == null ? string.Empty : _sheet.Border.Name; }
            set { SetBorder(value); }
        }

        public void ChangeSize(string size, bool moveBorderItems = true)
        {
            var sizeEnum = (DrawingSheetSizeEnum)Enum.Parse(typeof(DrawingSheetSizeEnum), "k" + size + "DrawingSheetSize", true);
            _sheet.ChangeSize(sizeEnum, MoveBorderItems: moveBorderItems);
        }

        public void ChangeSize(double customHeight, double customWidth, bool moveBorderItems = true)
        {
            _sheet.ChangeSize(DrawingSheetSizeEnum.kCustomDrawingSheetSize, ToDatabaseUnits(customHeight), ToDatabaseUnits(customWidth), moveBorderItems);
        }

        public ICadDrawingView get_View(string viewName)
        {
            foreach (DrawingView view in _sheet.DrawingViews)
            {
                if (string.Equals(view.Name, viewName, StringComparison.OrdinalIgnoreCase))
                    return new CadDrawingView(view, this);
            }
            throw new ArgumentException(string.Format(DrawingExceptionMessages.ViewNotFound, viewName));
        }

        /// <summary>
        /// Replaces the sheet's border by the definition of that name; the prompted entries fill
        /// its prompted texts in order.
        /// </summary>
        public void SetBorder(string borderName, params string[] promptedEntries)
        {
            var definition = _drawing.FindDefinition<BorderDefinition>(d => d.BorderDefinitions, borderName)
                ?? throw new ArgumentException(borderName);
            _sheet.Border?.Delete();
            _sheet.AddBorder(definition, PromptStrings(promptedEntries));
        }

        /// <summary>
        /// Replaces the sheet's title block by the definition of that name; the prompted entries
        /// fill its prompted texts in order.
        /// </summary>
        public void SetTitleBlock(string titleBlockName, params string[] promptedEntries)
        {
            var definition = _drawing.FindDefinition<TitleBlockDefinition>(d => d.TitleBlockDefinitions, titleBlockName)
                ?? throw new ArgumentException(titleBlockName);
            _sheet.TitleBlock?.Delete();
            _sheet.AddTitleBlock(definition, PromptStrings: PromptStrings(promptedEntries));
        }

        private static object PromptStrings(string[] promptedEntries)
        {
            return promptedEntries == null || promptedEntries.Length == 0 ? null : promptedEntries;
        }

        internal double ToDocumentUnits(double length)
        {
            UnitsOfMeasure units = ((Document)_drawing.DrawingDocument).UnitsOfMeasure;
            return units.ConvertUnits(length, UnitsTypeEnum.kDatabaseLengthUnits, units.LengthUnits);
        }

        internal double ToDatabaseUnits(double length)
        {
            return DocumentUnitsPoint.ToDatabase(((Document)_drawing.DrawingDocument).UnitsOfMeasure, length);
        }
    }

    /// <summary>
    /// A drawing view: its size, scale and position, in the drawing's length units.
    /// </summary>
    public class CadDrawingView : ICadDrawingView
    {
        private readonly DrawingView _view;
        private readonly CadDrawingSheet _sheet;

        public CadDrawingView(DrawingView view, CadDrawingSheet sheet)
        {
            _view = view;
            _sheet = sheet;
        }

        internal DrawingView View { get { return _view; } }

        public double Height { get { return _sheet.ToDocumentUnits(_view.Height); } }

        public double Width { get { return _sheet.ToDocumentUnits(_view.Width); } }

        public double Scale
        {
            get { return _view.Scale; }
            set { _view.Scale = value; }
        }

        public string ScaleString
        {
            get { return _view.ScaleString; }
            set { _view.ScaleString = value; }
        }

        public DocumentUnitsPoint2d Center
        {
            get
            {
                Document drawing = (Document)_sheet.Drawing.DrawingDocument;
                var point = new DocumentUnitsPoint2d(_sheet.Drawing.Server, drawing.UnitsOfMeasure, 0, 0);
                point.InDatabaseUnits = _view.Center;
                return point;
            }
            set { _view.Center = value.InDatabaseUnits; }
        }

        public void SetCenter(double centerX, double centerY)
        {
            _view.Center = _sheet.Drawing.Server.TransientGeometry.CreatePoint2d(_sheet.ToDatabaseUnits(centerX), _sheet.ToDatabaseUnits(centerY));
        }

        /// <summary>
        /// Places the view so that its box is the given distances from a corner of the sheet.
        /// </summary>
        public void SetSpacingToCorner(double distanceX, double distanceY, SheetCorner corner = SheetCorner.SheetBottomLeftCorner)
        {
            Sheet sheet = _sheet.Sheet;
            double dx = _sheet.ToDatabaseUnits(distanceX) + _view.Width / 2;
            double dy = _sheet.ToDatabaseUnits(distanceY) + _view.Height / 2;
            bool right = corner == SheetCorner.SheetBottomRightCorner || corner == SheetCorner.SheetTopRightCorner;
            bool top = corner == SheetCorner.SheetTopLeftCorner || corner == SheetCorner.SheetTopRightCorner;
            _view.Center = _sheet.Drawing.Server.TransientGeometry.CreatePoint2d(right ? sheet.Width - dx : dx, top ? sheet.Height - dy : dy);
        }

        /// <summary>
        /// The gap between the boxes of this view and the other, along the axis on which they
        /// lie side by side (horizontal when they overlap vertically).
        /// </summary>
        public double get_SpacingBetween(ICadDrawingView otherView)
        {
            DrawingView other = ViewOf(otherView);
            return _sheet.ToDocumentUnits(Gap(other, SideBySideHorizontally(other)));
        }

        public double get_SpacingBetween(string otherViewName)
        {
            return get_SpacingBetween(_sheet.get_View(otherViewName));
        }

        /// <summary>
        /// Moves this view so that the gap to the other is the value; the other stays in place.
        /// </summary>
        public void set_SpacingBetween(ICadDrawingView otherView, double value)
        {
            DrawingView other = ViewOf(otherView);
            bool horizontal = SideBySideHorizontally(other);
            double move = _sheet.ToDatabaseUnits(value) - Gap(other, horizontal);
            Point2d center = _view.Center;
            double sign = horizontal ? Math.Sign(center.X - other.Center.X) : Math.Sign(center.Y - other.Center.Y);
            _view.Center = _sheet.Drawing.Server.TransientGeometry.CreatePoint2d(
                center.X + (horizontal ? sign * move : 0), center.Y + (horizontal ? 0 : sign * move));
        }

        public void set_SpacingBetween(string otherViewName, double value)
        {
            set_SpacingBetween(_sheet.get_View(otherViewName), value);
        }

        public Document ModelDocument { get { return ViewDocument(_view); } }

        public Document ModelFactoryDocument { get { return FactoryOf(ModelDocument); } }

        public ICadViewBalloons Balloons { get { return new CadViewBalloons(_view); } }

        private bool SideBySideHorizontally(DrawingView other)
        {
            return Math.Abs(_view.Center.Y - other.Center.Y) < (_view.Height + other.Height) / 2;
        }

        private double Gap(DrawingView other, bool horizontal)
        {
            return horizontal
                ? Math.Abs(_view.Center.X - other.Center.X) - (_view.Width + other.Width) / 2
                : Math.Abs(_view.Center.Y - other.Center.Y) - (_view.Height + other.Height) / 2;
        }

        private static DrawingView ViewOf(ICadDrawingView view)
        {
            switch (view)
            {
                case CadDrawingView cadView: return cadView._view;
                case IManagedDrawingView managedView: return managedView.NativeEntity;
                default: throw new ArgumentException(nameof(view));
            }
        }

        internal static Document ViewDocument(DrawingView view)
        {
            return view.ReferencedDocumentDescriptor?.ReferencedDocument as Document;
        }

        internal static Document FactoryOf(Document model)
        {
            if (model is PartDocument part)
                return part.ComponentDefinition.FactoryDocument as Document ?? model;
            if (model is AssemblyDocument assembly)
                return assembly.ComponentDefinition.FactoryDocument as Document ?? model;
            return model;
        }
    }

    /// <summary>
    /// The balloons of a drawing view: those attached to it on its sheet.
    /// </summary>
    public class CadViewBalloons : ICadViewBalloons
    {
        private readonly DrawingView _view;

        public CadViewBalloons(DrawingView view)
        {
            _view = view;
        }
    }
}
