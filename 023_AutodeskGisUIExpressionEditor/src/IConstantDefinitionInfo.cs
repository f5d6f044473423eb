namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// Ties a constant to the side of the builder it appears on and to its constant type.
    /// </summary>
    public interface IConstantDefinitionInfo
    {
        string Name { get; }
        VisibleType VisibleType { get; set; }
        ConstantType ConstantType { get; set; }

        //If 'NeedsSpecialHandling' is true we need to handle our selves the reseting and editing of the attribute definition.
        bool NeedsSpecialHandling { get; set; }
    }
}
