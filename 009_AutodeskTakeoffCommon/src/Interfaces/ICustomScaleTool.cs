/*
 * Tool with an enable flag that signals when custom scales are created or modified.
 */
using System;

namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface ICustomScaleTool
    {
        event EventHandler CustomScaleCreated;

        event EventHandler CustomScaleModified;

        bool Enable { get; set; }
    }
}
