/*
 * Base for classes that turn an SdoParameter into an executable Command. GetInstance chooses the
 * subclass from the parameter's runtime type. Every Generate overload here throws
 * NotSupportedException, so each subclass overrides only the query shapes it can build, and
 * callers must expect that exception for the rest.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.SpatialQueryService
{
	internal abstract class SqlCommandGenerator
	{
		public static SqlCommandGenerator GetInstance(SdoParameter paramter)
		{
			if (paramter is SdoRelateParameter)
				return new SdoRelateCmdGenerator((SdoRelateParameter)paramter);
            if (paramter is SdoFilterParameter)
                return new SdoFilterCmdGenerator((SdoFilterParameter)paramter);
            if (paramter is SdoNNParameter)
                return new SdoNNCmdGenerator((SdoNNParameter)paramter);
            if(paramter is SdoParameterChain)
                return new SdoChainCmdGenerator();

			// An unrecognised parameter type, or a null parameter, for which every "is" test is
			// false, gives null rather than an exception.
			return null;
		}

		/// <summary>
		/// The overloads differ in argument order, which sets which side of the spatial operator
		/// each input is placed on.
		/// </summary>
		public virtual Command Generate(long fid, FeatureClass fc, bool fidOnly) { throw new System.NotSupportedException(); }
		public virtual Command Generate(Geometry geom, FeatureClass fc, bool fidOnly) { throw new System.NotSupportedException(); }
		public virtual Command Generate(FeatureClass fc, Geometry geom, bool fidOnly) { throw new System.NotSupportedException(); }
		public virtual Command Generate(FeatureClass fc, long fid, bool fidOnly) { throw new System.NotSupportedException(); }
		public virtual Command Generate(FeatureClass fcOne, FeatureClass fcTwo, bool fidOnly) { throw new System.NotSupportedException(); }
	}
}
