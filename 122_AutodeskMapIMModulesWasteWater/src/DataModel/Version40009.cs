using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;
using Version40009Resx = Autodesk.Map.IM.Modules.WasteWater.Properties.Resources;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
    /// <summary>
    /// Updates the structure of the document
    /// </summary>
    /// <remarks>
    /// This update step removes the previously added entry EN13508 from WW_CODING_SYSTEM_TBD domain.
    /// </remarks>
    public class Version40009 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Gets the version of the update step.
        /// </summary>
        /// <value></value>
        public override VersionNumber Version
        {
            get { return new VersionNumber(4, 0, 9); }
        }

        /// <summary>
        /// Gets the description what this update step is changing.
        /// </summary>
        /// <value></value>
        public override string Commentary
        {
            get { return Version40009Resx.Version40009Description; }
        }

        /// <summary>
        /// Gets a boolean value which indicates if the update condition is true or false.
        /// </summary>
        public override bool UpdateCondition => true;

        /// <summary>
        /// Updates the structure of the document.
        /// </summary>
        public override void UpdateStructure()
        {
            Domain wwCodingSystemDomain = TBConnection.Domains["WW_CODING_SYSTEM_TBD"];
            if (wwCodingSystemDomain != null)
            {
                // remove entry EN13508
                DomainEntry en13508entry = wwCodingSystemDomain.Entries[10];
                // The entry is matched by its short value as well as its index, so a different
                // entry stored at index 10 is never removed.
                if (en13508entry != null && String.Equals(en13508entry.ShortValue, "EN13508"))
                {
                    wwCodingSystemDomain.Entries.Remove(en13508entry);
                }
            }
        }
    }
}
