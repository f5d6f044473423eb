using System.Collections.Generic;

namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// What the code compiled from a rule gets from the program that runs it: the objects the rule
    /// text names (Parameter, MultiValue, Logger, ...), and what the program needs to map the
    /// compiled code back to the rule text.
    /// </summary>
    public interface IRulesHost
    {
        IParamDynamic GetParamDynamic();
        IMultiValueParam GetMultiValueParam();
        IRuleLogger GetLogger();
        IRuleArguments GetRuleArguments();
        ISharedVariable GetSharedVariable();
        ICadWorkPlane GetWorkPlane();
        ICadSketch GetCadSketch();
        IiProperties GetiProperties();
        ICadFeature GetCadFeature();
        ISheetMetal GetSheetMetal();
        IiPartRowChanger GetiPartRowChanger();
        IiFeatureRowChanger GetiFeatureRowChanger();
        ICadBom GetCadBom();
        IAssemConstraint GetAssemConstraint();
        IAssemJoint GetAssemJoint();
        ICadComponent GetCadComponent();
        ICadMeasure GetMeasure();
        IGoExcel GetGoExcel();
        ILowLevelSupport GetLowLevelSupport();
        IiLogicForm GetiLogicForm();
        IManagedAssembly GetManagedAssembly();
        IManagedDrawing GetManagedDrawing();

        /// <summary>
        /// The file name the compiled code of a rule is known by: the main rule when ruleName and
        /// externalFileName are null, a rule of the document by its name, or an external file.
        /// </summary>
        string GetTempSourceFileName(string folder, string ruleName, string externalFileName);

        /// <summary>
        /// The rule text line of a line of the compiled code; 0 for the lines the program wrote.
        /// </summary>
        int GetUserLineNum(int execLineNum);

        string ResolveRuleFilename(string name);

        /// <summary>
        /// The references that the rule's header adds; with sources, also the "sourceFile://" and
        /// "rule://" entries of the code files it adds.
        /// </summary>
        List<string> get_DllsToLoad(bool withSources);
    }
}
