// Stand-in for the host's (Inventor) transient attribute sets, as Autodesk.iLogic.Core calls
// them: a set that is not saved with the document. Plain stand-in: the host implements it.
namespace Inventor
{
    public partial interface AttributeSets
    {
        AttributeSet AddTransient(string AttributeSetName, bool CopyWithOwner = false);
    }
}
