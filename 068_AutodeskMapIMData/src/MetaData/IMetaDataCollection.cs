/*
 * Declares what an entry collection offers to its entries: deleting, saving and lazily loading one
 * entry, resetting its state, a notice before an attribute changes, and its field metadata.
 */
using JetBrains.Annotations;

using Autodesk.Map.IM.Data.Provider;


namespace Autodesk.Map.IM.Data.MetaData
{
    [PublicAPI]
    public interface IMetaDataCollection : IWorkDisconnectedProvider
    {
        void Delete([NotNull] MetaDataEntry entry);

        void Update([NotNull] MetaDataEntry entry);

        void LoadLazyValues(MetaDataEntry entry);

        /// <summary>
        /// Reset the status of the metadata collection.
        /// </summary>
        void Reset();

        void AttributeModifying(MetaDataEntry entry, string name, int index, object oldValue, object newValue);

        MetaDataInformation GetMetaDataInfo();
    }
}
