/*
 * Defines the numbering-scheme calls: creating, updating, enabling, deleting and listing schemes
 * per entity class, choosing a default scheme, and generating numbers from a scheme plus its field
 * inputs.
 */
using Autodesk.Connectivity.WebServicesTools;

namespace Autodesk.Connectivity.WebServices
{
  public interface INumberingService
  {
    NumSchm AddNumberingScheme(string entityClassId, string schemeName, string providerName, NumSchmField[] fields, bool toUpperCase, bool reuseNumbers);
    bool[] CheckRolePermissions(string[] svcMethods, string entityClassId);
    void DeleteNumberingScheme(long numberingSchemeId);
    void DeleteNumberingSchemeUnconditional(long numberingSchemeId);
    NumSchm[] EnableNumberingSchemes(long[] schemeIds, bool enable);
    string GenerateNumberBySchemeId(long numberingSchemeId, string[] fieldInputs);
    /// <summary>
    /// Batch counterpart of GenerateNumberBySchemeId: where that call takes one scheme id and a
    /// string[] of inputs, this takes arrays of scheme ids and of StringArray inputs.
    /// </summary>
    string[] GenerateNumbersBySchemeIds(long[] numberingSchemeIds, StringArray[] fieldInputs);
    NumProv[] GetNumberingProviders();
    NumSchm GetNumberingSchemeById(long schemeId);
    NumSchm[] GetNumberingSchemes(string entityClassId, NumSchmType nst);
    void SetDefaultNumberingScheme(string entityClassId, long schemeId);
    NumSchm UpdateNumberingScheme(long schemeId, string schemeName, string providerName, NumSchmField[] fields, bool toUpperCase, bool reuseNumbers);
  }
}
