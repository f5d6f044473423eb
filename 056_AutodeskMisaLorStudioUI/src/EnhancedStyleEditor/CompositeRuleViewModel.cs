using System.Collections.Generic;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Gis.UI.StyleEditor;

namespace Autodesk.Gis.UI.EnhancedStyleEditor.ViewModel
{
    /// <summary>
    /// A symbol of a composite rule as the enhanced style editor lists it.
    /// </summary>
    public class SymbolInstanceViewModel
    {
        public SymbolInstanceViewModel(SymbolInstance symbolInstance)
        {
            SymbolInstance = symbolInstance;
        }

        public SymbolInstance SymbolInstance { get; private set; }

        /// <summary>True when the symbol draws text only: an inline symbol whose graphics are all Text.</summary>
        public bool IsTextSymbol
        {
            get
            {
                SimpleSymbolDefinition symbol = SymbolInstance.SimpleSymbolDefinition;
                if (symbol == null || symbol.Graphics == null || symbol.Graphics.GraphicBases.Count == 0)
                    return false;
                foreach (GraphicBase graphic in symbol.Graphics.GraphicBases)
                {
                    if (!(graphic is Text))
                        return false;
                }
                return true;
            }
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(SymbolInstance.ResourceId) ? SymbolInstance.GeometryContext.ToString() : SymbolInstance.ResourceId;
        }
    }

    /// <summary>
    /// A composite rule (its legend label, filter and symbols) as the enhanced style editor edits
    /// it, with the style editor context that previews it. The kind of rule follows the geometry
    /// context of its symbols.
    /// </summary>
    public class CompositeRuleViewModel
    {
        private readonly List<SymbolInstanceViewModel> symbolInstances = new List<SymbolInstanceViewModel>();

        public CompositeRuleViewModel(CompositeRule rule, IStyleEditorContext context)
        {
            Rule = rule;
            Context = context;
            if (rule.CompositeSymbolization != null)
            {
                foreach (SymbolInstance instance in rule.CompositeSymbolization.SymbolInstances)
                    symbolInstances.Add(new SymbolInstanceViewModel(instance));
            }
        }

        public CompositeRule Rule { get; private set; }
        public IStyleEditorContext Context { get; private set; }

        /// <summary>Raised when an edit of the rule needs the drawing regenerated (the CAD host's style ribbon listens).</summary>
        public event System.EventHandler RegenEvent;

        public List<SymbolInstanceViewModel> SymbolInstances
        {
            get { return symbolInstances; }
        }

        public bool IsAreaRule
        {
            get { return HasContext(GeometryContextType.Area) || HasContext(GeometryContextType.Polygon); }
        }

        public bool IsLineRule
        {
            get { return HasContext(GeometryContextType.Line); }
        }

        public bool IsPointRule
        {
            get { return HasContext(GeometryContextType.Point) || HasContext(GeometryContextType.PointContext); }
        }

        private bool HasContext(GeometryContextType type)
        {
            foreach (SymbolInstanceViewModel instance in symbolInstances)
            {
                if (instance.SymbolInstance.GeometryContext == type)
                    return true;
            }
            return false;
        }
    }
}
