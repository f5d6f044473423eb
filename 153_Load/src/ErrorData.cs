/*
 * Pairs a class name with a conversion error and a count that starts at zero.
 */
using Autodesk.MisaLor.Studio.Load;

// Error data structure
public class ErrorData
{
    public string className;
    public DwgConversionErrors error;
    public int count;

    public ErrorData()
    {
        count = 0;
    }        
}
