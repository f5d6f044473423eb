using System;
using Autodesk.Map.IM.Forms.UserControls.FeatureSelection;
using Autodesk.Map.IM.Forms.UserControls.FeatureSelection.DefaultControls;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.UserControls.Properties;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureSelection
{
    /// <summary>
    /// Represents the default feature selection controller
    /// </summary>
    public class DefaultFeatureSelectionController : AbstractFeatureSelectionController
    {
        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultFeatureSelectionController"/> class
        /// </summary>
        /// <param name="document"><see cref="Document"/> owning this feature selection controller</param>
        /// <param name="selectionContainer"><see cref="IFeatureSelectionContainer"/> this controller is assigned to</param>
        /// <param name="isThemeSupportable">Indicates if a theme object is available serverside</param>
        public DefaultFeatureSelectionController(Document document, IFeatureSelectionContainer selectionContainer, bool isThemeSupportable)
            : base(document, isThemeSupportable)
        {
            // The base constructor has already built the default controls, so a null container
            // throws only after that.
            if (selectionContainer == null)
            {
                throw new ArgumentNullException("selectionContainer");
            }

            this.featureSelectionContainer = selectionContainer;
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultFeatureSelectionController"/> class
        /// </summary>
        /// <param name="document"><see cref="Document"/> owning this feature selection controller</param>
        /// <param name="selectionContainer"><see cref="IFeatureSelectionContainer"/> this controller is assigned to</param>
        public DefaultFeatureSelectionController(Document document, IFeatureSelectionContainer selectionContainer)
            : this(document, selectionContainer, false)
        {
        }

        #endregion // Constructors

        #region Properties
        
        /// <summary>
        /// Returns the <see cref="IFeatureSelectionContainer"/> this controller is assigned to
        /// </summary>
        public IFeatureSelectionContainer FeatureSelectionContainer
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return featureSelectionContainer;
            }
        }
        
        #endregion // Properties

        #region Methods
                
        /// <summary>
        /// Initializes the controls based on whether they are presentable or not
        /// </summary>
        public override void InitControls()
        {
            // The container is rebuilt from scratch on each call, so calling this again after
            // presentability changes brings it back in line. Controls that are not presentable are
            // left out, not disabled, and UserControls order is kept.
            this.FeatureSelectionContainer.RemoveAll();

            foreach (IFeatureSelectionControl userControl in UserControls)
            {
                if (userControl.IsSelectionControlPresentable)
                {
                    this.FeatureSelectionContainer.AddControl(userControl);
                }
            }
        }

        #endregion // Methods

        private readonly IFeatureSelectionContainer featureSelectionContainer;
    }
}
