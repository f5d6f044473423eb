using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data.SpecCMiF;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Utilities;
using Autodesk.Takeoff.Core.Utilities;
using Autodesk.Takeoff.DbService.DatabaseActions;
using Autodesk.Takeoff.DbService.DatabaseActions.Utilities;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Plugin;

namespace Autodesk.Takeoff.Core.Assign {
    /// <summary>
    /// Holds the assignment data of one template item. CatalogParameters is not set by the
    /// constructor, so it stays null until a caller assigns it.
    /// </summary>
    internal class AssignmentEntity {
    #region class member variables

        /// <summary>
        /// Only the constructor sets the ID, type, unit type and remarks flag, so they are fixed
        /// for the entity's lifetime. WBS and name can be changed through their setters.
        /// </summary>
        private string mTemplateItemID = string.Empty;          // TemplateItemID associated with the Catalog
        private string mTemplateItemWBS = string.Empty;
        private string mTemplateItemName = string.Empty;        // Name of the template item
        private string mTemplateItemType = string.Empty;        // Type of the measurement column for displaying in callouts
        private string mTemplateItemUnitType = string.Empty;
        /// <summary>
        /// The value comes from the constructor's remarks argument.
        /// </summary>
        private bool mTemplateItemRemarks;        // Null measurements permitted
        private Dictionary<string, TakeoffTemplateImportItemCatalogParameter> mCatalogParameters;   // Parameters in the Catalog

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AssignmentEntity"/> class.
        /// </summary>
        private AssignmentEntity() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssignmentEntity"/> class.
        /// </summary>
        /// <param name="templateItemID">The template item ID.</param>
        /// <param name="templateItemWBS">The template item WBS.</param>
        /// <param name="templateItemName">Name of the template item.</param>
        /// <param name="templateItemType">Type of the template item.</param>
        /// <param name="templateItemUnitType">Type of the template item unit.</param>
        /// <param name="remarks">if set to <c>true</c> [remarks].</param>
        public AssignmentEntity(string templateItemID, string templateItemWBS, string templateItemName, string templateItemType, string templateItemUnitType, bool remarks) {
            // The arguments are stored as given, with no null or empty check. A null argument
            // replaces the string.Empty default.
            mTemplateItemID = templateItemID;
            mTemplateItemWBS = templateItemWBS;
            mTemplateItemName = templateItemName;
            mTemplateItemType = templateItemType;
            mTemplateItemUnitType = templateItemUnitType;
            mTemplateItemRemarks = remarks;
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets the template item ID.
        /// </summary>
        /// <value>The template item ID.</value>
        public string TemplateItemID {
            get { return mTemplateItemID; }
        }

        /// <summary>
        /// Gets or sets the template item WBS.
        /// </summary>
        /// <value>The template item WBS.</value>
        public string TemplateItemWBS {
            get { return mTemplateItemWBS; }
            set { mTemplateItemWBS = value; }
        }

        /// <summary>
        /// Gets or sets the name of the template item.
        /// </summary>
        /// <value>The name of the template item.</value>
        public string TemplateItemName {
            get { return mTemplateItemName; }
            set { mTemplateItemName = value; }
        }

        /// <summary>
        /// Gets the type of the template item.
        /// </summary>
        /// <value>The type of the template item.</value>
        public string TemplateItemType {
            get { return mTemplateItemType; }
        }

        /// <summary>
        /// Gets the type of the template item unit.
        /// </summary>
        /// <value>The type of the template item unit.</value>
        public string TemplateItemUnitType {
            get { return mTemplateItemUnitType; }
        }

        /// <summary>
        /// Determines if null measurements are permitted
        /// </summary>
        public bool TemplateItemRemarks {
            get { return mTemplateItemRemarks; }
        }

        /// <summary>
        /// Parameters in the Catalog
        /// </summary>
        public Dictionary<string, TakeoffTemplateImportItemCatalogParameter> CatalogParameters {
            // Returns null until a dictionary has been assigned.
            get { return mCatalogParameters; }
            set { mCatalogParameters = value; }
        }

        #endregion
    }
}
