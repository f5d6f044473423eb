/*
 * Ties a restriction raised during a copy-design operation to its CopyDesignEntityDefinition. The
 * restriction is named after defName when that is non-empty and otherwise after the definition's
 * entity name.
 */
using System.ComponentModel;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Restrictions
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class CopyDesignRestriction : Autodesk.DataManagement.Client.Framework.Currency.Restriction
    {
        public CopyDesignRestriction(CopyDesignEntityDefinition def, string restrictionText, string defName = "") : base((!string.IsNullOrEmpty(defName) ? defName : def.Entity.EntityName), restrictionText, false)
        {
            this.Definition = def;
        }

        /// <summary>
        /// Applies the same naming rule as above, but also forwards the restriction reason to the
        /// base Restriction.
        /// </summary>
        public CopyDesignRestriction(CopyDesignEntityDefinition def, string restrictionText, string restrictionReason, string defName = "") : base((!string.IsNullOrEmpty(defName) ? defName : def.Entity.EntityName), restrictionText, restrictionReason, false)
        {
            this.Definition = def;
        }

        public CopyDesignEntityDefinition Definition
        {
            get;
            private set;
        }
    }
}
