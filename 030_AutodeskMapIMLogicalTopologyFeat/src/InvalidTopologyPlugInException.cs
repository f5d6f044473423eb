/*
 * Exception that carries, besides its message, a reflected method to blame; the constructor stores
 * it once and the IMethodToBlame property exposes it read-only.
 */
using System;
using System.Reflection;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.LogicalTopology.FeatureRules
{
    public class InvalidTopologyPlugInException : IndustryModelException, IMethodToBlame
    {
        readonly MethodBase methodToBlame;
        
        /// <summary>
        /// methodToBlame is kept exactly as passed, including null, with no check.
        /// </summary>
        public InvalidTopologyPlugInException(String message, MethodBase methodToBlame) : base(message)
        {
            this.methodToBlame = methodToBlame;
        }
        
        public MethodBase MethodToBlame
        {
            get { return methodToBlame; }
        }
    }
}
