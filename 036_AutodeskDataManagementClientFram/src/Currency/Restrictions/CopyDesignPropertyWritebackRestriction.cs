/*
 * Marks a copy-design restriction about property write-back. It adds no members, so its type alone
 * tells it apart from other CopyDesignRestriction instances.
 */
using System.ComponentModel;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Restrictions
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class CopyDesignPropertyWritebackRestriction : CopyDesignRestriction
    {
        public CopyDesignPropertyWritebackRestriction(CopyDesignEntityDefinition def, string restrictionText, string restrictionReason, string defName = "") : base(def, restrictionText, restrictionReason, defName)
        {
        }
    }
}
