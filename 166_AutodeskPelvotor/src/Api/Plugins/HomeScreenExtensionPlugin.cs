/*
 * Abstract plugin base that requires a frame URI, a host object name and a host object.
 * GetErrorHtml returns an empty string unless overridden.
 */
using System;

#nullable disable
namespace Autodesk.Pelvotor.Api.Plugins;

public abstract class HomeScreenExtensionPlugin : Plugin
{
  private string[] _hostObjectOrigins;

  public virtual string GetErrorHtml(HomeScreenError error) => "";

  public abstract Uri FrameUrl { get; }

  public abstract string HostObjectName { get; }

  public abstract object HostObject { get; }

  public void SetHostObjectOrigins(string[] hostObjectOrigins)
  {
    // Only the array reference is stored, so later changes to the caller's array show through
    // GetHostObjectOrigins.
    this._hostObjectOrigins = hostObjectOrigins;
  }

  public string[] GetHostObjectOrigins() => this._hostObjectOrigins;
}
