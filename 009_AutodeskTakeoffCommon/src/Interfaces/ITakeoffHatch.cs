/*
 * Declares hatch patterns: a hatch pairs pattern data with its own angle and scale, and the data
 * holds a name, description, pattern lines, a preview image and an ADR string form. Both hatch and
 * data are cloneable through ICloneable, whose Clone returns object, so callers have to cast the
 * result.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface ITakeoffHatch : ICloneable
    {
        ITakeoffHatchData Data { get; set; }

        double Angle { get; set; }

        double Scale { get; set; }
    }

    public interface ITakeoffHatchData : ICloneable
    {
        string Name { get;  set; }

        string Description { get; set; }

        IList<ITakeoffHatchLine> Lines { get; }

        System.Drawing.Image Image { get; }

        string ToADRString();
    }

    public interface ITakeoffHatchLine
    {
        double Angle { get; }

        double OriginalX { get; }

        double OriginalY { get; }

        double DeltaX { get; }

        double DeltaY { get; }

        /// <summary>
        /// Each line is given by an angle, an origin, an offset step and an array of dash values.
        /// </summary>
        double[] Dashes { get;}
    }
}
