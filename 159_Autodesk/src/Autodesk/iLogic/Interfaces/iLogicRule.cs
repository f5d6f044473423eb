using System.Runtime.InteropServices;

namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// A document rule as the automation API hands it out (AddRule, GetRule, the rule enumerator);
    /// RunRuleDirect runs it again.
    /// </summary>
    [ComVisible(true)]
    public interface iLogicRule
    {
        string Name { get; }
    }
}
