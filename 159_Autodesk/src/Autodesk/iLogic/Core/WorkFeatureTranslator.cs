using Inventor;
using iLogic;

namespace Autodesk.iLogic.Core
{
    /// <summary>
    /// The English (1033) name of a work feature: the canonical name of an origin plane, axis or
    /// point (see CadWorkFeatureUtil.GetCanonicalName), else the feature's own name; null for any
    /// other object.
    /// </summary>
    internal static class WorkFeatureTranslator
    {
        internal static string GetName1033(object entity)
        {
            switch (CadObjectUtil.GetObjectType(entity))
            {
                case ObjectTypeEnum.kWorkPlaneObject:
                case ObjectTypeEnum.kWorkAxisObject:
                case ObjectTypeEnum.kWorkPointObject:
                    return CadWorkFeatureUtil.GetCanonicalName(entity, (ComponentDefinition)((dynamic)entity).Parent);

                case ObjectTypeEnum.kWorkPlaneProxyObject:
                case ObjectTypeEnum.kWorkAxisProxyObject:
                case ObjectTypeEnum.kWorkPointProxyObject:
                    return CadWorkFeatureUtil.GetCanonicalName(entity);

                default:
                    return null;
            }
        }
    }
}
