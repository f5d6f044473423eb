/*
 * Holds the choice made in a workflow step between picking an existing structure feature from a
 * given list and typing a name for a new one. The two setters keep the choice exclusive: setting a
 * name clears the selected feature, and selecting a feature clears the name. Both setters then
 * raise OnDataChanged. DataComplete reports whether a mandatory step has either choice.
 */
using System;
using System.Resources;
using System.Linq;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Forms.Report;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Utilities.App;
using Autodesk.Map.IM.Modules.Common;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Modules.Water.Properties;
using AcMapThemeUtilMgd;

namespace Autodesk.Map.IM.Modules.Water.Forms
{
    class StructureData : WorkflowData
    {
        FeatureList _structures;
        Feature _selectedStructure;
        String _newStructureName;
        Boolean _mandatory;
        #region class functions
        /// <summary>
        /// Rejects a null list. The mandatory flag decides whether DataComplete can be true when
        /// nothing is chosen.
        /// </summary>
        internal StructureData(WorkflowSupport workflow, string key, FeatureList structures, Boolean mandatory)
            : base(workflow, key, null, null)
        {
            if (structures == null)
                throw new ArgumentNullException("structures");
            _structures = structures;
            _mandatory = mandatory;
        }

        internal FeatureList Structures { get { return _structures; } }
        internal String NewStructureName { get { return _newStructureName; } }
        /// <summary>
        /// True only for a non-empty name, so calling SetNewStructureName with null or empty turns
        /// creation off.
        /// </summary>
        internal Boolean CreateStructure { get { return !String.IsNullOrEmpty(_newStructureName); } }
        internal Feature SelectedStructure { get { return _selectedStructure; } }

        #endregion
        #region WorkflowData Members

        public override void SaveSettings()
        {
            // nothing to do
        }

        public override void RetrieveSettings()
        {
            // nothing to do
        }

        /// <summary>
        /// A mandatory step is complete once a feature is selected or a non-empty name is set; an
        /// optional step is always complete.
        /// </summary>
        public override bool DataComplete
        {
            get
            {
                if (!_mandatory)
                    return true;
                return _selectedStructure != null || !String.IsNullOrEmpty(_newStructureName);
            }
        }
        #endregion

        internal void SetNewStructureName(String newStructureName)
        {
            // Null becomes empty, and anything over 255 characters is cut; for example, a
            // 300-character name keeps its first 255.
            if (newStructureName == null)
                newStructureName = string.Empty;
            if (newStructureName.Length > 255) // attribute domain value length column description
                newStructureName = newStructureName.Substring(0, 255);
            _newStructureName = newStructureName;
            _selectedStructure = null;
            OnDataChanged();
        }

        internal void SetSelectedStructure(Int64 structureFID)
        {
            // Throws if the FID is not in the list. Otherwise, the loop stores the first feature
            // with that FID.
            if (!_structures.Contains(structureFID))
                throw new ArgumentException(Resources.ExceptionTextFidNotInStructureCollection, "structureFID");
            foreach (Feature f in _structures)
                if (f.FID == structureFID)
                {
                    _selectedStructure = f;
                    _newStructureName = null;
                    break;
                }
            OnDataChanged();
        }
    }
}
