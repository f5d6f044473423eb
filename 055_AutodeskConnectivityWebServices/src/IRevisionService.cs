/*
 * Defines revision-scheme calls: sequences hold labels and a start index, definitions combine
 * primary, secondary and tertiary sequence ids with a separator character, and next revision
 * numbers are computed for masters.
 */
using Autodesk.Connectivity.WebServicesTools;

namespace Autodesk.Connectivity.WebServices
{
  public interface IRevisionService
  {
    RevDef AddRevisionDefinition(string name, string descr, char separator, long primarySeqId, long secondarySeqId, long tertiarySeqId, string[] comments);
    /// <summary>
    /// Creates a definition together with one new sequence in a single call, rather than
    /// AddRevisionSequence followed by AddRevisionDefinition.
    /// </summary>
    RevDefInfo AddRevisionDefinitionAndSequence(string defName, string defDescription, char delimiter, string seqName, string[] labels, int startIndex);
    RevSeq AddRevisionSequence(string name, string[] labels, int startIndex);
    bool[] CheckRolePermissions(string[] svcMethods, string entityClassId);
    void DeleteRevisionDefinition(long revDefId);
    void DeleteRevisionSequences(long[] revSeqIds);
    RevDefInfo GetAllRevisionDefinitionInfo();
    /// <summary>
    /// Takes master ids and revision definition ids side by side and returns StringArray values of
    /// next revision numbers.
    /// </summary>
    StringArray[] GetNextRevisionNumbersByMasterIds(long[] masterIds, long[] revDefIds);
    BhvDelRestric[] GetRevisionDefinitionDeleteRestrictionsById(long revDefId);
    long[] GetRevisionDefinitionIdsByMasterIds(long[] masterIds);
    RevDefInfo GetRevisionDefinitionInfoByIds(long[] revDefIds);
    RevDef UpdateRevisionDefinition(long revDefId, string name, string descr, char delimiter, long primarySeqId, long secondarySeqId, long tertiarySeqId, string[] comments);
    RevSeq UpdateRevisionSequence(long revSeqenceId, string name, string[] labels, int startIndex);
  }
}
