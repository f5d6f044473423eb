using System.Collections.Generic;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Common.FeatureExplorer
{
    /// <summary>
    /// Interface that labels feature nodes with additional available information.
    /// A IFeatureItemNodeInformation is labeled with a IInterfaceAttribute in the form of InformationTypeNameInformation ( e.g. DocumentInformation )
    /// </summary>
    public interface IFeatureItemNodeInformation
    {
        /// <summary>
        /// Get all associated feature items
        /// </summary>
        /// <param name="list"></param>
        void GetFeatureItems([NotNull] IList<IFeatureItem> list);
    }
}
