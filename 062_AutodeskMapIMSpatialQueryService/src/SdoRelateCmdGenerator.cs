/*
 * Builds SQL commands for Oracle Spatial relate queries from a relate parameter. Two-dimensional
 * feature classes use SDO_RELATE with the parameter's mask and query type, and other dimensions
 * use SDO_FILTER, where neither value goes into the SQL. The FID overloads load the feature's
 * geometry and pass it to the matching geometry overload, which binds it as the :geom parameter.
 */
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.SpatialQueryService
{
	internal class SdoRelateCmdGenerator : SqlCommandGenerator
	{
		private SdoRelateParameter parameter;

		public SdoRelateCmdGenerator(SdoRelateParameter parameter)
		{
			this.parameter = parameter;
		}

		public override Command Generate(FeatureClass fcOne, FeatureClass fcTwo, bool fidOnly)
		{
			// Both feature classes must have the same dimension count, otherwise an
			// ArgumentException is thrown.
			if (fcOne.Dimensions != fcTwo.Dimensions)
				throw new System.ArgumentException();

			StringBuilder sb = new StringBuilder();

			if (fcOne.Dimensions == 2)
			{
				// Returns pairs of FIDs, one from each class, for every pair of rows whose
				// geometries relate, with fcOne's FID first.
				sb.AppendFormat(@"SELECT f.FID, g.FID FROM {0} f, {1} g WHERE SDO_RELATE(f.GEOM, g.GEOM, 'mask={2}, querytype={3}')='TRUE'",
					fcOne.Name, fcTwo.Name, Spatial_Mask.GetString(parameter.Mask), parameter.QueryType);
			}
			else
			{
				sb.AppendFormat(@"SELECT f.FID, g.FID FROM {0} f, {1} g WHERE SDO_FILTER(f.GEOM, g.GEOM)='TRUE'", fcOne.Name, fcTwo.Name);
			}
			return new Command(sb.ToString(), fcOne.Connection);
		}

		public override Command Generate(long fid, FeatureClass fc, bool fidOnly)
		{
			// The FID is resolved to the feature class that owns it, and that feature's geometry
			// is then used as the first argument of the relate.
			FeatureClass fcSrc = fc.Connection.FeatureClasses.GetFeatureClassWithFID(fid);
			Autodesk.Map.IM.Data.Feature f = fcSrc.GetFeature(fid);
			return this.Generate(f.Geometry, fc, fidOnly);
		}

		public override Command Generate(FeatureClass fc, long fid, bool fidOnly)
		{
			FeatureClass fcSrc = fc.Connection.FeatureClasses.GetFeatureClassWithFID(fid);
			Autodesk.Map.IM.Data.Feature f = fcSrc.GetFeature(fid);
			// Same lookup as above, but the geometry is passed as the second argument, so the
			// feature class's rows are related to it.
			return this.Generate(fc, f.Geometry, fidOnly);
		}

		public override Command Generate(Geometry geom, FeatureClass fc, bool fidOnly)
		{
			StringBuilder sb = new StringBuilder();

			if (fc.Dimensions == 2)
			{
				// The 2D query returns every column of fc, while the other branch returns only FID
				// and GEOM.
				sb.AppendFormat(@"SELECT * FROM {0} f WHERE SDO_RELATE(:geom, f.GEOM, 'mask={1}, querytype={2}')='TRUE'",
					fc.Name, Spatial_Mask.GetString(parameter.Mask), parameter.QueryType);
			}
			else
			{
				sb.AppendFormat(@"SELECT f.FID, f.GEOM FROM {0} f WHERE SDO_FILTER(f.GEOM, :geom)='TRUE'", fc.Name);
			}

			Command cmd = new Command(sb.ToString(), fc.Connection);
			// The geometry is converted through fc's geometry attribute so it binds in the form
			// that column expects.
			cmd.Parameters.Add(new DataParameter("geom", Autodesk.Map.IM.Data.Provider.DbDataType.Geometry, fc.Attributes.Geometry.GetParameterBindingValue(geom), System.Data.ParameterDirection.Input));
			return cmd;
		}

		public override Command Generate(FeatureClass fc, Geometry geom, bool fidOnly)
		{
			StringBuilder sb = new StringBuilder();

			if (fc.Dimensions == 2)
			{
				sb.AppendFormat(@"SELECT * FROM {0} f WHERE SDO_RELATE(f.GEOM, :geom, 'mask={1}, querytype={2}')='TRUE'",
					fc.Name, Spatial_Mask.GetString(parameter.Mask), parameter.QueryType);
			}
			else
			{
				sb.AppendFormat(@"SELECT f.FID, f.GEOM FROM {0} f WHERE SDO_FILTER(f.GEOM, :geom)='TRUE'", fc.Name);
			}

			Command cmd = new Command(sb.ToString(), fc.Connection);
			cmd.Parameters.Add(new DataParameter("geom", Autodesk.Map.IM.Data.Provider.DbDataType.Geometry, fc.Attributes.Geometry.GetParameterBindingValue(geom), System.Data.ParameterDirection.Input));
			return cmd;
		}
	}
}
