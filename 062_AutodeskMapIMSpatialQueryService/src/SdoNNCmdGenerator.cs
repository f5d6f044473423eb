using System;
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.SpatialQueryService
{
    /// <summary>
    /// Builds SDO_NN nearest-neighbour queries; only the feature-id and geometry overloads are
    /// supported, the rest throw NotSupportedException from the base.
    /// </summary>
    class SdoNNCmdGenerator : SqlCommandGenerator
    {
        private SdoNNParameter _NNParameter = null;


        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="para"> SdoNNParameter.</param>
        public SdoNNCmdGenerator(SdoParameter para)
        {
            // The explicit cast throws InvalidCastException for any other SdoParameter type, so
            // the null check below only catches a null argument.
            _NNParameter = (SdoNNParameter)para;
            if(null == _NNParameter)
            {
                throw new ArgumentNullException("SdoNNParameter is null");
            }
        }

        /// <summary>
        /// Generate SQL command.
        /// </summary>
        /// <param name="fc">FeatureClass to be nearest neighbor.</param>
        /// <param name="fid">FID of the fearture to be nearest neighbor.</param>
        /// <param name="fidOnly">Not used.</param>
        public override Command Generate(FeatureClass fc, long fid, bool fidOnly)
        {
            if (null == fc)
            {
                throw new ArgumentNullException("fc", "fc cannot be null!");
            }

            // The target table is resolved from the fid itself, so fid must belong to a feature
            // class on the same connection as fc.
            FeatureClass fcNN = fc.Connection.FeatureClasses.GetFeatureClassWithFID(fid);
            if (null == fcNN)
            {
                string msg = string.Format("can not get the feature class via fid={0}",fid.ToString(CultureInfo.InvariantCulture));
                throw new ArgumentException(msg, "fid");
            }
            string cmdStr = "";
            // GetParameterStr never returns null, so the query text is always built; with no batch
            // size or result count it passes an empty parameter string to SDO_NN.
            string sdoParaStr = GetParameterStr();
            if (null != sdoParaStr)
            {
                // f1 is fc and f2 is the fid's own table, so the rows returned are the features
                // of fc nearest to the given feature.
                cmdStr = "SELECT f1.fid,f1.GEOM FROM {1} f1,{0} f2 WHERE f2.fid={2} AND SDO_NN(f1.GEOM,f2.GEOM,'" + sdoParaStr + "')='TRUE'";
            }
            // Table names are formatted straight into the SQL; only the fid is rendered
            // invariantly so digit grouping or culture cannot alter it.
            cmdStr = string.Format(cmdStr, fcNN.Name, fc.Name, fid.ToString(CultureInfo.InvariantCulture));
            return new Command(cmdStr, fc.Connection);
        }


        /// <summary>
        /// overload.
        /// </summary>
        /// <param name="fc">featureclass.</param>
        /// <param name="geom">geometry to do nearest neighbor.</param>
        /// <param name="fidOnly">Not used.</param>
        public override Command Generate(FeatureClass fc, Geometry geom, bool fidOnly)
        {
           if (null == fc)
            {
                throw new ArgumentNullException("fc", "fc cannot be null!");
            }
            if (null == geom)
            {
                throw new ArgumentException("geom is null!", "geom");
            }
             string cmdStr = "";
            string sdoParaStr =GetParameterStr();
            if (null!=sdoParaStr)
            {
              
                // The search geometry is bound as :geom rather than inlined, so its value never
                // becomes part of the SQL text.
                cmdStr = "SELECT f1.fid,f1.GEOM FROM {0} f1 WHERE SDO_NN(f1.GEOM,:geom,'" + sdoParaStr + "')='TRUE'";
            }
            cmdStr = string.Format(cmdStr,fc.Name);
            DataParameter param = new DataParameter("geom", DbDataType.Geometry, fc.Attributes.Geometry.GetParameterBindingValue(geom), System.Data.ParameterDirection.Input);
            Command cmd = new Command(cmdStr, fc.Connection);
            cmd.Parameters.Add(param);
            return cmd;
        }

        /// <summary>
        /// Get cmd string for NN parameter
        /// such as : 'SDO_BATCH_SIZE=<SDO_BATCH_SIZE> SDO_NUM_RES=<SDO_NUM_RES> UNIT=<UNIT>'
        /// </summary>
        private string GetParameterStr()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // A batch size of 0 means unset and is left out of the parameter string.
            if (0 != _NNParameter.SdoBatchSize)
            {
                sb.Append(string.Format("sdo_batch_size={0} ", _NNParameter.SdoBatchSize.ToString(CultureInfo.InvariantCulture)));
            }
            //if no batch size was set, and NumResults was set, add sdo_num_res param.
            if (_NNParameter.SdoResultCount != Int64.MaxValue && 0 == _NNParameter.SdoBatchSize)
            {
                sb.Append(string.Format("sdo_num_res={0} ", _NNParameter.SdoResultCount.ToString(CultureInfo.InvariantCulture)));
            }
            // Each entry ends with a space, e.g. batch size 0 and count 5 gives "sdo_num_res=5 ".
            return sb.ToString();
        }


    }
}
