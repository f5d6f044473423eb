/*
 * Declares lookups of KnowledgeVault records by long id or by name, either singly or in batches,
 * plus a call that lists them all.
 */
namespace Autodesk.Connectivity.WebServices
{
    public interface IFilestoreVaultService
    {
        KnowledgeVault[] GetAllKnowledgeVaults( );

        KnowledgeVault GetKnowledgeVaultById( long id);

        KnowledgeVault GetKnowledgeVaultByName( string name);

        KnowledgeVault[] GetKnowledgeVaultsByIds(long[] ids );

        KnowledgeVault[] GetKnowledgeVaultsByNames( string[] names );
    }
}
