// Stands in for the feature data access library's native (C++) layer, as the mixed-mode studio
// FDO assembly sees it: the identifier node, the binary operation codes and the polygon handle.
public unsafe partial struct FdoIdentifier
{
    public char* Text;
}

public enum FdoBinaryOperations
{
    eAdd,
    eSubtract,
    eMultiply,
    eDivide
}

public partial struct FdoIPolygon
{
}
