using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Modules.Gas.Properties;

namespace Autodesk.Map.IM.Modules.Gas.Forms
{
    /// <summary>
    /// creationdata for structure selection during the creation of a Facility 
    /// </summary>
    internal class StructureData : WorkflowData
    {
        private FeatureList _structures;
        private Feature _selectedStructure;
        private string _newStructureName;
        /// <summary>
        /// When false, DataComplete is always true, so the workflow may go on with neither a
        /// structure nor a name.
        /// </summary>
        private bool _mandatory;

        #region STRUCTORS
        /// <summary>
        /// Create a data section for the selection or creation of a structure
        /// </summary>
        /// <param name="workflowSupport">the support in which this data works</param>
        /// <param name="key">the unique key which identifies this object</param>
        /// <param name="structures">the list of structures</param>
        /// <param name="mandatory">a flag to indicate whether a new or existing structure must be specified</param>
        internal StructureData(WorkflowSupport workflowSupport, string key, FeatureList structures, bool mandatory) :
            base(workflowSupport, key, null,null)
        {
            // The list is needed later by both Structures and SetSelectedStructure, so a null list
            // is refused at once.
            if (structures == null)
            {
                throw new System.ArgumentNullException("structures");
            }
            _structures = structures;
            _mandatory = mandatory;
        }

        #endregion STRUCTORS

        #region internal

        /// <summary>
        /// Gets the list of structures
        /// </summary>
        internal FeatureList Structures
        {
            get 
            {
                return _structures;
            }
        }

        /// <summary>
        /// Get the name of the structure that should be created
        /// </summary>
        internal string NewStructureName
        {
            get { return _newStructureName; }
        }

        /// <summary>
        /// Check if a new structure is to be created
        /// </summary>
        /// <value></value>
        internal bool CreateStructure
        {
            get 
            {
                // Both null and empty count as "no new structure". Choosing an existing one sets
                // the name to null.
                return !string.IsNullOrEmpty(_newStructureName);
            }
        }

        /// <summary>
        /// Gets the selected structure
        /// </summary>
        /// <value></value>
        internal Feature SelectedStructure
        {
            get 
            {
                return _selectedStructure;
            }
        }

        #endregion internal

        #region reimplemented

        /// <summary>
        /// No settings are saved for this data.
        /// </summary>
        public override void SaveSettings()
        { }

        /// <summary>
        /// No settings are retrieved for this data.
        /// </summary>
        public override void RetrieveSettings()
        { }

        /// <summary>
        /// indicates whether the workflow data has all the necessary information
        /// </summary>
        public override bool DataComplete
        {
            get 
            {
                if (!_mandatory)
                {
                    return true;
                }

                // When mandatory, either a selected structure or a non-empty name is enough. Only
                // the case with neither is incomplete.
                return !(_selectedStructure == null && string.IsNullOrEmpty(_newStructureName));
            }
        }

        #endregion reimplemented

        #region to notify the form about changes in the data
        /// <summary>
        /// Set a new structure name
        /// </summary>
        /// <param name="newStructureName">The name of the structure</param>
        /// <remarks>
        /// Changing the name will reset the selected structure
        /// </remarks>
        internal void SetNewStructureName(string newStructureName)
        {
            // A null name is stored as empty, so CreateStructure reads false and the Length check
            // below cannot fail.
            if (newStructureName == null)
            {
                newStructureName = string.Empty;
            }
            // Names are cut to 255 characters. For example, a 300-character name keeps its first
            // 255.
            if (newStructureName.Length > 255)
            {
                newStructureName = newStructureName.Substring(0, 255);
            }

            _newStructureName = newStructureName;
            // A new name and a selected structure are mutually exclusive. Setting one always
            // clears the other.
            _selectedStructure = null;

            OnDataChanged();
        }

        internal void SetSelectedStructure(long structureFID)
        {
            // An unknown FID, including -1, throws here before the data is changed.
            if (!_structures.Contains(structureFID))
            {
                throw new System.ArgumentException(Resources.ExceptionTextFidNotInStructureCollection, "structureFID");
            }

            foreach (Feature structure in _structures)
            {
                if (structure.FID == (structureFID))
                {
                    _selectedStructure = structure;
                    // Clearing the name keeps the selected structure and the new name mutually
                    // exclusive.
                    _newStructureName = null;
                    break;
                }
            }
            // Listeners are notified even if the selection did not change.
            OnDataChanged();
        }
        #endregion
    }
}
