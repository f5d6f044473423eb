/*
 * Refreshes point features from the graphics. One GetPointGeometries call fetches coordinates and
 * orientations for all FIDs. Each FID that still resolves to a feature then gets a new Point
 * geometry and, if it has an ORIENTATION attribute, an updated orientation.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Util;
using Autodesk.Map.IM.Graphic;
using System.Collections.Generic;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using System;

namespace Autodesk.Map.IM.Map.FeatureHandling
{
    internal abstract class SimpleFeatureHandling : AbstractFeatureHandling
    {
        internal const string NAME_POINT_ORIENTATION = "ORIENTATION";

		public override Feature[] UpdateFeatures(long[] FIDs,
			FeatureClass fc, MapInterface mapInterface, int graphicsConnection)
		{
			if (fc == null)
				return null;

			List<Feature> inputs = new List<Feature>();
			Feature ftr = null;
			double[] xs;
			double[] ys;
			double[] zs;
			double[] os;

			mapInterface.GetPointGeometries(graphicsConnection, FIDs, out xs, out ys, out zs, out os);

			if (FIDs.Length < 1)
				return null;

			if (xs == null || ys == null || zs == null || os == null)
				return null;

			if (xs.Length != FIDs.Length || ys.Length != FIDs.Length || zs.Length != FIDs.Length || os.Length != FIDs.Length)
			{
				throw new ApplicationException("GetPointGeometries - array sizes differ.");
			}

            double smallestUnit = double.NaN; // initialized inside of loop

            for (int k = 0; k != FIDs.Length; ++k)
			{
				ftr = fc.GetFeature(FIDs[k], false, false);

				if (ftr != null)
				{
					ftr.Geometry = new Point(xs[k], ys[k], zs[k]);

                    Attribute orientationAttribute = ftr.Attributes[NAME_POINT_ORIENTATION];

                    if (orientationAttribute != null)
                    {
                        // The threshold is computed once, from the first orientation attribute
                        // seen, as ten to the power of minus its scale; a scale of 2 gives 0.01.
                        if (double.IsNaN(smallestUnit))
                            smallestUnit = Math.Pow(10.0, -orientationAttribute.Scale);

                        // Writes only when the stored value is null or differs by at least that
                        // unit. For example, a stored 45.00 and a new 45.001 at scale 2 differ by
                        // 0.001, so the old value stays.
                        if (orientationAttribute.IsDBNull || Math.Abs(orientationAttribute.ValueDouble - os[k]) >= smallestUnit)
                            orientationAttribute.Value = os[k];
                    }

                    inputs.Add(ftr);
				}
			}

			return inputs.ToArray();
		}
	}
}
