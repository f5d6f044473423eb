/*
 * Parameter data types, each building the matching parameter control spec. The base class copies
 * the name, the read-only flag and the comment into the spec. The multi-value types derive from
 * their single-value kinds but return multi-value controls.
 */
namespace Autodesk.iLogic.UiBuilder
{
    public class Parameter : InventorDatum
    {
        public bool AlwaysReadOnly { get; set; }

        public bool IsKey { get; set; }

        public string Comment { get; set; }

        public Parameter() { }

        /// <summary>
        /// IsKey is stored here but not passed on by SetControlSpecProperties.
        /// </summary>
        public Parameter(string name, bool alwaysReadOnly, bool isKey, string comment) : base(name)
        {
            AlwaysReadOnly = alwaysReadOnly; IsKey = isKey; Comment = comment;
        }

        /// <summary>
        /// Name is used as both the element name and the parameter name, and the comment becomes
        /// the tooltip.
        /// </summary>
        public void SetControlSpecProperties(ParameterControl pcs)
        {
            pcs.Name = Name;
            pcs.ParameterName = Name;
            pcs.AlwaysReadOnly = AlwaysReadOnly;
            pcs.ToolTip = Comment;
        }
    }

    public class NumericParameter : Parameter
    {
        public override UiElement CreateElementSpec()
        {
            var pcs = new NumericParameterControl();
            SetControlSpecProperties(pcs);
            return pcs;
        }
    }

    public class TextParameter : Parameter
    {
        public override UiElement CreateElementSpec()
        {
            var pcs = new TextParameterControl();
            SetControlSpecProperties(pcs);
            return pcs;
        }
    }

    public class BooleanParameter : Parameter
    {
        public override UiElement CreateElementSpec()
        {
            var pcs = new BooleanParameterControl();
            SetControlSpecProperties(pcs);
            return pcs;
        }
    }

    public class MultiValueNumericParameter : NumericParameter
    {
        public override UiElement CreateElementSpec()
        {
            // Overrides the numeric version so a multi-value parameter gets a multi-value control
            // instead of a plain numeric one.
            var pcs = new MultiValueNumericParameterControl();
            SetControlSpecProperties(pcs);
            return pcs;
        }
    }

    public class MultiValueTextParameter : TextParameter
    {
        public override UiElement CreateElementSpec()
        {
            // Overrides the text version in the same way for multi-value text parameters.
            var pcs = new MultiValueTextParameterControl();
            SetControlSpecProperties(pcs);
            return pcs;
        }
    }
}
