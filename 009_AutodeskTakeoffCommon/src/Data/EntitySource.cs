using System;

namespace Autodesk.Takeoff.Common.Data
{
    //Alwasy add a new EntitySource as a higher number than the number above,
    //so we won't affect the data stored int database and current 
    //Apex/AEC/Astra applications.
    [Flags]
    public enum EntitySource
    {
        /// <summary>
        /// Model, ModelPalette, SingleClickAuto and Search all include the Auto bit, so testing the
        /// Auto flag matches all of them.
        /// </summary>
        Unknown = 0,
        Auto = 1,
        Model = 3,
        ModelPalette = 5,
        SingleClickAuto = 9,
        Search = 17,
        /// <summary>
        /// Manual, Catalog and Timberline are single bits and do not include Auto.
        /// </summary>
        Manual = 32,
        Catalog = 64,
        Timberline = 128,
    }
}
