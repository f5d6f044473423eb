/*
 * Describes a property, possibly a calculation from an expression, and the names it depends on.
 */
using System.Collections;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    public interface IPropertyDefinitionInfo
    {
        ArrayList Dependecies { get; }
        bool HasDependecies { get; }
        string Name { get; }
        string Expression { get; }
        bool IsCalculation { get; }
    }
}
