/*
 * Abstract base that only forwards a feature to FeatureItem; it adds no attributes or checks of
 * its own.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using log4net;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
  public abstract class Rehabilitation : FeatureItem {
    
    
    #region constructors

    protected Rehabilitation([NotNull] Feature feature)
    : base(feature)
    {
    }

    #endregion

  }
}
