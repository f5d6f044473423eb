/*
 * Declares a public but hidden and obsolete contract for reading and writing cached property
 * values. Both members work on a list of entities and a PropertyDefinitionDictionary. The
 * interface and each member carry their own Obsolete attribute without the error flag, so any use
 * compiles with a warning rather than an error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;


// ############################################################################################################
// ************************************************************************************************************
// **** WARNING: 
// **** These interfaces will be removed or changed in a future release.  Do NOT use these interfaces directly.
// **** 
// ************************************************************************************************************
// ############################################################################################################
namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection
{
    /// <summary>
    /// Being public, it can be implemented or called from other assemblies, while the two browsing
    /// attributes keep it out of IntelliSense and property grids.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [Obsolete("*** DO NOT USE. This interface will be removed in a future release. ***")]
    public interface IPropertyManagerInternal
    {
        /// <summary>
        /// The out parameter must be assigned by every implementation before returning, and every
        /// caller must supply a variable for it.
        /// </summary>
        [Obsolete("*** DO NOT USE. This method will be removed in a future release. ***")]
        PropertyValues GetCachedValues(List<IEntity> entities, PropertyDefinitionDictionary propDefs, out PropertyValues cacheGeneratedNullValues);
        /// <summary>
        /// Returns nothing, so the caller gets no result back from the write.
        /// </summary>
        [Obsolete("*** DO NOT USE. This method will be removed in a future release. ***")]
        void SetCachedValues(List<IEntity> entities, PropertyDefinitionDictionary requestedPropDefs, PropertyValues values);
    }
}
