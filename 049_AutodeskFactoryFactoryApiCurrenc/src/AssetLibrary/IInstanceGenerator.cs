/*
 * Declares how representation instances are produced from AssetInstanceServiceOptions, one at a
 * time or as a keyed batch, with settable library paths and a lowest required release.
 */
using System.Collections.Generic;

namespace Autodesk.Factory.FactoryApiCurrency.AssetLibrary
{
    public interface IInstanceGenerator
    {
        string[] LibraryPaths { get; set; }

        int LowestRequiredRelease { get; set; }

        IRepresentationInstance CreateInstance(AssetInstanceServiceOptions option);

        IDictionary<string, IRepresentationInstance> CreateInstances(IList<AssetInstanceServiceOptions> options);
    }
}
