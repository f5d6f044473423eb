/*
 * Holds label definition text values as plain string auto-properties, each tagged with an
 * attribute that pairs the LabelDef type with one member name. The class has no logic of its own;
 * the attributes only carry the type and the member name.
 */
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Tools.DataValidation;

namespace Autodesk.Map.IM.Administrator
{
    [Obfuscation(Exclude = true)]
    internal class LabelDefValidator
    {
        /// <summary>
        /// The member name is a string literal, so renaming this property leaves the name the
        /// attribute carries unchanged. Each literal here matches its property's name.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(LabelDef), "Name")]
        public string Name
        {
            get;
            set;
        }

        [UnderlyingLayerValidationRule(typeof(LabelDef), "SelectStatement")]
        public string SelectStatement
        {
            get;
            set;
        }

        [UnderlyingLayerValidationRule(typeof(LabelDef), "GeomSelectStatement")]
        public string GeomSelectStatement
        {
            get;
            set;
        }

        [UnderlyingLayerValidationRule(typeof(LabelDef), "ScaleSelectStatement")]
        public string ScaleSelectStatement
        {
            get;
            set;
        }

        [UnderlyingLayerValidationRule(typeof(LabelDef), "Example")]
        public string Example
        {
            get;
            set;
        }

        [UnderlyingLayerValidationRule(typeof(LabelDef), "Prefix")]
        public string Prefix
        {
            get;
            set;
        }

        /// <summary>
        /// Suffix follows the same pairing as Prefix, with its own LabelDef member name.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(LabelDef), "Suffix")]
        public string Suffix
        {
            get;
            set;
        }
    }
}
