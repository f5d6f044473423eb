using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    /// <summary>One color channel (red, green or blue) of a grid color made of bands.</summary>
    public partial class MdfChannelBand : MdfObject
    {
        public unsafe MdfChannelBand(MdfModel.ChannelBand* pChannelBand) : base(pChannelBand)
        {
        }
    }
}
