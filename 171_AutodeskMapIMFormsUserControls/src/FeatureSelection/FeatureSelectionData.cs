using System.Collections.Generic;
using Autodesk.Map.IM.Tools.DataValidation;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureSelection
{
    /// <summary>
    /// Provides storage for the selected <see cref="Data.Feature">features</see> of the user.
    /// </summary>
    /// <typeparam name="T"><see cref="Data.Feature"/> to store</typeparam>
    public class FeatureSelectionData<T> : ValidationBaseNotify
    {
        /// <summary>
        /// Every assignment raises PropertyChanged, even for the same list or null. Changing the
        /// list in place raises nothing.
        /// </summary>
        private IList<T> selectedFeatures;

        /// <summary>
        /// Gets and sets a list of <see cref="T"/> features
        /// </summary>
        public IList<T> SelectedFeatures
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return selectedFeatures;
            }

            set
            {
                selectedFeatures = value;

                NotifyPropertyChanged("SelectedFeatures");
            }
        }
    }
}
