// Stands in for the feature data access library (OSGeo.FDO): geometries made from FGF bytes by the
// geometry factory, which gives the same bytes back.
using System;

namespace OSGeo.FDO.Geometry
{
    public partial interface IGeometry : IDisposable
    {
    }

    public partial class FgfGeometryFactory : IDisposable
    {
        private partial class FgfGeometry : IGeometry
        {
            internal FgfGeometry(byte[] fgf)
            {
                Fgf = fgf;
            }

            internal byte[] Fgf { get; }

            public void Dispose()
            {
            }
        }

        public IGeometry CreateGeometryFromFgf(byte[] fgf)
        {
            if (fgf == null || fgf.Length < 4)
                throw new Common.Exception("The FGF stream is empty.");
            return new FgfGeometry((byte[])fgf.Clone());
        }

        public byte[] GetFgf(IGeometry geometry)
        {
            if (!(geometry is FgfGeometry fgfGeometry))
                throw new Common.Exception("The geometry was not made by this factory.");
            return (byte[])fgfGeometry.Fgf.Clone();
        }

        public void Dispose()
        {
        }
    }
}
