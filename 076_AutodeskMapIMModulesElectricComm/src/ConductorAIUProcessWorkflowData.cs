using System;
using System.Linq;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Topology;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    /// <summary>
    /// Input for processing one drawn conductor. The constructor rejects a feature that is not a
    /// valid conductor or that has no geometry, so later steps can use Conductor.Geometry without a
    /// null check.
    /// </summary>
    class ConductorAIUProcessWorkflowData
    {
        /// <summary>
        /// Gets the document.
        /// </summary>
        /// <value>
        /// The document.
        /// </value>
        public Document Document
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets the conductor.
        /// </summary>
        /// <value>The conductor.</value>
        public Feature Conductor
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets a value indicating whether [digitizing from ee].
        /// </summary>
        /// <value><c>true</c> if [digitizing from ee]; otherwise, <c>false</c>.</value>
        public bool DigitizingFromEE
        {
            get;
            private set;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ConductorAIUProcessWorkflowData"/> class.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="conductor">The conductor.</param>
        /// <param name="digitizingFromEE">if set to <c>true</c> [digitizing from ee].</param>
        public ConductorAIUProcessWorkflowData(Document document, Feature conductor, bool digitizingFromEE)
        {
            // Checked first, so a feature that is not a conductor is reported as invalid even when
            // its geometry is also null.
            if (!Autodesk.Map.IM.Modules.Electric.Common.API.Conductor.IsValidFeature(conductor))
            {
                throw new ArgumentException("Invalid conductor feature");
            }
            
            if (conductor.Geometry == null)
            {
                throw new ArgumentException("conductor.Geometry cannot be null!");
            }
            
            // Document is not checked and may be null.
            this.Document = document;
            this.Conductor = conductor;
            this.DigitizingFromEE = digitizingFromEE;
        }
    }
}
