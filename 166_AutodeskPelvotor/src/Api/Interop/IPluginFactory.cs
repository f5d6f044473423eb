/*
 * Factory contract that builds a list of untyped plugin objects from a loading attribute.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Interop;
#pragma warning disable

public interface IPluginFactory
{
  IList<object> CreatePlugins(Attribute attribLoading);
}
