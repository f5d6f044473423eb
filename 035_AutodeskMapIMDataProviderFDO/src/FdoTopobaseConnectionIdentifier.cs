/*
 * Describes a Topobase connection to an Oracle service and converts it to and from the name/value
 * list an FDO connection uses. BuildFdoConnectionProperties writes user name, password, service
 * and a DataStore equal to the user name. LoadFdoConnectionProperties reads such a list back into
 * the same inherited properties. Clone, Clear, Equals and GetHashCode work on these values, though
 * Equals and the hash leave AsSysDba out.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Provider.FDO.TB;

namespace Autodesk.Map.IM.Data.Provider.FDO
{
    [Serializable]
    public class FdoTopobaseConnectionIdentifier : ConnectionIdentifier.Oracle
    {
        /// <summary>
        /// Returned as FdoProviderName, while the versioned name below is what goes into the
        /// Provider entry of the built list.
        /// </summary>
        internal const String TopobaseProviderName = @"Autodesk.Topobase";
        internal const String TopobaseProviderNameWithVersion = @"Autodesk.Topobase.3.2";
        private const String PropertyNameProvider = @"Provider";
        private const String PropertyNameService = @"Service";
        private const String PropertyNameUserName = @"Username";
        private const String PropertyNamePassword = @"Password";
        private const String PropertyNameDataStore = @"DataStore";

        public FdoTopobaseConnectionIdentifier() : base() { }

        protected FdoTopobaseConnectionIdentifier(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt) { }

        public override CommonDbFactory Factory { get { return new TopobaseFdoDbFactory(); } }

        public override String LocalizedConnectionType
        {
            get
            {
                return Properties.Resources.ConnectionTypeFdoTopobase;
            }
        }

        public override String FdoProviderName
        {
            get
            {
                return TopobaseProviderName;
            }
        }

        /// <summary>
        /// The false argument makes use of this property a build warning, not an error.
        /// </summary>
        [Obsolete("Use Autodesk.Map.IM.Data.Provider.FDO.ProviderSpecifics.IFdoProviderSpecifics " +
            "instead", false)]
        public override String FdoSchemaName
        {
            get { return UserName; }
        }

        /// <summary>
        /// The suffix goes only into the Username entry, so for UserName "scott" with AsSysDba set
        /// the list holds Username "scott AS SYSDBA" but DataStore "scott"; Provider always carries
        /// the versioned name.
        /// </summary>
        public override KeyValuePair<String, String>[] BuildFdoConnectionProperties()
        {
            return new KeyValuePair<String, String>[]
            {
                new KeyValuePair<String, String>(PropertyNameProvider, TopobaseProviderNameWithVersion),
                new KeyValuePair<String, String>(PropertyNameService, ServiceName),
                new KeyValuePair<String, String>(PropertyNameUserName,
                    (AsSysDba ? (UserName + @" AS SYSDBA") : UserName)),
                new KeyValuePair<String, String>(PropertyNamePassword, Password),
                new KeyValuePair<String, String>(PropertyNameDataStore, UserName)
            };
        }

        public override void LoadFdoConnectionProperties(IEnumerable<KeyValuePair<String, String>> namesAndValues)
        {
            // Every value is reset first, so nothing from an earlier load survives into a list
            // that omits it; these nulls differ from the empty strings Clear sets, because Equals
            // compares them ordinally.
            UserName = null;
            Password = null;
            ServiceName = null;
            AsSysDba = false;
            String dataStore = null;
            // Keys match case-insensitively, entries with other keys such as Provider are skipped,
            // and when a key repeats the last value wins.
            foreach (KeyValuePair<String, String> kvp in namesAndValues)
            {
                if (StringComparer.OrdinalIgnoreCase.Equals(PropertyNameService, kvp.Key)) { ServiceName = kvp.Value; }
                else if (StringComparer.OrdinalIgnoreCase.Equals(PropertyNameUserName, kvp.Key))
                {
                    // When AsSysDbaRegex matches, its first group becomes the user name and the
                    // SYSDBA flag is set; otherwise the whole value is the user name.
                    Match match = AsSysDbaRegex.Value.Match(kvp.Value);
                    if (match.Success)
                    {
                        UserName = match.Groups[1].Value;
                        AsSysDba = true;
                    }
                    else
                    {
                        UserName = kvp.Value;
                        AsSysDba = false;
                    }
                }
                else if (StringComparer.OrdinalIgnoreCase.Equals(PropertyNamePassword, kvp.Key)) { Password = kvp.Value; }
                else if (StringComparer.OrdinalIgnoreCase.Equals(PropertyNameDataStore, kvp.Key)) { dataStore = kvp.Value; }
            }

            // Oracle is a multi-user system and specifying the DataStore will 
            // select a specific schema
            if (dataStore != null)
            {
                // Applied after the loop, so DataStore wins over Username whatever their order,
                // and a missing password becomes empty.
                UserName = dataStore;
                // Only UserName is replaced here: AsSysDba keeps the value parsed from the
                // Username entry.
                if (Password == null) { Password = string.Empty; }
            }
        }

        public override ConnectionIdentifier Clone()
        {
            // AsSysDba is copied too, even though Equals ignores it.
            FdoTopobaseConnectionIdentifier ci = new FdoTopobaseConnectionIdentifier();
            ci.UserName = this.UserName;
            ci.Password = this.Password;
            ci.ServiceName = this.ServiceName;
            ci.AsSysDba = this.AsSysDba;
            return ci;
        }

        public override void Clear()
        {
            UserName = String.Empty;
            Password = String.Empty;
            ServiceName = String.Empty;
            AsSysDba = false;
        }

        public override bool Equals(Object obj)
        {
            FdoTopobaseConnectionIdentifier otherC = obj as FdoTopobaseConnectionIdentifier;
            if (otherC == null) { return false; }
            // Two identifiers differing only in AsSysDba are equal, while a null and an empty
            // string in the same property are not.
            return (0 == StringComparer.Ordinal.Compare(UserName, otherC.UserName)) &&
                (0 == StringComparer.Ordinal.Compare(Password, otherC.Password)) &&
                (0 == StringComparer.Ordinal.Compare(ServiceName, otherC.ServiceName));
        }

        public override int GetHashCode()
        {
            // Any result of GetStaticHashCode other than int.MinValue is returned directly; only
            // int.MinValue falls through to the computed hash.
            if (int.MinValue != GetStaticHashCode())
            { return GetStaticHashCode(); }

            // Password is left out and null or empty strings add 0, so identifiers equal under
            // Equals hash alike on this path.
            return (String.IsNullOrEmpty(UserName) ? 0 : StringComparer.Ordinal.GetHashCode(UserName)) ^
                (String.IsNullOrEmpty(ServiceName) ? 0 : StringComparer.Ordinal.GetHashCode(ServiceName));
        }
    }
}
