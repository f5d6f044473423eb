/*
 * Holds what was found on one drawing layer: a color, three flags, a list of block names and a
 * source file.
 */
using System.Collections;

public class AcadLayerData
{
    public string color;
    public bool hasBlockRefs;
    public bool hasText;
    public bool hasSomething;

    public ArrayList blockNames;
    public string sourceFile;

    public AcadLayerData()
    {
        color = null;
        hasBlockRefs = false;
        hasText = false;
        hasSomething = false;

        // The list starts empty rather than null, so names can be added without a null check.
        blockNames = new ArrayList();
        sourceFile = null;
    }
}
