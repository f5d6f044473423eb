using System.IO;
using System.Xml.Serialization;

namespace Autodesk.Factory.FactoryApiCurrency
{
    /// <summary>
    /// The identity of a catalog asset as it crosses the API: the asset's id (a GUID text), its
    /// name and the chosen variant. An asset moniker is this object written as XML.
    /// </summary>
    public class ApiAssetId
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public string VariantName { get; set; }

        /// <summary>Reads an asset id from its moniker; malformed text throws.</summary>
        public static ApiAssetId ReadFromString(string moniker)
        {
            using (var reader = new StringReader(moniker))
            {
                return (ApiAssetId)new XmlSerializer(typeof(ApiAssetId)).Deserialize(reader);
            }
        }
    }
}
