using System;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.Tools;

namespace Autodesk.Map.IM.Data.Services;

/// <summary>
/// This service enables and disables listeners for features.
/// The default state is enabled.
/// </summary>
public interface IFeatureServiceListenerControllerService : IService, IDisposable
{
    /// <summary>
    /// A flag indicating if listeners for features are enabled.
    /// If not enbled event methods behind FeatureEventOccured are not called.
    /// The default state is Enabled.
    /// </summary>
    BoolFlag Enabled { get; }
}
