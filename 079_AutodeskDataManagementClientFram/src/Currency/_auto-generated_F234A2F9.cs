/*
 * Holds restriction details: ExceptionRestriction pairs a numeric code with its parameter list,
 * and Restriction carries the restricted object's name, the restriction text, an optional reason
 * and whether it can be overridden.
 */
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.DataManagement.Client.Framework.Currency
{
    /// <summary>
    /// Obtain information about a restriction violation via an exception.
    /// </summary>
    public class ExceptionRestriction
    {
        public ExceptionRestriction(long code, IList<string> parameters)
        {
            RestrictionCode = code;
            Params = parameters;
        }

        //Properties
        public long RestrictionCode { get; private set; }
        /// <summary>
        /// Stores the caller's list reference as given, without copying it.
        /// </summary>
        public IList<string> Params { get; private set; }
    }

    /// <summary>
    /// Obtain information about a restriction from a Vault session.
    /// </summary>
    public class Restriction
    {
        public Restriction(string objectName, string restrictionText, bool overridable = false)
        {
            RestrictedObjectName = objectName;
            RestrictionText = restrictionText;
            IsOverrideable = overridable;
        }

        /// <summary>
        /// Chains to the three-argument constructor and then sets the reason, which otherwise stays
        /// null.
        /// </summary>
        public Restriction(string objectName, string restrictionText, string restrictionReason, bool overridable = false)
            : this(objectName, restrictionText, overridable)
        {
            RestrictionReason = restrictionReason;
        }

        //Properties
        public string RestrictedObjectName { get; private set; }
        public string RestrictionText { get; private set; }
        public string RestrictionReason { get; private set; }
        public bool IsOverrideable { get; private set; }
    }
}
