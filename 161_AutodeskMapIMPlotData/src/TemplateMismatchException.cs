using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>
    /// Indicates that a certain template does not correspond/matches to the applied (residing in the database).
    /// </summary>
    /// <since>DevKit 13.6</since>
    [Serializable]
    public class TemplateMismatchException : PlotDataCorruptedException
    {
        #region ctors

        /// <since>DevKit 13.6</since>
        [Obsolete("Don't call this ctor directly - use a parameterized instead", true)]
        public TemplateMismatchException()
            : base()
        {
        }

        /// <since>DevKit 13.6</since>
        public TemplateMismatchException(string localizedErrorMessage)
            : base(localizedErrorMessage)
        {
        }
        #endregion ctors
    }
}
